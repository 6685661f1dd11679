using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using SysPath = System.IO.Path;
using System.IO;
using System.Text.RegularExpressions;
using Quest.Toad.Trl;
using Quest.Toad.Debugger;
using Quest.Toad.Notification;
using Quest.Toad.ConnectionManager;
using Quest.Toad.ScriptResults;
using Quest.Toad.Editor;
using Quest.Toad.Util;

namespace Quest.Toad.Db.ScriptDebugger
{
	/// <summary>
	/// Implements an abstract debug provider used to create a
	/// new provider entirely used for debugging scripts
	/// 
	/// For bad evilness, this is directly hooked into the ScriptEngine
	/// class and will pause execution when necessary to simulate
	/// real debugging (brutal locking syncronization ahoy!)
	/// </summary>
	public sealed class ScriptDebugProvider : IDebugProvider, IDisposable
	{
		#region Static fields

		/// <summary>
		/// Accepts a bare identifier, optionally '@'-prefixed, with dotted member parts and
		/// surrounding whitespace. Group 1 holds it trimmed; anything else is evaluated as an
		/// expression by GetWatch.
		/// </summary>
		private static Regex identifierCheck = new Regex(@"^\s*((?:(?:\@[\p{L}\p{Nd}_]+)|(?:[\p{L}_][\p{L}\p{Nd}_]*))(?:\.[\p{L}\p{Nd}_]+)*)\s*$", RegexOptions.IgnoreCase);

		#endregion
		
		#region Data members and events

		/// <summary>
		/// The location execution was last resumed from. BeforeExecute pauses only when the current
		/// line or file differs, so several statements on one line stop once.
		/// </summary>
		private int lastLine;
		private string lastFilename;
		private bool running;
		private ScriptEngine engine;

		/// <summary>
		/// Runs on the engine's background thread before each statement and blocks it there until
		/// ContinueExecute or Dispose pulses the engine.
		/// </summary>
		private void engine_BeforeExecute(object sender, EventArgs e)
		{
			if (lastLine != engine.Context.Line || lastFilename != engine.Context.FileName)
			{
				lock (engine)
				{
					// Cleared before the stop is posted, so Started && !Running already holds when
					// the UI thread handles it and asks for watches or the stack.
					running = false;
					// Posted with BeginInvoke, not called directly, because this thread is about
					// to block inside the lock.
					Global.BeginInvoke(new NotificationManager.DebugStopHandler(ExecutionFinished), this,
						new DebugExecutionArgs(
							new CodeLocation(new ScriptTrl("script", engine.FileName, engine.Connection), engine.Line),
							ExecutionState.Unknown,
							engine.Context.StackTrace.Count - 1
							)
						);
					
					engine.SetProcessing(false);
					
					// Wait releases the lock on the engine so another thread can take it and
					// Pulse; execution resumes only after that Pulse.
					Monitor.Wait(engine);

					engine.SetProcessing(true);
					running = true;
				}
			}
		}

		private void engine_CommandExecuted(object sender, ScriptEngineEventArgs args)
		{
			EditorForm editor = DebugMediator.FocusCodeLocation(DebugMediator.LastLocation);
			if (editor != null)
			{
				editor.scriptEngine_CommandExecuted(sender, args);
			}
			else
			{
				ScriptResultsControl.ShowCommandResultCallback(this, args);
			}
		}

		/// <summary>
		/// The engine is copied first so the notification can still read its file name, line and
		/// connection after it is disposed and the field nulled.
		/// </summary>
		private void engine_ExecutionFinished(object sender, EventArgs e)
		{
			ScriptEngine localEngine = engine;

			// Completion events from any engine other than the current one are ignored.
			if (sender == engine)
			{
				lock (localEngine)
				{
					localEngine.Dispose();
					engine = null;
					running = false;
				}
				
				Global.BeginInvoke(new NotificationManager.DebugStopHandler(ExecutionFinished), this,
					new DebugExecutionArgs(
					new CodeLocation(new ScriptTrl("script", localEngine.FileName, localEngine.Connection), localEngine.Line),
						ExecutionState.Done,
						0
						)
					);
			}
		}

		/// <summary>
		/// This method is called by the notify handler to marshal
		/// an execution finish notificaiton to the main thread
		/// </summary>
		/// <param name="sender">Provider</param>
		/// <param name="args">Debug event args</param>
		private void ExecutionFinished(object sender, DebugExecutionArgs args)
		{
			DebugClient.ExecutionFinished(this, args);
		}

		#endregion

		#region IDebugProvider Members

		/// <summary>
		/// Applies the specified breakpoint to the debugging session
		/// </summary>
		/// <param name="breakpoint">Breakpoint to set</param>
		/// <returns>Must return true, as any breakpoint is possible</returns>
		public bool ApplyBreakpoint(CodeLocation breakpoint)
		{
			return true;
		}

		/// <summary>
		/// Clears the specified breakpoint from the debugging session
		/// </summary>
		/// <param name="breakpoint">Breakpoint to clear</param>
		/// <returns>Must return true, as any breakpoint is possible</returns>
		public bool ClearBreakpoint(CodeLocation breakpoint)
		{
			return true;
		}
		
		/// <summary>
		/// Retrieves the value of the specified watch. The watch
		/// can be either a variable, or contain a full procedure
		/// signature but not a CALL wrapper
		/// </summary>
		/// <param name="watch">Watch to resolve</param>
		/// <returns>Value of the watch</returns>
		public object GetWatch(Watch watch)
		{
			// Watches resolve only while paused; while running or not started the result is null.
			if (Started && !Running)
			{
				Match m = identifierCheck.Match(watch.Name);
				if (m.Success)
				{
					// Plain identifiers become a value bound to the live context rather than being
					// evaluated.
					return new ScriptWatchValue(m.Groups[1].Value, this.engine.Context);
				}
				return ScriptFunction.Evaluate(engine.Context, watch.Name);
			}
			return null;
		}
		
		/// <summary>
		/// Does the provider allow stepping back?
		/// </summary>
		public bool CanStepBack { get { return false; } }

		/// <summary>
		/// Resumes previously stopped execution
		/// </summary>
		/// <param name="executionState">Execution state to use when resuming from a stopped execution. i.e. Step Into, Step Over, Step Out or Continue</param>
		public void ContinueExecute(ExecutionState executionState)
		{
			// Recording the paused location before pulsing makes the next BeforeExecute skip the
			// rest of this line.
			if (Started && !Running)
			{
				lock (engine)
				{
					lastLine = engine.Line;
					lastFilename = engine.FileName;
					Monitor.Pulse(engine);
				}
			}
		}

		/// <summary>
		/// Retreieves the current call stack (that is, the call stack
		/// when the program is stopped and can still execute)
		/// </summary>
		/// <returns>Call stack when program is stopped, otherwise null</returns>
		public CallStack GetCurrentCallStack()
		{
			if (Started && !Running)
			{
				// One slot more than the stack trace: each frame in order, then the current
				// location last. Two frames give three entries, with the current one at index 2.
				CodeLocation[] trace = new CodeLocation[engine.Context.StackTrace.Count + 1];

				int i = 0;
				foreach (SpecialExecuteContext.StackTraceEntry entry in engine.Context.StackTrace)
				{
					trace[i++] = new CodeLocation(new ScriptTrl("script", entry.FileName, engine.Connection), entry.Line);
				}
				trace[i] = new CodeLocation(new ScriptTrl("script", engine.Context.FileName, engine.Connection), engine.Context.Line);
				return new CallStack(trace);
			}

			return null;
		}

		/// <summary>
		/// Returns an array of parameters for the specified callback
		/// </summary>
		/// <param name="location">The object to determine the callback for</param>
		/// <returns>Default callback</returns>
		public IDataParameter[] CallbackParameters(CodeLocation location)
		{
			return null;
		}

		/// <summary>
		/// Returns the default callback for the specified instance object
		/// </summary>
		/// <param name="location">The object to determine the callback for</param>
		/// <param name="param">The parameters for this request</param>
		/// <returns>Default callback</returns>
		public string DefaultCallback(CodeLocation location, IDataParameter[] param)
		{
			return null;
		}

		/// <summary>
		/// Gets all the watches in the specified context and
		/// level. This represents all the variables available
		/// at this level
		/// </summary>
		/// <param name="contextType">Context type from which we are retrieving. i.e. LOCAL, PACKAGE, INSTANCE</param>
		/// <param name="contextLevel">The context level from which we are retrieving from. 0 is topmost for the supplied context</param>
		/// <returns>Set of watches for the specified context level</returns>
		public Watch[] GetAllWatches(ContextType contextType, int contextLevel)
		{
			switch (contextType)
			{
				case ContextType.Local:
					// Only the local context yields watches, one per identifier name; other
					// context types get an empty array.
					Watch[] watches = new Watch[engine.Context.Identifiers.Count];
					int i = 0;

					foreach (KeyValuePair<string, IDataParameter> kvp in engine.Context.Identifiers)
					{
						watches[i++] = new Watch(kvp.Key);
					}

					return watches;
			}
			return new Watch[0];
		}
		
		/// <summary>
		/// Returns whether the debugging session is currently
		/// executing commands
		/// </summary>
		public bool Running
		{
			get
			{
				ScriptEngine localEngine = engine;
				if (localEngine != null)
				{
					lock (localEngine)
					{
						return running;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns whether the debugging session has been started
		/// </summary>
		public bool Started
		{
			get
			{
				ScriptEngine localEngine = engine;
				if (localEngine != null)
				{
					lock (localEngine)
					{
						// True while running or while the engine is still alive, which includes
						// being paused in Monitor.Wait.
						return running || (engine != null && engine.IsAlive);
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Starts a session at the specified location using
		/// the given parameters
		/// </summary>
		public void StartExecution(DebugStart startInfo)
		{
			// Only one session at a time; a start request while already started is ignored.
			if (!Started)
			{
				ScriptTrl trl = startInfo.CodeTrl as ScriptTrl;
				if (trl != null)
				{
					EditorForm editor = DebugMediator.FocusCodeLocation(new CodeLocation(trl, startInfo.Line));
					if (editor != null)
					{
						engine = editor.ScriptManager.CreateScriptEngine();
						// No engine from the editor leaves the session not started.
						if (engine == null)
						{
							return;
						}
						engine.DefaultSchema = editor.SelectedDatabase;
					}
					else
					{
						engine = new ScriptEngine((Connection)startInfo.CodeTrl.Connection);
						engine.ConnectionType = ConnectionType.TrlExecute;
					}

					engine.ScriptStartingLine = startInfo.Line;
					engine.FileName = trl.FileNameOrId;
					// A rooted path runs in the script's own folder; a relative name falls back to
					// the process current directory.
					if (SysPath.IsPathRooted(trl.FileNameOrId))
					{
						engine.WorkingDirectory = new FileInfo(trl.FileNameOrId).Directory;
					}
					else
					{
						engine.WorkingDirectory = new DirectoryInfo(Environment.CurrentDirectory);
					}
					
					// Handlers are attached before the background run starts so the very first
					// statement can pause.
					engine.Context.BeforeExecute += new EventHandler(engine_BeforeExecute);
					engine.CommandExecuted += new ScriptEngineEventHandler(engine_CommandExecuted);
					engine.ExecutionFinished += new ScriptEngineDoneHandler(engine_ExecutionFinished);
					// Text comes from the open editor when there is one, so unsaved edits are what
					// runs; otherwise from the trl's source.
					lock (engine)
					{
						engine.BackgroundExecuteScript(editor != null ? editor.EditorText : trl.Source);
						running = true;
					}
				}
			}
		}

		/// <summary>
		/// Initialize the provider to the specified connection
		/// </summary>
		/// <param name="connection">Connection to use</param>
		public void Initialize(Connection connection)
		{
		}

		/// <summary>
		/// Returns an array of possible breakable lines in the
		/// given source
		/// </summary>
		/// <param name="trl">Source to analyze and find breakable locations in</param>
		/// <returns>Set of line numbers that constitute places to break in the given source</returns>
		public int[] BreakableLines(ITrl trl)
		{
			return null;
		}
		
		/// <summary>
		/// Forcibly terminate and clear up any debugging sessions
		/// </summary>
		public void Dispose()
		{
			// Cancelling and emptying the SQL before the pulse lets a thread paused in
			// BeforeExecute wake with nothing left to run instead of staying blocked.
			if (engine != null)
			{
				engine.Cancel();
				engine.Context.SetSql(string.Empty);
				lock (engine)
				{
					Monitor.Pulse(engine);
				}
			}
		}
		#endregion
	}
}
