/*
 * Modal dialog that asks how to resolve a version control conflict. The user picks the database
 * option (check in the current object) or the repository option (get latest), and can apply the
 * choice to all conflicting objects. The static ShowForm overloads move to the UI thread when
 * needed and show the form owned by the main form. They then map the dialog result and check boxes
 * to a ResolveConflictType. Closing without OK gives AllCancel from the list overload and Cancel
 * from the single-object overload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl.Forms
{
	public sealed class ResolveConflictForm : BaseModalForm
	{
		private ButtonPanelControl buttonPanelControl1;
		private CheckEdit ceDatabase;
		private CheckEdit ceRepository;
		private LabelControl labelControl1;
		/// <summary>
		/// The conflicting objects; their count sets whether the apply-to-all box shows and what
		/// its caption says.
		/// </summary>
		private List<ITrl> trls;
		private CheckEdit ceApplyToAll;
		private System.ComponentModel.Container components;

		private ResolveConflictForm(ITrl titleTrl, List<ITrl> trls)
		{
			InitializeComponent();
			this.trls = trls;
			Text = Global.GetString(typeof(ResolveConflictForm), "Resolve Conflict for Object {0}", TrlScheme.ObjectName(titleTrl));
			buttonPanelControl1.Expanded = false;
			// With one conflict, apply-to-all is hidden. Otherwise the caption states the count,
			// for example "all 3 objects".
			if (trls.Count == 1)
				ceApplyToAll.Visible = false;
			else
				ceApplyToAll.Text = Global.GetString(typeof(ResolveConflictForm), "Use the above choice for all {0} objects with conflicts", trls.Count);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void buttonPanelControl1_OkButtonClicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonPanelControl1_HelpButtonClicked(object sender, EventArgs e)
		{
			this.OnHelpRequested(new HelpEventArgs(new Point()));
		}

		private void buttonPanelControl1_CancelButtonClicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private ResolveConflictType ResolveType
		{
			get
			{
				if (DialogResult == DialogResult.Cancel)
				{
					if (ceApplyToAll.Checked)
						return ResolveConflictType.AllCancel;
					return ResolveConflictType.Cancel;
				}

				else
				{
					// A checked ceDatabase means check in the current object. Any other state,
					// including neither radio being checked, means get latest.
					if (ceDatabase.Checked)
					{
						if (ceApplyToAll.Checked)
							return ResolveConflictType.AllCheckInCurrent;
						return ResolveConflictType.CheckInCurrent;
					}
					else
					{
						if (ceApplyToAll.Checked)
							return ResolveConflictType.AllGetLatest;
						return ResolveConflictType.GetLatest;
					}
				}
			}
		}

		internal delegate ResolveConflictType ShowFormInvoker(ITrl titleTrl, List<ITrl> trls);

		internal static ResolveConflictType ShowForm(ITrl titleTrl, List<ITrl> trls)
		{
			// Global.Invoke runs this same overload on the UI thread; its result comes back as an
			// object and is cast.
			if (Global.InvokeRequired)
				return (ResolveConflictType)Global.Invoke(new ShowFormInvoker(ResolveConflictForm.ShowForm), titleTrl, trls);
			using (var form = new ResolveConflictForm(titleTrl, trls))
			{
				// Any close other than OK gives AllCancel here, whatever the apply-to-all box
				// shows.
				if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
					return form.ResolveType;
				return ResolveConflictType.AllCancel;
			}
		}

		internal static ResolveConflictType ShowForm(ITrl trl)
		{
			// A one-item list, so the constructor hides the apply-to-all box.
			List<ITrl> trls = new List<ITrl>();
			trls.Add(trl);
			if (Global.InvokeRequired)
				return (ResolveConflictType)Global.Invoke(new ShowFormInvoker(ResolveConflictForm.ShowForm), trl, trls);
			using (var form = new ResolveConflictForm(trl, trls))
			{
				if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
					return form.ResolveType;
				return ResolveConflictType.Cancel;
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// ceDatabase and ceRepository share radio group 1, so checking one unchecks the other;
		/// ceDatabase is also left out of the tab order.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResolveConflictForm));
			this.buttonPanelControl1 = new ButtonPanelControl();
			this.ceDatabase = new CheckEdit();
			this.ceRepository = new CheckEdit();
			this.labelControl1 = new LabelControl();
			this.ceApplyToAll = new CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.ceDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceRepository.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceApplyToAll.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// globalImageListManager
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, ((string[])(null)));
			// 
			// buttonPanelControl1
			// 
			this.buttonPanelControl1.ButtonDistance = 8;
			this.buttonPanelControl1.ButtonMargin = 4;
			this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl1.ButtonType = ButtonPanelType.OkCancel;
			this.buttonPanelControl1.DefaultResult = DialogResult.OK;
			resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
			this.buttonPanelControl1.DrawSeparator = true;
			this.buttonPanelControl1.Expanded = false;
			this.helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
			this.buttonPanelControl1.Name = "buttonPanelControl1";
			this.buttonPanelControl1.CancelButtonClick += new System.EventHandler(this.buttonPanelControl1_CancelButtonClicked);
			this.buttonPanelControl1.OKButtonClick += new System.EventHandler(this.buttonPanelControl1_OkButtonClicked);
			this.buttonPanelControl1.HelpButtonClick += new System.EventHandler(this.buttonPanelControl1_HelpButtonClicked);
			// 
			// ceDatabase
			// 
			resources.ApplyResources(this.ceDatabase, "ceDatabase");
			this.helpTopicProvider.SetHelpFile(this.ceDatabase, "");
			this.helpTopicProvider.SetHelpTopic(this.ceDatabase, "");
			this.ceDatabase.Name = "ceDatabase";
			this.ceDatabase.Properties.Caption = resources.GetString("ceDatabase.Properties.Caption");
			this.ceDatabase.Properties.CheckStyle = CheckStyles.Radio;
			this.ceDatabase.Properties.RadioGroupIndex = 1;
			this.ceDatabase.TabStop = false;
			// 
			// ceRepository
			// 
			resources.ApplyResources(this.ceRepository, "ceRepository");
			this.helpTopicProvider.SetHelpFile(this.ceRepository, "");
			this.helpTopicProvider.SetHelpTopic(this.ceRepository, "");
			this.ceRepository.Name = "ceRepository";
			this.ceRepository.Properties.Caption = resources.GetString("ceRepository.Properties.Caption");
			this.ceRepository.Properties.CheckStyle = CheckStyles.Radio;
			this.ceRepository.Properties.RadioGroupIndex = 1;
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
			this.labelControl1.Name = "labelControl1";
			// 
			// ceApplyToAll
			// 
			this.helpTopicProvider.SetHelpFile(this.ceApplyToAll, "");
			this.helpTopicProvider.SetHelpTopic(this.ceApplyToAll, "");
			resources.ApplyResources(this.ceApplyToAll, "ceApplyToAll");
			this.ceApplyToAll.Name = "ceApplyToAll";
			this.ceApplyToAll.Properties.Caption = resources.GetString("ceApplyToAll.Properties.Caption");
			// 
			// ResolveConflictForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ceApplyToAll);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.ceRepository);
			this.Controls.Add(this.ceDatabase);
			this.Controls.Add(this.buttonPanelControl1);
			this.helpTopicProvider.SetHelpFile(this, "toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Version_Control\\Check_Objects_Out_of_Version_Control.htm");
			this.Name = "ResolveConflictForm";
			((System.ComponentModel.ISupportInitialize)(this.ceDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceRepository.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceApplyToAll.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
