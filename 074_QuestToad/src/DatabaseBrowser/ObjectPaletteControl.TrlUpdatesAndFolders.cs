/*
 * Builds and refreshes the object palette's left tree from TRL objects. CreateTypeTrl and
 * CreateTypeNode turn type names into TRLs and type nodes, registered in trl2Node by read-only
 * parser so later events can find them. TrlRangeAvailable (chunked) and TrlUpdated(object,
 * EventArgs) (whole list) resolve the sender through ResolveSender and feed TrlUpdated(ITrl,
 * TrlCollection, bool, bool), which appends the nodes. partialTrls records, per TRL location, the
 * next expected chunk offset, or -1 once loading is done; clearPartialTimer purges those -1
 * entries. FillFolders and FindParentNode build subfolder nodes and record them in subFolders,
 * keyed by parent node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Filter;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.TreeList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.VersionControl.SqlScript;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.DatabaseBrowser
{
	public partial class ObjectPaletteControl : ToolWinControl, IActionExtensible, IConnectionEventSink, IConnectionHierarchyEventSink, ISettingsEventSink, IActionConnection, IConnectionControl, ILocalSchemaContext, IUIInvocationPoint, IEditControl, IEditControlOpen, IHistoryControl, IMessageFilter, IRepositoryHolder, IFocusEventSink
	{
		/// <summary>
		/// Returns a TRL for the type, or null when there is no connection or no usable schema. An
		/// extra tab gets an ExtraTabTrl, which carries the current schema only for schema-style
		/// tab types. Other types first get a probe TRL without a schema, to learn whether the type
		/// lives in a schema. Only when active is true does the "*" entry in schemaList change.
		/// </summary>
		private ITrl CreateTypeTrl(string type, bool active)
		{
			if (Connection == null)
			{
				return null;
			}
			TrlParser parser = new TrlParser(ConnectionTypeTrl);
			parser.Type = type;
			IObjectPaletteTab tab;
			ObjectPaletteTabType tabType;
			if (type != null && extraTabs.ContainsKey(type))
			{
				tab = extraTabs[type];
				tabType = tab.GetTabType(PaneType);
				if ((tabType & (ObjectPaletteTabType.Schema | ObjectPaletteTabType.VersionControlSchema)) != 0)
				{
					parser.Schema = currentSchema;
				}
				return new ExtraTabTrl(this, TabExpandLocation(parser, tabType), tabType, Connection, tab);
			}
			else
			{
				// This TRL is built from the parser before any schema is set, so it only serves to
				// inspect InSchema and SupportsAllSchemas.
				ITrl trl = TrlScheme.CreateTrl(parser.ToString(), Connection);
				if (trl is ITrlType && !((ITrlType)trl).InSchema)
				{
					return trl;
				}
				if (active)
				{
					// The allowAllSchema flag keeps "*" from being inserted twice, and it always
					// sits at index 0.
					if (trl is ITrlTypeExtended && ((ITrlTypeExtended)trl).SupportsAllSchemas)
					{
						if (!allowAllSchema)
						{
							allowAllSchema = true;
							schemaList.Properties.Items.Insert(0, "*");
						}
					}
					else if (allowAllSchema)
					{
						// CurrentSchema is moved to Connection.LastSchema before index 0 ("*") is
						// removed, so the combo never keeps "*" as its value.
						allowAllSchema = false;
						if (schemaList.Properties.Items.Count > 0)
						{
							schemaList.EditValue = CurrentSchema = Connection.LastSchema;
							schemaList.Properties.Items.RemoveAt(0);
						}
					}
				}
				string schema = CurrentSchema;
				// With "*" selected, a type that supports all schemas returns the probe TRL
				// itself, undisposed. Otherwise the schema falls back to the connection's last
				// schema.
				if (schema == "*")
				{
					if (!allowAllSchema)
					{
						schema = CurrentSchema = Connection.LastSchema;
					}
					else
					{
						return trl;
					}
				}
				// The probe is disposed here because it is not returned; a schema-qualified TRL
				// replaces it.
				IDisposable d = trl as IDisposable;
				if (d != null)
				{
					d.Dispose();
				}
				if (string.IsNullOrEmpty(schema))
				{
					return null;
				}
				parser.Schema = schema;
				return TrlScheme.CreateTrl(parser.ToString(), Connection);
			}
		}

		/// <summary>
		/// Appends a type node whose caption comes from the type settings and whose second cell is
		/// its index among its siblings. Example: a third child gets 2. The TRL goes in Tag and
		/// into trl2Node, so update events from it resolve to this node. Passing active=false
		/// leaves the schema list untouched. List TRLs other than ObjectTrl get an expand button.
		/// </summary>
		private TreeListNode CreateTypeNode(TreeListNode parentNode, string type)
		{
			ITrl trl = CreateTypeTrl(type, false);
			if (trl == null)
				return null;
			TreeListNode treeNode = leftList.List.AppendNode(
				new object[] { TypeSettings(trl).Caption, parentNode == null ? leftList.List.Nodes.Count : parentNode.Nodes.Count }, parentNode);
			SetNodeImage(treeNode, trl);
			if (trl is ITrlList && !(trl is ObjectTrl))
			{
				treeNode.HasChildren = true;
			}
			treeNode.Tag = trl;
			trl2Node[trl.Parser.AsReadOnly()] = treeNode;
			return treeNode;
		}

		/// <summary>
		/// Picks the type group that governs the current view: the " " entry in flat tree view, the
		/// selected dropdown item's value, or the selected tab's Tag. Plain tree view has none. The
		/// result is null when nothing is selected.
		/// </summary>
		private TypeList GetParentTypeList()
		{
			if (IsFlatTreeView)
				return typeLists[" "];

			switch (PaneType)
			{
				case BrowserSettings.LeftPaneType.Dropdown:
					return typeList.SelectedItem != null
						? ((ImageComboBoxItem)typeList.SelectedItem).Value as TypeList
						: null;
				case BrowserSettings.LeftPaneType.Treeview:
					return null;
				default:
					return tabs.SelectedTabPage != null
						? tabs.SelectedTabPage.Tag as TypeList
						: null;
			}
		}

		/// <summary>
		/// When the type belongs to the current group, adds one node per type in the group's order
		/// and expands the node of the requested type, then returns true. Otherwise it returns
		/// false and hides root lines, except in tree view. CreateTypeNode can return null, which
		/// is why matchingNode is checked.
		/// </summary>
		private bool CreateParentTypes(TreeListNode parentNode, string type)
		{
			TypeList typeList = GetParentTypeList();
			if (typeList != null && typeList.Types.Contains(type))
			{
				leftList.List.OptionsView.ShowRoot = true;
				TreeListNode matchingNode = null;
				foreach (string parentType in typeList.Types)
				{
					TreeListNode node = CreateTypeNode(parentNode, parentType);
					if (type == parentType)
					{
						matchingNode = node;
					}
				}
				if (matchingNode != null)
				{
					matchingNode.Expanded = true;
				}
				return true;
			}
			if (!IsTreeView)
			{
				leftList.List.OptionsView.ShowRoot = false;
			}
			return false;
		}

		/// <summary>
		/// Maps an event sender to the TRL instance the palette holds. It looks first in trl2Node
		/// by parser, then at currentTrl by matching location, and returns null when neither
		/// matches. A sender that is not an ITrl throws BaseException.
		/// </summary>
		private ITrl ResolveSender(object sender)
		{
			ITrl trl = sender as ITrl;
			if (trl != null)
			{
				TreeListNode node;
				if (trl2Node.TryGetValue(trl.Parser.AsReadOnly(), out node))
				{
					return (ITrl)node.Tag;
				}
				else if (currentTrl != null && trl.Location == currentTrl.Location)
				{
					return currentTrl;
				}
				return null;
			}
			else
			{
				throw new BaseException(string.Format("Internal error! Invalid object of type {0} sent update event to palette", sender.GetType().FullName));
			}
		}

		/// <summary>
		/// Accepts chunks of a list in order, tracked in partialTrls. Example: offset 0, length 50
		/// stores 50; offset 50, length 30 is accepted and stores 80; the last chunk stores -1 and
		/// starts the purge timer. A chunk at any other offset drops the entry, so later chunks are
		/// ignored until a new one at offset 0.
		/// </summary>
		private void TrlRangeAvailable(object sender, RangeAvailableArgs args)
		{
			errorProvider.Clear();
			if (Locked)
			{
				return;
			}
			// An empty chunk at offset 0 carries no rows and would otherwise clear the list.
			if (0 == args.Offset && 0 == args.Length)
			{
				return;
			}
			ITrl trl = ResolveSender(sender);
			if (trl != null)
			{
				ITrlListExtended trlx = trl as ITrlListExtended;
				if (trlx != null)
				{
					// A chunk at offset 0 is always accepted and passes clear=true, which restarts
					// the list.
					bool first = args.Offset == 0;
					bool found = partialTrls.ContainsKey(trl.Location);
					int partialOffset = found ? partialTrls[trl.Location] : 0;
					if (args.Offset == partialOffset || first)
					{
						if (args.Done)
						{
							// -1 tells TrlUpdated(object, EventArgs) that the chunks already
							// filled the list, so a following whole-list event is swallowed. If no
							// such event comes, the timer removes the entry.
							partialTrls[trl.Location] = -1;
							clearPartialTimer.Start();
						}
						else
						{
							partialTrls[trl.Location] = args.Offset + args.Length;
						}

						ITrlFilter filter = trl as ITrlFilter;
						// An active filter turns the same offset and length into the filtered
						// subset instead of the raw rows.
						FilterInfo filterInfo = Global.Settings.FilterContext[trl];
						// Check current filter
						if (filter != null && filterInfo != null && !filterInfo.Unfiltered)
						{
							try
							{
								TrlUpdated(trl, filter.GetFilteredTrls(filterInfo, args.Offset, args.Length), first, args.Done);
							}
							catch (FilterException ex)
							{
								errorProvider.SetError(criteriaEdit, string.Format("{0} - {1}", ex.Message, ex.InnerException.Message));
							}
						}
						else
						{
							TrlUpdated(trl, trlx.GetTrls(args.Offset, args.Length), first, args.Done);
						}
					}
					else if (found)
					{
						partialTrls.Remove(trl.Location);
					}
				}
			}
		}

		/// <summary>
		/// Removes every entry marked finished (-1) and stops the timer. Entries that are still
		/// loading, with non-negative offsets, are kept.
		/// </summary>
		private void clearPartialTimer_Tick(object sender, EventArgs e)
		{
			foreach (KeyValuePair<string, int> kv in new IterIsolate(partialTrls)) {
			    if (kv.Value < 0)
			    {
			        partialTrls.Remove(kv.Key);
			    }
			}
			clearPartialTimer.Stop();
		}

		/// <summary>
		/// Handles a whole-list update. ExtraTabTrl senders go to ReadTrl. If chunked loading just
		/// finished for this location, only the marker is removed and the cursor reset. Otherwise a
		/// filtered list is rebuilt from the filter, and an unfiltered list is passed to
		/// CheckTooMuch.
		/// </summary>
		private void TrlUpdated(object sender, EventArgs e)
		{
			errorProvider.Clear();
			if (Locked || IsDisposed || Disposing)
			{
				return;
			}
			ExtraTabTrl extra = sender as ExtraTabTrl;
			if (extra != null)
			{
				ReadTrl(extra);
			}
			else
			{
				ITrl trl = ResolveSender(sender);
				if (trl != null)
				{
					if (partialTrls.ContainsKey(trl.Location) && partialTrls[trl.Location] < 0)
					{
						partialTrls.Remove(trl.Location);
						SetDefaultCursor();
					}
					else
					{
						try
						{
							ITrlUpdate update = trl as ITrlUpdate;
							ITrlFilter filter = trl as ITrlFilter;
							FilterInfo filterInfo = Global.Settings.FilterContext[trl];
							// Check current filter
							if (filter != null && filterInfo != null && !filterInfo.Unfiltered)
							{
								TrlCollection trls = filter.GetFilteredTrls(filterInfo);
								// done is true unless the TRL implements ITrlUpdate and is still
								// Processing, which keeps the busy cursor.
								TrlUpdated(trl, trls, true, update == null || !update.Processing);
							}
							else
							{
								ITrlList list = trl as ITrlList;
								if (list != null)
								{
									CheckTooMuch(trl, trl as ITrlListExtended);
								}
							}
						}
						catch (FilterException ex)
						{
							errorProvider.SetError(criteriaEdit, string.Format("{0} - {1}", ex.Message, ex.InnerException.Message));
						}
						catch (Exception ex)
						{
 							// Lock handling
							ex = NotificationManager.PreProcessException(ex);
							// PreProcessException may return a different exception, so the checks
							// use its result. A locked database raises the ConnectionLocked
							// notification. Other database errors become a single ExceptionTrl
							// row. Any other exception is rethrown.
							if (ex is DatabaseException)
							{
								if (((DatabaseException)ex).Locked)
								{
									NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(Connection, true));
								}
								else
								{
									TrlUpdated(trl, new TrlCollection(new ITrl[] { new ExceptionTrl(ex) }), true, true);
								}
							}
							else
								throw;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds trls as children of the node registered for listtrl, or as root nodes when listtrl
		/// is the currentTrl location. Any other location throws IgnoredException. clear replaces
		/// the existing children and folders. done controls the cursor, auto-expansion of the
		/// parent and restoring the selection or focus.
		/// </summary>
		private void TrlUpdated(ITrl listtrl, TrlCollection trls, bool clear, bool done)
		{
			if (IsDisposed || Disposing)
			{
				return;
			}
			if (!HasSelection)
			{
				StartRecreate();
			}
			TreeListNode listParentNode;
			if (trl2Node.TryGetValue(listtrl.Parser.AsReadOnly(), out listParentNode))
			{
				// The instance stored in the node's Tag replaces the argument, so the rest of the
				// method works on the registered object.
				listtrl = (ITrl)listParentNode.Tag;
				if (clear)
				{
					listParentNode = ClearNodes(listParentNode.Nodes, false, true);
					if (currentTrl == null)
					{
						// The first list cleared while currentTrl is null becomes the current one.
						currentTrl = listtrl;
					}
				}
			}
			else if (currentTrl != null && listtrl.Location == currentTrl.Location)
			{
				listParentNode = null;
				listtrl = currentTrl;
				if (clear)
				{
					ClearNodes(leftList.List.Nodes, false, true);
				}
			}
			else
			{
				throw new IgnoredException(string.Format("Internal error! Invalid Trl location ({0}) sent update event to palette", listtrl.Location));
			}
			// Sorting parameters are saved here and restored after the nodes are appended.
			leftList.SaveSortingParameters();
			if (clear)
			{
				subFolders.Clear();
				FillFolders(listtrl, listParentNode);
				ClearExtraColumns();
			}
			UpdateCriteria();

			leftList.List.BeginUnboundLoad();
			TreeListNode realParent = null;
			int depth;
			TreeListNode nameNode;
			try
			{
				if (listParentNode != null)
				{
					SetNodeImage(listParentNode, listtrl);
				}
				else
				{
					// At root level, the selected tab (only with ShowTabIcons) or dropdown item
					// takes the list's image when its value names this type.
					switch (PaneType)
					{
						case BrowserSettings.LeftPaneType.Tabbed:
						case BrowserSettings.LeftPaneType.TabbedMultiline:
							if (BrowserSettings.Instance.ShowTabIcons)
							{
								XtraTabPage page = tabs.SelectedTabPage;
								if (page.Tag as string == listtrl.Parser.Type && listtrl is ITrlImages)
								{
									page.ImageIndex = ((ITrlImages)listtrl).ImageIndex;
								}
							}
							break;
						case BrowserSettings.LeftPaneType.Dropdown:
							ImageComboBoxItem item = typeList.SelectedItem as ImageComboBoxItem;
							if (item != null && item.Value as string == listtrl.Parser.Type && listtrl is ITrlImages)
							{
								item.ImageIndex = ((ITrlImages)listtrl).ImageIndex;
							}
							break;
					}
				}
				if (listtrl is ITrlList)
				{
					bool isLocation = false;
					// In tree views, walks up to the nearest ancestor tagged with a TRL. If that
					// ancestor is the schema TRL, the list holds a schema's types: isLocation is
					// set and trls is replaced by ReadTypes.
					if (IsTreeView)
					{
						if (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview)
						{
							// Connection tree view refreshes the remembered schema TRL location
							// and type from the connection before the comparison below.
							ITrl schemaTrl = listtrl.Connection.SchemaTrl;
							schemaTrlLocation = schemaTrl.Location;
							schemaType = schemaTrl.Parser.Type;
						}
						if (listParentNode != null)
						{
							for (TreeListNode tn = listParentNode.ParentNode; tn != null; tn = tn.ParentNode)
							{
								ITrl trl = tn.Tag as ITrl;
								if (trl != null)
								{
									if (trl.Location != schemaTrlLocation)
										break;
									isLocation = true;
									trls = ReadTypes(trls);
									break;
								}
							}
						}
					}
					// An ascending sort on the caption column is cleared so appended nodes keep
					// arrival order. LoadSortingParameters reapplies the saved sort afterwards.
					if (leftList.List.SortedColumnCount >= 1 && leftList.List.Columns[0].SortIndex == 0 && leftList.List.Columns[0].SortOrder == SortOrder.Ascending)
					{
						leftList.List.ClearSorting();
					}
					foreach (ITrl trl in trls)
					{
						string displayName = trl.DisplayName();
						bool expandable = false;
						bool connectionType = false;
						realParent = listParentNode;
						if (isLocation)
						{
							// Type listings skip entries that are not lists and caption them with
							// the type settings.
							if (!(trl is ITrlList))
							{
								continue;
							}
							displayName = TypeSettings(trl).Caption;
							BrowserSettings.TabSetting ts = TypeSettings(trl);
							// Types with a ParentDescription go under a group node. An existing
							// child whose first cell equals the description is reused; otherwise a
							// new, expandable group node is created.
							if (ts.ParentDescription != null)
							{
								realParent = null;
								if (listParentNode != null)
								{
									foreach (TreeListNode parentNode in listParentNode.Nodes)
									{
										if ((string)parentNode[0] == ts.ParentDescription)
										{
											realParent = parentNode;
											break;
										}
									}
								}
								if (realParent == null)
								{
									realParent = leftList.List.AppendNode(
										new object[] { ts.ParentDescription, listParentNode == null ? leftList.List.Nodes.Count : listParentNode.Nodes.Count }, listParentNode);
									SetNodeImage(realParent, null);
									realParent.HasChildren = true;
								}

							}
							expandable = trl is ITrlList && !(trl is ObjectTrl);
						}
						else if (IsTreeView && listParentNode != null && listParentNode.Tag is ITrl
							&& ((ITrl)listParentNode.Tag).Location == schemaTrlLocation)
						{
							expandable = true;
							connectionType = true;
						}
						else if (listParentNode != null && listParentNode.Tag is SqlScriptFolderTrl)
						{
							expandable = trl is SqlScriptFolderTrl;
						}
						// With ShowSubFolder, an item that names a SubFolder is placed under that
						// folder's node, which FindParentNode creates if it is missing.
						if (BrowserSettings.Instance.ShowSubFolder)
						{
							ITrlType trlType = trl as ITrlType;
							if (trlType != null)
							{
								string subFolder = trlType.SubFolder;
								if (!string.IsNullOrEmpty(subFolder))
									realParent = FindParentNode(realParent, subFolder, null);
							}
						}
						// The second cell holds the index among siblings at insertion and acts as
						// the order key. Folder nodes use int.MaxValue or int.MinValue instead.
						TreeListNode node = leftList.List.AppendNode(new object[] { displayName
							, realParent == null ? leftList.List.Nodes.Count : realParent.Nodes.Count }, realParent);
						AutoExpandParent(realParent);
						AddColumns(node, trl);
						node.Tag = trl;
						if (connectionType)
						{
							trl2Node[trl.Parser.AsReadOnly()] = node;
						}
						SetNodeImage(node, trl);
						// The state image list is attached the first time a node gets a
						// non-negative state image index.
						if (leftList.List.StateImageList == null && node.StateImageIndex >= 0 && leftList.List.StateImageList == null)
						{
							leftList.List.StateImageList = Global.ImageList;
						}
						node.HasChildren = expandable;
					}
					leftList.LoadSortingParameters();
					// move all the lose ends back to the parent
					if (BrowserSettings.Instance.ShowSubBottom && leftList.List.SortedColumnCount == 0)
					{
						foreach (KeyValuePair<ParentNode, Dictionary<string, TreeListNode>> kv in subFolders)
						{
							TreeListNode parent = kv.Key.node;
							TreeListNode dummy = listParentNode == null ? leftList.List.Nodes.LastNode : listParentNode.NextNode;
							bool ss = false;
							bool dummyHasChildren = false;
							if (dummy == null || dummy == parent)
							{
								ss = true;
								dummy = leftList.List.AppendNode(new object[] { "" }, parent == null ? null : parent.ParentNode);
							}
							else
							{
								dummyHasChildren = dummy.HasChildren;
							}
							foreach (string subFolder in new IterSort(kv.Value.Keys)) {
							    // Only folders that still sit directly under this parent are
							    // moved.
							    if (kv.Value[subFolder].ParentNode == parent)
							    {
							        leftList.List.MoveNode(kv.Value[subFolder], dummy);
							        leftList.List.MoveNode(kv.Value[subFolder], parent);
							    }
							}
							if (ss)
							{
								leftList.List.DeleteNode(dummy);
							}
							else
							{
								dummy.HasChildren = dummyHasChildren;
							}
						}
					}
				}
				else
				{
					// A non-list TRL has no children, so the parent loses its expand button.
					if (listParentNode != null)
					{
						listParentNode.HasChildren = false;
					}
				}
			}
			finally
			{
				// The unbound load is ended even if appending fails. The AppStarting cursor shows
				// that more chunks are pending.
				leftList.List.EndUnboundLoad();
				if (!done)
				{
					Cursor = Cursors.AppStarting;
				}
				else
				{
					SetDefaultCursor();
				}
			}

			if (listParentNode != null && !listParentNode.Expanded)
			{
				// The BeforeExpand handler is detached so that this programmatic expansion does
				// not request the children again.
				leftList.List.BeforeExpand -= List_BeforeExpand;
				listParentNode.Expanded = true;
				SetExpanding(listParentNode, false);
				leftList.List.BeforeExpand += List_BeforeExpand;
			}

			if (done)
			{
				if (HasSelection)
				{
					if (listParentNode != null)
					{
						// depth counts the TRL-tagged nodes from listParentNode up to the root,
						// skipping folder and group nodes. Example: TRL root, then folder, then
						// TRL parent gives 1 + 0 + 1 = 2.
						depth = (listParentNode.Tag is ITrl) ? 1 : 0;
						nameNode = listParentNode;
						while (nameNode != null)
						{
							nameNode = nameNode.ParentNode;
							depth += ((nameNode != null) && (nameNode.Tag is ITrl)) ? 1 : 0;
						}

						if (done)
							CheckSelection(listParentNode.Nodes, depth);
					}
					else
					{
						CheckSelection(leftList.List.Nodes, 0);
					}
				}
				else if (realParent == null || !(realParent.Tag is SubParentNode))
				{
					if (listParentNode == null)
					{
						SetFocusedNode(leftList.List.Nodes.FirstNode);
					}
					else
					{
						SetFocusedNode(listParentNode.Nodes.FirstNode);
					}
				}
			}
		}

		/// <summary>
		/// Expands subfolder nodes flagged AutoExpand, then climbs to their parents. It stops at
		/// the first node that is not such a folder or is already expanded.
		/// </summary>
		private void AutoExpandParent(TreeListNode realParent)
		{
			if (realParent != null)
			{
				SubParentNode spn = realParent.Tag as SubParentNode;
				if (spn != null && spn.AutoExpand && !realParent.Expanded)
				{
					realParent.Expanded = true;
					AutoExpandParent(realParent.ParentNode);
				}
			}
		}

		/// <summary>
		/// For folder-capable TRLs, creates folder node chains before the items arrive. Each
		/// folder's PathParts (or its single SubFolder) becomes nested nodes. Within this call,
		/// nodes are keyed by the joined path, so ["A","B"] uses the keys "A" and
		/// "A/&lt;&amp;&gt;/B" and shares "A" with other folders that start with it. foldersDict
		/// maps each SubFolder to its deepest node for FindParentNode.
		/// </summary>
		private void FillFolders(ITrl trl, TreeListNode listParentNode)
		{
			ITrlFolderList ftrl = trl as ITrlFolderList;
			if (ftrl != null)
			{
				Dictionary<string, TreeListNode> foldersDict;
				ParentNode tpn = new ParentNode(listParentNode);
				if (!subFolders.TryGetValue(tpn, out foldersDict))
				{
					foldersDict = subFolders[tpn] = new Dictionary<string, TreeListNode>();
				}
				Dictionary<string, TreeListNode> pathNodes = new Dictionary<string, TreeListNode>();
				FilterInfo filterInfo = null;
				// Filter info is looked up only when the current type TRL is filterable; otherwise
				// GetFolderList receives null.
				ITrlFilter typeFilter = CurrentTypeTrl as ITrlFilter;
				if (typeFilter != null)
				{
					filterInfo = Global.Settings.FilterContext[trl];
				}
				foreach (TrlFolderInfo fldinf in ftrl.GetFolderList(filterInfo))
				{
					TreeListNode realParent = listParentNode;
					string[] parts = fldinf.PathParts ?? new string[] { fldinf.SubFolder };
					StringBuilder pathBuilder = new StringBuilder();
					for (int i = 0; i < parts.Length; i++)
					{
						string part = parts[i];
						if (pathBuilder.Length > 0)
							pathBuilder.Append("/<&>/");
						pathBuilder.Append(part);

						TreeListNode tln;
						SubParentNode sp;
						if (pathNodes.TryGetValue(pathBuilder.ToString(), out tln))
						{
							sp = (SubParentNode)tln.Tag;
							// A shared node keeps the shortest SubFolder among the folders passing
							// through it.
							if (sp.FullSubFolder.Length > fldinf.SubFolder.Length)
								sp.FullSubFolder = fldinf.SubFolder;
							realParent = tln;
						}
						else
						{
							sp = new SubParentNode(fldinf.SubFolder, fldinf.AutoExpand);
							// The order cell is int.MaxValue or int.MinValue, depending on
							// ShowSubBottom, so folders rank after or before the items.
							tln = leftList.List.AppendNode(new object[] { part, BrowserSettings.Instance.ShowSubBottom ? int.MaxValue : int.MinValue }
								, realParent, sp);
							SetNodeImage(tln, null);
							tln.HasChildren = true;
							leftList.List.OptionsView.ShowRoot = true;
							pathNodes[pathBuilder.ToString()] = tln;
							realParent = tln;
						}
						// Only the deepest node of a path receives the folder's own TRL.
						if (i == parts.Length - 1 && fldinf.FolderTrl != null)
							sp.Trl = fldinf.FolderTrl;
					}
					foldersDict[fldinf.SubFolder] = realParent;
				}
			}
		}

		/// <summary>
		/// Returns the node for subFolder under realParent, creating it on first use. Creation
		/// removes the non-folder nodes at that level, appends the new folder, then re-creates
		/// those nodes after it. The effect is that folders stay ahead of the items.
		/// </summary>
		private TreeListNode FindParentNode(TreeListNode realParent, string subFolder, ITrl trl)
		{
			Dictionary<string, TreeListNode> foldersDict;
			ParentNode tpn = new ParentNode(realParent);
			if (!subFolders.TryGetValue(tpn, out foldersDict))
			{
				foldersDict = subFolders[tpn] = new Dictionary<string, TreeListNode>();
			}
			TreeListNode dummy;
			if (foldersDict.TryGetValue(subFolder, out dummy))
			{
				realParent = dummy;
			}
			else
			{
				TreeListNodes levels = realParent == null ? leftList.List.Nodes : realParent.Nodes;
				List<TemporaryNodeData> realNodes = new List<TemporaryNodeData>(levels.Count);
				List<TemporaryNodeData> dummyNodes = new List<TemporaryNodeData>();
				foreach (TreeListNode node in levels)
				{
					if (node.Tag is SubParentNode)
					{
						dummyNodes.Add(new TemporaryNodeData(node));
					}
					else
					{
						realNodes.Add(new TemporaryNodeData(node));
					}
				}
				// With no folder nodes at this level, every node is a non-folder one, so the whole
				// level is cleared at once.
				if (dummyNodes.Count == 0)
				{
					// nothing else will be there anyway:
					levels.Clear();
				}
				else
				{
					foreach (TreeListNode node in new IterIsolate(levels))
					{
						if (!(node.Tag is SubParentNode))
						{
							levels.Remove(node);
						}
					}
				}
				TreeListNode parent = realParent;
				realParent = foldersDict[subFolder] = leftList.List.AppendNode(new object[] { subFolder
					, BrowserSettings.Instance.ShowSubBottom ? int.MaxValue : int.MinValue }
				, realParent, new SubParentNode(subFolder, false) { Trl = trl });
				SetNodeImage(realParent, null);
				realParent.HasChildren = true;
				leftList.List.OptionsView.ShowRoot = true;
				foreach (TemporaryNodeData data in realNodes)
				{
					TreeListNode tln = data.CreateNode(leftList.List, parent);
					ITrl childtrl = data.Tag as ITrl;
					if (childtrl != null)
					{
						// The re-created nodes are new objects, so trl2Node is pointed at them.
						// Without this, update events would resolve to removed nodes.
						trl2Node[childtrl.Parser.AsReadOnly()] = tln;
					}
				}
			}
			return realParent;
		}

		/// <summary>
		///    Removes any columns defined by a previous object selection
		/// </summary>
		private void ClearExtraColumns()
		{
			// The first two columns (caption and order key) are kept. Every column from index 2
			// onward is removed, after the sorting is cleared.
			if (leftList.List.Columns.Count > 2)
			{
				leftList.List.ClearSorting();
				do
				{
					leftList.List.Columns.RemoveAt(2);
				} while (leftList.List.Columns.Count > 2);
			}
		}
	}
}
