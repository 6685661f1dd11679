/*
 * A debugger tool window that lists watch expressions in a three-column tree (expression, value,
 * datatype), evaluates them at the current code location, and lets the user add, rename, delete,
 * edit values and expand arrays. The constructor subscribes it to debug notifications, and Dispose
 * unsubscribes it. Dropping text, the add dialog and delete only call DebugClient. Nodes are
 * created, removed or re-evaluated in the WatchAdded, WatchRemoved and WatchChanged handlers. Each
 * row carries a WatchTag linking it to its Watch and last value, and nodeOfWatch finds rows by
 * walking the tree for that tag. LocalWatchesControl is a read-only subclass that rebuilds a list
 * of parameters and locals on every stop or context change.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.Utils.Menu;

using Quest.Toad.Notification;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using IDebugEvents = Quest.Toad.Notification.IDebugEventSink;
using Quest.Toad.Printing;
using System.Drawing.Printing;

namespace Quest.Toad.Debugger {
	/// <summary>
	/// Implements the debug-event sink so it can react to stops, session end and watch changes, and
	/// the edit-control interfaces so the shell's delete, refresh and print commands act on the
	/// tree.
	/// </summary>
	public class WatchesControl : ToolWinControl, IDebugEvents, IEditControl, IEditControlOpen
	{
		public WatchesControl()
		{
			InitializeComponent();
            
            // Set help file
			helpTopicProvider.SetHelpFile(this, "");
			helpTopicProvider.SetHelpTopic(this, "Debugger\\Watches.htm");

			ActiveControl = treeWatches;

            //Subscribe to the event
            NotificationManager.AddSubscriber( this );
        }

		/// <summary>
		/// The subscriber is removed only on explicit disposal (disposing true), pairing the
		/// AddSubscriber call in the constructor.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}

                //UnSubscribe event
                NotificationManager.RemoveSubscriber( this );
            }
			base.Dispose(disposing);

		}

		#region Designer

		private TreeListColumn colExpression;
		private TreeListColumn colValue;
		private ToadTreeList treeWatches;
		private BarManager barManager;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit expressionRepository;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit valueRepository;
		private PopupMenu popWatches;
		private BarButtonItem bbiDeleteWatch;
		private BarButtonItem bbiAddWatch;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colDatatype;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Text shown in the value column when evaluation returns null or there is no stopped
        /// location.
        /// </summary>
        string strUnknown = Global.GetString(typeof(WatchesControl), "<unknown>");

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatchesControl));
			this.treeWatches = new Quest.Toad.TreeList.ToadTreeList();
			this.colExpression = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.expressionRepository = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.valueRepository = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colDatatype = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.barManager = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bbiAddWatch = new DevExpress.XtraBars.BarButtonItem();
			this.bbiDeleteWatch = new DevExpress.XtraBars.BarButtonItem();
			this.popWatches = new DevExpress.XtraBars.PopupMenu();
			((System.ComponentModel.ISupportInitialize)(this.treeWatches)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expressionRepository)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.valueRepository)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popWatches)).BeginInit();
			this.SuspendLayout();
			// 
			// treeWatches
			// 
			this.treeWatches.AllowDrop = true;
			this.treeWatches.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colExpression,
            this.colValue,
            this.colDatatype});
			resources.ApplyResources(this.treeWatches, "treeWatches");
			this.helpTopicProvider.SetHelpFile(this.treeWatches, "");
			this.helpTopicProvider.SetHelpTopic(this.treeWatches, "");
			this.treeWatches.LayoutXml = null;
			this.treeWatches.MenuManager = this.barManager;
			this.treeWatches.Name = "treeWatches";
			this.treeWatches.OptionsBehavior.AutoSelectAllInEditor = false;
			this.treeWatches.OptionsView.ShowIndicator = false;
			this.treeWatches.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.expressionRepository,
            this.valueRepository});
			this.treeWatches.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			this.treeWatches.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeWatches_CellValueChanged);
			this.treeWatches.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.treeWatches_BeforeExpand);
			this.treeWatches.DragOver += new System.Windows.Forms.DragEventHandler(this.treeWatches_DragOver);
			this.treeWatches.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeWatches_DragDrop);
			this.treeWatches.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeWatches_MouseDown);
			this.treeWatches.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeWatches_ShowingEditor);
			// 
			// colExpression
			// 
			resources.ApplyResources(this.colExpression, "colExpression");
			this.colExpression.ColumnEdit = this.expressionRepository;
			this.colExpression.Name = "colExpression";
			this.colExpression.OptionsColumn.AllowMove = false;
			this.colExpression.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// expressionRepository
			// 
			resources.ApplyResources(this.expressionRepository, "expressionRepository");
			this.expressionRepository.Name = "expressionRepository";
			// 
			// colValue
			// 
			resources.ApplyResources(this.colValue, "colValue");
			this.colValue.ColumnEdit = this.valueRepository;
			this.colValue.Name = "colValue";
			this.colValue.OptionsColumn.AllowMove = false;
			this.colValue.OptionsColumn.AllowSort = false;
			// 
			// valueRepository
			// 
			resources.ApplyResources(this.valueRepository, "valueRepository");
			this.valueRepository.Name = "valueRepository";
			// 
			// colDatatype
			// 
			resources.ApplyResources(this.colDatatype, "colDatatype");
			this.colDatatype.Name = "colDatatype";
			// 
			// barManager
			// 
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiAddWatch,
            this.bbiDeleteWatch});
			this.barManager.MaxItemId = 2;
			// 
			// barDockControlTop
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// bbiAddWatch
			// 
			resources.ApplyResources(this.bbiAddWatch, "bbiAddWatch");
			this.bbiAddWatch.Id = 1;
			this.bbiAddWatch.Name = "bbiAddWatch";
			this.bbiAddWatch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddWatch_ItemClick);
			// 
			// bbiDeleteWatch
			// 
			resources.ApplyResources(this.bbiDeleteWatch, "bbiDeleteWatch");
			this.bbiDeleteWatch.Id = 0;
			this.bbiDeleteWatch.Name = "bbiDeleteWatch";
			this.bbiDeleteWatch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDeleteWatch_ItemClick);
			// 
			// popWatches
			// 
			this.popWatches.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddWatch),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDeleteWatch)});
			this.popWatches.Manager = this.barManager;
			this.popWatches.Name = "popWatches";
			// 
			// WatchesControl
			// 
			this.Controls.Add(this.treeWatches);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "WatchesControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.WatchesControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.treeWatches)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expressionRepository)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.valueRepository)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popWatches)).EndInit();
			this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// When true: no placeholder row, no context menu, expression edits are refused and global
		/// watch events are ignored.
		/// </summary>
		private bool readOnlyWatches = false;
		/// <summary>
		/// Location used by the last RefreshWatches, reused by DoRefresh.
		/// </summary>
		private CodeLocation lastLocation;
		/// <summary>
		/// The base version ignores the location and returns the global watch list;
		/// LocalWatchesControl overrides it with locals and parameters.
		/// </summary>
		protected virtual Watch[] GetWatches(CodeLocation location)
		{
			return DebugClient.GetWatches();
		}
		/// <summary>
		/// Rebuilds the whole tree. A null location falls back to DebugMediator.LastLocation. Each
		/// added row is evaluated by addWatch against DebugMediator.LastLocation, not against this
		/// parameter.
		/// </summary>
		protected void RefreshWatches(CodeLocation location)
		{
			treeWatches.BeginUpdate();
			try
			{
				if (location == null )
				{
					location = DebugMediator.LastLocation;
				}
				lastLocation = location;

				// The first row in editable mode has a null Tag and a hint in the value cell;
				// typing an expression into it creates a watch in treeWatches_CellValueChanged.
				treeWatches.Nodes.Clear();
				if (! ReadOnlyWatches)
				{
                    treeWatches.AppendNode(new object[] { null, Global.GetString(typeof(WatchesControl), "< Type here to add new watch") }, null );
                }
				// With no location at all, only the placeholder row is shown, even if watches
				// exist.
				if (location != null)
				{
					Watch[] watches = GetWatches(location);
					if (watches != null)
					{
						foreach (Watch watch in watches)
						{
							if (watch != null)
							{
								addWatch(watch);
							}
						}
					}
					// Focuses the first row, which is the placeholder unless the list is
					// read-only.
					if (treeWatches.Nodes.Count > 0)
					{
						treeWatches.FocusedNode = treeWatches.Nodes[0];
					}
				}
			}
			finally
			{
				treeWatches.EndUpdate();
			}
		}

		/// <summary>
		/// Re-evaluates existing rows in place without rebuilding; entries of the global list with
		/// no matching row are skipped because evaluateWatch finds no node.
		/// </summary>
		private void EvaluateWatches(ITrl trl)
		{
			treeWatches.BeginUpdate();
			try
			{
				Watch[] watches = DebugClient.GetWatches();
				foreach (Watch watch in watches)
				{
					evaluateWatch(trl, watch);
				}
			}
			finally
			{
				treeWatches.EndUpdate();
			}
		}
		/// <summary>
		/// Only setting true touches the UI: it drops the context menu and disables both buttons;
		/// setting false changes just the flag.
		/// </summary>
		protected bool ReadOnlyWatches
		{
			get { return readOnlyWatches; }
			set
			{
				readOnlyWatches = value;
				if (readOnlyWatches)
				{
					this.barManager.SetPopupContextMenu(treeWatches, null);
					bbiDeleteWatch.Enabled = !readOnlyWatches;
					bbiAddWatch.Enabled = !readOnlyWatches;
				}
			}
		}

		#region Event handlers

		/// <summary>
		/// The popup is opened by hand at the click point, so read-only lists never show it.
		/// </summary>
		private void treeWatches_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right && !readOnlyWatches)
			{
				this.popWatches.ShowPopup(this.treeWatches.PointToScreen(e.Location));
			}
		}

		/// <summary>
		/// Used when the session ends: every global watch row is reset to unknown and loses its
		/// children.
		/// </summary>
		private void showUnknownWatches()
		{
            treeWatches.BeginUpdate();
            try {
                foreach (Watch wt in DebugClient.GetWatches()) {
                    showUnknownWatch(wt);
                }
            } finally {
                treeWatches.EndUpdate();
            }
		}
		/// <summary>
		/// The tag must be set before evaluation because evaluateWatch locates the row through
		/// nodeOfWatch, which matches on the tag.
		/// </summary>
		private void addWatch(Watch watch)
		{
            TreeListNode newNode = treeWatches.AppendNode( new object[] { watch.Name, "" }, null);
            newNode.Tag = new WatchTag(watch);
            if (DebugMediator.LastLocation != null) {
                evaluateWatch(DebugMediator.LastLocation.CodeTrl, watch);
            }
            else {
                showUnknownWatch(watch);
            }
		}
		/// <summary>
		/// Walks all nodes and returns the first whose tag holds this watch (compared with ==), or
		/// null when none does.
		/// </summary>
		private TreeListNode nodeOfWatch(Watch watch)
		{
			TreeListFindWatchOperation fwo = new TreeListFindWatchOperation(watch);
			treeWatches.NodesIterator.DoOperation(fwo);
			return fwo.Node;
		}
		private void removeWatch(Watch watch)
		{
			treeWatches.Nodes.Remove(nodeOfWatch(watch));
		}
		/// <summary>
		/// Same choice as addWatch, but for a row that already exists.
		/// </summary>
		private void refreshWatch(Watch watch)
		{
			if (DebugMediator.LastLocation != null)
			{
				evaluateWatch(DebugMediator.LastLocation.CodeTrl, watch);
			}
			else
			{
				showUnknownWatch(watch);
			}
		}
		/// <summary>
		/// Children are cleared first so drilldown rebuilds lazily from the new value. A non-null
		/// result shows its ToString text and marks array results with enumerable contents as
		/// expandable; a null result shows the unknown text.
		/// </summary>
		private void evaluateWatch(ITrl trl, Watch watch)
		{
			TreeListNode node = nodeOfWatch(watch);
			if (node != null)
			{
				node.Nodes.Clear();
				try
				{
					object val = DebugClient.GetWatch(trl, watch);
					if (val != null)
					{
						if (val.ToString() != null)
						{
							node.SetValue(colValue, val.ToString());
							Quest.Toad.Expression.IEvaluatorValue ieval = val as Quest.Toad.Expression.IEvaluatorValue;
							if (ieval != null && ieval.Type == Quest.Toad.Expression.IdentifierType.Array && ieval.Value is System.Collections.IEnumerable)
							{
								node.HasChildren = true;
							}
						}
						else
						{
							node.SetValue(colValue, null);
						}
					}
					else
					{
						node.SetValue(colValue, strUnknown);
					}
					// Only IWatchValue results are stored in the tag. An "image" result stores the
					// string "<image>", which is not an IWatchValue, so ShowingEditor refuses to
					// edit it and BeforeExpand finds nothing to drill into.
					IWatchValue wv = val as IWatchValue;
					if (wv != null)
					{
						if (wv.DatatypeDescription == "image")
						{
							((WatchTag)node.Tag).Value = "<image>";
						}
						else
						{
							((WatchTag)node.Tag).Value = val;
						}
						node.SetValue(colDatatype, wv.DatatypeDescription);
					}
					else
					{
						node.SetValue(colDatatype, null);
					}
				}
				catch (Exception ex)
				{
					// Evaluation errors are shown in the value cell, formatted with "< {0} >"
					// around the exception message, and the datatype is cleared.
					node.SetValue(colValue, Global.GetString(typeof(WatchesControl), "< {0} >", ex.Message));
					node.SetValue(colDatatype, null);
				}
			}
		}
		/// <summary>
		/// Resets a row to unknown and clears its stored value, so value editing and drilldown stay
		/// unavailable until the next evaluation.
		/// </summary>
		private void showUnknownWatch(Watch watch)
		{
			TreeListNode node = nodeOfWatch(watch);
			if (node != null)
			{
				node.SetValue(colValue, strUnknown);
				(node.Tag as WatchTag).Value = null;
				node.SetValue(colDatatype, null);
				node.HasChildren = false;
				node.Nodes.Clear();
			}
		}
		/// <summary>
		/// Watch is null for drilldown child rows; Value is the last evaluated value, read by the
		/// editor check, the value edit and expansion.
		/// </summary>
		private sealed class WatchTag {
			public WatchTag(Watch watch) {
				this.Watch = watch;
			}
			public Watch Watch;
			public object Value;
		}
		/// <summary>
		/// Execute records a matching node; CanContinueIteration returns false once one is found,
		/// so the walk stops at the first match.
		/// </summary>
		private sealed class TreeListFindWatchOperation : TreeListOperation {
			private Watch watch;
			private TreeListNode node;
			public TreeListFindWatchOperation(Watch watch) {
				this.watch = watch;
			}
			public override void Execute(TreeListNode node) {
				WatchTag tag = node.Tag as WatchTag;
				if (tag != null && tag.Watch != null && tag.Watch == watch) {
					this.node = node;
				}
			}
			public override bool CanContinueIteration(TreeListNode node) {
				return this.node == null;
			}
			public TreeListNode Node {
				get { return node; }
			}
		}
		/// <summary>
		/// Only text is accepted, as a copy; for anything else the drop effect is left unchanged.
		/// </summary>
		private void treeWatches_DragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.StringFormat) && ! this.ReadOnlyWatches)
			{
				e.Effect = DragDropEffects.Copy;
			}
		}
		/// <summary>
		/// Null when nothing is focused or the focused row is the placeholder (null tag); drilldown
		/// rows also yield null because their tag has no Watch.
		/// </summary>
		private Watch focusedWatch
		{
			get
			{
				if (treeWatches.FocusedNode != null)
				{
                    if (treeWatches.FocusedNode.Tag is WatchTag) {
                        return ((WatchTag)treeWatches.FocusedNode.Tag).Watch;
                    }
                    else {
                        return null;
                    }
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// The dropped text becomes a watch in the Automatic context; no row is added here.
		/// </summary>
		private void treeWatches_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.StringFormat) && ! this.ReadOnlyWatches)
			{
				string expression = (string)e.Data.GetData(DataFormats.StringFormat);
				DebugClient.AddWatch(new Watch(ContextType.Automatic, expression));
			}

		}
		private void bbiDeleteWatch_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (focusedWatch != null)
			{
				DebugClient.RemoveWatch(focusedWatch);
			}
		}
		/// <summary>
		/// The dialog is disposed whether or not it was accepted; only OK adds a watch.
		/// </summary>
		private void bbiAddWatch_ItemClick(object sender, ItemClickEventArgs e)
		{
			WatchPropertiesForm dlgProps = new WatchPropertiesForm();
			DialogResult res = dlgProps.ShowDialog(Global.MainForm);
			if (res == DialogResult.OK)
			{
				DebugClient.AddWatch(new Watch(dlgProps.ContextType, dlgProps.Expression));
			}
			dlgProps.Dispose();
		}

		/// <summary>
		/// Editing is allowed only while the debugger is started and paused. In the value column,
		/// only rows whose stored value is a writable IWatchValue pass; the placeholder, unknown
		/// rows and image rows are refused. The expression column is editable unless read-only. The
		/// datatype column never is.
		/// </summary>
		private void treeWatches_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (! DebugClient.Started || DebugClient.Running)
			{
				e.Cancel = true;
			}
			else
			{
                TreeListNode node = treeWatches.FocusedNode;
                TreeListColumn column = treeWatches.FocusedColumn;
				if (column == this.colValue)
				{
					if (node.Tag == null)
					{
						e.Cancel = true;
					}
					else
					{
                        object value = ((WatchTag)node.Tag).Value;
                        IWatchValue iwval = value as IWatchValue;
						if (iwval == null || iwval.ReadOnly)
						{
							e.Cancel = true;
						}
					}
				}
				else if (column == this.colExpression)
				{
					if (ReadOnlyWatches)
					{
						e.Cancel = true;
					}
				}
				else
				{
					e.Cancel = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// The handler detaches itself while writing corrected text back into the cell so those
		/// assignments don't re-enter it; finally reattaches it even if an error escapes.
		/// </summary>
		private void treeWatches_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
			this.treeWatches.CellValueChanged -= new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeWatches_CellValueChanged);
			try
			{
				if (e.Column == this.colValue && e.Node.Tag != null)
				{
					IWatchValue wval = (e.Node.Tag as WatchTag).Value as IWatchValue;
					if (wval != null && ! wval.ReadOnly)
					{
						// A rejected assignment is ignored; the cell is then rewritten from
						// wval.Value, so invalid input reverts to the current value.
						try
						{
							wval.Value = e.Value;
						}
						catch
						{
						}
						if (wval.Value == null)
						{
							e.Node[e.Column] = null;
						}
						else
						{
							e.Node[e.Column] = wval.Value.ToString();
						}
					}
				}
				else if (e.Column == this.colExpression && ! ReadOnlyWatches)
				{
					// For an existing watch row, non-empty text renames the watch and empty text
					// removes it. The stored value is cleared, so value editing stays refused
					// until re-evaluation.
					if (e.Node.Tag != null)
					{
						Watch watch = (e.Node.Tag as WatchTag).Watch;
						// Drilldown child rows carry no watch of their own to rename or remove.
						if (watch != null)
						{
							(e.Node.Tag as WatchTag).Value = null;
							if (e.Value != null && e.Value.ToString().Length > 0)
							{
								watch.Name = e.Value.ToString();
							}
							else
							{
								DebugClient.RemoveWatch(watch);
							}
						}
					}
					else if (e.Value != null && e.Value.ToString().Length > 0)
					{
						// Typing into the placeholder creates a new watch; the placeholder's
						// expression cell is cleared so it stays an empty entry row.
						Watch watch = new Watch(e.Value.ToString());
						e.Node[e.Column] = null;
						DebugClient.AddWatch(watch);
					}
				}
			}
			finally
			{
				this.treeWatches.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeWatches_CellValueChanged);
			}
		}

		/// <summary>
		/// First build uses the last known debugger location.
		/// </summary>
		private void WatchesControl_Load(object sender, EventArgs e)
		{
			RefreshWatches( null );
		}

        #region IDebugEvents Members
		/// <summary>
		/// A read-only list shows locals, not global watches, so global watch events are ignored.
		/// </summary>
		public virtual void WatchAdded(object sender, Watch args)
		{
			if (! ReadOnlyWatches)
			{
				addWatch(args);
			}
		}

		public virtual void WatchRemoved(object sender, Watch args)
		{
			if (! ReadOnlyWatches)
			{
				removeWatch(args);
			}
		}

		public virtual void WatchChanged(object sender, Watch args)
		{
			if (! ReadOnlyWatches)
			{
				refreshWatch(args);
			}
		}

		/// <summary>
		/// Re-evaluates current rows against the last stopped location; nothing happens if there is
		/// none.
		/// </summary>
		public virtual void DefaultContextChanged(object sender, EventArgs args)
		{
			if (DebugMediator.LastLocation != null)
			{
				EvaluateWatches(DebugMediator.LastLocation.CodeTrl);
			}
		}

		public void BreakpointAdded(object sender, Breakpoint args)
		{
		}

		public void BreakpointRemoved(object sender, Breakpoint args)
		{
		}

		public void BreakpointChanged(object sender, BreakpointChangedArgs args)
		{
		}

		public void DebugStarted(object sender, DebugStart args)
		{
		}

		/// <summary>
		/// Re-evaluates existing rows at the new stop location without rebuilding the list.
		/// </summary>
		public virtual void DebugStop(object sender, DebugExecutionArgs args)
		{
			EvaluateWatches(args.Location.CodeTrl);
		}

		public void DebugContinue(object sender, DebugExecutionArgs args)
		{
		}

		/// <summary>
		/// With no session there is nothing to evaluate, so every watch row shows unknown.
		/// </summary>
		public void DebugEnded(object sender, ConnectionEventArgs args)
		{
			showUnknownWatches();
		}
		#endregion

		#region Drilldown
		/// <summary>
		/// Builds one drilldown row whose tag has a null Watch, so nodeOfWatch never matches it and
		/// delete or rename skip it. A nested array is marked expandable for further lazy
		/// expansion.
		/// </summary>
		private void CreateNode(object key, object value, TreeListNode parent)
		{
			TreeListNode node = treeWatches.AppendNode(new object[] {key, value}, parent);
			WatchTag tag = new WatchTag(null);
			tag.Value = value;
			node.Tag = tag;
			Quest.Toad.Expression.IEvaluatorValue ieval = value as Quest.Toad.Expression.IEvaluatorValue;
			if (ieval != null && ieval.Type == Quest.Toad.Expression.IdentifierType.Array && ieval.Value is System.Collections.IEnumerable)
			{
				node.HasChildren = true;
			}
            
            IWatchValue wv = value as IWatchValue;
			if (wv != null)
			{
				node.SetValue(colDatatype, wv.DatatypeDescription);
			}
		}

		/// <summary>
		/// Children are built only on the first expansion, when none exist yet. A dictionary yields
		/// one row per key; any other enumerable yields index rows, e.g. three elements give "[0]",
		/// "[1]", "[2]".
		/// </summary>
		private void treeWatches_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
		{
			if (e.Node.HasChildren && e.Node.Nodes.Count == 0)
			{
				WatchTag wtag = e.Node.Tag as WatchTag;
				if (wtag.Value != null)
				{
					object val = wtag.Value;
					Quest.Toad.Expression.IEvaluatorValue ieval = val as Quest.Toad.Expression.IEvaluatorValue;
					if (ieval != null && ieval.Type == Quest.Toad.Expression.IdentifierType.Array)
					{
						if (ieval.Value is System.Collections.IDictionary)
						{
							foreach (System.Collections.DictionaryEntry de in (System.Collections.IDictionary)ieval.Value)
							{
								CreateNode(de.Key, de.Value, e.Node);
							}
						}
						else if (ieval.Value is System.Collections.IEnumerable)
						{
							int index = 0;
							foreach (object o in (System.Collections.IEnumerable)ieval.Value)
							{
								CreateNode("[" + index++ + "]", o, e.Node);
							}
						}
					}
				}
			}
			// An empty collection or a missing value leaves no children, so the expansion is
			// cancelled.
			if (e.Node.Nodes.Count == 0)
			{
				e.CanExpand = false;
			}
		}
		#endregion
        
		#region IEditControl Members

		/// <summary>
		/// Of the shell's edit commands, only delete, close, refresh and print are enabled for this
		/// window.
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
			get { return true; }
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

		public bool CanRename
		{
			get { return false; }
		}

		public bool IsModified
		{
			get { return false; }
		}

        /// <summary>
        /// Reports whether a cell editor is currently open in the tree.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public bool Passthrough
		{
			get { return treeWatches.ActiveEditor != null; }
		}

        [System.ComponentModel.Browsable(false)]
		public string FilterForSave
		{
			get { return null; }
		}

        [System.ComponentModel.Browsable(false)]
		public string FileName
		{
			get { return null; }
		}

		public void UpdateStatus()
		{
		}

		public void DoCut()
		{
		}

		public void DoCopy()
		{
		}

		public void DoPaste()
		{
		}

		/// <summary>
		/// Same path as the context-menu delete: only asks DebugClient to remove the focused watch.
		/// </summary>
		public void DoDelete()
		{
			if (focusedWatch != null)
			{
				DebugClient.RemoveWatch(focusedWatch);
			}
		}

		public void DoRename()
		{
		}

		public void DoFileOpen(string file)
		{
		}

		public void DoFileSave(string file)
		{
		}

		public void DoFileSaveAs(string file)
		{
		}

		public void DoUndo()
		{
		}

		public void DoRedo()
		{
		}

		public void DoFind()
		{
		}

		public void DoFindNext()
		{
		}

		public void DoReplace()
		{
		}

		/// <summary>
		/// Rebuilds at the location of the last rebuild; a null value falls back to
		/// DebugMediator.LastLocation.
		/// </summary>
		public void DoRefresh()
		{
			RefreshWatches( lastLocation );
		}

		public void DoSelectAll()
		{
		}

		/// <summary>
		/// The prompt flag is ignored, so print preview prints the tree the same way.
		/// </summary>
		public void DoPrint(bool prompt)
		{
			PrintServices.PrintDevExPrintable(this.treeWatches);
		}

		public void DoPrintPreview()
		{
			this.DoPrint(true);
		}

		public PrintDocument GetPrintDocument()
		{
			return null;
		}

		/// <summary>
		/// Handlers are discarded and the event is never raised.
		/// </summary>
		public event EventHandler StatusChanged
		{
			add { }
			remove { }
		}

		#endregion
	}
	/// <summary>
	/// Read-only variant listing the parameters and locals of the stopped location, rebuilt on each
	/// stop or context change.
	/// </summary>
	public class LocalWatchesControl : WatchesControl
	{
		public LocalWatchesControl()
		{
			helpTopicProvider.SetHelpFile(this, "");
			helpTopicProvider.SetHelpTopic(this, @"Debugger\Local_Watches.htm");
			
			ReadOnlyWatches = true;
			Name = "LocalWatchesControl";
		}

		/// <summary>
		/// Parameters come first, then locals, and a null list counts as empty. For example, 2
		/// parameters and 3 locals give 5 entries: parameters at 0–1, locals at 2–4. If the
		/// debugger isn't started, or the location is null, the result is an empty array.
		/// </summary>
		protected override Watch[] GetWatches(CodeLocation location)
		{
			try
			{
				if (location != null)
				{
					Watch[] loc = DebugClient.GetAllWatches(location, ContextType.Local, DebugClient.DefaultContext);
					Watch[] param = DebugClient.GetAllWatches(location, ContextType.Parameter, DebugClient.DefaultContext);
					if (loc == null)
					{
						loc = new Watch[0];
					}
					if (param == null)
					{
						param = new Watch[0];
					}
					Watch[] ret = new Watch[loc.Length + param.Length];
					param.CopyTo(ret, 0);
					loc.CopyTo(ret, param.Length);
					return ret;
				}
			}
			catch (DebuggerNotStartedException)
			{
			}
			return new Watch[0];
		}
		/// <summary>
		/// The list is rebuilt first, so the base re-evaluation then works on the new rows.
		/// </summary>
		public override void DefaultContextChanged(object sender, EventArgs args)
		{
			RefreshWatches(null);
			base.DefaultContextChanged (sender, args);
		}

		/// <summary>
		/// Rebuilds for the new stop location before the base re-evaluates rows at that same
		/// location.
		/// </summary>
		public override void DebugStop(object sender, DebugExecutionArgs args)
		{
			RefreshWatches(args.Location);
			base.DebugStop (sender, args);
		}

        #region Designer

        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalWatchesControl));
			this.SuspendLayout();
			// 
			// helpTopicProvider
			// 
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Debugger\\Local_Watches.htm");
			// 
			// LocalWatchesControl
			// 
            this.Name = "LocalWatchesControl";
            this.toolTip.SetSuperTip(this, null);
			this.ResumeLayout(false);

        }
        #endregion
    }

}
