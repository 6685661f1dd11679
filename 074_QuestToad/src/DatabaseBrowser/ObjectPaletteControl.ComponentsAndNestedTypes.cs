/*
 * Holds the teardown, designer layout and helper types of the object palette, plus the static
 * state behind the expand animation. Dispose detaches outside hooks and tears down owned parts in
 * order. InitializeComponent builds the selectors, tree, column list, tabs and timers. The nested
 * types let tree nodes act as dictionary keys, present extra palette tabs as trls, and snapshot
 * node subtrees so they can be rebuilt later. A static dictionary is shared by every instance and
 * guarded by its own lock. It records which nodes currently show the animated expanding caption
 * and keeps their original text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTabbedMdi;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using NJFLib;

using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Help;
using Quest.Toad.Notification;
using Quest.Toad.ObjectDetails;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;
using Quest.Toad.Grid;
using DevExpress.XtraCharts;
using Quest.Toad.Settings;
using System.Xml.Linq;
using Quest.Toad.VersionControl;
using System.Data.Common;

namespace Quest.Toad.DatabaseBrowser
{
	public partial class ObjectPaletteControl : ToolWinControl, IActionExtensible, IConnectionEventSink, IConnectionHierarchyEventSink, ISettingsEventSink, IActionConnection, IConnectionControl, ILocalSchemaContext, IUIInvocationPoint, IEditControl, IEditControlOpen, IHistoryControl, IMessageFilter, IRepositoryHolder, IFocusEventSink
	{
		#region Constants

		/// <summary>
		/// Each of these is a distinct instance used only for its reference identity, so the two
		/// keys can never compare equal to each other.
		/// </summary>
		private static readonly object currentTypeChangedEvent = new object();
		private static readonly object connectionChangedEvent = new object();

		#endregion Constants

		#region Properties

		private void UnsubscribeAllTrlUpdate()
		{
			// Iterates a copy because UnsubscribeFromTrlUpdate may change the subscribed
			// collection while the loop runs.
			foreach (var trl in subscribed.ToArray())
			{
				UnsubscribeFromTrlUpdate(trl);
			}
			// The set is cleared after the loop as well, so no entry survives even if the per-item
			// unsubscribe leaves one in place.
			subscribed.Clear();
		}

		#endregion Properties

		#region Misc methods

		/// <summary>
		/// Returns null both when no node has focus and when the focused node's tag is not an ITrl.
		/// </summary>
		internal ITrl GetFocusedTrl()
		{
			var focusedNode = leftList.List.FocusedNode;
			if (focusedNode == null)
				return null;

			var trl = focusedNode.Tag as ITrl;
			// Returns a clone so callers can hold or change the trl without touching the one
			// stored in the node tag.
			return trl == null ? null : CloneTrl(trl);
		}

		#endregion Misc methods

		#region Event handling

		#region Protected

		/// <summary>
		/// Teardown runs in dependency order: global event and message-filter hooks are dropped
		/// first so no handler fires into a half-disposed control, then node and type trls are
		/// cleared before the controls that show them are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Update subscriptions are dropped before ClearNodes runs further down, so trl
				// updates cannot add nodes to the list while it is being emptied.
				UnsubscribeAllTrlUpdate();
				// The control registered itself as an application-wide message filter; leaving it
				// registered would keep routing every message to a disposed control.
				Application.RemoveMessageFilter(this);
				VersionControl.VersionControlInstance.RepositoryUpdated -= VersionControlInstance_RepositoryUpdated;
				VersionControl.VersionControlInstance.TrlStatusUpdated -= VersionControlInstance_TrlStatusUpdated;
				// The filter context subscription is skipped in design mode, so it is removed only
				// when it can have been added.
				if (!Global.InDesignMode)
				{
					Global.Settings.FilterContext.ContextChanged -= FilterContext_ContextChanged;
				}
				NotificationManager.ConnectionLockedEventHandler -= NotificationManager_ConnectionLockedEventHandler;
				leftList.List.FocusedNodeChanged -= FocusedNodeChanged;
				ClearTypeTrls();
				ClearNodes(leftList.List.Nodes, true, false);
				repositoryGenerator.Dispose();

				// Only tabs that implement IDisposable are disposed; other tabs are left as they
				// are.
				foreach (IObjectPaletteTab tab in extraTabs.Values)
				{
					var trl = tab as IDisposable;
					if (trl != null)
					{
						trl.Dispose();
					}
				}

				var disp = databaseTrl as IDisposable;
				if (disp != null)
				{
					disp.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
				// columnList is disposed explicitly here rather than only through the components
				// container.
				columnList.Dispose();

				// Entries in typeControls may be null and are skipped. The map is cleared
				// afterwards so it keeps no references to disposed controls.
				foreach (var control in typeControls.Values)
				{
					if (control != null)
					{
						control.Dispose();
					}
				}
				typeControls.Clear();
				NotificationManager.RemoveSubscriber(this);

				// The default viewer is either a docked document or a follower control; for a
				// follower the parent container is disposed so no empty host is left behind.
				if (DefaultObjectViewer != null)
				{
					var doc = DefaultObjectViewer as DocumentForm;
					if (doc != null)
					{
						Global.MainForm.CloseDocument(doc);
					}
					else
					{
						var follower = DefaultObjectViewer as ObjectDetailsFollowerControl;
						if ((follower != null) && (follower.Parent != null))
						{
							follower.Parent.Dispose();
						}
					}
				}
			}

			// The base class is disposed in every case, including when disposing is false and none
			// of the steps above ran.
			base.Dispose(disposing);
		}

		#endregion Protected

		#endregion Event handling

		#region Components designer generated code

		/// <summary>
		/// The four timers, the error provider and the persistent repository are created inside the
		/// components container, so the components.Dispose call in Dispose disposes them too. Only
		/// changedFocusTimer gets an interval here (150 ms); updateContentTimer, changedSchemaTimer
		/// and clearPartialTimer are left at the WinForms default of 100 ms. Every BeginInit and
		/// SuspendLayout near the top is matched by EndInit and ResumeLayout at the end, so the
		/// settings in between are applied as one batch. The collapsible splitter hides columnList
		/// when it is collapsed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectPaletteControl));
			this.leftList = new Quest.Toad.DatabaseBrowser.LeftListControl();
			this.schemaList = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.typeList = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.criteriaEdit = new DevExpress.XtraEditors.ButtonEdit();
			this.tabs = new DevExpress.XtraTab.XtraTabControl();
			this.updateContentTimer = new System.Windows.Forms.Timer(this.components);
			this.changedFocusTimer = new System.Windows.Forms.Timer(this.components);
			this.columnList = new Quest.Toad.DatabaseBrowser.ColumnListControl();
			this.changedSchemaTimer = new System.Windows.Forms.Timer(this.components);
			this.clearPartialTimer = new System.Windows.Forms.Timer(this.components);
			this.btnDBFilterDropDown = new DevExpress.XtraEditors.DropDownButton();
			this.btnCriteriaDropDown = new DevExpress.XtraEditors.DropDownButton();
			this.schemaListPanel = new DevExpress.XtraEditors.PanelControl();
			this.criteriaPanel = new DevExpress.XtraEditors.PanelControl();
			this.leftLeftPanel = new DevExpress.XtraEditors.PanelControl();
			this.collapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
			((System.ComponentModel.ISupportInitialize)(this.schemaList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.typeList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.criteriaEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.schemaListPanel)).BeginInit();
			this.schemaListPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.criteriaPanel)).BeginInit();
			this.criteriaPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.leftLeftPanel)).BeginInit();
			this.leftLeftPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
			// 
			// leftList
			// 
			resources.ApplyResources(this.leftList, "leftList");
			this.helpTopicProvider.SetHelpFile(this.leftList, "");
			this.helpTopicProvider.SetHelpTopic(this.leftList, "");
			this.leftList.Name = "leftList";
			// 
			// schemaList
			// 
			resources.ApplyResources(this.schemaList, "schemaList");
			this.helpTopicProvider.SetHelpFile(this.schemaList, "");
			this.helpTopicProvider.SetHelpTopic(this.schemaList, "");
			this.schemaList.Name = "schemaList";
			this.schemaList.Properties.AutoHeight = ((bool)(resources.GetObject("schemaList.Properties.AutoHeight")));
			this.schemaList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("schemaList.Properties.Buttons"))))});
			this.schemaList.Properties.DropDownRows = 24;
			this.schemaList.Properties.PopupSizeable = true;
			this.schemaList.ToolTipController = this.toolTip;
			this.schemaList.SelectedIndexChanged += new System.EventHandler(this.schemaList_SelectedIndexChanged);
			this.schemaList.Leave += new System.EventHandler(this.schemaList_Leave);
			this.schemaList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.schemaList_KeyPress);
			this.schemaList.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.schemaList_QueryPopUp);
			// 
			// typeList
			// 
			resources.ApplyResources(this.typeList, "typeList");
			this.helpTopicProvider.SetHelpFile(this.typeList, "");
			this.helpTopicProvider.SetHelpTopic(this.typeList, "");
			this.typeList.Name = "typeList";
			this.typeList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("typeList.Properties.Buttons"))))});
			this.typeList.Properties.PopupSizeable = true;
			this.typeList.ToolTipController = this.toolTip;
			this.typeList.SelectedIndexChanged += new System.EventHandler(this.TypeListChanged);
			// 
			// criteriaEdit
			// 
			resources.ApplyResources(this.criteriaEdit, "criteriaEdit");
			this.helpTopicProvider.SetHelpFile(this.criteriaEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.criteriaEdit, "Database_Browser\\Filter_Schemas.htm");
			this.criteriaEdit.Name = "criteriaEdit";
			this.criteriaEdit.ToolTipController = this.toolTip;
			this.criteriaEdit.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.criteriaEdit_CustomDisplayText);
			this.criteriaEdit.Leave += new System.EventHandler(this.criteriaEdit_Leave);
			this.criteriaEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.criteriaEdit_KeyPress);
			// 
			// tabs
			// 
			resources.ApplyResources(this.tabs, "tabs");
			this.globalImageListManager.SetGlobalImages(this.tabs, null);
			this.helpTopicProvider.SetHelpFile(this.tabs, "");
			this.helpTopicProvider.SetHelpTopic(this.tabs, "");
			this.tabs.Name = "tabs";
			this.tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TabChanged);
			// 
			// updateContentTimer
			// 
			this.updateContentTimer.Tick += new System.EventHandler(this.updateContentTimer_Tick);
			// 
			// changedFocusTimer
			// 
			this.changedFocusTimer.Interval = 150;
			this.changedFocusTimer.Tick += new System.EventHandler(this.changedFocus_Tick);
			// 
			// columnList
			// 
			resources.ApplyResources(this.columnList, "columnList");
			this.columnList.Connection = null;
			this.helpTopicProvider.SetHelpFile(this.columnList, "");
			this.helpTopicProvider.SetHelpTopic(this.columnList, "");
			this.columnList.InvocationPoint = null;
			this.columnList.Name = "columnList";
			this.columnList.Trl = null;
			// 
			// changedSchemaTimer
			// 
			this.changedSchemaTimer.Tick += new System.EventHandler(this.changedSchemaTimer_Tick);
			// 
			// clearPartialTimer
			// 
			this.clearPartialTimer.Tick += new System.EventHandler(this.clearPartialTimer_Tick);
			// 
			// btnDBFilterDropDown
			// 
			resources.ApplyResources(this.btnDBFilterDropDown, "btnDBFilterDropDown");
			this.globalImageListManager.SetGlobalImages(this.btnDBFilterDropDown, new String[] {
            "ImageList"});
			this.helpTopicProvider.SetHelpFile(this.btnDBFilterDropDown, "");
			this.helpTopicProvider.SetHelpTopic(this.btnDBFilterDropDown, "");
			this.btnDBFilterDropDown.Name = "btnDBFilterDropDown";
			this.btnDBFilterDropDown.ToolTipController = this.toolTip;
			this.btnDBFilterDropDown.Click += new System.EventHandler(this.btnDBFilterDropDown_Click);
			this.btnDBFilterDropDown.ArrowButtonClick += new System.EventHandler(this.btnDBFilterDropDown_ArrowButtonClick);
			// 
			// btnCriteriaDropDown
			// 
			resources.ApplyResources(this.btnCriteriaDropDown, "btnCriteriaDropDown");
			this.globalImageListManager.SetGlobalImages(this.btnCriteriaDropDown, new String[] {
            "ImageList"});
			this.helpTopicProvider.SetHelpFile(this.btnCriteriaDropDown, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCriteriaDropDown, "");
			this.btnCriteriaDropDown.Name = "btnCriteriaDropDown";
			this.btnCriteriaDropDown.ToolTipController = this.toolTip;
			this.btnCriteriaDropDown.Click += new System.EventHandler(this.btnCriteriaDropDown_Click);
			this.btnCriteriaDropDown.ArrowButtonClick += new System.EventHandler(this.btnCriteriaDropDown_ArrowButtonClick);
			// 
			// schemaListPanel
			// 
			this.schemaListPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.schemaListPanel.Controls.Add(this.schemaList);
			this.schemaListPanel.Controls.Add(this.btnDBFilterDropDown);
			resources.ApplyResources(this.schemaListPanel, "schemaListPanel");
			this.helpTopicProvider.SetHelpFile(this.schemaListPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.schemaListPanel, "");
			this.schemaListPanel.Name = "schemaListPanel";
			// 
			// criteriaPanel
			// 
			this.criteriaPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.criteriaPanel.Controls.Add(this.criteriaEdit);
			this.criteriaPanel.Controls.Add(this.btnCriteriaDropDown);
			resources.ApplyResources(this.criteriaPanel, "criteriaPanel");
			this.helpTopicProvider.SetHelpFile(this.criteriaPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.criteriaPanel, "");
			this.criteriaPanel.Name = "criteriaPanel";
			// 
			// leftLeftPanel
			// 
			this.leftLeftPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.leftLeftPanel.Controls.Add(this.leftList);
			this.leftLeftPanel.Controls.Add(this.collapsibleSplitter);
			this.leftLeftPanel.Controls.Add(this.columnList);
			resources.ApplyResources(this.leftLeftPanel, "leftLeftPanel");
			this.helpTopicProvider.SetHelpFile(this.leftLeftPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.leftLeftPanel, "");
			this.leftLeftPanel.Name = "leftLeftPanel";
			// 
			// collapsibleSplitter
			// 
			this.collapsibleSplitter.AnimationDelay = 20;
			this.collapsibleSplitter.AnimationStep = 20;
			this.collapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.collapsibleSplitter.ControlToHide = this.columnList;
			resources.ApplyResources(this.collapsibleSplitter, "collapsibleSplitter");
			this.collapsibleSplitter.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter, "");
			this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter, "");
			this.collapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
			this.collapsibleSplitter.Name = "collapsibleSplitter";
			this.collapsibleSplitter.TabStop = false;
			this.collapsibleSplitter.UseAnimations = false;
			this.collapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.XP;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// ObjectPaletteControl
			// 
			this.Controls.Add(this.leftLeftPanel);
			this.Controls.Add(this.tabs);
			this.Controls.Add(this.typeList);
			this.Controls.Add(this.criteriaPanel);
			this.Controls.Add(this.schemaListPanel);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Object_Explorer.htm");
			this.Name = "ObjectPaletteControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.schemaList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.typeList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.criteriaEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.schemaListPanel)).EndInit();
			this.schemaListPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.criteriaPanel)).EndInit();
			this.criteriaPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.leftLeftPanel)).EndInit();
			this.leftLeftPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion Components designer generated code

		#region Classes

		/// <summary>
		/// Wraps a tree node so it can serve as a dictionary key where a null node is a valid key
		/// of its own: two wrappers of null are equal and hash to 0.
		/// </summary>
		private sealed class ParentNode
		{
			#region Variables

			/// <summary>
			/// Must not be reassigned while the wrapper is stored as a key, because GetHashCode is
			/// taken from this field.
			/// </summary>
			public TreeListNode node;

			#endregion Variables

			#region Constructors

			public ParentNode(TreeListNode node)
			{
				this.node = node;
			}

			#endregion Constructors

			#region Methods

			override public bool Equals(Object obj)
			{
				// The cast throws when obj is not a ParentNode, and other.node throws when obj is
				// null; only compare against other ParentNode instances.
				ParentNode other = (ParentNode) obj;

				if (node != null)
					return node.Equals(other.node);

				return other.node == null;
			}

			override public int GetHashCode()
			{
				if (node != null)
					return node.GetHashCode();

				return 0;
			}

			#endregion Methods
		}

		private sealed class SubParentNode
		{
			#region Constructors

			/// <summary>
			/// Trl is not set by the constructor and stays null until it is assigned separately.
			/// </summary>
			public SubParentNode(String full, Boolean autoExpand)
			{
				FullSubFolder = full;
				AutoExpand = autoExpand;
			}

			#endregion Constructors

			#region Properties

			public Boolean AutoExpand { get; set; }
			public String FullSubFolder { get; set; }
			public ITrl Trl { get; set; }

			#endregion Properties
		}

		/// <summary>
		/// Presents an extra palette tab as a trl so it can sit in the tree like a database object.
		/// It has no children of its own, and its Updated event follows the tab's Updated event.
		/// </summary>
		private sealed class ExtraTabTrl : BaseTrl, ITrlImages, ITrlType, ITrlUpdate, IDisposable, ITrlList, ITrlHelpTopic, ICloneable
		{
			#region Events

			#region ITrlUpdate members

			public event EventHandler Updated;

			#endregion ITrlUpdate members

			#endregion Events

			#region Variables

			private ObjectPaletteControl control;
			private IObjectPaletteTab tab;
			private ObjectPaletteTabType tabType;

			#endregion Variables

			#region Constructors

			public ExtraTabTrl(
				ObjectPaletteControl control,
				String location,
				ObjectPaletteTabType tabType,
				IConnection connection,
				IObjectPaletteTab tab) :
				base(location, connection)
			{
				this.tab = tab;
				this.control = control;
				// Both the name and the description are set to the tab's caption for this tab
				// type.
				Description = Name = tab.GetTabCaption(tabType);
				this.tabType = tabType;
				// This subscription is paired with the removal in Dispose; until then, the tab
				// holds a reference to this trl.
				tab.Updated += OnUpdated;
			}

			#endregion Constructors

			#region Properties

			public ObjectPaletteTabType TabType
			{
				get { return tabType; }
			}

			public IObjectPaletteTab Tab
			{
				get { return tab; }
			}

			#endregion Properties

			#region Event handling

			private void OnUpdated(
				Object sender,
				PaletteTabUpdateEventArgs args)
			{
				// A parser is built on every update, so the schema it reports is read from this
				// trl's current location.
				var parser = new TrlParser(this);
				// Server-wide, global and version-control server tabs pass every update on; other
				// tabs pass it on only when the update is for this trl's own schema.
				if ((args.Type == ObjectPaletteTabType.Server) ||
					(args.Type == ObjectPaletteTabType.Global) ||
					(args.Type == ObjectPaletteTabType.VersionControlServer) ||
					(parser.Schema == args.Schema))
				{
					// The event is raised with null arguments, so subscribers must not rely on the
					// event args.
					if (Updated != null)
						Updated(this, null);
				}
			}

			#endregion Event handling

			#region ICloneable Members

			public object Clone()
			{
				// The clone subscribes to the tab again, so each clone must be disposed as well,
				// or the tab keeps it alive.
				return new ExtraTabTrl(control, Location, tabType, Connection, tab);
			}

			#endregion ICloneable Members

			#region IDisposable Members

			/// <summary>
			/// A second call has no further effect, because removing a handler that is not attached
			/// does nothing.
			/// </summary>
			public void Dispose()
			{
				tab.Updated -= OnUpdated;
				// Clearing Updated drops every outside subscriber, so a disposed trl raises no
				// further notifications.
				Updated = null;
			}

			#endregion IDisposable Members

			#region ITrlHelpTopic Members

			/// <summary>
			/// Both help properties return null when the tab does not implement ITrlHelpTopic.
			/// </summary>
			public string HelpTopic
			{
				get
				{
					var trl = tab as ITrlHelpTopic;
					return trl == null ? null : trl.HelpTopic;
				}
			}

			public string HelpFile
			{
				get
				{
					var trl = tab as ITrlHelpTopic;
					return trl == null ? null : trl.HelpFile;
				}
			}

			#endregion ITrlHelpTopic Members

			#region ITrlImages Members

			/// <summary>
			/// The index is asked of the tab on every read rather than stored in this trl.
			/// </summary>
			public int ImageIndex
			{
				get { return tab.GetImageIndex(tabType); }
			}

			public int SelectedImageIndex
			{
				get { return ImageIndex; }
			}

			public int StateImageIndex
			{
				// The value -1 means no state image is shown.
				get { return -1; }
			}

			#endregion ITrlImages Members

			#region ITrlList Members

			/// <summary>
			/// Always returns a new, empty collection. ReadTrl handles ExtraTabTrl before its
			/// ITrlList branch and lets the tab fill the nodes through CreateNodes instead.
			/// </summary>
			public TrlCollection GetTrls()
			{
				return new TrlCollection();
			}

			#endregion ITrlList Members

			#region ITrlType Members

			public bool InSchema
			{
				// Either schema flag puts the tab in a schema; the test is by bit, so combined
				// flag values also count.
				get { return ((tabType & ObjectPaletteTabType.Schema) != 0) || ((tabType & ObjectPaletteTabType.VersionControlSchema) != 0); }
			}

			public string ParentDescription
			{
				get { return null; }
			}

			public string SubFolder
			{
				get { return null; }
			}

			#endregion ITrlType Members

			#region ITrlUpdate Members


			/// <summary>
			/// Because Processing is always false, ReadTrl never treats this trl as still loading
			/// in the background.
			/// </summary>
			public bool Processing
			{
				get { return false; }
			}

			public bool BackgroundProcessing
			{
				get { return false; }
				// The setter discards the value, so the getter keeps returning false.
				set { }
			}

			#endregion ITrlUpdate Members
		}

		/// <summary>
		/// DefaultType is null until it is set, and Types starts out empty.
		/// </summary>
		private sealed class TypeList
		{
			#region Constructors

			public TypeList()
			{
			}

			#endregion Constructors

			#region Variables

			public String DefaultType;
			public List<String> Types = new List<String>();

			#endregion Variables
		}

		private class FocusTrlData
		{
			#region Variables

			public ITrl ConnectionTypeTrl;
			public ITrl NewFocusTrl;
			public TreeListNode CurrentFocus;

			#endregion Variables
		}

		/// <summary>
		/// Takes a snapshot of a tree node and its whole subtree so the nodes can be rebuilt after
		/// the list is cleared or rebuilt.
		/// </summary>
		private sealed class TemporaryNodeData
		{
			#region Constructors

			/// <summary>
			/// The constructor calls itself for each child, so the recursion goes as deep as the
			/// subtree.
			/// </summary>
			public TemporaryNodeData(TreeListNode node)
			{
				// The cast accepts a null value but throws when column 0 holds a value that is not
				// a string.
				Name = (String) node[0];
				// Starts at column 2: column 0 holds the name and column 1 the sibling index that
				// CreateNode computes again. Only non-null extra values are kept, so ExtraColumns
				// stays null when none are set.
				for (int coli = 2; coli < node.TreeList.Columns.Count; coli++)
				{
					Object val = node[coli];
					if (val != null)
					{
						if (ExtraColumns == null)
							ExtraColumns = new Dictionary<String, object>();
						ExtraColumns[node.TreeList.Columns[coli].FieldName] = val;
					}
				}

				ImageIndex = node.ImageIndex;
				SelectedImageIndex = node.SelectImageIndex;
				StateImageIndex = node.StateImageIndex;
				// The tag reference itself is kept, not a copy, so the rebuilt node shares the
				// same trl object as the original.
				Tag = node.Tag;
				// HasChildren is kept apart from the child list, because a collapsed node has no
				// child nodes but still has HasChildren set, so it keeps its expander.
				HasChildren = node.HasChildren;

				if (node.Nodes.Count > 0)
				{
					childNodes = new List<TemporaryNodeData>();
					foreach (TreeListNode childNode in node.Nodes)
					{
						childNodes.Add(new TemporaryNodeData(childNode));
					}
				}
			}

			#endregion Constructors

			#region Methods

			public TreeListNode CreateNode(ToadTreeList list, TreeListNode parentNode)
			{
				// The second column gets the node's position among its new siblings. For example,
				// a node appended under a parent that already has 3 children gets 3.
				TreeListNode newNode = list.AppendNode(
					new Object[] { Name, parentNode != null ? parentNode.Nodes.Count : list.Nodes.Count },
					parentNode);

				if (ExtraColumns != null)
				{
					foreach (var pair in ExtraColumns)
					{
						// Extra values are put back by field name rather than by column position.
						newNode[pair.Key] = pair.Value;
					}
				}

				newNode.StateImageIndex = StateImageIndex;
				newNode.SelectImageIndex = SelectedImageIndex;
				newNode.ImageIndex = ImageIndex;
				newNode.HasChildren = HasChildren;
				newNode.Tag = Tag;

				// Children are rebuilt depth first after the parent's fields are set, so the order
				// of each subtree matches the snapshot.
				if (childNodes != null)
				{
					foreach (TemporaryNodeData subNode in childNodes)
					{
						subNode.CreateNode(list, newNode);
					}
				}
				return newNode;
			}

			#endregion Methods

			#region Variables

			/// <summary>
			/// Stays null when the node had no extra column values.
			/// </summary>
			public Dictionary<string, object> ExtraColumns;
			public Boolean HasChildren;
			public int ImageIndex;
			public String Name;
			public int SelectedImageIndex;
			public int StateImageIndex;
			public Object Tag;

			/// <summary>
			/// Stays null for a node that had no child nodes at the time of the snapshot.
			/// </summary>
			private List<TemporaryNodeData> childNodes;

			#endregion Variables
		}

		#endregion Classes

		#region Fields

		/// <summary>
		/// Shared by every palette instance; access to expandingNodes has to lock this object,
		/// because Dictionary is not thread-safe.
		/// </summary>
		private static readonly Object expandingNodesSyncRoot = new Object();
		/// <summary>
		/// Maps each node that shows the expanding animation to its caption before dots were added.
		/// SetExpanding adds and removes entries, and ExpandingNodesTimerJob keeps appending dots
		/// while the map is not empty.
		/// </summary>
		private static readonly Dictionary<TreeListNode, String> expandingNodes = new Dictionary<TreeListNode, String>();

		#endregion Fields
	}
}
