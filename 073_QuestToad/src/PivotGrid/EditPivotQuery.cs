/*
 * Shows a block of SQL text in an editor so the user can change it, then hands the result back
 * through a callback. The constructor loads the text and keeps the callback. OK trims the edited
 * text, passes it to that callback, and closes with an OK result. Cancel closes with a Cancel
 * result and never calls the callback.
 */
using DevExpress.XtraEditors;
namespace Quest.Toad.PivotGrid
{
    using Quest.Toad.Gui;
    using Quest.Toad.Editor;

    public class EditPivotQuery : BaseDialogForm
    {

        private System.ComponentModel.IContainer components;

        RefreshPivotDelegate refresh;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPivotQuery));
            this.editorControl1 = new Quest.Toad.Editor.EditorControl();
            this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
            this.SuspendLayout();
            // 
            // editorControl1
            // 
            this.editorControl1.AllowBreakpoints = false;
            this.editorControl1.AllowDrop = true;
            resources.ApplyResources(this.editorControl1, "editorControl1");
            this.editorControl1.EditorForm = null;
            this.editorControl1.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.editorControl1, "");
            this.editorControl1.Name = "editorControl1";
            this.editorControl1.ReadOnly = false;
            this.toolTip.SetSuperTip(this.editorControl1, null);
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
            this.toolTip.SetSuperTip(this.buttonPanelControl1, null);
            this.buttonPanelControl1.CancelButtonClick += new System.EventHandler(this.buttonPanelControl1_CancelButtonClick);
            this.buttonPanelControl1.OKButtonClick += new System.EventHandler(this.buttonPanelControl1_OKButtonClick);
            // 
            // EditPivotQuery
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonPanelControl1);
            this.Controls.Add(this.editorControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "EditPivotQuery";
            this.toolTip.SetSuperTip(this, null);
            this.ResumeLayout(false);

        }

        private EditorControl editorControl1;
        private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl1;

        /// <summary>
        /// The SQL goes into the editor only after InitializeComponent, because the editor control
        /// does not exist before that call.
        /// </summary>
        public EditPivotQuery(string sql, RefreshPivotDelegate refresh)
        {
            this.InitializeComponent();
            this.editorControl1.Editor.Text = sql;
            this.refresh = refresh;
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void buttonPanelControl1_OKButtonClick(object sender, System.EventArgs e)
        {
            // The trimmed text goes to the callback before the dialog closes, so the refresh runs
            // while the dialog is still open.
            this.refresh(this.editorControl1.Editor.Text.Trim());
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonPanelControl1_CancelButtonClick(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
