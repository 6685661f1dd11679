using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger.Trace
{
	/// <summary>
	/// The actual DebugProvider that uses a <see cref="DebugTrace"/> to simulate debugging.
	/// </summary>
	public class DebugTraceProvider: IDebugProvider, IBackgroundTask, IDisposable
	{
		#region IBackgroundTask Members

		string IBackgroundTask.Description
		{
		    get
		    {
				return Global.GetString(typeof (DebugProviderBase), "Debug trace execution");
		    }
		}

	    bool IBackgroundTask.CanCancel
		{
		    get
		    {
				return true;
		    }
		}

	    int IBackgroundTask.TotalSteps
		{
		    get
		    {
				return -1;
		    }
		}

	    /// <summary>
		/// Returns true it the task is processing.
		/// </summary>
	    bool IBackgroundTask.Processing
		{
		    get
		    {
				return Running;
		    }
		}

	    int IBackgroundTask.FinishedSteps
		{
		    get
		    {
				return -1;
		    }
		}

	    /// <summary>
		/// Cancels the running process.
		/// </summary>
		void IBackgroundTask.Cancel()
		{
			quit = true;
			lock (runLock)
			{
				Monitor.PulseAll(runLock);
			}
		}

		#endregion

		#region IDebugProvider Members

		private object runLock = new object();
		private bool quit;
		private DebugTrace trace;
		private CodeLocation firstLine;
		private DebugExecutionArgs args;
		private DebugExecutionArgs stopReason;
		private List<CodeLocation> breakpoints = new List<CodeLocation>();
		private Thread thread;

		/// <summary>
		/// Runs on its own thread for the whole session and holds runLock except while waiting, so
		/// Running reports true only while a step is being replayed.
		/// </summary>
		private void ExecutionThread()
		{
			try
			{
				using (BackgroundProcess process = new BackgroundProcess(this))
				{
					lock (runLock)
					{
						// Wakes StartExecution, which waits on the thread object until this thread
						// owns runLock and can receive the first pulse.
						lock (thread)
							Monitor.PulseAll(thread);
						do
						{
							// Releases runLock until ContinueExecute, Cancel or Dispose pulses;
							// stopReason must be set before the pulse.
							Monitor.Wait(runLock);
							if (!quit)
							{
								bool loopCond = false;

								//don't break on the first pass with these state since they need to get the current location.
								bool recordSkipped = true;
								DebugExecutionArgs lastArgs = null;
								while (!loopCond && !quit)
								{
									if (stopReason.State == ExecutionState.StepIntoBack || stopReason.State == ExecutionState.StepOutOfBack || stopReason.State == ExecutionState.StepOverBack)
									{
										recordSkipped = false;
										args = trace.StepBackward();
										// Reaching the start of the trace backwards is reported as
										// FirstLine instead of Done, which would end the loop.
										if (args.State == ExecutionState.Done)
										{
											args = new DebugExecutionArgs(args.Location, ExecutionState.FirstLine, args.RecursionLevel);
											loopCond = true;
										}
									}
									else
									{
										args = trace.StepForward();
										// Remembers the first located step so FinishedExecuting
										// can fall back to it.
										if (args.Location != null && firstLine == null)
										{
											firstLine = args.Location;
										}
									}
									if (!loopCond)
									{
										switch (stopReason.State)
										{
											case ExecutionState.StepOver:
											case ExecutionState.StepOutOf:
											case ExecutionState.StepOverBack:
											case ExecutionState.StepOutOfBack:
												// Step over and step out stop once the replay
												// returns to the recorded depth or shallower; deeper
												// steps stop only on a breakpoint.
												if (args.RecursionLevel <= stopReason.RecursionLevel)
												{ //same level
													loopCond = true;
													break;
												}
												else if (breakpoints.IndexOf(args.Location) < 0)
												{ //breakpoint?
													break;
												}
												else
												{ //go to bp
													loopCond = true;
													break;
												}
											case ExecutionState.StepInto:
											case ExecutionState.StepIntoBack:
												loopCond = true;
												break;
											default: // Run and FirstLine without hitting a breakpoint (go back)
												// Run keeps replaying until a breakpoint is hit or
												// the trace reports Done.
												int index = breakpoints.IndexOf(args.Location);
												if (index >= 0 || args.State == ExecutionState.Done)
												{  // breakpoint
													loopCond = true;
												}
												break;
										}
									}
									if (recordSkipped)
									{
										// When forward replay ends, the last located step is
										// reported as an exception rather than Done.
										if (args.State == ExecutionState.Done && lastArgs != null)
										{
											//record our exception.
											args = lastArgs;
											args.SetState(ExecutionState.Exception);
										}
										else
										{
											lastArgs = args;
										}
									}
								}
							}
							// A cancelled session always reports Done, which also ends the outer
							// loop.
							if (quit)
							{
								args = new DebugExecutionArgs(null, ExecutionState.Done);
							}
							// Reports on the UI side asynchronously; this thread then waits for
							// the next command while still inside the do loop.
							Global.BeginInvoke(new ThreadStart(this.FinishedExecuting));
						}
						while (!quit && args.State != ExecutionState.Done);
					}
				}
			}
			catch (Exception e)
			{
				NotificationManager.Exception(this, e);
			}
			finally
			{
				// Runs whether the loop ended normally, by cancel or by an exception.
				trace.Close();
			}
		}

		/// <summary>
		/// If the stop has no location, a backward step, FirstLine or an unknown start falls back
		/// to the first replayed line, otherwise to the location the step began from.
		/// </summary>
		private void FinishedExecuting()
		{
			if (args.Location == null)
			{
				//if we stepped backwards or have no stop location, return the first line instead.
				if (args.State == ExecutionState.StepIntoBack || args.State == ExecutionState.StepOutOfBack || args.State == ExecutionState.StepOverBack || args.State == ExecutionState.FirstLine || stopReason.Location == null)
				{
					args = new DebugExecutionArgs(firstLine, args.State, args.RecursionLevel);
				}
				else if (stopReason != null)
				{
					args = new DebugExecutionArgs(stopReason.Location, args.State, args.RecursionLevel);
				}
			}
			DebugClient.ExecutionFinished(this, args);
		}

		/// <summary>
		/// Applies a breakpoint in the program at the location
		/// specified by <paramref name="breakpoint"/>.
		/// </summary>
		/// <param name="breakpoint">
		/// Location where the breakpoint will get applied in
		/// the program.
		/// </param>
		/// <remarks>
		/// Trys to add the breakpoint to the provider. Returns false if
		/// the provider cannot do anthing at the moment.
		/// </remarks>
		public bool ApplyBreakpoint(CodeLocation breakpoint)
		{
			// Returns false instead of blocking while a step is being replayed, because the
			// execution thread holds runLock then.
			if (Monitor.TryEnter(runLock))
			{
				try
				{
					// The list stays sorted so BinarySearch works; an existing entry is replaced,
					// and a new one goes in at the complement index, for example ~(-3) = 2.
					int index = breakpoints.BinarySearch(breakpoint);
					if (index >= 0)
					{
						breakpoints.RemoveAt(index);
					}
					else
					{
						index = ~index;
					}
					if (index >= breakpoints.Count)
					{
						breakpoints.Add(breakpoint);
					}
					else
					{
						breakpoints.Insert(index, breakpoint);
					}
					return true;
				}
				finally
				{
					Monitor.Exit(runLock);
				}
			}
			return false;
		}

		/// <summary>
		/// Clears the breakpoint in the program at the location
		/// specified by <paramref name="breakpoint"/>.
		/// </summary>
		/// <param name="breakpoint">
		/// Location where the breakpoint will get cleared in
		/// the program.
		/// </param>
		public bool ClearBreakpoint(CodeLocation breakpoint)
		{
			// Returns false both while replaying and when no such breakpoint exists.
			if (Monitor.TryEnter(runLock))
			{
				try
				{
					int index = breakpoints.BinarySearch(breakpoint);
					if (index >= 0)
					{
						breakpoints.RemoveAt(index);
						return true;
					}
				}
				finally
				{
					Monitor.Exit(runLock);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the value of the specified watch.
		/// </summary>
		/// <param name="watch">The watch to get the value for</param>
		/// <returns>The value of the watch - can be <see langword="null"/></returns>
		public object GetWatch(Watch watch)
		{
			if (Monitor.TryEnter(runLock))
			{
				try
				{
					// A watch that already carries a Tag returns it without asking the trace.
					if (watch.Tag != null)
					{
						return watch.Tag;
					}
					return trace.GetWatch(watch);
				}
				finally
				{
					Monitor.Exit(runLock);
				}
			}
			return null;
		}

		/// <summary>
		/// Indicates that this provider supports the BackStep.
		/// </summary>
		public bool CanStepBack { get { return true; } }

		/// <summary>
		/// Continues the simulation.
		/// </summary>
		/// <param name="executionState">The type of execution to do.</param>
		public void ContinueExecute(ExecutionState executionState)
		{
			// Waits at most 100 ms for runLock; if the thread is still replaying, the command is
			// dropped without notice.
			if (Monitor.TryEnter(runLock, 100))
			{
				try
				{
					//calculate the proper recursion depth
					if (args == null)
					{
						stopReason = new DebugExecutionArgs(args != null ? args.Location : null, executionState, 0);
					}
					else
					{
						int depth = args.RecursionLevel;
						// Stepping out targets one level above the current one, for example level
						// 3 stops at level 2 or lower.
						if (executionState == ExecutionState.StepOutOf || executionState == ExecutionState.StepOutOfBack)
						{
							depth--;
						}

						stopReason = new DebugExecutionArgs(args.Location, executionState, depth);
					}
					// Wakes ExecutionThread, which reads stopReason once it gets runLock back.
					Monitor.PulseAll(runLock);
				}
				finally
				{
					Monitor.Exit(runLock);
				}
			}
		}

		/// <summary>
		/// Gets the current callstack during debugging. The first frame specifies
		/// the highest level with the last frame specifying the lowest level.
		/// </summary>
		public CallStack GetCurrentCallStack()
		{
			if (Monitor.TryEnter(runLock))
			{
				try
				{
					return trace.GetCallStack();
				}
				finally
				{
					Monitor.Exit(runLock);
				}
			}
			else
			{
				// An empty stack is returned while a step is replaying instead of blocking.
				return new CallStack(new CodeLocation[0]);
			}
		}

		/// <summary>
		/// Gets the parameters passed to the code at the specified location.
		/// </summary>
		/// <param name="location">The location whose values need to be passed to the code.</param>
		/// <returns></returns>
		public IDataParameter[] CallbackParameters(CodeLocation location)
		{
			return new IDataParameter[0];
		}

		/// <summary>
		/// Gets the value returned from the code at the specified location.
		/// </summary>
		/// <param name="location">The location to callback</param>
		/// <param name="param">The paramters used when calling back.</param>
		/// <returns></returns>
		public string DefaultCallback(CodeLocation location, IDataParameter[] param)
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets all the watches in a specified context.
		/// </summary>
		/// <param name="contextType">The type of context</param>
		/// <param name="contextLevel">The level in a execution stack</param>
		/// <returns>An array of the context values</returns>
		/// <remarks>
		/// The contextType value of Local will return all the variables that
		/// the parameter watches. The contextType value of Global returns the current values of
		/// all variables or procedures that are in the current context (<see cref="Watch[]"/> items). The
		/// value of contextLevel specifies where in the call stack the watch should be recalled
		/// where 0=top context, 1=parent context of context 0, etc.
		/// </remarks>
		public Watch[] GetAllWatches(ContextType contextType, int contextLevel)
		{
			if (Monitor.TryEnter(runLock))
			{
				try
				{
					return trace.GetAllWatches(contextType, contextLevel);
				}
				finally
				{
					Monitor.Exit(runLock);
				}
			}
			return new Watch[0];
		}

		/// <summary>
		/// Indicates if the Provider is currently executing code.
		/// </summary>
		public bool Running
		{
			get
			{
				// If the lock can be taken, the thread is waiting idle; a call made on the thread
				// holding the lock also returns false because Monitor is reentrant.
				if (Monitor.TryEnter(runLock))
				{
					Monitor.Exit(runLock);
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Indicates if the provider has been started and is still alive.
		/// </summary>
		public bool Started
		{
			get { return trace != null && thread != null && thread.IsAlive; }
		}

		/// <summary>
		/// Starts the debug provider running the given code. The <see cref="CodeLocation"/>
		/// must be from the same <see cref="Quest.Toad.Trl.ITrl"/> that the provider
		/// was initialized with.
		/// </summary>
		public void StartExecution(DebugStart startInfo)
		{
			DebugTraceTrl trl = (DebugTraceTrl) startInfo.CodeTrl;
			trace = trl.Trace;
			trace.OpenTrace(trl.Connection);
			firstLine = null;
			thread = Plugin.Plugin.CreateThread(new ThreadStart(ExecutionThread));
			// Locks the thread object before Start so its PulseAll cannot come before this Wait.
			lock (thread)
			{
				thread.Start();
				Monitor.Wait(thread);
			}
			// The first command steps into the trace so it stops at the first recorded line.
			this.ContinueExecute(ExecutionState.StepInto);
		}

		/// <summary>
		/// Initializes the provider with the given connection.
		/// </summary>
		/// <param name="connection"></param>
		public void Initialize(Connection connection)
		{
		}

		/// <summary>
		/// Returns a list of lines in the <paramref name="trl"/> that are breakable.
		/// </summary>
		/// <param name="trl"></param>
		/// <returns></returns>
		public int[] BreakableLines(ITrl trl)
		{
			if (trace != null)
				return trace.BreakableLines(trl);
			return new int[0];
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Sets quit before the pulse so the woken thread reports Done and exits.
			quit = true;
			lock (runLock)
			{
				Monitor.PulseAll(runLock);
			}
		}

		#endregion
	}
}
