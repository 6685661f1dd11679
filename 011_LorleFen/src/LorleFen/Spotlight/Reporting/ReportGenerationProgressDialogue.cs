/*
 * A fixed dialog with no control box, centred on screen and kept off the taskbar. It shows a
 * caption and a progress bar that callers drive through CompletedPercentage.
 */
using System.Windows.Forms;

namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// Shown while the report generators collate their data; frmReport moves the bar as they report
    /// progress and hides the dialogue when the run ends.
    /// </summary>
    public class ReportGenerationProgressDialogue : Form
    {
        private System.Windows.Forms.Label lblCollating;
        private System.Windows.Forms.ProgressBar pbCompleted;

        public ReportGenerationProgressDialogue()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int CompletedPercentage
        {
            get { return pbCompleted.Value; }
            // The bar keeps its default range of 0 to 100, and a value outside it throws
            // ArgumentOutOfRangeException.
            set { pbCompleted.Value = value; }
        }

        private void InitializeComponent()
        {
            this.lblCollating = new System.Windows.Forms.Label();
            this.pbCompleted = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblCollating
            // 
            this.lblCollating.Location = new System.Drawing.Point(12, 12);
            this.lblCollating.Name = "lblCollating";
            this.lblCollating.Size = new System.Drawing.Size(336, 20);
            this.lblCollating.TabIndex = 0;
            this.lblCollating.Text = "Collating report data...";
            // 
            // pbCompleted
            // 
            this.pbCompleted.Location = new System.Drawing.Point(12, 38);
            this.pbCompleted.Name = "pbCompleted";
            this.pbCompleted.Size = new System.Drawing.Size(336, 23);
            this.pbCompleted.TabIndex = 1;
            // 
            // ReportGenerationProgressDialogue
            // 
            this.ClientSize = new System.Drawing.Size(360, 75);
            this.ControlBox = false;
            this.Controls.Add(this.pbCompleted);
            this.Controls.Add(this.lblCollating);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ReportGenerationProgressDialogue";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Spotlight Reports";
            this.ResumeLayout(false);
        }
    }
}
