/*
 * Dialog for fetching the latest versions of a set of items, built on the shared object-list
 * dialog with its comment box disabled. The static ShowDialog returns the chosen action options,
 * or throws OperationCanceledException on cancel.
 */
namespace Quest.VersionControl.Controls
{
    using System.Collections.Generic;
    using Quest.VersionControl.Common;

    public class GetLatestDialog : BaseObjectListOperationDialog
    {
        private System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetLatestDialog));
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // commitLabel
            // 
            this.headerLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("commitLabel.Appearance.Font")));
            resources.ApplyResources(this.headerLabel, "commitLabel");
            // 
            // GetLatestDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GetLatestDialog";
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        public GetLatestDialog()
        {
            InitializeComponent();
        }

        public GetLatestDialog(string caption, ICollection<ICommitItemInfo> items) : base(items)
        {
            InitializeComponent();

            // The caption is appended only when given: "Proj" gives "Get from Version Control -
            // Proj", while null or empty gives "Get from Version Control".
            this.Text = Util.GetString(typeof(GetLatestDialog), "Get from Version Control{0}", string.IsNullOrEmpty(caption) ? "" : " - " + caption);
        }

        private delegate IActionOptions ShowDialogDelegate(string caption, ICollection<ICommitItemInfo> items);

        public static IActionOptions ShowDialog(string caption, ICollection<ICommitItemInfo> items)
        {
            // On a worker thread the method re-enters itself on the form's thread through
            // Util.Invoke, which rethrows the dialog's OperationCanceledException unwrapped.
            if(Util.InvokeRequired)
            {
                return (IActionOptions)Util.Invoke(new ShowDialogDelegate(ShowDialog), caption, items);
            }
            using (GetLatestDialog dialog = new GetLatestDialog(caption, items))
            {
                dialog.DisableComments();
                if (dialog.ShowDialog(Util.MainForm) == System.Windows.Forms.DialogResult.Cancel)
                {
                    throw new System.OperationCanceledException();
                }
                return dialog.ActionOptions;
            }
        }
    }
}
