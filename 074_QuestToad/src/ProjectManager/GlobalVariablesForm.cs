/*
 * Builds a dialog around an editable parameter grid, with the direction and include options
 * hidden, above a button panel that has expand, OK, Cancel and Help buttons. Callers read or fill
 * the grid through the ParameterControl property. The Help button and F1 both end in the same
 * context-help call.
 */
using System;
using System.Windows.Forms;

using Quest.Toad.Gui;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectManager
{
	public sealed class GlobalVariablesForm : BaseForm
	{
		private ParameterControl parameterControl;
		private ButtonPanelControl buttonPanelControl;
        private System.ComponentModel.Container components = null;

        public GlobalVariablesForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // This must run after InitializeComponent, because the button panel and its Buttons
            // collection are only created there.
            this.buttonPanelControl.Buttons[0].ImageIndex = 7;
            this.buttonPanelControl.Buttons[0].ImageList = Global.ImageList;
		}

        /// <summary>
        /// This exposes the grid so that the code opening the dialog can load values before it is
        /// shown and read them back afterwards.
        /// </summary>
        public ParameterControl ParameterControl
        {
            get { return this.parameterControl; }
        }

        protected override void Dispose(bool disposing) {
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalVariablesForm));
            this.parameterControl = new Quest.Toad.Db.ParameterControl();
            this.buttonPanelControl = new Quest.Toad.Controls.ButtonPanelControl();
            this.SuspendLayout();
            // 
            // globalImageListManager
            // 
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

        private void BindVariablesForm_Load(object sender, EventArgs e) {
            this.buttonPanelControl.DefaultResult = DialogResult.OK;
        }

        private void buttonPanelControl_HelpButtonClick(object sender, EventArgs e) {
            // Raising HelpRequested sends the Help button through
            // GlobalVariablesForm_HelpRequested, the same handler F1 reaches.
            this.OnHelpRequested(new HelpEventArgs(new System.Drawing.Point(0)));
        }

        private void GlobalVariablesForm_HelpRequested(object sender, HelpEventArgs hlpevent) {
            Quest.Toad.Help.HelpSystem.ShowContextHelp();
        }

        private void buttonPanelControl_ExpandButtonClick(object sender, EventArgs e) {
            // The panel's expand button is wired to DeleteSelected, so on this form it acts on the
            // grid's selection.
            this.ParameterControl.DeleteSelected();
        }
	}
}
