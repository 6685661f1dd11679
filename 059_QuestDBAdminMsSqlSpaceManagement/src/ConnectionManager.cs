/*
 * Serialises queries for one SQL Server connection per distinct connection string, with managers
 * pooled in a static table. Callers enqueue a Query; enqueueing raises QueryAdded, which starts
 * the query at once on the caller's thread if the connection is idle. Each finished query's
 * QueryCompleted handler dequeues the next one, so the queue drains as a chain. Synchronous
 * callers block on the query's CompleteEvent, while the async variant enqueues from a new thread
 * and returns immediately. The connection's ConnectionBroken is forwarded to a static event with
 * the manager as sender.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;

namespace Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager
{
	public class ConnectionManager
	{
		#region Fields

		private Connection connection;
		private QueryQueue queue;
		/// <summary>
		/// Applied to any query whose Database is null when it is submitted.
		/// </summary>
		private string defaultDatabase = @"master";
		#endregion

		#region Contructors

		/// <summary>
		/// Private so instances come only from GetConnectionManager.
		/// </summary>
		private ConnectionManager(Connection connection)
		{
			queue = new QueryQueue();
			queue.QueryAdded += queue_QueryAdded;

			this.connection = connection;
			this.connection.ConnectionBroken += connection_ConnectionBroken;
		}

		#endregion

		#region Properties

		public Connection Connection
		{
			get { return connection; }
		}

		public string DefaultDatabase
		{
			get { return defaultDatabase; }
			set { defaultDatabase = value; }
		}

		#endregion

        #region Static methods

        public static ConnectionManager GetConnectionManager(string server, bool winAuth)
        {
            return GetConnectionManager(server, winAuth, null, null);
        }

        /// <summary>
        /// Managers are keyed by the built connection string, so the same server, auth mode, login
        /// and password return the same instance; the table is created on first use.
        /// </summary>
        public static ConnectionManager GetConnectionManager(string server, bool winAuth, string login, string password)
		{
			if (managers == null)
				managers = new ConnectionManagerCollection();
            string connectionString = SqlServerConnection.GetConnectionString(server, winAuth, login, password);
			if (managers.Contains(connectionString))
				return managers[connectionString] as ConnectionManager;
            return managers.Add(new ConnectionManager(new SqlServerConnection(server, winAuth, login, password)), connectionString);
        }

        public static bool CheckExistsConnectionManager(string server, bool winAuth, string login, string password)
        {
            if (managers == null)
                return false;
            string connectionString = SqlServerConnection.GetConnectionString(server, winAuth, login, password);
            return managers.Contains(connectionString);
        }

        #endregion

        #region Public methods

        public Query ExecuteQuery(Query query)
		{
			// The queue lock is held while Enqueue raises QueryAdded, so when the connection is
			// idle the query runs here, on the caller's thread, before the wait begins.
			lock (queue)
			{
				if (query.Database == null)
					query.Database = defaultDatabase;
				queue.Enqueue(query);
			}
			// Returns only after Result or Error has been assigned.
			query.CompleteEvent.WaitOne();
			return query;
		}

		public Query ExecuteQueryWithErrorThrow(Query query)
		{
			if (query.Database == null)
				query.Database = defaultDatabase;
			ExecuteQuery(query);
			// CompletedSuccesfully is false when Error is set, so the stored exception is rethrown
			// to the caller.
			if (!query.CompletedSuccesfully)
				throw query.Error;
			return query;
		}

		public Query ExecuteQueryWithErrorThrow(Query query, Query.ResultParseDelegate parseDelegate)
		{
			lock (queue)
			{
				if (query.Database == null)
					query.Database = defaultDatabase;
				// The delegate stays attached and is called with the open reader when the query's
				// result type is ManualParse.
				query.QueryParseResult += parseDelegate;
				queue.Enqueue(query);
			}
			query.CompleteEvent.WaitOne();
			if (!query.CompletedSuccesfully)
				throw query.Error;
			return query;
		}

		public Query ExecuteQueryAsync(Query query)
		{
			if (query.Database == null)
				query.Database = defaultDatabase;
			// Queuerier carries the query and queue into the parameterless thread start method.
			QueryQueue.Queuerier queuerier = new QueryQueue.Queuerier(query, queue);
			Thread enqueueThread = new Thread(queuerier.DoEnqueue);
			enqueueThread.Start();
			// Returns before execution; wait on CompleteEvent or handle QueryCompleted to get the
			// outcome.
			return query;
		}

		public bool TestConnection()
		{
			if (connection != null)
				return connection.Test();
			throw new ApplicationException(@"Connection does not created yet.");
		}

        #endregion

        #region Connection Managers poll

        /// <summary>
        /// Hashtable keyed by connection string; this Add overload returns the manager so the
        /// lookup can return it in one expression.
        /// </summary>
        private class ConnectionManagerCollection : Hashtable
		{
			public ConnectionManager Add(ConnectionManager connectionManager, string key)
			{
				Add(key, connectionManager);
				return connectionManager;
			}
		}

		private static ConnectionManagerCollection managers;

		#endregion

		#region Events

		private static CancelEventHandler onConnectionBroken;

		public static event CancelEventHandler ConnectionBroken
		{
			add { onConnectionBroken += value; }
			remove { onConnectionBroken -= value; }
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Locks the manager so only one thread dequeues and starts a query at a time; Dequeue
		/// returns null when only aborted queries remain, and then nothing runs.
		/// </summary>
		private void executeNextQuery()
		{
			lock (this)
			{
				if (queue.Count > 0)
				{
					Query query = queue.Dequeue();
					if (query != null)
					{
						// The handler detaches itself on the first completion, so a second
						// completion signal for the same query does not start another query.
						query.QueryCompleted += query_QueryCompleted;
						connection.Execute(query);
					}
				}
			}
		}

		#endregion

		#region Event handlers

		void queue_QueryAdded(object sender, System.EventArgs e)
		{
			// When busy, the query just waits; the completion handler of the running query will
			// pick it up.
			if (!connection.Busy)
				executeNextQuery();
		}

		void query_QueryCompleted(object sender, System.EventArgs e)
		{
			Query query = sender as Query;
			query.QueryCompleted -= query_QueryCompleted;
			executeNextQuery();
		}

		void connection_ConnectionBroken(object sender, CancelEventArgs e)
		{
			// Passes the same args through, so a static listener setting Cancel to false makes the
			// connection retry.
			if (onConnectionBroken != null)
				onConnectionBroken(this, e);
		}

		#endregion
	}
}
