namespace Quest.JobManagement.UI.OptionPages
{
    partial class GeneralDer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTaskListPage = new DevExpress.XtraEditors.GroupControl();
            this.rdoShowStepsOptions = new DevExpress.XtraEditors.RadioGroup();
            this.chkDemand = new DevExpress.XtraEditors.CheckEdit();
            this.chkShowHistory = new DevExpress.XtraEditors.CheckEdit();
            this.chkShowSteps = new DevExpress.XtraEditors.CheckEdit();
            this.grpSchedulerPage = new DevExpress.XtraEditors.GroupControl();
            this.chkShowAllDay = new DevExpress.XtraEditors.CheckEdit();
            this.chkUnitAppoint = new DevExpress.XtraEditors.CheckEdit();
            this.chkShowSQLTime = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grpTaskListPage)).BeginInit();
            this.grpTaskListPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdoShowStepsOptions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDemand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowHistory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowSteps.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSchedulerPage)).BeginInit();
            this.grpSchedulerPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowAllDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnitAppoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowSQLTime.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // grpTaskListPage
            // 
            this.grpTaskListPage.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |System.Windows.Forms.AnchorStyles.Right);
            this.grpTaskListPage.Controls.Add(this.rdoShowStepsOptions);
            this.grpTaskListPage.Controls.Add(this.chkDemand);
            this.grpTaskListPage.Controls.Add(this.chkShowHistory);
			this.grpTaskListPage.Controls.Add(this.chkShowSteps);
			this.grpTaskListPage.Location = new System.Drawing.Point(8, 116);
			this.grpTaskListPage.Name = "grpTaskListPage";
			this.grpTaskListPage.Size = new System.Drawing.Size(548, 184);
			this.grpTaskListPage.TabIndex = 5;
			this.grpTaskListPage.Text = "List View";
			// 
			// rdoShowStepsOptions
			// 
			this.rdoShowStepsOptions.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |System.Windows.Forms.AnchorStyles.Right);
			this.rdoShowStepsOptions.Location = new System.Drawing.Point(27, 49);
			this.rdoShowStepsOptions.Name = "rdoShowStepsOptions";
            this.rdoShowStepsOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "&At the bottom of the view"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "&Under each row of a job")});
            this.rdoShowStepsOptions.Size = new System.Drawing.Size(494, 62);
			this.rdoShowStepsOptions.TabIndex = 1;
			// 
			// chkDemand
			// 
			this.chkDemand.Location = new System.Drawing.Point(25, 142);
			this.chkDemand.Name = "chkDemand";
			this.chkDemand.Properties.Caption = "&On demand";
			this.chkDemand.Size = new System.Drawing.Size(148, 19);
			this.chkDemand.TabIndex = 0;
			// 
			// chkShowHistory
			// 
			this.chkShowHistory.Location = new System.Drawing.Point(9, 117);
			this.chkShowHistory.Name = "chkShowHistory";
			this.chkShowHistory.Properties.Caption = "Show &history";
			this.chkShowHistory.Size = new System.Drawing.Size(175, 19);
			this.chkShowHistory.TabIndex = 0;
            this.chkShowHistory.CheckStateChanged += new System.EventHandler(this.chkShowHistory_CheckedChanged);
			// 
			// chkShowSteps
			// 
			this.chkShowSteps.Location = new System.Drawing.Point(9, 24);
			this.chkShowSteps.Name = "chkShowSteps";
			this.chkShowSteps.Properties.Caption = "Show &steps";
			this.chkShowSteps.Size = new System.Drawing.Size(114, 19);
			this.chkShowSteps.TabIndex = 0;
            this.chkShowSteps.CheckStateChanged += new System.EventHandler(this.chkShowSteps_CheckedChanged);
			// 
			// grpSchedulerPage
			// 
			this.grpSchedulerPage.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) |System.Windows.Forms.AnchorStyles.Right);
            this.grpSchedulerPage.Controls.Add(this.chkShowAllDay);
            this.grpSchedulerPage.Controls.Add(this.chkUnitAppoint);
            this.grpSchedulerPage.Controls.Add(this.chkShowSQLTime);
			this.grpSchedulerPage.Location = new System.Drawing.Point(8, 10);
			this.grpSchedulerPage.Name = "grpSchedulerPage";
			this.grpSchedulerPage.Size = new System.Drawing.Size(548, 100);
			this.grpSchedulerPage.TabIndex = 7;
			this.grpSchedulerPage.Text = "Calendar View";
            // 
            // chkShowAllDay
            // 
            this.chkShowAllDay.Location = new System.Drawing.Point(9, 74);
            this.chkShowAllDay.Name = "chkShowAllDay";
            this.chkShowAllDay.Properties.Caption = "Show &jobs that run continuously during the day on top";
            this.chkShowAllDay.Size = new System.Drawing.Size(415, 19);
            this.chkShowAllDay.TabIndex = 0;
			// 
			// chkUnitAppoint
			// 
			this.chkUnitAppoint.Location = new System.Drawing.Point(9, 49);
			this.chkUnitAppoint.Name = "chkUnitAppoint";
			this.chkUnitAppoint.Properties.Caption = "Show &recurring executions as one item";
			this.chkUnitAppoint.Size = new System.Drawing.Size(275, 19);
			this.chkUnitAppoint.TabIndex = 0;
			// 
			// chkShowSQLTime
			// 
			this.chkShowSQLTime.Location = new System.Drawing.Point(9, 24);
			this.chkShowSQLTime.Name = "chkShowSQLTime";
			this.chkShowSQLTime.Properties.Caption = "Show server &time";
			this.chkShowSQLTime.Size = new System.Drawing.Size(172, 19);
			this.chkShowSQLTime.TabIndex = 0;
			// 
			// GeneralDer
			// 
			this.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.Appearance.Options.UseBackColor = true;
			this.Controls.Add(this.grpSchedulerPage);
			this.Controls.Add(this.grpTaskListPage);
            this.Name = "GeneralDer";
            this.Size = new System.Drawing.Size(564, 368);
            ((System.ComponentModel.ISupportInitialize)(this.grpTaskListPage)).EndInit();
            this.grpTaskListPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rdoShowStepsOptions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDemand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowHistory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowSteps.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSchedulerPage)).EndInit();
            this.grpSchedulerPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkShowAllDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnitAppoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowSQLTime.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl grpTaskListPage;
        private DevExpress.XtraEditors.CheckEdit chkDemand;
        private DevExpress.XtraEditors.CheckEdit chkShowHistory;
        private DevExpress.XtraEditors.CheckEdit chkShowSteps;
        private DevExpress.XtraEditors.RadioGroup rdoShowStepsOptions;
        private DevExpress.XtraEditors.GroupControl grpSchedulerPage;
        private DevExpress.XtraEditors.CheckEdit chkShowAllDay;
        private DevExpress.XtraEditors.CheckEdit chkUnitAppoint;
        private DevExpress.XtraEditors.CheckEdit chkShowSQLTime;
    }
}
