namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    partial class SyncGenerationCompletedPage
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
            Quest.Compare.General.UI.SEDocumentAdv seDocumentAdv1 = new Quest.Compare.General.UI.SEDocumentAdv();
            this.pnlBack = new System.Windows.Forms.Panel();
            this.sea_Script = new Quest.Compare.General.UI.SyntaxEditorAdv();
            this.pnl_top = new System.Windows.Forms.Panel();
            this.ceRecompareAfter = new DevExpress.XtraEditors.CheckEdit();
            this.ceGenerate = new DevExpress.XtraEditors.CheckEdit();
            this.ceRunScript = new DevExpress.XtraEditors.CheckEdit();
            this.ceSaveScript = new DevExpress.XtraEditors.CheckEdit();
            this.labScriptReady = new System.Windows.Forms.Label();
            this.ceOpenScript = new DevExpress.XtraEditors.CheckEdit();
            this.pnlBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sea_Script)).BeginInit();
            this.pnl_top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceRecompareAfter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceGenerate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceRunScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSaveScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOpenScript.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBack
            // 
            this.pnlBack.Controls.Add(this.sea_Script);
            this.pnlBack.Controls.Add(this.pnl_top);
            this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBack.DockPadding.All = 11;
            this.pnlBack.Location = new System.Drawing.Point(0, 0);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(550, 328);
            this.pnlBack.TabIndex = 13;
            // 
            // sea_Script
            // 
            this.sea_Script.Dock = System.Windows.Forms.DockStyle.Fill;
            seDocumentAdv1.ComparedDocs = null;
            this.sea_Script.Document = seDocumentAdv1;
            this.sea_Script.HighlightBackColor = System.Drawing.SystemColors.WindowText;
            this.sea_Script.HighlightForeColor = System.Drawing.SystemColors.Window;
            this.sea_Script.HighlightModificationBackColor = System.Drawing.SystemColors.WindowText;
            this.sea_Script.HighlightModificationForeColor = System.Drawing.SystemColors.Window;
            this.sea_Script.Location = new System.Drawing.Point(11, 84);
            this.sea_Script.Name = "sea_Script";
            this.sea_Script.Size = new System.Drawing.Size(528, 233);
            this.sea_Script.TabIndex = 15;
            // 
            // pnl_top
            // 
            this.pnl_top.Controls.Add(this.ceRecompareAfter);
            this.pnl_top.Controls.Add(this.ceGenerate);
            this.pnl_top.Controls.Add(this.ceRunScript);
            this.pnl_top.Controls.Add(this.ceSaveScript);
            this.pnl_top.Controls.Add(this.labScriptReady);
            this.pnl_top.Controls.Add(this.ceOpenScript);
            this.pnl_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_top.Location = new System.Drawing.Point(11, 11);
            this.pnl_top.Name = "pnl_top";
            this.pnl_top.Size = new System.Drawing.Size(528, 73);
            this.pnl_top.TabIndex = 14;
            // 
            // ceRecompareAfter
            // 
            this.ceRecompareAfter.EditValue = true;
            this.ceRecompareAfter.Location = new System.Drawing.Point(296, 36);
            this.ceRecompareAfter.Name = "ceRecompareAfter";
            this.ceRecompareAfter.Properties.Caption = "Compare databases after";
            this.ceRecompareAfter.Size = new System.Drawing.Size(192, 19);
            this.ceRecompareAfter.TabIndex = 9;
            // 
            // ceGenerate
            // 
            this.ceGenerate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ceGenerate.Location = new System.Drawing.Point(16, 36);
            this.ceGenerate.Name = "ceGenerate";
            this.ceGenerate.Properties.Caption = "Generate self-executable package";
            this.ceGenerate.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.ceGenerate.Properties.RadioGroupIndex = 0;
            this.ceGenerate.Size = new System.Drawing.Size(222, 19);
            this.ceGenerate.TabIndex = 8;
            this.ceGenerate.TabStop = false;
            this.ceGenerate.Visible = false;
            // 
            // ceRunScript
            // 
            this.ceRunScript.Location = new System.Drawing.Point(280, 20);
            this.ceRunScript.Name = "ceRunScript";
            this.ceRunScript.Properties.Caption = "Run script immediately";
            this.ceRunScript.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.ceRunScript.Properties.RadioGroupIndex = 0;
            this.ceRunScript.Size = new System.Drawing.Size(200, 19);
            this.ceRunScript.TabIndex = 3;
            this.ceRunScript.TabStop = false;
            this.ceRunScript.CheckedChanged += new System.EventHandler(this.ceRunScript_CheckedChanged);
            // 
            // ceSaveScript
            // 
            this.ceSaveScript.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ceSaveScript.Location = new System.Drawing.Point(8, 80);
            this.ceSaveScript.Name = "ceSaveScript";
            this.ceSaveScript.Properties.Caption = "Save SQL script on disk";
            this.ceSaveScript.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.ceSaveScript.Properties.RadioGroupIndex = 0;
            this.ceSaveScript.Size = new System.Drawing.Size(222, 19);
            this.ceSaveScript.TabIndex = 2;
            this.ceSaveScript.TabStop = false;
            this.ceSaveScript.Visible = false;
            // 
            // labScriptReady
            // 
            this.labScriptReady.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labScriptReady.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.labScriptReady.Location = new System.Drawing.Point(0, 0);
            this.labScriptReady.Name = "labScriptReady";
            this.labScriptReady.Size = new System.Drawing.Size(368, 16);
            this.labScriptReady.TabIndex = 1;
            this.labScriptReady.Text = "SQL script is ready for use. Please select an action:";
            // 
            // ceOpenScript
            // 
            this.ceOpenScript.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ceOpenScript.EditValue = true;
            this.ceOpenScript.Location = new System.Drawing.Point(16, 20);
            this.ceOpenScript.Name = "ceOpenScript";
            this.ceOpenScript.Properties.Caption = "Open script with {0}";
            this.ceOpenScript.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.ceOpenScript.Properties.RadioGroupIndex = 0;
            this.ceOpenScript.Size = new System.Drawing.Size(222, 19);
            this.ceOpenScript.TabIndex = 6;
            // 
            // SyncGenerationCompletedPage
            // 
            this.Controls.Add(this.pnlBack);
            this.Name = "SyncGenerationCompletedPage";
            this.Size = new System.Drawing.Size(550, 328);
            this.pnlBack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sea_Script)).EndInit();
            this.pnl_top.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceRecompareAfter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceGenerate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceRunScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSaveScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOpenScript.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlBack;
        public DevExpress.XtraEditors.CheckEdit ceRunScript;
        public DevExpress.XtraEditors.CheckEdit ceSaveScript;
        private System.Windows.Forms.Label labScriptReady;
        private System.Windows.Forms.Panel pnl_top;
        public DevExpress.XtraEditors.CheckEdit ceGenerate;
        public DevExpress.XtraEditors.CheckEdit ceOpenScript;
        private DevExpress.XtraEditors.CheckEdit ceRecompareAfter;
        private Quest.Compare.General.UI.SyntaxEditorAdv sea_Script;

    }
}
