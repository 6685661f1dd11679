namespace Quest.Toad.Db {
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using Quest.FastData;
	using Quest.QP5;
	using Quest.Toad.ActionManagement;
	using Quest.Toad.ConnectionManager;
	using Quest.Toad.Debugger;
	using Quest.Toad.ExplainPlan;
	using Quest.Toad.Exceptions;
	using Quest.Toad.Grid;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.Notification;
	using Quest.Toad.ObjectSearch;
	using Quest.Toad.Parser;
	using Quest.Toad.Plugin;
	using Quest.Toad.Processing;
	using Quest.Toad.QueryBuilder;
	using Quest.Toad.Trl;
	using Quest.Toad.Util;
	using Quest.Toad.VersionControl;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlTypes;
	using DBCommand = System.Data.IDbCommand;
	using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;
	using System.Xml;
	using Microsoft.Win32;
    using Quest.Toad.Gui;
    using System.Reflection;
    
    /// <summary>
    ///     This class is unaware of the correct query to check for connection state
    /// </summary>
    public abstract class Connection : IConnection, IFastConversion, IDisposable {
        #region Constants
        /// <summary>
        /// Matches one SQL identifier in any of four forms: a bare run of characters with no double
        /// quote, bracket, backtick or whitespace; a double-quoted name; a backtick-quoted name
        /// that may contain backslash-escaped backticks; or a bracketed name in which a closing
        /// bracket is written twice. It is built into parseInsertRE and findIdentifier, which take
        /// column lists apart in GetInsertCommand.
        /// </summary>
        private const string identifierRE = @"(?:(?:[^\""\[\`\s]+)|(?:\""[^\""]*\"")|(?:\`(?:(?:[^\`])|(?:\\\`))*\`)|(?:\[(?:(?:[^\]])|(?:\]\]))*\]))";

        /// <summary>
        /// Connection <b>ODBC</b> registry key prefix
        /// </summary>
        public static string ODBCDriverName = "ODBCDriverName";

        /// <summary>
        /// Connection <b>Oracle ODBC</b> registry key prefix
        /// </summary>
        public static string OracleODBCDriverName = "OracleODBCDriverName";

        /// <summary>
        /// Connection <b>MySql ODBC</b> registry key prefix
        /// </summary>
        public static string MySqlODBCDriverName = "MySqlODBCDriverName";

        /// <summary>
        /// Connection <b>DB2 ODBC</b> registry key prefix
        /// </summary>
        public static string DB2ODBCDriverName = "DB2ODBCDriverName";

        /// <summary>
        /// Connection <b>SqlServer ODBC</b> registry key prefix
        /// </summary>
        public static string SSODBCDriverName = "SSODBCDriverName";

        /// <summary>
        /// Connection <b>Sybase ODBC</b> registry key prefix
        /// </summary>
        public static string SybaseODBCDriverName = "SybaseODBCDriverName";

        /// <summary>
        /// Connection <b>Teradata ODBC</b> registry key prefix
        /// </summary>
        public static string TeradataODBCDriverName = "TeradataODBCDriverName";

        public static readonly string NodeDescription = "NodeDescription";
        public static readonly string IsCMSConnectionsInitialized = "IsCMSConnectionsInitialized";
        #endregion

        #region Private Class Members

        /// <summary>
        /// Recognizes script-extension comment lines of the form "-- TOAD: name rest" or "--: name
        /// rest", ignoring case; group 2 is the function name, which must start with a letter, and
        /// group 3 is the rest of the line. For example "--toad:Echo hi there" gives "Echo" and "hi
        /// there", which SpecialExecute passes to ScriptFunction.Call.
        /// </summary>
        private static Regex findToadExt = new Regex(@"^\s*--(\s*TOAD)?\s*\:\s*([a-zA-Z][a-zA-Z0-9]*)\s*(.*)$", RegexOptions.IgnoreCase);

        // Regular expressions for parsing insert statements
        private static readonly Regex parseInsertRE = new Regex(@"^insert\s+into\s+(?:" + identifierRE + @"\s*\.\s*)*" +
                                                               identifierRE + @"\s*\(\s*((?:" + identifierRE + @"\s*,\s*)*" + identifierRE + @")\s*\)\s+values\s+" +
                                                               @"\(((?:(?:[^\)])|(?:\([^\)]*\)))*)\)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Walks a comma-separated column list one identifier per match, with the identifier in
        /// group 1 and the separator or end of text consumed after it; for the list a, "b c", [d]
        /// successive NextMatch calls yield a, "b c" and [d].
        /// </summary>
        private static readonly Regex findIdentifier = new Regex("(" + identifierRE + @")(?:(?:\s*,\s*)|$)", RegexOptions.Singleline);
        /// <summary>
        /// Walks a VALUES list the same way, one value expression per match in group 1, so "?, ?,
        /// 5" yields ?, ? and 5; GetInsertCommand advances it in step with findIdentifier so the
        /// nth value stays paired with the nth column.
        /// </summary>
        private static readonly Regex findParameter = new Regex(@"((?:(?:[^,])|(?:\((?:[^\)]*)\)))+)(?:(?:\s*,\s*)|$)", RegexOptions.Singleline);

        /// <summary>
        /// Number format for locale-independent output in ValueToSQLLiteral; it is taken from
        /// en-US, so the decimal separator is a period and the group separator a comma.
        /// </summary>
        private static NumberFormatInfo invariantNumberLocale = new CultureInfo("en-US").NumberFormat;
        /// <summary>
        /// Number format of the culture that is current when the type is first initialized, used by
        /// ValueToSQLLiteral when useCurrentLocale is true; later changes to
        /// CultureInfo.CurrentCulture do not reach it.
        /// </summary>
        private static NumberFormatInfo localNumberLocal = CultureInfo.CurrentCulture.NumberFormat;

        /// <summary>
        /// Null until a non-empty value other than "*" is assigned through LastSchema;
        /// CheckRestartConnectionException reapplies the schema with ChangeSchema after reopening a
        /// lost connection.
        /// </summary>
        private string lastSchema; // used for temporarily changing the users schema in oracle

        /// <summary>
        /// Exposed read-only through AlreadyImported; only derived classes can change it.
        /// </summary>
        protected long alreadyImported;

        /// <summary>
        /// Used by CreateTableColumn to strip comment text out of column names reported by the
        /// reader.
        /// </summary>
        private static Regex stripComment = new Regex(@"[\n\s]*(\/\*.*\*\\/)|(--[^\n]*\n?)[\n\s]*", RegexOptions.Singleline);

        /// <summary>
        /// Created on first read of ExtendedProperties; IsItVertica looks up the "OdbcDbType" key
        /// in it.
        /// </summary>
        private Dictionary<string, string> extendedProperties;

        /// <summary>
        /// Set for the duration of Connect(bool) so that a nested Connect call throws instead of
        /// allocating a second foreground connection.
        /// </summary>
        private bool connecting;
        /// <summary>
        /// Current transaction per physical connection, holding the transaction object and the time
        /// it was recorded; an entry lives from the moment a transaction is begun until a commit,
        /// rollback, ExecuteWithoutTransaction or close removes it. When both are needed, lock it
        /// after extraConnections.
        /// </summary>
        private Dictionary<IDbConnection, TransactionData> transactions;
        /// <summary>
        /// Main connection returned by Db() and for ConnectionType.ForeGround; Connected reports
        /// whether it exists, and Release and the watcher leave it alone.
        /// </summary>
        private IDbConnection foregroundConnection;
        /// <summary>
        /// Connection for ConnectionType.BackGround while separateBackgroundConnection is true;
        /// taken from the pool or newly allocated on first use, and pushed back into the pool when
        /// separate background connections are switched off.
        /// </summary>
        private IDbConnection backgroundConnection;
        /// <summary>
        /// Pool of idle connections handed out by FindLongConnection; Release and the
        /// SeparateBackgroundConnection setter insert at index 0, so the most recently returned
        /// connection is looked at first.
        /// </summary>
        private List<IDbConnection> extraConnections;
        /// <summary>
        /// Every physical connection made by AllocConnection and not yet closed through
        /// CloseConnection; ValidConnection, EnsureOpenConnection and FindDbConnection use it to
        /// decide whether a connection belongs to this object.
        /// </summary>
        private List<IDbConnection> allConnection;
        /// <summary>
        /// Set once a failed reopen has posted the lost-connection dialog, so further failures
        /// throw without posting another dialog until a reopen succeeds or the user chooses Try
        /// Again.
        /// </summary>
        private bool failedRestartConnection;
        /// <summary>
        /// Connections whose next detected loss must not reopen them;
        /// CheckRestartConnectionException removes the entry when it acts on it, so each
        /// suppression applies once.
        /// </summary>
        private List<IDbConnection> suppressRestartConnections;
        /// <summary>
        /// Per-connection auto-commit settings that win over AutoCommit; created on demand by
        /// SetConnectionAutoCommit, guarded by lock(this), and set back to null when Release
        /// removes the last entry.
        /// </summary>
        private Dictionary<IDbConnection, bool> autoCommitOverride;
        /// <summary>
        /// Commands currently executing, grouped by connection; a connection's key is removed as
        /// soon as its list is empty, so Active, ConnectionBusy and Hint only need to test for the
        /// key.
        /// </summary>
        private Dictionary<IDbConnection, List<DBCommand>> runningQueries;
        /// <summary>
        /// Statements run, in order, on every connection that OpenConnection opens or reopens;
        /// guarded by its SyncRoot, and AddStartupSql skips duplicates.
        /// </summary>
        private StringCollection startupSql;

        private Provider provider;
        /// <summary>
        /// Server version read through DatabaseVersion whenever the foreground connection is
        /// created; Version returns it.
        /// </summary>
        private DatabaseVersion version;

        /// <summary>
        /// Per-instance identifier from a static counter, so the first Connection created in the
        /// process gets "1", the next "2", and so on.
        /// </summary>
        private string uniqueID = "" + (uniqueIDIncrement += 1);
        private bool isDisposed;
        /// <summary>
        /// Starts from the global setting; while false, ConnectionType.BackGround requests are
        /// served by the foreground connection.
        /// </summary>
        private bool separateBackgroundConnection = Global.Settings.BackgroundConnectionsInSeparateConnection;
        private StringCollection sqlCategory = new StringCollection();
        /// <summary>
        /// Shared connection settings; AutoCommit, Name, Description, the notification flag and the
        /// options XML are all read and written through it.
        /// </summary>
        private Quest.Toad.ConnectionManager.ConnectMediator connectMediator;
        /// <summary>
        /// Reset to null at the start of each Connect; Importer returns it.
        /// </summary>
        private ConnectionImporter connectionImporter;

        // 'Fully' disconnected state, so a re-drop on the retrieval dialog does not reconnect needlessly.
        private bool disconnected;

        /// <summary>
        /// True from a successful Connect until ForceClose or a failed Connect; Db refuses to hand
        /// out connections while it is false, and EnsureOpenConnection picks its exception type
        /// from it.
        /// </summary>
        private bool open;

        /// <summary>
        /// Path text produced by the provider for these settings, exposed as TypeTrlPath; a
        /// read-only parser over it is made once in the constructor.
        /// </summary>
        private readonly string baseTrl;
        private readonly TrlReadOnlyParser baseTrlParser;

        private static int uniqueIDIncrement = 0;

        /// <summary>
        /// Cached connect string; null means ConnectString rebuilds it from the provider on the
        /// next read.
        /// </summary>
        private string connectString;
        /// <summary>
        /// Cache from a CLR type to its public static Parse(string) method or string constructor,
        /// with null results cached too; filled by GetCustomParseSupport.
        /// </summary>
        private Hashtable parseSupport = new Hashtable();
        private List<ActualPlanData> planDatalist = new List<ActualPlanData>();
        /// <summary>
        /// UTC time of the last successful Connect; Hint shows it in local time.
        /// </summary>
        private DateTime timestamp;
        /// <summary>
        /// Local time of the last allocation, command start, commit, rollback or close; the watcher
        /// thread closes the whole connection when it is older than the idle timeout setting.
        /// </summary>
        private DateTime lastUsed;
        /// <summary>
        /// Low-priority background thread running CheckOpenTransactions, started by the first
        /// OpenConnection when transactions are supported; ForceClose sets it to null, which
        /// together with stopTransactionThread ends the loop.
        /// </summary>
        private System.Threading.Thread transactionThread;
        /// <summary>
        /// Signalled by ForceClose to wake and stop the watcher, which resets it before returning
        /// so a later watcher does not stop at once.
        /// </summary>
        private System.Threading.ManualResetEvent stopTransactionThread;

        /// <summary>
        /// The index to an image in image collection for an object of this connection type
        /// </summary>
        private int imageIndex;

        /// <summary>
        /// The index to an overlay image in image collection for an object in this connection type
        /// </summary>
        private int imageOverlayIndex;
        private bool useUnChunkParser;
        /// <summary>
        /// If this is true it will create a transaction whenever there is a command executed even if the connection has auto commit to true.
        /// </summary>
        private bool forceUsingTransaction;
        /// <summary>
        /// Created on the first call to GetVersionControlExtension and reused afterwards.
        /// </summary>
        private IVersionControlExtension versionControlExtension;
        #endregion

        #region Private Class Functions

        /// <summary>
        /// Localized messages for the trace log, status bar and dialogs; in the trace formats {0}
        /// is the provider's connection-ID label and {1} the value from ConnectionIdentifier, with
        /// {2} holding the elapsed open time or the parameter text where present.
        /// </summary>
        private string CONNECTION_NEW = Global.GetString(typeof(Connection), "Opened new connection with {0} {1} ({2})");
        private string CONNECTION_LOST_AND_REOPENED = Global.GetString(typeof(Connection), "Connection to database lost and successfully reopened.");
        private string CONNECTION_LOST_AND_REOPENED_ASK = Global.GetString(typeof(Connection), "{0}\nDo you wish to execute the last command again?");
        private string CONNECTION_LOST_AND_ERROR = Global.GetString(typeof(Connection), "Error trying to reestablish lost connection");
        private string CONNECTION_CLOSED = Global.GetString(typeof(Connection), "Closed connection with {0} {1}");
        private string CONNECTION_EXECUTED = Global.GetString(typeof(Connection), "Executed on {0} {1}: {2}");
        private string CONNECTION_EXPLICIT_COMMIT = Global.GetString(typeof(Connection), "Explicit commit on {0} {1}");
        private string CONNECTION_EXPLICIT_ROLLBACK = Global.GetString(typeof(Connection), "Explicit rollback on {0} {1}");
        private string CONNECTION_COMMIT = Global.GetString(typeof(Connection), "Commit on {0} {1}");
        private string CONNECTION_ROLLBACK = Global.GetString(typeof(Connection), "Rollback on {0} {1}");
        private string CONNECTION_COMMAND_NOT_ALLOWED = Global.GetString(typeof(Connection), "This command is not allowed in read only mode");
        private string CONNECTION_FILENAME_NOT_FOUND = Global.GetString(typeof(Connection), "{0} was not found.");
        private string CONNECTION_FILE_NOT_FOUND = Global.GetString(typeof(Connection), "File Not Found");
        private string CONNECTION_ERROR_EXEC_STARTUP = Global.GetString(typeof(Connection), "Error executing startup script");
        private string CONNECTION_INVALID_TYPE = Global.GetString(typeof(Connection), "Invalid connection type supplied ({0})");
        /// <summary>
        /// Shown instead of CONNECTION_LOST_AND_ERROR when an Oracle connection configured as
        /// direct cannot be reopened.
        /// </summary>
        private string CONNECTION_LOST_AND_ERROR_ORACLE = Global.GetString(typeof(Connection), "Error trying to reestablish lost connection.") + Global.GetString(typeof(Connection), "\r\nConsider installing and configuring an Oracle Instant client.") + Global.GetString(typeof(Connection), "\r\nInstalling an Oracle client offers significant improvements in performance and scalability.\r\n");
        private string CONNECTION_ERROR_POLL = Global.GetString(typeof(Connection), "No response received when polling connection");
        
        /// <summary>
		/// Creates a new connection object
		/// </summary>
		/// <param name="connectionProvider">The provider of connections for this connection object</param>
		/// <param name="mediator">Encapsulated connection information - e.g. user name password etc.</param>
		protected Connection(Provider connectionProvider, Quest.Toad.ConnectionManager.ConnectMediator mediator) {
			// The provider must be stored first, because the image indexes and the base path text
			// are read from it; the path text also needs the mediator, which is stored just before
			// it.
			provider = connectionProvider;
            ImageIndex = provider.ImageIndex;
            ImageOverlayIndex = provider.ImageOverlayIndex;
            connectMediator = mediator;
			baseTrl = provider.Trl(connectMediator);
			baseTrlParser = new TrlReadOnlyParser(baseTrl);
			// Every shared collection is created here and never reassigned, so all locks taken on
			// them elsewhere refer to the same objects for the life of the instance.
			extraConnections = new List<IDbConnection>();
			allConnection = new List<IDbConnection>();
			suppressRestartConnections = new List<IDbConnection>();
			transactions = new Dictionary<IDbConnection, TransactionData>();
			runningQueries = new Dictionary<IDbConnection, List<DBCommand>>();
			startupSql = new StringCollection();

            // create here, so disconnected drop works after app re-start.
            disconnected = true;
            // Created unsignalled; ForceClose sets it and CheckOpenTransactions waits on it once
            // per second.
            stopTransactionThread = new System.Threading.ManualResetEvent(false);
		}
		#endregion

		#region Virtual Functions
		/// <summary>
		/// Tells the connection to return a parser for the TYPE TRL
		/// </summary>
		public abstract ITrl TypeTrl { get; }

		/// <summary>
		/// Tells the connection to return a parser for the TYPE TRL
		/// </summary>
		public abstract ITrl SchemaTrl { get; }

		/// <summary>
		/// Tells the connection to return a parser of the appropriate type for this connection
		/// </summary>
		public abstract IParser Parser { get; }

		/// <summary>
		/// Tells the connection to return the statement terminator
		/// </summary>
		public abstract string StatementTerminator { get; set; }

		public abstract bool BatchSupported { get; }

		public abstract string BatchTerminator { get; set; }

		/// <summary>
		/// Identifier of one physical connection for trace entries and Hint; Hint accepts a null
		/// result and then shows only the label.
		/// </summary>
		public abstract string ConnectionIdentifier(IDbConnection dbConnection);

		/// <summary>
		/// Creates the provider's data adapter; each Adapter overload wraps a new one in a
		/// ToadDataAdapter.
		/// </summary>
		protected abstract DbDataAdapter Adapter();

		public abstract IDataParameter CreateParameter(string datatype, string other);

		public abstract void AssignParameterType(IDataParameter parameter, string datatype, string other);

		public abstract string[] GetDataTypeNames();

		public abstract string GetDataTypeName(IDataParameter parameter);

		public abstract string GetOtherInformation(IDataParameter parameter);

		/// <summary>
		/// Creates the provider's command builder for an adapter; AttachCommandBuilder stores the
		/// result, and GetInsertCommand passes it on to GetFullInsertCommand.
		/// </summary>
		protected abstract object CommandBuilder(IDbDataAdapter adapter);

		public abstract string GetSimpleStringDatatype(int size);

		/// <summary>
		/// Supplies an INSERT over all columns when the adapter has no InsertCommand;
		/// GetInsertCommand then trims it to the fields being inserted.
		/// </summary>
		protected abstract IDbCommand GetFullInsertCommand(object commandBuilder);

		public abstract IDbCommand GetUpdateCommand(DataTable table, object commandBuilder);

		public abstract IDbCommand GetDeleteCommand(DataTable table, object commandBuilder);

		public abstract bool IsODBCDriverInstalled();

		public abstract string GetODBCString(string schema, IncludePasswordEnum includePassword);

		public abstract string GetODBCStringForTeamServer(List<string> availableOdbcDrivers, Quest.Toad.ConnectionManager.ConnectMediator teamServerConMed, string schema, IncludePasswordEnum includePassword);

		/// <summary>
		/// Called by Connect and by Db when it has to allocate the foreground connection, after
		/// open and disconnected have already been updated.
		/// </summary>
		protected abstract DatabaseVersion DatabaseVersion();

		/// <summary>
		/// Creates an unopened provider connection; AllocConnection is its caller, and it opens and
		/// registers the result.
		/// </summary>
		protected abstract IDbConnection CreateConnection();

		public abstract IDataParameter CloneParameter(IDataParameter parameter);

		public abstract string ExplainPlanColDefs { get; }

		public abstract string ExplainPlanMetaData { get; }

		public abstract string GenerateExplainPlan(string aSql, string currentSchema, object[] parameters);

		public abstract void SaveExplainPlan(string FileName);

		public abstract void LoadExplainPlan(string plan);

		public abstract string ExplainPlan { get; }

		public abstract DataTable ExplainPlanDataSet { get; }

		/// <summary>
		/// Default feature set, rebuilt on every read; the last argument makes the connection
		/// read-only when the application or the security provider says so. SpecialExecute,
		/// PrepareQuery, OpenConnection, ConnectionBusy and SyncObject all consult it.
		/// </summary>
		public virtual ConnectionCapabilities Capabilities {
			get {
				return
					new ConnectionCapabilities(true, false, false, true, true, false, false, false, true, false, false, true, DefaultReadOnly());
			}
		}

        /// <summary>
        /// True when the whole application is read-only or the security check for the custom
        /// ReadOnlyDatabase permission fails for this connection.
        /// </summary>
        protected bool DefaultReadOnly()
        {
            return Quest.Toad.Map.MapValidation.IsAppReadOnly() ||  !Quest.Toad.Security.SecurityProviders.CheckSecurity(this,  "Custom","ReadOnlyDatabase");
        }

		/// <summary>
		/// Resolved on each read from the scheme named by the type path's parser; GetInsertCommand
		/// uses it to unquote column names.
		/// </summary>
		public virtual TrlScheme Scheme {
			get {
				return TrlScheme.SchemeHandler(TypeTrl.Parser.Scheme);
			}
		}

		ITrlScheme IConnection.Scheme {
			get {
				return Scheme;
			}
		}

		/// <summary>
		/// Returns the Provider for this connection
		/// </summary>
		public Provider Provider {
			get {
				return provider;
			}
		}

		IProvider IConnection.Provider {
			get {
				return provider;
			}
		}

		/// <summary>
		/// Returns an object that will allow importation of a table into the connection
		/// </summary>
		public virtual ConnectionImporter Importer {
			get {
				return connectionImporter;
			}
		}

		/// <summary>
		/// UTC time at which Connect created the foreground connection.
		/// </summary>
		public DateTime Timestamp {
			get {
				return timestamp;
			}
		}

		/// <summary>
		/// Set to true by ForceAttachTransaction when it has to begin a transaction; nothing in
		/// this class sets it back to false.
		/// </summary>
		public bool ForceUsingTransaction {
			get {
				return forceUsingTransaction;
			}
			set {
				forceUsingTransaction = value;
			}
		}

		/// <summary>
		/// Defaults to the user name from the settings; SpecifiedDefault and LastSchema fall back
		/// on it.
		/// </summary>
		public virtual string DefaultSchema {
			get {
				return this.ConnectOptions.UserName;
			}
		}

		public virtual bool SpecifiedDefault {
			get {
				return !string.IsNullOrEmpty(this.DefaultSchema);
			}
		}

		/// <summary>
		/// Reads the last schema switched to, or DefaultSchema until one has been set. Writes of
		/// null, the empty string or "*" are ignored, so setting "HR" and then "*" leaves "HR", and
		/// the setter cannot return it to null.
		/// </summary>
		public string LastSchema {
			get {
                if (lastSchema == null)
                {
                    return this.DefaultSchema;
                }
                else
                {
                    return lastSchema;
                }                
			}
			set {
				if (value != "*" && !string.IsNullOrEmpty(value)) {
					this.lastSchema = value;
				}
			}
		}

		/// <summary>
		/// True once LastSchema has accepted a value, which LastSchema alone cannot show because it
		/// falls back to DefaultSchema.
		/// </summary>
		public bool HasLastSchema {
			get {
				return this.lastSchema != null;
			}
		}

		/// <summary>
		/// True while any connection has at least one command registered by StartExecutingCommand.
		/// </summary>
		public bool Active {
			get {
				lock(runningQueries) {
					return runningQueries.Count > 0;
				}
			}
		}

		/// <summary>
		/// Built lazily from the provider and the settings; assigning null makes the next read
		/// rebuild it.
		/// </summary>
		protected string ConnectString {
			get {
				if (connectString == null) {
					connectString = provider.ConnectString(connectMediator);
				}
				return connectString;
			}
			set {
				connectString = value;
			}
		}

		public Quest.Toad.ConnectionManager.ConnectMediator ConnectOptions {
			get {
				return connectMediator;
			}
		}

		IConnectMediator IConnection.ConnectOptions {
			get {
				return connectMediator;
			}
		}

		/// <summary>
		/// Connection-wide auto-commit flag stored in the shared settings; AutoCommitEnabled uses
		/// it for any connection without an override from SetConnectionAutoCommit.
		/// </summary>
		public bool AutoCommit {
			get {
				return connectMediator.AutoCommit;
			}
			set {
				connectMediator.AutoCommit = value;
			}
		}
		
		public string Name {
			get {
				return connectMediator.Name;
			}
		}

		public virtual string Description {
			get {
				return connectMediator.DescriptionLong;
			}
		}

		public override string ToString() {
			return this.Description;
		}

		public Dictionary<string, string> ExtendedProperties {
			get {
				if(this.extendedProperties == null) {
					this.extendedProperties = new Dictionary<string, string>();
				}
				return this.extendedProperties;
			}
		}

		/// <summary>
		/// Builds the tooltip line by line: description, optional category, database type, server
		/// version, connect time and how many pooled connections are running commands. With
		/// ExtendedConnectionHint set it adds one line per physical connection with its identifier
		/// and status.
		/// </summary>
		public virtual string Hint {
			get {
				StringBuilder hint = new StringBuilder();
				hint.Append(Description);
				hint.Append('\n');
				if (this.ConnectOptions.Category != null) {
					hint.Append(Global.GetString(typeof(Connection), "Category: {0}", this.ConnectOptions.Category.Name));
					hint.Append('\n');
				}
				hint.Append(Global.GetString(typeof(Connection), "{0} database", provider.DisplayName));
				hint.Append('\n');
				hint.Append(Global.GetString(typeof(Connection), "Server version {0}", ServerDescription));
				hint.Append('\n');
				hint.Append(Global.GetString(typeof(Connection), "Connected since {0}", this.timestamp.ToLocalTime()));
				hint.Append('\n');
				// runningQueries is held for the whole per-connection listing, and
				// extraConnections and then transactions are taken inside it, in that order.
				Lock.Acquire(runningQueries);
				try 
                {
					IDbConnection[] allCurrent = GetOpenConnections();
					int total = allCurrent.Length;
					// Counts connections with running commands, not commands: with 5 connections
					// of which 2 are busy the line reads "2 of 5 connections in pool active".
					int running = runningQueries.Count;
					if (total == 1) {
						hint.Append(Global.GetString(typeof(Connection), "{0} of 1 connection in pool active", running));
					} else {
						hint.Append(Global.GetString(typeof(Connection), "{0} of {1} connections in pool active", running, total));
					}
					if (Global.Settings.ExtendedConnectionHint) {
						foreach (IDbConnection conn in allCurrent) {
							string dummy;
							if (runningQueries.ContainsKey(conn)) {
								dummy = null;
								int index = 1;
								// A single running command is shown as its bare text; from the
								// second one on the text becomes a numbered list with one command
								// per line.
								foreach (DBCommand c in runningQueries[conn]) {
									switch (index) {
										case 1:
											dummy = c.CommandText;
											break;
										case 2:
											dummy = Global.GetString(typeof(Connection), "\n1. {0}\n2. {1}", dummy, c.CommandText);
											break;
										default:
											dummy += Global.GetString(typeof(Connection), "\n{0}. {1}", index, c.CommandText);
											break;
									}
									index += 1;
								}
							} else {
                                // An idle connection is reported as unused when it is the
                                // foreground connection, as open transaction or unused when it
                                // sits in the pool with or without a transaction, and as reserved
                                // otherwise, which covers the background connection and
                                // connections handed out by Db.
                                bool extraConnectionsLocked;
								if (conn == foregroundConnection) {
									dummy = Global.GetString(typeof(Connection), "unused");
								} else {
                                    extraConnectionsLocked = false;
                                    try
                                    {
                                        extraConnectionsLocked = false;
                                        Monitor.Enter(extraConnections, ref extraConnectionsLocked);
                                        if (extraConnections.Contains(conn))
                                        {
                                            bool transactionsLocked = false;
                                            try
                                            {
                                                transactionsLocked = false;
                                                Monitor.Enter(transactions, ref transactionsLocked);
                                                if (transactions.ContainsKey(conn))
                                                {
                                                    dummy = Global.GetString(typeof(Connection), "open transaction");
                                                }
                                                else
                                                {
                                                    dummy = Global.GetString(typeof(Connection), "unused");
                                                }
                                            }
                                            finally
                                            {
                                                if (transactionsLocked)
                                                {
                                                    Monitor.Exit(transactions);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            dummy = Global.GetString(typeof(Connection), "reserved");
                                        }
                                    }
                                    finally
                                    {
                                        if (extraConnectionsLocked)
                                        {
                                            Monitor.Exit(extraConnections);
                                        }
                                    }						
								}
							}
							// The identifier may be null, in which case only the label precedes
							// the status.
							string id = ConnectionIdentifier(conn);
							hint.Append("\n");
							if (id != null) {
								hint.Append(Global.GetString(typeof(Connection), "{0} {1}: {2}", Provider.ConnectionIDName, id, dummy));
							} else {
								hint.Append(Global.GetString(typeof(Connection), "{0}: {1}", Provider.ConnectionIDName, dummy));
							}
						}
					}
				} finally {
					Lock.Release(runningQueries);
				}
				return hint.ToString();
			}
		}
        public virtual bool UseUnChunkParser
        {
            get { return this.useUnChunkParser; }
            set { this.useUnChunkParser = value; }
        }
		public virtual string Type {
			get {
				return provider.Type;
			}
		}

		public virtual string SqlType {
			get {
				return this.Type;
			}
		}

		/// <summary>
		/// Set by Connect and cleared by ForceClose or a failed Connect.
		/// </summary>
		public bool Open {
			get {
				return open;
			}
		}

		public bool IsDisposed {
			get {
				return isDisposed;
			}
		}

		/// <summary>
		/// True while a foreground connection object exists; its state is not checked.
		/// </summary>
		public bool Connected {
			get {
				return foregroundConnection != null;
			}
		}

		/// <summary>
		/// Returns information about the database server connected.
		/// Runs a query so will wait for read transactions to complete, but given it is a query, it
		/// should be quick.
		/// </summary>
		public DatabaseVersion Version {
			// Connects on demand when no version is known, there is no foreground connection and
			// the object is not in the fully disconnected state; otherwise it returns the cached
			// value, which may be null.
			get {
				if (this.version == null && foregroundConnection == null && !this.disconnected) {
					this.Connect();
				}
				return this.version;
			}
		}

		/// <summary>
		/// Return a string advertising the server version
		/// </summary>
		public virtual string ServerDescription {
			get {
				// Version is read only while open, so a closed connection shows "Unknown" without
				// triggering a connect.
				DatabaseVersion ver = Open ? Version : null;
				if (ver == null) {
					return Global.GetString(typeof(Connection), "Unknown");
				} else {
					return ver.ToString();
				}
			}
		}

		public virtual string ClientVersion {
			get {
				return string.Empty;
			}
		}

		public virtual string SupportBundleInfo {
			get {
				return string.Empty;
			}
		}

		public virtual string DbType {
			get {
				return string.Empty;
			}
		}

		public virtual StringCollection SqlCategory {
			get {
				return this.sqlCategory;
			}
		}

		/// <summary>
		/// Switching to false while a background connection exists puts that connection at the
		/// front of the pool and forgets it, so later background requests go to the foreground
		/// connection.
		/// </summary>
		public bool SeparateBackgroundConnection {
			get {
				return this.separateBackgroundConnection;
			}
			set {
				if (!value && backgroundConnection != null) {
					lock(extraConnections) {
						extraConnections.Insert(0, backgroundConnection);
					}
					this.backgroundConnection = null;
				}
				this.separateBackgroundConnection = value;
			}
		}

		public string UniqueID {
			get {
				return this.uniqueID;
			}
		}
		#endregion

		#region Static Functions

		/// <summary>
		/// Finds the Connection that allocated a physical connection by scanning a snapshot of the
		/// global list and each entry's allConnection under its lock; returns null when none owns
		/// it, for example once it has been closed.
		/// </summary>
		public static Connection FindDbConnection(IDbConnection dbConnection) {
			foreach (Connection c in Global.Connections.ToArray()) {
				bool lockTaken = false;
				try {
					lockTaken = false;
					Monitor.Enter(c.allConnection, ref lockTaken);
					foreach (IDbConnection cc in c.allConnection) {
						if (cc == dbConnection) {
							return c;
						}
					}
				} finally {
					if (lockTaken) {
						Monitor.Exit(c.allConnection);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a copy of every allocated connection taken under the lock, so callers can
		/// iterate while connections are added or closed; the entries' states are not checked.
		/// </summary>
		public IDbConnection[] GetOpenConnections() {
            bool lockTaken = false;
			try {
				lockTaken = false;
				Monitor.Enter(allConnection, ref lockTaken);
				IDbConnection[] connections = allConnection.ToArray();
				return connections;
			} finally {
				if (lockTaken) {
					Monitor.Exit(allConnection);
				}
			}
		}

		public virtual bool BatchDebugSupported {
			get {
				return false;
			}
		}
        #endregion
        #region External Execution Utility
        public virtual string ExternalExecutionCaption
        {
            get { return string.Empty; }
        }

        public virtual string ExternalExecutionCommand
        {
            get {return string.Empty;} 
        }

        public virtual string ExternalExecutionCommandParameters
        {
            get { return string.Empty; } 
        }
        #endregion
		#region Protected Virtual Functions

		protected virtual void OnAfterCommandCancel(IDbCommand command) {
		}

		/// <summary>
		/// Default loss test that ignores the exception: a Broken or Closed state counts as lost.
		/// Providers can override it to look at the error.
		/// </summary>
		protected virtual bool CheckConnectionLost(IDbConnection conn, Exception exc) {
			if (conn.State == ConnectionState.Broken || (conn.State == ConnectionState.Closed)) {
				return true;
			}
			return false;
		}
		#endregion
        #region EditorTabPage Virtual Functions
        /// <summary>
        ///  Returns the index to an image in image collection for an object of this connection type
        /// </summary>
        public int ImageIndex {
            get {
                return imageIndex;
            }
            set {
                imageIndex = value;
            }
        }

        /// <summary>
        ///  Returns the index to an overlay image in image collection for an object in this connection type
        /// </summary>
        public int ImageOverlayIndex {
            get {
                return imageOverlayIndex;
            }
            set{
                imageOverlayIndex = value;
            }
        }

        public DocumentForm ActiveDocument { get; set; }

        public virtual void CustomRepositoryItem(RepositoryItem item) {
        }

        public virtual RepositoryItem GetRepositoryItem(FastColumn type, PersistentRepository repository) {
            return null;
        }

        public virtual RepositoryItem GetRepositoryItem(Type type, PersistentRepository repository, bool isSpecialServerType) {
            return null;
        }

        public virtual RepositoryItem GetRepositoryItem(IDataParameter parameter, PersistentRepository repository) {
            return null;
        }

        /// <summary>
        /// Allows column type to be changed for grids
        /// Did not make this abstract to allow flexibility
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual Type ConvertTypeForGrid(Type type) {
            return type;
        }

        /// <summary>
        /// Allows column type to be changed for grids
        /// </summary>
        /// <param name="columnType"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public virtual Object ConvertObjectForGrid(Type columnType, Object newValue) {
            return newValue;
        }
        #endregion
        #region Operations

        public virtual string CurrentSchema(IDbConnection connection) {
            return null;
        }

		/// <summary>
		/// Cancels only when the command has a connection that is not Closed, Broken or Connecting,
		/// then runs the provider hook; the cancellation notification is sent in every case.
		/// </summary>
		public virtual void Cancel(DBCommand command) {
			// some combinations of drivers with sqlserver throw another exception if you don't check for null
			if (command.Connection != null && command.Connection.State != ConnectionState.Closed
				&& command.Connection.State != ConnectionState.Broken && command.Connection.State != ConnectionState.Connecting) {
				command.Cancel();
				OnAfterCommandCancel(command);
			}
			NotificationManager.ADOCommandCancelled(this, this, command);
		}

		/// <summary>
		/// Switches the current database with the provider's change-database statement while
		/// holding the connection's sync object. If the statement fails and
		/// CheckRestartConnectionException reopens the connection, it is run once more; any other
		/// failure is rethrown.
		/// </summary>
		public virtual void ChangeSchema(IDbConnection conn, string database) {
			lock (this.SyncObject(conn)) {
				EnsureOpenConnection(conn, false);
				IDbCommand comm = conn.CreateCommand();
				try {
					try {
						if (Capabilities.CommandTimeout) {
							if (Global.Settings.CommandTimeout > 0) {
								comm.CommandTimeout = Global.Settings.CommandTimeout;
							} else {
								// 14 days in seconds, 1,209,600, used when the command timeout
								// setting is zero or negative.
								comm.CommandTimeout = 14*24*3600; // treated as never timing out
							}
						}
						comm.CommandText = string.Format(CommonSql.ChangeCurrentDatabase.String(this), database);
						AssignTransaction(comm);
						comm.ExecuteNonQuery();
					} catch (Exception ex) {
						if (CheckRestartConnectionException(false, ex, conn)) {
							// The transaction is attached again before the retry because reopening
							// the connection began a new one.
							AssignTransaction(comm);
							comm.ExecuteNonQuery();
						} else {
							throw;
						}
					}
				} finally {
					comm.Dispose();
				}
			}
		}

		/// <summary>
		/// Makes sure the command's connection is open with a recorded transaction and attaches it.
		/// If no entry is found under the lock a transaction is begun and recorded here; the
		/// command's Transaction is only assigned when it differs.
		/// </summary>
		public void EnsureTransaction(IDbCommand command) {
			IDbConnection conn = command.Connection;
			EnsureOpenConnection(conn, true);
			object tran;
			lock(transactions) {
				if (transactions.ContainsKey(conn)) {
					tran = transactions[conn].Transaction;
				} else {
					tran = BeginTransaction(conn);
					transactions[conn] = new TransactionData(tran);
				}
				IDbTransaction trans = tran as IDbTransaction;
				if (trans != null && trans != command.Transaction) {
					command.Transaction = trans;
				}
			}
		}
		//Do the same as above, but set forceUsingTransaction to true if none exist
		public void ForceAttachTransaction(IDbCommand command) {
			// Like EnsureTransaction, but a recorded entry whose transaction is null also counts
			// as missing, in which case ForceUsingTransaction is set and a real transaction begun.
			IDbConnection conn = command.Connection;
			EnsureOpenConnection(conn, true);
			object tran;
			lock(transactions) {
				tran = null;
				if (transactions.ContainsKey(conn)) {
					tran = transactions[conn].Transaction;
				} 
				if(tran == null){
					forceUsingTransaction = true;
					tran = BeginTransaction(conn);
					transactions[conn] = new TransactionData(tran);
				}
				IDbTransaction trans = tran as IDbTransaction;
				if (trans != null && trans != command.Transaction) {
					command.Transaction = trans;
				}
			}
		}

		/// <summary>
		/// Attaches only a transaction already recorded for the command's connection; it never
		/// begins one, so without an entry the command's Transaction is left as it was.
		/// </summary>
		private void AssignTransaction(IDbCommand command) {
			lock(transactions) {
				IDbConnection conn = command.Connection;
				if (transactions.ContainsKey(conn)) {
					IDbTransaction tran = transactions[conn].Transaction as IDbTransaction;
					if (tran != null) {
						command.Transaction = tran;
					}
				}
			}
		}

		/// <summary>
		/// Runs the pre-execute steps for one parsed chunk. The pre-process handler may change
		/// Processing, and DoBeforeExecute runs unless it became Ignore or ReParse. Only
		/// PassThrough chunks go further: a script-extension comment calls its function, comment
		/// and end-of-statement chunks become Ignore, and others become ReParse with the new text
		/// in Result when PrepareSqlText changes them. On a read-only connection a chunk still in
		/// PassThrough that is not a query, explain, trace, debug, flashback or connection change
		/// is rejected with a DatabaseException.
		/// </summary>
		public virtual void SpecialExecute(SpecialExecuteContext context) {
			context.CallPreProcessHandler();
			if (context.Processing != SpecialExecuteContext.SpecialExecuteProcessing.Ignore && context.Processing != SpecialExecuteContext.SpecialExecuteProcessing.ReParse) {
				context.DoBeforeExecute();
			}
			if (context.Processing != SpecialExecuteContext.SpecialExecuteProcessing.PassThrough) {
				return;
			}
			// A script function may change Processing, so the checks below test it again.
			Match match = findToadExt.Match(context.Sql);
			if (match.Success) {
				ScriptFunction.Call(match.Groups[2].Value, match.Groups[3].Value, context);
			}
			if (context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.PassThrough) {
				switch (context.Chunk.ChunkType) {
					case ChunkTypes.Comment:
					case ChunkTypes.SqlPlusComment:
					case ChunkTypes.CustomTagComment:
					case ChunkTypes.EndOfStatement:
						context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Ignore;
						break;
					default:
						string newText = PrepareSqlText(context.Sql, context.Chunk.ChunkType);
						if (newText != context.Sql) {
							context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.ReParse;
							context.Result = newText;
						}
						break;
				}
			}

			if (this.ExecutionReadOnly && context.Processing == SpecialExecuteContext.SpecialExecuteProcessing.PassThrough) {
				switch (context.Chunk.ChunkType) {
					case ChunkTypes.SelectStatement:
					case ChunkTypes.Comment:
					case ChunkTypes.ExplainPlan:
					case ChunkTypes.AutoTrace:
					case ChunkTypes.PlSqlDebug:
					case ChunkTypes.ChangeConnection:
					case ChunkTypes.FlashBackStatement:
					case ChunkTypes.EndOfStatement:
						break;
					default:
						throw new DatabaseException(CONNECTION_COMMAND_NOT_ALLOWED, this);
				}
			}
		}
        /// <summary>
        /// Read-only status used by SpecialExecute; providers can override it to differ from
        /// Capabilities.ReadOnly.
        /// </summary>
        protected virtual bool ExecutionReadOnly
        {
            get {
                return this.Capabilities.ReadOnly;
            }
        }
		#endregion

		#region Public Functions

		/// <summary>
		/// Copies the connection's running commands under the lock and cancels them after releasing
		/// it, so driver calls are not made while runningQueries is held; the entries stay until
		/// the commands finish.
		/// </summary>
		public void Cancel(IDbConnection dbconnection) {
			List<DBCommand> running = new List<DBCommand>();
			lock(runningQueries) {
				if (runningQueries.ContainsKey(dbconnection)) {
					foreach (DBCommand command in runningQueries[dbconnection]) {
						running.Add(command);
					}
				}
			}
			foreach (DBCommand command in running) {
				Cancel(command);
			}
		}

		/// <summary>
		/// Cancels every running command on every connection; unlike the per-connection overload it
		/// clears runningQueries first, so Active reads false as soon as it returns.
		/// </summary>
		public void Cancel() {
			List<DBCommand> running = new List<DBCommand>();
			lock(runningQueries) {
				foreach (List<DBCommand> lc in runningQueries.Values) {
					foreach (DBCommand command in lc) {
						running.Add(command);
					}
				}
				runningQueries.Clear();
			}
			foreach (DBCommand command in running) {
				Cancel(command);
			}
		}

		/// <summary>
		/// Adds a statement to run on each connection opened from now on; an identical string
		/// already present is not added again, and connections already open are not affected.
		/// </summary>
		public void AddStartupSql(string sql) {
			lock(startupSql.SyncRoot) {
				if (!startupSql.Contains(sql)) {
					startupSql.Add(sql);
				}
			}
		}

		public void RemoveStartupSql(string sql) {
			lock (startupSql.SyncRoot) {
				startupSql.Remove(sql);
			}
		}

		/// <summary>
		/// Reads a script file, splits it with the provider's parser and adds each statement chunk
		/// as startup SQL, trimmed and without one trailing semicolon, so "SET x = 1;" is stored as
		/// "SET x = 1". Comment and end-of-statement chunks are skipped. A file that does not exist
		/// gives false without an error; any other failure is reported and also gives false.
		/// </summary>
		public bool AddStartupScript(string filename) {
			bool rtnValue = false;
			try
			{
				FileInfo file = new FileInfo(filename);
				if (file.Exists)
				{
					using (FileStream stream = file.OpenRead())
					using (StreamReader reader = new StreamReader(stream))
					{
						string sql = reader.ReadToEnd();
						reader.Close();
						foreach (IParserChunk chunk in this.Parser.Chunks(sql))
						{
							if (chunk.ChunkType != ChunkTypes.Comment && chunk.ChunkType != ChunkTypes.SqlPlusComment && chunk.ChunkType != ChunkTypes.CustomTagComment && chunk.ChunkType != ChunkTypes.EndOfStatement)
							{
								string text = chunk.Text.Trim();
								if (text.EndsWith(";"))
								{
									text = text.Substring(0, text.Length - 1);
								}
								this.AddStartupSql(text);
							}
							chunk.Dispose();
						}
						rtnValue = true;
					}
				}                
			}
			catch (Exception ex)
			{
				NotificationManager.Exception(this, ex);
				rtnValue = false;
			}
			return rtnValue;
		}

		public virtual IEnumerable GetCodeCompletionItems(StringCollection tokens) {
			return null;
		}

		#endregion

		#region Connect/Disconnect

		/// <summary>
		/// Connects using the notification flag from the settings.
		/// </summary>
		public void Connect() {
			Connect(this.connectMediator.Notification);
		}

		/// <summary>
		/// Creates the foreground connection if there is none; calling it again while connected
		/// only clears the importer. On failure it logs, closes a foreground connection that was
		/// already made and rethrows, and the connecting guard is cleared in every case.
		/// </summary>
		internal void Connect(bool notify) {
			if (this.connecting) {
				throw new BaseException("Internal error, called connect recursively");
			}
			connecting = true;
			try {
				try {
					connectionImporter = null;
					if (foregroundConnection == null) {
						DoBeforeConnect();
						foregroundConnection = AllocConnection();
						timestamp = DateTime.UtcNow;
						// open and disconnected are set before DatabaseVersion and DoAfterConnect,
						// because Db throws while open is false and calls Connect while
						// disconnected is true, and a nested Connect throws.
						open = true;
                        disconnected = false;
						version = DatabaseVersion();
						DoAfterConnect();
						connectMediator.LastConnectionDate = timestamp;
						if (notify) {
							NotificationManager.ConnectionCreated(this, new ConnectionEventArgs(this));
						}
					}
				} catch {
					// Logged under a key built from the connection type, before the foreground
					// connection is closed.
					ActionInvoker.AppendLogEntry("FaledConnection." + this.Type, ServerDescription);
					if (foregroundConnection != null) {
						foregroundConnection.Close();
						foregroundConnection = null;
						open = false;
					}
					throw;
				}
			} finally {
				connecting = false;
			}
		}

		protected virtual void DoAfterConnect() {
		}

		protected virtual void DoBeforeConnect() {
		}

		/// <summary>
		/// True when a pooled connection, meaning one other than the foreground and background
		/// connections, is open and still has a recorded transaction.
		/// </summary>
		public bool CheckForTransactions() {
			lock(transactions) {
				foreach (KeyValuePair<IDbConnection, TransactionData> kv in new Quest.Toad.Util.Iterators.IterIsolate(transactions)) {
					if (kv.Key != foregroundConnection && kv.Key != backgroundConnection && kv.Key.State == ConnectionState.Open && HasExistingTransaction(kv.Key)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Statement kinds known not to return rows map to NoResults; every other kind is left
		/// Undetermined for callers or provider overrides to decide.
		/// </summary>
		public virtual QueryResultType ReturnsResultSet(IParserChunk chunk) {
			switch (chunk.ChunkType) {
				case ChunkTypes.DropStatement:
				case ChunkTypes.DeleteWhereStatement:
				case ChunkTypes.DescribeStatement:
				case ChunkTypes.InsertStatement:
				case ChunkTypes.SetStatement:
				case ChunkTypes.UpdateStatement:
				case ChunkTypes.ChangeConnection:
				case ChunkTypes.EndOfStatement:
					return QueryResultType.NoResults;
			}
			return QueryResultType.Undetermined;
        }

        /// <summary>
        /// Uses a caller-supplied connection, first making sure it is open with a transaction;
        /// release is false because the caller keeps the connection.
        /// </summary>
        public ProxyCommand CreateCommand(IDbConnection connection, string sql, params object[] parameter) {
            this.EnsureOpenConnection(connection, true);
            return PrepareQuery(connection, false, sql, parameter);
        }

        /// <summary>
        /// Uses the foreground connection, with release set to true.
        /// </summary>
        public ProxyCommand CreateCommand(string sql, params object[] parameter) {
            return PrepareQuery(this.Db(), true, sql, parameter);
        }

        #region IConnection Members

        IDbCommand IConnection.CreateCommand(IDbConnection connection, string sql, params object[] parameter) {
            return this.CreateCommand(connection, sql, parameter);
        }

        IDbCommand IConnection.CreateCommand(string sql, params object[] parameter) {
            return this.CreateCommand(sql, parameter);
        }

        #endregion

		/// <summary>
		/// Closes through the static check and only then drops the connection from allConnection;
		/// the order matters because the static method rejects connections no longer listed. The
		/// identifier is read first, while the connection is still open, for the trace entry.
		/// </summary>
		protected virtual void CloseConnection(IDbConnection connection) {
			string id = ConnectionIdentifier(connection);
			Connection.CloseConnection(this, connection);
			lock (allConnection) {
				allConnection.Remove(connection);
			}
			this.lastUsed = DateTime.Now;
			ConnectionTrace.AddEntry(this, connection, string.Format(CONNECTION_CLOSED, this.Provider.ConnectionIDName, id), null);
		}

		/// <summary>
		/// Throws ArgumentException for a connection this object did not allocate or has already
		/// closed, otherwise closes it while holding its sync object, serializing the close with
		/// other work on that object.
		/// </summary>
		protected static void CloseConnection(Connection connection, IDbConnection idbConnection) {
			if (!connection.ValidConnection(idbConnection)) {
				throw new ArgumentException(string.Format("IDbConnection: '{0}' is not valid for the current IConnection: '{1}'", idbConnection, connection));
			}
			object syncObject = connection.SyncObject(idbConnection);
			Lock.Acquire(syncObject);
			try {
				idbConnection.Close();
			} finally {
				Lock.Release(syncObject);
			}
		}

		/// <summary>
		/// Opens the connection if needed, then under the transactions lock starts the watcher
		/// thread once and begins a new transaction that replaces any recorded entry. It runs the
		/// startup statements in order on one command; the first failure stops the rest and is
		/// reported, not thrown. The first connection made, or a reopened foreground connection,
		/// gets SetupForegroundConnection, followed by a creation notification when notifications
		/// are on.
		/// </summary>
		protected virtual void OpenConnection(IDbConnection connection) {
			if (connection.State != ConnectionState.Open) {
				connection.Open();
			}
			bool supportTransactions = Capabilities.SupportTransactions;
			lock (transactions) {
				if (transactionThread == null) {
					if (supportTransactions) {
                        transactionThread = Plugin.CreateThread(new System.Threading.ThreadStart(this.CheckOpenTransactions));
						transactionThread.Priority = System.Threading.ThreadPriority.Lowest;
						transactionThread.IsBackground = true;
						transactionThread.Start();
					}
				}
				transactions[connection] = new TransactionData(this.BeginTransaction(connection));
			}
            lock (startupSql.SyncRoot)
            {
                IDbCommand dbCommand = connection.CreateCommand();
                if (this.Capabilities.CommandTimeout)
                {
                    if (Global.Settings.CommandTimeout > 0)
                    {
                        dbCommand.CommandTimeout = Global.Settings.CommandTimeout;
                    }
                    else
                    {
                        dbCommand.CommandTimeout = 14 * 24 * 3600; // treated as never timing out
                    }
                }
                // The startup statements run inside the transaction just begun.
                AssignTransaction(dbCommand);
                try
                {
                    foreach (string str in startupSql)
                    {
                        dbCommand.CommandText = str;
                        dbCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception exception)
                {
                    DatabaseException ex = new DatabaseException(CONNECTION_ERROR_EXEC_STARTUP, this, exception);
                    NotificationManager.Exception(this, ex);
                }
                dbCommand.Dispose();
            }
            // During Connect the foreground field is still null while AllocConnection opens the
            // first connection, which is how that connection gets the foreground setup.
            if ((connection == this.foregroundConnection) || (this.foregroundConnection == null))
            {
                this.SetupForegroundConnection(connection);
            }
            if (this.connectMediator.Notification)
            {
                NotificationManager.ADOConnectionCreated(this, this, connection);
            }
		}

		protected virtual void SetupForegroundConnection(IDbConnection connection) {
		}

		/// <summary>
		/// Does nothing when not open. Otherwise it sends the closed notification, rolls back and
		/// closes the foreground connection under the transactions lock, closes and clears the pool
		/// and the transaction map, marks the object closed and closes anything still in
		/// allConnection, such as the background connection or connections handed out. Errors from
		/// single closes are ignored. Without a foreground connection it only clears the
		/// disconnected state and notifies. In both cases it then ends the watcher thread.
		/// </summary>
		public virtual void ForceClose() {
			if (!open) {
				return;
			}
			if (connectMediator.Notification) {
				NotificationManager.ConnectionClosed(this, this);
			}
			if (foregroundConnection != null) {
				lock (transactions) {
					try {
						// Rollback, not commit: CommitRollback(false) undoes uncommitted work on
						// every connection it can lock, and needs the transactions lock held here
						// because it releases and retakes it.
						CommitRollback(false);
					} catch {
					}
					if (foregroundConnection != null) {
						try {
							this.CloseConnection(foregroundConnection);
						} catch {
						}
					}
					foregroundConnection = null;
				}
				lock (extraConnections) {
					foreach (IDbConnection conn in extraConnections) {
						if (connectMediator.Notification) {
							NotificationManager.ADOConnectionClosing(this, this, conn);
						}
						try {
							this.CloseConnection(conn);
						} catch {
						}
						if (connectMediator.Notification) {
							NotificationManager.ADOConnectionClosed(this, this, conn);
						}
					}
                    lock (transactions)
                    {
                        transactions.Clear();
                    }
                    extraConnections.Clear();
				}	
				open = false;
				lock (allConnection) {
					// CloseConnection removes each entry from allConnection while this loop runs;
					// the lock is re-entrant for the same thread, so the nested lock in
					// CloseConnection does not block.
					foreach (IDbConnection conn in new Quest.Toad.Util.Iterators.IterIsolate(allConnection)) {
						if (connectMediator.Notification) {
							NotificationManager.ADOConnectionClosing(this, this, conn);
						}
						try {
							this.CloseConnection(conn);
						} catch {
						}
						if (connectMediator.Notification) {
							NotificationManager.ADOConnectionClosed(this, this, conn);
						}
					}
				}
			} else if (this.disconnected){
                disconnected = false;
                if (connectMediator.Notification) {
                    NotificationManager.ConnectionClosed(this, this);
                }
            }
			// Clearing the thread field and setting the event both make the watcher's exit test
			// true at its next wake-up.
			if (this.stopTransactionThread != null) {
				this.transactionThread = null;
				this.stopTransactionThread.Set();
            }
		}

		/// <summary>
		/// When notifications are on, listeners may veto; it returns false without closing in that
		/// case and true after ForceClose otherwise.
		/// </summary>
		public bool Close() {
			if (!this.connectMediator.Notification || NotificationManager.ConnectionClosing(this, this)) {
				this.ForceClose();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Both Dispose and the finalizer reach ForceClose through Dispose(bool), which does the
		/// work once.
		/// </summary>
		public void Dispose() {
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		~Connection() {
			Dispose(false);
		}
		#endregion

		/// <summary>
		/// Builds a parameter from the row's DataTypeString and Other columns.
		/// </summary>
		public virtual IDataParameter CreateParameterEx(ITrl trl, DataRow row) {
			return CreateParameter(row["DataTypeString"].ToString(), row["Other"].ToString());
		}

		public virtual void PrepareCommandBuilder(Object commandBuilder) {
		}

		/// <summary>
		/// Default list of column types for new tables; big-integer, date-time and time types are
		/// only added when they differ from entries already present. With the base definitions the
		/// list is INT, BIGINT, DECIMAL(10, 2), DATE, DATETIME, TIME and the provider's
		/// 50-character string type.
		/// </summary>
		public virtual List<string> GetAvailableColumnTypes() {
            List<string> returnValue = new List<string>();
			returnValue.Add(GetIntegerDatatype());
			if (!returnValue.Contains(GetBigIntegerDatatype())) {
				returnValue.Add(GetBigIntegerDatatype());
			}
            returnValue.Add("DECIMAL(10, 2)");
			returnValue.Add(GetDateDatatype());
			if (!returnValue.Contains(GetDateTimeDatatype())) {
				returnValue.Add(GetDateTimeDatatype());
			}
			if (!returnValue.Contains(GetTimeDatatype())) {
				returnValue.Add(GetTimeDatatype());
			}
			returnValue.Add(GetSimpleStringDatatype(50));
			return returnValue;
		}

		// These are the core datatypes in SQL.  If they don't overlap (bigint), then override
		// in the providers.
		public virtual string GetIntegerDatatype() {
			return "INT";
		}

		public virtual string GetBigIntegerDatatype() {
			return "BIGINT";
		}

		public virtual string GetDateTimeDatatype() {
			return "DATETIME";
		}

		public virtual string GetDateDatatype() {
			return "DATE";
		}

		public virtual string GetTimeDatatype() {
			return "TIME";
		}

		public virtual string GetBooleanDatatype() {
			return this.GetSimpleStringDatatype(10);
		}

		public virtual string TransformHubDatatype(ITrl colTrl, string datatype) {
			return datatype;
		}

		public string TypeTrlPath {
			get {
				return baseTrl;
			}
		}

		public TrlReadOnlyParser TypeTrlPathParser {
			get {
				return baseTrlParser;
			}
		}

		/// <summary>
		/// Names the nth positional binding as marker, the letter f and the index; with the default
		/// marker index 3 gives "?f3".
		/// </summary>
		public virtual string UnnamedBinding(int index) {
			return this.ParameterMarker + 'f' + index;
		}

		public virtual string ParameterMarker {
			get {
				return "?";
			}
		}

		/// <summary>
		/// Prefixes the provider's marker, replacing a leading ':', '?' or '@': with the default
		/// marker ":id" becomes "?id" and "name" becomes "?name". A marker character later in the
		/// name is kept.
		/// </summary>
		public virtual string ParameterName(string fieldName) {
			if (fieldName.IndexOfAny(new char[]{ ':', '?', '@' }) == 0) {
				return this.ParameterMarker + fieldName.Substring(1);
			}
			return this.ParameterMarker + fieldName;
		}

		/// <summary>
		/// A bare "?" has no name to bind, so it returns null; anything else goes through
		/// ParameterName.
		/// </summary>
		public virtual string BindingString(string fieldName) {
			if (fieldName == "?") {
				return null;
			}
			return ParameterName(fieldName);
		}

		/// <summary>
		/// Creates the provider's command builder for the inner adapter, stores it on the
		/// ToadDataAdapter and returns it.
		/// </summary>
		public object AttachCommandBuilder(ToadDataAdapter adapter) {
			return adapter.CommandBuilder = this.CommandBuilder(adapter.DbDataAdapter);
		}

		public virtual IDbCommand GetInsertCommand(ToadDataAdapter toadAdapter, object commandBuilder, DataRow row, string[] fields) {
			return this.GetInsertCommand(toadAdapter.DbDataAdapter, commandBuilder, row, fields);
		}

		/// <summary>
		/// Produces an INSERT for one row that lists only the given fields. It copies the adapter's
		/// InsertCommand, by Clone when supported or by copying text, timeout and cloned
		/// parameters, or asks the provider for a full insert, and borrows the select command's
		/// connection if none is set. The statement is then cut down to the matching columns,
		/// values and parameters, and each remaining parameter receives the row's value from its
		/// source column.
		/// </summary>
		public virtual IDbCommand GetInsertCommand(IDbDataAdapter adapter, object commandBuilder, DataRow row, string[] fields) {
			IDbCommand newCommand;
			if (adapter.InsertCommand != null) {
				ICloneable cloneable = adapter.InsertCommand as ICloneable;
				if (cloneable != null) {
					newCommand = (IDbCommand)cloneable.Clone();
				} else {
					newCommand = adapter.InsertCommand.Connection.CreateCommand();
					newCommand.CommandText = adapter.InsertCommand.CommandText;
					newCommand.CommandTimeout = adapter.InsertCommand.CommandTimeout;
					foreach (IDataParameter parm in adapter.InsertCommand.Parameters) {
						newCommand.Parameters.Add(CloneParameter(parm));
					}
				}
			} else {
				newCommand = GetFullInsertCommand(commandBuilder);
			}
			if (newCommand.Connection == null) {
				newCommand.Connection = adapter.SelectCommand.Connection;
			}
			bool parsed = false;
			// parseInsertRE splits "insert into [schema.]table (columns) values (values)" into
			// group 1, the column list, and group 2, the value list. For "insert into t (a, b, c)
			// values (?, ?, ?)" and fields a and c, column b is dropped and, its value being a
			// bare "?", so is parameter 1, giving "insert into t (a, c) values (?, ?)".
			Match match = parseInsertRE.Match(newCommand.CommandText);
			if (match.Success) {
				StringBuilder columns = new StringBuilder();
				StringBuilder values = new StringBuilder();
				string origColumns = match.Groups[1].Value;
				string origValues = match.Groups[2].Value;
				Match columnMatch = findIdentifier.Match(origColumns);
				Match valueMatch = findParameter.Match(origValues);
				// Position of the parameter for the current value; it only advances when the
				// parameter is kept, so removals do not put later positions out of step.
				int bindPos = 0;
				while (columnMatch.Success && valueMatch.Success) {
					// Columns are compared with the fields unquoted, but the original quoted text
					// is what goes back into the statement.
					string columName = Scheme.Unquote(this, columnMatch.Groups[1].Value, true);
					bool foundColumn = false;
					foreach (string field in fields) {
						if (field == columName) {
							if (columns.Length > 0)
								columns.Append(", ");
							if (values.Length > 0)
								values.Append(", ");
							columns.Append(columnMatch.Groups[1].Value);
							values.Append(valueMatch.Groups[1].Value);
							foundColumn = true;
							break;
						}
					}
					if (!foundColumn && valueMatch.Groups[1].Value == "?") {
						newCommand.Parameters.RemoveAt(bindPos);
					} else {
						bindPos += 1;
					}
					columnMatch = columnMatch.NextMatch();
					valueMatch = valueMatch.NextMatch();
				}
				// No column matched any field; throwing here stops an INSERT with empty column and
				// value lists.
				if (values.Length == 0 && columns.Length == 0) {
					throw new DatabaseException(Global.GetString(typeof(Connection), "Insert statement is empty.  Please insert values into other fields."), this);
				}
				// The text is rebuilt only when both lists ran out together, so every column had a
				// value; the text before, between and after the two lists is copied unchanged.
				if (!columnMatch.Success && !valueMatch.Success) {
					StringBuilder cmdText = new StringBuilder(newCommand.CommandText.Substring(0, match.Groups[1].Index));
					cmdText.Append(columns);
					int pos = match.Groups[1].Index + match.Groups[1].Length;
					cmdText.Append(newCommand.CommandText.Substring(pos, match.Groups[2].Index - pos));
					cmdText.Append(values);
					cmdText.Append(newCommand.CommandText.Substring(match.Groups[2].Index + match.Groups[2].Length));
					newCommand.CommandText = cmdText.ToString();
					parsed = true;
				}
			}
			// When the statement did not match or the two lists had different lengths, a warning
			// with the command text is shown and the command is returned with its text unchanged.
			if (!parsed) {
				ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.Null, SystemIcons.Warning, Global.ApplicationTitle, "Internal error. Failed parsing insert command. Please send to Yahoo group for fixing",null, newCommand.CommandText);
			}

            for(int i=0; i<newCommand.Parameters.Count;i++)
			{
				IDataParameter p = (IDataParameter)newCommand.Parameters[i];

				try
				{
					// A parameter whose SourceColumn is not in the row raises ArgumentException
					// and keeps its current value.
					object val = row[p.SourceColumn];
					AssignParameterValue(p, val);
				}
				catch(System.ArgumentException)  // can be throw if the columns does not exists (datatype could be part of the parameter name)
				{}
			}
			return newCommand;
		}

		public virtual void AssignParameterValue(IDataParameter param, object val) {
			AssignParameterValueDefault(param, val);
		}

		/// <summary>
		/// Null, DBNull and INullable nulls become DBNull.Value. Otherwise the DbType follows the
		/// value's CLR type, for example an Int32 gives DbType.Int32 and a byte array
		/// DbType.Binary; for an unlisted type the DbType is left as it was, and the value is
		/// assigned either way.
		/// </summary>
		public static void AssignParameterValueDefault(IDataParameter param, object val) {
			INullable nullv = val as INullable;
			bool isNull = val == null || val is DBNull || (nullv != null && nullv.IsNull);
			if (isNull) {
				param.Value = DBNull.Value;
				return;
			}
			Type type = val.GetType();
			if (type == typeof(string)) {
				param.DbType = System.Data.DbType.String;
			} else if (type == typeof(double)) {
				param.DbType = System.Data.DbType.Double;
			} else if (type == typeof(DateTime)) {
				param.DbType = System.Data.DbType.DateTime;
			} else if (type == typeof(Boolean)) {
				param.DbType = System.Data.DbType.Boolean;
			} else if (type == typeof(Byte)) {
				param.DbType = System.Data.DbType.Byte;
			} else if (type == typeof(byte[])) {
				param.DbType = System.Data.DbType.Binary;
			} else if (type == typeof(decimal)) {
				param.DbType = System.Data.DbType.Decimal;
			} else if (type == typeof(TimeSpan)) {
				param.DbType = System.Data.DbType.Time;
			} else if (type == typeof(Guid)) {
				param.DbType = System.Data.DbType.Guid;
			} else if (type == typeof(Int16)) {
				param.DbType = System.Data.DbType.Int16;
			} else if (type == typeof(Int32)) {
				param.DbType = System.Data.DbType.Int32;
			} else if (type == typeof(Int64)) {
				param.DbType = System.Data.DbType.Int64;
			} else if (type == typeof(UInt16)) {
				param.DbType = System.Data.DbType.UInt16;
			} else if (type == typeof(UInt32)) {
				param.DbType = System.Data.DbType.UInt32;
			} else if (type == typeof(UInt64)) {
				param.DbType = System.Data.DbType.UInt64;
			} else if (type == typeof(SByte)) {
				param.DbType = System.Data.DbType.SByte;
			} else if (type == typeof(Single)) {
				param.DbType = System.Data.DbType.Single;
			}
			param.Value = val;
		}

		public virtual string GetCommandDisplayText(string commandText, bool maskPassword) {
			return commandText;
		}

		/// <summary>
		/// Returns the value unchanged when it already has the requested type and otherwise
		/// converts it with Convert.ChangeType, which throws for values that cannot be converted;
		/// the value must not be null.
		/// </summary>
		protected static object ConvertValue(Type type, Object val) {
			if (val.GetType() == type) {
				return val;
			} else {
				return Convert.ChangeType(val, type);
			}
		}

		public virtual IDbCommand GetUpdateCommand(ToadDataAdapter toadAdapter, DataTable table, object commandBuilder) {
			return GetUpdateCommand(table, commandBuilder);
		}

		/// <summary>
		/// Reads SourceColumnNullMapping through reflection because IDataParameter does not declare
		/// it; DbParameter does, and command builders set it on the extra parameter that tests an
		/// original value for null. A parameter without a readable property counts as false.
		/// </summary>
		private bool IsSourceColumn(IDataParameter param) {
            PropertyInfo property = param.GetType().GetProperty("SourceColumnNullMapping");
			return property != null && property.CanRead && (bool)property.GetValue(param, null);
		}

		protected virtual bool OnlyUpdateChangedValues {
			get {
				return true;
			}
		}

		/// <summary>
		/// Narrows a generated UPDATE to the columns that should be written. Parameters bound to
		/// original values mark key columns, which must be fetched. The command is rebuilt when a
		/// parameter's column is not fetched, unchanged while only changed values are written, or
		/// read-only; the new one updates only the remaining data columns, with the original
		/// parameters cloned into it. When no data column is left it returns null, meaning nothing
		/// needs updating.
		/// </summary>
		public virtual IDbCommand ModifyUpdateCommand(ToadDataAdapter adapter, IDbCommand cmd, IDbCommand previousCmd, FastReadOptions options, IFastTable table, DataRow row) {
			bool modify;
			// For example, with key id and columns name and age, editing only name leaves the age
			// parameter unchanged, so the command is rebuilt to set name alone, keyed on id.
			if (OnlyUpdateChangedValues) {
				modify = true;
			} else {
				if (previousCmd != null) {
					return previousCmd;
				}
                // Providers that write every value reuse the previous row's command; otherwise the
                // command is narrowed when LOBs are not read, or when LOBs are read and some
                // column is read-only or marked NoUpdate.
                bool columnReadOnlyNoUpdate = false;
                foreach (FastColumn c in table.Columns) {
                    if (c.ExtendedProperties.ContainsKey("NoUpdate") || c.ReadOnly) {
                        columnReadOnlyNoUpdate = true;
                        break;
                    }
				}
				modify = !options.ReadLobs ? true : columnReadOnlyNoUpdate;
			}
			if (modify) {
				CustomAdapter list = new CustomAdapter();
				bool rebuild = false;
				Dictionary<string, IDataParameter> origParms = new Dictionary<string, IDataParameter>();
				foreach (IDataParameter p in cmd.Parameters) {
					if (p.SourceVersion == DataRowVersion.Original) {
						if ((!list.KeyColumns.Contains(p.SourceColumn))) {
							list.KeyColumns.Add(p.SourceColumn);
						} 
						if (!row.Table.Columns.Contains(p.SourceColumn)) {
							throw new InformationException(Global.GetString(typeof(Connection), "Can't update because data in a key column is not being fetched"));
						}
					} else if (!row.Table.Columns.Contains(p.SourceColumn)) {
						rebuild = true;
					} else if (OnlyUpdateChangedValues && row[p.SourceColumn, DataRowVersion.Current].Equals(row[p.SourceColumn, DataRowVersion.Original])) {
						rebuild = true;
					} else {
						FastColumn column = table.Columns[p.SourceColumn];
						if (!column.ReadOnly && !column.ExtendedProperties.ContainsKey("NoUpdate")) {
							// On Vertica connections parameters with DataRowVersion.Default also
							// count as data columns; elsewhere only Current does.
							if (((p.SourceVersion == DataRowVersion.Current) || ((p.SourceVersion == DataRowVersion.Default) && (IsItVertica()))) &&
								(!list.DataColumns.Contains(p.SourceColumn))) {
								list.DataColumns.Add(p.SourceColumn);
							}
						} else {
							rebuild = true;
						}
					}
					// The first parameter seen for each column, other than a null-mapping one, is
					// kept as the template for the rebuilt command.
					if ((!origParms.ContainsKey(p.SourceColumn)) && (!IsSourceColumn(p))) {
						origParms.Add(p.SourceColumn, p);
					}
				}
				if (rebuild) {
					if (list.DataColumns.Count == 0) {
						return null;
					}
					using (DefineAdapterObject obj = new DefineAdapterObject(this, adapter.DbDataAdapter, list)) {
						IDbCommand newCommand = obj.CreateUpdateCommand();
						int counter;
						for (counter = 0; (counter < newCommand.Parameters.Count); counter++) {
							IDataParameter curParm = (IDataParameter)newCommand.Parameters[counter];
							// A new parameter that maps to a known column is replaced by a clone
							// of the original, so provider-specific type settings carry over,
							// while direction, name and source version come from the new command.
							if (origParms.ContainsKey(curParm.SourceColumn) && (!this.IsSourceColumn(curParm))) {
								IDataParameter newParm = CloneParameter(origParms[curParm.SourceColumn]);
								newParm.Direction = curParm.Direction;
								newParm.ParameterName = curParm.ParameterName;
								newParm.SourceVersion = curParm.SourceVersion;
								newCommand.Parameters[counter] = newParm;
							}
                        }
                        return newCommand;
					}
				}
			}
			return cmd;
		}

        /// <summary>
        /// True when the ODBC database type recorded in ExtendedProperties contains "Vertica",
        /// ignoring case.
        /// </summary>
        public bool IsItVertica()
        {
            string odbcDBTypeValue;
            if (ExtendedProperties != null && ExtendedProperties.Count > 0 && ExtendedProperties.TryGetValue("OdbcDbType", out odbcDBTypeValue))
            {
                if (odbcDBTypeValue.IndexOf("Vertica", StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    return true;
                }
            }

            return false;            
        }

		public virtual int GetRowCount(IDbCommand command, int count) {
			return count;
		}

		public virtual string PrepareSqlText(string sql, ChunkTypes chunkType) {
			return sql;
		}
		/// <summary>
		/// Runs the statement once on every connection with an entry in transactions, while holding
		/// the transactions lock.
		/// </summary>
		public void ExecuteAll(string sql, params object[] parameter) {
			lock(transactions) {
				foreach (KeyValuePair<IDbConnection, TransactionData> kv in transactions) {
					if (kv.Value != null) {
						PrepareQuery(kv.Key, true, sql, parameter).ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// The Execute overloads differ in where the connection comes from: by type or the
		/// foreground connection with release true, or a caller's connection that is first made
		/// open with a transaction, with release false. Each runs a non-query and returns the
		/// driver's affected-row count.
		/// </summary>
		public int Execute(ConnectionType type, string sql, params object[] parameter) {
			IDbCommand command = null;
			try {
				command = PrepareQuery(Db(type), true, sql, parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null) {
					command.Dispose();
				}
			}
		}

		public int Execute(string sql, params object[] parameter) {
			IDbCommand command = null;
			try {
				command = PrepareQuery(Db(), true, sql, parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null && command.Connection != null) {
					command.Dispose();
				}
			}
		}

		public int Execute(IDbConnection connection, string sql, params object[] parameter) {
			EnsureOpenConnection(connection, true);
			IDbCommand command = null;
			try {
				command = PrepareQuery(connection, false, sql, parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null && command.Connection != null) {
					command.Dispose();
				}
			}
		}

		public int Execute(ConnectionType type, Sql sql, params object[] parameter) {
			IDbCommand command = null;
			try {
				command = PrepareQuery(Db(type), true, sql.String(this), parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null) {
					command.Dispose();
				}
			}
		}

		public int Execute(Sql sql, params object[] parameter) {
			IDbCommand command = null;
			try {
				command = PrepareQuery(Db(), true, sql.String(this), parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null && command.Connection != null) {
					command.Dispose();
				}
			}
		}

		public int Execute(IDbConnection connection, Sql sql, params object[] parameter) {
			EnsureOpenConnection(connection, true);

			IDbCommand command = null;
			try {
				command = PrepareQuery(connection, false, sql.String(this), parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null && command.Connection != null) {
					command.Dispose();
				}
			}
		}

		/// <summary>
		/// Commits and forgets any transaction recorded on the chosen connection before running the
		/// statement, so it runs outside one; the connection is obtained without beginning a
		/// transaction.
		/// </summary>
		public int ExecuteWithoutTransaction(ConnectionType type, string sql, params object[] parameter) {
			IDbConnection connection = Db(type, false);
			IDbCommand command = null;
			try {
				lock (transactions) {
					if (transactions.ContainsKey(connection)) {
						object tran = transactions[connection].Transaction;
						if (tran != null) {
							CommitTransaction(connection, tran, false);
							IDisposable idis = tran as IDisposable;
							if (idis != null) {
								idis.Dispose();
							}
							transactions.Remove(connection);
						}
					}
				}
				command = PrepareQuery(connection, true, sql, parameter);
				return command.ExecuteNonQuery();
			} finally {
				if (command != null) {
					command.Dispose();
				}
			}
		}

		public ProxyDataReader Query(ConnectionType type, CommandBehavior behavior, string sql, params object[] parameter) {
			IDbCommand command = PrepareQuery(Db(type), true, sql, parameter);
			return (ProxyDataReader)(command.ExecuteReader(behavior));
		}

		public ProxyDataReader Query(ConnectionType type, string sql, params object[] parameter) {
			return Query(type, CommandBehavior.Default, sql, parameter);
		}

		IDataReader IConnection.Query(ConnectionType type, string sql, params object[] parameter) {
			return Query(type, sql, parameter);
		}

		public ProxyDataReader Query(CommandBehavior behavior, string sql, params object[] parameter) {
			IDbCommand command = PrepareQuery(Db(), true, sql, parameter);
			return (ProxyDataReader)(command.ExecuteReader(behavior));
		}

		public ProxyDataReader Query(string sql, params object[] parameter) {
			return Query(CommandBehavior.Default, sql, parameter);
		}

		IDataReader IConnection.Query(string sql, params object[] parameter) {
			return Query(sql, parameter);
		}

		public ProxyDataReader Query(IDbConnection connection, CommandBehavior behavior, string sql, params object[] parameter) {
			EnsureOpenConnection(connection, true);
			IDbCommand command = PrepareQuery(connection, false, sql, parameter);
			return (ProxyDataReader)(command.ExecuteReader(behavior));
		}

		public ProxyDataReader Query(IDbConnection connection, string sql, params object[] parameter) {
			return Query(connection, CommandBehavior.Default, sql, parameter);
		}

		IDataReader IConnection.Query(IDbConnection connection, string sql, params object[] parameter) {
			return Query(connection, sql, parameter);
		}

		public ProxyDataReader Query(ConnectionType type, CommandBehavior behavior, Sql sql, params object[] parameter) {
			IDbCommand command = PrepareQuery(Db(type), true, sql.String(this), parameter);
			return (ProxyDataReader)(command.ExecuteReader(behavior));
		}

		public ProxyDataReader Query(ConnectionType type, Sql sql, params object[] parameter) {
			return Query(type, CommandBehavior.Default, sql, parameter);
		}

		public ProxyDataReader Query(CommandBehavior behavior, Sql sql, params object[] parameter) {
			IDbCommand command = PrepareQuery(Db(), true, sql.String(this), parameter);
			return (ProxyDataReader)(command.ExecuteReader(behavior));
		}

		public ProxyDataReader Query(Sql sql, params object[] parameter) {
			return Query(CommandBehavior.Default, sql, parameter);
		}

		public ProxyDataReader Query(IDbConnection connection, CommandBehavior behavior, Sql sql, params object[] parameter) {
			EnsureOpenConnection(connection, true);
			IDbCommand command = PrepareQuery(connection, false, sql.String(this), parameter);
			return (ProxyDataReader)(command.ExecuteReader(behavior));
		}

		public ProxyDataReader Query(IDbConnection connection, Sql sql, params object[] parameter) {
			return Query(connection, CommandBehavior.Default, sql, parameter);
		}

		/// <summary>
		/// Builds a ToadDataAdapter whose select command is the prepared command's inner command,
		/// and calls Reassigned once it has been handed over; OriginalSql keeps the text as passed,
		/// before evaluation.
		/// </summary>
		public ToadDataAdapter Adapter(ConnectionType type, string sql, params object[] parameter) {
			ProxyCommand command = PrepareQuery(Db(type), true, sql, parameter);
			ToadDataAdapter adapter = new ToadDataAdapter(Adapter(), this, true);
			adapter.OriginalSql = sql;
			adapter.DbDataAdapter.SelectCommand = command.DbCommand;
			command.Reassigned();
			return adapter;
		}

		/// <summary>
		/// Runs SpecialExecute on the first chunk only, since every branch returns. A SetSQL result
		/// builds the adapter from the context's SQL but records the text as passed, ReParse uses
		/// the rewritten text in Result, and any other result uses the text as given. Text with no
		/// chunks gets a plain adapter.
		/// </summary>
		public ToadDataAdapter AdapterSpecialExecute(IDbConnection db, string sql, params object[] parameter) {
			foreach (IParserChunk chunk in this.Parser.Chunks(sql)) {
				SpecialExecuteContext context = new SpecialExecuteContext(this);
				context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.PassThrough;
				context.Chunk = chunk;
				context.SetSql(sql);
				context.Parameters = parameter;
				context.Result = null;
				context.DbConnection = db;
				SpecialExecute(context);
				switch (context.Processing) {
					case SpecialExecuteContext.SpecialExecuteProcessing.SetSQL: {
						ToadDataAdapter adapter = context.Connection.Adapter(db, context.Sql, parameter);
						adapter.OriginalSql = sql;
						return adapter;
					}
					case SpecialExecuteContext.SpecialExecuteProcessing.ReParse:
						return context.Connection.Adapter(db, context.Result as string, parameter);
					case SpecialExecuteContext.SpecialExecuteProcessing.Replace:
					default:
						return context.Connection.Adapter(db, sql, parameter);
				}
			}
			return Adapter(db, sql, parameter);
		}

		/// <summary>
		/// Takes a connection of the given type and marks the adapter to release it; if building
		/// the adapter fails, the connection is released here and the error rethrown.
		/// </summary>
		public ToadDataAdapter AdapterSpecialExecute(ConnectionType type, string sql, params object[] parameter) {
			IDbConnection db = Db(type);
			try {
				ToadDataAdapter returnValue = AdapterSpecialExecute(db, sql, parameter);
				returnValue.SetRelease();
				return returnValue;
			} catch (Exception) {
				Release(db);
				throw;
			}
		}

		IFastDataAdapter IConnection.Adapter(ConnectionType type, string sql, params object[] parameter) {
			return this.Adapter(type, sql, parameter);
		}

		public ToadDataAdapter Adapter(string sql, params object[] parameter) {
			ProxyCommand command = PrepareQuery(Db(), true, sql, parameter);
			ToadDataAdapter adapter = new ToadDataAdapter(Adapter(), this, true);
			adapter.DbDataAdapter.SelectCommand = command.DbCommand;
			command.Reassigned();
			adapter.OriginalSql = sql;
			return adapter;
		}

		IFastDataAdapter IConnection.Adapter(string sql, params object[] parameter) {
			return Adapter(sql, parameter);
		}

		/// <summary>
		/// Caller-supplied connection: it is opened with a transaction first, and the third
		/// constructor argument is false, matching the release flag passed to PrepareQuery.
		/// </summary>
		public virtual ToadDataAdapter Adapter(IDbConnection connection, string sql, params object[] parameter) {
			EnsureOpenConnection(connection, true);
			ProxyCommand command = PrepareQuery(connection, false, sql, parameter);
			ToadDataAdapter adapter = new ToadDataAdapter(this.Adapter(), this, false);
			adapter.DbDataAdapter.SelectCommand = command.DbCommand;
			command.Reassigned();
			adapter.OriginalSql = sql;
			return adapter;
		}

		/// <summary>
		/// Binds the parser's schema and object name as the two parameters of the text.
		/// </summary>
		public virtual ToadDataAdapter Adapter(IDbConnection connection, ITrlParser parser, string sql) {
			return Adapter(connection, sql, parser.Schema, parser.DatabaseObject);
		}

		IFastDataAdapter IConnection.Adapter(IDbConnection connection, string sql, params object[] parameter) {
			return Adapter(connection, sql, parameter);
		}

		public ToadDataAdapter Adapter(ConnectionType type, Sql sql, params object[] parameter) {
			string sqlString = sql.String(this);
			ProxyCommand command = PrepareQuery(Db(type), true, sqlString, parameter);
			ToadDataAdapter adapter = new ToadDataAdapter(this.Adapter(), this, true);
			adapter.OriginalSql = sqlString;
			adapter.DbDataAdapter.SelectCommand = command.DbCommand;
			command.Reassigned();
			return adapter;
		}

		public ToadDataAdapter Adapter(Sql sql, params object[] parameter) {
			string sqlString = sql.String(this);
			ProxyCommand command = PrepareQuery(Db(), true, sqlString, parameter);
			ToadDataAdapter adapter = new ToadDataAdapter(this.Adapter(), this, true);
			adapter.DbDataAdapter.SelectCommand = command.DbCommand;
			command.Reassigned();
			adapter.OriginalSql = sqlString;
			return adapter;
		}

		public ToadDataAdapter Adapter(IDbConnection connection, Sql sql, params object[] parameter) {
			EnsureOpenConnection(connection, true);
			string sqlString = sql.String(this);
			ProxyCommand command = PrepareQuery(connection, false, sqlString, parameter);
			ToadDataAdapter adapter = new ToadDataAdapter(this.Adapter(), this, false);
			adapter.DbDataAdapter.SelectCommand = command.DbCommand;
			command.Reassigned();
			adapter.OriginalSql = sqlString;
			return adapter;
		}

		/// <summary>
		/// Commit and Rollback take the transactions lock that CommitRollback requires and then
		/// process every recorded transaction.
		/// </summary>
		public void Commit() {
			lock(transactions) {
				CommitRollback(true);
			}
		}

		public void Rollback() {
			lock(transactions) {
				CommitRollback(false);
			}
		}

		/// <summary>
		/// Registers a connection so that its next detected loss is reported to the caller instead
		/// of reopened; registering twice changes nothing.
		/// </summary>
		public void SuppressRestartOnConnectionLost(IDbConnection conn) {
			lock(suppressRestartConnections) {
				if (!suppressRestartConnections.Contains(conn)) {
					suppressRestartConnections.Add(conn);
				}
			}
		}

		public void UnsuppressRestartOnConnectionLost(IDbConnection conn) {
			lock(suppressRestartConnections) {
				if (suppressRestartConnections.Contains(conn)) {
					suppressRestartConnections.Remove(conn);
				}
			}
		}

		/// <summary>
		/// Decides what to do after exc was thrown on conn. Returns false, telling the caller to
		/// rethrow, when the connection is not lost, reopening is off, or it is suppressed for this
		/// connection. A stopped service closes everything and throws InformationException.
		/// Otherwise it reopens, reapplies LastSchema and returns true so the caller retries; when
		/// work may have been lost and auto-commit is off it asks the user and returns the answer.
		/// A failed reopen posts the lost-connection dialog once and throws IgnoredException.
		/// </summary>
		public bool CheckRestartConnectionException(bool lossPosible, Exception exc, IDbConnection conn) {
			if (CheckConnectionLost(conn, exc)) {
				if (!ServiceRunning()) {
					ForceClose();
					throw new InformationException(Confirmations.ConnectionLostService, Global.GetString(typeof(Connection), "The service for connection {0} was closed", connectMediator.Name));
				}
				if (Global.Settings.TryReopenLostConnections) {
					lock(suppressRestartConnections) {
						if (suppressRestartConnections.Contains(conn)) {
							suppressRestartConnections.Remove(conn);
							return false;
						}
					}
					try {
						// Close errors are ignored because the connection is already taken to be
						// lost.
						conn.Close();
					} catch {
					}
					try {
						this.OpenConnection(conn);
						// LastSchema falls back to DefaultSchema, so ChangeSchema runs whenever
						// either one is set.
						if (!string.IsNullOrEmpty(this.LastSchema)) {
							ChangeSchema(conn, this.LastSchema);
						}
						failedRestartConnection = false;
						if (lossPosible && !this.AutoCommitEnabled(conn)) {
							return ConfirmationForm.Show(Confirmations.RestartedConnection, ConfirmationButtons.YesNo, Global.ApplicationTitle, string.Format(CONNECTION_LOST_AND_REOPENED_ASK, CONNECTION_LOST_AND_REOPENED)) == DialogResult.Yes;
						}
						Global.DisplayStatusMessage(331, CONNECTION_LOST_AND_REOPENED);
						return true;
					} catch (Exception tryex) {
						// Only the first failed reopen while open posts a dialog; later ones just
						// throw until the flag is cleared.
						if (!failedRestartConnection && this.open) {
							Global.BeginInvoke(new ConnectionLostAndErrorHandler(ConnectionLostAndError), new object[] {
								this,
								tryex
							});
							failedRestartConnection = true;
						}
						throw new IgnoredException(CONNECTION_LOST_AND_ERROR);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Runs on the UI thread through BeginInvoke: closes the whole connection, shows the error
		/// with Try Again and Close, and on Try Again clears failedRestartConnection and opens a
		/// new connection from the same settings; if that fails as well, the dialog is posted
		/// again.
		/// </summary>
		private void ConnectionLostAndError(object sender, Exception exc) {
			ForceClose();
			string message = CONNECTION_LOST_AND_ERROR;
			if (ConnectOptions.ProviderType == "Oracle" && IsOracleDirectConnection(this)) {
				message = CONNECTION_LOST_AND_ERROR_ORACLE;
			}
			if (ConfirmationForm.Show(message, new ConfParam[] {
				new ConfExtra(exc.Message),
				new ConfButtons(new string[] {
					Global.GetString(typeof(Connection), "Try Again"),
					Global.GetString(typeof(Connection), "Close")
				}, new bool[] {
					false,
					false
				}, new DialogResult[] {
					DialogResult.OK,
					DialogResult.Cancel
				})
			}) == DialogResult.OK) 
            {
				this.failedRestartConnection = false;
				try 
                {
					ConnectionFacade.NewConnection(connectMediator, false);
				} catch (Exception reconnectExc) {
					Global.BeginInvoke(new ConnectionLostAndErrorHandler(this.ConnectionLostAndError), new object[] {
						this,
						reconnectExc
					});
				}
			}
		}

		/// <summary>
		/// A provider without a service, or a service whose state cannot be read, counts as
		/// running, so only a service reporting itself stopped prevents the reopen.
		/// </summary>
		private bool ServiceRunning() {
			Quest.Toad.ServiceManager.IService s = Provider.ConnectionService(this.ConnectOptions, true);
			try {
				return s == null || s.Running;
			} catch {
				return true;
			}
		}

        /// <summary>
        /// Registers the command as running on its connection, writes a trace entry with masked
        /// command text and parameters when tracing is on, updates lastUsed and makes sure the
        /// connection has a transaction, all while holding the sync object, which is the command
        /// itself with MARS support and the connection otherwise.
        /// </summary>
        public virtual void StartExecutingCommand(IDbCommand command) 
        {
            object syncObject = SyncObject(command);
            Lock.Acquire(syncObject);
            try 
            {
                lock (runningQueries)
                {
                    if (!runningQueries.ContainsKey(command.Connection))
                    {
                        runningQueries[command.Connection] = new List<DBCommand>();
                    }
                    runningQueries[command.Connection].Add(command);
                    if (ConnectionTrace.TraceEnabled) {
                        // Add in the parameter list only if the trace trail is enabled.
                        StringBuilder parmText = new StringBuilder();
                        if (command.Parameters != null) {
                            foreach (IDataParameter p in command.Parameters)
                            {
                                parmText.AppendLine();
                                if (parmText.Length == 0)
                                {
                                    parmText.AppendFormat("{0}:{1}", p.ParameterName, p.Value != null ? p.Value.ToString() : "null");
                                }
                                else
                                {
                                    parmText.AppendFormat(" {0}:{1}", p.ParameterName, p.Value != null ? p.Value.ToString() : "null");
                                }
                            }
                        }
                        ConnectionTrace.AddEntry(this, command.Connection, string.Format(CONNECTION_EXECUTED, this.Provider.ConnectionIDName, ConnectionIdentifier(command.Connection), parmText), GetCommandDisplayText(command.CommandText, true));
                    }
                    this.lastUsed = DateTime.Now;
                }
                this.EnsureTransaction(command);
            }
            finally
            {
                Lock.Release(syncObject);
            }
        }

		/// <summary>
		/// Unregisters a finished command and calls DoneExecutingConnection when it was the
		/// connection's last one. If the command's connection has been cleared, every list is
		/// searched for the same object, and the method returns after the first hit, so
		/// runningQueries is not enumerated further after a removal.
		/// </summary>
		public virtual void DoneExecutingCommand(IDbCommand command) {
            if (command.Connection != null) 
            {
				lock(runningQueries) {
					List<DBCommand> conns;
					if (runningQueries.TryGetValue(command.Connection, out conns)) {
						conns.Remove(command);
						if (conns.Count == 0) {
							runningQueries.Remove(command.Connection);
							DoneExecutingConnection(command.Connection);
						}
					}
				}
			} else {
				lock(runningQueries) {
					foreach (KeyValuePair<IDbConnection, List<DBCommand>> pair in runningQueries) {
						IDbConnection connection = pair.Key;
						List<DBCommand> conns = pair.Value;

                        for (int i = 0; i < conns.Count; i++ )
                        {
                            DBCommand foundconn = conns[i];
                            if (object.ReferenceEquals(command, foundconn)) {
                                conns.RemoveAt(i);
                                if (conns.Count == 0) {
                                    runningQueries.Remove(connection);
                                    DoneExecutingConnection(connection);
                                }
                                return;
                            }
                        }
					}
				}
			}
		}

		protected virtual void DoneExecutingConnection(IDbConnection connection) {
		}

		/// <summary>
		/// Reports busy only for providers that cannot commit while a command is active; for all
		/// others it returns false, so commits and rollbacks go ahead regardless.
		/// </summary>
		public bool ConnectionBusy(IDbConnection connection) {
			if (!Capabilities.CantCommitOnActive) {
				return false;
			}
			lock(runningQueries) {
				return runningQueries.ContainsKey(connection);
			}
		}

		/// <summary>
		/// When true, Release keeps one idle connection in the pool for reuse; when false, every
		/// releasable connection is closed.
		/// </summary>
		protected virtual bool ReuseLongConnections {
			get {
				return true;
			}
		}

		/// <summary>
		/// This will be called by evaluate in query builder
		/// </summary>
		public virtual void Release(IDbConnection connection) {
            // Auto-commit is read before the connection's override is dropped. The foreground and
            // background connections are left as they are. For any other connection the
            // transaction is committed when auto-commit is on; a connection with no transaction,
            // or one just committed, can be closed, while one with an uncommitted transaction goes
            // back to the pool.
            bool autoCommit;
			lock(this) {
                autoCommit = this.AutoCommitEnabled(connection);
                if (autoCommitOverride != null) {
                    autoCommitOverride.Remove(connection);
                    if (autoCommitOverride.Count == 0) {
                        autoCommitOverride = null;
                    }
                }
            }
			if ((connection != foregroundConnection) && (connection != backgroundConnection)) {
				lock (extraConnections) {
					bool canUnlock = false;
					lock (transactions) {
						TransactionData tran;
						if ((!transactions.TryGetValue(connection, out tran))) {
							// don't have any connection to unlock
							canUnlock = true;
						} else if (autoCommit) {
							CommitTransaction(connection, tran.Transaction, false);
							transactions.Remove(connection);
							canUnlock = true;
						}
					}
					if ((connection.State != ConnectionState.Closed)) {
						// With ReuseLongConnections on, a releasable connection is kept while the
						// pool is empty and closed when the pool already holds one.
						if ((canUnlock && (!this.ReuseLongConnections || extraConnections.Count > 0))) {
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosing(this, this, connection);
							}
							this.CloseConnection(connection);
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosed(this, this, connection);
							}
						} else if ((!extraConnections.Contains(connection))) {
							// Connections with an uncommitted transaction, or kept for reuse, go
							// to the front of the pool unless already in it.
							extraConnections.Insert(0, connection);
						}
					}
				}
			}
		}

		/// <summary>
		/// Unregisters the command and releases its connection. If the command was not in its
		/// connection's list any more, it has already been released and nothing else happens.
		/// </summary>
		public void Release(IDbCommand command) {
			IDbConnection connection = command.Connection;
			lock (runningQueries) {
				if (command.Connection != null && runningQueries.ContainsKey(command.Connection)) {
					List<DBCommand> cmds = runningQueries[command.Connection];
					if (!(cmds.Remove(command)))  {
						return;
					} else if (cmds.Count == 0) {
						runningQueries.Remove(command.Connection);
					}
				}
			}
			if (connection != null) {
				Release(connection);
			}
		}

		/// <summary>
		/// Cancels and releases a connection on a thread-pool thread; failures, including a
		/// connection that does not belong to this object, are reported as notifications.
		/// </summary>
		public void ReleaseConnectionAsync(IDbConnection idbConnection) {
			ThreadPool.QueueUserWorkItem(delegate {
				try {
					InternalReleaseConnectionAsync(this, idbConnection);
				} catch (Exception ex) {
					NotificationManager.Exception(this, ex);
				}
			});
		}

        public IDbConnection Db(ConnectionType type) {
            return Db(type, true);
        }

		/// <summary>
		/// A pooled connection without a transaction and with auto-commit forced on for it until it
		/// is released.
		/// </summary>
		public IDbConnection DbWithoutTransaction() {
			return this.Db(ConnectionType.NoTransaction, false);
		}

		public IDbConnection Db() {
			return this.Db(ConnectionType.ForeGround);
		}

		/// <summary>
		/// The sync object is taken only after Cancel and released at once, so Release does not run
		/// until work holding that object has finished.
		/// </summary>
		[UsableFromNonMainThread("Called from pool thread only")]
		private static void InternalReleaseConnectionAsync(Connection connection, IDbConnection idbConnection) {
			if (!connection.ValidConnection(idbConnection)) {
				throw new ArgumentException(string.Format("IDbConnection: '{0}' is not valid for the current IConnection: '{1}'", idbConnection, connection));
			}
			// Having problems on db2. Cancel does not work (or takes forever) if we don't get the syncobject as well
			// before calling cancel
			object syncObject = connection.SyncObject(idbConnection);
			connection.Cancel(idbConnection);
			lock (syncObject) {
			}
			connection.Release(idbConnection);
		}

		#region Static Utility Functions
		public virtual RunParameterInfo[] GetRunParameters(ITrl procedure) {
			throw new NotSupportedException("GetRunParameters method is not supported in " + this.GetType());
		}

		public virtual string GetRunBlock(ITrl procedure, IDataParameter[] parameters) {
			throw new NotSupportedException("GetRunBlock method is not supported in " + this.GetType());
		}

		/// <summary>
		/// Default numeric test for when no Connection is given: the eight integer CLR types plus
		/// float, double and decimal.
		/// </summary>
		private static bool DefaultIsNumericType(Type type) {
			return
				(type == typeof(System.SByte)) ||
				(type == typeof(System.Byte)) ||
				(type == typeof(short)) ||
				(type == typeof(ushort)) ||
				(type == typeof(int)) ||
				(type == typeof(uint)) ||
				(type == typeof(long)) ||
				(type == typeof(ulong)) ||
				(type == typeof(float)) ||
				(type == typeof(double)) ||
				(type == typeof(decimal));
		}

		private static bool DefaultIsIntegerType(Type type) {
			return
				(type == typeof(System.SByte)) ||
				(type == typeof(System.Byte)) ||
				(type == typeof(short)) ||
				(type == typeof(ushort)) ||
				(type == typeof(int)) ||
				(type == typeof(uint)) ||
				(type == typeof(long)) ||
				(type == typeof(ulong));
		}

		/// <summary>
		/// The static helpers defer to the connection's overridable check when one is given, which
		/// must then be a Connection, and use the defaults otherwise.
		/// </summary>
		public static bool IsNumericType(Type type, IConnection connection) {
			if (connection != null) {
				return ((Connection)connection).IsNumericType(type);
			} 
			return DefaultIsNumericType(type);
		}

		public static bool IsIntegerType(Type type, IConnection connection) {
			if (connection != null) {
				return ((Connection)connection).IsIntegerType(type);
			} 
			return DefaultIsIntegerType(type);
		}

		public static bool IsDateTime(Type type, IConnection connection) {
			if (connection != null) {
				return ((Connection)connection).IsDateTime(type);
			}
			return type == typeof(DateTime);
		}

		public static bool IsNumericColumn(FastColumn column, IConnection connection) {
			if (connection != null) {
				return ((Connection)connection).IsNumericColumn(column);
			}
			return DefaultIsNumericType(column.DataType);
		}

		public static bool IsIntegerColumn(FastColumn column, IConnection connection) {
			if (connection != null) {
				return ((Connection)connection).IsIntegerColumn(column);
			}
			return DefaultIsIntegerType(column.DataType);
		}

		public static bool IsDateTimeColumn(FastColumn column, IConnection connection) {
			if (connection != null) {
				return ((Connection)connection).IsDateTimeColumn(column);
			}
			return column.DataType == typeof(DateTime);
		}

		/// <summary>
		/// Column information is validated unless the command line sets odbcvalidate to never.
		/// </summary>
		public virtual bool OdbcAccurateColumnInformation() {
			return Global.CommandLineArguments["odbcvalidate"] != "never";
		}

		public static void CommitCurrent() {
			Global.CurrentConnection.Commit();
		}

		public static void RollbackCurrent() {
			Global.CurrentConnection.Rollback();
		}

        /// <summary>
        /// A driver counts as installed when HKEY_LOCAL_MACHINE has a key with its name under
        /// SOFTWARE\ODBC\ODBCINST.INI.
        /// </summary>
        public static bool IsODBCDriverInstalled(string driverName) {
            string regLocation = String.Format("SOFTWARE\\ODBC\\ODBCINST.INI\\{0}", driverName);
            bool found = false;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regLocation);
            found = key != null;
            if (key != null) {
                key.Close();
            }
            key = null;
            return found;
        }

        /// <summary>
        /// Lists driver names registered under ODBCINST.INI, keeping subkeys that have a value
        /// named driver in any case. Subkeys that cannot be read are skipped, and when the root key
        /// cannot be read the result is empty.
        /// </summary>
        public static string[] GetDSNDriverNames() {
            RegistryKey driversKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI");
            List<string> names = new List<string>();
            try {
                string[] keyNames = driversKey.GetSubKeyNames();
                foreach (string key in keyNames) {
                    try {
                        RegistryKey driver = driversKey.OpenSubKey(key);
                        if (driver != null) {
                            string[] valueNames = driver.GetValueNames();
                            foreach (string name in valueNames) {
                                if (String.Compare(name, "driver", true) == 0) {
                                    names.Add(key);
                                    break;
                                }
                            }
                            driver.Close();
                        }
                    } catch {
                        // Ignore any errors keeping us from iterating these keys
                    }
                }
            } catch {
                // Ignore errors while iterating the driver keys
            } finally {
                if (driversKey != null) {
                    driversKey.Close();
                }
                driversKey = null;
            }
            return names.ToArray();
        }

        /// <summary>
        /// Asks the user to choose an ODBC driver for this connection, preselecting the one saved
        /// in ExtraParameters. When none is saved, any stored answer for this confirmation is
        /// removed so the dialog appears. A confirmed choice is saved back and returned; Cancel or
        /// no selection throws InformationException.
        /// </summary>
        protected string SelectODBCDriver() {
            string driverName = null;
            if (this.ConnectOptions.ExtraParameters.ContainsKey(ODBCDriverName)) {
                driverName = this.ConnectOptions.ExtraParameters[ODBCDriverName];
            }
            if (String.IsNullOrEmpty(driverName)) {
                string key = ConfirmationForm.ConfirmationName(Confirmations.DSNLessODBCDriverSelect);
                if (Global.Settings.Confirmations.ContainsKey(key)) {
                    Global.Settings.Confirmations.Remove(key);
                }
            }
            ListBoxControl list = new ListBoxControl();
            list.SelectionMode = SelectionMode.One;
            list.MinimumSize = new Size(160, 240);
            string[] names = GetDSNDriverNames();
            foreach (string item in names) {
                int index = list.Items.Add(item);
                if (!String.IsNullOrEmpty(driverName) && item == driverName) {
                    list.SelectedIndex = index;
                }
            }

            // The article becomes "an" before a type starting with a vowel, as in "an Oracle ODBC
            // driver".
            DialogResult answer = ConfirmationForm.Show(Confirmations.DSNLessODBCDriverSelect, 
                ConfirmationButtons.OKCancel, SystemIcons.Question, Global.GetString(typeof(Connection), "Select ODBC Driver"), 
                Global.GetString(typeof(Connection),"Select a{0} {1} ODBC driver to use when connecting to \"{2}\".",
                TextUtils.StartsWithVowel(ConnectOptions.ProviderType) ? "n":"",
                ConnectOptions.ProviderType, ConnectOptions.Name),
                null,list);
            driverName = list.SelectedItem as String;
            if (answer == DialogResult.OK && !String.IsNullOrEmpty(driverName)) {
                ConnectOptions.ExtraParameters[ODBCDriverName] = driverName;
            } else {
                throw new InformationException(Global.GetString(typeof(Connection), 
                    "A{0} {1} ODBC Driver was not selected for \"{2}\".",
                    TextUtils.StartsWithVowel(ConnectOptions.ProviderType) ? "n" : "",
                    ConnectOptions.ProviderType, ConnectOptions.Name));
            }
            return driverName;
        }
        #endregion

        #region Importing

        public static void CreateImporter(Quest.Toad.ConnectionManager.ConnectMediator connectMediator)
		{
		}
        #endregion

		#region Utility Functions & Data Members
		protected static string OSCultureInfo() {
			return CultureInfo.CurrentCulture.EnglishName;
		}

        /// <summary>
        /// isDisposed makes ForceClose run once, whether reached from Dispose or from the
        /// finalizer.
        /// </summary>
        protected virtual void Dispose(bool inDispose) {
			if (!isDisposed) {
				ForceClose();
				isDisposed = true;
			}
		}

		protected virtual bool IsNumericType(Type type) {
			return DefaultIsNumericType(type);
		}

		protected virtual bool IsNumericColumn(FastColumn column) {
			return IsNumericType(column.DataType);
		}

		protected virtual bool IsIntegerType(Type type) {
			return DefaultIsIntegerType(type);
		}

		protected virtual bool IsIntegerColumn(FastColumn column) {
			return IsIntegerType(column.DataType);
		}

		protected virtual void SetDebugInfo(DatabaseVersion ver, string hostdebuginfo) {
		}

		protected virtual void ResetDebugInfo() {
		}

		/// <summary>
		/// Membership test against allConnection; closing through CloseConnection makes it false.
		/// </summary>
		public bool ValidConnection(IDbConnection connection) {
			lock(allConnection) {
				if (!allConnection.Contains(connection)) {
					return false;
				}
			}
			return true;
		}

		/// <summary> Polls the Connection to make sure it is still talking to the database
		/// and if not it closes the connection.
		/// </summary>
		/// <returns>True if it can still talk to the database</returns>
		public bool Poll(bool bCloseConnectionIfFailed, bool bDoNotThrowException) {
            // Tests reachability by allocating a fresh cross-database connection without a
            // transaction; opening it is the test. Returns false without trying when not
            // connected. On failure it can schedule ForceClose on the UI thread and then throws
            // DatabaseException or returns false. The probe connection is released in every case,
            // which may leave it in the pool.
            bool result = false;
            if (this.Connected && this.Open) {
				IDbConnection dbConnection = null;
				try {
					dbConnection = this.Db(ConnectionType.CrossDatabase, false);
                    result = true;
				} catch (Exception ex) {
					if (bCloseConnectionIfFailed) {
						Global.BeginInvoke(new MethodInvoker(ForceClose));
					}
					if (!bDoNotThrowException) {
						throw new DatabaseException(CONNECTION_ERROR_POLL, this, ex);
					}
				} finally {
					if (dbConnection != null) {
						Release(dbConnection);
					}
				}
			}
            return result;
        }

		/// <summary>
		/// Reopens a closed or broken connection that this object still lists, under its sync
		/// object; an unknown connection throws IgnoredException when the whole object is closed
		/// and BaseException otherwise. A failed reopen posts the lost-connection dialog once and
		/// throws IgnoredException. When transaction is true it then makes sure a transaction is
		/// recorded.
		/// </summary>
		protected virtual void EnsureOpenConnection(IDbConnection connection, bool transaction) {
			if (connection.State == ConnectionState.Closed || connection.State == ConnectionState.Broken) {
				lock(allConnection) {
					if (!allConnection.Contains(connection)) {
						if (!open) {
							throw new IgnoredException("Tried reusing closed connection");
						} else {
							throw new BaseException("Tried reusing closed connection");
						}
					}
				}
				object syncObject = SyncObject(connection);
				Lock.Acquire(syncObject);
				try {
					try {
						this.OpenConnection(connection);
						this.failedRestartConnection = false;
					} catch (Exception tryex) {
						if (!this.failedRestartConnection && this.open) {
							Global.BeginInvoke(new ConnectionLostAndErrorHandler(ConnectionLostAndError), new object[] {
								this,
								tryex
							});
							failedRestartConnection = true;
						}
						throw new IgnoredException(CONNECTION_LOST_AND_ERROR);
					}
				} finally {
					Lock.Release(syncObject);
				}
				// Posted to the UI thread: a dialog for a pooled connection without auto-commit, a
				// status message otherwise.
				Global.BeginInvoke(new ParameterizedThreadStart(this.RestartedConfirmation), new object[] {
					connection != foregroundConnection && connection != backgroundConnection && !AutoCommitEnabled(connection)
				});
			}

			if (transaction) {
				object syncObject = SyncObject(connection);
				Lock.Acquire(syncObject);
				try {
					lock(transactions) {
						if (!transactions.ContainsKey(connection)) {
							transactions.Add(connection, new TransactionData(BeginTransaction(connection)));
						}
					}
				} finally {
					Lock.Release(syncObject);
				}
			}
		}

		/// <summary>
		/// The argument is a boxed bool because it arrives through a ParameterizedThreadStart
		/// delegate.
		/// </summary>
		private void RestartedConfirmation(object confirmationShow) {
			if ((bool)confirmationShow) {
				ConfirmationForm.Show(Confirmations.RestartedConnectionConfirmation, ConfirmationButtons.Null, Global.ApplicationTitle, CONNECTION_LOST_AND_REOPENED);
			} else {
				Global.DisplayStatusMessage(331, CONNECTION_LOST_AND_REOPENED);
			}
		}

		/// <summary>
		/// Overrides auto-commit for one connection until Release removes it; Db sets it to true
		/// for NoTransaction connections.
		/// </summary>
		public void SetConnectionAutoCommit(IDbConnection conn, bool defaultAutoCommit) {
			lock(this) {
				if (autoCommitOverride == null) {
					autoCommitOverride = new Dictionary<IDbConnection, bool>();
				}
				autoCommitOverride[conn] = defaultAutoCommit;
			}
		}

		/// <summary>
		/// The override wins when present, otherwise the connection-wide AutoCommit applies.
		/// </summary>
		public bool AutoCommitEnabled(IDbConnection conn) {
			lock(this) {
				bool rtnValue;
				if (autoCommitOverride != null && autoCommitOverride.TryGetValue(conn, out rtnValue)) {
					return rtnValue;
				} else {
					return this.AutoCommit;
				}
			}
		}

		/// <summary>
		/// Begins a transaction while holding the connection's sync object; overrides that return
		/// something other than an IDbTransaction must also override CommitTransaction and
		/// RollbackTransaction, which cast to it.
		/// </summary>
		protected virtual object BeginTransaction(IDbConnection connection) {
			object syncObject = SyncObject(connection);
			Lock.Acquire(syncObject);
			try {
				return connection.BeginTransaction();
            } finally {
				Lock.Release(syncObject);
			}
		}

		/// <summary>
		/// Commits only while the transaction still has a connection and is still the one recorded
		/// for this connection, so one that has ended or been replaced is not committed; callers
		/// remove the map entry afterwards.
		/// </summary>
		protected virtual void CommitTransaction(IDbConnection connection, Object transaction, bool explicitOrigin) {
			object syndObject = SyncObject(connection);
			Lock.Acquire(syndObject);
			try {
				lock(transactions) {
					// make sure transaction has not already been committed. Rollback or Commit automatically called when
					// transaction changes state for most databases.
					if (((IDbTransaction)transaction).Connection != null && transactions.ContainsKey(connection) && transactions[connection].Transaction == transaction) {
						((IDbTransaction)transaction).Commit();
					}
				}
			} finally {
				Lock.Release(syndObject);
			}
		}

        public virtual object GetExistingTransaction(IDbConnection connection)
        {
            lock (transactions)
            {
                if (transactions.ContainsKey(connection))
                {
                    return transactions[connection].Transaction;
                }
                return null;
            }
        }

        public virtual bool HasExistingTransaction(IDbConnection connection)
        {
            return this.GetExistingTransaction(connection) != null;
        }

		/// <summary>
		/// Rolls back only while the transaction is still the recorded one, still has a connection
		/// and the connection is open; unlike CommitTransaction it does not take the transactions
		/// lock itself.
		/// </summary>
		protected virtual void RollbackTransaction(IDbConnection connection, Object transaction, bool explicitOrigin) {
			object syncObject = SyncObject(connection);
			Lock.Acquire(syncObject);
			try {
				if (transactions.ContainsKey(connection) && transactions[connection].Transaction == transaction) {
					if (((IDbTransaction)transaction).Connection != null && (connection.State == ConnectionState.Open)) {
						((IDbTransaction)transaction).Rollback();
					}
				}
			} finally {
				Lock.Release(syncObject);
			}
		}

		/// <summary>
		/// Moves a command to a connection of another type: the old one is released, the new one
		/// gets a transaction only if the command had one, and its recorded transaction is
		/// attached.
		/// </summary>
		internal IDbConnection ChangeConnection(ConnectionType type, IDbCommand command) {
			if (command.Connection != null) {
				Release(command.Connection);
			}
			IDbConnection newConn = Db(type, command.Transaction != null);
			command.Connection = newConn;
			AssignTransaction(command);
			return newConn;
        }

        internal IDbConnection Db(ConnectionType type, bool transaction) {
			return this.Db(type, transaction, false);
		}

		/// <summary>
		/// Hands out physical connections. It throws IgnoredException when the object is closed and
		/// connects first in the disconnected state. ForeGround allocates the foreground connection
		/// on first use and rereads the version; BackGround returns the foreground connection when
		/// background connections are not separate, skipping the open check; LongOperation and
		/// NoTransaction take from the pool; CrossDatabase and HostDebug allocate a new connection.
		/// Unless told not to, the result is then opened and given a transaction when requested.
		/// </summary>
		internal IDbConnection Db(ConnectionType type, bool transaction, bool doNotEnsureOpenConnection) {
			if (!open) {
				throw new IgnoredException("Tried opening a closed connection");
			}
            if (this.disconnected) {
                Connect();
            }
			IDbConnection rtnValue = null;
			switch (type) {
				case ConnectionType.ForeGround:
					if (foregroundConnection == null) {
						foregroundConnection = AllocConnection();
						version = this.DatabaseVersion();
                    }
                    rtnValue = foregroundConnection;
					break;
				case ConnectionType.BackGround:
					if (!separateBackgroundConnection) {
						return foregroundConnection;
					}
					if (backgroundConnection == null) {
						backgroundConnection = FindLongConnection(false);
					}
					rtnValue = backgroundConnection;
					break;
				case ConnectionType.LongOperation:
					rtnValue = FindLongConnection(false);
					break;
				case ConnectionType.NoTransaction:
					// transaction is forced off and auto-commit on, so the open check below does
					// not begin a transaction on it.
					rtnValue = FindLongConnection(true);
					transaction = false;
					SetConnectionAutoCommit(rtnValue, true);
					break;
				case ConnectionType.CrossDatabase:
					rtnValue = AllocConnection();
					break;
                case ConnectionType.HostDebug:
					rtnValue = AllocConnection();
					ResetDebugInfo();
					break;
            }
			// Reached for a type not handled above.
			if (rtnValue == null) {
				throw new Exception(string.Format(CONNECTION_INVALID_TYPE, type));
			}
			if (!doNotEnsureOpenConnection) {
				this.EnsureOpenConnection(rtnValue, transaction);
			}
			return rtnValue;
		}

		public IDbConnection Db(ConnectionType type, DatabaseVersion hostdebugversion, string hostdebuginfo) {
			return Db(type, false, hostdebugversion, hostdebuginfo);
		}

		internal IDbConnection Db(ConnectionType type, bool transaction, DatabaseVersion hostdebugversion, string hostdebuginfo) {
			if (hostdebugversion != null && hostdebuginfo != string.Empty) {
				SetDebugInfo(hostdebugversion, hostdebuginfo);
			}
			return Db(type, transaction);
		}

		/// <summary>
		/// Creates, opens and registers a new connection; OpenConnection begins its transaction and
		/// runs the startup SQL before it is added to allConnection, and the trace entry records
		/// the time taken.
		/// </summary>
		private IDbConnection AllocConnection() {
			DateTime start = DateTime.Now;
			IDbConnection idbConnection = CreateConnection();
            this.lastUsed = DateTime.Now;
			OpenConnection(idbConnection);
			ConnectionTrace.AddEntry(this, idbConnection, string.Format(
				CONNECTION_NEW,
				this.Provider.ConnectionIDName,
				ConnectionIdentifier(idbConnection),
				DateTime.Now.Subtract(start)),
				null);
			lock (allConnection) {
				allConnection.Add(idbConnection);
			}
			return idbConnection;
		}

		/// <summary>
		/// Takes a pooled connection, preferring one that is not the background connection and, for
		/// noTransaction, skipping those with a recorded transaction; the chosen one leaves the
		/// pool. For a pool holding the background connection and then c2, the loop settles on c2.
		/// If none fits a new connection is allocated, and for noTransaction the transaction begun
		/// while opening it is rolled back and forgotten.
		/// </summary>
		private IDbConnection FindLongConnection(bool noTransaction) {
			IDbConnection findConnection = null;
			// Search for an open non busy connection
			lock (extraConnections) {
				foreach (IDbConnection conn in extraConnections) {
					if (noTransaction) {
						lock (transactions) {
							if (transactions.ContainsKey(conn)) {
								continue;
							}
						}
					}
					findConnection = conn;
					if (conn != backgroundConnection) {
						break;
					}
				}
				if (findConnection != null) {
					extraConnections.Remove(findConnection);
				}
			}
			// Did not find a open free connection, alloc a new one
			if (findConnection == null) {
				findConnection = AllocConnection();
				if (noTransaction) {
					lock (transactions) {
						TransactionData tran;
						if (transactions.TryGetValue(findConnection, out tran)) {
							RollbackTransaction(findConnection, tran.Transaction, false);
							transactions.Remove(findConnection);
						}
					}
				}
			}
			return findConnection;
		}

		/// <summary>
		/// Commits one connection's recorded transaction under its sync object, skipping a busy
		/// connection. Commit errors are reported, not thrown. The transaction is then disposed and
		/// forgotten, and the connection is closed if it is in the pool.
		/// </summary>
		public void CommitConnection(IDbConnection connection) {
			object syncObject = SyncObject(connection);
			Lock.Acquire(syncObject);
			try {
				if (ConnectionBusy(connection)) {
					return;
				}
				object tran = null;
				lock (transactions) {
					if (transactions.ContainsKey(connection)) {
						tran = transactions[connection].Transaction;
					}
				}
				if (tran != null) {
					try {
						CommitTransaction(connection, tran, false);
                        lastUsed = DateTime.Now;
                        ConnectionTrace.AddEntry(this, connection, string.Format(CONNECTION_COMMIT, this.Provider.ConnectionIDName, ConnectionIdentifier(connection)), null);
					} catch (Exception exc) {
						NotificationManager.Exception(this, exc);
					}
					IDisposable idis = tran as IDisposable;
					if (idis != null) {
						idis.Dispose();
					}
					lock (transactions) {
						transactions.Remove(connection);
					}
					// this has to be after the transaction is removed because otherwise it wil start a new one immediately
					lock (extraConnections) {
						if (extraConnections.Contains(connection)) {
							extraConnections.Remove(connection);
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosing(this, this, connection);
							}
							this.CloseConnection(connection);
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosed(this, this, connection);
							}
						}
					}
				}
			} finally {
				Lock.Release(syncObject);
			}
		}

		/// <summary>
		/// Same flow as CommitConnection with a rollback. A failed rollback first goes to
		/// CheckRestartConnectionException; if that does not reopen, the error is reported, a
		/// NullReferenceException from the DB2 driver being reported as a lost connection instead.
		/// Errors from the restart check itself are reported as well.
		/// </summary>
		public void RollbackConnection(IDbConnection connection) {
			object syncObject = SyncObject(connection);
			Lock.Acquire(syncObject);
			try {
				if (ConnectionBusy(connection)) {
					return;
				}
				object tran = null;
				lock (transactions) {
					if (transactions.ContainsKey(connection)) {
						tran = transactions[connection].Transaction;
					}
				}
				if (tran != null) {
					try {
						RollbackTransaction(connection, tran, false);
                        lastUsed = DateTime.Now;
                        ConnectionTrace.AddEntry(this, connection, string.Format(CONNECTION_ROLLBACK, this.Provider.ConnectionIDName, ConnectionIdentifier(connection)), null);
					} catch (Exception exc) {
						bool connRestarted = false;
						Exception x = null;
						try {
							connRestarted = CheckRestartConnectionException(true, exc, connection);
						} catch (Exception restartCheckExc) {
							x = restartCheckExc;
						}
						if (!connRestarted) {
							if (this.Type == "DB2" && exc.Source.StartsWith("IBM.Data.DB2") && exc is NullReferenceException) {
								NotificationManager.Exception(this, new IgnoredException(CONNECTION_LOST_AND_ERROR));
							} else {
								NotificationManager.Exception(this, exc);
							}
						}
						if (x != null) {
							NotificationManager.Exception(this, x);
						}
					}
					IDisposable idis = tran as IDisposable;
					if (idis != null) {
						idis.Dispose();
					}
					lock (transactions) {
						transactions.Remove(connection);
					}
					// this has to be after the transaction is removed because otherwise it wil start a new one immediately
					lock (extraConnections) {
						if (extraConnections.Contains(connection)) {
							extraConnections.Remove(connection);
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosing(this, this, connection);
							}
							this.CloseConnection(connection);
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosed(this, this, connection);
							}
						}
					}
				}
			} finally {
				Lock.Release(syncObject);
			}
		}

		/// <summary>
		/// Commits or rolls back every recorded transaction. The caller must hold the transactions
		/// lock, since the method exits and re-enters it. Keys are copied first because entries are
		/// removed in the loop. Connections that are not open, are busy, or whose sync object
		/// another thread holds are skipped. For connections other than the foreground and
		/// background ones the transactions lock is dropped before extraConnections is taken,
		/// keeping the order used elsewhere, and a connection still in the pool is closed.
		/// </summary>
		private void CommitRollback(bool commit) {
			IDbConnection[] allCurrent = transactions.Keys.ToArray();
			foreach (IDbConnection con in allCurrent) {
				object syncObject = SyncObject(con);
				if (con.State == ConnectionState.Open && !ConnectionBusy(con) && Monitor.TryEnter(syncObject)) {
					try {
						object tran = transactions[con].Transaction;
						if (tran != null) {
							try {
								this.lastUsed = DateTime.Now;
								if (commit) {
									CommitTransaction(con, tran, true);
									ConnectionTrace.AddEntry(this, con, string.Format(CONNECTION_EXPLICIT_COMMIT, this.Provider.ConnectionIDName, ConnectionIdentifier(con)), null);
								} else {
									RollbackTransaction(con, tran, true);
									ConnectionTrace.AddEntry(this, con, string.Format(CONNECTION_EXPLICIT_ROLLBACK, this.Provider.ConnectionIDName, ConnectionIdentifier(con)), null);
								}
							} catch (Exception exc) {
								bool connRestarted = false;
								Exception x = null;
								try {
									connRestarted = CheckRestartConnectionException(true, exc, con);
								} catch (Exception restartCheckExc) {
									x = restartCheckExc;
								}
								if (!connRestarted) {
									NotificationManager.Exception(this, exc);
								}
								if (x != null) {
									NotificationManager.Exception(this, x);
								}
							}
							IDisposable idis = tran as IDisposable;
							if (idis != null) {
								idis.Dispose();
							}
							transactions.Remove(con);
						}
						if (con != backgroundConnection && con != foregroundConnection) {
							Monitor.Exit(transactions);
							try {
								lock (extraConnections) {
									if (!extraConnections.Contains(con)) {
										continue;
									}
									extraConnections.Remove(con);
								}
							} finally {
								Monitor.Enter(transactions);
							}
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosing(this, this, con);
							}
							this.CloseConnection(con);
							if (connectMediator.Notification) {
								NotificationManager.ADOConnectionClosed(this, this, con);
							}
							transactions.Remove(con);
						}
					} finally {
						Monitor.Exit(syncObject);
					}
				}
			}
		}

		/// <summary>
		/// Shows the open-transaction prompt on the UI thread, going through Global.Invoke when
		/// called from the watcher thread.
		/// </summary>
		private DialogResult CheckTransactions() {
			if (Global.InvokeRequired) {
				return (DialogResult)Global.Invoke(new CheckTransactionDelegate(CheckTransactions), new object[0]);
			}
			return ConfirmationForm.Show(Confirmations.OpenTransactionTimeout, ConfirmationButtons.YesNoCancel, SystemIcons.Exclamation, Global.ApplicationName,
				Global.GetString(typeof(Connection), "You have had an open transaction for a long period.\nThis could keep others from accessing the database because you might be holding locks.\nHow would you like to continue?"),
				null, new ConnectionTimeoutControl());
		}

		/// <summary>
		/// Watcher loop: wakes once a second and exits when signalled or when the thread field is
		/// cleared. With MaxOpenTransaction at zero it does nothing more. Otherwise it closes the
		/// whole connection once it has been unused for IdleConnectionTimeout seconds, when that is
		/// positive, which also ends the loop; prompts when a pooled transaction is older than
		/// MaxOpenTransaction seconds; and closes pooled connections without a transaction after
		/// more than 30 idle seconds. Exceptions are reported and the loop goes on.
		/// </summary>
		private void CheckOpenTransactions() {
			TimeSpan idleLimit = new TimeSpan(0, 0, 30);
			Dictionary<IDbConnection, DateTime> unusedSince = new Dictionary<IDbConnection, DateTime>();
			while (true) {
				if (stopTransactionThread.WaitOne(1000, false) || transactionThread == null) {
					stopTransactionThread.Reset();
					return;
				}
				try {
					if (Global.Settings.MaxOpenTransaction == 0) {
						continue;
					}
					bool expired = false;
					DateTime now = DateTime.Now;
					if (Global.Settings.IdleConnectionTimeout > 0) {
						if (now.Subtract(lastUsed).TotalSeconds >= Global.Settings.IdleConnectionTimeout) {
							Global.BeginInvoke(new ThreadStart(ClosedInnactivity), new object[0]);
							break;
						}
					}
					lock (transactions) {
						foreach (KeyValuePair<IDbConnection, TransactionData> kv in transactions) {
							// Only pooled connections count, so the foreground and background
							// connections can hold a transaction open without a prompt; with
							// MaxOpenTransaction at 600 a transaction recorded 601 seconds ago is
							// expired.
							if (kv.Key != foregroundConnection && kv.Key != backgroundConnection && kv.Value.Started.AddSeconds(Global.Settings.MaxOpenTransaction) < now) {
								expired = true;
								break;
							}
						}
					}
					lock (extraConnections) {
						lock (transactions) {
							// A pooled connection without a transaction is timestamped when first
							// seen and closed on a later pass once more than 30 seconds have
							// passed; the loop stops after closing one, since the list it walks
							// has just changed.
							Dictionary<IDbConnection, DateTime> stillUnused = new Dictionary<IDbConnection, DateTime>();
							foreach (IDbConnection conn in extraConnections) {
								if (!transactions.ContainsKey(conn)) {
									if (!unusedSince.ContainsKey(conn)) {
										stillUnused[conn] = now;
									} else {
										DateTime since = unusedSince[conn];
										if (now.Subtract(since) > idleLimit) {
											extraConnections.Remove(conn);
											if (connectMediator.Notification) {
												NotificationManager.ADOConnectionClosing(this, this, conn);
											}
											this.CloseConnection(conn);
											if (connectMediator.Notification) {
												NotificationManager.ADOConnectionClosed(this, this, conn);
											}
											break;
										}
										stillUnused[conn] = since;
									}
								}
							}
							unusedSince = stillUnused;
						}
					}
					// Yes and Ignore roll back, No commits, and Cancel keeps the transactions
					// open; every start time is then reset, so the prompt can only return after
					// another full interval.
					if (expired) {
						try {
							switch (CheckTransactions()) {
								case DialogResult.Ignore:
								case DialogResult.Yes:
									Rollback();
									break;
								case DialogResult.No:
									Commit();
									break;
							}
						} finally {
							now = DateTime.Now;
							lock (transactions) {
								foreach (KeyValuePair<IDbConnection, TransactionData> kv in transactions) {
									kv.Value.Started = now;
								}
							}
						}
					}
				} catch (Exception ex) {
					NotificationManager.Exception(this, ex);
				}
			}
		}

		/// <summary>
		/// Closes everything and tells the user that the connection was closed for inactivity.
		/// </summary>
		private void ClosedInnactivity() {
			ForceClose();
			string message = Global.GetString(typeof(Connection), "Connection {0} was closed due to innactivity", ConnectOptions.Name);
			ConfirmationForm.Show(message, new ConfParam[] {
				new ConfIdentifier(Confirmations.IdleConnectionTimeout)
			});
		}

		/// <summary>
		/// Builds a command on the connection with the timeout, the recorded transaction if any,
		/// and the SQL text. A single IDataParameterCollection argument is expanded into cloned
		/// parameters and a single List&lt;IDataParameter&gt; into its items. Text not starting
		/// with XQUERY, ignoring case, is evaluated by SqlBuilder and SqlFunction, which produce
		/// the final text and bind parameters; XQUERY text is used as is. The release flag goes to
		/// the ProxyCommand.
		/// </summary>
		protected virtual ProxyCommand PrepareQuery(IDbConnection connection, bool release, string sql, object[] parameters) {
			IDbCommand command = connection.CreateCommand();
			if (Capabilities.CommandTimeout) {
				if (Global.Settings.CommandTimeout > 0) {
					command.CommandTimeout = Global.Settings.CommandTimeout;
				} else {
					command.CommandTimeout = 14 * 24 * 3600; // treated as never timing out
				}
			}
			AssignTransaction(command);
			IDataParameter[] bindParameters;
			// Cloning leaves the caller's collection and its parameters untouched.
			if (parameters != null && parameters.Length == 1 && parameters[0] is IDataParameterCollection) {
				IDataParameterCollection collection = (IDataParameterCollection)parameters[0];
				parameters = new object[collection.Count];
				int index = 0;
				foreach (IDataParameter parm in collection) {
					parameters[index] = CloneParameter(parm);
					index++;
				}
			}
			if (parameters != null && parameters.Length == 1 && parameters[0] is List<IDataParameter>) {
				List<IDataParameter> parmList = (List<IDataParameter>)parameters[0];
				parameters = new object[parmList.Count];
				parmList.ToArray().CopyTo(parameters, 0);
			}
			if (!sql.StartsWith("XQUERY", true, CultureInfo.InvariantCulture)) {
				sql = SqlBuilder.EvaluateSql(this, sql);
				command.CommandText = SqlFunction.EvaluateSql(this, sql, parameters, out bindParameters);
				if (bindParameters != null) {
					foreach (object parm in bindParameters) {
						command.Parameters.Add(parm);
					}
				}
			} else {
				command.CommandText = sql;
			}
			return new ProxyCommand(this, command, release);
		}

		/// <summary>
		/// Returns the recorded transaction as IDbTransaction, or null when none is recorded or it
		/// is of another type.
		/// </summary>
		protected IDbTransaction Transaction(IDbConnection connection) {
			lock (transactions) {
				if (transactions.ContainsKey(connection)) {
					return transactions[connection].Transaction as IDbTransaction;
				}
				return null;
			}
		}

        /// <summary>
        /// Pairs a transaction with the local time it was recorded; the watcher compares Started
        /// against MaxOpenTransaction and resets it after each prompt.
        /// </summary>
        private sealed class TransactionData {
			public object Transaction;
			public DateTime Started = DateTime.Now;

			public TransactionData(object transaction) {
				this.Transaction = transaction;
			}
		}

		delegate void ConnectionLostAndErrorHandler(object sender, Exception exc);

		delegate DialogResult CheckTransactionDelegate();

		/// <summary>
		/// Countdown control for the open-transaction prompt; its label announces a rollback, and
		/// on load it renames the Yes, No and Cancel buttons of the surrounding confirmation to
		/// Rollback, Commit and Keep Open, matching how CheckOpenTransactions treats those answers.
		/// </summary>
		private sealed class ConnectionTimeoutControl : ConfirmationTimeoutControl {
			public ConnectionTimeoutControl() {
				this.Label = Global.GetString(typeof(Connection), "Will rollback transaction in {0} seconds");
				this.Load += ConnectionTimeoutControl_Load;
			}

			void ConnectionTimeoutControl_Load(object sender, EventArgs e) {
				Form f = this.TopLevelControl as Form;
				if (f != null) {
					foreach (Control ctlForm in f.Controls) {
						ConfirmationForm confForm = ctlForm as ConfirmationForm;
						if (confForm != null) {
							foreach (Control ctlPanel in confForm.Controls) {
								Quest.Toad.Controls.ButtonPanelControl panel = ctlPanel as Quest.Toad.Controls.ButtonPanelControl;
								if (panel != null) {
									foreach (SimpleButton btn in panel.Buttons) {
										DialogResult res = btn.DialogResult;
										switch (res) {
											case DialogResult.Yes:
												btn.Text = Global.GetString(typeof(Connection), "Rollback");
												break;
											case DialogResult.No:
												btn.Text = Global.GetString(typeof(Connection), "Commit");
												break;
											case DialogResult.Cancel:
												btn.Text = Global.GetString(typeof(Connection), "Keep Open");
												break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region Table Reading
		/// <summary>
		/// Builds an empty FastTable from the reader's schema. Each column records its database
		/// type name and size, is non-nullable only when AllowDBNull is explicitly false, is
		/// flagged for identity and auto-increment when reported, and is excluded from the adapter
		/// when ReadDataColumn declines it. Duplicate names get a counter, so three columns named
		/// ID become ID, ID1 and ID2, and nameless columns become "[No name 1]", "[No name 2]" and
		/// so on, skipping names already taken.
		/// </summary>
		public virtual FastTable CreateTable(IDataReader reader, FastReadOptions options) {
			FastTable table = new FastTable(options.SpoolResults);
			DataTable schema = reader.GetSchemaTable();
			Hashtable names = new Hashtable();
			bool hasIdentity = schema.Columns.Contains("IsIdentity");
			int index = 0;
			foreach (DataRow schemaRow in schema.Rows) {
				FastColumn column = CreateTableColumn(reader, schemaRow, index, options);
				if (column != null) {
					column.ExtendedProperties.Add("DatabaseType", reader.GetDataTypeName(index));
					if (!column.ExtendedProperties.Contains("ColumnSize") && schemaRow.Table.Columns.Contains("ColumnSize")) {
						column.ExtendedProperties.Add("ColumnSize", schemaRow["ColumnSize"]);
					}
					index++;
					object value = schemaRow["AllowDBNull"];
					if (value != null && !(value is DBNull) && !(bool)value) {
						column.AllowDBNull = false;
					}
					bool unique = string.IsNullOrEmpty(column.ColumnName);
					while (!unique) {
						if (!names.Contains(column.ColumnName)) {
							names[column.ColumnName] = 1;
							unique = true;
						} else {
							int count = (int)names[column.ColumnName];
							names[column.ColumnName] = count + 1;
							column.ColumnName = column.ColumnName + count.ToString(CultureInfo.CurrentCulture);
						}
					}
					// IsIdentity is only read when the schema table has such a column.
					if (hasIdentity) {
						value = schemaRow["IsIdentity"];
					} else {
						value = null;
					}
					if (value != null && !(value is DBNull) && (bool)value) {
						column.ExtendedProperties["IsIdentity"] = true;
					}
					if (!ReadDataColumn(column, options)) {
						column.ExtendedProperties["ExcludeAdapter"] = true;
					}
					value = schemaRow["IsAutoIncrement"];
					if (value != null && !(value is DBNull) && (bool)value) {
						column.ExtendedProperties["IsAutoIncrement"] = true;
					}
					table.Columns.Add(column);
				}
			}
			int noName = 0;
			foreach (FastColumn unnamed in table.Columns) {
				if (string.IsNullOrEmpty(unnamed.ColumnName)) {
					noName++;
					while (names.Contains(string.Format("[No name {0}]", noName.ToString(CultureInfo.CurrentCulture)))) {
						noName++;
					}
					unnamed.ColumnName = string.Format("[No name {0}]", noName.ToString(CultureInfo.CurrentCulture));
				}
			}
			table.AcceptChanges();
			return table;
		}

		/// <summary>
		/// Binary columns are skipped unless LOBs are requested; ReadRow leaves their values null.
		/// </summary>
		protected virtual bool ReadDataColumn(FastColumn column, FastReadOptions options) {
			if (options.ReadLobs) {
				return true;
			}
			if (column.DataType == typeof(byte[])) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Removes comment text from the reported name; if nothing is left, the name is kept as
		/// reported.
		/// </summary>
		protected virtual FastColumn CreateTableColumn(IDataReader reader, DataRow schemaRow, int columnIndex, FastReadOptions options) {
			string columnName = (string)schemaRow["ColumnName"];
			string stripped = stripComment.Replace(columnName, "");
			return new FastColumn(stripped.Length > 0 ? stripped : columnName, (Type)schemaRow["DataType"]);
		}

		public void ReadRow(IDataReader reader, FastTable datatable, FastReadOptions options) {
			ReadRow(reader, datatable, options, null);
		}

		/// <summary>
		/// Fills one row. Without ReadLobs, binary columns stay null. A pre/post-process handler
		/// may replace the values through args.Data or set it to null to drop the row.
		/// </summary>
		public virtual void ReadRow(IDataReader reader, FastTable datatable, FastReadOptions options, ToadDataAdapter.PrePostProcessHandler prePostProcessHandler) {
			object[] values = new object[datatable.Columns.Count];
			if (options.ReadLobs) {
				reader.GetValues(values);
			} else {
				for (int i = 0; i < reader.FieldCount; i++) {
					if (datatable.Columns[i].DataType != typeof(byte[])) {
						values[i] = reader.GetValue(i);
					}
				}
			}
			if (prePostProcessHandler != null) {
				ToadDataAdapter.PrePostProcessArgs args = new ToadDataAdapter.PrePostProcessArgs(values, datatable);
				prePostProcessHandler(datatable, args);
				if (args.Data == null) {
					return;
				}
				datatable.AddRowAccepted(args.Data);
				return;
			}
			datatable.AddRowAccepted(values);
		}

		public virtual void RowsReadingFinished(IDataReader reader, FastTable datatable, FastReadOptions options, ToadDataAdapter.PrePostProcessHandler prePostProcessHandler) {
		}

		public virtual DataTable CreateDataTable(FastTable table) {
			return DefaultFastConversion.DefaultCreateDataTable(table);
		}

		public virtual DataRow LoadDataRow(DataTable table, FastTable fastTable, object[] originalRow, object[] newRow) {
			return DefaultFastConversion.DefaultLoadDataRow(table, fastTable, originalRow, newRow);
		}

		public virtual bool GenerateInsertValues(object row, StringBuilder builder, TrlCollection trlColumns) {
			return false;
		}
		#endregion

		#region Value To String and Parsing
		/// <summary>
		/// Formats decimal, float and double with the given format, which defaults to en-US;
		/// integers and all other types give false and an empty string. For example 1234.5m gives
		/// "1234.5" in en-US.
		/// </summary>
		public virtual bool TryDecimalNumber(object obj, out string temp, NumberFormatInfo numberFormat) {
			if (numberFormat == null) {
				numberFormat = new CultureInfo("en-US").NumberFormat;
			}
			if (obj is decimal) {
				decimal b = (decimal)obj;
				temp = b.ToString(numberFormat);
				return true;
			} else if (obj is float) {
				float b = (float)obj;
				temp = b.ToString(numberFormat);
				return true;
			} else if (obj is double) {
				double b = (double)obj;
				temp = b.ToString(numberFormat);
				return true;
			}
			temp = string.Empty;
			return false;
		}

		/// <summary>
		/// Formats date and time values as literal text. Null or DBNull gives true with a null
		/// string. A DateTime uses formatString, by default the sortable "u" pattern yyyy-MM-dd
		/// HH:mm:ssZ with the Z trimmed unless useCurrentCulture; a DATE column keeps the part
		/// before the first space and a TIME column the part after it. TimeSpan uses its default
		/// text and DateTimeOffset the given format or yyyy-MM-dd HH:mm:ss zzz. Other types give
		/// false.
		/// </summary>
		public virtual bool TryDateTimeColumnValue(object value, out string dateTimeString, ITrlDatatype columnTrl, string formatString, bool useCurrentCulture) {
			dateTimeString = null;
			if (value == null || value.GetType() == typeof(System.DBNull) || value == System.DBNull.Value) {
				return true;
			}
			// SQL date is not compatible to the millisecond format
			if (string.IsNullOrEmpty(formatString)) {
				formatString = "u"; // Sortable format
			}
			// Convert to string
			if (value is DateTime) {
				if (useCurrentCulture) {
					dateTimeString = ((DateTime)value).ToString(formatString);
				} else {
					dateTimeString = ((DateTime)value).ToString(formatString).TrimEnd(new char[]{'Z'});
				}
				// Take away Z and some other stuff
				if (columnTrl != null) {
					if (string.Compare(columnTrl.Datatype, "DATE", true) == 0) {
						dateTimeString = dateTimeString.Substring(0, dateTimeString.IndexOf(' '));
					} else if (string.Compare(columnTrl.Datatype, "TIME", true) == 0) {
						dateTimeString = dateTimeString.Substring(dateTimeString.IndexOf(' ') + 1);
					}
				}
			} else if (value is System.TimeSpan) {
				dateTimeString = ((TimeSpan)value).ToString();
			} else if (value is DateTimeOffset) {
				if (useCurrentCulture)
				{
					dateTimeString = ((DateTimeOffset)value).ToString(formatString);
				}
				else
				{
					dateTimeString = ((DateTimeOffset)value).ToString("yyyy-MM-dd HH:mm:ss zzz");
				}
			} else {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Turns a value into literal text and says whether it needs string quoting. Nulls give
		/// true with a null string, strings and booleans come back as text with isString set,
		/// binary values become hex without quoting, and decimal, float and double go through
		/// TryDecimalNumber with the chosen locale. Anything else, integer types included, gives
		/// false for providers to handle.
		/// </summary>
		public virtual bool ValueToSQLLiteral(object value, out bool isString, out string valueAsString, bool useCurrentLocale) {
			isString = false;
			INullable nullValue = value as INullable;
			NumberFormatInfo numberLocale = useCurrentLocale ? localNumberLocal : invariantNumberLocale;
			if (value == null || (nullValue != null && nullValue.IsNull) || value is System.DBNull) {
				valueAsString = null;
				return true;
			} else if (value is string) {
				string text = (string)value;
				valueAsString = text;
				isString = true;
				return true;
			} else if (value is Boolean) {
				valueAsString = value.ToString();
				isString = true;
				return true;
			} else if (value is System.Data.SqlTypes.SqlBinary || value is byte[]) {
				valueAsString = Global.BinaryToHexString(value, false);
				isString = false;
				return true;
			} else if (TryDecimalNumber(value, out valueAsString, numberLocale)) {
				isString = false;
				return true;
			} else {
				valueAsString = null;
				isString = false;
				return false;
			}
		}

		public virtual bool DateValueToSQLLiteral(object value, out bool isString, out string valueAsString) {
			valueAsString = null;
			isString = false;
			return false;
		}

		/// <summary>
		/// Parses text typed into a grid cell. TimeSpan columns try TimeSpan.TryParse and then the
		/// time of day of a date-time parse, so "10:30" gives 10:30:00 and, in en-US, "2:30 PM"
		/// gives 14:30:00. Numeric columns try the invariant format first when regional settings
		/// are off and otherwise parse with the current culture; integer columns accept thousands
		/// separators, so "1,000" gives 1000, but no decimal point. Other types use a cached
		/// Parse(string) or string constructor. Failures give false and a null value.
		/// </summary>
		public virtual bool ParseColumnValue(FastColumn dataColumn, ITrlDatatype columnTrl, string inputText, string inputMask, bool useRegionalSettings, out object value) {
			if (dataColumn.DataType.Name == "TimeSpan") {
				try {
					TimeSpan ts;
					if(!TimeSpan.TryParse(inputText, out ts)) {
						ts = DateTime.Parse(inputText).TimeOfDay;
					}
					value = ts;
					return true;
				} catch (Exception exc) {
					if (exc.InnerException != null)
                        Console.WriteLine(exc.InnerException.Message);
				}
			}

			NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
			NumberStyles numberStyles =
				NumberStyles.AllowLeadingSign |
				NumberStyles.AllowDecimalPoint |
				NumberStyles.AllowThousands |
				NumberStyles.AllowExponent;
			if (dataColumn != null && inputText != null) {
				MethodBase parseSupport = GetCustomParseSupport(dataColumn.DataType);
				if (parseSupport != null) {
					try {
						if (dataColumn.DataType == typeof(decimal) ||
							dataColumn.DataType == typeof(System.Data.SqlTypes.SqlDecimal)) {
							decimal valOut;
							if (!useRegionalSettings && decimal.TryParse(inputText, numberStyles, numberFormat, out valOut)) {
								value = valOut;
								return true;
							}
							value = decimal.Parse(inputText, numberStyles);
						} else if (dataColumn.DataType == typeof(float) ||
							dataColumn.DataType == typeof(System.Data.SqlTypes.SqlSingle)) {
							float valOut;
							if (!useRegionalSettings && float.TryParse(inputText, numberStyles, numberFormat, out valOut)) {
								value = valOut;
								return true;
							}
							value = float.Parse(inputText, numberStyles);
						} else if (dataColumn.DataType == typeof(double) ||
							dataColumn.DataType == typeof(System.Data.SqlTypes.SqlDouble)) {
							double valOut;
							if (!useRegionalSettings && double.TryParse(inputText, numberStyles, numberFormat, out valOut)) {
								value = valOut;
								return true;
							}
							value = double.Parse(inputText, numberStyles);
						} else if (dataColumn.DataType == typeof(int) ||
							dataColumn.DataType == typeof(System.Data.SqlTypes.SqlInt32)) {
							numberStyles =
								NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
							int valOut;
							if (!useRegionalSettings && int.TryParse(inputText, numberStyles, numberFormat, out valOut)) {
								value = valOut;
								return true;
							}
							value = int.Parse(inputText, numberStyles);
						} else if (!useRegionalSettings && dataColumn.DataType == typeof(long) ||
							dataColumn.DataType == typeof(System.Data.SqlTypes.SqlInt64)) {
							numberStyles =
								NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
							long valOut;
							if (long.TryParse(inputText, numberStyles, numberFormat, out valOut)) {
								value = valOut;
								return true;
							}
							value = long.Parse(inputText, numberStyles);
						} else if (parseSupport is ConstructorInfo) {
							value = ((ConstructorInfo)parseSupport).Invoke(new object[] { inputText });
                        } else {
                            value = parseSupport.Invoke(dataColumn.DataType, inputMask == null? new object[] { inputText } : new object[] { inputText, inputMask });
						}
						return true;
					} catch (Exception exc) {
						if (exc.InnerException != null) {
                            Console.WriteLine(exc.InnerException.Message);
                        }
					}
				}
			}
			value = null;
			return false;
		}

		/// <summary>
		/// Looks up and caches, per type, a public static Parse(string) or else a constructor
		/// taking a string; the finally block caches a null result too, so a type with neither is
		/// searched once. For int this finds int.Parse(string).
		/// </summary>
		protected virtual MethodBase GetCustomParseSupport(Type type) {
			if (parseSupport.ContainsKey(type)) {
				return (MethodBase)parseSupport[type];
			} else {
				MethodBase method = null;
				try {
					method = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
					if (method == null) {
						method = type.GetConstructor(new Type[] { typeof(string) });
					}
					return method;
				} finally {
					parseSupport[type] = method;
				}
			}
		}

        /// <summary>
        /// Returns format string for specific datatype.
        /// </summary>
        /// <param name="key">a key</param>
        /// <returns>a format string or null, if there is no format string defined for the key</returns>
        public virtual string GetDataTypeFormatString(string key)
        {
            return null;
        }

        public virtual bool IsUnsupportedExportType(string type) {
			return false;
		}

		public virtual bool IsUnsupportedExportType(Type type) {
			return false;
		}

		public virtual bool IsUnsupportedImportType(string type) {
			return false;
		}

		public virtual bool IsUnsupportedImportType(Type type) {
			return false;
		}

		/// <summary>
		/// Accepts either a value or a Type; true for DateTime and DateTimeOffset in both forms.
		/// </summary>
		public virtual bool IsDateTime(Object variable) {
			if (variable == null) {
				return false;
			}
			if (variable is DateTime || variable is DateTimeOffset) {
				return true;
			}
			Type type = variable as Type;
			return type == typeof(DateTime) || type == typeof(DateTimeOffset);
		}

		protected virtual bool IsDateTimeColumn(FastColumn column) {
			return IsDateTime(column.DataType);
		}
		#endregion

        #region explain plan
        public virtual bool CanExplain()
        {
            return true;
        }
        
        public virtual double TotalCost
        {
            get { return 0; }
        }

        public virtual string IncludeActualExecutionPlan(string sql)
        {
            return sql;
        }

        public virtual bool AddActualExecutionPlan(CommandResult result, bool checkOnly)
        {
            return false;
        }

        public List<ActualPlanData> PlanDataList
        {
            get { return planDatalist; }
        }

        public virtual IScriptResultControl[] GetExtraScriptResultControls()
        {
            return null;
        }

        #endregion explain plan
        #region Search
        public virtual bool SearchSourceQuerySupported(string objType)
        {
            return false;
        }

        public virtual bool SearchColumnQuerySupported(string objType)
        {
            return false;
        }

        public virtual TrlCollection SearchSourceQuery(SearchCriteria searchCriteria, ref List<ObjectSearchResultItem> list, params object[] args)
        {
            return null;
        }
        public virtual TrlCollection SearchColumnQuery(SearchCriteria searchCriteria, ref List<ObjectSearchResultItem> list, params object[] args)
        {
            return null;
        }

        public virtual TrlCollection SearchObjectQuery(SearchCriteria searchCriteria, ref List<ObjectSearchResultItem> list, params object[] args)
        {
            return null;
        }
        #endregion

        #region Import
        /// <summary>
        /// Imports data from FastDataTable to target table
        /// </summary>
        /// <param name="connection">connection, where the target table is</param>
        /// <param name="dbConnection">opened connection from where the transaction will be taken</param>
        /// <param name="tableName">target table name</param>
        /// <param name="fastTable">FastTable - memory representation imported data</param>
        /// <param name="columnMapping">index of column definition where the first item in array is first column in result set and its value is index of column definition and so on</param>
        /// <param name="imported">variable where number of imported columns is stored</param>
        public static void ImportData(IConnection connection, IDbConnection dbConnection, string tableName, FastTable fastTable,
            int[] columnMapping, ref long imported)
        {
            // The connection must be a Connection; the import itself is left to the provider's
            // ImportDataInternal, which does nothing in the base class.
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            if (fastTable == null)
                throw new ArgumentNullException("fastTable");
            ((Connection)connection).ImportDataInternal(dbConnection, tableName, fastTable, columnMapping, ref imported);
        }

        /// <summary>
        /// imports data with specific connection
        /// </summary>
        /// <param name="dbConnection">opened connection from where the transaction will be taken</param>
        /// <param name="tableName">target table name</param>
        /// <param name="fastTable">FastTable - memory representation imported data</param>
        /// <param name="columnMapping">index of column definition of destination table, where the first item in array is first column in result set</param>
        /// <param name="imported">variable where number of imported columns is stored</param>
        protected virtual void ImportDataInternal(IDbConnection dbConnection, string tableName, FastTable fastTable,
            int[] columnMapping, ref long imported)
        {
        }

        /// <summary>
        /// A null connection counts as allowed; otherwise the provider's ImportDataAllowedInternal
        /// decides, which is false in the base class.
        /// </summary>
        public static bool ImportDataAllowed(IConnection connection)
        {
            return (connection == null) || ((Connection)connection).ImportDataAllowedInternal;
        }

        /// <summary>
        /// Returns information, whether import data to current connection is allowed. 
        /// So when it is allowed then the ImportData methods can be used and other classes _should_ work (like DataGenerator).
        /// </summary>
        protected virtual bool ImportDataAllowedInternal
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines, whether to display insert using bindings in data grid plugin and result grid
        /// </summary>
        public virtual bool SupportInsertUsingBindings {
            get {
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Batch path objects supply their block directly; others use the given connection or their
        /// own and return its source text, or an empty string when no connection is available.
        /// </summary>
        public static string GetEditorDebugText(Connection conn, Quest.Toad.Trl.ITrl trl) {
            if (trl is BatchSQLTrl) {
                return ((BatchSQLTrl)trl).Block;
            }
            if (conn == null) {
                conn = (Connection)trl.Connection;
            }
            if (conn != null) {
                return conn.GetEditorDebugText(trl);
            }
            return string.Empty;
        }

        public virtual Quest.Toad.Trl.ITrl GetTablespaceListTrl(string strDatabase) {
            return null;
        }
        public virtual Quest.Toad.Trl.ITrl GetTableDatabaseListTrl() {
            return null;
        }

        protected virtual string GetEditorDebugText(Quest.Toad.Trl.ITrl trl) {
            Quest.Toad.Trl.ITrlSource trlWithSource = trl as Quest.Toad.Trl.ITrlSource;
            if (trlWithSource != null) {
                return trlWithSource.Source;
            }
            return String.Empty;
        }

        public virtual Quest.Toad.Trl.ITrl GetOwnerList(string strDatabase)
        {
            return null;
        }

        public virtual string GetDefaultOwner(Quest.Toad.Trl.ITrl trl)
        {
            return null;
        }

        public virtual void EnableAdvancedErrorHandling(IDbConnection connection) {
        }

        public virtual void DisableAdvancedErrorHandling(IDbConnection connection) {
        }

        public virtual List<Exception> GetQueuedExceptions(IDbConnection connection, CommandResult result) {
            return null;
        }

        public virtual string GetDbObjectType(params string[] names) {
            return String.Empty;
        }

        public virtual ToadObjectType GetToadObjectType(string trlType) {
            return ToadObjectType.Unknown;
        }

        public long AlreadyImported {
            get {
                return this.alreadyImported;
            }
        }

        public virtual bool ImportSupportDiscardFile {
            get { return false; }
        }

        /// <summary>
        /// Appends the first inner exception's message after a colon, one level deep, and returns
        /// an empty link.
        /// </summary>
        public virtual string EnhanceDbErrorMessage(Exception exception, out string link) {
            link = string.Empty;

            if (exception.InnerException != null) {
                return string.Format("{0}: {1}", exception.Message, exception.InnerException.Message);
            }

            return exception.Message;
        }

        public virtual bool CanChangePassword {
            get {
                return false;
            }
        }

        public virtual bool ChangePassword() {
            return false;
        }


        /// <summary>
        /// Parses the options XML with external resolution turned off and reports a direct
        /// connection when the first ConnectionType element's text is exactly "Direct"; a missing
        /// element or unparsable XML counts as not direct.
        /// </summary>
        private static bool IsOracleDirectConnection(IConnection conn) {
            // The connection is direct when the ConnectionType node of the connection XML is "Direct".
            if (conn != null) {
                try {
                    XmlTextReader r = new XmlTextReader(new StringReader(conn.ConnectOptions.Xml));
                    r.XmlResolver = null;
                    XmlDocument x = new XmlDocument();
                    x.XmlResolver = null;
                    x.Load(r);
                    XmlNodeList nodes = x.GetElementsByTagName("ConnectionType");
                    if (nodes.Item(0).InnerText == "Direct") return true;
                } catch {
                    // Not an Oracle connection description, so not direct
                }
            }

            return false;
        }

        public virtual Exception PreProcessException(Exception exc) {
            return exc;
        }

        /// <summary>
        /// Releases what LockAllConnections acquired; call it on the same thread with the array
        /// that method returned.
        /// </summary>
        protected void UnlockAllConnections(IDbConnection[] connections) {
            foreach (IDbConnection conn in connections) {
                Monitor.Exit(conn);
            }
            Monitor.Exit(allConnection);
        }

        /// <summary>
        /// Locks allConnection and every connection in it without blocking while holding the list:
        /// free connections are taken with TryEnter, and if any are busy the list lock is released,
        /// those connections are waited for one by one, and the pass repeats to pick up connections
        /// added meanwhile. It returns with allConnection and all listed connections locked.
        /// </summary>
        protected IDbConnection[] LockAllConnections() {
            List<IDbConnection> locked = new List<IDbConnection>();
            List<IDbConnection> blocked = new List<IDbConnection>();
            while (true) {
                Monitor.Enter(allConnection);
                foreach (IDbConnection conn in allConnection) {
                    if (!locked.Contains(conn) && !blocked.Contains(conn)) {
                        if (Monitor.TryEnter(conn)) {
                            locked.Add(conn);
                        } else {
                            blocked.Add(conn);
                        }
                    }
                }
                if (blocked.Count == 0) {
                    return locked.ToArray();
                }
                // We must unlock before we lock the syncObjects
                Monitor.Exit(allConnection);
                foreach (IDbConnection conn in blocked) {
                    Monitor.Enter(conn);
                    locked.Add(conn);
                }
                blocked.Clear();
            }
        }

        /// <summary>
        /// The default lock target is the connection object itself, the same object
        /// LockAllConnections locks.
        /// </summary>
        public virtual object SyncObject(IDbConnection dbConnection) {
            return dbConnection;
        }

        /// <summary>
        /// With MARS several commands can run on one connection, so each command is its own lock
        /// target; otherwise all commands on a connection share the connection's lock.
        /// </summary>
        public virtual object SyncObject(IDbCommand dbCommand) {
            if (this.Capabilities.SupportMARS) {
                return dbCommand;
            } else {
                return dbCommand.Connection;
            }
        }

        /// <summary>
        /// Unknown when there is no path object or it is not bound to a Connection; otherwise the
        /// connection maps the parser's type.
        /// </summary>
        public static ToadObjectType GetToadObjectType(ITrl trl) {

            if (trl == null) {
                return  ToadObjectType.Unknown;
            } 
                 
            Connection conn = trl.Connection as Connection;
            if (conn == null) {
                return ToadObjectType.Unknown;
            } 
            
            return conn.GetToadObjectType(trl.Parser.Type);
        }

        #region Version Control

        /// <summary>
        /// Created on the first call and cached afterwards.
        /// </summary>
        public IVersionControlExtension GetVersionControlExtension() {
            return versionControlExtension ?? (versionControlExtension = CreateVersionControlExtension());
        }

        /// <summary>
        /// Builds a publishing name from the type prefix and either the short description, for
        /// databases without schemas, or host and schema, which also sets schemaSpecific. For an
        /// Oracle connection on host db1 and schema HR the result is "Ora_db1_HR".
        /// </summary>
        public virtual string GetPublishingName(string schema, out bool schemaSpecific) {
            schemaSpecific = false;
            string databasePart = GetPublishingPrefix();
            string namePart = null;
            if (!this.Capabilities.HasSchema) {
                namePart = this.ConnectOptions.DescriptionShort;
            } else {
                namePart = this.ConnectOptions.HostName + "_" + schema;
                schemaSpecific = true;
            }
            return databasePart + "_" + namePart;
        }

        protected virtual string GetPublishingPrefix() {
            return GetDatabasePrefix(this);
        }

        /// <summary>
        /// Maps known connection types to short prefixes; any other type is used unchanged.
        /// </summary>
        private static string GetDatabasePrefix(IConnection conn) {
            switch (conn.Type) {
                case "Access":
                    return "Axs";
                case "Excel":
                    return "Exl";
                case "DB2ZOS":
                    return "DB2Z";
                case "MySQL":
                    return "MSQL";
                case "Oracle":
                    return "Ora";
                case "Teradata":
                    return "Td";
                case "Sybase":
                    return "Sy";
                case "SQLAnywhere":
                    return "SQLA";
                case "TeamServer":
                    return "TS";
                case "SqlServer":
                    return "SS";
                default:
                    return conn.Type;
            }
        }

        protected virtual IVersionControlExtension CreateVersionControlExtension() {
            return new BaseVersionControlExtension(this);
        }
        #endregion

        public virtual System.Exception ProcessHubException(System.Exception exc, IDbConnection conn, CommandResult result)
        {
            return exc;
        }

        public virtual ITrl[] GetTypeTrlAlternatives()
        {
            return null;
        }
    }
}
