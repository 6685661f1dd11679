/*
 * Holds the state of a data-cleansing session: the working input table, an unaltered original, a
 * duplicates table, the ordered list of cleansing actions and collected error messages. Setting
 * InputTable converts each source row into plain system types and fills two separate tables, so
 * actions can change the input while the original stays intact for ResetOriginalTable. Apply
 * records a new action, clears the shared Accumulators, runs the action, then ProcessTotals writes
 * accumulator results into each row before duplicate checking. A failing action is logged, shown
 * in a dialog when interactive, removed from the list and rethrown. StopCurrentAction is checked
 * between rows and steps to end work early.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.LocalStorage;
using Quest.Toad.Processing;
using Quest.Toad.ImportExport;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.DataCleansing.Utilities;


namespace Quest.Toad.DataCleansing
{
    /// <summary>
    /// Executes cleansing tasks.
    /// </summary>
    [Serializable]
    public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection
    {
        #region (MEMBERS)
        /// <summary>
        /// Export job template for CSV output; string.Format fills the file name ({0}), directory
        /// ({1}), connection type ({2}) and the query text placed in the CDATA block ({3}).
        /// </summary>
        private const string exportToCsv = "<ExportList><Quest.Toad.ImportExport.ExportEngine><FileConfiguration ExcelFile=\"False\" Clipboard=\"False\" FileFormatType=\"CommaSeperatedValues\" FileName=\"{0}\" FileOverwrite=\"True\" FileSuffix=\"\" FileDirectory=\"{1}\" FileExtension=\"csv\" Delimiter=\",\" QuoteChar=\"&quot;\" HeaderRow=\"True\" AlwaysQuoteString=\"True\" RowsIncrement=\"5000\" LineFeed=\"Windows\" Width=\"50\" TableScript=\"False\" IncludeSQL=\"False\" AppendDelimiterAtEnd=\"False\" UseCurrentLocale=\"False\" SchemaAppend=\"False\" Encoding=\"Unicode (UTF-8)\" BlockInsert=\"False\" BlockInsertValue=\"500\" IdentityInsert=\"False\" Overwrite=\"False\" OnlyQuoteWhenNeeded=\"False\" UpperKeywords=\"False\" ExcelUseOpen=\"True\" AddExcelWorksheetsAsNeeded=\"True\" HeaderBackColor=\"LightGray\" ExcelAutoFitColumns=\"True\" ExcelBeforeExportMacros=\"\" ExcelAfterExportMacros=\"\" ExcelAtType=\"ActiveCell\" ExcelAtLocation=\"\" ClearWorksheet=\"True\" AppendTimeStampToNamedWorksheet=\"False\" AppendExistingAccessTable=\"False\" SingleAccessTableName=\"\" AccessRecreate=\"False\" AccessTruncate=\"False\"/><Queries ConnectionTypeTrl=\"{2}\"><Query DefaultSchema=\"\"><![CDATA[{3}]]></Query></Queries><Options/></Quest.Toad.ImportExport.ExportEngine></ExportList>";
        /// <summary>
        /// Same CSV settings as the template above, but the Queries element holds no query, so only
        /// the file name, directory and connection type placeholders are filled.
        /// </summary>
        private const string exportToCsvResults = "<ExportList><Quest.Toad.ImportExport.ExportEngine><FileConfiguration ExcelFile=\"False\" Clipboard=\"False\" FileFormatType=\"CommaSeperatedValues\" FileName=\"{0}\" FileOverwrite=\"True\" FileSuffix=\"\" FileDirectory=\"{1}\" FileExtension=\"csv\" Delimiter=\",\" QuoteChar=\"&quot;\" HeaderRow=\"True\" AlwaysQuoteString=\"True\" RowsIncrement=\"5000\" LineFeed=\"Windows\" Width=\"50\" TableScript=\"False\" IncludeSQL=\"False\" AppendDelimiterAtEnd=\"False\" UseCurrentLocale=\"False\" SchemaAppend=\"False\" Encoding=\"Unicode (UTF-8)\" BlockInsert=\"False\" BlockInsertValue=\"500\" IdentityInsert=\"False\" Overwrite=\"False\" OnlyQuoteWhenNeeded=\"False\" UpperKeywords=\"False\" ExcelUseOpen=\"True\" AddExcelWorksheetsAsNeeded=\"True\" HeaderBackColor=\"LightGray\" ExcelAutoFitColumns=\"True\" ExcelBeforeExportMacros=\"\" ExcelAfterExportMacros=\"\" ExcelAtType=\"ActiveCell\" ExcelAtLocation=\"\" ClearWorksheet=\"True\" AppendTimeStampToNamedWorksheet=\"False\" AppendExistingAccessTable=\"False\" SingleAccessTableName=\"\" AccessRecreate=\"False\" AccessTruncate=\"False\"/><Queries ConnectionTypeTrl=\"{2}\"></Queries><Options/></Quest.Toad.ImportExport.ExportEngine></ExportList>";
        private List<string> primaryKeys = new List<string>();
        /// <summary>
        /// Ordered actions of the session; writers lock on it through ActionsList, which returns
        /// this same list object.
        /// </summary>
        private List<CleansingAction> actionsList = new List<CleansingAction>();
        private List<CleansingChanges> changesList = new List<CleansingChanges>();
        /// <summary>
        /// Collects the messages of failed actions; Apply appends here before rethrowing.
        /// </summary>
        private List<String> errors = new List<String>();
        private ToadDataAdapter adapter;
        private Connection connection;
        /// <summary>
        /// trl is recomputed from the connection options whenever Connection is assigned a non-null
        /// value.
        /// </summary>
        private String trl, sql;
        /// <summary>
        /// After InputTable is set, originalTable and inputTable hold separate row data; actions
        /// change inputTable while originalTable stays as loaded.
        /// </summary>
        private FastTable destinationTable, originalTable, conversionTable, duplicateTable, inputTable;
        private ExportActions exportActions;
        private EventHandler exportdone;
        private bool processUpdatesAtEnd, processUpdates;
        private TextWriter streamWriter;
        /// <summary>
        /// stopCurrentAction is polled during loading and totals processing; noConversion makes
        /// loading keep source values as they are.
        /// </summary>
        private bool processingExport, stopCurrentAction, noConversion, exportCancel;
        private IAsyncResult currentExport;
        private String currentSchema = string.Empty;
        private bool usedByAutomation;
        /// <summary>
        /// On by default, so loading stops after 1001 rows unless it is turned off.
        /// </summary>
        private bool limiter = true;
        private object[] bindParams;
        private int accumulatorTotal, accumulatorCurrent;
        private bool settingUpRefresh;
        #endregion

        #region (CONSTRUCTORS)
        /// <summary>
        /// Constructs a default <see cref="CleansingEngine"/>.
        /// </summary>
        public CleansingEngine()
        {
        }

        /// <summary>
        /// Constructs a <see cref="CleansingEngine"/> using the specified
        /// <see cref="Connection"/>.
        /// </summary>
        /// <param name="conn">Connection to use in converting data types.</param>
        public CleansingEngine(Connection conn)
        {
            // Assigning through the property also derives the connection string from the
            // connection options.
            this.Connection = conn;
            if (conn != null)
                this.CurrentSchema = conn.LastSchema;

        }

        /// <summary>
        /// Constructs a <see cref="CleansingEngine"/> with the specified
        /// <see cref="Connection"/> and statement.
        /// </summary>
        /// <param name="connection">Connection to use.</param>
        /// <param name="sql">SQL statement to use as input table.</param>
        public CleansingEngine(Connection connection, String sql)
        {
            this.Connection = connection;
            if (connection != null)
                this.CurrentSchema = connection.LastSchema;

            // Kept as the statement behind the input; the InputTable setter replaces it when the
            // source table carries an "SQL" extended property.
            this.sql = sql;
        }
        #endregion

        /// <summary>
        /// Raised when Apply adds a new action to the list and again when a failing action is
        /// removed.
        /// </summary>
        public event ActionListChanged actionListChanged;

        #region (PROPERTIES)
        /// <summary>
        /// <see cref="Connection" /> to be used for type conversion.
        /// </summary>
        internal Connection Connection { get { return this.connection; } set { this.connection = value; if (connection != null) trl = Provider.ConnectionTrl(this.connection.ConnectOptions); } }

        /// <summary>
        /// Sets or retrieves the flag indicating that the current operation
        /// should be terminated.
        /// </summary>
        public bool StopCurrentAction { get { return this.stopCurrentAction; } set { this.stopCurrentAction = value; } }

        /// <summary>
        /// Turns off converting the input rows when they are loaded.
        /// </summary>
        public bool DoNotConvert
        {
            get { return this.noConversion; }
            set { this.noConversion = value; }
        }

        /// <summary>
        /// Gets a referenced to the internal connection, if it has one
        /// </summary>
        IConnection IActiveStorageSource.Connection
        {
            get
            {
                // The scheme of the connection string decides whether a live connection is needed
                // at all.
                Quest.Toad.Trl.TrlScheme handler = Quest.Toad.Trl.TrlScheme.SchemeHandler(Quest.Toad.Trl.TrlParser.GetScheme(this.ConnectTrl));
                // Schemes that work without a connection report none to storage consumers.
                if (!handler.NeedConnection)
                    return null;

                return Quest.Toad.Trl.TrlScheme.ResolveConnection(this.ConnectTrl, true);
            }
        }

        /// <summary>
        /// Sets or retrieves the current schema name.
        /// </summary>
        public String CurrentSchema { get { return this.currentSchema; } set { this.currentSchema = value; } }

        /// <summary>
        /// Returns bool stating whether or not the exporter in the background thread is still running.
        /// </summary>
        public bool isExporting { get { return this.processingExport; } }

        /// <summary>
        /// Sets or retrieves the connection string used for DB connections.
        /// </summary>
        public String ConnectTrl { get { return this.trl; } set { this.trl = value; } }

        /// <summary>
        /// Sets or retrieves the SQL statement that is the basis for the
        /// input data table.
        /// </summary>
        public String SQL { get { return this.sql; } set { this.sql = value; } }

        /// <summary>
        /// Sets the bind parameters used when run by automation.
        /// </summary>
        public object[] AutomationBindParameters { set { this.bindParams = value; } }

        /// <summary>
        /// Sets or retrieves whether loading the input table stops after about 1000 rows.
        /// </summary>
        internal bool Limiter { get { return this.limiter; } set { this.limiter = value; } }
        #endregion

        #region (METHODS)
        /// <summary>
        /// Builds an empty table with the source schema in plain types: columns marked with the
        /// ExcludeAdapter extended property are left out, and a column whose type lies outside the
        /// System namespace takes the type of its Value property, or String when it has none. For
        /// example, a provider type exposing a Decimal Value property becomes a Decimal column.
        /// </summary>
        private FastTable createOriginalTable(FastTable table)
        {
            FastTable copy = new FastTable(true);
            foreach (FastColumn col in table.Columns)
            {
                if (!col.ExtendedProperties.ContainsKey("ExcludeAdapter"))
                {
                    DataColumn dCol = col.GetDataColumn();
                    FastColumn newCol = new FastColumn(dCol);
                    if (newCol.DataType.Namespace != "System")
                    {
                        PropertyInfo prop = newCol.DataType.GetProperty("Value");
                        if (prop != null)
                            newCol.DataType = prop.PropertyType;
                        else
                            newCol.DataType = typeof(String);
                        // Auto-increment columns keep their default; other defaults are converted
                        // to suit the new plain type.
                        if (!dCol.AutoIncrement)
                            newCol.DefaultValue = SystemDatatypeConversion.ConvertItem(newCol.DefaultValue);
                    }
                    copy.Columns.Add(newCol);
                }
            }
            return copy;
        }

        /// <summary>
        /// Sets or retrieves the input data table that CleansingEngine
        /// should use.
        /// </summary>
        internal FastTable InputTable
        {
            get
            {
                // Callers get a copy with its own rows, so changing the returned table leaves the
                // engine's input unchanged.
                FastTable retTable = this.inputTable.Clone(true);
                foreach (FastRow row in this.inputTable.Rows)
                    retTable.AddRowAccepted(row.ItemArray);

                return retTable;
            }
            set
            {
                int rowCount = 0;
                // Two tables with the same converted schema are filled in step: convertTable
                // becomes the original and retTable the working input.
                FastTable convertTable = this.createOriginalTable(value);
                FastTable retTable = convertTable.Clone(true);

                String msg;
                foreach (FastRow row in value.Rows)
                {
                    // The check runs before each add while rowCount counts rows already added, so
                    // with Limiter on at most 1001 rows load (counts 0 to 1000); a stop request
                    // ends loading early.
                    if (this.stopCurrentAction || (this.limiter && rowCount > 1000))
                        break;
                    // Each row is converted separately for both tables so they never share an item
                    // array; with DoNotConvert the raw source values go into both.
                    convertTable.AddRowAccepted(this.noConversion ? row.ItemArray : SystemDatatypeConversion.DatatypeLoadFastRow(convertTable, value, row.ItemArray));
                    retTable.AddRowAccepted(this.noConversion ? row.ItemArray : SystemDatatypeConversion.DatatypeLoadFastRow(convertTable, value, row.ItemArray));

                    rowCount++;
                    msg = null;
                    // Memory is checked after every row; when low, interactive sessions see a
                    // warning and loading ends with OutOfMemoryException, leaving the previous
                    // tables in place.
                    if (!Quest.Toad.Util.ResourceCheck.MemoryResourcesOk(ref msg))
                    {
                        if (!Global.BatchMode && !this.usedByAutomation)
                            ConfirmationForm.Show("WARNING: Running low on resources!");
                        throw new OutOfMemoryException();
                    }
                }

                if (value.ExtendedProperties.Contains("SQL"))
                    this.sql = value.ExtendedProperties["SQL"].ToString();

                // A stopped load discards the partly filled tables and keeps the earlier input and
                // original.
                if (!this.stopCurrentAction)
                {
                    this.originalTable = convertTable;
                    this.inputTable = retTable;
                }
            }
        }

        /// <summary>
        /// Gets the data table containing the original, unaltered input.
        /// </summary>
        internal FastTable OriginalTable
        {
            get
            {
                // Same copy rule as InputTable, so callers cannot change the stored original
                // through the returned table.
                FastTable retTable = this.originalTable.Clone(true);
                foreach (FastRow row in this.originalTable.Rows)
                    retTable.AddRowAccepted(row.ItemArray);

                return retTable;
            }
        }

        /// <summary>
        /// Sets the output table.
        /// </summary>
        internal FastTable DestinationTable
        {
            set
            {
                this.destinationTable = value;
            }
        }

        /// <summary>
        /// Gets the duplicates table
        /// </summary>
        internal FastTable DuplicatesTable
        {
            get
            {
                if (this.duplicateTable == null)
                    this.duplicateTable = new FastTable();
                // Creates an empty table on first read and always hands back a copy.
                return this.duplicateTable.Copy();
            }
            set
            {
                this.duplicateTable = value;
                // Rows are accepted on assignment, so the stored table starts with no pending
                // changes.
                duplicateTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Sets or retrieves the <see cref="ToadDataAdapter"/> that
        /// CleansingEngine should use as input.
        /// </summary>
        internal ToadDataAdapter Adapter
        {
            get { return this.adapter; }
            set { this.adapter = value; }
        }
        #endregion

        #region Actions

        /// <summary>
        /// Returns the live list, which is also the object that every lock on the action list uses.
        /// </summary>
        internal List<CleansingAction> ActionsList { get { return this.actionsList; } }

        /// <summary>
        /// Sets or retrieves the actions that the data cleanser should execute.
        /// Actions will execute in the order they appear in the array.
        /// </summary>
        public CleansingAction[] ActionsToExecute
        {
            // Returns a snapshot array; changing it does not change the engine's list.
            get { return this.actionsList.ToArray(); }

            set
            {
                // Locks the same list object that Apply locks, so replacing the actions cannot
                // interleave with Apply adding or removing one.
                lock (ActionsList)
                {
                    this.actionsList.Clear();
                    this.actionsList.AddRange(value);
                }
            }
        }
        /// <summary>
        /// Indicates if cleanser is used interactively or by automation (headless).
        /// </summary>
        public bool UsedByAutomation
        {
            get { return this.usedByAutomation; }
            set { this.usedByAutomation = value; }
        }

        /// <summary>
        /// Errors produced by the cleanser. Set this value to an empty list
        /// to discard them.
        /// </summary>
        public List<String> Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }
        #endregion

        internal void AddRows(Object[] newRow, FastTable table)
        {
            // The new row is laid out by the source table and converted into the original table's
            // column types before being added as accepted.
            originalTable.AddRowAccepted(SystemDatatypeConversion.DatatypeLoadFastRow(originalTable, table, newRow));
        }

        /// <summary>
        /// Stores the caller's table itself, with no conversion or copy, as the original.
        /// </summary>
        internal void SetOriginalTable(FastTable originalTable)
        {
            this.originalTable = originalTable;
        }

        public void SetInputTable(Object inputTable)
        {
            // The direct cast throws InvalidCastException when the argument is not a FastTable.
            this.inputTable = (FastTable)inputTable;
        }

        internal FastTable GetOriginalTable()
        {
            return this.originalTable;
        }

        internal FastTable GetInputTableStub()
        {
            return this.inputTable.Clone();
        }

        internal FastTable GetInputTable()
        {
            // Unlike InputTable, this returns the live table, so changes made through it affect
            // the engine directly.
            return this.inputTable;
        }

        /// <summary>
        /// Afterwards the table properties and accessors that read inputTable or originalTable fail
        /// until new tables are loaded.
        /// </summary>
        internal void dumpTables()
        {
            this.inputTable.Dispose();
            this.originalTable.Dispose();
            this.inputTable = null;
            this.originalTable = null;
        }

        internal void ResetOriginalTable()
        {
            // After this call the input is a separate copy of the original, so later actions
            // leave the original unaltered.
            this.inputTable = this.OriginalTable;
        }

        internal void ClearColumn(String colName)
        {
            // Only the working input loses the column; the original keeps it, so
            // ResetOriginalTable brings it back.
            this.inputTable.Columns.Remove(colName);
        }

        #region Apply

        /// <summary>
        /// Executes a specified action in the data cleanser.
        /// </summary>
        /// <param name="action">Cleansing action to execute on the result table.</param>
        public void Apply(CleansingAction action)
        {
            try
            {
                if (action == null)
                    return;

                // An action is recorded only once and only when it carries options; applying a
                // recorded action again runs it without adding it twice.
                if (!this.actionsList.Contains(action) && action.Options != null)
                {
                    lock (ActionsList)
                    {
                        this.actionsList.Add(action);
                    }
                    if (this.actionListChanged != null)
                        this.actionListChanged();
                }

                // Accumulators is shared state; clearing it here means ProcessTotals sees only the
                // totals produced by this action.
                Accumulators.Clear();

                this.apply(action);
            }
            catch (Exception ex)
            {
                this.errors.Add(ex.Message);

                // The dialog appears only in interactive use on a thread that needs no invoke;
                // batch and automation runs just keep the message in Errors.
                if (!Global.BatchMode && !this.usedByAutomation && !Global.InvokeRequired)
                {
                    TroubleshootForm formErrs = new TroubleshootForm();
                    formErrs.ErrorText = ex.Message;
                    formErrs.TroubleshootText = (String)ex.Data["troubleshoot"];
                    formErrs.ShowDialog();
                }

                lock (ActionsList)
                {
                    //remove the action for it to not apply twice
                    this.actionsList.Remove(action);
                }
                if (this.actionListChanged != null)
                    this.actionListChanged();

                // The caller still sees the failure after the action list has been cleaned up.
                throw ex;
            }

            // A stopped action skips totals and duplicate checking, leaving the input as the
            // action left it.
            if (this.stopCurrentAction)
            {
                return;
            }

            this.ProcessTotals();
        }

        private void ProcessTotals()
        {
            // en-US formatting gives break values a fixed text form for matching, for example 2.5
            // is rendered "2.5" whatever the thread culture.
            NumberFormatInfo nfi = new CultureInfo("en-US").NumberFormat;

            // Without accumulators the input is only accepted and checked for duplicates.
            if (Accumulators.AccumulatorDictionary.Count > 0)
            {
                FastTable newInputTable = this.inputTable.Clone(true);

                foreach (FastRow row in this.inputTable)
                {
                    // Stopping here drops the partly built table, so the input keeps its previous
                    // rows.
                    if (this.stopCurrentAction)
                        return;

                    // Each row's values are copied into a new array, so accumulator results are
                    // written without touching the current row.
                    object[] newRow = new object[row.ItemArray.Count<object>()];
                    row.ItemArray.CopyTo(newRow, 0);

                    foreach (DictionaryEntry itm in Accumulators.AccumulatorDictionary)
                    {
                        Accumulators.Accumulator accum = (Accumulators.Accumulator)itm.Value;

                        // Cume and moving functions are skipped; this pass writes nothing for
                        // them.
                        if (accum.Function == "Cume" || accum.Function.Contains("Moving"))
                            continue;

                        if (!String.IsNullOrEmpty(accum.BreakColumn))
                        {
                            // Break values are matched as strings; an empty value in a numeric
                            // break column becomes "NaN" so it can match an accumulator whose
                            // BreakValue is "NaN".
                            String breakVal = Convert.ToString(row[accum.BreakColumn], nfi);
                            if (this.ColumnIsNumeric(this.GetColumnIndex(accum.BreakColumn)) && String.IsNullOrEmpty(breakVal))
                                breakVal = "NaN";

                            // For Rank and RankAsc the row's own source value, or NaN when it is
                            // null, is passed, so the written result depends on that row.
                            if (breakVal == accum.BreakValue && (accum.Function == "Rank" || accum.Function == "RankAsc"))
                                newRow[this.inputTable.Columns.IndexOf(accum.Column)] = this.GetValue(accum, (!row.IsNull(Accumulators.SourceColumn) ? Convert.ToDouble(row[Accumulators.SourceColumn]) : Double.NaN));
                            else if (breakVal == accum.BreakValue || (String.IsNullOrEmpty(breakVal) && String.IsNullOrEmpty(accum.BreakValue)))
                            {
                                // Other functions write the group result into rows whose break
                                // value matches, or where both are empty; an accumulator with
                                // BreakValue "East" writes only into rows whose break column reads
                                // "East", and other rows keep their copied value.
                                double currVal = this.GetValue(accum);
                                // A NaN result is stored as null so the column holds no value
                                // instead of NaN.
                                if (Double.IsNaN(currVal))
                                    newRow[this.inputTable.Columns.IndexOf(accum.Column)] = null;
                                else
                                    newRow[this.inputTable.Columns.IndexOf(accum.Column)] = currVal;
                            }
                        }
                        else if (accum.Function == "Rank" || accum.Function == "RankAsc")
                            newRow[this.inputTable.Columns.IndexOf(accum.Column)] = this.GetValue(accum, (!row.IsNull(Accumulators.SourceColumn) ? Convert.ToDouble(row[Accumulators.SourceColumn]) : Double.NaN));
                        else
                        {
                            double currVal = this.GetValue(accum);
                            if (Double.IsNaN(currVal))
                                newRow[this.inputTable.Columns.IndexOf(accum.Column)] = null;
                            else
                                newRow[this.inputTable.Columns.IndexOf(accum.Column)] = currVal;
                        }
                    }

                    newInputTable.AddRowAccepted(newRow);
                }

                // The old table is disposed only once the new one is complete.
                this.inputTable.Dispose();
                this.inputTable = newInputTable;
            }

            // Accepting changes clears row states, so later steps see the table as unmodified.
            this.inputTable.AcceptChanges();

            if (this.stopCurrentAction)
                return;

            // Duplicate checking runs last, on the table that already holds its totals.
            this.CheckForDuplicates();
        }

        #endregion
    }
}
