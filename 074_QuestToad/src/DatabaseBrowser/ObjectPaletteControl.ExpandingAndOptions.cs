/*
 * Expands and collapses nodes in the palette's left tree by reading child items from the trl
 * stored in each node's Tag, and builds the Options and extra-column menus. List_BeforeExpand maps
 * the trl's parser to its node in trl2Node, marks the node as expanding and calls ReadTrl. ReadTrl
 * either starts a background count and later queues a one-argument ReadTrl call on the UI thread,
 * or reads the children and passes them to TrlUpdated, asking CheckTooMuch first when a list is
 * larger than BrowserSettings WarnCount. SetExpanding, ResetExpanding and ExpandingNodesTimerJob
 * share the static expandingNodes dictionary under expandingNodesSyncRoot, which maps each
 * expanding node to its original column-0 text while dots are animated after it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui;
using Quest.Toad.WebBrowser;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using System.Collections;
using Quest.Toad.Notification;
using DevExpress.XtraBars;
using Quest.Toad.Cache;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Settings;
using Quest.Toad.Filter;
using System.Threading;
using Quest.Toad.Processing;
using Quest.Toad.Gui.Confirmations;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing.Drawing2D;
using Quest.Toad.Trl;
using Quest.Toad.DatabaseBrowser.Tabs;
using Quest.Toad.Grid;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace Quest.Toad.DatabaseBrowser
{
	public partial class ObjectPaletteControl : ToolWinControl, IActionExtensible, IConnectionEventSink, IConnectionHierarchyEventSink, ISettingsEventSink, IActionConnection, IConnectionControl, ILocalSchemaContext, IUIInvocationPoint, IEditControl, IEditControlOpen, IHistoryControl, IMessageFilter, IRepositoryHolder, IFocusEventSink
	{
		/// <summary>
		/// The out flag tells List_BeforeExpand whether the node should keep its expanding marker
		/// because the result arrives later. It is true after a background count is queued, or
		/// after an updatable trl is read and subscribed.
		/// </summary>
		private void ReadTrl(ITrl trl, out bool displayExpandIndicator)
		{
			displayExpandIndicator = false;
			// The flag stays false, so the caller clears the expanding marker straight away.
			if (trl.Disposed)
			{
				return;
			}
			// A WarnCount of zero or less turns off every count check in this method, and the list
			// is read at once.
			if (BrowserSettings.Instance.WarnCount > 0)
			{
				ITrlListExtended trlListExtended = trl as ITrlListExtended;
				if (trlListExtended != null)
				{
					WaitCallback waitCallback = null;
					bool countFirst = false;
					ITrlFilter trlFilter = trl as ITrlFilter;
					FilterInfo filterInfo = null;
					ILiveCache liveCache = null;
					try
					{
						// The cache stays locked only while the cached count is read, and finally
						// releases it even if the lookup throws. countFirst is true only for a
						// FilterLiveCache that holds no count for the current filter while the trl
						// is not processing an update.
						liveCache = LiveCache.FindAndLockCache(trl);
						if (liveCache != null)
						{
							FilterLiveCache filterLiveCache = liveCache as FilterLiveCache;
							if (filterLiveCache != null)
							{
								// Filter info is looked up only for trls that support filtering; a
								// null value makes the worker use the unfiltered count.
								filterInfo = ((trlFilter != null) ? Global.Settings.FilterContext[trl] : null);
								ITrlUpdate trlUpdate = trl as ITrlUpdate;
								int? cachedCount = filterLiveCache.CachedCount(filterInfo);
								countFirst = (!cachedCount.HasValue && (trlUpdate == null || !trlUpdate.Processing));
							}
						}
					}
					finally
					{
						if (liveCache != null)
						{
							liveCache.Release();
						}
					}
					if (countFirst)
					{
						if (waitCallback == null)
						{
							// The count runs on a thread-pool thread inside a BackgroundProcess.
							// When it finishes, the one-argument ReadTrl overload is queued on the
							// UI thread through Global.BeginInvoke.
							waitCallback = delegate(object state)
							{
								try
								{
									using (BackgroundProcess process = new BackgroundProcess(new SimpleBackgroundTask(Global.GetString(typeof(ObjectPaletteControl), "Counting {0}", new object[]
									{
                                        trl.Name
                                    }))))
									{
										if (trlFilter != null && filterInfo != null)
										{
											trlFilter.GetFilteredTrlCount(filterInfo);
										}
										else
										{
											trlListExtended.GetTrlCount();
										}
									}
									Global.BeginInvoke(new Action(delegate
									{
										ReadTrl(trl);
									}));
								}
								catch (Exception exception)
								{
									// Exceptions are reported through NotificationManager here
									// rather than left unhandled, because an unhandled exception
									// on a pool thread ends the process.
									NotificationManager.Exception(state, exception);
								}
							};
						}
						ThreadPool.QueueUserWorkItem(waitCallback);
						// The node keeps its animated expanding text until the queued ReadTrl call
						// runs.
						displayExpandIndicator = true;
						return;
					}
				}
			}
			IPrerequisite<object, object> prerequisite = trl as IPrerequisite<object, object>;
			if (prerequisite != null)
			{
				prerequisite.PrerequisiteCall(trl.Parser.AsReadOnly(), null);
			}
			ExtraTabTrl extraTabTrl = trl as ExtraTabTrl;
			if (extraTabTrl != null)
			{
				// An ExtraTabTrl gets its children from the tab's CreateNodes, not from GetTrls.
				// If trl2Node knows a node for this parser, that node's children are cleared and
				// ClearNodes' return value becomes the parent. Otherwise the root nodes are
				// cleared and treeListNode stays null, so the new nodes are created at root level.
				TrlParser parser = new TrlParser(extraTabTrl);
				TreeListNode treeListNode;
				if (trl2Node.TryGetValue(trl.Parser.AsReadOnly(), out treeListNode))
				{
					treeListNode = ClearNodes(treeListNode.Nodes, false, true);
				}
				else
				{
					ClearNodes(leftList.List.Nodes, false, true);
				}
				UpdateCriteria();
				UnsubscribeFromTrlUpdate(extraTabTrl);
				// BeforeExpand is detached while nodes are created, so new nodes cannot reach
				// List_BeforeExpand. finally re-attaches it and ends the unbound load even if
				// CreateNodes throws.
				leftList.List.BeforeExpand -= new BeforeExpandEventHandler(List_BeforeExpand);
				leftList.List.BeginUnboundLoad();
				try
				{
					extraTabTrl.Tab.CreateNodes(treeListNode, extraTabTrl.TabType, PaneType, parser.DatabaseObject);
					SubscribeToTrlUpdate(extraTabTrl);
					// ShowRoot is turned on as soon as any created node has children, and this
					// loop never turns it off.
					foreach (TreeListNode childNode in (treeListNode == null) ? leftList.List.Nodes : treeListNode.Nodes)
					{
						if (childNode.HasChildren)
						{
							leftList.List.OptionsView.ShowRoot = true;
						}
					}
				}
				finally
				{
					leftList.List.EndUnboundLoad();
					leftList.List.BeforeExpand += new BeforeExpandEventHandler(List_BeforeExpand);
					SetDefaultCursor();
				}
				return;
			}
			// The update subscription and RangeAvailable handler are removed before reloading and
			// added back only after a successful read (the block after the reads), so a reload
			// never leaves them attached twice.
			ITrlUpdate updatingTrl = trl as ITrlUpdate;
			if (updatingTrl != null)
			{
				UnsubscribeFromTrlUpdate(updatingTrl);
				updatingTrl.BackgroundProcessing = true;
				ITrlUpdateExtended trlUpdateExtended = updatingTrl as ITrlUpdateExtended;
				if (trlUpdateExtended != null)
				{
					trlUpdateExtended.RangeAvailable -= new RangeAvailableHandler(TrlRangeAvailable);
				}
			}
			ITrlList trlList = trl as ITrlList;
			if (trlList != null)
			{
				// The wait cursor is not reset here on success; the only later change is the
				// AppStarting switch below.
				Cursor = Cursors.WaitCursor;
				TrlCollection trlCollection;
				try
				{
					ITrlFilter listFilter = trlList as ITrlFilter;
					if (listFilter != null)
					{
						FilterInfo info = Global.Settings.FilterContext[trl];
						// Example: with WarnCount 500 and a filtered count of 800, the user is
						// asked through CheckTooMuch. Cancel returns false and the method returns
						// without loading. The load also stops if the trl was disposed during the
						// prompt.
						if ((BrowserSettings.Instance.WarnCount > 0 && trl is ITrlListExtended && listFilter.GetFilteredTrlCount(info) > BrowserSettings.Instance.WarnCount && !CheckTooMuch(trl)) || trl.Disposed)
						{
							return;
						}
						trlCollection = listFilter.GetFilteredTrls(info);
					}
					else
					{
						ITrlListExtended extendedList = trlList as ITrlListExtended;
						if (extendedList != null)
						{
							// This is the same check for unfiltered lists that can report a count
							// without fetching the rows.
							if ((BrowserSettings.Instance.WarnCount > 0 && extendedList.GetTrlCount() > BrowserSettings.Instance.WarnCount && !CheckTooMuch(trl)) || trl.Disposed)
							{
								return;
							}
							trlCollection = trlList.GetTrls();
						}
						else
						{
							// A plain ITrlList has no count call, so the whole list is fetched and
							// then counted. BackgroundProcessing is off for the fetch, and finally
							// turns it back on even if GetTrls throws.
							if (BrowserSettings.Instance.WarnCount > 0)
							{
								if (updatingTrl != null)
								{
									updatingTrl.BackgroundProcessing = false;
								}
								try
								{
									trlCollection = trlList.GetTrls();
								}
								finally
								{
									if (updatingTrl != null)
									{
										updatingTrl.BackgroundProcessing = true;
									}
								}
								// The cast relies on TrlCollection being a List<ITrl>. If the user
								// declines, the fetched list is dropped and nothing is shown.
								if (((List<ITrl>)trlCollection).Count > BrowserSettings.Instance.WarnCount && !CheckTooMuch(trl))
								{
									return;
								}
								if (trl.Disposed)
								{
									return;
								}
							}
							else
							{
								trlCollection = trlList.GetTrls();
							}
						}
					}
					// The flag is set here because an updatable trl that was read successfully
					// keeps its node marked as expanding.
					if (updatingTrl != null)
					{
						displayExpandIndicator = true;
						SubscribeToTrlUpdate(updatingTrl);
						ITrlUpdateExtended updatingTrlExtended = updatingTrl as ITrlUpdateExtended;
						if (updatingTrlExtended != null)
						{
							updatingTrlExtended.RangeAvailable += new RangeAvailableHandler(TrlRangeAvailable);
						}
					}
				}
				catch (Exception exception)
				{
					// The expanding marker is cleared first on every failure. A locked database
					// raises a ConnectionLocked notification and yields no children. Other
					// database errors become a single ExceptionTrl child, so the error appears as
					// a node. Any other exception is rethrown.
					ResetExpanding(trl);
					exception = NotificationManager.PreProcessException(exception);
					DatabaseException ex = exception as DatabaseException;
					if (ex != null)
					{
						if (ex.Locked)
						{
							NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(Connection, true));
							trlCollection = new TrlCollection();
						}
						else
						{
							trlCollection = new TrlCollection(new ITrl[]
							{
								new ExceptionTrl(exception)
							});
						}
					}
					else
					{
						throw;
					}
				}
				// The collection goes to TrlUpdated only while no update is processing; otherwise
				// the cursor switches to AppStarting and the collection is not used here.
				if ((updatingTrl == null || !updatingTrl.Processing) && trlCollection != null)
				{
					TrlUpdated(trl, trlCollection, true, true);
				}
				if (updatingTrl != null && updatingTrl.Processing)
				{
					Cursor = Cursors.AppStarting;
				}
			}
		}

		/// <summary>
		/// Counts through listExtended when one is given, or else fetches the full list from trl as
		/// an ITrlList, so trl must be an ITrlList when listExtended is null. Here &gt;= is used,
		/// so a count equal to WarnCount already prompts, whereas ReadTrl prompts only above it.
		/// The last TrlUpdated argument is true only when no update is processing.
		/// </summary>
		private void CheckTooMuch(ITrl trl, ITrlListExtended listExtended)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			if (listExtended != null)
			{
				if (listExtended.GetTrlCount() >= BrowserSettings.Instance.WarnCount && !CheckTooMuch(trl))
				{
					return;
				}
				ITrlUpdate trlUpdate = trl as ITrlUpdate;
				if (!trl.Disposed)
				{
					TrlUpdated(trl, listExtended.GetTrls(), true, trlUpdate == null || !trlUpdate.Processing);
					return;
				}
			}
			else
			{
				ITrlList trlList = trl as ITrlList;
				TrlCollection trls = trlList.GetTrls();
				if (((List<ITrl>)trls).Count >= BrowserSettings.Instance.WarnCount && !CheckTooMuch(trl))
				{
					return;
				}
				ITrlUpdate trlUpdate = trl as ITrlUpdate;
				if (!trl.Disposed)
				{
					TrlUpdated(trl, trls, true, trlUpdate == null || !trlUpdate.Processing);
				}
			}
		}

		/// <summary>
		/// Returns true to go on loading the full list and false to stop. Trls without filtering
		/// always go on. The question is asked at most once per Location, because the last trl
		/// answered with Yes or No is stored in hasAskedCheckedTooMuch.
		/// </summary>
		private bool CheckTooMuch(ITrl trl)
		{
			if (IsDisposed || Disposing)
			{
				return false;
			}
			ITrlFilter trlFilter = trl as ITrlFilter;
			if (trlFilter == null)
			{
				return true;
			}
			if (hasAskedCheckedTooMuch != null && hasAskedCheckedTooMuch.Location == trl.Location)
			{
				return true;
			}
			string arg = Global.GetString(typeof(ObjectPaletteControl), "The list you have selected exceeds {0} items. Do you want to define a filter for it?", new object[]
			{
                BrowserSettings.Instance.WarnCount
            });
			// Yes opens the filter editor. With a real filter, the filter is saved to
			// FilterContext, the update subscription is restored and false is returned, so the
			// caller stops this unfiltered load. No continues unless the trl was disposed. Cancel
			// restores the cursor and stops.
			switch (ConfirmationForm.Show(Confirmations.LargeCountDefineFilter, ConfirmationButtons.YesNoCancel, Global.ApplicationTitle, arg))
			{
				case DialogResult.Yes:
					{
						hasAskedCheckedTooMuch = trl;
						FilterInfo filterInfo = FilterEditor.ShowDialog(trl, null);
						if (filterInfo != null && !filterInfo.Unfiltered)
						{
							ITrlUpdate trlUpdate = trl as ITrlUpdate;
							if (trlUpdate != null)
							{
								SubscribeToTrlUpdate(trlUpdate);
							}
							// The handler is removed and then added to currentTrl, not to trl,
							// which leaves exactly one RangeAvailable handler attached even if it
							// was already subscribed.
							ITrlUpdateExtended trlUpdateExtended = currentTrl as ITrlUpdateExtended;
							if (trlUpdateExtended != null)
							{
								trlUpdateExtended.RangeAvailable -= new RangeAvailableHandler(TrlRangeAvailable);
								trlUpdateExtended.RangeAvailable += new RangeAvailableHandler(TrlRangeAvailable);
							}
							Global.Settings.FilterContext[trl] = filterInfo;
							return false;
						}
						// Closing the editor without a filter, or with an unfiltered one, lets the
						// full list load unless the trl was disposed.
						return !trl.Disposed;
					}
				case DialogResult.No:
					hasAskedCheckedTooMuch = trl;
					break;
				case DialogResult.Cancel:
					SetDefaultCursor();
					return false;
			}
			return !trl.Disposed;
		}

		/// <summary>
		/// Reverses the image-index swap done in List_AfterExpand, turning 163 back into 162 in
		/// each of the three image slots.
		/// </summary>
		private void List_AfterCollapse(object sender, NodeEventArgs e)
		{
			if (e.Node.ImageIndex == 163)
			{
				e.Node.ImageIndex = 162;
			}
			if (e.Node.SelectImageIndex == 163)
			{
				e.Node.SelectImageIndex = 162;
			}
			if (e.Node.StateImageIndex == 163)
			{
				e.Node.StateImageIndex = 162;
			}
			bool selectionOutsideNode = false;
			// Each selected node is walked up its parent chain. Reaching null means it lies
			// outside the collapsed node. An empty selection leaves the flag false, so the timer
			// still runs.
			foreach (TreeListNode treeListNode in leftList.List.Selection)
			{
				TreeListNode ancestor = treeListNode;
				while (ancestor != null && ancestor != e.Node)
				{
					ancestor = ancestor.ParentNode;
				}
				if (ancestor != e.Node)
				{
					selectionOutsideNode = true;
					break;
				}
			}
			if (!selectionOutsideNode)
			{
				// After 200 ms, the selection is replaced by the collapsed node. The timer
				// disposes itself on its first tick, so it fires only once.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Tag = e.Node;
				timer.Interval = 200;
				timer.Tick += delegate(object s, EventArgs args)
				{
					System.Windows.Forms.Timer firedTimer = (System.Windows.Forms.Timer)s;
					TreeListNode value = (TreeListNode)firedTimer.Tag;
					leftList.List.Selection.Clear();
					value.Selected = true;
					firedTimer.Dispose();
				};
				timer.Start();
			}
			if (!e.Node.Selected)
			{
				focusSelectedNode = e.Node;
			}
			// For a trl node, the update subscriptions are dropped and the children removed.
			// HasChildren is set back to true so the expand button remains and the next expansion
			// reads the trl again through List_BeforeExpand.
			ITrl trl = e.Node.Tag as ITrl;
			if (trl != null)
			{
				ITrlUpdate trlUpdate = trl as ITrlUpdate;
				if (trlUpdate != null)
				{
					UnsubscribeFromTrlUpdate(trlUpdate);
				}
				ITrlUpdateExtended trlUpdateExtended = trl as ITrlUpdateExtended;
				if (trlUpdateExtended != null)
				{
					trlUpdateExtended.RangeAvailable -= new RangeAvailableHandler(TrlRangeAvailable);
				}
				ClearNodes(e.Node.Nodes, false, false);
				// A focused node is reselected and scrolled into view, and the focus handler runs
				// again before the children are cleared.
				if (e.Node == leftList.List.FocusedNode)
				{
					e.Node.Selected = true;
					e.Node.HasChildren = true;
					leftList.List.MakeNodeVisible(e.Node);
					FocusedNodeChanged(null, null);
				}
				e.Node.Nodes.Clear();
				e.Node.HasChildren = true;
			}
		}

		/// <summary>
		/// Clears the expanding marker, which restores the saved text, and swaps image index 162 to
		/// 163 in each slot; List_AfterCollapse reverses that swap.
		/// </summary>
		private void List_AfterExpand(object sender, NodeEventArgs e)
		{
			SetExpanding(e.Node, false);
			if (!e.Node.Selected)
			{
				focusSelectedNode = e.Node;
			}
			if (e.Node.ImageIndex == 162)
			{
				e.Node.ImageIndex = 163;
			}
			if (e.Node.SelectImageIndex == 162)
			{
				e.Node.SelectImageIndex = 163;
			}
			if (e.Node.StateImageIndex == 162)
			{
				e.Node.StateImageIndex = 163;
			}
		}

		/// <summary>
		/// In views other than the tree, nodes without children cannot expand. Nodes without a trl
		/// expand only if they already have children. A trl that is not an ITrlList cannot expand.
		/// For a list trl, CanExpand depends on whether ReadTrl produced children synchronously.
		/// </summary>
		private void List_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			if (!IsTreeView && !e.Node.HasChildren)
			{
				e.CanExpand = false;
				return;
			}
			dontFocusNode = e.Node;
			ITrl trl = e.Node.Tag as ITrl;
			if (trl != null)
			{
				ITrlExpandable trlExpandable = trl as ITrlExpandable;
				if (trlExpandable == null || trlExpandable.IsExpandable)
				{
					// ReadTrl looks up this entry to find which node to fill for an ExtraTabTrl.
					trl2Node[trl.Parser.AsReadOnly()] = e.Node;
					if (trl is ITrlList)
					{
						if (e.Node.Nodes.Count == 0 && !(trl is ExtraTabTrl))
						{
							SetExpanding(e.Node, true);
						}
						StartRecreate(e.Node);
						bool displayExpandIndicator;
						ReadTrl(trl, out displayExpandIndicator);
						// Example: when ReadTrl only queued a background count, no children exist
						// yet, so CanExpand is false. The marker stays because the indicator is
						// true, and the queued ReadTrl call fills the node later.
						e.CanExpand = (e.Node.Nodes.Count > 0);
						if (!displayExpandIndicator)
						{
							SetExpanding(e.Node, false);
							return;
						}
					}
					else
					{
						e.CanExpand = false;
						return;
					}
				}
			}
			else
			{
				e.CanExpand = (e.Node.Nodes.Count > 0);
			}
		}

		/// <summary>
		/// Clears the marker of the first expanding node whose Tag equals trl. SetExpanding enters
		/// the same lock again, which works because Monitor is re-entrant on one thread. The loop
		/// breaks right after the removal, so the dictionary is not enumerated after it has
		/// changed.
		/// </summary>
		private void ResetExpanding(ITrl trl)
		{
			bool lockTaken = false;
			object syncRoot = ObjectPaletteControl.expandingNodesSyncRoot;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				foreach (TreeListNode key in ObjectPaletteControl.expandingNodes.Keys)
				{
					if (object.Equals(key.Tag, trl))
					{
						SetExpanding(key, false);
						break;
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}

		/// <summary>
		/// With expanding set to true, the node's current column-0 text is saved. A node that is
		/// already present is ignored, so its animated text never replaces the saved original. The
		/// first entry, when the count goes from 0 to 1, starts ExpandingNodesTimerJob. With
		/// expanding set to false, the saved text is restored, and a node that is not in the
		/// dictionary is ignored.
		/// </summary>
		private void SetExpanding(TreeListNode node, bool expanding)
		{
			bool lockTaken = false;
			object syncRoot = ObjectPaletteControl.expandingNodesSyncRoot;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				if (expanding)
				{
					if (!ObjectPaletteControl.expandingNodes.ContainsKey(node))
					{
						ObjectPaletteControl.expandingNodes.Add(node, Convert.ToString(node.GetValue(0)));
						if (ObjectPaletteControl.expandingNodes.Count == 1)
						{
							ThreadPool.QueueUserWorkItem(new WaitCallback(ExpandingNodesTimerJob));
						}
					}
				}
				else
				{
					string savedText;
					if (ObjectPaletteControl.expandingNodes.TryGetValue(node, out savedText))
					{
						ObjectPaletteControl.expandingNodes.Remove(node);
						node.SetValue(0, savedText);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}

		/// <summary>
		/// Runs on a pool thread and, every 300 ms, takes a snapshot of expandingNodes under the
		/// lock. It then queues a UI-thread update for each node and ends once the dictionary is
		/// empty.
		/// </summary>
		private void ExpandingNodesTimerJob(object state)
		{
			try
			{
				int j = 3;
				while (true)
				{
					// Dot counts cycle 3, 4, 1, 2, 3, 4, 1, … : with j at 3, "j++ > 3" is false
					// and j becomes 4; with j at 4 it is true, so j is reset to 1.
					string appendix = new string('.', j);
					KeyValuePair<TreeListNode, string>[] snapshot;
					bool lockTaken = false;
					object syncRoot = ObjectPaletteControl.expandingNodesSyncRoot;
					try
					{
						Monitor.Enter(syncRoot, ref lockTaken);
						if (ObjectPaletteControl.expandingNodes.Count == 0)
						{
							break;
						}
						snapshot = ObjectPaletteControl.expandingNodes.ToArray<KeyValuePair<TreeListNode, string>>();
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(syncRoot);
						}
					}
					for (int i = 0; i < snapshot.Length; i++)
					{
						KeyValuePair<TreeListNode, string> keyValuePair = snapshot[i];
						TreeListNode node = keyValuePair.Key;
						string savedText = keyValuePair.Value;
						Global.BeginInvoke(new Action(delegate
						{
							bool nodeLockTaken = false;
							object nodeSyncRoot = ObjectPaletteControl.expandingNodesSyncRoot;
							try
							{
								Monitor.Enter(nodeSyncRoot, ref nodeLockTaken);
								try
								{
									// Membership is checked again on the UI thread because
									// SetExpanding may have restored the node after the snapshot
									// was taken; writing anyway would overwrite the restored text
									// with dots. The text is built from the saved original, so
									// dots never pile up. If writing the value throws, the node is
									// dropped from the dictionary.
									if (ObjectPaletteControl.expandingNodes.ContainsKey(node))
									{
										node.SetValue(0, savedText + appendix);
									}
								}
								catch
								{
									ObjectPaletteControl.expandingNodes.Remove(node);
								}
							}
							finally
							{
								if (nodeLockTaken)
								{
									Monitor.Exit(nodeSyncRoot);
								}
							}
						}));
					}
					if (j++ > 3)
					{
						j = 1;
					}
					Thread.Sleep(300);
				}
			}
			catch (Exception exception)
			{
				NotificationManager.PreProcessException(exception);
			}
		}

		/// <summary>
		/// Disposes each check item created by ExtraColumnItem_GetItemData and empties the submenu,
		/// so each opening builds fresh items.
		/// </summary>
		private void ExtraColumnItem_CloseUp(object sender, EventArgs e)
		{
			foreach (BarItemLink barItemLink in new IterIsolate(this.leftList.ExtraColumnItem.ItemLinks))
			{
				barItemLink.Item.Dispose();
			}
			this.leftList.ExtraColumnItem.ItemLinks.Clear();
		}

		/// <summary>
		/// The submenu is disabled when the node found by FindSchemaType is the focused node.
		/// Otherwise, the columns come from that node's trl, or from currentTrl when no node was
		/// found.
		/// </summary>
		private void ExtraColumnItem_GetItemData(object sender, EventArgs e)
		{
			string schemaName;
			string itemType;
			TreeListNode treeListNode;
			FindSchemaType(out schemaName, out itemType, out treeListNode);
			if (treeListNode == leftList.List.FocusedNode)
			{
				leftList.ExtraColumnItem.Enabled = false;
				return;
			}
			leftList.ExtraColumnItem.Enabled = true;
			ITrlExtraColumnsAvailable trlExtraColumnsAvailable;
			if (treeListNode != null)
			{
				trlExtraColumnsAvailable = (treeListNode.Tag as ITrlExtraColumnsAvailable);
			}
			else
			{
				trlExtraColumnsAvailable = (currentTrl as ITrlExtraColumnsAvailable);
			}
			if (trlExtraColumnsAvailable != null)
			{
				// Earlier items are disposed before new ones are added. Captions serve as
				// identity: an item is checked when a shown column has the same caption.
				ExtraColumnItem_CloseUp(null, null);
				leftList.ExtraColumnItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				List<TrlExtraColumn> extraColumnsAvailable = trlExtraColumnsAvailable.ExtraColumnsAvailable;
				List<TrlExtraColumn> extraColumns = BrowserSettings.Instance.GetExtraColumns(trlExtraColumnsAvailable, false);
				foreach (TrlExtraColumn trlExtraColumn in extraColumnsAvailable)
				{
					bool @checked = false;
					foreach (TrlExtraColumn shownColumn in extraColumns)
					{
						if (shownColumn.Caption == trlExtraColumn.Caption)
						{
							@checked = true;
							break;
						}
					}
					DevExpress.XtraBars.BarCheckItem barCheckItem = new DevExpress.XtraBars.BarCheckItem(leftList.BarManager, @checked);
					barCheckItem.Caption = trlExtraColumn.Caption;
					barCheckItem.Tag = trlExtraColumn;
					barCheckItem.CheckedChanged += new ItemClickEventHandler(checkItem_CheckedChanged);
					leftList.ExtraColumnItem.ItemLinks.Add(barCheckItem);
				}
				return;
			}
			leftList.ExtraColumnItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
		}

		/// <summary>
		/// Check marks follow PaneType. The alternative type-trl items are disposed and created
		/// again each time the menu opens.
		/// </summary>
		private void OptionsItem_GetItemData(object sender, EventArgs e)
		{
			if (Global.InDesignMode)
			{
				return;
			}
			leftList.TabbedMultilineItem.Checked = (PaneType == BrowserSettings.LeftPaneType.TabbedMultiline);
			leftList.TreeItem.Checked = (PaneType == BrowserSettings.LeftPaneType.Treeview);
			leftList.TabbedSinglelineItem.Checked = (PaneType == BrowserSettings.LeftPaneType.Tabbed);
			leftList.DropDownItem.Checked = (PaneType == BrowserSettings.LeftPaneType.Dropdown);
			leftList.FlatTreeItem.Checked = (PaneType == BrowserSettings.LeftPaneType.FlatTree);
			leftList.ConnectionTreeItem.Checked = (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview);
			foreach (DevExpress.XtraBars.BarItem item in optionAlternativeTrlItems)
			{
				item.Dispose();
			}
			optionAlternativeTrlItems.Clear();
			if (Connection != null)
			{
				ITrl connectionTypeTrl = ConnectionTypeTrl;
				// The cast requires Connection to be a Quest.Toad.Db.Connection.
				ITrl[] typeTrlAlternatives = ((Quest.Toad.Db.Connection)Connection).GetTypeTrlAlternatives();
				if (typeTrlAlternatives != null)
				{
					for (int i = 0; i < typeTrlAlternatives.Length; i++)
					{
						ITrl trl = typeTrlAlternatives[i];
						// An item is checked when its Location matches the type trl in use.
						DevExpress.XtraBars.BarCheckItem barCheckItem = new DevExpress.XtraBars.BarCheckItem(leftList.BarManager, trl.Location == connectionTypeTrl.Location);
						barCheckItem.Caption = trl.Name;
						barCheckItem.Tag = trl.Location;
						barCheckItem.ItemClick += delegate(object o, ItemClickEventArgs args)
						{
							// Choosing the connection's own type trl removes the override. Any
							// other choice is stored under the connection's TypeTrl location, and
							// the UI is rebuilt.
							string location = (string)args.Item.Tag;
							if (location == Connection.TypeTrl.Location)
							{
								BrowserSettings.Instance.AlternativeTypeTrls.Remove(location);
							}
							else
							{
								BrowserSettings.Instance.AlternativeTypeTrls[Connection.TypeTrl.Location] = location;
							}
							RebuildUI();
						};
						// Items are inserted before the first link of ShowIconItem, and the first
						// inserted item starts a new group.
						BarItemLink barItemLink = leftList.OptionsItem.ItemLinks.Insert(leftList.ShowIconItem.Links[0], barCheckItem);
						if (optionAlternativeTrlItems.Count == 0)
						{
							barItemLink.BeginGroup = true;
						}
						optionAlternativeTrlItems.Add(barCheckItem);
					}
				}
			}
			leftList.ShowIconItem.Checked = BrowserSettings.Instance.ShowTabIcons;
			// The tab-icon option is hidden in the Treeview and FlatTree panes.
			leftList.ShowIconItem.Visibility = ((PaneType == BrowserSettings.LeftPaneType.Treeview || PaneType == BrowserSettings.LeftPaneType.FlatTree) ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always);
			ITrlExtraColumnsAvailable trlExtraColumnsAvailable;
			if (Connection != null)
			{
				string schemaName;
				string itemType;
				TreeListNode schemaNode;
				FindSchemaType(out schemaName, out itemType, out schemaNode);
				if (schemaNode != null)
				{
					trlExtraColumnsAvailable = (schemaNode.Tag as ITrlExtraColumnsAvailable);
				}
				else
				{
					trlExtraColumnsAvailable = (currentTrl as ITrlExtraColumnsAvailable);
				}
			}
			else
			{
				trlExtraColumnsAvailable = null;
			}
			if (trlExtraColumnsAvailable != null)
			{
				leftList.ExtraColumnItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
				return;
			}
			leftList.ExtraColumnItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
		}

		/// <summary>
		/// Toggles a column by caption. A shown column is removed and saved. The loop returns right
		/// after the Remove, so the changed list is never enumerated again. Otherwise, each
		/// available column with that caption is appended and saved.
		/// </summary>
		private void checkItem_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			string schemaName;
			string itemType;
			TreeListNode treeListNode;
			FindSchemaType(out schemaName, out itemType, out treeListNode);
			ITrlExtraColumnsAvailable trlExtraColumnsAvailable;
			if (treeListNode != null)
			{
				trlExtraColumnsAvailable = (treeListNode.Tag as ITrlExtraColumnsAvailable);
			}
			else
			{
				trlExtraColumnsAvailable = (currentTrl as ITrlExtraColumnsAvailable);
			}
			if (trlExtraColumnsAvailable != null)
			{
				List<TrlExtraColumn> extraColumns = BrowserSettings.Instance.GetExtraColumns(trlExtraColumnsAvailable, false);
				foreach (TrlExtraColumn trlExtraColumn in extraColumns)
				{
					if (trlExtraColumn.Caption == e.Item.Caption)
					{
						extraColumns.Remove(trlExtraColumn);
						BrowserSettings.Instance.SetExtraColumns(trlExtraColumnsAvailable, extraColumns);
						return;
					}
				}
				foreach (TrlExtraColumn availableColumn in trlExtraColumnsAvailable.ExtraColumnsAvailable)
				{
					if (availableColumn.Caption == e.Item.Caption)
					{
						extraColumns.Add(availableColumn);
						BrowserSettings.Instance.SetExtraColumns(trlExtraColumnsAvailable, extraColumns);
					}
				}
			}
		}
	}
}
