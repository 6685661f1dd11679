/*
 * Runs Query objects one at a time over a single ADO.NET connection, opening it for each query and
 * closing it afterwards. Execute and Test both lock on the instance, so they never overlap.
 * tryExecute switches the database when needed, hooks the query's abort event and hands off to
 * proceedQuery, which builds the command for the query's result type. Failures are stored in
 * Query.Error rather than thrown, and a lost-connection error can lead to a retry decided by
 * AutoRestoreConnection or by ConnectionBroken listeners. Assigning Result or Error marks the
 * query complete, and that is what callers waiting on it observe.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager
{
	#region Connection

	public class Connection
	{
		#region Fields

		/// <summary>
		/// Shared with SqlServerConnection, which keeps a typed reference to this same object.
		/// </summary>
		protected IDbConnection connection;
		/// <summary>
		/// Set by proceedQuery to the command that is about to run, so an Abort on the query can
		/// cancel it while it executes.
		/// </summary>
		protected IDbCommand executedCommand;
		/// <summary>
		/// True while tryExecute runs; ConnectionManager reads it to decide whether a newly queued
		/// query can start at once.
		/// </summary>
		private bool busy;
		private bool autoRestoreConnection;
		/// <summary>
		/// Number of retries allowed after a lost-connection error, so a query gets at most four
		/// attempts in total.
		/// </summary>
		private int restoreConnectionTryCount;

		#endregion

		#region Constructor

		public Connection(IDbConnection connection)
		{
			this.connection = connection;
			this.autoRestoreConnection = false;
			this.restoreConnectionTryCount = 3;
		}

		#endregion

		#region Properties

		public bool Busy
		{
			get { return busy; }
		}

		public bool AutoRestoreConnection
		{
			get { return autoRestoreConnection; }
			set { autoRestoreConnection = value; }
		}

		public string ConnectionString
		{
			get { return connection.ConnectionString; }
		}

		#endregion

		#region Public methods

		public bool Execute(Query query)
		{
			// Starts at retry count zero; the return is true when the query ended without a
			// recorded error.
			return tryExecute(query, 0);
		}

		/// <summary>
		/// Opens and closes the connection under the same lock as query execution; an exception
		/// from Open propagates, and the finally still closes anything left open.
		/// </summary>
		public bool Test()
		{
			lock (this)
			{
				try
				{
					connection.Open();
					return connection.State == ConnectionState.Open;
				}
				finally
				{
					if (connection.State != ConnectionState.Closed)
						connection.Close();
				}
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised only when AutoRestoreConnection is off; a listener sets Cancel to false to ask
		/// for a reconnect attempt.
		/// </summary>
		private CancelEventHandler onConnectionBroken;

		public event CancelEventHandler ConnectionBroken
		{
			add { onConnectionBroken += value; }
			remove { onConnectionBroken -= value; }
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Handles None, Scalar and ManualParse; any other result type returns null here, so Table
		/// and Dataset depend on an override. Each branch runs with the connection already open and
		/// in the target database; on failure it rolls back the optional transaction and rethrows,
		/// so tryExecute records the error.
		/// </summary>
		protected virtual object proceedQuery(Query query)
		{
			switch (query.ResultType)
			{
				case Query.QueryResult.None:
					using (IDbCommand command = connection.CreateCommand())
					{
						try
						{
							if (query.UseParameters)
								foreach (IDataParameter parameter in query.Parameters)
									command.Parameters.Add(parameter);
							if (query.UseTransaction)
								command.Transaction = connection.BeginTransaction();
							// Published before execution so an abort during ExecuteNonQuery can
							// cancel this command.
							executedCommand = command;
							command.CommandText = query.Command;
							command.CommandTimeout = query.QueryTimeout;
							command.ExecuteNonQuery();
							if ((query.UseTransaction) && (command.Transaction != null))
								command.Transaction.Commit();
						}
						catch
						{
							if ((query.UseTransaction) && (command.Transaction != null))
								command.Transaction.Rollback();
							throw;
						}
					}
					return null;
				case Query.QueryResult.Scalar:
					using (IDbCommand command = connection.CreateCommand())
					{
						try
						{
							if (query.UseParameters)
								foreach (IDataParameter parameter in query.Parameters)
									command.Parameters.Add(parameter);
							if (query.UseTransaction)
								command.Transaction = connection.BeginTransaction();
							executedCommand = command;
							command.CommandText = query.Command;
							command.CommandTimeout = query.QueryTimeout;
							object result = command.ExecuteScalar();
							if ((query.UseTransaction) && (command.Transaction != null))
								command.Transaction.Commit();
							return result;
						}
						catch
						{
							if ((query.UseTransaction) && (command.Transaction != null))
								command.Transaction.Rollback();
							throw;
						}
					}
				case Query.QueryResult.ManualParse:
					using (IDbCommand command = connection.CreateCommand())
					{
						try
						{
							if (query.UseParameters)
								foreach (IDataParameter parameter in query.Parameters)
									command.Parameters.Add(parameter);
							if (query.UseTransaction)
								command.Transaction = connection.BeginTransaction();
							executedCommand = command;
							command.CommandText = query.Command;
							command.CommandTimeout = query.QueryTimeout;
							int recordsAffected;
							using (IDataReader dataReader = command.ExecuteReader())
							{
								// The query's parse handlers read rows while the reader is open;
								// the record count is taken before the reader is disposed.
								query.ParseResult(dataReader);
								recordsAffected = dataReader.RecordsAffected;
							}
							if ((query.UseTransaction) && (command.Transaction != null))
								command.Transaction.Commit();
							return recordsAffected;
						}
						catch
						{
							if ((query.UseTransaction) && (command.Transaction != null))
								command.Transaction.Rollback();
							throw;
						}
					}
				default:
					return null;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// tryCount counts the retries already made for this query, starting at 0.
		/// </summary>
		private bool tryExecute(Query query, int tryCount)
		{
			lock (this)
			{
				object result = null;
				bool retried = false;
				try
				{
					Console.WriteLine(@" >> Executing: {0}", query.Command);
					busy = true;
					connection.Open();
					// Case-insensitive comparison, so a Database of "Master" does not force a
					// switch when the connection is already in "master".
					if (0 != string.Compare(connection.Database, query.Database, true))
						using (IDbCommand cmd = connection.CreateCommand())
						{
							Console.WriteLine(@"    Changing database: {0}", query.Database);
							// Closing brackets are doubled for the bracketed identifier, e.g. a
							// database named a]b becomes USE [a]]b].
							cmd.CommandText = string.Format(@"USE [{0}]", TextFieldsReplaceBrackets(query.Database));
							cmd.ExecuteNonQuery();
						}
					if (query.UseParameters)
					{
						Console.WriteLine(@"    Parameters:");
						foreach (IDataParameter param in query.Parameters)
							Console.WriteLine(@"      Name: {0}; Value: {1}; Type: {2};", param.ParameterName, param.Value, param.DbType);
					}
					if (query.UseTransaction)
						Console.WriteLine(@"    Transaction has used.");
					// Subscribed only for the duration of proceedQuery, so an Abort outside
					// execution does not touch executedCommand.
					query.QueryAborted += query_QueryAborted;
					result = proceedQuery(query);
					query.QueryAborted -= query_QueryAborted;
					Console.WriteLine(@" >> Completed: {0}", query.Command);
				}
				catch (SqlException sqlError)
				{
					if (sqlError.Number == 11)
					// Если нет соединения с сервером, то пытаемся восстановить его без вызова события ConnectionBroken
					// Если после попыток соединение не восстанавливается или вызывается событие ConnecitonBroken и слушатель события определяет, что не 
					// нужно пытаться восстановить соединение, то фиксируем ошибку в Query
					{
						// With auto-restore on, the event is skipped and a retry is attempted
						// directly; the args start with Cancel true, so with no listener, or one
						// that leaves it, no retry happens.
						bool reconnect = autoRestoreConnection;
						CancelEventArgs e = new CancelEventArgs(true);
						if (!autoRestoreConnection)
						{
							if (onConnectionBroken != null)
								onConnectionBroken(this, e);
							reconnect = !e.Cancel;
						}
						// Бесконечный цикл исключается, так как tryCount всегда <= restoreConnectionTryCount
						if (reconnect && (tryCount < restoreConnectionTryCount))
						{
							// Closed so the nested call can open it again; with a limit of 3,
							// calls with tryCount 0, 1 and 2 retry and the call with tryCount 3
							// records the error.
							if (connection.State != ConnectionState.Closed)
								connection.Close();
							// The nested call sets Result and Error itself, so this frame's
							// finally leaves Result untouched after it returns.
							retried = true;
							tryExecute(query, tryCount + 1);
						}
						else
							query.Error = sqlError;
					}
					else
						query.Error = sqlError;
				}
				catch (Exception e)
				{
					query.Error = e;
				}
				finally
				{
					if (connection.State != ConnectionState.Closed)
						connection.Close();
					busy = false;
					Console.WriteLine(@" >> Closed: {0}", query.Command);
					// Result is assigned last, after the connection is closed and busy is cleared,
					// because the setter completes the query and may start the next queued query
					// on this thread. After a recorded error Result is still assigned null, which
					// raises completion a second time.
					if (!retried)
						query.Result = result;
				}
				// True only when no error was recorded, including one stored by Abort.
				return query.Error == null;
			}
		}

		/// <summary>
		/// Cancels the running command on abort; if cancellation throws, that exception is stored
		/// as the query's error.
		/// </summary>
		void query_QueryAborted(object sender, EventArgs e)
		{
			if (executedCommand != null)
			{
				try
				{
					executedCommand.Cancel();
				}
				catch (Exception ex)
				{
					Query q = sender as Query;
					q.Error = ex;
				}
			}
		}

		#endregion

		#region Functions

		/// <summary>
		/// Doubles single quotes for values placed inside single quotes, e.g. O'Neil becomes
		/// O''Neil; null stays null.
		/// </summary>
		protected static string TextFieldsReplaceQuotes(string originalString)
		{
			if (originalString == null)
				return null;
			return originalString.Replace(@"'", @"''");
		}

		/// <summary>
		/// Doubles closing brackets for bracketed identifiers; null stays null.
		/// </summary>
		protected static string TextFieldsReplaceBrackets(string originalString)
		{
			if (originalString == null)
				return null;
			return originalString.Replace(@"]", @"]]");
		}

		#endregion
	}
	#endregion
}
