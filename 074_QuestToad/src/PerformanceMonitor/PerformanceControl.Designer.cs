using DevExpress.Utils;
using Quest.Toad.Controls;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Util.Extensions;

namespace Quest.Toad.PerformanceMonitor
{
    partial class PerformanceControl
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (_performanceController != null)
                    _performanceController.Dispose();               
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (PerformanceControl));
            performanceGridCountesControl = new PerformanceGridCountesControl();
            mainPanel = new DevExpress.XtraEditors.PanelControl();
            chartsPanel = new DevExpress.XtraEditors.PanelControl();
            collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
            panelCharts = new DevExpress.XtraEditors.PanelControl();
            rangeControlPanel = new DevExpress.XtraEditors.PanelControl();
            panelInfo = new DevExpress.XtraEditors.PanelControl();
            peRangeControlImage = new DevExpress.XtraEditors.PictureEdit();
            barManager = new DevExpress.XtraBars.BarManager(components);
            perfomanceToolBar = new DevExpress.XtraBars.Bar();
            barbtnManageSnapshots = new DevExpress.XtraBars.BarButtonItem();
            barbtnStopStart = new DevExpress.XtraBars.BarButtonItem();
            barStaticItemDuration = new DevExpress.XtraBars.BarStaticItem();
            barEditProgressDuration = new DevExpress.XtraBars.BarEditItem();
            repItemProgressBarDuration = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            barSubItemRefreshIntervals = new DevExpress.XtraBars.BarSubItem();
            barbtnTwoSec = new DevExpress.XtraBars.BarButtonItem();
            barbtnFiveSec = new DevExpress.XtraBars.BarButtonItem();
            barbtnTenSec = new DevExpress.XtraBars.BarButtonItem();
            barbtnTwentySec = new DevExpress.XtraBars.BarButtonItem();
            barbtnThirtySec = new DevExpress.XtraBars.BarButtonItem();
            barbtnSixtySec = new DevExpress.XtraBars.BarButtonItem();
            barSubItemRecordTimer = new DevExpress.XtraBars.BarSubItem();
            barbtnDontStop = new DevExpress.XtraBars.BarButtonItem();
            barbtnTenMin = new DevExpress.XtraBars.BarButtonItem();
            barbtnTwentyMin = new DevExpress.XtraBars.BarButtonItem();
            barbtnThirtyMin = new DevExpress.XtraBars.BarButtonItem();
            barbtnSixtyMin = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            repItemRadioTwoSec = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            lblInfo = new DevExpress.XtraEditors.LabelControl();
            rangeControl = new DevExpress.XtraEditors.RangeControl();
            panelRangeInfos = new DevExpress.XtraEditors.PanelControl();
            barEditItemProgress = new DevExpress.XtraBars.BarEditItem();
            ((System.ComponentModel.ISupportInitialize) (mainPanel)).BeginInit();
            mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (chartsPanel)).BeginInit();
            chartsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (panelCharts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (rangeControlPanel)).BeginInit();
            rangeControlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (panelInfo)).BeginInit();
            panelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (peRangeControlImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (repItemProgressBarDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (repItemRadioTwoSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (panelRangeInfos)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.ShowBeak = true;
            this.toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.toolTip.GetActiveObjectInfo += ToolTipGetActiveObjectInfo;
            // 
            // mainPanel
            // 
            this.mainPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mainPanel.Controls.Add(this.chartsPanel);
            this.mainPanel.Controls.Add(this.rangeControlPanel);
            this.mainPanel.Controls.Add(this.panelRangeInfos);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.mainPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.mainPanel, "");
            this.mainPanel.Location = new System.Drawing.Point(0, 29);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(975, 685);
            this.mainPanel.TabIndex = 2;
            // 
            // chartsPanel
            // 
            this.chartsPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.chartsPanel.Controls.Add(this.panelCharts);
            this.chartsPanel.Controls.Add(this.collapsibleSplitter1);
            this.chartsPanel.Controls.Add(this.performanceGridCountesControl);
            this.chartsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.chartsPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.chartsPanel, "");
            this.chartsPanel.Location = new System.Drawing.Point(0, 60);
            this.chartsPanel.Name = "chartsPanel";
            this.chartsPanel.Size = new System.Drawing.Size(975, 625);
            this.chartsPanel.TabIndex = 3;
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.performanceGridCountesControl;
            this.collapsibleSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.collapsibleSplitter1.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
            this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter1.Location = new System.Drawing.Point(0, 305);
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabIndex = 1;
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.Mozilla;
            // 
            // performanceGridCountesControl
            // 
            this.performanceGridCountesControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.performanceGridCountesControl, "");
            this.helpTopicProvider.SetHelpTopic(this.performanceGridCountesControl, "");
            this.performanceGridCountesControl.Location = new System.Drawing.Point(0, 314);
            this.performanceGridCountesControl.Name = "performanceGridCountesControl";
            this.performanceGridCountesControl.Size = new System.Drawing.Size(975, 311);
            this.performanceGridCountesControl.TabIndex = 5;
            // 
            // panelCharts
            // 
            this.panelCharts.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.panelCharts, "");
            this.helpTopicProvider.SetHelpTopic(this.panelCharts, "");
            this.panelCharts.Location = new System.Drawing.Point(0, 0);
            this.panelCharts.Name = "panelCharts";
            this.panelCharts.Size = new System.Drawing.Size(975, 305);
            this.panelCharts.TabIndex = 4;
            this.panelCharts.Resize += new System.EventHandler(this.PanelChartsResize);
            // 
            // rangeControlPanel
            // 
            this.rangeControlPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rangeControlPanel.Appearance.Options.UseBackColor = true;
            this.rangeControlPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rangeControlPanel.Controls.Add(this.panelInfo);
            this.rangeControlPanel.Controls.Add(this.rangeControl);
            this.rangeControlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.rangeControlPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.rangeControlPanel, "");
            this.rangeControlPanel.Location = new System.Drawing.Point(0, 0);
            this.rangeControlPanel.Name = "rangeControlPanel";
            this.rangeControlPanel.Size = new System.Drawing.Size(975, 60);
            this.rangeControlPanel.TabIndex = 5;
            // 
            // panelInfo
            // 
            this.panelInfo.Appearance.BackColor = System.Drawing.Color.White;
            this.panelInfo.Appearance.Options.UseBackColor = true;
            this.panelInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelInfo.Controls.Add(this.peRangeControlImage);
            this.panelInfo.Controls.Add(this.lblInfo);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.panelInfo, "");
            this.helpTopicProvider.SetHelpTopic(this.panelInfo, "");
            this.panelInfo.Location = new System.Drawing.Point(0, 0);
            this.panelInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelInfo.MaximumSize = new System.Drawing.Size(5000, 60);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(975, 60);
            this.panelInfo.TabIndex = 5;
            // 
            // peRangeControlImage
            // 
            this.peRangeControlImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peRangeControlImage.EditValue = resources.GetObject("peRangeControlImage.EditValue");
            this.helpTopicProvider.SetHelpFile(this.peRangeControlImage, "");
            this.helpTopicProvider.SetHelpTopic(this.peRangeControlImage, "");
            this.peRangeControlImage.Location = new System.Drawing.Point(0, 0);
            this.peRangeControlImage.MenuManager = this.barManager;
            this.peRangeControlImage.Name = "peRangeControlImage";
            this.peRangeControlImage.Properties.AllowFocused = false;
            this.peRangeControlImage.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.peRangeControlImage.Properties.Appearance.Options.UseBackColor = true;
            this.peRangeControlImage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peRangeControlImage.Properties.ReadOnly = true;
            this.peRangeControlImage.Properties.ShowMenu = false;
            this.peRangeControlImage.Size = new System.Drawing.Size(975, 60);
            this.peRangeControlImage.TabIndex = 1;
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.perfomanceToolBar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barbtnStopStart,
            this.barbtnManageSnapshots,
            this.barSubItemRefreshIntervals,
            this.barbtnTwoSec,
            this.barbtnFiveSec,
            this.barbtnTenSec,
            this.barbtnTwentySec,
            this.barbtnThirtySec,
            this.barbtnSixtySec,
            this.barSubItemRecordTimer,
            this.barbtnTenMin,
            this.barbtnDontStop,
            this.barbtnTwentyMin,
            this.barbtnThirtyMin,
            this.barbtnSixtyMin,
            this.barStaticItemDuration,
            this.barEditProgressDuration});
            this.barManager.MaxItemId = 29;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemRadioTwoSec,
            this.repositoryItemCheckedComboBoxEdit1,
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repItemProgressBarDuration});
            // 
            // perfomanceToolBar
            // 
            this.perfomanceToolBar.BarName = "Tools";
            this.perfomanceToolBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.perfomanceToolBar.DockCol = 0;
            this.perfomanceToolBar.DockRow = 0;
            this.perfomanceToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.perfomanceToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barbtnManageSnapshots, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnStopStart),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barStaticItemDuration, DevExpress.XtraBars.BarItemPaintStyle.Caption),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditProgressDuration),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemRefreshIntervals),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemRecordTimer)});
            this.perfomanceToolBar.OptionsBar.DrawDragBorder = false;
            this.perfomanceToolBar.OptionsBar.UseWholeRow = true;
            this.perfomanceToolBar.Text = "Tools";
            // 
            // barbtnManageSnapshots
            // 
            this.barbtnManageSnapshots.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.barbtnManageSnapshots.Caption = "Captures";
            this.barbtnManageSnapshots.Id = 26;
            this.barbtnManageSnapshots.Name = "barbtnManageSnapshots";
            this.barbtnManageSnapshots.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnManageSnapshots.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(ManageSnapshotsClicked);
            // 
            // barbtnStopStart
            // 
            this.barbtnStopStart.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.barbtnStopStart.Caption = "Stop";
            this.barbtnStopStart.Id = 2;
            this.barbtnStopStart.Name = "barbtnStopStart";
            this.barbtnStopStart.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnStopStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarbtnStopStartItemClick);
            // 
            // barStaticItemDuration
            // 
            this.barStaticItemDuration.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemDuration.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barStaticItemDuration.Caption = "Duration";
            this.barStaticItemDuration.Id = 27;
            this.barStaticItemDuration.Name = "barStaticItemDuration";
            this.barStaticItemDuration.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barEditProgressDuration
            // 
            this.barEditProgressDuration.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barEditProgressDuration.Caption = "progressBarDuration";
            this.barEditProgressDuration.Edit = this.repItemProgressBarDuration;
            this.barEditProgressDuration.Id = 28;
            this.barEditProgressDuration.Name = "barEditProgressDuration";
            // 
            // repItemProgressBarDuration
            // 
            this.repItemProgressBarDuration.Name = "repItemProgressBarDuration";
            this.repItemProgressBarDuration.PercentView = false;
            // 
            // barSubItemRefreshIntervals
            // 
            this.barSubItemRefreshIntervals.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barSubItemRefreshIntervals.Caption = "Refresh";
            this.barSubItemRefreshIntervals.Id = 12;
            this.barSubItemRefreshIntervals.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnTwoSec),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnFiveSec),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnTenSec),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnTwentySec),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnThirtySec),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnSixtySec)});
            this.barSubItemRefreshIntervals.MergeOrder = 1;
            this.barSubItemRefreshIntervals.Name = "barSubItemRefreshIntervals";
            this.barSubItemRefreshIntervals.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barbtnTwoSec
            // 
            this.barbtnTwoSec.Caption = "2 Seconds";
            this.barbtnTwoSec.Id = 13;
            this.barbtnTwoSec.Name = "barbtnTwoSec";
            this.barbtnTwoSec.Tag = 2;
            this.barbtnTwoSec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButtonClicked);
            // 
            // barbtnFiveSec
            // 
            this.barbtnFiveSec.Caption = "5 Seconds";
            this.barbtnFiveSec.Id = 14;
            this.barbtnFiveSec.Name = "barbtnFiveSec";
            this.barbtnFiveSec.Tag = 5;
            this.barbtnFiveSec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButtonClicked);
            // 
            // barbtnTenSec
            // 
            this.barbtnTenSec.Caption = "10 Seconds";
            this.barbtnTenSec.Id = 15;
            this.barbtnTenSec.Name = "barbtnTenSec";
            this.barbtnTenSec.Tag = 10;
            this.barbtnTenSec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButtonClicked);
            // 
            // barbtnTwentySec
            // 
            this.barbtnTwentySec.Caption = "20 Seconds";
            this.barbtnTwentySec.Id = 16;
            this.barbtnTwentySec.Name = "barbtnTwentySec";
            this.barbtnTwentySec.Tag = 20;
            this.barbtnTwentySec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButtonClicked);
            // 
            // barbtnThirtySec
            // 
            this.barbtnThirtySec.Caption = "30 Seconds";
            this.barbtnThirtySec.Id = 17;
            this.barbtnThirtySec.Name = "barbtnThirtySec";
            this.barbtnThirtySec.Tag = 30;
            this.barbtnThirtySec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButtonClicked);
            // 
            // barbtnSixtySec
            // 
            this.barbtnSixtySec.Caption = "60 Seconds";
            this.barbtnSixtySec.Id = 18;
            this.barbtnSixtySec.Name = "barbtnSixtySec";
            this.barbtnSixtySec.Tag = 60;
            this.barbtnSixtySec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButtonClicked);
            // 
            // barSubItemRecordTimer
            // 
            this.barSubItemRecordTimer.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barSubItemRecordTimer.Caption = "Duration";
            this.barSubItemRecordTimer.Id = 19;
            this.barSubItemRecordTimer.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnDontStop),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnTenMin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnTwentyMin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnThirtyMin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnSixtyMin)});
            this.barSubItemRecordTimer.MergeOrder = 1;
            this.barSubItemRecordTimer.Name = "barSubItemRecordTimer";
            this.barSubItemRecordTimer.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barbtnDontStop
            // 
            this.barbtnDontStop.Caption = "Manual stop";
            this.barbtnDontStop.Id = 21;
            this.barbtnDontStop.Name = "barbtnDontStop";
            this.barbtnDontStop.Tag = -1;
            this.barbtnDontStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RecordDurationClicked);
            // 
            // barbtnTenMin
            // 
            this.barbtnTenMin.Caption = "10 Minutes";
            this.barbtnTenMin.Id = 20;
            this.barbtnTenMin.Name = "barbtnTenMin";
            this.barbtnTenMin.Tag = 600;
            this.barbtnTenMin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RecordDurationClicked);
            // 
            // barbtnTwentyMin
            // 
            this.barbtnTwentyMin.Caption = "20 Minutes";
            this.barbtnTwentyMin.Id = 22;
            this.barbtnTwentyMin.Name = "barbtnTwentyMin";
            this.barbtnTwentyMin.Tag = 1200;
            this.barbtnTwentyMin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RecordDurationClicked);
            // 
            // barbtnThirtyMin
            // 
            this.barbtnThirtyMin.Caption = "30 Minutes";
            this.barbtnThirtyMin.Id = 23;
            this.barbtnThirtyMin.Name = "barbtnThirtyMin";
            this.barbtnThirtyMin.Tag = 1800;
            this.barbtnThirtyMin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RecordDurationClicked);
            // 
            // barbtnSixtyMin
            // 
            this.barbtnSixtyMin.Caption = "60 Minutes";
            this.barbtnSixtyMin.Id = 24;
            this.barbtnSixtyMin.Name = "barbtnSixtyMin";
            this.barbtnSixtyMin.Tag = 3600;
            this.barbtnSixtyMin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RecordDurationClicked);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(975, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 714);
            this.barDockControlBottom.Size = new System.Drawing.Size(975, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 685);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            this.barDockControlRight.Location = new System.Drawing.Point(975, 29);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 685);
            // 
            // repItemRadioTwoSec
            // 
            this.repItemRadioTwoSec.Columns = 2;
            this.repItemRadioTwoSec.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "2 Seconds"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "5 Seconds")});
            this.repItemRadioTwoSec.Name = "repItemRadioTwoSec";
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            this.repositoryItemCheckedComboBoxEdit1.AutoHeight = false;
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblInfo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Appearance.Font = new System.Drawing.Font(
                "Tahoma", 11F);
            this.lblInfo.Appearance.Image = ((System.Drawing.Image) (resources.GetObject("lblInfo.Appearance.Image")));
            this.lblInfo.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInfo.Appearance.TextOptions.VAlignment = VertAlignment.Top;
            this.helpTopicProvider.SetHelpFile(this.lblInfo, "");
            this.helpTopicProvider.SetHelpTopic(this.lblInfo, "");
            this.lblInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblInfo.Location = new System.Drawing.Point(190, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(82, 20);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Capturing";
            // 
            // rangeControl
            // 
            this.rangeControl.Appearance.BackColor = System.Drawing.Color.White;
            this.rangeControl.Appearance.Options.UseBackColor = true;
            this.rangeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.rangeControl, "");
            this.helpTopicProvider.SetHelpTopic(this.rangeControl, "");
            this.rangeControl.Location = new System.Drawing.Point(0, 0);
            this.rangeControl.LookAndFeel.SkinName = "Office 2007 Black";
            this.rangeControl.Margin = new System.Windows.Forms.Padding(20, 3, 3, 20);
            this.rangeControl.MaximumSize = new System.Drawing.Size(5000, 60);
            this.rangeControl.Name = "rangeControl";
            this.rangeControl.Size = new System.Drawing.Size(975, 60);
            this.rangeControl.TabIndex = 0;
            this.rangeControl.Text = "Recording";
            this.rangeControl.ToolTipController = this.toolTip;
            this.rangeControl.VisibleRangeMaximumScaleFactor = 1D;
            // 
            // panelRangeInfos
            // 
            this.panelRangeInfos.Anchor =
                ((AnchorStyles)
                    ((((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right))));
            this.panelRangeInfos.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.panelRangeInfos.Appearance.Options.UseBackColor = true;
            this.panelRangeInfos.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.helpTopicProvider.SetHelpFile(this.panelRangeInfos, "");
            this.helpTopicProvider.SetHelpTopic(this.panelRangeInfos, "");
            this.panelRangeInfos.Location = new System.Drawing.Point(0, 50);
            this.panelRangeInfos.Name = "panelRangeInfos";
            this.panelRangeInfos.Size = new System.Drawing.Size(975, 13);
            this.panelRangeInfos.TabIndex = 4;
            // 
            // barEditItemProgress
            // 
            this.barEditItemProgress.Caption = "progressBarDuration";
            this.barEditItemProgress.Edit = this.repItemProgressBarDuration;
            this.barEditItemProgress.Id = 28;
            this.barEditItemProgress.Name = "barEditItemProgress";
            // 
            // PerformanceControl
            // 
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "PerformanceControl";
            this.Size = new System.Drawing.Size(975, 714);
            ((System.ComponentModel.ISupportInitialize) (mainPanel)).EndInit();
            mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (chartsPanel)).EndInit();
            chartsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (panelCharts)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (rangeControlPanel)).EndInit();
            rangeControlPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (panelInfo)).EndInit();
            panelInfo.ResumeLayout(false);
            panelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (peRangeControlImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (repItemProgressBarDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (repItemRadioTwoSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (panelRangeInfos)).EndInit();
            this.ResumeLayout(false);
        }

        #region Variables

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl mainPanel;
        private DevExpress.XtraEditors.RangeControl rangeControl;
        private DevExpress.XtraEditors.PanelControl chartsPanel;
        private DevExpress.XtraEditors.PanelControl panelRangeInfos;
        private DevExpress.XtraEditors.PanelControl panelInfo;
        private DevExpress.XtraEditors.LabelControl lblInfo;
        private DevExpress.XtraEditors.PanelControl panelCharts;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barbtnStopStart;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repItemRadioTwoSec;
        private DevExpress.XtraBars.BarSubItem barSubItemRefreshIntervals;
        private DevExpress.XtraBars.BarButtonItem barbtnTwoSec;
        private DevExpress.XtraBars.BarButtonItem barbtnFiveSec;
        private DevExpress.XtraBars.BarButtonItem barbtnTenSec;
        private DevExpress.XtraBars.BarButtonItem barbtnTwentySec;
        private DevExpress.XtraBars.BarButtonItem barbtnThirtySec;
        private DevExpress.XtraBars.BarButtonItem barbtnSixtySec;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarSubItem barSubItemRecordTimer;
        private DevExpress.XtraBars.BarButtonItem barbtnDontStop;
        private DevExpress.XtraBars.BarButtonItem barbtnTenMin;
        private DevExpress.XtraBars.BarButtonItem barbtnTwentyMin;
        private DevExpress.XtraBars.BarButtonItem barbtnThirtyMin;
        private DevExpress.XtraBars.BarButtonItem barbtnSixtyMin;
        private DevExpress.XtraBars.Bar perfomanceToolBar;
        private DevExpress.XtraBars.BarButtonItem barbtnManageSnapshots;
        private DevExpress.XtraEditors.PanelControl rangeControlPanel;
        private DevExpress.XtraEditors.PictureEdit peRangeControlImage;
        private DevExpress.XtraBars.BarStaticItem barStaticItemDuration;
        private DevExpress.XtraBars.BarEditItem barEditProgressDuration;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repItemProgressBarDuration;
        private DevExpress.XtraBars.BarEditItem barEditItemProgress;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter1;
        private PerformanceGridCountesControl performanceGridCountesControl;
        #endregion
    }
}
