/*
 * A modal dialog that shows one workflow Activity in a property grid so its properties can be
 * edited. The constructor binds the activity to the grid. OK binds the same activity again,
 * refreshes this grid, and calls AutomationForm.RefreshPropertyGrid for it before closing. Cancel
 * only closes the form. A row-changed handler swaps the editor on the "Password" row so that an
 * ArchiveActivity with HidePassword set shows its password masked.
 */
using System;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;

using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.Workflow.Activities
{
	public class DefaultActivityEditor : Quest.Toad.Gui.BaseModalForm
	{
		#region Components

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl lblIcon;
		private DevExpress.XtraEditors.LabelControl lblMessage;
		private ButtonPanelControl buttonPanelControl1;
		private System.Windows.Forms.Panel panel1;

		private ToadPropertyGrid livePropertyGrid1;

		#endregion
		
		#region Members 
		
		/// <summary>
		/// The activity under edit. The constructor sets it, and OK reuses it to refresh both
		/// grids.
		/// </summary>
		Activity currActivity;
		
		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultActivityEditor));
			this.lblIcon = new DevExpress.XtraEditors.LabelControl();
			this.lblMessage = new DevExpress.XtraEditors.LabelControl();
			this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.livePropertyGrid1 = new Quest.Toad.Workflow.UI.ToadPropertyGrid();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.livePropertyGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			// 
			// helpTopicProvider
			// 
			this.helpTopicProvider.SetHelpFile(this.lblIcon, "");
			this.helpTopicProvider.SetHelpTopic(this.lblIcon, "");
			resources.ApplyResources(this.lblIcon, "lblIcon");
			this.lblIcon.Name = "lblIcon";
			// 
			// helpTopicProvider
			// 
			this.helpTopicProvider.SetHelpFile(this.lblMessage, "");
			this.helpTopicProvider.SetHelpTopic(this.lblMessage, "");
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// 
			// buttonPanelControl1
			// 
			this.buttonPanelControl1.ButtonDistance = 8;
			this.buttonPanelControl1.ButtonMargin = 4;
			this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;
			this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
			this.buttonPanelControl1.DrawSeparator = true;
			this.buttonPanelControl1.Expanded = false;
			this.helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
			this.buttonPanelControl1.Name = "buttonPanelControl1";
			this.buttonPanelControl1.CancelButtonClick += new System.EventHandler(this.buttonPanelControl1_CancelButtonClick);
			this.buttonPanelControl1.OKButtonClick += new System.EventHandler(this.buttonPanelControl1_OKButtonClick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.livePropertyGrid1);
			resources.ApplyResources(this.panel1, "panel1");
			this.helpTopicProvider.SetHelpFile(this.panel1, "");
			this.helpTopicProvider.SetHelpTopic(this.panel1, "");
			this.panel1.Name = "panel1";
			// 
			// livePropertyGrid1
			// 
			resources.ApplyResources(this.livePropertyGrid1, "livePropertyGrid1");
			this.globalImageListManager.SetGlobalImages(this.livePropertyGrid1, null);
			this.helpTopicProvider.SetHelpFile(this.livePropertyGrid1, "");
			this.helpTopicProvider.SetHelpTopic(this.livePropertyGrid1, "");
			this.livePropertyGrid1.Name = "livePropertyGrid1";
			this.livePropertyGrid1.RowChanged += new DevExpress.XtraVerticalGrid.Events.RowChangedEventHandler(this.livePropertyGrid1_RowChanged);
			// 
			// DefaultActivityEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonPanelControl1);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "DefaultActivityEditor";
			this.Load += new System.EventHandler(this.DefaultActivityEditor_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.livePropertyGrid1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Constructors
		
		/// <summary>
		/// One shared masked text editor. It is attached to the Password row only while the row's
		/// activity asks to hide the password.
		/// </summary>
		private RepositoryItemTextEdit passwordEdit = new RepositoryItemTextEdit();

		public DefaultActivityEditor(Activity activity)
		{
			InitializeComponent();

			currActivity = activity;
			livePropertyGrid1.SelectedObject = currActivity;

			passwordEdit.PasswordChar = '*';
		}

		#endregion

		private void buttonPanelControl1_CancelButtonClick(object sender, System.EventArgs e)
		{
			Close();
		}

		private void buttonPanelControl1_OKButtonClick(object sender, System.EventArgs e)
		{
			// The same activity is rebound and the grid refreshed so it redraws from current
			// values before the external grid is refreshed.
			livePropertyGrid1.SelectedObject = currActivity;
			livePropertyGrid1.Refresh();
			AutomationForm.RefreshPropertyGrid(currActivity);
			Close();
		}
		
		private void DefaultActivityEditor_Load(object sender, EventArgs e)
		{
		}

		private void livePropertyGrid1_RowChanged(object sender, RowChangedEventArgs e)
		{
			// The row is matched by its caption text, so masking depends on the caption staying
			// exactly "Password".
			if (e.Row.Properties.Caption == "Password")
			{
				// For any selected object that is not an ArchiveActivity, the cast yields null and
				// the else branch runs.
				ArchiveActivity archiveActivity = (sender as ToadPropertyGrid).SelectedObject as ArchiveActivity;
				if (archiveActivity != null && archiveActivity.HidePassword)
				{
					e.Row.Properties.RowEdit = passwordEdit;
				}
				else
				{
					// Clearing RowEdit returns the row to the grid's default editor, so turning
					// HidePassword off unmasks the value.
					e.Row.Properties.RowEdit = null;
				}
			}
		}


	}
}
