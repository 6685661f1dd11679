namespace LorleFen.Spotlight.Reporting
{
    partial class frmAlarmReportingFilter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Infrastructure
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAlarmReportingFilter));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.btnSelectNone = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.clbSelectedItems = new System.Windows.Forms.CheckedListBox();
            this.radShowSelected = new System.Windows.Forms.RadioButton();
            this.updTopNSeriesByLongestDuration = new System.Windows.Forms.NumericUpDown();
            this.radShowTopNByLongestTotalDuration = new System.Windows.Forms.RadioButton();
            this.radShowTopNByHighestSeverity = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.updTopNSeriesByHighestSeverity = new System.Windows.Forms.NumericUpDown();
            this.radShowAllAlarms = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.updTopNSeriesByLongestDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updTopNSeriesByHighestSeverity)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(296, 410);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(214, 410);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 19;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnSelectNone
            // 
            this.btnSelectNone.Enabled = false;
            this.btnSelectNone.Location = new System.Drawing.Point(296, 263);
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.Size = new System.Drawing.Size(75, 23);
            this.btnSelectNone.TabIndex = 18;
            this.btnSelectNone.Text = "&Clear all";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Enabled = false;
            this.btnSelectAll.Location = new System.Drawing.Point(296, 234);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelectAll.TabIndex = 17;
            this.btnSelectAll.Text = "Select &all";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click_1);
            // 
            // clbSelectedItems
            // 
            this.clbSelectedItems.CheckOnClick = true;
            this.clbSelectedItems.Enabled = false;
            this.clbSelectedItems.FormattingEnabled = true;
            this.clbSelectedItems.Location = new System.Drawing.Point(27, 249);
            this.clbSelectedItems.Name = "clbSelectedItems";
            this.clbSelectedItems.Size = new System.Drawing.Size(262, 154);
            this.clbSelectedItems.TabIndex = 16;
            // 
            // radShowSelected
            // 
            this.radShowSelected.AutoSize = true;
            this.radShowSelected.Location = new System.Drawing.Point(11, 226);
            this.radShowSelected.Name = "radShowSelected";
            this.radShowSelected.Size = new System.Drawing.Size(128, 17);
            this.radShowSelected.TabIndex = 15;
            this.radShowSelected.TabStop = true;
            this.radShowSelected.Text = "Sho&w selected alarms";
            this.radShowSelected.UseVisualStyleBackColor = true;
            this.radShowSelected.CheckedChanged += new System.EventHandler(this.radShowSelected_CheckedChanged);
            // 
            // updTopNSeriesByLongestDuration
            // 
            this.updTopNSeriesByLongestDuration.Enabled = false;
            this.updTopNSeriesByLongestDuration.Location = new System.Drawing.Point(27, 185);
            this.updTopNSeriesByLongestDuration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updTopNSeriesByLongestDuration.Name = "updTopNSeriesByLongestDuration";
            this.updTopNSeriesByLongestDuration.Size = new System.Drawing.Size(69, 20);
            this.updTopNSeriesByLongestDuration.TabIndex = 14;
            this.updTopNSeriesByLongestDuration.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // radShowTopNByLongestTotalDuration
            // 
            this.radShowTopNByLongestTotalDuration.AutoSize = true;
            this.radShowTopNByLongestTotalDuration.Location = new System.Drawing.Point(11, 162);
            this.radShowTopNByLongestTotalDuration.Name = "radShowTopNByLongestTotalDuration";
            this.radShowTopNByLongestTotalDuration.Size = new System.Drawing.Size(284, 17);
            this.radShowTopNByLongestTotalDuration.TabIndex = 13;
            this.radShowTopNByLongestTotalDuration.TabStop = true;
            this.radShowTopNByLongestTotalDuration.Text = "Sh&ow only the top alarms with the longest total duration";
            this.radShowTopNByLongestTotalDuration.UseVisualStyleBackColor = true;
            this.radShowTopNByLongestTotalDuration.CheckedChanged += new System.EventHandler(this.radShowTopNByLongestTotalDuration_CheckedChanged);
            // 
            // radShowTopNByHighestSeverity
            // 
            this.radShowTopNByHighestSeverity.AutoSize = true;
            this.radShowTopNByHighestSeverity.Location = new System.Drawing.Point(11, 103);
            this.radShowTopNByHighestSeverity.Name = "radShowTopNByHighestSeverity";
            this.radShowTopNByHighestSeverity.Size = new System.Drawing.Size(259, 17);
            this.radShowTopNByHighestSeverity.TabIndex = 12;
            this.radShowTopNByHighestSeverity.TabStop = true;
            this.radShowTopNByHighestSeverity.Text = "S&how only the top alarms with the highest severity";
            this.radShowTopNByHighestSeverity.UseVisualStyleBackColor = true;
            this.radShowTopNByHighestSeverity.CheckedChanged += new System.EventHandler(this.radShowTopNByHighestSeverity_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(347, 57);
            this.label1.TabIndex = 11;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // updTopNSeriesByHighestSeverity
            // 
            this.updTopNSeriesByHighestSeverity.Enabled = false;
            this.updTopNSeriesByHighestSeverity.Location = new System.Drawing.Point(27, 126);
            this.updTopNSeriesByHighestSeverity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updTopNSeriesByHighestSeverity.Name = "updTopNSeriesByHighestSeverity";
            this.updTopNSeriesByHighestSeverity.Size = new System.Drawing.Size(69, 20);
            this.updTopNSeriesByHighestSeverity.TabIndex = 13;
            this.updTopNSeriesByHighestSeverity.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // radShowAllAlarms
            // 
            this.radShowAllAlarms.AutoSize = true;
            this.radShowAllAlarms.Location = new System.Drawing.Point(12, 59);
            this.radShowAllAlarms.Name = "radShowAllAlarms";
            this.radShowAllAlarms.Size = new System.Drawing.Size(98, 17);
            this.radShowAllAlarms.TabIndex = 23;
            this.radShowAllAlarms.TabStop = true;
            this.radShowAllAlarms.Text = "&Show all alarms";
            this.radShowAllAlarms.UseVisualStyleBackColor = true;
            // 
            // frmAlarmReportingFilter
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(393, 443);
            this.Controls.Add(this.radShowAllAlarms);
            this.Controls.Add(this.updTopNSeriesByHighestSeverity);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSelectNone);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.clbSelectedItems);
            this.Controls.Add(this.radShowSelected);
            this.Controls.Add(this.updTopNSeriesByLongestDuration);
            this.Controls.Add(this.radShowTopNByLongestTotalDuration);
            this.Controls.Add(this.radShowTopNByHighestSeverity);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAlarmReportingFilter";
            this.Text = "[Name] Properties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAlarmReportingFilter_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.updTopNSeriesByLongestDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updTopNSeriesByHighestSeverity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button btnSelectNone;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.CheckedListBox clbSelectedItems;
        private System.Windows.Forms.RadioButton radShowSelected;
        private System.Windows.Forms.NumericUpDown updTopNSeriesByLongestDuration;
        private System.Windows.Forms.RadioButton radShowTopNByLongestTotalDuration;
        private System.Windows.Forms.RadioButton radShowTopNByHighestSeverity;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown updTopNSeriesByHighestSeverity;
        private System.Windows.Forms.RadioButton radShowAllAlarms;
    }
}
