using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Settings;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Animation;
using DevExpress.XtraTreeList;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Collaborate
{
    public class CollaborateControl : ToolWinControl, IEditControl, IEditControlOpen, ISettingsEventSink
    {
        private class NodeTag
        {
            public readonly IInformationItem Item;
            public readonly IInformationSource Source;
            public NodeTag(IInformationItem item, IInformationSource source)
            {
                Item = item;
                Source = source;
            }
        }

        private static readonly TimeSpan day = new TimeSpan(1, 0, 0, 0);

        private System.ComponentModel.IContainer components;
        private BarManager barManager;
        private Bar bar;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem composeItem;
        private PopupMenu postPopupMenu;
        private BarButtonItem refreshItem;
        private Timer timer;
        private ToadTreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn timestampColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn titleColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn authorColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn sourceColumn;
        private Timer loadTimer;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit subjectEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit singleLineMemo;
        private PopupMenu popupMenu;
        private Dictionary<Type, byte[]> settingsCheckSums;
        
        protected override void Dispose(bool disposing)
        {

            if (sources != null)
            {
                lock (sources)
                {
                    foreach (IInformationSource source in sources) source.Dispose();
                    sources.Clear();
                }
            }

            NotificationManager.RemoveSubscriber(this);

            if (disposing && (components != null))
            {
                if ((treeList != null) && treeList.Created)
                {
                    string layoutFile = Global.LayoutFile("Collaborate");
                    try
                    {
                        System.IO.File.Delete(layoutFile);
                    }
                    catch
                    {
                    }
                    try
                    {                       
                        using (System.IO.FileStream stream = new System.IO.FileStream(layoutFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                        {
                            treeList.SaveLayoutToStream(stream);
                        }
                    }
                    catch (Exception exception)
                    {
                        NotificationManager.PreProcessException(exception);
                    }
                }

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollaborateControl));
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar = new DevExpress.XtraBars.Bar();
            this.composeItem = new DevExpress.XtraBars.BarButtonItem();
            this.postPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.refreshItem = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.treeList = new Quest.Toad.TreeList.ToadTreeList();
            this.timestampColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.titleColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.subjectEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.authorColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.sourceColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.singleLineMemo = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.loadTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.postPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subjectEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.singleLineMemo)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, new string[] {
            "Images"});
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.composeItem,
            this.refreshItem});
            this.barManager.MaxItemId = 4;
            // 
            // bar
            // 
            this.bar.BarName = "Tools";
            this.bar.DockCol = 0;
            this.bar.DockRow = 0;
            this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.composeItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.refreshItem)});
            this.bar.OptionsBar.AllowQuickCustomization = false;
            this.bar.OptionsBar.DisableClose = true;
            this.bar.OptionsBar.DisableCustomization = true;
            this.bar.OptionsBar.DrawDragBorder = false;
            this.bar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar, "bar");
            // 
            // composeItem
            // 
            this.composeItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.composeItem, "composeItem");
            this.composeItem.DropDownControl = this.postPopupMenu;
            this.composeItem.Id = 1;
            this.composeItem.ImageIndex = 207;
            this.composeItem.Name = "composeItem";
            this.composeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.composeItem_ItemClick);
            // 
            // postPopupMenu
            // 
            this.postPopupMenu.Manager = this.barManager;
            this.postPopupMenu.Name = "postPopupMenu";
            this.postPopupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.composePopupMenu_BeforePopup);
            // 
            // refreshItem
            // 
            this.refreshItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            resources.ApplyResources(this.refreshItem, "refreshItem");
            this.refreshItem.Id = 2;
            this.refreshItem.ImageIndex = 12;
            this.refreshItem.Name = "refreshItem";
            this.refreshItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.refreshItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.refreshItem_ItemClick);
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
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // treeList
            // 
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.timestampColumn,
            this.titleColumn,
            this.authorColumn,
            this.sourceColumn});
            this.treeList.CustomPopupMenu = this.popupMenu;
            resources.ApplyResources(this.treeList, "treeList");
            this.globalImageListManager.SetGlobalImages(this.treeList, null);
            this.helpTopicProvider.SetHelpFile(this.treeList, "");
            this.helpTopicProvider.SetHelpTopic(this.treeList, "");
            this.treeList.Name = "treeList";
            this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
            this.treeList.OptionsBehavior.AutoNodeHeight = false;
            this.treeList.OptionsBehavior.Editable = false;
            this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeList.OptionsView.ShowRoot = false;
            this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.subjectEdit,
            this.singleLineMemo});
            this.treeList.ToolTipController = this.toolTip;
            this.treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            this.treeList.CustomDrawNodeIndicator += new DevExpress.XtraTreeList.CustomDrawNodeIndicatorEventHandler(this.treeList_CustomDrawNodeIndicator);
            this.treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseDown);
            this.treeList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeList_KeyDown);
            this.treeList.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.treeList_GetNodeDisplayValue);
            // 
            // timestampColumn
            // 
            this.timestampColumn.AppearanceCell.Options.UseTextOptions = true;
            this.timestampColumn.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.timestampColumn.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.timestampColumn, "timestampColumn");
            this.timestampColumn.FieldName = "timestamp";
            this.timestampColumn.Name = "timestampColumn";
            this.timestampColumn.OptionsColumn.FixedWidth = true;
            this.timestampColumn.OptionsColumn.ReadOnly = true;
            // 
            // titleColumn
            // 
            resources.ApplyResources(this.titleColumn, "titleColumn");
            this.titleColumn.ColumnEdit = this.subjectEdit;
            this.titleColumn.FieldName = "title";
            this.titleColumn.Name = "titleColumn";
            this.titleColumn.OptionsColumn.ReadOnly = true;
            // 
            // subjectEdit
            // 
            this.subjectEdit.Name = "subjectEdit";
            // 
            // authorColumn
            // 
            this.authorColumn.AppearanceCell.Options.UseTextOptions = true;
            this.authorColumn.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.authorColumn.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.authorColumn, "authorColumn");
            this.authorColumn.FieldName = "author";
            this.authorColumn.Name = "authorColumn";
            this.authorColumn.OptionsColumn.ReadOnly = true;
            // 
            // sourceColumn
            // 
            this.sourceColumn.AppearanceCell.Options.UseTextOptions = true;
            this.sourceColumn.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.sourceColumn.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.sourceColumn, "sourceColumn");
            this.sourceColumn.FieldName = "sourceName";
            this.sourceColumn.Name = "sourceColumn";
            this.sourceColumn.OptionsColumn.ReadOnly = true;
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.composeItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.refreshItem, true)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
            // 
            // singleLineMemo
            // 
            this.singleLineMemo.Name = "singleLineMemo";
            this.singleLineMemo.WordWrap = false;
            // 
            // loadTimer
            // 
            this.loadTimer.Interval = 20;
            this.loadTimer.Tick += new System.EventHandler(this.loadTimer_Tick);
            // 
            // CollaborateControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "View_RSS_and_Tweets.htm");
            this.Name = "CollaborateControl";
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.postPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subjectEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.singleLineMemo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void refreshItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            foreach (IInformationSource source in sources) source.Refresh();
        }

        private void treeList_CustomDrawNodeIndicator(object sender, DevExpress.XtraTreeList.CustomDrawNodeIndicatorEventArgs e)
        {
            e.ImageIndex = -1;
            e.Painter.DrawObject(e.ObjectArgs);
            NodeTag tag = e.Node.Tag as NodeTag;
            if (tag != null)
            {
                int x = e.Bounds.X + (e.Bounds.Width - 16) / 2;
                int y = e.Bounds.Y + 1;
                e.Graphics.DrawImage(tag.Source.Icon, x, y, 16, 16);
            }
            e.Handled = true;
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            refreshItem.ImageIndex = Icons.GetNextProgressStep(refreshItem.ImageIndex);
        }

        private void composePopupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (BarItemLink link in new IterIsolate(postPopupMenu.ItemLinks)) ((IDisposable)link.Item).Dispose();
            int index = 0;
            foreach (IInformationSource source in sources)
            {
                BarButtonItem item = new BarButtonItem(barManager, source.Name);
                item.Tag = source;
                item.Enabled = source.CanPost;
                item.ButtonStyle = BarButtonStyle.Check;
                item.ItemClick += new ItemClickEventHandler(item_ItemClick);
                if (index == lastIndex) item.Down = true;
                index += 1;
                postPopupMenu.AddItem(item);
            }
        }

        private void item_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ((IInformationSource)e.Item.Tag).ShowNewPost();
            lastIndex = postPopupMenu.ItemLinks.IndexOf(e.Link);
        }

        private void composeItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((lastIndex >= 0) && (lastIndex < sources.Count)) sources[lastIndex].ShowNewPost();
            else if (sources.Count > 0)
            {
                lastIndex = 0;
                sources[0].ShowNewPost();
            }
        }

        private void treeList_GetNodeDisplayValue(object sender, DevExpress.XtraTreeList.GetNodeDisplayValueEventArgs e)
        {
            if (e.Column == timestampColumn)
            {
                DateTime timestamp = (DateTime)e.Node[timestampColumn];
                if (DateTime.Now.Subtract(timestamp) > day) e.Value = timestamp.ToShortDateString();
                else e.Value = timestamp.ToShortTimeString();
            }
            else if (e.Column == sourceColumn)
            {
                NodeTag tag = e.Node.Tag as NodeTag;
                if (tag != null) e.Value = tag.Source.Name;
            }
        }

        private void treeList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                TreeListHitInfo info = treeList.CalcHitInfo(treeList.PointToClient(System.Windows.Forms.Control.MousePosition));
                if (info.Node != null) 
                {
                    NodeTag tag = info.Node.Tag as NodeTag;
                    if (tag != null) tag.Item.ShowItemDetails();
                }
            }
        }

        private void treeList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((e.KeyData == Keys.Return) && (treeList.FocusedNode != null))
            {
                NodeTag tag = treeList.FocusedNode.Tag as NodeTag;
                if (tag != null) tag.Item.ShowItemDetails();
            }
        }

        #region Constructor
        public CollaborateControl()
        {
            InitializeComponent();
            NotificationManager.AddSubscriber(this);
            
            sources = new List<IInformationSource>();

            string layoutFile = Global.LayoutFile("Collaborate");
            if (System.IO.File.Exists(layoutFile))
            {
                try
                {
                    using (System.IO.FileStream stream = System.IO.File.OpenRead(layoutFile))
                    {
                        treeList.RestoreLayoutFromStream(stream);
                    }
                }
                catch
                {
                }
            }

            UpdateSources();

            settingsCheckSums = Global.Settings.GetSettingsChecksums("Collaborate");
            
            //Get rid of the gap in the first cell when autoheight
            treeList.RowHeight = -1;
            treeList.OptionsBehavior.AutoNodeHeight = true;

            if (CollaborateSettings.Instance.FirstUse) Global.BeginInvoke(new System.Threading.ThreadStart(FirstUse));
        }

        private void FirstUse()
        {
            CollaborateSettings.Instance.FirstUse = false;
            if (ConfirmationForm.Show(Global.GetString(typeof(CollaborateControl), "Do you want to configure your collaboration settings (For instance set up your Twitter account)?"), new ConfButtons(ConfirmationButtons.YesNo)) == DialogResult.Yes) SettingForm.ShowOptionsDialog("SettingCategory:001Environment/SettingControl:350Collaboration");
        }
        #endregion

        private void UpdateSources()
        {
            foreach (IInformationSource source in sources) source.Dispose();
            sources.Clear();
            treeList.ClearNodes();
            if (Internet.IsConnectedToInternet())
            {
                foreach (InformationSourceFactory factory in InformationSourceFactory.GetAvailableFactories(this))
                {
                    foreach (IInformationSource source in factory.GetInformationSources(this))
                    {
                        source.ItemAdded += new InformationItemAddedHandler(source_ItemAdded);
                        source.ProcessingChanged += new EventHandler(source_ProcessingChanged);
                        sources.Add(source);
                    }
                }
            }
            source_ProcessingChanged(null, null);
        }

        private void source_ProcessingChanged(object sender, EventArgs e)
        {
            bool any = false;
            foreach (IInformationSource source in sources) if (source.Processing)
                {
                    any = true;
                    break;
                }
            if (any)
            {
                timer.Enabled = true;
                timer_Tick(null, null);
            }
            else
            {
                timer.Enabled = false;
                refreshItem.ImageIndex = 12;
            }
        }

        private void loadTimer_Tick(object sender, EventArgs e)
        {
            loadTimer.Enabled = false;
            treeList.EndUnboundLoad();
        }

        private void source_ItemAdded(object sender, InformationItemAddedArgs args)
        {
            lock(sources) if (!sources.Contains(args.Source)) return;
            if (!loadTimer.Enabled)
            {
                loadTimer.Enabled = true;
                treeList.BeginUnboundLoad();
            }
            else
            {
                loadTimer.Enabled = false;
                loadTimer.Enabled = true;
            }

            TreeListNode addedNode = treeList.AppendNode(new object[] { args.Item.Timestamp, args.Item.Title, args.Item.Author, null }, null, new NodeTag(args.Item, args.Source));

            if (!args.InitialFill)
            {
                treeList.FocusedNode = addedNode;
                if (CollaborateSettings.Instance.ShowNotification)
                {
                    ToadTaskbarNotification.Show(args.Source.Name, (String.IsNullOrEmpty(args.Item.Description)) ? String.Format("{0}\r\n{1}", args.Item.Author, args.Item.Title) : String.Format("{0}\r\n{1}\r\n{2}", args.Item.Author, args.Item.Title, args.Item.Description), new EventHandler(ClickedSource), args.Item);
                }
            }
            else
            {
                if (treeList.FocusedNode == addedNode) treeList.FocusedNode = null;
            }
        }

        private void ClickedSource(object sender, EventArgs e)
        {
            IInformationItem item = (IInformationItem)sender;
            foreach (TreeListNode node in treeList.Nodes)
            {
                NodeTag tag = node.Tag as NodeTag;
                if ((tag != null) && item.Equals(tag.Item))
                {
                    treeList.FocusedNode = node;
                    tag.Item.ShowItemDetails();
                    break;
                }
            }
        }

        private void toolTip_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == treeList)
            {
                TreeListHitInfo info = treeList.CalcHitInfo(e.ControlMousePosition);
                e.SelectedObject = info.Node;
                if (info.Node != null)
                {
                    NodeTag tag = info.Node.Tag as NodeTag;
                    if (tag != null)
                    {
                        string text = tag.Item.Description;
                        if (text != null)
                        {
                            text = text.Trim();
                            if (text.Length > 200) text = text.Substring(0, 200) + "...";
                        }
                        e.Info = new DevExpress.Utils.ToolTipControlInfo(info.Node, text, tag.Item.Title);
                    }
                }
            }
        }

        private void popupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (treeList.FocusedNode != null)
            {
                NodeTag tag = treeList.FocusedNode.Tag as NodeTag;
                if (tag != null) tag.Item.PopulateContextMenu(popupMenu);
            }
        }

        public BarManager BarManager
        {
            get { return barManager; }
        }

        public PopupMenu PopupMenu
        {
            get { return popupMenu; }
        }

        private readonly List<IInformationSource> sources;
        private int lastIndex;
        private List<Control> inlineEditControls = new List<Control>();
        public void SetInlineEditControl(Control control)
        {
            bool existed = false;
            foreach (Control existing in this.inlineEditControls)
            {
                if (existing == control)
                {
                    existed = true;
                }
                else
                {
                    existing.Visible = false;
                }
            }
            if (!existed)
            {
                this.inlineEditControls.Add(control);
            }
            control.Parent = this;
            control.Visible = true;
        }
        #region IEditControlOpen
        void IEditControlOpen.DoFileOpen(string file)
        {
        }
        #endregion
        #region IEditControl
        bool IEditControl.CanCut
        {
            get { return false; }
        }

        bool IEditControl.CanCopy
        {
            get { return false; }
        }

        bool IEditControl.CanPaste
        {
            get { return false; }
        }

        bool IEditControl.CanDelete
        {
            get { return false; }
        }

        bool IEditControl.CanSaveFile
        {
            get { return false; }
        }

        bool IEditControl.CanSaveFileAs
        {
            get { return false; }
        }

        bool IEditControl.CanClose
        {
            get { return true; }
        }

        bool IEditControl.CanUndo
        {
            get { return false; }
        }

        bool IEditControl.CanRedo
        {
            get { return false; }
        }

        bool IEditControl.CanFind
        {
            get { return false; }
        }

        bool IEditControl.CanRefresh
        {
            get { return true; }
        }

        bool IEditControl.CanSelectAll
        {
            get { return false; }
        }

        bool IEditControl.CanPrint
        {
            get { return false; }
        }

        bool IEditControl.CanRename
        {
            get { return false; }
        }

        bool IEditControl.IsModified
        {
            get { return false; }
        }

        bool IEditControl.Passthrough
        {
            get { return false; }
        }

        string IEditControl.FilterForSave
        {
            get { return null; }
        }

        string IEditControl.FileName
        {
            get { return null; }
        }

        void IEditControl.UpdateStatus()
        {
        }

        void IEditControl.DoCut()
        {
        }

        void IEditControl.DoCopy()
        {
        }

        void IEditControl.DoPaste()
        {
        }

        void IEditControl.DoDelete()
        {
        }

        void IEditControl.DoRename()
        {
        }

        void IEditControl.DoFileSave(string file)
        {
        }

        void IEditControl.DoFileSaveAs(string file)
        {
        }

        void IEditControl.DoUndo()
        {
        }

        void IEditControl.DoRedo()
        {
        }

        void IEditControl.DoFind()
        {
        }

        void IEditControl.DoFindNext()
        {
        }

        void IEditControl.DoRefresh()
        {
            refreshItem_ItemClick(null, null);
        }

        void IEditControl.DoSelectAll()
        {
        }

        void IEditControl.DoPrint(bool prompt)
        {
        }

        void IEditControl.DoPrintPreview()
        {
        }

        System.Drawing.Printing.PrintDocument IEditControl.GetPrintDocument()
        {
            return null;
        }

        event System.EventHandler IEditControl.StatusChanged
        {
            add { }
            remove { }
        }

        void ISettingsEventSink.SettingsChanged(object sender, System.EventArgs args)
        {
            if (Global.Settings.IsSettingsChecksumModified(settingsCheckSums))
            {
                settingsCheckSums = Global.Settings.GetSettingsChecksums("Collaborate");
                UpdateSources();
            }
        }

        void ISettingsEventSink.RevertSettings(object sender, EventArgs args) { }
        #endregion
    }
}
