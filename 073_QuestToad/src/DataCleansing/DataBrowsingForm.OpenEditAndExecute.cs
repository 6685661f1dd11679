/*
 * Runs a SQL query in the background, loads the rows into a read-only grid and passes them through
 * a CleansingEngine whose ordered list of CleansingAction objects is shown in a tree beside the
 * grid. The static entry points create the form, register it with the main window and assign Sql.
 * That starts a ToadDataAdapter fill, and results come back through adapter events;
 * exeAdapter_Done loads the fetched table into SourceData and starts reloadThread. Undo and redo
 * swap whole action lists from historyList at historyMarker, which must stay a valid index into
 * it. Copy, paste, undo and redo act on the action tree only while it has focus; otherwise the
 * base document handles them.
 */
using System;
using Quest.Toad.Visualization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.Dock;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.ActionManagement;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grid;
using Quest.Toad.ImportExport;
using Quest.Toad.MasterDetail;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using DevExpress.XtraTreeList;
using Quest.Toad.Trl;
using Quest.FastData;

namespace Quest.Toad.DataCleansing
{
  public partial class DataBrowsingForm : ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
  {
    /// <summary>
    /// Its count sets the size of the value buffer built for each row when exeAdapter_Done appends
    /// batch rows to the grid.
    /// </summary>
    private List<string> columns = new List<string>();

    /// <summary>
    /// Holds the actions DoCopy took from the tree selection; each DoPaste inserts its whole
    /// contents again, so pasting twice adds the actions twice.
    /// </summary>
    private List<CleansingAction> copyBin = new List<CleansingAction>();

    private int actionHit = -1;
    /// <summary>
    /// Last SQL loaded into the grid by SetSourceData or SetOriginalData; DoExecute puts it back
    /// into the editor when the editor is empty.
    /// </summary>
    private string currentQuery = string.Empty;

    #region Undo and Redo

    /// <summary>
    /// history[0] is the initial state.
    /// Each new item will be concatenated after.
    /// The last item is the end state
    /// </summary>
    private List<CleansingAction[]> historyList = new List<CleansingAction[]>();
    #endregion

    /// <summary>
    /// The engine is created before any Connection assignment because the Connection setter reads
    /// engine.Connection. The constructor seeds historyList with the engine's starting action list
    /// at historyMarker 0.
    /// </summary>
    public DataBrowsingForm()
    {
      ActionEntry action = ActionManager.GetActionByName("DataCleansing.DataBrowsing");
      Guid = action.Guid;
      InitializeComponent();
      DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Understand;
      Caption = Global.GetString(typeof(CleansingForm), "Data Browser");
      progressBarControl1.Properties.Stopped = true;
      ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Processing rule(s). Please wait...");

      helpTopicProvider.SetHelpTopic(this, "Data_Grid/Browse_Data.htm");   

      // Create the engine (need a connection reference)
      engine = new CleansingEngine((Connection)Connection);
      // Any change to the engine's action list calls UpdateActionMap, so the tree follows the
      // engine without each caller refreshing it.
      engine.actionListChanged += UpdateActionMap;

      // Setup form attributes
      CanSaveFileAs = true;
      CanSaveFile = true;
      IsModified = false;

      // Cached cast of the grid's view, used for every header, mouse and cell-style hook below.
      gridView = (GridView)outputGrid.GridView;

      // Let Editor Control know what connection it will use
      editorControl.Editor.Text = string.Empty;
      editorControl.Connection = Connection;

      // Hook up listeners
      editorControl.Enter += editorControl_Enter;

      gridView.CustomDrawColumnHeader += DataBrowsingForm_CustomDrawBandHeader;
      gridView.MouseUp += DataBrowsingForm_MouseUp;
      gridView.OptionsView.ColumnAutoWidth = false;  

      gridView.RowCellStyle += gridView_RowCellStyle;

      outputGrid.PopupMenu.BeforePopup += PopupMenu_BeforePopup;

      toadTreeList1.ColumnsImageList = Global.ImageList;

      toadTreeList1.DoubleClick += toadTreeList1_Click;
      toadTreeList1.OptionsView.ShowColumns = true;
      toadTreeList1.HorzScrollVisibility = DevExpress.XtraTreeList.ScrollVisibility.Auto;

      toadTreeList1.ToolTipController = toolTip;
      toolTip.GetActiveObjectInfo += toolTip_GetActiveObjectInfo;

      toolWindow1.State = ToolWindowState.Docked;
      toolWindow1.CanClose = DefaultableBoolean.False;

      // ForceReadAll starts true and is reset in exeAdapter_Done's finally block; ReadAllRows lets
      // the form react when the grid asks for the remaining rows.
      outputGrid.ForceReadAll = true;
      outputGrid.ReadAllRows += outputGrid_ReadAllRows;
      gridView.OptionsCustomization.AllowFilter = false;
      outputGrid.DisposeOldSource = true;
      outputGrid.ShowNavigatorPanel = SettingOverride.Off;
      outputGrid.SetReadOnlyGridForce();
      gridView.OptionsMenu.ShowAutoFilterRowItem = false;

      duplicatesGrid.Height = 75;
      panelduplicates.Height = 100;

      // Second tree column, captioned Description, placed at visible index 1.
      TreeListColumn moreCol = new TreeListColumn();
      moreCol.Caption = "Description";
      moreCol.FieldName = "treeListColumn2";
      moreCol.Name = "treeListColumn2";
      moreCol.OptionsColumn.AllowMoveToCustomizationForm = false;
      moreCol.OptionsColumn.AllowSize = true;
      moreCol.OptionsColumn.AllowSort = false;
      moreCol.OptionsColumn.ShowInCustomizationForm = false;
      moreCol.Visible = true;
      moreCol.VisibleIndex = 1;

      this.toadTreeList1.Columns.AddRange(new TreeListColumn[] {
					moreCol
      });
      toadTreeList1.OptionsView.AutoWidth = false;

      // DND
      toadTreeList1.HorzScrollVisibility = DevExpress.XtraTreeList.ScrollVisibility.Auto;

      toadTreeList1.KeyDown += toadTreeList1_KeyDown;
      toadTreeList1.OptionsBehavior.DragNodes = true;
      toadTreeList1.OptionsSelection.MultiSelect = true;
      toadTreeList1.DragDrop += new System.Windows.Forms.DragEventHandler(toadTreeList1_DragDrop);
      toadTreeList1.DragOver += new System.Windows.Forms.DragEventHandler(toadTreeList1_DragOver);

      CanCopy = true;
      CanPaste = true;

      // Entry 0 is the state undo cannot go past.
      historyList.Add(engine.ActionsList.ToArray());

      historyMarker = 0;

      CanUndo = true;
      CanRedo = true;

      ConnectionChanged += this.DataBrowsingForm_ConnectionChanged;

      toadTreeList1.OptionsView.ShowCheckBoxes = true;
      toadTreeList1.CustomDrawNodeCheckBox += toadTreeList1_CustomDrawNodeCheckBox;
      toadTreeList1.AfterCheckNode += toadTreeList1_AfterCheckNode;

      toadTreeList1.OptionsView.ShowRoot = false;

      // Hides one built-in grid toolbar item, looked up by its numeric id.
      outputGrid.BarManager.Items.FindById(58).Visibility = BarItemVisibility.Never;

      // Six extra grid context-menu commands follow, each with its own click handler.
      DevExpress.XtraBars.BarButtonItem findReplaceButton = new DevExpress.XtraBars.BarButtonItem();
      findReplaceButton.Caption = "Find and Replace";
      findReplaceButton.Name = "Find and Replace";
      findReplaceButton.ImageIndex = 10;
      findReplaceButton.ItemClick += findReplaceButton_ItemClick;

      DevExpress.XtraBars.BarButtonItem filterButton = new DevExpress.XtraBars.BarButtonItem();
      filterButton.Caption = "Filter Data";
      filterButton.Name = "Filter Data";
      filterButton.ImageIndex = 139;
      filterButton.ItemClick += filterButton_ItemClick;

      DevExpress.XtraBars.BarButtonItem calcButton = new DevExpress.XtraBars.BarButtonItem();
      calcButton.Caption = "Calculate Column";
      calcButton.Name = "Calculate Column";
      calcButton.ImageIndex = 109;
      calcButton.ItemClick += calcButton_ItemClick;

      DevExpress.XtraBars.BarButtonItem groupButton = new DevExpress.XtraBars.BarButtonItem();
      groupButton.Caption = "Group Column";
      groupButton.Name = "Group Column";
      groupButton.ImageIndex = 202;
      groupButton.ItemClick += groupButton_ItemClick;

      DevExpress.XtraBars.BarButtonItem dupeButton = new DevExpress.XtraBars.BarButtonItem();
      dupeButton.Caption = "Find Duplicates";
      dupeButton.Name = "Find Duplicates";
      dupeButton.ImageIndex = 191;
      dupeButton.ItemClick += dupeButton_ItemClick;

      DevExpress.XtraBars.BarButtonItem histoButton = new DevExpress.XtraBars.BarButtonItem();
      histoButton.Caption = "Column Histogram";
      histoButton.Name = "Column Histogram";
      histoButton.ImageIndex = 698;
      histoButton.ItemClick += histoButton_ItemClick;

      // Each button goes before the link at index n, which after n earlier inserts is still the
      // first original link. The result is these six buttons, in this order, at the top of the
      // menu.
      outputGrid.PopupMenu.InsertItem(outputGrid.PopupMenu.ItemLinks[0], findReplaceButton);
      outputGrid.PopupMenu.InsertItem(outputGrid.PopupMenu.ItemLinks[1], filterButton);
      outputGrid.PopupMenu.InsertItem(outputGrid.PopupMenu.ItemLinks[2], calcButton);
      outputGrid.PopupMenu.InsertItem(outputGrid.PopupMenu.ItemLinks[3], groupButton);
      outputGrid.PopupMenu.InsertItem(outputGrid.PopupMenu.ItemLinks[4], dupeButton);
      outputGrid.PopupMenu.InsertItem(outputGrid.PopupMenu.ItemLinks[5], histoButton);

      outputGrid.ShowContextMenu = true;

      SqlVisible = false;
      DupeVisible = false;

      toadTreeList1.SelectImageList = Global.ImageList;
    }

    /// <summary>
    /// Adds the form to the main window before returning; callers then assign Sql, which starts the
    /// query.
    /// </summary>
    public static DataBrowsingForm NewDataBrowsingForm()
    {
      DataBrowsingForm form = new DataBrowsingForm();
      Global.MainForm.AddDocument(form);
      return form;
    }

    /// <summary>
    /// DataSource must be a FastTable with an "SQL" extended property, or the cast or lookup
    /// throws. Its rows are not reused; the stored SQL runs again.
    /// </summary>
    public static DataBrowsingForm NewDataBrowsingForm(object DataSource)
    {
      DataBrowsingForm form = NewDataBrowsingForm();
      form.Sql = ((FastTable)DataSource).ExtendedProperties["SQL"].ToString();
      return form;
    }

    /// <summary>
    /// Same as the factory above but returns nothing; the form lives on in the main window.
    /// </summary>
    public static void BrowseData(FastTable DataSource)
    {
      DataBrowsingForm form = NewDataBrowsingForm();
      form.Sql = DataSource.ExtendedProperties["SQL"].ToString();
    }

    /// <summary>
    /// True only when the trl's connection has a non-empty DatabaseTypeName equal to the one name
    /// checked here and the parser type is SNAPSHOT or DATASET. A null trl, a connection that is
    /// not a Connection, or a missing or empty type name all give false.
    /// </summary>
    static bool IsSupportedTrl(ITrl trl)
    {
      bool retVal = false;
      if (trl != null)
      {
        ITrlParser parser = trl.Parser;
        Connection conn = trl.Connection as Connection;
        if (conn != null && conn.ExtendedProperties.ContainsKey("DatabaseTypeName"))
        {
          string typeName = conn.ExtendedProperties["DatabaseTypeName"];
          if (!string.IsNullOrEmpty(typeName))
          {
            retVal = typeName.Equals("TeamServer") && (parser.Type.Equals("SNAPSHOT") || parser.Type.Equals("DATASET"));            
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// We are using the callback method signature of ToadWorkspaceTree as an event handler, so 
    /// that we can unit test it without having a UI to work with.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="trls"></param>
    public static void goToBrowseData(object sender, ITrl[] trls)
    {
      // Only the first trl decides whether browsing is allowed, so an empty array throws here; the
      // select statement is still built from every trl in the array.
      ITrlParser parser = trls[0].Parser;
      if( parser.Type == "TABLE" || parser.Type == "VIEW" || IsSupportedTrl(trls[0]))
      {
        DataBrowsingForm form = NewDataBrowsingForm();
        StringBuilder sb = new StringBuilder();
        BrowserCallbackActions.GenerateSelectStatement(sb, trls);
        string sql = sb.ToString();
        sql = sql.Trim();
        // One trailing semicolon is removed after trimming, so "SELECT * FROM T; " becomes "SELECT
        // * FROM T" before it is handed to the adapter.
        if(sql.EndsWith(";")) sql = sql.Substring(0, sql.Length - 1);
        form.Sql = sql;
      }
    }

    /// <summary>
    /// The form is added to the main window only after feedSql starts without error; on failure it
    /// is disposed and the exception rethrown, so no empty document remains. Connection is assigned
    /// before feedSql because feedSql reads it.
    /// </summary>
    public static void BrowseTabular()
    {
      using (AddSQLForTableDialog dialog = new AddSQLForTableDialog(null))
      {
        dialog.AllowHeterogeneous = true;
        dialog.Title = "Please provide SQL statement";
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          dialog.PromptForBinds = false;
          DataBrowsingForm form = new DataBrowsingForm();
          form.Connection = dialog.Connection;
          try
          {
            form.feedSql(dialog.Sql, dialog.Parms);
          }
          catch (Exception)
          {
            form.Dispose();
            throw;
          }
          Global.MainForm.AddDocument(form);
        }
      }
    }

    /// <summary>
    /// Creates and shows a form, then runs the given SQL through the Sql setter.
    /// </summary>
    public static void BrowseData(string sql)
    {
      DataBrowsingForm form = NewDataBrowsingForm();
      form.Sql = sql;
    }

    /// <summary>
    /// Allows text editing undo or the application to perform the native undo command.
    /// If a method is to be called, then we do an additional verification if a new set of rule clean
    /// events must be set.
    /// Because the timespan to set the clean rules may take some time, we do this in background.
    /// </summary>
    public override void DoUndo()
    {
      // With three history entries and the marker at 2, undo moves to 1 and loads entry 1's
      // actions. At marker 0 nothing changes. The postReload handler clears et, eu and inUndoRedo
      // once the background reload finishes.
      if(toadTreeList1.Focused)
      {
        inUndoRedo = true;
        if (historyMarker > 0)
        {
          historyMarker--;
          engine.ActionsList.Clear();
          engine.ActionsList.AddRange(historyList[historyMarker]);
          postReload += delegate { this.et = null;this.eu = null; this.inUndoRedo = false; };
          Thread action = new Thread(reloadThread);
          action.Start();
        }
      }
      else
      {
        base.DoUndo();
      }
    }

    /// <summary>
    /// Allows text editing redo or the application to perform the native redo command.
    /// If a method is to be called, then we do an additional verification if a new set of rule clean
    /// events must be set.
    /// Because the timespan to set the clean rules may take some time, we do this in background.
    /// </summary>
    public override void DoRedo()
    {
      if(toadTreeList1.Focused)
      {
        inUndoRedo = true;
        // The bound keeps the marker on the last entry; with three entries, redo works only from
        // markers 0 and 1. UpdateActionMap runs here before the reload thread starts.
        if (historyMarker < historyList.Count - 1)
        {
          //No state saving needed because we didn't modify data
          //set the marker and move stuff around

          historyMarker++;
          engine.ActionsList.Clear();
          engine.ActionsList.AddRange(historyList[historyMarker]);
          UpdateActionMap();
          postReload += delegate { this.et = null; this.eu = null; this.inUndoRedo = false; };
          Thread action = new Thread(reloadThread);
          action.Start();
        }
      }
      else
      {
        base.DoRedo();
      }
    }
    /// <summary>
    /// Each selected node's Tag must be a CleansingAction or the cast throws. The bin is cleared
    /// first, so a copy replaces the previous one instead of adding to it.
    /// </summary>
    public override void DoCopy()
    {
      if(toadTreeList1.Focused)
      {
        copyBin.Clear();
        foreach (TreeListNode t in this.toadTreeList1.Selection)
        {
          copyBin.Add((CleansingAction)t.Tag);
        }
      }
      else
        base.DoCopy();
    }

    public override void DoPaste()
    {
      if(toadTreeList1.Focused)
      {
        // Pasted actions go right after the last selected node, or at the end when no node is
        // selected.
        int selected = this.toadTreeList1.Selection.Count > 0 ? engine.ActionsList.IndexOf((CleansingAction)this.toadTreeList1.Selection[this.toadTreeList1.Selection.Count - 1].Tag) : engine.ActionsList.Count - 1;
        // If the last selected action is at index 2, the paste goes in at 3. With four actions and
        // no selection, Count - 1 is 3 and the increment gives 4, the end of the list.
        selected++;
        if (copyBin.Count != 0)
        {
          engine.ActionsList.InsertRange(selected, copyBin);
          // Clearing et before the reload means no earlier completion delegate is kept for this
          // reload.
          et = null;
          Thread thr = new Thread(reloadThread);
          thr.Start();
        }
      }
      else
        base.DoPaste();
    }

    private bool sqlVisible = true;
    private bool dupeVisible = true;

    /// <summary>
    /// Write-only. It fills the editor, takes a query connection, switches schema on
    /// non-heterogeneous connections and collects bind values with Global.StatementParameters. It
    /// then starts a background fill whose outcome arrives through the subscribed events. The
    /// connection is released here only if setup throws; after a successful start it stays held for
    /// the fill.
    /// </summary>
    public string Sql
    {
      set
      {
        editorControl.Editor.Text = value;
        // Prepare and execute the sql statement
        Connection conn = (Connection)Connection;
        IDbConnection sqlConn = conn.Db(ConnectionType.Query);
        try
        {
          if (!conn.Capabilities.Heterogeneous)
            conn.ChangeSchema(sqlConn, engine.CurrentSchema);
          object[] parms = Global.StatementParameters(conn, editorControl.Editor.Text);
          ToadDataAdapter adapter = conn.AdapterSpecialExecute(sqlConn, editorControl.Editor.Text, parms);
          
          // Reading two rows past the fetch size lets sqlAdapter_PrePostProcess and
          // exeAdapter_Done tell an exclusive-lock pause apart from a plain full fetch; with a
          // fetch size of 500 the adapter reads up to 502.
          if(conn.Capabilities.ExclusiveReadLock)
            adapter.ReadRows = Global.Settings.InitialQueryFetch + 2;
          else
            adapter.ReadRows = Global.Settings.InitialQueryFetch;

          CommandResult result = new CommandResult();
          adapter.SchemaReady += sqlAdapter_SchemaReady;
          adapter.PausingRead += sqlAdapter_PausingRead;
          adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler(sqlAdapter_PrePostProcess);
          adapter.Done += sqlAdapter_Done;
          adapter.FillBackground(new FastTable(true), result);
        }
        catch (Exception e)
        {
          conn.Release(sqlConn);
          throw e;
        }
      }
    }

    /// <summary>
    /// On an exclusive-read-lock connection, when the table holds exactly InitialQueryFetch rows,
    /// the data is dropped, the pause flag is set and the adapter is cancelled; exeAdapter_Done
    /// treats that cancel as success. On other connections it unsubscribes and clears
    /// currentAdapter, so later calls do nothing. If currentAdapter is null it does nothing at all.
    /// </summary>
    void sqlAdapter_PrePostProcess(object sender, ToadDataAdapter.PrePostProcessArgs args)
    {
      if (currentAdapter != null && currentAdapter.Connection.Capabilities.ExclusiveReadLock && args.Table.Count == Global.Settings.InitialQueryFetch)
      {
        args.Data = null;
        isPausedForExclusiveReadlock = true;
        currentAdapter.Cancel();
      }
      else if (currentAdapter != null && !currentAdapter.Connection.Capabilities.ExclusiveReadLock)
      {
        currentAdapter.PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(sqlAdapter_PrePostProcess);
        currentAdapter = null;
      }
    }

    /// <summary>
    /// this is identical to the property setter Sql, except that
    /// if the SQL contains bind parameters, which in this method
    /// are specified as explicit first class values or parameters,
    /// it doesn't prompt the user to enter values for them.
    /// this helps with deserialization of a BrowseData window from disk.
    /// </summary>
    /// <param name="sql"></param>
    /// <param name="parms"></param>
    private void feedSql(string sql, Object[] parms)
    {
      // Unlike the Sql setter, the bind values come from the caller rather than from
      // Global.StatementParameters.
      editorControl.Editor.Text = sql;
      Connection conn = (Connection)Connection;
      IDbConnection sqlConn = conn.Db(ConnectionType.Query);
      try
      {
        if (!conn.Capabilities.Heterogeneous)
          conn.ChangeSchema(sqlConn, engine.CurrentSchema);
        ToadDataAdapter adapter = conn.AdapterSpecialExecute(sqlConn, editorControl.Editor.Text, parms);

        if (conn.Capabilities.ExclusiveReadLock)
          adapter.ReadRows = Global.Settings.InitialQueryFetch + 2;
        else
          adapter.ReadRows = Global.Settings.InitialQueryFetch;

        CommandResult result = new CommandResult();
        adapter.SchemaReady += sqlAdapter_SchemaReady;
        adapter.PausingRead += sqlAdapter_PausingRead;
        adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler(sqlAdapter_PrePostProcess);
        adapter.Done += sqlAdapter_Done;
        adapter.FillBackground(new FastTable(true), result);
      }
      catch (Exception e)
      {
        conn.Release(sqlConn);
        throw e;
      }

    }

    /// <summary>
    /// Programatically set the DataSource.
    /// </summary>
    public object SourceData
    {
      // The getter returns whatever the grid is bound to, which may differ from the table given to
      // the setter.
      get
      {
        return outputGrid.DataSource;
      }

      set
      {
        // The input table is assigned while the engine's Limiter is off, then Limiter is turned
        // back on. The value must be a FastTable or the cast throws.
        engine.Limiter = false;
        engine.InputTable = (FastTable)value;
        engine.Limiter = true;
        SetSourceData();
      }
    }

    #region SetSourceData
    /// <summary>
    /// Binds the grid to the engine's input table, copies engine.SQL into the editor and
    /// currentQuery, and marks the document modified unless it is being opened. The header panel
    /// height becomes 50 whenever the grid has any columns.
    /// </summary>
    private void SetSourceData()
    {
      outputGrid.Connection = Connection;
      outputGrid.DataSource = engine.GetInputTable();
      editorControl.Editor.Text = engine.SQL;
      currentQuery = engine.SQL;
      SqlVisible = false;
      SetColumns();

      if (!isOpening)
      {
        IsModified = true;
      }
      for (int i = 0; i < gridView.Columns.Count;  i++)
      {
        gridView.ColumnPanelRowHeight = 50;
      }
     
    }
    #endregion

    #region SetOriginalData
    /// <summary>
    /// Identical to SetSourceData except that the grid is bound to engine.GetOriginalTable()
    /// instead of the input table.
    /// </summary>
    private void SetOriginalData()
    {
      outputGrid.Connection = Connection;
      outputGrid.DataSource = engine.GetOriginalTable();
      editorControl.Editor.Text = engine.SQL;
      currentQuery = engine.SQL;
      SqlVisible = false;
      SetColumns();

      if (!isOpening)
      {
        IsModified = true;
      }

      for (int i = 0; i < gridView.Columns.Count; i++)
      {
        gridView.ColumnPanelRowHeight = 50;
      }
      
    }
    #endregion

    #region UpdateStatus
    /// <summary>
    /// Refresh is always available on this document.
    /// </summary>
    public override void UpdateStatus()
    {
      CanRefresh = true;
    }
    #endregion

    #region Execute()
    /// <summary>
    /// Sets an adapter to get a FastTable in the background.  Prior to
    /// this is sets up the SQL query to fill the adapter.
    /// </summary>
    public void DoExecute()
    {
      // An empty editor is checked before a connection is taken, so that path has nothing to
      // release. It restores currentQuery to the editor and throws an InformationException.
      if (!string.IsNullOrEmpty(editorControl.Editor.Text))
      {
        Connection conn = (Connection)Connection;
        IDbConnection sqlConn = conn.Db(ConnectionType.Query);

        // When doNotRefreshSchema is false the schema always comes from conn.LastSchema. When it
        // is true, the current schema is kept unless it is empty. The flag is reset right after,
        // so it affects one execution only.
        if (!doNotRefreshSchema || (doNotRefreshSchema && engine.CurrentSchema == string.Empty))
          engine.CurrentSchema = conn.LastSchema;
        doNotRefreshSchema = false;

        try
        {
          if (!conn.Capabilities.Heterogeneous)
            conn.ChangeSchema(sqlConn, engine.CurrentSchema);
          object[] parms = Global.StatementParameters(conn, editorControl.Editor.Text);
          ToadDataAdapter adapter = conn.AdapterSpecialExecute(sqlConn, editorControl.Editor.Text, parms);
          
          if(conn.Capabilities.ExclusiveReadLock)
            adapter.ReadRows = Global.Settings.InitialQueryFetch + 2;
          else
            adapter.ReadRows = Global.Settings.InitialQueryFetch;

          CommandResult result = new CommandResult();
          adapter.SchemaReady += sqlAdapter_SchemaReady;
          // The setup matches the Sql setter except that batch pauses and completion go to the exe
          // handlers rather than the sql ones.
          adapter.PausingRead += exeAdapter_PausingRead;
          adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler(sqlAdapter_PrePostProcess);
          adapter.Done += exeAdapter_Done;
          adapter.FillBackground(new FastTable(true), result);
        }
        catch (Exception e)
        {
          conn.Release(sqlConn);
          throw e;
        }
      }
      else
      {
        editorControl.Editor.Text = currentQuery;
        throw new InformationException("Please enter in a valid query");
      }
    }
    #endregion Execute()

    #region Connection
    public override IConnection Connection
    {
      get
      {
        return base.Connection;
      }
      // The engine and editor are updated only when they differ from the new value. The editor is
      // skipped once the form is disposed.
      set
      {
        base.Connection = value;
        if (engine.Connection != value)
        {
          engine.Connection = (Connection)value;
        }

        if (editorControl.Connection != this.Connection && !IsDisposed)
        {
          editorControl.Connection = this.Connection;
        }
      }
    }
    #endregion

    /// <summary>
    /// Quick export uses the engine's input table, not the grid's bound source.
    /// </summary>
    public FastTable GetQuickExportTable()
    {
      return engine.InputTable;
    }

    /// <summary>
    /// The export descriptor is rebuilt from the engine's schema, SQL and connection on each call.
    /// </summary>
    public QueryTrl GetQuickExportTrl()
    {
      return new QueryTrl(engine.CurrentSchema, engine.SQL, engine.Connection);
    }

    #region exeAdapter_Done
    /// <summary>
    /// Completion handler for DoExecute's fill. It first detaches its own handlers from the
    /// adapter. It processes results only for a live form whose adapter finished or was cancelled
    /// by an exclusive-lock pause. In the finally block it always releases the database connection
    /// and resets the pause state.
    /// </summary>
    private void exeAdapter_Done(object sender, EventArgs e)
    {
      // Get adapter and remove this handler
      ToadDataAdapter adapter = (ToadDataAdapter)sender;

      adapter.SchemaReady -= sqlAdapter_SchemaReady;
      adapter.PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(sqlAdapter_PrePostProcess);
      adapter.PausingRead -= exeAdapter_PausingRead;
      adapter.Done -= exeAdapter_Done;

      try
      {
        if (!IsDisposed && (!adapter.Cancelled || isPausedForExclusiveReadlock))
        {

          // Any exception at this point, we should log (the finally block releases the connection)
          if (adapter.CommandResult.Exception != null)
          {
            // Rethrown from inside the try, so the finally block still releases the connection.
            throw adapter.CommandResult.Exception;
          }

          // No data container! Just echo.
          if (adapter.Tag == null)
          {
            if (!Global.BatchMode)
              ConfirmationForm.Show(Confirmations.NoResultSet, "No result set to show", "Query produced no result set.");
            else
              throw new InformationException("Query produced no result set.");
          }
          else if (adapter.RowsRead < Global.Settings.InitialQueryFetch || ((adapter.ReadRows == Global.Settings.InitialQueryFetch + 2 && adapter.RowsRead == Global.Settings.InitialQueryFetch) || isPausedForExclusiveReadlock))
          {
            //make sure the cleansing rules are in sync...
            CheckRuleValidity();
            FastTable ft = (FastTable)adapter.Tag;
            ft.ExtendedProperties["SQL"] = editorControl.Editor.Text;
            // Assigning SourceData hands the table to the engine and rebinds the grid through
            // SetSourceData.
            SourceData = ft;

            // Runs after the reload to clear et and eu and to end the opening state, so later
            // loads mark the document modified.
            et = delegate(object sender2, EventArgs e2) { eu = null; et = null; if (isOpening) isOpening = false; };
            postReload += et;
            Thread reload = new Thread(reloadThread);
            reload.Start();
          }
          else
          {
            // Process data through Cleansing Rules
            FastTable ft = (FastTable)adapter.Tag;
            foreach (FastRow r in ft.Rows)
            {
              // Each row's values go to the engine and then into a buffer of columns.Count slots.
              // The buffer is converted against the original table's types and appended to the
              // grid's current table as an accepted row.
              object[] parms = new object[columns.Count];
              engine.AddRows((object[])r.ItemArray, ft);
              r.ItemArray.CopyTo(parms, 0);
              ((FastTable)outputGrid.DataSource).AddRowAccepted(SystemDatatypeConversion.DatatypeLoadFastRow(engine.GetOriginalTable(), ft, parms));
            }
            // The batch table is emptied once its rows have been moved into the grid's table.
            ft.Clear();
          }
        }
      }
      finally
      {
        // The query connection is released only when the adapter has an underlying data adapter to
        // take it from.
        if (adapter.DbDataAdapter != null)
          adapter.Connection.Release(adapter.DbDataAdapter.SelectCommand.Connection);
        if (!IsDisposed)
        {
          outputGrid.ForceReadAll = false;
          outputGrid.PopupMenu.BeforePopup -= PopupMenu_BeforePopup_Hide;
        }
        // After a pause, ForceReadAll goes back to true so the grid will still ask for the rows
        // beyond the first fetch.
        if (isPausedForExclusiveReadlock)
        {
          outputGrid.ForceReadAll = true;
        }
        // Both are cleared so the next execution starts with no adapter tracked and no pause
        // pending.
        currentAdapter = null;
        isPausedForExclusiveReadlock = false;
      }
    }
    #endregion
  }
}
