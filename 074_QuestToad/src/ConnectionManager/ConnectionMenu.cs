/*
 * Builds the connection context menu, and optionally two toolbar buttons, for one connection
 * entry. The entry is either a live connection or, when connection is null, an unconnected entry
 * reached through its mediator. RenderMenu first removes the items it created on an earlier call,
 * then inserts a fixed sequence of items at the front of the target collection, so links that were
 * already there stay after them. Each button keeps its target (connection, mediator or hierarchy
 * node) in Tag and reads it back in its click handler. Actions that need a live connection are
 * disabled when connection is null.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Quest.Toad.Controls;
using Quest.Toad.Grouping;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Editor;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.ConnectionManager
{
    public static class ConnectionMenu
    {
        /// <summary>
        /// Convenience overload that renders into the popup's own link collection.
        /// </summary>
        public static void RenderMenu(BarManager manager, Bar toolbar, BarLinksHolder popupMenu, ConnectMediator mediator, Connection connection)
        {
            RenderMenu(manager, toolbar, popupMenu.ItemLinks, mediator, connection);
        }

        /// <summary>
        /// With a connection, the insertion order is Documents, Set As Current, Disconnect,
        /// Disconnect All, Remove, Commit, Rollback, Properties, Database Explorer, Editor, Query
        /// Builder: 11 items. Without one, Connect follows Documents, making 12.
        /// </summary>
        public static void RenderMenu(BarManager manager, Bar toolbar, BarItemLinkCollection targetLinks, ConnectMediator mediator, Connection connection)
        {
            // Clearing first disposes items from a previous render, so calling this again for a
            // new selection does not pile up duplicate entries.
            ClearMenu(targetLinks);

            BarButtonItem btn = null;
            BarSubItem subItem = null;
            // Running insert positions. Because each insert uses the counter and then increments
            // it, the new items keep their listed order ahead of existing links, and the final
            // value equals the number of items added.
            int barItemInsert = 0;
            int toolBarInsert = 0;

            // The Documents submenu is always added, but it is only filled when a connection
            // exists; otherwise it is an empty submenu.
            subItem = new ConnectSubItem();
            subItem.Manager = manager;
            subItem.Caption = Global.GetString(typeof(ConnectionMenu), "&Documents");
            if (connection != null)
            {
                ConnectionControl.PopulateDocuments(subItem, connection);
            }
            targetLinks.Insert(barItemInsert++, subItem).BeginGroup = true;
            // Connect appears only for an unconnected entry, and its handler passes the mediator
            // stored in Tag to NewConnection.
            if (connection == null)
            {
                btn = new ConnectButtonItem();
                btn.Manager = manager;
                btn.Caption = Global.GetString(typeof(ConnectionMenu), "&Connect");
                btn.ImageIndex = CompositeImageManager.CompositeImageIndex((int)PageIcons.ConnectLarge, (int)Overlay.Global);
                btn.Tag = mediator;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    ConnectionFacade.NewConnection(e.Item.Tag as ConnectMediator);
                };
                targetLinks.Insert(barItemInsert++, btn).BeginGroup = true;
            }

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "Se&t As Current");
            // Set As Current is disabled both when there is no connection and when this connection
            // is already the current one.
            if (connection != null && connection != Global.CurrentConnection)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    Global.CurrentConnection = e.Item.Tag as Connection;
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn);

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "D&isconnect");
            btn.ImageIndex = CompositeImageManager.CompositeImageIndex((int)PageIcons.DisconnectLarge, (int)Overlay.Global);
            if (connection != null)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    Connection c = e.Item.Tag as Connection;
                    // The connection is disposed only when Close returns true; if Close returns
                    // false the object is left as it is.
                    if (c.Close())
                    {
                        c.Dispose();
                    }
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn);
            // Only Disconnect and Remove are also placed on the toolbar, at toolbar positions 0
            // and 1.
            if (toolbar != null)
            {
                toolbar.ItemLinks.Insert(toolBarInsert++, btn);
            }

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "Disconnect &All");
            btn.ImageIndex = CompositeImageManager.CompositeImageIndex((int)PageIcons.DisconnectLarge, (int)Overlay.All);
            // Disconnect All is always enabled, whether or not this entry is connected, and it
            // works on the whole hierarchy rather than on this connection.
            btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
            {
                Global.ConnHierarchy.CloseAllConnections(ConnectionVisibility.Visible);
            };
            targetLinks.Insert(barItemInsert++, btn);

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "Re&move");
            btn.ImageIndex = (int)CommonIcons.DeleteItem;
            // Remove is enabled only for an unconnected entry whose mediator is found in the
            // connection hierarchy. It is disabled for live connections and for mediators with no
            // node.
            if (connection == null)
            {
                Node node = Global.ConnHierarchy.Find(mediator);
                if (node != null)
                {
                    btn.Tag = node;
                    btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                    {
                        // Nothing is removed unless the user answers Yes to the confirmation.
                        DialogResult result = ConfirmationForm.Show(Confirmations.RemoveConnectionItem, ConfirmationButtons.YesNo,
                                                                    Global.GetString(typeof(ConnectionMenu), "Toad"),
                                                                    Global.GetString(typeof(ConnectionMenu),
                                                                                     "Remove the selected connection items?"));
                        if (result == DialogResult.Yes)
                        {
                            NodeCollection nodes = new NodeCollection();
                            if (node != null)
                            {
                                nodes.Add(node);
                            }
                            if (nodes.Count > 0)
                            {
                                Global.ConnHierarchy.Remove(nodes);
                            }
                        }
                    };
                }
                else
                {
                    btn.Enabled = false;
                }
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn).BeginGroup = true;
            if (toolbar != null)
            {
                toolbar.ItemLinks.Insert(toolBarInsert++, btn).BeginGroup = true;
                // After the two toolbar inserts, any toolbar link that was already present is
                // marked as starting a new group, which separates it from the inserted buttons.
                if (toolbar.ItemLinks.Count > toolBarInsert)
                {
                    toolbar.ItemLinks[toolBarInsert].BeginGroup = true;
                }
            }

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "C&ommit");
            btn.ImageIndex = (int)PageIcons.Commit;
            // Commit is enabled only for a connection with AutoCommit off. With auto-commit on
            // there is no open transaction for the user to commit.
            if (connection != null && !connection.AutoCommit)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    (e.Item.Tag as Connection).Commit();
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn).BeginGroup = true;

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "&Rollback");
            btn.ImageIndex = (int)PageIcons.Rollback;
            // Rollback follows the same AutoCommit rule as Commit.
            if (connection != null && !connection.AutoCommit)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    (e.Item.Tag as Connection).Rollback();
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn);

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "&Properties");
            btn.ImageIndex = (int)CommonIcons.Properties;
            btn.Tag = mediator;
            // Properties is always enabled. A live connection is captured by the closure rather
            // than read from Tag. An unconnected entry uses the mediator in Tag and opens the
            // dialog in the disconnected style.
            if (connection != null)
            {
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    ConnectionPropertiesForm.ShowDialog(connection);
                };
            }
            else
            {
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    ConnectionPropertiesForm.ShowDialog(e.Item.Tag as ConnectMediator, ConnectionFormStyle.PropertiesDisconnected);
                };
            }
            targetLinks.Insert(barItemInsert++, btn).BeginGroup = true;

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "Database &Explorer");
            btn.ImageIndex = (int)PageIcons.Tree;
            // Database Explorer, Editor and Query Builder each open a new document of the given
            // form type bound to the tagged connection, and are disabled without one.
            if (connection != null)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    DocumentForm.CreateDocument(typeof(DatabaseBrowserForm), e.Item.Tag as Connection);
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn).BeginGroup = true;

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "&Editor");
            btn.ImageIndex = (int)PageIcons.SqlPerspective;
            if (connection != null)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    DocumentForm.CreateDocument(typeof(EditorForm), e.Item.Tag as Connection);
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn);

            btn = new ConnectButtonItem();
            btn.Manager = manager;
            btn.Caption = Global.GetString(typeof(ConnectionMenu), "&Query Builder");
            btn.ImageIndex = (int)PageIcons.FlowVertical;
            if (connection != null)
            {
                btn.Tag = connection;
                btn.ItemClick += delegate(object sender, ItemClickEventArgs e)
                {
                    DocumentForm.CreateDocument(typeof(QueryBuilder.QueryBuilder), e.Item.Tag as Connection);
                };
            }
            else
            {
                btn.Enabled = false;
            }
            targetLinks.Insert(barItemInsert++, btn);

            // If links remain after the inserted block, the first of them starts a new group, so a
            // separator divides this menu's items from the rest.
            if (targetLinks.Count > barItemInsert)
            {
                targetLinks[barItemInsert].BeginGroup = true;
            }
        }

        /// <summary>
        /// Convenience overload that clears the popup's own link collection.
        /// </summary>
        public static void ClearMenu(BarLinksHolder popupMenu)
        {
            ClearMenu(popupMenu.ItemLinks);
        }

        /// <summary>
        /// Only links whose items are ConnectButtonItem or ConnectSubItem are disposed. Links of
        /// any other type are skipped, so entries this class did not create stay in the menu.
        /// </summary>
        public static void ClearMenu(BarItemLinkCollection targetLinks)
        {

            foreach (BarItemLink link in new IterIsolate(targetLinks))
            {
                ConnectButtonItem btn = link.Item as ConnectButtonItem;
                if (btn != null)
                {
                    btn.Dispose();
                    continue;
                }

                ConnectSubItem sub = link.Item as ConnectSubItem;
                if (sub != null)
                {
                    // The submenu's child items, filled in by PopulateDocuments, are disposed
                    // before the submenu itself.
                    foreach (BarItemLink l in new IterIsolate(sub.ItemLinks))
                    {
                        l.Item.Dispose();
                    }
                    sub.Dispose();
                    continue;
                } 
            }
        }

        /// <summary>
        /// An empty subclass used only as a marker, so ClearMenu can recognise the submenus this
        /// class created.
        /// </summary>
        private sealed class ConnectSubItem : BarSubItem
        {}

        /// <summary>
        /// An empty marker subclass for buttons this class created. Every button built in
        /// RenderMenu uses this type, so ClearMenu can find and dispose it.
        /// </summary>
        private sealed class ConnectButtonItem : BarButtonItem
        {}
	}
}
