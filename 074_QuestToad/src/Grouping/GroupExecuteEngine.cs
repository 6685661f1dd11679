using Quest.Toad.ConnectionManager;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using System.Threading;
using BackgroundConnector = Quest.Toad.Db.Provider.BackgroundConnector;
using ConnectionCreatedArgs = Quest.Toad.Db.Provider.ConnectionCreatedArgs;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// A disposable class that handle execution against a group of targets. Subcribe the three events
	/// to set up statuses of targets, collect results and deal with errors.
	/// Status -> Connecting -> Error occurred -> ...CommandExecuted -> All results retrived -> Finished
	/// The correct steps:
	///  1. Create instance
	///  2. Make simple initalizing
	///  3. Subcribe events
	///  4. Set up targets and call Execute method
	///  5. Wait until AllTasksCount is reached
	///  6. Dispose
	///  
	/// <para>
	/// Instances of this class is not re-usable, even you call Clear method, the existing states will be removed as well..
	/// That means, don't try to reuse in multi-thread situation, it's rarely cased and you should not write this kind of code,
	/// except you know what it means.
	/// </para>
	/// </summary>
	public sealed class GroupExecuteEngine : IScriptExecuteEngine, IDisposable
	{
		private int nLastExecutionAllTasksCount = int.MinValue;
		private Dictionary<ScriptEngine, TargetResults> engineData;
		private string script;
		private Dictionary<Connection, int> resultCountPerConnection;
		private Dictionary<BackgroundConnector, GroupExecuteConnection> backgroundConnectors;
		private bool disposed = false;
		private bool cancel = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public GroupExecuteEngine()
		{
			this.engineData = new Dictionary<ScriptEngine, TargetResults>();
			this.resultCountPerConnection = new Dictionary<Connection, int>();
			this.backgroundConnectors = new Dictionary<BackgroundConnector, GroupExecuteConnection>();
		}

		/// <summary>
		/// Clear the existing states, values of the instance properties must be reset to empty state.
		/// </summary>
		private void ClearState()
		{
			this.nLastExecutionAllTasksCount = int.MinValue;
			foreach (var item in this.engineData)
			{
				item.Value.Dispose();
				item.Key.Dispose();
			}
			this.engineData.Clear();
			this.backgroundConnectors.Clear();
			this.script = null;
			this.resultCountPerConnection.Clear();
			this.cancel = false;
		}

		/// <summary>
		/// Returns whether the engine has been cancelled.
		/// </summary>
		public bool IsCancelled
		{
			get { return this.cancel; }
		}

		/// <summary>
		/// Cancel the currently executed scripts after the immediate given command
		/// and cancel script executing and other operations like connecting to target.
		/// </summary>
		public void Cancel()
		{
			this.cancel = true;
			foreach (var item in this.engineData)
			{
				var engine = item.Key;
				// avoid cancelling more than once in case the user click Cancel button hysterically
				if (engine.TotalSteps == -1 || engine.FinishedSteps < engine.TotalSteps)
				{
					engine.Cancel();
				}
			}
		}

		#region Events

		private EventHandler<GroupExecuteStatusEventArgs> statusEventHandler;

		/// <summary>
		/// Status event is raised when each target is going to be connected.
		/// Connecting -> Idle -> Running/Error -> Running/Error -> ... -> Finished
		/// This event is used for alerting the user which engine is running.
		/// </summary>
		public event EventHandler<GroupExecuteStatusEventArgs> Status
		{
			add
			{
				EventHandler<GroupExecuteStatusEventArgs> expected;
				EventHandler<GroupExecuteStatusEventArgs> current = this.statusEventHandler;
				do
				{
					expected = current;
					EventHandler<GroupExecuteStatusEventArgs> combined = (EventHandler<GroupExecuteStatusEventArgs>)Delegate.Combine(expected, value);
					current = Interlocked.CompareExchange<EventHandler<GroupExecuteStatusEventArgs>>(ref this.statusEventHandler, combined, expected);
				}
				while (current != expected);
			}
			remove
			{
				EventHandler<GroupExecuteStatusEventArgs> expected;
				EventHandler<GroupExecuteStatusEventArgs> current = this.statusEventHandler;
				do
				{
					expected = current;
					EventHandler<GroupExecuteStatusEventArgs> remaining = (EventHandler<GroupExecuteStatusEventArgs>)Delegate.Remove(expected, value);
					current = Interlocked.CompareExchange<EventHandler<GroupExecuteStatusEventArgs>>(ref this.statusEventHandler, remaining, expected);
				}
				while (current != expected);
			}
		}

		private EventHandler<GroupExecuteFinishedEventArgs> finishedEventHandler;

		/// <summary>
		/// For each target there is an Finished event is raised after script executing.
		/// The IScriptExecuteEngine instance should be finally disposed after all turns
		/// are finished. The connections is assuaged handled by the engine.
		/// This event is used for updating UI to display exection results.
		/// </summary>
		public event EventHandler<GroupExecuteFinishedEventArgs> Finished
		{
			add
			{
				EventHandler<GroupExecuteFinishedEventArgs> expected;
				EventHandler<GroupExecuteFinishedEventArgs> current = this.finishedEventHandler;
				do
				{
					expected = current;
					EventHandler<GroupExecuteFinishedEventArgs> combined = (EventHandler<GroupExecuteFinishedEventArgs>)Delegate.Combine(expected, value);
					current = Interlocked.CompareExchange<EventHandler<GroupExecuteFinishedEventArgs>>(ref this.finishedEventHandler, combined, expected);
				}
				while (current != expected);
			}
			remove
			{
				EventHandler<GroupExecuteFinishedEventArgs> expected;
				EventHandler<GroupExecuteFinishedEventArgs> current = this.finishedEventHandler;
				do
				{
					expected = current;
					EventHandler<GroupExecuteFinishedEventArgs> remaining = (EventHandler<GroupExecuteFinishedEventArgs>)Delegate.Remove(expected, value);
					current = Interlocked.CompareExchange<EventHandler<GroupExecuteFinishedEventArgs>>(ref this.finishedEventHandler, remaining, expected);
				}
				while (current != expected);
			}
		}

		#endregion Events

		/// <summary>
		/// Last count of total asked execution tasks. It is equal to the number of calling
		/// the <see cref="Status"/> event.
		/// </summary>
		public int LastExecutionAllTasksCount
		{
			[DebuggerStepThrough]
			get { return this.nLastExecutionAllTasksCount; }
			[DebuggerStepThrough]
			private set { this.nLastExecutionAllTasksCount = value; }
		}

		#region Implementation of IScriptExecuteEngine

		/// <summary>
		/// This method must be called after always disposing.
		/// </summary>
		public void Dispose()
		{
			if (disposed == false)
			{
				ClearState();
				this.finishedEventHandler = null;
				this.statusEventHandler = null;
				disposed = true;
			}
		}

		/// <summary>
		/// Orders targets so that those which can connect without prompting come first.
		/// </summary>
		private static int CompareTargetsByCanAutoConnect(GroupExecuteConnection xTarget, GroupExecuteConnection yTarget)
		{
			ConnectMediator xInfo = xTarget.ConnectInfo;
			ConnectMediator yInfo = yTarget.ConnectInfo;
			if (xInfo.CanAutoConnect || xInfo.Password != null)
			{
				if (!yInfo.CanAutoConnect && yInfo.Password == null)
				{
					return -1;
				}
				return 0;
			}
			if (!yInfo.CanAutoConnect && yInfo.Password == null)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Execute same script to all targets in the group. As all execution will be performed in
		/// background, and if the multi-target operation is started in non-background
		/// Execute context (e.g. opening some dialog), unpredictable issues may occur, you should pay more attention.
		/// <para>
		/// The unfinhished running must be aborted before calling this method again.
		/// </para>
		/// </summary>
		/// <param name="script">Script to be executed. It can be ignored if not used in the implementation.</param>
		/// <param name="targets">Connect informations describing multiple targets.</param>
		/// <returns>The number of execution tasks. All events related will be fired.</returns>
		internal int BackgroundExecuteScript(string script, List<GroupExecuteConnection> targets)
		{
			ClearState();
			// The total is fixed before any connecting starts, so callers can wait for exactly
			// this many Finished events; each target contributes its TasksCount, e.g. one server
			// with three databases plus one bare server gives 3 + 1 = 4.
			this.LastExecutionAllTasksCount = targets.Select(target => target.TasksCount).Sum();
			// The real work is posted to run later, so this method returns the count before any
			// Status or Finished event can fire and callers can subscribe or record the total
			// first.
			Global.BeginInvoke(new Action(() =>
				this.BackgroundExecuteScriptDeffered(script, targets)));
			return this.LastExecutionAllTasksCount;
		}

		/// <summary>
		/// Perform the jobs specified in BackgroundExecuteScript to avoid that the asynchronous
		/// connecting has not benn started yet.
		/// </summary>
		private void BackgroundExecuteScriptDeffered(string sScript, List<GroupExecuteConnection> targets)
		{
			// A count of zero or less means either no tasks were requested or ClearState reset the
			// count to int.MinValue because a second call began before this deferred work ran.
			if (this.LastExecutionAllTasksCount <= 0)
			{
				throw new InvalidOperationException(
					"Target list is empty or the secondary call of GroupExecuteEngine.BackgroundExecuteScript(string, List<GroupExecuteConnection>) was caused while script executing");
			}
			this.script = sScript;

			// Only use one connection for non-interactively connecting targets to avoid password-required situation.
			targets.Sort(CompareTargetsByCanAutoConnect);

			Connection connection;
			BackgroundConnector dbConnector;
			foreach (GroupExecuteConnection target in targets)
			{
				try
				{
					if (cancel)
					{
						SignalAbortConnection(target, null);
						continue;
					}

					// DoEvents lets the form close in the middle of the loop; once Dispose has run
					// the state has been cleared, so no further targets are touched.
					if (IsDisposingInMessageLoopByDoEvents())
					{
						break;
					}

					// search groupped connections for a chance
					connection = ConnectionHierarchy.FindFirstConnection(target.ConnectInfo);
					if (connection == null)
					{
						// Do status to notify user what's ToaD is doing
						DoStatus(target, GroupExecuteStatus.Connecting);
						// Do connection
						target.ConnectInfo.Notification = false;
						if (target.ConnectInfo.CanAutoConnect || target.ConnectInfo.Password != null)
						{
							dbConnector = Provider.BackgroundConnect(target.ConnectInfo);
							dbConnector.Done += BackGroundConnector_Done;
							// The target is recorded under its connector so that the Done handler
							// can find the target again; the handler removes the entry after it
							// runs.
							backgroundConnectors.Add(dbConnector, target);
							// no more operation, just end the method and waiting for the event handler
							continue;
						}
						else
						{
							// This is a modal prompt on the calling thread, which is why targets
							// that need a password are sorted to the end of the list.
							connection = ConnectionPropertiesForm.ShowDialog(target.ConnectInfo, ConnectionFormStyle.PromptForPassword);
							if (connection == null)
							{
								// This exception is caught below and reported with
								// SignalFailedToConnect; if it derives from BaseException the
								// status becomes Canceled instead of ConnectionFailed.
								throw new InformationException(Global.GetString(typeof(GroupExecuteEngine), "Connection to {0} canceled by the user.", target.ConnectInfo.Name));
							}
						}
					}
					BackgroundExecuteScript(connection, target);
				}
				catch (Exception exception)
				{
					SignalFailedToConnect(target, exception);
				}
			}
		}

		private bool IsDisposingInMessageLoopByDoEvents()
		{
			// Allow the user to close window when
			// it's busy at background connecting
			Application.DoEvents();

			// Disposed during connecting
			return disposed;
		}

		private void BackGroundConnector_Done(object sender, ConnectionCreatedArgs e)
		{
			BackgroundConnector dbConnector = sender as BackgroundConnector;
			GroupExecuteConnection target;
			if (!backgroundConnectors.TryGetValue(dbConnector, out target))
			{
				// The engine was disposed while connecting; the opened connection is not used.
				if (e.Exception == null && dbConnector.Connection != null)
				{
					dbConnector.Connection.Dispose();
				}
				dbConnector.Mediator.Notification = true;
				return;
			}

			// Handle connecting result, that may cause the subsequent executing
			if (e.Exception != null)
			{
				SignalFailedToConnect(target, e.Exception);
				// Marking the error as handled keeps the connector from reporting it again,
				// because SignalFailedToConnect has already raised Finished for this target.
				e.Handled = true;
			}
			else if (cancel)
			{
				// The connection was opened after Cancel was requested, so it is disposed here
				// instead of being used to run the script.
				SignalAbortConnection(target, dbConnector.Connection);
			}
			else
			{
				BackgroundExecuteScript(dbConnector.Connection, target);
			}
			backgroundConnectors.Remove(dbConnector);
		}

		private void SignalAbortConnection(GroupExecuteConnection target, Connection connection)
		{
			// Cancel by the usor, should not do resume
			CommandResult cr = new CommandResult();
			cr.Exception = new InformationException(Global.GetString(typeof(GroupExecuteEngine), "Connection to {0} canceled by the user.", target.ConnectInfo.Name));
			List<CommandResult> crl = new List<CommandResult>();
			crl.Add(cr);
			if (connection != null)
			{
				connection.Dispose();
				target.ConnectInfo.Notification = true;
			}
			GroupExecuteFinishedEventArgs eFinished = new GroupExecuteFinishedEventArgs(target, crl, GroupExecuteStatus.Canceled);
			finishedEventHandler(this, eFinished);
		}

		private void SignalFailedToConnect(GroupExecuteConnection target, Exception exception)
		{
			CommandResult cr = new CommandResult();
			cr.Exception = exception;
			List<CommandResult> crl = new List<CommandResult>();
			crl.Add(cr);
			target.ConnectInfo.Notification = true;
			GroupExecuteStatus status = GroupExecuteStatus.ConnectionFailed;
			// A BaseException, such as the user cancelling the password prompt, is reported as
			// Canceled rather than ConnectionFailed.
			if (exception is BaseException)
			{
				status = GroupExecuteStatus.Canceled;
			}
			GroupExecuteFinishedEventArgs eFinished = new GroupExecuteFinishedEventArgs(target, crl, status);
			finishedEventHandler(this, eFinished);
		}

		private void BackgroundExecuteScript(Connection connection, GroupExecuteConnection target)
		{
			// A target with no databases still counts as one execution against the server itself.
			int backgroundExecutions = target.Databases.Count > 0 ?
				target.Databases.Count
				: 1;
			// Only connections opened by this engine, where Notification is off, are counted and
			// later closed; shared connections are left open.
			if (connection.ConnectOptions.Notification == false)
			{
				// The count equals the number of executions, so the connection is closed only
				// after the last engine using it has finished or been cancelled.
				this.resultCountPerConnection[connection] = backgroundExecutions;
				// Otherwise, subsequent executions are discared at Close method
			}

			// Execute for databases as well for a target server
			if (target.Databases.Count > 0)
			{
				DoStatus(target, GroupExecuteStatus.Idle);
				foreach (GroupExecuteDatabase db in target.Databases)
				{
					DoExecute(connection, db);
				}
			}
			else
			{
				DoExecute(connection, target);
			}
		}

		private void DoExecute(Connection connection, IGroupExecuteTarget target)
		{
			// Do not execute if the execution has been canceled (DoEvents may provide chance)
			if (cancel)
			{
				// Cancel by the usor, should not do resume
				CommandResult cr = new CommandResult();
				cr.Exception = new InformationException(Global.GetString(typeof(GroupExecuteEngine), "Execution against {0} canceled by the user.", target.ToString()));
				List<CommandResult> crl = new List<CommandResult>();
				crl.Add(cr);
				GroupExecuteFinishedEventArgs eFinished = new GroupExecuteFinishedEventArgs(target, crl, GroupExecuteStatus.Canceled);
				finishedEventHandler(this, eFinished);
				// A cancelled execution still uses up one slot in the count, so the connection is
				// closed when every database on it has been accounted for.
				CleanUpConnection(connection);
				return;
			}

			// For avoiding connected to a target is still doing fallback or connecting but dialog has been closed
			if (IsDisposingInMessageLoopByDoEvents())
			{
				return;
			}

			DoStatus(target, GroupExecuteStatus.Running);

			var engine = new ScriptEngine(connection, connection.Db(ConnectionType.Data));
			// Each target gets its own engine, and the results are collected through
			// CommandExecuted instead of a background adapter.
			engine.ForceNoBackgroundAdapter = true;
			engine.CommandExecuted += scriptEngine_CommandExecuted;
			engine.ExecutionFinished += scriptEngine_ExecutionFinished;

			// set db
			var database = target as GroupExecuteDatabase;
			if (database != null)
			{
				engine.DefaultSchema = database.Name;
			}
			// The engine is registered before it starts, because its CommandExecuted and
			// ExecutionFinished handlers look it up in engineData.
			this.engineData.Add(engine, new TargetResults(target));

			engine.BackgroundExecuteScript(script);
		}

		private void DoStatus(IGroupExecuteTarget target, GroupExecuteStatus status)
		{
			var e = new GroupExecuteStatusEventArgs(target, status);
			this.statusEventHandler(this, e);
		}

		private void scriptEngine_CommandExecuted(object sender, ScriptEngineEventArgs e)
		{
			var engine = (ScriptEngine)sender;
			var result = e.Result;
			engineData[engine].Results.Add(result);
			// Directly execured FastTable cannot support serial Reset method and cause exception.
			if (result.Result is FastTable && result.Adapter == null)
			{
				// A FastTable returned without an adapter is given one so it can be reset later;
				// without it a later Reset throws.
				result.Adapter = result.Connection.Adapter(result.Command);
			}
		}

		private void scriptEngine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			var engine = (ScriptEngine)sender;
			// The data connection goes back to the pool before the results are reported.
			engine.Connection.Release(engine.DbConnection);

			List<CommandResult> results = engineData[engine].Results;
			IGroupExecuteTarget target = engineData[engine].Target;

			GroupExecuteStatus status = GroupExecuteStatus.Success;
			if (engine.IsCancelled)
			{
				status = GroupExecuteStatus.Canceled;
			}
			else
			{
				// Any single failed command marks the whole target as Error, and the loop stops at
				// the first failure found.
				foreach (CommandResult result in results)
				{
					// Only notify the first error
					if (result.Exception != null)
					{
						status = GroupExecuteStatus.Error;
						break;
					}
				}
			}

			GroupExecuteFinishedEventArgs eFinished = new GroupExecuteFinishedEventArgs(target, results, status);
			// The engine itself is passed as the sender, unlike the connect failure paths, which
			// pass this group engine.
			this.finishedEventHandler(sender, eFinished);
			CleanUpConnection(engine.Connection);
			engine.Dispose();

			// The entry is removed last because the results list it holds is still handed to the
			// Finished subscribers.
			engineData.Remove(engine);
		}

		private void CleanUpConnection(Connection connection)
		{
			int connectionCount;
			if (resultCountPerConnection.TryGetValue(connection, out connectionCount))
			{
				connectionCount--;
				// Using <= rather than == means a count that is already too low still closes the
				// connection instead of leaving it open.
				if (connectionCount <= 0)
				{
					resultCountPerConnection.Remove(connection);
					connection.Close();
					// Notification is switched back on before the connection is disposed, which
					// restores the state it had before this engine took it.
					connection.ConnectOptions.Notification = true;
					connection.Dispose();
				}
				else
				{
					resultCountPerConnection[connection] = connectionCount;
				}
			}
		}

		#endregion Implementation of IScriptExecuteEngine

		private sealed class TargetResults : IDisposable
		{
			private IGroupExecuteTarget target;
			private List<CommandResult> results;

			public IGroupExecuteTarget Target
			{
				get { return target; }
			}

			public List<CommandResult> Results
			{
				get { return results; }
			}

			[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
			public TargetResults(IGroupExecuteTarget target)
			{
				this.target = target;
				this.results = new List<CommandResult>();
			}

			[SuppressMessage("Microsoft.Security", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "results")]
			public void Dispose()
			{
				foreach (CommandResult cr in results)
				{
					// Disposing the results frees every result table, so subscribers must copy any
					// data they need before ClearState or Dispose runs.
					Global.Dispose(cr.Result);
				}
			}
		} // class TargetResult
	}
}
