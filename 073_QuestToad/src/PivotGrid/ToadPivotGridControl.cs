/*
 * Shows a DevExpress pivot grid bound to a DataTable whose ExtendedProperties carry the source
 * query under "SQL" and, optionally, "Schema"; refresh, Edit Query, save and open all go through
 * those keys. DoRefresh packs the query, schema, parameters and connection into a ThreadData,
 * ReadData runs it on a plugin thread, and DoneReadData is marshalled back through
 * Global.BeginInvoke to reconcile pivot fields with CheckColumnList and rebind. The process field
 * is non-null only while such a read is in flight, and it blocks a second refresh. Saving writes
 * the table's DataSet as XML with the grid layout and chart settings added as extra properties
 * only for the write; opening reads them back and removes them. The chart lives in
 * chartSplitter.ControlToHide, which starts as a placeholder panel, is replaced by a PivotChart on
 * first expand and is rebuilt when the orientation changes, with both states kept in
 * CommonSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grid;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Plugin;

using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Data;
using BarItemVisibility = DevExpress.XtraBars.BarItemVisibility;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.PivotGrid
{
    public sealed partial class ToadPivotGridControl : BaseUserControl, IEditControl, IEditControlOpen, IBackgroundTask, IConnectionControl, IHasConnection
    {
        /// <summary>
        /// Snapshot of everything ReadData needs, handed to the worker thread so it does not read
        /// the control's state; ReadData overwrites Schema with the schema the connection reports
        /// after running the query.
        /// </summary>
        private sealed class ThreadData
        {
            public string Sql;
            public string Schema;
            public object[] Parameters;
            public IConnection Connection;
        }
        /// <summary>
        /// Signature used to marshal the finished table from the worker thread back to
        /// DoneReadData.
        /// </summary>
        private delegate void DoneReadingHandler(object sender, DataTable table);
        
        /// <summary>
        /// Non-null from the moment DoRefresh starts a read until DoneReadData finishes it; Dispose
        /// also disposes it and sets it to null, so a read that completes after disposal is dropped
        /// by DoneReadData.
        /// </summary>
        private BackgroundProcess process;
        private PredefinedParameterCollection predefinedParameters = null;
        IConnection connection;
        bool isModified;
        /// <summary>
        /// Lets the "too much data to chart" message appear at most once per control instance;
        /// pivotGraidControl_FieldAreaChanging clears it after the first showing.
        /// </summary>
        private bool displayWarning = true;

        public ToadPivotGridControl()
        {
            InitializeComponent();
            // A new pivot starts on an empty table: its query (Edit Query), refresh and save read it.
            pivotGridControl.DataSource = new DataTable();

            // DefaultDecimalFormat is set through the class, not this instance, so every pivot
            // field using the default decimal format gets it; the negative section shows -1234.5
            // as (1,234.50) and 1234.5 as 1,234.50.
            PivotGridFieldBase.DefaultDecimalFormat.FormatType = FormatType.Custom;
            PivotGridFieldBase.DefaultDecimalFormat.FormatString = "#,##0.00;(#,##0.00)";

            // Replaces the help topic that InitializeComponent set for this control.
            helpTopicProvider.SetHelpTopic(this, "Reporting\\Pivot_Grids\\Pivot_Grid.htm");

            // Filter, expand, collapse, area and width changes all mark the document modified;
            // area changes first pass through pivotGraidControl_FieldAreaChanging for chart label
            // handling.
            pivotGridControl.PrefilterCriteriaChanged += new EventHandler(pivotGridControl_Modified);
            pivotGridControl.FieldFilterChanged += new PivotFieldEventHandler(pivotGridControl_Modified);
            pivotGridControl.FieldValueCollapsed += new PivotFieldValueEventHandler(pivotGridControl_Modified);
            pivotGridControl.FieldValueExpanded += new PivotFieldValueEventHandler(pivotGridControl_Modified);
            pivotGridControl.FieldAreaChanging += new PivotAreaChangingEventHandler(pivotGraidControl_FieldAreaChanging);
            pivotGridControl.FieldAreaChanged += new PivotFieldEventHandler(pivotGridControl_Modified);
            pivotGridControl.FieldWidthChanged += new PivotFieldEventHandler(pivotGridControl_Modified);

            // The timer runs only while the field list (customization form) is shown; timer_Tick
            // closes that form once this control is no longer visible.
            pivotGridControl.ShowingCustomizationForm += new CustomizationFormShowingEventHandler(pivotGridControl_ShowingCustomizationForm);
            pivotGridControl.HideCustomizationForm += new EventHandler(pivotGridControl_HideCustomizationForm);            

            // The saved setting decides the initial chart state; when the chart should show, the
            // toggle handler is called directly so the placeholder panel is swapped for a
            // PivotChart before the orientation block below re-docks it.
            if (!CommonSettings.Instance.ShowPivotGridChart)
            {
                chartSplitter.Collapse();
            }
            else
            {
                chartSplitter_SplitterStateToggled(null, null);
            }

            // The chart is created docked Right by chartSplitter_SplitterStateToggled, so in the
            // horizontal case it must be moved to Bottom here; the menu item for the orientation
            // already in use is hidden and the other shown.
            if (CommonSettings.Instance.ShowPivotGridChartVertical)
            {
                chartSplitter.Dock = DockStyle.Right;
                if (chartSplitter.ControlToHide is PivotChart)
                {
                    PivotChart graph = chartSplitter.ControlToHide as PivotChart;
                    graph.Dock = DockStyle.Right;
                }

                bbiChartHorizontal.Visibility = BarItemVisibility.Always;
                bbiChartVertical.Visibility = BarItemVisibility.Never;
               
            }
            else
            {
                if (chartSplitter.ControlToHide is PivotChart)
                {
                    PivotChart graph = chartSplitter.ControlToHide as PivotChart;
                    graph.Dock = DockStyle.Bottom;
                }
                chartSplitter.Dock = DockStyle.Bottom;                
                bbiChartHorizontal.Visibility = BarItemVisibility.Never;
                bbiChartVertical.Visibility = BarItemVisibility.Always;
            }
            barManager.Images = Global.ImageList;
            // Attached only after the initial state is set, so at construction the toggle handler
            // runs only through the direct call above.
            chartSplitter.SplitterStateToggled += new EventHandler(chartSplitter_SplitterStateToggled);
        }

        /// <summary>
        /// Lets a host disable the Edit Query menu item, while the rest of construction is the same
        /// as the parameterless constructor.
        /// </summary>
        public ToadPivotGridControl(bool enableEditQueryMenuItem) : this()
        {
            bbiEditQuery.Enabled = enableEditQueryMenuItem;
        }

        void pivotGridControl_HideCustomizationForm(object sender, EventArgs e)
        {
            timer.Stop();
        }

        void pivotGridControl_ShowingCustomizationForm(object sender, CustomizationFormShowingEventArgs e)
        {
            timer.Start();
        }

        #region IEditControl methods and properites
        /// <summary>
        /// Save As and Save share one path; the chosen file becomes FileName.
        /// </summary>
        public void DoFileSaveAs(string file)
        {
            DoFileSave(file);
        }

        /// <summary>
        /// Undo, redo, find and rename do nothing here, matching their Can* properties, which
        /// return false.
        /// </summary>
        public void DoUndo() { }
        public void DoRedo() { }	
        public void DoFind() { }
        public void DoFindNext() { }
        public void DoRename() { }

        /// <summary>
        /// The Yes/No/Cancel prompt appears only when the table has a query to rebuild it from and
        /// not under unit testing. Yes saves rows and schema; No saves a Clone, which has the
        /// columns but no rows, so DoFileOpen sees zero rows and runs the query again; Cancel
        /// returns before anything is written and leaves IsModified as it was.
        /// </summary>
        public void DoFileSave(string file)
        {
            DataTable table = (DataTable)pivotGridControl.DataSource;

            if (table.ExtendedProperties.ContainsKey("SQL") && !Global.UnitTesting)
            {
                switch (ConfirmationForm.Show(ConfirmationButtons.YesNoCancel, Global.ApplicationTitle, Global.GetString(typeof(ToadPivotGridControl), "Do you want to save the data with the Query? Select No to discard data and recreate it when the query is next run.")))
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        table = table.Clone();
                        break;
                    case DialogResult.Cancel:
                        return;
                }  
            }

            // WriteXml is called on the table's DataSet below, so a table that is not in one is
            // first placed in a new DataSet.
            if (table.DataSet == null)
            {
                DataSet set = new DataSet();
                set.Tables.Add(table);
            }
            using(MemoryStream stream = new MemoryStream())
            {
                // Sub fields are taken out only for the layout snapshot and put back at once, so
                // the saved layout holds the fields without them and the live grid keeps them.
                FieldAppearanceForm.StripSubFields(pivotGridControl);
                pivotGridControl.SaveLayoutToStream(stream, OptionsLayoutBase.FullLayout);
                FieldAppearanceForm.PropagateSubFields(pivotGridControl);
                // The layout is stored as a UTF-8 string in the table's ExtendedProperties;
                // DoFileOpen decodes it the same way. Chart settings are stored only while the
                // chart is expanded.
                table.ExtendedProperties["PivotGrid"] = Encoding.UTF8.GetString(stream.ToArray());
            }

            if (!chartSplitter.IsCollapsed)
            {
                PivotChart graph = chartSplitter.ControlToHide as PivotChart;
                if (graph != null)
                {
                    table.ExtendedProperties["Chart"] = graph.Settings;
                }
            }
            
            table.DataSet.WriteXml(file, XmlWriteMode.WriteSchema);
            // Layout and chart entries are removed after the write, so the bound table holds only
            // "SQL" and "Schema" between saves.
            table.ExtendedProperties.Remove("PivotGrid");
            table.ExtendedProperties.Remove("Chart");

            IsModified = false;
            FileName = file;
        }

        public bool CanCut
        {
            get { return false; }
        }

        public bool CanCopy
        {
            get { return false; }
        }

        public bool CanPaste
        {
            get { return false; }
        }

        public bool CanDelete
        {
            get { return false; }
        }

        public bool CanSaveFile
        {
            get;
            set;
        }

        public bool CanSaveFileAs
        {
            get { return true; }
        }

        public bool CanClose
        {
            get { return true; }
        }

        public bool CanUndo
        {
            get { return false; }
        }

        public bool CanRedo
        {
            get { return false; }
        }

        public bool CanFind
        {
            get { return false; }
        }

        public bool CanRefresh
        {
            get { return true; }
        }

        public bool CanSelectAll
        {
            get { return false; }
        }

        public bool CanPrint
        {
            get { return true; }
        }

        public bool CanRename
        {
            get { return false; }
        }

        /// <summary>
        /// Setting IsModified also sets CanSaveFile, so Save is available exactly while there are
        /// unsaved changes.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return isModified;
            }
            set
            {
                isModified = value;
                CanSaveFile = value;
            }
        }

        public bool Passthrough
        {
            get
            {
                return false;
            }
        }

        public string FilterForSave
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        #endregion

        public void UpdateStatus() { }

        public void DoCut() { }
        public void DoCopy() { }
        public void DoPaste() { }
        public void DoDelete() { }

        /// <summary>
        /// Reads the first table of the XML file and expects it to hold a "PivotGrid" layout string
        /// written by DoFileSave; the layout is restored after binding the table so it applies to
        /// that table's fields.
        /// </summary>
        public void DoFileOpen(string file)
        {
            DataSet set = new DataSet();
            set.ReadXml(file);
            DataTable table = set.Tables[0];

            pivotGridControl.DataSource = table;
            using (MemoryStream buffer = new MemoryStream(Encoding.UTF8.GetBytes((string)table.ExtendedProperties["PivotGrid"])))
            {
                pivotGridControl.RestoreLayoutFromStream(buffer, OptionsLayoutBase.FullLayout);
            }
            FieldAppearanceForm.PropagateSubFields(pivotGridControl);

            // A stored chart forces the chart open; when the splitter still holds the placeholder
            // panel, the toggle handler is called directly to create the PivotChart before its
            // settings are applied.
            if (table.ExtendedProperties.Contains("Chart"))
            {
                string chartXml = (string)table.ExtendedProperties["Chart"];
                this.chartSplitter.Expand();

                PivotChart chart = chartSplitter.ControlToHide as PivotChart;

                if ( chart == null ) 
                {
                    this.chartSplitter_SplitterStateToggled( null, null );
                    chart = chartSplitter.ControlToHide as PivotChart;
                }

                if (chart != null)
                {
                    chart.Settings = chartXml;
                }
            }
            table.ExtendedProperties.Remove("PivotGrid");
            table.ExtendedProperties.Remove("Chart");
            FileName = file;

            // A file saved with "No" in DoFileSave has no rows, so its query is run again;
            // DoRefresh does nothing when there is no "SQL" entry or no Connection.
            if (table.Rows.Count == 0)
            {
                DoRefresh();
            }
        }

        /// <summary>
        /// Starts a background read only when the table has a query, a connection is set and no
        /// other read is in flight; otherwise it returns silently. For a query that
        /// SqlCheck.CheckforXQuerySQL accepts, the control's Connection is replaced with the
        /// heterogeneous connection before the read.
        /// </summary>
        public void DoRefresh()
        {
            DataTable table = (DataTable)pivotGridControl.DataSource;
            string sql = (string)table.ExtendedProperties["SQL"];
            if (sql != null && Connection != null && process == null)
            {
                bool exists = false; 
                if (SqlCheck.CheckforXQuerySQL(sql, sql, ref exists))
                {
                    Connection = Quest.Toad.Db.Provider.GetHeterogeneousConnection();
                }

                process = new BackgroundProcess(this);
                Thread thread = Quest.Toad.Plugin.Plugin.CreateThread(new ParameterizedThreadStart(ReadData));
                ThreadData data = new ThreadData();
                data.Sql = sql;
                if (table.ExtendedProperties.ContainsKey("Schema"))
                {
                    data.Schema = (string)table.ExtendedProperties["Schema"];
                }
                // Parameters are resolved here, before the thread starts, from the query text and
                // any predefined parameters.
                data.Parameters = Global.StatementParameters(Connection, sql, predefinedParameters);
                data.Connection = Connection;

                thread.Start(data);
            }
        }

        public void DoSelectAll() { }

        /// <summary>
        /// Runs on the worker thread. Inner finally always records the current schema, commits when
        /// auto-commit is enabled and releases the connection, even if the fill fails. Any
        /// exception is reported and an empty DataTable takes the place of the result, so
        /// DoneReadData always gets a table carrying the same "SQL" and "Schema" and the next
        /// refresh can still run.
        /// </summary>
        private void ReadData(object obj)
        {
            ThreadData data = (ThreadData)obj;

            FastTable table = new FastTable();
            DataTable result = null;

            try {
                IFastDataAdapter adapter;
                IDbConnection connection = data.Connection.Db(ConnectionType.Import);
                // The schema is switched only for non-heterogeneous connections; an empty or
                // missing schema leaves the connection's schema unchanged.
                if (!String.IsNullOrEmpty(data.Schema)  && !Connection.Capabilities.Heterogeneous)
                {
                    data.Connection.ChangeSchema(connection, data.Schema);
                }
                try
                {
                    adapter = ((Quest.Toad.Db.Connection)data.Connection).AdapterSpecialExecute(connection, data.Sql, data.Parameters);                
                    adapter.Fill(table);
                }
                finally
                {
                    data.Schema = data.Connection.CurrentSchema(connection);
                    if (data.Connection.AutoCommitEnabled(connection))
                    {
                        data.Connection.CommitConnection(connection);
                    }
                    data.Connection.Release(connection);
                }
                result = table.GetDataTable(new SystemDatatypeConversion());
            }
            catch (Exception x)
            {
                Notification.NotificationManager.Exception(this, x);
            }
            
            if (result == null)
            {
                result = new DataTable();
            }
            result.ExtendedProperties["SQL"] = data.Sql;
            result.ExtendedProperties["Schema"] = data.Schema;
            Global.BeginInvoke(new DoneReadingHandler(DoneReadData), this, result);
        }

        /// <summary>
        /// Runs on the UI thread. Pivot fields are reconciled against the old columns before the
        /// new table is bound, then the process is disposed and cleared so DoRefresh may start
        /// again.
        /// </summary>
        private void DoneReadData(object sender, DataTable table)
        {
            if (process != null)
            {
                this.CheckColumnList(this.pivotGridControl.DataSource as DataTable, table);
                pivotGridControl.DataSource = table;
                process.Dispose();
                process = null;
            }
        }

        /// <summary>
        /// The prompt flag is not used: printing always opens the print preview, and any exception
        /// from it is shown as a message instead of being thrown.
        /// </summary>
        public void DoPrint(bool prompt)
        {
            try
            {
                this.pivotGridControl.ShowPrintPreview();
            }
            catch
            {
                ConfirmationForm.Show(Global.GetString(typeof(PivotGridControl), "Error invoking print window. Printing is not available at this time."));
            }
        }
        
        public void DoPrintPreview()
        {
            DoPrint(true);
        }

        public PrintDocument GetPrintDocument()
        {
            return null;
        }
        
        /// <summary>
        /// Handlers added here are discarded, so StatusChanged never calls anyone.
        /// </summary>
        public event EventHandler StatusChanged
        {
            add {}
            remove {}
        }

        #region IEditControl Members


        public bool CanHandle(IConnection connection)
        {
            return true;
        }

        #endregion

        internal PivotGridControl PivotGrid
        {
            get
            {
                return pivotGridControl;
            }
        }

        /// <summary>
        /// Takes over the data of another grid when its source is a FastTable and its
        /// ToadDataAdapter has finished (IsAlive false); returns false for anything else. The old
        /// table's rows are cleared before conversion, and the old table is disposed only after the
        /// new one is bound and the field list shown. An out-of-memory failure is reported and
        /// still returns true.
        /// </summary>
        public bool AnalyzeData(IDataSourceControl grid)
        {
            try
            {
                ToadDataAdapter adapter = grid.Adapter as ToadDataAdapter;
                FastTable table = grid.DataSource as FastTable;
                if (table != null && adapter != null && !adapter.IsAlive)
                {
                    DataTable old = pivotGridControl.DataSource as DataTable;
                    if (old != null) old.Rows.Clear();

                    this.Connection = adapter.Connection;

                    // The adapter's original SQL is preferred over the command text, and the
                    // schema is stored only when non-empty, so a later DoRefresh reruns the same
                    // statement in the same schema.
                    if (adapter.OriginalSql != null)
                    {
                        table.ExtendedProperties["SQL"] = adapter.OriginalSql;
                    }
                    else
                    {
                        table.ExtendedProperties["SQL"] = adapter.DbDataAdapter.SelectCommand.CommandText;
                    }
                    string schema = Connection.CurrentSchema(adapter.DbDataAdapter.SelectCommand.Connection);
                    if (!String.IsNullOrEmpty(schema))
                    {
                        table.ExtendedProperties["Schema"] = schema;
                    }
                    DataTable data = table.GetDataTable(new SystemDatatypeConversion());              
                    CheckColumnList(pivotGridControl.DataSource as DataTable, data);
                    pivotGridControl.DataSource = data;
                    FieldsCustomization();
                    if (old != null) old.Dispose();
                    return true;
                }
                return false;
            }
            catch (OutOfMemoryException x)
            {
                NotificationManager.Exception(this, new Exception(Global.GetString(GetType(), "Not enough memory to load data."), x));
                return true;
            }
        }

        public void FieldsCustomization()
        {
            this.PivotGrid.FieldsCustomization();
        }

        /// <summary>
        /// SetupGrid and SetupStyles mark the document modified only when their dialog reports a
        /// change.
        /// </summary>
        public void SetupGrid()
        {
            if (PivotGridSetupForm.DefineForm(pivotGridControl, Connection))
            {
                IsModified = true;
            }
        }
        public void SetupStyles()
        {
            if (FieldAppearanceForm.DefineAppearance(pivotGridControl, Connection))
            {
                IsModified = true;
            }
        }

        /// <summary>
        /// More than 20 cells (for example 5 columns × 5 rows = 25) turns chart point labels off
        /// and, if the chart is visible, shows the warning once; 20 or fewer turns them on. Over 30
        /// rows switches the chart to take data by columns, and nothing here switches it back.
        /// While no chart exists, chart is null and the exception from its first use ends in the
        /// empty catch, so IsModified is still set.
        /// </summary>
        private void pivotGraidControl_FieldAreaChanging(object sender, EventArgs e)
        {
            try
            {
                PivotChart chart = chartSplitter.ControlToHide as PivotChart;

                if ((this.pivotGridControl.Cells.ColumnCount * this.pivotGridControl.Cells.RowCount) > 20)
                {
                    chart.ChartControl.SeriesTemplate.LabelsVisibility = DefaultBoolean.False;
                    chart.PointLabelsItem.Checked = false;

                    if (!this.chartSplitter.IsCollapsed && this.displayWarning)
                    {
                        ConfirmationForm.Show(Confirmations.Information,
                                              ConfirmationButtons.OK,
                                              Global.GetString(typeof(ToadPivotGridControl), "Filter"),
                                              Global.GetString(typeof(ToadPivotGridControl), "Charting a lot of data may be difficult to read. You can " +
                                                             "filter your rows or columns to display more meaningful charts. " +                                                             
                                                             "Choose the filter icon next to the row or column header to filter. " +
                                                             "Or highlight selected rows and choose 'Chart Selection Only' from the toolbar."));
                        this.displayWarning = false;
                    }

                }
                else
                {
                    chart.ChartControl.SeriesTemplate.LabelsVisibility = DefaultBoolean.True;
                    chart.PointLabelsItem.Checked = true;
                }

                if (pivotGridControl.Cells.RowCount > 30)
                {
                    pivotGridControl.OptionsChartDataSource.ProvideDataByColumns = true;
                }
            }
            catch
            {
            }

            IsModified = true;
        }

        private void pivotGridControl_Modified(object sender, EventArgs e)
        {
            IsModified = true;
        }

        #region IBackgroundTask methods and properties

        string IBackgroundTask.Description
        {
            get { return Global.GetString(typeof(ToadPivotGridControl), "Pivot Grid Refresh"); }
        }

        bool IBackgroundTask.CanCancel
        {
            get { return false; }
        }

        int IBackgroundTask.TotalSteps 
        {
            get { return -1; }
        }

        bool IBackgroundTask.Processing
        {
            get { return true; }
        }

        int IBackgroundTask.FinishedSteps
        {
            get { return 0; }
        }

        void IBackgroundTask.Cancel() {}

        #endregion

        /// <summary>
        /// Created on first read, so callers always get a collection; the setter may store null,
        /// which the next read replaces with a new empty collection.
        /// </summary>
        public PredefinedParameterCollection PredefinedParamerters
        {
            get {
                if (predefinedParameters == null)
                {
                    predefinedParameters = new PredefinedParameterCollection();
                }
                return predefinedParameters; 
            }
            set { predefinedParameters = value;  }
        }

        /// <summary>
        /// A right-click on the header area or on empty space shows this control's own popup menu.
        /// Only one of Show/Hide Field List is visible, chosen by whether the field list form
        /// exists, and the chart item shows only while the chart is collapsed.
        /// </summary>
        private void pivotGridControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                PivotGridHitInfo hi = pivotGridControl.CalcHitInfo(e.Location);
                if (hi.HitTest == PivotGridHitTest.HeadersArea ||
                    hi.HitTest == PivotGridHitTest.None)
                {
                    if (pivotGridControl.CustomizationForm == null)
                    {
                        bbiShowFieldList.Visibility = BarItemVisibility.Always;
                        bbiHideFieldList.Visibility = BarItemVisibility.Never;
                    }
                    else
                    {
                        bbiShowFieldList.Visibility = BarItemVisibility.Never;
                        bbiHideFieldList.Visibility = BarItemVisibility.Always;
                    }

                    if (this.chartSplitter.IsCollapsed)
                    {
                        this.bbiChart.Visibility = BarItemVisibility.Always;
                    }
                    else
                    {
                        this.bbiChart.Visibility = BarItemVisibility.Never;
                    }

                    popupMenu.ShowPopup(MousePosition);
                }
            }
        }

        /// <summary>
        /// Sets an image on the first menu item tagged "-1000", then appends Setup Grid and
        /// Conditional Styles to every pivot context menu. The Count check runs after the first
        /// add, so a count above 1 means the menu already had items and a separator is drawn before
        /// the new ones.
        /// </summary>
        private void pivotGridControl_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            foreach (DXMenuItem item in ((DXSubMenuItem)e.Menu).Items)
            {
                if (item.Tag.ToString() == "-1000")
                {
                    item.Image = Global.ImageList.Images[12];
                    break;
                }
            }

            DXMenuItem mainitem = new DXMenuItem(Global.GetString(typeof(ToadPivotGridControl), "Setup Grid..."));
            mainitem.Image = Global.ImageList.Images[397];
            mainitem.Click += new EventHandler(this.SetupGridClick);
            mainitem.Tag = e.Menu;
            ((DXSubMenuItem)e.Menu).Items.Add(mainitem);
            if (((DXSubMenuItem)e.Menu).Items.Count>1)
            {
                mainitem.BeginGroup = true;
            }

            mainitem = new DXMenuItem(Global.GetString(typeof(ToadPivotGridControl), "Conditional Styles..."));
            mainitem.Image = Global.ImageList.Images[398];
            mainitem.Click += new EventHandler(this.ConditionalStylesClick);
            mainitem.Tag = e.Menu;
            ((DXSubMenuItem)e.Menu).Items.Add(mainitem);
        }

        private void SetupGridClick(object sender, EventArgs e)
        {
            this.SetupGrid();
        }

        private void ConditionalStylesClick(object sender, EventArgs e)
        {
            this.SetupStyles();
        }

        /// <summary>
        /// The item tagged "-1000" is the one that triggers DoRefresh; other pivot menu items are
        /// left to the grid.
        /// </summary>
        void pivotGridControl_MenuItemClick(object sender, PivotGridMenuItemClickEventArgs e)
        {
            string id = e.Item.Tag.ToString();

            if (id == "-1000")
            {
                DoRefresh();
            }
        }

        private void bbiRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoRefresh();
        }

        private void bbiSetupColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SetupGrid();
        }

        private void bbiSetupStyles_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SetupStyles();
        }

        private void bbiShowFieldList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FieldsCustomization();
        }

        /// <summary>
        /// Closing the field list directly also stops the visibility timer, since
        /// HideCustomizationForm may not be what ran here.
        /// </summary>
        private void bbiHideFieldList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.pivotGridControl.DestroyCustomization();
            this.timer.Stop();
        }

        /// <summary>
        /// The query editor is modeless; when it applies a query, UpdateUnderlyingQuery stores it
        /// in the table, refreshes and marks the document modified.
        /// </summary>
        private void bbiEditQuery_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DataTable table = (DataTable)pivotGridControl.DataSource;
            String sql = (string)table.ExtendedProperties["SQL"];
            
            EditPivotQuery form = new EditPivotQuery(sql, new RefreshPivotDelegate(this.UpdateUnderlyingQuery));
            form.Show();          
        }

        private void UpdateUnderlyingQuery(String sql)
        {
            DataTable table = (DataTable)pivotGridControl.DataSource;
            table.ExtendedProperties["SQL"] = sql;

            // If a read is already in flight DoRefresh returns without running, but the new SQL
            // stays stored for the next refresh or save.
            DoRefresh();

            IsModified = true;
        }

        /// <summary>
        /// Compares old and new columns by name and type, removes pivot fields of dropped columns
        /// and adds hidden fields for new ones. Example: old A:int, B:string and new A:int,
        /// B:DateTime, C:string. deleted starts {A, B}; A matches and leaves it; B's type differs,
        /// so B joins added; C is new. Field B is removed, and hidden fields for B and C are added,
        /// B grouped by month. With both tables null nothing changes.
        /// </summary>
        private void CheckColumnList(DataTable org_table, DataTable new_table)
        {
            int index;
            List<DataColumn> deleted_columns = new List<DataColumn>();
            List<DataColumn> added_columns = new List<DataColumn>();

            if (org_table == null && new_table != null )
            {
                foreach(DataColumn c in new_table.Columns)
                {
                    added_columns.Add(c);
                }
            }
            else if ( new_table == null && org_table != null)
            {
                foreach(DataColumn c in org_table.Columns)
                {
                    deleted_columns.Add(c);
                }
            }
            else if ( new_table != null && org_table != null)
            {
                foreach(DataColumn c in org_table.Columns)
                {
                    deleted_columns.Add(c);
                }

                foreach(DataColumn c in new_table.Columns)
                {
                    index = org_table.Columns.IndexOf(c.ColumnName);

                    if (index<0 )
                    {
                        added_columns.Add(c);
                    }
                    else if ( org_table.Columns[index].DataType != c.DataType)
                    {
                        added_columns.Add(c);
                    }
                    else
                    {
                        deleted_columns.Remove(org_table.Columns[index]);
                    }
                }
            }

            foreach (DataColumn c in deleted_columns)
            {
                foreach (PivotGridField item in new IterIsolate(this.pivotGridControl.Fields))
                {
                    if (item.FieldName == c.ColumnName)
                    {
                        this.pivotGridControl.Fields.Remove(item);
                    }
                }
            }

            foreach (DataColumn c in added_columns)
            {
                // New fields start hidden, with Sum as their only custom total, so a changed data
                // source never rearranges the areas the user set up.
                PivotGridField field = new PivotGridField();
                field.TotalsVisibility = PivotTotalsVisibility.CustomTotals;
                field.Caption = c.Caption;
                field.Visible = false;

                if (c.DataType == typeof(DateTime))
                {
                    field.GroupInterval = PivotGroupInterval.DateMonth;
                }
                field.CustomTotals.Add(PivotSummaryType.Sum);

                field.FieldName = c.ColumnName;
                field.Name = string.Format("PivotFieldName_{0}", c.ColumnName);
                this.PivotGrid.Fields.Add(field);
            }
        }

        /// <summary>
        /// Double-clicking a cell opens a modal grid with the records behind that cell; the form is
        /// disposed once the dialog closes.
        /// </summary>
        private void pivotGridControl_CellDoubleClick(object sender, PivotCellEventArgs e)
        {
            BaseForm form = new BaseForm();

            ToadGridControl grid = new ToadGridControl();
            grid.ColumnAutoWidth = false;

            form.Controls.Add(grid);
            grid.Dock = DockStyle.Fill;

            grid.DataSource = e.CreateDrillDownDataSource();

            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = Global.GetString(typeof(ToadPivotGridControl), "Pivot Grid Drilldown Data");
            form.ShowDialog();
            form.Dispose();
        }
        
        /// <summary>
        /// Assigning a different connection first raises ConnectionChanging, whose handlers can
        /// veto it by clearing CanChange; only then is the value stored and ConnectionChanged
        /// raised. Assigning the current connection again raises nothing.
        /// </summary>
        public IConnection Connection
        {
            get { return connection;  }
            set {

                if (connection != value )
                {
                    ConnectionChangingEventHandler cev = (ConnectionChangingEventHandler)Events[connectionChangingEvent];
                    if (cev != null)
                    {
                        ConnectionChangingEventArgs e = new ConnectionChangingEventArgs(connection);
                        cev(this, e);
                        if (!e.CanChange)
                        {
                            return;
                        }
                    }

                    connection = value;

                    ConnectionChangedEventHandler eh = (ConnectionChangedEventHandler)Events[connectionChangedEvent];
                    if (eh != null)
                    {
                        eh(this, new ConnectionEventArgs(connection));
                    }
                }
            }
        }

        /// <summary>
        /// Static keys that identify each connection event in the control's Events handler list.
        /// </summary>
        private static readonly object connectionChangingEvent = new object();
        public event ConnectionChangingEventHandler ConnectionChanging
        {
            add { Events.AddHandler(connectionChangingEvent, value);  }
            remove { Events.RemoveHandler(connectionChangingEvent, value);  }
        }

        private static readonly object connectionChangedEvent = new object();
        public event ConnectionChangedEventHandler ConnectionChanged
        {
            add { Events.AddHandler(connectionChangedEvent, value); }
            remove { Events.RemoveHandler(connectionChangedEvent, value); }
        }

        public void ShowChart() {
            this.chartSplitter.Expand();
        }

        private void bbiChart_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowChart(); 
        }
        
        /// <summary>
        /// Stores the new expanded state in the settings. The first time, ControlToHide is still
        /// the placeholder panel; it is replaced by a PivotChart over this grid, sent to the back
        /// so it docks at the edge with the splitter between it and the grid, and the panel is
        /// disposed. Later toggles find a PivotChart and only save the state.
        /// </summary>
        private void chartSplitter_SplitterStateToggled(object sender, EventArgs e)
        {
            CommonSettings.Instance.ShowPivotGridChart = !chartSplitter.IsCollapsed;

            if (chartSplitter.ControlToHide is Panel)
            {
                Control ctrl = chartSplitter.ControlToHide;
                PivotChart chart = new PivotChart(this.pivotGridControl);
                chart.Dock = DockStyle.Right;
                chart.Parent = this;
                chart.SendToBack();
                this.chartSplitter.ControlToHide = chart; //Could be panel or chart.
                ctrl.Dispose();
            }
        }

        /// <summary>
        /// Opens a copy of this pivot as a new document: same connection, a new collection holding
        /// the same predefined parameter entries (a null collection stays null), the same
        /// DataSource object and a copy of the layout. The copy is marked modified so it can be
        /// saved.
        /// </summary>
        private void bbiDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PivotGridForm doc = new PivotGridForm();            
            ToadPivotGridControl pivit = doc.ToadPivotGrid;
            pivit.IsModified = true;
            pivit.Connection = this.Connection;

            if (this.predefinedParameters != null)
            {
                pivit.predefinedParameters = new PredefinedParameterCollection();

                foreach (KeyValuePair<string, IDataParameter> kvp in this.predefinedParameters)
                {
                    pivit.predefinedParameters[kvp.Key] = kvp.Value;
                }
            }            

            pivit.PivotGrid.DataSource = this.pivotGridControl.DataSource; 
            if (!String.IsNullOrEmpty(this.pivotGridControl.DataMember))
            {
                pivit.PivotGrid.DataMember = this.pivotGridControl.DataMember;
            }

            //reset the existing layout options.
            using (MemoryStream stream = new MemoryStream())
            {
                // Sub fields are stripped for the layout snapshot and restored right after, as
                // DoFileSave does; the copy builds its own from the restored layout.
                FieldAppearanceForm.StripSubFields(this.pivotGridControl);
                this.pivotGridControl.SaveLayoutToStream(stream, OptionsLayoutBase.FullLayout);
                FieldAppearanceForm.PropagateSubFields(this.pivotGridControl);
                // SaveLayoutToStream leaves the position at the end; without rewinding, the
                // restore would read nothing.
                stream.Seek(0, SeekOrigin.Begin);
                pivit.PivotGrid.RestoreLayoutFromStream(stream, OptionsLayoutBase.FullLayout);
                FieldAppearanceForm.PropagateSubFields(pivit.PivotGrid);
           }
           Global.MainForm.AddDocument(doc);   
        }

        /// <summary>
        /// The "open as document" item is hidden when this control already sits in a PivotGridForm.
        /// </summary>
        private void popupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            if (this.Parent is PivotGridForm)
            {
                this.bbiDocument.Visibility = BarItemVisibility.Never;
            }
            else
            {
                this.bbiDocument.Visibility = BarItemVisibility.Always;
            }
        }

        /// <summary>
        /// Runs every 500 ms while the field list is open; once Global.IsVisible reports this
        /// control as not visible, the field list is closed and the timer stops.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!Global.IsVisible(this))
            {
                this.pivotGridControl.DestroyCustomization(); 
                this.timer.Stop();
            }
        }

        /// <summary>
        /// Click handler of bbiChartHorizontal: builds a new PivotChart of the same graph type
        /// docked at the bottom, swaps it in, disposes the old one, swaps the menu items and saves
        /// the horizontal choice.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PivotChart old  = chartSplitter.ControlToHide as PivotChart;
            PivotChart graph = new PivotChart(pivotGridControl, old.GraphType);
            
            chartSplitter.Dock = DockStyle.Bottom;
            graph.Dock = DockStyle.Bottom;
            graph.Parent = this;
            graph.SendToBack();
            this.chartSplitter.ControlToHide = graph; //Could be panel or chart.
            old.Dispose();

            bbiChartHorizontal.Visibility = BarItemVisibility.Never;
            bbiChartVertical.Visibility = BarItemVisibility.Always;

            CommonSettings.Instance.ShowPivotGridChartVertical = false;
        }

        /// <summary>
        /// Click handler of bbiChartVertical: the same swap as the horizontal handler but docked
        /// right, and the vertical choice is saved.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PivotChart old = chartSplitter.ControlToHide as PivotChart;
            PivotChart graph = new PivotChart(pivotGridControl, old.GraphType);

            chartSplitter.Dock = DockStyle.Right;
            graph.Dock = DockStyle.Right;
            graph.Parent = this;
            graph.SendToBack();
            this.chartSplitter.ControlToHide = graph; //Could be panel or chart.
            old.Dispose();

            bbiChartHorizontal.Visibility = BarItemVisibility.Always;
            bbiChartVertical.Visibility = BarItemVisibility.Never;

            CommonSettings.Instance.ShowPivotGridChartVertical = true;
        }
    }
}
