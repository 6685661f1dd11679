/*
 * Tool window that lists debugger breakpoints in a flat tree list. Each row shows location, line,
 * condition and pass count, and the row's Tag holds the Breakpoint. The control subscribes to
 * NotificationManager on construction and unsubscribes on dispose, updating rows from breakpoint
 * added, removed and changed events while ignoring the other debug events. The context menu adds,
 * edits and deletes breakpoints only through DebugClient; these handlers never change tree rows
 * themselves.
 */
namespace Quest.Toad.Debugger
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;
  
  using Quest.Toad.Notification;
  using Quest.Toad.TreeList;
  using Quest.Toad.Util;
  
  using DevExpress.XtraTreeList;
  using DevExpress.XtraTreeList.Columns;
  using DevExpress.XtraTreeList.Nodes;
  using DevExpress.XtraTreeList.Nodes.Operations;
  
  using DevExpress.XtraBars;

  public sealed class BreakpointsControl : Gui.ToolWinControl, IDebugEventSink
  {
    private Quest.Toad.TreeList.ToadTreeList treeBreakpoints;
    private DevExpress.XtraTreeList.Columns.TreeListColumn colProcedure;
    private DevExpress.XtraTreeList.Columns.TreeListColumn colLine;
    private DevExpress.XtraTreeList.Columns.TreeListColumn colCondition;
    private DevExpress.XtraTreeList.Columns.TreeListColumn colPass;
    private DevExpress.XtraBars.BarManager barManager;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.PopupMenu popBreakpoints;
    private DevExpress.XtraBars.BarButtonItem bbiDelete;
    private DevExpress.XtraBars.BarButtonItem bbiProperties;
    private DevExpress.XtraBars.BarButtonItem bbiAddBreakpoint;
    private System.ComponentModel.Container components;

    /// <summary>
    /// InitializeComponent must run first because it creates treeBreakpoints, which
    /// refreshBreakpoints fills.
    /// </summary>
    public BreakpointsControl()
    {
      InitializeComponent();

      NotificationManager.AddSubscriber(this);
      refreshBreakpoints();
    }

    /// <summary>
    /// Unsubscribing here stops notifications from reaching the control after it is disposed.
    /// </summary>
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

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BreakpointsControl));
      this.treeBreakpoints = new Quest.Toad.TreeList.ToadTreeList();
      this.colProcedure = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.colLine = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.colCondition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.colPass = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.barManager = new DevExpress.XtraBars.BarManager();
      this.popBreakpoints = new DevExpress.XtraBars.PopupMenu();
      this.bbiAddBreakpoint = new DevExpress.XtraBars.BarButtonItem();
      this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
      this.bbiProperties = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      ((System.ComponentModel.ISupportInitialize)(this.treeBreakpoints)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popBreakpoints)).BeginInit();
      this.SuspendLayout();
      // 
      // treeBreakpoints
      // 
      this.treeBreakpoints.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colProcedure,
            this.colLine,
            this.colCondition,
            this.colPass});
      resources.ApplyResources(this.treeBreakpoints, "treeBreakpoints");
      this.helpTopicProvider.SetHelpFile(this.treeBreakpoints, "");
      this.helpTopicProvider.SetHelpTopic(this.treeBreakpoints, "Debugger\\Set_Breakpoints.htm");
      this.treeBreakpoints.Name = "treeBreakpoints";
      this.treeBreakpoints.OptionsBehavior.Editable = false;
      this.treeBreakpoints.OptionsView.AutoWidth = false;
      this.treeBreakpoints.OptionsView.ShowButtons = false;
      this.treeBreakpoints.OptionsView.ShowFocusedFrame = false;
      this.treeBreakpoints.OptionsView.ShowHorzLines = false;
      this.treeBreakpoints.OptionsView.ShowIndicator = false;
      this.treeBreakpoints.OptionsView.ShowRoot = false;
      this.treeBreakpoints.OptionsView.ShowVertLines = false;
      this.barManager.SetPopupContextMenu(this.treeBreakpoints, this.popBreakpoints);
      this.treeBreakpoints.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
      // 
      // colProcedure
      // 
      resources.ApplyResources(this.colProcedure, "colProcedure");
      this.colProcedure.Name = "colProcedure";
      // 
      // colLine
      // 
      resources.ApplyResources(this.colLine, "colLine");
      this.colLine.Name = "colLine";
      // 
      // colCondition
      // 
      resources.ApplyResources(this.colCondition, "colCondition");
      this.colCondition.Name = "colCondition";
      // 
      // colPass
      // 
      resources.ApplyResources(this.colPass, "colPass");
      this.colPass.Name = "colPass";
      // 
      // barManager
      // 
      this.barManager.DockControls.Add(this.barDockControlTop);
      this.barManager.DockControls.Add(this.barDockControlBottom);
      this.barManager.DockControls.Add(this.barDockControlLeft);
      this.barManager.DockControls.Add(this.barDockControlRight);
      this.barManager.Form = this;
      this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiAddBreakpoint,
            this.bbiDelete,
            this.bbiProperties});
      this.barManager.MaxItemId = 3;
      // 
      // popBreakpoints
      // 
      this.popBreakpoints.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddBreakpoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiProperties, true)});
      this.popBreakpoints.Manager = this.barManager;
      this.popBreakpoints.Name = "popBreakpoints";
      this.popBreakpoints.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popBreakpoints_BeforePopup);
      // 
      // bbiAddBreakpoint
      // 
      resources.ApplyResources(this.bbiAddBreakpoint, "bbiAddBreakpoint");
      this.bbiAddBreakpoint.Id = 2;
      this.bbiAddBreakpoint.Name = "bbiAddBreakpoint";
      this.bbiAddBreakpoint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddBreakpoint_ItemClick);
      // 
      // bbiDelete
      // 
      resources.ApplyResources(this.bbiDelete, "bbiDelete");
      this.bbiDelete.Id = 0;
      this.bbiDelete.ImageIndex = 7;
      this.bbiDelete.Name = "bbiDelete";
      this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDelete_ItemClick);
      // 
      // bbiProperties
      // 
      resources.ApplyResources(this.bbiProperties, "bbiProperties");
      this.bbiProperties.Id = 1;
      this.bbiProperties.Name = "bbiProperties";
      this.bbiProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiProperties_ItemClick);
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
      // BreakpointsControl
      // 
      this.Controls.Add(this.treeBreakpoints);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "Debugger\\Breakpoints.htm");
      this.Name = "BreakpointsControl";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.treeBreakpoints)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popBreakpoints)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Rebuilds every row from DebugClient.GetBreakpoints. A breakpoint in a script whose
    /// FileNameOrId is not a rooted path is kept only if an open document's Id string equals that
    /// value. For example, "12" with no document whose Id is 12 is dropped. Dropped breakpoints are
    /// removed from DebugClient after the loop and the update block finish.
    /// </summary>
    private void refreshBreakpoints()
    {
      List<Breakpoint> deletedBps = new List<Breakpoint>();
      // EndUpdate sits in finally so the tree resumes redrawing even if filling it throws.
      treeBreakpoints.BeginUpdate();
      try
      {
        treeBreakpoints.Nodes.Clear();

        foreach (Breakpoint bp in DebugClient.GetBreakpoints())
        {
          Db.ScriptDebugger.ScriptTrl script = bp.Location.CodeTrl as Db.ScriptDebugger.ScriptTrl;
          // A rooted path is a file on disk, and such breakpoints are always listed.
          if (script != null && !System.IO.Path.IsPathRooted(script.FileNameOrId))
          {
            // a script (view) from database: check its still open!
            bool open = false;
            foreach (Gui.DocumentForm doc in Util.Global.MainForm.Documents)
              if (doc.Id.ToString() == script.FileNameOrId)
              {
                open = true;
                break;
              }

            if (open)
              addBreakpoint(bp);
            else
              deletedBps.Add(bp);
          }
          else
            // a local view
            addBreakpoint(bp);
        }

        // Focusing the first row enables Delete and Properties in the popup straight away.
        if (treeBreakpoints.Nodes.Count > 0)
          treeBreakpoints.FocusedNode = treeBreakpoints.Nodes[0];
      }
      finally
      {
        treeBreakpoints.EndUpdate();
      }

      // those views left open form their opening DB has been closed
      foreach (Breakpoint bp in deletedBps)
        DebugClient.RemoveBreakpoint(bp);
    }

    /// <summary>
    /// The value order matches the column order: procedure, line, condition, pass.
    /// </summary>
    private void addBreakpoint(Breakpoint bp)
    {
      TreeListNode node = treeBreakpoints.AppendNode(new object[] { bp.Location.ToString(), bp.Location.Line, bp.ConditionExpression, bp.Count }, null);
      node.Tag = bp;
    }

    /// <summary>
    /// Node-iterator operation that records the first node whose Tag equals the breakpoint.
    /// CanContinueIteration returns false once a node is found, which ends the walk.
    /// </summary>
    sealed class TreeListFindBreakpointOperation : TreeListOperation
    {
      Breakpoint bp;
      TreeListNode node;
      
      public TreeListFindBreakpointOperation(Breakpoint bp)
      {
        this.bp = bp;
      }

      public override void Execute(TreeListNode node)
      {
        if (node.Tag is Breakpoint && ((Breakpoint)node.Tag).Equals(bp))
          this.node = node;
      }

      public override bool CanContinueIteration(TreeListNode node)
      {
        return this.node == null;
      }

      public TreeListNode Node { get { return node; } }
    }

    /// <summary>
    /// Returns null when no row shows the breakpoint, for example a temporary one.
    /// </summary>
    private TreeListNode nodeOfBreakpoint(Breakpoint bp)
    {
      TreeListFindBreakpointOperation op = new TreeListFindBreakpointOperation(bp);
      treeBreakpoints.NodesIterator.DoOperation(op);
      return op.Node;
    }

    private void removeBreakpoint(Breakpoint bp)
    {
      TreeListNode node = nodeOfBreakpoint(bp);
      if (node != null)
        treeBreakpoints.Nodes.Remove(node);
    }

    /// <summary>
    /// Updates the existing row's cells in place rather than re-creating the row.
    /// </summary>
    private void refreshBreakpoint(Breakpoint bp)
    {
      TreeListNode node = nodeOfBreakpoint(bp);
      if (node != null)
      {
        node.SetValue(colProcedure, bp.Location.ToString());
        node.SetValue(colLine, bp.Location.Line);
        node.SetValue(colCondition, bp.ConditionExpression);
        node.SetValue(colPass, bp.Count);
      }
    }

    #region IDebugEventSink Members
    public void WatchAdded(object sender, Watch args) { }
    public void WatchRemoved(object sender, Watch args) { }
    public void WatchChanged(object sender, Watch args) { }

    public void DefaultContextChanged(object sender, EventArgs args) { }

    /// <summary>
    /// Temporary breakpoints get no row, so later remove or change events for them find no node and
    /// do nothing.
    /// </summary>
    public void BreakpointAdded(object sender, Breakpoint args)
    {
      if (!args.Temporary)
        addBreakpoint(args);
    }
    public void BreakpointRemoved(object sender, Breakpoint args) { removeBreakpoint(args); }
    public void BreakpointChanged(object sender, BreakpointChangedArgs args) { refreshBreakpoint(args.Breakpoint); }

    public void DebugStarted(object sender, DebugStart args) { }
    public void DebugStop(object sender, DebugExecutionArgs args) { }
    public void DebugContinue(object sender, DebugExecutionArgs args) { }
    public void DebugEnded(object sender, ConnectionEventArgs args) { }
    #endregion

    /// <summary>
    /// Delete and Properties are enabled only when a row is focused, which lets their handlers read
    /// FocusedNode.Tag without a null check.
    /// </summary>
    private void popBreakpoints_BeforePopup(object sender, CancelEventArgs e)
    {
      bbiDelete.Enabled = treeBreakpoints.FocusedNode != null;
      bbiProperties.Enabled = treeBreakpoints.FocusedNode != null;
    }

    /// <summary>
    /// On OK, the old breakpoint is removed and the form's breakpoint is added through DebugClient.
    /// The form is disposed whichever button closes it.
    /// </summary>
    private void bbiProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      BreakpointPropertiesForm form = new BreakpointPropertiesForm();
      Breakpoint oldBp = (Breakpoint)treeBreakpoints.FocusedNode.Tag;
      form.Breakpoint = oldBp;
      DialogResult res = form.ShowDialog(Global.MainForm);
      if (res == DialogResult.OK)
      {
        DebugClient.RemoveBreakpoint(oldBp);
        DebugClient.AddBreakpoint(form.Breakpoint);
      }
      
      form.Dispose();
    }

    private void bbiAddBreakpoint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      BreakpointPropertiesForm form = new BreakpointPropertiesForm();
      DialogResult res = form.ShowDialog(Global.MainForm);
      if (res == DialogResult.OK)
        DebugClient.AddBreakpoint(form.Breakpoint);

      form.Dispose();
    }

    /// <summary>
    /// No row is removed here; rows leave the tree only through removeBreakpoint on the
    /// BreakpointRemoved event.
    /// </summary>
    private void bbiDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      DebugClient.RemoveBreakpoint((Breakpoint)treeBreakpoints.FocusedNode.Tag);
    }
  }
}
