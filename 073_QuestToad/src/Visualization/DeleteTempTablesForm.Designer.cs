namespace Quest.Toad.Visualization
{
    partial class DeleteTempTablesForm : Quest.Toad.Gui.BaseDialogForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DeleteTempTablesControl deleteTempTablesControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;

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
            this.deleteTempTablesControl1 = new Quest.Toad.Visualization.DeleteTempTablesControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // deleteTempTablesControl1
            // 
            this.globalImageListManager.SetGlobalImages(this.deleteTempTablesControl1, null);
            this.deleteTempTablesControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.deleteTempTablesControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.deleteTempTablesControl1, "");
            this.deleteTempTablesControl1.Location = new System.Drawing.Point(0, 0);
            this.deleteTempTablesControl1.Name = "deleteTempTablesControl1";
            this.deleteTempTablesControl1.Size = new System.Drawing.Size(373, 296);
            this.deleteTempTablesControl1.TabIndex = 0;
            // 
            // simpleButton1
            // 
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImages(this.simpleButton1, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButton1, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton1, "");
            this.simpleButton1.Location = new System.Drawing.Point(159, 302);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(97, 23);
            this.simpleButton1.TabIndex = 1;
            this.simpleButton1.Text = "OK";
            // 
            // simpleButton2
            // 
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.simpleButton2, null);
            this.helpTopicProvider.SetHelpFile(this.simpleButton2, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton2, "");
            this.simpleButton2.Location = new System.Drawing.Point(268, 302);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(93, 23);
            this.simpleButton2.TabIndex = 2;
            this.simpleButton2.Text = "Cancel";
            // 
            // DeleteTempTablesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 334);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.deleteTempTablesControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DeleteTempTablesForm";
            this.Text = "Please Select Tables to be Deleted";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
