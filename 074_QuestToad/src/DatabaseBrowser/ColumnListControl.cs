/*
 * Shows the columns of the ITrl passed to TrlUpdated in a DevExpress tree list, with a
 * ColumnListController filling the list and recording column settings. The constructor restores a
 * saved layout file and Dispose rewrites it. TrlUpdated replaces the controller when the parser
 * scheme changes and initializes the list from senders that carry a column list. A right-click on
 * a cell builds an action menu for the selected rows, and dragging copies their names as text. The
 * control subscribes to the notification manager for connection events, cancels the controller
 * when a connection closes, and unsubscribes on dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Quest.Toad.Plugin;
using Quest.Toad.Controls;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;


namespace Quest.Toad.DatabaseBrowser
{
    public class ColumnListControl : Dov.DovUserControl,
        IConnectionEventSink
    {
        private ToadTreeList columnList;
        /// <summary>
        /// Created in TrlUpdated and null until the first update, which is why the column handlers
        /// check it before saving.
        /// </summary>
        private ColumnListController columnListController;
        /// <summary>
        /// The ITrl the list was last initialized from. Its parser scheme decides whether the
        /// controller can be reused, and BeforePopup replaces it with a clone.
        /// </summary>
        private ITrl currentTrl;
        private BarManager barManager;
        private System.ComponentModel.IContainer components;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu usedPopupMenu;

        public ColumnListControl()
        {
            this.InitializeComponent();
            NotificationManager.AddSubscriber(this);

            // The control owns this popup menu and binds it to the tree list; its items are
            // rendered anew in BeforePopup.
            this.usedPopupMenu = new PopupMenu(this.barManager);
            this.barManager.SetPopupContextMenu(this.columnList, this.usedPopupMenu);
            
            this.columnList.ToolTipController = new Quest.Toad.Controls.ToadToolTipController();
            this.columnList.ToolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);

            this.columnList.BeforeDragNode += new BeforeDragNodeEventHandler(this.columnList_BeforeDragNode);

            this.usedPopupMenu.BeforePopup += new CancelEventHandler(this.PopupMenu_BeforePopup);
            this.columnList.ColumnChanged += new ColumnChangedEventHandler(this.ColumnList_ColumnChanged);
            this.columnList.ColumnWidthChanged += new ColumnChangedEventHandler(this.ColumnList_ColumnWidthChanged);

            this.barManager.Images = this.columnList.SelectImageList = Global.ImageList;

            // restore layout
            string layoutFile = Global.LayoutFile("ExplorerColumns");
            // A layout saved by an earlier Dispose is applied when the file exists, and every
            // column is then made sortable whatever the file held. Any failure here leaves the
            // designer layout in place.
            if (System.IO.File.Exists(layoutFile))
            {
                try
                {
                    using (var fs = System.IO.File.OpenRead(layoutFile))
                    {
                        this.columnList.RestoreLayoutFromStream(fs);

                        foreach (TreeListColumn col in this.columnList.Columns)
                        {
                            col.OptionsColumn.AllowSort = true;
                        }
                    }
                }
                catch { } // don't care if restore fails!
            }
        }

        /// <summary>
        /// Adds "Clear sorting" at index 2 only when a column header is right-clicked; the cast
        /// assumes the menu is a DXSubMenuItem.
        /// </summary>
        private void columnList_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            TreeListHitInfo targetInfo = columnList.CalcHitInfo(e.Point);

            // Check the hit object.
            if (targetInfo.HitInfoType == HitInfoType.Column)
            {
                // Create new DXMenuItem objects and add them to the popup menu.
                DXMenuItem item = new DXMenuItem("Clear sorting", new EventHandler(ClearSorting_Clicked));
                ((DXSubMenuItem)e.Menu).Items.Insert(2, item);
            }
        }

        /// <summary>
        /// Sorting is cleared, the "#" column is sorted ascending if it exists, and sorting is
        /// cleared again, so no column is marked as sorted when the method returns.
        /// </summary>
        private void ClearSorting_Clicked(object sender, EventArgs e)
        {
            this.columnList.ClearSorting();
            var col = columnList.Columns["#"];
            if (col != null) col.SortOrder = SortOrder.Ascending;
            this.columnList.ClearSorting();
        }

        /// <summary>
        /// A hint is shown only over a node's image cell whose Tag is an ITrl and only when the
        /// controller returns non-empty text for its Location. Every other position hides the hint.
        /// </summary>
        private void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            TreeListHitInfo hitInfo = this.columnList.CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.HitInfoType == HitInfoType.ImageCell && hitInfo.Node.Tag != null && hitInfo.Node.Tag is ITrl)
            {
                string image = this.columnListController.GetImageHint(((ITrl)hitInfo.Node.Tag).Location);
                if (!string.IsNullOrEmpty(image))
                {
                    this.toolTip.ShowHint(image, this.columnList.PointToScreen(e.ControlMousePosition));
                    return;
                }
            }
            this.toolTip.HideHint();
        }

        /// <summary>
        /// Both width changes and other column changes store the current columns in the controller,
        /// once one exists.
        /// </summary>
        private void ColumnList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            if (this.columnListController != null)
            {
                this.columnListController.SaveColumnsInformation(this.columnList.Columns);
            }
        }

        private void ColumnList_ColumnChanged(object sender, ColumnChangedEventArgs e)
        {
            if (this.columnListController != null)
            {
                this.columnListController.SaveColumnsInformation(this.columnList.Columns);
            }
        }

        /// <summary>
        /// Dispose deletes the old layout file and ignores any failure to do so. With a controller,
        /// the columns are first replaced by the ones its GetColumnCollection returns; without one,
        /// the current columns are saved as they are. Save errors go to PreProcessException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                NotificationManager.RemoveSubscriber(this);

                if (this.columnList != null)
                {
                    string layoutFile = Global.LayoutFile("ExplorerColumns");
                    try
                    {
                        File.Delete(layoutFile);
                    }
                    catch { } // don't care if delete fails!

                    try
                    { // default layout must be created before new information is saved!
                      // save default DevExpress layout to file
                        if (this.columnListController != null)
                        {
                            this.columnList.BeginUpdate();
                            this.columnList.Columns.Clear();
                            this.columnList.Columns.AddRange(this.columnListController.GetColumnCollection().ToArray());
                            this.columnList.EndUpdate();
                        }

                        // permanently save DevExpress layout
                        using (FileStream fs = new FileStream(layoutFile, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            this.columnList.SaveLayoutToStream(fs);
                        }
                    }
                    catch (Exception ex)
                    {
                        NotificationManager.PreProcessException(ex);
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// These overrides give the base control this control's menu, bar manager and tree list.
        /// </summary>
        public override PopupMenu PopupMenu => this.usedPopupMenu;

        public override BarManager BarManager => this.barManager;

        public override Control MainControl => this.columnList;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnListControl));
            this.columnList = new ToadTreeList();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.columnList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // columnList
            // 
            resources.ApplyResources(this.columnList, "columnList");
            this.globalImageListManager.SetGlobalImages(this.columnList, null);
            this.helpTopicProvider.SetHelpFile(this.columnList, "");
            this.helpTopicProvider.SetHelpTopic(this.columnList, "");
            this.columnList.Name = "columnList";
            this.columnList.OptionsBehavior.AllowExpandOnDblClick = false;
            this.columnList.OptionsBehavior.AllowIncrementalSearch = true;
            this.columnList.OptionsBehavior.AutoChangeParent = false;
            this.columnList.OptionsBehavior.AutoNodeHeight = false;
            this.columnList.OptionsBehavior.DragNodes = true;
            this.columnList.OptionsBehavior.Editable = false;
            this.columnList.OptionsMenu.EnableFooterMenu = false;
            this.columnList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.columnList.OptionsSelection.MultiSelect = true;
            this.columnList.OptionsView.ShowButtons = false;
            this.columnList.OptionsView.ShowIndicator = false;
            this.columnList.OptionsView.ShowRoot = false;
            this.columnList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            this.columnList.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.columnList_PopupMenuShowing);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, null);
            this.barManager.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            // 
            // ColumnListControl
            // 
            this.Controls.Add(this.columnList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ColumnListControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.columnList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Setting null also forgets currentTrl and empties the list. A non-null value is only
        /// passed to the base.
        /// </summary>
        public override ITrl Trl
        {
            get
            {
                return base.Trl;
            }
            set
            {
                base.Trl = value;

                if (value == null)
                {
                    this.currentTrl = null;
                    this.columnList.ClearNodes();
                }
            }
        }

        /// <summary>
        /// sender must be an ITrl, because the hard cast throws otherwise. A new controller is made
        /// when none exists, no list has been shown yet, or the scheme differs from currentTrl's,
        /// and the current columns are stored into it at once.
        /// </summary>
        protected override void TrlUpdated(object sender, EventArgs eventArgs)
        {
            ITrlColumnList col = sender as ITrlColumnList;
            ITrl node = (ITrl)sender;

            if (this.columnListController == null || this.currentTrl == null || this.currentTrl.Parser.Scheme != node.Parser.Scheme)
            {
                this.columnListController = TrlScheme.CreateColumnListController(node);
                this.columnListController.SaveColumnsInformation(this.columnList.Columns);
            }

            // Only column-list senders initialize the list and become currentTrl. Other senders
            // may replace the controller but leave the list as it is.
            if (col != null)
            {
                this.columnListController.Initialize(this.columnList, node);
                this.currentTrl = node;
            }
        }

        /// <summary>
        /// The menu opens only for a right-click on a cell while a current ITrl is known. In every
        /// other case it is cancelled, including when rendering adds no items.
        /// </summary>
        private void PopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            TreeListHitInfo targetInfo = this.columnList.CalcHitInfo(this.columnList.PointToClient(MousePosition));

            if (targetInfo.HitInfoType == HitInfoType.Cell)
            {
                if (this.currentTrl != null)
                {
                    string trlLocation = null;

                    // In case Tree has different types of nodes select the firstone which is collection or object
                    foreach (ITrl childTrl in this.currentTrl.GetTrls())
                    {
                        // Takes the text after the last '/', so "A/B/COLUMNS" yields "COLUMNS".
                        // Locations without a '/' are skipped.
                        int index = childTrl.Location.LastIndexOf('/');

                        if (index >= 0)
                        {
                            string childTrlLocation = childTrl.Location.Substring(index + 1);

                            // Once COLUMNS is chosen it sticks, while PARAMETERS or PARAMS can
                            // still be replaced. Children ending in PARAMS then COLUMNS give
                            // COLUMNS, and COLUMNS then PARAMS also give COLUMNS.
                            if (trlLocation != "COLUMNS")
                            { // Collection was found. Prefer it over anything. We will never return to anything but collection or object at this point.
                                if (childTrlLocation == "PARAMETERS" || childTrlLocation == "PARAMS" || childTrlLocation == "COLUMNS")
                                {
                                    trlLocation = childTrlLocation;
                                }
                            }
                        }
                    }

                    // With no matching child, COLUMNS is used as the default.
                    if (trlLocation == null)
                    {
                        trlLocation = "COLUMNS";
                    }

                    // currentTrl is replaced by a clone, and that clone is what the menu context
                    // receives.
                    this.currentTrl = TrlScheme.CloneTrl(this.currentTrl);

                    TrlCollection user = new TrlCollection();

                    // Selected rows whose Tag is not an ITrl are skipped. Each ITrl that is kept
                    // is cloned.
                    foreach (TreeListNode node in this.columnList.Selection)
                    {
                        ITrl concreteTrl = node.Tag as ITrl;

                        if (concreteTrl != null)
                        {
                            user.Add(TrlScheme.CloneTrl(concreteTrl));
                        }
                    }

                    // For a connection type "abc" and parser type "T", the id is "ABC.T.COLUMNS".
                    string id = string.Format("{0}.{1}.{2}", Connection.Type.ToUpper(), this.currentTrl.Parser.Type, trlLocation);

                    TrlActions.RenderTrls(id, new ColumnContext(this.currentTrl), this.PopupMenu, user.ToArray(), false);

                    if (this.PopupMenu.ItemLinks.Count == 0)
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Context handed to TrlActions.RenderTrls; it exposes the cloned current ITrl.
        /// </summary>
        private class ColumnContext : Toad.ActionManagement.IContextSimpleExtensible
        {
            private ITrl trl;

            public ColumnContext(ITrl trl)
            {
                this.trl = trl;
            }

            #region IContextSimpleExtensible Members

            public ITrl GetContextTrl()
            {
                return this.trl;
            }

            #endregion
        }

        /// <summary>
        /// The tree list's own node drag is always refused. The focused node and the dragged node
        /// are added to the selection, and all selected names are dragged as copy text joined by ",
        /// ", so three rows give "A, B, C".
        /// </summary>
        private void columnList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            e.CanDrag = false;

            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (!this.columnList.Selection.Contains(this.columnList.FocusedNode))
            {
                this.columnList.Selection.Add(this.columnList.FocusedNode);
            }

            if (!this.columnList.Selection.Contains(e.Node))
            {
                this.columnList.Selection.Add(e.Node);
            }

            foreach (TreeListNode singleNode in this.columnList.Selection)
            {
                ITrl dragTrl = singleNode.Tag as ITrl;

                TrlParser parser = new TrlParser(dragTrl);

                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }

                TrlScheme scheme = TrlScheme.SchemeHandler(parser.Scheme);

                // A name is quoted by the scheme only when the scheme reports that it needs
                // quoting for that connection.
                if (scheme.NeedsQuoteInSql(dragTrl.Connection, dragTrl.Name))
                {
                    builder.Append(scheme.Quote(dragTrl.Connection, dragTrl.Name, true));
                }
                else
                {
                    builder.Append(dragTrl.Name);
                }
            }

            // Dragging starts only when at least one name was collected.
            if (builder.Length > 0)
            {
                this.DoDragDrop(builder.ToString(), DragDropEffects.Copy);
            }
        }

        #region IConnectionEventSink Members

        public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
        {
        }

        public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
        {
        }

        public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
        {
        }

        /// <summary>
        /// Closing any connection cancels the controller's work; the other connection handlers do
        /// nothing.
        /// </summary>
        public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
        {
            if (this.columnListController != null)
            {
                this.columnListController.Cancel();
            }
        }

        public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
        {
        }

        #endregion
    }
}
