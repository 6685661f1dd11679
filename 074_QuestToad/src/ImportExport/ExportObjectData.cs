/*
 * Writes one export source, an ITrl or an in-memory FastTable, FastSet or DataTable, in the format
 * set by the wizard XML, which each constructor parses into options and positional field options.
 * Begin sends a FastSet to the Excel master-detail writers and writes other in-memory tables
 * synchronously. For an ITrl it starts a background adapter and blocks on the wait monitor. On
 * that path SchemaReady writes the header, each PausingRead writes one buffered chunk on a new
 * thread, and Done writes the rest and the footer, closes the writer and calls TableDone, which
 * wakes Begin. State, exception, counts and file name feed the status overrides.
 */
namespace Quest.Toad.ImportExport
{
    using Quest.Toad;
    using Quest.Toad.Db;
    using Quest.Toad.ImportExport.Writers;
    using Quest.Toad.Trl;
    using Quest.Toad.Util;
    using Quest.FastData;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using Toad;
    using Toad.Notification;
    using Toad.Plugin;
    using Toad.Processing;

    /// <summary>
    /// Module to perform the export of data to files.
    /// </summary>
    public sealed class ExportObjectData : StatusObject 
    {
        /// <summary>
        /// Lock and monitor shared by Begin and TableDone: Begin waits on it while the background
        /// adapter runs, and TableDone pulses it once the table is done.
        /// </summary>
        private readonly object wait = new object();
        /// <summary>
        /// Filled by ProcessOptions in element order and applied to columns by position in
        /// UpdateTableColumnOptions; the ColumnName attribute is checked for presence but not
        /// stored.
        /// </summary>
        private List<FieldOption> fieldOptions = new List<FieldOption>();
        private EntryPointType entryPointType = EntryPointType.ExportWizard;
        
        /// <summary>
        /// Threads started by adapter_PausingRead and adapter_Done; each event replaces the stored
        /// thread with a new one, and both thread bodies take the writer lock, so no two of them
        /// write at once.
        /// </summary>
        private Thread pausingThread;
        private Thread doneThread;
        /// <summary>
        /// Starts as Initial, becomes Running in Begin, and is later set to Canceled, Finished,
        /// NonSelect or Error; the status properties read it while the export runs.
        /// </summary>
        private ObjectDataState exportState = ObjectDataState.Initial;
        /// <summary>
        /// Copied from the writer's AttemptedRows and SuccessCount when writing ends, and shown by
        /// the status count properties.
        /// </summary>
        private long attemptedCount;
        private long successCount;
        private ITrl tableTrl;
        /// <summary>
        /// Buffer the background adapter fills; each pause writes its rows and then clears it, so
        /// it holds only the rows read since the last chunk.
        /// </summary>
        private FastTable fastTable;
        /// <summary>
        /// Holds the FastTable, FastSet or DataTable given to a constructor; StartTableWrite may
        /// replace it with a reordered or transposed copy.
        /// </summary>
        private object tableObject;
        /// <summary>
        /// Source column index for each output position, or null to keep the table's own order;
        /// ColumnReordered decides whether a copy is made.
        /// </summary>
        private int[] columnOrder;
        private bool transpose = false;
        private IFastConversion fastConversion;
        /// <summary>
        /// Set by SetCancelFlag; once true the chunk writer skips its rows and stops raising
        /// ReadRows, and TableDone reports Canceled.
        /// </summary>
        private bool cancelTableWrite;
        /// <summary>
        /// Built from the wizard XML; DoneReadThreadWriter replaces it with the writer's options
        /// when the background path ends.
        /// </summary>
        private ExportOptions options = new ExportOptions();

        /// <summary>
        /// Only set on the background path for a TRL that is not exported to an Excel query format;
        /// DoneReadThreadWriter disposes it and sets it back to null.
        /// </summary>
        private ToadDataAdapter adapter;
        private Exception exception;
        private ExportEngine.LogEventHandler logEventHandler;

        private string finalFileName;
        private EventHandler onTableUpdate;
        private EventHandler onTableDone;
        /// <summary>
        /// Created by InitializeWriter; the header code and the background threads lock on it, so
        /// header, chunks and footer never run at the same time.
        /// </summary>
        private WriterBase writer;
        /// <summary>
        /// Cache for StatusDescription, computed by GetText on first read.
        /// </summary>
        private string statusDesc;

        /// <summary>
        /// Event that occurs when some portion of the data has been written.
        /// </summary>
        public event EventHandler OnTableUpdate
        {
            // Handlers are kept in a private field that Begin's finally clears, so a subscription
            // lasts for one run; PausingReadThreadWriter raises it after each written chunk.
            add { onTableUpdate += value; }
            remove { onTableUpdate -= value; }
        }

        /// <summary>
        /// Event that occurs when all portions of the data have been written.
        /// </summary>
        public event EventHandler OnTableDone
        {
            // Raised by TableDone after it pulses Begin; like OnTableUpdate it is cleared at the
            // end of Begin.
            add { onTableDone += value; }
            remove { onTableDone -= value; }
        }

        /// <summary>
        /// The final file name that was used.
        /// </summary>
        public string FinalFileName
        {
            get { return this.finalFileName; }
        }

        /// <summary>
        /// Any exception that occurred on the writing.
        /// </summary>
        public Exception Exception
        {
            get { return this.exception; }
        }

        /// <summary>
        /// The name of the directory to append the file specification to if relative.
        /// </summary>
        public string AppendDirectory
        {
            get { return options.AppendDirectory; }
            set { options.AppendDirectory = value; }
        }

        /// <summary>
        /// Gets the state of the writing.
        /// </summary>
        public ObjectDataState State { get { return this.exportState; } }        
        

        //
        // Some overridable write options
        //

        /// <summary>
        /// The name of the table being written.
        /// </summary>
        public string TableName
        {
            get { return options.TableName; }
            // The setter only assigns while the value is null, so a table name that
            // ProcessFileConfiguration wrote straight into options from the XML is not overwritten
            // by a later set. SchemaName and UserName follow the same rule.
            set { if (options.TableName == null) options.TableName = value; }
        }
        
        /// <summary>
        /// The schema of the table being written.
        /// </summary>
        public string SchemaName
        {
            get { return options.SchemaName; }
            set { if (options.SchemaName == null) options.SchemaName = value; }
        }
                
        /// <summary>
        /// The object user name of the table being written.
        /// </summary>
        public string UserName
        {
            get { return options.UserName; }
            set { if (options.UserName == null) options.UserName = value; }
        }

        /// <summary>
        /// The summary name to describe the table being written.
        /// </summary>
        public string SummaryName
        {
            get
            {
                // Begin uses this for the Excel caption: a QueryTrl gives the fixed SQL Query
                // text, any other TRL its object name, and an in-memory source the Table Result
                // Set text.
                if (tableTrl != null)
                {
                    // The TRL is bogus so fill in something meaningful
                    if (tableTrl as QueryTrl != null) return Global.GetString(typeof(ExportObjectData), "SQL Query");
                    return TrlScheme.ObjectName(tableTrl);
                }
                else return TABLE_RESULT_SET;
            }
        }
        
        private string TABLE_RESULT_SET = Global.GetString(typeof(ExportObjectData), "Table Result Set");
        private string UNSUPPORTED_DATATYPE_COLUMN_2 = Global.GetString(typeof(ExportObjectData), "Warning: Unsupported datatype {0}, column {1} excluded.");

        //
        // Up front write options
        //

        /// <summary>
        /// Whether to start Excel if at limit. Else, muck on and ignore limits or  skip limits.
        /// </summary>
        public ExcelLimitDialogResult ExcelLimitDialogResult
        {
            // Once a writer exists the value is read from the writer's options, so callers see
            // what the writer holds rather than the value set up front. DoneReadThreadWriter
            // copies the writer's options back before clearing the writer, so the value is still
            // readable afterwards.
            get { return writer == null? options.ExcelLimitDialogResult : writer.Options.ExcelLimitDialogResult; }
            set { options.ExcelLimitDialogResult = value; }
        }

        /// <summary>
        /// Formatted in Begin with SummaryName as {0} and stored as options.ExcelCaption.
        /// </summary>
        private string EXCEL_CAPTION_1 = Global.GetString(typeof(ExportObjectData), "Exported data for object {0} has reached the maximum row limit of 65536 rows for an Excel worksheet.  You can add worksheets for this object as needed, can skip exporting the remaining data for this object, or can cancel exporting for all remaining objects.\r\nHow do you want to proceed?");

        /// <summary>
        /// Export to Excel in Open XML format or Open it in Excel.
        /// </summary>
        internal bool ExcelUseOpen
        {
            get { return options.ExcelUseOpen; }
            set { options.ExcelUseOpen = value; }
        }

        /// <summary>
        /// Append to the export file if export is to a .csv or text file.
        /// </summary>
        internal bool FileAppend 
        {
            get { return options.FileAppend; }
            set { options.FileAppend = value; }
        }

        /// <summary>
        /// Export the file to the Windows clipboard.
        /// </summary>
        internal bool Clipboard
        {
            get { return options.ClipBoard; }
            set { options.ClipBoard = value; }
        }    
        
        /// <summary>
        /// Create an instance to perform writing.
        /// </summary>
        /// <param name="entryPointType"></param>
        /// <param name="trl">The object to read data from.</param>
        /// <param name="wizardXML">The XML describing the writing options.</param>
        public ExportObjectData(EntryPointType entryPointType, ITrl trl, string wizardXML)
        {            
            this.entryPointType = entryPointType;
            TableName = SchemaName = UserName = null;

            this.tableTrl = trl;
            // ProcessXml must run after tableTrl is assigned, since the TRL's location decides
            // which TableOption node supplies the field options.
            ProcessXml(wizardXML);
        }        

        /// <summary>
        /// Create an instance to perform writing.
        /// </summary>
        /// <param name="entryPointType"></param>
        /// <param name="trl">The object to read data from.</param>
        /// <param name="wizardXML">The XML describing the writing options.</param>
        /// <param name="columnOrder">The order of the columns in the set.</param>
        public ExportObjectData(EntryPointType entryPointType, ITrl trl, string wizardXML, int[] columnOrder)
        {
            this.entryPointType = entryPointType;
            TableName = SchemaName = UserName = null;

            this.tableTrl = trl;
            this.columnOrder = columnOrder;
            ProcessXml(wizardXML);
        }

        /// <summary>
        /// Create an instance to perform writing.
        /// </summary>
        /// <param name="entryPointType"></param>
        /// <param name="tableObject">The dataset to write.</param>
        /// <param name="wizardXML">The XML describing the writing options.</param>
        /// <param name="columnOrder">The order of the columns in the set.</param>
        /// <param name="fastConversion">Conversion</param>
        public ExportObjectData(EntryPointType entryPointType, FastTable tableObject, string wizardXML, int[] columnOrder, IFastConversion fastConversion)
        {            
            this.entryPointType = entryPointType;
            this.fastConversion = fastConversion;

            TableName = SchemaName = UserName = null;
            // Set before ProcessXml, which reads the TableOption with an empty TableLocation only
            // when tableTrl is null and tableObject is not.
            this.tableObject = tableObject;
            this.columnOrder = columnOrder;
            ProcessXml(wizardXML);
        }

        /// <summary>
        /// Create an instance to perform writing.
        /// </summary>
        /// <param name="entryPointType"></param>
        /// <param name="tableObject">The fast dataset to write.</param>
        /// <param name="wizardXML">The XML describing the writing options.</param>
        /// <param name="columnOrder">The order of the columns in the set.</param>
        /// <param name="fastConversion">Conversion</param>
        public ExportObjectData(EntryPointType entryPointType, FastSet tableObject, string wizardXML, int[] columnOrder, IFastConversion fastConversion)
        {            
            this.entryPointType = entryPointType;
            this.fastConversion = fastConversion;

            TableName = SchemaName = UserName = null;
            this.tableObject = tableObject;
            this.columnOrder = columnOrder;
            ProcessXml(wizardXML);
        }
        
        /// <summary>
        /// Create an instance to perform writing.
        /// </summary>
        /// <param name="entryPointType"></param>
        /// <param name="tableObject">The DataTable to write.</param>
        /// <param name="wizardXML">The XML describing the writing options.</param>
        /// <param name="columnOrder">The order of the columns in the set.</param>
        public ExportObjectData(EntryPointType entryPointType, DataTable tableObject, string wizardXML, int[] columnOrder)
        {
            this.entryPointType = entryPointType;
            TableName = SchemaName = UserName = null;

            this.tableObject = tableObject;
            this.columnOrder = columnOrder;
            ProcessXml(wizardXML);
        }

        private string STATUS_NA = Global.GetString(typeof(ExportObjectData), "Query");

        private string EXPORT_STATE_CANCELLED = Global.GetString(typeof(ExportObjectData), "Cancelled");
        private string EXPORT_STATE_FINISHED = Global.GetString(typeof(ExportObjectData), "Finished");
        private string EXPORT_STATE_NOT_STARTED = Global.GetString(typeof(ExportObjectData), "Not Started");
        private string EXPORT_STATE_RUNNING = Global.GetString(typeof(ExportObjectData), "Running");
        private string EXPORT_STATE_UNKNOWN = Global.GetString(typeof(ExportObjectData), "Unknown");
        private string ERROR_1 = Global.GetString(typeof(ExportObjectData), "Error: {0}");

        /// <summary>
        /// Begin the writing of the data to the file.
        /// </summary>
        /// <param name="logEventHandler"></param>
        /// <param name="connections"></param>
        /// <param name="context"></param>
        internal void Begin(ExportEngine.LogEventHandler logEventHandler, Dictionary<IConnection, IDbConnection> connections, object context)
        {
            // Kept only for this run: the finally below clears it, after which LogEvent drops
            // messages.
            this.logEventHandler = logEventHandler;
            // Freeware limits are turned off for every run.
            options.UseFreewareLimit = false;
            options.Freeware = 0;
            // The caption names the object through SummaryName and reaches the writer through
            // options.
            options.ExcelCaption = string.Format(EXCEL_CAPTION_1, this.SummaryName);
                
            this.exportState = ObjectDataState.Running;
            try
            {
                // The FastSet test must come first, because the next branch matches any non-null
                // tableObject and would send a FastSet to StartTableWrite.
                if (tableTrl == null && tableObject != null && tableObject is FastSet)
                {                    
                    StartMasterDetailWrite(context);                    
                }
                else if (tableTrl == null && tableObject != null)
                {
                    StartTableWrite(context);
                }
                else
                {
                    // The lock is taken before the adapter starts, so a TableDone on another
                    // thread blocks on lock(wait) until Monitor.Wait releases it, and its Pulse
                    // cannot arrive before Begin is waiting. When StartBackgroundAdapter returns
                    // false, no wait happens and Begin returns.
                    lock (wait)
                    {                        
                        if (StartBackgroundAdapter(connections, context))
                        {
                            Monitor.Wait(wait);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.exportState = ObjectDataState.Error;
                // Only an exact TargetInvocationException is unwrapped to its inner exception. An
                // inner message containing that error code is replaced by the active-cell text,
                // where {0} is a newline used twice to leave a blank line and {1} is the inner
                // exception. On the synchronous paths TableDone has already run in a finally
                // before this catch, so the state ends as Error rather than Finished.
                if (ex.GetType() == typeof(TargetInvocationException))
                {
                    if (ex.InnerException.Message.Contains("0x800A03EC"))
                    {
                        string message = Global.GetString(typeof(ExportObjectData), "Cannot write at active cell. Change the active cell and try again.{0}{0}{1}", Environment.NewLine, ex.InnerException);
                        this.exception = new Exception(message);
                    }
                    else
                    {
                        this.exception = ex.InnerException;
                    }
                }
                else this.exception = ex;
            }
            finally
            {
                // Runs whether or not writing failed, so subscribers and the log handler never
                // carry over to a later Begin call.
                this.logEventHandler = null;
                onTableUpdate = null;
                onTableDone = null;
            }
        }
        
        /// <summary>
        /// Cancel the writing already in progress.
        /// </summary>
        public void Cancel()
        {
            // Can be called while Begin is waiting; SetCancelFlag marks the state Canceled and
            // stops the writer and, on the background path, the adapter.
            SetCancelFlag(true);
        }

        /// <summary>
        /// Creates the writer for options.FileFormat and calls its Initialize. It returns false and
        /// leaves writer null when no writer is produced or Initialize fails. A format with no case
        /// stores the exception and throws it.
        /// </summary>
        private bool InitializeWriter(object context)
        {
            switch (options.FileFormat)
            {
            case FileFormatType.CommaSeperatedValues:
            case FileFormatType.TabDelimitedText:
            case FileFormatType.DelimitedText:
                // Delimited formats reset Width to -1 before the writer is built, overriding any
                // Width from the XML.
                this.options.Width = -1;
                writer = new WriterText(tableTrl, tableObject, options);
                break;

            case FileFormatType.FixedColumnWidth:
                // Fixed-width output clears quoting and the delimiter, overriding whatever the XML
                // set for them.
                this.options.QuoteChar = String.Empty;
                this.options.AlwaysQuoteString = false;
                this.options.Delimiter = String.Empty;
                writer = new WriterFixedWidth(tableTrl, tableObject, options);
                break;

            case FileFormatType.HtmlTable:
                writer = new WriterHtml(tableTrl, tableObject, options);
                break;

            case FileFormatType.XmlData:
                writer = new WriterXmlData(tableTrl, tableObject, options);
                break;

            case FileFormatType.InsertStatements:
                writer = new WriterScript(tableTrl, tableObject, options);
                break;

            case FileFormatType.ExcelFile:
                writer = new WriterExcel(tableTrl, tableObject, options);
                break;
            case FileFormatType.ExcelFile2007:
                writer = new WriterExcel2007OleDB(tableTrl, tableObject, options);
                break;

            case FileFormatType.ExcelInstance:
            case FileFormatType.ExcelInstanceActive:
            case FileFormatType.ExcelInstancePivot:
            case FileFormatType.ExcelInstancePivotActive:            
            case FileFormatType.ExcelInstanceQuery:
            case FileFormatType.ExcelInstanceQueryActive:
            case FileFormatType.ExcelInstanceQueryPivot:
            case FileFormatType.ExcelInstanceQueryPivotActive:
            case FileFormatType.ExcelInstanceActiveNewSheet:
            case FileFormatType.ExcelInstanceColumnChart:
            case FileFormatType.ExcelInstancePieChart:
                // Excel instance formats get their writer from GetNonBusyWriter, passing the
                // context given to Begin; the other formats construct a writer directly.
                writer = WriterExcelInstance.GetNonBusyWriter(tableTrl, tableObject, options, context);
                break;
            case FileFormatType.AccessDatabase:
            case FileFormatType.AccessDatabase2007:
                writer = new WriterAccessDB(tableTrl, tableObject, options);
                break;
            case FileFormatType.NewTable:
                writer = new WriterNewTable(tableTrl, tableObject, options);
                break;
            case FileFormatType.SharePointList:
                writer = new WriterSharePointList(tableTrl, tableObject, options);
                break;
            default:
                this.exception = new Exception(Global.GetString(typeof(ExportObjectData), "Writer format {0} not yet implemented.", options.FileFormat));
                throw this.exception;
            }
            if (writer != null && !writer.Initialize())
                writer = null;
            return (writer != null);
        }

        /// <summary>
        /// Starts the background read for a TRL source. It opens or reuses a connection per
        /// IConnection in the shared connections dictionary, builds an adapter whose select and
        /// arguments depend on the connection Type, wires the adapter events to the chunk writers
        /// and starts FillBackground. True means Begin should wait for TableDone. It locks the TRL
        /// and then the writer, so if the adapter raises SchemaReady on another thread, that
        /// handler's writer lock waits until this method returns.
        /// </summary>
        private bool StartBackgroundAdapter(Dictionary<IConnection, IDbConnection> connections, object context)
        {
            lock (this.tableTrl)
            {                
                fastTable = new FastTable(true);
                if (!InitializeWriter(context))
                    return false;

                // Copied now so StatusFileName has a value while the read is still running.
                finalFileName = writer.FinalFileName;

                lock (this.writer)
                {
                    TrlParser trlParser = new TrlParser(this.tableTrl);
                    QueryTrl queryTrl = this.tableTrl as QueryTrl;
                    // For the Excel query formats no adapter is created. The header is written at
                    // once through adapter_SchemaReady, with adapter still null so its cancel
                    // check is skipped, and a new thread runs DoneReadThreadWriter directly, which
                    // then logs the missing adapter as a message rather than an error.
                    if ((options.FileFormat == FileFormatType.ExcelInstanceQuery) ||
                        (options.FileFormat == FileFormatType.ExcelInstanceQueryActive) ||
                        (options.FileFormat == FileFormatType.ExcelInstanceQueryPivot) ||
                        (options.FileFormat == FileFormatType.ExcelInstanceQueryPivotActive))
                    {
                        using (new Busy())
                        {
                            adapter_SchemaReady(null, null);
                            this.doneThread = Plugin.CreateThread(new ThreadStart(DoneReadThreadWriter));
                            this.doneThread.SetApartmentState(ApartmentState.STA);
                            this.doneThread.Start();
                        }
                        return true;
                    }

                    // Every branch below takes the connections lock and opens a connection for
                    // this IConnection only when none is cached, so several exports share one
                    // connection; the branches differ in the statement and its arguments. Type
                    // names are matched ignoring case.
                    if (queryTrl != null)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(queryTrl.Connection))
                                connections[queryTrl.Connection] = queryTrl.Connection.Db(ConnectionType.Application);
                            // A non-empty SchemaUsed switches the cached connection to that schema
                            // before the query's own statement runs with its parameters.
                            if (!string.IsNullOrEmpty(queryTrl.SchemaUsed))
                                queryTrl.Connection.ChangeSchema(connections[queryTrl.Connection], queryTrl.SchemaUsed);
                            this.adapter = ((Connection)queryTrl.Connection).AdapterSpecialExecute(connections[queryTrl.Connection],
                                                                                                   queryTrl.Parser.DatabaseObject, new object[] { queryTrl.Parameters });
                        }
                    }
                    else if (String.Compare(tableTrl.Connection.Type, "sqlserver", true) == 0)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // Arguments are the schema, the second Extra entry or dbo when Extra
                            // is null, and the object name.
                            this.adapter = ((Connection)this.tableTrl.Connection).AdapterSpecialExecute(connections[this.tableTrl.Connection],
                                CommonSql.SelectTableData.String(this.tableTrl.Connection),
                                new object[] { trlParser.Schema, 
                                               trlParser.Extra != null ? trlParser.Extra[1] : "dbo",
                                               trlParser.DatabaseObject });
                        }
                    }
                    else if (String.Compare(tableTrl.Connection.Type, "SqlAzure", true) == 0)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // Unlike the SQL Server branch, the schema is not passed;
                            // BeforeExecutionSetup_EventHandler moves the connection's database to
                            // it before execution.
                            this.adapter = ((Connection)this.tableTrl.Connection).AdapterSpecialExecute(connections[this.tableTrl.Connection],
                                CommonSql.SelectTableData.String(this.tableTrl.Connection),
                                new object[] { trlParser.Extra != null ? trlParser.Extra[1] : "dbo",
                                               trlParser.DatabaseObject });
                            this.adapter.BeforeExecutionSetup += new EventHandler(BeforeExecutionSetup_EventHandler);
                        }
                    }
                    else if (String.Compare(tableTrl.Connection.Type, "sybase", true) == 0)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // Sybase takes the owner from the first Extra entry, defaulting to
                            // dbo.
                            this.adapter = ((Connection)this.tableTrl.Connection).AdapterSpecialExecute(connections[this.tableTrl.Connection],
                                CommonSql.SelectTableData.String(this.tableTrl.Connection),
                                new object[] { trlParser.Schema,
                                               trlParser.Extra != null ? trlParser.Extra[0] : "dbo",
                                               trlParser.DatabaseObject });
                        }
                    }
                    else if (String.Compare(tableTrl.Connection.Type, "IQ", true) == 0 ||
                             String.Compare(tableTrl.Connection.Type, "SQLAnywhere", true) == 0)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // IQ and SQL Anywhere pass only the first Extra entry, defaulting to
                            // DBA, and the object name.
                            this.adapter = ((Connection)this.tableTrl.Connection).AdapterSpecialExecute(connections[this.tableTrl.Connection],
                                CommonSql.SelectTableData.String(this.tableTrl.Connection),
                                new object[] { trlParser.Extra != null ? trlParser.Extra[0] : "DBA",
                                               trlParser.DatabaseObject });
                        }
                    }
                    else if (String.Compare(tableTrl.Connection.Type, "odbc", true) == 0)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // ODBC builds its adapter from the parser and the select text instead
                            // of an argument array.
                            this.adapter = ((Connection)this.tableTrl.Connection).Adapter(connections[this.tableTrl.Connection],
                                                                                          trlParser,
                                                                                          CommonSql.SelectTableData.String(this.tableTrl.Connection));
                        }
                    }
                    else if (String.Compare(tableTrl.Connection.Type, "Cloud Database", true) == 0)
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // Cloud Database builds its own select of every column, with the
                            // object name quoted by the connection's scheme, and passes no
                            // arguments.
                            this.adapter = ((Connection)this.tableTrl.Connection).AdapterSpecialExecute(connections[this.tableTrl.Connection],
                                                                                                string.Format("Select * from {0}", tableTrl.Connection.Scheme.Quote(tableTrl.Connection,
                                                                                                                                                trlParser.DatabaseObject, true)), null);
                        }
                    }
                    else
                    {
                        lock (connections)
                        {
                            if (!connections.ContainsKey(this.tableTrl.Connection))
                                connections[this.tableTrl.Connection] = this.tableTrl.Connection.Db(ConnectionType.Application);
                            // Any other connection type passes the schema and the object name.
                            this.adapter = ((Connection)this.tableTrl.Connection).AdapterSpecialExecute(connections[this.tableTrl.Connection], CommonSql.SelectTableData.String(this.tableTrl.Connection), new object[] { trlParser.Schema, trlParser.DatabaseObject });
                        }
                    }                        
                    this.adapter.SchemaReady += new FastTableHandler(adapter_SchemaReady);
                    this.adapter.PausingRead += new FastTableHandler(adapter_PausingRead);
                    // Binding to Invoke ties the adapter to the handler object held now, so the
                    // adapter keeps logging to it even after Begin clears the field.
                    this.adapter.LogEventHandler += new ExportEngine.LogEventHandler(logEventHandler.Invoke);
                    this.adapter.Done += new EventHandler(adapter_Done);
                    this.adapter.SpoolResults = true;
                    // A writer that needs all rows gets ReadRows -1 and no chunked writes.
                    // Otherwise reading pauses after RowsIncrement rows and
                    // PausingReadThreadWriter raises the limit each time, e.g. 500, then 1000,
                    // then 1500.
                    if (writer.ReadAllRows)
                        this.adapter.ReadRows = -1;
                    else
                    {
                        this.adapter.ReadRows = options.RowsIncrement;
                        this.adapter.AlwaysAllowPause = true;
                    }
                    // Reading continues in the background; the events wired above carry the work
                    // from here, and Begin stays in Monitor.Wait until DoneReadThreadWriter calls
                    // TableDone.
                    this.adapter.FillBackground(fastTable, new CommandResult());
                    return true;
                }
            }
        }

        /// <summary>
        /// Runs before the SqlAzure adapter executes. When the adapter's connection database
        /// differs from the TRL's schema, it moves the connection to that schema. Type is compared
        /// with ==, so the match here is exact and case-sensitive.
        /// </summary>
        private void BeforeExecutionSetup_EventHandler(object sender, EventArgs e)
        {
            if (this.tableTrl.Connection.Type == "SqlAzure")
            {
                IDbConnection conn = ((ToadDataAdapter)sender).DbDataAdapter.SelectCommand.Connection;
                if (!conn.Database.Equals(this.tableTrl.Parser.Schema))
                {
                    this.tableTrl.Connection.ChangeSchema(conn, this.tableTrl.Parser.Schema);
                }
            }
        }
        
        private void TableDone()
        {
            // Any cancel flag wins, and a NonSelect result is kept; every other state, Running
            // included, becomes Finished. An error path that called SetCancelFlag therefore ends
            // as Canceled, with its exception still in Exception.
            if (cancelTableWrite || options.Cancel || exportState == ObjectDataState.Canceled)
                exportState =  ObjectDataState.Canceled;
            else if (exportState != ObjectDataState.NonSelect)
                exportState =  ObjectDataState.Finished;

            // Wakes Begin when it waits on the background path; on the synchronous paths nothing
            // waits and the pulse has no effect.
            lock (wait)
                Monitor.Pulse(wait);

            // Read once: the waiting Begin drops the handlers as soon as the Pulse wakes it.
            EventHandler done = onTableDone;
            if (done != null)
                done(this, null);
        }

        /// <summary>
        /// Turning the flag on marks the state Canceled and logs the user cancel, but only on the
        /// first call. The writer is cancelled only while the previous flag was off, so repeated
        /// calls neither log nor cancel again. The adapter is cancelled only if it exists and is
        /// not already cancelled.
        /// </summary>
        private void SetCancelFlag(bool value)
        {            
            if (value)
            {
                exportState = ObjectDataState.Canceled;
                if (!this.cancelTableWrite)
                    LogEvent(Global.GetString(typeof(ExportObjectData), "User cancelled"), LogEventType.Message);
            }

            if (!this.cancelTableWrite && writer != null)
                writer.Cancel();

            this.cancelTableWrite = value;
            this.options.Cancel = value;

            if (value && adapter != null && !adapter.Cancelled)
                adapter.Cancel();
        }

        //
        // Process the options
        //

        private void ProcessXml(string xmlCommand)
        {    
            // Reset before parsing; it becomes true only through an IsRunFromExportWizard
            // attribute.
            options.IsRunFromExportWizard = false;
            XmlDocument dom = new XmlDocument();
            // A null resolver keeps the parser from loading external DTDs or entities; malformed
            // XML throws out of the constructor that called this.
            dom.XmlResolver = null;
            dom.InnerXml = xmlCommand;
            XmlElement root = dom.DocumentElement;            
            // File settings come from the FileConfiguration children of the root; field settings
            // come from one TableOption node chosen by the source's location.
            ProcessExport(root);
            if (tableTrl != null)
            {
                // Double quotes in the location are replaced with the @quote; token so the value
                // fits inside the double-quoted XPath literal, and the XML must store locations in
                // the same form. A synonym is looked up by its underlying object's location.
                string xpath = string.Format("//Options/TableOption[@TableLocation=\"{0}\"]", tableTrl.Location.Replace("\"", "@quote;"));
                if (tableTrl as ITrlSynonym != null)
                    xpath = string.Format("//Options/TableOption[@TableLocation=\"{0}\"]", ((ITrlSynonym)tableTrl).GetRealTrl().Location.Replace("\"", "@quote;"));

                ProcessOptions(root.SelectSingleNode(xpath));
            }
            else if (this.tableObject != null)
            {
                // In-memory sources use the TableOption with an empty location. When no node
                // matches, ProcessOptions returns and no field options are kept.
                string xpath = string.Format("//Options/TableOption[@TableLocation='']");
                ProcessOptions(root.SelectSingleNode(xpath));
            }                
        }

        private void ProcessExport(XmlNode export)
        {
            // Only FileConfiguration children are read; other child elements are ignored.
            foreach (XmlNode node in export.ChildNodes)            
                switch (node.Name)
                {
                    case "FileConfiguration": ProcessFileConfiguration(node); break;
                }
        }

        /// <summary>
        /// Reads the Fields element of a TableOption into fieldOptions in document order. An
        /// element lacking ColumnName, Include or FixedWidth is skipped, which moves every later
        /// option one column earlier, since options are applied by position.
        /// </summary>
        private void ProcessOptions(XmlNode node)
        {
            if (node == null)
                return;

            foreach (XmlNode child in node.ChildNodes)
                if (child.Name == "Fields")
                    foreach (XmlElement element in child.ChildNodes)
                    {
                        XmlNode name = element.Attributes.GetNamedItem("ColumnName");
                        XmlNode include = element.Attributes.GetNamedItem("Include");
                        XmlNode fixedWidth = element.Attributes.GetNamedItem("FixedWidth");
                        XmlNode alwaysSupport = element.Attributes.GetNamedItem("AlwaysSupport");

                        if (name != null && include != null && fixedWidth != null)
                        {
                            FieldOption option = new FieldOption();
                            // bool.Parse accepts only true or false, ignoring case and surrounding
                            // whitespace, so any other Include value throws and stops
                            // construction.
                            option.IsIncluded = bool.Parse(include.Value);
                            if (alwaysSupport != null)
                                option.AlwaysSupport = bool.Parse(alwaysSupport.Value);
                            if (fixedWidth != null)
                            {
                                // FixedWidth is set only when the text parses as an int;
                                // UpdateTableColumnOptions applies it only when it is above zero.
                                int fWidth = options.Width;
                                if (int.TryParse(fixedWidth.Value, out fWidth))
                                    option.FixedWidth = fWidth;
                            }                            
                            fieldOptions.Add(option);
                        }                        
                    }
        }

        /// <summary>
        /// Copies each known FileConfiguration attribute into options; unknown names are ignored.
        /// Attributes are handled in order, so when both aliases of a pair such as Schema and
        /// SchemaName appear, the later one wins. Boolean, int, decimal and enum parses throw on
        /// bad text, which ends construction.
        /// </summary>
        private void ProcessFileConfiguration(XmlNode node)
        {            
            foreach (XmlAttribute attribute in node.Attributes)
                switch (attribute.Name)
                {                        
                case "QuoteChar":
                    options.QuoteChar = attribute.Value; break;
                case "Delimiter": 
                    options.Delimiter = attribute.Value; break;
                case "FileName":
                    options.FileName = attribute.Value; break;
                case "FileDirectory":
                    options.FileFolder = attribute.Value; break;
                case "FileExtension":
                    options.FileExtension = attribute.Value; break;
                case "FileOverwrite":
                    options.FileOverwrite = Boolean.Parse(attribute.Value); break;
                case "FileSuffix":
                    options.FileSuffix = attribute.Value; break;
                case "FileAppend":
                    options.FileAppend = Boolean.Parse(attribute.Value); break;
                case "HeaderRow":
                    options.HeaderRow = Boolean.Parse(attribute.Value); break;
                case "AlwaysQuoteString":
                    options.AlwaysQuoteString = Boolean.Parse(attribute.Value); break;
                case "Schema": case "SchemaName":
                    options.SchemaName = attribute.Value; break;
                case "UserName":
                    options.UserName = attribute.Value; break;
                case "Table": case "TableName":
                    options.TableName = attribute.Value; break;
                case "FileFormatType":
                    // This Enum.Parse is case-sensitive, unlike the ExcelAtType parse below, which
                    // passes true to ignore case.
                    options.FileFormat = (FileFormatType)Enum.Parse(typeof(FileFormatType), attribute.Value); break;
                case "RowsIncrement":
                    options.RowsIncrement = int.Parse(attribute.Value); break;
                case "Width":
                    options.Width = int.Parse(attribute.Value); break;
                case "Clipboard":
                    options.ClipBoard = Boolean.Parse(attribute.Value); break;
                case "TableScript":
                    options.TableScript = Boolean.Parse(attribute.Value); break;
                case "IncludeSQL":
                    options.IncludeSQL = Boolean.Parse(attribute.Value); break;
                case "AppendDelimiterAtEnd":
                    options.AppendDelimiterAtEnd = Boolean.Parse(attribute.Value); break;
                case "UseCurrentLocale":
                    options.UseCurrentLocale = Boolean.Parse(attribute.Value); break;
                case "SchemaAppend":
                    options.SchemaAppend = Boolean.Parse(attribute.Value); break;          
                case "ZOSDB":
                    options.ZOSDB = attribute.Value; break;
                case "Tablespace":                    
                    options.Tablespace = attribute.Value; break;
                case "UnderlyingQuery":
                    options.UnderlyingQuery = attribute.Value; break;
                case "Encoding":
                    options.Encoding = ExportWizard.GetEncodingFromText(attribute.Value); break;
                case "BlockInsert":
                    options.BlockInsert = Boolean.Parse(attribute.Value); break;
               case "BlockInsertValue":
                    // decimal.Parse uses the current culture, so the decimal separator in the XML
                    // must match it.
                    options.BlockInsertValue = decimal.Parse(attribute.Value); break;
                case "Overwrite":
                    options.ForceOverwrite = Boolean.Parse(attribute.Value); break;
                case "IdentityInsert":
                    options.IdentityInsert = Boolean.Parse(attribute.Value); break;
                case "OnlyQuoteWhenNeeded":
                    options.OnlyQuoteWhenNeeded = Boolean.Parse(attribute.Value); break;
                case "UpperKeywords":
                    options.UpperKeywords = Boolean.Parse(attribute.Value); break;
                case "ExcelFile":
                    options.ExcelFile = Boolean.Parse(attribute.Value); break;
                case "AddExcelWorksheetsAsNeeded":
                    options.AddExcelWorksheetsAsNeeded = Boolean.Parse(attribute.Value); break;
                case "ExcelUseOpen":
                    options.ExcelUseOpen = Boolean.Parse(attribute.Value); break;
                case "HeaderBackColor":
                    options.HeaderBackColor = attribute.Value; break;
                    case "Transpose":
                    // Transpose is kept on this object rather than in options; CloneIfNeeded reads
                    // it.
                    this.transpose = Boolean.Parse(attribute.Value); break;
                case "ExcelAtType":
                    options.ExcelAtType = (ExcelAtType)Enum.Parse(typeof(ExcelAtType), attribute.Value, true); break;
                case "ExcelAtLocation":
                    options.ExcelAtLocation = attribute.Value; break;
                case "ExcelFileModifyExisting":
                    options.ExcelFileModifyExisting = Boolean.Parse(attribute.Value); break;
                case "ExcelAutoFit":
                case "ExcelAutoFitColumns":
                    options.ExcelAutoFit = Boolean.Parse(attribute.Value); break;
                case "ExcelBeforeExportMacros":
                    options.ExcelBeforeExportMacros = attribute.Value; break;
                case "ExcelAfterExportMacros":
                    options.ExcelAfterExportMacros = attribute.Value; break;
                case "IsRunFromExportWizard":
                    options.IsRunFromExportWizard = Boolean.Parse(attribute.Value); break;
                case "InstanceName":
                    options.InstanceName = attribute.Value; break;
                case "Worksheet":
                    options.Worksheet = attribute.Value; break;
                case "Column":
                    options.AtColumn = int.Parse(attribute.Value); break;
                case "Row":
                    options.AtRow = int.Parse(attribute.Value); break;
                case "ClearWorksheet":
                    options.ClearWorkSheet = Boolean.Parse(attribute.Value); break;
                case "AppendTimeStampToNamedWorksheet":
                    options.AppendTimeStampToNamedWorksheet = Boolean.Parse(attribute.Value); break;

                case "AppendExistingAccessTable":
                    options.AppendExistingAccessTable = Boolean.Parse(attribute.Value); break;
                case "SingleAccessTableName":
                    options.SingleAccessTableName = attribute.Value; break;
                case "AccessTruncate":
                    options.AccessTruncate = Boolean.Parse(attribute.Value); break;
                case "AccessRecreate":
                    options.AccessRecreate = Boolean.Parse(attribute.Value); break;
                case "SPListName":
                    options.SPListName = attribute.Value; break;
                case "CreateNewSPList":
                    options.CreateNewSPList = Boolean.Parse(attribute.Value); break;
                case "DeleteSPList":
                    options.DeleteSPList = Boolean.Parse(attribute.Value); break;
                case "ExportSPListBlockSize":
                        // A block size of 0 is replaced by 200; any other value, negative ones
                        // included, is kept.
                        options.ExportSPListBlockSize = int.Parse(attribute.Value);
                        if (options.ExportSPListBlockSize == 0)
                            options.ExportSPListBlockSize = 200;
                        break;
                }
            // Null becomes an empty extension when the XML gives none.
            if (options.FileExtension == null) 
                options.FileExtension = "";         
        }

        /// <summary>
        /// Synchronous path for a FastTable or DataTable: it creates the writer, applies column
        /// options and writes header, rows and footer. Its finally records the counts and file
        /// name, flushes, closes and calls TableDone even when writing throws. When no writer can
        /// be created it returns without calling TableDone.
        /// </summary>
        private void StartTableWrite(object context)
        {                        
            if (!InitializeWriter(context))
                return;
                        
            if (!string.IsNullOrEmpty(writer.FinalFileName))
            {
                LogEvent(Global.GetString(typeof(ExportObjectData), "Writing to file {0}", writer.FinalFileName), LogEventType.Message);
                finalFileName = writer.FinalFileName;
            }

            // A DataView is written through its underlying Table, so the view's filter and sort do
            // not apply. A bare DataTable is written as it is.
            DataView dataView = tableObject as DataView;
            DataTable dataTable = dataView != null? dataView.Table : tableObject as DataTable;
            // This local shadows the fastTable field that the background path uses.
            FastTable fastTable = tableObject as FastTable;
                       
            // Only a FastTable is reordered here, and transposed too when the XML asked for it; a
            // DataTable is written in its own column order. Reassigning tableObject makes the
            // column options below mark the copy that is actually written.
            if (this.columnOrder != null && fastTable != null)                
                tableObject = fastTable = CloneIfNeeded(fastTable);

            UpdateTableColumnOptions(tableObject);                        
            writer.HookLogEvent(logEventHandler);
            
            try
            {
                // A DataView resolves to a DataTable above, so it takes this branch; a source that
                // is neither writes nothing but still reaches the finally.
                if (dataTable != null)
                {
                    writer.WriteHeader(dataTable);
                    writer.WriteRows(dataTable);
                    writer.WriteFooter(dataTable);
                }
                else if (fastTable != null)
                {
                    writer.WriteHeader(fastTable);
                    writer.WriteRows(fastTable);
                    writer.WriteFooter(fastTable);
                }
            }
            finally
            {
                finalFileName = writer.FinalFileName;
                attemptedCount = writer.AttemptedRows;
                successCount = writer.SuccessCount;
                // Flush receives the FastTable, which is null for a DataTable source.
                writer.Flush(fastTable);
                writer.Close();
                TableDone();
            }             
        }

        /// <summary>
        /// Writes a FastSet as master and details, taking the first table with no parent relation
        /// as the master. If every table has a parent, the master stays null and is passed on as
        /// null.
        /// </summary>
        private void StartMasterDetailWrite(object context)
        {                                   
            FastSet set = tableObject as FastSet;
            FastTable table = null;          
            foreach (FastTable t in set.Tables)
            {
                if (t.ParentRelations.Count == 0)
                {
                     table = t;
                     break;
                }
            }

            PrepareToWriteHeader(table, context);
            WriteMasterTable(table, set);
        }

        /// <summary>
        /// Only WriterExcel and WriterExcelInstance write master-detail data. For any other writer,
        /// or a null writer after a failed InitializeWriter, neither branch runs and TableDone is
        /// not called.
        /// </summary>
        private void WriteMasterTable(FastTable table, FastSet set)
        {           
            WriterExcel excel = writer as WriterExcel;
            WriterExcelInstance excelInstance = writer as WriterExcelInstance;
            if (excel != null)
            {
                excel.HookLogEvent(logEventHandler);

                try
                {
                    excel.WriteMasterDetail(table, set);
                }
                finally
                {
                    finalFileName = excel.FinalFileName;
                    attemptedCount = writer.AttemptedRows;
                    successCount = writer.SuccessCount;
                    excel.Flush(table);
                    excel.Close();

                    TableDone();
                }
            }
            else if (excelInstance != null)
            {                
                try
                {
                    excelInstance.WriteMasterDetail(table, set);
                }
                finally
                {
                    finalFileName = excelInstance.FinalFileName;
                    attemptedCount = writer.AttemptedRows;
                    successCount = writer.SuccessCount;
                    excelInstance.Flush(table);
                    excelInstance.Close();

                    TableDone();
                }         
            }
        }

        /// <summary>
        /// Creates the writer, logs the target file and attaches the log handler before the master
        /// table is written; when no writer can be created it returns early with writer null.
        /// </summary>
        private void PrepareToWriteHeader(FastTable table, object context)
        {
            if (!InitializeWriter(context))
                return;

            if (!string.IsNullOrEmpty(writer.FinalFileName))
                LogEvent(Global.GetString(typeof(ExportObjectData), "Writing to file {0}", writer.FinalFileName), LogEventType.Message);
            writer.LogEvent += logEventHandler;            
            if (columnOrder != null)
                table = CloneIfNeeded(table);            
            UpdateTableColumnOptions(table);
        }

        /// <summary>
        /// True when the order would change the output: a length different from the column count,
        /// or any entry not equal to its position. For 3 columns, [0,1,2] gives false, while
        /// [2,0,1] and [0,1] give true.
        /// </summary>
        private bool ColumnReordered(int columnCount, int[] columnOrder)
        {
            if (columnOrder.Length != columnCount)
                return true;
            for (int i = 0; i < columnOrder.Length; i++)
                if (columnOrder[i] != i)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns a copy with columns in columnOrder order, or the table itself when no reorder is
        /// needed, then transposes the result when the XML asked for it. For columns A,B,C and
        /// order [2,0], the copy has columns C,A and each row becomes [row[2], row[0]]. An index
        /// past the last column adds no column.
        /// </summary>
        private FastTable CloneIfNeeded(FastTable fastTable)
        {            
            FastTable clone = null;
            if (columnOrder != null && ColumnReordered(fastTable.Columns.Count, columnOrder))
            {
                
                clone = new FastTable();
                foreach (int i in columnOrder)
                {
                    if (i < fastTable.Columns.Count)
                    {                       
                        clone.Columns.Add(new FastColumn(fastTable.Columns[i]));
                    }
                }
                int col = 0;
                foreach (FastRow row in fastTable.Rows)
                {                       
                    col = 0;
                    object[] cr = new object[columnOrder.Length];
                    foreach (int i in columnOrder)
                        cr[col++] = row[i];
                    clone.AddRowAccepted(cr);
                }
                // AcceptChanges leaves the copy with no pending row changes.
                clone.AcceptChanges();
                
            }
            else
            {
                clone = fastTable;
            }

            
            if (transpose)
            {
                // Column options are applied before transposing, so exclusion and width marks
                // refer to the original columns. Any transpose failure is swallowed and the
                // untransposed table is returned.
                UpdateTableColumnOptions(clone); //update transposed columns...
                try
                {
                    clone = TableTransposer.Transpose(clone, true, true, true);
                }
                catch
                {  
                }
            }
            
            return clone;
        }

        /// <summary>
        /// DataTable counterpart of the FastTable version, without transposing. It returns the same
        /// table when no reorder is needed; otherwise it builds a new table named like the source,
        /// with columns and row values in columnOrder order.
        /// </summary>
        private DataTable CloneIfNeeded(DataTable dataTable)
        {
            if (columnOrder == null || !ColumnReordered(dataTable.Columns.Count, columnOrder))
                return dataTable;

            DataTable clone = new DataTable(dataTable.TableName);
            foreach (int i in columnOrder)
            {
                if (i < dataTable.Columns.Count)
                {
                    clone.Columns.Add(dataTable.Columns[i]);
                }
            }

            int col = 0;
            foreach (DataRow row in dataTable.Rows)
            {
                col = 0;
                object[] cr = new object[columnOrder.Length];
                foreach (int i in columnOrder)
                    cr[col++] = row[i]; 
                clone.Rows.Add(cr);
            }
            return clone;
        }

        /// <summary>
        /// Marks columns for the writers through extended properties. Columns whose data type the
        /// connection cannot export get Exclude and ExcludeNative; then each field option is
        /// applied to the column at the same position. A warning is logged for each column still
        /// excluded only because of its type. A table of another kind, or one with no columns, is
        /// left alone.
        /// </summary>
        private void UpdateTableColumnOptions(object table)
        {          
            DataView dataView = table as DataView;
            DataTable dataTable = dataView != null? dataView.Table : table as DataTable;
            FastTable fastTable = table as FastTable;

            if (((dataTable == null && fastTable == null) || 
                (dataTable != null && dataTable.Columns.Count == 0) || 
                (fastTable != null && fastTable.Columns.Count == 0)))
                return;
            
            // An in-memory source has no TRL, so the application's current connection decides
            // which types are unsupported; with no connection, only the field options apply.
            Connection conn = tableTrl != null? (Connection)tableTrl.Connection : Global.CurrentConnection;
            
            List<FastColumn> excludedColumns = new List<FastColumn>();
            if (conn != null)
            {
                if (dataTable != null)
                {
                    foreach (DataColumn column in dataTable.Columns)
                        if (conn.IsUnsupportedExportType(column.DataType))
                        {
                            column.ExtendedProperties["ExcludeNative"] = true;
                            column.ExtendedProperties["Exclude"] = true;
                            excludedColumns.Add(new FastColumn(column));
                        }
                }
                else
                {
                    foreach (FastColumn column in fastTable.Columns)
                        if (conn.IsUnsupportedExportType(column.DataType))
                        {
                            column.ExtendedProperties["ExcludeNative"] = true;
                            column.ExtendedProperties["Exclude"] = true;
                            excludedColumns.Add(column);
                        }
                }
            }
            
            int columnIndex = 0;
            int columnCount = 0;
            if (dataTable != null)
                columnCount = dataTable.Columns.Count;
            else if (fastTable != null)
                columnCount = fastTable.Columns.Count;

            foreach (FieldOption option in fieldOptions)
            {
                // Options beyond the last column are ignored, and columns beyond the last option
                // keep only their type-based marks. With 3 columns and 4 options, the fourth
                // option is never read.
                if (columnIndex > columnCount - 1)
                    break;

                // For a DataTable each option works on a new FastColumn built from the DataColumn;
                // a FastTable's own column is used directly.
                FastColumn fc = dataTable != null ? new FastColumn(dataTable.Columns[columnIndex++]) : fastTable.Columns[columnIndex++];
                // AlwaysSupport lifts the type-based exclusion and drops the column from the
                // warning list.
                if (option.AlwaysSupport)
                {
                    if (fc.ExtendedProperties.Contains("Exclude"))
                        fc.ExtendedProperties.Remove("Exclude");
                    if (fc.ExtendedProperties.Contains("ExcludeNative"))
                        fc.ExtendedProperties.Remove("ExcludeNative");

                    if (excludedColumns.Contains(fc))
                        excludedColumns.Remove(fc);
                }

                // A column the user excluded gets Exclude. If its type was also unsupported,
                // ExcludeNative is removed and no unsupported-type warning is logged for it.
                if (!option.IsIncluded)
                {
                    fc.ExtendedProperties["Exclude"] = true;
                    if (excludedColumns.Contains(fc))
                    {
                        if (fc.ExtendedProperties.Contains("ExcludeNative"))
                            fc.ExtendedProperties.Remove("ExcludeNative");
                        excludedColumns.Remove(fc);
                    }
                }

                if (option.FixedWidth > 0)
                    fc.ExtendedProperties["FixedWidth"] = option.FixedWidth;
            }

            // Each warning gives the column's NativeDataType extended property, or an empty string
            // when it has none, and the column name.
            foreach(FastColumn fc in excludedColumns)
                LogEvent(UNSUPPORTED_DATATYPE_COLUMN_2, LogEventType.Warning, fc.ExtendedProperties.ContainsKey("NativeDataType") ?fc.ExtendedProperties["NativeDataType"].ToString() : string.Empty,fc.ColumnName);

            excludedColumns.Clear();
        }

        /// <summary>
        /// Messages are dropped when no handler is set, as before Begin and after its finally.
        /// </summary>
        private void LogEvent(string message, LogEventType eventType, params object[] args)
        {
            if (logEventHandler != null)
                logEventHandler(message, eventType, args);
        }

        /// <summary>
        /// First adapter event. Under the writer lock it applies column options to the buffer,
        /// hooks logging and writes the header from a reordered copy. When the adapter was already
        /// cancelled, it cancels this export instead. A header failure is recorded, with a
        /// TargetInvocationException unwrapped, and both writer and adapter are cancelled, so no
        /// rows follow.
        /// </summary>
        private void adapter_SchemaReady(object sender, FastTableArgs args)
        {         
            if (adapter != null && adapter.Cancelled)
            {
                Cancel();
                return;
            }
            
            lock (writer)
            {
                UpdateTableColumnOptions(fastTable);
                writer.HookLogEvent(logEventHandler);
                FastTable fc;
                try
                {
                    fc = CloneIfNeeded(fastTable);
                    writer.WriteHeader(fc);
                }
                catch (Exception ex)
                {
                    this.exportState = ObjectDataState.Error;
                    if (ex.GetType() == typeof(TargetInvocationException))
                        this.exception = ex.InnerException;
                    else this.exception = ex;

                    SetCancelFlag(true);
                    if (adapter != null)
                        adapter.Cancel();
                }
            }
        }

        /// <summary>
        /// Each pause starts a new single-threaded-apartment thread for PausingReadThreadWriter. A
        /// cancelled adapter first cancels the export; the thread still starts but skips writing.
        /// </summary>
        private void adapter_PausingRead(object sender, EventArgs e)
        {
            if (adapter != null && adapter.Cancelled)
                Cancel();

            using (new Busy())
            {
                this.pausingThread = Plugin.CreateThread(new ThreadStart(PausingReadThreadWriter));
                this.pausingThread.SetApartmentState(ApartmentState.STA);
                this.pausingThread.Start();
            }
        }

        /// <summary>
        /// Collects the read error: the event's exception first, then the command result's
        /// exception, or its inner exception when present, overrides it. It then finishes on a new
        /// single-threaded-apartment thread running DoneReadThreadWriter, which skips the final
        /// rows and footer when an exception is stored.
        /// </summary>
        private void adapter_Done(object sender, EventArgs e)
        {
            if (adapter != null && adapter.Cancelled)
                Cancel();

            using (new Busy())
            {
                if (e as ExceptionEventArgs != null && ((ExceptionEventArgs)e).Exception != null)
                    this.exception = ((ExceptionEventArgs)e).Exception;
                if (this.adapter.CommandResult != null && this.adapter.CommandResult.Exception != null)
                {
                    this.exception = this.adapter.CommandResult.Exception;
                    if (this.adapter.CommandResult.Exception.InnerException != null)
                        this.exception = this.adapter.CommandResult.Exception.InnerException;
                }
                this.doneThread = Plugin.CreateThread(new ThreadStart(DoneReadThreadWriter));
                this.doneThread.SetApartmentState(ApartmentState.STA);
                this.doneThread.Start();
            }            
        }

        /// <summary>
        /// Writes one chunk: the rows buffered since the last pause, copied in column order, under
        /// the writer lock. A true result from WriteRows cancels the export and the adapter. The
        /// finally empties the buffer so the next chunk holds only new rows. Unless the export is
        /// cancelled or the writer reads all rows at once, it also raises ReadRows by
        /// RowsIncrement.
        /// </summary>
        private void PausingReadThreadWriter()
        {
            lock (writer)
            {
                try
                {
                    if (!cancelTableWrite && !writer.ReadAllRows)
                    {
                        FastTable fc = CloneIfNeeded(fastTable);
                        bool cancel = writer.WriteRows(fc);
                        
                        LogEvent(string.Format("PausingReadThreadWriter after WriteRows - Cancel {0}", cancel.ToString()), LogEventType.Message );
                        // When no copy was needed, fc is the buffer itself, so this clears
                        // fastTable as well.
                        fc.Clear();
                        if (cancel)
                        {
                            this.SetCancelFlag(true);
                            this.exportState = ObjectDataState.Canceled;
                            adapter.Cancel();
                        }

                        if (onTableUpdate != null)
                            onTableUpdate(this, null);
                    }
                }
                catch (Exception ex)
                {
                    // A failure is recorded and cancels the export. The finally still clears the
                    // buffer but leaves ReadRows as it is, because the cancel flag is now set.
                    this.exportState = ObjectDataState.Error;
                    if (ex.GetType() == typeof(TargetInvocationException))
                        this.exception = ex.InnerException;
                    else this.exception = ex;

                    LogEvent(string.Format("PausingReadThreadWriter Exception -  {0}", this.exception.Message), LogEventType.Error);
                    LogEvent(string.Format("PausingReadThreadWriter Stack -  {0}", this.exception.StackTrace), LogEventType.Error);
                    SetCancelFlag(true);
                }
                finally
                {
                    fastTable.Clear();
                    LogEvent(string.Format("PausingReadThreadWriter finally - Read Rows{0}", adapter.ReadRows), LogEventType.Message );
                    LogEvent(string.Format("PausingReadThreadWriter finally - CancelTableWrite {0}", cancelTableWrite.ToString()), LogEventType.Message);
                    LogEvent(string.Format("PausingReadThreadWriter finally - adapter.RowsRead {0}", adapter.RowsRead.ToString()), LogEventType.Message );
                    if (!writer.ReadAllRows && !cancelTableWrite)
                        adapter.ReadRows += options.RowsIncrement;
                }
            }
        }
        
        /// <summary>
        /// Finishing step of the background path. Unless an exception was recorded, it writes the
        /// remaining buffered rows and the footer. It then releases the adapter, flushes and closes
        /// the writer, and ends in its finally with TableDone, which is what wakes Begin.
        /// </summary>
        private void DoneReadThreadWriter()
        {
            lock (writer)
            {
                try
                {
                    LogEvent("DoneReadTreadWriter", LogEventType.Message);
                    if (exception == null)
                    {
                        FastTable fc = CloneIfNeeded(fastTable);                        
                        // A buffer with no columns writes nothing and sets the state to NonSelect,
                        // which TableDone keeps and StatusState, having no case for it, shows as
                        // Unknown.
                        if (fc.Columns.Count > 0)
                        {
                            writer.WriteRows(fc);
                            writer.WriteFooter(fc);
                        }
                        else
                        {
                            exportState = ObjectDataState.NonSelect;
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    this.exportState = ObjectDataState.Error;
                    if (ex.GetType() == typeof(TargetInvocationException))
                        this.exception = ex.InnerException;
                    else this.exception = ex;

                    SetCancelFlag(true);
                    if (adapter != null)
                        adapter.Cancel();
                }
                finally
                {
                    try
                    {
                        if (adapter != null)
                        {
                            LogEvent(string.Format("DoneReadThreadWriter finally - adapter.RowsRead {0}", adapter.RowsRead.ToString()), LogEventType.Message);
                            // Rolls back on the adapter's select connection before the adapter is
                            // disposed.
                            if (adapter.Connection != null && adapter.DbDataAdapter.SelectCommand != null)
                                adapter.Connection.RollbackConnection(adapter.DbDataAdapter.SelectCommand.Connection);
                            adapter.Dispose();
                            adapter = null;
                        }                        
                        else if ((options.FileFormat == FileFormatType.ExcelInstanceQuery) ||
                                 (options.FileFormat == FileFormatType.ExcelInstanceQueryActive) ||
                                 (options.FileFormat == FileFormatType.ExcelInstanceQueryPivot) ||
                                 (options.FileFormat == FileFormatType.ExcelInstanceQueryPivotActive))
                        {
                            LogEvent(string.Format("DoneReadThreadWriter finally - adapter null"), LogEventType.Message );
                        }
                        else
                        {
                            LogEvent(string.Format("DoneReadThreadWriter finally - adapter null"), LogEventType.Error );
                        }

                        // Off the UI thread, Flush and Close are queued to the main form with
                        // BeginInvoke, which returns without waiting. Each delegate holds the
                        // writer instance, so clearing the writer field below does not affect
                        // them.
                        if (Global.InvokeRequired)
                        {
                            Global.MainForm.BeginInvoke(new WriterBase.FlushDelegate(writer.Flush), fastTable);
                        }
                        else
                        {
                            writer.Flush(fastTable);
                        }

                        attemptedCount = writer.AttemptedRows;
                        successCount = writer.SuccessCount;

                        if (Global.InvokeRequired)
                        {
                            Global.MainForm.BeginInvoke(new MethodInvoker(writer.Close));
                        }
                        else
                        {
                            writer.Close();
                        }
                        
                    }
                    catch { }

                    // Cleanup errors are swallowed above so these lines run. Keeping the writer's
                    // options lets ExcelLimitDialogResult be read after the writer is released,
                    // and TableDone then wakes Begin.
                    options = writer.Options;
                    finalFileName = writer.FinalFileName;
                    writer = null;
                    TableDone();
                }
            }
        }

        /// <summary>
        /// Cached after the first read, so text read before the final file name is known keeps that
        /// earlier destination.
        /// </summary>
        public override string StatusDescription
        {
            get
            {
                if (statusDesc == null)
                    statusDesc = GetText();
                return this.statusDesc;
            }
        }

        public override string StatusSuccessCount
        {
            get
            { 
                if (ShowNACount)
                    return STATUS_NA;
                else
                    return this.successCount.ToString();
            }
        }

        public override string StatusAttemptedCount
        {
            get 
            { 
                if (ShowNACount)
                    return STATUS_NA;
                else
                    return this.attemptedCount.ToString();
            }
        }

        /// <summary>
        /// True only for a query exported to an Excel query format, where no adapter reads rows
        /// here; both count properties then show the Query text instead of numbers.
        /// </summary>
        private bool ShowNACount
        {
            get
            {
                if (this.tableTrl as QueryTrl != null)
                {
                    if ((options.FileFormat == FileFormatType.ExcelInstanceQuery) ||
                        (options.FileFormat == FileFormatType.ExcelInstanceQueryActive) ||
                        (options.FileFormat == FileFormatType.ExcelInstanceQueryPivot) ||
                        (options.FileFormat == FileFormatType.ExcelInstanceQueryPivotActive))
                        return true;
                }
                return false;
            }
        }

        public override string StatusState
        {
            get
            {
                switch (this.exportState)
                {
                    case ObjectDataState.Canceled: return EXPORT_STATE_CANCELLED;
                    // Error shows the stored exception's message; NonSelect and any other unlisted
                    // state fall through to the Unknown text.
                    case ObjectDataState.Error: return string.Format(ERROR_1, this.exception.Message);
                    case ObjectDataState.Finished: return EXPORT_STATE_FINISHED;
                    case ObjectDataState.Initial: return EXPORT_STATE_NOT_STARTED;
                    case ObjectDataState.Running: return EXPORT_STATE_RUNNING;
                    default: return EXPORT_STATE_UNKNOWN;
                }
            }
        }

        public override string StatusFileName
        {
            get
            { 
                return this.finalFileName;
            }
        }       

        /// <summary>
        /// Builds the quoted description as source "to" destination. The source is SQL Query, the
        /// object name or the result set text. The destination is Instance for the listed Excel
        /// instance formats, the SharePoint list name, the clipboard, or the final file name. The
        /// two chart formats are not in the Instance list, so they use the last two choices.
        /// </summary>
        private string GetText()
        {
            string sourceTable;
            if (tableTrl != null)
            {
                if (tableTrl as QueryTrl != null)
                    sourceTable = Global.GetString(typeof(ExportObjectData), "SQL Query");
                else
                    sourceTable = TrlScheme.ObjectName(tableTrl);
            }
            else
            {
                sourceTable = TABLE_RESULT_SET;
            }

            string destinationText;
            switch (options.FileFormat)
            {
                case FileFormatType.ExcelInstance:
                case FileFormatType.ExcelInstanceActive:
                case FileFormatType.ExcelInstancePivot:
                case FileFormatType.ExcelInstancePivotActive:
                case FileFormatType.ExcelInstanceQuery:
                case FileFormatType.ExcelInstanceQueryActive:
                case FileFormatType.ExcelInstanceQueryPivot:
                case FileFormatType.ExcelInstanceQueryPivotActive:
                case FileFormatType.ExcelInstanceActiveNewSheet:
                    destinationText = Global.GetString(typeof(ExportObjectData), "Instance");
                    break;
                case FileFormatType.SharePointList:
                    destinationText = Global.GetString(typeof(ExportObjectData), "Sharepoint list {0}", options.SPListName);
                    break;
                default:
                    if (options.ClipBoard)
                        destinationText = Global.GetString(typeof(ExportObjectData), "Clipboard");
                    else
                        destinationText = FinalFileName;
                    break;
            }
            return Global.GetString(typeof(ExportObjectData), "\"{0}\" to \"{1}\"", sourceTable, destinationText);
        }
        
        /// <summary>
        /// Null until a writer has reported a file name.
        /// </summary>
        public override string ToString()
        {
            return this.finalFileName;
        }
    }
}
