namespace Quest.Toad.Diff
{
    partial class DiffControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiffControl));
            ActiproSoftware.SyntaxEditor.Document documentB = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.Document documentA = new ActiproSoftware.SyntaxEditor.Document();
            this.pnlClient = new DevExpress.XtraEditors.PanelControl();
            this.pnlRight = new DevExpress.XtraEditors.PanelControl();
            this.pnlScrollB = new DevExpress.XtraEditors.PanelControl();
            this.vsbFileB = new ActiproSoftware.WinUICore.ScrollBar();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.edFileB = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.pnlRightHeader = new DevExpress.XtraEditors.PanelControl();
            this.cbFileB = new DevExpress.XtraEditors.ComboBoxEdit();
            this.pnlCenter = new DevExpress.XtraEditors.PanelControl();
            this.pnlLeft = new DevExpress.XtraEditors.PanelControl();
            this.edFileA = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.pnlScrollA = new DevExpress.XtraEditors.PanelControl();
            this.vsbFileA = new ActiproSoftware.WinUICore.ScrollBar();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.pnlLeftHeader = new DevExpress.XtraEditors.PanelControl();
            this.cbFileA = new DevExpress.XtraEditors.ComboBoxEdit();
            this.pnlBottom = new DevExpress.XtraEditors.PanelControl();
            this.pnlCharLegend = new DevExpress.XtraEditors.PanelControl();
            this.pnlModLegend = new DevExpress.XtraEditors.PanelControl();
            this.pnlDelLegend = new DevExpress.XtraEditors.PanelControl();
            this.pnlInsLegend = new DevExpress.XtraEditors.PanelControl();
            this.pnlTop = new DevExpress.XtraEditors.PanelControl();
            this.splitTimer = new System.Windows.Forms.Timer(this.components);
            this.DiffImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTipController1 = new Quest.Toad.Controls.ToadToolTipController(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnCompare = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.pnlClient)).BeginInit();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRight)).BeginInit();
            this.pnlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlScrollB)).BeginInit();
            this.pnlScrollB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vsbFileB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRightHeader)).BeginInit();
            this.pnlRightHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCenter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLeft)).BeginInit();
            this.pnlLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlScrollA)).BeginInit();
            this.pnlScrollA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vsbFileA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLeftHeader)).BeginInit();
            this.pnlLeftHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbFileA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).BeginInit();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCharLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlModLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDelLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInsLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlClient.Controls.Add(this.pnlRight);
            this.pnlClient.Controls.Add(this.pnlCenter);
            this.pnlClient.Controls.Add(this.pnlLeft);
            this.pnlClient.Controls.Add(this.pnlBottom);
            this.pnlClient.Controls.Add(this.pnlTop);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.helpTopicProvider.SetHelpFile(this.pnlClient, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlClient, "");
            this.pnlClient.MinimumSize = new System.Drawing.Size(180, 144);
            this.pnlClient.Name = "pnlClient";
            // 
            // pnlRight
            // 
            this.pnlRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlRight.Controls.Add(this.pnlScrollB);
            this.pnlRight.Controls.Add(this.edFileB);
            this.pnlRight.Controls.Add(this.pnlRightHeader);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.helpTopicProvider.SetHelpFile(this.pnlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlRight, "");
            this.pnlRight.MinimumSize = new System.Drawing.Size(40, 40);
            this.pnlRight.Name = "pnlRight";
            // 
            // pnlScrollB
            // 
            this.pnlScrollB.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlScrollB.Controls.Add(this.vsbFileB);
            this.pnlScrollB.Controls.Add(this.panelControl2);
            resources.ApplyResources(this.pnlScrollB, "pnlScrollB");
            this.helpTopicProvider.SetHelpFile(this.pnlScrollB, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlScrollB, "");
            this.pnlScrollB.Name = "pnlScrollB";
            // 
            // vsbFileB
            // 
            resources.ApplyResources(this.vsbFileB, "vsbFileB");
            this.helpTopicProvider.SetHelpFile(this.vsbFileB, "");
            this.helpTopicProvider.SetHelpTopic(this.vsbFileB, "");
            this.vsbFileB.Name = "vsbFileB";
            this.vsbFileB.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.vsbFileB.ValueChanged += new System.EventHandler(this.vsbFileB_ValueChanged);
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.helpTopicProvider.SetHelpFile(this.panelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl2, "");
            this.panelControl2.Name = "panelControl2";
            // 
            // edFileB
            // 
            resources.ApplyResources(this.edFileB, "edFileB");
            this.edFileB.Document = documentB;
            this.helpTopicProvider.SetHelpFile(this.edFileB, "");
            this.helpTopicProvider.SetHelpTopic(this.edFileB, "");
            this.edFileB.IndicatorMarginVisible = false;
            this.edFileB.Name = "edFileB";
            this.edFileB.SelectionMarginWidth = 0;
            this.edFileB.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.edFileB.UserMarginVisible = true;
            this.edFileB.UserMarginWidth = 50;
            this.edFileB.DocumentTextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(this.edFileB_DocumentTextChanged);
            this.edFileB.ViewVerticalScroll += new ActiproSoftware.SyntaxEditor.EditorViewEventHandler(this.edFileB_ViewVerticalScroll);
            this.edFileB.UserMarginPaint += new ActiproSoftware.SyntaxEditor.UserMarginPaintEventHandler(this.edFileA_UserMarginPaint);
            this.edFileB.ViewHorizontalScroll += new ActiproSoftware.SyntaxEditor.EditorViewEventHandler(this.edFileB_ViewHorizontalScroll);
            // 
            // pnlRightHeader
            // 
            this.pnlRightHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlRightHeader.Controls.Add(this.cbFileB);
            resources.ApplyResources(this.pnlRightHeader, "pnlRightHeader");
            this.helpTopicProvider.SetHelpFile(this.pnlRightHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlRightHeader, "");
            this.pnlRightHeader.Name = "pnlRightHeader";
            // 
            // cbFileB
            // 
            resources.ApplyResources(this.cbFileB, "cbFileB");
            this.helpTopicProvider.SetHelpFile(this.cbFileB, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFileB, "");
            this.cbFileB.Name = "cbFileB";
            this.cbFileB.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFileB.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbFileB.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFileB_Properties_ButtonClick);
            this.cbFileB.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.cbFileB_Closed);
            // 
            // pnlCenter
            // 
            this.pnlCenter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.pnlCenter, "pnlCenter");
            this.helpTopicProvider.SetHelpFile(this.pnlCenter, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlCenter, "");
            this.pnlCenter.Name = "pnlCenter";
            this.pnlCenter.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCenter_Paint);
            this.pnlCenter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlCenter_MouseMove);
            this.pnlCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlCenter_MouseDown);
            this.pnlCenter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlCenter_MouseUp);
            // 
            // pnlLeft
            // 
            this.pnlLeft.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlLeft.Controls.Add(this.edFileA);
            this.pnlLeft.Controls.Add(this.pnlScrollA);
            this.pnlLeft.Controls.Add(this.pnlLeftHeader);
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.helpTopicProvider.SetHelpFile(this.pnlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlLeft, "");
            this.pnlLeft.MinimumSize = new System.Drawing.Size(40, 40);
            this.pnlLeft.Name = "pnlLeft";
            // 
            // edFileA
            // 
            resources.ApplyResources(this.edFileA, "edFileA");
            this.edFileA.Document = documentA;
            this.helpTopicProvider.SetHelpFile(this.edFileA, "");
            this.helpTopicProvider.SetHelpTopic(this.edFileA, "");
            this.edFileA.IndicatorMarginVisible = false;
            this.edFileA.Name = "edFileA";
            this.edFileA.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Vertical;
            this.edFileA.SelectionMarginWidth = 0;
            this.edFileA.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.edFileA.UserMarginVisible = true;
            this.edFileA.UserMarginWidth = 50;
            this.edFileA.DocumentTextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(this.edFileB_DocumentTextChanged);
            this.edFileA.ViewVerticalScroll += new ActiproSoftware.SyntaxEditor.EditorViewEventHandler(this.edFileA_ViewVerticalScroll);
            this.edFileA.UserMarginPaint += new ActiproSoftware.SyntaxEditor.UserMarginPaintEventHandler(this.edFileA_UserMarginPaint);
            this.edFileA.ViewHorizontalScroll += new ActiproSoftware.SyntaxEditor.EditorViewEventHandler(this.edFileA_ViewHorizontalScroll);
            // 
            // pnlScrollA
            // 
            this.pnlScrollA.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlScrollA.Controls.Add(this.vsbFileA);
            this.pnlScrollA.Controls.Add(this.panelControl3);
            resources.ApplyResources(this.pnlScrollA, "pnlScrollA");
            this.helpTopicProvider.SetHelpFile(this.pnlScrollA, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlScrollA, "");
            this.pnlScrollA.Name = "pnlScrollA";
            // 
            // vsbFileA
            // 
            resources.ApplyResources(this.vsbFileA, "vsbFileA");
            this.helpTopicProvider.SetHelpFile(this.vsbFileA, "");
            this.helpTopicProvider.SetHelpTopic(this.vsbFileA, "");
            this.vsbFileA.Name = "vsbFileA";
            this.vsbFileA.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.vsbFileA.ValueChanged += new System.EventHandler(this.vsbFileA_ValueChanged);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.helpTopicProvider.SetHelpFile(this.panelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl3, "");
            this.panelControl3.Name = "panelControl3";
            // 
            // pnlLeftHeader
            // 
            this.pnlLeftHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlLeftHeader.Controls.Add(this.cbFileA);
            resources.ApplyResources(this.pnlLeftHeader, "pnlLeftHeader");
            this.helpTopicProvider.SetHelpFile(this.pnlLeftHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlLeftHeader, "");
            this.pnlLeftHeader.Name = "pnlLeftHeader";
            // 
            // cbFileA
            // 
            resources.ApplyResources(this.cbFileA, "cbFileA");
            this.helpTopicProvider.SetHelpFile(this.cbFileA, "");
            this.helpTopicProvider.SetHelpTopic(this.cbFileA, "");
            this.cbFileA.Name = "cbFileA";
            this.cbFileA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbFileA.Properties.Buttons")))),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbFileA.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFileA_Properties_ButtonClick);
            this.cbFileA.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.cbFileA_Closed);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnCompare);
            this.pnlBottom.Controls.Add(this.pnlCharLegend);
            this.pnlBottom.Controls.Add(this.pnlModLegend);
            this.pnlBottom.Controls.Add(this.pnlDelLegend);
            this.pnlBottom.Controls.Add(this.pnlInsLegend);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.helpTopicProvider.SetHelpFile(this.pnlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlBottom, "");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // pnlCharLegend
            // 
            resources.ApplyResources(this.pnlCharLegend, "pnlCharLegend");
            this.pnlCharLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlCharLegend.Appearance.BackColor")));
            this.pnlCharLegend.Appearance.Options.UseBackColor = true;
            this.helpTopicProvider.SetHelpFile(this.pnlCharLegend, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlCharLegend, "");
            this.pnlCharLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlCharLegend.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlCharLegend.Name = "pnlCharLegend";
            this.toolTip.SetTitle(this.pnlCharLegend, resources.GetString("pnlCharLegend.Title"));
            this.toolTipController1.SetTitle(this.pnlCharLegend, resources.GetString("pnlCharLegend.Title1"));
            this.pnlCharLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCharLegend_Paint);
            this.pnlCharLegend.Click += new System.EventHandler(this.pnlCharLegend_Click);
            // 
            // pnlModLegend
            // 
            resources.ApplyResources(this.pnlModLegend, "pnlModLegend");
            this.pnlModLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlModLegend.Appearance.BackColor")));
            this.pnlModLegend.Appearance.Options.UseBackColor = true;
            this.helpTopicProvider.SetHelpFile(this.pnlModLegend, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlModLegend, "");
            this.pnlModLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlModLegend.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlModLegend.Name = "pnlModLegend";
            this.toolTip.SetTitle(this.pnlModLegend, resources.GetString("pnlModLegend.Title"));
            this.toolTipController1.SetTitle(this.pnlModLegend, resources.GetString("pnlModLegend.Title1"));
            this.pnlModLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlModLegend_Paint);
            this.pnlModLegend.Click += new System.EventHandler(this.pnlModLegend_Click);
            // 
            // pnlDelLegend
            // 
            resources.ApplyResources(this.pnlDelLegend, "pnlDelLegend");
            this.pnlDelLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlDelLegend.Appearance.BackColor")));
            this.pnlDelLegend.Appearance.Options.UseBackColor = true;
            this.helpTopicProvider.SetHelpFile(this.pnlDelLegend, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlDelLegend, "");
            this.pnlDelLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlDelLegend.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlDelLegend.Name = "pnlDelLegend";
            this.toolTip.SetTitle(this.pnlDelLegend, resources.GetString("pnlDelLegend.Title"));
            this.toolTipController1.SetTitle(this.pnlDelLegend, resources.GetString("pnlDelLegend.Title1"));
            this.pnlDelLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDelLegend_Paint);
            this.pnlDelLegend.Click += new System.EventHandler(this.pnlDelLegend_Click);
            // 
            // pnlInsLegend
            // 
            resources.ApplyResources(this.pnlInsLegend, "pnlInsLegend");
            this.pnlInsLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlInsLegend.Appearance.BackColor")));
            this.pnlInsLegend.Appearance.Options.UseBackColor = true;
            this.helpTopicProvider.SetHelpFile(this.pnlInsLegend, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlInsLegend, "");
            this.pnlInsLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.pnlInsLegend.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlInsLegend.Name = "pnlInsLegend";
            this.toolTipController1.SetTitle(this.pnlInsLegend, resources.GetString("pnlInsLegend.Title"));
            this.toolTip.SetTitle(this.pnlInsLegend, resources.GetString("pnlInsLegend.Title1"));
            this.pnlInsLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInsLegend_Paint);
            this.pnlInsLegend.Click += new System.EventHandler(this.pnlInsLegend_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.helpTopicProvider.SetHelpFile(this.pnlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlTop, "");
            this.pnlTop.Name = "pnlTop";
            // 
            // splitTimer
            // 
            this.splitTimer.Tick += new System.EventHandler(this.splitTimer_Tick);
            // 
            // DiffImages
            // 
            this.DiffImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DiffImages.ImageStream")));
            this.DiffImages.TransparentColor = System.Drawing.Color.Magenta;
            this.DiffImages.Images.SetKeyName(0, "VSplit");
            this.DiffImages.Images.SetKeyName(1, "Dots");
            this.DiffImages.Images.SetKeyName(2, "InsLegend");
            this.DiffImages.Images.SetKeyName(3, "DelLegend");
            this.DiffImages.Images.SetKeyName(4, "ModLegend");
            this.DiffImages.Images.SetKeyName(5, "CharLegend");
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // btnCompare
            // 
            resources.ApplyResources(this.btnCompare, "btnCompare");
            this.helpTopicProvider.SetHelpFile(this.btnCompare, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCompare, "");
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
            // 
            // DiffControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlClient);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Diff_Viewer\\Compare_Differences_in_Files.htm");
            this.MinimumSize = new System.Drawing.Size(180, 144);
            this.Name = "DiffControl";
            this.Load += new System.EventHandler(this.DiffControl_Load);
            this.Resize += new System.EventHandler(this.DiffControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pnlClient)).EndInit();
            this.pnlClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlRight)).EndInit();
            this.pnlRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlScrollB)).EndInit();
            this.pnlScrollB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vsbFileB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRightHeader)).EndInit();
            this.pnlRightHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbFileB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCenter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLeft)).EndInit();
            this.pnlLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlScrollA)).EndInit();
            this.pnlScrollA.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vsbFileA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlLeftHeader)).EndInit();
            this.pnlLeftHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbFileA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlCharLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlModLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDelLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInsLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl pnlClient;
        private DevExpress.XtraEditors.PanelControl pnlRight;
        private DevExpress.XtraEditors.PanelControl pnlScrollB;
        private ActiproSoftware.WinUICore.ScrollBar vsbFileB;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor edFileB;
        private DevExpress.XtraEditors.PanelControl pnlCenter;
        private DevExpress.XtraEditors.PanelControl pnlLeft;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor edFileA;
        private DevExpress.XtraEditors.PanelControl pnlScrollA;
        private ActiproSoftware.WinUICore.ScrollBar vsbFileA;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl pnlBottom;
        private DevExpress.XtraEditors.PanelControl pnlTop;
        private System.Windows.Forms.Timer splitTimer;
        private System.Windows.Forms.ImageList DiffImages;
        private DevExpress.XtraEditors.PanelControl pnlLeftHeader;
        private DevExpress.XtraEditors.PanelControl pnlRightHeader;
        private DevExpress.XtraEditors.ComboBoxEdit cbFileB;
        private DevExpress.XtraEditors.ComboBoxEdit cbFileA;
        private DevExpress.XtraEditors.PanelControl pnlModLegend;
        private DevExpress.XtraEditors.PanelControl pnlDelLegend;
        private DevExpress.XtraEditors.PanelControl pnlInsLegend;
        private Quest.Toad.Controls.ToadToolTipController toolTipController1;
        private DevExpress.XtraEditors.PanelControl pnlCharLegend;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private DevExpress.XtraEditors.SimpleButton btnCompare;
    }
}
