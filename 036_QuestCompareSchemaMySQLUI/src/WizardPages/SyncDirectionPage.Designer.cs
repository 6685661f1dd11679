namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    partial class SyncDirectionPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList ilSync;
        private System.Windows.Forms.Panel pnl_back;
        private System.Windows.Forms.PictureBox pbLegenda1;
        private System.Windows.Forms.PictureBox pbSync;
        public DevExpress.XtraEditors.CheckEdit ceSync1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lDB2;
        private System.Windows.Forms.Label lDB1;
        private System.Windows.Forms.PictureBox pbLegenda2;
        public DevExpress.XtraEditors.CheckEdit ceSync2;
        private System.Windows.Forms.Label lblBottomSpan;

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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyncDirectionPage));
            this.ilSync = new System.Windows.Forms.ImageList(this.components);
            this.pnl_back = new System.Windows.Forms.Panel();
            this.pbLegenda1 = new System.Windows.Forms.PictureBox();
            this.pbSync = new System.Windows.Forms.PictureBox();
            this.ceSync1 = new DevExpress.XtraEditors.CheckEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.lDB2 = new System.Windows.Forms.Label();
            this.lDB1 = new System.Windows.Forms.Label();
            this.pbLegenda2 = new System.Windows.Forms.PictureBox();
            this.ceSync2 = new DevExpress.XtraEditors.CheckEdit();
            this.lblBottomSpan = new System.Windows.Forms.Label();
            this.pnl_back.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ilSync
            // 
            this.ilSync.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilSync.ImageSize = new System.Drawing.Size(196, 52);
            this.ilSync.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSync.ImageStream")));
            this.ilSync.TransparentColor = System.Drawing.Color.Teal;
            // 
            // pnl_back
            // 
            this.pnl_back.Controls.Add(this.pbLegenda1);
            this.pnl_back.Controls.Add(this.pbSync);
            this.pnl_back.Controls.Add(this.label1);
            this.pnl_back.Controls.Add(this.lDB2);
            this.pnl_back.Controls.Add(this.lDB1);
            this.pnl_back.Controls.Add(this.pbLegenda2);
            this.pnl_back.Controls.Add(this.ceSync2);
            this.pnl_back.Controls.Add(this.lblBottomSpan);
            this.pnl_back.Controls.Add(this.ceSync1);
            this.pnl_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_back.DockPadding.All = 11;
            this.pnl_back.Location = new System.Drawing.Point(0, 0);
            this.pnl_back.Name = "pnl_back";
            this.pnl_back.Size = new System.Drawing.Size(536, 272);
            this.pnl_back.TabIndex = 20;
            // 
            // pbLegenda1
            // 
            this.pbLegenda1.Image = ((System.Drawing.Image)(resources.GetObject("pbLegenda1.Image")));
            this.pbLegenda1.Location = new System.Drawing.Point(19, 217);
            this.pbLegenda1.Name = "pbLegenda1";
            this.pbLegenda1.Size = new System.Drawing.Size(10, 10);
            this.pbLegenda1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLegenda1.TabIndex = 25;
            this.pbLegenda1.TabStop = false;
            // 
            // pbSync
            // 
            this.pbSync.Location = new System.Drawing.Point(139, 123);
            this.pbSync.Name = "pbSync";
            this.pbSync.Size = new System.Drawing.Size(248, 52);
            this.pbSync.TabIndex = 24;
            this.pbSync.TabStop = false;
            // 
            // ceSync1
            // 
            this.ceSync1.EditValue = true;
            this.ceSync1.Location = new System.Drawing.Point(19, 47);
            this.ceSync1.Name = "ceSync1";
            this.ceSync1.Properties.AutoHeight = false;
            this.ceSync1.Properties.Caption = "Make target like source";
            this.ceSync1.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.ceSync1.Properties.RadioGroupIndex = 0;
            this.ceSync1.Size = new System.Drawing.Size(496, 32);
            this.ceSync1.TabIndex = 21;
            this.ceSync1.CheckedChanged += new System.EventHandler(this.ceSync2_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(19, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(482, 23);
            this.label1.TabIndex = 20;
            this.label1.Text = "Generate synchronization script in the following direction:";
            // 
            // lDB2
            // 
            this.lDB2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lDB2.Location = new System.Drawing.Point(35, 237);
            this.lDB2.Name = "lDB2";
            this.lDB2.Size = new System.Drawing.Size(428, 16);
            this.lDB2.TabIndex = 26;
            this.lDB2.Text = "servername2.databasename2";
            // 
            // lDB1
            // 
            this.lDB1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lDB1.Location = new System.Drawing.Point(35, 216);
            this.lDB1.Name = "lDB1";
            this.lDB1.Size = new System.Drawing.Size(428, 16);
            this.lDB1.TabIndex = 27;
            this.lDB1.Text = "servername1.databasename1";
            // 
            // pbLegenda2
            // 
            this.pbLegenda2.Image = ((System.Drawing.Image)(resources.GetObject("pbLegenda2.Image")));
            this.pbLegenda2.Location = new System.Drawing.Point(19, 238);
            this.pbLegenda2.Name = "pbLegenda2";
            this.pbLegenda2.Size = new System.Drawing.Size(10, 10);
            this.pbLegenda2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLegenda2.TabIndex = 23;
            this.pbLegenda2.TabStop = false;
            // 
            // ceSync2
            // 
            this.ceSync2.Location = new System.Drawing.Point(19, 79);
            this.ceSync2.Name = "ceSync2";
            this.ceSync2.Properties.AutoHeight = false;
            this.ceSync2.Properties.Caption = "Make source like target";
            this.ceSync2.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.ceSync2.Properties.RadioGroupIndex = 0;
            this.ceSync2.Size = new System.Drawing.Size(496, 32);
            this.ceSync2.TabIndex = 22;
            this.ceSync2.TabStop = false;
            this.ceSync2.CheckedChanged += new System.EventHandler(this.ceSync2_CheckedChanged);
            // 
            // lblBottomSpan
            // 
            this.lblBottomSpan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBottomSpan.Location = new System.Drawing.Point(23, 203);
            this.lblBottomSpan.Name = "lblBottomSpan";
            this.lblBottomSpan.Size = new System.Drawing.Size(494, 2);
            this.lblBottomSpan.TabIndex = 28;
            // 
            // SyncDirectionPage
            // 
            this.Controls.Add(this.pnl_back);
            this.Name = "SyncDirectionPage";
            this.Size = new System.Drawing.Size(536, 272);
            this.pnl_back.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceSync1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync2.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
