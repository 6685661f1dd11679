namespace Quest.Toad.Gui.StickerWindow.Containers
{
    partial class CaptionContainer
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.Utils.ImageCollection buttonImages;
        private PanelWithoutBorder panelHeader;
        private DevExpress.XtraEditors.SimpleButton buttonCollapse;
        private DevExpress.XtraEditors.SimpleButton buttonClose;
        private DevExpress.XtraEditors.LabelControl labelCaption;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (!ReferenceEquals(m_movableController, null))
                {
                    m_movableController.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaptionContainer));
            this.buttonImages = new DevExpress.Utils.ImageCollection(this.components);
            this.panelHeader = new PanelWithoutBorder();
            this.buttonCollapse = new DevExpress.XtraEditors.SimpleButton();
            this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
            this.labelCaption = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.buttonImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHeader)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonImages
            // 
            this.buttonImages.ImageSize = new System.Drawing.Size(25, 30);
            this.buttonImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("buttonImages.ImageStream")));
            this.buttonImages.Images.SetKeyName(0, "Close.png");
            this.buttonImages.Images.SetKeyName(1, "ArrowsDown.png");
            this.buttonImages.Images.SetKeyName(2, "ArrowsUp.png");
            // 
            // panelHeader
            // 
            this.panelHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelHeader.Controls.Add(this.buttonCollapse);
            this.panelHeader.Controls.Add(this.buttonClose);
            this.panelHeader.Controls.Add(this.labelCaption);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(368, 25);
            this.panelHeader.TabIndex = 0;
            this.panelHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.panelHeader_Paint);
            // 
            // buttonCollapse
            // 
            this.buttonCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCollapse.ImageIndex = 2;
            this.buttonCollapse.ImageList = this.buttonImages;
            this.buttonCollapse.Location = new System.Drawing.Point(276, -12);
            this.buttonCollapse.Name = "buttonCollapse";
            this.buttonCollapse.Size = new System.Drawing.Size(39, 30);
            this.buttonCollapse.TabIndex = 1;
            this.buttonCollapse.VisibleChanged += new System.EventHandler(this.buttonCollapse_VisibleChanged);
            this.buttonCollapse.Click += new System.EventHandler(this.buttonCollapse_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.ImageIndex = 0;
            this.buttonClose.ImageList = this.buttonImages;
            this.buttonClose.Location = new System.Drawing.Point(323, -12);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(39, 30);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCaption.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.labelCaption.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelCaption.Appearance.Options.UseBackColor = true;
            this.labelCaption.Appearance.Options.UseFont = true;
            this.labelCaption.AutoEllipsis = true;
            this.labelCaption.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelCaption.Location = new System.Drawing.Point(3, 3);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(6, 0, 2, 0);
            this.labelCaption.Size = new System.Drawing.Size(271, 19);
            this.labelCaption.TabIndex = 2;
            this.labelCaption.Text = "Caption text";
            // 
            // CaptionContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelHeader);
            this.Name = "CaptionContainer";
            this.Size = new System.Drawing.Size(368, 251);
            ((System.ComponentModel.ISupportInitialize)(this.buttonImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHeader)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
