namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    partial class SnapBrowsePage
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
            this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblBottomSpan = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textEditFile1 = new DevExpress.XtraEditors.TextEdit();
            this.btnBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFile1.Properties)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cnscmder
            // 
            this.cnscmder.Location = new System.Drawing.Point(472, 144);
            this.cnscmder.Name = "cnscmder";
            this.cnscmder.Size = new System.Drawing.Size(40, 23);
            this.cnscmder.TabIndex = 8;
            this.cnscmder.Text = "cnsmCommander1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblBottomSpan);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.textEditFile1);
            this.panel2.Controls.Add(this.btnBrowse);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 92);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(336, 84);
            this.panel2.TabIndex = 66;
            // 
            // lblBottomSpan
            // 
            this.lblBottomSpan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBottomSpan.Location = new System.Drawing.Point(10, 3);
            this.lblBottomSpan.Name = "lblBottomSpan";
            this.lblBottomSpan.Size = new System.Drawing.Size(351, 2);
            this.lblBottomSpan.TabIndex = 62;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(186, 17);
            this.label2.TabIndex = 59;
            this.label2.Text = "Specify a directory for the snapshot:";
            // 
            // textEditFile1
            // 
            this.textEditFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditFile1.EditValue = "";
            this.textEditFile1.Location = new System.Drawing.Point(11, 30);
            this.textEditFile1.Name = "textEditFile1";
            this.textEditFile1.Properties.ReadOnly = true;
            this.textEditFile1.Size = new System.Drawing.Size(310, 20);
            this.textEditFile1.TabIndex = 10;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(246, 58);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 11;
            this.btnBrowse.Text = "&Browse...";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblMessage);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(336, 92);
            this.pnlMain.TabIndex = 67;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(24, 24);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(304, 56);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message";
            // 
            // SnapBrowsePage
            // 
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.cnscmder);
            this.Name = "SnapBrowsePage";
            this.Size = new System.Drawing.Size(336, 176);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditFile1.Properties)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblBottomSpan;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.TextEdit textEditFile1;
        private DevExpress.XtraEditors.SimpleButton btnBrowse;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblMessage;
        private Quest.Compare.Schema.Common.Pl.CNSCommander cnscmder;

    }
}
