/*
 * Supplies the Object Lists tab of the object palette. It shows the saved object list definitions
 * for the connection's DBMS as tree nodes and loads each list's objects when a group is first
 * expanded. It also rebuilds the popup menu and toolbar to match the selection.
 * InitializeObjectPalette must run first, because it sets the control, the tree list and the
 * expandedGroups dictionary that the other methods use. The tree and menu handlers are attached
 * only while the palette's current type is OBJECTLIST, and each refresh removes the items added
 * last time before adding new ones. Create, Alter and Drop edit ObjectListSettings and then raise
 * Updated so the owner can rebuild the tab.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.DatabaseBrowser.Tabs.ObjectList {
  /// <summary>
  /// Provides the functionality for the Object List object palette tab.
  /// </summary>
  public sealed class ObjectListTab: IObjectPaletteTab, Trl.ITrlHelpTopic, IDisposable {
    /// <summary>
    /// Contains dictionary of the object list groups whose child nodes were 
    /// loaded.
    /// </summary>
    private Dictionary<ObjectListDefinition, bool> expandedGroups;
    /// <summary>
    /// Contains tree list object.
    /// </summary>
    private ToadTreeList treeList;
    /// <summary>
    /// Palette control that owns the connection, popup menu, toolbar and bar manager; while it is
    /// null, treeList_SelectionChanged returns early.
    /// </summary>
    private ObjectPaletteControl control;
    /// <summary>
    /// Objects gathered on the last refresh, keyed by TRL parser type; SortedDictionary keeps the
    /// per-type submenus in key order.
    /// </summary>
    private SortedDictionary<string, TrlCollection> selection;
    /// <summary>
    /// Subscribers of the Updated event, combined by its add and remove accessors and invoked by
    /// RaiseUpdate.
    /// </summary>
    private PaletteTabUpdateEventHandler tv;

    #region ITrlHelpTopic interface
    /// <summary>
    /// Gets the help topic.
    ///
    /// </summary>
    public String HelpTopic {
      get {
        return "Database_Browser\\Object_Explorer.htm";
      }
    }

    /// <summary>
    /// Gets the help file.
    ///
    /// </summary>
    public String HelpFile {
      get {
        return "Toad.chm";
      }
    }
    #endregion

    #region IObjectPaletteTab interface
    /// <summary>
    /// Gets tab caption.
    /// </summary>
    /// <param name="type">Object palette type.</param>
    /// <returns>Tab caption.</returns>
    public string GetTabCaption(ObjectPaletteTabType type) {
      return Global.GetString(typeof(ObjectListTab), "Object Lists");
    }

    /// <summary>
    /// Retrieves the object associated with the specified node.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="previous">Current view to be re-used, if possible.</param>
    /// <returns>Viewer associated with the specified node.</returns>
    public Control Show(TreeListNode node, Control previous) {
      // The tab opens no viewer for its nodes, so callers get null here and false from
      // DefaultAction.
      return null;
    }

    /// <summary>
    /// Creates the default action for the provided node.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="hasDov">Default viewer object has already been created.</param>
    /// <returns>True if default action has been created; otherwise, False.</returns>
    public bool DefaultAction(TreeListNode node, bool hasDov) {
      return false;
    }

    /// <summary>
    /// Retrieves the viewer caption based on the specified node.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <returns>Viewer caption.</returns>
    public string ViewerCaption(TreeListNode node) {
      return null;
    }

    /// <summary>
    /// Retrieves the comment used in the title tip associated with the 
    /// provided node.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <returns>Comment used in the title tip.</returns>
    public string NodeComment(TreeListNode node) {
      return null;
    }

    /// <summary>
    /// Gets image index.
    /// </summary>
    /// <param name="type">Object palette type.</param>
    /// <returns>Image index.</returns>
    public int GetImageIndex(ObjectPaletteTabType type) {
      // Same image index that CreateNodes gives to every object list group node.
      return 93;
    }

    /// <summary>
    /// Initializes the tab. Builds toolbars, attaches tree list, etc.
    /// </summary>
    /// <param name="control">Object palette control.</param>
    /// <param name="treeList">Tree list.</param>
    public void InitializeObjectPalette(ObjectPaletteControl control, ToadTreeList treeList) {
      // A fresh dictionary on each initialization, so groups remembered as expanded in an earlier
      // tree are forgotten.
      expandedGroups = new Dictionary<ObjectListDefinition, bool>();
      this.control = control;
      // The handler attaches or detaches the tree and menu handlers whenever the palette switches
      // type.
      control.CurrentTypeChanged += new EventHandler(control_CurrentTypeChanged);
      this.treeList = treeList;
    }

    /// <summary>
    /// Retrieves the object palette type associated with the specified object 
    /// palette pane type.
    /// </summary>
    /// <param name="type">Object palette pane type.</param>
    /// <returns>Object palette type.</returns>
    public ObjectPaletteTabType GetTabType(BrowserSettings.LeftPaneType type) {
      // Every pane type maps to the Global tab type, the same type RaiseUpdate reports.
      return ObjectPaletteTabType.Global;
    }

    /// <summary>
    /// Creates the nodes associated with the object list group.
    /// </summary>
    /// <param name="parentNode">Parent node.</param>
    /// <param name="type">Type.</param>
    /// <param name="paneType">Pane type.</param>
    /// <param name="schema">Schema.</param>
    public void CreateNodes(TreeListNode parentNode, ObjectPaletteTabType type, BrowserSettings.LeftPaneType paneType, string schema) {
      // Definitions are stored per DBMS, keyed by the connection type's Location. With no entry
      // for it, no group nodes are added, but the refresh below still runs.
      string dbms = control.Connection.TypeTrl.Location;
      if (ObjectListSettings.Instance.ObjectLists.ContainsKey(dbms)) {
        foreach (ObjectListDefinition list in (ObjectListSettings.ObjectListDefinitionCollection) ObjectListSettings.Instance.ObjectLists[dbms]) {
          TreeListNode node = treeList.AppendNode(new object[] { list.Name }, parentNode);
          node.ImageIndex = node.SelectImageIndex = 93;
          node.Tag = list;
          // HasChildren shows an expand button before any objects are loaded;
          // treeList_BeforeExpand fills the children on demand.
          node.HasChildren = true;
          treeList.OptionsView.ShowRoot = true;
          // Groups recorded by treeList_AfterExpand, or found empty in treeList_BeforeExpand, are
          // expanded again, so a rebuilt tree keeps the groups the user had open.
          if (expandedGroups.ContainsKey(list))
            node.Expanded = true;
        }
      }
      // The handler refresh is scheduled through Global.BeginInvoke with this tab as sender,
      // rather than called inline.
      Global.BeginInvoke(new FocusedNodeChangedEventHandler(control_CurrentTypeChanged), this, null);
    }
    #endregion IObjectPaletteTab interface

    #region Other methods

    #region Init toolbar events
    /// <summary>
    /// CurrentTypeChanged event handler.
    /// </summary>
    /// <param name="sender">Object whose value has been sent.</param>
    /// <param name="e">The event data.</param>
    private void control_CurrentTypeChanged(object sender, EventArgs e) {
      // Detaching every handler first keeps them from being attached twice when this runs again
      // while the type is still OBJECTLIST.
      treeList.SelectionChanged -= treeList_SelectionChanged;
      treeList.AfterExpand -= treeList_AfterExpand;
      treeList.AfterCollapse -= treeList_AfterCollapse;
      treeList.BeforeExpand -= treeList_BeforeExpand;
      control.PopupMenu.BeforePopup -= PopupMenu_BeforePopup;

      // Only the OBJECTLIST type gets tree and menu handlers; any other type leaves the tab
      // passive.
      if (control.CurrentType == "OBJECTLIST") {
        treeList.SelectionChanged += treeList_SelectionChanged;
        treeList.AfterExpand += treeList_AfterExpand;
        treeList.AfterCollapse += treeList_AfterCollapse;
        treeList.BeforeExpand += treeList_BeforeExpand;
        control.PopupMenu.BeforePopup += PopupMenu_BeforePopup;
      }

      // The refresh runs even after detaching, so object list items added earlier are taken out of
      // the popup menu when another type becomes current.
      treeList_SelectionChanged(null, null);
    }

    /// <summary>
    /// SelectionChanged event handler.
    /// </summary>
    /// <param name="sender">Object whose value has been sent.</param>
    /// <param name="e">The event data.</param>
    private void treeList_SelectionChanged(object sender, EventArgs e) {
      // Guards against calls before InitializeObjectPalette or while no connection is set, such as
      // BeforePopup or the scheduled call.
      if (control == null || treeList == null || control.Connection == null)
        return;

      // Null when nothing is focused or the focused node is not a group node.
      var focused = (treeList.FocusedNode == null ? null : treeList.FocusedNode.Tag) as ObjectListDefinition;
      TrlCollection lists = new TrlCollection();
      List<ObjectListDefinition> sel = new List<ObjectListDefinition>();
      // sel collects the selected group definitions and lists holds the TRL for each from
      // GetListTrl; object nodes under a group are skipped here.
      foreach (TreeListNode node in treeList.Selection) {
        var list = node.Tag as ObjectListDefinition;
        if (list != null) {
          sel.Add(list);
          lists.Add(ObjectListSettings.Instance.GetListTrl(control.Connection, list));
        }
      }
      // With no group selected, the focused group stands in, so a right-click on one group still
      // enables Alter and Drop for it.
      if (sel.Count == 0 && focused != null) {
        sel.Add(focused);
        lists.Add(ObjectListSettings.Instance.GetListTrl(control.Connection, focused));
      }
      // NOTE: Remove previously added object list items.
      foreach (BarItemLink link in new IterIsolate(control.PopupMenu.ItemLinks)) {
        {
          // ObjectButtonItem and ObjectSubItem mark items this tab created, so only those are
          // removed from the bar manager and disposed; submenus are emptied first through
          // ClearSubItem.
          var item = link.Item as ObjectButtonItem;
          if (item != null) {
            item.Manager.Items.Remove(item);
            item.Dispose();
          }
          var sub = link.Item as ObjectSubItem;
          if (sub != null) {
            ClearSubItem(sub);
            sub.Dispose();
          }
        }
      }
      // Clear all trl actions.
      if (control.CurrentType == "OBJECTLIST") {
        // The index advances only when nothing is removed, because RemoveAt shifts later items
        // down. With items [action, other], the action is removed at index 0, the other item moves
        // to 0 and is then kept.
        for (int i = 0; control.BarManager.Items.Count > i; ) {
          var item = control.BarManager.Items[i];
          // Items carrying a UIActionEntry, or of type ActionSubItem, are the TRL actions rendered
          // last time; their links are cleared before removal so no menu still shows them.
          if (UIActionEntry.GetUIActionEntry(item) != null || item is ActionSubItem) {
            item.Links.Clear();
            control.BarManager.Items.RemoveAt(i);
          }
          else
            i++;
        }
        // NOTE: Add new trl actions.
        selection = new SortedDictionary<string, TrlCollection>();
        // Only nodes with an OBJECTLIST node among themselves or their ancestors count; AddNode
        // skips the group TRLs themselves and buckets the objects by type.
        foreach (TreeListNode node in treeList.Selection)
          if (CheckNode(node))
            AddNode(selection, node.Tag as ITrl, false);
        // The focused node is added with duplicate checking, so a focused node that is also
        // selected is counted once.
        if (CheckNode(treeList.FocusedNode))
          AddNode(selection, treeList.FocusedNode.Tag as ITrl, true);
        // One trl for single type
        if (selection.Count == 1) {
          // With exactly one type among the selected objects, its actions go straight into the
          // popup menu and toolbar.
          foreach (var pair in selection) {
            TrlActions.RenderTrls(control, control.PopupMenu, control.Toolbar, pair.Value.ToArray());
          }
          // Marks the second popup link as a group start; with links [first, second, third], the
          // loop reaches pos 1 at the second link and stops.
          int pos = 0;
          foreach (BarItemLink link in control.PopupMenu.ItemLinks) {
            if (pos == 1) {
              link.BeginGroup = true;
              break;
            }
            pos++;
          }
        }
        else {
          // Create, Alter and Drop are inserted at positions 1, 2 and 3 of both the popup and the
          // toolbar, after their first link; MergeOrder 1000, 1010 and 1020 keeps them in that
          // order.
          int pos = 1;
          ObjectButtonItem item;
          #region Create object list
          item = new ObjectButtonItem();
          item.Manager = control.BarManager;
          item.Hint = Global.GetString(typeof(ObjectListTab), "Create an object list");
          item.Caption = Global.GetString(typeof(ObjectListTab), "&Create...");
          item.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 93);
          // Adds the new definition only when the definition form returns true, creating the
          // DBMS's collection on first use, and then raises Updated so the tree is rebuilt.
          item.ItemClick += delegate(object sender2, ItemClickEventArgs e2) {
            ObjectListDefinition list = new ObjectListDefinition();
            if (ObjectListDefinitionForm.DefineList(list, control.Connection)) {
              string dbms = control.Connection.TypeTrl.Location;
              if (!ObjectListSettings.Instance.ObjectLists.ContainsKey(dbms))
                ObjectListSettings.Instance.ObjectLists[dbms] = new ObjectListSettings.ObjectListDefinitionCollection();
              ((ObjectListSettings.ObjectListDefinitionCollection) ObjectListSettings.Instance.ObjectLists[dbms]).Add(list);
              RaiseUpdate();
            }
          };
          item.MergeOrder = 1000;
          control.PopupMenu.ItemLinks.Insert(pos, item).BeginGroup = true;
          control.Toolbar.ItemLinks.Insert(pos++, item);
          #endregion Create object list
          #region Alter object list
          item = new ObjectButtonItem();
          item.Manager = control.BarManager;
          item.Hint = Global.GetString(typeof(ObjectListTab), "Alter selected object list");
          item.Caption = Global.GetString(typeof(ObjectListTab), "&Alter...");
          item.ImageIndex = CompositeImageManager.CompositeImageIndex(60, 93);
          item.ItemClick += delegate(object sender2, ItemClickEventArgs e2) {
            // The definition comes from the item's Tag, set below to the single selected group or
            // to null. RaiseUpdate runs whatever DefineList returns.
            ObjectListDefinition list = e2.Item.Tag as ObjectListDefinition;
            if (list != null) {
              ObjectListDefinitionForm.DefineList(list, control.Connection);
              RaiseUpdate();
            }
          };
          control.PopupMenu.ItemLinks.Insert(pos, item);
          control.Toolbar.ItemLinks.Insert(pos++, item);
          item.Tag = (sel.Count == 1 ? sel[0] : null);
          // Alter needs exactly one group; with zero or several groups it is disabled.
          item.Enabled = sel.Count == 1;
          item.MergeOrder = 1010;
          #endregion Alter object list
          #region Drop object list
          item = new ObjectButtonItem();
          item.Manager = control.BarManager;
          item.Hint = Global.GetString(typeof(ObjectListTab), "Drop one or more object lists");
          item.Caption = Global.GetString(typeof(ObjectListTab), "&Drop");
          item.ImageIndex = CompositeImageManager.CompositeImageIndex(138, 93);
          item.ItemClick += delegate(object sender2, ItemClickEventArgs e2) {
            // Tag holds sel, so the groups dropped are those selected when the menu was built.
            List<ObjectListDefinition> dropLists = e2.Item.Tag as List<ObjectListDefinition>;
            if (dropLists != null) {
              // Create confirmation message
              StringBuilder title = new StringBuilder();
              // Names are joined with ", ", so groups A and B appear as "A, B" in the question.
              foreach (ObjectListDefinition list in dropLists) {
                if (title.Length > 0)
                  title.Append(", ");
                title.Append(list.Name);
              }
              var message = Global.GetString(typeof(ObjectListTab), "Are you sure you want to drop object list {0}?", title);
              if (
                ConfirmationForm.Show(
                  message, 
                  new ConfButtons(ConfirmationButtons.Yes, ConfirmationButtons.No), 
                  new ConfIdentifier(Confirmations.DropList)) == DialogResult.Yes) {
                var dbms = control.Connection.TypeTrl.Location;
                foreach (ObjectListDefinition list in dropLists) {
                  // Lists are removed only from the current DBMS's collection; if there is no
                  // collection, nothing is removed, but Updated still fires.
                  if (ObjectListSettings.Instance.ObjectLists.ContainsKey(dbms))
                    ((ObjectListSettings.ObjectListDefinitionCollection) ObjectListSettings.Instance.ObjectLists[dbms]).Remove(list);
                }
                RaiseUpdate();
              }
            }
          };
          control.PopupMenu.ItemLinks.Insert(pos, item);
          control.Toolbar.ItemLinks.Insert(pos++, item);
          item.Tag = sel;
          // Drop is enabled for one or more selected groups.
          item.Enabled = sel.Count > 0;
          item.MergeOrder = 1020;
          #endregion Drop object list
          // startGroup makes only the first submenu or error entry inserted below begin a group;
          // merge gives those entries ascending orders from 5000, after the list commands.
          bool startGroup = true;
          int merge = 5000;
          // When no objects are selected but a group is focused, that group's own objects are
          // loaded and bucketed by type, so the menu offers their actions.
          if (focused != null && selection.Count == 0) {
            try {
              foreach (var trl in focused.GetObjectList(control.Connection)) {
                AddNode(selection, trl, false);
              }
            }
            catch (Exception exc) {
              // A loading failure becomes a single submenu entry whose caption is the message,
              // written as "outer: inner" when there is an inner exception.
              exc = NotificationManager.PreProcessException(exc);
              var sub = new ObjectSubItem();
              if (exc.InnerException != null)
                sub.Caption = string.Format("{0}: {1}", exc.Message, exc.InnerException.Message);
              else
                sub.Caption = exc.Message;
              sub.Manager = control.PopupMenu.Manager;
              sub.MergeOrder = merge++;
              control.PopupMenu.ItemLinks.Insert(pos++, sub).BeginGroup = startGroup;
              startGroup = false;
            }
          }
          foreach (var group in selection) {
            var type =  group.Value;
            var key = group.Key;
            var list = new ObjectSubItem();
            // The caption is the type's display name from the connection scheme followed by its
            // object count; a type holding 3 objects shows its name and "(3)".
            list.Caption = Global.GetString(typeof(ObjectListTab), "{0} ({1})", control.Connection.Scheme.ResolveDisplayName(control.Connection, key), type.Count);
            list.Manager = control.PopupMenu.Manager;
            list.MergeOrder = merge++;
            // The icon comes from the first object in the bucket; a bucket always has at least one
            // object, because AddNode creates a bucket only while adding to it.
            var uit = type[0] as ITrlImages;
            if (uit != null)
              list.ImageIndex = uit.ImageIndex;
            control.PopupMenu.ItemLinks.Insert(pos++, list).BeginGroup = startGroup;
            startGroup = false;
            // Each type's actions are rendered into its own submenu, with no toolbar.
            TrlActions.RenderTrls(control, list, null, type.ToArray());
          }
          // Actions for the selected group TRLs are rendered into the popup and toolbar. Any
          // action whose popup location parent does not start with OBJECTLIST is then removed,
          // which keeps only object list actions.
          if (lists.Count > 0) {
            TrlActions.RenderTrls(control, control.PopupMenu, control.Toolbar, lists.ToArray());
            foreach (BarItemLink link in new IterIsolate(control.PopupMenu.ItemLinks)) {
              {
                UIActionEntry entry = UIActionEntry.GetUIActionEntry(link.Item);
                var bi = link.Item;
                if (entry != null) {
                  if (!entry.InvocationPoint.PopupMenuLocation.Parent.StartsWith("OBJECTLIST")) {
                    bi.Links.Clear();
                    bi.Manager.Items.Remove(bi);
                  }
                }
                else {
                  var sub = bi as ActionSubItem;
                  if (sub != null && !sub.Menu.Location.Parent.StartsWith("OBJECTLIST")) {
                    bi.Links.Clear();
                    bi.Manager.Items.Remove(bi);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Walks from the node up through its ancestors and returns true at the first tag that is an
    /// ITrl of type OBJECTLIST; a null node returns false.
    /// </summary>
    private static bool CheckNode(TreeListNode node) {
      for (; node != null; node = node.ParentNode) {
        var trl = node.Tag as ITrl;
        if (trl != null && trl.Parser.Type == "OBJECTLIST")
          return true;
      }
      return false;
    }

    /// <summary>
    /// Empties a submenu depth first: nested holders are cleared before each item is removed from
    /// its manager and disposed, and the caller disposes the outer holder.
    /// </summary>
    private void ClearSubItem(BarLinksHolder itemsub) {
      foreach (BarItemLink link in new IterIsolate(itemsub.ItemLinks)) {
        {
          BarItem item = link.Item;
          var sub = link.Item as BarLinksHolder;
          if (sub != null)
            ClearSubItem(sub);
          item.Manager.Items.Remove(item);
          item.Dispose();
        }
      }
    }

    /// <summary>
    /// Buckets a TRL by its parser type, creating the bucket on first use. Null TRLs and OBJECTLIST
    /// TRLs are ignored, and with checkDupe a TRL already in its bucket is not added again.
    /// </summary>
    private void AddNode(SortedDictionary<string, TrlCollection> selection, ITrl trl, bool checkDupe) {
      if (trl != null) {
        string type = trl.Parser.Type;
        if (type != "OBJECTLIST") {
          TrlCollection ut;
          if (!selection.ContainsKey(type))
            selection[type] = ut = new TrlCollection();
          else
            ut = selection[type];
          if (!checkDupe || !ut.Contains(trl))
            ut.Add(trl);
        }
      }
    }

    /// <summary>
    /// Notifies Updated subscribers with the Global tab type and a null second argument; nothing
    /// happens when there are no subscribers.
    /// </summary>
    private void RaiseUpdate() {
      if (tv != null)
        tv(this, new PaletteTabUpdateEventArgs(ObjectPaletteTabType.Global, null));
    }

    /// <summary>
    /// Remembers the expanded group so CreateNodes can reopen it; treeList_AfterCollapse forgets
    /// it.
    /// </summary>
    private void treeList_AfterExpand(object sender, NodeEventArgs e) {
      var uo = e.Node.Tag as ObjectListDefinition;
      if (uo != null)
        expandedGroups[uo] = true;
    }

    private void PopupMenu_BeforePopup(object sender, CancelEventArgs e) {
      // Rebuilds the menu items just before the popup opens so they match the current selection.
      treeList_SelectionChanged(null, null);
    }

    #endregion Init toolbar events

    #region TreeList events
    private void treeList_AfterCollapse(object sender, NodeEventArgs e) {
      var uo = e.Node.Tag as ObjectListDefinition;
      if (uo != null)
        expandedGroups.Remove(uo);
    }

    /// <summary>
    /// Loads a group's objects only on its first expansion; a group that already has child nodes is
    /// left as it is.
    /// </summary>
    private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e) {
      var uo = e.Node.Tag as ObjectListDefinition;
      if (uo != null && e.Node.Nodes.Count == 0) {
        foreach (var trl in uo.GetObjectList(control.Connection)) {
          TreeListNode node;
          // Each object node shows ObjectListDescription and keeps the TRL in Tag, which CheckNode
          // and AddNode read.
          node = e.Node.TreeList.AppendNode(new object[] { trl.ObjectListDescription() }, e.Node);
          node.Tag = trl;
          var uit = trl as ITrlImages;
          if (uit != null) {
            node.ImageIndex = uit.ImageIndex;
            node.SelectImageIndex = uit.SelectedImageIndex;
            node.StateImageIndex = uit.StateImageIndex;
          }
        }
        // An empty list loses its expand button and is still recorded as expanded.
        if (e.Node.Nodes.Count > 0)
          e.Node.Expanded = true;
        else {
          e.Node.HasChildren = false;
          expandedGroups[uo] = true;
        }
      }
    }

    #endregion TreeList events

    #endregion Other methods

    /// <summary>
    /// Updated event handler.
    ///
    /// </summary>
    public event PaletteTabUpdateEventHandler Updated {
      // Custom accessors keep subscribers in tv, so RaiseUpdate can invoke them and Dispose can
      // drop them all.
      add {
        tv = (PaletteTabUpdateEventHandler)Delegate.Combine(tv, value);
      }
      remove {
        tv = (PaletteTabUpdateEventHandler)Delegate.Remove(tv, value);
      }
    }

    /// <summary>
    /// Releases the resources used by the tab.
    ///
    /// </summary>
    public void Dispose() {
      tv = null;
    }

    #region Nested classes
    /// <summary>
    /// Marker subclasses let treeList_SelectionChanged tell the items this tab created apart from
    /// other popup items.
    /// </summary>
    sealed class ObjectButtonItem: BarButtonItem {
    }
    sealed class ObjectSubItem: BarSubItem {
    }
    #endregion Nested classes
  }
}
