/*
 * Creates, attaches, or creates and attaches an EC2 volume for one machine instance in a region
 * endpoint. The constructor stores its arguments and picks one setup method by VolumeFormType.
 * That method sets the caption and which fields are editable, and adds btnOK's Click handler, so
 * what OK does is fixed at construction. Both create paths go through CreateVolume, which also
 * tags the new volume with the Purpose text. Attach paths offer only devices not already used by
 * the instance's volumes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
	public partial class VolumesForm : BaseForm
	{
		private MachineInstance _instance;
		private string _regionEndPoint;
		private Volume _volume;

		public VolumesForm()
			: base()
		{
			InitializeComponent();
		}

		public VolumesForm(MachineInstance instance, string regionEndPoint, Volume volume, VolumeFormType formType)
			: this()
		{
			_instance = instance;
			_regionEndPoint = regionEndPoint;
			_volume = volume;

			// A formType matching none of these cases adds no Click handler, so OK does nothing.
			switch (formType)
			{
				case VolumeFormType.Attach:
					SetFormForAttach();
					break;
				case VolumeFormType.CreateAndAttach:
					SetFormForCreateAndAttach();
					break;
				case VolumeFormType.Create:
					SetFormForCreate();
					break;
			}
		}

		/// <summary>
		/// Validates the size, creates and tags the volume, and attaches it at the chosen device.
		/// It then fetches the new volume and adds it to _instance.Volumes, so later device lists
		/// exclude that device.
		/// </summary>
		private void SetFormForCreateAndAttach()
		{
			Text = "Create and Attach Volume";
			txtSize.Properties.ReadOnly = false;
			PopulateDevices();
			btnOK.Click += (sender, args) =>
			{
				try
				{
					int sizeAsInt = -1;
					if (Int32.TryParse(txtSize.Text, out sizeAsInt))
					{
						// Accepts 1 to 1000 inclusive: "1000" passes, while "0" and "1001" fail.
						// Text that TryParse rejects, such as an empty box or a number beyond
						// Int32, takes the outer error branch.
						if (sizeAsInt > 0 && sizeAsInt < 1001)
						{
							string volumeId = CreateVolume();
							if (volumeId != null)
							{
								Volume.AttachVolumeToInstance(_instance.AmazonAccount, _regionEndPoint, volumeId, _instance.InstanceId, lstdevices.Text);

								// Now, retrieve and save out new volume.
								Volume newVolume = Volume.GetSingleVolume(_instance.AmazonAccount, _regionEndPoint, volumeId);
								if (newVolume != null)
									_instance.Volumes.Add(newVolume);

								// Setting DialogResult closes the modal form. The error paths
								// leave it unset, so the user can correct the input and retry.
								DialogResult = DialogResult.OK;
							}
							else
							{
								ConfirmationForm.Show(Global.GetString(typeof(VolumesForm), "Volume was not created, cannot attach to Instance."),
								new ConfCaption(Global.GetString(typeof(VolumesForm), "Cannot create volume")),
								new ConfButtons(ConfirmationButtons.OK),
								new ConfIcon(MessageBoxIcon.Error));
							}
						}
						else
						{
							ShowInvalidSizeError();
						}
					}
					else
					{
						ShowInvalidSizeError();
					}
				}
				catch (TelroRiaException qex)
				{
					ConfirmationForm.Show(qex.Message,
						new ConfCaption(Global.GetString(typeof(VolumesForm), "EC2 Error")),
						new ConfButtons(ConfirmationButtons.OK),
						new ConfIcon(MessageBoxIcon.Error));
				}
			};
		}

		/// <summary>
		/// A new volume in the instance's availability zone, tagged with its purpose, not attached.
		/// </summary>
		private void SetFormForCreate()
		{
			Text = "Create Volume";
			txtSize.Properties.ReadOnly = false;
			lstdevices.Enabled = false;
			btnOK.Click += (sender, args) =>
			{
				int sizeAsInt;
				// Applies the same 1 to 1000 check as an early return. The device list is disabled
				// because nothing is attached in this mode.
				if (!Int32.TryParse(txtSize.Text, out sizeAsInt) || sizeAsInt < 1 || sizeAsInt > 1000)
				{
					ShowInvalidSizeError();
					return;
				}
				try
				{
					if (CreateVolume() != null)
						DialogResult = DialogResult.OK;
				}
				catch (TelroRiaException qex)
				{
					ConfirmationForm.Show(qex.Message,
						new ConfCaption(Global.GetString(typeof(VolumesForm), "EC2 Error")),
						new ConfButtons(ConfirmationButtons.OK),
						new ConfIcon(MessageBoxIcon.Error));
				}
			};
		}

		private void ShowInvalidSizeError()
		{
			ConfirmationForm.Show(Global.GetString(typeof(VolumesForm), "Size must be a value between 1 and 1000."),
												new ConfCaption(Global.GetString(typeof(VolumesForm), "Invalid size")),
												new ConfButtons(ConfirmationButtons.OK),
												new ConfIcon(MessageBoxIcon.Error));
			txtSize.Focus();
		}

		/// <summary>
		/// Passes the size text as typed, already checked by the caller, along with the instance's
		/// availability zone. An exception from either the create or the tag call propagates to the
		/// caller's handler.
		/// </summary>
		private string CreateVolume()
		{
			string volumeId = Volume.CreateVolume(_instance.AmazonAccount, _regionEndPoint, txtSize.Text, _instance.AvailabilityZone);

			// Assign purpose.
			TelroRia.ModelExtensions.Tag.AddTags(_instance.AmazonAccount, _regionEndPoint, 
												new System.Collections.Generic.List<string>() { volumeId },
												new System.Collections.Generic.List<Tag>() { TelroRia.ModelExtensions.Tag.NewTag( _instance.AmazonAccount, "Purpose", txtPurpose.Text ) });

			return volumeId;
		}

		/// <summary>
		/// Size is shown read-only from the existing volume, while Purpose stays editable. Its
		/// starting text is kept in oldText, so OK writes a Purpose tag only when the user changed
		/// it.
		/// </summary>
		private void SetFormForAttach()
		{
			Text = "Attach volume";
			txtSize.Properties.ReadOnly = true;

			txtPurpose.Text = _volume.Purpose;
			txtPurpose.Properties.ReadOnly = false;
			string oldText = txtPurpose.Text; // Save for comparison.

			if (_volume != null)
				txtSize.Text = _volume.Size.ToString();

			PopulateDevices();
			btnOK.Click += (sender, args) =>
			{
				try
				{
					// Attach runs first, so a failed attach throws before any tag is written.
					Volume.AttachVolumeToInstance(_instance.AmazonAccount, _regionEndPoint, _volume.VolumeId, _instance.InstanceId, lstdevices.Text);

					// If there's new purpose, add it now.
					if (!txtPurpose.Text.Equals(oldText))
					{
						TelroRia.ModelExtensions.Tag.AddTags(_instance.AmazonAccount, _regionEndPoint, new System.Collections.Generic.List<string>() { _volume.VolumeId }, 
						                                                      new System.Collections.Generic.List<Tag>() { TelroRia.ModelExtensions.Tag.NewTag(_instance.AmazonAccount, "Purpose", txtPurpose.Text) });
					}

					DialogResult = DialogResult.OK;
				}
				catch (TelroRiaException qex)
				{
					ConfirmationForm.Show(qex.Message,
											new ConfCaption(Global.GetString(typeof(VolumesForm), "EC2 Error")),
											new ConfButtons(ConfirmationButtons.OK),
											new ConfIcon(MessageBoxIcon.Error));
				}
			};
		}

		/// <summary>
		/// Lists the platform's device names minus those used by the instance's current volumes,
		/// then selects the first. For example, with devices A, B, C and a volume on B, the list is
		/// A, C with A selected.
		/// </summary>
		private void PopulateDevices()
		{
			var inUse = (from v in _instance.Volumes select v.Device);
			var allDevices = _instance.IsWindows ? Volume.AllWindowsDevices : Volume.AllLinuxDevices;
			var availDevices = allDevices.Except(inUse);
			lstdevices.Properties.Items.AddRange(availDevices.ToArray());
			lstdevices.SelectedIndex = 0;
		}

		/// <summary>
		/// Creates a volume of the size entered in AddVolumeDialog, in the instance's zone, under
		/// the account from EC2ImageCache.Cache, then clears the volume cache. The volume is
		/// neither tagged nor attached.
		/// </summary>
		private void btnAddNewVolume_Click(object sender, EventArgs e)
		{
			AddVolumeDialog dialog = new AddVolumeDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
			{
	               Volume.CreateVolume(EC2ImageCache.Cache.Account, _regionEndPoint, dialog.SizeAsString, _instance.AvailabilityZone);
	               Volume.ClearCache();
			}
		}

		/// <summary>
		/// Digits and control keys such as Backspace pass through, and any other key is marked
		/// handled and dropped. This only filters typing, so the OK handlers still parse and
		/// range-check the text.
		/// </summary>
		private void txtSize_KeyPress(object sender, KeyPressEventArgs e)
		{
			// ensure that the text boxes only recognize numeric input
			if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar))
			{
			    e.Handled = false;
			}
			else
			{
			    e.Handled = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VolumesForm));
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.txtPurpose = new DevExpress.XtraEditors.TextEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.lstdevices = new DevExpress.XtraEditors.ComboBoxEdit();
			this.Device = new DevExpress.XtraEditors.LabelControl();
			this.txtSize = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtPurpose.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lstdevices.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSize.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.txtPurpose);
			this.panelControl1.Controls.Add(this.labelControl3);
			this.panelControl1.Controls.Add(this.labelControl2);
			this.panelControl1.Controls.Add(this.lstdevices);
			this.panelControl1.Controls.Add(this.Device);
			this.panelControl1.Controls.Add(this.txtSize);
			this.panelControl1.Controls.Add(this.labelControl1);
			this.panelControl1.Controls.Add(this.btnOK);
			this.panelControl1.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.panelControl1, "panelControl1");
			this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
			this.panelControl1.Name = "panelControl1";
			// 
			// txtPurpose
			// 
			this.helpTopicProvider.SetHelpFile(this.txtPurpose, "");
			this.helpTopicProvider.SetHelpTopic(this.txtPurpose, "");
			resources.ApplyResources(this.txtPurpose, "txtPurpose");
			this.txtPurpose.Name = "txtPurpose";
			// 
			// labelControl3
			// 
			this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl2
			// 
			this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// lstdevices
			// 
			this.helpTopicProvider.SetHelpFile(this.lstdevices, "");
			this.helpTopicProvider.SetHelpTopic(this.lstdevices, "");
			resources.ApplyResources(this.lstdevices, "lstdevices");
			this.lstdevices.Name = "lstdevices";
			this.lstdevices.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lstdevices.Properties.Buttons"))))});
			// 
			// Device
			// 
			this.helpTopicProvider.SetHelpFile(this.Device, "");
			this.helpTopicProvider.SetHelpTopic(this.Device, "");
			resources.ApplyResources(this.Device, "Device");
			this.Device.Name = "Device";
			// 
			// txtSize
			// 
			this.helpTopicProvider.SetHelpFile(this.txtSize, "");
			this.helpTopicProvider.SetHelpTopic(this.txtSize, "");
			resources.ApplyResources(this.txtSize, "txtSize");
			this.txtSize.Name = "txtSize";
			this.txtSize.Properties.ReadOnly = true;
			this.txtSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSize_KeyPress);
			// 
			// labelControl1
			// 
			this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.globalImageListManager.SetGlobalImages(this.btnOK, null);
			this.helpTopicProvider.SetHelpFile(this.btnOK, "");
			this.helpTopicProvider.SetHelpTopic(this.btnOK, "");
			this.btnOK.Name = "btnOK";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
			this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			this.btnCancel.Name = "btnCancel";
			// 
			// VolumesForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VolumesForm";
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.panelControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtPurpose.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lstdevices.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSize.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.LabelControl Device;
		private DevExpress.XtraEditors.TextEdit txtSize;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.ComboBoxEdit lstdevices;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.TextEdit txtPurpose;
	}
}
