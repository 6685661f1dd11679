/*
 * Hosts one DocumentForm inside a form that can sit as an MDI child or float as its own window,
 * and gives it a File/Edit menu bar for the floating case. After docking ends, CreateActions fills
 * the menu bar with action submenus and entries from the action manager for module "Core", and
 * this form serves as the "Standard" invocation point that places them. DisposeActions and
 * OnEndDocking tear those actions down and hide the menus again. The static image helpers build
 * the tab and window icon from the document's action entry, its connection and its connection
 * category colour, with a pie overlay while progress is shown. Menu and edit commands are
 * forwarded to the hosted document or to the main form's current edit control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Analyst;
using Quest.Toad.Controls;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Help;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Shortcuts;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
    /// <summary>
    /// Wraps a DocumentForm so the shell can show it docked or floating, and exposes itself to the
    /// action system as both the extensible object and its invocation point.
    /// </summary>
    public class MdiDocumentForm : BaseForm, IActionExtensible, IUIInvocationPoint, IActionConnection
    {
        /// <summary>
        /// Side length in pixels of the square tab and window images; GetTabImage only reuses an
        /// icon whose height equals this value.
        /// </summary>
        const int ImgSize = 16;
        const int ImgBorder = 2;
        /// <summary>
        /// Inner square for the progress pie, inset by ImgBorder on every side: with 16 and 2 it is
        /// (2, 2, 12, 12).
        /// </summary>
        private static readonly Rectangle ImgRect = new Rectangle(ImgBorder, ImgBorder, ImgSize - ImgBorder*2,
                                                                  ImgSize - ImgBorder*2);
        /// <summary>
        /// A 1x16 bitmap that GetTabImage returns in place of null, so callers always receive an
        /// image of tab height even when the document has no icon.
        /// </summary>
        static readonly Bitmap EmptyHeaderImage = new Bitmap(1, ImgSize);

        /// <summary>
        /// The hosted document. It is cleared by SetDocumentFormNull and Dispose, so every member
        /// that reads DocumentForm checks it for null first.
        /// </summary>
        DocumentForm _document;
        /// <summary>
        /// UIActionEntry objects made by CreateActions. Null means no actions exist yet;
        /// CreateActions builds them only while this is null, and DisposeActions sets it back to
        /// null.
        /// </summary>
        List<UIActionEntry> _actionEntries;
        /// <summary>
        /// Cached result of GetTabImage(..., useCache: true). It stays valid while _iconKey and
        /// _categoryColorKey match the current icon and category colour.
        /// </summary>
        Image _documentImage;
        /// <summary>
        /// The _originalIcon that _documentImage was built from. GetTabImage compares it by
        /// reference to detect a new icon from UpdateIcon.
        /// </summary>
        Icon _iconKey;
        Color? _categoryColorKey;
        /// <summary>
        /// Icon built by UpdateIcon from the document image before any modifier is drawn on it;
        /// GetTabImage always starts from this icon.
        /// </summary>
        Icon _originalIcon;
        
        public MdiDocumentForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes ownership of the document as a child control and starts with the File and Edit
        /// menus hidden. CreateActions shows them later. Throws on a null document.
        /// </summary>
        public MdiDocumentForm(DocumentForm document) : this()
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            _document = document;

            Controls.Add(document);
            // Hides File and Edit and clears any other top-level submenus, so a new wrapper shows
            // no menu bar until CreateActions runs.
            SetMenuItemsVisible(false);
        }

        public DocumentForm DocumentForm
        {
            [DebuggerStepThrough]
            get { return _document; }
        }

        /// <summary>
        /// Reads the main form's current edit control, not a control inside this form. Every Edit
        /// menu handler below acts on whatever that returns.
        /// </summary>
        public IEditControl CurrentEditControl
        {
            get { return Global.MainForm.CurrentEditControl; }
        }

        // Some Docks (LogView) destroys mdiChild.Item.form at OnEndDocking()
        // This method called just after it and destroy DocumentForm reference to it 
        // Prevent from unexpected 'Exception was thrown by a target of an invocation.' or another
        internal void SetDocumentFormNull()
        {
            _document = null;
        }

        /// <summary>
        /// A form with no MDI parent is treated as floating. OnActivated, the shortcut handler,
        /// UpdateIcon and GetCurrentBarManager all branch on this.
        /// </summary>
        public bool IsFloating
        {
            get { return MdiParent == null; }
        }

        /// <summary>
        /// Only a floating window reports itself as the main form's focused child; docked children
        /// are not passed on from here.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (IsFloating)
                Global.MainForm.FocusedChild = this;
        }

        /// <summary>
        /// The base call raises the Closing event first, and the document's CanClose then
        /// overwrites e.Cancel. Whatever a handler set is replaced whenever a document is present.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            DocumentForm doc = DocumentForm;
            if (doc != null)
            {
                e.Cancel = !doc.CanClose;
            }
        }

        /// <summary>
        /// Actions are disposed before the base close runs. The document is told it closed only if
        /// it still exists and has not been disposed, for example by a dock that destroyed it
        /// earlier.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            DisposeActions();

            base.OnClosed(e);

            if (DocumentForm != null && !DocumentForm.IsDisposed)
            {
                DocumentForm.RaiseClosed();
            } 
        }

        #region IActionExtensible Members

        /// <summary>
        /// The module name under which CreateActions looks up invocation points and submenus in the
        /// ActionManager.
        /// </summary>
        string IActionExtensible.ModuleName
        {
            get { return "Core"; }
        }

        object IActionExtensible.Instance
        {
            get { return this; }
        }

        /// <summary>
        /// Only the "Standard" invocation point name maps to this form. Any other name yields null,
        /// and CreateActions then skips that invocation point or falls back to the submenu's
        /// untransformed location.
        /// </summary>
        IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName)
        {
            if (ipName == "Standard")
            {
                return this;
            }

            return null;
        }

        #endregion


        #region IActionConnection Members

        /// <summary>
        /// Reports the application's current global connection, not the hosted document's own
        /// connection, which GetCategoryColor reads instead.
        /// </summary>
        public IConnection Connection
        {
            get { return Quest.Toad.Util.Global.CurrentConnection; }
        }

        /// <summary>
        /// Subscriptions go straight to NotificationManager's ConnectionChangedEvent, so a handler
        /// added here is held by the notification manager, not by this form.
        /// </summary>
        public event ConnectionChangedEventHandler ConnectionChanged
        {
            add { NotificationManager.ConnectionChangedEvent += value; }
            remove { NotificationManager.ConnectionChangedEvent -= value; }
        }

        #endregion

        #region IUIInvocationPoint Members

        /// <summary>
        /// Reports no selection, so the action system always sees a selection count of 0 from this
        /// invocation point.
        /// </summary>
        int IUIInvocationPoint.GetSelCount()
        {
            return 0;
        }

        IActionConnection IUIInvocationPoint.GetConnection()
        {
            return this;
        }

        /// <summary>
        /// Walks a menu path recursively, matching each segment against the Tag of a link's item
        /// and skipping generated ActionSubItem menus. For "Main/Edit/FindAndReplace" the caller
        /// starts at index 1: the segment "Edit" matches editMenu, and recursion into its links
        /// finds FindReplaceSubMenu by its Tag "FindAndReplace". Returns null as soon as a segment
        /// has no match.
        /// </summary>
        BarSubItem FindSubMenu(BarItemLinkCollection links, string[] paths, int pathPos)
        {
            foreach (BarItemLink link in links)
            {
                // An item whose Tag is not a string makes this cast throw, and an item whose Tag
                // is null never matches. Only non-generated items with string Tags act as path
                // anchors.
                if ((string) link.Item.Tag == paths[pathPos] && !(link.Item is ActionSubItem))
                {
                    if (pathPos < paths.Length - 1)
                        return FindSubMenu(((BarSubItem) link.Item).ItemLinks, paths, pathPos + 1);

                    return (BarSubItem) link.Item;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves an action location whose Parent starts with "Main". "Main" alone targets the
        /// menu bar itself; longer paths target the submenu that FindSubMenu finds. mergeOrder
        /// comes from ActionsRenderer using the location's Section and Order. Anything else,
        /// including a path that cannot be resolved, returns null with mergeOrder -1.
        /// </summary>
        BarLinksHolder IUIInvocationPoint.GetPopupMenu(ActionLocation location, out int mergeOrder)
        {
            string[] paths = location.Parent.Split('/');

            // Split always returns at least one element, so paths[0] exists even for an empty
            // Parent. A null Parent throws here.
            if (paths.Length > 0 && paths[0] == "Main")
            {
                if (paths.Length > 1)
                {
                    BarSubItem menu = FindSubMenu(MenuBar.ItemLinks, paths, 1);

                    if (menu != null)
                    {
                        mergeOrder = ActionsRenderer.FindMergeOrder(menu.ItemLinks, location.Section, location.Order);
                        return menu;
                    }
                }
                else
                {
                    mergeOrder = ActionsRenderer.FindMergeOrder(MenuBar.ItemLinks, location.Section, location.Order);
                    return MenuBar;
                }
            }

            // Reached for non-"Main" parents and for "Main/..." paths whose submenu was not found.
            mergeOrder = -1;
            return null;
        }

        private Bar MenuBar
        {
            get { return menuBar; }
        }

        /// <summary>
        /// Returns the same menu bar as MenuBar, so toolbar placements under "Edit" are inserted
        /// into the menu bar.
        /// </summary>
        private Bar EditBar
        {
            get { return menuBar; }
        }

        /// <summary>
        /// Locations pass through unchanged, so CreateActions uses each submenu's own location when
        /// this form is the invocation point.
        /// </summary>
        ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location)
        {
            return location;
        }

        /// <summary>
        /// Only the "Edit" parent is accepted for toolbar placement; every other parent returns
        /// null with mergeOrder -1.
        /// </summary>
        Bar IUIInvocationPoint.GetToolbar(ActionLocation location, out int mergeOrder)
        {
            if (location.Parent == "Edit")
            {
                mergeOrder = ActionsRenderer.FindMergeOrder(EditBar.ItemLinks, location.Section, location.Order);
                return EditBar;
            }

            mergeOrder = -1;
            return null;
        }

        Trl.ITrl[] IUIInvocationPoint.GetDataTrls()
        {
            return null;
        }

        #endregion IUIInvocationPoint Members

#region Docking and actions
        
        /// <summary>
        /// Called by the shell after a dock finishes. It drops every generated action and hides the
        /// menus, so the next CreateActions builds them from scratch.
        /// </summary>
        internal void OnEndDocking()
        {
            DisposeActions();
            SetMenuItemsVisible(false);
        }

        /// <summary>
        /// Shows the File and Edit menus and, if no actions exist yet, builds generated submenus
        /// and action entries for module "Core" in three passes: submenus first, then action
        /// entries that may be placed into them, then copying link grouping into the persisted link
        /// layout. The finally block always sets menu bar visibility and ends the bar manager
        /// update, including when the method returns early.
        /// </summary>
        internal void CreateActions()
        {
            IActionExtensible extensible = this;
            
            BarManager barManager = this.barManager;

            SetMenuItemsVisible(true);

            try
            {
                // A second call while _actionEntries is non-null only re-shows the menus and
                // re-runs the finally block. DisposeActions must run first to rebuild.
                if (_actionEntries == null)
                {
                    // Creates all needed actions and subitems from extensibility Modul "Core".
                    // Parents of the actions and subitems perhaps already created from shell so they will not be overwritten.
                    // When there are all, we need to check sytem of the menue ip_ma/ip_sy etc. and order of the action.
                    
                    _actionEntries = new List<UIActionEntry>();

                    // With no invocation points, nothing is built, but _actionEntries is already
                    // an empty list, so later calls also skip building until DisposeActions resets
                    // it.
                    List<ActionInvocationPoint> invocationPoints = ActionManager.GetInvocationPoints(extensible.ModuleName);
                    if (invocationPoints == null || invocationPoints.Count == 0)
                    {
                        return;
                    }

                    // SortedList orders submenus by path, so a parent such as "Main/X" sorts
                    // before its child "Main/X/Y". The parent is therefore rendered and in
                    // renderedMenues before its children look it up. SortedList.Add throws on a
                    // duplicate path, so paths must be unique within the module.
                    SortedList subMenues = new SortedList();
                    // Collect by tree path because of interpolation
                    foreach (ActionMenu subItem in ActionManager.GetSubMenues(extensible.ModuleName))
                    {
                        subMenues.Add(subItem.Path, subItem);
                    }
                        
                    // We use Hashtable beause we need repetitive Add and Remove operations
                    // trl:ok
                    Hashtable renderedMenues = new Hashtable() /*trl:ok*/;
                    // Sort: Clasic first, then Standard  
                    SortedList extraIP = new SortedList(); //trl:ok
                    foreach (DictionaryEntry en in subMenues)
                    {
                        ActionMenu subItem = (ActionMenu)en.Value;

                        if (subItem.Category == "Tools" || subItem.Category == "Internal")
                        {
                            // Tools and Internal are added later
                            continue;
                        }

                        //creates objects for all extensible menu before the real action apiors
                        // in that loop.
                       
                        IUIInvocationPoint ip = extensible.GetUIInvocationPoint(subItem.InvocationPointName);

                        // When no invocation point matches, the submenu keeps its own location and
                        // can still be nested under a generated parent, but it cannot be placed at
                        // top level (holder stays null).
                        ActionLocation location = ip != null ?
                            ip.TransformLocation(false, subItem.InvocationPointName, subItem.Location) :
                            subItem.Location;

                        // Parents are looked up by path; a null Parent maps to the key "", which
                        // matches only a submenu whose path is the empty string.
                        ActionMenu parent = subMenues[location.Parent ?? ""] as ActionMenu;
                        int mergeOrder = 0;

                        ActionsRenderer.RenderedMenu renderedMenu = (ActionsRenderer.RenderedMenu)renderedMenues[location.Parent ?? ""];
                        BarLinksHolder holder = null;
                        if (renderedMenu != null)
                        {
                            holder = renderedMenu.SubMenu;
                        }

                        // Two placement modes. If the parent is not a generated submenu, or has
                        // not been rendered, the invocation point supplies a real menu (via
                        // GetPopupMenu) and its merge order. Otherwise the item nests inside the
                        // rendered parent, and the merge order is computed from the parent
                        // ActionMenu's section and order.
                        if (parent == null || holder == null)
                        {
                            // real IP
                            if (ip != null)
                            {
                                holder = ip.GetPopupMenu(location, out mergeOrder);
                            }
                        }
                        else
                        {
                            // instertet into other menues
                            mergeOrder = ActionsRenderer.MergeOrder(parent, location.Section, location.Order);
                        }

                        // A submenu that got no holder is dropped silently, and its children then
                        // fall back to the invocation point as well.
                        if (holder != null)
                        {
                            if (barManager == null)
                            {
                                barManager = holder.Manager;
                                barManager.BeginUpdate();
                            }

                            // Create the buttons in menus
                            ActionSubItem action = new ActionSubItem(ip, subItem, holder.Manager, subItem.Caption);
                            // The Tag carries the section name, which ActionsRenderer reads when
                            // it places links and separators within the parent.
                            action.Tag = location.Section;
                            action.MergeOrder = mergeOrder;
                            action.Id = UIActionEntry.GetActionId(action.Manager, subItem.ModuleName + "." + subItem.Name);
                            ActionsRenderer.InsertItemLink(holder, action, location.Parent, false);

                            // Adds the submenu's category to the bar manager if it is missing, so
                            // the Categories indexer below finds it.
                            if (action.Manager.Categories.IndexOf(subItem.Category) < 0)
                                action.Manager.Categories.Add(subItem.Category);

                            action.Category = action.Manager.Categories[subItem.Category];
                            // Registers the rendered submenu under its path. Later submenus and
                            // the UIActionEntry objects below find their parent holder through
                            // this table. Hashtable.Add throws if the same path is registered
                            // twice.
                            renderedMenues.Add(subItem.Path, new ActionsRenderer.RenderedMenu(subItem, action));

                            // Each extra location that has a popup location is transformed like
                            // the main location and stored in extraIP, keyed by that
                            // ActionLocation.
                            if (subItem.ExtraLocation != null)
                            {
                                foreach (ActionExtraLocation extra in subItem.ExtraLocation)
                                {
                                    if (extra.PopupMenuLocation != null)
                                    {
                                        ActionLocation l =
                                            ip != null ?
                                            ip.TransformLocation(false, subItem.InvocationPointName, extra.PopupMenuLocation) :
                                            extra.PopupMenuLocation;

                                        extraIP.Add(l, new ActionsRenderer.ExtraMenuLocation(extra, subItem, action));
                                    }
                                }
                            }
                        }
                    }

                    // sink invocation points  
                    foreach (ActionInvocationPoint popupIP in invocationPoints)
                    {
                        // Invocation points without a popup location, or under the Tools and
                        // Internal menus, get no entry here; that matches the Tools and Internal
                        // categories skipped in the submenu pass.
                        if (popupIP.PopupMenuLocation == null)
                            continue;
                        if (popupIP.PopupMenuLocation.Location.StartsWith("Main/Tools") || popupIP.PopupMenuLocation.Location.StartsWith("Main/Internal"))
                            continue;
                        // Only invocation points that resolve to a UI point (here only "Standard")
                        // produce entries.
                        IUIInvocationPoint ip = extensible.GetUIInvocationPoint(popupIP.Name);

                        if (ip != null)
                        {
                            // A fresh ActionInvocationPoint is built from the shared one, passing
                            // null in the third argument, and copies its document guid, extended
                            // module and invocation delegate. Each entry made for this form then
                            // has its own invocation point object.
                            ActionInvocationPoint newPopupIP = new ActionInvocationPoint(popupIP.Action, popupIP.Name, null,
                                                            popupIP.PopupMenuLocation, popupIP.InvocationClassName, popupIP.SelCount, popupIP.Visible);
                            newPopupIP.DocumentGuid = popupIP.DocumentGuid;
                            newPopupIP.ExtendedModule = popupIP.ExtendedModule;

                            if (popupIP.InvocationClassName != null  &&  popupIP.InvocationDelegateName != null)
                            {
                                newPopupIP.SetInvocationDelegate(popupIP.InvocationClassName + "." + popupIP.InvocationDelegateName);
                            }
                                
                            // The entry receives the rendered-menu table so it can attach its item
                            // under a generated submenu by path.
                            UIActionEntry a = new UIActionEntry(extensible.Instance, renderedMenues, newPopupIP, ip); 
                            _actionEntries.Add(a);
                        }
                    }

                    // The order "Tag" contain position of seperator
                    foreach (Bar bar in barManager.Bars)
                    {
                        // Copies BeginGroup and Visible from each live link into the
                        // LinksPersistInfo at the same index, for every bar and then every
                        // submenu. This relies on both collections listing links in the same
                        // order.
                        for (int i = 0; i < bar.LinksPersistInfo.Count; i++)
                        {
                            LinkPersistInfo pi = bar.LinksPersistInfo[i];
                            BarItemLink ili = bar.ItemLinks[i];

                            pi.BeginGroup = ili.BeginGroup;
                            pi.Visible = ili.Visible;
                        }
                    }

                    foreach (BarItem item in barManager.Items)
                    {
                        BarSubItem menu = item as BarSubItem;
                        if (menu != null)
                        {
                            for (int i = 0; i < menu.LinksPersistInfo.Count; i++)
                            {
                                LinkPersistInfo pi = menu.LinksPersistInfo[i];
                                BarItemLink ili = menu.ItemLinks[i];

                                pi.BeginGroup = ili.BeginGroup;
                                pi.Visible = ili.Visible;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even after the early return: the menu bar shows only when it holds at least
                // one link, and the update is ended.
                menuBar.Visible = menuBar.ItemLinks.Count > 0;
                barManager.EndUpdate();
            }
        }

        /// <summary>
        /// Disposes every generated action entry, clears the list so CreateActions rebuilds next
        /// time, and hides the menus.
        /// </summary>
        private void DisposeActions()
        {
            if (_actionEntries != null)
            {
                // Iterates over a copy, so the loop does not depend on _actionEntries staying
                // unchanged while entries are disposed.
                foreach (UIActionEntry entry in _actionEntries.ToArray())
                {
                    entry.Dispose();
                }
            }

            _actionEntries = null;

            SetMenuItemsVisible(false);
        }

        /// <summary>
        /// Switches File and Edit between runtime-only and never visible. On hide, it also disposes
        /// generated ActionSubItem menus at every depth and every top-level submenu other than File
        /// and Edit, while File and Edit keep their own links for reuse.
        /// </summary>
        private void SetMenuItemsVisible(bool visible)
        {
            fileMenu.Visibility = editMenu.Visibility = visible ? BarItemVisibility.OnlyInRuntime : BarItemVisibility.Never;
            // Hide menus without restore to reuse them later
            if (!visible)
            {
                // The links are copied to an array first because disposing links removes them from
                // menuBar.ItemLinks during the loop.
                foreach (BarItemLink link in menuBar.ItemLinks.Cast<BarItemLink>().ToArray())
                {
                    BarSubItemLink subItemLink = link as BarSubItemLink;
                    if (subItemLink != null)
                    {
                        DisposeSubMenues(subItemLink);

                        // File and Edit are compared by reference and survive. Every other
                        // top-level submenu, including the designer's Help menu, is hidden and
                        // disposed along with its link.
                        if (!ReferenceEquals(subItemLink.Item, fileMenu) &&
                            !ReferenceEquals(subItemLink.Item, editMenu))
                        {
                            subItemLink.Item.Visibility = BarItemVisibility.Never;

                            subItemLink.Item.Dispose();
                            subItemLink.Dispose();
                        }
                    }
                }                
            }
            
            // Needs for dispose this and keep app-don
            if (!Disposing && !IsDisposed)
            {
                // Recomputes menu bar visibility from the remaining links inside
                // BeginInit/EndInit. The check above skips this once the form is disposed or
                // disposing.
                barManager.BeginInit();
                MenuBar.Visible = MenuBar.ItemLinks.Count > 0;
                barManager.EndInit();
            }
        }

        /// <summary>
        /// Depth-first: children are cleaned before a generated ActionSubItem parent is hidden and
        /// disposed, so nested generated menus go first. Non-generated submenus are traversed but
        /// kept.
        /// </summary>
        private static void DisposeSubMenues(BarSubItemLink subItemLink)
        {
            foreach (BarItemLink link in subItemLink.Item.ItemLinks.Cast<BarItemLink>().ToArray())
            {
                BarSubItemLink childSubItemLink = link as BarSubItemLink;
                if (childSubItemLink != null)
                {
                    DisposeSubMenues(childSubItemLink);

                    if (childSubItemLink.Item is ActionSubItem)
                    {
                        childSubItemLink.Item.Visibility = BarItemVisibility.Never;
                        childSubItemLink.Item.Dispose();
                        childSubItemLink.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the colour of the hosted document's connection category. It is null when there
        /// is no document, no connection or no category.
        /// </summary>
        internal Color? GetCategoryColor()
        {
            DocumentForm doc = DocumentForm;
            if (doc == null)
            {
                return null;
            }

            var connection = doc.Connection;
            if (connection != null && connection.ConnectOptions.Category != null)
            {
                ConnectMediatorCategory category = connection.ConnectOptions.Category;
                return category.Color;
            }

            return null;
        }

        /// <summary>
        /// Appends the progress percent while the document shows tab progress: Text "Query" with 40
        /// percent gives "Query (40%)".
        /// </summary>
        internal string GetTabCaption()
        {
            if (DocumentForm != null && DocumentForm.TabProgressVisible)
            {
                return Text + " (" + DocumentForm.TabProgressPercent + "%)";
            }
            else
            {
                return Text;
            }
        }

        /// <summary>
        /// Builds a tooltip from the first lines of the document hint, split on '\n' and rejoined
        /// with "\r\n". A hint "A\nB\nC\nD" gives "A\r\nB\r\nC" for most documents;
        /// DatabaseBrowserForm also keeps lines four and five. Missing lines are simply left out.
        /// </summary>
        internal string GetTabTooltip()
        {
            DocumentForm doc = DocumentForm;
            if (doc != null)
            {
                string docHint = "";
                string[] splitted = doc.DocumentHint().Split(new char[] {'\n'});
                if (splitted.Length > 0)
                    docHint += splitted[0]; // title
                if (splitted.Length > 1)
                    docHint += "\r\n" + splitted[1]; // connection
                if (splitted.Length > 2)
                    docHint += "\r\n" + splitted[2]; // file name caption
                // Only the database browser keeps more than three hint lines.
                if (doc is DatabaseBrowserForm)
                {
                    if (splitted.Length > 3)
                        docHint += "\r\n" + splitted[3]; // schema
                    if (splitted.Length > 4)
                        docHint += "\r\n" + splitted[4]; // business area
                }
                return docHint;
            }

            return null;
        }

        /// <summary>
        /// Default tab image: modifier chosen by skin, progress pie allowed, width extended for the
        /// modifier, and the cached image reused.
        /// </summary>
        internal System.Drawing.Image GetTabImage()
        {
            return GetTabImage(UseConnCategoryIconModifierInsteadOfBackColor(), false, false, true);
        }

        internal Image GetTabImage(bool useConnCategoryIconModifier, bool noProgress)
        {
            return GetTabImage(useConnCategoryIconModifier, noProgress, false);
        }

        private Image GetTabImage(bool useConnCategoryIconModifier, bool noProgress, bool forceSize16)
        {
            return GetTabImage(useConnCategoryIconModifier, noProgress, forceSize16, false);
        }

        /// <summary>
        /// Returns null without a document. While progress is between 1 and 99 percent and
        /// noProgress is false, it returns a new pie image that is never cached. Otherwise it
        /// builds the icon bitmap, with the category modifier if requested, and either returns it
        /// directly or, with useCache, stores it and returns the cached image.
        /// </summary>
        private Image GetTabImage(bool useConnCategoryIconModifier, bool noProgress, bool forceSize16, bool useCache)
        {
            DocumentForm doc = DocumentForm;
            if (doc == null)
            {
                return null;
            }

            // Exactly 0 and 100 percent show the normal icon, not an empty or full pie.
            if (!noProgress && doc.TabProgressVisible &&
                doc.TabProgressPercent > 0 && doc.TabProgressPercent < 100)
            {
                // live progress
                Color progressColor = Color.Yellow;
                Pen progressFrameColor = Pens.Blue;
                Bitmap pieImage = new Bitmap(ImgSize, ImgSize);
                using (Graphics graph = Graphics.FromImage(pieImage))
                {
                    using (SolidBrush brush = new SolidBrush(progressColor))
                    {
                        graph.SmoothingMode = SmoothingMode.AntiAlias;
                        // The sweep is 360 * percent / 100 degrees starting at -90 (twelve
                        // o'clock): 25 percent gives 90, a quarter pie running clockwise to three
                        // o'clock.
                        int angle = Convert.ToInt32(360 * .01 * doc.TabProgressPercent);
                        graph.FillPie(brush, ImgRect, -90, angle);
                        graph.DrawPie(progressFrameColor, ImgRect, -90, angle);
                    }
                }

                return pieImage;
            }

            // The cache key is the current icon and category colour. Without useCache the
            // condition is always true, so that path always builds and returns a fresh image.
            Color? categoryColor = GetCategoryColor();
            if (!useCache || _iconKey != _originalIcon || _categoryColorKey != categoryColor)
            {
                // Only an icon exactly ImgSize pixels tall is used. Any other height, or no icon,
                // leads to EmptyHeaderImage.
                Image image = _originalIcon != null && _originalIcon.Height == ImgSize ? _originalIcon.ToBitmap() : null;
                if (useConnCategoryIconModifier && image != null && categoryColor != null)
                {
                    image = DrawModifier(image, (Color) categoryColor, forceSize16);
                }
                // The cached image is replaced only when useCache is set; the non-cached path
                // returns before reaching the shared return below.
                if (useCache)
                {
                    _iconKey = _originalIcon;
                    _categoryColorKey = categoryColor;
                    _documentImage = image ?? EmptyHeaderImage;
                }
                else
                {
                    return image ?? EmptyHeaderImage;
                }
            }

            return _documentImage;
        }

        /// <summary>
        /// Returns the image unchanged when there is no connection or no category; otherwise draws
        /// the category dot with the extra width.
        /// </summary>
        internal static Image DrawModifier(Image image, IConnection connection)
        {
            if (connection == null || connection.ConnectOptions.Category == null)
            {
                return image;
            }

            Color categoryColor = connection.ConnectOptions.Category.Color;
            return DrawModifier(image, categoryColor, false);
        }

        /// <summary>
        /// Draws the image right-aligned on a canvas ImgSize tall, with a 10x10 circle of the
        /// category colour in the lower-left corner. With forceSize16 false the canvas is 21 wide
        /// and a 16-wide image starts at x 5; the circle occupies x 0 to 10 and y 5 to 15. With
        /// forceSize16 true the canvas is 16 wide and the circle overlaps the image.
        /// </summary>
        internal static Image DrawModifier(Image image, Color categoryColor, bool forceSize16)
        {
            var moreWidth = forceSize16 ? 0 : 5;
            Bitmap result = new Bitmap(ImgSize + moreWidth, ImgSize);
            using (Graphics graph = Graphics.FromImage(result))
            {
                // Original image
                graph.DrawImage(image, result.Width - image.Width, 0);

                // Modifier
                var rectangle = new Rectangle(0, result.Height - 10 - 1, 10, 10);
                // A black or white circle is drawn first and the category colour is then filled
                // over the same rectangle.
                var borderColor = CalculateForeColor(categoryColor);
                using (var brush = new SolidBrush(borderColor))
                {
                    graph.SmoothingMode = SmoothingMode.AntiAlias;
                    graph.FillEllipse(brush, rectangle);
                }
                using (var brush = new SolidBrush(categoryColor))
                {
                    graph.SmoothingMode = SmoothingMode.AntiAlias;
                    graph.FillEllipse(brush, rectangle);
                }
            }

            return result;
        }
                
        /// <summary>
        /// Picks, by active skin name, whether tabs show the category as an icon dot. The listed
        /// skins return true; any other skin, including unknown names, returns false.
        /// </summary>
        internal static bool UseConnCategoryIconModifierInsteadOfBackColor()
        {
            switch (Global.Settings.SkinName)
            {
                case "(Default)":
                case "Coffee":
                case "Glass Oceans":
                case "High Contrast":
                case "iMaginary":
                case "Lilian":
                case "Liquid Sky":
                case "McSkin":
                case "Metropolis": // grays, black, orange
                case "Metropolis Dark": // grays, black, orange
                case "Money Twins":
                case "Office 2003": // grays
                case "Office 2007 Blue": // grays
                case "Office 2007 Green": // grays
                case "Office 2007 Pink": // grays
                case "Seven": // grays
                case "Springtime": // grays
                case "Stardust":
                case "Summer 2008": // grays
                case "VS2010":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tab text colour is overridden for every skin except the two named here.
        /// </summary>
        internal static bool OverrideTabForeColor()
        {
            switch (Global.Settings.SkinName)
            {
                case "The Asphalt World":
                case "Whiteprint":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Chooses black or white text for a background from a weighted sum in which blue counts at
        /// 30 percent. White (255,255,255) gives (255 + 255 + 76.5) / 3 = 195.5, rounded to 196, so
        /// black; pure blue (0,0,200) gives 60 / 3 = 20, so white. The cut-off is above 70.
        /// </summary>
        internal static Color CalculateForeColor(Color backColor)
        {
            // (backColor.R + backColor.G + backColor.B) / 3; - common formula	
            // use some kind of coeffs to increase influence of individual color components
            var luminance = Convert.ToInt32((backColor.R + backColor.G + backColor.B*.30)/3);

            // return black for light colors and white for too dark
            return luminance > 70 ? Color.Black : Color.White;
        }
#endregion

#region Inherited event handlers

        /// <summary>
        /// While docked, this form's own bar manager cancels shortcut clicks. Only a floating
        /// window acts on shortcuts through its own menu bar.
        /// </summary>
        private void barManager_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
        {
            if (!IsFloating)
                e.Cancel = true;
        }

#endregion

#region File menu event handlers

        /// <summary>
        /// Saves in place when the file name has a directory part, or when the document cannot be
        /// saved under a new name; otherwise it falls through to Save As. &amp;&amp; binds tighter
        /// than ||, so "Query1.sql" with no directory and CanSaveFileAs true goes to Save As.
        /// </summary>
        private void saveFileButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DocumentForm == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(DocumentForm.FileName) && !string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(DocumentForm.FileName)) || !DocumentForm.CanSaveFileAs)
            {
                DocumentForm.DoFileSave(DocumentForm.FileName);
            }
            else
            {
                saveFileAsButton_ItemClick(sender, e);
            }
        }

        private void saveFileAsButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Unlike the other file handlers, this passes DocumentForm to the main form without a
            // null check.
            Global.MainForm.SaveFileAs(DocumentForm);
        }

        private void PageSetupBUtton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DocumentForm == null)
            {
                return;
            }

            DocumentForm.DoPageSetup();
        }

        /// <summary>
        /// A document that supplies a PrintDocument is previewed through PrintServices; one that
        /// returns null handles its own preview.
        /// </summary>
        private void printPreviewButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DocumentForm == null)
            {
                return;
            }

            PrintDocument document = DocumentForm.GetPrintDocument();
            if (document != null)
            {
                PrintServices.InvokePrintPreviewDialog(document);
            }
            else
            {
                DocumentForm.DoPrintPreview();
            }
        }

        /// <summary>
        /// Shows the print dialog for a PrintDocument and prints only on OK. Documents without a
        /// PrintDocument print themselves with DoPrint(true).
        /// </summary>
        private void printButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DocumentForm == null)
            {
                return;
            }

            PrintDocument document = DocumentForm.GetPrintDocument();
            if (document != null)
            {
                try
                {
                    // A Win32Exception carrying the code named below is swallowed; any other
                    // native error is rethrown as an InformationException with the same message.
                    if (PrintServices.InvokePrintDialog(document) == DialogResult.OK)
                    {
                        document.Print();
                    }
                }
                catch (Win32Exception ex)
                {
                    // 122 - errot code: print preview cancelled
                    if (ex.NativeErrorCode != 122)
                    {
                        throw new InformationException(ex.Message);
                    }
                }
            }
            else
            {
                DocumentForm.DoPrint(true);
            }
        }

        /// <summary>
        /// Closes only this form, which goes through OnClosing, so the document can still cancel.
        /// </summary>
        private void exitButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }
#endregion

#region Edit menu event handlers

        /// <summary>
        /// Each Edit handler acts on the main form's current edit control and runs only if that
        /// control exists and reports the matching Can flag; otherwise the click does nothing.
        /// </summary>
        private void undoButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanUndo)
            {
                CurrentEditControl.DoUndo();
            }
        }

        private void redoButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanRedo)
            {
                CurrentEditControl.DoRedo();
            }
        }

        private void cutButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanCut)
            {
                CurrentEditControl.DoCut();
            }
        }

        private void copyButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanCopy)
            {
                CurrentEditControl.DoCopy();
            }
        }

        private void pasteButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanPaste)
            {
                CurrentEditControl.DoPaste();
            }
        }

        private void deleteButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanDelete)
            {
                CurrentEditControl.DoDelete();
            }
        }

        private void selectAllButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanSelectAll)
            {
                CurrentEditControl.DoSelectAll();
            }
        }

        private void findButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanFind)
            {
                CurrentEditControl.DoFind();
            }
        }

        /// <summary>
        /// Find Next is gated on CanFind, the same flag as Find.
        /// </summary>
        private void findNextButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (CurrentEditControl != null && CurrentEditControl.CanFind)
            {
                CurrentEditControl.DoFindNext();
            }
        }

        /// <summary>
        /// Renaming is delegated to the main form with this form's document, which may be null.
        /// </summary>
        private void bbiRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            Global.MainForm.RenameDocument(DocumentForm);
        }

#endregion

        /// <summary>
        /// Opens the find-in-files form without involving the document or the current edit control.
        /// </summary>
        private void findInFilesButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            FindReplaceFilesForm.Execute();
        }
        
        #region Help event handlers

        /// <summary>
        /// Marking the event handled stops it from travelling to parent controls; context help is
        /// shown instead.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            hevent.Handled = true;

            HelpSystem.ShowContextHelp();
        }
        #endregion

        /// <summary>
        /// A floating form uses its own bar manager; a docked one uses the main form's.
        /// </summary>
        internal BarManager GetCurrentBarManager()
        {
            if (IsFloating)
            {
                return barManager;
            }
            else
            {
                return Global.MainForm.BarManager;
            }
        }

        /// <summary>
        /// Picks the document image (explicit index, action entry, then connection image) and makes
        /// it both _originalIcon and the window icon. A floating form then replaces the window icon
        /// with the 16-wide tab image carrying the category dot. With no image at all, both icons
        /// are cleared. The document must not be null here.
        /// </summary>
        public void UpdateIcon()
        {
            DocumentForm doc = DocumentForm;
            
            // The action entry is looked up by the document's guid first and by its type only if
            // that fails.
            ActionEntry entry = ActionManager.GetActionByGuid(doc.Guid) ?? ActionManager.GetActionByType(doc.GetType());
            Image image = DocumentImage(entry, doc);

            // If DocumentImageIndex finds nothing, the entry's glyph is used. Without an entry,
            // the connection image is used for connected documents other than OpenDocumentForm.
            if (image == null)
            {
                if (entry != null)
                {
                    image = entry.Glyph;
                }
                else if (doc.Connection != null && !(doc is OpenDocumentForm))
                {
                    if (doc.Heterogeneous)
                        image = Global.ImageList.Images[608];
                    else
                        image = Global.ImageList.Images[doc.Connection.ImageIndex];
                }
            }

            if (image != null)
            {
                Icon icon = ImgToIcon(image);
                _originalIcon = icon;
                base.Icon = icon;

                // Floating windows show the category modifier in the title bar icon. The tab image
                // is requested without progress and without the extra width, so it stays 16 pixels
                // wide.
                if (IsFloating)
                {
                    image = GetTabImage(true, true, true);
                    icon = ImgToIcon(image);
                    base.Icon = icon;
                }
            }
            else
            {
                _originalIcon = null;
                base.Icon = null;
            }
        }

        /// <summary>
        /// Win32 call that frees the icon handle created by Bitmap.GetHicon in ImgToIcon.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Converts an image to an Icon that owns its own data. Icon.FromHandle does not take
        /// ownership of the handle, so the icon is cloned and the native handle destroyed right
        /// away.
        /// </summary>
        private static Icon ImgToIcon(Image img)
        {
            Icon icon;
            using (var oldBmp = new Bitmap(img))
            {
                var newBmpHIcon = oldBmp.GetHicon();
                icon = (Icon) Icon.FromHandle(newBmpHIcon).Clone();
                DestroyIcon(newBmpHIcon);
            }
            return icon;
        }

        /// <summary>
        /// Maps DocumentImageIndex to an image in the global image list; -1 becomes null.
        /// </summary>
        public static Image DocumentImage(ActionEntry entry, DocumentForm form)
        {
            int index = DocumentImageIndex(entry, form);
            if (index == -1)
            {
                return null;
            }
            return Global.ImageList.Images[index];
        }

        public static int DocumentImageIndex(DocumentForm form)
        {
            return DocumentImageIndex(null, form);
        }

        /// <summary>
        /// Resolves the image index for a document. Heterogeneous documents get a fixed index.
        /// Otherwise the form's own ImageIndex is used, or that of its action entry (passed in,
        /// then looked up by guid, then by type). For a connected current-connection document other
        /// than OpenDocumentForm, the index is combined with an overlay index into a composite
        /// image. With no index at all, it falls back to the connection's image, and returns -1
        /// when nothing applies.
        /// </summary>
        public static int DocumentImageIndex(ActionEntry entry, DocumentForm form)
        {
            if (form.Heterogeneous)
            {
                return 608;
            }

            int? newImageIndex = null;
            if (form.ImageIndex != null)
            {
                newImageIndex = form.ImageIndex;
            }
            else 
            {
                // get action by guid because type is not reliable - some forms reuse other classes!!!
                // ImpDocumentForm creates DocumentForm so it needs to check type too
                entry = entry ?? ActionManager.GetActionByGuid(form.Guid) ?? ActionManager.GetActionByType(form.GetType());
                if (entry != null)
                {
                    newImageIndex = entry.ImageIndex;
                }
            }

            if (newImageIndex != null)
            {
                // Only a document on the current connection gets a composite. Other documents keep
                // the plain index.
                if (form.Connection != null && form.CurrentConnectionDocument && !(form is OpenDocumentForm))
                {
                    // The connection's overlay index is used only when
                    // MapValidation.IsAnalystsApp() is true; otherwise -1 is passed as the
                    // overlay.
                    int overlayIndex = MapValidation.IsAnalystsApp() ? form.Connection.ImageOverlayIndex : -1;

                    // When an overlay is present, index 35 is replaced by 794 in the composite;
                    // any other index is combined as it is.
                    if (newImageIndex.Value == 35 && overlayIndex != -1)
                    {
                        return CompositeImageManager.CompositeImageIndex(new int[]
                                                                             {
                                                                                 overlayIndex,
                                                                                 794
                                                                             });
                    }

                    return CompositeImageManager.CompositeImageIndex(new int[]
                                                                         {
                                                                             overlayIndex,
                                                                             newImageIndex.Value
                                                                         });
                }
                else
                {
                    return newImageIndex.Value;
                }
            }
            else if (form.Connection != null && !(form is OpenDocumentForm))
            {
                // Reached when neither the form nor an action entry gives an index;
                // OpenDocumentForm never uses the connection image.
                return form.Connection.ImageIndex;
            }

            return -1;
        }

        /// <summary>
        /// Managed cleanup (dropping the document reference, disposing actions and designer
        /// components) runs only when disposing with a created component container; the base class
        /// always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The document reference is dropped before DisposeActions, so later DocumentForm
                // reads see null.
                _document = null;
                DisposeActions();

                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private ShortcutProvider shortcutProvider;
        /// <summary>
        /// This form's own bar manager. GetCurrentBarManager uses it only while floating, and
        /// CreateActions brackets its generated menu changes with its BeginUpdate/EndUpdate.
        /// </summary>
        private BarManager barManager;
        /// <summary>
        /// Main menu of the bar manager; it starts hidden and is shown only while it holds links.
        /// </summary>
        private Bar menuBar;
        /// <summary>
        /// File and Edit are the only top-level submenus that SetMenuItemsVisible keeps and reuses;
        /// every other top-level submenu is disposed when menus are hidden.
        /// </summary>
        private BarSubItem fileMenu;
        private BarButtonItemAdv saveFileButton;
        private BarButtonItemAdv saveFileAsButton;
        private BarButtonItemAdv PageSetupBUtton;
        private BarButtonItemAdv printPreviewButton;
        private BarButtonItemAdv printButton;
        private BarButtonItemAdv exitButton;
        private BarSubItem editMenu;
        private BarButtonItemAdv undoButton;
        private BarButtonItemAdv redoButton;
        private BarButtonItemAdv cutButton;
        private BarButtonItemAdv copyButton;
        private BarButtonItemAdv pasteButton;
        private BarButtonItemAdv deleteButton;
        private BarButtonItemAdv bbiRename;
        private BarButtonItemAdv selectAllButton;
        private BarSubItem FindReplaceSubMenu;
        private BarButtonItemAdv findButton;
        private BarButtonItemAdv findNextButton;
        private BarButtonItemAdv findInFilesButton;
        private BarSubItem helpMenu;
        private BarButtonItemAdv bbiToadStudioHelp;
        private BarButtonItemAdv bbiHelpContents;
        private BarButtonItemAdv bbiHelpIndex;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemSearch;
        private BarButtonItemAdv printNowButton;
        private BarButtonItemAdv bbiRenameTab;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;

        /// <summary>
        /// Builds the menus and the bar manager. Each item's Tag is what FindSubMenu matches
        /// against path segments, so "Edit" and "FindAndReplace" are the anchors reachable as
        /// "Main/Edit" and "Main/Edit/FindAndReplace". MergeOrder values set where generated items
        /// are inserted among these fixed ones. Help items have no click handlers here, and the
        /// Help menu starts never visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.shortcutProvider = new ShortcutProvider(this.components);
            this.fileMenu = new BarSubItem();
            this.saveFileButton = new BarButtonItemAdv();
            this.saveFileAsButton = new BarButtonItemAdv();
            this.PageSetupBUtton = new BarButtonItemAdv();
            this.printPreviewButton = new BarButtonItemAdv();
            this.printButton = new BarButtonItemAdv();
            this.exitButton = new BarButtonItemAdv();
            this.bbiToadStudioHelp = new BarButtonItemAdv();
            this.bbiHelpContents = new BarButtonItemAdv();
            this.bbiHelpIndex = new BarButtonItemAdv();
            this.helpMenu = new BarSubItem();
            this.editMenu = new BarSubItem();
            this.undoButton = new BarButtonItemAdv();
            this.redoButton = new BarButtonItemAdv();
            this.cutButton = new BarButtonItemAdv();
            this.copyButton = new BarButtonItemAdv();
            this.pasteButton = new BarButtonItemAdv();
            this.deleteButton = new BarButtonItemAdv();
            this.bbiRename = new BarButtonItemAdv();
            this.selectAllButton = new BarButtonItemAdv();
            this.FindReplaceSubMenu = new BarSubItem();
            this.findButton = new BarButtonItemAdv();
            this.findNextButton = new BarButtonItemAdv();
            this.findInFilesButton = new BarButtonItemAdv();
            this.printNowButton = new BarButtonItemAdv();
            this.bbiRenameTab = new BarButtonItemAdv();
            this.barManager = new BarManager(this.components);
            this.menuBar = new Bar();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.repositoryItemSearch = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearch)).BeginInit();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // fileMenu
            // 
            this.fileMenu.Caption = "&File";
            this.fileMenu.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.fileMenu.Description = "File menu.";
            this.fileMenu.Id = 0;
            this.fileMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.saveFileButton),
                new LinkPersistInfo(this.saveFileAsButton),
                new LinkPersistInfo(this.PageSetupBUtton, true),
                new LinkPersistInfo(BarLinkUserDefines.None, this.printPreviewButton, "", false, false, true, 0),
                new LinkPersistInfo(this.printButton),
                new LinkPersistInfo(this.exitButton, true)});
            this.fileMenu.MergeOrder = 1000;
            this.fileMenu.Name = "fileMenu";
            this.shortcutProvider.SetShortcutName(this.fileMenu, "FileMenu");
            // 
            // saveFileButton
            // 
            this.saveFileButton.Caption = "&Save File";
            this.saveFileButton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.saveFileButton.Description = "Save the current file";
            this.saveFileButton.Hint = "Save the current file";
            this.saveFileButton.Id = 22;
            this.saveFileButton.ImageIndex = 6;
            this.saveFileButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.S));
            this.saveFileButton.MergeOrder = 3010;
            this.saveFileButton.Name = "saveFileButton";
            this.shortcutProvider.SetShortcutName(this.saveFileButton, "FileMenu.SaveFile");
            this.saveFileButton.Tag = "File";
            this.saveFileButton.ItemClick += new ItemClickEventHandler(this.saveFileButton_ItemClick);
            // 
            // saveFileAsButton
            // 
            this.saveFileAsButton.Caption = "Save File &As...";
            this.saveFileAsButton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.saveFileAsButton.Description = "Save file under a different filename";
            this.saveFileAsButton.Hint = "Save file under a different filename";
            this.saveFileAsButton.Id = 23;
            this.saveFileAsButton.ImageIndex = 48;
            this.saveFileAsButton.MergeOrder = 3020;
            this.saveFileAsButton.Name = "saveFileAsButton";
            this.shortcutProvider.SetShortcutName(this.saveFileAsButton, "FileMenu.SaveFileAs");
            this.saveFileAsButton.Tag = "File";
            this.saveFileAsButton.ItemClick += new ItemClickEventHandler(this.saveFileAsButton_ItemClick);
            // 
            // PageSetupBUtton
            // 
            this.PageSetupBUtton.Caption = "Pa&ge Setup...";
            this.PageSetupBUtton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.PageSetupBUtton.Description = "Setup page";
            this.PageSetupBUtton.Id = 58;
            this.PageSetupBUtton.ImageIndex = 169;
            this.PageSetupBUtton.MergeOrder = 4000;
            this.PageSetupBUtton.Name = "PageSetupBUtton";
            this.shortcutProvider.SetShortcutName(this.PageSetupBUtton, "FileMenu.PageSetup");
            this.PageSetupBUtton.Tag = "Print";
            this.PageSetupBUtton.ItemClick += new ItemClickEventHandler(this.PageSetupBUtton_ItemClick);
            // 
            // printPreviewButton
            // 
            this.printPreviewButton.Caption = "Print Pre&view";
            this.printPreviewButton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.printPreviewButton.Description = "Print Preview";
            this.printPreviewButton.Hint = "Print Preview";
            this.printPreviewButton.Id = 59;
            this.printPreviewButton.ImageIndex = 168;
            this.printPreviewButton.MergeOrder = 4010;
            this.printPreviewButton.Name = "printPreviewButton";
            this.shortcutProvider.SetShortcutName(this.printPreviewButton, "FileMenu.PrintPreview");
            this.printPreviewButton.Tag = "Print";
            this.printPreviewButton.ItemClick += new ItemClickEventHandler(this.printPreviewButton_ItemClick);
            // 
            // printButton
            // 
            this.printButton.Caption = "&Print...";
            this.printButton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.printButton.Description = "Print";
            this.printButton.Hint = "Print ";
            this.printButton.Id = 20;
            this.printButton.ImageIndex = 11;
            this.printButton.MergeOrder = 4020;
            this.printButton.Name = "printButton";
            this.shortcutProvider.SetShortcutName(this.printButton, "FileMenu.Print");
            this.printButton.Tag = "Print";
            this.printButton.ItemClick += new ItemClickEventHandler(this.printButton_ItemClick);
            // 
            // exitButton
            // 
            this.exitButton.Caption = "E&xit";
            this.exitButton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.exitButton.Description = "Exit the application";
            this.exitButton.Hint = "Exit the application";
            this.exitButton.Id = 1;
            this.exitButton.MergeOrder = 6000;
            this.exitButton.Name = "exitButton";
            this.shortcutProvider.SetShortcutName(this.exitButton, "FileMenu.Exit");
            this.exitButton.Tag = "Exit";
            this.exitButton.ItemClick += new ItemClickEventHandler(this.exitButton_ItemClick);
            // 
            // bbiToadStudioHelp
            // 
            this.bbiToadStudioHelp.Caption = "Toad &Help";
            this.bbiToadStudioHelp.CategoryGuid = new Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.bbiToadStudioHelp.Hint = "Display context sensitive help topic";
            this.bbiToadStudioHelp.Id = 54;
            this.bbiToadStudioHelp.ItemShortcut = new BarShortcut(Keys.F1);
            this.bbiToadStudioHelp.MergeOrder = 1000;
            this.bbiToadStudioHelp.Name = "bbiToadStudioHelp";
            this.shortcutProvider.SetShortcutName(this.bbiToadStudioHelp, "HelpMenu.ContextHelp");
            this.bbiToadStudioHelp.Tag = "Help";
            // 
            // bbiHelpContents
            // 
            this.bbiHelpContents.Caption = "&Contents";
            this.bbiHelpContents.CategoryGuid = new Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.bbiHelpContents.Id = 55;
            this.bbiHelpContents.ImageIndex = 71;
            this.bbiHelpContents.MergeOrder = 1010;
            this.bbiHelpContents.Name = "bbiHelpContents";
            this.shortcutProvider.SetShortcutName(this.bbiHelpContents, "HelpMenu.Contents");
            this.bbiHelpContents.Tag = "Help";
            // 
            // bbiHelpIndex
            // 
            this.bbiHelpIndex.Caption = "&Index";
            this.bbiHelpIndex.CategoryGuid = new Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.bbiHelpIndex.Id = 56;
            this.bbiHelpIndex.ImageIndex = 72;
            this.bbiHelpIndex.MergeOrder = 1020;
            this.bbiHelpIndex.Name = "bbiHelpIndex";
            this.shortcutProvider.SetShortcutName(this.bbiHelpIndex, "HelpMenu.Index");
            this.bbiHelpIndex.Tag = "Help";
            // 
            // helpMenu
            // 
            this.helpMenu.Caption = "&Help";
            this.helpMenu.CategoryGuid = new Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.helpMenu.Description = "Help menu";
            this.helpMenu.Id = 5;
            this.helpMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.bbiToadStudioHelp),
                new LinkPersistInfo(this.bbiHelpContents),
                new LinkPersistInfo(this.bbiHelpIndex)});
            this.helpMenu.MergeOrder = 5000;
            this.helpMenu.Name = "helpMenu";
            this.shortcutProvider.SetShortcutName(this.helpMenu, "HelpMenu");
            this.helpMenu.Tag = "";
            this.helpMenu.Visibility = BarItemVisibility.Never;
            // 
            // editMenu
            // 
            this.editMenu.Caption = "&Edit";
            this.editMenu.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.editMenu.Description = "Edit menu";
            this.editMenu.Id = 8;
            this.editMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.undoButton),
                new LinkPersistInfo(this.redoButton),
                new LinkPersistInfo(this.cutButton, true),
                new LinkPersistInfo(this.copyButton),
                new LinkPersistInfo(this.pasteButton),
                new LinkPersistInfo(this.deleteButton),
                new LinkPersistInfo(this.bbiRename),
                new LinkPersistInfo(BarLinkUserDefines.None, this.selectAllButton, "", true, false, true, 0),
                new LinkPersistInfo(this.FindReplaceSubMenu, true)});
            this.editMenu.MergeOrder = 2000;
            this.editMenu.Name = "editMenu";
            this.shortcutProvider.SetShortcutName(this.editMenu, "EditMenu");
            this.editMenu.Tag = "Edit";
            // 
            // undoButton
            // 
            this.undoButton.Caption = "&Undo";
            this.undoButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.undoButton.Description = "Undo last change";
            this.undoButton.Hint = "Undo last change";
            this.undoButton.Id = 9;
            this.undoButton.ImageIndex = 3;
            this.undoButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.Z));
            this.undoButton.MergeOrder = 1000;
            this.undoButton.Name = "undoButton";
            this.shortcutProvider.SetShortcutName(this.undoButton, "EditMenu.Undo");
            this.undoButton.Tag = "Undo";
            this.undoButton.ItemClick += new ItemClickEventHandler(this.undoButton_ItemClick);
            // 
            // redoButton
            // 
            this.redoButton.Caption = "&Redo";
            this.redoButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.redoButton.Description = "Redo last undone change";
            this.redoButton.Hint = "Redo last undone change";
            this.redoButton.Id = 10;
            this.redoButton.ImageIndex = 4;
            this.redoButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.Y));
            this.redoButton.MergeOrder = 1010;
            this.redoButton.Name = "redoButton";
            this.shortcutProvider.SetShortcutName(this.redoButton, "EditMenu.Redo");
            this.redoButton.Tag = "Undo";
            this.redoButton.ItemClick += new ItemClickEventHandler(this.redoButton_ItemClick);
            // 
            // cutButton
            // 
            this.cutButton.Caption = "Cu&t";
            this.cutButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.cutButton.Description = "Cut selection to clipboard";
            this.cutButton.Hint = "Cut selection to clipboard";
            this.cutButton.Id = 14;
            this.cutButton.ImageIndex = 0;
            this.cutButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.X));
            this.cutButton.MergeOrder = 2000;
            this.cutButton.Name = "cutButton";
            this.shortcutProvider.SetShortcutName(this.cutButton, "EditMenu.Cut");
            this.cutButton.Tag = "Clipboard";
            this.cutButton.ItemClick += new ItemClickEventHandler(this.cutButton_ItemClick);
            // 
            // copyButton
            // 
            this.copyButton.Caption = "&Copy";
            this.copyButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.copyButton.Description = "Copy selection to clipboard";
            this.copyButton.Hint = "Copy selection to clipboard";
            this.copyButton.Id = 13;
            this.copyButton.ImageIndex = 1;
            this.copyButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.C));
            this.copyButton.MergeOrder = 2010;
            this.copyButton.Name = "copyButton";
            this.shortcutProvider.SetShortcutName(this.copyButton, "EditMenu.Copy");
            this.copyButton.Tag = "Clipboard";
            this.copyButton.ItemClick += new ItemClickEventHandler(this.copyButton_ItemClick);
            // 
            // pasteButton
            // 
            this.pasteButton.Caption = "&Paste";
            this.pasteButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.pasteButton.Description = "Paste from clipboard";
            this.pasteButton.Hint = "Paste from clipboard";
            this.pasteButton.Id = 15;
            this.pasteButton.ImageIndex = 2;
            this.pasteButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.V));
            this.pasteButton.MergeOrder = 2020;
            this.pasteButton.Name = "pasteButton";
            this.shortcutProvider.SetShortcutName(this.pasteButton, "EditMenu.Paste");
            this.pasteButton.Tag = "Clipboard";
            this.pasteButton.ItemClick += new ItemClickEventHandler(this.pasteButton_ItemClick);
            // 
            // deleteButton
            // 
            this.deleteButton.Caption = "&Delete";
            this.deleteButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.deleteButton.Description = "Delete current selection";
            this.deleteButton.Hint = "Delete current selection";
            this.deleteButton.Id = 16;
            this.deleteButton.ImageIndex = 7;
            this.deleteButton.ItemShortcut = new BarShortcut(Keys.Delete);
            this.deleteButton.MergeOrder = 2030;
            this.deleteButton.Name = "deleteButton";
            this.shortcutProvider.SetShortcutName(this.deleteButton, "EditMenu.Delete");
            this.deleteButton.Tag = "Clipboard";
            this.deleteButton.ItemClick += new ItemClickEventHandler(this.deleteButton_ItemClick);
            // 
            // bbiRename
            // 
            this.bbiRename.Caption = "R&ename";
            this.bbiRename.Id = 132;
            this.bbiRename.ImageIndex = 142;
            this.bbiRename.ItemShortcut = new BarShortcut(Keys.F2);
            this.bbiRename.MergeOrder = 2040;
            this.bbiRename.Name = "bbiRename";
            this.shortcutProvider.SetShortcutName(this.bbiRename, null);
            this.bbiRename.Tag = "Clipboard";
            this.bbiRename.ItemClick += new ItemClickEventHandler(this.bbiRename_ItemClick);
            // 
            // selectAllButton
            // 
            this.selectAllButton.Caption = "Select &All";
            this.selectAllButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.selectAllButton.Description = "Select all";
            this.selectAllButton.Hint = "Select all";
            this.selectAllButton.Id = 24;
            this.selectAllButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.A));
            this.selectAllButton.MergeOrder = 3000;
            this.selectAllButton.Name = "selectAllButton";
            this.shortcutProvider.SetShortcutName(this.selectAllButton, "EditMenu.SelectAll");
            this.selectAllButton.Tag = "Select";
            this.selectAllButton.ItemClick += new ItemClickEventHandler(this.selectAllButton_ItemClick);
            // 
            // FindReplaceSubMenu
            // 
            this.FindReplaceSubMenu.Caption = "&Find and Replace";
            this.FindReplaceSubMenu.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.FindReplaceSubMenu.Id = 57;
            this.FindReplaceSubMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.findButton),
                new LinkPersistInfo(this.findNextButton),
                new LinkPersistInfo(BarLinkUserDefines.None, this.findInFilesButton, "", false, false, true, 0)});
            this.FindReplaceSubMenu.MergeOrder = 4000;
            this.FindReplaceSubMenu.Name = "FindReplaceSubMenu";
            this.shortcutProvider.SetShortcutName(this.FindReplaceSubMenu, null);
            this.FindReplaceSubMenu.Tag = "FindAndReplace";
            // 
            // findButton
            // 
            this.findButton.Caption = "&Find/Replace...";
            this.findButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.findButton.Description = "Display the find and replace dialog";
            this.findButton.Hint = "Display the find and replace dialog";
            this.findButton.Id = 17;
            this.findButton.ImageIndex = 8;
            this.findButton.ItemShortcut = new BarShortcut((Keys.Control | Keys.F));
            this.findButton.MergeOrder = 100;
            this.findButton.Name = "findButton";
            this.shortcutProvider.SetShortcutName(this.findButton, "EditMenu.Find");
            this.findButton.Tag = "Find";
            this.findButton.ItemClick += new ItemClickEventHandler(this.findButton_ItemClick);
            // 
            // findNextButton
            // 
            this.findNextButton.Caption = "Find &Next...";
            this.findNextButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.findNextButton.Id = 42;
            this.findNextButton.ImageIndex = 9;
            this.findNextButton.ItemShortcut = new BarShortcut(Keys.F3);
            this.findNextButton.MergeOrder = 200;
            this.findNextButton.Name = "findNextButton";
            this.shortcutProvider.SetShortcutName(this.findNextButton, "EditMenu.FindNext");
            this.findNextButton.Tag = "Find";
            this.findNextButton.ItemClick += new ItemClickEventHandler(this.findNextButton_ItemClick);
            // 
            // findInFilesButton
            // 
            this.findInFilesButton.Caption = "Find/&Replace in Files...";
            this.findInFilesButton.CategoryGuid = new Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.findInFilesButton.Description = "Display the find and replace in files dialog";
            this.findInFilesButton.Hint = "Display the find and replace in files dialog";
            this.findInFilesButton.Id = 79;
            this.findInFilesButton.ItemShortcut = new BarShortcut(((Keys.Control | Keys.Shift) | Keys.F));
            this.findInFilesButton.MergeOrder = 300;
            this.findInFilesButton.Name = "findInFilesButton";
            this.shortcutProvider.SetShortcutName(this.findInFilesButton, "EditMenu.FindInFiles");
            this.findInFilesButton.Tag = "Find";
            this.findInFilesButton.ItemClick += new ItemClickEventHandler(this.findInFilesButton_ItemClick);
            // 
            // printNowButton
            // 
            this.printNowButton.Caption = "&Print";
            this.printNowButton.CategoryGuid = new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.printNowButton.Description = "Print to default printer";
            this.printNowButton.Hint = "Print to default printer";
            this.printNowButton.Id = 60;
            this.printNowButton.ImageIndex = 11;
            this.printNowButton.Name = "printNowButton";
            this.shortcutProvider.SetShortcutName(this.printNowButton, "FileMenu.PrintNow");
            // 
            // bbiRenameTab
            // 
            this.bbiRenameTab.Caption = "R&ename Tab...";
            this.bbiRenameTab.CategoryGuid = new Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiRenameTab.Id = 131;
            this.bbiRenameTab.Name = "bbiRenameTab";
            this.shortcutProvider.SetShortcutName(this.bbiRenameTab, null);
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new Bar[] {
                this.menuBar});
            this.barManager.Categories.AddRange(new BarManagerCategory[] {
                new BarManagerCategory("File", new Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a")),
                new BarManagerCategory("Edit", new Guid("fefad97a-1885-4381-911b-b68de75ce597")),
                new BarManagerCategory("Help", new Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f")),
                new BarManagerCategory("Window", new Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8")),
                new BarManagerCategory("View", new Guid("9ebcc1c8-42a4-4200-8783-277b439f842d")),
                new BarManagerCategory("Connection", new Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa")),
                new BarManagerCategory("Tasks", new Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df"))});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, new string[] {
                "Images"});
            this.barManager.Items.AddRange(new BarItem[] {
                this.fileMenu,
                this.exitButton,
                this.bbiToadStudioHelp,
                this.bbiHelpContents,
                this.bbiHelpIndex,
                this.helpMenu,
                this.editMenu,
                this.undoButton,
                this.redoButton,
                this.copyButton,
                this.cutButton,
                this.pasteButton,
                this.deleteButton,
                this.FindReplaceSubMenu,
                this.findButton,
                this.PageSetupBUtton,
                this.printPreviewButton,
                this.printNowButton,
                this.printButton,
                this.saveFileButton,
                this.saveFileAsButton,
                this.findNextButton,
                this.findInFilesButton,
                this.selectAllButton,
                this.bbiRenameTab,
                this.bbiRename});
            this.barManager.MainMenu = this.menuBar;
            this.barManager.MaxItemId = 139;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.repositoryItemSearch});
            this.barManager.ShowFullMenus = true;
            this.barManager.ShowFullMenusAfterDelay = false;
            this.barManager.ToolTipController = this.toolTip;
            this.barManager.ShortcutItemClick += new ShortcutItemClickEventHandler(this.barManager_ShortcutItemClick);
            // 
            // menuBar
            // 
            this.menuBar.BarName = "MenuBar";
            this.menuBar.DockCol = 0;
            this.menuBar.DockRow = 0;
            this.menuBar.DockStyle = BarDockStyle.Top;
            this.menuBar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.fileMenu),
                new LinkPersistInfo(this.editMenu),
                new LinkPersistInfo(this.helpMenu)});
            this.menuBar.OptionsBar.AllowQuickCustomization = false;
            this.menuBar.OptionsBar.DisableClose = true;
            this.menuBar.OptionsBar.DisableCustomization = true;
            this.menuBar.OptionsBar.DrawDragBorder = false;
            this.menuBar.OptionsBar.Hidden = true;
            this.menuBar.OptionsBar.UseWholeRow = true;
            this.menuBar.Text = "Menu bar";
            this.menuBar.Visible = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(473, 22);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            this.barDockControlBottom.Location = new Point(0, 377);
            this.barDockControlBottom.Size = new Size(473, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            this.barDockControlLeft.Location = new Point(0, 22);
            this.barDockControlLeft.Size = new Size(0, 355);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            this.barDockControlRight.Location = new Point(473, 22);
            this.barDockControlRight.Size = new Size(0, 355);
            // 
            // repositoryItemSearch
            // 
            this.repositoryItemSearch.ActionButtonIndex = 2;
            this.repositoryItemSearch.AutoComplete = false;
            this.repositoryItemSearch.AutoHeight = false;
            this.repositoryItemSearch.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, "", null, null, false),
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph),
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject2, "", null, null, false)});
            this.repositoryItemSearch.DropDownItemHeight = 16;
            this.repositoryItemSearch.ImmediatePopup = true;
            this.repositoryItemSearch.Name = "repositoryItemSearch";
            // 
            // MdiDocumentForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(473, 377);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "MdiDocumentForm";
            this.ShowInTaskbar = true;
            this.Text = "MainMDIForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearch)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
