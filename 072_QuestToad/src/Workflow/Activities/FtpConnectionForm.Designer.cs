namespace Quest.Toad.Workflow.Activities
{
    partial class FtpConnectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FtpConnectionForm));
            this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
            this.connectionControl1 = new Quest.Toad.FTP.ConnectionControl();
            this.SuspendLayout();
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;
            this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.None;
            this.buttonPanelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.buttonPanelControl1.Location = new System.Drawing.Point(0, 337);
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            this.buttonPanelControl1.Size = new System.Drawing.Size(271, 33);
            this.buttonPanelControl1.TabIndex = 0;
            this.buttonPanelControl1.Click += new System.EventHandler(this.buttonPanelControl1_Click);
            // 
            // connectionControl1
            // 
            this.connectionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectionControl1.EnableMenuAndTools = true;
            this.connectionControl1.Location = new System.Drawing.Point(0, 0);
            this.connectionControl1.Name = "connectionControl1";
            this.connectionControl1.Size = new System.Drawing.Size(271, 337);
            this.connectionControl1.TabIndex = 1;
            // 
            // FtpConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(271, 370);
            this.ControlBox = false;
            this.Controls.Add(this.connectionControl1);
            this.Controls.Add(this.buttonPanelControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FtpConnectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FTP Connection";
            this.ResumeLayout(false);

        }

        #endregion
        private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl1;
        private Quest.Toad.FTP.ConnectionControl connectionControl1;
    }
}
