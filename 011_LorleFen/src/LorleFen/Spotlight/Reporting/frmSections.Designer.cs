namespace LorleFen.Spotlight.Reporting
{
    partial class frmSections
    {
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSections));
            this.grpEnableSections = new System.Windows.Forms.GroupBox();
            this.chkListSections = new System.Windows.Forms.CheckedListBox();
            this.btnUseSelection = new System.Windows.Forms.Button();
            this.btnDontUseSelection = new System.Windows.Forms.Button();
            this.grpEnableSections.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpEnableSections
            // 
            this.grpEnableSections.Controls.Add(this.chkListSections);
            this.grpEnableSections.Location = new System.Drawing.Point(12, 12);
            this.grpEnableSections.Name = "grpEnableSections";
            this.grpEnableSections.Size = new System.Drawing.Size(268, 233);
            this.grpEnableSections.TabIndex = 0;
            this.grpEnableSections.TabStop = false;
            this.grpEnableSections.Text = "Report on ...";
            this.grpEnableSections.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // chkListSections
            // 
            this.chkListSections.FormattingEnabled = true;
            this.chkListSections.Items.AddRange(new object[] {
            "Summary Statistics",
            "Cache Info",
            "Average Active Sessions",
            "Timed Foreground Events",
            "Service Wait Class Statistics",
            "IO Statistics by Function Summary",
            "Tablespace IO Statistics",
            "Segments by Logical Reads",
            "init.ora parameters"});
            this.chkListSections.Location = new System.Drawing.Point(17, 19);
            this.chkListSections.Name = "chkListSections";
            this.chkListSections.Size = new System.Drawing.Size(236, 199);
            this.chkListSections.TabIndex = 0;
            this.chkListSections.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
            // 
            // btnUseSelection
            // 
            this.btnUseSelection.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnUseSelection.Location = new System.Drawing.Point(12, 251);
            this.btnUseSelection.Name = "btnUseSelection";
            this.btnUseSelection.Size = new System.Drawing.Size(127, 23);
            this.btnUseSelection.TabIndex = 1;
            this.btnUseSelection.Text = "&Use Selection";
            this.btnUseSelection.UseVisualStyleBackColor = true;
            // 
            // btnDontUseSelection
            // 
            this.btnDontUseSelection.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDontUseSelection.Location = new System.Drawing.Point(160, 251);
            this.btnDontUseSelection.Name = "btnDontUseSelection";
            this.btnDontUseSelection.Size = new System.Drawing.Size(120, 23);
            this.btnDontUseSelection.TabIndex = 2;
            this.btnDontUseSelection.Text = "&Don\'t Use Selection";
            this.btnDontUseSelection.UseVisualStyleBackColor = true;
            // 
            // frmSections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 301);
            this.Controls.Add(this.btnDontUseSelection);
            this.Controls.Add(this.btnUseSelection);
            this.Controls.Add(this.grpEnableSections);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSections";
            this.Text = "Sections to Show in Report";
            this.Load += new System.EventHandler(this.frmSections_Load);
            this.grpEnableSections.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpEnableSections;
        private System.Windows.Forms.CheckedListBox chkListSections;
        private System.Windows.Forms.Button btnUseSelection;
        private System.Windows.Forms.Button btnDontUseSelection;
    }
}
