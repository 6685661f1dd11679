namespace Quest.JobManagement.UI.OptionPages
{
    partial class General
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(General));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkShowAllDay = new System.Windows.Forms.CheckBox();
            this.chkUnitAppoint = new System.Windows.Forms.CheckBox();
            this.chkShowSQLTime = new System.Windows.Forms.CheckBox();
            this.chkDoubleClick = new System.Windows.Forms.CheckBox();
            this.btnRestoreDef = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbtUnderRow = new System.Windows.Forms.RadioButton();
            this.rbtBottomView = new System.Windows.Forms.RadioButton();
            this.chkDemand = new System.Windows.Forms.CheckBox();
            this.chkShowHistory = new System.Windows.Forms.CheckBox();
            this.chkShowSteps = new System.Windows.Forms.CheckBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkShowAllDay);
            this.groupBox1.Controls.Add(this.chkUnitAppoint);
            this.groupBox1.Controls.Add(this.chkShowSQLTime);
            this.groupBox1.Controls.Add(this.chkDoubleClick);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkShowAllDay
            // 
            resources.ApplyResources(this.chkShowAllDay, "chkShowAllDay");
            this.chkShowAllDay.Name = "chkShowAllDay";
            this.chkShowAllDay.UseVisualStyleBackColor = true;
            // 
            // chkUnitAppoint
            // 
            resources.ApplyResources(this.chkUnitAppoint, "chkUnitAppoint");
            this.chkUnitAppoint.Checked = true;
            this.chkUnitAppoint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUnitAppoint.Name = "chkUnitAppoint";
            this.chkUnitAppoint.UseVisualStyleBackColor = true;
            // 
            // chkShowSQLTime
            // 
            resources.ApplyResources(this.chkShowSQLTime, "chkShowSQLTime");
            this.chkShowSQLTime.Checked = true;
            this.chkShowSQLTime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowSQLTime.Name = "chkShowSQLTime";
            this.chkShowSQLTime.UseVisualStyleBackColor = true;
            // 
            // chkDoubleClick
            // 
            resources.ApplyResources(this.chkDoubleClick, "chkDoubleClick");
            this.chkDoubleClick.Name = "chkDoubleClick";
            this.chkDoubleClick.UseVisualStyleBackColor = true;
            // 
            // btnRestoreDef
            // 
            resources.ApplyResources(this.btnRestoreDef, "btnRestoreDef");
            this.btnRestoreDef.Name = "btnRestoreDef";
            this.btnRestoreDef.Tag = "";
            this.btnRestoreDef.Click += new System.EventHandler(this.btnRestoreDef_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.rbtUnderRow);
            this.groupBox2.Controls.Add(this.rbtBottomView);
            this.groupBox2.Controls.Add(this.chkDemand);
            this.groupBox2.Controls.Add(this.chkShowHistory);
            this.groupBox2.Controls.Add(this.chkShowSteps);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rbtUnderRow
            // 
            resources.ApplyResources(this.rbtUnderRow, "rbtUnderRow");
            this.rbtUnderRow.Checked = true;
            this.rbtUnderRow.Name = "rbtUnderRow";
            this.rbtUnderRow.TabStop = true;
            this.rbtUnderRow.UseVisualStyleBackColor = true;
            // 
            // rbtBottomView
            // 
            resources.ApplyResources(this.rbtBottomView, "rbtBottomView");
            this.rbtBottomView.Name = "rbtBottomView";
            this.rbtBottomView.UseVisualStyleBackColor = true;
            // 
            // chkDemand
            // 
            resources.ApplyResources(this.chkDemand, "chkDemand");
            this.chkDemand.Checked = true;
            this.chkDemand.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDemand.Name = "chkDemand";
            this.chkDemand.UseVisualStyleBackColor = true;
            // 
            // chkShowHistory
            // 
            resources.ApplyResources(this.chkShowHistory, "chkShowHistory");
            this.chkShowHistory.Name = "chkShowHistory";
            this.chkShowHistory.UseVisualStyleBackColor = true;
            this.chkShowHistory.CheckedChanged += new System.EventHandler(this.chkShowHistory_CheckedChanged);
            // 
            // chkShowSteps
            // 
            resources.ApplyResources(this.chkShowSteps, "chkShowSteps");
            this.chkShowSteps.Name = "chkShowSteps";
            this.chkShowSteps.UseVisualStyleBackColor = true;
            this.chkShowSteps.CheckedChanged += new System.EventHandler(this.chkShowSteps_CheckedChanged);
            // 
            // btnAdvanced
            // 
            resources.ApplyResources(this.btnAdvanced, "btnAdvanced");
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.Tag = "";
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // General
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.btnRestoreDef);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "General";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkShowSQLTime;
        private System.Windows.Forms.CheckBox chkDoubleClick;
        private System.Windows.Forms.CheckBox chkUnitAppoint;
        private System.Windows.Forms.CheckBox chkShowAllDay;
        protected System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkShowHistory;
        private System.Windows.Forms.CheckBox chkShowSteps;
        private System.Windows.Forms.CheckBox chkDemand;
        private System.Windows.Forms.RadioButton rbtBottomView;
        private System.Windows.Forms.RadioButton rbtUnderRow;
        protected System.Windows.Forms.Button btnRestoreDef;
        protected System.Windows.Forms.Button btnAdvanced;
    }
}
