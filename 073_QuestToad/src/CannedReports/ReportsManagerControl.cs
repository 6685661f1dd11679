/*
 * Shows the report template folders on disk as a tree and lets the user filter, open, design,
 * create, add, move, rename and delete report files (.tdr and .xls) and folders, keeping the tree
 * and the file system in step. LoadCannedReports rebuilds the whole tree from
 * CannedReportsDirectory plus an optional share folder, and each node's Tag holds the FileInfo or
 * DirectoryInfo it stands for; every other operation reads and rewrites those Tags. The static
 * half copies a source template tree into CannedReportsDirectory on first use, one step at a time
 * through a progress dialog and shared static fields. It records a hash for each file in
 * reportManifest.xml so later migrations can tell untouched files from edited ones. A rename
 * passes through RenameMode, the in-place editor and HiddenEditor, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraReports.UI;
using Quest.Toad.Animation;
using Quest.Toad.DataReport;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Printing;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.CannedReports
{
	/// <summary>
	/// Summary description for ReportsManager.
	/// </summary>
	public sealed class ReportsManagerControl: ToolWinControl, ISettingsEventSink, IEditControl, IEditControlOpen, IConnectionEventSink
	{
		#region ReportSelectionEventArgs class
		/// <summary>
		/// Carries the full path of the chosen report when the control runs in SelectionOnly mode;
		/// it is raised from double-click and from Properties.
		/// </summary>
		public sealed class ReportSelectionEventArgs : EventArgs
		{
			private string reportName;

			public ReportSelectionEventArgs(string reportName)
			{
				this.reportName = reportName;
			}

			public string ReportName
			{
				get { return reportName; }
			}
		}
		#endregion

		#region ReportSelectionEventHandler Delegate
		public delegate void ReportSelectionEventHandler(object sender, ReportSelectionEventArgs e);
		#endregion
		#region Event Members
		/// <summary>
		/// Key into the inherited Events list: handlers are stored there rather than in a delegate
		/// field, and are raised by casting Events[selectionChangedEvent].
		/// </summary>
		private static readonly object selectionChangedEvent = new object();

		public event ReportSelectionEventHandler SelectionChanged
		{
			add	{ this.Events.AddHandler(selectionChangedEvent, value); }
			remove { this.Events.RemoveHandler(selectionChangedEvent, value); }
		}
		#endregion

		/// <summary>
		/// When true, double-click and Properties raise SelectionChanged with the report path
		/// instead of opening the file or the property editor.
		/// </summary>
		private bool selectionOnly = false;

		public bool SelectionOnly
		{
			get { return selectionOnly; }
			set { selectionOnly = value; }
		}

		/// <summary>
		/// Builds a fresh control only to run its new-report flow; that instance has no loaded tree
		/// and no focused node, so AddNewReport opens the designer but never saves into a folder or
		/// adds a node.
		/// </summary>
		public static void AddReport()
		{
			ReportsManagerControl report = new ReportsManagerControl();
			report.AddNewReport();
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlDetails;
		private NJFLib.Controls.CollapsibleSplitter splitReports;
		private System.Windows.Forms.Panel pnlHeader;
		private Quest.Toad.TreeList.ToadTreeList treeReports;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colReport;
		private System.Windows.Forms.Panel pnlReportDetails;
		private System.Windows.Forms.LinkLabel linkHelpURL;
		private DevExpress.XtraEditors.MemoEdit memoDescription;
		private DevExpress.XtraBars.PopupMenu popReports;
		private DevExpress.XtraBars.BarButtonItem bbiNewFolder;
		private DevExpress.XtraBars.BarButtonItem bbiNewReport;
		private DevExpress.XtraBars.BarButtonItem bbiDelete;
		private DevExpress.XtraBars.BarButtonItem bbiRename;
		private DevExpress.XtraBars.BarButtonItem bbiProperties;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edReport;
		private DevExpress.XtraEditors.TextEdit edFilter;
		private Quest.Toad.Controls.ToadLabel lblFilename;
		private Quest.Toad.Controls.ToadLabel toadLabel2;
		private DevExpress.XtraBars.BarButtonItem barButtonAddReport;
		private DevExpress.XtraBars.BarButtonItem barButtonDesignView;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarButtonItem newRootFolder;
		private DevExpress.XtraBars.BarLinkContainerItem barLinkContainerItem1;
		private DevExpress.XtraBars.BarSubItem sendToMenu;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;

		/// <summary>
		/// Subscribes to notifications here, before Load, and Dispose unsubscribes; the two calls
		/// are paired.
		/// </summary>
		public ReportsManagerControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			if(((System.Environment.OSVersion.Version.Major == 5) && (System.Environment.OSVersion.Version.Minor == 0)) || (System.Environment.OSVersion.Version.Major < 5))
			{
				sendToMenu.Visibility = BarItemVisibility.Never;
			}
			// Subscribe early for the *event to handle the collapse/expand actions properly.
			NotificationManager.AddSubscriber(this);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Unsubscribes only on the disposing path, matching the constructor's
				// AddSubscriber.
				NotificationManager.RemoveSubscriber(this);
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.CannedReports.ReportsManagerControl));
			this.popReports = new DevExpress.XtraBars.PopupMenu(this.components);
			this.newRootFolder = new DevExpress.XtraBars.BarButtonItem();
			this.bbiNewFolder = new DevExpress.XtraBars.BarButtonItem();
			this.bbiNewReport = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonAddReport = new DevExpress.XtraBars.BarButtonItem();
			this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
			this.bbiRename = new DevExpress.XtraBars.BarButtonItem();
			this.sendToMenu = new DevExpress.XtraBars.BarSubItem();
			this.barButtonDesignView = new DevExpress.XtraBars.BarButtonItem();
			this.bbiProperties = new DevExpress.XtraBars.BarButtonItem();
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barLinkContainerItem1 = new DevExpress.XtraBars.BarLinkContainerItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.treeReports = new Quest.Toad.TreeList.ToadTreeList();
			this.colReport = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.edReport = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.pnlDetails = new System.Windows.Forms.Panel();
			this.pnlReportDetails = new System.Windows.Forms.Panel();
			this.lblFilename = new Quest.Toad.Controls.ToadLabel();
			this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
			this.memoDescription = new DevExpress.XtraEditors.MemoEdit();
			this.linkHelpURL = new System.Windows.Forms.LinkLabel();
			this.splitReports = new NJFLib.Controls.CollapsibleSplitter();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.edFilter = new DevExpress.XtraEditors.TextEdit();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.popReports)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeReports)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edReport)).BeginInit();
			this.pnlDetails.SuspendLayout();
			this.pnlReportDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoDescription.Properties)).BeginInit();
			this.pnlHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edFilter.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			//
			this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
			// 
			// popReports
			// 
			this.popReports.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.newRootFolder), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.bbiNewFolder, true), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.bbiNewReport), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.barButtonAddReport, true), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.bbiRename), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.sendToMenu), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.barButtonDesignView, true), 
			                                                                 	new DevExpress.XtraBars.LinkPersistInfo(this.bbiProperties, true)
			                                                                 });
			this.popReports.Manager = this.barManager;
			this.popReports.Name = "popReports";
			this.popReports.CloseUp += new System.EventHandler(this.popReports_CloseUp);
			this.popReports.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popReports_BeforePopup);
			// 
			// newRootFolder
			// 
			resources.ApplyResources(this.newRootFolder, "newRootFolder");
			this.newRootFolder.Id = 12;
			this.newRootFolder.Name = "newRootFolder";
			this.newRootFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newRootFolder_ItemClick);
			// 
			// bbiNewFolder
			// 
			resources.ApplyResources(this.bbiNewFolder, "bbiNewFolder");
			this.bbiNewFolder.Id = 0;
			this.bbiNewFolder.ImageIndex = 162;
			this.bbiNewFolder.Name = "bbiNewFolder";
			this.bbiNewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewFolder_ItemClick);
			// 
			// bbiNewReport
			// 
			resources.ApplyResources(this.bbiNewReport, "bbiNewReport");
			this.bbiNewReport.Id = 1;
			this.bbiNewReport.ImageIndex = 431;
			this.bbiNewReport.Name = "bbiNewReport";
			this.bbiNewReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewReport_ItemClick);
			// 
			// barButtonAddReport
			// 
			resources.ApplyResources(this.barButtonAddReport, "barButtonAddReport");
			this.barButtonAddReport.Id = 5;
			this.barButtonAddReport.Name = "barButtonAddReport";
			this.barButtonAddReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonAddExistingReport_ItemClick);
			// 
			// bbiDelete
			// 
			resources.ApplyResources(this.bbiDelete, "bbiDelete");
			this.bbiDelete.Id = 2;
			this.bbiDelete.ImageIndex = 7;
			this.bbiDelete.Name = "bbiDelete";
			this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDelete_ItemClick);
			// 
			// bbiRename
			// 
			resources.ApplyResources(this.bbiRename, "bbiRename");
			this.bbiRename.Id = 3;
			this.bbiRename.Name = "bbiRename";
			this.bbiRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRename_ItemClick);
			// 
			// sendToMenu
			// 
			resources.ApplyResources(this.sendToMenu, "sendToMenu");
			this.sendToMenu.Id = 14;
			this.sendToMenu.Name = "sendToMenu";
			this.sendToMenu.GetItemData += new System.EventHandler(this.sendToMenu_GetItemData);
			// 
			// barButtonDesignView
			// 
			resources.ApplyResources(this.barButtonDesignView, "barButtonDesignView");
			this.barButtonDesignView.Id = 6;
			this.barButtonDesignView.ImageIndex = 432;
			this.barButtonDesignView.Name = "barButtonDesignView";
			this.barButtonDesignView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonDesignView_ItemClick);
			// 
			// bbiProperties
			// 
			resources.ApplyResources(this.bbiProperties, "bbiProperties");
			this.bbiProperties.Id = 4;
			this.bbiProperties.ImageIndex = 433;
			this.bbiProperties.Name = "bbiProperties";
			this.bbiProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiProperties_ItemClick);
			// 
			// barManager
			// 
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.globalImageListManager.SetGlobalImages(this.barManager, new string[] {
			                                                            	"Images"
			                                                            });
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			                                                                 	this.bbiNewFolder,
			                                                                 	this.bbiNewReport,
			                                                                 	this.bbiDelete,
			                                                                 	this.bbiRename,
			                                                                 	this.bbiProperties,
			                                                                 	this.barButtonAddReport,
			                                                                 	this.barButtonDesignView,
			                                                                 	this.newRootFolder,
			                                                                 	this.barLinkContainerItem1,
			                                                                 	this.sendToMenu
			                                                                 });
			this.barManager.MaxItemId = 15;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			                                                                                                	this.repositoryItemTextEdit1
			                                                                                                });
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// barLinkContainerItem1
			// 
			resources.ApplyResources(this.barLinkContainerItem1, "barLinkContainerItem1");
			this.barLinkContainerItem1.Id = 13;
			this.barLinkContainerItem1.Name = "barLinkContainerItem1";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// treeReports
			//
			this.treeReports.AllowDrop = true;
			this.treeReports.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
			this.treeReports.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.treeReports.Appearance.FocusedCell.Options.UseBackColor = true;
			this.treeReports.Appearance.FocusedCell.Options.UseForeColor = true;
			this.treeReports.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			                                                                                       	this.colReport
			                                                                                       });
			resources.ApplyResources(this.treeReports, "treeReports");
			this.globalImageListManager.SetGlobalImages(this.treeReports, new string[] {
			                                                            	"SelectImageList"
			                                                            });
			this.helpTopicProvider.SetHelpFile(this.treeReports, "");
			this.helpTopicProvider.SetHelpTopic(this.treeReports, "");
			this.treeReports.KeyFieldName = "ItemID";
			this.treeReports.MenuManager = this.barManager;
			this.treeReports.Name = "treeReports";
			this.treeReports.OptionsBehavior.AutoNodeHeight = false;
			this.treeReports.OptionsBehavior.DragNodes = true;
			this.treeReports.OptionsBehavior.Editable = false;
			this.treeReports.OptionsMenu.EnableColumnMenu = false;
			this.treeReports.OptionsMenu.EnableFooterMenu = false;
			this.treeReports.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeReports.OptionsView.ShowColumns = false;
			this.treeReports.OptionsView.ShowFocusedFrame = false;
			this.treeReports.OptionsView.ShowHorzLines = false;
			this.treeReports.OptionsView.ShowIndicator = false;
			this.treeReports.OptionsView.ShowVertLines = false;
			this.treeReports.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			                                                                                                	this.edReport
			                                                                                                });
			this.treeReports.ToolTipController = this.toolTip;
			this.treeReports.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.treeReports.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeReports_MouseDown);
			this.treeReports.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeReports_MouseUp);
			this.treeReports.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.treeReports_AfterCollapse);
			this.treeReports.DragOver += new System.Windows.Forms.DragEventHandler(this.treeReports_DragOver);
			this.treeReports.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.treeReports_AfterExpand);
			this.treeReports.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeReports_FocusedNodeChanged);
			this.treeReports.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.treeReports_BeforeDragNode);
			this.treeReports.DoubleClick += new System.EventHandler(this.treeReports_DoubleClick);
			this.treeReports.HiddenEditor += new System.EventHandler(this.treeReports_HiddenEditor);
			this.treeReports.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeReports_DragDrop);
			// 
			// colReport
			// 
			resources.ApplyResources(this.colReport, "colReport");
			this.colReport.ColumnEdit = this.edReport;
			this.colReport.FieldName = "treeListColumn1";
			this.colReport.Name = "colReport";
			// 
			// edReport
			// 
			this.edReport.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.edReport.Appearance.BackColor = System.Drawing.SystemColors.Window;
			this.edReport.Appearance.ForeColor = System.Drawing.SystemColors.WindowText;
			this.edReport.Appearance.Options.UseBackColor = true;
			this.edReport.Appearance.Options.UseForeColor = true;
			resources.ApplyResources(this.edReport, "edReport");
			this.edReport.Name = "edReport";
			this.edReport.ValidateOnEnterKey = true;
			this.edReport.EditValueChanged += new System.EventHandler(this.edReport_EditValueChanged);
			this.edReport.Validating += new System.ComponentModel.CancelEventHandler(this.edReport_Validating);
			// 
			// pnlDetails
			//
			this.pnlDetails.BackColor = System.Drawing.SystemColors.Window;
			this.pnlDetails.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlDetails.Controls.Add(this.pnlReportDetails);
			resources.ApplyResources(this.pnlDetails, "pnlDetails");
			this.helpTopicProvider.SetHelpFile(this.pnlDetails, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlDetails, "");
			this.pnlDetails.Name = "pnlDetails";
			// 
			// pnlReportDetails
			// 
			this.pnlReportDetails.BackColor = System.Drawing.SystemColors.Window;
			this.pnlReportDetails.Controls.Add(this.lblFilename);
			this.pnlReportDetails.Controls.Add(this.toadLabel2);
			this.pnlReportDetails.Controls.Add(this.memoDescription);
			this.pnlReportDetails.Controls.Add(this.linkHelpURL);
			resources.ApplyResources(this.pnlReportDetails, "pnlReportDetails");
			this.helpTopicProvider.SetHelpFile(this.pnlReportDetails, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlReportDetails, "");
			this.pnlReportDetails.Name = "pnlReportDetails";
			// 
			// lblFilename
			//
			resources.ApplyResources(this.lblFilename, "lblFilename");
			this.lblFilename.AutoEllipsis = true;
			this.globalImageListManager.SetGlobalImages(this.lblFilename, null);
			this.helpTopicProvider.SetHelpFile(this.lblFilename, "");
			this.helpTopicProvider.SetHelpTopic(this.lblFilename, "");
			this.lblFilename.Name = "lblFilename";
			// 
			// toadLabel2
			// 
			this.globalImageListManager.SetGlobalImages(this.toadLabel2, null);
			this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
			resources.ApplyResources(this.toadLabel2, "toadLabel2");
			this.toadLabel2.Name = "toadLabel2";
			// 
			// memoDescription
			// 
			resources.ApplyResources(this.memoDescription, "memoDescription");
			this.helpTopicProvider.SetHelpFile(this.memoDescription, "");
			this.helpTopicProvider.SetHelpTopic(this.memoDescription, "");
			this.memoDescription.Name = "memoDescription";
			this.memoDescription.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.memoDescription.Properties.ReadOnly = true;
			// 
			// linkHelpURL
			//
			resources.ApplyResources(this.linkHelpURL, "linkHelpURL");
			this.globalImageListManager.SetGlobalImages(this.linkHelpURL, null);
			this.helpTopicProvider.SetHelpFile(this.linkHelpURL, "");
			this.helpTopicProvider.SetHelpTopic(this.linkHelpURL, "");
			this.linkHelpURL.Name = "linkHelpURL";
			this.linkHelpURL.TabStop = true;
			this.linkHelpURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpURL_LinkClicked);
			// 
			// splitReports
			//
			this.splitReports.AnimationDelay = 20;
			this.splitReports.AnimationStep = 20;
			this.splitReports.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.splitReports.ControlToHide = this.pnlDetails;
			resources.ApplyResources(this.splitReports, "splitReports");
			this.splitReports.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.splitReports, "");
			this.helpTopicProvider.SetHelpTopic(this.splitReports, "");
			this.splitReports.HotColor = Color.Lavender;
			this.splitReports.Name = "splitReports";
			this.splitReports.TabStop = false;
			this.splitReports.UseAnimations = false;
			this.splitReports.VisualStyle = NJFLib.Controls.VisualStyles.XP;
			this.splitReports.SplitterStateToggled += new System.EventHandler(this.splitReports_SplitterStateToggled);
			// 
			// pnlHeader
			//
			this.pnlHeader.Controls.Add(this.edFilter);
			this.pnlHeader.Controls.Add(this.label1);
			resources.ApplyResources(this.pnlHeader, "pnlHeader");
			this.helpTopicProvider.SetHelpFile(this.pnlHeader, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlHeader, "");
			this.pnlHeader.Name = "pnlHeader";
			// 
			// edFilter
			//
			resources.ApplyResources(this.edFilter, "edFilter");
			this.helpTopicProvider.SetHelpFile(this.edFilter, "");
			this.helpTopicProvider.SetHelpTopic(this.edFilter, "");
			this.edFilter.Name = "edFilter";
			this.edFilter.Leave += new System.EventHandler(this.edFilter_Leave);
			this.edFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edFilter_KeyDown);
			// 
			// label1
			// 
			this.globalImageListManager.SetGlobalImages(this.label1, null);
			this.helpTopicProvider.SetHelpFile(this.label1, "");
			this.helpTopicProvider.SetHelpTopic(this.label1, "");
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ReportsManagerControl
			//
			this.Controls.Add(this.treeReports);
			this.Controls.Add(this.pnlHeader);
			this.Controls.Add(this.splitReports);
			this.Controls.Add(this.pnlDetails);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, @"Reporting\Manage_Reports.htm");
			this.Name = "ReportsManagerControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ReportsManagerControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.popReports)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeReports)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edReport)).EndInit();
			this.pnlDetails.ResumeLayout(false);
			this.pnlReportDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memoDescription.Properties)).EndInit();
			this.pnlHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.edFilter.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The first tree fill happens here on Load, not in the constructor.
		/// </summary>
		private void ReportsManagerControl_Load(object sender, System.EventArgs e)
		{
			linkHelpURL.Visible = false;
			updateSettings();
		}

		#region Support Methods
		/// <summary>
		/// Settings changes and the initial load both lead here, so the tree is rebuilt from disk
		/// each time.
		/// </summary>
		public void updateSettings()
		{
			LoadCannedReports();
		}

		/// <summary>
		/// Rebuilds the tree from scratch: it clears all nodes, makes sure the reports directory
		/// exists, adds one root node per top-level folder and fills each root recursively under
		/// the current filter. Focus and expansion are not carried over the rebuild.
		/// </summary>
		private void LoadCannedReports()
		{
			try
			{
				// BeginUnboundLoad and EndUnboundLoad bracket the bulk append; the finally ends
				// load mode even if a directory read throws.
				treeReports.BeginUnboundLoad();
				treeReports.Nodes.Clear();
				// Must run before the DirectoryInfo below, because when CannedReportsDirectory is
				// missing it is created through migration.
				InitializeCannedReports();

				DirectoryInfo folder = new DirectoryInfo(CannedReportsDirectory);
				DirectoryInfo[] folders = folder.GetDirectories();
				DirectoryInfo[] subFolders;

				// A flag used to mark the last report folder as a Favorites folder
				bool favFolderFlag = false;

				// Check if the Favorites Share directory is configured... if so add it
				// as a folder at the end of the list
				if (   Global.Settings.ReportsShareDirectory != null
					&& Global.Settings.ReportsShareDirectory.Length > 0
					&& !Global.Settings.ReportsShareDirectory.Equals(Global.ReportsDirectory))
				{
					// The share folder is added only when it is set, non-empty and not equal to
					// Global.ReportsDirectory as a string.
					favFolderFlag = true;
					// Grows the folder array by one slot so the share folder lands last; e.g. 3
					// template folders give a subFolders array of length 4 with the share at index
					// 3.
					int len = folder.GetDirectories().Length;
					subFolders = new DirectoryInfo[len+1];
					Array.Copy(folders,subFolders,len);
					subFolders[len] = new DirectoryInfo(Global.Settings.ReportsShareDirectory);
				}
				else
				{
					subFolders = folders;
				}
				for (int t=0; t<subFolders.Length; t++)
				{
					TreeListNode node = treeReports.AppendNode(new object[] {subFolders[t].Name}, null);
					node.Tag = subFolders[t];
					// Only the last entry, and only when the share was appended, gets image 463;
					// the expand and collapse handlers use this to tell the share root from
					// ordinary folders.
					if (favFolderFlag && t == subFolders.Length-1)
					{
						node.ImageIndex = 463;
						node.SelectImageIndex = 463;
					}
					else
					{
						node.ImageIndex = 162;
						node.SelectImageIndex = 162;
					}
					LoadCannedReportsFolder(node, subFolders[t]);
				}
			}
			finally
			{
				treeReports.EndUnboundLoad();
			}
			// With a filter active, every remaining node is expanded so matches deep in the tree
			// show without clicking.
			if (FilterText.Length > 0)
			{
				ExpandAll(true);
			}
			if ((MapValidation.IsAnalystsApp()) && (Global.CurrentConnection != null))
			{
				// If this is Toad for analysts, and we have a current connection, set node
				// visibility based on the connection's SQL Type property
				SetNodeVisibility();
			}
		}
		
		/// <summary>
		/// Only these two extensions, compared case-sensitively, count as reports; a file named
		/// X.TDR is skipped by the loader and by NodeIsReportFile.
		/// </summary>
		private static bool CheckExtension(string @extension)
		{
			return (@extension == ".tdr") || (@extension == ".xls");
		}

		/// <summary>
		/// Fills depth-first, files before subfolders, so within a folder all reports come before
		/// child folders. A subfolder is added only when MeetsFilter finds a matching file
		/// somewhere below it, and that check scans the subtree before the recursive load scans it
		/// again.
		/// </summary>
		private void LoadCannedReportsFolder(TreeListNode parentNode, DirectoryInfo folder)
		{
			foreach (FileInfo report in folder.GetFiles())
			{
				if (MeetsFilter(report)
					&& CheckExtension(report.Extension))
				{
					AddCannedReportNode(parentNode, report);
				}
			}
			foreach (DirectoryInfo subfolder in folder.GetDirectories())
			{
				if (MeetsFilter(subfolder))
				{
					TreeListNode node = AddCannedReportFolderNode(parentNode, subfolder);
					LoadCannedReportsFolder(node, subfolder);
				}
			}
		}

		/// <summary>
		/// The Tag holds the FileInfo; the shown text may be a title taken from inside the file, so
		/// code that needs the real file name reads the Tag.
		/// </summary>
		private TreeListNode AddCannedReportNode(TreeListNode parentNode, FileInfo report)
		{
			TreeListNode node = treeReports.AppendNode(new object[] {ReportDisplayName(report)}, parentNode);
			node.Tag = report;
			if (report.Extension == ".tdr")
			{
				node.ImageIndex = 414;
				node.SelectImageIndex = 414;
			}
			else if (report.Extension == ".xls")
			{
				node.ImageIndex = 472;
				node.SelectImageIndex = 472;
			}

			return node;
		}
		
		/// <summary>
		/// For .tdr files the shown name is the msprop:Title attribute of the embedded schema
		/// element when present. Otherwise, and for .xls, it is the name up to the first dot, e.g.
		/// 'Sales.Q1.tdr' shows as 'Sales'.
		/// </summary>
		private string ReportDisplayName(FileInfo report)
		{
			if (report.Extension == ".tdr")
			{
				// Parses the whole file on each call, so loading the tree reads every .tdr once.
				string title = GetAttribute(report, @"//*/xs:schema/xs:element/@msprop:Title");
				if (title.Length != 0)
					return title;

				return report.Name.Split('.')[0];
			}
			return report.Name.Split('.')[0];
		}

		private TreeListNode AddCannedReportFolderNode(TreeListNode parentNode, DirectoryInfo folder)
		{
			TreeListNode node = treeReports.AppendNode(new object[] {folder.Name}, parentNode);
			node.Tag = folder;
			node.ImageIndex = 162;
			node.SelectImageIndex = 162;

			return node;
		}
		#endregion
		#region ISettingsEventSink
		/// <summary>
		/// Any settings change, including a new share directory, causes a full reload.
		/// </summary>
		public void SettingsChanged(object sender, EventArgs args)
		{
			updateSettings();
		}

		public void RevertSettings(object sender, EventArgs args)
		{
			// No state maintained
		}
		#endregion
		
		#region Event Handlers
		/// <summary>
		/// Nodes at 162 switch to 163 on expand; any other expanded node, including the share root
		/// at 463, switches to 464. Report nodes have no children, so in practice only folder
		/// images change here.
		/// </summary>
		private void treeReports_AfterExpand(object sender, NodeEventArgs e)
		{
			if (e.Node.ImageIndex == 162)
			{
				e.Node.ImageIndex = 163;
				e.Node.SelectImageIndex = 163;
			}
			else
			{
				e.Node.ImageIndex = 464;
				e.Node.SelectImageIndex = 464;
			}
		}
		
		/// <summary>
		/// Mirror of AfterExpand: 163 goes back to 162, and anything else becomes 463.
		/// </summary>
		private void treeReports_AfterCollapse(object sender, NodeEventArgs e)
		{
			if (e.Node.ImageIndex == 163)
			{
				e.Node.ImageIndex = 162;
				e.Node.SelectImageIndex = 162;
			}
			else
			{
				e.Node.ImageIndex = 463;
				e.Node.SelectImageIndex = 463;
			}
		}

		private void toolTip_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
		}

		/// <summary>
		/// The details panel appears only for report files; for a folder it is hidden, and its
		/// labels keep their old text until the next report is focused.
		/// </summary>
		private void treeReports_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			pnlReportDetails.Visible = NodeIsReportFile(e.Node);
			if (pnlReportDetails.Visible)
			{
				RefreshDetailsPanel(e.Node.Tag as FileInfo);
			}
		}

		/// <summary>
		/// Needs a non-null report; FocusedNodeChanged and the other callers check NodeIsReportFile
		/// first.
		/// </summary>
		private void RefreshDetailsPanel(FileInfo report)
		{
			lblFilename.Text = Path.GetFileName(report.FullName);
			if (report.Extension == ".tdr")
			{
				memoDescription.Text = GetAttribute(report, @"//*/xs:schema/xs:element/@msprop:Desc");
			}
			else
			{
				memoDescription.Text = string.Empty;
			}
		}

		/// <summary>
		/// Loads the file as XML with DTD processing ignored and no resolver, so external
		/// references are not fetched, then evaluates xpathString with the xs and msprop prefixes
		/// bound. Returns the string value of the first match, or an empty string when nothing
		/// matches; a file that is not well-formed XML throws from the reader.
		/// </summary>
		private string GetAttribute(FileInfo report, string xpathString)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			XPathDocument doc;
			using (XmlReader reader = XmlReader.Create(report.FullName, settings))
			{
				doc = new XPathDocument(reader);
			}

			XPathNavigator navigator = doc.CreateNavigator();
			// The prefixes in the expression resolve only after SetContext with the namespace
			// manager below; without it, Select throws on xs: and msprop:.
			XPathExpression expr = XPathExpression.Compile(xpathString);

			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
			namespaceManager.AddNamespace("msprop", "urn:schemas-microsoft-com:xml-msprop");
			expr.SetContext(namespaceManager);

			XPathNodeIterator result = navigator.Select(expr);
			if (result.Count > 0)
			{
				result.MoveNext();
				return result.Current.ToString();
			}

			return string.Empty;
		}
		private void linkHelpURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			BrowserForm.Open((string)linkHelpURL.Tag);
		}
		#endregion
		#region Drag&Drop
		/// <summary>
		/// Drags inside the tree carry the dragged TreeListNode in the data object; data from
		/// anywhere else gives null.
		/// </summary>
		private static TreeListNode GetDragNode(IDataObject data)
		{
			return data.GetData(typeof(TreeListNode)) as TreeListNode;
		}
		
        private void treeReports_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
			// Cannot drag the root folders
            e.CanDrag = e.Node.Level > 0;
        }
		
		/// <summary>
		/// Allows a move only onto a folder node other than the source's current parent, so
		/// dragging a report onto its own folder shows no-drop. Screen coordinates are converted to
		/// tree client coordinates before the hit test.
		/// </summary>
		private void treeReports_DragOver(object sender, DragEventArgs e)
		{
			Point hit = treeReports.PointToClient(new Point(e.X, e.Y));
			TreeListNode sourceNode = GetDragNode(e.Data);
			TreeListNode targetNode = treeReports.CalcHitInfo(hit).Node;
			if ((sourceNode != null) && (targetNode != sourceNode.ParentNode) && (NodeIsFolder(targetNode)))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

        /// <summary>
        /// Resolves source and target again from the drop point, refuses the drop when the target
        /// already holds an item with the same name, then moves the item on disk. This method only
        /// rewrites Tags; it does not re-parent any nodes.
        /// </summary>
        private void treeReports_DragDrop(object sender, DragEventArgs e)
        {
			// Get the drop information
			Point hit = treeReports.PointToClient(new Point(e.X, e.Y));
			TreeListNode sourceNode = GetDragNode(e.Data);
			TreeListNode targetNode = treeReports.CalcHitInfo(hit).Node;
			
			// Check for duplicates
			if (DuplicateReportExists(targetNode, sourceNode))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			
			bool moveSucceeded = PerformReportMove(targetNode, sourceNode);
			e.Effect = moveSucceeded ? DragDropEffects.Move : DragDropEffects.None;
		}

		/// <summary>
		/// Compares file or folder names, not shown titles, ignoring case, so two reports with
		/// different titles but the same file name count as duplicates.
		/// </summary>
		private static bool DuplicateReportExists(TreeListNode parentNode, TreeListNode node)
		{
			string name = NodeReportName(node);
			foreach (TreeListNode subNode in parentNode.Nodes)
			{
				if (string.Compare(NodeReportName(subNode), name, true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Needs a Tag that holds either a DirectoryInfo or a FileInfo.
		/// </summary>
		private static string NodeReportName(TreeListNode node)
		{
			if (node.Tag is DirectoryInfo)
			{
				return (node.Tag as DirectoryInfo).Name;
			}
			else
			{
				return Path.GetFileName((node.Tag as FileInfo).FullName);
			}
		}
		
		/// <summary>
		/// Moves on disk first, then repoints the Tags; dropping onto a report uses that report's
		/// folder as the destination. Returns false only when the source is neither a report nor a
		/// folder, and a File.Move or Directory.Move failure reaches the drag handler with the Tags
		/// unchanged.
		/// </summary>
		private bool PerformReportMove(TreeListNode targetNode, TreeListNode sourceNode)
		{
			// Handle FILE drag
			if (NodeIsReportFile(sourceNode))
			{
				FileInfo sourceFile = NodeAsReportFile(sourceNode);
				DirectoryInfo oldFolder = NodeAsFolder(sourceNode.ParentNode);
				DirectoryInfo newFolder;
				if (NodeIsFolder(targetNode))
				{
					// Dropped on a folder
					newFolder = NodeAsFolder(targetNode);
				}
				else
				{
					// Dropped on a file, so use file's parent folder
					newFolder = NodeAsFolder(targetNode.ParentNode);
				}
				string destination = Path.Combine(newFolder.FullName, sourceFile.Name);
				System.IO.File.Move(sourceFile.FullName, destination);
				// The Tag must point at the new path, or a later rename or delete would act on the
				// old location.
				sourceNode.Tag = new FileInfo(destination);
				// Refresh cached DirectoryInfo's
				oldFolder.Refresh();
				newFolder.Refresh();
				return true;
			}
			
			// Handle FOLDER drag
			if (NodeIsFolder(sourceNode))
			{
				DirectoryInfo sourceFolder = NodeAsFolder(sourceNode);
				DirectoryInfo newFolder;
				if (NodeIsFolder(targetNode))
				{
					// Dropped on a folder
					newFolder = NodeAsFolder(targetNode);
				}
				else
				{
					// Dropped on a file, so use file's parent folder
					newFolder = NodeAsFolder(targetNode.ParentNode);
				}
				string destination = Path.Combine(newFolder.FullName, sourceFolder.Name);
				Directory.Move(sourceFolder.FullName, destination);
				// Refresh cached DirectoryInfo's
				sourceFolder.Refresh();
				newFolder.Refresh();
				// Moving a folder changes the path of everything beneath it, so every descendant's
				// Tag is rebuilt.
				UpdateFolderNode(sourceNode, destination);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Rewrites the Tags under folderNode recursively so each child keeps its own name below
		/// newPath; e.g. a child 'A.tdr' under a folder moved to 'R\X' becomes 'R\X\A.tdr'. Only
		/// the Tags change; the shown text stays as it is.
		/// </summary>
		private void UpdateFolderNode(TreeListNode folderNode, string newPath)
		{
			folderNode.Tag = new DirectoryInfo(newPath);
			
			// Update children
			foreach (TreeListNode childNode in folderNode.Nodes)
			{
				// Handle FILE child
				if (NodeIsReportFile(childNode))
				{
					childNode.Tag = new FileInfo(Path.Combine(newPath, NodeAsReportFile(childNode).Name));
				}
				// Handle FOLDER child
				if (NodeIsFolder(childNode))
				{
					UpdateFolderNode(childNode, Path.Combine(newPath, NodeAsFolder(childNode).Name));
				}
			}
		}
		#endregion 

		#region Report/Folder Operations
		/// <summary>
		/// On a report, double-click either raises SelectionChanged (SelectionOnly mode) or opens
		/// the file in the main window; folders are ignored by this handler.
		/// </summary>
		private void treeReports_DoubleClick(object sender, EventArgs e)
		{
			if (FocusedNode != null && NodeIsReportFile(FocusedNode))
			{
				if (SelectionOnly)
				{
					ReportSelectionEventHandler selectionChanged = (ReportSelectionEventHandler)Events[selectionChangedEvent];
					if (selectionChanged != null)
					{
						selectionChanged(this, new ReportsManagerControl.ReportSelectionEventArgs(NodeAsReportFile(FocusedNode).FullName));
					}
				}
				else
				{
					Global.MainForm.OpenFile(NodeAsReportFile(FocusedNode).FullName);
				}
			}
		}
		
		private TreeListNode FocusedNode
		{
			get { return treeReports.FocusedNode; }
			set { treeReports.FocusedNode = value; }
		}

		/// <summary>
		/// A node counts as a report only if its Tag is a FileInfo with a .tdr or .xls extension; a
		/// null node gives false.
		/// </summary>
		private static bool NodeIsReportFile(TreeListNode node)
		{
			return (node != null) && (node.Tag is FileInfo && CheckExtension((node.Tag as FileInfo).Extension));
		}

		/// <summary>
		/// Throws instead of returning null, so callers check NodeIsReportFile first.
		/// </summary>
		private static FileInfo NodeAsReportFile(TreeListNode node)
		{
			if (NodeIsReportFile(node))
			{
				return (FileInfo)node.Tag;
			}
			throw new Exception("Node does not contain a .tdr or .xls file");
		}

		private static bool NodeIsFolder(TreeListNode node)
		{
			return (node != null) && node.Tag is DirectoryInfo;
		}

		/// <summary>
		/// Root nodes hold DirectoryInfo Tags too, so NodeAsFolder(node.ParentNode) works for any
		/// report node; for a root folder, ParentNode is null and this throws.
		/// </summary>
		private static DirectoryInfo NodeAsFolder(TreeListNode node)
		{
			if (NodeIsFolder(node))
			{
				return (DirectoryInfo)node.Tag;
			}
			throw new Exception("Node does not contain a report Folder");
		}
		#endregion

		#region Context Menu
		/// <summary>
		/// Delete and Rename are off for root folders (Level 0). For .xls reports, Properties and
		/// Design View are off while Send To stays on; with no focused node, every command that
		/// depends on it is off.
		/// </summary>
		private void popReports_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool enabled = FocusedNode != null;
			bbiDelete.Enabled = (enabled) && (FocusedNode.Level > 0);
			bbiRename.Enabled = (enabled) && (FocusedNode.Level > 0);
			if (NodeIsReportFile(FocusedNode) && NodeAsReportFile(FocusedNode).Extension == ".xls")
			{
				bbiProperties.Enabled = false;
				barButtonDesignView.Enabled = false;
				sendToMenu.Enabled = true;
			}
			else
			{
				bbiProperties.Enabled = (enabled) && NodeIsReportFile(FocusedNode);
				barButtonDesignView.Enabled = (enabled) && NodeIsReportFile(FocusedNode);
				sendToMenu.Enabled = (enabled) && NodeIsReportFile(FocusedNode);
			}
		}

		/// <summary>
		/// Creates the folder directly under CannedReportsDirectory and then rebuilds the whole
		/// tree; an empty or cancelled input (null) does nothing.
		/// </summary>
		private void newRootFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string newName = LineInputForm.Show(Global.ApplicationTitle,
				Global.GetString(typeof(ReportsManagerControl), "Enter name of new root folder"),
				Global.GetString(typeof(ReportsManagerControl), "Untitled"));
			if (newName != null && (newName.Length > 0))
			{
				System.IO.Directory.CreateDirectory(CannedReportsDirectory + "\\" + newName);
				updateSettings();
			}
		}
		
		/// <summary>
		/// Each menu command clears needRestoreFocused, so CloseUp does not move focus back to the
		/// node that was focused before the right-click; the command works on the clicked node and
		/// may move the focus itself.
		/// </summary>
		private void bbiNewFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			needRestoreFocused = false;
			AddNewReportFolder();
		}

		private void bbiNewReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			needRestoreFocused = false;
			AddNewReport();
		}

		private void barButtonAddExistingReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			needRestoreFocused = false;
			AddExistingReport();
		}

		private void bbiDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			needRestoreFocused = false;
			DeleteFocusedNode();
		}

		private void bbiRename_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			needRestoreFocused = false;
			// This only starts the rename; the edit is finished in treeReports_HiddenEditor.
			RenameMode = true;
		}

		private void bbiProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			needRestoreFocused = false;
			if (NodeIsReportFile(FocusedNode))
			{
				if (SelectionOnly)
				{
					ReportSelectionEventHandler selectionChanged = (ReportSelectionEventHandler)Events[selectionChangedEvent];
					if (selectionChanged != null)
					{
						selectionChanged(this, new ReportsManagerControl.ReportSelectionEventArgs(NodeAsReportFile(FocusedNode).FullName));
					}
				}
				else
				{
					// The editor calls RefreshReport back after edits, so the node's title and the
					// details panel match the saved file.
					ReportPropertyEditor propEditor = new ReportPropertyEditor(NodeAsReportFile(FocusedNode), new RefreshReportDelegate(RefreshReport));
					propEditor.Show();
				}
			}
		}

		/// <summary>
		/// Refreshes only when the edited report is still the focused one; FileInfo is compared by
		/// reference, so it must be the same object held in the node's Tag.
		/// </summary>
		private void RefreshReport(FileInfo report)
		{
			if (NodeIsReportFile(FocusedNode) && (NodeAsReportFile(FocusedNode) == report))
			{
				FocusedNode.SetValue(colReport, ReportDisplayName(report));
				RefreshDetailsPanel(report);
			}
		}

		private void barButtonDesignView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The popup menu disables this command for .xls files, but this handler itself checks
			// only NodeIsReportFile.
			if (FocusedNode != null && NodeIsReportFile(FocusedNode))
			{
				ReportDesignerForm newReportDesigner = new ReportDesignerForm();
				newReportDesigner.DoFileOpen(NodeAsReportFile(FocusedNode).FullName);
				Global.MainForm.AddDocument(newReportDesigner);
			}
		}
		#endregion
		#region Report/Folder Commands
		/// <summary>
		/// The target folder is the focused folder or the focused report's folder. Runs the wizard
		/// on a fresh report, and on cancel disposes the designer and the report. Otherwise it
		/// shows the designer and, if a folder was found, saves the report there as
		/// '&lt;title&gt;.tdr' and adds it to the tree; with no focused node the report is only
		/// shown, never saved.
		/// </summary>
		private void AddNewReport()
		{
			TreeListNode parentNode = null;
			DirectoryInfo folder = null;
			string newFolder = null;
			if (FocusedNode != null)
			{
				if (NodeIsFolder(FocusedNode))
				{
					parentNode = FocusedNode;
					folder = NodeAsFolder(FocusedNode);
				}
				else
				{
					parentNode = FocusedNode.ParentNode;
					// Reports sit only under folders, so a report's parent is always a folder
					// node.
					folder = NodeAsFolder(FocusedNode.ParentNode);
				}
				newFolder = folder.FullName;
			}

			XtraReport rpt = new ToadReport();
			DataSet ds = new DataSet();
			ReportDesignerForm newReportDesigner = new ReportDesignerForm();
			string reportName = Global.GetString(typeof(ReportsManagerControl), "ToadDataReport");
			rpt.Name = reportName;
			newReportDesigner.OpenReport(ds, rpt);
			WizardRunner wr = WizardRunner.CreateWizardRunner(rpt, true, false);
			DialogResult res = wr.Run();
			if (res != DialogResult.Cancel)
			{
				Global.MainForm.AddDocument(newReportDesigner);
				newReportDesigner.UpdateDataSource();
				// A Title extended property on the data set, when present, becomes the file name,
				// e.g. Title 'Orders' gives 'Orders.tdr'; otherwise the localized default name is
				// used.
				if (rpt.DataSource != null && (rpt.DataSource as DataSet).ExtendedProperties.Contains("Title"))
				{
					reportName = (rpt.DataSource as DataSet).ExtendedProperties["Title"].ToString();
				}
				reportName += ".tdr";
				if(newFolder != null)
				{
					string fullyQualifiedName = Path.Combine(newFolder, reportName);
					newReportDesigner.DoFileSave(fullyQualifiedName);
					TreeListNode node = AddCannedReportNode(parentNode, new FileInfo(fullyQualifiedName));
					FocusedNode = node;
				}
			}
			else
			{
				newReportDesigner.Dispose();
				rpt.Dispose();
			}
		}
		
		/// <summary>
		/// Copies each chosen file into the target folder under its own name, and silently skips
		/// any that already exist there. A failed copy shows an error for that file and the loop
		/// goes on with the rest; focus ends on the last node added.
		/// </summary>
		private void AddExistingReport()
		{
			if (FocusedNode != null)
			{
				TreeListNode parentNode;
				if (NodeIsFolder(FocusedNode))
				{
					parentNode = FocusedNode;
				}
				else
				{
					parentNode = FocusedNode.ParentNode;
				}

				OpenFileDialog openFileDlg = new OpenFileDialog();
				openFileDlg.Filter = "Report files (*.tdr)|*.tdr|Excel files (*.xls)|*.xls";
				openFileDlg.Multiselect = true;
				openFileDlg.Title = "Add Existing Files";
				if (openFileDlg.ShowDialog() == DialogResult.OK)
				{
					foreach (string reportToAdd in openFileDlg.FileNames)
					{
						try
						{
							// Check for duplicate file name before adding to Report Manager folder
							string[] strArr = reportToAdd.Split('\\');
							// The file name is the text after the last backslash of the selected
							// path, e.g. 'x\Sales.tdr' gives 'Sales.tdr'.
							string sourceName = NodeAsFolder(parentNode).FullName + "\\" + strArr[strArr.Length - 1];
							if (!System.IO.File.Exists(sourceName))
							{
								System.IO.File.Copy(reportToAdd, sourceName);

								TreeListNode node = AddCannedReportNode(parentNode, new FileInfo(sourceName));
								FocusedNode = node;
							}
						}
						catch (Exception ex)
						{
							ConfirmationForm.Show(SystemIcons.Error,
								                  Global.GetString(typeof(ReportsManagerControl), "This file can not be added to the Report Manager ({0}).", ex.Message));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the folder on disk first, then adds its node, focuses it and enters rename mode
		/// at once so the user can replace the generated name.
		/// </summary>
		private void AddNewReportFolder()
		{
			if (FocusedNode != null)
			{
				TreeListNode parentNode;
				DirectoryInfo folder;
				if (NodeIsFolder(FocusedNode))
				{
					parentNode = FocusedNode;
					folder = NodeAsFolder(FocusedNode);
				}
				else
				{
					parentNode = FocusedNode.ParentNode;
					folder = NodeAsFolder(FocusedNode.ParentNode);
				}
				string newFolderName = ReserveNewReportFolder(folder.FullName);
				DirectoryInfo newFolder = folder.CreateSubdirectory(newFolderName);
				TreeListNode node = AddCannedReportFolderNode(parentNode, newFolder);
				FocusedNode = node;
				RenameMode = true;
			}
		}

		/// <summary>
		/// Returns 'New Folder' if that name is free, else the first free 'New Folder (n)' for n
		/// from 2 to 1000; e.g. with 'New Folder' and 'New Folder (2)' present it returns 'New
		/// Folder (3)'. Throws once all 999 numbered names are taken. It only checks names, so the
		/// caller creates the folder right after.
		/// </summary>
		private static string ReserveNewReportFolder(string path)
		{
			string baseName = "New Folder";
			string newName = baseName;
			if (System.IO.Directory.Exists(Path.Combine(path, newName)))
			{
				int count = 2;
				do
				{
					newName = string.Format("{0} ({1})", baseName, count);
					if (!System.IO.Directory.Exists(Path.Combine(path, newName)))
					{
						return newName;
					}
					count++;
				} while (count <= 1000);

				throw new Exception("Endless recursion detected in ReserveNewReportFolder");
			}
			return newName;
		}

		/// <summary>
		/// Deletes on disk after confirmation; deleting a folder removes its whole subtree. Focus
		/// moves to the parent before Remove, so it does not rest on the removed node.
		/// </summary>
		private void DeleteFocusedNode()
		{
			if (NodeIsReportFile(FocusedNode))
			{
				if (ConfirmationForm.Show(Confirmations.DeleteReport,
					ConfirmationButtons.YesNo,
					SystemIcons.Question,
					Global.GetString(typeof(ReportsManagerControl), "Confirmation"),
					Global.GetString(typeof(ReportsManagerControl), "Delete the selected Report file?")) == DialogResult.Yes)
				{
					FileInfo report = NodeAsReportFile(FocusedNode);
					System.IO.File.Delete(report.FullName);
					TreeListNode node = FocusedNode;
					FocusedNode = node.ParentNode;
					treeReports.Nodes.Remove(node);
				}
			}
			else if (NodeIsFolder(FocusedNode))
			{
				if (ConfirmationForm.Show(Confirmations.DeleteFolder,
					ConfirmationButtons.YesNo,
					SystemIcons.Question,
					Global.GetString(typeof(ReportsManagerControl), "Confirmation"),
					Global.GetString(typeof(ReportsManagerControl), "Delete the selected folder and all children?")) == DialogResult.Yes)
				{
					DirectoryInfo folder = NodeAsFolder(FocusedNode);
					Directory.Delete(folder.FullName, true);
					TreeListNode node = FocusedNode;
					FocusedNode = node.ParentNode;
					treeReports.Nodes.Remove(node);
				}
			}
		}
		#endregion
		#region Rename Node Operations
		/// <summary>
		/// Tracks whether the tree is editable for an in-place rename; the setter ignores
		/// assignments of the current value, so entering twice does not reopen the editor.
		/// </summary>
		private bool renameMode = false;
		private bool RenameMode
		{
			get
			{
				return renameMode;
			}
			set
			{
				if (value == renameMode)
				{
					return;
				}
				if (value)
				{
					treeReports.OptionsBehavior.Editable = true;
					treeReports.OptionsView.ShowFocusedFrame = true;
					// Reports show their title, so the editor is started with the real file name,
					// which is what RenameReportNode expects.
					if (NodeIsReportFile(FocusedNode))
					{
						FocusedNode.SetValue(colReport, Path.GetFileName(NodeAsReportFile(FocusedNode).FullName));
					}
					treeReports.ShowEditor();
				}
				else
				{
					treeReports.OptionsBehavior.Editable = false;
					treeReports.OptionsView.ShowFocusedFrame = false;
					treeReports.CloseEditor();
				}

				renameMode = value;
			}
		}

		/// <summary>
		/// newName and nameChanged carry the edit text from EditValueChanged to HiddenEditor;
		/// nameChanged stays false when the editor closes with no change.
		/// </summary>
		string newName;
		bool nameChanged = false;
		
		private void edReport_EditValueChanged(object sender, System.EventArgs e)
		{
			newName = (sender as TextEdit).Text;
			nameChanged = true;
		}

		/// <summary>
		/// Runs when the in-place editor closes. The rename is applied only if the text changed and
		/// is not empty, and the flag is reset for the next edit.
		/// </summary>
		private void treeReports_HiddenEditor(object sender, EventArgs e)
		{
			RenameMode = false;
			if (nameChanged)
			{
				if (newName.Length > 0)
				{
					RenameReportNode(FocusedNode, newName);
				}
			}
			nameChanged = false;
		}
		
		/// <summary>
		/// For reports, adds the original extension unless the new name already ends with it,
		/// ignoring case; e.g. 'Q1' on 'Sales.tdr' becomes 'Q1.tdr'. The file is moved only when
		/// the full path differs ignoring case, so a change of letter case alone does nothing on
		/// disk. On a clash a message is shown and the file keeps its name.
		/// </summary>
		private void RenameReportNode(TreeListNode node, string newName)
		{
			if (NodeIsReportFile(node))
			{
				FileInfo oldFile = NodeAsReportFile(node);
				if (oldFile.Extension == ".tdr")
				{
					if (string.Compare(System.IO.Path.GetExtension(newName), ".tdr", true) != 0)
					{
						newName = newName + ".tdr";
					}
				}
				else if (oldFile.Extension == ".xls")
				{
					if (string.Compare(System.IO.Path.GetExtension(newName), ".xls", true) != 0)
					{
						newName = newName + ".xls";
					}
				}
				string newFileName = Path.Combine(Path.GetDirectoryName(oldFile.FullName), newName);
				if (string.Compare(newFileName, oldFile.FullName, true) != 0)
				{
					if (System.IO.File.Exists(newFileName))
					{
						ConfirmationForm.Show(ConfirmationButtons.OK,
							SystemIcons.Exclamation,
							Global.GetString(typeof(ReportsManagerControl), "Duplicate Entry"),
							Global.GetString(typeof(ReportsManagerControl), "A file named '{0}' already exists", new object[] {newName})
						);
					}
					else
					{
						System.IO.File.Move(oldFile.FullName, newFileName);
						node.Tag = new FileInfo(newFileName);
					}
				}
				// Always resets the text from the Tag, which also replaces the raw file name that
				// RenameMode put into the cell with the shown title.
				node.SetValue(colReport, ReportDisplayName(NodeAsReportFile(node)));
			}
			else
			{
				DirectoryInfo oldFolder = NodeAsFolder(node);
				// A folder takes newName as given and is placed beside the old folder.
				string newFolder = Path.Combine(Path.GetDirectoryName(oldFolder.FullName), newName);
				if (string.Compare(newFolder, oldFolder.FullName, true) != 0)
				{
					if (System.IO.Directory.Exists(newFolder))
					{
						ConfirmationForm.Show(ConfirmationButtons.OK,
							SystemIcons.Exclamation,
							Global.GetString(typeof(ReportsManagerControl), "Duplicate Entry"),
							Global.GetString(typeof(ReportsManagerControl), "A folder named '{0}' already exists", new object[] {newName})
						);
					}
					else
					{
						Directory.Move(oldFolder.FullName, newFolder);
						UpdateFolderNode(node, newFolder);
					}
					node.SetValue(colReport, Path.GetFileName(newFolder));
				}
			}
		}
		
		#endregion
		/// <summary>
		/// needRestoreFocused and savedFocused let a right-click focus the clicked node for the
		/// popup; if no command is chosen, CloseUp puts the focus back on the node focused before.
		/// </summary>
		bool needRestoreFocused = false;
		TreeListNode savedFocused = null;
		
		/// <summary>
		/// Only a plain right-click on a cell while the tree is idle opens the menu; clicks on
		/// empty space or with modifier keys show nothing.
		/// </summary>
		private void treeReports_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right
				&& ModifierKeys == Keys.None
				&& treeReports.State == TreeListState.Regular)
			{
				TreeListHitInfo hitInfo = treeReports.CalcHitInfo(new Point(e.X, e.Y));
				if (hitInfo.HitInfoType == HitInfoType.Cell)
				{
					savedFocused = treeReports.FocusedNode;
					treeReports.FocusedNode = hitInfo.Node;
					needRestoreFocused = true;
					popReports.ShowPopup(Control.MousePosition);
				}
			}
		}

		private void popReports_CloseUp(object sender, EventArgs e)
		{
			if (needRestoreFocused)
			{
				treeReports.FocusedNode = savedFocused;
			}
		}

		#region Filter support
		/// <summary>
		/// Upper-cases the filter and trims blanks at both ends so matching ignores case; it reads
		/// the editor text again on every call.
		/// </summary>
		private string FilterText
		{
			get { return edFilter.Text.Trim().ToUpper(); }
		}
		
		/// <summary>
		/// Substring match on the full file name, extension included; e.g. filter 'SAL' keeps
		/// 'Sales.tdr' and 'Presales.xls'.
		/// </summary>
		private bool MeetsFilter(FileInfo report)
		{
			if (FilterText.Length == 0)
				return true;
			
			if (report.Name.ToUpper().IndexOf(FilterText) > -1)
				return true;
				
			return false;
		}
		
		/// <summary>
		/// A folder passes if any file at any depth matches, whatever its extension; an empty
		/// folder passes only when no filter is set. It walks the subtree and is called again at
		/// each level of the load.
		/// </summary>
		private bool MeetsFilter(DirectoryInfo folder)
		{
			if (FilterText.Length == 0)
				return true;

			foreach (FileInfo report in folder.GetFiles())
			{
				if (MeetsFilter(report))
					return true;
			}
			foreach (DirectoryInfo subfolder in folder.GetDirectories())
			{
				if (MeetsFilter(subfolder))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Leaving the filter box or pressing Enter applies the filter by rebuilding the tree;
		/// typing alone does not.
		/// </summary>
		private void edFilter_Leave(object sender, System.EventArgs e)
		{
			LoadCannedReports();
		}

		private void edFilter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				LoadCannedReports();
				treeReports.Focus();
				// Marks Enter as handled so the editor does not process it further.
				e.Handled = true;
			}
		}

		private void ExpandAll(bool expanded)
		{
			ExpandAllOperation op = new ExpandAllOperation(expanded);
			treeReports.NodesIterator.DoOperation(op);
		}
		
		#region ExpandAllOperation class
		/// <summary>
		/// Tree operation run on every node through NodesIterator; it changes only nodes not
		/// already in the wanted state.
		/// </summary>
		private sealed class ExpandAllOperation : DevExpress.XtraTreeList.Nodes.Operations.TreeListOperation
		{
			bool expanded;

			public ExpandAllOperation(bool expanded)
			{
				this.expanded = expanded;
			}

			public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node) 
			{
				if (node.Expanded != expanded)
				{
					node.Expanded = expanded;
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Shows a root folder when its text, with spaces removed and lower-cased, contains the
		/// connection's lower-cased SQL type; e.g. a root 'Abc Sql' becomes 'abcsql' and matches
		/// type 'abc'. The share root is then made visible whatever its name, and only root nodes
		/// are touched.
		/// </summary>
		private void SetNodeVisibility()
		{
			if (Global.CurrentConnection != null)
			{
				// We have a current connection... get current connection's SQL Type
				string sqlType = Global.CurrentConnection.SqlType.ToLower();
				
				// Iterate over the first level nodes in the TreeList control
				foreach (TreeListNode RootNode in treeReports.Nodes)
				{
					// Should match the names of the folders under the
					// Templates\Reports for each product (ex. "Oracle SQL")
					if (RootNode.GetDisplayText(0).Replace(" ", "").ToLower().Contains(sqlType))
					{
						RootNode.Visible = true;
					}
					else
					{
						// Hide the folder if this is not the correct sub-folder for this product's SQL Type
						RootNode.Visible = false;
					}
					
					// Any failure while reading the share setting, such as a null or empty path
					// that DirectoryInfo rejects, is swallowed, so the SQL-type visibility set
					// above stands.
					try
					{
						DirectoryInfo favShare = new DirectoryInfo(Global.Settings.ReportsShareDirectory);
						if (RootNode.GetDisplayText(0).ToLower().Equals(favShare.Name.ToLower()))
						{
							// If we're looking at the Favorites Share, set the Visible attribute
							// so that it is enabled for whichever product(s) referenced it
							RootNode.Visible = true;
						}
					}
					catch
					{ }
				}
			}
			else
			{
				foreach (TreeListNode RootNode in treeReports.Nodes)
				{
					RootNode.Visible = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// Takes focus on any mouse button; moving focus away from the filter box this way fires
		/// edFilter_Leave, which reloads the tree.
		/// </summary>
		private void treeReports_MouseDown(object sender, MouseEventArgs e)
		{
			treeReports.Focus();
		}

		/// <summary>
		/// When the splitter is opened again, the details panel is refreshed for the currently
		/// focused report.
		/// </summary>
		private void splitReports_SplitterStateToggled(object sender, EventArgs e)
		{
			if (!splitReports.IsCollapsed && NodeIsReportFile(FocusedNode))
			{
				RefreshDetailsPanel(NodeAsReportFile(FocusedNode));
			}
		}

		/// <summary>
		/// Blank names are refused, report names must be valid file names (no path separators), and
		/// folder names are checked only against the invalid path characters. Setting Cancel stops
		/// the edit from being accepted.
		/// </summary>
		private void edReport_Validating(object sender, CancelEventArgs e)
		{
			// Simple validation of report name & path
			bool cancel = false;
			if (FocusedNode != null)
			{
				string value = (sender as TextEdit).Text;
				if (value.Trim().Length == 0)
				{
					cancel = true;
				}
				else if (NodeIsReportFile(FocusedNode))
				{
					cancel = ContainsInvalidFileNameChars(value);
				}
				else
				{
					cancel = ContainsInvalidPathChars(value);
				}
			}
			e.Cancel = cancel;
		}

		private static bool ContainsInvalidPathChars(string path)
		{
			char[] invalidChars = Path.GetInvalidPathChars();
			foreach (char ch in invalidChars)
			{
				if (path.IndexOf(ch) > -1)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainsInvalidFileNameChars(string path)
		{
			char[] invalidChars = Path.GetInvalidFileNameChars();
			foreach (char ch in invalidChars)
			{
				if (path.IndexOf(ch) > -1)
				{
					return true;
				}
			}
			return false;
		}

		#region IEditControl and related interfaces
		#region IEditControl Members
		/// <summary>
		/// Most edit commands report false and their Do methods are empty; only close, refresh,
		/// print and, when the menu allows it, rename are offered.
		/// </summary>
		public bool CanCut
		{
			get { return false; }
		}

		public bool CanCopy
		{
			get { return false; }
		}

		public bool CanPaste
		{
			get { return false; }
		}

		public bool CanDelete
		{
			get { return false; }
		}

		public bool CanSaveFile
		{
			get { return false; }
		}

		public bool CanSaveFileAs
		{
			get { return false; }
		}

		public bool CanClose
		{
			get { return true; }
		}

		public bool CanUndo
		{
			get { return false; }
		}

		public bool CanRedo
		{
			get { return false; }
		}

		public bool CanFind
		{
			get { return false; }
		}

		public bool CanReplace
		{
			get { return false; }
		}

		public bool CanRefresh
		{
			get { return true; }
		}

		public bool CanSelectAll
		{
			get { return false; }
		}

		public bool CanPrint
		{
			get { return true; }
		}

		/// <summary>
		/// Follows the popup's Rename state as popReports_BeforePopup last set it, so it reflects
		/// the focused node only as of the last menu opening.
		/// </summary>
		public bool CanRename
		{
			get { return bbiRename.Enabled; }
		}

		public bool IsModified
		{
			get { return false; }
		}

		public bool Passthrough
		{
			get { return false; }
		}

		public string FilterForSave
		{
			get { return null; }
		}

		public string FileName
		{
			get { return null; }
		}

		public void UpdateStatus()
		{}

		public void DoCut()
		{}

		public void DoCopy()
		{}

		public void DoPaste()
		{}

		public void DoDelete()
		{}

		public void DoRename()
		{
			// Goes through the menu handler so needRestoreFocused is cleared just as for a menu
			// click; that handler does not read its null sender and args.
			this.bbiRename_ItemClick(null, null);
		}

		public void DoFileOpen(string @file)
		{}

		public void DoFileSave(string @file)
		{}

		public void DoFileSaveAs(string @file)
		{}

		public void DoUndo()
		{}

		public void DoRedo()
		{}

		public void DoFind()
		{}

		public void DoFindNext()
		{}

		public void DoReplace()
		{}

		public void DoRefresh()
		{
			LoadCannedReports();
		}

		public void DoSelectAll()
		{}

		public void DoPrint(bool prompt)
		{
			PrintServices.PrintDevExPrintable(treeReports);
		}

		public void DoPrintPreview()
		{
			DoPrint(true);
		}

		public System.Drawing.Printing.PrintDocument GetPrintDocument()
		{
			return null;
		}
		#endregion

		#region IDocumentCallback Members

		public event EventHandler StatusChanged
		{
			// No status changes are raised, so add and remove do nothing.
			add { }
			remove { }
		}

		#endregion
		#endregion

		/// <summary>
		/// Returns true at once if the reports directory exists; otherwise copies the installed
		/// templates from TemplatesDirectory\Reports into it.
		/// </summary>
		public static bool InitializeCannedReports()
		{
			if (Directory.Exists(CannedReportsDirectory))
			{
				return true;
			}

			return MigrateCannedReports(Global.TemplatesDirectory+@"\Reports", CannedReportsDirectory);
		}

		public static void MigrateCannedReports(string sourceFolder)
		{
			MigrateCannedReports(sourceFolder, CannedReportsDirectory);
		}

		/// <summary>
		/// Loads or creates the manifest, builds the full item list up front, then lets the
		/// progress dialog call DoStep once per item. yesToAll is reset to false and noToAll to
		/// true before starting, so on this path canCopyItem keeps any edited target without
		/// asking. The manifest is saved and true returned only if Start returns normally; an
		/// exception propagates after the dialog is disposed.
		/// </summary>
		public static bool MigrateCannedReports(string sourceFolder, string targetFolder)
		{
			bool result = false;

			reportManifest = new XmlDocument();
			reportManifest.XmlResolver = null;
			// The manifest always lives in CannedReportsDirectory, even when targetFolder is
			// elsewhere, and encodeItem likewise keys entries relative to that directory.
			string manifest = Path.Combine(CannedReportsDirectory, "reportManifest.xml");
			if (File.Exists(manifest))
			{
				reportManifest.Load(manifest);
			}
			else
			{
				// A new manifest starts as an XML declaration plus an empty CANNEDREPORTS root,
				// which readManifest and updateManifest search under.
				reportManifest.AppendChild(reportManifest.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\""));
				reportManifest.AppendChild(reportManifest.CreateElement("CANNEDREPORTS"));
			}

			progressDlg = new WinProgressDialog(Global.MainForm.Handle);
			try
			{
				// Static fields carry state into the dialog callbacks, which are static and take
				// no parameters.
				migrationItems = getMigrationItems(sourceFolder, targetFolder);
				total = migrationItems.Count;
				step = 0;
				progressDlg.Title = Global.GetString(typeof(ReportsManagerControl), "Initializing Canned reports...");
				progressDlg.CancelMessage = Global.GetString(typeof(ReportsManagerControl), "Cancelling initialization...");
				progressDlg.Flags = WinProgressDialog.ProgressFlags.Progress
					| WinProgressDialog.ProgressFlags.PointProgress
					| WinProgressDialog.ProgressFlags.AutoTime
					| WinProgressDialog.ProgressFlags.NoCancel;
				progressDlg.Animation = WinProgressDialog.ProgressAnimations.File
					| WinProgressDialog.ProgressAnimations.FillBackwards
					| WinProgressDialog.ProgressAnimations.Fade;
				progressDlg.Total = (uint)total;
				progressDlg.Complete = (uint)step;
				progressDlg.UserCancelled += new WinProgressDialog.UserCancelledHandler(progressDlg_OnUserCancelled);
				progressDlg.BeforeProgressUpdate += new WinProgressDialog.BeforeProgressUpdateHandler(progressDlg_OnBeforeProgressUpdate);
				WinProgressDialog.ProgressOperationCallback doStep = new WinProgressDialog.ProgressOperationCallback(DoStep);
				yesToAll = false;
				noToAll = true;
				progressDlg.Start(doStep);
				reportManifest.Save(manifest);
				result = true;
			}
			finally
			{
				progressDlg.Dispose();
			}
			return result;
		}

		private static void progressDlg_OnUserCancelled(object sender, EventArgs e)
		{}

		/// <summary>
		/// Called before each step to describe item[step]; for a file, the second line shows the
		/// name of the folder that holds it.
		/// </summary>
		private static void progressDlg_OnBeforeProgressUpdate(object sender, EventArgs e)
		{
			if (step < migrationItems.Count)
			{
				if (migrationItems[step].IsFile)
				{
					string folderName = Path.GetFileName(Path.GetDirectoryName(migrationItems[step].Source));
					progressDlg.SetLine(WinProgressDialog.ProgressLines.LineOne, Global.GetString(typeof(ReportsManagerControl), "Copying file..."), true);
					progressDlg.SetLine(WinProgressDialog.ProgressLines.LineTwo, Global.GetString(typeof(ReportsManagerControl), "'{0}' to '{1}'", folderName, folderName), true);
				}
				else
				{
					string folderName = Path.GetFileName(migrationItems[step].Source);
					progressDlg.SetLine(WinProgressDialog.ProgressLines.LineOne, Global.GetString(typeof(ReportsManagerControl), "Creating folder..."), true);
					progressDlg.SetLine(WinProgressDialog.ProgressLines.LineTwo, Global.GetString(typeof(ReportsManagerControl), "'{0}'", folderName), true);
				}
			}
		}

		/// <summary>
		/// Processes the item at step and returns the new count as progress. A file is copied with
		/// overwrite only when canCopyItem allows, and its hash is then written to the manifest; a
		/// folder item is created when missing. getMigrationItems lists each folder before its
		/// files, so the folder exists before they are copied.
		/// </summary>
		private static uint DoStep()
		{
			if (step < migrationItems.Count)
			{
				MigrationItem item = migrationItems[step];
				if (item.IsFile)
				{
					if (canCopyItem(item))
					{
						System.IO.File.Copy(item.Source, item.Target, true);
						updateManifest(item);
					}
				}
				else if (!Directory.Exists(item.Target))
				{
					Directory.CreateDirectory(item.Target);
				}
			}
			step++;
			return (uint)step;
		}

		/// <summary>
		/// Copying is allowed when yesToAll is set, when the target is absent, or when the target's
		/// SHA1 hash, or else its MD5 hash, equals the manifest entry, meaning the target is
		/// unchanged since it was last copied. With no entry, refHash is null and never equals a
		/// hash. Otherwise noToAll refuses; if it is not set, a conflict dialog decides and its To
		/// All choices set the flags for the rest of the run, while Cancel refuses this item only.
		/// </summary>
		private static bool canCopyItem(MigrationItem item)
		{
			bool result;
			if (yesToAll || !System.IO.File.Exists(item.Target))
			{
				return true;
			}

			string refHash = readManifest(item);
			string curHash = computeHash(item.Target, false);
			if (curHash == refHash)
			{
				// The current file has the same content as the manifested
				return true;
			}
			else
			{
				try
				{
					curHash = computeHash(item.Target, true);
					if (curHash == refHash)
					{
						// The current file had the same content as the manifested at some point (legacy MD5 hash)
						return true;
					}
				}
				catch (InvalidOperationException ioe)
				{
					Trace.WriteLine(ioe.ToString());
				}
			}

			if (noToAll)
			{
				return false;
			}

			using (ReportMigrationConflictForm conflictDlg = new ReportMigrationConflictForm(item.Source))
			{
				result = false;
				DialogResult dlgResult = conflictDlg.ShowDialog(Global.MainForm);
				switch (dlgResult)
				{
					case DialogResult.Cancel:
						break;
					case DialogResult.No:
						noToAll = conflictDlg.NoToAll;
						result = false;
						break;
					case DialogResult.Yes:
						yesToAll = conflictDlg.YesToAll;
						result = true;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Each byte is written as uppercase hex without padding, e.g. bytes 0x0A 0xFF give 'AFF';
		/// stored and computed hashes use the same format, so they compare directly.
		/// </summary>
		private static string computeHash(string fileName, bool legacy)
		{
			string result;
			using(System.IO.FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096))
			{
				HashAlgorithm algorithm;
				if (legacy)
				{
					algorithm = new MD5CryptoServiceProvider();
				}
				else
				{
					algorithm = new SHA1CryptoServiceProvider();
				}
				byte[] hashBytes = algorithm.ComputeHash(fileStream);
				StringBuilder hashStrBuiler = new StringBuilder();
				foreach(byte b in hashBytes)
				{
					hashStrBuiler.Append(string.Format("{0:X1}",b));
				}
				result = hashStrBuiler.ToString();
				fileStream.Close();
			}

			return result;
		}

		/// <summary>
		/// Looks up the element that encodeItem names directly under the root and returns its hash
		/// attribute, or null when the file has no entry yet.
		/// </summary>
		private static string readManifest(MigrationItem item)
		{
			string etItem = encodeItem(item);
			string xpath = "/CANNEDREPORTS/"+etItem;
			XmlElement node = (XmlElement)reportManifest.DocumentElement.SelectSingleNode(xpath);
			if (node != null)
			{
				return node.GetAttribute("hash");
			}
			return null;
		}

		/// <summary>
		/// Creates the entry on the first copy and sets its hash from the copied target, so the
		/// manifest records the content as copied.
		/// </summary>
		private static void updateManifest(MigrationItem item)
		{
			string etItem = encodeItem(item);
			string xpath = "/CANNEDREPORTS/"+etItem;
			XmlElement node = (XmlElement)reportManifest.DocumentElement.SelectSingleNode(xpath);
			if (node == null)
			{
				node = reportManifest.CreateElement(etItem);
				reportManifest.DocumentElement.AppendChild(node);
			}
			node.SetAttribute("hash", computeHash(item.Target, false)); // Always use SHA1 on save
		}

		/// <summary>
		/// Turns the target path, relative to CannedReportsDirectory, into an XML element name;
		/// e.g. with root 'R' the target 'R\Sub\A.tdr' becomes the encoded form of 'Sub\A.tdr',
		/// with XmlConvert.EncodeName escaping the characters an element name may not hold. trimAt
		/// also skips the separator after the root when the root has no trailing backslash.
		/// </summary>
		private static string encodeItem(MigrationItem item)
		{
			int trimAt = CannedReportsDirectory.Length;
			if (!CannedReportsDirectory.EndsWith("\\"))
			{
				trimAt++;
			}
			string encodedPath = System.Xml.XmlConvert.EncodeName(item.Target.Substring(trimAt));
			return encodedPath;
		}

		/// <summary>
		/// Builds the ordered list: a folder item for targetDir if it does not exist yet, then one
		/// item per file, then the same for each subfolder recursively. Existence is checked while
		/// listing, not while running.
		/// </summary>
		private static List<MigrationItem> getMigrationItems(string sourceDir, string targetDir)
		{
			List<MigrationItem> items = new List<MigrationItem>();

			// Create target folder
			if (!Directory.Exists(targetDir))
			{
				items.Add(new MigrationItem(sourceDir, targetDir, false));
			}

			// Move the files
			string[] files = Directory.GetFiles(sourceDir);
			foreach (string file in files)
			{
				items.Add(new MigrationItem(file, Path.Combine(targetDir, Path.GetFileName(file)), true));
			}

			// Process each sub-folder recursively
			string[] dirs = Directory.GetDirectories(sourceDir);
			foreach (string dir in dirs)
			{
				items.AddRange(getMigrationItems(dir, Path.Combine(targetDir, Path.GetFileName(dir))));
			}

			return items;
		}

		/// <summary>
		/// One unit of migration work: a file copy from Source to Target or, when IsFile is false,
		/// the creation of the Target folder, with Source used only for the progress text.
		/// </summary>
		internal sealed class MigrationItem
		{
			string source;
			string target;
			bool isFile;

			public string Source
			{
				get { return source; }
				set { source = value; }
			}

			public string Target
			{
				get { return target; }
				set { target = value; }
			}

			public bool IsFile
			{
				get { return isFile; }
				set { isFile = value; }
			}

			public MigrationItem(string source, string target, bool isFile)
			{
				this.source = source;
				this.target = target;
				this.isFile = isFile;
			}
		}

		/// <summary>
		/// State shared between MigrateCannedReports and the static dialog callbacks; step is the
		/// index of the next item and also the value reported as progress.
		/// </summary>
		private static WinProgressDialog progressDlg;
		private static int total;
		private static int step;
		private static List<MigrationItem> migrationItems;
		private static XmlDocument reportManifest;
		private static bool yesToAll;
		private static bool noToAll;

		/// <summary>
		/// Defaults lazily to Templates\Reports under the application data directory; assigning
		/// null makes the next read compute that default again.
		/// </summary>
		private static string cannedReportsDirectory = null;
	    
		public static string CannedReportsDirectory
		{
			get
			{
				if (cannedReportsDirectory == null)
				{
					cannedReportsDirectory = Path.Combine(Global.ApplicationDataDirectory, @"Templates\Reports");
				}
				return cannedReportsDirectory;
			}
			set
			{
				cannedReportsDirectory = value;
			}
		}
		
		public static string UserDefinedReportsDirectory
		{
			get
			{
				return FindUserDefinedDir(CannedReportsDirectory);
			}
		}
	    
		// Go through the all directories to find which one is "User-Defined Reports" dir
		private static string FindUserDefinedDir(string rootDir)
		{
			// Searches for a folder named exactly 'User-Defined Reports', going depth-first in
			// enumeration order, so a match deep inside an earlier sibling wins over a direct
			// match in a later one. Returns rootDir itself when there is no match, and the
			// recursive call tells that case apart by comparing the result with its input.
			string userDefinedReportsDir = rootDir;
			bool foundFlag = false;
			string[] subDirs = Directory.GetDirectories(rootDir);
			foreach (string subDir in subDirs)
			{
				if (Path.GetFileName(subDir) == "User-Defined Reports")
				{
					userDefinedReportsDir = subDir;
					foundFlag = true;
					break;
				}
				else if (!foundFlag)
				{
					string found = FindUserDefinedDir(subDir);
					if (found != subDir)
					{
						userDefinedReportsDir = found;
						foundFlag = true;
						break;
					}
				}
			}
			return userDefinedReportsDir;
		}

		private void sendToMenu_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (FocusedNode != null && NodeIsReportFile(FocusedNode))
			{
				FileInfo report = NodeAsReportFile(FocusedNode);
				// Passes the report path and the click args to the shared Send To handler.
				SendToMenu.Send(report.FullName, e);
			}
		}
		void sendToMenu_GetItemData(object sender, EventArgs e)
		{
			// The submenu is built each time its items are requested, with every entry wired to
			// sendToMenu_Click.
			SendToMenu.RenderMenu(sendToMenu, new SendToMenu.SendToItemClick(sendToMenu_Click));
		}

        /// <summary>
        /// This method creates a Toad Data Report.
        /// </summary>
		public static void CreateToadReport()
		{
            // Notifies the document group even when there is no current connection; the report
            // wizard runs only when a connection exists.
            DocumentGroupMonitor.Instance.Notify(DocumentGroupEnum.CurrentReports);


            if (Global.CurrentConnection == null)
            {
                return;
            }

            // AddReport uses a fresh control with no loaded tree, so the new report opens in the
            // designer without being saved into any folder.
            ReportsManagerControl.AddReport();
		}

		#region IConnectionEventSink Members
		void IConnectionEventSink.ConnectionCreatedHandler(object sender, Quest.Toad.Notification.ConnectionEventArgs e)
		{}

		void IConnectionEventSink.ConnectionChangedHandler(object sender, Quest.Toad.Notification.ConnectionEventArgs e)
		{
			// Root visibility is refreshed on a connection change only while a connection exists;
			// the closed handler below shows every root once none is left.
			if (MapValidation.IsAnalystsApp())
			{
				// If this is the Analyst's App, have node visibility be dependent on current/created connection
				if (Global.CurrentConnection != null)
				{
					SetNodeVisibility();
				}
			}
		}
		
		void IConnectionEventSink.ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{}

		void IConnectionEventSink.ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
			if (MapValidation.IsAnalystsApp())
			{
				if (Global.CurrentConnection == null)
				{
					// All nodes should be visible if there is no current connection
					foreach (TreeListNode RootNode in treeReports.Nodes)
					{
						RootNode.Visible = true;
					}
				}
			}
		}
		
		void IConnectionEventSink.ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
		{
		}
		#endregion
	}
}
