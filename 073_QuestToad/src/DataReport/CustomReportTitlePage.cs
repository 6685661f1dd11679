/*
 * Final report-wizard page that asks for a title and a description. On activation only Back and
 * Finish are enabled, and finishing copies both text boxes into the extended properties of the
 * report's data source.
 */
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;

namespace Quest.Toad.DataReport
{
    public sealed class CustomReportTitlePage : DevExpress.Utils.ExteriorWizardPage
    {
        private System.ComponentModel.IContainer components;
        private TextBox textBoxTitle;
        private Label labelReportTitle;
        private TextBox textBoxDesc;
        private Label labelDesc;
        private Label label1;
        private DevExpress.XtraReports.Design.XRWizardRunnerBase wizardRunner;       

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region UI

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomReportTitlePage));
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelReportTitle = new System.Windows.Forms.Label();
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.labelDesc = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.watermarkPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            // 
            // watermarkPicture
            // 
            resources.ApplyResources(this.watermarkPicture, "watermarkPicture");
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            // 
            // labelReportTitle
            // 
            resources.ApplyResources(this.labelReportTitle, "labelReportTitle");
            this.labelReportTitle.Name = "labelReportTitle";
            // 
            // textBoxDesc
            // 
            resources.ApplyResources(this.textBoxDesc, "textBoxDesc");
            this.textBoxDesc.Name = "textBoxDesc";
            // 
            // labelDesc
            // 
            resources.ApplyResources(this.labelDesc, "labelDesc");
            this.labelDesc.Name = "labelDesc";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CustomReportTitlePage
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelReportTitle);
            this.Name = "CustomReportTitlePage";
            this.Controls.SetChildIndex(this.labelReportTitle, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labelDesc, 0);
            this.Controls.SetChildIndex(this.textBoxTitle, 0);
            this.Controls.SetChildIndex(this.textBoxDesc, 0);
            this.Controls.SetChildIndex(this.titleLabel, 0);
            this.Controls.SetChildIndex(this.watermarkPicture, 0);
            ((System.ComponentModel.ISupportInitialize)(this.watermarkPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the CustomReportTitlePage class.
        /// </summary>
        /// <param name="wizard">The parent XRWizardRunnerBase object.</param>
        public CustomReportTitlePage(DevExpress.XtraReports.Design.XRWizardRunnerBase wizard)
        {            
            // The runner is kept so OnWizardFinish can reach the report being built; the watermark
            // belongs to the base page, so it can be set before InitializeComponent runs.
            wizardRunner = wizard;
            this.watermarkPicture.Image = DevExpress.XtraReports.Design.WizardRunner.GetWatermarkImage("ReportWizardFinish");
            this.InitializeComponent();
        }

        protected override bool OnSetActive()
        {
            this.Wizard.WizardButtons = WizardButton.Back | WizardButton.Finish;
            return base.OnSetActive();
        }

        protected override bool OnWizardFinish()
        {
            string desc = this.textBoxDesc.Text;
            string title = this.textBoxTitle.Text;
            var report = this.wizardRunner.Report;

            var dataset = report.DataSource as System.Data.DataSet;

            // Only a DataSet source gets the values; with any other source type, or none, the
            // typed title and description are dropped and the wizard still finishes.
            if (dataset != null)
            {
                dataset.ExtendedProperties["Desc"] = desc;
                dataset.ExtendedProperties["Title"] = title;
            }

            return base.OnWizardFinish();
        }

    }
}
