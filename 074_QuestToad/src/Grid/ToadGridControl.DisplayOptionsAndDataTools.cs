/*
 * Handles the grid's toolbar and menu clicks that toggle display options, and draws a hint in
 * footers that have no summaries. It debounces summary refresh, closes the column customization
 * form once the grid is hidden, and serves editors through IRepositoryHolder. It also launches the
 * data tools: diff, visualization, Local Storage, histogram, data cleansing, publishing and
 * Decision Point. Most tools follow one path: look up an ActionEntry by name, stop if it is
 * missing or not licensed, find a static method by reflection and invoke it with the grid's
 * FastTable. Several tools first call ReadAllRowsCheck so that the tool gets every row. The SQL
 * these tools use is rebuilt from the TRL when the parent control is named "TableDataViewControl",
 * and comes from the adapter otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Base.ViewStyles;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Grid.Histogram;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Diagnostics.CodeAnalysis;


namespace Quest.Toad.Grid
{
  public partial class ToadGridControl : BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, Gui.IEditable
  {
    #region Event Handling

    /// <summary>
    /// Runs only with a connection, a FastTable data source and a passed ReadAllRowsCheck. The
    /// filtered table is taken before the dialog opens, and if it is null no dialog is shown. The
    /// user picks a .tef file, and the first FastTable among its command results is compared with
    /// the current data. The loop breaks at that first table whether or not the diff action is
    /// available.
    /// </summary>
    private void manageHistoryItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (Connection != null && DataSource is FastTable && ReadAllRowsCheck())
      {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
          FastTable compareTo = GetFilteredTable(this);
          if (compareTo != null)
          {
            dialog.Filter = "Toad Editor File (*.tef)|*.tef";
            DialogResult result = dialog.ShowDialog();
            if (result != DialogResult.OK)
              return;
            string fileName = dialog.FileName;
            List<CommandResult> results;
            string sql, opName;
            // Loads the file's commands and fills results, sql and opName. The sql text is later
            // passed to the diff as the label for the file's table.
            Editor.ToadEditorFormat.OpenFile(Connection, null, fileName, out results, out sql, out opName, null);
            foreach (CommandResult cr in results)
            {
              FastTable table = cr.Result as FastTable;
              if (table != null)
              {
                ActionEntry action = ActionManager.GetActionByName("Diff.ShowGridDiffViewer");
                if (action == null || action.NotLicensed)
                  break;
                Type actionType = action.Invoker.ActionType;
                // Finds the public overload taking (FastTable, string, FastTable, string). Invoke
                // gets a null target, so the method must be static.
                MethodInfo mi = actionType.GetMethod("CompareTables", new Type[] { typeof(FastTable), typeof(string), typeof(FastTable), typeof(string) });
                mi.Invoke(null, new object[] { compareTo, Global.GetString(typeof(ToadGridControl), "Current"), table, sql });
                break;
              }
            }
          }
        }
      }
    }

    private void bbiLineNumbers_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Down already holds the button's new checked state when ItemClick fires, so the property
      // simply mirrors it.
      ShowLineNumbers = bbiLineNumbers.Down;
    }

    private void bbiRowState_ItemClick(object sender, ItemClickEventArgs e)
    {
      ShowRowState = bbiRowState.Down;
    }

    private void bbiGroupPanel_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The button changes the view only when grouping is left to the user. Under any other
      // override the click leaves the group panel and grouping as they are.
      if (AllowGroup == SettingOverride.UserDefined)
      {
        gridView.OptionsView.ShowGroupPanel = bbiGroupPanel.Down;
        gridView.OptionsCustomization.AllowGroup = bbiGroupPanel.Down;
      }
    }

    private void bbiSummaryFooterPanel_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (AllowFooter == SettingOverride.UserDefined)
      {
        gridView.OptionsView.ShowFooter = bbiSummaryFooterPanel.Down;
        // Group footers follow the main footer. Turning totals on also makes group footers always
        // visible.
        gridView.GroupFooterShowMode = gridView.OptionsView.ShowFooter ? GroupFooterShowMode.VisibleAlways : GroupFooterShowMode.Hidden;
      }
    }

    private void bbiNavigatorPanel_ItemClick(object sender, ItemClickEventArgs e)
    {
      // As with grouping, the navigator panel responds only when the batch panel setting is
      // UserDefined.
      if (ShowBatchPanel == SettingOverride.UserDefined)
      {
        pnlNavigator.Visible = bbiNavigatorPanel.Down;
      }
    }

    private void bbiNotNullIndicator_ItemClick(object sender, ItemClickEventArgs e)
    {
      ShowNotNullIndicator = bbiNotNullIndicator.Down;
    }

    private void bbiApplyToAllGrids_ItemClick(object sender, ItemClickEventArgs e)
    {
      UpdateGlobalGridSettings();
    }

    private void bbiMultilineAsOneLine_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Flips the property itself instead of reading the button state.
      ShowMultilineTextAsOneLine = !ShowMultilineTextAsOneLine;
    }

    private void gridView_CustomDrawFooter(object sender, RowObjectCustomDrawEventArgs e)
    {
      GridView view = sender as GridView;
      if (view != null)
      {
        // hasFooter is overwritten for each column, and the loop stops at the first column with a
        // summary. With zero columns it stays true, so default painting runs. Example: with
        // columns A, B and C, where only B has Sum, the loop ends at B with true.
        bool hasFooter = true;
        foreach (GridColumn column in view.Columns)
        {
          hasFooter = (column.SummaryItem.SummaryType != SummaryItemType.None);
          if (hasFooter)
            break;
        }
        if (!hasFooter)
        {
          ((DevExpress.XtraGrid.Views.Base.CustomDrawObjectEventArgs)e).Painter.DrawObject(new StyleObjectInfoArgs(e.Cache, e.Bounds, new AppearanceObject(e.Appearance)));
          e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
          // Insets the text 5 pixels on the left and right so it does not touch the footer edges.
          Rectangle r = Rectangle.Inflate(e.Bounds, -5, 0);
          e.Appearance.DrawString(e.Cache, Global.GetString(typeof(ToadGridControl), "Right-click to add column totals."), r);
          e.Handled = true;
        }
      }
    }

    private void gridView_CustomDrawRowFooter(object sender, RowObjectCustomDrawEventArgs e)
    {
      GridView view = sender as GridView;
      if (view != null)
      {
        // Unlike the column footer, this starts false, so an empty GroupSummary collection shows
        // the hint.
        bool hasFooter = false;
        foreach (GridGroupSummaryItem gfsi in view.GroupSummary)
        {
          // Items whose Index is 0 are not considered. A collection holding only one item at Index
          // 0 therefore still gets the hint.
          if (gfsi.Index > 0)
          {
            hasFooter = (gfsi.SummaryType != SummaryItemType.None);
            if (hasFooter)
              break;
          }
        }
        if (!hasFooter)
        {
          ((DevExpress.XtraGrid.Views.Base.CustomDrawObjectEventArgs)e).Painter.DrawObject(new StyleObjectInfoArgs(e.Cache, e.Bounds, new AppearanceObject(e.Appearance)));
          e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
          Rectangle r = Rectangle.Inflate(e.Bounds, -5, 0);
          e.Appearance.DrawString(e.Cache, Global.GetString(typeof(ToadGridControl), "Right-click to add column subtotals."), r);
          e.Handled = true;
        }
      }
    }

    private void gridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      // hitInfo, mouseDown and selecting are fields shared with the view's mouse handlers. A
      // selection made from the row indicator ends the drag state and refreshes the summary at
      // once.
      GridHitInfo hi = hitInfo as GridHitInfo;
      if (hi != null && hi.HitTest == GridHitTest.RowIndicator)
      {
        mouseDown = false;
        this.gridView.UpdateSummary();
      }

      // While the mouse is still held down, the change is only flagged as an ongoing selection.
      if (mouseDown)
        selecting = true;
    }

    private void timerUpdateSummary_Tick(object sender, EventArgs e)
    {
      // The timer is stopped first so that each Start produces exactly one summary refresh.
      timerUpdateSummary.Stop();
      this.gridView.UpdateSummary();
    }

    private void gridView_ShowCustomizationForm(object sender, EventArgs e)
    {
      // The timer is created once, on first display. The Hide handler is subscribed in the same
      // block so it is never attached twice. The timer belongs to components, so it is disposed
      // with that container.
      if (customizationShowingTimer == null)
      {
        customizationShowingTimer = new Timer(components);
        customizationShowingTimer.Interval = 500;
        customizationShowingTimer.Tick += new EventHandler(customizationShowingTimer_Tick);

        this.gridView.HideCustomizationForm += new EventHandler(gridView_HideCustomizationForm);
      }

      // Every 500 ms while the form is shown, the tick checks whether the grid is still visible.
      customizationShowingTimer.Start();
    }

    private void gridView_HideCustomizationForm(object sender, EventArgs e)
    {
      customizationShowingTimer.Stop();
    }

    private void customizationShowingTimer_Tick(object sender, EventArgs e)
    {
      // Once the grid is not visible, the customization form is closed and polling stops until the
      // form is shown again.
      if (!Global.IsVisible(this))
      {
        gridView.HideCustomization();
        customizationShowingTimer.Stop();
      }
    }

    #endregion

    #region Repository Stuff

    #region IRepositoryHolder Members

    DevExpress.XtraEditors.Repository.PersistentRepository IRepositoryHolder.Repositories
    {
      get { return persistentRepository; }
    }

    //returns the current editable record
    FastRow IRepositoryHolder.GetCurrentRow()
    {
      // Returns the focused row of whichever view is current. The as cast yields null when that
      // row is not a FastRow.
      return this.CurrentView.GetRow(this.CurrentView.FocusedRowHandle) as FastRow;
    }

    void IRepositoryHolder.ReadLobs()
    {
      // Reuses the menu handler, passing a null sender and null event args.
      bbiReadLobs_ItemClick(null, null);
    }

    void IRepositoryHolder.ReplaceCurrentEditor(RepositoryItem newRepository, bool editing)
    {
      // The open editor is closed before ColumnEdit is swapped so that the column switches to the
      // new repository item. When editing is true, an editor for the new item is reopened.
      if (CurrentView.IsEditing)
        CurrentView.CloseEditor();
      CurrentView.FocusedColumn.ColumnEdit = newRepository;
      if (editing)
        CurrentView.ShowEditor();
    }

    void IRepositoryHolder.SetNewEditValue(object newValue)
    {
      // The editor is opened first so that EditingValue goes into an active editor.
      this.CurrentView.ShowEditor();
      this.CurrentView.EditingValue = newValue;
    }

    private void bbiVisualize_ItemClick(object sender, ItemClickEventArgs e)
    {
      VisualizeData();
    }

    /// <summary>
    /// Tries two routes. If the grid's own adapter has OriginalSql or select command text, the
    /// table and that adapter go straight to the visualization action. Otherwise ancestor controls
    /// are searched for a script results grid, and its command and parameters are used to build a
    /// new adapter from Connection. The method returns early when ReadAllRowsCheck returns false.
    /// </summary>
    protected virtual void VisualizeData()
    {
      if (!ReadAllRowsCheck(Global.GetString(typeof(ToadGridControl), "Do you want to read all rows so your visualization has all available records? Clicking No may cause your visualization to be incomplete."), false))
        return;

      FastTable fastTable = this.DataSource as FastTable;
      ToadDataAdapter toadAdapter = this.Adapter as ToadDataAdapter;
      if (fastTable != null && toadAdapter != null)
      {
        if (!string.IsNullOrEmpty(toadAdapter.OriginalSql) || !String.IsNullOrEmpty(toadAdapter.DbDataAdapter.SelectCommand.CommandText))
        {
          ActionEntry action = ActionManager.GetActionByName("Visualization.CreateStarSchema");
          if (action == null || action.NotLicensed)
            return;
          Type actionType = action.Invoker.ActionType;
          // Searches static methods of any visibility, including inherited ones. The parameter
          // types must match (FastTable, ToadDataAdapter) exactly.
          MethodInfo mi = actionType.GetMethod("VisualizeData", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.ExactBinding, null, new[] { typeof(FastTable), typeof(ToadDataAdapter) }, null);
          mi.Invoke(null, new object[] { fastTable, toadAdapter });
          return;
        }
      }
      if (fastTable != null && toadAdapter != null)
      {
        Control parent = this.Parent;
        string sql = null;
        Object[] parameters = null;
        // Walks up the parent chain. It stops at the first ancestor that yields a non-empty
        // command, or at the top of the chain.
        while (string.IsNullOrEmpty(sql) && parent != null)
        {
          if (parent is ScriptResults.ScriptResultsGridControl)
          {
            sql = ((ScriptResults.ScriptResultsGridControl)parent).CommandResult.Command; //gets query from script editor when requested from script editor grid
            if (((ScriptResults.ScriptResultsGridControl)parent).CommandResult.Adapter != null)
            {
              // The array is sized to the parameter count, and CopyTo fills it. parameters stays
              // null when the script result has no adapter.
              parameters = new object[((ScriptResults.ScriptResultsGridControl)parent).CommandResult.Adapter.DbDataAdapter.SelectCommand.Parameters.Count];
              ((ScriptResults.ScriptResultsGridControl)parent).CommandResult.Adapter.DbDataAdapter.SelectCommand.Parameters.CopyTo(parameters, 0);
            }
          }
          parent = parent.Parent;
        }

        ActionEntry action = ActionManager.GetActionByName("Visualization.CreateStarSchema");
        if (action != null && !action.NotLicensed)
        {
          Type actionType = action.Invoker.ActionType;
          MethodInfo mi = actionType.GetMethod("VisualizeData", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.ExactBinding, null, new[] { typeof(FastTable), typeof(ToadDataAdapter) }, null);
          // The new adapter is built from whatever sql and parameters the walk found. Both are
          // still null if no script results grid was an ancestor.
          mi.Invoke(null, new object[] { fastTable, this.Connection.Adapter(sql, parameters) });
        }
      }
    }

    #endregion

    #endregion

    #region Local Storage

    private void bbiLocalStorage_ItemClick(object sender, ItemClickEventArgs e)
    {
      SaveToLocalStorage();
    }

    protected virtual void SaveToLocalStorage()
    {
      if (ReadAllRowsCheck(Global.GetString(typeof(ToadGridControl), "Do you want to read all rows before sending the data to Local Storage?"), false))
      {
        FastTable ds = this.DataSource as FastTable;
        if (ds != null)
        {
          // We need to send the PK to Local Storage, so set PKs on the columns
          if (columnDescriptors != null)
          {
            // The PK marker is removed from every described column first and then set to 1 only on
            // primary-key columns, so markers from an earlier save are cleared. Example: ID, a
            // primary key, gets PK = 1, while NAME ends up without a PK entry.
            foreach (ITrl trl in columnDescriptors)
            {
              if (ds.Columns.Contains(trl.Name))
                ds.Columns[trl.Name].ExtendedProperties.Remove("PK");
              ITrlColumn trlCol = trl as ITrlColumn;
              if (trlCol != null && trlCol.PrimaryKey && ds.Columns.Contains(trl.Name))
                ds.Columns[trl.Name].ExtendedProperties["PK"] = 1;
            }
          }

          // Passes the toadAdapter field together with the possibly fully read table.
          LocalStorage.LocalStorage.SaveLocalStorage(ds, toadAdapter);
        }
      }
    }
    #endregion

    #region Histogram

    #region Events

    public void bbiHistogramDialog_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The histogram runs only on FastTable data. The focused column's field name is preselected,
      // or null is passed when no column is focused.
      if (this.gridControl.DataSource is FastTable)
      {
        string initialColumnToSelect = null;
        if (CurrentView.FocusedColumn != null)
        {
          initialColumnToSelect = CurrentView.FocusedColumn.FieldName;
        }
        ColumnHistogramController.NewHistogramDialog(this.connection, (FastTable)this.gridControl.DataSource, initialColumnToSelect, GetRowCountSQL());
      }
    }

    /// <summary>
    /// Builds a row count query for the histogram and returns an empty string when no branch
    /// applies. Under a "TableDataViewControl" parent the query is rebuilt from the TRL. Otherwise
    /// the current select text is placed into the QueryRowCount format's placeholder.
    /// </summary>
    private string GetRowCountSQL()
    {
      String rowCountSQL = string.Empty;
      ToadDataAdapter substitutedQueryAdapter = null;
      // The parent is identified by control name and then cast, so Parent must be non-null here.
      if (Parent.Name == "TableDataViewControl")
      {
        ITrl trl = ((Dov.TableDataViewControl)Parent).GetTrl;
        TrlParser parser = new TrlParser(trl);

        if (trl is DataTabShowTrl)
        {
          substitutedQueryAdapter = ((DataTabShowTrl)trl).CreateCountAdapter(toadAdapter.DbDataAdapter.SelectCommand.Connection);
          // Cloud connections use the count adapter's original SQL; other connections use the
          // count adapter's select command text.
          rowCountSQL = this.Connection.Type == "Cloud Database" ? substitutedQueryAdapter.OriginalSql : substitutedQueryAdapter.DbDataAdapter.SelectCommand.CommandText;
        }
        else if (connection.Type == "Odbc")
        {
          IDataParameter[] parameters;
          // For ODBC, the scheme's full object name is the only format argument.
          rowCountSQL = SqlFunction.EvaluateSql(connection, CommonSql.TableRowCount.String(this.connection), new object[] { connection.Scheme.GetObjectName(trl, connection.Scheme) }, out parameters);
        }
        else if (connection.Capabilities.HasSchema)
        {
          IDataParameter[] parameters;
          // Connections with schemas get three arguments: schema, the parser's second extra part
          // and the object name. Other connections get only schema and object.
          rowCountSQL = SqlFunction.EvaluateSql(connection, CommonSql.TableRowCount.String(this.connection), new object[] { parser.Schema, parser.Extra[1], parser.DatabaseObject }, out parameters);
        }
        else
        {
          IDataParameter[] parameters;
          rowCountSQL = SqlFunction.EvaluateSql(connection, CommonSql.TableRowCount.String(this.connection), new object[] { parser.Schema, parser.DatabaseObject }, out parameters);
        }
      }
      else if (this.toadAdapter != null)
      {
        rowCountSQL = String.Format(CommonSql.QueryRowCount.String(connection), toadAdapter.DbDataAdapter.SelectCommand.CommandText);
      }
      return rowCountSQL;
    }
    #endregion

    #endregion

    #region bbiDataCleansing_ItemClick

    /// <summary>
    /// Looks up the editor registered for the "tdc" extension. The new document is filled from this
    /// grid and added to the main form only if it implements ILoadData. Otherwise the unused form
    /// is disposed.
    /// </summary>
    private void bbiDataCleansing_ItemClick(object sender, ItemClickEventArgs e)
    {
      string ext = "tdc";
      FileAssociation a = FileAssociations.GetAssociation(ext);
      if (a != null)
      {
        Gui.DocumentForm f = (Gui.DocumentForm)FileAssociations.CreateEditor(a);

        ILoadData loadData = f as ILoadData;
        if (loadData != null)
        {
          loadData.LoadData(this);
          Global.MainForm.AddDocument(f);
        }
        else
          f.Dispose();
      }
    }

    #endregion

    #region Card View

    /// <summary>
    /// Builds a card view alternative to the grid view. Most of its events go to the same handlers
    /// the grid view uses, so validation, editing and keyboard behaviour are shared. The view is
    /// registered both in ViewCollection and as a level template, then gets the global style scheme
    /// and grid font. BeginInit/EndInit and BeginUpdate/EndUpdate bracket the setup, and
    /// CardViewCreated is raised last, once the view is complete.
    /// </summary>
    private void CreateCardView()
    {
      cardView = new ToadCardView();
      ((System.ComponentModel.ISupportInitialize)(cardView)).BeginInit();
      cardView.FocusedCardTopFieldIndex = 0;
      globalImageListManager.SetGlobalImages(cardView, null);
      cardView.GridControl = gridControl;
      cardView.Name = "cardView";
      cardView.OptionsBehavior.AutoFocusNewCard = true;
      cardView.ReverseNumericAlignment = true;
      cardView.VertScrollVisibility = ScrollVisibility.Auto;
      cardView.InvalidValueException += gridView_InvalidValueException;
      cardView.MouseDown += gridView_MouseDown;
      cardView.ShowingEditor += gridView_ShowingEditor;
      cardView.ValidateRow += gridView_ValidateRow;
      cardView.DoubleClick += InternalDoubleClick;
      cardView.CellValueChanged += cardView_CellValueChanged;
      cardView.MouseWheel += cardView_MouseWheel;
      cardView.ShownEditor += gridView_ShownEditor;
      cardView.ColumnFilterChanged += currentView_ColumnFilterChanged;
      cardView.InvalidRowException += gridView_InvalidRowException;
      cardView.DataSourceChanged += new EventHandler(ViewDataSourceChanged);
      cardView.KeyDown += gridView_KeyDown;
      cardView.Images = Global.ImageList;
      cardView.TopLeftCardChanged += new EventHandler(cardView_TopLeftCardChanged);
      // Column filter popups list up to 100000 distinct values.
      cardView.OptionsFilter.ColumnFilterPopupMaxRecordsCount = 100000;

      gridControl.ViewCollection.Add(cardView);
      GridLevelNode levelNode = new GridLevelNode();
      levelNode.LevelTemplate = cardView;
      gridControl.LevelTree.Nodes.AddRange(new GridLevelNode[] { levelNode });
      GridStyleSchemeManager.ApplyStyle(GridSettings.Instance.StyleScheme, cardView);
      // Each appearance gets its own Font instance from CreateFont.
      foreach (AppearanceObject appearance in cardView.Appearance)
        appearance.Font = GridSettings.Instance.GridFont.CreateFont();

      cardView.BeginUpdate();

      if (AutoPopulateColumns)
      {
        cardView.PopulateColumns();
        UpdateColumns(true);
        AssignEditorsForColumnView(cardView);
      }

      // Reassigning the property runs its setter again with the current value, now that the card
      // view exists.
      ForceSingleClickEditing = ForceSingleClickEditing;

      cardView.EndUpdate();
      ((System.ComponentModel.ISupportInitialize)(cardView)).EndInit();

      // The event is stored in the Events list and fires only when someone has subscribed.
      EventHandler handler = (EventHandler)Events[CardViewCreatedEvent];
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    private void lblRecordCount_SizeChanged(object sender, EventArgs e)
    {
      // Keeps the record count label right-aligned, leaving room for btnDetails when it exists.
      // Example: a 300-pixel panel, an 80-pixel label and a 20-pixel button give Left = 200.
      lblRecordCount.Left = pnlRecordCount.Width - lblRecordCount.Width - (btnDetails != null ? btnDetails.Width : 0);
    }

    private void btnStoreData_ItemClick(object sender, ItemClickEventArgs e)
    {
      SaveToLocalStorage();
    }

    internal bool isPublishingMenuItemVisible { get; set; }
    internal bool isDP2MenuItemVisible { get; set; }

    private void btnPublishData_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Invokes the static PublishSnapshot(string, string, FastTable, IConnection) with the
      // publishing SQL, DefaultSchema, the table and the adapter's connection.
      ActionEntry action = ActionManager.GetActionByName("CloudDB.PublishSnapshot");
      if (action != null && !action.NotLicensed)
      {
        Type actionType = action.Invoker.ActionType;
        MethodInfo mi = actionType.GetMethod("PublishSnapshot", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.ExactBinding, null, new[] { typeof(string), typeof(string), typeof(FastTable), typeof(IConnection) }, null);
        FastTable fastTable = this.DataSource as FastTable;
        string sql = GetRowSQLForPublising();
        mi.Invoke(null, new object[] { sql, DefaultSchema, fastTable, this.toadAdapter.Connection });
      }
    }

    private void bbiDecisionPoint_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Hands Decision Point the same SQL, connection, table and schema that publishing uses.
      string sql = GetRowSQLForPublising();
      Toad.DecisionPointIntegration.DecisionPointIntegrationManager dpIntegrationManager = new DecisionPointIntegration.DecisionPointIntegrationManager();
      dpIntegrationManager.DecisionPointIntegrationStarter(sql, toadAdapter.Connection, this.DataSource as FastTable, DefaultSchema);
    }

    private string GetRowSQLForPublising()
    {
      // Returns an empty string when either the adapter or the connection is missing.
      if (toadAdapter == null || connection == null)
        return string.Empty;
      // Heterogeneous and "Cloud Database" connections use the adapter's OriginalSql. All other
      // connections use the command text actually sent.
      string sql = toadAdapter.Connection.Capabilities.Heterogeneous || toadAdapter.Connection.Type.Equals("Cloud Database") ? toadAdapter.OriginalSql : toadAdapter.DbDataAdapter.SelectCommand.CommandText;
      ToadDataAdapter substitutedQueryAdapter = null;
      if (Parent.Name == "TableDataViewControl")
      {
        ITrl trl = ((Dov.TableDataViewControl)Parent).GetTrl;
        TrlParser parser = new TrlParser(trl);

        if (trl is DataTabShowTrl)
        {
          ((DataTabShowTrl)trl).ReadRows = -1;
          // Without a live connection on the select command, the adapter is created from
          // connection.Db() instead.
          if (toadAdapter.DbDataAdapter.SelectCommand.Connection == null)
          {
            substitutedQueryAdapter = ((DataTabShowTrl)trl).CreateAdapter(connection.Db());
          }
          else
          {
            substitutedQueryAdapter = ((DataTabShowTrl)trl).CreateAdapter(toadAdapter.DbDataAdapter.SelectCommand.Connection);
          }
          // Applies the same OriginalSql or command text rule to the rebuilt adapter, and the
          // result replaces the SQL chosen earlier.
          sql = substitutedQueryAdapter.Connection.Capabilities.Heterogeneous || substitutedQueryAdapter.Connection.Type.Equals("Cloud Database") ? substitutedQueryAdapter.OriginalSql : substitutedQueryAdapter.DbDataAdapter.SelectCommand.CommandText;
        }
      }

      return sql;
    }

    #endregion
  }
}
