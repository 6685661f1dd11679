/*
 * Runs a MySQL stored-routine debug session over two connections: the target connection runs the
 * call script in the background through a ScriptEngine, and the inspecting connection coordinates
 * with server-side tables and named locks. StartTargetConnection resets the per-connection rows,
 * takes the attach lock, enables debugging on the target and starts the script. WaitForBreak then
 * loops on the server wait routine, replays the debug log into the shared stackFrames list, and
 * either reports a break or resumes on its own. Breakpoint changes made while canApply is false
 * are queued in two lists and flushed on the next continue. When the script ends,
 * engine_ExecutionFinished clears locks and breakpoints, wakes a parked waiter and sets
 * stackFrames to null, which every other method reads as idle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Threading;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Debugger;
using Quest.Toad.Exceptions;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Util.Iterators;
using Quest.Toad.MySQL.Debugger.ServerObjects;

namespace Quest.Toad.MySQL.Debugger
{
	public sealed class MySQLDebugProvider : DebugProviderBase
	{
		/// <summary>
		/// Statement holders keyed by this type; Init attaches their MySQL text, tagged for server
		/// type MySQL and version 5.0.3.
		/// </summary>
		private static readonly Sql attachSql = new Sql(typeof(MySQLDebugProvider), "AttachDebugSession", "Attach debug session");
		private static readonly Sql enableAutoCommitSql = new Sql(typeof(MySQLDebugProvider), "EnableAutoCommit", "Enable implicit auto commit");
		private static readonly Sql continueSql = new Sql(typeof(MySQLDebugProvider), "ContinueDebugSession", "Continue debug session");
		private static readonly Sql clearLocksSql = new Sql(typeof(MySQLDebugProvider), "ReleaseLocks", "Release debug locks");
		private static readonly Sql updateDebugStepInfoSql = new Sql(typeof(MySQLDebugProvider), "UpdateDebugStepInfo", "Update debug step info");
		private static readonly Sql updateDebugStepInfoCallstackSql = new Sql(typeof(MySQLDebugProvider), "UpdateDebugStepCallstackInfo", "Update debug callstack depth");
		private static readonly Sql usedLockSql = new Sql(typeof(MySQLDebugProvider), "UsedLock", "Get used lock");
		private static readonly Sql waitForBreakSql = new Sql(typeof(MySQLDebugProvider), "WaitForDebugBreak", "Wait for debug break");
		private static readonly Sql clearAllBreakpointSql = new Sql(typeof(MySQLDebugProvider), "ClearAllBreakpoint", "Clear all debug breakpoints");
		private static readonly Sql clearBreakpointSql = new Sql(typeof(MySQLDebugProvider), "ClearDebugBreakpoint", "Clear debug breakpoint");
		private static readonly Sql applyBreakpointSql = new Sql(typeof(MySQLDebugProvider), "ApplyDebugBreakpoint", "Apply debug breakpoint");
		private static readonly Sql enableSql = new Sql(typeof(MySQLDebugProvider), "EnableDebug", "Enable debugging on connection");
		private static readonly Sql readBreakableLinesSql = new Sql(typeof(MySQLDebugProvider), "ReadBreakableLines", "Get breakable lines from a method");
		private static readonly Sql deleteStepInfoSql = new Sql(typeof(MySQLDebugProvider), "DeleteStepInfoItem", "Delete item from stepinfoitem table");
		private static readonly Sql insertStepInfoSql = new Sql(typeof(MySQLDebugProvider), "InsertStepInfoItem", "Insert item into stepinfoitem table");
		private static readonly Sql readLogSql = new Sql(typeof(MySQLDebugProvider), "ReadLog", "Read the debug log entries");
		private static readonly Sql transactionLevelSql = new Sql(typeof(MySQLDebugProvider), "ReadCommited", "Set read commited transaction isolation level");
		private static readonly Sql transactionUncommitedLevelSql = new Sql(typeof(MySQLDebugProvider), "ReadUncommited", "Set read uncommited transaction isolation level");

		/// <summary>
		/// Breakpoint changes that could not be written to the server yet; adding to one list
		/// removes matching entries (same location and line) from the other.
		/// </summary>
		private readonly List<CodeLocation> delayedAppliedBreakpoints = new List<CodeLocation>();
		private readonly List<CodeLocation> delayedClearedBreakpoints = new List<CodeLocation>();
		/// <summary>
		/// Call stack replayed from the debug log: index 0 is the innermost routine and the last
		/// element is the nameless root frame added at start. Null means idle. The list is also the
		/// lock and monitor shared with the engine completion callback.
		/// </summary>
		private List<CallStackFrame> stackFrames = null;
		/// <summary>
		/// False while a FUNCTION frame is on the stack (recomputed in ReadLog); gates server
		/// writes of step info, call depth and breakpoints.
		/// </summary>
		private bool canApply = false;

		/// <summary>
		/// The lock statements work in pairs: clearLocksSql releases both the toadbreak_ and
		/// toadbreak2_ locks for the connection id, attachSql takes toadbreak2_ with a 10 second
		/// timeout, and continueSql takes whichever name ContinueExecution picks.
		/// </summary>
		public static void Init()
		{
			continueSql.Add("SELECT GET_LOCK(?, 1000000)", "MySQL", "5.0.3");
			clearLocksSql.Add("SELECT RELEASE_LOCK(CONCAT('toadbreak_',:cid)),RELEASE_LOCK(CONCAT('toadbreak2_',:cid)); COMMIT;", "MySQL", "5.0.3");
			updateDebugStepInfoSql.Add("UPDATE lorlefen.DEBUGSTEPINFO SET step = ?, stackdepth = ? WHERE connectionid = ?", "MySQL", "5.0.3");
			updateDebugStepInfoCallstackSql.Add("UPDATE lorlefen.DEBUGSTEPINFO SET callstackdepth = ? WHERE connectionid = ?", "MySQL", "5.0.3");
			usedLockSql.Add("SELECT IS_USED_LOCK(CONCAT('toadbreak_', ?)) = connection_id()", "MySQL", "5.0.3");
			waitForBreakSql.Add("CALL lorlefen.DEBUGWAIT(?)", "MySQL", "5.0.3");
			clearBreakpointSql.Add("DELETE FROM lorlefen.DEBUGBREAKPOINTS WHERE connectionid = ? AND type = ? AND db = ? AND name = ? AND line = ?", "MySQL", "5.0.3");
			clearAllBreakpointSql.Add("DELETE FROM lorlefen.DEBUGBREAKPOINTS WHERE connectionid = ?", "MySQL", "5.0.3");
			applyBreakpointSql.Add("INSERT INTO lorlefen.DEBUGBREAKPOINTS (connectionid, type, db, name, line) VALUES (?,?,?,?,?)", "MySQL", "5.0.3");
			enableSql.Add("CALL lorlefen.DEBUGENABLE()", "MySQL", "5.0.3");
			deleteStepInfoSql.Add("DELETE FROM lorlefen.DEBUGSTEPINFO WHERE connectionid = ?", "MySQL", "5.0.3");
			insertStepInfoSql.Add("INSERT INTO lorlefen.DEBUGSTEPINFO VALUES (?, 'I', NULL, 1)", "MySQL", "5.0.3");
			attachSql.Add("DO GET_LOCK(CONCAT('toadbreak2_',?),10)", "MySQL", "5.0.3");
			enableAutoCommitSql.Add("SET AUTOCOMMIT = 1", "MySQL", "5.0.3");
			readBreakableLinesSql.Add("SELECT line FROM lorlefen.DEBUGTARGET WHERE type = ? AND db = ? AND name = ? ORDER BY line", "MySQL", "5.0.3");
			readLogSql.Add("SELECT type, db, name, value FROM lorlefen.DEBUGLOG WHERE connectionid = ? ORDER BY id", "MySQL", "5.0.3");
			transactionLevelSql.Add("SET SESSION TRANSACTION ISOLATION LEVEL READ COMMITTED", "MySQL", "5.0.3");
			transactionUncommitedLevelSql.Add("SET SESSION TRANSACTION ISOLATION LEVEL READ UNCOMMITTED", "MySQL", "5.0.3");
		}

		protected override bool PauseAfterBreak
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The Local context reads the root frame, where ReadLog stores @ session variables; other
		/// contexts read stackFrames[Count - contextLevel - 2]. With Count 4 (root plus three
		/// routines), level 0 gives index 2, the outermost routine, and level 2 gives index 0, the
		/// innermost.
		/// </summary>
		protected override Watch[] GetAllWatchesImplementation(ContextType contextType, int contextLevel)
		{
			if (stackFrames == null)
			{
				//if idle return empty list.
				return new Watch[] { };
			}

			List<Watch> watches;

			lock (stackFrames)
			{
				if (contextLevel < 0)
				{
					// A negative level resolves to Count - 2, so the index becomes 0, the
					// innermost frame.
					contextLevel = stackFrames.Count - 2;
				}
				watches = new List<Watch>();
				CallStackFrame frame;

				if (contextType == ContextType.Local)
				{
					frame = stackFrames[stackFrames.Count - 1];
				}
				else
				{
					frame = stackFrames[stackFrames.Count - contextLevel - 2];
				}

				// Parameter context lists only parameters, Global lists watches and parameters,
				// and Local and Watch list only the frame's variables.
				if (contextType != ContextType.Parameter)
				{
					foreach (KeyValuePair<string, Object> entry in frame.Watches)
					{
						Watch watch;
						if (contextType == ContextType.Local)
						{
							watch = new Watch(ContextType.Local, 0, entry.Key);
						}
						else
						{
							watch = new Watch(ContextType.Watch, contextLevel, entry.Key);
						}
						// The value is stored on the watch so GetWatchImplementation can return it
						// without locking the stack again.
						watch.Tag = entry.Value;
						watches.Add(watch);
					}
				}

				if (contextType == ContextType.Global || contextType == ContextType.Parameter)
				{
					foreach (KeyValuePair<string, Object> entry in frame.Parameters)
					{
						// Parameter watches always carry level Count - 1, the number of routine
						// frames, whatever frame they came from.
						Watch watch = new Watch(ContextType.Parameter, stackFrames.Count - 1, entry.Key);
						watch.Tag = entry.Value;
						watches.Add(watch);
					}
				}

				return watches.ToArray();
			}
		}

		protected override void ContinueExecuteImplementation(ExecutionState state)
		{
			string stepSize;
			switch (state)
			{
				case ExecutionState.StepInto:
					stepSize = "I";
					break;
				case ExecutionState.StepOut:
					stepSize = "O";
					break;
				case ExecutionState.StepOver:
					stepSize = "S";
					break;
				case ExecutionState.Run:
					stepSize = "C";
					break;
				default:
					stepSize = "I";
					break;
			}

			// Queued breakpoint changes are flushed before resuming so they apply to the code
			// about to run; nothing is flushed while canApply is false.
			ApplyDelayedBreakpoints();

			if (canApply)
			{
				// The depth sent is the number of named frames in the current call stack, which
				// excludes the root frame.
				connection.Execute(inspectingConnection, updateDebugStepInfoSql, new object[] { stepSize, this.GetCurrenCallStackImplementation().GetLocations().Length, connection.ConnectionIdentifier(targetConnection) });
			}
			ContinueExecution();
		}

		/// <summary>
		/// Releases the target by making the inspecting session take the lock it does not hold now.
		/// With id 42: if toadbreak_42 is held by this session the query returns 1 and
		/// toadbreak2_42 is requested; otherwise toadbreak_42 is. On MySQL before 5.7.5 a session
		/// holds only one GET_LOCK lock, so taking the other name releases the held one.
		/// </summary>
		private void ContinueExecution()
		{
			String lockName;
			using (IDataReader reader1 = connection.Query(inspectingConnection, usedLockSql, new object[] { connection.ConnectionIdentifier(targetConnection) }))
			{
				reader1.Read();
				// NULL means the lock is free and 0 means another session holds it; both lead to
				// toadbreak_.
				if (!reader1.IsDBNull(0) && reader1.GetInt32(0) == 1)
				{
					lockName = "toadbreak2_" + connection.ConnectionIdentifier(targetConnection);
				}
				else
				{
					lockName = "toadbreak_" + connection.ConnectionIdentifier(targetConnection);
				}
			}
			connection.Execute(inspectingConnection, continueSql, new object[] { lockName });
		}

		protected override Object GetWatchImplementation(Watch watch)
		{
			// A Tag set by GetAllWatchesImplementation is returned as is, without reading the
			// stack again.
			if (watch.Tag != null)
			{
				return watch.Tag;
			}
			else if (stackFrames == null)
			{
				return null;
			}
			else
			{
				lock (stackFrames)
				{
					int contextlevel = watch.ContextLevel;
					if (contextlevel < 0)
					{
						contextlevel = stackFrames.Count - 2;
					}
					CallStackFrame frame;

					Object result;
					// Names starting with @ are session variables, which ReadLog always stores in
					// the root frame.
					if (watch.Name.StartsWith("@") || watch.ContextType == ContextType.Local)
					{
						frame = stackFrames[stackFrames.Count - 1];
					}
					else
					{
						frame = stackFrames[stackFrames.Count - contextlevel - 2];
					}

					// Parameter context skips variables, and Watch and Local skip parameters;
					// Global checks variables first, then parameters. Null means no frame entry
					// matched.
					if (watch.ContextType != ContextType.Parameter && frame.Watches.TryGetValue(watch.Name, out result))
					{
						return result;
					}

					if (watch.ContextType != ContextType.Watch && watch.ContextType != ContextType.Local
							&& frame.Parameters.TryGetValue(watch.Name, out result))
					{
						return result;
					}
					return null;
				}
			}
		}

		/// <summary>
		/// Each pass blocks in the server wait routine for the target connection and then decides
		/// from the replayed log whether to report a break or to resume and wait again.
		/// </summary>
		protected override DebugExecutionArgs WaitForBreak()
		{
			while (true)
			{
				connection.Execute(inspectingConnection, waitForBreakSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
				// A null stack means engine_ExecutionFinished already ran, so the session is torn
				// down and reported idle.
				if (stackFrames == null)
				{
					connection.Execute(inspectingConnection, clearLocksSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
					connection.Execute(inspectingConnection, clearAllBreakpointSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
					return new DebugExecutionArgs(null, ExecutionState.Idle);
				}
				else
				{
					lock (stackFrames)
					{
						bool touchedWatches = ReadLog();
						// The innermost frame decides what happens; the root frame yields no
						// location.
						CodeLocation location = FrameCodeLocation(stackFrames[0]);
						if (location == null)
						{
							// Procedure compiled without debug info and break in it, skip
							connection.Execute(inspectingConnection, clearLocksSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
							// Waiting releases the lock on stackFrames so engine_ExecutionFinished
							// can take it; this thread resumes after its Pulse.
							Monitor.Wait(stackFrames);
							connection.Execute(inspectingConnection, clearAllBreakpointSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
							return new DebugExecutionArgs(null, ExecutionState.Idle);
						}

						// A routine logged with flag 1 is instrumented once on first entry and
						// resumed without reporting a break.
						if (stackFrames[0].NeedInstrumentation)
						{
							MySQLDebugInstrumentation.PrepareCode(location.CodeTrl, false);
							stackFrames[0].NeedInstrumentation = false;
							ContinueExecution();
						}
						else if (stackFrames[0].Line < 0 || !touchedWatches)
						{
							ContinueExecution();
						}
						else
						{
							// The depth passed is the number of routine frames, without the root.
							return new DebugExecutionArgs(location, ExecutionState.Break, stackFrames.Count - 1);
						}
					}
				}
			}
		}

		protected override bool CommitAfterTargetExecution
		{
			get
			{
				return false;
			}
		}

		private CodeLocation FrameCodeLocation(CallStackFrame frame)
		{
			if (frame.Type == null)
			{
				return null;
			}
			string type = frame.Type;
			if (type == "PROCEDURE")
			{
				type = "STOREDPROC";
			}
			TrlScheme scheme = connection.Scheme;
			return new CodeLocation(scheme.ImplementTrl(type, frame.Database, frame.Name, null, null, connection), frame.Line - 1);
		}

		/// <summary>
		/// Walking from innermost to outermost and inserting at the front leaves the outermost
		/// routine first: stack [B, A, root] gives [A, B]. The root frame is skipped because its
		/// name is null.
		/// </summary>
		protected override CallStack GetCurrenCallStackImplementation()
		{
			List<CodeLocation> result = new List<CodeLocation>();
			if (stackFrames != null)
			{
				lock (stackFrames)
				{
					if (inspectingConnection != null && targetConnection != null)
					{
						foreach (CallStackFrame frame in stackFrames)
						{
							if (frame.Name != null)
							{
								result.Insert(0, FrameCodeLocation(frame));
							}
						}
					}
				}
			}

			return new CallStack(result.ToArray());
		}

		/// <summary>
		/// Returns null when no session is open. Type maps STOREDPROC back to PROCEDURE, schema and
		/// name are lowercased for the lookup, and returned lines are shifted to 0-based.
		/// </summary>
		protected override Int32[] BreakableLinesImplementation(ITrl trl)
		{
			if (inspectingConnection != null)
			{
				string type = trl.Parser.Type;
				if (type == "STOREDPROC")
				{
					type = "PROCEDURE";
				}

				List<Int32> result = new List<Int32>();
				using (IDataReader reader = trl.Connection.Query(inspectingConnection, readBreakableLinesSql.String(trl.Connection), type, trl.Parser.Schema.ToLower(), trl.Parser.DatabaseObject.ToLower()))
				{
					while (reader.Read())
					{
						result.Add(reader.GetInt32(0) - 1);
					}
				}

				return result.ToArray();
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Cancels the running target command, then releases both break locks and deletes this
		/// connection's breakpoint rows; returns false when no session is open.
		/// </summary>
		protected override Boolean CancelImplementation()
		{
			if (inspectingConnection != null && targetConnection != null)
			{
				// Stop debugged code.
				connection.ConnectionIdentifier(targetConnection);
				connection.Cancel(targetConnection);
				connection.Execute(inspectingConnection, clearLocksSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
				connection.Execute(inspectingConnection, clearAllBreakpointSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
				return true;
			}
			return false;
		}

		/// <summary>
		/// With an active session the breakpoint is inserted with a 1-based line; otherwise it is
		/// queued and any pending clear for the same location and line is dropped.
		/// </summary>
		protected override Boolean ApplyBreakpointImplementation(CodeLocation breakpoint)
		{
			// applies a break point to the object.
			if (inspectingConnection != null && targetConnection != null && canApply)
			{
				string type = breakpoint.CodeTrl.Parser.Type;
				if (type == "STOREDPROC")
				{
					type = "PROCEDURE";
				}

				try
				{
					connection.Execute(inspectingConnection,
						applyBreakpointSql,
						new object[] { connection.ConnectionIdentifier(targetConnection),
							type,
							breakpoint.CodeTrl.Parser.Schema,
							breakpoint.CodeTrl.Parser.DatabaseObject,
							breakpoint.Line + 1 });
				}
				catch (Devart.Data.MySql.MySqlException e)
				{
					// A duplicate row means the breakpoint already exists, so it still counts as
					// applied; both supported MySQL drivers are handled.
					if (e.Code != 1062) //unique key violation.
					{
						throw;
					}
				}
				catch (MySql.Data.MySqlClient.MySqlException e)
				{
					if (e.Number != 1062) //unique key violation.
					{
						throw;
					}
				}

				return true;
			}
			else
			{
				foreach (CodeLocation donotapply in new IterIsolate(this.delayedClearedBreakpoints))
				{
					if (donotapply.CodeTrl.Location == breakpoint.CodeTrl.Location && donotapply.Line == breakpoint.Line)
					{
						this.delayedClearedBreakpoints.Remove(donotapply);
					}
				}
				this.delayedAppliedBreakpoints.Add(breakpoint);
				return true;
			}
		}

		/// <summary>
		/// With an active session the matching row is deleted; otherwise a pending apply for the
		/// same spot is dropped, and a clear is queued only when none was pending.
		/// </summary>
		protected override Boolean ClearBreakpointImplementation(CodeLocation breakpoint)
		{
			// removes a break point from the object.
			if (inspectingConnection != null && targetConnection != null && canApply)
			{
				string type = breakpoint.CodeTrl.Parser.Type;
				if (type == "STOREDPROC")
				{
					type = "PROCEDURE";
				}

				connection.Execute(inspectingConnection,
						clearBreakpointSql,
						new object[] { connection.ConnectionIdentifier(targetConnection),
							type,
							breakpoint.CodeTrl.Parser.Schema,
							breakpoint.CodeTrl.Parser.DatabaseObject,
							breakpoint.Line + 1 });
				return true;
			}
			else
			{
				bool found = false;
				foreach (CodeLocation shouldnotapply in new IterIsolate(this.delayedAppliedBreakpoints))
				{
					if (shouldnotapply.CodeTrl.Location == breakpoint.CodeTrl.Location && shouldnotapply.Line == breakpoint.Line)
					{
						this.delayedAppliedBreakpoints.Remove(shouldnotapply);
						found = true;
					}
				}
				if (!found)
				{
					this.delayedClearedBreakpoints.Add(breakpoint);
				}
				return true;
			}
		}

		protected override void InitializeImplementation()
		{
			// nothing to do
		}

		/// <summary>
		/// The inspecting session is prepared first: schema, autocommit, and READ UNCOMMITTED so it
		/// sees the target's uncommitted writes.
		/// </summary>
		protected override void StartTargetConnection()
		{
			connection.ChangeSchema(inspectingConnection, "questdebug");
			// Set implicit commit on.
			connection.Execute(inspectingConnection, enableAutoCommitSql);
			// Need to read last second data because of agressive caching by
			// compiler. Transaction isolation level settings seem ineffective here?!
			connection.Execute(inspectingConnection, transactionUncommitedLevelSql);

			// Prior to entering the debug-mode, sets connections to a state needed.
			connection.Execute(inspectingConnection, clearAllBreakpointSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
			// Any leftover step-info row for this connection id is replaced by a fresh one.
			connection.Execute(inspectingConnection, deleteStepInfoSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
			connection.Execute(inspectingConnection, insertStepInfoSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
			// The inspecting session holds toadbreak2_ after attaching, so the first
			// ContinueExecution finds toadbreak_ not held by it and takes toadbreak_.
			connection.Execute(inspectingConnection, attachSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
			
				// The start object's code is instrumented before the target session is switched
				// into debug mode.
				MySQLDebugInstrumentation.PrepareCode(start.CodeTrl, false);
			connection.ChangeSchema(targetConnection, "questdebug");
			connection.Execute(targetConnection, enableAutoCommitSql);
			connection.Execute(targetConnection, enableSql);
			// Need to read last second data because of agressive caching by
			// compiler. Transaction isolation level settings seem ineffective here?!
			connection.Execute(targetConnection, transactionLevelSql);

			this.ApplyDelayedBreakpoints();

			// The engine commits each command, passes results to DebugClient, and calls
			// engine_ExecutionFinished when the script ends.
			ScriptEngine engine = new ScriptEngine(connection, targetConnection);
			engine.AutoCommit = AutoCommitEnum.Commit;
			engine.PreCommandExecuted += new ScriptEngineEventHandler(DebugClient.ShowPreCommandResultCallback);
			engine.CommandExecuted += new ScriptEngineEventHandler(DebugClient.ShowCommandResultCallback);
			engine.ExecutionFinished += new ScriptEngineDoneHandler(engine_ExecutionFinished);

			// Reset and add first frame
			List<CallStackFrame> frames = new List<CallStackFrame>();
			// The root frame and canApply are published before the script starts, so WaitForBreak
			// sees a non-null stack.
			lock (frames)
			{
				// Get root calling object and call the object
				frames.Add(new CallStackFrame(null, null, null, false));
				stackFrames = frames;
				canApply = true;
			}
			// The script runs in the background; this method returns at once and WaitForBreak
			// takes over.
			engine.BackgroundExecuteScript(this.TargetExecutionSql(start));
		}

		/// <summary>
		/// Replays the log rows for the target connection in id order onto stackFrames. Returns
		/// true when a routine was entered or a line was traced, which WaitForBreak needs before it
		/// reports a break.
		/// </summary>
		private Boolean ReadLog()
		{
			bool enableready = false;
			bool notifywatches = false;

			using (IDataReader reader = connection.Query(inspectingConnection, readLogSql, new object[] { connection.ConnectionIdentifier(targetConnection) }))
			{
				lock (stackFrames)
				{
					while (reader.Read())
					{
						string type = reader.GetString(0);
						string db = reader.GetString(1);
						string name = reader.GetString(2);
						// The fourth column holds the variable value for value rows and the
						// instrumentation flag for routine rows; trace rows carry the line in the
						// name column.
						string idle = reader.GetString(3);

						switch (type)
						{
							case "PROCEDURE":
							case "FUNCTION":
								// A new routine becomes the innermost frame; flag 1 marks it as
								// needing instrumentation.
								stackFrames.Insert(0, new CallStackFrame(type, db, name, idle == "1"));
								enableready = true;
								notifywatches = true;
								break;
							case "Leave":
								// Pop the frame            
								stackFrames.RemoveAt(0);
								enableready = true;
								break;
							case "ValueP":
							case "ValueL":
								// Session variables go to the root frame whether logged as
								// parameter or local.
								if (name.StartsWith("@"))
								{
									stackFrames[stackFrames.Count - 1].Watches[name] = idle;
									break;
								}
								// Fall trough
								if (type.EndsWith("P"))
								{
									stackFrames[0].Parameters[name] = idle;
								}
								else
								{
									stackFrames[0].Watches[name] = idle;
								}
								break;
							case "Delete":
								stackFrames[0].Parameters.Remove(name);
								stackFrames[0].Watches.Remove(name);
								break;
							case "Trace":
								// The line stays 1-based here; FrameCodeLocation shifts it.
								stackFrames[0].Line = int.Parse(name);
								notifywatches = true;
								break;
						}
					}
				}
			}

			// While a function is on the stack the server steps into each of its lines itself
			// (DEBUGENTER), so step info, call depth and breakpoints wait until it has returned.
			canApply = true;
			foreach (CallStackFrame frame in stackFrames)
			{
				if (frame.Type == "FUNCTION")
				{
					canApply = false;
					break;
				}
			}

			// Depth is written only when the stack changed and canApply is true; root plus two
			// routines sends 2.
			if (enableready && canApply)
			{
				connection.Execute(inspectingConnection, updateDebugStepInfoCallstackSql, new object[] { stackFrames.Count - 1, connection.ConnectionIdentifier(targetConnection) });
			}

			return notifywatches;
		}

		/// <summary>
		/// Pending clears are sent before pending applies. With canApply true and both connections
		/// open, each call goes straight to the server, and both queues are emptied afterwards.
		/// </summary>
		private void ApplyDelayedBreakpoints()
		{
			if (this.canApply)
			{
				foreach (CodeLocation location in this.delayedClearedBreakpoints)
				{
					ClearBreakpointImplementation(location);
				}
				this.delayedClearedBreakpoints.Clear();

				foreach (CodeLocation location in this.delayedAppliedBreakpoints)
				{
					ApplyBreakpointImplementation(location);
				}
				this.delayedAppliedBreakpoints.Clear();
			}
		}

		/// <summary>
		/// The server-side objects are checked before base initialization, so a failed check stops
		/// initialization by exception.
		/// </summary>
		public override void Initialize(Db.Connection connection)
		{
			InitializeEngine(connection);
			base.Initialize(connection);
		}

		/// <summary>
		/// Needs the server-side debug objects at version 2.0. The version is read again after the
		/// dialog, so only a change made in the database through the dialog lets this pass;
		/// otherwise IgnoredException is thrown.
		/// </summary>
		private static void InitializeEngine(Db.Connection connection)
		{
			if (DebugObjects.Instance.ExistingVersion(connection) != new DatabaseVersion(2, 0))
			{
				// Display the Server Objects ...
				DisplayObjectDialog(connection);
			}

			if (DebugObjects.Instance.ExistingVersion(connection) != new DatabaseVersion(2, 0))
			{
				// User apparently canceled, don't hit that database again ...
				throw new IgnoredException();
			}
		}

		private static void DisplayObjectDialog(Db.Connection connection)
		{
			ServerSideObjectForm.ShowObjectDialog(DebugObjects.Instance, connection);
		}

		/// <summary>
		/// Runs when the background script ends: releases the break locks on the target, disposes
		/// the engine and deletes the breakpoint rows. Pulse wakes a WaitForBreak parked in
		/// Monitor.Wait, and the null stack marks the provider idle.
		/// </summary>
		private void engine_ExecutionFinished(object sender, ScriptEngineDoneArgs e)
		{
			if (targetConnection != null)
			{
				connection.Execute(targetConnection, clearLocksSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
			}
			ScriptEngine se = (ScriptEngine)sender;
			se.Dispose();
			connection.Execute(inspectingConnection, clearAllBreakpointSql, new object[] { connection.ConnectionIdentifier(targetConnection) });
			lock (stackFrames)
			{
				Monitor.Pulse(stackFrames);
				stackFrames = null;
			}
		}

		protected override String TargetExecutionSql(DebugStart debugstart)
		{
			// With no user code, the default call script is used, built with the start's parameter values.
			return MySQLDebugInstrumentation.ReplaceCall(start.CodeTrl, string.IsNullOrEmpty(start.Code) ? this.DefaultCallback(debugstart, (IDataParameter[])debugstart.Parameters) : debugstart.Code);
		}

		/// <summary>
		/// No bound parameters are used; any values are part of the script text.
		/// </summary>
		protected override IDataParameter[] TargetExecutionParameters(DebugStart debugstart)
		{
			return null;
		}

		/// <summary>
		/// Builds one parameter per declaration in the object's PARAMS list, with no value but the
		/// declared direction, typed for whichever MySQL driver the connection uses. Throws
		/// InformationException when the object has no database.
		/// </summary>
		public override IDataParameter[] CallbackParameters(CodeLocation location)
		{
			CodeTrl codetrl = (CodeTrl)location.CodeTrl;
			if (string.IsNullOrEmpty(codetrl.Parser.Schema))
			{
				throw new InformationException(Global.GetString(typeof(MySQLDebugProvider), "No database set for the object to call"));
			}
			ParameterListTrl ptrl = new ParameterListTrl(codetrl, codetrl.Location + "/PARAMS", codetrl.Connection);
			if (((MySQLConnection)codetrl.Connection).UsesDevArt)
			{
				List<Devart.Data.MySql.MySqlParameter> pars = new List<Devart.Data.MySql.MySqlParameter>();
				foreach (DeclarationTrl dtrl in ptrl.GetTrls())
				{
					pars.Add(new Devart.Data.MySql.MySqlParameter(dtrl.Name, null) { Direction = dtrl.Direction });
				}
				return pars.ToArray();
			}
			else
			{
				List<MySql.Data.MySqlClient.MySqlParameter> pars = new List<MySql.Data.MySqlClient.MySqlParameter>();
				foreach (DeclarationTrl dtrl in ptrl.GetTrls())
				{
					pars.Add(new MySql.Data.MySqlClient.MySqlParameter(dtrl.Name, null) { Direction = dtrl.Direction });
				}
				return pars.ToArray();
			}
		}
		public override string DefaultCallback(CodeLocation location, IDataParameter[] parameters)
		{
			StringBuilder before = new StringBuilder();
			StringBuilder callcall = new StringBuilder();
			StringBuilder afterselect = new StringBuilder();
			bool first = true;

			CodeTrl codetrl = (CodeTrl)location.CodeTrl;
			if (codetrl.Procedure)
			{
				callcall.Append("CALL ");
			}
			else
			{
				callcall.Append("SELECT ");
			}
			callcall.Append(TrlScheme.ObjectName(codetrl));
			callcall.Append("(");

			foreach (ITrl section in codetrl.GetTrls())
			{
				ParameterListTrl paramlist = section as ParameterListTrl;
				if (paramlist != null)
				{
					TrlCollection trls = paramlist.GetTrls();
					foreach (DeclarationTrl trl in trls)
					{
						// Arguments follow declaration order; a declaration with no parameter of
						// the same name is left out of the argument list.
						foreach (IDataParameter devartpar in parameters)
						{
							if (devartpar.ParameterName == trl.Name)
							{
								if (first)
								{
									first = false;
								}
								else
								{
									callcall.Append(", ");
								}
								if (trl.Direction == System.Data.ParameterDirection.InputOutput ||
									trl.Direction == System.Data.ParameterDirection.Output)
								{
									if (trl.Direction == System.Data.ParameterDirection.InputOutput)
									{
										before.AppendFormat("SET @{0}_debug = {1};\r\n", trl.Name, ParameterValue(devartpar));
									}
									// OUT parameters get a session variable but no SET, so they
									// start as whatever that variable holds.
									callcall.AppendFormat("@{0}_debug", trl.Name);
									if (afterselect.Length == 0)
									{
										afterselect.AppendFormat("select @{0}_debug as {0}", trl.Name);
									}
									else
									{
										afterselect.AppendFormat(", @{0}_debug as {0}", trl.Name);
									}
								}
								else
								{
									callcall.Append(ParameterValue(devartpar));
								}
							}
						}
					}
				}
			}
			callcall.Append(")");
			callcall.Append(";\r\n");

			return before.ToString() + callcall + afterselect;
		}

		/// <summary>
		/// Renders a SQL literal: binary and object values become NULL with a note, string-like
		/// values are quoted with single quotes doubled (O'Brien becomes 'O''Brien'), and other
		/// values use ToString.
		/// </summary>
		private static string ParameterValue(IDataParameter param)
		{
			StringBuilder sb = new StringBuilder();
			switch (param.DbType)
			{
				case DbType.Binary:
				case DbType.Object:
					sb.Append("NULL");
					sb.Append(" /* Unsupported datatype, must specify manually */\n");
					break;
				case DbType.String:
				case DbType.Guid:
				case DbType.StringFixedLength:
				case DbType.AnsiString:
				case DbType.AnsiStringFixedLength:
					if (param.Value == null)
					{
						sb.Append("NULL");
					}
					else
					{
						sb.Append("'");
						sb.Append(param.Value.ToString().Replace("'", "''"));
						sb.Append("'");
					}
					break;
				default:
					// For non-string types an empty string value is treated as NULL as well.
					if (param.Value == null || param.Value is String && ((String)param.Value).Length == 0)
					{
						sb.Append("NULL");
					}
					else
					{
						sb.Append(param.Value.ToString());
					}
					break;
			}
			return sb.ToString();
		}
	}
}
