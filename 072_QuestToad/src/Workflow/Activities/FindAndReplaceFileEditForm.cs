/*
 * A modal dialog that hosts the find-and-replace editor control with OK and Cancel buttons. Each
 * button's DialogResult closes the dialog with that result. Descriptions passes straight through
 * to the control, so assigning it loads the editor. Edits go into the assigned list as they are
 * made, whichever button closes the dialog.
 */
using Quest.Toad.Gui;

namespace Quest.Toad.Workflow.Activities
{
    public class FindAndReplaceFileEditForm : BaseModalForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.findAndReplaceFileEditControl1 = new Quest.Toad.Workflow.Activities.FindAndReplaceFileEditControl();
            this.sbtnOK = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // findAndReplaceFileEditControl1
            // 
            this.globalImageListManager.SetGlobalImages(this.findAndReplaceFileEditControl1, null);
            this.findAndReplaceFileEditControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.findAndReplaceFileEditControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.findAndReplaceFileEditControl1, null);
            this.helpTopicProvider.SetHelpTopic(this.findAndReplaceFileEditControl1, null);
            this.findAndReplaceFileEditControl1.Location = new System.Drawing.Point(0, 0);
            this.findAndReplaceFileEditControl1.Name = "findAndReplaceFileEditControl1";
            this.findAndReplaceFileEditControl1.Size = new System.Drawing.Size(483, 345);
            this.findAndReplaceFileEditControl1.TabIndex = 0;
            // 
            // sbtnOK
            // 
            this.sbtnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.sbtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.sbtnOK, null);
            this.helpTopicProvider.SetHelpFile(this.sbtnOK, null);
            this.helpTopicProvider.SetHelpTopic(this.sbtnOK, null);
            this.sbtnOK.Location = new System.Drawing.Point(315, 355);
            this.sbtnOK.Name = "sbtnOK";
            this.sbtnOK.Size = new System.Drawing.Size(75, 23);
            this.sbtnOK.TabIndex = 5;
            this.sbtnOK.Text = "&OK";
            // 
            // sbtnCancel
            // 
            this.sbtnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.sbtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.sbtnCancel, null);
            this.helpTopicProvider.SetHelpFile(this.sbtnCancel, null);
            this.helpTopicProvider.SetHelpTopic(this.sbtnCancel, null);
            this.sbtnCancel.Location = new System.Drawing.Point(396, 355);
            this.sbtnCancel.Name = "sbtnCancel";
            this.sbtnCancel.Size = new System.Drawing.Size(75, 23);
            this.sbtnCancel.TabIndex = 4;
            this.sbtnCancel.Text = "&Cancel";
            // 
            // FindAndReplaceFileEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 386);
            this.Controls.Add(this.sbtnOK);
            this.Controls.Add(this.sbtnCancel);
            this.Controls.Add(this.findAndReplaceFileEditControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.helpTopicProvider.SetHelpFile(this, null);
            this.helpTopicProvider.SetHelpTopic(this, null);
            this.Name = "FindAndReplaceFileEditForm";
            this.Text = "Find and Replace Editor";
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private FindAndReplaceFileEditControl findAndReplaceFileEditControl1;
        private DevExpress.XtraEditors.SimpleButton sbtnOK;
        private DevExpress.XtraEditors.SimpleButton sbtnCancel;

        #endregion

        #region Construction and Destruction

        public FindAndReplaceFileEditForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public FindAndReplaceDescriptionList Descriptions
        {
            get { return findAndReplaceFileEditControl1.DescriptionsDetails; }
            // Assigning rebuilds the control's list box.
            set { findAndReplaceFileEditControl1.DescriptionsDetails = value; }
        }

        #endregion
    }
}
