namespace DataCompareAndSync.Plugin
{
    partial class SyncConfigurationControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncConfigurationControl));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.pbLegenda1 = new System.Windows.Forms.PictureBox();
            this.pbSync = new DevExpress.XtraEditors.PictureEdit();
            this.ceSync1 = new DevExpress.XtraEditors.CheckEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.lDB2 = new DevExpress.XtraEditors.LabelControl();
            this.lDB1 = new DevExpress.XtraEditors.LabelControl();
            this.pbLegenda2 = new System.Windows.Forms.PictureBox();
            this.ceSync2 = new DevExpress.XtraEditors.CheckEdit();
            this.syncOptionsControl = new Quest.DataCompare.UI.SyncWizard.SyncOptionsControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblOptions = new DevExpress.XtraEditors.LabelControl();
            this.lblSyncNotSypported = new DevExpress.XtraEditors.LabelControl();
            this.lblBottomLine = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pbLegenda1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSync.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLegenda2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.LineLocation = DevExpress.XtraEditors.LineLocation.Top;
            this.labelControl1.LineVisible = true;
            this.labelControl1.Location = new System.Drawing.Point(14, 95);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.labelControl1.Size = new System.Drawing.Size(562, 2);
            this.labelControl1.TabIndex = 59;
            // 
            // pbLegenda1
            // 
            this.pbLegenda1.BackColor = System.Drawing.Color.LimeGreen;
            this.pbLegenda1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbLegenda1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbLegenda1.Location = new System.Drawing.Point(21, 108);
            this.pbLegenda1.Name = "pbLegenda1";
            this.pbLegenda1.Size = new System.Drawing.Size(10, 10);
            this.pbLegenda1.TabIndex = 56;
            this.pbLegenda1.TabStop = false;
            // 
            // pbSync
            // 
            this.pbSync.EditValue = ((object)(resources.GetObject("pbSync.EditValue")));
            this.pbSync.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbSync.Location = new System.Drawing.Point(242, 34);
            this.pbSync.Name = "pbSync";
            this.pbSync.Properties.AllowFocused = false;
            this.pbSync.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pbSync.Properties.Appearance.Options.UseBackColor = true;
            this.pbSync.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pbSync.Size = new System.Drawing.Size(248, 52);
            this.pbSync.TabIndex = 55;
            // 
            // ceSync1
            // 
            this.ceSync1.EditValue = true;
            this.ceSync1.Location = new System.Drawing.Point(31, 38);
            this.ceSync1.Name = "ceSync1";
            this.ceSync1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ceSync1.Properties.Appearance.Options.UseBackColor = true;
            this.ceSync1.Properties.Appearance.Options.UseTextOptions = true;
            this.ceSync1.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ceSync1.Properties.Caption = "Make target like source";
            this.ceSync1.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ceSync1.Properties.RadioGroupIndex = 0;
            this.ceSync1.Size = new System.Drawing.Size(215, 19);
            this.ceSync1.TabIndex = 52;
            this.ceSync1.CheckedChanged += new System.EventHandler(this.ceSync_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(16, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(201, 13);
            this.label1.TabIndex = 51;
            this.label1.Text = "Synchronize data in the following direction:";
            // 
            // lDB2
            // 
            this.lDB2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lDB2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lDB2.Location = new System.Drawing.Point(37, 127);
            this.lDB2.Name = "lDB2";
            this.lDB2.Size = new System.Drawing.Size(140, 13);
            this.lDB2.TabIndex = 57;
            this.lDB2.Text = "servername2.databasename2";
            // 
            // lDB1
            // 
            this.lDB1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lDB1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lDB1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lDB1.Location = new System.Drawing.Point(37, 106);
            this.lDB1.Name = "lDB1";
            this.lDB1.Size = new System.Drawing.Size(140, 13);
            this.lDB1.TabIndex = 58;
            this.lDB1.Text = "servername1.databasename1";
            // 
            // pbLegenda2
            // 
            this.pbLegenda2.BackColor = System.Drawing.Color.OrangeRed;
            this.pbLegenda2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbLegenda2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbLegenda2.Location = new System.Drawing.Point(21, 129);
            this.pbLegenda2.Name = "pbLegenda2";
            this.pbLegenda2.Size = new System.Drawing.Size(10, 10);
            this.pbLegenda2.TabIndex = 54;
            this.pbLegenda2.TabStop = false;
            // 
            // ceSync2
            // 
            this.ceSync2.Location = new System.Drawing.Point(31, 62);
            this.ceSync2.Name = "ceSync2";
            this.ceSync2.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ceSync2.Properties.Appearance.Options.UseBackColor = true;
            this.ceSync2.Properties.Appearance.Options.UseTextOptions = true;
            this.ceSync2.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ceSync2.Properties.Caption = "Make source like target";
            this.ceSync2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ceSync2.Properties.RadioGroupIndex = 0;
            this.ceSync2.Size = new System.Drawing.Size(215, 19);
            this.ceSync2.TabIndex = 53;
            this.ceSync2.TabStop = false;
            this.ceSync2.CheckedChanged += new System.EventHandler(this.ceSync_CheckedChanged);
            // 
            // syncOptionsControl
            // 
            this.syncOptionsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.syncOptionsControl.Caption = "";
            this.syncOptionsControl.LinkParameters = null;
            this.syncOptionsControl.Location = new System.Drawing.Point(9, 176);
            this.syncOptionsControl.Name = "syncOptionsControl";
            this.syncOptionsControl.Size = new System.Drawing.Size(574, 270);
            this.syncOptionsControl.TabIndex = 60;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(421, 447);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 61;
            this.btnOK.Text = "Save";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(505, 447);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 62;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblOptions
            // 
            this.lblOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOptions.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOptions.Location = new System.Drawing.Point(19, 163);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(112, 13);
            this.lblOptions.TabIndex = 63;
            this.lblOptions.Text = "Synchronization options";
            // 
            // lblSyncNotSypported
            // 
            this.lblSyncNotSypported.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSyncNotSypported.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSyncNotSypported.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblSyncNotSypported.Location = new System.Drawing.Point(43, 243);
            this.lblSyncNotSypported.Name = "lblSyncNotSypported";
            this.lblSyncNotSypported.Size = new System.Drawing.Size(523, 73);
            this.lblSyncNotSypported.TabIndex = 64;
            this.lblSyncNotSypported.Text = "Not supported message";
            // 
            // lblBottomLine
            // 
            this.lblBottomLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBottomLine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblBottomLine.LineLocation = DevExpress.XtraEditors.LineLocation.Top;
            this.lblBottomLine.LineVisible = true;
            this.lblBottomLine.Location = new System.Drawing.Point(18, 437);
            this.lblBottomLine.Name = "lblBottomLine";
            this.lblBottomLine.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.lblBottomLine.Size = new System.Drawing.Size(562, 2);
            this.lblBottomLine.TabIndex = 65;
            // 
            // SyncConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblBottomLine);
            this.Controls.Add(this.lblSyncNotSypported);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.syncOptionsControl);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.pbLegenda1);
            this.Controls.Add(this.pbSync);
            this.Controls.Add(this.ceSync1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lDB2);
            this.Controls.Add(this.lDB1);
            this.Controls.Add(this.pbLegenda2);
            this.Controls.Add(this.ceSync2);
            this.Name = "SyncConfigurationControl";
            this.Size = new System.Drawing.Size(593, 480);
            ((System.ComponentModel.ISupportInitialize)(this.pbLegenda1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSync.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLegenda2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSync2.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.PictureBox pbLegenda1;
        private DevExpress.XtraEditors.PictureEdit pbSync;
        private DevExpress.XtraEditors.CheckEdit ceSync1;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl lDB2;
        private DevExpress.XtraEditors.LabelControl lDB1;
        private System.Windows.Forms.PictureBox pbLegenda2;
        private DevExpress.XtraEditors.CheckEdit ceSync2;
        private Quest.DataCompare.UI.SyncWizard.SyncOptionsControl syncOptionsControl;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblOptions;
        private DevExpress.XtraEditors.LabelControl lblSyncNotSypported;
        private DevExpress.XtraEditors.LabelControl lblBottomLine;
    }
}
