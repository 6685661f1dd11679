namespace Quest.Toad.DataCleansing
{
    partial class DataCleansingFindAndReplaceControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cbColumn = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbReplace = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbFind = new DevExpress.XtraEditors.ComboBoxEdit();
            this.replaceWithLabel = new System.Windows.Forms.Label();
            this.findLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.cbColumn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReplace.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFind.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            this.labelControl1.Location = new System.Drawing.Point(13, 11);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(39, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Column:";
            // 
            // cbColumn
            // 
            this.helpTopicProvider.SetHelpFile(this.cbColumn, "");
            this.helpTopicProvider.SetHelpTopic(this.cbColumn, "");
            this.cbColumn.Location = new System.Drawing.Point(101, 11);
            this.cbColumn.Name = "cbColumn";
            this.cbColumn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbColumn.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbColumn.Size = new System.Drawing.Size(156, 20);
            this.cbColumn.TabIndex = 1;
            // 
            // cbReplace
            // 
            this.helpTopicProvider.SetHelpFile(this.cbReplace, "");
            this.helpTopicProvider.SetHelpTopic(this.cbReplace, "");
            this.cbReplace.Location = new System.Drawing.Point(99, 66);
            this.cbReplace.Name = "cbReplace";
            this.cbReplace.Properties.AutoComplete = false;
            this.cbReplace.Properties.CaseSensitiveSearch = true;
            this.cbReplace.Size = new System.Drawing.Size(256, 20);
            this.cbReplace.TabIndex = 3;
            // 
            // cbFind
            // 
            this.helpTopicProvider.SetHelpFile(this.cbFind, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFind, "");
            this.cbFind.Location = new System.Drawing.Point(99, 41);
            this.cbFind.Name = "cbFind";
            this.cbFind.Properties.AutoComplete = false;
            this.cbFind.Properties.CaseSensitiveSearch = true;
            this.cbFind.Size = new System.Drawing.Size(256, 20);
            this.cbFind.TabIndex = 2;
            // 
            // replaceWithLabel
            // 
            this.replaceWithLabel.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.replaceWithLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.replaceWithLabel, "");
            this.replaceWithLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.replaceWithLabel.Location = new System.Drawing.Point(12, 69);
            this.replaceWithLabel.Name = "replaceWithLabel";
            this.replaceWithLabel.Size = new System.Drawing.Size(72, 13);
            this.replaceWithLabel.TabIndex = 0;
            this.replaceWithLabel.Text = "Re&place with:";
            // 
            // findLabel
            // 
            this.findLabel.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.findLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.findLabel, "");
            this.findLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.findLabel.Location = new System.Drawing.Point(12, 41);
            this.findLabel.Name = "findLabel";
            this.findLabel.Size = new System.Drawing.Size(58, 13);
            this.findLabel.TabIndex = 0;
            this.findLabel.Text = "Fi&nd what:";
            // 
            // DataCleansingFindAndReplaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbReplace);
            this.Controls.Add(this.cbFind);
            this.Controls.Add(this.replaceWithLabel);
            this.Controls.Add(this.findLabel);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cbColumn);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DataCleansingFindAndReplaceControl";
            this.Size = new System.Drawing.Size(448, 249);
            ((System.ComponentModel.ISupportInitialize)(this.cbColumn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReplace.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFind.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cbColumn;
        private DevExpress.XtraEditors.ComboBoxEdit cbReplace;
        private DevExpress.XtraEditors.ComboBoxEdit cbFind;
        private System.Windows.Forms.Label replaceWithLabel;
        private System.Windows.Forms.Label findLabel;

    }
}
