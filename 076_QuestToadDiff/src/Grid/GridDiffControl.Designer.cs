using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Grid;

namespace Quest.Toad.Diff.Grid
{
	partial class GridDiffControl
	{
		#region Fields

		private IContainer components;
		private PanelControl pnlClient;
		private PanelControl pnlRight;
		private ToadGridControl rightGrid;
		private PanelControl pnlRightHeader;
		private System.Windows.Forms.Timer splitTimer;
		private ComboBoxEdit cbFileB;
		private System.Windows.Forms.ImageList DiffImages;
		private PanelControl pnlCenter;
		private PanelControl pnlLeft;
		private ToadGridControl leftGrid;
		private PanelControl pnlLeftHeader;
		private ComboBoxEdit cbFileA;
		private PanelControl pnlBottom;
		private LabelControl statusLabel;
		private PanelControl pnlModLegend;
		private PanelControl pnlDelLegend;
		private PanelControl pnlInsLegend;
		private PanelControl pnlTop;
		private ToadToolTipController toolTipController1;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		#endregion Fields 

		#region Methods

		// Protected Methods (1) 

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridDiffControl));
			this.pnlClient = new DevExpress.XtraEditors.PanelControl();
			this.pnlRight = new DevExpress.XtraEditors.PanelControl();
			this.rightGrid = new Quest.Toad.Grid.ToadGridControl();
			this.pnlRightHeader = new DevExpress.XtraEditors.PanelControl();
			this.cbFileB = new DevExpress.XtraEditors.ComboBoxEdit();
			this.pnlCenter = new DevExpress.XtraEditors.PanelControl();
			this.pnlLeft = new DevExpress.XtraEditors.PanelControl();
			this.leftGrid = new Quest.Toad.Grid.ToadGridControl();
			this.pnlLeftHeader = new DevExpress.XtraEditors.PanelControl();
			this.cbFileA = new DevExpress.XtraEditors.ComboBoxEdit();
			this.pnlBottom = new DevExpress.XtraEditors.PanelControl();
			this.statusLabel = new DevExpress.XtraEditors.LabelControl();
			this.pnlModLegend = new DevExpress.XtraEditors.PanelControl();
			this.pnlDelLegend = new DevExpress.XtraEditors.PanelControl();
			this.pnlInsLegend = new DevExpress.XtraEditors.PanelControl();
			this.pnlTop = new DevExpress.XtraEditors.PanelControl();
			this.splitTimer = new System.Windows.Forms.Timer(this.components);
			this.DiffImages = new System.Windows.Forms.ImageList(this.components);
			this.toolTipController1 = new Quest.Toad.Controls.ToadToolTipController(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.pnlClient)).BeginInit();
			this.pnlClient.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlRight)).BeginInit();
			this.pnlRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlRightHeader)).BeginInit();
			this.pnlRightHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbFileB.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlCenter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlLeft)).BeginInit();
			this.pnlLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlLeftHeader)).BeginInit();
			this.pnlLeftHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbFileA.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).BeginInit();
			this.pnlBottom.SuspendLayout();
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
			this.pnlRight.Controls.Add(this.rightGrid);
			this.pnlRight.Controls.Add(this.pnlRightHeader);
			resources.ApplyResources(this.pnlRight, "pnlRight");
			this.helpTopicProvider.SetHelpFile(this.pnlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlRight, "");
			this.pnlRight.MinimumSize = new System.Drawing.Size(40, 40);
			this.pnlRight.Name = "pnlRight";
			// 
			// rightGrid
			// 
			this.rightGrid.AllowCardView = false;
			this.rightGrid.AllowDeleteRow = false;
			this.rightGrid.AllowFilter = Quest.Toad.Grid.SettingOverride.No;
			this.rightGrid.AllowFooter = Quest.Toad.Grid.SettingOverride.No;
			this.rightGrid.AllowGridView = true;
			this.rightGrid.AllowGroup = Quest.Toad.Grid.SettingOverride.Yes;
			this.rightGrid.AllowInsertRow = false;
			this.rightGrid.AllowOpenAsChart = false;
			this.rightGrid.AllowOpenInPivotGrid = false;
			this.rightGrid.AllowOpenInReportDesigner = false;
			this.rightGrid.AllowOpenInTableBrowser = false;
			this.rightGrid.AllowSaveToXSD = true;
			this.rightGrid.AllowSort = Quest.Toad.Grid.SettingOverride.No;
			this.rightGrid.AutoBestFit = Quest.Toad.Grid.SettingOverride.Yes;
			this.rightGrid.AutoPopulateColumns = true;
			this.rightGrid.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.rightGrid.ColumnAutoWidth = false;
			this.rightGrid.Connection = null;
			this.rightGrid.DataSource = null;
			this.rightGrid.DefaultSchema = null;
			this.rightGrid.DisposeOldSource = false;
			resources.ApplyResources(this.rightGrid, "rightGrid");
			this.rightGrid.Editable = false;
			this.rightGrid.ForceReadAll = false;
			this.rightGrid.ForceSingleClickEditing = false;
			this.helpTopicProvider.SetHelpFile(this.rightGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.rightGrid, "");
			this.rightGrid.Name = "rightGrid";
			this.rightGrid.ShowBatchPanel = Quest.Toad.Grid.SettingOverride.Yes;
			this.rightGrid.ShowContextMenu = false;
			this.rightGrid.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.Yes;
			this.rightGrid.ShowNavigatorPanelEditButtons = false;
			this.rightGrid.UseEmbeddedNavigator = false;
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
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.cbFileB.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFileB_Properties_ButtonClick);
			// 
			// pnlCenter
			// 
			this.pnlCenter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.pnlCenter, "pnlCenter");
			this.helpTopicProvider.SetHelpFile(this.pnlCenter, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlCenter, "");
			this.pnlCenter.Name = "pnlCenter";
			this.pnlCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlCenter_MouseDown);
			this.pnlCenter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlCenter_MouseMove);
			this.pnlCenter.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCenter_Paint);
			this.pnlCenter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlCenter_MouseUp);
			// 
			// pnlLeft
			// 
			this.pnlLeft.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnlLeft.Controls.Add(this.leftGrid);
			this.pnlLeft.Controls.Add(this.pnlLeftHeader);
			resources.ApplyResources(this.pnlLeft, "pnlLeft");
			this.helpTopicProvider.SetHelpFile(this.pnlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlLeft, "");
			this.pnlLeft.MinimumSize = new System.Drawing.Size(40, 40);
			this.pnlLeft.Name = "pnlLeft";
			// 
			// leftGrid
			// 
			this.leftGrid.AllowCardView = false;
			this.leftGrid.AllowDeleteRow = false;
			this.leftGrid.AllowFilter = Quest.Toad.Grid.SettingOverride.No;
			this.leftGrid.AllowFooter = Quest.Toad.Grid.SettingOverride.No;
			this.leftGrid.AllowGridView = true;
			this.leftGrid.AllowGroup = Quest.Toad.Grid.SettingOverride.Yes;
			this.leftGrid.AllowInsertRow = false;
			this.leftGrid.AllowOpenAsChart = false;
			this.leftGrid.AllowOpenInPivotGrid = false;
			this.leftGrid.AllowOpenInReportDesigner = false;
			this.leftGrid.AllowOpenInTableBrowser = false;
			this.leftGrid.AllowSaveToXSD = true;
			this.leftGrid.AllowSort = Quest.Toad.Grid.SettingOverride.No;
			this.leftGrid.AutoBestFit = Quest.Toad.Grid.SettingOverride.Yes;
			this.leftGrid.AutoPopulateColumns = true;
			this.leftGrid.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.leftGrid.ColumnAutoWidth = false;
			this.leftGrid.Connection = null;
			this.leftGrid.DataSource = null;
			this.leftGrid.DefaultSchema = null;
			this.leftGrid.DisposeOldSource = false;
			resources.ApplyResources(this.leftGrid, "leftGrid");
			this.leftGrid.Editable = false;
			this.leftGrid.ForceReadAll = false;
			this.leftGrid.ForceSingleClickEditing = false;
			this.helpTopicProvider.SetHelpFile(this.leftGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.leftGrid, "");
			this.leftGrid.Name = "leftGrid";
			this.leftGrid.ShowBatchPanel = Quest.Toad.Grid.SettingOverride.Yes;
			this.leftGrid.ShowContextMenu = false;
			this.leftGrid.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.Yes;
			this.leftGrid.ShowNavigatorPanelEditButtons = false;
			this.leftGrid.UseEmbeddedNavigator = false;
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
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.cbFileA.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbFileA_Properties_ButtonClick);
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.statusLabel);
			this.pnlBottom.Controls.Add(this.pnlModLegend);
			this.pnlBottom.Controls.Add(this.pnlDelLegend);
			this.pnlBottom.Controls.Add(this.pnlInsLegend);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.helpTopicProvider.SetHelpFile(this.pnlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlBottom, "");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// statusLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.statusLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.statusLabel, "");
			resources.ApplyResources(this.statusLabel, "statusLabel");
			this.statusLabel.Name = "statusLabel";
			// 
			// pnlModLegend
			// 
			resources.ApplyResources(this.pnlModLegend, "pnlModLegend");
			this.pnlModLegend.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pnlModLegend.Appearance.Options.UseBackColor = true;
			this.helpTopicProvider.SetHelpFile(this.pnlModLegend, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlModLegend, "");
			this.pnlModLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			this.pnlModLegend.LookAndFeel.UseDefaultLookAndFeel = false;
			this.pnlModLegend.Name = "pnlModLegend";
			this.toolTipController1.SetTitle(this.pnlModLegend, resources.GetString("pnlModLegend.Title"));
			this.toolTip.SetTitle(this.pnlModLegend, resources.GetString("pnlModLegend.Title1"));
			this.pnlModLegend.Click += new System.EventHandler(this.pnlModLegend_Click);
			this.pnlModLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlModLegend_Paint);
			// 
			// pnlDelLegend
			// 
			resources.ApplyResources(this.pnlDelLegend, "pnlDelLegend");
			this.pnlDelLegend.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pnlDelLegend.Appearance.Options.UseBackColor = true;
			this.helpTopicProvider.SetHelpFile(this.pnlDelLegend, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlDelLegend, "");
			this.pnlDelLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			this.pnlDelLegend.LookAndFeel.UseDefaultLookAndFeel = false;
			this.pnlDelLegend.Name = "pnlDelLegend";
			this.toolTipController1.SetTitle(this.pnlDelLegend, resources.GetString("pnlDelLegend.Title"));
			this.toolTip.SetTitle(this.pnlDelLegend, resources.GetString("pnlDelLegend.Title1"));
			this.pnlDelLegend.Click += new System.EventHandler(this.pnlDelLegend_Click);
			this.pnlDelLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDelLegend_Paint);
			// 
			// pnlInsLegend
			// 
			resources.ApplyResources(this.pnlInsLegend, "pnlInsLegend");
			this.pnlInsLegend.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pnlInsLegend.Appearance.Options.UseBackColor = true;
			this.helpTopicProvider.SetHelpFile(this.pnlInsLegend, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlInsLegend, "");
			this.pnlInsLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			this.pnlInsLegend.LookAndFeel.UseDefaultLookAndFeel = false;
			this.pnlInsLegend.Name = "pnlInsLegend";
			this.toolTipController1.SetTitle(this.pnlInsLegend, resources.GetString("pnlInsLegend.Title"));
			this.toolTip.SetTitle(this.pnlInsLegend, resources.GetString("pnlInsLegend.Title1"));
			this.pnlInsLegend.Click += new System.EventHandler(this.pnlInsLegend_Click);
			this.pnlInsLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInsLegend_Paint);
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
			// GridDiffControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlClient);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.MinimumSize = new System.Drawing.Size(180, 144);
			this.Name = "GridDiffControl";
			this.Load += new System.EventHandler(this.DiffControl_Load);
			this.Resize += new System.EventHandler(this.DiffControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pnlClient)).EndInit();
			this.pnlClient.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pnlRight)).EndInit();
			this.pnlRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pnlRightHeader)).EndInit();
			this.pnlRightHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbFileB.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlCenter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlLeft)).EndInit();
			this.pnlLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pnlLeftHeader)).EndInit();
			this.pnlLeftHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbFileA.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlBottom)).EndInit();
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlModLegend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlDelLegend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlInsLegend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#endregion Methods 
	}
}
