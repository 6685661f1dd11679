/*
 * Object-editor form page that shows an object's database and version-control revisions and an
 * optional warning, and returns a prepared script. GetScript hands back the script given to the
 * constructor, adding an error whenever a warning is shown but its checkbox is unchecked.
 */
namespace Quest.Toad.VersionControl.Forms
{
    using System;
    using System.ComponentModel;
    using DevExpress.XtraEditors;
    using Quest.Toad.Doe;
    using Quest.Toad.Doe.Base;
    using Quest.Toad.Trl;
    using Quest.Toad.Util;

    public sealed class DoeVersionControl : BaseDoeForm
    {
        /// <summary>
        /// Script passed in by the caller; GetScript clears and refills its errors on each call.
        /// </summary>
        private ScriptInfo scriptToRun;

        private IContainer components;

        private DoePageControl doePageControlVC;
        private TextEdit teDBRevision;
        private Toad.Controls.ToadLabel tlDatabaseRevision;
        private TextEdit teVCRevision;
        private Toad.Controls.ToadLabel tlVCRevision;
        private TextEdit teObject;
        private Toad.Controls.ToadLabel tlName;
        private Toad.Controls.ToadLabel tlWarningText;
        private CheckEdit ceWarningOk;

        public DoeVersionControl(ITrl trl, string dbRevision, string vcRevision, ScriptInfo scriptToRun)
        {
            this.InitializeComponent();

            // A null revision shows the localized Unknown text.
            this.teDBRevision.Text = dbRevision != null ? dbRevision : Global.GetString(typeof(DoeVersionControl), "Unknown");
            this.teVCRevision.Text = vcRevision != null ? vcRevision : Global.GetString(typeof(DoeVersionControl), "Unknown");
            this.teObject.Text     = TrlScheme.ObjectName(trl);
            // The caption is built from the object name just placed in teObject.
            this.Text              = Global.GetString(typeof(DoeVersionControl), "Update {0} from version control", this.teObject.Text);
            this.scriptToRun       = scriptToRun;

            this.ShowSqlPage = true;
            this.EnableScriptButtons(false);
            
            this.Trl = trl;
            // The database type is set only when the trl and its connection both exist.
            if (trl != null && trl.Connection != null)
            {
                this.DatabaseType = trl.Connection.Scheme.ResolveDisplayName(trl.Connection, trl.Parser.Type);
            }

            // Starts with no warning, which hides the checkbox and leaves it checked.
            this.WarningText = null;
        }

        public override ScriptInfo GetScript()
        {
            // Cleared first so that repeated calls do not pile up earlier warning errors.
            this.scriptToRun.Errors.Clear();
            
            // An empty warning text or a ticked checkbox lets the script through without errors.
            if (!string.IsNullOrEmpty(this.tlWarningText.Text) && !this.ceWarningOk.Checked)
            {
                ScriptError error = new ScriptError(Global.GetString(typeof(DoeVersionControl), "Warning"), Global.GetString(typeof(DoeVersionControl),
                    "Please read and check the warning box on the Version Control page."));
                error.Context.Add(new ErrorContext(this.doePageControlVC, null));
                error.Context.Add(new ErrorContext(this.doePageControlVC, null));
                this.scriptToRun.Errors.Add(error);
            }

            return (this.scriptToRun);
        }

        public string WarningText
        {
            get
            {
                return tlWarningText.Text;
            }
            set
            {
                tlWarningText.Text = value;
                // The checkbox is shown only for a non-empty warning and is pre-checked when there
                // is none, so an absent warning never blocks GetScript.
                ceWarningOk.Visible = !string.IsNullOrEmpty(value);
                ceWarningOk.Checked = string.IsNullOrEmpty(value);
            }
        }

        #region Component Designer generated code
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoeVersionControl));
            this.doePageControlVC = new Quest.Toad.Doe.Base.DoePageControl();
            this.ceWarningOk = new DevExpress.XtraEditors.CheckEdit();
            this.tlWarningText = new Quest.Toad.Controls.ToadLabel();
            this.teDBRevision = new DevExpress.XtraEditors.TextEdit();
            this.tlDatabaseRevision = new Quest.Toad.Controls.ToadLabel();
            this.teVCRevision = new DevExpress.XtraEditors.TextEdit();
            this.tlVCRevision = new Quest.Toad.Controls.ToadLabel();
            this.teObject = new DevExpress.XtraEditors.TextEdit();
            this.tlName = new Quest.Toad.Controls.ToadLabel();
            this.doePageControlVC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceWarningOk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDBRevision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teVCRevision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teObject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // doePageControlVC
            // 
            this.doePageControlVC.Controls.Add(this.ceWarningOk);
            this.doePageControlVC.Controls.Add(this.tlWarningText);
            this.doePageControlVC.Controls.Add(this.teDBRevision);
            this.doePageControlVC.Controls.Add(this.tlDatabaseRevision);
            this.doePageControlVC.Controls.Add(this.teVCRevision);
            this.doePageControlVC.Controls.Add(this.tlVCRevision);
            this.doePageControlVC.Controls.Add(this.teObject);
            this.doePageControlVC.Controls.Add(this.tlName);
            this.doePageControlVC.Description = null;
            this.helpTopicProvider.SetHelpFile(this.doePageControlVC, "");
            this.helpTopicProvider.SetHelpTopic(this.doePageControlVC, "");
            this.doePageControlVC.ImageIndex = 44;
            resources.ApplyResources(this.doePageControlVC, "doePageControlVC");
            this.doePageControlVC.Name = "doePageControlVC";
            this.doePageControlVC.ShowLabel = false;
            this.doePageControlVC.ShowPage = true;
            this.toolTip.SetSuperTip(this.doePageControlVC, null);
            // 
            // ceWarningOk
            // 
            this.helpTopicProvider.SetHelpFile(this.ceWarningOk, "");
            this.helpTopicProvider.SetHelpTopic(this.ceWarningOk, "");
            resources.ApplyResources(this.ceWarningOk, "ceWarningOk");
            this.ceWarningOk.Name = "ceWarningOk";
            this.ceWarningOk.Properties.Caption = resources.GetString("ceWarningOk.Properties.Caption");
            // 
            // tlWarningText
            // 
            resources.ApplyResources(this.tlWarningText, "tlWarningText");
            this.helpTopicProvider.SetHelpFile(this.tlWarningText, "");
            this.helpTopicProvider.SetHelpTopic(this.tlWarningText, "");
            this.tlWarningText.Name = "tlWarningText";
            this.toolTip.SetSuperTip(this.tlWarningText, null);
            this.tlWarningText.TabStop = true;
            // 
            // teDBRevision
            // 
            this.helpTopicProvider.SetHelpFile(this.teDBRevision, "");
            this.helpTopicProvider.SetHelpTopic(this.teDBRevision, "");
            resources.ApplyResources(this.teDBRevision, "teDBRevision");
            this.teDBRevision.Name = "teDBRevision";
            this.teDBRevision.Properties.ReadOnly = true;
            // 
            // tlDatabaseRevision
            // 
            this.helpTopicProvider.SetHelpFile(this.tlDatabaseRevision, "");
            this.helpTopicProvider.SetHelpTopic(this.tlDatabaseRevision, "");
            resources.ApplyResources(this.tlDatabaseRevision, "tlDatabaseRevision");
            this.tlDatabaseRevision.Name = "tlDatabaseRevision";
            this.toolTip.SetSuperTip(this.tlDatabaseRevision, null);
            this.tlDatabaseRevision.TabStop = true;
            // 
            // teVCRevision
            // 
            this.helpTopicProvider.SetHelpFile(this.teVCRevision, "");
            this.helpTopicProvider.SetHelpTopic(this.teVCRevision, "");
            resources.ApplyResources(this.teVCRevision, "teVCRevision");
            this.teVCRevision.Name = "teVCRevision";
            this.teVCRevision.Properties.ReadOnly = true;
            // 
            // tlVCRevision
            // 
            this.helpTopicProvider.SetHelpFile(this.tlVCRevision, "");
            this.helpTopicProvider.SetHelpTopic(this.tlVCRevision, "");
            resources.ApplyResources(this.tlVCRevision, "tlVCRevision");
            this.tlVCRevision.Name = "tlVCRevision";
            this.toolTip.SetSuperTip(this.tlVCRevision, null);
            this.tlVCRevision.TabStop = true;
            // 
            // teObject
            // 
            this.helpTopicProvider.SetHelpFile(this.teObject, "");
            this.helpTopicProvider.SetHelpTopic(this.teObject, "");
            resources.ApplyResources(this.teObject, "teObject");
            this.teObject.Name = "teObject";
            this.teObject.Properties.ReadOnly = true;
            // 
            // tlName
            // 
            this.helpTopicProvider.SetHelpFile(this.tlName, "");
            this.helpTopicProvider.SetHelpTopic(this.tlName, "");
            resources.ApplyResources(this.tlName, "tlName");
            this.tlName.Name = "tlName";
            this.toolTip.SetSuperTip(this.tlName, null);
            this.tlName.TabStop = true;
            // 
            // DoeVersionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.doePageControlVC);
            this.helpTopicProvider.SetHelpFile(this, "toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Navigate_Object_Editors.htm");
            this.Name = "DoeVersionControl";
            this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] { this.doePageControlVC });
            this.toolTip.SetSuperTip(this, null);
            this.Controls.SetChildIndex(this.doePageControlVC, 0);
            this.doePageControlVC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceWarningOk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDBRevision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teVCRevision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teObject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
