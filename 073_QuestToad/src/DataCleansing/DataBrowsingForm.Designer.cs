namespace Quest.Toad.DataCleansing
{
    using ActiproSoftware.Drawing;
    using ActiproSoftware.UIStudio;
    using ActiproSoftware.UIStudio.Dock;
    using ActiproSoftware.UIStudio.TabStrip;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList.Columns;
    using NJFLib.Controls;
    using Quest.Toad;
    using Quest.Toad.Controls;
    using Quest.Toad.Db;
    using Quest.Toad.Editor;
    using Quest.Toad.Grid;
    using Quest.Toad.Gui;
    using Quest.Toad.Processing;
    using Quest.Toad.TreeList;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public partial class DataBrowsingForm : ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
    {
        #region Controls

        /// <summary>
        /// Designer-built layout. Panel2 docks in reverse add order: the progress bar and label
        /// float above, the duplicates panel, splitter and bar dock bottom, sqlPanel top, and
        /// outputGrid fills what remains, so reordering the Controls.Add calls changes the layout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            VisualStudio2005DockRenderer dockRenderer = new VisualStudio2005DockRenderer();
            MultiColorLinearGradient gradient = new MultiColorLinearGradient();
            MultiColorLinearGradient gradient2 = new MultiColorLinearGradient();
            VisualStudio2005DocumentWindowTabStripRenderer documentTabStripRenderer = new VisualStudio2005DocumentWindowTabStripRenderer();
            MultiColorLinearGradient gradient3 = new MultiColorLinearGradient();
            MultiColorLinearGradient gradient4 = new MultiColorLinearGradient();
            VisualStudio2005ToolWindowTabStripRenderer toolWindowTabStripRenderer = new VisualStudio2005ToolWindowTabStripRenderer();
            MultiColorLinearGradient gradient5 = new MultiColorLinearGradient();
            MultiColorLinearGradient gradient6 = new MultiColorLinearGradient();
            this.splitContainerControl1 = new SplitContainerControl();
            this.panelEditor = new Panel();
            this.editorControl = new EditorControl();
            this.outputGrid = new CleansingGridControl();
            this.panel2 = new Panel();
            this.toadLabel1 = new ToadLabel();
            this.simpleButton1 = new SimpleButton();
            this.sqlPanel = new Panel();
            this.btnSql = new SimpleButton();
            this.collapsibleSplitter1 = new CollapsibleSplitter();
            this.panelduplicates = new Panel();
            this.duplicatesGrid = new CleansingGridControl();
            this.ruleManager = new DockManager(this.components);
            this.toolWindow1 = new ToolWindow();
            this.toadTreeList1 = new ToadTreeList();
            this.treeListColumn1 = new TreeListColumn();
            this.toolWindowContainer1 = new ToolWindowContainer();
            this.toolTip = new ToadToolTipController(this.components);
            this.progressBarControl1 = new MarqueeProgressBarControl();
            this.ruleProgressLabel = new ToadLabel();
            ((ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.panelEditor.SuspendLayout();
            this.panel2.SuspendLayout();
            this.sqlPanel.SuspendLayout();
            this.panelduplicates.SuspendLayout();
            ((ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((ISupportInitialize)(this.ruleManager)).BeginInit();
            this.toolWindow1.SuspendLayout();
            ((ISupportInitialize)(this.toadTreeList1)).BeginInit();
            this.toolWindowContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.CollapsePanel = SplitCollapsePanel.Panel1;
            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = SplitFixedPanel.None;
            this.helpTopicProvider.SetHelpFile(this.splitContainerControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.splitContainerControl1, "");
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new Point(0, 0);
            this.splitContainerControl1.LookAndFeel.UseWindowsXPTheme = true;
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.panelEditor);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.outputGrid);
            this.splitContainerControl1.Panel2.Controls.Add(this.panel2);
            this.splitContainerControl1.Panel2.Controls.Add(this.sqlPanel);
            this.splitContainerControl1.Panel2.Controls.Add(this.collapsibleSplitter1);
            this.splitContainerControl1.Panel2.Controls.Add(this.panelduplicates);
            this.splitContainerControl1.Panel2.Controls.Add(this.progressBarControl1);
            this.splitContainerControl1.Panel2.Controls.Add(this.ruleProgressLabel);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new Size(616, 485);
            this.splitContainerControl1.SplitterPosition = 83;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.editorControl);
            this.panelEditor.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.panelEditor, "");
            this.helpTopicProvider.SetHelpTopic(this.panelEditor, "");
            this.panelEditor.Location = new Point(0, 0);
            this.panelEditor.Name = "panelEditor";
            this.panelEditor.Size = new Size(616, 83);
            this.panelEditor.TabIndex = 0;
            // 
            // editorControl
            // 
            this.editorControl.AllowDrop = true;
            this.editorControl.AutoList = true;
            this.editorControl.Dock = DockStyle.Fill;
            this.editorControl.EditorForm = null;
            this.editorControl.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl, "");
            this.helpTopicProvider.SetHelpTopic(this.editorControl, "");
            this.editorControl.HighlightDateRangeLabels = false;
            this.editorControl.HighPerformanceMode = false;
            this.editorControl.Location = new Point(0, 0);
            this.editorControl.Name = "editorControl";
            this.editorControl.ReadOnly = false;
            this.editorControl.Size = new Size(616, 83);
            this.editorControl.TabIndex = 4;
            // 
            // outputGrid
            // 
            this.outputGrid.AllowDeleteRow = false;
            this.outputGrid.AllowFilter = SettingOverride.Disabled;
            this.outputGrid.AllowInsertRow = false;
            this.outputGrid.AllowOpenAsChart = true;
            this.outputGrid.AllowOpenInPivotGrid = true;
            this.outputGrid.AllowOpenInReportDesigner = true;
            this.outputGrid.AllowSendToVisualization = true;
            this.outputGrid.AllowTransformAndCleanse = true;
            this.outputGrid.AutoValidate = AutoValidate.Disable;
            this.outputGrid.ConfirmationRowDeletion = true;
            this.outputGrid.Connection = null;
            this.outputGrid.Dock = DockStyle.Fill;
            this.outputGrid.Editable = false;
            this.helpTopicProvider.SetHelpFile(this.outputGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.outputGrid, "");
            this.outputGrid.Location = new Point(0, 25);
            this.outputGrid.Name = "outputGrid";
            this.outputGrid.ShowContextMenu = false;
            this.outputGrid.ShowLineNumbers = true;
            this.outputGrid.ShowNavigatorPanelEditButtons = true;
            this.outputGrid.ShowNotNullIndicator = true;
            this.outputGrid.Size = new Size(616, 238);
            this.outputGrid.TabIndex = 0;
            this.outputGrid.UseEmbeddedNavigator = false;
            this.outputGrid.Load += new EventHandler(this.outputGrid_Load);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toadLabel1);
            this.panel2.Controls.Add(this.simpleButton1);
            this.panel2.Dock = DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            this.panel2.Location = new Point(0, 263);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(616, 25);
            this.panel2.TabIndex = 5;
            // 
            // toadLabel1
            // 
            this.toadLabel1.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            this.toadLabel1.Location = new Point(32, 6);
            this.toadLabel1.Name = "toadLabel1";
            this.toadLabel1.Size = new Size(57, 13);
            this.toadLabel1.TabIndex = 3;
            this.toadLabel1.Text = "Duplicates";
            this.toadLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.globalImageListManager.SetGlobalImages(this.simpleButton1, new string[] { "ImageList" });
            this.helpTopicProvider.SetHelpFile(this.simpleButton1, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton1, "");
            this.simpleButton1.ImageIndex = 0x33;
            this.simpleButton1.Location = new Point(3, 1);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new Size(0x17, 0x17);
            this.simpleButton1.TabIndex = 2;
            this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
            // 
            // sqlPanel
            // 
            this.sqlPanel.Controls.Add(this.btnSql);
            this.sqlPanel.Dock = DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.sqlPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.sqlPanel, "");
            this.sqlPanel.Location = new Point(0, 0);
            this.sqlPanel.Name = "sqlPanel";
            this.sqlPanel.Size = new Size(616, 0x19);
            this.sqlPanel.TabIndex = 4;
            // 
            // btnSql
            // 
            this.btnSql.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.globalImageListManager.SetGlobalImages(this.btnSql, new string[] { "ImageList" });
            this.helpTopicProvider.SetHelpFile(this.btnSql, "");
            this.helpTopicProvider.SetHelpTopic(this.btnSql, "");
            this.btnSql.ImageIndex = 0x34;
            this.btnSql.Location = new Point(3, 1);
            this.btnSql.Name = "btnSql";
            this.btnSql.Size = new Size(0x17, 0x17);
            this.btnSql.TabIndex = 2;
            this.btnSql.Click += new EventHandler(this.btnSql_Click_1);
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.panelduplicates;
            this.collapsibleSplitter1.Dock = DockStyle.Bottom;
            this.collapsibleSplitter1.ExpandParentForm = true;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
            this.collapsibleSplitter1.HotColor = Color.Lavender;
            this.collapsibleSplitter1.Location = new Point(0, 0x120);
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabIndex = 5;
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = VisualStyles.Mozilla;
            // 
            // panelduplicates
            // 
            this.panelduplicates.Controls.Add(this.duplicatesGrid);
            this.panelduplicates.Dock = DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panelduplicates, "");
            this.helpTopicProvider.SetHelpTopic(this.panelduplicates, "");
            this.panelduplicates.Location = new Point(0, 0x129);
            this.panelduplicates.Name = "panelduplicates";
            this.panelduplicates.Size = new Size(616, 100);
            this.panelduplicates.TabIndex = 1;
            // 
            // duplicatesGrid
            // 
            this.duplicatesGrid.AllowCardView = false;
            this.duplicatesGrid.AllowDeleteRow = false;
            this.duplicatesGrid.AllowFilter = SettingOverride.Enabled;
            this.duplicatesGrid.AllowFooter = SettingOverride.Disabled;
            this.duplicatesGrid.AllowGroup = SettingOverride.Disabled;
            this.duplicatesGrid.AllowInsertRow = false;
            this.duplicatesGrid.AllowOpenAsChart = true;
            this.duplicatesGrid.AllowOpenInPivotGrid = true;
            this.duplicatesGrid.AllowOpenInReportDesigner = true;
            this.duplicatesGrid.AllowOpenInTableBrowser = true;
            this.duplicatesGrid.AutoValidate = AutoValidate.Disable;
            this.duplicatesGrid.ConfirmationRowDeletion = false;
            this.duplicatesGrid.Connection = null;
            this.duplicatesGrid.Dock = DockStyle.Fill;
            this.duplicatesGrid.Editable = false;
            this.helpTopicProvider.SetHelpFile(this.duplicatesGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.duplicatesGrid, "");
            this.duplicatesGrid.Location = new Point(0, 0);
            this.duplicatesGrid.Name = "duplicatesGrid";
            this.duplicatesGrid.ShowContextMenu = false;
            this.duplicatesGrid.ShowNavigatorPanelEditButtons = true;
            this.duplicatesGrid.Size = new Size(616, 100);
            this.duplicatesGrid.TabIndex = 3;
            this.duplicatesGrid.UseEmbeddedNavigator = false;
            // 
            // ruleManager
            // 
            this.ruleManager.AutoHideHideSteps = 4;
            this.ruleManager.AutoHideShowSteps = 4;
            this.ruleManager.DockHintStyle = DockHintStyle.GuidelinesAndHighlight;
            gradient.Angle = 90f;
            gradient.EndColor = Color.FromArgb(0xff, 0xcb, 0x88);
            gradient.IntermediateColors = new LinearGradientColorPosition[] { new LinearGradientColorPosition(Color.FromArgb(0xff, 0xe1, 0xac), 0.5f) };
            gradient.StartColor = Color.FromArgb(0xff, 0xff, 0xde);
            dockRenderer.DockContainerTitleBarButtonHotBackgroundFill = gradient;
            gradient2.Angle = 90f;
            gradient2.EndColor = Color.FromArgb(0xff, 0xdf, 0x9a);
            gradient2.IntermediateColors = new LinearGradientColorPosition[] { new LinearGradientColorPosition(Color.FromArgb(0xff, 0xb1, 0x6d), 0.5f) };
            gradient2.StartColor = Color.FromArgb(0xfe, 0x80, 0x3e);
            dockRenderer.DockContainerTitleBarButtonHotPressedBackgroundFill = gradient2;
            this.ruleManager.DockRenderer = dockRenderer;
            this.globalImageListManager.SetGlobalImages(this.ruleManager, null);
            this.ruleManager.HostContainerControl = this;
            this.ruleManager.KeyboardNavigationEnabled = false;
            this.ruleManager.NextWindowNavigationEnabled = false;
            gradient3.Angle = 90f;
            gradient3.EndColor = Color.FromArgb(0xff, 0xcb, 0x88);
            gradient3.IntermediateColors = new LinearGradientColorPosition[] { new LinearGradientColorPosition(Color.FromArgb(0xff, 0xe1, 0xac), 0.5f) };
            gradient3.StartColor = Color.FromArgb(0xff, 0xff, 0xde);
            documentTabStripRenderer.TabStripButtonHotBackgroundFill = gradient3;
            gradient4.Angle = 90f;
            gradient4.EndColor = Color.FromArgb(0xff, 0xdf, 0x9a);
            gradient4.IntermediateColors = new LinearGradientColorPosition[] { new LinearGradientColorPosition(Color.FromArgb(0xff, 0xb1, 0x6d), 0.5f) };
            gradient4.StartColor = Color.FromArgb(0xfe, 0x80, 0x3e);
            documentTabStripRenderer.TabStripButtonHotPressedBackgroundFill = gradient4;
            this.ruleManager.TabbedMdiContainerTabStripRenderer = documentTabStripRenderer;
            gradient5.Angle = 90f;
            gradient5.EndColor = Color.FromArgb(0xff, 0xcb, 0x88);
            gradient5.IntermediateColors = new LinearGradientColorPosition[] { new LinearGradientColorPosition(Color.FromArgb(0xff, 0xe1, 0xac), 0.5f) };
            gradient5.StartColor = Color.FromArgb(0xff, 0xff, 0xde);
            toolWindowTabStripRenderer.TabStripButtonHotBackgroundFill = gradient5;
            gradient6.Angle = 90f;
            gradient6.EndColor = Color.FromArgb(0xff, 0xdf, 0x9a);
            gradient6.IntermediateColors = new LinearGradientColorPosition[] { new LinearGradientColorPosition(Color.FromArgb(0xff, 0xb1, 0x6d), 0.5f) };
            gradient6.StartColor = Color.FromArgb(0xfe, 0x80, 0x3e);
            toolWindowTabStripRenderer.TabStripButtonHotPressedBackgroundFill = gradient6;
            this.ruleManager.ToolWindowContainerTabStripRenderer = toolWindowTabStripRenderer;
            // 
            // toolWindow1
            // 
            this.toolWindow1.Controls.Add(this.toadTreeList1);
            this.toolWindow1.Dock = DockStyle.Fill;
            this.toolWindow1.DockManager = this.ruleManager;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "@Data_Grid/Browse_Data.htm");
            this.toolWindow1.Location = new Point(0, 0x12);
            this.toolWindow1.Name = "toolWindow1";
            this.toolWindow1.Size = new Size(200, 0x1d3);
            this.toolWindow1.TabIndex = 0;
            this.toolWindow1.Text = "Rule List";
            // 
            // toadTreeList1
            // 
            this.toadTreeList1.Columns.AddRange(new TreeListColumn[] { this.treeListColumn1 });
            this.toadTreeList1.Dock = DockStyle.Fill;
            this.globalImageListManager.SetGlobalImages(this.toadTreeList1, null);
            this.helpTopicProvider.SetHelpFile(this.toadTreeList1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadTreeList1, "");
            this.toadTreeList1.Location = new Point(0, 0);
            this.toadTreeList1.Name = "toadTreeList1";
            this.toadTreeList1.OptionsBehavior.AllowIncrementalSearch = true;
            this.toadTreeList1.OptionsBehavior.AutoNodeHeight = false;
            this.toadTreeList1.OptionsBehavior.Editable = false;
            this.toadTreeList1.OptionsLayout.RemoveOldColumns = true;
            this.toadTreeList1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.toadTreeList1.RowHeight = 0x10;
            this.toadTreeList1.Size = new Size(200, 0x1d3);
            this.toadTreeList1.TabIndex = 0;
            this.toadTreeList1.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Column";
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn1.OptionsColumn.AllowSize = true;
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.toolWindow1);
            this.toolWindowContainer1.Dock = DockStyle.Left;
            this.toolWindowContainer1.DockManager = this.ruleManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer1, "");
            this.toolWindowContainer1.Location = new Point(0, 0);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new Size(0xcc, 0x1e5);
            this.toolWindowContainer1.TabIndex = 1;
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            this.toolTip.Rounded = true;
            this.toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.helpTopicProvider.SetHelpFile(this.progressBarControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.progressBarControl1, "");
            this.progressBarControl1.Location = new Point(0xc3, 0x8e);
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Size = new Size(0xd7, 0x12);
            this.progressBarControl1.TabIndex = 6;
            // 
            // ruleProgressLabel
            // 
            this.ruleProgressLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ruleProgressLabel.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.ruleProgressLabel, null);
            this.helpTopicProvider.SetHelpFile(this.ruleProgressLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.ruleProgressLabel, "");
            this.ruleProgressLabel.Location = new Point(0xc0, 0x7e);
            this.ruleProgressLabel.Name = "ruleProgressLabel";
            this.ruleProgressLabel.Size = new Size(0x5b, 0xd);
            this.ruleProgressLabel.TabIndex = 7;
            this.ruleProgressLabel.Text = "ruleProgressLabel";
            this.ruleProgressLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // DataBrowsingForm
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.toolWindowContainer1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DataBrowsingForm";
            this.Load += new EventHandler(this.DataBrowsingForm_Load);
            ((ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.panelEditor.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.sqlPanel.ResumeLayout(false);
            this.panelduplicates.ResumeLayout(false);
            ((ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((ISupportInitialize)(this.ruleManager)).EndInit();
            this.toolWindow1.ResumeLayout(false);
            ((ISupportInitialize)(this.toadTreeList1)).EndInit();
            this.toolWindowContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        #endregion
    }
}
