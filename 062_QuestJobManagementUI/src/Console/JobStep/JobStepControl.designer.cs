namespace Quest.JobManagement.UI.Console.JobStep
{
    partial class JobStepControl
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobStepControl));
            this.dsJobsSteps = new System.Data.DataSet();
            this.dtJobs = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataColumn7 = new System.Data.DataColumn();
            this.dataColumn8 = new System.Data.DataColumn();
            this.dataColumn9 = new System.Data.DataColumn();
            this.dataColumn10 = new System.Data.DataColumn();
            this.dtSteps = new System.Data.DataTable();
            this.dataColumn11 = new System.Data.DataColumn();
            this.dataColumn12 = new System.Data.DataColumn();
            this.dataColumn13 = new System.Data.DataColumn();
            this.dataColumn14 = new System.Data.DataColumn();
            this.dataColumn15 = new System.Data.DataColumn();
            this.dataColumn16 = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            this.pnlBot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsJobsSteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtSteps)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "ok.ico");
            this.imageList1.Images.SetKeyName(5, "error.ico");
            this.imageList1.Images.SetKeyName(6, "run.ico");
            this.imageList1.Images.SetKeyName(7, "empty.ico");
            // 
            // pnlTop
            // 
            this.pnlTop.Size = new System.Drawing.Size(516, 194);
            // 
            // dsJobsSteps
            // 
            this.dsJobsSteps.DataSetName = "JobsSteps";
            this.dsJobsSteps.Relations.AddRange(new System.Data.DataRelation[] {
            new System.Data.DataRelation("Job Steps", "Jobs", "Steps", new string[] {
                        "JobId"}, new string[] {
                        "JobID"}, false)});
            this.dsJobsSteps.Tables.AddRange(new System.Data.DataTable[] {
            this.dtJobs,
            this.dtSteps});
            // 
            // dtJobs
            // 
            this.dtJobs.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6,
            this.dataColumn7,
            this.dataColumn8,
            this.dataColumn9,
            this.dataColumn10});
            this.dtJobs.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "JobId"}, false)});
            this.dtJobs.TableName = "Jobs";
            // 
            // dataColumn1
            // 
            this.dataColumn1.Caption = "ID";
            this.dataColumn1.ColumnName = "JobId";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "Job Name";
            this.dataColumn2.ColumnName = "JobName";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "Description";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "Schedule";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "Enabled";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "Owner";
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "Created";
            // 
            // dataColumn8
            // 
            this.dataColumn8.ColumnName = "NextRunDate";
            // 
            // dataColumn9
            // 
            this.dataColumn9.ColumnName = "LastRunDate";
            // 
            // dataColumn10
            // 
            this.dataColumn10.ColumnName = "LastModifiedDate";
            // 
            // dtSteps
            // 
            this.dtSteps.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn11,
            this.dataColumn12,
            this.dataColumn13,
            this.dataColumn14,
            this.dataColumn15,
            this.dataColumn16});
            this.dtSteps.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.ForeignKeyConstraint("Job Steps", "Jobs", new string[] {
                        "JobId"}, new string[] {
                        "JobID"}, System.Data.AcceptRejectRule.None, System.Data.Rule.Cascade, System.Data.Rule.Cascade)});
            this.dtSteps.TableName = "Steps";
            // 
            // dataColumn11
            // 
            this.dataColumn11.Caption = "Step ID";
            this.dataColumn11.ColumnName = "StepID";
            // 
            // dataColumn12
            // 
            this.dataColumn12.Caption = "Step Name";
            this.dataColumn12.ColumnName = "StepName";
            // 
            // dataColumn13
            // 
            this.dataColumn13.Caption = "Step Type";
            this.dataColumn13.ColumnName = "StepType";
            // 
            // dataColumn14
            // 
            this.dataColumn14.Caption = "Success Action";
            this.dataColumn14.ColumnName = "SuccessAction";
            // 
            // dataColumn15
            // 
            this.dataColumn15.Caption = "Failure Action";
            this.dataColumn15.ColumnName = "FailureAction";
            // 
            // dataColumn16
            // 
            this.dataColumn16.ColumnName = "JobID";
            // 
            // JobStepControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "JobStepControl";
            this.Controls.SetChildIndex(this.pnlBot, 0);
            this.Controls.SetChildIndex(this.m_splitter, 0);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            this.pnlBot.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dsJobsSteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtSteps)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected DevExpress.XtraGrid.Views.Grid.GridView m_stepsView;

        private System.Data.DataSet dsJobsSteps;
        private System.Data.DataTable dtJobs;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        private System.Data.DataColumn dataColumn7;
        private System.Data.DataColumn dataColumn8;
        private System.Data.DataColumn dataColumn9;
        private System.Data.DataColumn dataColumn10;
        private System.Data.DataTable dtSteps;
        private System.Data.DataColumn dataColumn11;
        private System.Data.DataColumn dataColumn12;
        private System.Data.DataColumn dataColumn13;
        private System.Data.DataColumn dataColumn14;
        private System.Data.DataColumn dataColumn15;
        private System.Data.DataColumn dataColumn16;

    }
}
