/*
 * Holds one SQL command with its target database, parameters, timeout and expected result shape,
 * and reports the outcome. Assigning Result or Error marks it complete, signals CompleteEvent and
 * raises QueryCompleted. Abort only flags it, stores an abort error and raises QueryAborted so a
 * running command can be cancelled. For ManualParse results, QueryParseResult handlers receive the
 * open data reader.
 */
using System;
using System.Data;
using System.Threading;

namespace Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager
{
	#region Query

	public class Query
	{
		#region Fields

		private string command;
		private string database;
		private object result;
		private bool completed;
		private bool aborted;
		private bool useTransaction;
		private int queryTimeout;
		private Exception error;
		private QueryResult queryResult;
		/// <summary>
		/// Auto-reset: one waiter is released per signal, and repeated signals before a wait
		/// collapse into one.
		/// </summary>
		private AutoResetEvent completeEvent;
		private QueryParametersCollection parameters;

		#endregion

		#region Constructor

		public Query(string command)
		{
			completeEvent = new AutoResetEvent(false);
			this.command = command;
			queryResult = QueryResult.None;
			// Copied at construction, so changing DefaultQueryTimeout later affects only queries
			// created afterwards.
			queryTimeout = DefaultQueryTimeout;
			error = null;
		}

		public Query(string command, QueryResult result)
			: this(command)
		{
			queryResult = result;
		}

		public Query(string command, QueryResult result, string database)
			: this(command, result)
		{
			this.database = database;
		}

		#endregion

		#region Properties

		public string Command
		{
			get { return command; }
		}

		public object Result
		{
			get { return result; }
			// Setting any value, null included, completes the query.
			set
			{
				result = value;
				OnQueryCompleted();
			}
		}

		public string Database
		{
			get { return database; }
			set { database = value; }
		}

		public bool Completed
		{
			// Aborted queries count as completed even though no result was assigned.
			get { return completed || aborted; }
		}

		public bool CompletedSuccesfully
		{
			get { return Completed && error == null; }
		}

		public bool Aborted
		{
			get { return aborted; }
		}

		public bool UseTransaction
		{
			get { return useTransaction; }
			set { useTransaction = value; }
		}

		public int QueryTimeout
		{
			get { return queryTimeout; }
			set { queryTimeout = value; }
		}

		public Exception Error
		{
			get { return error; }
			set
			{
				error = value;
				OnQueryCompleted();
			}
		}

		public QueryResult ResultType
		{
			get { return queryResult; }
		}

		public AutoResetEvent CompleteEvent
		{
			get { return completeEvent; }
		}

		public QueryParametersCollection Parameters
		{
			get
			{
				// Created on first access; UseParameters stays false until a parameter is added.
				if (parameters == null)
					parameters = new QueryParametersCollection();
				return parameters;
			}
		}

		internal bool UseParameters
		{
			get { return parameters != null && parameters.Count > 0; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Writes the error field directly, so it neither signals CompleteEvent nor raises
		/// QueryCompleted; a queued query that is aborted is skipped by QueryQueue.Dequeue.
		/// </summary>
		public void Abort()
		{
			aborted = true;
			error = new QueryAbortedException();
			if (onQueryAborted != null)
				onQueryAborted(this, EventArgs.Empty);
		}

		#endregion

		#region Events

		private EventHandler onQueryCompleted;
		private EventHandler onQueryAborted;
		private ResultParseDelegate parseResult;

		/// <summary>
		/// Sets the flag before signalling, so a woken waiter sees Completed as true.
		/// </summary>
		private void OnQueryCompleted()
		{
			completed = true;
			completeEvent.Set();
			if (onQueryCompleted != null)
				onQueryCompleted(this, EventArgs.Empty);
		}

		public event EventHandler QueryCompleted
		{
			add { onQueryCompleted += value; }
			remove { onQueryCompleted -= value; }
		}

		public event EventHandler QueryAborted
		{
			add { onQueryAborted += value; }
			remove { onQueryAborted -= value; }
		}

		public void ParseResult(IDataReader dataReader)
		{
			if (parseResult != null)
				parseResult(this, dataReader);
		}

		public event ResultParseDelegate QueryParseResult
		{
			add { parseResult += value; }
			remove { parseResult -= value; }
		}

		#endregion

		#region Delegates

		public delegate void ResultParseDelegate(object sender, IDataReader dataReader);

		#endregion

		#region Enums

		public enum QueryResult
		{
			/// <summary>
			/// Table and Dataset are produced only by SqlServerConnection; the base Connection
			/// returns null for them.
			/// </summary>
			None, Scalar, Table, Dataset, ManualParse,
		}

		#endregion

		#region SubClasses

		public class QueryAbortedException : Exception
		{
			public QueryAbortedException() : base("Query has been aborted")
			{}
		}

		#endregion

		#region Static fields

		/// <summary>
		/// Used as the command timeout, which ADO.NET counts in seconds.
		/// </summary>
		public static int DefaultQueryTimeout = 30;

		#endregion
	}

	#endregion
}
