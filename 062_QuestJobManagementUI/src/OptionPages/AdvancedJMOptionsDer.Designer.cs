namespace Quest.JobManagement.UI.OptionPages {
    partial class AdvancedJMOptionsDer {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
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
            this.grpAdvanced = new DevExpress.XtraEditors.GroupControl();
            this.lblSec = new DevExpress.XtraEditors.LabelControl();
            this.nudAutoRefresh = new DevExpress.XtraEditors.SpinEdit();
            this.chkAutoRefresh = new DevExpress.XtraEditors.CheckEdit();
            this.chkShowDisableJobs = new DevExpress.XtraEditors.CheckEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.nudCountAppoinments = new DevExpress.XtraEditors.SpinEdit();
            this.nudCountThreads = new DevExpress.XtraEditors.SpinEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.grpAdvanced)).BeginInit();
            this.grpAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoRefresh.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoRefresh.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowDisableJobs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCountAppoinments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCountThreads.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAdvanced
            // 
            this.grpAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAdvanced.Controls.Add(this.lblSec);
            this.grpAdvanced.Controls.Add(this.nudAutoRefresh);
            this.grpAdvanced.Controls.Add(this.chkAutoRefresh);
            this.grpAdvanced.Controls.Add(this.chkShowDisableJobs);
            this.grpAdvanced.Controls.Add(this.label3);
            this.grpAdvanced.Controls.Add(this.nudCountAppoinments);
            this.grpAdvanced.Controls.Add(this.nudCountThreads);
            this.grpAdvanced.Controls.Add(this.label1);
            this.grpAdvanced.Location = new System.Drawing.Point(8, 10);
            this.grpAdvanced.Name = "grpAdvanced";
            this.grpAdvanced.Size = new System.Drawing.Size(548, 182);
            this.grpAdvanced.TabIndex = 9;
            this.grpAdvanced.Text = "Advanced";
            // 
            // lblSec
            // 
            this.lblSec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSec.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSec.Location = new System.Drawing.Point(74, 146);
            this.lblSec.Name = "lblSec";
            this.lblSec.Size = new System.Drawing.Size(79, 13);
            this.lblSec.TabIndex = 41;
            this.lblSec.Text = "Time in seconds:";
            // 
            // nudAutoRefresh
            // 
            this.nudAutoRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudAutoRefresh.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudAutoRefresh.Enabled = false;
            this.nudAutoRefresh.Location = new System.Drawing.Point(157, 143);
            this.nudAutoRefresh.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.nudAutoRefresh.Name = "nudAutoRefresh";
            this.nudAutoRefresh.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudAutoRefresh.Properties.IsFloatValue = false;
            this.nudAutoRefresh.Properties.Mask.EditMask = "N00";
            this.nudAutoRefresh.Properties.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudAutoRefresh.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudAutoRefresh.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
            this.nudAutoRefresh.Size = new System.Drawing.Size(40, 20);
            this.nudAutoRefresh.TabIndex = 40;
            // 
            // chkAutoRefresh
            // 
            this.chkAutoRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkAutoRefresh.Location = new System.Drawing.Point(10, 118);
            this.chkAutoRefresh.Name = "chkAutoRefresh";
            this.chkAutoRefresh.Properties.Caption = "Auto refresh tasks window every:";
            this.chkAutoRefresh.Size = new System.Drawing.Size(194, 19);
            this.chkAutoRefresh.TabIndex = 39;
            this.chkAutoRefresh.CheckedChanged += new System.EventHandler(this.chkAutoRefresh_CheckedChanged);
            // 
            // chkShowDisableJobs
            // 
            this.chkShowDisableJobs.EditValue = true;
            this.chkShowDisableJobs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkShowDisableJobs.Location = new System.Drawing.Point(10, 90);
            this.chkShowDisableJobs.Name = "chkShowDisableJobs";
            this.chkShowDisableJobs.Properties.Caption = "Show &disabled jobs";
            this.chkShowDisableJobs.Size = new System.Drawing.Size(117, 19);
            this.chkShowDisableJobs.TabIndex = 38;
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(11, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 13);
            this.label3.TabIndex = 30;
            this.label3.Text = "Maximum appointments:";
            this.label3.ToolTip = "This option defines the maximum number of appointments displayed on the scheduler" +
    " control.";
            // 
            // nudCountAppoinments
            // 
            this.nudCountAppoinments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudCountAppoinments.EditValue = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudCountAppoinments.Location = new System.Drawing.Point(157, 58);
            this.nudCountAppoinments.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.nudCountAppoinments.Name = "nudCountAppoinments";
            this.nudCountAppoinments.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudCountAppoinments.Properties.IsFloatValue = false;
            this.nudCountAppoinments.Properties.Mask.EditMask = "N00";
            this.nudCountAppoinments.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudCountAppoinments.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudCountAppoinments.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
            this.nudCountAppoinments.Size = new System.Drawing.Size(40, 20);
            this.nudCountAppoinments.TabIndex = 31;
            // 
            // nudCountThreads
            // 
            this.nudCountThreads.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudCountThreads.EditValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudCountThreads.Location = new System.Drawing.Point(157, 29);
            this.nudCountThreads.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.nudCountThreads.Name = "nudCountThreads";
            this.nudCountThreads.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudCountThreads.Properties.IsFloatValue = false;
            this.nudCountThreads.Properties.Mask.EditMask = "N00";
            this.nudCountThreads.Properties.MaxValue = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudCountThreads.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudCountThreads.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
            this.nudCountThreads.Size = new System.Drawing.Size(40, 20);
            this.nudCountThreads.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(11, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "Maximum &number of threads:";
            this.label1.ToolTip = "This option defines the number of concurrent connections to the instances for ret" +
    "rieving data.";
            // 
            // AdvancedJMOptionsDer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAdvanced);
            this.Name = "AdvancedJMOptionsDer";
            this.Size = new System.Drawing.Size(564, 368);
            ((System.ComponentModel.ISupportInitialize)(this.grpAdvanced)).EndInit();
            this.grpAdvanced.ResumeLayout(false);
            this.grpAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoRefresh.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoRefresh.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowDisableJobs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCountAppoinments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCountThreads.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl grpAdvanced;
        private DevExpress.XtraEditors.LabelControl lblSec;
        private DevExpress.XtraEditors.SpinEdit nudAutoRefresh;
        private DevExpress.XtraEditors.CheckEdit chkAutoRefresh;
        private DevExpress.XtraEditors.CheckEdit chkShowDisableJobs;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.SpinEdit nudCountAppoinments;
        private DevExpress.XtraEditors.SpinEdit nudCountThreads;
        private DevExpress.XtraEditors.LabelControl label1;



      
    }
}
