/*
 * Modal, read-only dialog that shows a revision's details in text boxes with a single OK button.
 * The constructor copies the revision info in once.
 */
using System.Windows.Forms;

using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.VersionControl;
using Quest.VersionControl.Common;

using DevExpress.LookAndFeel;

namespace Quest.Toad.VersionControl.Forms
{
    public sealed class RevisionDetailsForm : BaseModalForm
    {
        private Label lblRevision;
        private DevExpress.XtraEditors.TextEdit teRevision;
        private Label lblName;
        private Label lblAuthor;
        private Label lblLocked;
        private Label lblLocker;
        private Label lblComment;
        private ButtonPanelControl buttonPanelControl1;
        private DevExpress.XtraEditors.TextEdit teName;
        private DevExpress.XtraEditors.TextEdit teAuthor;
        private DevExpress.XtraEditors.TextEdit teLocked;
        private DevExpress.XtraEditors.TextEdit teLocker;
        private DevExpress.XtraEditors.TextEdit teComment;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Each field is read from info without a null check, so a null info throws
        /// NullReferenceException. Locked is shown through bool.ToString, as "True" or "False".
        /// </summary>
        private void SetInformation(IRevisionInfo info)
        {
            teRevision.Text = info.Revision;
            teName.Text = info.Name;
            teLocked.Text = info.Locked.ToString();
            teLocker.Text = info.Locker;
            teComment.Text = info.Message;
        }

        public RevisionDetailsForm(IRevisionInfo info)
        {
            // InitializeComponent must run first because it creates the text boxes that
            // SetInformation writes to.
            InitializeComponent();
            SetInformation(info);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every text box is set ReadOnly here, so the dialog only displays values and never edits
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RevisionDetailsForm));
            this.lblRevision = new System.Windows.Forms.Label();
            this.teRevision = new DevExpress.XtraEditors.TextEdit();
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.lblName = new System.Windows.Forms.Label();
            this.teAuthor = new DevExpress.XtraEditors.TextEdit();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.teLocked = new DevExpress.XtraEditors.TextEdit();
            this.lblLocked = new System.Windows.Forms.Label();
            this.teLocker = new DevExpress.XtraEditors.TextEdit();
            this.lblLocker = new System.Windows.Forms.Label();
            this.teComment = new DevExpress.XtraEditors.TextEdit();
            this.lblComment = new System.Windows.Forms.Label();
            this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.teRevision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAuthor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLocked.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLocker.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teComment.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRevision
            // 
            this.helpTopicProvider.SetHelpFile(this.lblRevision, "");
            this.helpTopicProvider.SetHelpTopic(this.lblRevision, "");
            resources.ApplyResources(this.lblRevision, "lblRevision");
            this.lblRevision.Name = "lblRevision";
            // 
            // teRevision
            // 
            resources.ApplyResources(this.teRevision, "teRevision");
            this.helpTopicProvider.SetHelpFile(this.teRevision, "");
            this.helpTopicProvider.SetHelpTopic(this.teRevision, "");
            this.teRevision.Name = "teRevision";
            this.teRevision.Properties.AutoHeight = ((bool)(resources.GetObject("teRevision.Properties.AutoHeight")));
            this.teRevision.Properties.ReadOnly = true;
            // 
            // teName
            // 
            resources.ApplyResources(this.teName, "teName");
            this.helpTopicProvider.SetHelpFile(this.teName, "");
            this.helpTopicProvider.SetHelpTopic(this.teName, "");
            this.teName.Name = "teName";
            this.teName.Properties.AutoHeight = ((bool)(resources.GetObject("teName.Properties.AutoHeight")));
            this.teName.Properties.ReadOnly = true;
            // 
            // lblName
            // 
            this.helpTopicProvider.SetHelpFile(this.lblName, "");
            this.helpTopicProvider.SetHelpTopic(this.lblName, "");
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // teAuthor
            // 
            resources.ApplyResources(this.teAuthor, "teAuthor");
            this.helpTopicProvider.SetHelpFile(this.teAuthor, "");
            this.helpTopicProvider.SetHelpTopic(this.teAuthor, "");
            this.teAuthor.Name = "teAuthor";
            this.teAuthor.Properties.AutoHeight = ((bool)(resources.GetObject("teAuthor.Properties.AutoHeight")));
            this.teAuthor.Properties.ReadOnly = true;
            // 
            // lblAuthor
            // 
            this.helpTopicProvider.SetHelpFile(this.lblAuthor, "");
            this.helpTopicProvider.SetHelpTopic(this.lblAuthor, "");
            resources.ApplyResources(this.lblAuthor, "lblAuthor");
            this.lblAuthor.Name = "lblAuthor";
            // 
            // teLocked
            // 
            resources.ApplyResources(this.teLocked, "teLocked");
            this.helpTopicProvider.SetHelpFile(this.teLocked, "");
            this.helpTopicProvider.SetHelpTopic(this.teLocked, "");
            this.teLocked.Name = "teLocked";
            this.teLocked.Properties.AutoHeight = ((bool)(resources.GetObject("teLocked.Properties.AutoHeight")));
            this.teLocked.Properties.ReadOnly = true;
            // 
            // lblLocked
            // 
            this.helpTopicProvider.SetHelpFile(this.lblLocked, "");
            this.helpTopicProvider.SetHelpTopic(this.lblLocked, "");
            resources.ApplyResources(this.lblLocked, "lblLocked");
            this.lblLocked.Name = "lblLocked";
            // 
            // teLocker
            // 
            resources.ApplyResources(this.teLocker, "teLocker");
            this.helpTopicProvider.SetHelpFile(this.teLocker, "");
            this.helpTopicProvider.SetHelpTopic(this.teLocker, "");
            this.teLocker.Name = "teLocker";
            this.teLocker.Properties.AutoHeight = ((bool)(resources.GetObject("teLocker.Properties.AutoHeight")));
            this.teLocker.Properties.ReadOnly = true;
            // 
            // lblLocker
            // 
            this.helpTopicProvider.SetHelpFile(this.lblLocker, "");
            this.helpTopicProvider.SetHelpTopic(this.lblLocker, "");
            resources.ApplyResources(this.lblLocker, "lblLocker");
            this.lblLocker.Name = "lblLocker";
            // 
            // teComment
            // 
            resources.ApplyResources(this.teComment, "teComment");
            this.helpTopicProvider.SetHelpFile(this.teComment, "");
            this.helpTopicProvider.SetHelpTopic(this.teComment, "");
            this.teComment.Name = "teComment";
            this.teComment.Properties.ReadOnly = true;
            // 
            // lblComment
            // 
            this.helpTopicProvider.SetHelpFile(this.lblComment, "");
            this.helpTopicProvider.SetHelpTopic(this.lblComment, "");
            resources.ApplyResources(this.lblComment, "lblComment");
            this.lblComment.Name = "lblComment";
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.Ok;
            this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            // 
            // RevisionDetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonPanelControl1);
            this.Controls.Add(this.teComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.teLocker);
            this.Controls.Add(this.lblLocker);
            this.Controls.Add(this.teLocked);
            this.Controls.Add(this.lblLocked);
            this.Controls.Add(this.teAuthor);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.teName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.teRevision);
            this.Controls.Add(this.lblRevision);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "RevisionDetailsForm";
            ((System.ComponentModel.ISupportInitialize)(this.teRevision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAuthor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLocked.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLocker.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teComment.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
