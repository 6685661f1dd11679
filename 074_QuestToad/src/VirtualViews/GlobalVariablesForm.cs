/*
 * Dialog for editing bind variables in a ParameterControl where name, type, direction, value and
 * comment are all editable, above an OK, Cancel and Help button panel. Callers reach the grid
 * through the ParameterControl property. The panel's expand button deletes the selected rows, and
 * the help button opens context help.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Help;
using Quest.Toad.Util;

namespace Quest.Toad.VirtualViews
{
	public sealed class GlobalVariablesForm : BaseForm
	{
		private ParameterControl parameterControl;
		private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GlobalVariablesForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			buttonPanelControl.Buttons[0].ImageIndex = 7;
			buttonPanelControl.Buttons[0].ImageList = Global.ImageList;
		}

		public Quest.Toad.Db.ParameterControl ParameterControl
		{
			get { return parameterControl; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalVariablesForm));
            this.parameterControl = new Quest.Toad.Db.ParameterControl();
            this.buttonPanelControl = new Quest.Toad.Controls.ButtonPanelControl();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // parameterControl
            // 
            this.parameterControl.CodeTrl = null;
            this.parameterControl.DirectionVisible = false;
            resources.ApplyResources(this.parameterControl, "parameterControl");
            this.parameterControl.EditableComment = true;
            this.parameterControl.EditableDataType = true;
            this.parameterControl.EditableDirection = true;
            this.parameterControl.EditableName = true;
            this.parameterControl.EditableValue = true;
            this.helpTopicProvider.SetHelpFile(this.parameterControl, "");
            this.helpTopicProvider.SetHelpTopic(this.parameterControl, "");
            this.parameterControl.IncludeVisible = false;
            this.parameterControl.Name = "parameterControl";
            // 
            // buttonPanelControl
            // 
            this.buttonPanelControl.ButtonDistance = 8;
            this.buttonPanelControl.ButtonMargin = 4;
            this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.ExpandOkCancelHelp;
            this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
            this.buttonPanelControl.DrawSeparator = true;
            this.buttonPanelControl.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
            this.buttonPanelControl.Name = "buttonPanelControl";
            this.buttonPanelControl.ExpandButtonClick += new System.EventHandler(this.buttonPanelControl_ExpandButtonClick);
            this.buttonPanelControl.HelpButtonClick += new System.EventHandler(this.buttonPanelControl_HelpButtonClick);
            // 
            // GlobalVariablesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.parameterControl);
            this.Controls.Add(this.buttonPanelControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Editor\\Set_Bind_Variables.htm");
            this.MinimizeBox = false;
            this.Name = "GlobalVariablesForm";
            this.Load += new System.EventHandler(this.BindVariablesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GlobalVariablesForm_HelpRequested);
            this.ResumeLayout(false);

        }
		#endregion

		private void BindVariablesForm_Load(object sender, System.EventArgs e)
		{
			// Restates the OK default already set in InitializeComponent when the form loads.
			buttonPanelControl.DefaultResult = DialogResult.OK;
		}

		private void buttonPanelControl_HelpButtonClick(object sender, System.EventArgs e)
		{
			// Raising HelpRequested sends the help button through the same handler as the F1 key,
			// which opens context help.
			OnHelpRequested(new HelpEventArgs(new Point(0)));
		}

		private void GlobalVariablesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpSystem.ShowContextHelp();
		}

		private void buttonPanelControl_ExpandButtonClick(object sender, EventArgs e)
		{
			ParameterControl.DeleteSelected();
		}
	}
}
