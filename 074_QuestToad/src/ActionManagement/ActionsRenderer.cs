/*
 * Builds the DevExpress bar items, menu links and toolbars for registered actions, and keeps them
 * ordered and grouped by section. RenderExternalActions drives the work. It creates Bars for
 * docked toolbars on the main form and renders the target module's sub menus parent first, then
 * adds their extra popup placements and creates an entry for each invocation point. It then docks
 * the toolbars and stores the resulting layout as the default state. Merge orders come from
 * section arithmetic in blocks of SectionSize; InsertItemLink uses them to place each link, and
 * CheckGroup sets separators where sections change.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.ActionManagement
{
    public sealed class ActionsRenderer
    {
        /// <summary>
        /// Pairs a rendered sub menu item with the ActionMenu it was built from, so that later
        /// child menus and extra locations can find their parent holder and its section table by
        /// path.
        /// </summary>
        internal sealed class RenderedMenu
        {
            internal ActionMenu Menu;
            internal BarSubItem SubMenu;
            internal RenderedMenu(ActionMenu menu, BarSubItem item)
            {
                Menu = menu;
                SubMenu = item;
            }
        }

        /// <summary>
        /// Deferred request to add a second link for an already created sub menu item at one of its
        /// menu's extra popup locations.
        /// </summary>
        internal sealed class ExtraMenuLocation
        {
            public ActionExtraLocation Extra;
            public ActionMenu Menu;
            public BarItem Item;
            public ExtraMenuLocation(ActionExtraLocation extra, ActionMenu menu, BarItem item)
            {
                Extra = extra;
                Menu = menu;
                Item = item;
            }
        }

        /// <summary>
        /// Matches tags made only of digits; FindMergeOrder uses it to keep numeric section labels
        /// from raising the highest known section.
        /// </summary>
        private static Regex checkNumber = new Regex("^[0-9]+$");

        /// <summary>
        /// Each section owns a block of SectionSize merge orders. DefaultIndex is the offset of the
        /// order origin inside a block, and UnknownIndex pushes unresolved sections far past all
        /// known ones.
        /// </summary>
        private const int SectionSize = 1000;
        private const int DefaultIndex = 100;
        private const int UnknownIndex = 1000000;

        #region Bar link accounting

        /// <summary>
        /// Returns the section name of a link: the menu or toolbar section of its action entry if
        /// it has one, otherwise the item's Tag when that is a string. Returns null for a missing
        /// link or an untagged item.
        /// </summary>
        private static string FindSection(BarItemLink link, bool toolbar)
        {
            if (link == null)
                return null;

            UIActionEntry ae = UIActionEntry.GetUIActionEntry(link.Item);
            if (ae != null)
                return toolbar ? ae.ToolbarSection : ae.MenuSection;

            return link.Item.Tag as string;
        }

        /// <summary>
        /// Sets separators (BeginGroup) around a newly inserted link so that each change of section
        /// starts a group. A missing neighbour is treated as belonging to the new link's section.
        /// Nothing changes when the sections before and after are equal.
        /// </summary>
        private static void CheckGroup(BarItemLink beforeLink, BarItemLink newLink, BarItemLink afterLink, bool toolbar, bool checkGroup)
        {
            if (!checkGroup)
                return;

            string beforeSection = FindSection(beforeLink, toolbar);
            string section = FindSection(newLink, toolbar);
            string afterSection = FindSection(afterLink, toolbar);

            if (beforeSection == null)
                beforeSection = section;
            if (afterSection == null)
                afterSection = section;

            if (beforeSection != afterSection)
            {
                // The new link opens its section. If the following link already opened the same
                // section, its separator moves to the new link so the group keeps a single
                // separator at its top.
                if (beforeSection != section)
                {
                    // first item in section
                    // but check next item if is labelled with section 
                    // item may not be in any section if stands for label,
                    // we have no target then
                    if (afterLink != null && afterSection == section)
                    {
                        newLink.BeginGroup = afterLink.BeginGroup;
                        afterLink.BeginGroup = false;
                    }
                    else
                        newLink.BeginGroup = true;
                }

                // The new link ends its section, so the next link starts a new group. Static items
                // are skipped because they serve as labels.
                if (afterSection != section)
                    // first item after section
                    if (afterLink != null && !(afterLink.Item is BarStaticItem))
                        afterLink.BeginGroup = true;
            }
        }

        /// <summary>
        /// Merge order used to compare an existing link: the action entry's order for this parent
        /// and bar kind, or the item's own MergeOrder for plain items.
        /// </summary>
        internal static int GetItemMergeOrder(BarItem item, string parent, bool toolbar)
        {
            UIActionEntry ae = UIActionEntry.GetUIActionEntry(item);
            if (ae != null)
                return ae.GetItemMergeOrder(parent, toolbar);
            return item.MergeOrder;
        }

        /// <summary>
        /// Inserts the item before the first link whose merge order is strictly greater than the
        /// item's. Items with equal order therefore go after the ones already present, and the item
        /// is appended when no link is greater. Separators are not adjusted on the main form's menu
        /// bar.
        /// </summary>
        internal static BarItemLink InsertItemLink(BarLinksHolder holder, BarItem item, string parent, bool toolbar)
        {
            bool checkGroup = !(holder is Bar)
                || (holder != Global.MainForm.MenuBar);
            // For toolbars, an item with an action entry is placed by its toolbar merge order
            // instead of its menu merge order.
            int mo = item.MergeOrder;
            UIActionEntry ae = UIActionEntry.GetUIActionEntry(item);
            if (toolbar && ae != null)
                mo = ae.ToolbarMergeOrder;

            BarItemLink before = null;
            foreach (BarItemLink link in holder.ItemLinks)
            {
                int order = GetItemMergeOrder(link.Item, parent, toolbar);

                if (order > mo)
                {
                    BarItemLink insertedLink = holder.InsertItem(link, item); 
                    insertedLink.MostRecentlyUsed = false;
                    CheckGroup(before, insertedLink, link, toolbar, checkGroup);
                    return insertedLink;
                }
                before = link;
            }

            BarItemLink last = holder.AddItem(item);
            last.MostRecentlyUsed = false;
            CheckGroup(before, last, null, toolbar, checkGroup);
            return last;
        }

        #endregion

        /// <summary>
        /// Computes a merge order for position order inside the named section by looking for a
        /// section label among the links. A label's MergeOrder is rounded to its section base, so
        /// 2950 gives (2950+100)/1000*1000 = 3000, and order 150 in that section gives 3000+150-100
        /// = 3050. If no label matches, the order is placed after the highest non-numeric section
        /// found.
        /// </summary>
        public static int FindMergeOrder(BarItemLinkCollection links, string section, int order)
        {
            int maxSection = 0;
            foreach (BarItemLink link in links)
                if (link.Item.Tag is string)
                {
                    int testSection = (link.Item.MergeOrder + DefaultIndex) / SectionSize * SectionSize;
                    if (maxSection < link.Item.MergeOrder
                        && !checkNumber.IsMatch((string) link.Item.Tag))
                        maxSection = testSection;
                    if (section != null 
                        && section == (string) link.Item.Tag)
                            return testSection + order - DefaultIndex;
                }

            return UnknownSection(maxSection, section, order);
        }

        /// <summary>
        /// Places an order for a section that has no known base. A numeric section n lands n+1
        /// blocks after maxSection, so maxSection 3000, section "2" and order 150 give
        /// 3000+1000+2000-100+150 = 6050. A null or non-numeric section gives
        /// maxSection+1000000+order, which puts it behind all numbered sections.
        /// </summary>
        internal static int UnknownSection(int maxSection, string section, int order)
        {
            int nsection;

            bool isNumber = int.TryParse(section, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out nsection);
            if (isNumber)
                maxSection += SectionSize + (nsection * SectionSize) - DefaultIndex;
            else
                maxSection += UnknownIndex;

            return maxSection + order;
        }
        
        /// <summary>
        /// Uses the container's own section table. Sections it does not know fall back to
        /// UnknownSection, starting from the container's MaxOrder.
        /// </summary>
        internal static int MergeOrder(ActionContainer container, string section, int order)
        {
            int secIndex = container.GetSection(section);
            if (secIndex < 0)
                return UnknownSection(container.MaxOrder, section, order);
            return secIndex + order;
        }
        
        /// <summary>
        /// Renders all actions for the target's module. Any exception is caught at the end and
        /// reported through NotificationManager instead of being thrown.
        /// </summary>
        public static void RenderExternalActions(IActionExtensible target)
        {
            try
            {
                MainForm mf = target as MainForm;
                BarManager manager = null;

                if (mf != null)
                {
                    // On the main form one manager is used for the whole run and held in
                    // BeginUpdate. For other targets it is taken lazily from the first holder or
                    // bar item that is found.
                    manager = Global.MainForm.BarManager;
                    manager.BeginUpdate();

                    List<ActionToolbar> sorted = new List<ActionToolbar>();

                    // Insertion sort by caption over toolbars that have a dock location. A caption
                    // equal to one already in the list goes after it, so registration order is
                    // kept among equal captions.
                    foreach (ActionToolbar toolbar in ActionManager.Toolbars)
                    {
                        if (toolbar.DockLocation == ActionDockLocation.None)
                            continue;
                        int i = 0;
                        for (; i < sorted.Count; ++i)
                            if (toolbar.Caption.CompareTo(sorted[i].Caption) < 0)
                            {
                                sorted.Insert(i, toolbar);
                                break;
                            }
                        if (i == sorted.Count)
                            sorted.Add(toolbar);
                    }

                    foreach (ActionToolbar toolbar in sorted)
                    {
                        // Each docked toolbar gets its Bar here, before any entries are created,
                        // so that invocation points and the docking step below can use
                        // toolbar.Bar.
                        Bar bar = new Bar(mf.BarManager);

                        bar.BarName = toolbar.Caption;
                        bar.Text = toolbar.Caption;
                        toolbar.Bar = bar;
                    }
                }

                List<ActionInvocationPoint> ips = ActionManager.GetInvocationPoints(target.ModuleName);

                // Without invocation points nothing else is rendered, but any Bars created above
                // stay in place.
                if (ips == null || ips.Count == 0)
                {
                    if (manager != null)
                        manager.EndUpdate();
                    return;
                }
    
                // we need sort menues on first place due to merging
                SortedList menues = new SortedList();
                {
                    // Maps a menu path to its RenderedMenu once its sub menu item exists.
                    Hashtable ht = new Hashtable();

                    foreach (ActionMenu am in ActionManager.GetSubMenues(target.ModuleName))
                        menues.Add(am.Path, am);

                    // locations are in no order, we need to sort it using section names
                    SortedList locations = new SortedList();

                    foreach (DictionaryEntry de in menues)
                    {
                        ActionMenu menu = (ActionMenu) de.Value;

                        IUIInvocationPoint dip = target.GetUIInvocationPoint(menu.InvocationPointName);
                        // The invocation point may rewrite the declared location; without one the
                        // menu's own location is used.
                        ActionLocation loc = (dip != null ? dip.TransformLocation(false, menu.InvocationPointName, menu.Location) : menu.Location);

                        ActionMenu lm = (ActionMenu)menues[loc.Parent ?? ""];
                        int menuMergeOrder = 0;
                        RenderedMenu lBSI = (RenderedMenu)ht[loc.Parent ?? ""];
                        BarLinksHolder holder = null;

                        if (lBSI != null)
                            holder = lBSI.SubMenu;
                        // A parent menu that is already rendered supplies both the holder and the
                        // section based merge order. Otherwise the invocation point provides the
                        // popup and its order. With neither, the menu is skipped.
                        if (lm != null && holder != null)
                            menuMergeOrder = MergeOrder(lm, loc.Section, loc.Order);                  
                        else if (dip != null)
                            holder = dip.GetPopupMenu(loc, out menuMergeOrder);

                        if (holder != null)
                        {
                            if (manager == null)
                            {
                                manager = holder.Manager;
                                manager.BeginUpdate();
                            }

                            ActionSubItem bi = new ActionSubItem(dip, menu, holder.Manager, menu.Caption);
                            // The section name in Tag lets FindSection and FindMergeOrder treat
                            // this sub menu as a section label.
                            bi.Tag = loc.Section;
                            bi.MergeOrder = menuMergeOrder;
                            bi.Id = UIActionEntry.GetActionId(bi.Manager, menu.ModuleName + "." + menu.Name);

                            InsertItemLink(holder, bi, loc.Parent, false);

                            // Creates the menu's category in the manager on first use, so that the
                            // lookup by name on the next line succeeds.
                            if (bi.Manager.Categories.IndexOf(menu.Category) < 0)
                                bi.Manager.Categories.Add(menu.Category);

                            bi.Category = bi.Manager.Categories[menu.Category];

                            // Registered only after a successful insert, so children of a skipped
                            // menu find no rendered parent here.
                            ht.Add(menu.Path, new RenderedMenu(menu, bi));

                            if (menu.ExtraLocation != null)
                                foreach (ActionExtraLocation exLoc in menu.ExtraLocation)
                                    if (exLoc.PopupMenuLocation != null)
                                        locations.Add(dip != null ? dip.TransformLocation(false, menu.InvocationPointName, exLoc.PopupMenuLocation) : exLoc.PopupMenuLocation, new ExtraMenuLocation(exLoc, menu, bi));
                        }
                    }

                    foreach (ExtraMenuLocation eml in locations.Values)
                    {
                        // The same BarItem gets another link. Its MergeOrder is set to the extra
                        // position only for InsertItemLink and is restored afterwards, so the
                        // item's original order is kept even when no holder is found.
                        int mo = eml.Item.MergeOrder;

                        IUIInvocationPoint targetInvocationPoint = target.GetUIInvocationPoint(eml.Menu.InvocationPointName);
                        ActionLocation loc = (targetInvocationPoint != null ? targetInvocationPoint.TransformLocation(false, eml.Menu.InvocationPointName, eml.Extra.PopupMenuLocation) : eml.Extra.PopupMenuLocation);

                        RenderedMenu lBSI = (RenderedMenu) ht[loc.Parent ?? ""];
                        BarLinksHolder holder = null;
                        int menuMergeOrder = 0;

                        if (lBSI != null)
                        {
                            holder = lBSI.SubMenu;
                            menuMergeOrder = MergeOrder(lBSI.Menu, loc.Section, loc.Order);
                        }
                        else if (targetInvocationPoint != null)
                            holder = targetInvocationPoint.GetPopupMenu(loc, out menuMergeOrder);

                        if (holder != null)
                        {
                            eml.Item.MergeOrder = menuMergeOrder;
                            BarItemLink bi = InsertItemLink(holder, eml.Item, loc.Parent, false);
                            // The caption override applies only to this extra link, not to the
                            // item.
                            if (eml.Extra.Name != null)
                                bi.Caption = eml.Extra.Name;
                        }
                        
                        eml.Item.MergeOrder = mo;
                    }

                    try
                    {
                        foreach (ActionInvocationPoint ip in ips)
                        {
                            IUIInvocationPoint dip = target.GetUIInvocationPoint(ip.Name);

                            if (dip != null)
                            {
                                // A UIActionEntry is created for each invocation point that the
                                // target exposes as a UI point, with ht passed in. If no manager
                                // has been chosen yet, the first entry with a bar item supplies
                                // it.
                                UIActionEntry ue = new UIActionEntry(target.Instance, ht, ip, dip);
                                BarItem bitem = ue.BarItem;

                                if (bitem != null && manager == null)
                                {
                                    manager = bitem.Manager;
                                    manager.BeginUpdate();
                                }
                            }
                        }

                        if (mf != null)
                        {
                            // Toolbars without a document go on the file bar's row and toolbars
                            // with a document one row below. Each row has its own column counter
                            // starting at DefaultIndex and incremented before use, so the first
                            // toolbar on a row gets column 101. Toolbars are docked in
                            // ActionManager order, not in caption order.
                            int toolbarDockRow = mf.FileBar.DockRow;
                            int[] toolbarDockCol = new int[] { DefaultIndex, DefaultIndex };

                            // update toolbar and bar menue
                            foreach (ActionToolbar toolbar in ActionManager.Toolbars)
                            {
                                if (toolbar.DockLocation != ActionDockLocation.None)
                                {
                                    int dockRow;
                                    int dockCol;

                                    if (toolbar.DocumentGuid != null)
                                    {
                                        dockRow = toolbarDockRow + 1;
                                        toolbarDockCol[1] += 1;
                                        dockCol = toolbarDockCol[1];
                                    }
                                    else
                                    {
                                        dockRow = toolbarDockRow;
                                        toolbarDockCol[0] += 1;
                                        dockCol = toolbarDockCol[0];
                                    }

                                    toolbar.Bar.DockRow = dockRow;
                                    toolbar.Bar.DockCol = dockCol;
                                    toolbar.Bar.ApplyDockRowCol();
                                    toolbar.Bar.Visible = true;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs even if creating entries or docking fails, so the layout built so
                        // far is saved and the manager leaves update mode.
                        if (mf != null)
                        {
                            // ForceInitialize create BarInformation for each Bar
                            manager.ForceInitialize();

                            foreach (Bar bar in manager.Bars)
                            {
                                // Each link's separator, visibility and changed caption are copied
                                // into the persist info at the same index.
                                // SetCurrentStateAsDefault then makes this layout the bar's
                                // default state.
                                for (int i = 0; i < bar.LinksPersistInfo.Count; ++i)
                                {
                                    LinkPersistInfo lpi = bar.LinksPersistInfo[i];
                                    BarItemLink bil = bar.ItemLinks[i];

                                    lpi.BeginGroup = bil.BeginGroup;
                                    lpi.Visible = bil.Visible;

                                    if (bil.Item.Caption != bil.Caption)
                                        lpi.UserCaption = bil.Caption;
                                }
                                bar.SetCurrentStateAsDefault();
                            }

                            // Sub menus keep their own link persist info, so the same copy is
                            // repeated for every BarSubItem in the manager.
                            foreach (BarItem bitem in manager.Items)
                            {
                                BarSubItem bsi = bitem as BarSubItem;
                                if (bsi != null)
                                {
                                    for (int i = 0; i < bsi.LinksPersistInfo.Count; ++i)
                                    {
                                        LinkPersistInfo lpi = bsi.LinksPersistInfo[i];
                                        BarItemLink bil = bsi.ItemLinks[i];

                                        lpi.BeginGroup = bil.BeginGroup;
                                        lpi.Visible = bil.Visible;

                                        if (bil.Item.Caption != bil.Caption)
                                            lpi.UserCaption = bil.Caption;
                                    }
                                    bsi.SetCurrentStateAsDefault();
                                }
                            }
                        }
                        if (manager != null)
                            manager.EndUpdate();
                    }
                }
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(target, ex);
            }
        }


        /// <summary>
        /// Tells whether shortcut character c is already taken in context ctx, by looking up ctx+c
        /// in usedChars. With both a database and a document, contexts ending in "Any" are ignored.
        /// With only one of them, only the plain "Any" context is ignored, and with neither every
        /// context is checked.
        /// </summary>
        private static bool CheckContext(bool hasDatabase, bool hasDocument, Hashtable usedChars, string ctx, char c)
        {
            // element context
            if (hasDatabase)
            {
                if (hasDocument)
                {
                    if (!ctx.EndsWith("Any"))
                        if (usedChars.Contains(ctx + c))
                            return true;
                }
                else if (ctx != "Any")
                    if (usedChars.Contains(ctx + c))
                        return true;
            }
            else if (hasDocument)
            {
                if (ctx != "Any")
                    if (usedChars.Contains(ctx + c))
                        return true;
            }
            else
                if (usedChars.Contains(ctx + c))
                    return true;
            return false;
        }

        /// <summary>
        /// Records caption as owner of c in every context, overwriting any earlier owner.
        /// </summary>
        private static void MarkContext(StringCollection context, char c, Hashtable usedChars, string caption)
        {
            foreach (string s in context)
                usedChars[s + c] = caption;
        }

        // create context for shortcut keys
        private static StringCollection CreateItemContext(Guid[] guids, List<DatabaseInfo> databases)
        {
            // For each document guid, adds guid+database name for every database and guid+"Any"
            // (the guid string and name are joined without a separator). Then adds each database
            // name and finally "Any", skipping duplicates. With null guids and no databases the
            // result is just "Any".
            StringCollection sc = new StringCollection();

            if (guids != null)
            {
                // it is a document
                foreach (Guid guid in guids)
                {
                    string strGuid = guid.ToString();
                    foreach (DatabaseInfo db in databases)
                        if (!sc.Contains(strGuid + db.DatabaseName))
                            sc.Add(strGuid + db.DatabaseName);

                    if (!sc.Contains(strGuid + "Any"))
                        sc.Add(strGuid + "Any");
                }
            }

            foreach (DatabaseInfo db in databases)
                if (!sc.Contains(db.DatabaseName))
                    sc.Add(db.DatabaseName);

            if (!sc.Contains("Any"))
                sc.Add("Any");

            return sc;
        }

        /// <summary>
        /// Returns the connection of the instance bound to the clicked item, or null when the item
        /// has no action entry or the instance is not an IConnectionControl.
        /// </summary>
        public static IConnection ResolveConnection(ItemClickEventArgs e)
        {
            UIActionEntry ui = UIActionEntry.GetUIActionEntry(e.Item);
            if (ui != null)
            {
                IConnectionControl cc = ui.Instance as IConnectionControl;
                if (cc != null)
                    return cc.Connection;
            }
            return null;
        }

        /// <summary>
        /// Binds instance to every existing item whose Tag names a registered action. Items with
        /// other tags are left alone, and the new entry is not stored here.
        /// </summary>
        public static void AttachActions(object instance, BarManager manager)
        {
            foreach (BarItem bi in manager.Items)
                if (bi.Tag is string)
                {
                    ActionEntry ae = ActionManager.GetActionByName((string) bi.Tag);
                    if (ae != null)
                        new UIActionEntry(instance, ae, bi);
                }
        }

        /// <summary>
        /// Returns the first ActionSubItem built for the given menu, or null.
        /// </summary>
        public static BarSubItem FindMenu(BarManager manager, ActionMenu menu)
        {
            foreach (BarItem bi in manager.Items)
            {
                ActionSubItem bsi = bi as ActionSubItem;
                if (bsi != null && bsi.Menu == menu)
                    return bsi;
            }
            return null;
        }

        /// <summary>
        /// Returns the first item whose action entry's invocation point runs the given action, or
        /// null.
        /// </summary>
        public static BarItem FindItem(BarManager manager, ActionEntry entry)
        {
            foreach (BarItem bi in manager.Items)
            {
                UIActionEntry ae = UIActionEntry.GetUIActionEntry(bi);
                if (ae != null && ae.InvocationPoint.Action == entry)
                    return bi;
            }
            return null;
        }
    }
}
