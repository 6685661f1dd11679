/*
 * Builds a palette tab that lists recent version-control history for the palette's connection as
 * tree nodes, each tagged with its history entry. The host must call InitializeObjectPalette
 * first, because GetTabType and CreateNodes read the palette and tree list it stores. CreateNodes
 * looks up the repository setting for the current connection and schema, adds a Timestamp column
 * the first time it runs, and appends one node per history entry. If there is no setting, it
 * appends a single placeholder node instead. Repository updates and database object create, alter
 * and drop notifications all go through DoUpdated, which raises Updated so the host can rebuild
 * the tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl;
using Quest.Toad.TreeList;
using DevExpress.XtraTreeList.Columns;

namespace Quest.Toad.ChangeHistory.RepositoryHistory
{
    public sealed class HistoryPaletteTab : IObjectPaletteTab, IDBObjectEventSink, IDisposable, ITrlHelpTopic
    {
        /// <summary>
        /// Null until InitializeObjectPalette runs, so GetTabType or CreateNodes called before it
        /// would throw a NullReferenceException.
        /// </summary>
        private ObjectPaletteControl objectPalette = null;
        private ToadTreeList treeList = null;

        public HistoryPaletteTab()
        {
            // Subscribes to the shared version-control instance, so every tab created adds its own
            // handler there.
            VersionControl.VersionControlInstance.RepositoryUpdated +=
                new EventHandler(RepositoryManager_RepositoryUpdated);
        }


        #region IObjectPaletteTab Members

        public void InitializeObjectPalette(ObjectPaletteControl control, ToadTreeList treeList)
        {
            this.objectPalette = control;
            this.treeList = treeList;
        }

        public string GetTabCaption(ObjectPaletteTabType type)
        {
            return Global.GetString(this.GetType(), "History");
        }

        public Control Show(TreeListNode node, Control previous)
        {
            return null;
        }

        public bool DefaultAction(TreeListNode node, bool hasDov)
        {
            return false;
        }

        public string ViewerCaption(TreeListNode node)
        {
            return null;
        }

        volatile Dictionary<TreeListNode, string> comments = new Dictionary<TreeListNode, string>();
        /// <summary>
        /// Returns null for any node with no entry; CreateNodes clears the map on each rebuild so
        /// entries for old nodes do not linger.
        /// </summary>
        public string NodeComment(TreeListNode node)
        {
            if (this.comments.ContainsKey(node))
            {
                return this.comments[node];
            }
            else
            {
                return null;
            }
        }

        public int GetImageIndex(ObjectPaletteTabType type)
        {
            return 116;
        }

        public ObjectPaletteTabType GetTabType(BrowserSettings.LeftPaneType type)
        {
            // A setting with at least one MoreSpecific entry selects the schema-level tab type; a
            // missing setting, a null MoreSpecific or an empty one falls back to the server-level
            // type.
            RepositorySetting setting = RepositorySetting.GetSettingForServer(this.objectPalette.Connection, false);
            if (setting != null && null != setting.MoreSpecific && setting.MoreSpecific.Count > 0)
            {
                return ObjectPaletteTabType.VersionControlSchema; 
            }
            else
            {
                return ObjectPaletteTabType.VersionControlServer;
            }
        }

        public void CreateNodes(TreeListNode parentNode, ObjectPaletteTabType type, BrowserSettings.LeftPaneType paneType, string schema)
        {
            // Detaching here and reattaching at the end means repeated rebuilds leave exactly one
            // subscription, and node appends during the build do not reach the handler.
            this.treeList.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
            RepositorySetting setting = RepositorySetting.GetSetting(this.objectPalette.Connection,
                this.objectPalette.CurrentSchema);
            if (setting != null)
            {
                RepositoryManager manager = RepositoryManager.GetManager(setting);

                this.comments.Clear();

                
                string columnName = "Timestamp";
                // Looking the column up by field name means it is created and configured only on
                // the first rebuild; later calls reuse it.
                TreeListColumn col = this.treeList.Columns[columnName];
                if (col == null)
                {
                    col = this.treeList.Columns.AddField(columnName);
                    col.Caption = Global.GetString(typeof(HistoryPaletteTab), "Timestamp");
                    treeList.OptionsView.ShowColumns = true;
                    col.OptionsColumn.AllowMove = false;
                    col.OptionsColumn.AllowMoveToCustomizationForm = false;
                    col.OptionsColumn.ReadOnly = true;
                    col.OptionsColumn.ShowInCustomizationForm = false;
                    // Placing it at the last visible index puts it after any columns already in
                    // the tree list.
                    col.VisibleIndex = this.treeList.Columns.Count - 1;
                }


                // Asks the manager for history entries for the current connection, passing 250 as
                // the limit.
                foreach (IDatabaseObjectHistory objHistory in manager.GetRepositoryHistory(this.objectPalette.Connection, 250))
                {
                    IDatabaseObject obj = objHistory.Object;

                    ITrl trl = obj.Trl;
                    // History entries whose object has no Trl are skipped and get no node.
                    if (null != trl)
                    {
                        DateTime now = DateTime.Now;
                        if (now.Subtract(objHistory.Timestamp) < new TimeSpan(1, 0, 0, 0)) //time within last 24 hours
                        {
                            objHistory.Timestamp.ToShortTimeString();
                        }
                        else
                        {
                            objHistory.Timestamp.ToShortDateString();
                        }
                        TreeListNode node = this.treeList.AppendNode(new object[]
                                {
                                    trl.Description,
                                    objHistory.Timestamp
                                }, parentNode);

                        node[columnName] = objHistory.Timestamp;

                        // Images come from the Trl only when it implements ITrlImages; otherwise
                        // all three indexes are set to -1, which shows no image.
                        ITrlImages trli = trl as ITrlImages;
                        if (trli != null)
                        {
                            node.ImageIndex = trli.ImageIndex;
                            node.SelectImageIndex = trli.SelectedImageIndex;
                            node.StateImageIndex = trli.StateImageIndex;
                        }
                        else
                        {
                            node.ImageIndex = node.SelectImageIndex = node.StateImageIndex = -1;
                        }

                        // The tag keeps the history entry, so code that handles a node can reach
                        // its object and timestamp.
                        node.Tag = objHistory;
                    }
                }
            }
            else
            {
                // With no repository setting, one placeholder node is added; when parentNode is
                // null, a parent id of -1 appends it at root level.
                this.treeList.AppendNode(new object[] 
                    { 
                        Global.GetString(this.GetType(), "No version control") 
                    }, 
                    parentNode == null ? -1 : parentNode.Id, 
                    330, 
                    330, 
                    -1);
            }
            this.treeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
            // Called once with null arguments after the rebuild; the handler reads neither
            // argument, so the nulls are harmless.
            this.treeList_FocusedNodeChanged(null,null);
        }

        void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (null != this.objectPalette)
            {
            }
        }

        public event PaletteTabUpdateEventHandler Updated;

        private void DoUpdated()
        {
            // The null check avoids invoking the event when no one has subscribed.
            if (null != this.Updated)
            {
                // The event is raised with the Global tab type and no node.
                this.Updated(this, new PaletteTabUpdateEventArgs(ObjectPaletteTabType.Global, null));
            }
        }

        private void RepositoryManager_RepositoryUpdated(object sender, EventArgs e)
        {
            this.DoUpdated();
        }

        #endregion

        #region IDBObjectEventSink Members

        /// <summary>
        /// Drop, create and alter notifications all trigger the same refresh, whatever the
        /// arguments carry.
        /// </summary>
        void IDBObjectEventSink.DBObjectDropNotification(object sender, DBObjectEventArgs args)
        {
            this.DoUpdated();
        }

        void IDBObjectEventSink.DBObjectCreateNotification(object sender, DBObjectEventArgs args)
        {
            this.DoUpdated();
        }

        void IDBObjectEventSink.DBObjectAlterNotification(object sender, DBObjectEventArgs args)
        {
            this.DoUpdated();
        }

        object[] IDBObjectEventSink.GetListenPaths()
        {
            return null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches the focus handler from the tree list and drops all Updated subscribers, so the
        /// host receives no more refresh events from this tab.
        /// </summary>
        public void Dispose()
        {
            if (null != this.treeList)
            {
                this.treeList.FocusedNodeChanged -= this.treeList_FocusedNodeChanged;
            }

            this.Updated = null;
        }

        #endregion

        #region ITrlHelpTopic Members

        public string HelpTopic
        {
            // This topic path is resolved inside the file named by HelpFile.
            get { return "Version_Control\\View_Version_Control_History.htm"; }
        }

        public string HelpFile
        {
            get { return "toad.chm"; }
        }

        #endregion
    }
}
