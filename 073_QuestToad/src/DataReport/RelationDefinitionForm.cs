/*
 * Hosts a relation editor for a DataSet in an OK/Cancel dialog. The constructor builds the
 * controls and then hands the data set to the editor. OK asks the editor to apply its changes and
 * closes only if that succeeds, otherwise the dialog stays open; Cancel closes without applying
 * anything.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Quest.Toad.Gui;

namespace Quest.Toad.DataReport
{
    /// <summary>
    /// Form for defining relations in a dataset.
    /// </summary>
    [SuppressMessage("Microsoft.Design",
      "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
      Justification = "True for what is opened here")]
    public class RelationDefinitionForm : BaseDialogForm
    {
        private System.ComponentModel.IContainer components = null;
        private RelationDefinitionControl relationDefinition;
        private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components may still be null, and managed children are released only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationDefinitionForm));
            this.relationDefinition = new RelationDefinitionControl();
            this.buttonPanelControl = new Quest.Toad.Controls.ButtonPanelControl();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // relationDefinition
            // 
            resources.ApplyResources(this.relationDefinition, "relationDefinition");
            this.helpTopicProvider.SetHelpFile(this.relationDefinition, "");
            this.helpTopicProvider.SetHelpTopic(this.relationDefinition, "");
            this.relationDefinition.Name = "relationDefinition";
            // 
            // buttonPanelControl
            // 
            this.buttonPanelControl.ButtonDistance = 8;
            this.buttonPanelControl.ButtonMargin = 4;
            this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;
            this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
            this.buttonPanelControl.DrawSeparator = true;
            this.buttonPanelControl.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
            this.buttonPanelControl.Name = "buttonPanelControl";
            this.buttonPanelControl.CancelButtonClick += new System.EventHandler(this.buttonPanelControl_CancelButtonClick);
            this.buttonPanelControl.OKButtonClick += new System.EventHandler(this.buttonPanelControl_OKButtonClick);
            // 
            // RelationDefinitionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.relationDefinition);
            this.Controls.Add(this.buttonPanelControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "RelationDefinitionForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates a new isntance of the relation definition form.
        /// </summary>
        /// <param name="dataSet">Dataset to define relations in.</param>
        public RelationDefinitionForm(DataSet dataSet)
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the editor this assigns to.
            relationDefinition.DataSet = dataSet;
        }

        private void buttonPanelControl_OKButtonClick(object sender, System.EventArgs e)
        {
            if (relationDefinition.Apply())
            {
                Close();
            }
            else
            {
                // Apply reported failure, so clearing the result keeps the modal dialog open for
                // the user to correct the relations.
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void buttonPanelControl_CancelButtonClick(
            object sender,
            System.EventArgs e)
        {
            Close();
        }
    }
}
