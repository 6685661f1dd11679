/*
 * Parses the SQL text in the host editor into a flat list of NavigatorNode entries and shows them
 * as a tree beside the editor. Parse runs when EditorControl is assigned, from the refresh button
 * or menu item, and after a cut. It clears the old span indicators, takes new nodes from
 * SqlParser, marks each node's text span with a NavigatorIndicator, resolves Trl objects for
 * procedures, functions and triggers, and then groups top-level nodes under nodes for "Region"
 * outlining blocks. Only when showNavigator is true does it rebuild the tree. Each tree node's Tag
 * holds its NavigatorNode, and that indicator's range drives caret jumps, tooltips, cut and copy.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor.Indicators;
using Quest.Toad.Util;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using QP5 = Quest.QP5;
using Quest.Toad.Map;
using Quest.Toad.Shortcuts;
using Quest.Toad.Trl;
using Shortcut = Quest.Toad.Shortcuts.Shortcut;

namespace Quest.Toad.Editor
{
	public sealed class NavigatorControl : UserControl
	{
		#region Event Definitions

		/// <summary>
		/// Handlers get the new show flag and the focused NavigatorNode (null when no tree node is
		/// focused).
		/// </summary>
		public delegate void ShowNavigatorChanged(object sender, NavigatorEventArgs e);
		/// <summary>
		/// Static key into the per-instance Events list, so add, remove and raise all find the same
		/// handler chain.
		/// </summary>
		private static readonly object navigatorShowingChangedEvent = new object();

		#endregion

		#region Variables

		/// <summary>
		/// Default binding is Ctrl+F5; in this control the shortcut is only read to add its first
		/// binding's text to the refresh button tooltip.
		/// </summary>
		private static Shortcut parseShortcut = new Shortcut("NavigatorControl.Refresh.Parse", Global.GetString(typeof(NavigatorControl), "Parse the editor contents and update the code navigator"), new DevExpress.XtraBars.BarShortcut(Keys.F5 | Keys.Control));

		private System.ComponentModel.IContainer components;
		private Panel pnlNavigator;
		private Quest.Toad.TreeList.ToadTreeList treeNavigator;
		private DevExpress.XtraTreeList.Columns.TreeListColumn nodeColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListParamTypeColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListParamDirectionColumn;
		private Panel pnlNavHeader;
		private DevExpress.XtraEditors.SimpleButton btnCloseNav;
		private DevExpress.XtraEditors.SimpleButton btnRefreshNav;
		/// <summary>
		/// When false, Parse still rebuilds navigatorList and the indicators but leaves the tree as
		/// it was.
		/// </summary>
		private bool showNavigator = true;
		/// <summary>
		/// Kept in parse order, with the hierarchy given by NavigatorNode.Parent; refreshNavigator
		/// needs every parent to come before its children.
		/// </summary>
		private List<NavigatorNode> navigatorList = new List<NavigatorNode>();
		private GlobalImageListManager globalImageListManager;
		private ToadToolTipController toolTip;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.PopupMenu popNavigator;
		private DevExpress.XtraBars.BarButtonItem bbiExecuteNode;
		private DevExpress.XtraBars.BarButtonItem bbiCutNode;
		private DevExpress.XtraBars.BarButtonItem bbiCopyNode;
		private DevExpress.XtraBars.BarButtonItem bbiRefreshNavigator;
		private DevExpress.XtraBars.BarButtonItem bbiExpandAll;
		private DevExpress.XtraBars.BarButtonItem bbiCollapseAll;

		private EditorControl editorControl;
		/// <summary>
		/// The popup enables Cut only when this is true and the focused node is a complete
		/// statement.
		/// </summary>
		private bool canCut;
		private IConnection connection;
		#endregion

		/// <summary>
		/// Set by mouse enter and leave on the tree; statement tooltips are shown only while it is
		/// true.
		/// </summary>
		private bool overNavigator;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigatorControl));
			this.pnlNavigator = new System.Windows.Forms.Panel();
			this.treeNavigator = new Quest.Toad.TreeList.ToadTreeList();
			this.nodeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListParamTypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListParamDirectionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.toolTip = new Quest.Toad.Controls.ToadToolTipController(this.components);
			this.pnlNavHeader = new System.Windows.Forms.Panel();
			this.btnCloseNav = new DevExpress.XtraEditors.SimpleButton();
			this.btnRefreshNav = new DevExpress.XtraEditors.SimpleButton();
			this.globalImageListManager = new Quest.Toad.Controls.GlobalImageListManager(this.components);
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bbiExecuteNode = new DevExpress.XtraBars.BarButtonItem();
			this.bbiCutNode = new DevExpress.XtraBars.BarButtonItem();
			this.bbiCopyNode = new DevExpress.XtraBars.BarButtonItem();
			this.bbiRefreshNavigator = new DevExpress.XtraBars.BarButtonItem();
			this.bbiExpandAll = new DevExpress.XtraBars.BarButtonItem();
			this.bbiCollapseAll = new DevExpress.XtraBars.BarButtonItem();
			this.popNavigator = new DevExpress.XtraBars.PopupMenu();
			this.pnlNavigator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeNavigator)).BeginInit();
			this.pnlNavHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popNavigator)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlNavigator
			// 
			this.pnlNavigator.Controls.Add(this.treeNavigator);
			this.pnlNavigator.Controls.Add(this.pnlNavHeader);
			resources.ApplyResources(this.pnlNavigator, "pnlNavigator");
			this.pnlNavigator.Name = "pnlNavigator";
			// 
			// treeNavigator
			// 
			this.treeNavigator.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.nodeColumn,
            this.treeListParamTypeColumn,
            this.treeListParamDirectionColumn});
			resources.ApplyResources(this.treeNavigator, "treeNavigator");
			this.treeNavigator.Name = "treeNavigator";
			this.treeNavigator.OptionsBehavior.Editable = false;
			this.treeNavigator.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeNavigator.OptionsView.ShowHorzLines = false;
			this.treeNavigator.OptionsView.ShowIndicator = false;
			this.treeNavigator.OptionsView.ShowVertLines = false;
			this.treeNavigator.ToolTipController = this.toolTip;
			this.treeNavigator.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeNavigator_KeyDown);
			this.treeNavigator.DoubleClick += new System.EventHandler(this.treeNavigator_DoubleClick);
			this.treeNavigator.MouseLeave += new System.EventHandler(this.treeNavigator_MouseLeave);
			this.treeNavigator.MouseEnter += new System.EventHandler(this.treeNavigator_MouseEnter);
			// 
			// nodeColumn
			// 
			this.nodeColumn.AppearanceCell.Options.UseTextOptions = true;
			resources.ApplyResources(this.nodeColumn, "nodeColumn");
			this.nodeColumn.Name = "nodeColumn";
			this.nodeColumn.OptionsColumn.AllowMove = false;
			// 
			// treeListParamTypeColumn
			// 
			resources.ApplyResources(this.treeListParamTypeColumn, "treeListParamTypeColumn");
			this.treeListParamTypeColumn.Name = "treeListParamTypeColumn";
			this.treeListParamTypeColumn.OptionsColumn.ReadOnly = true;
			this.treeListParamTypeColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
			// 
			// treeListParamDirectionColumn
			// 
			resources.ApplyResources(this.treeListParamDirectionColumn, "treeListParamDirectionColumn");
			this.treeListParamDirectionColumn.Name = "treeListParamDirectionColumn";
			this.treeListParamDirectionColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
			// 
			// toolTip
			// 
			this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
			// 
			// pnlNavHeader
			// 
			this.pnlNavHeader.Controls.Add(this.btnCloseNav);
			this.pnlNavHeader.Controls.Add(this.btnRefreshNav);
			resources.ApplyResources(this.pnlNavHeader, "pnlNavHeader");
			this.pnlNavHeader.Name = "pnlNavHeader";
			// 
			// btnCloseNav
			// 
			resources.ApplyResources(this.btnCloseNav, "btnCloseNav");
			this.btnCloseNav.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			this.btnCloseNav.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseNav.Image")));
			this.btnCloseNav.Name = "btnCloseNav";
			this.btnCloseNav.Click += new System.EventHandler(this.btnCloseNav_Click);
			// 
			// btnRefreshNav
			// 
			this.btnRefreshNav.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
			this.btnRefreshNav.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshNav.Image")));
			resources.ApplyResources(this.btnRefreshNav, "btnRefreshNav");
			this.btnRefreshNav.Name = "btnRefreshNav";
			this.btnRefreshNav.Click += new System.EventHandler(this.btnRefreshNav_Click);
			// 
			// barManager1
			// 
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.globalImageListManager.SetGlobalImageList(this.barManager1, ((System.Collections.Specialized.StringCollection)(resources.GetObject("barManager1.GlobalImageList"))));
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiExecuteNode,
            this.bbiCutNode,
            this.bbiCopyNode,
            this.bbiRefreshNavigator,
            this.bbiExpandAll,
            this.bbiCollapseAll});
			this.barManager1.MaxItemId = 7;
			this.barManager1.ToolTipController = this.toolTip;
			// 
			// bbiExecuteNode
			// 
			resources.ApplyResources(this.bbiExecuteNode, "bbiExecuteNode");
			this.bbiExecuteNode.Id = 0;
			this.bbiExecuteNode.ImageIndex = 119;
			this.bbiExecuteNode.Name = "bbiExecuteNode";
			this.bbiExecuteNode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExecuteNode_ItemClick);
			// 
			// bbiCutNode
			// 
			resources.ApplyResources(this.bbiCutNode, "bbiCutNode");
			this.bbiCutNode.Id = 1;
			this.bbiCutNode.ImageIndex = 0;
			this.bbiCutNode.Name = "bbiCutNode";
			this.bbiCutNode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCutNode_ItemClick);
			// 
			// bbiCopyNode
			// 
			resources.ApplyResources(this.bbiCopyNode, "bbiCopyNode");
			this.bbiCopyNode.Id = 2;
			this.bbiCopyNode.ImageIndex = 1;
			this.bbiCopyNode.Name = "bbiCopyNode";
			this.bbiCopyNode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopyNode_ItemClick);
			// 
			// bbiRefreshNavigator
			// 
			resources.ApplyResources(this.bbiRefreshNavigator, "bbiRefreshNavigator");
			this.bbiRefreshNavigator.Id = 4;
			this.bbiRefreshNavigator.ImageIndex = 12;
			this.bbiRefreshNavigator.Name = "bbiRefreshNavigator";
			this.bbiRefreshNavigator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRefreshNavigator_ItemClick);
			// 
			// bbiExpandAll
			// 
			resources.ApplyResources(this.bbiExpandAll, "bbiExpandAll");
			this.bbiExpandAll.Id = 5;
			this.bbiExpandAll.Name = "bbiExpandAll";
			this.bbiExpandAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExpandAll_ItemClick);
			// 
			// bbiCollapseAll
			// 
			resources.ApplyResources(this.bbiCollapseAll, "bbiCollapseAll");
			this.bbiCollapseAll.Id = 6;
			this.bbiCollapseAll.Name = "bbiCollapseAll";
			this.bbiCollapseAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCollapseAll_ItemClick);
			// 
			// popNavigator
			// 
			this.popNavigator.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExecuteNode),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCutNode, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopyNode),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRefreshNavigator, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExpandAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCollapseAll)});
			this.popNavigator.Manager = this.barManager1;
			this.popNavigator.Name = "popNavigator";
			this.popNavigator.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popNavigator_BeforePopup);
			// 
			// NavigatorControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlNavigator);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "NavigatorControl";
			this.pnlNavigator.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeNavigator)).EndInit();
			this.pnlNavHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popNavigator)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The shared image list and the popup binding are set after InitializeComponent, because
		/// the tree and bar manager exist only from then on.
		/// </summary>
		public NavigatorControl()
		{
			InitializeComponent();

			treeNavigator.SelectImageList = Global.ImageList;
			barManager1.SetPopupContextMenu(treeNavigator, popNavigator);
		}

		#region Properties

		/// <summary>
		/// Setting this parses at once, so the value must be a live EditorControl; Parse reads
		/// Editor, which dereferences this field.
		/// </summary>
		public EditorControl EditorControl
		{
			get { return editorControl; }
			set 
			{ 
				editorControl = value; 

				Parse();
			}
		}

		/// <summary>
		/// May be null; RefreshCodeTrls then clears every node's Trl, and the value is also passed
		/// to SqlParser.
		/// </summary>
		public IConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		public bool CanCut
		{ 
			get { return canCut; }
			set { canCut = value; }
		}

		public event ShowNavigatorChanged NavigatorShowingChanged
		{ 
			add { Events.AddHandler(navigatorShowingChangedEvent, value); } 
			remove { Events.RemoveHandler(navigatorShowingChangedEvent, value); } 
		}

		/// <summary>
		/// The setter hides nothing itself; it raises NavigatorShowingChanged on every assignment,
		/// even with an unchanged value, and setting true does not rebuild the tree.
		/// </summary>
		public bool ShowNavigator
		{
			get { return showNavigator; }
			set 
			{ 
				showNavigator = value;

				ShowNavigatorChanged handler = ((ShowNavigatorChanged)(Events[navigatorShowingChangedEvent]));
				if ( handler != null )
					handler(this, new NavigatorEventArgs(showNavigator, FocusedNavigatorNode));
			}
		}

		private SyntaxEditor Editor
		{
			get 
			{
				return editorControl.Editor;
			}
		}

		/// <summary>
		/// Checks installed platforms in a fixed order (MySQL, SQL Server, Oracle, DB2) and falls
		/// back to mySQL; its string form picks SqlParser's dialect.
		/// </summary>
		private static Quest.QP5.Language QP5DefaultLanguage
		{
			get
			{
				if (Quest.Toad.Map.MapValidation.InstalledPlatforms.MySQLInstalled)
					return QP5.Language.mySQL;
				else if (Quest.Toad.Map.MapValidation.InstalledPlatforms.SQLServerInstalled)
					return QP5.Language.SqlServer;
				else if (Quest.Toad.Map.MapValidation.InstalledPlatforms.OracleInstalled)
					return QP5.Language.Oracle;
				else if (Quest.Toad.Map.MapValidation.InstalledPlatforms.DB2Installed)
					return QP5.Language.DB2;
				else
					return QP5.Language.mySQL;
			}
		}
		#endregion

		private void Parse()
		{
			// Case-sensitive check: a language key without "SQL" returns before anything is
			// cleared, so the previous indicators and tree stay.
			if (Editor.Document.Language.Key.IndexOf("SQL") == -1)
				return;

			Parsers.SqlParser parser = new Parsers.SqlParser(connection, QP5DefaultLanguage.ToString(), editorControl.Encoding);
			// Old indicators are cleared first so repeated parses do not pile up spans in the
			// editor.
			clearNavigatorIndicators();
			
			navigatorList = parser.Parse(Editor.Document.Text);
			foreach(NavigatorNode n in navigatorList)
				n.Indicator = AddNavigatorIndicator(n.Offset, n.Length);
			// Runs before region nodes are added, so only parser nodes get a Trl resolved here.
			RefreshCodeTrls();
			
			// add regions to the navigator
			foreach(OutliningNode on in Editor.Document.Outlining.RootNode)
			{
				// Example: a region spanning 100–400 takes a top-level node at 120 with length 30
				// (ends at 150), but not one at 300 with length 150 (ends at 450), which stays
				// top-level.
				if (on.ParseData.Key == "Region")
				{
					// Fills CollapsedText, which becomes the region node's displayed name.
					Editor.Document.Language.SetOutliningNodeCollapsedText(on);
					NavigatorIndicator indicator = AddNavigatorIndicator(on.StartOffset, on.EndOffset - on.StartOffset);
					NavigatorNode nn = new NavigatorNode(Quest.Toad.Util.Global.GetString(typeof(NavigatorControl), "Region"), indicator);
					nn.Name = on.CollapsedText;
					nn.ImageIndex = 263;
					
					int nIndex = -1;
					foreach(NavigatorNode node in navigatorList)
						if (node.Parent == null &&
							node.Indicator.TextRange.StartOffset >= on.StartOffset &&
							node.Indicator.TextRange.StartOffset + node.Indicator.TextRange.Length <= on.EndOffset)
						{
							node.Parent = nn;
							// The region is inserted at its first child's index, so it comes
							// before its children as refreshNavigator requires.
							if (nIndex == -1)
								nIndex = navigatorList.IndexOf(node);
						}

					// A region that contains no top-level node is appended at the end of the list.
					if (nIndex > -1)
						navigatorList.Insert(nIndex, nn);
					else
						navigatorList.Add(nn);
				}
			}
			
			// refresh the navigator
			if (showNavigator)
				refreshNavigator(navigatorList);
		}


		/// <summary>
		/// Clamps the span into the document: with length 100, offset 120 and length 10 become
		/// offset 99 and length 1.
		/// </summary>
		private NavigatorIndicator AddNavigatorIndicator(int offset, int length)
		{
			if (offset >= Editor.Document.Length)
				offset = Editor.Document.Length - 1;
			if (offset + length > Editor.Document.Length)
				length = Editor.Document.Length - offset;

			NavigatorIndicator indicator = (NavigatorIndicator)EditorControl.AddSpanIndicator(
				new NavigatorIndicator(), offset, length);

			return indicator;
		}

		/// <summary>
		/// The tree is rebuilt from scratch inside BeginUpdate, and EndUpdate runs in finally so an
		/// exception cannot leave the tree frozen.
		/// </summary>
		private void refreshNavigator(List<NavigatorNode> navigatorList)
		{
			treeNavigator.BeginUpdate();
			try
			{
				treeNavigator.Nodes.Clear();

				foreach(NavigatorNode n in navigatorList)
				{
					// findParentNode only searches nodes appended so far, so a parent listed after
					// its child would leave the child at root.
					TreeListNode node = 
					treeNavigator.AppendNode(new object[] {n.Caption}, findParentNode(n));
					node.ImageIndex = n.ImageIndex;
					node.SelectImageIndex = n.ImageIndex;
					// Tag links each row back to its NavigatorNode; navigation, tooltips,
					// FocusedNavigatorNode and parent lookup all read it.
					node.Tag = n;
					node[treeListParamTypeColumn] = n.ParameterType;
					node[treeListParamDirectionColumn] = n.ParameterDirection;
				}

				if (treeNavigator.Nodes.Count > 0)
				{
					treeNavigator.FocusedNode = treeNavigator.Nodes[0];
					treeNavigator.ExpandAll();
				}
			}
			finally
			{
				treeNavigator.EndUpdate();
			}
		}

		/// <summary>
		/// Returns null for a node without Parent, which makes AppendNode add it at root level.
		/// </summary>
		private TreeListNode findParentNode(NavigatorNode navNode)
		{
			TreeListFindParentNodeOperation op = new TreeListFindParentNodeOperation(navNode);

			// using TreeListNodeIterator differs from using iterative algorithms because its iteration can be interrupted.
			// Property "CanContinueIteration" define when TreeListNodeIterator has to continue\interrupt iteration.
			// Parameter "node" is a TreeListNode that is being iterated right now.
			treeNavigator.NodesIterator.DoOperation(op);
			return op.Result;
		}

		/// <summary>
		/// Compares Tag with Parent by reference and stops the walk once a match is found or when
		/// there is no Parent to look for.
		/// </summary>
		internal sealed class TreeListFindParentNodeOperation : TreeListOperation
		{
			private NavigatorNode navNode;
			private TreeListNode result;

			public TreeListFindParentNodeOperation(NavigatorNode navNode)
			{
				this.navNode = navNode;
			}

			public override void Execute(TreeListNode node)
			{
				// finding needed tag
				if (node.Tag == navNode.Parent)
					result = node;
			}

			// condition when TreeListNodeIterator has to continue\interrupt iteration
			public override bool CanContinueIteration(TreeListNode node)
			{
				return (navNode.Parent != null && result == null);
			}

			public TreeListNode Result
			{
				get { return result;}
			}
		}

		private void clearNavigatorIndicators()
		{
			// Removes only spans filed under NavigatorIndicator's key, leaving other indicators in
			// the editor alone.
			EditorControl.ClearSpanIndicators(NavigatorIndicator.NameKey);
		}

		private void focusNavigatorIndicator(NavigatorIndicator indicator)
		{
			// Scrolls to the indicator's line and then puts the caret on its start; any exception
			// is swallowed, so a stale range simply does nothing.
			try
			{
				DocumentPosition position = Editor.Document.OffsetToPosition(indicator.TextRange.StartOffset);
				Editor.SelectedView.GoToLine(position.Line);
				Editor.Caret.Offset = indicator.TextRange.StartOffset;
			}
			catch 
			{
				// if navigator backing file is changed current parsing is incorrect
			}
		}

		private void focusNavigatorIndicator(NavigatorIndicator indicator, bool setFocusToEditor)
		{
			focusNavigatorIndicator(indicator);

			// Editor focus is optional so callers can move the caret without leaving the tree.
			if(setFocusToEditor)
			Editor.Focus();
		}

		private NavigatorNode FocusedNavigatorNode
		{
			get 
			{ 
				if (treeNavigator.FocusedNode == null)
					return null;
				else
					return (NavigatorNode)treeNavigator.FocusedNode.Tag;
			}
		}

		/// <summary>
		/// Example: with three name parts, "a.b.c" gives schema a, database b and name c. With two
		/// parts, the first becomes the database link name under the "sqlserver" scheme and the
		/// database name otherwise.
		/// </summary>
		private void RefreshCodeTrls()
		{
			String schemaName, databaseName, databaseLinkName;
			foreach (NavigatorNode node in navigatorList)
			{
				// Without a connection, and for batches or incomplete statements, Trl is cleared;
				// an empty name, another chunk type or an unresolved type name skip the node and
				// leave its Trl as it was.
				if (connection == null || node.IsBatch || !node.IsCompleteStatement)
				{
					node.Trl = null;
					continue;
				}
					
				String trlTypeName = String.Empty;
				String name = node.Name;
				databaseLinkName = String.Empty;
				// The schema starts as the connection default and is replaced only by a three-part
				// name.
				schemaName = connection.DefaultSchema;
				databaseName = String.Empty;

				if (name.Length> 0)
				{
					Quest.Toad.Trl.TrlScheme scheme = Quest.Toad.Trl.TrlScheme.SchemeHandler(Quest.Toad.Trl.TrlParser.GetScheme(connection.TypeTrl));

					// We only check for procedure, function, and triggers so far
					switch (node.ChunkType)
					{
						case QP5.ChunkTypes.Procedure:
							trlTypeName = scheme.ResolveTrlName(connection, ToadObjectType.Procedure);
							break;
						case QP5.ChunkTypes.Function:
							trlTypeName = scheme.ResolveTrlName(connection, ToadObjectType.Function);
							break;
						case QP5.ChunkTypes.Trigger:
							trlTypeName = scheme.ResolveTrlName(connection, ToadObjectType.Trigger);
							break;
						default:
							continue;
					}

					if (trlTypeName == null)
						continue;

					ArrayList list = EditorParser.ParseObjectName(name, scheme);
					if (list.Count >= 3)
					{
						schemaName = (string)list[0];
						databaseName = (string)list[1];
						name = (string)list[2];
					}
					else if (list.Count == 2)
					{
						if (Quest.Toad.Trl.TrlParser.GetScheme(connection.TypeTrl) == "sqlserver")
							databaseLinkName = (string)list[0];
						else
							databaseName = (string)list[0];
						name = (string)list[1];
					}
					// With no database known, lists database objects and takes Extra[0] from the
					// first one whose Name equals the schema name.
					if (databaseName == null || databaseName.Length == 0)
					{
						// Try to find the database containing the object using the name as a filter
						String databaseTypeName = scheme.ResolveTrlName(connection, ToadObjectType.Database);
						if (databaseTypeName != null && databaseTypeName.Length > 0)
						{
							Quest.Toad.Trl.TrlCollection objects = Quest.Toad.Trl.TrlScheme.ListTypes(EditorSettings.Instance.ApplyBrowserFilters, connection, databaseTypeName, null);
							foreach (Quest.Toad.Trl.ITrl object_ in objects)
							{
								if (String.Compare(object_.Name, schemaName) == 0)
								{
									Quest.Toad.Trl.TrlParser parser = new Quest.Toad.Trl.TrlParser(object_);
									if (parser.Extra != null && parser.Extra.Length > 0 && parser.Extra[0] != null && parser.Extra[0].Length > 0)
									{
										databaseName = parser.Extra[0];
										break;
									}
								}
							}
						}
					}
					if (trlTypeName.Length > 0)
						node.Trl = Quest.Toad.Trl.TrlScheme.CreateTrl(trlTypeName, schemaName, name, databaseName, databaseLinkName, connection);
					else node.Trl = null;
				}
			}
		}

		/// <summary>
		/// Rows whose Tag is not a NavigatorNode are ignored.
		/// </summary>
		private void navigateIntoEditor(TreeListNode node)
		{
			if(node != null)
			{
				if (node.Tag is NavigatorNode)
					focusNavigatorIndicator(((NavigatorNode)node.Tag).Indicator as NavigatorIndicator, true);
			}
		}

		//============= control events ================

		#region TreeList Events


		private void treeNavigator_DoubleClick(object sender, System.EventArgs e)
		{
			// The mouse position is hit-tested, so a double-click off any row yields a null node
			// and does nothing.
			Point clickPos = treeNavigator.PointToClient(Control.MousePosition);
			TreeListHitInfo hitInfo = treeNavigator.CalcHitInfo(clickPos);
			navigateIntoEditor(hitInfo.Node);
		}

		private void treeNavigator_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
				navigateIntoEditor(treeNavigator.FocusedNode);
		}

		private void treeNavigator_MouseLeave(object sender, EventArgs e)
		{
			overNavigator = false;
		}

		private void treeNavigator_MouseEnter(object sender, EventArgs e)
		{
			overNavigator = true;
		}

		#endregion

		#region ToolTip Events

		private String textOfNavigatorIndicator(NavigatorIndicator indicator)
		{
			// An empty string comes back when there is no indicator or its start offset is
			// negative.
			if (indicator != null)
				if (indicator.TextRange.StartOffset > -1)
					return Editor.Document.GetText().Substring(indicator.TextRange.StartOffset, indicator.TextRange.Length);

			return "";
		}

		private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == treeNavigator && overNavigator)
			{
				ToolTipControlInfo info = null;

				TreeListHitInfo hitInfo = treeNavigator.CalcHitInfo(e.ControlMousePosition);
				if (hitInfo.Node != null && hitInfo.Node.Tag is NavigatorNode)
				{
					NavigatorIndicator indicator = ((NavigatorNode)hitInfo.Node.Tag).Indicator as NavigatorIndicator;

					//show statement text
					String s = expandTabs(textOfNavigatorIndicator(indicator));
					// Tabs are expanded before the 500-character cut, so the limit counts the
					// spaces that replace them.
					if (s.Length > 500)
						s = s.Substring(0, 500) + "\n...";

					info = new ToolTipControlInfo(hitInfo.Node, s);
				}

				// Info stays null when the mouse is not over a node row, so no tooltip is shown.
				e.Info = info;
			}
			else if (e.SelectedControl == btnRefreshNav)
			{
				// Adds the first shortcut binding in parentheses, such as "tip (Ctrl+F5)", when
				// one exists.
				String tip = Global.GetString(typeof(NavigatorControl), "Parse Editor and refresh Code Navigator");
				if (parseShortcut.Bindings.Count > 0)
				{
					Shortcut.Binding b = (Shortcut.Binding)parseShortcut.Bindings[0];
					String shortcutText = b.Shortcut.ToString();
					tip = string.Format("{0} ({1})", tip, shortcutText);
				}
				e.Info = new ToolTipControlInfo(btnRefreshNav, tip);
			}
		}

		#endregion

		//======================================

		#region help functions

		private static string expandTabs(string val)
		{
			// Each tab becomes CharsInTab spaces; with 4, "\tx" becomes "    x".
			return val.Replace("\t", "".PadRight(EditorSettings.Instance.CharsInTab, ' '));
		}

		#endregion

		#region Event handler
		
		private void btnRefreshNav_Click(object sender, EventArgs e)
		{
			Parse();
		}

		private void btnCloseNav_Click(object sender, EventArgs e)
		{
			// Only raises the change through the property; the subscribers decide what to hide.
			ShowNavigator = false;
		}

		/// <summary>
		/// The popup always disables this item, so it is never clicked.
		/// </summary>
		void bbiExecuteNode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		void bbiCutNode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (editorControl != null && FocusedNavigatorNode != null)
			{
				CommonIndicator indicator = FocusedNavigatorNode.Indicator;
				// The node's own range is selected and cut through the editor, then the text is
				// reparsed because the later offsets have shifted.
				Editor.SelectedView.Selection.SelectRange(indicator.TextRange.StartOffset, indicator.TextRange.Length);
				editorControl.DoCut();
				Parse();
			}
		}

		void bbiCopyNode_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (editorControl != null && FocusedNavigatorNode != null)
			{
				String s = 
					editorControl.Editor.Document.GetText().Substring(
					FocusedNavigatorNode.Indicator.TextRange.StartOffset,
					FocusedNavigatorNode.Indicator.TextRange.Length);
				if (!string.IsNullOrEmpty(s))
					Clipboard.SetDataObject(s, true);
			}
		}

		// Refresh Code Navigator
		void bbiRefreshNavigator_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Parse();
		}

		void ExpandAll(bool expanded)
		{
			// Walks every tree node and sets Expanded only where it differs.
			ExpandAllOperation op = new ExpandAllOperation(expanded);
			treeNavigator.NodesIterator.DoOperation(op);
		}

		private sealed class ExpandAllOperation : TreeListOperation
		{
			private bool expanded;

			public ExpandAllOperation(bool expanded)
			{
				this.expanded = expanded;
			}

			public override void Execute(TreeListNode node)
			{
				if (node.Expanded != expanded)
					node.Expanded = expanded;
			}
		}


		void bbiExpandAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ExpandAll(true);
		}

		void bbiCollapseAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ExpandAll(false);
		}

		void popNavigator_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cut and Copy need a focused node that is a complete statement; Cut also needs
			// canCut.
			bool canEdit = FocusedNavigatorNode != null && FocusedNavigatorNode.IsCompleteStatement;

			bbiExecuteNode.Enabled = false;
			bbiCutNode.Enabled = canCut && canEdit;
			bbiCopyNode.Enabled = canEdit;
		}

		#endregion
	}
}
