namespace Quest.Toad.DataCleansing
{
    partial class FindReplaceForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindReplaceForm));
            this.okayButton = new DevExpress.XtraEditors.SimpleButton();
            this.dataCleansingFindAndReplaceControl1 = new Quest.Toad.DataCleansing.DataCleansingFindAndReplaceControl();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.deleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // okayButton
            // 
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.okayButton, null);
            this.helpTopicProvider.SetHelpFile(this.okayButton, "");
            this.helpTopicProvider.SetHelpTopic(this.okayButton, "");
            this.okayButton.Location = new System.Drawing.Point(272, 99);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(81, 20);
            this.okayButton.TabIndex = 15;
            this.okayButton.Text = "OK";
            // 
            // dataCleansingFindAndReplaceControl1
            // 
            this.dataCleansingFindAndReplaceControl1.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dataCleansingFindAndReplaceControl1.Appearance.Options.UseForeColor = true;
            this.dataCleansingFindAndReplaceControl1.Columns = ((System.Collections.Generic.List<string>)(resources.GetObject("dataCleansingFindAndReplaceControl1.Columns")));
            this.dataCleansingFindAndReplaceControl1.DataGrid = null;
            this.dataCleansingFindAndReplaceControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCleansingFindAndReplaceControl1.Find = "";
            this.helpTopicProvider.SetHelpFile(this.dataCleansingFindAndReplaceControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingFindAndReplaceControl1, "");
            this.dataCleansingFindAndReplaceControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingFindAndReplaceControl1.Name = "dataCleansingFindAndReplaceControl1";
            this.dataCleansingFindAndReplaceControl1.Replace = "";
            this.dataCleansingFindAndReplaceControl1.SelectedColumn = null;
            this.dataCleansingFindAndReplaceControl1.Size = new System.Drawing.Size(365, 127);
            this.dataCleansingFindAndReplaceControl1.TabIndex = 16;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.cancelButton, null);
            this.helpTopicProvider.SetHelpFile(this.cancelButton, "");
            this.helpTopicProvider.SetHelpTopic(this.cancelButton, "");
            this.cancelButton.Location = new System.Drawing.Point(185, 99);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(81, 20);
            this.cancelButton.TabIndex = 17;
            this.cancelButton.Text = "Cancel";
            // 
            // deleteButton
            // 
            this.deleteButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.globalImageListManager.SetGlobalImages(this.deleteButton, null);
            this.helpTopicProvider.SetHelpFile(this.deleteButton, "");
            this.helpTopicProvider.SetHelpTopic(this.deleteButton, "");
            this.deleteButton.Location = new System.Drawing.Point(98, 99);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(81, 20);
            this.deleteButton.TabIndex = 18;
            this.deleteButton.Text = "Delete";
            // 
            // FindReplaceForm
            // 
            this.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 127);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.dataCleansingFindAndReplaceControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "FindReplaceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find and Replace";
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton okayButton;
        private DataCleansingFindAndReplaceControl dataCleansingFindAndReplaceControl1;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton deleteButton;
    }
}
