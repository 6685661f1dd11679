/*
 * Imports rows from a file, folder, query or SharePoint list into a database table, and saves or
 * restores these settings as XML. Most public properties forward to the source/target pair in
 * activeInfo, and Import makes each pair active in turn. For a pair, ImportSourceToTarget may
 * create or truncate the table. A reader then fills a cloned table and pushes blocks back through
 * ImportReadRowsFromReader, and each block is checked by PreScan and inserted as INSERT text,
 * bound parameters or a native bulk call. All inserts share one manual-commit connection, and
 * finally blocks commit or roll back from the cancel flag, the recorded exception and user
 * answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Threading;

using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.ImportExport.Readers;
using Quest.Toad.ImportExport.Writers;
using Quest.Toad.Trl;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.FastData;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using System.ComponentModel;
using Quest.Toad.LocalStorage;
using Quest.Toad.SupportBundle;
namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Holds the settings of every source/target pair and runs the import. Progress and
	/// cancellation are exposed through StatusObject and IBackgroundTask, and the local-storage
	/// refresh path goes through IActiveStorageSource. Cancel may be called from another thread
	/// while an import runs, which is why the cancel flag is volatile.
	/// </summary>
	[Serializable]
	public class ImportData : StatusObject, IBackgroundTask, IActiveStorageSource, IHasConnection
	{
		#region Fields
        /// <summary>
        /// Localized message templates filled through LogEvent or string.Format. For most of them
        /// the digit suffix equals the number of placeholders, and each text is resolved per
        /// instance when the object is constructed.
        /// </summary>
        private string TRUNCATE_TABLE_1 = Global.GetString(typeof(ImportData), "Truncate table {0}");
        private string ERROR_1 = Global.GetString(typeof(ImportData), "Error: {0}");
        private string READING_FILE_1 = Global.GetString(typeof(ImportData), "Reading from file {0}");
        private string INSERTED_ROWS_2 = Global.GetString(typeof(ImportData), "Inserted {0} row(s) into {1}");
        private string ERROR_INSERTING_1 = Global.GetString(typeof(ImportData), "Inserting data into table {0} generated an error. {1}");
        private string ERROR_INSERTING_ROW_2 = Global.GetString(typeof(ImportData), "Row {0} failed to insert, error: {1}");
        private string ERROR_INSERTING_RANGE_3 = Global.GetString(typeof(ImportData), "Block of rows from {0} to {1} failed to insert, error: {2}");
        private string IMPORT_CANCELLED_1 = Global.GetString(typeof(ImportData), "Import into object {0} cancelled.");
        /// <summary>
        /// Appended to the cancel prompts only when ImportFolder is set, because cancelling also
        /// ends the loop over the remaining files.
        /// </summary>
        private string IMPROT_FOLDER_CANCEL = Global.GetString(typeof(ImportData), "Note: If you cancel the import, any files that have not been imported yet will also be canceled.");
        private string PROMPT_CANCEL_SHORT = Global.GetString(typeof(ImportData), "The following error(s) occurred. Do you want to cancel?");
        /// <summary>
        /// Appended to error dialogs: answering Yes cancels the import, and No sets
        /// continueOnException so that later errors are only logged.
        /// </summary>
        private string PROMPT_CANCEL_LONG = Global.GetString(typeof(ImportData),
            "Do you want to cancel the import? Click no to ignore the current error(s) and any additional errors and continue importing. " +
            "Toad will not prompt you again if another error occurs.");
        private string PROMPT_CONTINUE_2 = Global.GetString(typeof(ImportData),"Error inserting row {0} into {1}. ");
        private string PROMPT_EXT = Global.GetString(typeof(ImportData),
            "Do you want to cancel the import? Click no to ignore the current error(s) and any additional errors and continue importing? " +
            "Toad will not prompt you again if another error occurrs.");
        private string PROMPT_CONTINUE_3 = Global.GetString(typeof(ImportData), "Error inserting rows {0} through {1} into {2}. ");
        private string IMPORT_STATE_CANCELLED = Global.GetString(typeof(ImportData), "Cancelled");
        private string IMPORT_STATE_FINISHED = Global.GetString(typeof(ImportData),"Finished");
        private string IMPORT_STATE_FINISHED_WITH_ERRORS = Global.GetString(typeof(ImportData), "Finished with errors");
        private string IMPORT_STATE_NOT_STARTED = Global.GetString(typeof(ImportData), "Not Started");
        private string IMPORT_STATE_RUNNING = Global.GetString(typeof(ImportData), "Running");
        private string IMPORT_STATE_UNKNOWN = Global.GetString(typeof(ImportData), "Unknown");
        private string WRITE_TO_DISCARD_FILE = Global.GetString(typeof(ImportData), "The rows failed importing will be written to file : {0}");
        private string ERROR_WRITE_DISCARDFILE = Global.GetString(typeof(ImportData), "Error writing discard file : {0}");
        private string NO_DISCARD_FILE = Global.GetString(typeof(ImportData), "Import all failed and no discard file generated, please re-exam the original import file.");
        /// <summary>
        /// Placeholders are not in argument order. PreScan passes the row number, the value's
        /// length, the column limit and the column text, so {1} is the actual length and {2} the
        /// limit. Example: an 11-character value at row 7 for a VARCHAR2(10) column reads "row #7
        /// exceeds max length 10 ... (actual length 11)".
        /// </summary>
        private string EXCEED_MAXLENGTH = Global.GetString(typeof(ImportData), "Value at row #{0} exceeds max length {2} of column {3} (actual length {1}).");
        /// <summary>
        /// PreScan fills {0} with the value text, {1} with the row number within the file, {2} with
        /// the upper-cased target type and {3} with the column name.
        /// </summary>
        private string TYPE_MISMATCH = Global.GetString(typeof(ImportData), "Value '{0}' at row #{1} cannot be convert to type {2} of column {3}");
        private string NULL_TO_NOTNULLCOLUMN = Global.GetString(typeof(ImportData), "Null value cannot be inserted to not null column {0}");
        /// <summary>
        /// Caps the tuples in one multi-row INSERT when supportBlock is set. It is also the
        /// totalRows interval at which InsertChanges refreshes progress, and the value Load
        /// substitutes when BlockInsertValue is saved as 0.
        /// </summary>
        private const int MAXBLOCKROWS = 500;
		/// <summary>
		/// The pair currently configured or imported, set by the constructor so the forwarding
		/// properties always have a pair. Import reassigns it for each pair and afterwards returns
		/// to the first pair when there are several.
		/// </summary>
		private SourceTargetInfo activeInfo;
		/// <summary>
		/// Count of non-skipped columns, recounted each time InsertUsingProxy builds its statement;
		/// it sizes the per-row value array so each placeholder receives one value.
		/// </summary>
		private int colCount;
		private bool verbose;
		/// <summary>
		/// Row counter for the row-by-row paths. InsertUsingProxy resets it to 0 after every row,
		/// so its affected-rows check compares against a single row.
		/// </summary>
		private int currentRow;
		/// <summary>
		/// All pairs to import, in list order. The constructor adds a default pair, and AddInfoPair
		/// and RemoveInfoPair edit the list.
		/// </summary>
		private List<SourceTargetInfo> multipleImports = new List<SourceTargetInfo>();
		private EntryPointType entryPointType = EntryPointType.ImportWizard;
		/// <summary>
		/// Rows attempted so far across all files and batches of the run, including rows PreScan
		/// rejects. It doubles as the row number in messages and as the value for userowcount
		/// columns, and rowCountPerFile is derived from its growth.
		/// </summary>
		private long totalRows;
		/// <summary>
		/// Rows the database reported as inserted, summed from Execute results or from the native
		/// import's ref argument. The rollback branches set it back to 0 so that the final summary
		/// matches what was kept.
		/// </summary>
		private long successCount;
		/// <summary>
		/// Target column TRLs found by AssignColumnsTrl. BuildValuesText and PreScan index this
		/// list by source column position, so source column j is formatted and checked against
		/// target column j.
		/// </summary>
		private TrlCollection columns;
		/// <summary>
		/// Parser of the target data TRL, rebuilt for each file; it supplies the schema, object and
		/// extra name parts for the INSERT header.
		/// </summary>
		private TrlParser parser;
		private ITrlScheme scheme;
		/// <summary>
		/// True only for the mysql or cloud schemes at or above the version compared in the read
		/// methods. It turns on multi-row VALUES lists in InsertChanges and makes error messages
		/// report row ranges.
		/// </summary>
		private bool supportBlock;
		/// <summary>
		/// Statement buffer kept across calls by the bound path. InsertChangesUsingBinds allocates
		/// it once, larger when supportBlock is set, and InsertUsingProxy empties it at the start
		/// of each batch.
		/// </summary>
		private StringBuilder commandText;
		/// <summary>
		/// Length of commandText after InsertUsingProxy has written the header and the
		/// placeholders; 0 means the statement for the current batch is not built yet.
		/// </summary>
		private int builderTruncate;
		/// <summary>
		/// The one connection that all inserts of a pair share. SetUpTransactionConnection opens it
		/// lazily with auto-commit off, so the commit or rollback in ImportSourceToTarget's finally
		/// covers every insert. Import releases it when the next pair uses another connection
		/// object, or when the run ends.
		/// </summary>
		private IDbConnection myDbConnection;
		private ITrl queryConnection;
		/// <summary>
		/// Handshake with the Description getter. While this is true the getter publishes
		/// changeDescription and clears the flag, and UpdateDescription stages new text only after
		/// the getter has taken the previous text.
		/// </summary>
		private bool changeBackgroundValues = true;
		/// <summary>
		/// Set by Cancel or by a Yes in CancelImportOnError, possibly from another thread. The
		/// insert loops poll it through CheckCancelled, the local-storage wait loop stops on it,
		/// and the finally blocks roll back when it is set.
		/// </summary>
		private volatile bool cancelled = false;
		/// <summary>
		/// Last error seen; the insert methods clear it on entry. ImportSourceToTarget's finally
		/// picks its branch from it, WriteToDiscardFile writes only when it holds a
		/// DatabaseBulkException, and StatusState shows its message for the Error state.
		/// </summary>
		private Exception exception;
		/// <summary>
		/// State reported through StatusState: it starts as Initial, becomes Running in Import, and
		/// ends as Finished, FinishedWithErrors, Error or Canceled.
		/// </summary>
		private ObjectDataState objectDataState = ObjectDataState.Initial;
		/// <summary>
		/// Set only for the duration of Import; LogEvent drops messages while it is null.
		/// </summary>
		private ExportEngine.LogEventHandler logEventHandler;
		/// <summary>
		/// Denominator of the progress display. finishedSteps grows by one on each non-reader
		/// UpdateDescription call and never passes this value.
		/// </summary>
		private int totalSteps = 100;
        private string ROW_COUNT_1 = Global.GetString(typeof(ImportData), "Inserting rows into table {0}");
        private string ROW_COUNT_2 = Global.GetString(typeof(ImportData), "Inserting row {0} into table {1}");
		/// <summary>
		/// Optional grid describing the new table's columns, with the layout from
		/// InitializeNewTableDefinition. When set it drives CREATE TABLE and gives PreScan its
		/// per-column not-null and default-on-error rules.
		/// </summary>
		private FastTable newTableDefinition;
        /// <summary>
        /// Next number for the display names AddInfoPair assigns, starting at 1.
        /// </summary>
        int itemCount = 1;
		/// <summary>
		/// When set, the FastTable path replaces the source table with a copy converted by
		/// SystemDatatypeConversion before reading.
		/// </summary>
		private bool hetergeneous = false;
		/// <summary>
		/// 1-based position of the file being imported within the current file list. Both
		/// ReadAndInsertData overloads reset it and increment it before each file.
		/// </summary>
		private int importedFileCount =0;
		/// <summary>
		/// Rows per file, filled by UpdateRowCountPerFile after each file so that
		/// CurrentFileRowCount can subtract the earlier files from totalRows.
		/// </summary>
		private long[] rowCountPerFile;
		/// <summary>
		/// Once true, insert errors are logged without a prompt. It is set by the constructor,
		/// forced on for automation runs, and switched on after the user answers No to an error
		/// prompt; a Yes to cancel sets it back to false.
		/// </summary>
		private bool continueOnException;
		/// <summary>
		/// Set by the native bulk path when a MySql or Sybase import fails with no row counted. The
		/// final dialog then asks about an unknown number of errors instead of giving counts.
		/// </summary>
		private bool unknownErrorRow = false;
		/// <summary>
		/// CSV writer for rejected rows, created by PrepareDiscardFile and closed by
		/// FinalizeDiscardFile.
		/// </summary>
		private WriterText discardFileWriter;
		/// <summary>
		/// Makes the discard file receive its header only once, although WriteToDiscardFile runs
		/// for every batch.
		/// </summary>
		private bool headerDone = false;
		/// <summary>
		/// Turns true on the first discard write. If it is still false at FinalizeDiscardFile, the
		/// empty file is deleted.
		/// </summary>
		private bool hasContent = false;
		/// <summary>
		/// The exception whose rows were last written. WriteToDiscardFile can be reached with the
		/// same DatabaseBulkException from PreScan and again from an insert method's finally, so
		/// this makes it write the rows only once.
		/// </summary>
		private Exception discardedException;
        /// <summary>
        /// Set when the user answers No to a PreScan prompt, so that later invalid rows are
        /// rejected without asking again.
        /// </summary>
        private bool ignoreError = false;
		/// <summary>
		/// Progress text staged for the next read of Description.
		/// </summary>
		private string changeDescription;
		/// <summary>
		/// Backs IsAlive: true while a local-storage background fill or the reload thread is
		/// working for this object.
		/// </summary>
		private bool storageSourceAlive;
		#endregion

		#region Constructors
		/// <summary>
		/// Seeds one pair so that activeInfo exists before any pair is added and the forwarding
		/// properties can be used right away.
		/// </summary>
		public ImportData()
		{
			this.activeInfo = new SourceTargetInfo();
			this.activeInfo.DisplayName = Global.GetString(typeof(ImportData), "Default");
			this.multipleImports.Add(this.activeInfo);
		}

        /// <summary>
        /// Chains to the default constructor first because Load writes through the forwarding
        /// properties, which need activeInfo.
        /// </summary>
        public ImportData(XmlElement xmlelement, bool verbose, EntryPointType entryType) :
            this()
		{
            entryPointType = entryType;
			this.verbose = verbose;
			this.Load(xmlelement);
			// LogEvent drops this message, because logEventHandler is only set while Import runs.
			if (this.verbose && this.activeInfo.Connection != null)
			{
				this.LogEvent(Global.GetString(typeof(ImportData), "Connect to: {0}", this.activeInfo.Connection.Description));
			}
		}


        /// <summary>
        /// Same as the three-argument form; continueOnException is applied after Load has run.
        /// </summary>
        public ImportData(XmlElement xmlelement, bool verbose, EntryPointType entryType, bool continueOnException) : this(xmlelement, verbose, entryType)
        {
            this.continueOnException = continueOnException;
        }
		#endregion

		#region Properties

		/// <summary>
		/// Marks the source as a query. This changes the default discard-file location and lets
		/// Valid pass without an existing file.
		/// </summary>
		public bool ImportQuery
		{
			get;
            set;
		}

        /// <summary>
        /// True if we will import the file as a link to the source
        /// </summary>
        public bool LinkSQLFile
        {
            get;
            set;
        }

		/// <summary>
		/// Folder imports take their file list from FolderFilterOptions, and Valid accepts them
		/// without a FileInfo.
		/// </summary>
		public bool ImportFolder { get; set; }
        public bool ImportSharePointList { get; set; }


		/// <summary>
		/// The connection that the import data query was run on.
		/// </summary>
		public ITrl QueryConnection
		{
			get { return this.queryConnection; }
			set { this.queryConnection = value; }
		}

		public bool SupportsMultipleTargets { get; set; }
		public bool SupportsMultipleSources { get; set; }

		public string Text { get { return this.GetText(); } }
        /// <summary>
        /// Do a truncate before inserting
        /// </summary>
		public bool TruncateTable
		{
			// This property, like the similar forwarding ones below, reads and writes only the
			// active pair; with several pairs it affects whichever pair activeInfo holds at that
			// moment.
			get { return this.activeInfo.TruncateTable; }
			set { this.activeInfo.TruncateTable = value; }
		}
        /// <summary>
        /// Ignores failed inserts due to duplicate entries.
        /// </summary>
		public bool IgnoreDuplicateRows
		{
			get { return this.activeInfo.IgnoreDuplicateRows; }
			set { this.activeInfo.IgnoreDuplicateRows = value; }
		}
        /// <summary>
        /// Generate SQL with Identity inserts, MS SqlServer specific
        /// </summary>
		public bool IdentityInserts
		{
			get { return this.activeInfo.IdentityInserts; }
			set { this.activeInfo.IdentityInserts = value; }
		}

		/// <summary>
		/// New Table name
		/// </summary>
		public string NewTableName
		{
			get { return this.activeInfo.NewTableName; }
			// A non-empty name turns NewTable on and an empty or null name turns it off. Setting
			// "T1" makes Tablename return "T1" even when TargetTrl is set.
			set
			{
				this.activeInfo.NewTable = !String.IsNullOrEmpty(value);
				this.activeInfo.NewTableName = value;
			}
		}

        /// <summary>
        /// The varchar(size) that will all new columns get, if any value is bigger it will be truncated
        /// </summary>
		public int NewTableColumnSize
		{
			get { return this.activeInfo.NewTableColumnSize; }
			set { this.activeInfo.NewTableColumnSize = value; }
		}
        /// <summary>
        /// The varchar type it SQL that all new columns get, ex: VARCHAR2 or VARCHAR
        /// </summary>
		public string NewTableColumnType
		{
			get { return this.activeInfo.NewTableColumnType; }
			set { this.activeInfo.NewTableColumnType = value; }
		}

		/// <summary>
		/// Drop the table if it already exists
		/// </summary>
		public bool RecreateTable
		{
			get { return this.activeInfo.RecreateTable; }
			set { this.activeInfo.RecreateTable = value; }
		}
        /// <summary>
        /// If a date format was used this is the format.
        /// </summary>
		public string DateFormat
		{
			get { return this.activeInfo.DateFormat; }
			set { this.activeInfo.DateFormat = value; }
		}

        /// <summary>
        /// Map the source of a HashTable that describes how tha datasource will be saved to the table
        /// </summary>
		public Hashtable MapTable
		{
			// Keys are source column indexes. Values are the target column index as an int, -1, or
			// a string such as ImportWizard.SkipName. Because the map lives on the reader, the
			// getter returns null and the setter does nothing while no reader exists.
			get
			{
				if (this.activeInfo.Reader == null)
				{
					return null;
				}

				return this.activeInfo.Reader.MapTable;
			}

			set
			{
				if (this.activeInfo.Reader != null)
				{
					this.activeInfo.Reader.MapTable = value;
				}
			}
		}

		public string Summary { get { return this.GetSummaryText(); } }

        /// <summary>
        /// A Toad resource loc
        /// </summary>
        public ITrl TableTrl { get { return activeInfo.TargetTrl; } set { activeInfo.TargetTrl = value; } }

        public FileInfo FileInfo { get { return activeInfo.FileInfo; } set { activeInfo.FileInfo = value; } }
        public FolderFilterOptions FolderFilterOptions { get; set; }
        public string DiscardFile {
            // Builds a default name next to the source and caches it on the active pair:
            // D:\in\orders.txt gives D:\in\orders_rows_with_error.csv. Query and SharePoint-list
            // imports have no file, so their name is based on the application data directory
            // instead. The file branch expects FileInfo to be set.
            get {
                if (String.IsNullOrEmpty(activeInfo.DiscardFile))
                {
                    string filename;
                    if (this.ImportQuery)
                    {
                        filename = Global.ApplicationDataDirectory + "query.csv";
                    }
                    else if (this.ImportSharePointList)
                    {
                        filename = Global.ApplicationDataDirectory + "SPlist.csv";
                    }
                    else
                    {
                        filename =  activeInfo.FileInfo.FullName;
                    }
                    string newfileName = Path.GetFileNameWithoutExtension(filename) + "_rows_with_error.csv";
                    activeInfo.DiscardFile = Path.Combine(Path.GetDirectoryName(filename), newfileName);
                }
                return activeInfo.DiscardFile;
            }
            set { activeInfo.DiscardFile = value; }
        }
        /// <summary>
        /// When on, failing rows are written to DiscardFile. InsertChangesUsingBinds then routes
        /// SqlServer, MySQL and Sybase imports to the row-by-row path so each failing row can be
        /// singled out.
        /// </summary>
        public bool DiscardErrorRows { 
            get { return activeInfo.DiscarderrorRows; }
            set {activeInfo.DiscarderrorRows = value; }
        }

		public ReaderBase Reader
		{
			get { return activeInfo.Reader; }
			set { activeInfo.Reader = value; }
		}

		public string Filename
		{
			// File name, without directory, of the active pair's file. It is empty when no file is
			// set, which also suppresses the "Reading from file" log line.
			get
			{
				if (activeInfo.FileInfo != null)
				{
					return activeInfo.FileInfo.Name;
				}

				return String.Empty;
			}
		}


		public FastTable NewTableDefinition
		{
			get
			{
				return newTableDefinition;
			}
			set
			{
				newTableDefinition = value;
			}
		}

		/// <summary>
		/// Creates the empty grid whose column names CreateNewDatabaseTable, PreScan and the XML
		/// code look up: PK, Column Name, Type, Not Null and Default On Error. PreScan reads row j
		/// for source column j, so the rows must stay in source column order.
		/// </summary>
		public void InitializeNewTableDefinition()
		{
			newTableDefinition = new FastTable();
			newTableDefinition.TableName = "Column Table";
			newTableDefinition.Columns.Add(new FastColumn("PK", typeof(Boolean)));
			newTableDefinition.Columns.Add("Column Name");
			newTableDefinition.Columns.Add("Type");
			newTableDefinition.Columns.Add(new FastColumn("Not Null", typeof(Boolean)));
			newTableDefinition.Columns.Add("Default On Error");
		}

		public string Tablename
		{
			// The new-table name wins over TargetTrl; the result is empty when neither is set.
			get
			{
				if (activeInfo.NewTable)
				{
					return activeInfo.NewTableName;
				}

				if (activeInfo.TargetTrl == null)
				{
					return String.Empty;
				}

				return activeInfo.TargetTrl.Name;
			}
		}

		public string ZOSDatabaseName
		{
			get
			{
				return this.activeInfo.ZOSDatabaseName;
			}
			set
			{
				this.activeInfo.ZOSDatabaseName = value;
			}
		}

		public string TablespaceName
		{
			get
            {
                return this.activeInfo.TablespaceName;
            }
			set
			{
				this.activeInfo.TablespaceName = value;
			}
		}


		public bool Valid
		{
			// Requires a source (a list, query or folder flag, or an existing file) and a target
			// (TargetTrl or a new table), then returns ValidateMapping's result. ValidateMapping
			// can add skip entries to MapTable as a side effect.
			get
			{
				// We need both a file or query and a target table to be valid
                if (this.ImportSharePointList || this.ImportQuery || this.ImportFolder || (this.FileInfo != null && this.FileInfo.Exists))
                {
                    if (TableTrl != null || activeInfo.NewTable)
                    {
                        return ValidateMapping();
                    }
                }

				return false;
			}
		}

		public int ImageIndex
		{
			// Picks between two image indexes by Valid, so reading it also runs ValidateMapping.
			get
			{
				if (Valid)
				{
					return 15;
				}

				return 16;
			}
		}

		public ObjectDataState ObjectDataState { get { return objectDataState; } }
		/// <summary>
		/// Any assignment switches the entry point to Automation, which suppresses dialogs and
		/// forces continueOnException; the assigned value is not read.
		/// </summary>
		public bool UsedByAutomation { set { this.entryPointType = EntryPointType.Automation; } }
        /// <summary>
        /// When set, CreateNewDatabaseTable builds a snapshot TRL from a two-part schema.object
        /// name instead of a table TRL.
        /// </summary>
        public bool CreateSnapshot { 
            get { 
                return activeInfo.CreateSnapshot; 
            }
            set {
                activeInfo.CreateSnapshot = value;
            }
        }
		#endregion

		#region Methods

		/// <summary>
		/// Runs every pair in list order on the calling thread. An exception from one pair
		/// propagates after the finally, so the remaining pairs are skipped.
		/// </summary>
		internal void Import(ExportEngine.LogEventHandler logEventHandler)
		{
			this.logEventHandler = logEventHandler;
			this.objectDataState = ObjectDataState.Running;

			try
			{
				foreach(SourceTargetInfo sourceTargetImport in multipleImports)
				{
					if (myDbConnection != null)
					{
						// Reference comparison. Before switching to a pair with a different
						// connection object, the held connection is committed and released through
						// the still-current activeInfo, so the next SetUpTransactionConnection
						// opens a connection on the new one. Pairs that share the same object keep
						// one transaction open across pairs.
						if (!object.ReferenceEquals(sourceTargetImport.Connection, activeInfo.Connection))
						{
							activeInfo.Connection.CommitConnection(myDbConnection);
							activeInfo.Connection.Release(myDbConnection);
							myDbConnection = null;
						}
					}

					activeInfo = sourceTargetImport;
					ImportSourceToTarget();
				}
			}
			finally
			{
				// Only Running becomes Finished; Error, Canceled and FinishedWithErrors set by
				// inner code are kept.
				if (objectDataState == ObjectDataState.Running)
				{
					objectDataState = ObjectDataState.Finished;
				}

				// Commits and releases whatever the last pair left open; ImportSourceToTarget's
				// finally commits but does not release.
				if (myDbConnection != null)
				{
					if (activeInfo != null)
					{
						activeInfo.Connection.CommitConnection(myDbConnection);
						activeInfo.Connection.Release(myDbConnection);
						myDbConnection = null;
					}
				}

				// Per-run state is cleared so that a later run rebuilds the parser, scheme and
				// column list for its own target.
				logEventHandler = null;
				parser = null;
				scheme = null;
				columns = null;
				// With several pairs, the first becomes active again, so the settings UI and
				// serialization see the first pair rather than the last one processed.
				activeInfo = multipleImports.Count > 1 ? this.multipleImports[0] : activeInfo;
			}
		}

		public bool Heterogeneous
		{
			get { return hetergeneous; }
			set { hetergeneous = value; }
		}

		/// <summary>
		/// Imports the active pair. The table is created before truncation and inserts because
		/// CreateNewDatabaseTable may replace TargetTrl, and SetTransactionAbort runs before any
		/// insert. Only the first child of the target whose location ends in /DATA and whose Data
		/// is a DataTable or FastTable is used; the break ends the search there. The finally
		/// decides commit or rollback for the whole pair.
		/// </summary>
		private void ImportSourceToTarget()
		{
			try
			{
				CreateNewDatabaseTable();
				TruncateSqlTable();
				SetTransactionAbort();

				ITrlList list = this.activeInfo.TargetTrl as ITrlList;
				if (this.activeInfo.Reader != null && list != null)
				{
					// Reader messages go through LogEventForReader, which turns the reader's
					// relative row count into an absolute one; the finally removes the callback
					// again.
					this.activeInfo.Reader.AssignLogCallback(new ReaderLogEvent(this.LogEventForReader));
                    if (entryPointType == EntryPointType.Automation)
                    {
                        this.activeInfo.Reader.DialogResult = DialogResult.No;
                    }
					foreach (ITrl trl in list.GetTrls())
					{
						ITrlData data = trl as ITrlData;
						if (trl.Location.EndsWith("/DATA") && data != null)
						{
							DataTable table = null;
							FastTable fastTable = null;

							ITrlUpdate update = trl as ITrlUpdate;
							if (update != null)
							{
								update.BackgroundProcessing = false;
							}

							// MS access does not have column description
							// bypass Toad OLEDB layer by setting connection type to Odbc
							this.BypassOleDbLayerForAccess(trl, ref data, ref update);
							// The data TRL's table acts as a schema template; each read method
							// clones it per file before filling.
							table = data.Data as DataTable;
							fastTable = data.Data as FastTable;
							if (table != null)
							{
								PrepareDiscardFile();
								ReadAndInsertData(trl, table);
								break;
							}
							else if (fastTable != null)
							{
								if (Heterogeneous)
								{
									LogEvent(Global.GetString(typeof(ImportData),"Heterogeneous Import {0}"), DateTime.Now);
									// A heterogeneous import swaps the template for a converted
									// copy before any file is read.
									fastTable = SystemDatatypeConversion.DatatypeCreateFastTable(fastTable);
								}

                                PrepareDiscardFile();

								// When the reader does not use regional settings, the thread
								// culture is en-US while reading and inserting, so numbers and
								// dates are parsed and printed in one fixed format. The finally
								// restores the previous culture even when the import throws.
								CultureInfo culture = Thread.CurrentThread.CurrentCulture;
								try
								{
									if (!Reader.UseRegionalSettings)
									{
										Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
									}
									ReadAndInsertData(trl, fastTable);
									break;
								}
								finally
								{
									Thread.CurrentThread.CurrentCulture = culture;
								}
							}
						}
					}
				}
			}
			catch(ImportCancelException)
			{
				// The cancel is logged and recorded, the cancel flag is set so the finally rolls
				// back, and the exception is rethrown to Import.
				objectDataState = ObjectDataState.Canceled;
				LogEvent(IMPORT_CANCELLED_1, Tablename);
				Cancel();
				throw;
			}
			catch(Exception e)
			{
				// Any other failure is stored so that the finally can pick its branch and
				// StatusState can show the message.
				exception = e;
				objectDataState = ObjectDataState.Error;
				LogEvent(e.Message);
				throw;
			}
			finally
			{
				// Cleanup runs before the commit decision: the log callback is detached,
				// IDENTITY_INSERT is switched off, the reader is dropped from the pair and the
				// discard file is closed or deleted.
				activeInfo.Reader.AssignLogCallback(null);
				IdentityInsert(false);
				this.activeInfo.Reader = null;
                FinalizeDiscardFile();
                // No means roll back; the branches below set a different answer where they commit.
                DialogResult rollback = DialogResult.No;

				// A cancel always rolls the transaction back. The logged message depends on the
				// connection type, and only the final else resets successCount.
				if (cancelled)
				{
					this.activeInfo.Connection.RollbackConnection(this.myDbConnection);
					if(string.Compare(activeInfo.Connection.Type, "DB2", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						LogEvent("Import canceled, some rows may have been inserted.\r\n");
					}
					if(string.Compare(activeInfo.Connection.Type, "Teradata", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						LogEvent("Import canceled, some rows may have been inserted.\r\n");
					}
					else if (string.Compare(activeInfo.Connection.Type, "Odbc", StringComparison.InvariantCultureIgnoreCase) == 0
						&& activeInfo.Connection.AutoCommit)
					{
						LogEvent("Import canceled, some rows may have been inserted. Change AutoComitt to Off to be able to rollback errors.\r\n");
					}
					else
					{
						LogEvent("Import canceled and inserted rows were rolled back.\r\n");
                        successCount = 0;
					}
				}
				else if (
					(exception is DatabaseException && exception.TargetSite != null)
					&& (exception.TargetSite.Name == "CreateNewDatabaseTable"
					|| (exception.TargetSite.Name == "TruncateSqlTable")))
				{
					// This branch handles a DatabaseException thrown by CreateNewDatabaseTable or
					// TruncateSqlTable, recognized through TargetSite. Both throw sites wrap the
					// original error, so InnerException supplies the detail shown in the dialog.
					if (!Global.BatchMode && entryPointType != EntryPointType.Automation)
					{
						ConfirmationForm.Show(
							Confirmations.ImportFinished,
							ConfirmationButtons.Ok,
							SystemIcons.Error,
                            Global.GetString(typeof(ImportData), "Database Error"),
                            exception.Message,
							null,
							exception.InnerException.Message);
					}

					// Only a truncate failure is rolled back here; table creation ran on its own,
					// already committed connection.
					if (exception.TargetSite.Name == "TruncateSqlTable")
					{
						this.activeInfo.Connection.RollbackConnection(this.myDbConnection);
					}
					successCount = 0;
				}
				else if (exception != null || continueOnException)
				{
					// This branch covers insert errors, or a run told to continue on errors.
					// Interactive runs ask the user, with the wording depending on the connection
					// type; batch and automation runs commit what was inserted.
					if (!Global.BatchMode && entryPointType != EntryPointType.Automation)
					{
                        // unknownErrorRow comes from the native bulk path when the failing rows
                        // cannot be identified; a Yes answer commits and a No answer rolls back.
                        if (unknownErrorRow && !DiscardErrorRows)
                        {
                            rollback = ConfirmationForm.Show(
                                Confirmations.ImportCommitAfterHalt,
                                ConfirmationButtons.YesNo,
                                SystemIcons.Error,
                                Global.GetString(typeof(ImportData), "Import Error"),
                                Global.GetString(typeof(ImportData),
                            "An unknown number of error(s) occurred. Do you want to commit them? (More detail can be provided when choosing Import option to write error rows to a file.",
                            successCount, totalRows));
                        }
                        else if (unknownErrorRow)
						{
							rollback = ConfirmationForm.Show(
								Confirmations.ImportCommitAfterHalt,
								ConfirmationButtons.YesNo,
								SystemIcons.Error,
								Global.GetString(typeof(ImportData),"Import Error"),
								Global.GetString(typeof(ImportData),
							"An unknown number of error(s) occurred. Do you want to commit them? (More detail can be provided when choosing Import option to write error rows to a file.",
							successCount, totalRows));
						}
						else if (string.Compare(activeInfo.Connection.Type, "DB2", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                            string.Compare(activeInfo.Connection.Type, "DB2ZOS", StringComparison.InvariantCultureIgnoreCase) == 0)
						{
							// For DB2 and DB2ZOS only an informational dialog is shown, and the
							// answer is forced to Yes so the rows that succeeded are committed.
							ConfirmationForm.Show(
								Confirmations.ImportCommitAfterHalt,
								ConfirmationButtons.Ok,
								SystemIcons.Error,
								Global.GetString(typeof(ImportData), "Import Error"),
								Global.GetString(typeof(ImportData), "Error(s) occured, {0} out of {1} rows were imported. Press the View Event Log link for details.",
								successCount, totalRows));
							rollback = DialogResult.Yes;
						}
						else if (string.Compare(activeInfo.Connection.Type, "Teradata", StringComparison.InvariantCultureIgnoreCase) == 0)
						{
							ConfirmationForm.Show(
								Confirmations.ImportCommitAfterHalt,
								ConfirmationButtons.Ok,
								SystemIcons.Error,
								Global.GetString(typeof(ImportData), "Import Error"),
								Global.GetString(typeof(ImportData), "Error(s) occured, {0} out of {1} rows were imported. Press the View Event Log link for details.",
								successCount, totalRows));
							rollback = DialogResult.Yes;
						}
						else if (string.Compare(activeInfo.Connection.Type, "Odbc", StringComparison.InvariantCultureIgnoreCase) == 0
							&& activeInfo.Connection.AutoCommit)
						{
							// Odbc with auto-commit on: if some rows were inserted, the answer is
							// forced to Yes after the message.
							if (successCount > 0)
							{
								ConfirmationForm.Show(
									Confirmations.ImportCommitAfterHalt,
									ConfirmationButtons.Ok,
									SystemIcons.Error,
									Global.GetString(typeof(ImportData), "Import Error"),
									Global.GetString(typeof(ImportData),
                                    "Error(s) occured, {0} out of {1} rows were imported. Press the View Event Log link for details. To use rollback on future imports turn off Auto Commit.",
									successCount, totalRows));
								rollback = DialogResult.Yes;
							}
							else
							{
								rollback = ConfirmationForm.Show(
									Confirmations.ImportCommitAfterHalt,
									ConfirmationButtons.Ok,
									SystemIcons.Error,
                                    Global.GetString(typeof(ImportData), "Import Error"),
                                    Global.GetString(typeof(ImportData), "All rows errored. No rows were imported."));
							}
						}
                        else if (string.Compare(activeInfo.Connection.Type, "SqlServer", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            // SqlServer connections decide in ProcessSQLServerRowCount, which
                            // first checks whether the server still has an open transaction.
                            rollback = ProcessSQLServerRowCount();
                        }
						else if (successCount > 0)
						{
							// Any other connection type with some rows inserted lets the user
							// choose commit (Yes) or rollback (No).
							rollback = ConfirmationForm.Show(
								Confirmations.ImportCommitAfterHalt,
								ConfirmationButtons.YesNo,
								SystemIcons.Error,
								Global.GetString(typeof(ImportData), "Import Error"),
								Global.GetString(typeof(ImportData),"Error occured, {0} out of {1} rows were imported. Do you want to commit them? ",
								successCount, totalRows));
						}
						else
						{
							rollback = ConfirmationForm.Show(
								Confirmations.ImportCommitAfterHalt,
								ConfirmationButtons.Ok,
								SystemIcons.Error,
                                Global.GetString(typeof(ImportData), "Import Error"),
								Global.GetString(typeof(ImportData),"All rows errored. No rows were imported."));
						}
					}
					else
					{
						// Batch and automation runs, which cannot prompt, always commit the rows
						// that were inserted.
						rollback = DialogResult.Yes;
					}

                    
					// No rolls back and zeroes the count; Yes, or continueOnException, commits. A
					// result that is neither, with continueOnException off, leaves the outcome to
					// the commit further down.
					if (rollback == DialogResult.No)
					{
						LogEvent("Imported rows were rolled back.\r\n");
                        this.activeInfo.Connection.RollbackConnection(this.myDbConnection);
                        successCount = 0;
					}
					else if (rollback == DialogResult.Yes || continueOnException)
					{
						if (unknownErrorRow)
						{
							LogEvent("An unknown number of error(s) occurred. Any imported rows have been committed.\r\n");
						}
						else
						{
							LogEvent("Error(s) occured, {0} out of {1} rows were imported and have been committed.\r\n", successCount, totalRows);
						}

						this.activeInfo.Connection.CommitConnection(this.myDbConnection);
					}
				}
				else if (myDbConnection != null)
				{
					// No error and no cancel: the inserts are committed.
					this.activeInfo.Connection.CommitConnection(this.myDbConnection);
				}

				// Commits whenever the connection is still held, including after a rollback above,
				// when the transaction is then empty.
				if (this.myDbConnection != null)
				{
					this.activeInfo.Connection.CommitConnection(this.myDbConnection);
				}
				// we have to make sure that the next usage of TOAD doesn't start with a rollback
				if (this.myDbConnection != null)
				{
					// Auto-commit is switched back on while the connection stays held; Import's
					// finally releases the connection later.
					this.activeInfo.Connection.SetConnectionAutoCommit(this.myDbConnection, true);
				}
			}
		}

        private DialogResult ProcessSQLServerRowCount()
        {
            DialogResult rollback = DialogResult.No;
            FastTable ft = new FastTable();
            IFastDataAdapter adapter = this.activeInfo.Connection.Adapter(this.myDbConnection, "SELECT @@TRANCOUNT");
            adapter.Fill(ft);
            // First cell of the one-row result, compared as text.
            string rowCount = ft.Rows[0][0].ToString();
            if (rowCount == "0")
            {
                rollback = ConfirmationForm.Show(
                                Confirmations.ImportCommitAfterHalt,
                                ConfirmationButtons.Ok,
                                SystemIcons.Error,
                                Global.GetString(typeof(ImportData), "Import Error"),
                                Global.GetString(typeof(ImportData), "The transaction has been canceled due to a database error. No rows were imported."));
                successCount = 0;
            }
            else if (!DiscardErrorRows)
            {
                rollback = ConfirmationForm.Show(
                                Confirmations.ImportCommitAfterHalt,
                                ConfirmationButtons.YesNo,
                                SystemIcons.Error,
                                Global.GetString(typeof(ImportData), "Import Error"),
                                Global.GetString(typeof(ImportData),
                            "Error(s) occured, {0} out of {1} rows were imported. Do you want to commit them? (More detail can be provided when choosing Import option to write error rows to a file.",
                            successCount, totalRows));
            }
            else if (successCount > 0)
            {
                rollback = ConfirmationForm.Show(
                    Confirmations.ImportCommitAfterHalt,
                    ConfirmationButtons.YesNo,
                    SystemIcons.Error,
                    Global.GetString(typeof(ImportData), "Import Error"),
                    Global.GetString(typeof(ImportData), "Error occured, {0} out of {1} rows were imported. Do you want to commit them? ",
                    successCount, totalRows));
            }
            else
            {
                rollback = ConfirmationForm.Show(
                    Confirmations.ImportCommitAfterHalt,
                    ConfirmationButtons.Ok,
                    SystemIcons.Error,
                    Global.GetString(typeof(ImportData), "Import Error"),
                    Global.GetString(typeof(ImportData), "All rows errored. No rows were imported."));
            }
            return rollback;
        }

		/// <summary>
		/// Only for SqlServer: with XACT_ABORT OFF a failing INSERT usually rolls back only that
		/// statement rather than the whole transaction, so the rows before it can still be
		/// committed after the user's answer. Opening the transaction connection here also makes it
		/// the connection later inserts reuse. A failure is only logged.
		/// </summary>
		private void SetTransactionAbort()
		{
			if (string.Compare(activeInfo.Connection.Type, "SqlServer", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				try
				{
					string commandText = "SET XACT_ABORT OFF";
					this.SetUpTransactionConnection(activeInfo.Connection);
					activeInfo.Connection.Execute(myDbConnection, commandText, null);
				}
				catch(Exception e)
				{
					LogEvent(Global.GetString(typeof(ImportData), "Setting transaction abort failed. {0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Applies only to new tables on an "Odbc" connection whose TRL is not already set to
		/// ConnectionType.Odbc. A cloneable TRL is cloned and the clone is switched; data and
		/// update are redirected to the clone, so the caller reads through it and the original TRL
		/// stays unchanged. A TRL that cannot be cloned is switched in place.
		/// </summary>
		private void BypassOleDbLayerForAccess(ITrl trl, ref ITrlData data, ref ITrlUpdate update)
		{
			BaseSqlTrl trlSql = trl as BaseSqlTrl;
			bool isAccess = this.activeInfo.NewTable
				&& trlSql != null && trlSql.Connection.Type == "Odbc";

			if (isAccess && trlSql.ConnectionType != ConnectionType.Odbc)
			{
				ICloneable cloneable = trl as ICloneable;
				if (cloneable != null)
				{
					ITrl cloneTrl = (ITrl)cloneable.Clone();
					trlSql = cloneTrl as BaseSqlTrl;
					if (trlSql != null)
					{
						trlSql.ConnectionType = ConnectionType.Odbc;
					}

					update = cloneTrl as ITrlUpdate;
					if (update != null)
					{
						update.BackgroundProcessing = false;
					}

					data = cloneTrl as ITrlData;
				}
				else
				{
					trlSql.ConnectionType = ConnectionType.Odbc;
				}
			}
		}
		/// <summary>
		/// DataTable variant, which imports every file in turn into the same target. For each file
		/// it clones the template, copies the column extended properties, resolves parser, scheme
		/// and target columns, prepares the session, marks skipped columns and lets the reader fill
		/// the clone. Blocks the reader pushes are inserted during ReadFile, and rows still in the
		/// clone afterwards are inserted by one more InsertChanges call.
		/// </summary>
		private void ReadAndInsertData(ITrl trl, DataTable table)
		{
			string info = Global.GetString(typeof(ImportData), "Import using connection: {0}", trl.Connection.Description);
			this.LogEvent(info, DateTime.Now);

            // The discard CSV is written next to the source, so it is excluded from the folder
            // listing; otherwise a folder import could read its own rejected rows.
            if (DiscardErrorRows && FolderFilterOptions != null)
            {
                FolderFilterOptions.ExcludeFile = DiscardFile;
            }

			// Read in files.
            FileInfo[] files = FolderFilterOptions != null ? FolderFilterOptions.GetFiles() : new FileInfo[] { FileInfo };
            // Without folder options the list holds just the active file, so the array has one
            // slot.
            rowCountPerFile = new long[files.Length];
            importedFileCount = 0;
            foreach (FileInfo file in files)
            {
                // Setting FileInfo on the pair makes Filename, StatusFileName and the default
                // DiscardFile follow the current file.
                FileInfo = file;
                importedFileCount++;//for multiple files import
                string multipleImport = Global.GetString(typeof(ImportData), "Import {0} out of {1} files", importedFileCount, files.Length);
                this.LogEvent(multipleImport, DateTime.Now);

                if (verbose)
                {
                    string importFileName = Global.GetString(typeof(ImportData), "Import file name: {0}", Filename);
                    this.LogEvent(importFileName, DateTime.Now);

                    string importUsingConnection = Global.GetString(typeof(ImportData), "Import using connection: {0}", trl.Connection.Description);
                    this.LogEvent(importUsingConnection, DateTime.Now);

                    string importTableIsImportedTo = Global.GetString(typeof(ImportData), "Table Importing to: {0}", trl.Parser.DatabaseObject);
                    this.LogEvent(importTableIsImportedTo, DateTime.Now);
                }

                // Every extended property of the template's columns is copied onto the clone, so
                // markers such as NativeDataType are present on the table the reader fills.
                DataTable newTable = table.Clone();
                foreach(DataColumn table_col in table.Columns)
                {
                    foreach (object key in table_col.ExtendedProperties.Keys)
                    {
                        newTable.Columns[table_col.ColumnName].ExtendedProperties[key] = table_col.ExtendedProperties[key];
                    }
                }

                if (!String.IsNullOrEmpty(Filename))
                {
                    LogEvent(READING_FILE_1, Filename);
                }

                // From parameters
                this.parser = new TrlParser(trl);
                this.scheme = trl.Connection.Scheme;

                // When the TRL exposes no COLUMNS child, AssignColumnsTrl returns its second
                // argument, so the previous column list stays in use.
                this.columns = AssignColumnsTrl(trl, this.columns);
                DatabaseVersion minVersion = new DatabaseVersion("3.22.5");
                // Block inserts are enabled only for the mysql and cloud schemes at or above the
                // version given.
                this.supportBlock = (string.Compare(parser.Scheme, "mysql", true) == 0 || String.Compare(parser.Scheme, "cloud", true) == 0) && trl.Connection.Version >= minVersion;

                // Session settings and IDENTITY_INSERT are applied once per file, before any rows
                // arrive.
                PrepareConnection();
                PrepareTrlAndTable(trl, newTable);

                // The reader raises ImportReadRows for each filled block, so inserting overlaps
                // reading. A new delegate for the same method and target compares equal, so the -=
                // in the finally removes this subscription even when ReadFile throws.
                activeInfo.Reader.ImportReadRows += new ReaderBase.ImportReadRowsDelegate(this.ImportReadRowsFromReader);
                try
                {
                    activeInfo.Reader.SetFileInfo(file);
                    activeInfo.Reader.ReadFile(newTable); // Data is replaced as result.
                }
                finally
                {
                    activeInfo.Reader.ImportReadRows -= new ReaderBase.ImportReadRowsDelegate(this.ImportReadRowsFromReader);
                }

                // Rows left in the clone after the last block are inserted here, inside a
                // BackgroundProcess scope that shows this object's progress.
                if (newTable != null && newTable.Rows.Count > 0)
                {
                    // Progress restarts at 0 of 100 for the remaining rows.
                    this.totalSteps = 100;
                    this.finishedSteps = 0;
                    this.changeDescription = String.Format(this.ROW_COUNT_1, this.Tablename);

                    using (BackgroundProcess writeRows = new BackgroundProcess(this))
                    {
                        InsertChanges(trl, newTable, false);
                    }
                    newTable.Clear();
                }
                else
                {
                    objectDataState = ObjectDataState.Finished;
                }

                // Per-file counts are derived after each file, so the log can say how many rows
                // came from this file.
                UpdateRowCountPerFile();
                string rowsImported = Global.GetString(typeof(ImportData), "{0} rows from file {1} were processed.", CurrentFileRowCount, Filename);
                this.LogEvent(rowsImported, DateTime.Now);
                string excuteStateMent = Global.GetString(typeof(ImportData), "A total of {0} out of {1} rows were imported to table {2}.\r\n", successCount, totalRows, trl.Parser.DatabaseObject);
                this.LogEvent(excuteStateMent, DateTime.Now);
            }
        }

        /// <summary>
        /// Stores the rows of the file just finished as totalRows minus the rows of the earlier
        /// files. Example: after file 1 totalRows is 120, giving [120]; after file 2 it is 200, so
        /// slot 1 becomes 200 - 120 = 80.
        /// </summary>
        private void UpdateRowCountPerFile()
        {
            if (importedFileCount == 1)
            {
                rowCountPerFile[importedFileCount - 1] = totalRows;
                return;
            }

            long previousRows = 0;

            for (int i = 0; i < importedFileCount - 1; i++)
            {
                previousRows += rowCountPerFile[i];
            }

            rowCountPerFile[importedFileCount - 1] = totalRows - previousRows;
        }

        /// <summary>
        /// Same subtraction without storing, usable while the current file is still running. With
        /// 120 recorded for file 1 and totalRows at 150 during file 2, it returns 30; during the
        /// first file it returns totalRows.
        /// </summary>
        private long CurrentFileRowCount
        {
            get
            {
                long previousRows = 0;
                for (int i = 0; i < importedFileCount - 1; i++)
                {
                    previousRows += rowCountPerFile[i];
                }
                return totalRows - previousRows;
            }
        }

		/// <summary>
		/// Warns when a file's detected encoding differs from the reader's one encoding, because
		/// every file is read with that encoding. A null file does nothing, and a failure to detect
		/// the encoding is ignored.
		/// </summary>
		private void CheckEncoding(FileInfo file)
		{
			if (file == null)
				return;
			try
			{
                System.Text.Encoding fileEncoding = EditorControl.FileEncoding(file.FullName);
				System.Text.Encoding readerEncoding = this.Reader.Encoding;
				if (!fileEncoding.Equals(readerEncoding))
				{
					string warning = Global.GetString(typeof(ImportData), "Warning: File {0}'s encoding '{1}' does not match the first file encoding '{2}'. Import may fail.", Filename, fileEncoding, readerEncoding);
					this.LogEvent(warning, DateTime.Now);
				}
			}
			//if determine of file's encoding failed
			catch 
			{}
		}

		/// <summary>
		/// FastTable variant with the same per-file steps, plus an encoding check per file, a
		/// choice between bound and text inserts, and a "Local Storage" mode. In that mode rows are
		/// not collected: the reader hands each row to ImportRowByRowReader, which appends it to a
		/// table that a background fill started here writes into local storage. The most severe
		/// collected state becomes the final state.
		/// </summary>
		private void ReadAndInsertData(ITrl trl, FastTable fastTable)
		{
			if (DiscardErrorRows && FolderFilterOptions != null)
			{
				FolderFilterOptions.ExcludeFile = DiscardFile;
			}

			// Read in files.
			FileInfo[] files = FolderFilterOptions != null ? FolderFilterOptions.GetFiles() : new FileInfo[] { this.FileInfo };

			rowCountPerFile = new long[files.Length];
			importedFileCount = 0;
			// Collects the states of files whose rows were not inserted at the end of the loop
			// body, each distinct state once.
			List<ObjectDataState> states = new List<ObjectDataState>();


			//attempt to insert our table into the local storage database as we go:
			FastTable processingImportTable = null; //cloned table for intermediate processing -- flushed once inserted.
			IAsyncResult processingImportAsyncResult = null;
			// Exact ordinal comparison: only the type string "Local Storage" enables the
			// row-by-row mode.
			if (activeInfo.Connection.Type == "Local Storage")
			{
				//set up the listening process before we start the import so we don't miss the first
				//valid row we get:
				if (!storageSourceAlive)
				{
					// Only one background fill runs per object. If one is already alive, the
					// template table receives the rows directly and no new async result is
					// created. Otherwise an empty clone is handed to BackgroundFillObject, which
					// writes the rows appended to it into the target schema and object.
					processingImportTable = fastTable.Clone();
					this.storageSourceAlive = true;
					processingImportAsyncResult = LocalStorage.LocalStorage.Provider.BackgroundFillObject(this.activeInfo.TargetTrl.Parser.Schema, this.activeInfo.TargetTrl.Parser.DatabaseObject, processingImportTable, this, true);
					DebugLogging.Debug("Import Wizard", "Setting up import for local storage...");
				}
                else
                {
                    processingImportTable = fastTable;
                }
			}

			try
			{
                foreach (FileInfo file in files)
                {
                    FileInfo = file;
                    importedFileCount++;
                    string multipleImport = Global.GetString(typeof(ImportData), "Importing {0} out of {1} files", importedFileCount, files.Length);
                    this.LogEvent(multipleImport, DateTime.Now);


                    if (verbose)
                    {
                        string importFileName = Global.GetString(typeof(ImportData), "Import file name: {0}", Filename);
                        this.LogEvent(importFileName, DateTime.Now);

                        string importUsingConnection = Global.GetString(typeof(ImportData), "Import using connection: {0}", trl.Connection.Description);
                        this.LogEvent(importUsingConnection, DateTime.Now);

                        string importTableIsImportedTo = Global.GetString(typeof(ImportData), "Table Importing to: {0}", trl.Parser.DatabaseObject);
                        this.LogEvent(importTableIsImportedTo, DateTime.Now);
                    }
					
					FastTable newTable = fastTable.Clone();
                    if (!String.IsNullOrEmpty(Filename))
                    {
                        LogEvent(READING_FILE_1, Filename);
                    }

                    // From parameters
                    this.parser = new TrlParser(trl);
                    this.scheme = trl.Connection.Scheme;

                    this.columns = AssignColumnsTrl(trl, this.columns);
                    DatabaseVersion minVersion = new DatabaseVersion("3.22.5");
                    this.supportBlock = (string.Compare(parser.Scheme, "mysql", true) == 0 || String.Compare(parser.Scheme, "cloud", true) == 0) && trl.Connection.Version >= minVersion;

                    PrepareConnection();
                    PrepareTrlAndTable(trl, newTable);

					// Compares each file with the reader's encoding, which is used for every file
					// of the list.
					CheckEncoding(file);

					//to intercept the post process events, we need to transfer our event here
					if (activeInfo.Connection.Type == "Local Storage")
					{
						// Local storage receives rows one at a time and other targets receive
						// blocks. The finally removes both handlers; removing one that was never
						// added has no effect.
						activeInfo.Reader.ImportRowByRow += new ReaderBase.ImportRowByRowDelegate(this.ImportRowByRowReader);
					}
					else
					{
						activeInfo.Reader.ImportReadRows += new ReaderBase.ImportReadRowsDelegate(this.ImportReadRowsFromReader);
					}
                    try
                    {
                        activeInfo.Reader.SetFileInfo(file);
						//final import table will be null if local storage (rows are inserted and committed on the fly)
						if (activeInfo.Connection.Type != "Local Storage")
						{
                            // Other targets fill the per-file clone, while local storage fills the
                            // shared processing table.
                            activeInfo.Reader.ReadFile(newTable);
						}
						else
						{
							activeInfo.Reader.ReadFile(processingImportTable);
						}
                    }
                    finally
                    {
                        activeInfo.Reader.ImportReadRows -= new ReaderBase.ImportReadRowsDelegate(this.ImportReadRowsFromReader);
						activeInfo.Reader.ImportRowByRow -= new ReaderBase.ImportRowByRowDelegate(this.ImportRowByRowReader);
					}

					// Remaining rows of the per-file clone are inserted through bound parameters
					// when the connection supports them, and otherwise as INSERT text.
					if (activeInfo.Connection.Type != "Local Storage" && newTable != null && newTable.Rows.Count > 0)
                    {
                        this.totalSteps = 100;
                        this.finishedSteps = 0;
                        this.changeDescription = String.Format(this.ROW_COUNT_1, this.Tablename);

                        using (BackgroundProcess writeRows = new BackgroundProcess(this))
                        {
                            if (((Connection)activeInfo.Connection).SupportInsertUsingBindings) 
                            {
                                InsertChangesUsingBinds(trl, newTable, false);
                            }
                            else
                            {
                                InsertChanges(activeInfo.TargetTrl, newTable, false);
                            }
                        }
                        newTable.Clear();
                    }
                    else
                    {
                        // An Error state recorded while reading becomes FinishedWithErrors for
                        // this file.
                        objectDataState = (objectDataState.Equals(ObjectDataState.Error)) ? ObjectDataState.FinishedWithErrors : ObjectDataState.Finished;
                        if (!states.Contains(objectDataState))
                        {
                            states.Add(objectDataState);
                        }
                    }


                    UpdateRowCountPerFile();
                    string rowsImported = Global.GetString(typeof(ImportData), "{0} rows from file {1} were processed.", CurrentFileRowCount, Filename);
                    LogEvent(rowsImported, DateTime.Now);
                    string excuteStateMent = Global.GetString(typeof(ImportData), "A total of {0} out of {1} rows were imported to table {2}.\r\n", successCount, totalRows, trl.Parser.DatabaseObject);
                    LogEvent(excuteStateMent, DateTime.Now);
                }
            }
			finally
			{
				// IsAlive turns false before Done is raised, so listeners of Done see the source
				// as finished.
				this.storageSourceAlive = false;
				if (Done != null)
				{
					DebugLogging.Debug("Import Wizard", "Finalizing Export");
					Done(this, new EventArgs());
				}

				//wait for the local storage background thread to end
				while (processingImportAsyncResult != null && !processingImportAsyncResult.IsCompleted && !cancelled)
				{
					// Polls every 100 ms until the background fill completes; a cancel ends the
					// wait early.
					System.Threading.Thread.Sleep(100);
				}

				//need to hit the database notification manager for the schema and the
				if ((processingImportAsyncResult != null && processingImportAsyncResult.IsCompleted) || (processingImportAsyncResult == null && processingImportTable != null))
				{
					// Change notifications for the schema and the table are sent only when a fill
					// completed, or when rows went into a reused table without a new fill.
					// Notification errors are ignored.
					TrlScheme scheme = (TrlScheme)LocalStorage.LocalStorage.Provider.Connection.Scheme;
					ITrl trlSchema = scheme.ImplementTrl("DATABASE", activeInfo.TargetTrl.Parser.Schema, "", "", "", LocalStorage.LocalStorage.Provider.Connection);
					ITrl trlTable = scheme.ImplementTrl("TABLE", activeInfo.TargetTrl.Parser.Schema, activeInfo.TargetTrl.Parser.DatabaseObject, "", "", LocalStorage.LocalStorage.Provider.Connection);
					try
					{
						NotificationManager.DBObjectAlert(this, trlSchema, ObjectActivity.Changed, null);
						NotificationManager.DBObjectAlert(this, trlTable, ObjectActivity.Changed, null);
					}
					catch 
					{ }
				}
			}

            // Canceled outranks Error, which outranks FinishedWithErrors, which outranks Finished;
            // an empty list leaves objectDataState as it was after the loop.
            if (states.Contains(ObjectDataState.Canceled))
            {
                objectDataState = ObjectDataState.Canceled;
                return;
            }
            if (states.Contains(ObjectDataState.Error))
            {
                objectDataState = ObjectDataState.Error;
                return;
            }
            if (states.Contains(ObjectDataState.FinishedWithErrors))
            {
                objectDataState = ObjectDataState.FinishedWithErrors;
                return;
            }
            if (states.Contains(ObjectDataState.Finished))
            {
                objectDataState = ObjectDataState.Finished;
            }
        }

		/// <summary>
		/// Called by the reader whenever it has filled a block; one of the two tables is expected
		/// to be non-null. The block is inserted right away with fromRowRead true, so progress goes
		/// to the reader and per-call summaries are skipped. A cancel sets args.Cancel to stop
		/// reading. Any other error also sets it and is returned to the reader, unless
		/// continueOnException is on, in which case reading simply goes on.
		/// </summary>
		System.Exception ImportReadRowsFromReader(FastTable fastTable, DataTable dataTable, CancelEventArgs args)
		{
			try
			{
				if (fastTable != null)
				{
                    if (((Connection)activeInfo.Connection).SupportInsertUsingBindings)
                    {
                        InsertChangesUsingBinds(activeInfo.TargetTrl, fastTable, true);
                    }
                    else
                    {
                        InsertChanges(activeInfo.TargetTrl, fastTable, true);
                    }
				}
				else if (dataTable != null)
				{
					InsertChanges(activeInfo.TargetTrl, dataTable, true);
				}
			}
			catch (ImportCancelException)
			{
				args.Cancel = true;
				// Suppress exception
			}
			catch (Exception e)
			{
				if(continueOnException)
				{
					return null;
				}

				args.Cancel = true;
				return e;
			}
			finally
			{
				// The block is always emptied so the reader can refill the same table; if Clear
				// throws, the rows are removed and the changes accepted instead.
				if (fastTable != null)
				{
					try {
						fastTable.Clear();
					} catch {
						fastTable.Rows.Clear();
						fastTable.AcceptChanges();
					}
				}

				if (dataTable != null)
				{
					try
					{
						dataTable.Clear();
					}
					catch
					{
						dataTable.Rows.Clear();
						dataTable.AcceptChanges();
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// This method is for importing rows individually into the internal storage database:
		///  the point being to allow for an immediate virtual layer object refresh
		/// </summary>
		/// <param name="fastTable"></param>
		/// <param name="row"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		private Exception ImportRowByRowReader(FastTable fastTable, object[] row, CancelEventArgs args)
		{
			try
			{
				//better insure our transaction is open
				//(done here to delay any connections to the storage database as long as we dare)
				DebugLogging.Debug("Import Wizard", "Processing row for import to local storage...");
				SetUpTransactionConnection(this.activeInfo.Connection);

				// PrePostProcess subscribers may inspect or replace rowCheckArgs.Data. A null Data
				// after processing drops the row; otherwise it is appended as an accepted row to
				// the table the background fill consumes.
				ToadDataAdapter.PrePostProcessArgs rowCheckArgs = new ToadDataAdapter.PrePostProcessArgs(row, fastTable);
				if (PrePostProcess != null && row != null)
				{
					DebugLogging.Debug("Import Wizard", "Doing Post Process...");
					PrePostProcess(this, rowCheckArgs);
				}

				if (rowCheckArgs.Data != null)
				{
					DebugLogging.Debug("Import Wizard", "Post Process not available: Inserting to table");
					fastTable.AddRowAccepted(rowCheckArgs.Data);
				}
			}
			catch (Exception e)
			{
				return e;
			}

			// The counters move only when no exception occurred; a failing row is returned to the
			// reader without being counted.
			currentRow++;
			successCount++;
			totalRows++;
			return null;
		}

		/// <summary>
		/// Issues SET IDENTITY_INSERT ON or OFF for the target table on the transaction connection,
		/// so that identity values from the file can be inserted. It applies when IdentityInserts
		/// is on for a "SqlServer" connection, and always for "SqlAzure". A failure is rethrown as
		/// an InformationException that points to the file format settings.
		/// </summary>
		private void IdentityInsert(bool on)
		{
			if ((activeInfo.IdentityInserts && string.Compare(activeInfo.Connection.Type, "SqlServer", StringComparison.InvariantCultureIgnoreCase) == 0)
				|| (string.Compare(activeInfo.Connection.Type, "SqlAzure", StringComparison.InvariantCultureIgnoreCase) == 0))
			{
				try
				{
					string commandText = string.Format(CultureInfo.CurrentCulture, "SET IDENTITY_INSERT {0} {1}", TrlScheme.ObjectName(activeInfo.TargetTrl), on ? "ON" : "OFF");
					activeInfo.Connection.Execute(myDbConnection, commandText, null);
				}
				catch(Exception e)
				{
					throw new InformationException(MessageBoxIcon.Hand, Global.GetString(typeof(ImportData), "Identity Insert {0} generated an error\r\nPlease check your file format settings\r\n{1}", TrlScheme.ObjectName(activeInfo.TargetTrl), e.Message), e);
				}
			}
		}

		/// <summary>
		/// Opens the shared transaction connection on first use only; later calls keep the existing
		/// one until Import or a finally block commits and releases it. Auto-commit is turned off
		/// so that all inserts form one transaction, and the session switches to the target TRL's
		/// schema when it names one.
		/// </summary>
		private void SetUpTransactionConnection(IConnection conn)
		{
			if (this.myDbConnection == null)
			{
				this.myDbConnection = conn.Db(ConnectionType.Toad);
				conn.SetConnectionAutoCommit(this.myDbConnection, false);
				if (this.activeInfo.TargetTrl != null && !string.IsNullOrEmpty(this.activeInfo.TargetTrl.Parser.Schema))
				{
					this.activeInfo.Connection.ChangeSchema(this.myDbConnection, this.activeInfo.TargetTrl.Parser.Schema);
				}
			}
		}

		/// <summary>
		/// Returns null when the pair has no reader; otherwise the reader builds the preview, given
		/// minRows.
		/// </summary>
		public DataTable GetPreviewTable(int minRows)
		{
			DataTable table = null;
			if (this.activeInfo.Reader != null)
			{
				table = this.activeInfo.Reader.GeneratePreviewTable(minRows);
			}

			return table;
		}

		public FastTable GetPreviewFastTable(int minRows)
		{
			FastTable table = null;
			if (this.activeInfo.Reader != null)
			{
				table = this.activeInfo.Reader.GeneratePreviewFastTable(minRows);
			}

			return table;
		}

		/// <summary>
		/// Builds and executes literal INSERT statements for one batch, given as a FastTable or a
		/// DataTable. FastTable batches first go through PreScan, which removes invalid rows or
		/// cancels. With supportBlock up to MAXBLOCKROWS tuples share one statement; otherwise each
		/// row runs alone. The rows of a failed statement are collected and, when discarding,
		/// become a DatabaseBulkException that the finally writes to the discard file.
		/// </summary>
		private void InsertChanges(
			ITrl trl,
			object changes,
			bool fromRowRead)
		{
			exception = null;
			FastTable fastChanges = changes is FastTable ? (FastTable)changes : null;
			DataTable dataChanges = changes is DataTable ? (DataTable)changes : null;

			// A true result means the user chose to cancel during PreScan.
			if (fastChanges != null && PreScan(fastChanges))
			{
				throw new ImportCancelException();
			}

			// failedRows gets the batch's column layout: a FastTable clone, or one FastColumn per
			// DataColumn for a DataTable.
			FastTable failedRows = fastChanges != null ? fastChanges.Clone() : new FastTable();
			if (dataChanges != null)
			{
				foreach (DataColumn col in dataChanges.Columns)
				{
					failedRows.Columns.Add(new FastColumn(col));
				}
			}

			int rowCount = 0;
			// A DataTable batch is used when no FastTable was passed, so one of the two must be
			// non-null.
			int totalRowCount = fastChanges != null ? fastChanges.Rows.Count : dataChanges.Rows.Count;
			// Initial capacity only; block mode expects statements with up to 500 tuples.
			StringBuilder commandText = new StringBuilder(this.supportBlock ? 500000 : 5000);
			string builderString = String.Empty;
			this.SetUpTransactionConnection(this.activeInfo.Connection);
			exception = null;

			//if job comes from scheduler we set this to be true
			if (entryPointType == EntryPointType.Automation)
			{
				// Automation runs never prompt, so errors are skipped and logged.
				continueOnException = true;
			}
			try
			{
				for (int i = 0; i < totalRowCount; i += 1)
				{
					CheckCancelled();
					// rowCount 0 means a new statement starts: the buffer is emptied and the
					// insert header with its column list is written again.
					if (rowCount == 0)
					{
						commandText.Length = 0;
						if (fastChanges != null)
						{
							builderString = BuildCommandText(this.parser, trl.Connection, fastChanges, commandText);
						}
						else
						{
							builderString = BuildCommandText(this.parser, trl.Connection, dataChanges, commandText);
						}
						commandText.Append(" VALUES ");
					}

					commandText.Append(" (");
					if (fastChanges != null)
					{
						// The connection gets the first chance to render the row's values;
						// BuildValuesText is the fallback when it declines or no TRL is given.
						if (trl == null || !((Connection)trl.Connection).GenerateInsertValues(fastChanges.Rows[i], commandText, this.columns))
						{
							BuildValuesText(this.columns, trl.Connection, fastChanges.Rows[i], commandText, totalRows);
						}
					}
					else
					{
						if (trl == null || !((Connection)trl.Connection).GenerateInsertValues(dataChanges.Rows[i], commandText, this.columns))
						{
							BuildValuesText(this.columns, trl.Connection, dataChanges.Rows[i], commandText, totalRows);
						}
					}
					commandText.Append(") ");

					rowCount++;
					totalRows++;
					// Decides whether to keep adding tuples. With supportBlock, totalRows starting
					// at 0 and a 1200-row batch, statements run after row 500 and row 1000
					// (rowCount reached 500), and after row 1200 (totalRows no longer below 1200).
					// Without supportBlock every row runs alone.
					if (supportBlock && rowCount < MAXBLOCKROWS && totalRows < totalRowCount)
					{
						commandText.Append(", ");
					}
					else
					{
						try
						{
							// Execute returns the affected count, which is added to successCount.
							int localEffect = activeInfo.Connection.Execute(myDbConnection, commandText.ToString(), null);
							successCount += localEffect;
							// Progress is refreshed only when totalRows is an exact multiple of
							// 500 when a statement runs.
							if ((totalRows % MAXBLOCKROWS) == 0)
							{
								UpdateDescription(fromRowRead, totalRows);
							}

							// A count that differs from the number of tuples is logged and, in
							// interactive runs, shown as a progress notice; the import continues.
							if (localEffect != rowCount)
							{
								string msg = Global.GetString(typeof(ImportData), "{0}...\nRows affected: {1}", builderString, localEffect);

								this.LogEvent(msg);
								if (!Global.BatchMode && entryPointType != EntryPointType.Automation)
								{
									ConfirmationForm.Show(
										Confirmations.ImportProgress,
										Global.ApplicationTitle,
										msg);
								}
							}
						}
						catch (Exception e)
						{
							// Copies every tuple of the failed statement, from the first one up to
							// the current row: with rowCount 3 at i 9, rows 7, 8 and 9 are copied.
							if (fastChanges != null)
							{
								// Every row of the pending statement is copied to the failed rows.
								for (int k = i - rowCount + 1; k <= i; k++)
								{
									failedRows.AddRow(fastChanges.Rows[k].ItemArray);
								}
							}
							else
							{
								for (int k = i - rowCount + 1; k <= i; k++)
								{
									failedRows.AddRow(dataChanges.Rows[k].ItemArray);
								}
							}

							this.objectDataState = ObjectDataState.Error;
							exception = e;
							// Block mode reports a row range and single-row mode a row number. In
							// both, a Yes in the dialog throws an InformationException after
							// CancelImportOnError has set the cancel flag. A No, or no prompt,
							// turns on continueOnException so that later failures are only logged.
							if (supportBlock)
							{
								LogEvent(ERROR_INSERTING_RANGE_3, (successCount + 1), totalRows, e.Message);
								if (!continueOnException && CancelImportOnError(string.Format(PROMPT_CONTINUE_3, (successCount + 1), totalRows, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme)), e.Message))
								{
									objectDataState = ObjectDataState.Error;
									continueOnException = false;
									throw new InformationException(MessageBoxIcon.Hand, string.Format(ERROR_INSERTING_1, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme), e.Message), e);
								}
								continueOnException = true;
							}
							else
							{
								LogEvent(ERROR_INSERTING_ROW_2, totalRows, e.Message);
								if (!continueOnException && CancelImportOnError(string.Format(PROMPT_CONTINUE_2, totalRows, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme)), e.Message))
								{
									objectDataState = ObjectDataState.Error;
									continueOnException = false;
									throw new InformationException(MessageBoxIcon.Hand, string.Format(ERROR_INSERTING_1, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme), e.Message), e);
								}
								continueOnException = true;
							}
						}
						// The next row starts a fresh statement, whether this one succeeded or
						// failed.
						rowCount = 0;
					}
				}

				// Failed rows become the pending exception only when a discard file is used; the
				// finally writes them.
				if (DiscardErrorRows && failedRows.Rows.Count > 0)
				{
					exception = new DatabaseBulkException("InsertChanges", activeInfo.Connection, failedRows);
				}

				UpdateDescription(fromRowRead, totalRows);
				// Whole-file calls set the final state here; block callbacks leave it to the file
				// loop.
				if (!fromRowRead)
				{
					objectDataState = objectDataState.Equals(ObjectDataState.Error) ? ObjectDataState.FinishedWithErrors : ObjectDataState.Finished;
				}
			}
			finally
			{
                // Runs even when an InformationException escapes, so rows rejected before the
                // failure still reach the discard file.
                WriteToDiscardFile();

				if (!fromRowRead)
				{
					LogEvent(INSERTED_ROWS_2, successCount, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme));
				}
			}
		}

		/// <summary>
		/// Marks columns that must not be inserted with the "skip" extended property: columns whose
		/// NativeDataType the target connection cannot import, and the generated row-id column
		/// named here. Every builder checks "skip", so the column list and the value list stay the
		/// same length.
		/// </summary>
		private static void PrepareTrlAndTable(ITrl trl, DataTable changes)
		{
			if (trl != null)
			{
				foreach (DataColumn col in changes.Columns)
				{
					string columnType = col.ExtendedProperties["NativeDataType"] as string;
					if (columnType != null && ((Connection)trl.Connection).IsUnsupportedImportType(columnType))
					{
						col.ExtendedProperties["skip"] = true;
					}

					else if (col.ColumnName == "QUEST_UNIQUE_NAME_FOR_ROWID")
					{
						col.ExtendedProperties["skip"] = true;
					}
				}
			}
		}

        /// <summary>
        /// Progress update with two modes. While a reader delivers blocks, the reader shows the row
        /// count and a log line is written. Otherwise new text is staged only after Description has
        /// taken the previous text, and finishedSteps advances by one without passing totalSteps.
        /// </summary>
        private void UpdateDescription(bool fromReadRow, long totalRows)
        {
            if (fromReadRow && this.activeInfo.Reader != null)
            {
                this.activeInfo.Reader.UpdateDescription(totalRows);
                LogEvent(String.Format(ROW_COUNT_2, totalRows, this.Tablename), null);
            }
            else
            {
                if (!this.changeBackgroundValues)
                {
                    this.changeDescription = String.Format(this.ROW_COUNT_2, totalRows, this.Tablename);
                    this.changeBackgroundValues = true;
                }

                if (this.finishedSteps < this.totalSteps)
                {
                    this.finishedSteps++;
                }
            }
        }

        /// <summary>
        /// Writes "insert into &lt;table&gt; (&lt;columns&gt;) " into commandText and returns the
        /// whole buffer so that callers can log the header. Schema, Extra[1] and object give a
        /// three-part name; schema and object give two; otherwise whichever part exists is used
        /// alone. Columns marked "skip" are left out, and the scheme quotes each name: columns A, B
        /// (skip), C on S.T give insert into S.T (A, C).
        /// </summary>
        private static string BuildCommandText(TrlParser parser, IConnection connection, DataTable changes, StringBuilder commandText)
        {
            commandText.Append("insert into ");
            ITrlScheme scheme = connection.Scheme;

            if (parser.Schema != null && parser.DatabaseObject != null)
            {
                if (parser.Extra != null && parser.Extra.Length > 1)
                {
                    commandText.Append(scheme.Quote(connection, parser.Schema, true));
                    commandText.Append(".");
                    commandText.Append(scheme.Quote(connection, parser.Extra[1], true));
                    commandText.Append(".");
                    commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
                }
                else
                {
                    commandText.Append(scheme.Quote(connection, parser.Schema, true));
                    commandText.Append(".");
                    commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
                }
            }
            else if (parser.Schema != null)
            {
                commandText.Append(scheme.Quote(connection, parser.Schema, true));
            }
            else if(parser.DatabaseObject != null)
            {
                commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
            }

            commandText.Append(" (");
            // first becomes true once a column is written, so each later column is preceded by a
            // comma.
            bool first  = false;
            foreach (DataColumn col in changes.Columns)
            {
                if (col.ExtendedProperties.ContainsKey("skip"))
                {
                    continue;
                }
                if (first)
                {
                    commandText.Append(", ");
                }
                commandText.Append(scheme.Quote(connection, col.ColumnName, true));
                first = true;
            }
            commandText.Append(") ");
            return commandText.ToString();
        }

        /// <summary>
        /// Appends one literal per non-skipped column of a DataRow, comma-separated, in the same
        /// order as BuildCommandText's column list. Type information comes from trlColumns at
        /// source position i, skipped columns included, so it lines up only when the target columns
        /// follow the source order.
        /// </summary>
        private static void BuildValuesText(TrlCollection trlColumns, IConnection connection, DataRow row, StringBuilder valuesText, long rowCount)
        {
            int colCount = row.Table.Columns.Count;
            bool first = false;
            ITrlScheme scheme = connection.Scheme;

            for (int i = 0; i < colCount; i++)
            {
                DataColumn col = row.Table.Columns[i];
                if (col.ExtendedProperties.ContainsKey("skip"))
                {
                    continue;
                }

                Object value = row[col];
                ITrlDatatype tDt = trlColumns != null && i < trlColumns.Count ? trlColumns[i] as ITrlDatatype : null;
                ITrl tTrl = tDt as ITrl;

                if (first)
                {
                    valuesText.Append(", ");
                }
                first = true;

                // Columns marked "userowcount" get the running row count instead of the file
                // value, bare for numeric types and quoted otherwise.
                if (col.ExtendedProperties.ContainsKey("userowcount"))
                {
                    if (Connection.IsIntegerType(col.DataType, connection) || Connection.IsNumericType(col.DataType, connection))
                    {
                        valuesText.Append(rowCount);
                    }
                    else
                    {
                        valuesText.Append(scheme.Quote(connection, rowCount.ToString(), false));
                    }
                    continue;
                }

                bool isDateTime = value is DateTime;
                bool isGuid = value is Guid;

                // Binary values, DBNull and null are all sent as the SQL null literal.
                if (value is byte[] || value is DBNull || value == null)
                {
                	valuesText.Append("null");
                }
                else if (col.DataType.Name == "MySqlDateTime")
                {
                    // MySqlDateTime columns are reparsed with the current culture and sent in
                    // sortable format with an N prefix; a value that will not parse is sent
                    // unchanged as an N-quoted string.
                    string datetimeString = null;
                    try
                    {
                        datetimeString = "N" + scheme.Quote(connection, DateTime.Parse(value.ToString(), CultureInfo.CurrentCulture).ToString("s"), false);
                    }
                    catch // Not parsable, just insert the string value
                    {
                        datetimeString = "N" + scheme.Quote(connection, value.ToString(), false);
                    }
                    valuesText.Append(datetimeString);
                }
                else if (isDateTime && tTrl != null
                    && (tTrl.Connection.Type == "DB2" || tTrl.Connection.Type == "DB2ZOS"))
                {
                    // DB2 targets: the "u" pattern gives yyyy-MM-dd HH:mm:ss plus a Z, which is
                    // trimmed. DATE columns get DATE('date part'), TIME columns get TIME('time
                    // part'), DATETIME and TIMESTAMP get the whole text in a call of that name,
                    // and other types a plain quoted string.
                    DateTime dt = (DateTime)value;
                    string str = dt.ToString("u").TrimEnd(new char[] { 'Z', 'z' });
                    int index = str.IndexOf(' ');

                    string typename = tDt.Datatype.TrimEnd(new char[0]);
                    if (index != -1 && string.Compare(typename, "DATE", true) == 0)
                    {
                        valuesText.AppendFormat("{0}({1})", typename, scheme.Quote(connection, str.Substring(0, index), false));
                    }
                    else if (index != -1 && string.Compare(typename, "TIME", true) == 0)
                    {
                        valuesText.AppendFormat("{0}({1})", typename, scheme.Quote(connection, str.Substring(index + 1), false));
                    }
                    else if (string.Compare(typename, "DATETIME", true) == 0 || string.Compare(typename, "TIMESTAMP", true) == 0)
                    {
                        valuesText.AppendFormat("{0}({1})", typename, scheme.Quote(connection, str, false));
                    }
                    else
                    {
                        valuesText.Append(scheme.Quote(connection, str, false));
                    }

                }
                else if (isDateTime)
                {
                    // Other DateTime values use the same trimmed "u" text, quoted. On SqlServer,
                    // PrepareConnection sets DATEFORMAT YMD, so this order is read as
                    // year-month-day.
                    string strVal = scheme.Quote(connection, ((DateTime)value).ToString("u").TrimEnd(new char[] { 'Z', 'z' }), false);
                    valuesText.Append(strVal);
                }
                else if ((value is string || value is TimeSpan || isGuid || (tDt != null && tDt.QuoteInSql)))
                {
                    // Text-like values get the N prefix for national strings, except for DB2
                    // targets.
                    string prefix = ((tDt != null) && (tTrl.Connection.Type == "DB2" || tTrl.Connection.Type == "DB2ZOS")) ? string.Empty : "N";

                    valuesText.Append(prefix + scheme.Quote(connection, value.ToString(), false));
                }
                else if (((Connection)connection).TryDecimalNumber(value, out var strNumber, new CultureInfo("en-US").NumberFormat))
                {
                    // Numbers are rendered with the en-US number format, so the decimal separator
                    // is a point whatever the thread culture is.
                    valuesText.Append(strNumber);
                }
                else
                {
                    valuesText.Append(value.ToString());
                }
            }
        }

		/// <summary>
		/// Creates the table using the source column names first. If that fails, the error is
		/// logged and the statement is retried with FIELD_1, FIELD_2 ... names. The flag changes
		/// only the branch that derives columns from the preview; a NewTableDefinition builds the
		/// same statement on both attempts. A second failure is thrown as a DatabaseException,
		/// which ImportSourceToTarget's finally recognizes by this method's name.
		/// </summary>
		private void CreateNewDatabaseTable()
		{
			try
			{
				CreateNewDatabaseTable(false);
			}
			catch(Exception e1)
			{
				LogEvent(ERROR_1, false, Global.GetString(typeof(ImportData), "Create table {0} generated an error:\r\n{1}", activeInfo.NewTableName, e1.Message));
				// Fall back to generic column names for the whole table (default behavior).
				try
				{
					CreateNewDatabaseTable(true);
				}
				catch(Exception e2)
				{
					LogEvent(ERROR_1, Global.GetString(typeof(ImportData), "Create table {0} generated an error: {1}", activeInfo.NewTableName, e2.Message));
					throw new DatabaseException(Global.GetString(typeof(ImportData), "Create table {0} generated an error", activeInfo.NewTableName), activeInfo.Connection, e2);
				}
			}
		}

        /// <summary>
        /// Builds a table TRL for a possibly qualified name. Names are quoted first unless the
        /// connection is Oracle, then split on dots; Access and Excel providers split only at the
        /// last dot into the part before and the part after it. SqlServer-family providers accept
        /// one to three parts and the others one or two. Any other count returns null, and
        /// CreateNewDatabaseTable then keeps the existing TargetTrl.
        /// </summary>
        internal static ITrl NewTableTrl(IConnection connection, string tableName)
        {
            ITrl tTrl = null;
            // Prepare quoted object name
            if(connection.Type != "Oracle")
            {
                tableName = ImportWizard.GetQuotedName(connection, tableName);
            }
            string[] names = tableName.Split(new char[] { '.' });
            // Libname.tablename will be split into more than two part on "." for ACCESS/EXCEL, needs to take care of that
            int index = tableName.LastIndexOf('.');
            if (index > 0)
            {
                if (connection.Provider.Type.Equals("Access", StringComparison.InvariantCultureIgnoreCase)
                    || connection.Provider.Type.Equals("Excel", StringComparison.InvariantCultureIgnoreCase))
                {
                    names = new string[] { tableName.Substring(0, index), tableName.Substring(index + 1) };
                }
            }

            if (names.Length > 0)
            {
                // "Cloud Database" connections resolve the TRL name for a view instead of a table.
                string trlName = ((Connection)connection).Scheme.ResolveTrlName(connection, ToadObjectType.Table);
                if (connection != null && connection.Type.Equals("Cloud Database"))
                {
                    trlName = ((Connection)connection).Scheme.ResolveTrlName(connection, ToadObjectType.View);
                }

                if (connection.Provider.Type.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase)
                    || connection.Provider.Type.Equals("SqlAzure", StringComparison.InvariantCultureIgnoreCase)
                    || connection.Provider.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase)
                    || connection.Provider.Type.Equals("IQ", StringComparison.InvariantCultureIgnoreCase)
                    || connection.Provider.Type.Equals("SQLAnywhere", StringComparison.InvariantCultureIgnoreCase))
                {
                    switch (names.Length)
                    {
                        // Three parts: the first goes to the schema argument, the second to the
                        // last name argument, and the third is the object.
                        case 3:
                            tTrl = TrlScheme.CreateTrl(trlName, names[0], names[2], string.Empty, names[1], connection);
                            break;
                        // Two parts: the schema comes from connection.LastSchema, the first part
                        // goes to the last name argument, and the second is the object.
                        case 2:
                            tTrl = TrlScheme.CreateTrl(trlName, connection.LastSchema, names[1], string.Empty, names[0], connection);
                            break;
                        case 1:
                            tTrl = TrlScheme.CreateTrl(trlName, connection.LastSchema, names[0], string.Empty, string.Empty, connection);
                            break;
                    }
                }
                else
                {
                    switch (names.Length)
                    {
                        // Two parts are schema and object; one part takes connection.LastSchema as
                        // its schema.
                        case 2:
                            tTrl = TrlScheme.CreateTrl(trlName, names[0], names[1], null, string.Empty, connection);
                            break;
                        case 1:
                            tTrl = TrlScheme.CreateTrl(trlName, connection.LastSchema, names[0], null, string.Empty, connection);
                            break;
                    }
                }
            }
            return tTrl;
        }
		
		/// <summary>
		/// Builds and runs CREATE TABLE for a new table or snapshot on a separate connection from
		/// Db(...), which the finally commits and releases, so the table exists apart from the
		/// insert transaction. Columns come from NewTableDefinition when it is set, otherwise from
		/// the preview with NewTableColumnType and its size. Connection-specific clauses follow,
		/// the old table may be dropped first, and the statement is logged before it runs.
		/// </summary>
		private void CreateNewDatabaseTable(bool useGenericColumnNames)
		{
            if (this.activeInfo.NewTable || this.activeInfo.CreateSnapshot)
			{
				IConnection connection = activeInfo.Connection != null ? activeInfo.Connection : Global.CurrentConnection;
				IDbConnection connToad = activeInfo.Connection.Db(ConnectionType.Toad);
				StringBuilder createTableBuilder = new StringBuilder();

				ITrlScheme scheme = null;
				if (connection!= null)
				{
					scheme = connection.Scheme;
				}

                ITrl tTrl = null;
                // Snapshot names must contain a dot: tableNames[0] is the schema and tableNames[1]
                // the object.
                string[] tableNames = activeInfo.NewTableName.Split(new char[] { '.'});

                if (!activeInfo.CreateSnapshot)
                {
                    tTrl = NewTableTrl(activeInfo.Connection, activeInfo.NewTableName);
                }
                else
                {
                    TrlParser snapParser = new TrlParser(connection.TypeTrl);
                    snapParser.Type = "SNAPSHOT";
                    snapParser.Schema = scheme.Unquote(connection, tableNames[0], true);
                    snapParser.DatabaseObject = scheme.Unquote(connection, tableNames[1], true);
                    tTrl = scheme.ImplementTrl(snapParser.ToString(), connection);
                }


				// A resolved TRL becomes the pair's target, so truncation, inserts and the discard
				// writer use it.
				if (tTrl != null)
				{
					this.activeInfo.TargetTrl = tTrl;
				}

                string tableName = this.activeInfo.Connection.Scheme.GetObjectName(this.activeInfo.TargetTrl, this.activeInfo.Connection.Scheme);
                if (this.activeInfo.TargetTrl != null && this.activeInfo.Connection.TypeTrlPath == this.activeInfo.TargetTrl.Location)
                {
                    // The table name may come as [db]..[tablename] or [tablename], so use activeInfo.NewTableName instead.
                    tableName = this.activeInfo.NewTableName;
                }

                createTableBuilder.AppendFormat("CREATE TABLE {0} (", tableName);
                if (this.NewTableDefinition != null)
                {
                    // isfirstcol turns true after the first column, so each later column is
                    // preceded by a comma and a line break.
                    bool isfirstcol = false;
                    string PKcols = string.Empty;
                    foreach (FastRow dr in this.NewTableDefinition)
                    {
                        bool isPK = false;
                        // The PK and Not Null cells are parsed from their text; anything that is
                        // not a bool counts as false.
                        bool.TryParse(dr["PK"].ToString(), out isPK);

                        string colName = scheme != null ? scheme.Quote(connection, dr["Column Name"].ToString().Trim(), true) : null;

                        bool notnull = false;
                        bool.TryParse(dr["Not Null"].ToString(), out notnull);
                        if (isPK)
                        {
                            PKcols += colName + ",";
                        }
                        if (isfirstcol)
                        {
                            createTableBuilder.AppendLine(",");
                        }
                        else
                        {
                            isfirstcol = true;
                        }
                        // Primary key columns are always NOT NULL. Rows (PK, ID, INT) and (NAME,
                        // VARCHAR(20), Not Null) give CREATE TABLE t (ID INT NOT NULL, a line
                        // break, NAME VARCHAR(20) NOT NULL, PRIMARY KEY (ID)), with the names
                        // quoted.
                        if (notnull || isPK)
                        {
                            createTableBuilder.AppendFormat("{0} {1} {2}", colName, dr["Type"], "NOT NULL");
                        }
                        else if (string.Compare(activeInfo.Connection.Type, "Sybase", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            // Sybase gets an explicit NULL for nullable columns.
                            createTableBuilder.AppendFormat("{0} {1} {2}", colName, dr["Type"], "NULL");
                        }
                        else
                        {
                            createTableBuilder.AppendFormat("{0} {1}", colName, dr["Type"]);
                        }
                    }
                    // The trailing comma of the key list is trimmed, and the PRIMARY KEY clause
                    // also closes the column list.
                    if (!string.IsNullOrEmpty(PKcols))
                    {
                        createTableBuilder.AppendFormat(", PRIMARY KEY ({0}))", PKcols.TrimEnd(new char[] { ',' }));
                    }
                    else
                    {
                        createTableBuilder.AppendLine(")");
                    }

                }
                else if (!string.IsNullOrEmpty(activeInfo.NewTableColumnType))
                {
                    // Preview branch: the preview table supplies the columns and captions, and
                    // each written column gets NewTableColumnType(NewTableColumnSize).
                    bool isfirstcol = false;
                    int colIndex = 1;
                    string quotedID = string.Empty;
                    FastTable ft = GetPreviewFastTable(100);
                    foreach (FastColumn col in ft.Columns)
                    {
                        if (col.ExtendedProperties.ContainsKey("skip"))
                        {
                            continue;
                        }

                        // A size of 0 comes from GetColumnSize for fixed-width columns that are
                        // unmapped or mapped to a skip marker; such columns are left out.
                        int colSize = GetColumnSize(ft.Columns.IndexOf(col));
                        if (colSize != 0)
                        {
                            quotedID = scheme != null ? scheme.Quote(connection, col.Caption, true) : null;

                            // Generic names are numbered only across columns actually written, so
                            // FIELD_n stays consecutive.
                            if (useGenericColumnNames || string.IsNullOrEmpty(quotedID))
                            {
                                quotedID = "FIELD_" + colIndex.ToString();
                                colIndex++;
                            }
                            if (isfirstcol)
                            {
                                createTableBuilder.AppendLine(",");
                            }
                            else
                            {
                                isfirstcol = true;
                            }
                            if (!string.IsNullOrEmpty(activeInfo.NewTableColumnType))
                            {
                                createTableBuilder.AppendFormat("{0} {1}({2})", quotedID, activeInfo.NewTableColumnType, activeInfo.NewTableColumnSize);
                            }
                            else if (col.DataType == typeof(string) || Connection.IsDateTime(col.DataType, connection))
                            {
                                createTableBuilder.AppendFormat("{0} {1}", quotedID, connection.GetSimpleStringDatatype(colSize));
                            }
                            else if (Connection.IsIntegerType(col.DataType, connection))
                            {
                                createTableBuilder.AppendFormat("{0} {1}", quotedID, "INTEGER");
                            }
                            else if (Connection.IsNumericType(col.DataType, connection))
                            {
                                createTableBuilder.AppendFormat("{0} {1}", quotedID, "DOUBLE");
                            }
                        }
                    }
                    createTableBuilder.AppendLine(")");
                }

                // Clauses per connection type: DB2ZOS appends " In db.tablespace" or " In DATABASE
                // db", and DB2 and Oracle append " In tablespace". Odbc and SqlAzure instead
                // switch the helper connection to the target schema or database before the
                // statement runs.
                switch (connection.Type)
                {
                    case "DB2ZOS":
                        if (!string.IsNullOrEmpty(this.activeInfo.ZOSDatabaseName))
                        {
                            if (!string.IsNullOrEmpty(this.activeInfo.TablespaceName))
                            {
                                createTableBuilder.AppendFormat(" In {0}.{1}", this.activeInfo.ZOSDatabaseName, this.activeInfo.TablespaceName);
                            }
                            else
                            {
                                createTableBuilder.AppendFormat(" In DATABASE {0}", this.activeInfo.ZOSDatabaseName);
                            }
                        }
                        break;
                    case "DB2":
                        if (!string.IsNullOrEmpty(this.activeInfo.TablespaceName))
                        {
                            createTableBuilder.AppendFormat(" In {0}", this.TablespaceName);
                        }
                        break;
                    case "Oracle":
                        if (!string.IsNullOrEmpty(this.activeInfo.TablespaceName))
                        {
                            createTableBuilder.AppendFormat(" In {0}", this.activeInfo.Connection.Scheme.Quote(this.activeInfo.Connection, this.activeInfo.TablespaceName, true));
                        }
                        break;
                    case "Odbc":
                        if (this.activeInfo.TargetTrl != null && !string.IsNullOrEmpty(this.activeInfo.TargetTrl.Parser.Schema))
                        {
                            this.activeInfo.Connection.ChangeSchema(connToad, this.activeInfo.TargetTrl.Parser.Schema);
                        }
                        break;
                    case "SqlAzure":
                        if (!connToad.Database.Equals(this.activeInfo.TargetTrl.Parser.Schema))
                        {
                            connection.ChangeSchema(connToad, this.activeInfo.TargetTrl.Parser.Schema);
                        }
                        break;
                    case "Local Storage":
                        // Local storage adds a storage-engine clause and, for snapshots, an upsert
                        // of the definition row; single quotes in the names are doubled so that
                        // they stay inside the string literals.
                        createTableBuilder.Append(" ENGINE = MyISAM ROW_FORMAT = DEFAULT CHARACTER SET utf8 COLLATE utf8_general_ci");
                        createTableBuilder.AppendLine(";");
                        if(this.activeInfo.CreateSnapshot)
                        { 
                            createTableBuilder.AppendFormat("INSERT INTO _TOADLS.DEFINITIONTABLE (db, id, definition) VALUES ('{0}', '{1}', '') ON DUPLICATE KEY UPDATE definition = VALUES(definition);", tableNames[0].Replace("'", "''"), tableNames[1].Replace("'", "''"));
                        }
                        
                        break;
                }
                
                // Recreate drops the old table first. Any drop error, such as a missing table, is
                // ignored so that creation still runs.
                if (this.activeInfo.RecreateTable)
                {
                    try
                    {
                        LogEvent(Global.GetString(typeof(ImportData), "Dropping Table"), DateTime.Now);
                        if (connection.Type.Equals("Local Storage"))
                        {
                            // Local storage names are expected as db.table; the definition row for
                            // that pair is deleted before the drop.
                            string[] tableChunks = tableName.Split('.');
                            connection.Execute(string.Format("DELETE FROM _TOADLS.DEFINITIONTABLE WHERE db = '{0}' AND id = '{1}';", tableChunks[0].Replace("'", "''"), tableChunks[1].Replace("'", "''")));
                            connection.Execute(connToad, string.Format("DROP TABLE IF EXISTS {0}", tableName), null);
                        }
                        else
                        {
                            connection.Execute(connToad, string.Format("DROP TABLE {0}", tableName), null);
                        }

                        // the microsoft access OLEDB driver seems to keep a lock even if the connection is properly closed,
                        // this has the effect that it can't be deleted and re-created, but will instantly be locked again.
                        // a 5 seconds wait before using it again seems to do the trick..
                        if (connection.Type.Equals("Odbc") && connToad.ConnectionString.IndexOf("Microsoft Access", StringComparison.InvariantCultureIgnoreCase) > 0)
                        {
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // Local Storage and Cloud Database connections flush tables before the create
                    // statement.
                    if (connection.Type.Equals("Local Storage") || connection.Type.Equals("Cloud Database"))
                    {
                        LogEvent(Global.GetString(typeof(ImportData), "Flushing tables"), DateTime.Now);
                        connection.Execute("FLUSH TABLES");
                    }
					string logCreatetableMsg = Global.GetString(typeof(ImportData), "Creating table {0}", activeInfo.Connection.Scheme.GetObjectName(this.activeInfo.TargetTrl,activeInfo.Connection.Scheme));
					LogEvent(logCreatetableMsg, false);

                    // Report command text in the eventlog.
					LogEvent(createTableBuilder.ToString(), false);

                    // Execute the create sql statement

                    connection.Execute(connToad, createTableBuilder.ToString(), null);

                    // the microsoft access OLEDB driver seems to keep a lock even if the connection is properly closed,
                    // this has the effect that it can't be deleted and re-created, but will instantly be locked again.
                    // a 5 seconds wait before using it again seems to do the trick..
                    if (connection.Type.Equals("Odbc") && connToad.ConnectionString.IndexOf("Microsoft Access", StringComparison.InvariantCultureIgnoreCase) > 0)
                    {
                        System.Threading.Thread.Sleep(5000);
                    }
                }
                finally
                {
                    // The helper connection is always committed and released, so the DDL never
                    // joins the insert transaction.
                    connection.CommitConnection(connToad);
                    connection.Release(connToad);
                }
            }
        }

        /// <summary>
        /// Column width for a new table column. Readers other than fixed-width always get
        /// NewTableColumnSize. For fixed-width readers with a map, an int map value picks the width
        /// from the reader's column list, while a string value or a missing key gives 0; without a
        /// map, the source index picks the width directly. Widths [5, 10, 8] with MapTable {0: 2}
        /// give 8 for column 0 and 0 for column 1.
        /// </summary>
        private int GetColumnSize(int index)
        {
            int size = activeInfo.NewTableColumnSize;

            ReaderFixedWidth readerFW = activeInfo.Reader as ReaderFixedWidth;
            if (readerFW != null)
            {
                int[] columns = readerFW.GetColumns();
                if (readerFW.MapTable != null)
                {
                    if (readerFW.MapTable.ContainsKey(index))
                    {
                        object obj = readerFW.MapTable[index];
                        if (obj is string)
                        {
                            size = 0;
                        }
                        else
                        {
                            index = (int)obj;
                            if (index < columns.Length)
                                size = columns[index];
                        }
                    }
                    else
                        size = 0;
                }
                else if (index < columns.Length)
                {
                    size = columns[index];
                }
            }

            return size;
        }

		/// <summary>
		/// Runs the connection's truncate statement for the target on its own connection, which the
		/// finally commits and releases. For SqlAzure that connection first switches to the target
		/// database when it differs. Errors are logged and rethrown as a DatabaseException, which
		/// ImportSourceToTarget's finally recognizes by this method's name and answers with a
		/// rollback.
		/// </summary>
		private void TruncateSqlTable()
		{
			if(activeInfo.TruncateTable)
			{
				try
				{
					LogEvent(TRUNCATE_TABLE_1, TrlScheme.ObjectName(activeInfo.TargetTrl));

					string commandText = string.Format(CultureInfo.CurrentCulture, CommonSql.TruncateTable.String(activeInfo.Connection), TrlScheme.ObjectName(activeInfo.TargetTrl));
					IDbConnection connToad = activeInfo.Connection.Db(ConnectionType.Toad);
					try
					{
						if(activeInfo.TargetTrl.Connection.Type.Equals("SqlAzure") && !connToad.Database.Equals(activeInfo.TargetTrl.Parser.Schema))
						{
							activeInfo.TargetTrl.Connection.ChangeSchema(connToad, activeInfo.TargetTrl.Parser.Schema);
						}
						((Connection)activeInfo.Connection).Execute(connToad, commandText);
					}
					finally
					{
						activeInfo.Connection.CommitConnection(connToad);
						activeInfo.Connection.Release(connToad);
						connToad = null;
					}
				}
				catch(Exception e)
				{
					LogEvent(ERROR_1, e.Message);
					throw new DatabaseException(Global.GetString(typeof(ImportData),"Truncate table {0} generated an error.\r\n{1}", TrlScheme.ObjectName(activeInfo.TargetTrl), e.Message), activeInfo.Connection, e);
				}
			}
		}

        /// <summary>
        /// Builds the one-line description used by StatusDescription: a source label (file name,
        /// query, folder with its filter, or list) combined with a new-table name or the target
        /// object name. Unless a new table is the target, a missing file replaces all of this with
        /// a "does not exist" line.
        /// </summary>
        private string GetText()
        {
            string fileLabel;
			if (this.ImportQuery)
			{
                if (!string.IsNullOrEmpty(Filename))
                    fileLabel = Filename;
                else
                    fileLabel = Global.GetString(typeof(ImportData), "Query");
			}
            else if (this.ImportFolder)
			{
                if (this.FolderFilterOptions != null && !string.IsNullOrEmpty(this.FolderFilterOptions.Folder.FullName))
                    fileLabel = Global.GetString(typeof(ImportData), "Folder: ") + String.Format("'{0}', Filter: '{1}'", this.FolderFilterOptions.Folder.FullName, this.FolderFilterOptions.FileFilter);
				else
                    fileLabel = Global.GetString(typeof(ImportData), "Folder");
			}
            else if (this.ImportSharePointList) 
            {
                fileLabel = Global.GetString(typeof(ImportData), "Sharepoint List");
            }
			else
			{
                fileLabel = Filename;
			}


            if (this.activeInfo.NewTable)
            {
                return Global.GetString(typeof(ImportData), "\"{0}\" into a new table {1}", fileLabel,this.activeInfo.NewTableName);
            }

            string tableLabel;
            if (this.activeInfo.TargetTrl == null)
            {
                tableLabel = Global.GetString(typeof(ImportData), "Unspecified object");
            }
            else
            {
                tableLabel = TrlScheme.ObjectName(this.activeInfo.TargetTrl);
            }

            if (this.FileInfo != null && !this.FileInfo.Exists)
            {
                return Global.GetString(typeof(ImportData), "\"{0}\" does not exist", FileInfo.Name);
            }

            return Global.GetString(typeof(ImportData), "\"{0}\" into \"{1}\"",fileLabel, tableLabel); 

        }

		/// <summary>
		/// Counts usable mappings and fills gaps: a checked key without an entry gets
		/// ImportWizard.SkipName, so MapTable changes. Count grows as entries are added, so the
		/// loop also reaches indexes past the original count. mappingCount counts sources mapped to
		/// an index other than -1 and columnCount the distinct targets: {0: 1, 1: 1, 2: -1} gives 2
		/// and 1. New tables are valid without a mapping.
		/// </summary>
		private bool ValidateMapping()
		{
			int columnCount = 0;
			int mappingCount = 0;
			if (this.MapTable != null)
			{
				if (MapTable.Count > 0)
				{
					ArrayList list = new ArrayList();
					for (int i = 0; i < MapTable.Count; i++)
					{
						if (!MapTable.ContainsKey(i))
						{
							MapTable.Add(i, ImportWizard.SkipName);
						}
						if (!(MapTable[i] is string))
						{
							int mapIndex = (int)MapTable[i];
							if (mapIndex != -1)
							{
								mappingCount++;
								if (!list.Contains(mapIndex))
								{
									columnCount++;
								}
								list.Add(mapIndex);
							}
						}
					}
				}
			}

            return ((columnCount > 0 && mappingCount > 0) || this.activeInfo.NewTable);
		}

		/// <summary>
		/// Same counting as ValidateMapping but without filling gaps, for the summary line; a
		/// new-table import reports all fields instead.
		/// </summary>
		private string GetSummaryText()
		{
			if (this.activeInfo.NewTable)
			{
				return Global.GetString(typeof(ImportData), "Importing all file fields into a new table {0}", this.activeInfo.NewTableName);
			}

			int columnCount = 0;
			int mappingCount = 0;
			if (this.MapTable != null)
			{
				if (MapTable.Count > 0)
				{
					ArrayList list = new ArrayList();
					for (int i = 0; i < MapTable.Count; i++)
					{
						if (!(MapTable[i] is string))
						{
							int mapIndex = (int)MapTable[i];
							if (mapIndex != -1)
							{
								mappingCount++;
								if (!list.Contains(mapIndex))
								{
									columnCount++;
								}
								list.Add(mapIndex);
							}
						}
					}
				}
			}

			return Global.GetString(typeof(ImportData), "Importing {0} file fields into {1} table columns",columnCount, mappingCount);
        }

        /// <summary>
        /// Opens a fresh CSV writer for rejected rows when DiscardErrorRows is on, closing any
        /// earlier writer first. The delimiter is ";" when the current culture uses "," as decimal
        /// separator, so that decimal values do not split fields. Strings are always quoted, a
        /// header row is enabled and the reader's encoding is reused.
        /// </summary>
        private void PrepareDiscardFile()
        {
            if (DiscardErrorRows)
            {
                ExportOptions options = new ExportOptions();
                options.FileOverwrite = true;		options.Delimiter = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(",") ? ";" : ",";
                options.QuoteChar = "\"";
                options.FileFormat = FileFormatType.DelimitedText;
                options.FileExtension = "csv";
                options.FileFolder = Path.GetDirectoryName(DiscardFile);
                options.FileName = Path.GetFileNameWithoutExtension(DiscardFile);
                options.Encoding = Reader.Encoding;
                options.HeaderRow = true;
                options.AlwaysQuoteString = true;

                if (discardFileWriter != null)
                {
                    discardFileWriter.Close();
                }

                discardFileWriter = new WriterText(this.TableTrl, null, options);
                discardFileWriter.Initialize();
                LogEvent(WRITE_TO_DISCARD_FILE, (object)DiscardFile);
            }
        }

        /// <summary>
        /// Closes the writer. If nothing was written, the file is deleted and DiscardErrorRows is
        /// switched off on the active pair, so its saved settings and later runs no longer write a
        /// discard file.
        /// </summary>
        private void FinalizeDiscardFile()
        {
            if (DiscardErrorRows)
            {
                if (discardFileWriter != null)
                {
                    discardFileWriter.Close();
                }
                if (!hasContent)
                {
                    LogEvent("Nothing to discard, delete {0}", DiscardFile);
                    File.Delete(DiscardFile);
                    DiscardErrorRows = false;
                }
            }
        }

        /// <summary>
        /// Writes the rows carried by a DatabaseBulkException, created by PreScan or by an insert
        /// method, into the discard file. Nothing happens when discarding is off, when there is no
        /// exception, or when this exception object was already written. The header goes before the
        /// first rows only, and write errors are logged and rethrown.
        /// </summary>
        private void WriteToDiscardFile()
        {
            if (DiscardErrorRows)
            {
                if (exception == null || ReferenceEquals(exception, discardedException))
                {
                    return;
                }
                if (exception is DatabaseBulkException)
                {
                    try
                    {
                        hasContent = true;
                        DatabaseBulkException dbe = exception as DatabaseBulkException;
						if (!headerDone)
						{
							discardFileWriter.WriteHeader(dbe.TableFailedRows);
							headerDone = true;
						}
                        discardFileWriter.WriteRows(dbe.TableFailedRows);
                        discardedException = exception;
                    }
                    catch (IOException e)
                    {
                        LogEvent(ERROR_WRITE_DISCARDFILE, e.Message);
                        throw e;
                    }
                    catch (Exception e)
                    {
                        LogEvent(ERROR_WRITE_DISCARDFILE, e.Message);
                        throw e;
                    }

                }
            }
        }

        /// <summary>
        /// Validates a FastTable batch against the target columns before insertion. Each
        /// non-skipped column is checked for a null in a not-null column, a value longer than a
        /// CHAR type allows, and a value the target type cannot parse. A Default On Error value
        /// replaces a failing value instead. A failing row is logged, and in interactive runs the
        /// user may cancel, which returns true. Rejected rows are removed from the batch and sent
        /// to the discard file.
        /// </summary>
        private bool PreScan(FastTable changes)
        {
            FastTable failedRows = changes.Clone();
            int currentRow = 0;//current row in dataset to import
            foreach (FastRow row in changes)
            {
                bool hasError = false;
                string description = string.Empty;
                string exceptionText = string.Empty; 
                DialogResult choice = DialogResult.No;
                currentRow++;
                for (int j = 0; j < this.columns.Count; j++)
                {
                    if (changes.Columns.Count > j && !changes.Columns[j].ExtendedProperties.ContainsKey("skip"))
                    {
                        ITrlDatatype trlColumn = this.columns != null && j < columns.Count ? this.columns[j] as ITrlDatatype : null;
                        //datatype enclosure the max length information
                        string columnType = trlColumn != null ? trlColumn.Datatype.ToUpper() : null;
                        int actualLength = 0;//actual length of the value to insert
                        long realRowIndex;//index of data row in entire file, for bulk import
                        // Row number for messages: totalRows plus the position for the first file,
                        // and the current file's count plus the position for later files.
                        if (importedFileCount == 1)
                        {
                            realRowIndex = totalRows + currentRow;
                        }
                        else
                        {
                            realRowIndex = CurrentFileRowCount + currentRow;
                        }
						// do prescan to find the rows need to be skipped

						//get default value from new table definition
						var defaultErrorValue = NewTableDefinition != null ? NewTableDefinition.Rows[j]["Default On Error"] : null;
						// Default On Error is read from the definition row with the same index as
						// the source column; an empty cell means no replacement.
						var replaceError = defaultErrorValue != null && !string.IsNullOrEmpty(defaultErrorValue.ToString());
						bool notNull = changes.Columns[j].AllowDBNull;
						// Without a definition, a column that does not allow DBNull in the batch
						// counts as not-null.
						bool ifNotNull = NewTableDefinition != null ? (bool)NewTableDefinition.Rows[j]["Not Null"] : !notNull;

						// Identity columns without IdentityInserts, and MySql auto-increment
						// columns, may receive null. The break then ends the checks for this row's
						// remaining columns and leaves the row accepted.
						if (NullToNotNullColumn(ifNotNull, row[j]))
                        {
                            if (
								(changes.Columns[j].ExtendedProperties.ContainsKey("IsIdentity")
								&& ((bool)changes.Columns[j].ExtendedProperties["IsIdentity"])
								&& !IdentityInserts)
                                ||
								((String.Compare(activeInfo.Connection.Type, "MySql", StringComparison.InvariantCultureIgnoreCase) == 0)
								&& (changes.Columns[j].ExtendedProperties.ContainsKey("IsAutoIncrement") 
								&& (bool)changes.Columns[j].ExtendedProperties["IsAutoIncrement"])))
                            // in above case null to column allowed so break out
                            {
                                break;
                            }
							// With a default configured, the value is replaced and checking moves
							// on to the next column.
							if (replaceError)
							{
								row[j] = defaultErrorValue.ToString();
								continue;
							}
							hasError = true;
							description = Global.GetString(typeof(ImportData), NULL_TO_NOTNULLCOLUMN, this.columns[j].Name);
							exceptionText =	Global.GetString(typeof(ImportData), "Null value cannot be inserted in not null column.");
							break;
						}

						// actualLength receives the column's declared limit, not the value's
						// length.
						if (ExceedColunmMaxLength(columnType, row[j], out actualLength))
						{
							if (replaceError)
							{
								row[j] = defaultErrorValue.ToString();
								continue;
							}
							hasError = true;
							description = Global.GetString(typeof(ImportData), EXCEED_MAXLENGTH, realRowIndex, row[j].ToString().Length, actualLength, this.columns[j].Name + " " + columnType);
							exceptionText = Global.GetString(typeof(ImportData), "Value exceeds column max length. Do you want to cancel?");
							break;
						}

                        if (TypeMismatch(columnType, row[j]))
                        {
							// The default is converted with the column type's static Parse(string)
							// when it has one. Without Parse the value stays as it is, and if
							// Parse throws, the raw default is stored.
							if (replaceError)
							{
								try
								{
									var type = changes.Columns[j].DataType;
									var method = type.GetMethod("Parse", new Type[] { typeof(string) });
									if (method != null)
									{
										row[j] = method.Invoke(null, new object[] { defaultErrorValue.ToString() });
									}
									continue;
								}
								catch
								{
									row[j] = defaultErrorValue;
									continue;
								}
							}
							hasError = true;
                            description = Global.GetString(typeof(ImportData), TYPE_MISMATCH, row[j].ToString(), realRowIndex, columnType, this.columns[j].Name);
                            exceptionText = Global.GetString(typeof(ImportData), "Value does not match the type of column. Do you want to cancel?");
                            break;
                        }
                    }
                }

                if (hasError)
                {
					LogEvent(description);
                    this.objectDataState = ObjectDataState.Error;
                    // The prompt appears only in interactive runs and only until the user has
                    // chosen to ignore errors. Otherwise choice stays No, so the row is rejected
                    // without asking.
                    if (!ignoreError && !continueOnException && !Global.BatchMode && entryPointType != EntryPointType.Automation)
                    {
                        string promptText;
                        if (string.IsNullOrEmpty(NewTableName))
                        {
                            promptText = Global.GetString(typeof(ImportData), "Do you want to cancel the import and re-map the column? Click no to ignore the current error(s) and any additional errors and continue importing. ");
                        }
                        else
                        {
                            promptText = Global.GetString(typeof(ImportData), "Do you want to cancel the import and re-define the column size? Click no to ignore the current error(s) and any additional errors and continue importing. ");
                        }
                        choice = ConfirmationForm.Show(
                            Confirmations.ImportContinueOnError,
                            ConfirmationButtons.YesNo,
                            SystemIcons.Error,
                            Global.GetString(typeof(ImportData), "Import Error"),
                            exceptionText, null,
                            description + Environment.NewLine + promptText);

                        // Yes cancels: Cancel sets the flag, and the caller throws
                        // ImportCancelException.
                        if (choice == DialogResult.Yes)
                        {
                            Cancel();
                            return true;
                        }
                        ignoreError = true;

                    }
                    if (choice == DialogResult.No)
                    {
                        failedRows.AddRow(row.ItemArray);
                    }
                }
            }

            // Rejected rows still count as attempted, so totalRows grows by one per row here,
            // while the insert code counts only the rows it sends.
            if (failedRows.Rows.Count > 0)
            {
                foreach (FastRow failedrow in failedRows)
                {
                    changes.Rows.Remove(failedrow);
                    totalRows ++;
                }
                // The rejected rows travel as a DatabaseBulkException. A later insert failure
                // would replace it, so the rows are written right away.
                exception = new DatabaseBulkException("Prescan", activeInfo.Connection, failedRows);
                if (DiscardErrorRows)
                {
                    WriteToDiscardFile();
                }
            }

            return false;
        }

		private bool NullToNotNullColumn(bool notNull, object data)
		{
			if (notNull && IsNull(data))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Treats null, DBNull and any SqlTypes value whose IsNull is true as null; SqlInt32.Null,
		/// for example, counts as null.
		/// </summary>
		private bool IsNull(object data)
		{
			if (data == null || data is DBNull)
			{
				return true;
			}
			if (data is System.Data.SqlTypes.INullable && ((System.Data.SqlTypes.INullable)data).IsNull)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Check if the value to the importing column exceeds it's max length.
		/// </summary>
		/// <param name="targetType">Type of the target column with max length in it, for example: varchar2(1)</param>
		/// <param name="data">value to import</param>
		/// <param name="actualLength">max length of the target column</param>
		/// <returns></returns>
		private bool ExceedColunmMaxLength(string targetType, object data, out int actualLength)
		{
			actualLength = 0;
			if (IsNull(data))
			{
				return false;
			}

			// Only types containing CHAR and "(" are checked. VARCHAR2(10) splits into VARCHAR2,
			// 10 and an empty string, so the limit is 10 and an 11-character value returns true.
			// When the text inside the parentheses is not a plain integer, as in CHAR(10 BYTE),
			// the check passes. Null values always pass.
			if (!string.IsNullOrEmpty(targetType) && targetType.Contains("CHAR") && targetType.Contains("("))
			{
				string[] splitStr = targetType.Split('(', ')');
				if (int.TryParse(splitStr[1], out actualLength))
				{
					if (data.ToString().Length > actualLength)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Check if the value to be inserted match it's target column type
		/// </summary>
		/// <param name="targetType">Type of the target column, for example: numeric(22, 10)</param>
		/// <param name="data">value to insert</param>
		/// <returns></returns>
		private bool TypeMismatch(string targetType, object data)
		{
			if (IsNull(data) || string.IsNullOrEmpty(targetType))
			{
				return false;
			}
			var usCulture = new CultureInfo("en-US");

			NumberFormatInfo usNumberFormat = usCulture.NumberFormat;
			NumberFormatInfo currentNumberFormat = CultureInfo.CurrentCulture.NumberFormat;

			// PreScan passes the type upper-cased. Types containing INT get a whole-number parse
			// unless the text has an exponent. Exponent texts, and DECIMAL or NUMBER types, get a
			// decimal parse that accepts exponents. Each parse tries en-US first and then the
			// current culture, so under an en-US culture "1,234" passes an INT column and "12.5"
			// fails it. Types matching none of the branches are never reported.
			if (targetType.Contains("INT") && !data.ToString().Contains("e") && !data.ToString().Contains("E"))
			{
                NumberStyles style = NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands;//use scientific notation is not parsable to integer
				long lng;
				if (!long.TryParse(data.ToString(), style, usNumberFormat, out lng)
					&& !long.TryParse(data.ToString(), style, currentNumberFormat, out lng))
				{
					return true;
				}
			}
            else if (data != null && !string.IsNullOrEmpty(targetType) && (targetType.Contains("INT") || targetType.Contains("DECIMAL") || targetType.Contains("NUMBER")))
            {
                NumberStyles style = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
                decimal dec;
                if (!decimal.TryParse(data.ToString(), style, usNumberFormat, out dec)
                    && !decimal.TryParse(data.ToString(), style, currentNumberFormat, out dec))
                {
                    return true;
                }
            }
            else if (data != null && (targetType.Contains("DATE") || targetType.Contains("TIME")))
            {
                DateTime dt;
                // Dates are tried with the current culture first, then with the exact invariant
                // pattern yyyy-MM-dd-HH.mm.ss.ffffff.
                if (!DateTime.TryParse(data.ToString(), out dt)
					&& !DateTime.TryParseExact(data.ToString(), "yyyy-MM-dd-HH.mm.ss.ffffff", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Bulk path: after PreScan, the whole batch is passed to Connection.ImportData with the
        /// insert header and the shared transaction connection, and successCount is updated through
        /// the ref argument. The table's ExtendedProperties carry the rows already processed and
        /// the IdentityInsert flag to that call. totalRows grows by the batch size before the call,
        /// so the rows are already counted when a failure is reported.
        /// </summary>
        private void InsertUsingNativeConnection(ITrl trl, FastTable changes, bool fromRowRead)
        {
            if (PreScan(changes))
            {
                throw new ImportCancelException();
            }
            try
            {
                StringBuilder sqlHeaderBuilder = new StringBuilder();
                GetInsertTableName(this.parser, this.activeInfo.Connection, sqlHeaderBuilder);

                // First file: the rows before this batch equal totalRows. Later files: the rows of
                // the current file so far.
                if (importedFileCount == 1)
                {
                    changes.ExtendedProperties["RowAlreadyProcessed"] = totalRows;
                }
                else
                {
                    changes.ExtendedProperties["RowAlreadyProcessed"] = CurrentFileRowCount;
                }

                totalRows = totalRows + changes.Rows.Count;
                UpdateDescription(fromRowRead, totalRows);
                changes.ExtendedProperties["IdentityInsert"] = activeInfo.IdentityInserts;
                Connection.ImportData(this.activeInfo.Connection, this.myDbConnection, sqlHeaderBuilder.ToString(),changes, null, ref successCount);
            }
            catch (Exception e)
            {
                this.objectDataState = ObjectDataState.Error;
                exception = e;
                // Without a held transaction connection, the error is only recorded in exception
                // and objectDataState.
                if (this.myDbConnection != null)
                {
                    DialogResult rollback = DialogResult.No;
                    string title = Global.GetString(typeof(ImportData), "Import Error");
                    string text = String.Empty;

                    // Zero successes on MySql or Sybase are treated as an unknown failing row; the
                    // final commit dialog uses that flag.
                    if (successCount == 0 && (string.Compare(this.activeInfo.Connection.Type, "MySql", StringComparison.InvariantCultureIgnoreCase) == 0 
                        || string.Compare(this.activeInfo.Connection.Type, "Sybase", StringComparison.InvariantCultureIgnoreCase) == 0))

                    {
                        unknownErrorRow = true;
                        text = Global.GetString(typeof(ImportData), "Error(s) occurred, but Toad cannot retrieve information about how many errors occurred and which row failed for this platform.")
                            + PROMPT_CANCEL_LONG;
                    }
                    else
                    {
                        text = PROMPT_CANCEL_LONG;
                    }

                    if (this.ImportFolder)
                    {
                        text = String.Format("{0}{1}", text, IMPROT_FOLDER_CANCEL);
                    }

                    // rollback stays No when no prompt is shown, so batch and automation runs
                    // carry on.
                    if (!this.continueOnException && !Global.BatchMode && entryPointType != EntryPointType.Automation)
                    {
                        rollback = ConfirmationForm.Show(
                            Confirmations.ImportCommitAfterHalt,
                            ConfirmationButtons.YesNo,
                            SystemIcons.Error,
                            title,
                            text,
                            null,
                            exception.Message + Environment.NewLine + Environment.NewLine + text);

                    }

                    // No, or an earlier decision to continue, keeps importing; Yes cancels and
                    // rethrows the original exception with its stack.
                    if (rollback == DialogResult.No || continueOnException)
                    {
                        LogEvent("Continuing import regardless of the error: {0}", exception.Message);
                        continueOnException = true;
                    }
                    else
                    {
                        LogEvent("Import canceled");
                        
                        Cancel();
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Row-by-row bound path: builds one parameterized INSERT with :f0, :f1 ... placeholders
        /// for the non-skipped columns and runs it once per row with a fresh parameter list, so
        /// each failing row is known individually. Failed rows are collected for the discard file,
        /// and the user is prompted the same way as in InsertChanges.
        /// </summary>
        private void InsertUsingProxy(ITrl trl, FastTable changes, bool fromRowRead, ProxyCommand proxyCommand)
        {
            if (PreScan(changes))
            {
                throw new ImportCancelException();
            }

            int rowCount = 0;
            string builderString = String.Empty;
            FastTable failedRows = changes.Clone();
            
            builderTruncate = 0;
            colCount = 0;
            // The buffer and the counters are reset per batch, so the header is rebuilt for this
            // batch's columns.
            this.commandText.Length = 0;
            foreach (FastRow row in changes.Rows)
            {
                CheckCancelled();

                // The statement text with its placeholders is built once per call and kept in the
                // commandText field. builderTruncate records its length, and a non-zero value
                // means the header already exists.
                if (builderTruncate == 0)
                {
                    builderString = BuildCommandText(parser, trl.Connection, changes, this.commandText);
                    this.commandText.Append(" VALUES ( ");

                    int i = 0;
                    foreach (FastColumn col in changes.Columns)
                    {
                        if (!col.ExtendedProperties.ContainsKey("skip"))
                        {
                            if (i == 0)
                            {
                                this.commandText.AppendFormat(" :f{0} ", i);
                            }
                            else
                            {
                                this.commandText.AppendFormat(", :f{0}", i);
                            }
                            i++;
                            colCount++;
                        }
                    }
                    this.commandText.Append(" )");
                    builderTruncate = this.commandText.Length;
                }

                object[] rowValueArray = new object[colCount];
                int a = 0;

                // When the first column is the generated row id column, the loop starts after
                // it, and each value is read from its own column index.
                var hasAutoIncrementNum = changes.Columns.Count > 0 && changes.Columns[0].ColumnName == "QUEST_UNIQUE_NAME_FOR_ROWID";
                for (int colIndex = hasAutoIncrementNum ? 1 : 0; colIndex < changes.Columns.Count; colIndex++)
                {
                    FastColumn col = changes.Columns[colIndex];

                    if (col.ExtendedProperties.ContainsKey("skip"))
                    {
                        continue;
                    }

                    Object value = row[colIndex];
                    // On a SqlConnection a TimeSpan is passed as its string form; other values are
                    // passed as they are.
                    if (!IsNull(value) && myDbConnection.GetType().Name == "SqlConnection" && value is TimeSpan)
                    {
                        rowValueArray[a++] = value.ToString();
                    }
                    else
                    {
                        rowValueArray[a++] = value;
                    }
                }

                currentRow++;
                totalRows++;
                rowCount++;
                try
                {
                    int paramsCount = 0;
                    List<IDataParameter> paramList = new List<IDataParameter>();
                    foreach (object rowValue in rowValueArray)
                    {
                        IDataParameter par = null;
                        // For the Oracle SqlType the parameter type is named after the value's CLR
                        // type without its namespace, so System.Decimal gives "Decimal". Other
                        // connections derive DbType from the value through
                        // SqlFunction.EvaluateType.
                        if (rowValue != null && activeInfo.Connection.SqlType.Equals("Oracle", StringComparison.InvariantCultureIgnoreCase))
                        {
                            int varLength = rowValue.GetType().ToString().Split('.').Length;
                            string libraryType = rowValue.GetType().ToString().Split('.')[varLength - 1];
                            par = activeInfo.Connection.CreateParameter(libraryType, null);
                        }
                        else
                        {
                            par = activeInfo.Connection.CreateParameter(null, null);
                            par.DbType = SqlFunction.EvaluateType(rowValue);
                        }
                        // null becomes DBNull.Value, so the parameter sends SQL NULL.
                        par.Value = rowValue == null ? DBNull.Value : rowValue;
                        // Names come from the connection's unnamed-binding scheme, by position 0,
                        // 1, 2 ... in the order of rowValueArray.
                        par.ParameterName = activeInfo.Connection.ParameterName(activeInfo.Connection.UnnamedBinding(paramsCount));
                        paramList.Add(par);
                        paramsCount++;
                    }

                    // The parameter list is passed wrapped in an object array.
                    int localEffect = activeInfo.Connection.Execute(myDbConnection, this.commandText.ToString(), new object[]{ paramList});

                    successCount += localEffect;
                    if ((totalRows % MAXBLOCKROWS) == 0)
                    {
                        UpdateDescription(fromRowRead, totalRows);
                    }

                    // currentRow is 1 here because it is reset after every row, so any affected
                    // count other than 1 is logged and shown.
                    if (localEffect != currentRow)
                    {
                        string msg = Global.GetString(typeof(ImportData), "{0}...\nRows affected: {1}", builderString, localEffect);

                        this.LogEvent(msg);
                        if (!Global.BatchMode && entryPointType != EntryPointType.Automation)
                        {
                            ConfirmationForm.Show(
                                Confirmations.ImportProgress,
                                Global.ApplicationTitle,
                                msg);
                        }
                    }
                }
                catch (Exception e)
                {
					failedRows.AddRow(row.ItemArray);
					objectDataState = ObjectDataState.Error;
                    exception = e;
                    if (supportBlock)
                    {
                        rowCount = rowCount - Math.Min(MAXBLOCKROWS, currentRow);
                        LogEvent(ERROR_INSERTING_RANGE_3, successCount + 1, totalRows, e.Message);
                        if (!continueOnException && CancelImportOnError(string.Format(PROMPT_CONTINUE_3, (successCount + 1), totalRows, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme)), e.Message))
                        {
                            objectDataState = ObjectDataState.Error;
                            continueOnException = false;
                            throw new InformationException(MessageBoxIcon.Hand, string.Format(ERROR_INSERTING_1, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme), e.Message), e);
                        }
                        continueOnException = true;
                    }
                    else
                    {
                        rowCount--;
                        LogEvent(ERROR_INSERTING_ROW_2, totalRows, e.Message);
                        if (!continueOnException && CancelImportOnError(string.Format(PROMPT_CONTINUE_2, totalRows, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme)), e.Message))
                        {
                            objectDataState = ObjectDataState.Error;
                            continueOnException = false;
                            throw new InformationException(MessageBoxIcon.Hand, string.Format(ERROR_INSERTING_1, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme), e.Message), e);
                        }
                        continueOnException = true;
                    }
                }
                // Reset so the affected-rows check always compares against one row.
                currentRow = 0;

                // Refreshed after each failure, so the finally of InsertChangesUsingBinds writes
                // every failed row of the batch.
                if (DiscardErrorRows && failedRows.Rows.Count > 0)
                {
                    exception = new DatabaseBulkException("InsertUsingProxy", activeInfo.Connection, failedRows);
                }

				// Progress is updated, and for whole-file calls the state recomputed, after every
				// row.
				UpdateDescription(fromRowRead, totalRows);
                if (!fromRowRead)
                {
                    objectDataState = objectDataState.Equals(ObjectDataState.Error) ? ObjectDataState.FinishedWithErrors : ObjectDataState.Finished;
                }
            }
        }

        /// <summary>
        /// Chooses the bound-insert strategy for a FastTable batch. With a discard file, SqlServer,
        /// MySQL and Sybase use the row-by-row path so each failing row can be written out.
        /// Otherwise the native bulk import is used when Connection.ImportDataAllowed permits it,
        /// with the row-by-row path as fallback. Errors are recorded and rethrown, and the finally
        /// writes failed rows and logs the inserted count for whole-file calls.
        /// </summary>
        private void InsertChangesUsingBinds(ITrl trl, FastTable changes, bool fromRowRead)
        {
            exception = null;
            if (this.commandText == null)
            {
                this.commandText = new StringBuilder((this.supportBlock ? 500000 : 5000));              
            }
            this.SetUpTransactionConnection(this.activeInfo.Connection);
            ProxyCommand proxyCommand = null;
            //if job comes from scheduler we set this to be true
            if (entryPointType == EntryPointType.Automation)
            {
                continueOnException = true;
            }
            try
            {
                if (activeInfo.Connection.Type == "SqlServer" && DiscardErrorRows)
                {
                    InsertUsingProxy(trl, changes, fromRowRead, proxyCommand);
                }
                else if (activeInfo.Connection.Type == "MySQL" && DiscardErrorRows)
                {
                    InsertUsingProxy(trl, changes, fromRowRead, proxyCommand);
                }
                else if (activeInfo.Connection.Type == "Sybase" && DiscardErrorRows)
                {
                    InsertUsingProxy(trl, changes, fromRowRead, proxyCommand);
                }
                else if (Connection.ImportDataAllowed(activeInfo.Connection))
                {
                    InsertUsingNativeConnection(trl, changes, fromRowRead);
                }
                else
                {
                    InsertUsingProxy(trl, changes, fromRowRead, proxyCommand);
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw;
            }
            finally
            {
                WriteToDiscardFile();
                if (proxyCommand != null)
                {
                    proxyCommand.Dispose();
                    proxyCommand = null;
                }
                if (!fromRowRead)
                {
                    LogEvent(INSERTED_ROWS_2, successCount, this.scheme.GetObjectName(this.activeInfo.TargetTrl, this.scheme));
                }
			}
		}

		/// <summary>
		/// Returns true when the import should stop. Automation runs stop without a dialog.
		/// Otherwise the user sees the error, and a Yes also sets the cancel flag so that
		/// CheckCancelled and the rollback in the finally blocks react.
		/// </summary>
		private bool CancelImportOnError(string text, string extraText)
		{
			if (entryPointType == EntryPointType.Automation)
			{
				return true;
			}
            string descriptionText = PROMPT_CANCEL_SHORT;
            if (this.ImportFolder)
			{
				descriptionText = String.Format("{0}{1}",descriptionText,IMPROT_FOLDER_CANCEL);
			}
			DialogResult result = ConfirmationForm.Show(
                Confirmations.ImportContinueOnError,
                ConfirmationButtons.YesNo,
				SystemIcons.Information,
                Global.GetString(typeof(ImportData), "Import Error"),
                descriptionText,
				null,
				extraText + text + Environment.NewLine + Environment.NewLine + PROMPT_CANCEL_LONG);

			if(result == DialogResult.Yes)
			{
				cancelled = true;
			}

			return result == DialogResult.Yes;
		}

		/// <summary>
		/// Throws an InformationException rather than ImportCancelException, so
		/// ImportSourceToTarget records the Error state; the cancel flag still makes its finally
		/// roll back.
		/// </summary>
		private void CheckCancelled()
		{
			if(cancelled)
			{
				throw new InformationException(MessageBoxIcon.Hand,
                    Global.GetString(typeof(ImportData), "Inserting data into table {0} generated an error\r\nUser cancelled",
					this.activeInfo.Connection.Scheme.GetObjectName(this.activeInfo.TargetTrl,activeInfo.Connection.Scheme)));
			}
		}

		/// <summary>
		/// FastTable version of the skip marking; it also skips columns whose CLR DataType the
		/// connection cannot import, not only those with an unsupported NativeDataType.
		/// </summary>
		private static void PrepareTrlAndTable(ITrl trl, FastTable changes)
		{
			if (trl != null)
			{
				foreach (FastColumn col in changes.Columns)
				{
					string columnType = col.ExtendedProperties["NativeDataType"] as string;
					if ((columnType != null && ((Connection)trl.Connection).IsUnsupportedImportType(columnType))
						|| ((Connection)trl.Connection).IsUnsupportedImportType(col.DataType))
					{
						col.ExtendedProperties["skip"] = true;
					}
					else if (col.ColumnName == "QUEST_UNIQUE_NAME_FOR_ROWID")
					{
						col.ExtendedProperties["skip"] = true;
					}
				}
			}
		}

        /// <summary>
        /// Session setup for each file. For SqlServer with batch support, and for every SqlAzure
        /// connection, it opens the transaction connection and sets DATEFORMAT YMD so the
        /// yyyy-MM-dd date literals read correctly. It also sets NOCOUNT OFF so that Execute
        /// returns the affected row counts used for successCount. IDENTITY_INSERT is switched on
        /// afterwards wherever IdentityInsert applies.
        /// </summary>
        private void PrepareConnection()
        {
            if((activeInfo.Connection.BatchSupported
                && string.Compare(activeInfo.Connection.Type, "SqlServer", StringComparison.InvariantCultureIgnoreCase) == 0)
                || (string.Compare(activeInfo.Connection.Type, "SqlAzure", StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                SetUpTransactionConnection(this.activeInfo.Connection);
                this.activeInfo.Connection.Execute(this.myDbConnection, "SET DATEFORMAT YMD -- this is session specific, so for each DbConnection", null);
                activeInfo.Connection.Execute(this.myDbConnection, "SET NOCOUNT OFF", null);
                LogEvent("Prepare the connection : SET DATEFORMAT YMD  ; SET NOCOUNT OFF");
            }
			IdentityInsert(true);
        }

        /// <summary>
        /// Finds the target's COLUMNS child list. When the data TRL is itself a list, its own
        /// children are searched. Otherwise the parent, built from the location with the trailing
        /// /DATA removed (.../T/DATA gives .../T), is searched, and errors building it are ignored.
        /// When nothing is found, the columns argument is returned unchanged.
        /// </summary>
        private static TrlCollection AssignColumnsTrl(ITrl trl, TrlCollection columns)
        {
            ITrl columnTrl = null;
            if (trl.Location.EndsWith("/DATA"))
            {
                string location = trl.Location.Substring(0, trl.Location.LastIndexOf("/DATA"));
                try
                {
                    columnTrl = TrlScheme.CreateTrl(location);
                }
                catch { }
            }

            ITrlList trlList = trl as ITrlList;
            ITrlList colTrlList = columnTrl as ITrlList;

            if (trlList != null)
            {
                TrlCollection trlChildren = trlList.GetTrls();
                foreach (ITrl obj in trlChildren)
                {
                    if (obj.Location.EndsWith("/COLUMNS"))
                    {
                        ITrlList list = obj as ITrlList;
                        if (list != null)
                        {
                            columns = list.GetTrls();
                            break;
                        }
                    }
                }
            }
            else if (colTrlList != null)
            {
                TrlCollection trlChildren = colTrlList.GetTrls();
                foreach (ITrl obj in trlChildren)
                {
                    if (obj.Location.EndsWith("/COLUMNS"))
                    {
                        ITrlList list = obj as ITrlList;
                        if (list != null)
                        {
                            columns = list.GetTrls();
                            break;
                        }
                    }
                }
            }

            return columns;
        }

        #region Prepare

        // this builds the INSERT INTO ... part of the SQL using the format specific trl
        private static string BuildCommandText(TrlParser parser, IConnection connection, FastTable changes, StringBuilder commandText)
        {
            commandText.Append("insert into ");
            // GetInsertTableName writes the table name and returns the scheme that then quotes the
            // column names.
            ITrlScheme scheme = GetInsertTableName(parser, connection, commandText);

            commandText.Append(" (");
            BuildColumnListInternal(connection, changes, commandText, scheme);
            commandText.Append(") ");

            return commandText.ToString();
        }

        /// <summary>
        /// Appends the quoted column list and returns one ColumnInfo per written column: its index
        /// in the full column collection, skipped columns included, plus two flags. The flags are
        /// set only for SqlServer and SqlAzure columns with a DatabaseType property. National
        /// character types, sysname and sql_variant need escaping, and types containing binary, or
        /// SqlBinary columns, are binary.
        /// </summary>
        private static ColumnInfo[] BuildColumnListInternal(IConnection connection, FastTable changes, StringBuilder commandText, ITrlScheme scheme)
        {

            List<ColumnInfo> list = new List<ColumnInfo>();

            bool first = false;
            int colno = 0;
            foreach (FastColumn col in changes.Columns)
            {
                colno++;
                if (col.ExtendedProperties.ContainsKey("skip"))
                {
                    continue;
                }

                bool needsEscape = false, isBinary = false;
				if ((connection.Type == "SqlServer") || (connection.Type == "SqlAzure"))
				{
					if (col.ExtendedProperties.ContainsKey("DatabaseType"))
					{
						string dbType = col.ExtendedProperties["DatabaseType"].ToString().ToLower();
						if(dbType.Contains("nchar") || dbType.Contains("nvarchar") || dbType.Contains("ntext")
                            || dbType.Contains("sysname") || dbType == "sql_variant")
						{
							needsEscape = true;
						}
						if(dbType.Contains("binary") || col.DataType.Name == "SqlBinary")
						{
							isBinary = true;
						}
					}
				}

                // colno was incremented before the skip check, so colno - 1 is the column's
                // position in changes.Columns.
                list.Add(new ColumnInfo(colno - 1, needsEscape, isBinary));

                if (first)
                {
                    commandText.Append(", ");
                }
                commandText.Append(scheme.Quote(connection, col.ColumnName, true));
                first = true;
            }

            return list.ToArray();
        }

        /// <summary>
        /// Appends the target table name for an INSERT and returns the scheme used for quoting.
        /// Sybase writes schema.extra0.object, quoting parts only where needed and leaving
        /// schema..object when extra0 is empty. IQ and SQLAnywhere write extra0.object, or just the
        /// object. Other types with two or more extra parts write schema.extra1.object, with
        /// SqlAzure wrapping the schema in marker tags instead. Odbc asks the scheme for the name,
        /// and the rest write schema.object.
        /// </summary>
        private static ITrlScheme GetInsertTableName(TrlParser parser, IConnection connection, StringBuilder commandText)
        {
            ITrlScheme scheme = connection.Scheme;

            if (parser.Schema != null && parser.DatabaseObject != null)
            {
                if (connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                {
                    string quotedSchema = scheme.NeedsQuoteInSql(connection, parser.Schema) ? scheme.Quote(connection, parser.Schema, true) : parser.Schema;
                    string quotedExtra1 = !string.IsNullOrEmpty(parser.Extra[0]) ?
                                            (scheme.NeedsQuoteInSql(connection, parser.Extra[0]) ? scheme.Quote(connection, parser.Extra[0], true) : parser.Extra[0])
                                            : null;
                    string quotedDBObj = scheme.NeedsQuoteInSql(connection, parser.DatabaseObject) ? scheme.Quote(connection, parser.DatabaseObject, true) : parser.DatabaseObject;


                    commandText.Append(quotedSchema);
                    commandText.Append(".");
                    if (!string.IsNullOrEmpty(quotedExtra1))
                        commandText.Append(quotedExtra1);
                    commandText.Append(".");
                    commandText.Append(quotedDBObj);
                }
                else if ("IQ,SQLAnywhere".ToLower().Split(',').Contains(connection.Type.ToLower()))
                {
                    //IQ, SQL Anywhere syntax: DBName.ownerName.tablename
                    if (!string.IsNullOrEmpty(parser.Extra[0]))
                        commandText.Append(scheme.Quote(connection, parser.Extra[0], true)).Append(".");

                    commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
                }
                else if (parser.Extra != null && parser.Extra.Length > 1 && connection.Type != "Odbc")
                {
                    if (connection.Type.Equals("SqlAzure", StringComparison.InvariantCultureIgnoreCase))
                    {
                        commandText.Append("<SqlAzure>");
                        commandText.Append(parser.Schema);
                        commandText.Append("<SqlAzure/>");
                    }
                    else
                    {
                        commandText.Append(scheme.Quote(connection, parser.Schema, true));
                        commandText.Append(".");
                    }
                    commandText.Append(scheme.Quote(connection, parser.Extra[1], true));
                    commandText.Append(".");
                    commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
                }
                else if(connection.Type == "Odbc")
                {
                    commandText.Append(scheme.GetObjectName(connection.Scheme.ImplementTrl(parser.Trl, connection), scheme));
                }
                else
                {
                    commandText.Append(scheme.Quote(connection, parser.Schema, true));
                    commandText.Append(".");
                    commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
                }
            }
            else if (parser.Schema != null)
            {
                commandText.Append(scheme.Quote(connection, parser.Schema, true));
            }
            else if (parser.DatabaseObject != null)
            {
                commandText.Append(scheme.Quote(connection, parser.DatabaseObject, true));
            }
            return scheme;
        }

        // note: value has been checked for maximum column length.
        private static void BuildValuesText(TrlCollection trlColumns, IConnection connection, FastRow row, StringBuilder valuesText, long rowCount)
        {
            // FastRow counterpart of the DataRow overload. A null in a column without DBNull and
            // without a default becomes 0 for numeric types or an empty quoted string; Odbc
            // strings get no N prefix; and bool values reaching the end become 1 or 0.
            int count = row.Table.Columns.Count;
            bool first = false;
            ITrlScheme scheme = connection.Scheme;

            for (int i = 0; i < count; i++)
            {
                FastColumn col = row.Table.Columns[i];

                if (col.ExtendedProperties.ContainsKey("skip"))
                {
                    continue;
                }
                Object value = row[col];

                ITrlDatatype tDt = trlColumns != null && i < trlColumns.Count ? trlColumns[i] as ITrlDatatype : null;
                ITrl tTrl = tDt as ITrl;

                if (first)
                {
                    valuesText.Append(", ");
                }
                first = true;


                if (col.ExtendedProperties.ContainsKey("userowcount"))
                {
                    if (Connection.IsIntegerType(col.DataType, connection) || Connection.IsNumericType(col.DataType, connection))
                    {
                        valuesText.Append(rowCount);
                    }
                    else
                    {
                        valuesText.Append(scheme.Quote(connection, rowCount.ToString(), false));
                    }
                    continue;
                }


                bool isDateTime = value is DateTime;
                bool isGuid = value is Guid;

                if (value is byte[] || value is DBNull || value == null)
                {
                    if (col.AllowDBNull)
                    {
                        valuesText.Append("null");
                    }
                    else
                    {
                        //do a default if allowed
                        if (col.DefaultValue == null || col.DefaultValue == DBNull.Value)
                        {
                            if (Connection.IsIntegerType(col.DataType, connection) || Connection.IsNumericType(col.DataType, connection))
                            {
                                valuesText.Append("0");
                            }
                            else
                            {
                                valuesText.Append(scheme.Quote(connection, "", false));
                            }
                        }
                    }
                }
                else if (col.DataType.Name == "MySqlDateTime")
                {
                    string datetimeString = null;
                    try
                    {
                        datetimeString = "N" + scheme.Quote(connection, DateTime.Parse(value.ToString(), CultureInfo.CurrentCulture).ToString("s"), false);
                    }
                    catch // Not parsable, just insert the string value
                    {
                        datetimeString = "N" + scheme.Quote(connection, value.ToString(), false);
                    }
                    valuesText.Append(datetimeString);
                }
                else if (isDateTime && tTrl != null 
                    && (tTrl.Connection.Type == "DB2" || tTrl.Connection.Type == "DB2ZOS"))
                {
                    DateTime dt = (DateTime)value;
                    string str = dt.ToString("u").TrimEnd(new char[] { 'Z', 'z' });
                    int index = str.IndexOf(' ');

                    string typename = tDt.Datatype.TrimEnd(new char[0]);
                    if (index != -1 && string.Compare(typename, "DATE", true) == 0)
                    {
                        valuesText.AppendFormat("{0}({1})", typename, scheme.Quote(connection, str.Substring(0, index), false));
                    }
                    else if (index != -1 && string.Compare(typename, "TIME", true) == 0)
                    {
                        valuesText.AppendFormat("{0}({1})", typename, scheme.Quote(connection, str.Substring(index + 1), false));
                    }
                    else if (string.Compare(typename, "DATETIME", true) == 0 || string.Compare(typename, "TIMESTAMP", true) == 0)
                    {
                        valuesText.AppendFormat("{0}({1})", typename, scheme.Quote(connection, str, false));
                    }
                    else
                    {
                        valuesText.Append(scheme.Quote(connection, str, false));
                    }

                }
                else if (isDateTime)
                {
                    string strVal = scheme.Quote(connection, ((DateTime)value).ToString("u").TrimEnd(new char[] { 'Z', 'z' }), false);
                    valuesText.Append(strVal);
                }
                else if ((value is string || value is TimeSpan || isGuid || (tDt != null && tDt.QuoteInSql)))
                {
                    string prefix = ((tDt != null) && (tTrl.Connection.Type == "DB2" || tTrl.Connection.Type == "DB2ZOS")) ? string.Empty : "N";

                    if (connection != null)
                    {
                        if (connection.Type == "Odbc")
                        {
                            prefix = string.Empty;
                        }
                    }
                    valuesText.Append(prefix + scheme.Quote(connection, value.ToString(), false));
                }
                else if (((Connection)connection).TryDecimalNumber(value, out var strNumber, new CultureInfo("en-US").NumberFormat))
                {
                    valuesText.Append(strNumber);
                }
                else if (value is bool)
                {
                    valuesText.Append(((bool)value) ? "1" : "0");
                }
                else
                {
                    valuesText.Append(value.ToString());
                }
            }
        }

        #endregion
        #endregion

        #region Event handling
        /// <summary>
        /// Forwards to the handler set by Import; outside a run, including during construction,
        /// messages are dropped.
        /// </summary>
        void LogEvent(string message, params object[] args)
        {
            if (logEventHandler != null)
            {
                logEventHandler(message, LogEventType.Message, args);
            }
        }

        /// <summary>
        /// Callback from readers to for the event log
        /// </summary>
        public delegate void ReaderLogEvent(string msg, int relativeCount);

        /// <summary>
        /// Callback from readers to for the event log
        /// </summary>
        internal void LogEventForReader(string msg, int relativeCount)
        {
            // A non-zero relativeCount is made absolute: with totalRows at 1000 and relativeCount
            // 25, the message receives 1025.
            if (relativeCount != 0)
            {
                LogEvent(msg, totalRows + relativeCount);
            }
            else
            {
                LogEvent(msg);
            }
        }


		//add support for post-processing(source) and pre-processing (target)
		public event Quest.Toad.Db.ToadDataAdapter.PrePostProcessHandler PrePostProcess;
		//add support for done event
		public event EventHandler Done;
		#endregion

		#region IBackgroundTask Members

		/// <summary>
		/// Publishes staged progress text once per change: the first read after UpdateDescription
		/// copies changeDescription and clears the flag, and later reads return the same text.
		/// </summary>
		public string Description
		{
			get
			{
				if (this.changeBackgroundValues)
				{
					this.description = this.changeDescription;
					this.changeBackgroundValues = false;
				}
				return this.description;
			}
		}

		private string description;

		/// <summary>
		/// Cancellation is always offered; it only takes effect at the next CheckCancelled or
		/// finally block.
		/// </summary>
		public bool CanCancel { get { return true; } }
		private int finishedSteps;

		public int TotalSteps
		{
			get { return this.totalSteps; }
		}

		public bool Processing { get { return true; } }

		public int FinishedSteps
		{
			get
			{ 
				return this.finishedSteps;
			}
		}

		/// <summary>
		/// Called by the background-task UI and from inside the import; it only sets the volatile
		/// flag that the insert loops and finally blocks read.
		/// </summary>
		public void Cancel()
		{
			this.cancelled = true;
		}

		#endregion

		#region StatusObject Members
		private string statusDesc;
		/// <summary>
		/// Computed on first read and then cached, so later changes to the source or target do not
		/// show here.
		/// </summary>
		public override string StatusDescription { get { return statusDesc ?? (statusDesc = GetText()); } }
        public override string StatusSuccessCount { get { return successCount.ToString(); } }
        public override string StatusAttemptedCount  { get { return totalRows.ToString(); } }
        public override string StatusState 
		{
			get
			{
				switch (objectDataState)
				{
					case ObjectDataState.Canceled: return IMPORT_STATE_CANCELLED; 
					// The Error state formats the stored exception's message.
					case ObjectDataState.Error: return string.Format(ERROR_1, exception.Message); 
					case ObjectDataState.Finished: return IMPORT_STATE_FINISHED; 
					case ObjectDataState.FinishedWithErrors: return IMPORT_STATE_FINISHED_WITH_ERRORS; 
					case ObjectDataState.Initial: return IMPORT_STATE_NOT_STARTED;
					case ObjectDataState.Running: return IMPORT_STATE_RUNNING;
					default: return IMPORT_STATE_UNKNOWN;
				}
			}
		}

		public override string StatusFileName
		{
			get
			{
				if (activeInfo.FileInfo != null && !string.IsNullOrEmpty(activeInfo.FileInfo.FullName))
				{
					return activeInfo.FileInfo.FullName;
				}

				// Returned when the active pair has no file, as with query imports.
				return "N/A";
			}
		}

		public override string DiscardFileName { get { return DiscardFile; } }

		#endregion

		#region LHPipe memebers

		/// <summary>
		/// Public access to the column-list builder for other insert pipelines.
		/// </summary>
		public static ColumnInfo[] BuildColumnList(IConnection connection, FastTable changes, StringBuilder commandText, ITrlScheme scheme)
		{
			return BuildColumnListInternal(connection, changes, commandText, scheme);
		}

        #endregion

        #region Multiple Files Import
        /// <summary>
        /// Returns a copy of the list, so editing the array does not change the pairs.
        /// </summary>
        internal SourceTargetInfo[] GetInfoPairs()
		{
			return this.multipleImports.ToArray();
		}

		/// <summary>
		/// New pairs start with the active pair's target and the same reader object, plus a new
		/// FileInfo for the same path unless a query is imported, which requires the active pair to
		/// have a FileInfo. Display names are numbered Item 1, Item 2 and so on.
		/// </summary>
		internal SourceTargetInfo AddInfoPair()
		{
			SourceTargetInfo itp = new SourceTargetInfo();
			itp.DisplayName = Global.GetString(typeof(ImportData), "Item {0}", itemCount++);
			if (!this.ImportQuery)
			{
				itp.FileInfo = new FileInfo(this.activeInfo.FileInfo.FullName);
			}

			itp.TargetTrl = this.activeInfo.TargetTrl;
			itp.Reader = this.activeInfo.Reader;
			this.multipleImports.Add(itp);
			return itp;
		}

		/// <summary>
		/// Null and pairs that are not in the list are ignored.
		/// </summary>
		internal void RemoveInfoPair(SourceTargetInfo info)
		{
			if (info != null && this.multipleImports.Contains(info))
			{
				this.multipleImports.Remove(info);
			}
		}
		#endregion

        #region Serialization
        /// <summary>
        /// Appends an ImportData element under root holding the active pair's settings as
        /// attributes and child lists; Load reads the same names back.
        /// </summary>
        public void GenerateXML(XmlDocument doc, XmlNode root)
        {
            XmlNode node = root.AppendChild(doc.CreateElement("ImportData"));

            this.AppendImportDataXmlNode(node);
        }

        /// <summary>
        /// TableTrl must be set, because its Location is always written as the Trl attribute.
        /// </summary>
        private void AppendImportDataXmlNode(XmlNode element)
        {
            //options for file import
            if (Reader != null)
            {
                element.Attributes.Append(element.OwnerDocument.CreateAttribute("FormatIndex")).Value = Reader.FormatTypeIndex.ToString();
            }
            if (this.FileInfo != null)
            {
            	element.Attributes.Append(element.OwnerDocument.CreateAttribute("FileName")).Value = this.FileInfo.FullName;
            }

            element.Attributes.Append(element.OwnerDocument.CreateAttribute("Trl")).Value = this.TableTrl.Location;
            
            this.AppendImportDataOptionsXmlNode(element);
        }

        /// <summary>
        /// Writes reader-independent options first and reader-specific ones after. Folder options
        /// are written only for folder imports, the discard file only when discarding is on, and
        /// the tablespace names only when set.
        /// </summary>
        private void AppendImportDataOptionsXmlNode(XmlNode element)
        {
            if(this.ImportQuery)
            {
                element.Attributes.Append(element.OwnerDocument.CreateAttribute("ImportQuery")).Value = this.ImportQuery.ToString();
            }
            if (this.ImportFolder)
            {
                element.Attributes.Append(element.OwnerDocument.CreateAttribute("ImportFolder")).Value = this.ImportFolder.ToString();

                element.Attributes.Append(element.OwnerDocument.CreateAttribute("Folder")).Value = this.FolderFilterOptions.Folder.FullName;
                element.Attributes.Append(element.OwnerDocument.CreateAttribute("UseDate")).Value = this.FolderFilterOptions.UseDate.ToString();

                element.Attributes.Append(element.OwnerDocument.CreateAttribute("ToDate")).Value = this.FolderFilterOptions.ToDate.ToString();

                element.Attributes.Append(element.OwnerDocument.CreateAttribute("FromDate")).Value = this.FolderFilterOptions.FromDate.ToString();
                element.Attributes.Append(element.OwnerDocument.CreateAttribute("FileFilter")).Value = this.FolderFilterOptions.FileFilter;

                element.Attributes.Append(element.OwnerDocument.CreateAttribute("FolderImportType")).Value = this.FolderFilterOptions.ImportFilter.ToString();
            }
            // These reader options are written unconditionally, so a reader must exist at this
            // point.
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("ColumnNames")).Value = this.Reader.ColumnNamesAreFirstRow.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("FirstDataRow")).Value = this.Reader.FirstDataRow.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("StartRow")).Value = this.Reader.StartRow.ToString();

            
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("BlankAsNull")).Value = this.Reader.BlankAsNull.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("Encoding")).Value = this.Reader.Encoding.EncodingName;

            // StaticColumns and ExcludedColumns are always written, even when empty.
            XmlNode staticcolumnsNode = element.AppendChild(element.OwnerDocument.CreateElement("StaticColumns"));
            foreach (KeyValuePair<string, string> col in this.Reader.StaticColumns)
            {
                XmlNode staticcolumnNode = staticcolumnsNode.AppendChild(staticcolumnsNode.OwnerDocument.CreateElement("StaticColumn"));
                staticcolumnNode.Attributes.Append(staticcolumnsNode.OwnerDocument.CreateAttribute("StaticColumnName")).Value = col.Key;
                staticcolumnNode.Attributes.Append(staticcolumnsNode.OwnerDocument.CreateAttribute("StaticColumnValue")).Value = col.Value;
            }

            XmlNode excludedcolumnsNode = element.AppendChild(element.OwnerDocument.CreateElement("ExcludedColumns"));
            //Exclude Columns: skip no we always write them
            foreach (KeyValuePair<int, string> col in this.Reader.ExcludedColumns)
            {
                XmlNode excludedcolumnNode = excludedcolumnsNode.AppendChild(excludedcolumnsNode.OwnerDocument.CreateElement("ExcludedColumn"));
                excludedcolumnNode.Attributes.Append(excludedcolumnsNode.OwnerDocument.CreateAttribute("ExcludedColumnIndex")).Value = col.Key.ToString();
                excludedcolumnNode.Attributes.Append(excludedcolumnsNode.OwnerDocument.CreateAttribute("ExcludedColumnName")).Value = col.Value;
            }

			element.Attributes.Append(element.OwnerDocument.CreateAttribute("NewTableName")).Value = this.NewTableName;
			element.Attributes.Append(element.OwnerDocument.CreateAttribute("RecreateTable")).Value = this.RecreateTable.ToString();
			if (!string.IsNullOrEmpty(this.ZOSDatabaseName))
			{
				element.Attributes.Append(element.OwnerDocument.CreateAttribute("NewTableZOSDB")).Value = this.ZOSDatabaseName;
			}
			if (!string.IsNullOrEmpty(this.TablespaceName))
			{
				element.Attributes.Append(element.OwnerDocument.CreateAttribute("NewTableTableSpace")).Value = this.TablespaceName;
			}
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("HeterogenousImport")).Value = this.Heterogeneous.ToString();

			element.Attributes.Append(element.OwnerDocument.CreateAttribute("Truncate")).Value = this.TruncateTable.ToString();
			element.Attributes.Append(element.OwnerDocument.CreateAttribute("Identity")).Value = this.IdentityInserts.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("SpanInputSource")).Value = this.Reader.SpanInputSource.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("BlockInsertValue")).Value = this.Reader.BlockInsertValue.ToString();
            element.Attributes.Append(element.OwnerDocument.CreateAttribute("CreateSnapshot")).Value = this.CreateSnapshot.ToString();
            if (DiscardErrorRows)
            {
                element.Attributes.Append(element.OwnerDocument.CreateAttribute("DiscardFile")).Value = DiscardFile;
            }

            if (this.Reader != null)
            {
                // Delimited readers add Quote, Delimiter and UseRegionalSettings; Load restores
                // Quote and Delimiter from their first character.
                if (this.Reader is ReaderDelimited)
                {
                    XmlAttribute quote = element.Attributes.Append(element.OwnerDocument.CreateAttribute("Quote"));
                    quote.Value = ((ReaderDelimited)Reader).Quote.ToString();

                    XmlAttribute delimiter = element.Attributes.Append(element.OwnerDocument.CreateAttribute("Delimiter"));
                    delimiter.Value = ((ReaderDelimited)Reader).Delimiter.ToString();

                    XmlAttribute regionalsettings = element.Attributes.Append(element.OwnerDocument.CreateAttribute("UseRegionalSettings"));
                    regionalsettings.Value = ((ReaderDelimited)Reader).UseRegionalSettings.ToString();
                }

                // Query readers save the query connection TRL and the load-from-file flag, plus
                // the query text when it is not loaded from a file.
                if (this.Reader is ReaderQuery)
                {
                    element.Attributes.Append(element.OwnerDocument.CreateAttribute("QueryConnection")).Value = ((ReaderQuery)Reader).QueryConnTrl;
                    XmlAttribute loadtype = element.Attributes.Append(element.OwnerDocument.CreateAttribute("LoadQueryFromFile"));
                    loadtype.Value = ((ReaderQuery)Reader).LoadQueryFromFile.ToString();
                    if (!((ReaderQuery)Reader).LoadQueryFromFile)
                    {
                        element.Attributes.Append(element.OwnerDocument.CreateAttribute("QueryBody")).Value = ((ReaderQuery)Reader).QueryBody;
                    }
                }

                if (this.Reader is Readers.ReaderSharePointList)
                {
                    Readers.ReaderSharePointList r = (this.Reader as Readers.ReaderSharePointList);
                    element.Attributes.Append(element.OwnerDocument.CreateAttribute("SPListName")).Value = r.SPListName.ToString();
                    element.Attributes.Append(element.OwnerDocument.CreateAttribute("ExcludeSPCreateModifyInfo")).Value = r.ExcludeCreateModifyInfo.ToString();
                }

                ReaderExcel normalizeReader = this.Reader as ReaderExcel;
                if (normalizeReader != null && normalizeReader.NormalizedColumns != null)
                {
                    XmlNode normalizedNode = element.AppendChild(element.OwnerDocument.CreateElement("NormalizedColumns"));
                    foreach (KeyValuePair<int, string> col in normalizeReader.NormalizedColumns)
                    {
                        XmlNode normalizedColumnNode = normalizedNode.AppendChild(normalizedNode.OwnerDocument.CreateElement("NormalizedColumn"));
                        normalizedColumnNode.Attributes.Append(normalizedNode.OwnerDocument.CreateAttribute("NormalizedColumnIndex")).Value = col.Key.ToString();
                        normalizedColumnNode.Attributes.Append(normalizedNode.OwnerDocument.CreateAttribute("NormalizedColumnName")).Value = col.Value;
                    }
                    element.Attributes.Append(element.OwnerDocument.CreateAttribute("NormalizeHeaderColumn")).Value = normalizeReader.NormalizePairHeaderColumn;
                    element.Attributes.Append(element.OwnerDocument.CreateAttribute("NormalizeValueColoum")).Value = normalizeReader.NormalizePairValueColumn;
                }

                // Map entries are written as Key/Value pairs, and a null value is saved as -1.
                if (this.Reader.MapTable != null)
                {
                    XmlNode arrayNode = element.AppendChild(element.OwnerDocument.CreateElement("MappingList"));
                    Hashtable table = this.Reader.MapTable;
                    foreach (DictionaryEntry entry in table)
                    {
                        XmlNode node = arrayNode.AppendChild(arrayNode.OwnerDocument.CreateElement("MappingItem"));
                        node.Attributes.Append(node.OwnerDocument.CreateAttribute("Key")).Value = entry.Key.ToString();
                        node.Attributes.Append(node.OwnerDocument.CreateAttribute("Value")).Value = entry.Value == null ? "-1" : entry.Value.ToString();
                    }
                }

                //new table options
                if (NewTableDefinition != null)
                {
                    // The definition grid is saved row by row, and an empty Default On Error cell
                    // is saved as an empty string.
                    XmlNode newtableNode = element.AppendChild(element.OwnerDocument.CreateElement("NewTableDefinition"));
                    newtableNode.Attributes.Append(newtableNode.OwnerDocument.CreateAttribute("NewTableName")).Value = NewTableName;
                    newtableNode.Attributes.Append(newtableNode.OwnerDocument.CreateAttribute("RecreateTable")).Value = RecreateTable.ToString();
                    newtableNode.Attributes.Append(newtableNode.OwnerDocument.CreateAttribute("NewTableTableSpace")).Value = TablespaceName;
                    newtableNode.Attributes.Append(newtableNode.OwnerDocument.CreateAttribute("NewTableZOSDB")).Value = ZOSDatabaseName;
                    FastTable ft = NewTableDefinition;
                    foreach (FastRow dr in ft)
                    {
                        XmlNode newcolumnnode = newtableNode.AppendChild(newtableNode.OwnerDocument.CreateElement("NewTableColumn"));
                        newcolumnnode.Attributes.Append(newcolumnnode.OwnerDocument.CreateAttribute("ColumnName")).Value = dr["Column Name"].ToString();
                        newcolumnnode.Attributes.Append(newcolumnnode.OwnerDocument.CreateAttribute("IsPK")).Value = dr["PK"].ToString();
                        newcolumnnode.Attributes.Append(newcolumnnode.OwnerDocument.CreateAttribute("ColumnType")).Value = dr["Type"].ToString();
                        newcolumnnode.Attributes.Append(newcolumnnode.OwnerDocument.CreateAttribute("NotNull")).Value = dr["Not Null"].ToString();
                        newcolumnnode.Attributes.Append(newcolumnnode.OwnerDocument.CreateAttribute("DefaultOnError")).Value = dr["Default On Error"] == null ? string.Empty : dr["Default On Error"].ToString();
                    }
                }

            	// Fixed-width readers save their column list as FixedItem values.
            	if (this.Reader is ReaderFixedWidth)
            	{
            		XmlNode listNode = element.AppendChild(element.OwnerDocument.CreateElement("FixedList"));
            
            		ReaderFixedWidth readerFW = this.Reader as ReaderFixedWidth;
            		int[] columns = readerFW.GetColumns();
            		foreach (int column in columns)
            		{
            			XmlNode node = listNode.AppendChild(element.OwnerDocument.CreateElement("FixedItem"));
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("Value")).Value = column.ToString();
            		}
            	}

				ReaderExcel readerExcel = this.Reader as ReaderExcel;
				// Excel readers save the enabled sources and, for each source, its cell range,
				// header and transpose flags and row filter.
				if (readerExcel != null)
				{
					//Add multi-source data import
					XmlNode listNode = element.AppendChild(element.OwnerDocument.CreateElement("MultiList"));
                    listNode.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiListName")).Value = readerExcel.GetEnabledSources() ;
					foreach (string source in readerExcel.GetSourceNames())
					{
						ExcelSelectionOptions cord = readerExcel.GetSourceOffset(source);
						XmlNode node = listNode.AppendChild(listNode.OwnerDocument.CreateElement("MultiItem"));
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemName")).Value = source;
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemRow")).Value = cord.StartRow.ToString();
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemColumn")).Value = cord.StartCol.ToString();
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemEndRow")).Value = cord.EndRow.ToString();
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemEndColumn")).Value = cord.EndCol.ToString();
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemColumnHeaders")).Value = cord.FirstRowContainsHeaders.ToString();
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemTranspose")).Value = cord.Transpose.ToString();
                        // save Row Filter into XML template file
                        node.Attributes.Append(listNode.OwnerDocument.CreateAttribute("MultiItemFilter")).Value = cord.RowFilter;
					}
				}
            }
        }

        /// <summary>
        /// Restores settings from an element written by GenerateXML. FormatIndex must parse as an
        /// integer and Trl must be present. Folder options, file and target are read next, then the
        /// reader is created for the format and given fixed defaults, and AssignValuesFromElement
        /// applies the remaining attributes over those defaults.
        /// </summary>
        internal void Load(XmlElement element)
        {
            XmlNode attrFileName = element.Attributes.GetNamedItem("FileName");
            XmlNode attrTrl = element.Attributes.GetNamedItem("Trl");
            XmlNode attrFormatIndex = element.Attributes.GetNamedItem("FormatIndex");
            int nodeType;
            if(attrFormatIndex.Value == null || !Int32.TryParse(attrFormatIndex.Value, out nodeType)) 
            {
                throw new Exception(Global.GetString(typeof(ImportData), "Unknown node types."));
            }
            // FileName may be absent only for format indexes 50 and 30, which create the query and
            // SharePoint-list readers that have no source file.
            if (attrFormatIndex == null || attrTrl == null || (attrFileName == null && nodeType != 50 && nodeType != 30))
            {
                throw new Exception(Global.GetString(typeof(ImportData), "Missing name, Trl or format type."));
            }

            bool tmpBoolean = false;
            XmlNode attrImportQuery = element.Attributes.GetNamedItem("ImportQuery");
            if (attrImportQuery != null && attrImportQuery.Value != null && Boolean.TryParse(attrImportQuery.Value, out tmpBoolean))
            {
                this.ImportQuery = tmpBoolean;
            }
            tmpBoolean = false;
            XmlNode attrImportFolder = element.Attributes.GetNamedItem("ImportFolder");
            if (attrImportFolder != null && attrImportFolder.Value != null && Boolean.TryParse(attrImportFolder.Value, out tmpBoolean))
            {
                this.ImportFolder = tmpBoolean;
                this.FolderFilterOptions = new FolderFilterOptions();
                XmlNode attrFolder = element.Attributes.GetNamedItem("Folder");
                // A folder import expects the Folder and FileFilter attributes to be present.
                this.FolderFilterOptions.Folder = new DirectoryInfo(attrFolder.Value);
                tmpBoolean = false;
                XmlNode attrUseDate = element.Attributes.GetNamedItem("UseDate");
                if (attrUseDate != null && attrUseDate.Value != null && Boolean.TryParse(attrUseDate.Value, out tmpBoolean))
                {
                    this.FolderFilterOptions.UseDate = tmpBoolean;
                }
                // dt starts at the current time, and a date attribute that does not parse leaves
                // the option unchanged.
                DateTime dt = DateTime.Now;
                XmlNode attrToDate = element.Attributes.GetNamedItem("ToDate");
                if (attrToDate != null && attrToDate.Value != null && DateTime.TryParse(attrToDate.Value, out dt))
                {
                    this.FolderFilterOptions.ToDate = dt;
                }
                XmlNode attrFromDate = element.Attributes.GetNamedItem("FromDate");
                if (attrFromDate != null && attrFromDate.Value != null && DateTime.TryParse(attrFromDate.Value, out dt))
                {
                    this.FolderFilterOptions.FromDate = dt;
                }

                XmlNode attrFileFilter = element.Attributes.GetNamedItem("FileFilter");
                this.FolderFilterOptions.FileFilter = attrFileFilter.Value;
            }

            if(attrFileName != null)
            {
                this.FileInfo = new FileInfo(attrFileName.Value);
            }
            if (attrTrl.Value != null)
			{
                this.TableTrl = TrlScheme.CreateTrl(attrTrl.Value, true);
            }

            // BlockInsertValue must be present; 0 is replaced by MAXBLOCKROWS.
            int blockValue = Convert.ToInt32(element.Attributes.GetNamedItem("BlockInsertValue").Value);
            this.AssignReaderToImportData(nodeType);
            this.Reader.BlockInsertValue = blockValue == 0? MAXBLOCKROWS: blockValue;
            // Defaults set before AssignValuesFromElement, which overwrites ColumnNamesAreFirstRow
            // and SpanInputSource when their attributes parse.
            this.Reader.ColumnNamesAreFirstRow = true;
            this.Reader.SpanInputSource = false;
			this.Reader.FormatTypeIndex = nodeType;
            this.Reader.BlankAsNull = Convert.ToBoolean(element.Attributes.GetNamedItem("BlankAsNull").Value);
            this.Reader.FirstDataRow = Convert.ToInt32(element.Attributes.GetNamedItem("FirstDataRow").Value);
            if (element.Attributes.GetNamedItem("StartRow") != null)
            {
                this.Reader.StartRow = Convert.ToInt32(element.Attributes.GetNamedItem("StartRow").Value);
            }
            if (element.Attributes.GetNamedItem("UseRegionalSettings") != null)
            {
                this.Reader.UseRegionalSettings = Convert.ToBoolean(element.Attributes.GetNamedItem("UseRegionalSettings").Value);
            }


            AssignValuesFromElement(element);

        }

        /// <summary>
        /// Applies the optional attributes and child lists of a saved element to the reader and the
        /// active pair; attributes that are missing or do not parse leave the current value.
        /// </summary>
        private void AssignValuesFromElement(XmlElement element)
        {
            bool tmpBoolean = false;
            int tmpInt = 0;
            decimal blockValue = 0;
            XmlNode quoteNode = element.Attributes.GetNamedItem("Quote");
            XmlNode delimiterNode = element.Attributes.GetNamedItem("Delimiter");
            XmlNode columnNamesNode = element.Attributes.GetNamedItem("ColumnNames");
            XmlNode blankAsNullNode = element.Attributes.GetNamedItem("BlankAsNull");
            XmlNode encodingNode = element.Attributes.GetNamedItem("Encoding");
            XmlNode firstdataRowNode = element.Attributes.GetNamedItem("FirstDataRow");
            XmlNode startRowNode = element.Attributes.GetNamedItem("StartRow");
            XmlNode truncateNode = element.Attributes.GetNamedItem("Truncate");
            XmlNode heterogenousImportNode = element.Attributes.GetNamedItem("HeterogenousImport");
            XmlNode newTableNameNode = element.Attributes.GetNamedItem("NewTableName");
            XmlNode newTableColType = element.Attributes.GetNamedItem("NewTableColType");
            XmlNode newTableColSize = element.Attributes.GetNamedItem("NewTableColSize");
            XmlNode recreateTableNode = element.Attributes.GetNamedItem("RecreateTable");
            XmlNode newTableZOSDatabaseNode = element.Attributes.GetNamedItem("NewTableZOSDB");
            XmlNode newTableTablespaceNode = element.Attributes.GetNamedItem("NewTableTableSpace");
            XmlNode identityNode = element.Attributes.GetNamedItem("Identity");
            XmlNode spanNode = element.Attributes.GetNamedItem("SpanInputSource");
            XmlNode blockValueNode = element.Attributes.GetNamedItem("BlockInsertValue");
            XmlNode discardFileNode = element.Attributes.GetNamedItem("DiscardFile");
            XmlNode createSnapshotNode = element.Attributes.GetNamedItem("CreateSnapshot");

            if (createSnapshotNode != null && createSnapshotNode.Value != null)
            {
                bool createSnapshot = false;
                Boolean.TryParse(createSnapshotNode.Value, out createSnapshot);
                this.CreateSnapshot = createSnapshot;
            }

			//If not heterogenous import then do a default value for this attribute otherwise do not change the saved values.
			if (heterogenousImportNode != null && heterogenousImportNode.Value != null)
			{
				bool heterogenousImport = false;
				Boolean.TryParse(heterogenousImportNode.Value, out heterogenousImport);
				this.Heterogeneous = heterogenousImport;
			}

			// Query readers expect a QueryConnection attribute; LoadQueryFromFile and QueryBody
			// are optional.
			if (this.Reader is ReaderQuery)
			{
				XmlNode qConnNode = element.Attributes.GetNamedItem("QueryConnection");
				((ReaderQuery)Reader).QueryConnTrl = qConnNode.Value;
				XmlNode loadType = element.Attributes.GetNamedItem("LoadQueryFromFile");
				if (loadType != null && loadType.Value != null)
				{
					bool loadFromFile = false;
					Boolean.TryParse(loadType.Value.ToString(), out loadFromFile);
					((ReaderQuery)Reader).LoadQueryFromFile = loadFromFile;
				}
				XmlNode qNode = element.Attributes.GetNamedItem("QueryBody");
				if (qNode != null && qNode.Value != null)
				{
					((ReaderQuery)Reader).QueryBody = qNode.Value;
                }
            }

            if (this.Reader is Readers.ReaderSharePointList)
            {
                Readers.ReaderSharePointList r = (this.Reader as Readers.ReaderSharePointList);

                r.SPListName = ImportExportHelper.LoadStringAttribute(r.SPListName, element, "SPListName");

                r.ExcludeCreateModifyInfo = ImportExportHelper.LoadBoolAttribute(r.ExcludeCreateModifyInfo, element, "ExcludeSPCreateModifyInfo");
            }

            XmlNode attrMapTableNode = null;
            XmlNode attrNewTableDefNode = null;

            XmlNode attrFixedNode = null;
            XmlNode attrMultiNode = null;
            XmlNode attrStaticNode = null;
            XmlNode attrExcludeNode = null;
            XmlNode attrNormalizeNode = null;
            // Child lists are located by element name first and applied after the simple
            // attributes below.
            foreach (XmlNode node in element.ChildNodes)
            {
                switch (node.Name)
                {
                    case "MappingList":
                        attrMapTableNode = node;
                        break;
                    case "NewTableDefinition":
                        attrNewTableDefNode = node;
                        break;
                    case "FixedList":
                        attrFixedNode = node;
                        break;
                    case "MultiList":
                        attrMultiNode = node;
                        break;
                    case "StaticColumns":
                        attrStaticNode = node;
                        break;

                    case "ExcludedColumns":
                        attrExcludeNode = node;
                        break;
                    case "NormalizedColumns":
                        attrNormalizeNode = node;
                        break;
                    default:
                        break;
                }
            }

            // A Quote or Delimiter attribute implies a delimited reader; only its first character
            // is used, and an empty value becomes '\0'.
            if (quoteNode != null) ((ReaderDelimited)Reader).Quote = quoteNode.Value.Length == 0 ? '\0' : quoteNode.Value[0];
            if (delimiterNode != null) ((ReaderDelimited)Reader).Delimiter = delimiterNode.Value.Length == 0 ? '\0' : delimiterNode.Value[0];

			if (this.Reader is ReaderExcel)
			{
				ReaderExcel readerExcel = this.Reader as ReaderExcel;
				if (attrMultiNode != null && readerExcel != null)
				{
					//Multi-Import
					foreach (XmlNode node in attrMultiNode.ChildNodes)
					{
						string sourceItemName = node.Attributes.GetNamedItem("MultiItemName").Value;
						Int32.TryParse(node.Attributes.GetNamedItem("MultiItemRow").Value, out int sourceItemTopRow);
						Int32.TryParse(node.Attributes.GetNamedItem("MultiItemColumn").Value, out int sourceItemLeftColumn);
						int sourceItemBottomRow = 0;
                        if (node.Attributes.GetNamedItem("MultiItemEndRow") != null)
                        {
                            Int32.TryParse(node.Attributes.GetNamedItem("MultiItemEndRow").Value, out sourceItemBottomRow);
                        }
						int sourceItemRightColumn = 0;
                        if (node.Attributes.GetNamedItem("MultiItemEndColumn") != null)
                        {
                            Int32.TryParse(node.Attributes.GetNamedItem("MultiItemEndColumn").Value, out sourceItemRightColumn);
                        }
						bool sourceItemColumnHeaders = false;
                        if (node.Attributes.GetNamedItem("MultiItemColumnHeaders") != null)
                        {
                            Boolean.TryParse(node.Attributes.GetNamedItem("MultiItemColumnHeaders").Value, out sourceItemColumnHeaders);
                        }
						bool sourceItemTranspose = false;
                        if (node.Attributes.GetNamedItem("MultiItemTranspose") != null)
                        {
                            Boolean.TryParse(node.Attributes.GetNamedItem("MultiItemTranspose").Value, out sourceItemTranspose);
                        }
                        string rowFilter = string.Empty;
                        if (node.Attributes.GetNamedItem("MultiItemFilter") != null)
                        {
                            rowFilter = node.Attributes.GetNamedItem("MultiItemFilter").Value;
                        }
                        readerExcel.SetSourceOffset(sourceItemName, sourceItemTopRow,
                            sourceItemLeftColumn, sourceItemBottomRow, sourceItemRightColumn, sourceItemColumnHeaders, sourceItemTranspose, rowFilter);
                    }
					// MultiListName holds the enabled source names separated by tabs; each is
					// enabled in turn, so SourceName ends as the last one listed.
					string MultiItemsName = attrMultiNode.Attributes.GetNamedItem("MultiListName").Value;
					var sources = MultiItemsName.Split(new char[] { '\t' });
					foreach (string sourceItemEnabled in sources)
					{
						readerExcel.EnableSource(sourceItemEnabled, true, true);
						readerExcel.SourceName = sourceItemEnabled;
					}

                    //Normalize 
                    if (attrNormalizeNode != null && attrNormalizeNode.ChildNodes.Count > 0)
                    {
                        // Saved normalized columns replace any existing set, and for a duplicate
                        // index the first name is kept.
                        if (readerExcel.NormalizedColumns == null)
                        {
                            readerExcel.NormalizedColumns = new SortedDictionary<int, string>();
                        }
                        else
                        {
                            readerExcel.NormalizedColumns.Clear();
                        }
                        foreach (XmlNode node in attrNormalizeNode.ChildNodes)
                        {
                            string sIndex = node.Attributes.GetNamedItem("NormalizedColumnIndex").Value;
                            int colIndex = int.Parse(sIndex);
                            string colName = node.Attributes.GetNamedItem("NormalizedColumnName").Value;

                            if (!readerExcel.NormalizedColumns.ContainsKey(colIndex))
                            {
                                readerExcel.NormalizedColumns.Add(colIndex, colName);
                            }
                        }

                        var attrNormalizeHeader = element.Attributes.GetNamedItem("NormalizeHeaderColumn");
                        if (attrNormalizeHeader != null && attrNormalizeHeader.Value != null)
                        {
                            readerExcel.NormalizePairHeaderColumn = attrNormalizeHeader.Value;
                        }

                        var attrNormalizeValue = element.Attributes.GetNamedItem("NormalizeValueColoum");
                        if (attrNormalizeValue != null && attrNormalizeValue.Value != null)
                        {
                            readerExcel.NormalizePairValueColumn = attrNormalizeValue.Value;
                        }
                    }
				}
			}

            if (attrStaticNode != null && attrStaticNode.ChildNodes.Count > 0)
            {
                // Saved static columns replace the reader's current set, and for a duplicate name
                // the first value is kept.
                this.Reader.StaticColumns.Clear();
                foreach (XmlNode node in attrStaticNode.ChildNodes)
                {
                    string key = node.Attributes.GetNamedItem("StaticColumnName").Value;
                    string value = node.Attributes.GetNamedItem("StaticColumnValue").Value;

                    if (!this.Reader.StaticColumns.ContainsKey(key))
                    {
                        this.Reader.StaticColumns.Add(key, value);
                    }
                }
            }

            if (attrExcludeNode != null && attrExcludeNode.ChildNodes.Count > 0)
            {
                this.Reader.ExcludedColumns.Clear();
                foreach (XmlNode node in attrExcludeNode.ChildNodes)
                {
                    // An index that does not parse is stored as -1.
                    string key = node.Attributes.GetNamedItem("ExcludedColumnName").Value;
                    int colIndex = -1;
                    Int32.TryParse(node.Attributes.GetNamedItem("ExcludedColumnIndex").Value, out colIndex);
                    if (!this.Reader.ExcludedColumns.ContainsKey(colIndex))
                    {
                        this.Reader.ExcludedColumns.Add(colIndex, key);
                    }
                }
            }

            if (attrFixedNode != null && attrFixedNode.ChildNodes.Count > 0)
            {
                var colList = new List<int>();
                foreach (XmlNode node in attrFixedNode.ChildNodes)
                {
                    XmlNode valNode = node.Attributes.GetNamedItem("Value");
                    int val = -1;
                    if (valNode != null && !string.IsNullOrEmpty(valNode.Value) && Int32.TryParse(valNode.Value, out val))
                    {
                        colList.Add(val);
                    }
                }
				((ReaderFixedWidth)this.Reader).SetColumns(colList.ToArray());
            }

            // Entries whose key is not an integer are dropped. Integer values are stored as int
            // and any other value as the raw string, such as a skip marker; for duplicate keys the
            // first entry is kept.
            if (attrMapTableNode != null && attrMapTableNode.ChildNodes.Count > 0)
            {
                int colKey = 0;
                int colVal = 0;

                Hashtable table = new Hashtable(attrMapTableNode.ChildNodes.Count + 1);
                foreach (XmlElement node in attrMapTableNode.ChildNodes)
                {
                    string sKey = node.GetAttribute("Key");
                    string sVal = node.GetAttribute("Value");

					if (Int32.TryParse(sKey, out colKey))
					{
						if (Int32.TryParse(sVal, out colVal))
						{
							if (!table.ContainsKey(colKey))
							{
								table.Add(colKey, colVal);
							}
						}
						else
						{
							if (!table.ContainsKey(colKey))
							{
								table.Add(colKey, sVal); // Possible mismapping to string ImportWizard.SkipName
							}
						}
					}
                }

				this.MapTable = table;
            }

			if(newTableNameNode != null && newTableNameNode.Value != null)
			{
				this.NewTableName = newTableNameNode.Value;
			}
			if (newTableColType != null && newTableColType.Value != null)
			{
                this.NewTableColumnType = newTableColType.Value;
			}
			if (newTableColSize != null && newTableColSize.Value != null && Int32.TryParse(newTableColSize.Value, out tmpInt))
            {
                this.NewTableColumnSize = tmpInt;
            }

            // Definition rows are rebuilt in saved order, and IsPK or NotNull values that do not
            // parse become false.
            if (attrNewTableDefNode != null && attrNewTableDefNode.ChildNodes.Count > 0)
            {
                InitializeNewTableDefinition();
                foreach (XmlElement node in attrNewTableDefNode.ChildNodes)
                {
                    bool isPK = false;
					Boolean.TryParse(node.GetAttribute("IsPK"), out isPK);
					var columnName = node.GetAttribute("ColumnName");
					var colType = node.GetAttribute("ColumnType");
					var notNull = false;
					Boolean.TryParse(node.GetAttribute("NotNull"), out notNull);
					var errorValue = node.GetAttribute("DefaultOnError");
                    NewTableDefinition.AddRow(new object[] { isPK, columnName, colType, notNull, errorValue });
                }
            }

            if (recreateTableNode != null && recreateTableNode.Value != null && Boolean.TryParse(recreateTableNode.Value, out tmpBoolean))
			{
                this.RecreateTable = tmpBoolean;
			}

			if (newTableZOSDatabaseNode != null && newTableZOSDatabaseNode.Value != null)
			{
				this.ZOSDatabaseName = newTableZOSDatabaseNode.Value;
			}
			if (newTableTablespaceNode != null && newTableTablespaceNode.Value != null)
			{
				this.TablespaceName = newTableTablespaceNode.Value;
			}

            // A DiscardFile attribute turns discarding on with that path.
            if (discardFileNode != null && discardFileNode.Value != null)
            {
                DiscardFile = discardFileNode.Value;
                DiscardErrorRows = true;
            }

			if (columnNamesNode != null && columnNamesNode.Value != null && Boolean.TryParse(columnNamesNode.Value, out tmpBoolean))
			{
                this.Reader.ColumnNamesAreFirstRow = tmpBoolean;
			}

			if (blankAsNullNode != null && blankAsNullNode.Value != null &&  Boolean.TryParse(blankAsNullNode.Value, out tmpBoolean))
			{
                this.Reader.BlankAsNull = tmpBoolean;
			}

			bool spanInputSource;
            if (spanNode != null && spanNode.Value != null && Boolean.TryParse(spanNode.Value, out spanInputSource))
			{
                this.Reader.SpanInputSource = spanInputSource;
			}

            // The encoding is matched by its display name; without the attribute it is detected
            // from the file, which requires FileInfo.
            if (encodingNode != null && encodingNode.Value != null)
			{
                this.Reader.Encoding = GetEncodingByName(encodingNode.Value);
            }
			else
			{
                this.Reader.Encoding = GetEncodingFromName(this.FileInfo.FullName);
            }

			if (firstdataRowNode != null && firstdataRowNode.Value != null && int.TryParse(firstdataRowNode.Value, out tmpInt))
			{
                this.Reader.FirstDataRow = tmpInt;
			}

			if(startRowNode != null && startRowNode.Value != null && int.TryParse(startRowNode.Value, out tmpInt))
            {
                this.Reader.StartRow = tmpInt;
            }

			if (truncateNode != null && truncateNode.Value != null && Boolean.TryParse(truncateNode.Value, out tmpBoolean))
			{
                this.TruncateTable = tmpBoolean;
			}

			if (identityNode != null && identityNode.Value != null && Boolean.TryParse(identityNode.Value, out tmpBoolean))
			{
                this.IdentityInserts = tmpBoolean;
            }

            // Parsed as a decimal and truncated to int, with 0 again meaning MAXBLOCKROWS.
            if (blockValueNode != null && blockValueNode.Value != null && decimal.TryParse(blockValueNode.Value, out blockValue))
            {
                this.Reader.BlockInsertValue = (decimal.ToInt32(blockValue) == 0 ? MAXBLOCKROWS : decimal.ToInt32(blockValue));
            }

        }

        /// <summary>
        /// Creates the reader for a format index unless the current reader already has that index,
        /// then applies the stored format settings. Indexes up to 4 map directly onto
        /// FileFormatType and higher ones are shifted by 3, so 5 gives 8 and 50 gives 53. Index 0
        /// always uses "," as delimiter, while 2 and 3 take it from the settings. The encoding is
        /// detected from the file when one is set, else Encoding.Default is used.
        /// </summary>
        public void AssignReaderToImportData(int index)
        {
            // The target TRL's connection is preferred, with Global.CurrentConnection as the
            // fallback when no target exists yet.
            Connection conn = this.TableTrl != null ? (Connection)this.TableTrl.Connection : Global.CurrentConnection;
            FileFormatType fileFormatType = (FileFormatType)(Enum.ToObject(typeof(FileFormatType), index + (index<=4 ? 0 : 3)));
            FormatSettings settings = ImportExportSettings.Instance.GetFormatSettings(fileFormatType);

            char quote = settings.QuoteChar.Length == 0 ? '\0' : settings.QuoteChar[0]; 

            char delimiter = settings.Delimiter.Length == 0 ? '\0' : settings.Delimiter[0];
            bool useRegionalSettings = settings.UseCurrentLocale;
            bool columnNamesFirstRow = settings.HeaderRow;
            switch (index)
            {
                case 0:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderDelimited(null, this.FileInfo, conn);
                    }
                    ((ReaderDelimited)this.Reader).Quote = quote;
                    ((ReaderDelimited)this.Reader).Delimiter = ',';
                    break;
                case 1:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderFixedWidth(null, this.FileInfo, conn);
                    }
                    break;
                case 2:
                case 3:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderDelimited(null, this.FileInfo, conn);
                    }
                    ((ReaderDelimited)this.Reader).Quote = quote;
                    ((ReaderDelimited)this.Reader).Delimiter = delimiter;
                    break;
                case 4:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderXmlData(null, this.FileInfo, conn);
                    }
                    break;
                case 5:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderExcel(null, this.FileInfo, conn);
                    }
                    break;
                case 30:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderSharePointList(null, this.FileInfo, conn, null);
                        this.ImportSharePointList = true;
                        this.Reader.FormatTypeIndex = 30;
                    }
                    break;
                case 50:
                    if (this.Reader == null || this.Reader.FormatTypeIndex != index)
                    {
                        this.Reader = new ReaderQuery(null, this.FileInfo, conn, null, null, false);
                        this.Reader.FormatTypeIndex = 50;
                        this.ImportQuery = true;
                    }
                    break;
                default:
                    break;
            }

            // These common settings apply to whichever reader is active now, including a reused
            // one.
            this.Reader.FormatTypeIndex = index;
            this.Reader.ColumnNamesAreFirstRow = columnNamesFirstRow;
            this.Reader.UseRegionalSettings = useRegionalSettings;
            if (this.FileInfo != null)
            {
                this.Reader.Encoding = GetEncodingFromName(this.FileInfo.FullName);
            }
            else
            {
                this.Reader.Encoding = Encoding.Default;
            }
        }

        /// <summary>
        /// Detects the encoding when the file exists; otherwise Encoding.Default is returned.
        /// </summary>
        private static Encoding GetEncodingFromName(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                return EditorControl.FileEncoding(fileName);
            }
            return Encoding.Default;
        }

        /// <summary>
        /// Compares against EncodingName, the display name GenerateXML saves, across every encoding
        /// the runtime lists; no match gives Encoding.Default.
        /// </summary>
        private static Encoding GetEncodingByName(string encodingName)
        {
            EncodingInfo[] info = Encoding.GetEncodings();
            foreach (EncodingInfo enc in info)
            {
                Encoding tmp = Encoding.GetEncoding(enc.CodePage);
                if (encodingName.Equals(tmp.EncodingName.ToString()))
                {
                    return tmp;
                }
            }
            return Encoding.Default;
        }

        #endregion


		/// <summary>
		/// True while a background fill or reload runs for this object.
		/// </summary>
		public bool IsAlive
		{
			get { return this.storageSourceAlive; }
		}

		/// <summary>
		/// This source does not report read progress, so both counts are -1 and the setter discards
		/// its value.
		/// </summary>
		public int ReadRows { get { return -1; } set { } }
		public int RowsRead { get { return -1; } }

		IConnection IActiveStorageSource.Connection
		{
			get { return this.activeInfo.Connection; }
		}

		/// <summary>
		/// The import settings as XML text stored inside an Import element; FromDefinition parses
		/// the same text back.
		/// </summary>
		public XElement Definition
		{
			get 
			{
				XmlDocument doc = new XmlDocument();
				XmlNode root = doc.AppendChild(doc.CreateElement("ImportDataList"));
				GenerateXML(doc, root);
				return new XElement("Import", doc.InnerXml);
			}
		}

		/// <summary>
		/// Rebuilds an ImportData from a Definition element. Every ImportData element found is
		/// loaded and the last one is returned, or null when there is none. Objects are built with
		/// verbose logging and the import-wizard entry point.
		/// </summary>
		public static IActiveStorageSource FromDefinition(XElement element)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(element.Value);
			string xpath = string.Format(@"//ImportData");
			XmlNodeList list = doc.SelectNodes(xpath);
			ImportData importData = null;
			foreach (XmlElement elem in list)
			{
                importData = new ImportData(elem, true, EntryPointType.ImportWizard);	
			}
			return importData;
		}

		/// <summary>
		/// Refresh path: finds the data TRL, marks primary-key columns from the COLUMNS list on its
		/// FastTable, and clones an empty copy. It then reloads the source into that copy on a
		/// separate thread and waits for the thread to finish. Query sources are checked first by
		/// filling the query's schema, so a query that no longer runs fails with a readable
		/// message. Returns the filled clone, or null when no data TRL was found.
		/// </summary>
		public FastTable GetInitialTable()
		{
			FastTable fastTable = null;
			FastTable rowFastTable = null;
			bool isFinally = true;
			Connection connectionLocal = null;
			try
			{
				ITrlList list = this.activeInfo.TargetTrl as ITrlList;
				if (this.activeInfo.Reader != null && list != null)
				{
					this.activeInfo.Reader.AssignLogCallback(new ReaderLogEvent(this.LogEventForReader));
					foreach (ITrl trl in list.GetTrls())
					{
						ITrlData data = trl as ITrlData;
						if (trl.Location.EndsWith("/DATA") && data != null)
						{
							fastTable = null;
							ITrlUpdate update = trl as ITrlUpdate;
							if (update != null)
							{
								update.BackgroundProcessing = false;
							}

							// MS access does not have column description
							// bypass Toad OLEDB layer by setting connection type to Odbc
							this.BypassOleDbLayerForAccess(trl, ref data, ref update);
							fastTable = data.Data as FastTable;
							
							//fasttable will have column info but not system properties (PK, ident, etc)
							//iterate columns for this trl and find the columns definition:
							TrlCollection columns = null;
							foreach (ITrl column in list.GetTrls())
							{
								if (column.Location.EndsWith("/COLUMNS"))
								{
									ITrlList columnList = column as ITrlList;
									if (columnList != null)
									{
										columns = columnList.GetTrls();
										break;
									}
								}
							}
							if (columns != null)
							{
								foreach (ITrlColumn column in columns)
								{
									if (column.PrimaryKey)
									{
										fastTable.Columns[((BaseTrl)column).Name].ExtendedProperties["PK"] = true;
									}
								}
							}



							rowFastTable = fastTable.Clone();
							
							// Valid is checked after cloning; an invalid source reports the file
							// path, so FileInfo must be set in that case.
							if (!Valid)
							{
								string text = "Cannot do Refresh; {0} is no longer available";
								throw new InformationException(Global.GetString(typeof(ImportData), text, FileInfo.FullName));
							}

							ReaderQuery queryReader = this.activeInfo.Reader as ReaderQuery;
							if (queryReader != null)
							{
								ToadDataAdapter adapter = null;
								connectionLocal = (Connection)queryReader.QueryConnection;
								try
								{
									adapter = connectionLocal.Adapter(queryReader.QueryBody, null);
									adapter.FillSchema();
									adapter.Dispose();
									adapter = null;
								}
								catch
								{
									if (adapter != null)
									{
										adapter.Dispose();
									}
									throw new InformationException(Global.GetString(typeof(ImportData), "There was an error during refresh; Make sure that the following query is still valid for {0}:{1}", connectionLocal.Description, queryReader.QueryBody));
								}
								finally
								{
									// A query connection whose ConnectOptions are not visible is
									// set visible and closed after the check.
									if (connectionLocal != null && !connectionLocal.ConnectOptions.Visible)
									{
										connectionLocal.ConnectOptions.Visible = true;
										connectionLocal.Close();
										connectionLocal = null;
									}
								}
							}



							//this breaks with local storage import because we're inserting into the table
							//we're reading from - otherwise, the process is the same:

							//do the import to fasttable on another thread, auto raise notify events on append row (commit row)
							Thread thread = new Thread(ReloadThread);
							// ReloadThread receives the TRL and the empty clone in a list. IsAlive
							// is set before the thread starts, and Join blocks this method until
							// the reload has ended.
							List<object> objs = new List<object>();
							objs.Add(trl);
							objs.Add(rowFastTable);
							this.storageSourceAlive = true;
							thread.Start(objs);
							thread.Join();

							break;
						}
					}
				}
			}
			catch (ImportCancelException)
			{
				objectDataState = ObjectDataState.Canceled;
				LogEvent(IMPORT_CANCELLED_1, Tablename);
				Cancel();
				// isFinally false records that an exception was caught here, which makes the
				// finally run the full cleanup; on the normal path ReloadThread has already done
				// it.
				isFinally = false;

				throw;
			}
			catch (Exception e)
			{
				exception = e;
				objectDataState = ObjectDataState.Error;
				LogEvent(e.Message);
				isFinally = false;
				throw;
			}
            finally
            {
                if (!isFinally)
                {
                    activeInfo.Reader.AssignLogCallback(null);
                    IdentityInsert(false);
                    this.activeInfo.Reader = null;
                    FinalizeDiscardFile();
                }

                if (cancelled)
                {
                    this.activeInfo.Connection.RollbackConnection(this.myDbConnection);
                    if (string.Compare(activeInfo.Connection.Type, "DB2", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        LogEvent("Import canceled, some rows may have been inserted.\r\n");
                    }
                    else if (string.Compare(activeInfo.Connection.Type, "Odbc", StringComparison.InvariantCultureIgnoreCase) == 0
                        && activeInfo.Connection.AutoCommit)
                    {
                        LogEvent("Import canceled, some rows may have been inserted. Change AutoComitt to Off to be able to rollback errors.\r\n");
                    }
                    else
                    {
                        LogEvent("Import canceled and inserted rows were rolled back.\r\n");
                        successCount = 0;
                    }
                }
                //this was not an automatically propogated error
                if (myDbConnection != null && !isFinally)
                {
                    // Only after an exception caught here is the held connection committed and
                    // released at this point; on the normal path ReloadThread releases it.
                    this.activeInfo.Connection.CommitConnection(this.myDbConnection);
                    this.activeInfo.Connection.Release(this.myDbConnection);
                    this.myDbConnection = null;
                }
            }
			return rowFastTable;
		}

		/// <summary>
		/// Thread body for GetInitialTable: prepares the discard file and runs the FastTable import
		/// into the given table. Exceptions cannot cross the thread boundary, so they are recorded
		/// and reported through NotificationManager. The finally always detaches the log callback,
		/// switches IDENTITY_INSERT off, closes the discard file, rolls back on cancel, and then
		/// commits and releases the held connection.
		/// </summary>
		private void ReloadThread(object args)
		{
			List<object> objs = args as List<object>;
			ITrl trl = objs[0] as ITrl;
			FastTable rowFastTable = objs[1] as FastTable;
			
			try
			{
				if (rowFastTable != null)
				{
					this.PrepareDiscardFile();
					this.ReadAndInsertData(trl, rowFastTable);
				}
			}
			catch (ImportCancelException ce)
			{
				objectDataState = ObjectDataState.Canceled;
				LogEvent(IMPORT_CANCELLED_1, Tablename);
				Cancel();
				NotificationManager.Exception(this, ce);
			}
			catch (Exception e)
			{
				exception = e;
				objectDataState = ObjectDataState.Error;
				LogEvent(e.Message);
				NotificationManager.Exception(this, e);
			}
			finally
			{
				activeInfo.Reader.AssignLogCallback(null);
				IdentityInsert(false);
				FinalizeDiscardFile();
				

				if (cancelled)
				{
					this.activeInfo.Connection.RollbackConnection(this.myDbConnection);
					if (string.Compare(activeInfo.Connection.Type, "DB2", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						LogEvent("Import canceled, some rows may have been inserted.\r\n");
					}
					else if (string.Compare(activeInfo.Connection.Type, "Odbc", StringComparison.InvariantCultureIgnoreCase) == 0
						&& activeInfo.Connection.AutoCommit)
					{
						LogEvent("Import canceled, some rows may have been inserted. Change AutoComitt to Off to be able to rollback errors.\r\n");
					}
					else
					{
						LogEvent("Import canceled and inserted rows were rolled back.\r\n");
						successCount = 0;
					}
				}
				if (myDbConnection != null)
				{
					this.activeInfo.Connection.CommitConnection(this.myDbConnection);
					this.activeInfo.Connection.Release(this.myDbConnection);
					this.myDbConnection = null;
				}
			}
		}

		IConnection IHasConnection.Connection
		{
			get { return this.activeInfo.Connection; }
		}
	}
}
