/*
 * Shows the debugger's current call stack as rows of procedure name and line, and lets the user
 * jump to a frame's source. The control subscribes to debug notifications when it is built and
 * unsubscribes when disposed. Stop and end events rebuild the rows, and DefaultContextChanged
 * moves a marker image to the frame that DebugClient.DefaultContext names. Choosing a row focuses
 * its code location and writes that row's frame offset back into DebugClient.DefaultContext, so
 * the row order and the offset arithmetic must stay matched.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Debugger.Trace;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.TreeList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Debugger
{
    public sealed class CallStackControl : ToolWinControl, IDebugEventSink
    {
        /// <summary>
        /// Text for the single placeholder row shown when the debugger is not started or is
        /// running.
        /// </summary>
        private static string StrNotAvailable = Global.GetString(typeof (CallStackControl), "<not available>");

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popCallStack;
        private DevExpress.XtraBars.BarButtonItem bbiViewSource;
        private Quest.Toad.TreeList.ToadTreeList treeCallStack;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colProcedure;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLine;
        private System.ComponentModel.IContainer components;

        public CallStackControl()
        {
            InitializeComponent();

            // Subscribing before the first refresh lets later stop and end events reach this
            // control; Dispose removes the subscription.
            NotificationManager.AddSubscriber(this);
            refreshCallStack();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                NotificationManager.RemoveSubscriber(this);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds every row between BeginUpdate and EndUpdate, then reapplies the frame marker.
        /// Rows follow the reverse of the GetLocations order, and each stack row carries its
        /// CodeLocation in Tag. The placeholder row has no Tag, which is how the other methods tell
        /// the two kinds apart. If the debugger is stopped but there is no last location or no
        /// stack, the list is left empty with no placeholder.
        /// </summary>
        private void refreshCallStack()
        {
            treeCallStack.BeginUpdate();
            try
            {
                treeCallStack.Nodes.Clear();

                if (DebugClient.Started && !DebugClient.Running)
                {
                    if (DebugMediator.LastLocation != null)
                    {
                        CallStack stack = DebugClient.GetCurrentCallStack(DebugMediator.LastLocation);

                        if (stack != null)
                        {
                            foreach (CodeLocation location in new IterReverse(stack.GetLocations()))
                            {
                                ITrl trl = location.CodeTrl;

                                DebugTraceTrl dTrl = trl as DebugTraceTrl;

                                if (dTrl != null)
                                {
                                    // Trace wrappers are unwrapped so that the row shows the name
                                    // of the underlying object rather than the wrapper.
                                    trl = dTrl.OriginalTrl;
                                }
                                TreeListNode node = treeCallStack.AppendNode(new object[] {TrlScheme.ObjectName(trl), location.Line}, null);
                                node.Tag = location;
                                // No image at first; the DefaultContextChanged call below sets the
                                // marker on one row.
                                node.ImageIndex = node.SelectImageIndex = -1;
                            }
                        }
                    }
                }
                else
                {
                    TreeListNode node = treeCallStack.AppendNode(new object[] {StrNotAvailable, ""}, null);
                    node.ImageIndex = node.SelectImageIndex = -1;
                }

                DefaultContextChanged(null, null);
            }
            finally
            {
                treeCallStack.EndUpdate();
            }
        }

        #region Designer methods
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallStackControl));
            this.treeCallStack = new Quest.Toad.TreeList.ToadTreeList();
            this.colProcedure = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colLine = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popCallStack = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiViewSource = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeCallStack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popCallStack)).BeginInit();
            this.SuspendLayout();
            // 
            // treeCallStack
            // 
            this.treeCallStack.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colProcedure,
            this.colLine});
            resources.ApplyResources(this.treeCallStack, "treeCallStack");
            this.globalImageListManager.SetGlobalImageList(this.treeCallStack, ((System.Collections.Specialized.StringCollection)(resources.GetObject("treeCallStack.GlobalImageList"))));
            this.helpTopicProvider.SetHelpFile(this.treeCallStack, "");
            this.helpTopicProvider.SetHelpTopic(this.treeCallStack, "");
            this.treeCallStack.Name = "treeCallStack";
            this.treeCallStack.OptionsBehavior.Editable = false;
            this.treeCallStack.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeCallStack.OptionsView.ShowFocusedFrame = false;
            this.treeCallStack.OptionsView.ShowHorzLines = false;
            this.treeCallStack.OptionsView.ShowIndicator = false;
            this.treeCallStack.OptionsView.ShowRoot = false;
            this.treeCallStack.OptionsView.ShowVertLines = false;
            this.treeCallStack.DoubleClick += new System.EventHandler(this.treeCallStack_DoubleClick);
            // 
            // colProcedure
            // 
            resources.ApplyResources(this.colProcedure, "colProcedure");
            this.colProcedure.FieldName = "treeListColumn1";
            this.colProcedure.Name = "colProcedure";
            this.colProcedure.OptionsColumn.AllowFocus = false;
            this.colProcedure.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colProcedure.OptionsColumn.AllowSort = false;
            this.colProcedure.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colLine
            // 
            resources.ApplyResources(this.colLine, "colLine");
            this.colLine.FieldName = "treeListColumn2";
            this.colLine.Name = "colLine";
            this.colLine.OptionsColumn.AllowFocus = false;
            this.colLine.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colLine.OptionsColumn.AllowSort = false;
            this.colLine.OptionsColumn.FixedWidth = true;
            this.colLine.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiViewSource});
            this.barManager.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            this.toolTip.SetSuperTip(this.barDockControlTop, null);
            // 
            // barDockControlBottom
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            this.toolTip.SetSuperTip(this.barDockControlBottom, null);
            // 
            // barDockControlLeft
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            this.toolTip.SetSuperTip(this.barDockControlLeft, null);
            // 
            // barDockControlRight
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            this.toolTip.SetSuperTip(this.barDockControlRight, null);
            // 
            // popCallStack
            // 
            this.popCallStack.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiViewSource)});
            this.popCallStack.Manager = this.barManager;
            this.popCallStack.Name = "popCallStack";
            this.popCallStack.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popCallStack_BeforePopup);
            // 
            // bbiViewSource
            // 
            resources.ApplyResources(this.bbiViewSource, "bbiViewSource");
            this.bbiViewSource.Id = 0;
            this.bbiViewSource.Name = "bbiViewSource";
            this.bbiViewSource.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiViewSource_ItemClick);
            // 
            // CallStackControl
            // 
            this.Controls.Add(this.treeCallStack);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, @"Debugger\Call_Stacks.htm");
            this.Name = "CallStackControl";
            resources.ApplyResources(this, "$this");
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeCallStack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popCallStack)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region IDebugEventSink Members
        public void WatchAdded(object sender, Watch args)
        {
        }

        public void WatchRemoved(object sender, Watch args)
        {
        }

        public void WatchChanged(object sender, Watch args)
        {
        }

        /// <summary>
        /// Gives image 24 to at most one row and clears the image on every other row. With -1, the
        /// first row that has a Tag is marked. Otherwise the marked row is the one whose distance
        /// from the last row equals DefaultContext: with three rows and DefaultContext 2, the first
        /// row is marked. If the value exceeds the row count minus one, no row is marked, and the
        /// untagged placeholder row never gets the marker.
        /// </summary>
        public void DefaultContextChanged(object sender, EventArgs args)
        {
            int framesLeft = DebugClient.DefaultContext;
            if (framesLeft == -1)
            {
                bool firstItem = true;
                foreach (TreeListNode tn in treeCallStack.Nodes)
                {
                    if (firstItem && tn.Tag != null)
                    {
                        firstItem = false;
                        tn.SelectImageIndex = tn.ImageIndex = 24;
                    }
                    else
                        tn.SelectImageIndex = tn.ImageIndex = -1;
                }
            }
            else
            {
                // Walks from the last node so that framesLeft counts down to the frame whose context
                // equals DebugClient.DefaultContext; only that node gets the marker image.
                foreach (TreeListNode tn in new IterReverse(treeCallStack.Nodes))
                {
                    if (framesLeft == 0 && tn.Tag != null)
                        tn.SelectImageIndex = tn.ImageIndex = 24;
                    else
                        tn.SelectImageIndex = tn.ImageIndex = -1;

                    --framesLeft;
                }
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
        /// Rows are rebuilt only on stop and on end, so DebugContinue leaves the last stack on
        /// screen.
        /// </summary>
        public void DebugStop(object sender, DebugExecutionArgs args)
        {
            refreshCallStack();
            DefaultContextChanged(null, null);
        }

        public void DebugContinue(object sender, DebugExecutionArgs args)
        {
        }

        public void DebugEnded(object sender, ConnectionEventArgs args)
        {
            refreshCallStack();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The offset written is the row's distance from the last row, the inverse of the reverse
        /// walk in DefaultContextChanged: with three rows, choosing the first gives 2 and choosing
        /// the last gives 0. canViewSource guards the CodeLocation cast, so the placeholder row
        /// does nothing.
        /// </summary>
        private void viewSelectedItem()
        {
            if (canViewSource())
            {
                TreeListNode node = treeCallStack.FocusedNode;
                DebugMediator.FocusCodeLocation((CodeLocation)node.Tag);
                DebugClient.DefaultContext = treeCallStack.Nodes.Count - treeCallStack.Nodes.IndexOf(node) - 1;
            }
        }

        private bool canViewSource()
        {
            return treeCallStack.FocusedNode != null && treeCallStack.FocusedNode.Tag is CodeLocation;
        }

        #endregion

        #region Event handlers
        private void bbiViewSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            viewSelectedItem();
        }

        /// <summary>
        /// The menu item is disabled when no row is focused or when the focused row is the
        /// placeholder.
        /// </summary>
        private void popCallStack_BeforePopup(object sender, CancelEventArgs e)
        {
            bbiViewSource.Enabled = canViewSource();
        }

        private void treeCallStack_DoubleClick(object sender, EventArgs e)
        {
            viewSelectedItem();
        }
        #endregion
    }
}
