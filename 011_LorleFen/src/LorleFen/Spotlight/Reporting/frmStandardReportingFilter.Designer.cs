namespace LorleFen.Spotlight.Reporting
{
    partial class frmStandardReportingFilter
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStandardReportingFilter));
            this.label1 = new System.Windows.Forms.Label();
            this.radShowAll = new System.Windows.Forms.RadioButton();
            this.radShowTopN = new System.Windows.Forms.RadioButton();
            this.updTopNSeries = new System.Windows.Forms.NumericUpDown();
            this.radShowSelected = new System.Windows.Forms.RadioButton();
            this.clbSelectedItems = new System.Windows.Forms.CheckedListBox();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnSelectNone = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.updTopNSeries)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(347, 57);
            this.label1.TabIndex = 0;
            this.label1.Text = "You may restrict the items that are visible on this chart.  You can select which items to show, or allow only the items with the highest values.";
            // 
            // radShowAll
            // 
            this.radShowAll.AutoSize = true;
            this.radShowAll.Location = new System.Drawing.Point(20, 72);
            this.radShowAll.Name = "radShowAll";
            this.radShowAll.Size = new System.Drawing.Size(92, 17);
            this.radShowAll.TabIndex = 1;
            this.radShowAll.TabStop = true;
            this.radShowAll.Text = "&Show all items";
            this.radShowAll.UseVisualStyleBackColor = true;
            // 
            // radShowTopN
            // 
            this.radShowTopN.AutoSize = true;
            this.radShowTopN.Location = new System.Drawing.Point(20, 117);
            this.radShowTopN.Name = "radShowTopN";
            this.radShowTopN.Size = new System.Drawing.Size(137, 17);
            this.radShowTopN.TabIndex = 2;
            this.radShowTopN.TabStop = true;
            this.radShowTopN.Text = "S&how only the top items";
            this.radShowTopN.UseVisualStyleBackColor = true;
            this.radShowTopN.CheckedChanged += new System.EventHandler(this.radShowTopN_CheckedChanged);
            // 
            // updTopNSeries
            // 
            this.updTopNSeries.Enabled = false;
            this.updTopNSeries.Location = new System.Drawing.Point(36, 140);
            this.updTopNSeries.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updTopNSeries.Name = "updTopNSeries";
            this.updTopNSeries.Size = new System.Drawing.Size(69, 20);
            this.updTopNSeries.TabIndex = 3;
            this.updTopNSeries.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // radShowSelected
            // 
            this.radShowSelected.AutoSize = true;
            this.radShowSelected.Location = new System.Drawing.Point(20, 176);
            this.radShowSelected.Name = "radShowSelected";
            this.radShowSelected.Size = new System.Drawing.Size(122, 17);
            this.radShowSelected.TabIndex = 4;
            this.radShowSelected.TabStop = true;
            this.radShowSelected.Text = "Sh&ow selected items";
            this.radShowSelected.UseVisualStyleBackColor = true;
            this.radShowSelected.CheckedChanged += new System.EventHandler(this.radShowSelected_CheckedChanged);
            // 
            // clbSelectedItems
            // 
            this.clbSelectedItems.CheckOnClick = true;
            this.clbSelectedItems.Enabled = false;
            this.clbSelectedItems.FormattingEnabled = true;
            this.clbSelectedItems.Location = new System.Drawing.Point(36, 199);
            this.clbSelectedItems.Name = "clbSelectedItems";
            this.clbSelectedItems.Size = new System.Drawing.Size(263, 199);
            this.clbSelectedItems.TabIndex = 5;
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Enabled = false;
            this.btnSelectAll.Location = new System.Drawing.Point(305, 199);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelectAll.TabIndex = 6;
            this.btnSelectAll.Text = "Select &all";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnSelectNone
            // 
            this.btnSelectNone.Enabled = false;
            this.btnSelectNone.Location = new System.Drawing.Point(305, 228);
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.Size = new System.Drawing.Size(75, 23);
            this.btnSelectNone.TabIndex = 7;
            this.btnSelectNone.Text = "&Clear all";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(224, 408);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 408);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmStandardReportingFilter
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 443);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSelectNone);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.clbSelectedItems);
            this.Controls.Add(this.radShowSelected);
            this.Controls.Add(this.updTopNSeries);
            this.Controls.Add(this.radShowTopN);
            this.Controls.Add(this.radShowAll);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStandardReportingFilter";
            this.Text = "[Name] Properties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmStandardReportingFilter_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.updTopNSeries)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radShowAll;
        private System.Windows.Forms.RadioButton radShowTopN;
        private System.Windows.Forms.NumericUpDown updTopNSeries;
        private System.Windows.Forms.RadioButton radShowSelected;
        private System.Windows.Forms.CheckedListBox clbSelectedItems;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnSelectNone;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.HelpProvider helpProvider1;
    }
}
