/*
 * Asks whether to overwrite a modified installed report with the latest shipped version, closing
 * with Yes, No or Cancel through each button's DialogResult. The two "to all" buttons close with
 * the same Yes or No result but also set a flag, which callers read afterwards through YesToAll
 * and NoToAll. A caller handling several reports can use these flags to apply one answer to the
 * rest without showing the form again.
 */
using System;
using System.Windows.Forms;

using Quest.Toad.Util;

using System.IO;
using Quest.Toad.Gui;

namespace Quest.Toad.CannedReports
{
    public sealed class ReportMigrationConflictForm : BaseDialogForm
    {
        private bool yesToAll = false;
        private bool noToAll = false;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnYes;
        private DevExpress.XtraEditors.SimpleButton btnYesToAll;
        private DevExpress.XtraEditors.SimpleButton btnNo;
        private DevExpress.XtraEditors.SimpleButton btnNoToAll;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.Windows.Forms.Label labelMessage;

        public ReportMigrationConflictForm(string installedReportFile)
        {
            InitializeComponent();
            // Path.GetFileName removes the directory, so the message shows only the report's file
            // name, not its full path.
            labelMessage.Text = Global.GetString(typeof(ReportMigrationConflictForm), "The report {0} appears to have been modified from it's original form after installation.  Would you like to overwrite the modified version with the latest version that is installed with Toad?", Path.GetFileName(installedReportFile));
        }

        public bool YesToAll { get { return yesToAll; } }
        public bool NoToAll { get { return noToAll; } }

        private void btnYesToAll_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is still Yes, so the form closes as usual and this flag is
            // the only difference from plain Yes.
            yesToAll = true;
        }

        private void btnNoToAll_Click(object sender, System.EventArgs e)
        {
            noToAll = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportMigrationConflictForm));
            this.btnYes = new DevExpress.XtraEditors.SimpleButton();
            this.btnYesToAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnNo = new DevExpress.XtraEditors.SimpleButton();
            this.btnNoToAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.helpTopicProvider.SetHelpFile(this.btnYes, "");
            this.helpTopicProvider.SetHelpTopic(this.btnYes, "");
            this.btnYes.Name = "btnYes";
            // 
            // btnYesToAll
            // 
            resources.ApplyResources(this.btnYesToAll, "btnYesToAll");
            this.btnYesToAll.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.helpTopicProvider.SetHelpFile(this.btnYesToAll, "");
            this.helpTopicProvider.SetHelpTopic(this.btnYesToAll, "");
            this.btnYesToAll.Name = "btnYesToAll";
            this.btnYesToAll.Click += new System.EventHandler(this.btnYesToAll_Click);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.helpTopicProvider.SetHelpFile(this.btnNo, "");
            this.helpTopicProvider.SetHelpTopic(this.btnNo, "");
            this.btnNo.Name = "btnNo";
            // 
            // btnNoToAll
            // 
            resources.ApplyResources(this.btnNoToAll, "btnNoToAll");
            this.btnNoToAll.DialogResult = System.Windows.Forms.DialogResult.No;
            this.helpTopicProvider.SetHelpFile(this.btnNoToAll, "");
            this.helpTopicProvider.SetHelpTopic(this.btnNoToAll, "");
            this.btnNoToAll.Name = "btnNoToAll";
            this.btnNoToAll.Click += new System.EventHandler(this.btnNoToAll_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            this.btnCancel.Name = "btnCancel";
            // 
            // labelMessage
            // 
            this.helpTopicProvider.SetHelpFile(this.labelMessage, "");
            this.helpTopicProvider.SetHelpTopic(this.labelMessage, "");
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            this.toolTip.SetSuperTip(this.labelMessage, null);
            // 
            // ReportMigrationConflictForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNoToAll);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYesToAll);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ReportMigrationConflictForm";
            this.toolTip.SetSuperTip(this, null);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
