using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

using Quest.VersionControl.Controls;

namespace Quest.VersionControl.Controls
{
    partial class CommitDialog : BaseObjectListOperationDialog
    {
        #region Components
        private System.ComponentModel.IContainer components;
        #endregion

        #region Cleanup

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommitDialog));
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // commitLabel
            // 
            this.headerLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("commitLabel.Appearance.Font")));
            resources.ApplyResources(this.headerLabel, "commitLabel");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CheckInDialog";
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
