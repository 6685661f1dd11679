/*
 * Abstract base for export writers. It works out where output goes (a file, a clipboard buffer, or
 * no stream for table and list targets), finds the source's column metadata, and drives row-by-row
 * export through the abstract WriteHeader, WriteRow and WriteFooter. Setting TableTrl, TableObject
 * or Options re-runs the column lookup and stream creation, closing any earlier stream. The
 * constructor opens no stream, so Initialize must run once options are final and before headers
 * are written. The WriteRows overloads lock the source's row collection and enforce the row cap,
 * periodic resource checks and cancellation while feeding progress to the IBackgroundTask members;
 * Flush pushes buffered text to the clipboard and Close releases the stream and log handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading;
using Quest.FastData;
using Quest.Toad.Db;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Quest.Toad.Processing;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport.Writers
{
    public abstract class WriterBase : IBackgroundTask, IHasConnection
    {
        /// <summary>
        /// Row cap per run when options.UseFreewareLimit is set, counted across calls through
        /// options.Freeware; the same value also serves as the progress step count and as the
        /// row-index interval between resource checks.
        /// </summary>
        internal const int freewareLimitRows = 100;

        /// <summary>
        /// Rows visited by WriteRows, incremented before the limit and cancel checks, so the row
        /// that stops a loop is still counted; the Options setter resets it to zero.
        /// </summary>
        protected long attemptedRows = 0;
        /// <summary>
        /// Rows written; of the two WriteRows overloads only the FastTable one increments it, and
        /// its current value starts the "Writing rows" log range and drives the progress step test.
        /// </summary>
        protected long successCount = 0;
        /// <summary>
        /// Child column metadata found by InitializeTableTrl; null when the metadata is not a list
        /// or has no child whose location ends in /COLUMNS.
        /// </summary>
        protected TrlCollection trlColumns = null;
        protected ITrl tableTrl = null;
        /// <summary>
        /// When set, the DataTable overload of WriteRows reads rows through this view, and
        /// TableObject returns it in preference to fastTable.
        /// </summary>
        protected DataView dataView = null;
        protected FastTable fastTable = null;
        protected ExportOptions options = null;
        /// <summary>
        /// Output sink wrapped by TextWriter.Synchronized; null for new-table, SharePoint-list and
        /// Access targets, before Initialize, after Close, or when CreateStream is false.
        /// </summary>
        protected TextWriter streamWriter = null;
        protected IConnection connection = null;
        /// <summary>
        /// Path actually opened, or for Access formats the path targeted, after extension and
        /// suffix handling; it is also handed to the resource check.
        /// </summary>
        public string FinalFileName = null;

        /// <summary>
        /// Buffer behind the clipboard writer, created only when InitializeStream runs with
        /// options.ClipBoard; SetClipboardDataObject appends its text to the clipboard.
        /// </summary>
        StringBuilder clipBuilder = null;
        /// <summary>
        /// Handler chain behind LogEvent; Log reads it without locking and Close sets it to null.
        /// </summary>
        ExportEngine.LogEventHandler logEvent;  

        public delegate void FlushDelegate(FastTable fastTable);

        /// <summary>
        /// Connection used to turn values into text: the one from TableTrl when present, else the
        /// global current connection, else an exception. The stored IConnection is cast to
        /// Connection, so another implementation throws InvalidCastException.
        /// </summary>
        public Connection WriterConnection
        {
            get
            { 
                Connection conn = null;
                if (connection!=null)
                {
                    conn = (Connection)connection;
                }
                else if (Global.CurrentConnection != null)
                {
                    conn = Global.CurrentConnection;
                }
                else
                {
                    throw new Exception(Global.GetString(typeof(WriterBase),
                       "No Connection available for the writer to handle value to string."));
                }
                return conn;
            }
        }

        public abstract void WriteHeader(object tableObject);
        /// <summary>
        /// Writes one DataRow or FastRow; a true result makes WriteRows set options.Cancel and stop
        /// with true.
        /// </summary>
        protected abstract bool WriteRow(object row);
        public abstract void WriteFooter(object tableObject);

        public ITrl TableTrl
        {  get { return tableTrl; }
            // New metadata re-derives the connection and column list, then InitializeStream closes
            // the previous stream and opens a new one.
            set 
            {
                tableTrl = value;
                if (tableTrl != null)
                {
                    connection = tableTrl.Connection;
                }
                else
                {
                    connection = null;
                }
                InitializeTableTrl(); 
                InitializeStream(); 
            }
        }
        public object TableObject
        {  get 
        { 
            // A view takes precedence over a FastTable; null when neither was supplied.
            if(this.dataView==null) 
                return this.fastTable; 
            else 
                return this.dataView; 
        }
            set 
            { 
                // An object that is neither a DataView nor a FastTable leaves both fields null.
                dataView = value as DataView; 
                fastTable = value as FastTable; 
                InitializeTableTrl(); 
                InitializeStream(); 
            }
        }
        public ExportOptions Options
        {  get { return options; }
            set 
            { 
                options = value; 
                InitializeTableTrl(); 
                InitializeStream();
                // Counters restart only here, not in the TableTrl or TableObject setters.
                attemptedRows=successCount=0;
            }
        }

        /// <summary>
        /// When true, both WriteRows overloads return false at once without touching any row.
        /// </summary>
        public virtual bool ReadAllRows
        {
            get { return false; }
            // If ReadAllRows is true, the derived class must read all the data from the source.
            // This data then provides the context for the Format function.
        }

        public long AttemptedRows
        {
            get { return attemptedRows; }
            set { attemptedRows = value; }
        }

        public long SuccessCount
        {
            get { return successCount; }
            set { successCount = value; }
        }

        /// <summary>
        /// When false, InitializeStream still resolves FinalFileName and still creates the
        /// clipboard buffer, but leaves streamWriter null, so Flush, Close and the WriteRows
        /// finally blocks skip it.
        /// </summary>
        protected virtual bool CreateStream
        {  get { return true; } 
           // This property allows derived classes to control whether or not a stream should actually be created. 
        }

        /// <summary>
        /// Stores metadata, source and options and finds the column list; the output stream is
        /// opened only by Initialize or by the property setters.
        /// </summary>
        public WriterBase(ITrl table, object tableObject, ExportOptions options)
        {
            this.tableTrl = table;
            if (tableTrl != null)
            {
                connection = tableTrl.Connection;
            }
            this.dataView = tableObject as DataView;
            this.fastTable = tableObject as FastTable;
            this.options = options;
            // Progress text returned by Description until the first row replaces it.
            description = "Start writer ...";

            InitializeTableTrl();
        }

        /// <summary>
        /// Returns the result of InitializeStream, which derived writers may override.
        /// </summary>
        public bool Initialize()
        {
            //moved here from the constructor to ensure that the ExportOptions have been set before initializing
            return InitializeStream();
        }

        //Make this event private
        internal event ExportEngine.LogEventHandler LogEvent
        {
            // Adds a handler without a lock: it combines against a snapshot and publishes with
            // CompareExchange, retrying whenever another thread changed logEvent in between, so no
            // concurrent subscription is lost.
            add
            {
                ExportEngine.LogEventHandler logEventBefore;
                ExportEngine.LogEventHandler logEventAfter = logEvent;

                do
                {
                    logEventBefore = logEventAfter;
                    ExportEngine.LogEventHandler combination =
                        (ExportEngine.LogEventHandler)Delegate.Combine(logEventBefore, value);
                    logEventAfter = Interlocked.CompareExchange
                        <ExportEngine.LogEventHandler>(ref logEvent, combination, logEventBefore);
                } while (logEventAfter != logEventBefore);
            }

            // The same compare-and-retry loop using Delegate.Remove; removing a handler that is
            // not subscribed leaves the chain unchanged.
            remove
            {
                ExportEngine.LogEventHandler logEventBefore;
                ExportEngine.LogEventHandler lockEventAfter = logEvent;

                do
                {
                    logEventBefore = lockEventAfter;
                    ExportEngine.LogEventHandler combination =
                        (ExportEngine.LogEventHandler)Delegate.Remove(logEventBefore, value);
                    lockEventAfter = Interlocked.CompareExchange
                        <ExportEngine.LogEventHandler>(ref logEvent, combination, logEventBefore);
                } while (lockEventAfter != logEventBefore);
            }
        }

        /// <summary>
        /// Silently does nothing when no handler is hooked, for example after Close.
        /// </summary>
        protected void Log(string message, LogEventType eventType,params object[] args)
        {
            if (logEvent != null)
                logEvent(message, eventType, args);
        }

        /// <summary>
        /// Decides the name to use when a file may clash. With Overwrite and no suffix the name
        /// comes back unchanged; with a suffix, that suffix is appended; with neither option, the
        /// run is aborted.
        /// </summary>
        protected string GenerateAlternateFileName(string fileName, string fileSuffix)
        {
            if (options.FileOverwrite 
                && string.IsNullOrEmpty(fileSuffix))
                return fileName;
            if (!string.IsNullOrEmpty(fileSuffix))
            {
                //Wizard allows user to specify format for suffix as datetimestamp.
                string time = null;
                try
                {
                    // A multi-character suffix such as _HHmmss becomes an underscore plus the
                    // current time digits, because unknown letters pass through unchanged; a
                    // single letter such as x is read as an unknown standard format, and the
                    // resulting FormatException is handled below.
                    time = DateTime.Now.ToString(fileSuffix);
                    return fileName + time;
                }
                catch (Exception ex)
                {
                    this.Log(string.Format("Failed applying file suffix {0} as date time format. Suffix it directly instead. {1}", fileSuffix, ex.Message), LogEventType.Warning);
                    return fileName + fileSuffix;    
                }
            }

            // Reached only when Overwrite is off and no suffix is set; the message shows the base
            // name and the extension.
            string errorMessage = Global.GetString(typeof(WriterBase),
                "The export file already exists and there is no option set to determine how to proceed. Please edit the export template and set the ‘Overwrite’ or ‘Append Suffix’ option. \r\n {0}.{1}", fileName, options.FileExtension);
            Log(errorMessage, LogEventType.Error);
            if (!Global.BatchMode)
            {
                ConfirmationForm.Show(System.Drawing.SystemIcons.Error, errorMessage);
            }

            // Aborts the whole wizard run instead of letting the writer continue against an
            // existing file.
            throw new WizardAbortException(errorMessage);
        }

        protected Encoding GetEncoding()
        {
            return options.Encoding;
        }

        /// <summary>
        /// A synonym is first resolved to its real object; then the first child whose Location ends
        /// with /COLUMNS and which is itself a list supplies trlColumns.
        /// </summary>
        protected void InitializeTableTrl()
        {
            trlColumns = null;
            ITrlList trlList = null;
            if (tableTrl is ITrlSynonym)
            {
                trlList = ((ITrlSynonym)tableTrl).GetRealTrl() as ITrlList;
            }
            else
                trlList = tableTrl as ITrlList;
            if (tableTrl != null && trlColumns == null && trlList!=null)
            {
                TrlCollection trlChild = trlList.GetTrls();
                foreach (ITrl trl in trlChild)
                {
                    if (trl.Location.EndsWith("/COLUMNS"))
                    {
                        ITrlList trlContainer = trl as ITrlList;
                        if (trlContainer != null)
                        {
                            trlColumns = trlContainer.GetTrls();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares streamWriter and FinalFileName from options. New-table and SharePoint-list
        /// formats need no stream, and clipboard output gets only an in-memory writer. Other
        /// formats get a cleaned folder and file name, then the extension and suffix rules, then
        /// the file is opened.
        /// </summary>
        protected virtual bool InitializeStream()
        {
            if (streamWriter != null)
            {
                try
                {
                    // Any earlier stream is closed first, with errors ignored, so repeated setter
                    // calls do not leave files open.
                    streamWriter.Close();
                }
                catch
                {
                }
                streamWriter = null;
            }
            if (options.FileFormat == FileFormatType.NewTable ||
                options.FileFormat == FileFormatType.SharePointList)
            {
                return true;
            }

            if (options.ClipBoard) // if we create a report for the clipboard.
            {
                clipBuilder = new StringBuilder(8192);
                if (CreateStream)
                {
                    // Writes collect in clipBuilder; nothing reaches the clipboard until
                    // SetClipboardDataObject.
                    streamWriter = TextWriter.Synchronized(new StringWriter(clipBuilder));
                }
                return true;
            }

            string filePath = options.FileFolder;
            if (!string.IsNullOrEmpty(options.AppendDirectory))
            {
                filePath = Path.Combine(filePath, options.AppendDirectory);
            }
            // Invalid path characters become underscores before CreateDirectory, which creates any
            // missing folders and does nothing if they already exist.
            char[] illegalPathChars = Path.GetInvalidPathChars();
            foreach (char ch in illegalPathChars)
            {
                filePath = filePath.Replace(ch, '_');
            }
            Directory.CreateDirectory(filePath);
            string fileName;
            // Name precedence is the explicit FileName, then the view's table name, then the
            // FastTable name, then the metadata name.
            if (!string.IsNullOrEmpty(options.FileName))
            {
                fileName = options.FileName;
            }
            else if (dataView != null)
            {
                fileName = dataView.Table.TableName;
            }
            else if(fastTable!=null)
            {
                fileName = fastTable.TableName;
            }
            else
            {
                fileName = tableTrl.Name;
            }
            if (string.IsNullOrEmpty(fileName))
            {
                // Fallback uses the sortable "s" pattern, giving ExportedFile_ plus a
                // yyyy-MM-ddTHH:mm:ss stamp whose colons are replaced below.
                fileName = Global.GetString(typeof(WriterBase),
                    "ExportedFile_{0}", DateTime.Now.ToString("s"));
            }
            // Slashes are among the invalid file-name characters, so FileName cannot point into a
            // subfolder.
            char[] illegalChars = Path.GetInvalidFileNameChars();
            foreach (char ch in illegalChars)
            {
                fileName = fileName.Replace(ch, '_');
            }

            filePath = Path.Combine(filePath, fileName);
            // Holds the path without its extension so that a suffix is inserted before the
            // extension.
            string alternateFileName = filePath;   // If we need to generate another file name later.
            // Example with extension csv: the name sales gives sales.csv with base sales, while
            // Sales.CSV is kept as is and its base becomes Sales, so the extension is never
            // doubled.
            if (options.FileExtension.Length > 0)
            {
                string extension = Path.GetExtension(filePath);
                if (!extension.Equals("." + options.FileExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    filePath = filePath + "." + options.FileExtension;
                }
                else
                {
                    alternateFileName = filePath.Substring(0, filePath.Length - extension.Length);
                }
            }
            // Access targets only record the path; no text stream is opened and no suffix or
            // existence check applies.
            if (options.FileFormat == FileFormatType.AccessDatabase || options.FileFormat == FileFormatType.AccessDatabase2007)
            {
                FinalFileName = filePath;
            }
            else
            {
                if (!string.IsNullOrEmpty(options.FileSuffix))
                {
                    //Wizard allows user to specify format for suffix as datetimestamp.
                    filePath = GenerateAlternateFileName(alternateFileName, options.FileSuffix);
                    if (options.FileExtension.Length > 0)
                    {
                        filePath = filePath + "." + options.FileExtension;
                    }

                    // While the suffixed name already exists, the code waits one second and
                    // regenerates the name, up to 20 times. A time-based suffix therefore
                    // eventually yields a new name, while a fixed suffix just retries the same
                    // one.
                    for (int t = 0; File.Exists(filePath) && t < 20; t++)
                    {
                        Thread.Sleep(1000);
                        filePath = GenerateAlternateFileName(alternateFileName, options.FileSuffix);
                        if (options.FileExtension.Length > 0)
                        {
                            filePath = filePath + "." + options.FileExtension;
                        }
                    }
                }

                //In excel export do not use suffix always.
                if (File.Exists(filePath) && !this.options.ExcelFile)
                {
                    // For an existing file outside Excel output: with Overwrite and no suffix this
                    // is effectively the same path and gets overwritten; with a suffix the name is
                    // regenerated; with neither, GenerateAlternateFileName throws.
                    string alternateName = GenerateAlternateFileName(alternateFileName, options.FileSuffix);
                    if (alternateName == null)
                    {
                        Cancel();
                        return false;
                    }
                    if (options.FileExtension.Length > 0)
                    {
                        alternateName = alternateName + "." + options.FileExtension;
                    }
                    FinalFileName = alternateName;
                    if (CreateStream)
                    {
                        // append is false, so an existing file is truncated; Synchronized
                        // serializes writes made from several threads.
                        streamWriter =
                            TextWriter.Synchronized(new StreamWriter(alternateName, false, GetEncoding()));
                    }
                }
                else
                {
                    // Excel output uses the computed path even when the file already exists.
                    this.FinalFileName = filePath;
                    if (CreateStream)
                    {
                        streamWriter =
                            TextWriter.Synchronized(new StreamWriter(filePath, false, GetEncoding()));
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Treats null and DBNull as null. For types outside the exact System namespace it reads a
        /// readable IsNull property, or failing that a Null property, as bool. For example,
        /// SqlInt32.Null lives in System.Data.SqlTypes, so its IsNull is read and gives true.
        /// Reflection or cast failures are printed to the console, and the value then counts as
        /// non-null.
        /// </summary>
        protected virtual bool IsValueNull(object value)
        {
            if (value == null
                || value is System.DBNull
                || value == System.DBNull.Value)
                return true;
            else if (value.GetType().Namespace != "System")
            {
                PropertyInfo pi = value.GetType().GetProperty("IsNull");
                try
                {
                    if (pi != null && pi.CanRead)
                    {
                        if ((bool)pi.GetValue(value, null))
                            return true;
                    }
                    else
                    {
                        pi = value.GetType().GetProperty("Null");
                        if (pi != null && pi.CanRead)
                        {
                            if ((bool)pi.GetValue(value, null))
                                return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the SQL behind the export: the configured underlying query if set, a query
        /// object's name, a generated Select over the column list, or, without metadata, a
        /// FastTable's UnderlyingQuery extended property, else an empty string.
        /// </summary>
        protected string GetSelectSQL(object tableObject)
        {
            if (!string.IsNullOrEmpty(options.UnderlyingQuery))
                return options.UnderlyingQuery;
            StringBuilder fields = new StringBuilder();
            if (TableTrl != null)
            {
                if (TableTrl is QueryTrl)
                {
                    return ((QueryTrl)this.TableTrl).Name;
                }
                else
                {
                    // Needs trlColumns from InitializeTableTrl. The flag is set once a column has
                    // been written, and later columns get a leading comma, so columns A and B
                    // yield Select A, B from T, with names quoted by the connection's scheme.
                    bool first = false;
                    foreach (ITrl trl in trlColumns)
                    {
                        if (first)
                            fields.AppendFormat(", {0}", connection.Scheme.GetSqlName(trl.Connection, trl.Name));
                        else
                        {
                            fields.AppendFormat("{0}", connection.Scheme.GetSqlName(trl.Connection, trl.Name));
                            first = true;
                        }
                    }
                    return string.Format("Select {0} from {1}", fields.ToString(), connection.Scheme.GetObjectName(this.TableTrl, connection.Scheme));
                }
            }
            else
            {
                FastTable ft = (tableObject as FastTable);
                if (ft != null)
                {
                    return ft.ExtendedProperties["UnderlyingQuery"] as string ?? "";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Flushes pending text and, in clipboard mode, appends the buffered text to the clipboard.
        /// </summary>
        public virtual void Flush(FastTable fastTable)
        {
            if (streamWriter != null)
            {
                streamWriter.Flush();
            }
            this.SetClipboardDataObject();
        }

        /// <summary>
        /// Close releases the file and clears the log handlers but does not push clipboard text;
        /// only Flush does that.
        /// </summary>
        public virtual void Close()
        {
            if (streamWriter != null)
            {
                streamWriter.Close();
                streamWriter = null;
            }
            this.logEvent = null;  // Allow writer to close release its resources.
        }

        //This method gets the data from the clipbuilder that has
        //been built from the StreamWriter

        public void SetClipboardDataObject()
        {
            if (this.clipBuilder != null)
            {
                // Existing clipboard text is kept and the buffer is appended after it; passing
                // true keeps the data on the clipboard after the process exits.
                StringBuilder builder = new StringBuilder(Clipboard.GetText());
                builder.Append(this.clipBuilder.ToString());
                Clipboard.SetDataObject(builder.ToString(), true);
            }
        }

        /// <summary>
        /// Writes every row of the table, or of dataView when one is set, through WriteRow. Returns
        /// true when cancelled or when WriteRow asks to stop; returns false when finished, when the
        /// row cap is hit, or when ReadAllRows skips the call. Exceptions are logged and rethrown.
        /// </summary>
        public bool WriteRows(DataTable dataTable)
        {
            if (this.ReadAllRows) 
                return false;

            string errMessage = string.Empty;
            // The row collection stays locked for the whole pass, so other code locking it cannot
            // change rows meanwhile; with a view, the lock is still on dataTable.Rows.
            using(BackgroundProcess process=new BackgroundProcess(this))
            lock (dataTable.Rows)
            {
                errMessage = string.Empty;
                try
                {
                    if (dataView == null)
                    {
                        int count = dataTable.Rows.Count;
                        // Progress uses 100 steps and mod is rows per step: 250 rows give mod 2,
                        // while fewer than 100 rows give mod 0, so only the description updates.
                        this.totalSteps = freewareLimitRows;
                        this.mod = count / this.totalSteps;
                        this.Log(Global.GetString(typeof(WriterBase),
                            "Writing rows {0} - {1}",
                            successCount.ToString(),
                            (successCount+count).ToString()), LogEventType.Message);
                        // With the cap on, options.Freeware counts rows exported by earlier calls.
                        // With 95 of them, i = 5 gives 95 + 5 + 1 = 101 > 100, so the loop breaks
                        // after five rows, and the sixth is already counted in attemptedRows.
                        for (int i = 0; i < count; i++)
                        {
                            attemptedRows++;
                            UpdateDescription();

                            //Bug 14906 these code should execute directly on begian
                            if (this.options.UseFreewareLimit &&
                                this.options.Freeware + i + 1 > freewareLimitRows)
                                break;

                            // Checked before each row; returning here also skips adding count to
                            // options.Freeware.
                            if (this.options.Cancel)
                            {
                                return true;
                            }

                            // When enabled, the resource check runs at row indexes 0, 100, 200 and
                            // so on; a failure becomes an OutOfMemoryException that the catch
                            // below logs.
                            int remainder = 0;
                            Math.DivRem(i, freewareLimitRows, out remainder);
                            if (remainder == 0 
                                && ImportExportSettings.Instance.CheckResources
                                && !ResourceCheck.ResourcesOK(this.FinalFileName,ref errMessage))
                                throw new OutOfMemoryException(errMessage);
                            
                            // A true result from the derived writer is recorded as cancellation
                            // for the caller and ends the export.
                            if (this.WriteRow(dataTable.Rows[i]))
                            {
                                this.options.Cancel = true;
                                return true;
                            }
                        }
                        //Bug 14906
                        this.options.Freeware += count;
                    }
                    else
                    {
                        // The same loop over the view, so only rows visible through its filter are
                        // written, in its sort order.
                        int count = dataView.Count;
                        this.totalSteps = freewareLimitRows;
                        this.mod = count / this.totalSteps; 
                        this.Log(Global.GetString(typeof(WriterBase),
                            "Writing rows {0} - {1}",
                            successCount.ToString(),
                            (successCount + count).ToString()), LogEventType.Message);
                        for (int i = 0; i < count; i++)
                        {
                            this.attemptedRows++;
                            this.UpdateDescription();

                            //Bug 14906 these code should execute directly on begian
                            if (this.options.UseFreewareLimit &&
                                this.options.Freeware + i + 1 > freewareLimitRows)
                                break;

                            if (this.options.Cancel)
                            {
                                return true;
                            }

                            int rem = 0;
                            Math.DivRem(i, freewareLimitRows, out rem);
                            if (rem == 0 
                                && ImportExportSettings.Instance.CheckResources
                                && !ResourceCheck.ResourcesOK(this.FinalFileName, ref errMessage))
                                throw new OutOfMemoryException(errMessage);

                            if (WriteRow(dataView[i].Row))
                            {
                                this.options.Cancel = true;
                                return true;
                            }
                        }

                        //Bug 14906
                        this.options.Freeware += count;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including the resource-check OutOfMemoryException, is logged
                    // before being rethrown to the caller.
                    this.Log(Global.GetString(typeof(WriterBase), 
                        "Exception in WriteRows"), LogEventType.Error);
                    this.Log(Global.GetString(typeof(WriterBase), 
                        ex.Message), LogEventType.Error);

                    //If an exception has occurred dont stat writing with that object in case of Excel
                    if (this is WriterExcel)
                        this.SuccessCount = 0;
                    throw ex;
                }
                finally
                {
                    // Runs on normal completion, early return and exception alike, so buffered
                    // text is pushed through the stream before control leaves.
                    this.Log(Global.GetString(typeof(WriterBase), "Writing rows Finalize"), LogEventType.Message);
                    if (this.streamWriter != null)
                    {
                        this.streamWriter.Flush();
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// FastTable variant of the loop above. It walks rows with foreach, keeps its own rowIndex
        /// and increments successCount after each written row; Excel writers reset SuccessCount
        /// here only for OutOfMemoryException.
        /// </summary>
        public bool WriteRows(FastTable fastTable)
        {
            if (this.ReadAllRows) 
                return false;
            string errMessage = string.Empty;
            using (BackgroundProcess process = new BackgroundProcess(this))
                lock (fastTable.Rows)
                {
                    try
                    {
                        int count = (fastTable).Rows.Count;
                        this.totalSteps = freewareLimitRows;
                        this.mod = count / this.totalSteps;
                        this.Log(Global.GetString(typeof(WriterBase),
                            "Writing rows {0} - {1}", 
                            successCount.ToString(), 
                            (successCount + count).ToString()), LogEventType.Message);
                        int rowIndex = 0;
                        foreach (FastRow row in (fastTable).Rows)
                        {
                            attemptedRows++;
                            UpdateDescription();

                            //Bug 14906 these code should execute directly on begin
                            if (this.options.UseFreewareLimit &&
                                this.options.Freeware + rowIndex + 1 > freewareLimitRows)
                                break;

                            if (this.options.Cancel)
                            {
                                return true;
                            }

                            int rem = 0;
                            Math.DivRem(rowIndex, freewareLimitRows, out rem);
                            if (rem == 0 
                                && ImportExportSettings.Instance.CheckResources
                                && !ResourceCheck.ResourcesOK(this.FinalFileName, ref errMessage))
                                throw new OutOfMemoryException(errMessage);

                            if (WriteRow(row))
                            {
                                this.options.Cancel = true;
                                return true;
                            }
                            // rowIndex advances only after a row is written, so it equals rows
                            // written in this call and drives the cap and resource-check tests.
                            successCount++;
                            rowIndex++;
                        }

                        //Bug 14906
                        this.options.Freeware += count;
                    }
                    catch (Exception ex)
                    {
                        this.Log(Global.GetString(typeof(WriterBase), "Exception in WriteRows"), LogEventType.Error);
                        this.Log(Global.GetString(typeof(WriterBase), ex.Message), LogEventType.Error);

                        //If an exception has occurred dont stat writing with that object in case of Excel
                        if (this is WriterExcel && ex is OutOfMemoryException)
                            this.SuccessCount = 0;
                        throw ex;
                    }
                    finally
                    {
                        this.Log(Global.GetString(typeof(WriterBase), "Writing rows Finalize"), LogEventType.Message);
                        if (this.streamWriter != null)
                        {
                            this.streamWriter.Flush();
                        }
                    }
                }
            return false;
        }

        #region Get line feed
        /// <summary>
        /// Terminator appended after each record, e.g. \r\n on Windows.
        /// </summary>
        static protected string GetLineFeed()
        {
            return Environment.NewLine;
        }
        #endregion
        #region Logging

        /// <summary>
        /// Replaces rather than adds to any existing handlers: logEvent is cleared first, so only
        /// the given handler receives Log calls.
        /// </summary>
        internal void HookLogEvent(ExportEngine.LogEventHandler logEventHandler)
        {
            //Make this event private
            logEvent = null;

            LogEvent += logEventHandler;
        }
        #endregion
        #region Suggest Upgrade Writer
        /// <summary>
        /// The base writer returns itself; derived writers can return a different writer for the
        /// given UI name and context.
        /// </summary>
        internal virtual WriterBase SuggestUpgradeWriter(string uiName, object context)
        {
            return this;
        }
        #endregion
        #region Updating the Progress Bar
        /// <summary>
        /// Rows per progress step, set by WriteRows as row count divided by 100; 0 turns step
        /// counting off.
        /// </summary>
        int mod = 0;
        protected bool change = false;
        /// <summary>
        /// Sets the per-row text and advances finishedSteps when successCount is a multiple of mod.
        /// successCount is tested before it is incremented, so a value of 0 at the first row
        /// already counts a step.
        /// </summary>
        private void UpdateDescription()
        {
            description = Global.GetString(typeof(WriterBase), "Writing row {0}", attemptedRows);
            if (mod == 0)
                return;
            if ((successCount % mod) == 0)
            {
                finishedSteps++;
            }
        }

        protected string description = null;
        #region IBackgroundTask Members
        public string Description
        {
            get
            {
                return description;
            }
        }
        /// <summary>
        /// Cancel only sets options.Cancel, which the row loops check before each row.
        /// </summary>
        public bool CanCancel
        {
            get { return true; }
        }
        public int TotalSteps
        {
            get { return totalSteps; }
        }
        /// <summary>
        /// Stays -1 until WriteRows sets it to 100.
        /// </summary>
        protected int totalSteps = -1;

        public bool Processing
        {
            get
            {
                return true;
            }
        }

        public int FinishedSteps
        {
            get { return finishedSteps; }
        }

        /// <summary>
        /// Starts at -1 and is not reset by this class, so it keeps counting across WriteRows
        /// calls.
        /// </summary>
        protected int finishedSteps = -1;

        public void Cancel()
        {
            options.Cancel = true;
        }

        /// <summary>
        /// Returns the stored connection, which may be null; unlike WriterConnection, it does not
        /// fall back to the global connection.
        /// </summary>
        IConnection IHasConnection.Connection
        {
            get { return this.connection; }
        }
        #endregion IBackgroundTask Members
        #endregion
    } // End class WriterBase
} // End namespace Quest.Toad.ImportExport.Writers
