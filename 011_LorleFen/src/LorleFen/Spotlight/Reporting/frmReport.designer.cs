using System;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using Quest.SoX.Reporting;
using System.ComponentModel;

namespace LorleFen.Spotlight.Reporting
{
    partial class frmReport
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReport));
            this.CRViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.bwReportGenerator = new System.ComponentModel.BackgroundWorker();
            this.imgReportIcons = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // CRViewer
            // 
            this.CRViewer.ActiveViewIndex = -1;
            this.CRViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.CRViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CRViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this.CRViewer.EnableDrillDown = false;
            this.CRViewer.Location = new System.Drawing.Point(0, 0);
            this.CRViewer.Name = "CRViewer";
            this.CRViewer.SelectionFormula = "";
            this.CRViewer.ShowGroupTreeButton = false;
            this.CRViewer.ShowParameterPanelButton = false;
            this.CRViewer.ShowRefreshButton = false;
            this.CRViewer.Size = new System.Drawing.Size(983, 516);
            this.CRViewer.TabIndex = 0;
            this.CRViewer.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            this.CRViewer.ToolPanelWidth = 150;
            this.CRViewer.ViewTimeSelectionFormula = "";
            // 
            // bwReportGenerator
            // 
            this.bwReportGenerator.WorkerReportsProgress = true;
            this.bwReportGenerator.WorkerSupportsCancellation = true;
            this.bwReportGenerator.DoWork += new DoWorkEventHandler(this.bwReportGenerator_DoWork);
            this.bwReportGenerator.ProgressChanged += new ProgressChangedEventHandler(this.bwReportGenerator_ProgressChanged);
            this.bwReportGenerator.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwReportGenerator_RunWorkerCompleted);
            // 
            // imgReportIcons
            // 
            this.imgReportIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgReportIcons.ImageStream")));
            this.imgReportIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgReportIcons.Images.SetKeyName(0, "reporting_filter_icon");
            // 
            // frmReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(983, 520);
            this.Controls.Add(this.CRViewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmReport";
            this.Text = "Spotlight Reports";
            this.Shown += new System.EventHandler(this.frmReport_Shown);
            this.ResumeLayout(false);

        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private CrystalDecisions.Windows.Forms.CrystalReportViewer CRViewer;
        private System.ComponentModel.BackgroundWorker bwReportGenerator;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imgReportIcons;
    }
}
