/*
 * Runs SQL scripts against a connection. The text is split into parser chunks and each chunk
 * becomes a queued Statement. The queue runs either on the calling thread, through ExecuteScript
 * and ExecuteStatement, or on a worker thread, through backgroundExecuteScript and
 * ExecuteBackground. Before it runs, every statement passes through ExecuteSpecial, where the
 * connection may rewrite it, expand it into more statements placed at the front of the queue,
 * replace it with a ready result, or move it to another connection served by a nested engine.
 * Results go out through PreCommandExecuted and CommandExecuted, and a handler that cancels stops
 * the script. The quit flag, position and statementLength are shared between the worker, the
 * cancel path and the background-task properties, while commits and connection release depend on
 * the auto-commit mode and on whether the last statement is still fetching.
 */
using System;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using Quest.Toad.Exceptions;
using Quest.Toad.Editor;
using Quest.Toad.Parser;
using Quest.Toad.ScriptResults;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Controls;
using Quest.Toad.SQLRecall;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui.Confirmations;
using Quest.FastData;
using Quest.QP5;
using Quest.Toad;

namespace Quest.Toad.Db
{
	/// <summary>
	/// One instance runs one script at a time. The background path keeps its queue in the
	/// statements field and its progress in position and statementLength, which the background-task
	/// members read from other threads, and Cancel can set quit from any thread.
	/// ExecuteBackground's finally raises ExecutionFinished unless the last adapter is still
	/// fetching, in which case adapter_Done raises it when the fetch ends.
	/// </summary>
	public sealed class ScriptEngine : IScriptExecuteEngine, IBackgroundTaskExtended, IHasConnection, IDisposable
	{
		/// <summary>
		/// backgroundExecuteScript skips chunks whose parser line is below this value, but only
		/// when no parameters are passed. With parameters, or on the synchronous paths, it has no
		/// effect, and the default of 0 keeps every chunk.
		/// </summary>
		public int ScriptStartingLine {
			get {
				return scriptStartingLine;
			}
			set {
				scriptStartingLine = value;
			}
		}
		
		/// <summary>
		/// Localized text stored as the Result of statements that completed without rows or a
		/// table; PostProcessResult and the execute methods fall back to it.
		/// </summary>
		public static string SuccessMessage()
		{
			return Global.GetString(typeof(ScriptEngine), "Executed Successfully");
		}

		/// <summary>
		/// Localized text stored as the Result whenever a statement's exception is recorded without
		/// other output to show.
		/// </summary>
		public static string FailureMessage()
		{
			return Global.GetString(typeof(ScriptEngine), "Execution failed");
		}

		/// <summary>
		/// Raised with a cloned result as soon as a background adapter has a table layout, before
		/// rows arrive. CommandExecuted follows for the same statement once reading pauses or ends.
		/// </summary>
		public event ScriptEngineEventHandler PreCommandExecuted;
		/// <summary>
		/// Raised once per reported result, including each extra table and each queued server
		/// error. A handler that sets Cancel on the arguments stops the rest of the script.
		/// </summary>
		public event ScriptEngineEventHandler CommandExecuted;
		/// <summary>
		/// Raised when a run has ended, carrying the schema the connection was left in, or null
		/// when the connection was not read at the end.
		/// </summary>
		public event ScriptEngineDoneHandler ExecutionFinished;

		/// <summary>
		/// One queued unit of work: a parser chunk, its trimmed text, the absolute line it starts
		/// on and how its parameters are obtained. ExecuteSpecial may overwrite Sql when the
		/// connection rewrites the command.
		/// </summary>
		private class Statement
		{
			public QueryResultType Query;
			public IParserChunk Chunk;
			public string Sql;
			public int Line;
			public bool HasParameters;
			public bool AllowDisposeChunk;
			/// <summary>
			/// Cache for GetParameters. It holds the caller's array when one was given; otherwise
			/// it is filled on the first call.
			/// </summary>
			private object[] parameters;

			/// <summary>
			/// Returns the cached array if there is one. Otherwise it asks
			/// Global.StatementParameters to derive parameters from the SQL and the chunk, passing
			/// the context's identifiers when a context is given, and keeps that array. The
			/// connection and context of the first call therefore decide the outcome for every
			/// later call.
			/// </summary>
			public object[] GetParameters(Connection connection, SpecialExecuteContext context)
			{
				if (parameters == null) {
					parameters = Global.StatementParameters(connection, Sql, context != null ? context.Identifiers : null, Chunk);
				}
				return parameters;
			}


			/// <summary>
			/// Constructor for caller-supplied parameters; the chunk may be disposed after the
			/// statement runs.
			/// </summary>
			public Statement(QueryResultType query, IParserChunk chunk, int line, object[] parameters)
				: this(query, chunk, line, parameters, true)
			{
			}

			/// <summary>
			/// Constructor for statements whose parameters are derived lazily when executed; the
			/// chunk may be disposed after it runs.
			/// </summary>
			public Statement(QueryResultType query, IParserChunk chunk, int line)
				: this(query, chunk, line, true)
			{
			}

			/// <summary>
			/// HasParameters is set, so the callers pass this array to ExecuteSpecial and to
			/// expanded statements through GetParameters. allowDisposeChunk is false when one chunk
			/// is queued several times by a repeat count, so that running the first copy does not
			/// dispose a chunk that later copies still use.
			/// </summary>
			public Statement(QueryResultType query, IParserChunk chunk, int line, object[] parameters, bool allowDisposeChunk)
			{
				Query = query;
				Chunk = chunk;
				Sql = chunk.Text.Trim();
				this.parameters = parameters;
				this.HasParameters = true;
				Line = line;
				AllowDisposeChunk = allowDisposeChunk;
			}

			/// <summary>
			/// HasParameters stays false, so ExecuteSpecial receives null parameters and
			/// GetParameters derives them from the connection only when the statement is executed.
			/// </summary>
			public Statement(QueryResultType query, IParserChunk chunk, int line, bool allowDisposeChunk)
			{
				Query = query;
				Chunk = chunk;
				Sql = chunk.Text.Trim();
				this.parameters = null;
				this.HasParameters = false;
				Line = line;
				AllowDisposeChunk = allowDisposeChunk;
			}
		}

		/// <summary>
		/// Connection wrapper the engine works through; ExecuteBackground replaces it when a
		/// statement asks to continue on another connection.
		/// </summary>
		private Connection connection;
		/// <summary>
		/// Kind of pooled connection that Connection.Db hands out when no dbConnection was
		/// supplied; it also decides whether the last background statement may keep fetching after
		/// the run loop ends.
		/// </summary>
		private ConnectionType connectionType = ConnectionType.Foreground;
		/// <summary>
		/// Cleared once the last statement is left fetching in the background, so that
		/// ExecuteBackground's finally leaves the connection open for adapter_Done to release.
		/// </summary>
		private bool release = true;
		/// <summary>
		/// Set by Cancel, or by a CommandExecuted handler that cancels during a paused read; every
		/// execution loop checks it before taking the next statement.
		/// </summary>
		private bool quit;
		/// <summary>
		/// Adapter of the current result-returning background statement, or null after a non-query.
		/// Cancel, IsAlive, InternalDescription and the commit checks look at whether it is still
		/// fetching.
		/// </summary>
		private ToadDataAdapter backgroundAdapter;
		/// <summary>
		/// Index of the statement being worked on in a background run; once it reaches
		/// statementLength the run is over. For example, three statements with two done give
		/// position 2.
		/// </summary>
		private int position;
		/// <summary>
		/// Total number of statements in the background run. It grows when special commands expand
		/// into more statements.
		/// </summary>
		private int statementLength;
		/// <summary>
		/// Queue of the background run. It stays null until a background run starts, which lets
		/// IsAlive report false for engines that were only used synchronously.
		/// </summary>
		private List<Statement> statements;
		private string currentStatement;
		/// <summary>
		/// Row limit passed to every adapter. 0 fetches only the table layout; the default is -1.
		/// </summary>
		private int readRows = -1;
		/// <summary>
		/// Stamped on every CommandResult this engine creates, so that all results of one engine
		/// can be grouped together.
		/// </summary>
		private Guid scriptGuid;
		/// <summary>
		/// Schema switched to before running. It is only set through DefaultSchema, which ignores
		/// empty values.
		/// </summary>
		private string defaultSchema;
		private bool spoolResults = true;
		private bool readLobs = Global.Settings.ReadLobs;
		private EventHandler notificationClickHandler;
		private ScriptEngineManager manager;
		private IDbConnection dbConnection;
		/// <summary>
		/// Connection the current background run uses. It can differ from dbConnection when it was
		/// taken from the pool or switched by the manager, and adapter_Done commits on it and
		/// releases it.
		/// </summary>
		private IDbConnection useConnection;
		private SpecialExecuteContext context;
		/// <summary>
		/// Command currently running outside a background adapter. It is read and written under
		/// lock(this), so that Cancel can cancel it from another thread.
		/// </summary>
		private System.Data.IDbCommand activeCommand;
		/// <summary>
		/// initialStartTime is fixed when a run starts and exposed by StartTime; Description
		/// measures elapsed time from startTime.
		/// </summary>
		private DateTime initialStartTime;
		private DateTime startTime;
		private bool processing;
		/// <summary>
		/// Limits the "other active queries" warning to one dialog per engine.
		/// </summary>
		private bool warnedOther;
		private AutoCommitEnum autoCommit;
		/// <summary>
		/// Result whose layout adapter_SchemaReady has announced but that has not yet been reported
		/// through CommandExecuted.
		/// </summary>
		private CommandResult lastCommandResult;
		private bool includeExecutionPlan;
		/// <summary>
		/// Nested engine running a statement that asked for another connection; Cancel forwards to
		/// it.
		/// </summary>
		private ScriptEngine otherScriptEngine;
		/// <summary>
		/// When true, the last background statement is fetched in full inside the run instead of
		/// continuing to fetch after the run loop ends.
		/// </summary>
		private bool forceNoBackgroundAdapter = false;
		private int scriptStartingLine;

		/// <summary>
		/// Takes a background-type connection from the pool for each run. AutoCommit follows the
		/// connection: off gives Off, and on gives EveryStatement when the global per-statement
		/// setting is on, or On otherwise.
		/// </summary>
		public ScriptEngine(IConnection connection)
		{
			this.connection = (Connection)connection;
			this.connectionType = ConnectionType.Background;
			this.scriptGuid = Guid.NewGuid();
			this.autoCommit = connection.AutoCommit ? (Global.Settings.AutoCommitEachStatement ? AutoCommitEnum.EveryStatement : AutoCommitEnum.On) : AutoCommitEnum.Off;
		}

		/// <summary>
		/// Runs on the given database connection, which the engine never releases. The connection
		/// type stays at its foreground default.
		/// </summary>
		public ScriptEngine(IConnection connection, IDbConnection dbConnection)
		{
			this.connection = (Connection)connection;
			this.dbConnection = dbConnection;
			this.scriptGuid = Guid.NewGuid();
			this.autoCommit = connection.AutoCommit ? (Global.Settings.AutoCommitEachStatement ? AutoCommitEnum.EveryStatement : AutoCommitEnum.On) : AutoCommitEnum.Off;
		}

		/// <summary>
		/// Used by the manager. The engine runs on the manager's connection and ExecuteBackground
		/// can ask the manager to switch schema or connection.
		/// </summary>
		internal ScriptEngine(IConnection connection, ScriptEngineManager manager)
		{
			this.connection = (Connection)connection;
			this.manager = manager;
			this.dbConnection = manager.DbConnection;
			this.scriptGuid = Guid.NewGuid();
			this.autoCommit = connection.AutoCommit ? (Global.Settings.AutoCommitEachStatement ? AutoCommitEnum.EveryStatement : AutoCommitEnum.On) : AutoCommitEnum.Off;
		}

		/// <summary>
		/// Takes a pooled connection of the given type for each run.
		/// </summary>
		public ScriptEngine(IConnection connection, ConnectionType connectionType)
		{
			this.connection = (Connection)connection;
			this.connectionType = connectionType;
			this.scriptGuid = Guid.NewGuid();
			this.autoCommit = connection.AutoCommit ? (Global.Settings.AutoCommitEachStatement ? AutoCommitEnum.EveryStatement : AutoCommitEnum.On) : AutoCommitEnum.Off;
		}

		/// <summary>
		/// Cancelled is cleared first so that cancelling here does not raise it. A running engine
		/// is cancelled and subscribes engine_ExecutionFinished, so Dispose runs again when the run
		/// ends; an idle engine drops all its event handlers.
		/// </summary>
		public void Dispose()
		{
			cancelledEvent = null;
			if (IsAlive) {
				Cancel();
				ExecutionFinished += engine_ExecutionFinished;
			} else {
				PreCommandExecuted = null;
				CommandExecuted = null;
				ExecutionFinished = null;
			}
		}

		/// <summary>
		/// Builds an engine that shows each result in the results window and disposes itself once
		/// its run finishes.
		/// </summary>
		public static ScriptEngine CreateResultScriptEngine(Connection connection, ConnectionType connectionType)
		{
			ScriptEngine result = new ScriptEngine(connection, connectionType);
			result.CommandExecuted += ScriptResultsControl.ShowCommandResultCallback;
			result.ExecutionFinished += result.engine_ExecutionFinished;
			return result;
		}

		/// <summary>
		/// Called when the run has finished; Dispose then takes its idle branch if IsAlive is false
		/// and drops the handlers.
		/// </summary>
		private void engine_ExecutionFinished(object sender, EventArgs e)
		{
			Dispose();
		}

		/// <summary>
		/// Same as the two-argument form, using a background-type connection.
		/// </summary>
		public static ScriptEngine CreateResultScriptEngine(Connection connection)
		{
			return CreateResultScriptEngine(connection, ConnectionType.Background);
		}

		public EventHandler NotificationClickHandler {
			get { return notificationClickHandler; }
			set { notificationClickHandler = value; }
		}

		public AutoCommitEnum AutoCommit {
			get { return autoCommit; }
			set { autoCommit = value; }
		}

		public bool SpoolResults {
			get { return spoolResults; }
			set { spoolResults = value; }
		}

		public bool ReadLobs {
			get { return readLobs; }
			set { readLobs = value; }
		}

		public int ReadRows {
			get { return readRows; }
			set { readRows = value; }
		}

		public bool IncludeExecutionPlan {
			get { return includeExecutionPlan; }
			set { includeExecutionPlan = value; }
		}

		public Connection Connection {
			get { return connection; }
			set {
				if (connection == value) {
					return;
				}
				connection = value;
			}
		}

		public bool ForceNoBackgroundAdapter {
			get {
				return forceNoBackgroundAdapter;
			}
			set {
				forceNoBackgroundAdapter = value;
			}
		}
		
		public ConnectionType ConnectionType {
			get { return connectionType; }
			set {
				if (connectionType == value) {
					return;
				}
				connectionType = value;
			}
		}

		/// <summary>
		/// FileName, WorkingDirectory and Line live on the execute context, which is created on
		/// first use. Setting them before a run decides the file and starting line recorded on
		/// results.
		/// </summary>
		public string FileName {
			get {return Context.FileName;}
			set {Context.FileName = value;}
		}

		public DirectoryInfo WorkingDirectory {
			get {return Context.WorkingDirectory;}
			set {Context.WorkingDirectory = value;}
		}

		public int Line {
			get {return Context.Line;}
			set {Context.Line = value;}
		}

		/// <summary>
		/// Properties shared with special-command handlers. A "Lines" entry assigns start lines to
		/// expanded statements. Entries whose key begins with an underscore are copied onto result
		/// tables and removed between background statements.
		/// </summary>
		public Hashtable ExtraProperties {
			get {
				return context.ExtraProperties;
			}
		}

		/// <summary>
		/// Executes a single SQL statement.
		/// </summary>
		/// <param name="sql">Sql</param>
		/// <param name="param">Parameters</param>
		/// <returns>
		/// CommandResult or null if the script was quit before the statement was executed
		/// </returns>
		public CommandResult ExecuteStatement(string sql, params object[] param)
		{
			// Runs with oneStatement set, so a second non-blank chunk throws. A null return means
			// no result was produced, for example after Cancel.
			List<CommandResult> res = ExecuteScript(true, sql, param);
			if (res.Count > 0) {
				return res[0];
			} else {
				return null;
			}
		}
		
		
		/// <summary>
		/// Created lazily around the current Connection. It holds the file, line and state that
		/// special-command handling shares across statements.
		/// </summary>
		internal SpecialExecuteContext Context {
			get {
				if (context == null) {
					context = new SpecialExecuteContext(Connection);
				}
				return context;
			}
		}

		/// <summary>
		/// Lets the connection intercept a statement before it runs, and the return value tells the
		/// callers what to do. Null means run sql.Sql normally (SetSQL has already rewritten it). A
		/// string or StringCollection is text to parse and queue in the statement's place, and
		/// string.Empty from Ignore queues nothing. A CommandResult is a finished result to report.
		/// If the handler moved the context to a different connection, that connection comes back
		/// through otherConnection; nextConnection asks the background loop to switch for the rest
		/// of the script.
		/// </summary>
		private object ExecuteSpecial(IDbConnection dbConnection, Quest.Toad.Parser.IParserChunk chunk, Statement sql, object[] param, out IConnection otherConnection, out IConnection nextConnection)
		{
			CommandResult result = new CommandResult(Connection);
			SpecialExecuteContext context = Context;
			result.ScriptGuid = scriptGuid;
			otherConnection = null;
			nextConnection = null;
			try {
				result.Line = context.Line;
				result.FileName = context.FileName;
				result.DefaultSchema = defaultSchema;
				// Reset before each call, so a handler that does nothing leaves PassThrough and
				// the statement runs normally.
				context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.PassThrough;
				context.Chunk = chunk;
				context.SetSql(sql.Sql);
				result.Command = sql.Sql;
				context.Parameters = param;
				context.Result = null;
				context.DbConnection = dbConnection;
				context.NextConnection = null;
				Connection.SpecialExecute(context);
				if (context.Connection != Connection) {
					otherConnection = context.Connection;
				}
				nextConnection = context.NextConnection;
				switch (context.Processing) {
					case SpecialExecuteContext.SpecialExecuteProcessing.SetSQL:
						sql.Sql = context.Sql;
						return null;
					case SpecialExecuteContext.SpecialExecuteProcessing.PassThrough:
						return null;
					case SpecialExecuteContext.SpecialExecuteProcessing.ReParse:
						// ReParse hands the handler's result back as is; the callers test it for a
						// string, a StringCollection or a CommandResult.
						return context.Result;
					case SpecialExecuteContext.SpecialExecuteProcessing.Replace:
						result.Result = context.Result;
						// The duration runs from the result's ExecutionTime to now.
						result.ExecutionDuration = DateTime.Now - result.ExecutionTime;
						return result;
					case SpecialExecuteContext.SpecialExecuteProcessing.Ignore:
						return string.Empty;
				}
			} catch (Exception ex) {
				if (context.Result == null) {
					result.Result = FailureMessage();
				} else {
					result.Result = context.Result;
				}
				result.Exception = Connection.PreProcessException (NotificationManager.PreProcessException (ex));
			}
			// Reached after an exception, or for a processing value that the switch does not list.
			return result;
		}

		public List<CommandResult> ExecuteScript(string sql, params object[] param)
		{
			return ExecuteScript(false, sql, param);
		}

		/// <summary>
		/// Runs the whole script on the calling thread. All chunks are parsed first, then the queue
		/// is drained from the front, and special commands can insert statements there. The finally
		/// commits, restores error handling, releases a pooled connection and raises
		/// ExecutionFinished, whether or not an exception escapes.
		/// </summary>
		private List<CommandResult> ExecuteScript(bool oneStatement, string sql, params object[] param)
		{
			List<CommandResult> results = new List<CommandResult>();
			IDbConnection localConnection = dbConnection;

			// Without a supplied connection, one is taken from the pool and released in the
			// finally.
			if (localConnection == null) {
				localConnection = Connection.Db(ConnectionType);
			}
			// Lets a cancel notification raised elsewhere for this engine's active command stop
			// the script; the finally removes the subscription.
			NotificationManager.ADOCommandCancelledEvent += ADOCommandCancelledNotification;
			List<Statement> statements = new List<Statement>();

			try {
				// Switches only when the current schema differs from the requested one.
				if (defaultSchema != null && defaultSchema != connection.CurrentSchema(localConnection)) {
					connection.ChangeSchema(localConnection, defaultSchema);
				}
				// When the connection type matches the name compared here and DefaultUser is set,
				// a setuser command runs first. Single quotes in the name are doubled so the
				// literal stays intact: ab'c is sent as 'ab''c'.
				if (connection.Type.Equals("Sybase",StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(DefaultUser)) {
					var cmd = localConnection.CreateCommand();
					cmd.CommandText=string.Format("setuser '{0}'",DefaultUser.Replace("'", "''"));
					cmd.ExecuteNonQuery();
				}

				// Driver-level auto-commit is on for both On and EveryStatement; EveryStatement
				// adds explicit commits between statements.
				Connection.SetConnectionAutoCommit(localConnection, autoCommit != AutoCommitEnum.Off);
				Connection.EnableAdvancedErrorHandling(localConnection);
				
				int line = Context.Line;
				
				foreach (IParserChunk chunk in Connection.Parser.Chunks(sql)) {
					if (param != null && param.Length > 0) {
						statements.Add(new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line - 1 + line, param));
					} else {
						statements.Add(new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line - 1 + line));
					}
					// A further chunk with only blank text is tolerated, so trailing whitespace
					// after the single statement does not make ExecuteStatement throw.
					if (oneStatement && statements.Count > 1 &&
					    chunk.Text.Trim().Length > 0) {
						throw new Exception(Global.GetString(typeof(ScriptEngine), "Only a single statement is supported by ExecuteStatement"));
					}
				}
				// Statements are taken from the front, so inserted statements run next and in
				// their original order.
				while (statements.Count > 0 && !quit) {
					Statement statement = statements[0];
					statements.RemoveAt(0);
					try {
						// Set before ExecuteSpecial and the execute calls, which copy Context.Line
						// into their results.
						Context.Line = statement.Line;
						IConnection otherConnection, nextConnection;
						object newStatements = ExecuteSpecial(localConnection, statement.Chunk, statement, statement.HasParameters ? statement.GetParameters(null,null) : null, out otherConnection, out nextConnection);
						if (otherConnection != null) {
							// The statement runs on a nested engine bound to the other connection.
							// Its results reach this engine's subscribers through forwarded
							// events, not through the returned list.
							ExecuteOtherScriptEngine(otherConnection, statement, false);
						} else {
							int chunkLine = Context.Line;
							
							// Expanded text is parsed and inserted at the front, and every new
							// statement gets the line of the statement it replaces. An empty
							// string queues nothing and the loop moves on.
							string splitSql = newStatements as string;
							if (splitSql != null) {
								if (splitSql.Length > 0) {
									int add = 0;
									foreach (IParserChunk chunk in Connection.Parser.Chunks(splitSql)) {
										if (param != null && param.Length > 0) {
											statements.Insert(add++, new Statement(connection.ReturnsResultSet(chunk), chunk, chunkLine, param));
										} else {
											statements.Insert(add++, new Statement(connection.ReturnsResultSet(chunk), chunk, chunkLine));
										}
									}
								}
								continue;
							}
							// A collection of texts. A "Lines" entry in ExtraProperties, if
							// present, gives each text its start line by position and is removed
							// so it does not apply to later expansions. Texts beyond the list's
							// length reuse the last line assigned, with each chunk offset by its
							// own line within the text.
							StringCollection splitSqlCollection = newStatements as StringCollection;
							if (splitSqlCollection != null) {
								List<int> lines;
								if (context.ExtraProperties.Contains("Lines")) {
									lines = context.ExtraProperties["Lines"] as List<int>;
									context.ExtraProperties.Remove("Lines");
								} else {
									lines = null;
								}
								int add = 0;
								int counter = 0;
								foreach (string splitSqlFromCollection in splitSqlCollection) {
									if (lines != null && counter < lines.Count) {
										chunkLine = lines[counter];
									}
									foreach (IParserChunk chunk in Connection.Parser.Chunks(splitSqlFromCollection)) {
										// Expanded statements inherit the parameter array of the
										// statement they replace.
										if (statement.HasParameters) {
											statements.Insert(add, new Statement(connection.ReturnsResultSet(chunk), chunk, chunkLine + chunk.Line - 1, statement.GetParameters(null, null)));
										} else {
											statements.Insert(add, new Statement(connection.ReturnsResultSet(chunk), chunk, chunkLine + chunk.Line - 1));
										}
										add++;
									}
									counter++;
								}
								continue;
							}
							CommandResult result = newStatements as CommandResult;
							// Only a statement the handler let through (null result) with
							// non-empty text is executed. The result type the connection chose
							// when parsing decides between the non-query and query paths.
							if (result == null && newStatements == null && statement.Sql.Length > 0) {
								if (statement.Query == QueryResultType.NoResults) {
									result = executeNonQuery(localConnection, statement.Chunk.Text, statement.Sql, statement.GetParameters(Connection,context));
								} else {
									result = executeQuery(localConnection, statement.Chunk.Text, statement.Sql, statement.GetParameters(Connection,context));
								}
							}
							if (result != null) {
								// A query that returned several tables becomes one result per
								// table. The first table keeps the original object; the others get
								// copies carrying the same command, output parameters and script
								// id.
								List<FastTable> tables = result.Result as List<FastTable>;
								if (tables != null) {
									foreach (FastTable table in tables) {
										if (tables[0] != table) {
											CommandResult dupe = new CommandResult(result.Connection, result.Adapter, table, result.ExecutionTime, result.ExecutionDuration, result.Exception, result.FileName, result.Line,defaultSchema);
											dupe.Command = result.Command;
											dupe.OutputParameters = result.OutputParameters;
											dupe.ScriptGuid = result.ScriptGuid;
											results.Add(dupe);
										} else {
											result.Result = table;
											results.Add(result);
										}
									}
								} else {
									results.Add(result);
								}
								// With EveryStatement, a commit follows every result except the
								// last one, which the finally commits.
								if (statements.Count > 0 && autoCommit == AutoCommitEnum.EveryStatement) {
									Connection.CommitConnection(localConnection);
								}
								// Stops the script when a handler cancels or an error result is
								// not handled.
								if (!InternalCommandExecuted(result, localConnection)) {
									break;
								}
							}
						}
					} finally {
						// Each chunk is disposed after its statement, even when execution throws.
						if (statement.Chunk != null) {
							statement.Chunk.Dispose();
						}
					}
					if (statements.Count <= 0 || quit) {
						break;
					}
				}
			} finally {
				NotificationManager.ADOCommandCancelledEvent -= ADOCommandCancelledNotification;
				// Statements that were never reached, for example after a break or an exception,
				// still have their chunks disposed.
				foreach (Statement stat in statements) {
					if (stat.Chunk != null) {
						stat.Chunk.Dispose();
					}
				}
				// Commits only if at least one result was produced and auto-commit is on in either
				// mode; with Off the transaction stays open for the caller.
				if (results.Count > 0 && autoCommit != AutoCommitEnum.Off) {
					Connection.CommitConnection(localConnection);
				}
				// Read before the connection is released, so that ExecutionFinished can report the
				// schema the script ended in.
				string newSchema = Connection.CurrentSchema(localConnection);
				Connection.DisableAdvancedErrorHandling(localConnection);
				if (dbConnection == null) {
					Connection.Release(localConnection);
				}
				if (ExecutionFinished != null) {
					ExecutionFinished(this, new ScriptEngineDoneArgs(newSchema));
				}
			}
			
			return results;
		}

		/// <summary>
		/// The BackgroundExecuteScript and BackgroundExecuteStatement forms all start the same
		/// background run; the statement forms do not limit the text to one statement.
		/// </summary>
		public void BackgroundExecuteScript(string sql)
		{
			backgroundExecuteScript(sql, null);
		}

		public void BackgroundExecuteScript(string sql, params object[] param)
		{
			backgroundExecuteScript(sql, param);
		}

		public void BackgroundExecuteStatement(string sql)
		{
			backgroundExecuteScript(sql, null);
		}

		public void BackgroundExecuteStatement(string sql, params object[] param)
		{
			backgroundExecuteScript(sql, param);
		}

		/// <summary>
		/// Event handler that adds each result to the results tool window, which it gets from the
		/// main form by type.
		/// </summary>
		public static void DefaultCommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			((ScriptResultsControl)Global.MainForm.GetToolWin(typeof(ScriptResultsControl), true)).AddCommandResult(e.Result);
		}

		/// <summary>
		/// Runs a query synchronously through a data adapter and returns a result instead of
		/// throwing, since failures end up in result.Exception. Several tables become a list, one
		/// table becomes the table itself, and none gives the success text.
		/// </summary>
		private CommandResult executeQuery(IDbConnection currentConnection, string originalSql, string actualSql, params object[] param)
		{
			CommandResult result = new CommandResult(Connection);
			result.ScriptGuid = scriptGuid;
			result.Line = Context.Line;
			result.FileName = Context.FileName;
			result.DefaultSchema = defaultSchema;
			try {
				result.Command = Connection.GetCommandDisplayText(originalSql, true);
				ToadDataAdapter adapter = Connection.Adapter(currentConnection, actualSql, param);
				adapter.OriginalSql = originalSql;
				// activeCommand is published under the same lock Cancel uses. A cancel that
				// arrived before this point throws here and is recorded as the result's exception
				// instead of running the query.
				lock (this) {
					activeCommand = adapter.DbDataAdapter.SelectCommand;
					if (quit) {
						throw new DatabaseException(Global.GetString(typeof(ScriptEngine), "Command canceled by user"), Connection);
					}
				}
				if (includeExecutionPlan) {
					ChangeCommandForExecutiongPlan(Connection, adapter.DbDataAdapter.SelectCommand);
				}
				adapter.SpoolResults = spoolResults;
				adapter.ReadLobs = readLobs;
				adapter.ReadRows = readRows;
				List<FastTable> tables;
				// With ReadRows at 0, only the column layout is fetched, without rows.
				if (readRows != 0) {
					tables = adapter.Fill();
				} else {
					tables = adapter.FillSchema();
				}
				lock (this) {
					activeCommand = null;
				}
				if (tables.Count > 1) {
					result.Result = tables;
				} else if (tables.Count > 0) {
					result.Result = tables[0];
				} else {
					result.Result = SuccessMessage();
				}
				result.Adapter = adapter;
				result.ExecutionDuration = DateTime.Now - result.ExecutionTime;
				// Output parameters among the passed objects are attached to the result for
				// display.
				SaveOutputResult(result, param);
			} catch (Exception ex) {
				result.Exception = Connection.PreProcessException (NotificationManager.PreProcessException(ex));
			}
			// Fills in a message when the result has no usable table.
			PostProcessResult(result);
			return result;
		}

		/// <summary>
		/// Calls a procedure synchronously on the calling thread while appearing as a one-step
		/// task, so InternalDescription shows the procedure text. The commit only happens when the
		/// call succeeded and auto-commit is on. A pooled connection is released on both the
		/// success and the failure path.
		/// </summary>
		public CommandResult ExecuteProcedure(string sql, params object[] param)
		{
			IDbConnection localConnection = dbConnection;

			if (localConnection == null) {
				localConnection = Connection.Db(ConnectionType);
			}
			// Both start times are reset so that Description counts from this call.
			initialStartTime = startTime = DateTime.Now;
			BackgroundProcess process = new BackgroundProcess(this);
			NotificationManager.ADOCommandCancelledEvent += ADOCommandCancelledNotification;
			try {
				Connection.SetConnectionAutoCommit(localConnection, autoCommit != AutoCommitEnum.Off);
				processing = true;
				currentStatement = sql;
				position = 0;
				statementLength = 1;
				CommandResult result = executeProcedure(localConnection, sql, sql, param);
				if (result.Exception == null && autoCommit != AutoCommitEnum.Off) {
					Connection.CommitConnection(localConnection);
				}
				if (dbConnection == null) {
					Connection.Release(localConnection);
				}
				return result;
			} catch {
				if (dbConnection == null) {
					Connection.Release(localConnection);
				}
				throw;
			} finally {
				NotificationManager.ADOCommandCancelledEvent -= ADOCommandCancelledNotification;
				processing = false;
				process.Dispose();
			}
		}

		/// <summary>
		/// The connection first prepares the text as a procedure chunk. The caller's parameter
		/// objects replace whatever the adapter created, so values the provider writes back land on
		/// the caller's own objects, and they are then collected from the command's collection.
		/// </summary>
		private CommandResult executeProcedure(IDbConnection localConnection, string originalSql, string actualSql, params object[] param)
		{
			CommandResult result = new CommandResult(Connection);
			result.ScriptGuid = scriptGuid;
			result.DefaultSchema = defaultSchema;
			actualSql = Connection.PrepareSqlText(actualSql, ChunkTypes.Procedure);
			try {
				result.Command = Connection.GetCommandDisplayText(originalSql, true);
				ToadDataAdapter adapter = Connection.Adapter(localConnection, actualSql, null);
				adapter.OriginalSql = originalSql;
				if (includeExecutionPlan) {
					ChangeCommandForExecutiongPlan(Connection, adapter.DbDataAdapter.SelectCommand);
				}
				adapter.SpoolResults = spoolResults;
				adapter.ReadLobs = readLobs;
				adapter.ReadRows = readRows;
				adapter.DbDataAdapter.SelectCommand.Parameters.Clear();
				if (param != null) {
					foreach (object o in param) {
						adapter.DbDataAdapter.SelectCommand.Parameters.Add(o);
					}
				}
				List<FastTable> tables = adapter.Fill();
				if (tables.Count > 1) {
					result.Result = tables;
				} else if (tables.Count == 1) {
					result.Result = tables[0];
				} else {
					result.Result = SuccessMessage();
				}
				result.Adapter = adapter;
				result.ExecutionDuration = DateTime.Now - result.ExecutionTime;
				SaveOutputResult(result, adapter.DbDataAdapter.SelectCommand.Parameters);
			} catch (Exception ex) {
				result.Exception = Connection.PreProcessException (NotificationManager.PreProcessException(ex));
			}
			PostProcessResult(result);
			return result;
		}

		/// <summary>
		/// Execute's count is reported as text, so 3 gives "3 rows affected", and a negative count
		/// gives the success text. Execution plans are requested by rewriting the SQL text before
		/// it runs.
		/// </summary>
		private CommandResult executeNonQuery(IDbConnection localConnection, string originalSql, string actualSql, params object[] param)
		{
			CommandResult result = new CommandResult(Connection);
			result.ScriptGuid = scriptGuid;
			
			result.Line = Context.Line;
			result.FileName = Context.FileName;
			result.DefaultSchema = defaultSchema;

			try {
				result.Command = Connection.GetCommandDisplayText(originalSql, true);
				if (includeExecutionPlan) {
					actualSql = Connection.IncludeActualExecutionPlan(actualSql);
				}
				int count = Connection.Execute(localConnection, actualSql, param);
				if (count >= 0) {
					result.Result = Global.GetString(typeof(ScriptEngine), "{0} rows affected", count);
				} else {
					result.Result = SuccessMessage();
				}
				result.ExecutionDuration = DateTime.Now - result.ExecutionTime;
				SaveOutputResult(result, param);
			} catch (Exception ex) {
				result.Result = FailureMessage();
				result.Exception = Connection.PreProcessException (NotificationManager.PreProcessException(ex));
			}
			return result;
		}

		/// <summary>
		/// Collects the parameters that can carry values back, meaning every direction except
		/// Input. Objects that are not data parameters are skipped, and OutputParameters is left
		/// untouched when none qualify.
		/// </summary>
		private static void SaveOutputResult(CommandResult result, object[] param)
		{
			if (param == null) {
				return;
			}

			List<IDataParameter> outputParameters = new List<IDataParameter>();
			foreach (object o in param) {
				IDataParameter parameter = o as IDataParameter;
				
				if (parameter != null && parameter.Direction != ParameterDirection.Input) {
					outputParameters.Add(parameter);
				}
			}
			if (outputParameters.Count > 0) {
				result.OutputParameters = outputParameters.ToArray();
			}
		}

		/// <summary>
		/// Same selection, made over a command's parameter collection.
		/// </summary>
		private static void SaveOutputResult(CommandResult result, IDataParameterCollection param)
		{
			if (param == null) {
				return;
			}
			List<IDataParameter> outputParameters = new List<IDataParameter>();
			foreach (IDataParameter parameter in param) {
				if (parameter.Direction != ParameterDirection.Input) {
					outputParameters.Add(parameter);
				}
			}
			if (outputParameters.Count > 0) {
				result.OutputParameters = outputParameters.ToArray();
			}
		}

		/// <summary>
		/// Builds the background queue and starts a worker thread that runs ExecuteBackground; the
		/// call returns right away. A chunk whose terminator is the batch terminator followed by a
		/// number is queued that many times, so a terminator of GO 3 yields three entries sharing
		/// one chunk.
		/// </summary>
		private void backgroundExecuteScript(string sql, params object[] param)
		{
			statements = new List<Statement>();
			int line = Context.Line;


			// The terminator text is placed into the pattern as is and must be followed by
			// whitespace and digits; matching ignores case.
			Regex executionsCountRegex = new Regex(this.Connection.BatchTerminator + @"\s+(\d+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            foreach (IParserChunk chunk in Connection.Parser.Chunks(sql))
            {
                int executions = GetExecutionsCount(chunk.Terminator, executionsCountRegex);
                
                do
                {
                    if (param != null && param.Length > 0)
                    {
                        // With parameters every chunk is queued; without them, chunks before
                        // ScriptStartingLine are skipped. Repeated copies are marked not
                        // disposable, so later copies still have their chunk.
                        statements.Add(new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line + line - 1, param, executions==1));
                    }
                    else if(chunk.Line >= ScriptStartingLine)
                    {
                        statements.Add(new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line + line - 1, executions==1));
                    }

                    // The do-while queues each chunk at least once, so a count of 0 or a negative
                    // count still runs the chunk once.
                    executions--;
                } while (executions > 0);
            }
			// Progress starts over for the new run.
			position = 0;
			statementLength = statements.Count;

			Thread thread = Plugin.Plugin.CreateThread(new ThreadStart(ExecuteBackground));
			thread.Start();
		}

        /// <summary>
        /// Returns 1 unless both the chunk's terminator and the connection's batch terminator are
        /// non-blank and the terminator carries a count. A count too large for int also leaves 1.
        /// </summary>
        private int GetExecutionsCount(string chunkTerminator, Regex executionsCountRegex)
        {
            int executions = 1;
            if (!string.IsNullOrWhiteSpace(chunkTerminator) && !string.IsNullOrWhiteSpace(connection.BatchTerminator))
            {
                Match match = executionsCountRegex.Match(chunkTerminator);
                if (match.Success)
                {
                    string executionsStr = match.Groups[1].Value;
                    int executionsCount;
                    if (int.TryParse(executionsStr, out executionsCount))
                    {
                        executions = executionsCount;
                    }
                }
            }
            return executions;
        }

		/// <summary>
		/// Runs one background statement and returns whether the script should go on.
		/// Result-returning, unknown or batch-capable statements go through backgroundAdapter,
		/// whose events report the result later. Other statements run as non-queries and are
		/// reported here through InternalCommandExecuted.
		/// </summary>
		private bool ExecuteBackgroundStatement(IDbConnection localConnection, Statement statement)
		{
			CommandResult result = new CommandResult(Connection);
			result.ScriptGuid = scriptGuid;
			string originalSql = statement.Chunk.Text;
			result.Command = Connection.GetCommandDisplayText(originalSql, true);

			result.Line = Context.Line;
			result.FileName = Context.FileName;
			result.DefaultSchema = defaultSchema;

			try {
				object[] list = statement.GetParameters(Connection,context);
				if (statement.Query == QueryResultType.ReturnsResults || statement.Query == QueryResultType.Unknown || connection.Capabilities.SupportBatches) {
					backgroundAdapter = Connection.Adapter(localConnection, statement.Sql, list);
					backgroundAdapter.OriginalSql = originalSql;
					if (includeExecutionPlan) {
						ChangeCommandForExecutiongPlan(Connection, backgroundAdapter.DbDataAdapter.SelectCommand);
					}
					backgroundAdapter.SpoolResults = spoolResults;
					backgroundAdapter.ReadLobs = readLobs;
					backgroundAdapter.ReadRows = readRows;
					backgroundAdapter.Done += adapter_Done;
					backgroundAdapter.SchemaReady += adapter_SchemaReady;
					backgroundAdapter.PausingRead += adapter_PausingRead;
					result.Adapter = backgroundAdapter;
					lastCommandResult = result;
					// Only the last statement, on a connection that is neither background nor
					// local type, may keep fetching after this method returns. release is cleared
					// so that ExecuteBackground's finally leaves the connection to adapter_Done.
					if (position == statementLength - 1 && ConnectionType != ConnectionType.Background &&
					    ConnectionType != ConnectionType.Local && !forceNoBackgroundAdapter) {
						if (notificationClickHandler != null) {
							backgroundAdapter.NotificationClickHandler = notificationClickHandler;
						}
						backgroundAdapter.FillBackground(result);
						release = false;
					} else {
						// Earlier statements are read synchronously, layout only when ReadRows is
						// 0, so the next statement can use the connection.
						if (ReadRows == 0) {
							backgroundAdapter.FillSchema(result);
						} else {
							backgroundAdapter.Fill(result);
						}
						AddSQLRecall(result);
					}

				} else {
					backgroundAdapter = null;
					int count;
					using (ProxyCommand command = (ProxyCommand)Connection.CreateCommand(localConnection, statement.Sql, list)) {
						if (includeExecutionPlan) {
							ChangeCommandForExecutiongPlan(Connection, command);
						}
						lock (this) {
							activeCommand = command.DbCommand;
							// A cancel that came before the command was published ends the script
							// without running it.
							if (quit) {
								return false;
							}
						}
						count = command.ExecuteNonQuery();
						lock (this) {
							activeCommand = null;
						}
					}
					// A statement that might return results but ran as a non-query only gets a row
					// message when rows were affected; otherwise its Result stays null until
					// post-processing.
					if (statement.Query == QueryResultType.NoResults || count > 0) {
						if (count >= 0) {
							result.Result = Global.GetString(typeof(ScriptEngine), "{0} rows affected", count);
						} else {
							result.Result = SuccessMessage();
						}
					}
					if (statement.Query != QueryResultType.HiddenFromOutput) {
						AddSQLRecall(result);
					}
					// The per-statement commit is skipped while other engines are active, and the
					// user is warned once.
					if (autoCommit == AutoCommitEnum.EveryStatement && CheckOtherActive()) {
						Connection.CommitConnection(localConnection);
					}
				}
				result.ExecutionDuration = DateTime.Now - result.ExecutionTime;
				// Output parameters of adapter statements are collected when their read pauses or
				// ends, not here.
				if (backgroundAdapter == null) {
					SaveOutputResult(result, list);
				}
			} catch (Exception ex) {
				result.Result = FailureMessage();
				// A failure after Cancel is reported as a cancellation, marked in Data under the
				// key CancelledByUser, rather than as the provider's error.
				if (quit) {
					result.Exception = new Quest.Toad.Exceptions.CommandCanceledByUserDatabaseException(Global.GetString(typeof(ScriptEngine), "Command cancelled by user"), Connection);
					result.Exception.Data.Add("CancelledByUser", true);
				} else {
					result.Exception = Connection.PreProcessException(NotificationManager.PreProcessException(ex));
				}
			}
			
			// For adapter statements the adapter events report the result, so only the cancel flag
			// decides whether to continue.
			if (backgroundAdapter == null) {
				return InternalCommandExecuted(result, localConnection);
			}
			return !quit;
		}
		
		/// <summary>
		/// Asks the connection to rewrite the command text so that the execution plan comes back
		/// with the results.
		/// </summary>
		private void ChangeCommandForExecutiongPlan(Connection connection, IDbCommand command)
		{
			command.CommandText = connection.IncludeActualExecutionPlan(command.CommandText);
		}

		/// <summary>
		/// Reports a finished result and returns false to stop the script. Queued server errors are
		/// reported first as separate results. The first one that is not informational is attached
		/// to this result if it has no exception of its own, and the result is then not reported
		/// again when its exception is that same object.
		/// </summary>
		private bool InternalCommandExecuted(CommandResult result, IDbConnection localConnection)
		{
			bool cont;
			Exception exceptToIgnore = ProcessAdvancedErrors(result, localConnection, out cont);

			if (exceptToIgnore != null && result.Exception == null) {
				result.Exception = Connection.PreProcessException(exceptToIgnore);
			}

			List<FastTable> tables = result.Result as List<FastTable>;
			if (tables != null) {
				CommandResult last = null;
				
				foreach (FastTable table in tables) {
					// From the second table on, last equals result, so each further table is
					// reported on a fresh clone: three tables give the original plus two clones.
					if (last == result) {
						result = (CommandResult)result.Clone();
					}
					if (!PostProcessOne(result, table)) {
						return false;
					}
					last = result;
				}
			} else if (exceptToIgnore == null || (result.Exception != exceptToIgnore)) {
				return PostProcessOne(result, result.Result);
			}
			// cont is false when reporting a queued error was stopped.
			return cont;
		}
		

		/// <summary>
		/// Each queued exception from the connection becomes its own cloned result and is reported.
		/// If reporting one is stopped, the remaining background statements are dropped and cont
		/// becomes false. Returns the first exception that is not informational, or null.
		/// </summary>
		private Exception ProcessAdvancedErrors(CommandResult result, IDbConnection localConnection, out bool cont)
		{
			cont = true;
			List<Exception> exceptions = ((Connection)result.Connection).GetQueuedExceptions(localConnection, result);
			Exception exceptToIgnore = null;
			
			if (exceptions != null) {
				foreach (Exception except in exceptions) {
					if (exceptToIgnore == null && !(except is InformationException)) {
						exceptToIgnore = except;
					}
					CommandResult newResult = (CommandResult)result.Clone();
					newResult.Exception = Connection.PreProcessException(except);
					if (!PostProcessOne(newResult, newResult.Result)) {
						if (statements != null) {
							statements.Clear();
						}
						cont = false;
						return exceptToIgnore;
					}
				}
			}
			return exceptToIgnore;
		}

		/// <summary>
		/// Stores data as the result, fills in a message if needed and raises CommandExecuted
		/// through Global.Invoke. Returns false when a handler set Cancel, or, when there are no
		/// handlers, when the result carries an error other than an information exception.
		/// </summary>
		private bool PostProcessOne(CommandResult result, object data)
		{
			result.Result = data;
			PostProcessResult(result);
			if (CommandExecuted != null) {
				ScriptEngineEventArgs args = new ScriptEngineEventArgs(result);
				Global.Invoke(CommandExecuted, this, args);
				if (args.Cancel) {
					return false;
				}
			} else if (result.Exception != null && !(result.Exception is InformationException)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Adds the statement to the recently used SQL list only for single-statement runs without
		/// an error.
		/// </summary>
		private void AddSQLRecall(CommandResult result)
		{
			if (result.Exception == null && statementLength == 1) {
				SQLRecall.SQLRecall.AddMRUSQLText(result);
			}
		}

		/// <summary>
		/// Body of the worker thread. It obtains the connection, prepares schema, user, auto-commit
		/// and error handling, then drains the queue, letting ExecuteSpecial expand, replace,
		/// redirect or switch statements. position advances once per handled statement and
		/// statementLength grows with inserted ones. The finally releases the connection unless the
		/// last statement is still fetching, and then reports the end of the run.
		/// </summary>
		private void ExecuteBackground()
		{
			initialStartTime = startTime = DateTime.Now;
			BackgroundProcess process = new BackgroundProcess(this);

			if (notificationClickHandler != null) {
				process.NotificationClickHandler = notificationClickHandler;
			}

			useConnection = null;
			NotificationManager.ADOCommandCancelledEvent += ADOCommandCancelledNotification;
			try {
				// With a manager and a default schema, the manager supplies a connection already
				// in that schema and the engine keeps it as dbConnection. A null reply ends the
				// run.
				if (manager != null && defaultSchema != null) {
					useConnection = manager.ChangeSchema(this, defaultSchema);
					if (useConnection == null) {
						return;
					}
					dbConnection = useConnection;
				} else {
					useConnection = dbConnection;
					if (useConnection == null) {
						useConnection = Connection.Db(ConnectionType);
					} else if (!Connection.Capabilities.SupportMARS && !ScriptEngineManager.WaitForConnection(this)) {
						return;
					}
				}
				if (connection.Capabilities.Heterogeneous) {
					ActionInvoker.AppendLogEntry("ScriptEngineHeterogenousQuery", null);
				}
				processing = true;
				// Without a manager, the schema is switched here, and only when it differs.
				if (defaultSchema != null && manager == null && defaultSchema != connection.CurrentSchema(useConnection)) {
					connection.ChangeSchema(useConnection, defaultSchema);
				}
				if (connection.Type.Equals("Sybase",StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(DefaultUser)) {
					var cmd = useConnection.CreateCommand();
					cmd.CommandText=string.Format("setuser '{0}'",DefaultUser.Replace("'", "''"));
					cmd.ExecuteNonQuery();
				}
				Connection.SetConnectionAutoCommit(useConnection, autoCommit != AutoCommitEnum.Off);
				Connection.EnableAdvancedErrorHandling(useConnection);
				try {
					// quit is checked before each statement, so Cancel also takes effect between
					// statements, not only through the active command.
					while (!quit && statements.Count > 0) {
						Statement statement = statements[0];
						statements.RemoveAt(0);
						try {
							currentStatement = statement.Sql;
							Context.Line = statement.Line;
							IConnection otherConnection, nextConnection;
							object newStatements = ExecuteSpecial(useConnection, statement.Chunk, statement, statement.HasParameters ? statement.GetParameters(null,null) : null, out otherConnection, out nextConnection);
							if (otherConnection != null) {
								// The nested engine runs in the background, and this thread waits
								// until it finishes before continuing.
								ExecuteOtherScriptEngine(otherConnection, statement, true);
								position++;
							} else if (nextConnection != null) {
								// A switch to the connection already in use is a no-op. The
								// statement is still counted, and its chunk is still disposed in
								// finally.
								if (nextConnection == connection) {
									position++;
									continue;
								}
								// Later statements use the new connection. The manager switches
								// the controls to it and returns the database connection to run
								// on.
								Context.Connection = Connection = (Connection)nextConnection;
								useConnection = manager.ChangeControlsConnectionSilently(Connection.Db(ConnectionType));
								position++;
							} else {
								int line = context.Line;
								
								string splitSql = newStatements as string;
								if (splitSql != null) {
									if (splitSql.Length > 0) {
										int add = 0;
										foreach (IParserChunk chunk in Connection.Parser.Chunks(splitSql)) {
											if (statement.HasParameters) {
												statements.Insert(add, new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line + line - 1, statement.GetParameters(null,null)));
											} else {
												statements.Insert(add, new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line + line - 1));
											}
											add++;
										}
										// Inserted statements are added to the total so that
										// position and FinishedSteps stay in range.
										statementLength += add;
									}
									// The expanded statement itself counts as handled.
									position++;
									continue;
								}
								StringCollection splitSqlCollection = newStatements as StringCollection;
								if (splitSqlCollection != null) {
									List<int> lines;
									if (context.ExtraProperties.Contains("Lines")) {
										lines = context.ExtraProperties["Lines"] as List<int>;
										context.ExtraProperties.Remove("Lines");
									} else {
										lines = null;
									}
									int add = 0;
									int counter = 0;
									foreach (string splitSqlFromCollection in splitSqlCollection) {
										if (lines != null && counter < lines.Count) {
											line = lines[counter];
										}
										foreach (IParserChunk chunk in Connection.Parser.Chunks(splitSqlFromCollection)) {
											if (statement.HasParameters) {
												statements.Insert(add, new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line + line - 1, statement.GetParameters(null,null)));
											} else {
												statements.Insert(add, new Statement(connection.ReturnsResultSet(chunk), chunk, chunk.Line + line - 1));
											}
											add++;
										}
										counter++;
									}
									statementLength += add;
									position++;
									continue;
								}
								CommandResult result = newStatements as CommandResult;
								// A result produced by the handler is reported; if reporting stops
								// the script, position moves to the end so IsAlive turns false.
								if (result != null) {
									if (quit || !InternalCommandExecuted(result, useConnection)) {
										position = statementLength;
										break;
									}
									position++;
									continue;
								}
								// Statements with empty text count as done without running.
								if (statement.Sql.Length == 0 || ExecuteBackgroundStatement(useConnection, statement)) {
									position++;
									if (position < statementLength) {
										// Between statements, ExtraProperties entries whose key
										// starts with an underscore are dropped, so they apply to
										// one statement only. The keys are copied to an array
										// first because a Hashtable cannot be changed while its
										// keys are being enumerated.
										object[] contextKeys = new object[context.ExtraProperties.Keys.Count];
										context.ExtraProperties.Keys.CopyTo(contextKeys, 0);
										foreach (object key in contextKeys) {
											string ckey = key.ToString ();
											if (ckey.StartsWith("_")) {
												context.ExtraProperties.Remove(key);
											}
										}
									}
								} else {
									// A stop ends the run and marks every step finished.
									position = statementLength;
									break;
								}
							}

						} finally {
							// Repeated chunks are not disposed here, so later copies keep their
							// text.
							if (statement.Chunk != null && statement.AllowDisposeChunk) {
								statement.Chunk.Dispose();
							}
						}
					}
					// Marks the run finished so that IsAlive and FinishedSteps reflect the cancel.
					if (quit) {
						position = statementLength;
					}
				} finally {

					// In On mode the run is committed once at the end. The commit waits while the
					// last adapter is still fetching, since adapter_Done commits then, and is
					// skipped while other engines are active.
					if (statementLength > 0 && autoCommit == AutoCommitEnum.On) {
						if (backgroundAdapter == null || !backgroundAdapter.BackgroundProcessing) {
							if (CheckOtherActive()) {
								Connection.CommitConnection(useConnection);
							}
						}
					}
				}
			} catch (Exception ex) {
				// An unexpected failure is reported as a result on the current line when anyone is
				// listening, and the run is marked finished.
				if (CommandExecuted != null) {
					CommandResult result = new CommandResult(this.Connection);
					result.ScriptGuid = scriptGuid;
					result.Exception = Connection.PreProcessException(NotificationManager.PreProcessException(ex));
					result.Line = Context.Line;
					result.FileName = Context.FileName;
					result.DefaultSchema = defaultSchema;
					ScriptEngineEventArgs args = new ScriptEngineEventArgs(result);
					Global.Invoke(CommandExecuted, this, args);
				}
				position = statementLength;
			} finally {
				string schema;
				// When release is false, the adapter still owns the connection, so nothing is read
				// or released and the reported schema stays null.
				if (release && useConnection != null) {
					schema = connection.CurrentSchema(useConnection);
					connection.DisableAdvancedErrorHandling(useConnection);
					if (useConnection != null && dbConnection == null) {
						connection.Release(useConnection);
					}
				} else {
					schema = null;
				}
				process.Dispose();
				// The end of the run is posted through Global.BeginInvoke, unless an adapter is
				// still fetching, in which case adapter_Done raises ExecutionFinished.
				if (backgroundAdapter == null || !backgroundAdapter.BackgroundProcessing) {
					Global.BeginInvoke(new ScriptEngineDoneHandler(DoneBackgroundExecution), this, new ScriptEngineDoneArgs(schema));
				}
				// Chunks of statements that never ran are disposed.
				foreach (Statement stat in statements) {
					if (stat.Chunk != null) {
						stat.Chunk.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Runs one statement on a nested engine bound to another connection, carrying over this
		/// engine's settings. A cancel of the nested engine cancels this one, and its events are
		/// re-raised with this engine as sender. In background mode the worker holds the
		/// statement's monitor while starting the nested run and then waits on it. Because the
		/// pulse from the nested ExecutionFinished needs the lock that Monitor.Wait releases, a
		/// fast finish cannot be missed.
		/// </summary>
		private void ExecuteOtherScriptEngine(IConnection otherConnection, Statement statement, bool background)
		{
			ScriptEngine engine = new ScriptEngine(otherConnection, ConnectionType.Foreground);
			engine.AutoCommit = AutoCommit;
			engine.Cancelled += delegate(object sender, EventArgs args) { Cancel(); };
			if (background) {
				engine.ExecutionFinished += delegate(object sender, ScriptEngineDoneArgs args) {
					lock (statement) {
						Monitor.PulseAll(statement);
					}
				};
			}
			engine.PreCommandExecuted += delegate(object sender, ScriptEngineEventArgs args) {
				if (PreCommandExecuted != null) {
					Global.Invoke(PreCommandExecuted, this, args);
				}
			};
			engine.CommandExecuted += delegate(object sender, ScriptEngineEventArgs args) {
				if (CommandExecuted != null) {
					Global.Invoke(CommandExecuted, this, args);
				}
			};

			engine.ReadLobs = ReadLobs;
			engine.FileName = FileName;
			engine.ForceNoBackgroundAdapter = ForceNoBackgroundAdapter;
			engine.DefaultSchema = DefaultSchema;
			engine.IncludeExecutionPlan = IncludeExecutionPlan;
			engine.NotificationClickHandler = NotificationClickHandler;
			engine.ReadRows = ReadRows;
			engine.Line = Line;
			engine.SpoolResults = SpoolResults;
			engine.WorkingDirectory = WorkingDirectory;
			otherScriptEngine = engine;
			try {
				// processing is false while the nested engine does the work, and it is restored
				// afterwards even on failure.
				processing = false;
				if (background) {
					lock (statement) {
						otherScriptEngine.BackgroundExecuteStatement(statement.Sql, statement.HasParameters ? statement.GetParameters(null,null) : null);
						Monitor.Wait(statement);
					}
				} else {
					otherScriptEngine.ExecuteStatement(statement.Sql, statement.HasParameters ? statement.GetParameters(null,null) : null);
				}
			} finally {
				processing = true;
				otherScriptEngine.Dispose();
				otherScriptEngine = null;
			}
		}


		/// <summary>
		/// Returns false when ScriptEngineManager reports other active engines, and shows the
		/// warning dialog the first time; callers then skip the commit.
		/// </summary>
		private bool CheckOtherActive()
		{
			string ids = ScriptEngineManager.OtherActiveScriptEngines(this);
			if (ids != null) {
				if (!warnedOther) {
					string message = Global.GetString(typeof(ScriptEngine), "A Commit was requested and failed because there are other active queries.{0}To commit please retrieve all rows of open queries or cancel open queries.{0}Then request commit again.", Environment.NewLine);
					warnedOther = true;
					ConfirmationForm.Show(Confirmations.OtherActiveScriptWarning, ConfirmationButtons.OK, SystemIcons.Warning,
										  Global.ApplicationTitle, message, null, ids);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs through Global.BeginInvoke at the end of a background run; it drops the cancel
		/// subscription and raises ExecutionFinished.
		/// </summary>
		private void DoneBackgroundExecution(object sender, ScriptEngineDoneArgs args)
		{
			NotificationManager.ADOCommandCancelledEvent -= ADOCommandCancelledNotification;
			if (ExecutionFinished != null) {
				ExecutionFinished(this, args);
			}
		}

		/// <summary>
		/// Builds the progress text. While statements remain, it shows the first 100 characters of
		/// the current statement, or a waiting message before any statement text is set. An empty
		/// run gives "Unknown". After the end, it shows the adapter's description while it is still
		/// fetching, otherwise a done message. A connection identifier is appended when a
		/// connection was supplied.
		/// </summary>
		private string InternalDescription()
		{
			string label;
			if (dbConnection != null) {
				string identifier = Connection.ConnectionIdentifier(dbConnection);
				if (identifier != null) {
					label = Global.GetString(typeof(ScriptEngine), " ({0} {1})", Connection.Provider.ConnectionIDName, identifier);
				} else {
					label = string.Empty;
				}
			} else {
				label = string.Empty;
			}
			string command;
			if (Context.Debugging) {
				command = Global.GetString(typeof(ScriptEngine), "Debugging script");
			} else {
				command = Global.GetString(typeof(ScriptEngine), "Executing script");
			}
			if (position < statementLength) {
				if (currentStatement != null) {
					if (currentStatement.Length > 100) {
						return Global.GetString(typeof(ScriptEngine), "{0}: {1}{2}", command, currentStatement.Substring(0, 100), label);
					} else {
						return Global.GetString(typeof(ScriptEngine), "{0}: {1}{2}", command, currentStatement, label);
					}
				}
				return Global.GetString(typeof(ScriptEngine), "{0}: Waiting for connection{1}", command, label);
			} else if (statementLength == 0) {
				return Global.GetString(typeof(ScriptEngine), "Unknown{0}", label);
			}
			if (backgroundAdapter != null && backgroundAdapter.IsAlive) {
				return backgroundAdapter.Description;
			}
			return Global.GetString(typeof(ScriptEngine), "{0}: Done", command);
		}

		public DateTime StartTime {
			get { return initialStartTime; }
		}

		/// <summary>
		/// Elapsed time since startTime, placed before the progress text. Under an hour it is m:ss,
		/// so 4 minutes 7 seconds gives 4:07. Past an hour it is h:mm:ss with days folded into
		/// hours, so 1 day 2 hours 5 minutes 9 seconds gives 26:05:09.
		/// </summary>
		public string Description {
			get {
				TimeSpan sinceTime = DateTime.Now.Subtract(startTime);
				string timeDescription;
				if (sinceTime.TotalHours > 1) {
					timeDescription = String.Format("{0}:{1:00}:{2:00}", sinceTime.Hours + sinceTime.Days * 24, sinceTime.Minutes, sinceTime.Seconds);
				} else {
					timeDescription = String.Format("{0}:{1:00}", sinceTime.Minutes, sinceTime.Seconds);
				}
				return String.Format("{0} {1}", timeDescription, InternalDescription());
			}
		}

		public bool CanCancel {
			get { return true; }
		}

		/// <summary>
		/// Returns -1 for runs of zero or one statement, and the statement count otherwise.
		/// </summary>
		public int TotalSteps {
			get {
				if (statementLength <= 1) {
					return -1;
				}
				return statementLength;
			}
		}

		public bool Processing {
			get { return processing; }
		}
		
		internal void SetProcessing(bool processing)
		{
			this.processing = processing;
		}

		/// <summary>
		/// Capped one below the total, so 5 statements with position 5 report 4.
		/// </summary>
		public int FinishedSteps {
			get { return Math.Min(position, statementLength - 1); }
		}

		/// <summary>
		/// Can be called from any thread and acts only once, guarded by quit. The nested engine is
		/// cancelled first, and a NullReferenceException is swallowed because the worker clears
		/// otherScriptEngine when the nested run ends. Then either the background adapter is
		/// cancelled, or the active command is cancelled under the lock, progress moves to the end
		/// and Monitor.Pulse wakes a thread waiting on this engine. Cancelled subscribers are told
		/// last.
		/// </summary>
		public void Cancel()
		{
			if (!quit) {
				try {
					if (otherScriptEngine != null) {
						otherScriptEngine.Cancel();
					}
				} catch (NullReferenceException) {} 
				quit = true;
				if (backgroundAdapter != null) {
					backgroundAdapter.Cancel();
				} else {
					lock (this) {
						if (activeCommand != null) {
							Connection.Cancel(activeCommand);
						}
						position = statementLength;
						Monitor.Pulse(this);
					}
				}
				if (cancelledEvent != null) {
					cancelledEvent(this, null);
				}
			}
		}

		/// <summary>
		/// Backing delegate for the Cancelled event; Dispose clears it.
		/// </summary>
		private EventHandler cancelledEvent;
		public event EventHandler Cancelled {
			add { cancelledEvent += value; }
			remove { cancelledEvent -= value; }
		}

		/// <summary>
		/// False for engines that never ran in the background. Otherwise the engine is alive while
		/// statements remain, and at the end only while the background adapter is still fetching.
		/// </summary>
		public bool IsAlive {
			get {
				if (statements != null) {
					if (position == statementLength) {
						return backgroundAdapter != null && backgroundAdapter.IsAlive;
					} else if (position < statementLength) {
						return true;
					}
				}
				return false;
			}
		}
		public IDbConnection DbConnection {get {return dbConnection;}}
		
		/// <summary>
		/// Empty values are ignored, so once set, the schema cannot be cleared through this
		/// property.
		/// </summary>
		public string DefaultSchema {
			get {return defaultSchema;}
			set {if (!string.IsNullOrEmpty(value)) {defaultSchema = value;}}
		}
		
		/// <summary>
		/// User named in the setuser command sent before a run on the matching connection type.
		/// </summary>
		public string DefaultUser {get;set;}

		/// <summary>
		/// Runs when a background adapter has a table layout. Any result still pending is reported
		/// first, then a clone of the adapter's result holding the new table becomes the pending
		/// one. Underscore-prefixed ExtraProperties entries are copied onto the table, and
		/// PreCommandExecuted lets listeners show the table before rows arrive.
		/// </summary>
		void adapter_SchemaReady(object sender, FastTableArgs schemaArgs)
		{
			if (lastCommandResult != null && lastCommandResult.Result != null) {
				adapter_PausingRead(sender, null);
			}
			ToadDataAdapter adapter = sender as ToadDataAdapter;

			if (adapter != null) {
				lastCommandResult = (CommandResult) adapter.CommandResult.Clone();
				lastCommandResult.Result = schemaArgs.Table;
				string s;
				foreach (object key in context.ExtraProperties.Keys) {
					s = key.ToString ();
					if (s.StartsWith ("_")) {
						schemaArgs.Table.ExtendedProperties [key] = context.ExtraProperties[key];
					}
				}
				if (PreCommandExecuted != null) {
					Global.Invoke(PreCommandExecuted, this, new ScriptEngineEventArgs(lastCommandResult));
				}
			}
		}

		/// <summary>
		/// Reports the pending result when the adapter pauses reading or finishes. Cancel state or
		/// fetch errors are moved onto it, queued server errors are processed, output parameters
		/// collected and CommandExecuted raised; a handler that cancels stops the adapter and the
		/// script. If the adapter goes on to another result set, its result restarts timing at the
		/// end of this one and drops the exception already reported.
		/// </summary>
		void adapter_PausingRead(object sender, FastTableArgs args)
		{
			if (lastCommandResult == null) {
				return;
			}
			ToadDataAdapter adapter = sender as ToadDataAdapter;
			if (adapter != null) {
				if (backgroundAdapter.Cancelled) {
					lastCommandResult.Exception = new Quest.Toad.Exceptions.CommandCanceledByUserDatabaseException(Global.GetString(typeof(ScriptEngine), "Command cancelled by user"), Connection);
					lastCommandResult.Exception.Data.Add("CancelledByUser", true);
				} else if (backgroundAdapter.CommandResult.Exception != null) {
					lastCommandResult.Exception = backgroundAdapter.CommandResult.Exception;
					lastCommandResult.Result = FailureMessage();
				}
				bool cont;
				Exception exceptToIgnore = ProcessAdvancedErrors(lastCommandResult, adapter.DbDataAdapter.SelectCommand.Connection, out cont);
				if (lastCommandResult.Exception == null && exceptToIgnore != null) {
					lastCommandResult.Exception = Connection.PreProcessException(exceptToIgnore);
				}
				PostProcessResult(lastCommandResult);
				SaveOutputResult(lastCommandResult, adapter.DbDataAdapter.SelectCommand.Parameters);
				if (exceptToIgnore == null || (lastCommandResult.Exception != exceptToIgnore)) {
					if (CommandExecuted != null) {
						ScriptEngineEventArgs executedArgs = new ScriptEngineEventArgs(lastCommandResult);
						lastCommandResult.ExecutionDuration = DateTime.Now - lastCommandResult.ExecutionTime;
						Global.Invoke(CommandExecuted, this, executedArgs);
						if (executedArgs.Cancel) {
							backgroundAdapter.Cancel();
							quit = true;
						}
						if (adapter.CommandResult != null && adapter.IsAlive) {
							adapter.CommandResult.ExecutionTime = lastCommandResult.ExecutionTime.Add(lastCommandResult.ExecutionDuration);
							adapter.CommandResult.Exception = null;
						}
						AddSQLRecall(lastCommandResult);
					}
				}
			}
			lastCommandResult = null;
		}

		/// <summary>
		/// Fills in a message when the result has no data, or a table without columns. On error it
		/// is the failure text. Otherwise, if the adapter's RecordsAffected is positive it is a row
		/// count message, so 4 gives "4 rows affected", else the success text.
		/// </summary>
		private static void PostProcessResult(CommandResult result)
		{
			if (result.Result == null || (((result.Result is FastTable) && ((FastTable)result.Result).Columns.Count == 0))) {
				if (result.Exception != null) {
					result.Result = FailureMessage();
				} else {
					int rowsAffected = ((ToadDataAdapter)result.Adapter).RecordsAffected;
					if (rowsAffected > 0) {
						result.Result = Global.GetString(typeof(ScriptEngine), "{0} rows affected", rowsAffected);
					} else {
						result.Result = SuccessMessage();
					}
				}
			}
		}

		/// <summary>
		/// Runs when a background adapter finishes. A pending result is reported; otherwise a fetch
		/// error is reported under a fixed command text unless it was already reported as a queued
		/// error. Commits follow the auto-commit mode and the handlers are removed. When the
		/// adapter fetched in the background, this ends the run: error handling is restored, a
		/// pooled connection released and ExecutionFinished raised here instead of by
		/// ExecuteBackground.
		/// </summary>
		private void adapter_Done(object sender, EventArgs e)
		{
			if (backgroundAdapter != null) {
				bool cont;
				Exception exceptToIgnore;
				if (lastCommandResult != null) {
					adapter_PausingRead(sender, null);
				} else {
					exceptToIgnore = ProcessAdvancedErrors(backgroundAdapter.CommandResult, useConnection, out cont);
					if (backgroundAdapter.CommandResult.Exception != null && exceptToIgnore != backgroundAdapter.CommandResult.Exception && CommandExecuted != null) {
						ScriptEngineEventArgs args = new ScriptEngineEventArgs(new CommandResult(Connection, backgroundAdapter, null, backgroundAdapter.CommandResult.ExecutionTime, DateTime.Now.Subtract(backgroundAdapter.CommandResult.ExecutionTime), backgroundAdapter.CommandResult.Exception, Context.FileName, Context.Line, defaultSchema));
						args.Result.Command = Global.GetString(typeof(ScriptEngine), "Previous command failed during fetching");
						Global.Invoke(CommandExecuted, this, args);
					}
				}
				// Commits after a background fetch in On or EveryStatement mode, or after any
				// adapter read in EveryStatement mode, as long as no other engine is active.
				if (backgroundAdapter.BackgroundProcessing || autoCommit == AutoCommitEnum.EveryStatement) {
					if (autoCommit != AutoCommitEnum.Off && CheckOtherActive()) {
						Connection.CommitConnection(useConnection);
					}
				}
				if (backgroundAdapter.CommandResult != null) {
					backgroundAdapter.CommandResult.ExecutionDuration = DateTime.Now - backgroundAdapter.CommandResult.ExecutionTime;
					AddSQLRecall(backgroundAdapter.CommandResult);
				}
				backgroundAdapter.Done -= adapter_Done;
				backgroundAdapter.SchemaReady -= adapter_SchemaReady;
				backgroundAdapter.PausingRead -= adapter_PausingRead;
				backgroundAdapter.NotificationClickHandler = null;
				string schema = connection.CurrentSchema(useConnection);
				NotificationManager.ADOCommandCancelledEvent -= ADOCommandCancelledNotification;
				if (backgroundAdapter.BackgroundProcessing) {
					connection.DisableAdvancedErrorHandling(useConnection);
					if (dbConnection == null) {
						connection.Release(useConnection);
					}
					if (ExecutionFinished != null) {
						ExecutionFinished(this, new ScriptEngineDoneArgs(schema));
					}
				}
			}
		}

		/// <summary>
		/// Cancels the engine when the notified command is the active command or the background
		/// adapter's select command.
		/// </summary>
		private void ADOCommandCancelledNotification(object sender, ADOConnectionEventArgs args)
		{
			if (args.ADOCommand == activeCommand || (backgroundAdapter != null && backgroundAdapter.DbDataAdapter.SelectCommand == args.ADOCommand)) {
				Cancel();
			}
		}

		#region IBackgroundTask Members


		/// <summary>
		/// Exposes the cancel flag to the background-task list.
		/// </summary>
		public bool IsCancelled {
			get { return quit; }
		}
		/// <summary>
		/// The task list does not dispose the engine when the task finishes.
		/// </summary>
		public bool DisposeOnFinished {
			get {
				return false;
			}
		}
		#endregion

		#region IBackgroundTaskExtended Members

		/// <summary>
		/// Always shown in the task list and never clickable; TaskClicked does nothing.
		/// </summary>
		public bool Visible {
			get {
				return true;
			}
		}

		public bool CanClicked {
			get {
				return false;
			}
		}

		public void TaskClicked()
		{
		}
		
		#endregion
		
		#region IHasConnection Members

		/// <summary>
		/// Explicit interface form returning the current Connection, which a connection switch
		/// during a run can change.
		/// </summary>
		IConnection IHasConnection.Connection {
			get { return Connection; }
		}
		
		#endregion
	}

}
