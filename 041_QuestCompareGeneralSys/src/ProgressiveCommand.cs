/*
 * Extends the exception-capturing command with progress tracking and an Executing event. A run
 * resets progress to the start of its index and step intervals, raises Executing, does the work,
 * then moves progress to the interval ends and raises Executing again; failures are stored in the
 * state object instead of escaping. Progress lives in the current state, so SetState hands it from
 * the old state to the new one.
 */
using System;
using System.Threading;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class ProgressiveCommand : SafeCommand, IProgressiveCommand
	{
		/// <summary>
		/// Handler list guarded by SyncRoot when the command is synchronized; RaiseExecuting reads
		/// it under the same lock.
		/// </summary>
		protected CommandExecutingEventHandler m_cmdexecutingeventhndler = null;
		
		public virtual event CommandExecutingEventHandler Executing
		{
			add
			{
				if(IsSynchronized)
				{
					lock(SyncRoot)
					{
						m_cmdexecutingeventhndler += value;
					}
				}
				else
				{
					m_cmdexecutingeventhndler += value;
				}
			}
			
			remove
			{
				if(IsSynchronized)
				{
					lock(SyncRoot)
					{
						m_cmdexecutingeventhndler -= value;
					}
				}
				else
				{
					m_cmdexecutingeventhndler -= value;
				}
			}
		}
	
		public ProgressiveCommand() 
		{ 
		}

		public ProgressiveCommand(params object[] aoCmdData) : base(aoCmdData) 
		{ 
		}
		
		public override ExecuteResult ExecuteCommand(ICommandQueue icmdqueue)
		{
			ICommandProgress icmdprogress = GetProgress();
			Interval iIndexInterval = null;
			Interval iStepInterval = null;
			ExecuteResult erResult = ExecuteResult.Unexecuted;

			try
			{
				if(icmdprogress != null)
				{
					iIndexInterval = icmdprogress.GetIndexInterval();
					icmdprogress.SetCurrentIndex(iIndexInterval.Begin);

					iStepInterval = icmdprogress.GetStepInterval();
					icmdprogress.SetCurrentStep(iStepInterval.Begin);
				}

				OnExecutionStarting();
				RaiseExecuting();
				// If anything here throws, erResult stays Unexecuted, which keeps the end-of-run
				// progress update below from running.
				erResult = CommandExecution(icmdqueue);
			} 
			catch (Exception x) 
			{
				ISafeState issInstance = GetState() as ISafeState;
				if(issInstance != null)				
				{
					issInstance.SetException(x);
				}
			} 

			try
			{
				if(icmdprogress != null && erResult != ExecuteResult.Unexecuted)
				{						
					iIndexInterval = icmdprogress.GetIndexInterval();
					icmdprogress.SetCurrentIndex(iIndexInterval.End);

					iStepInterval = icmdprogress.GetStepInterval();
					icmdprogress.SetCurrentStep(iStepInterval.End);
				}
				
				OnExecutionStoped();
				RaiseExecuting();
			} 
			catch (Exception x1) 
			{
				ISafeState issInstance = GetState() as ISafeState;
				// Records a stop-phase error only when none is stored, so the first failure wins.
				if(issInstance != null && issInstance.GetException() == null)				
				{
					issInstance.SetException(x1);
				}
			}

			return erResult;
		}
		
		public virtual ExecuteResult RaiseExecuting()
		{
			ExecuteResult erResult = ExecuteResult.Success;
			CommandExecutingEventHandler cmdexcthndlr = null;

			if(IsSynchronized)
			{
				Monitor.Enter(SyncRoot);
			}

			try
			{
				if(m_cmdexecutingeventhndler != null)
				{
					// The delegate is copied under the lock and invoked outside it, so handlers
					// never run while this call holds SyncRoot.
					cmdexcthndlr = m_cmdexecutingeventhndler;
				}
			}
			finally
			{
				if(IsSynchronized)
				{
					Monitor.Exit(SyncRoot);
				}
			}

			if(cmdexcthndlr != null)
			{
				CommandExecutingEventArgs cmdexceventargs = new CommandExecutingEventArgs();

				cmdexceventargs.Progress = GetProgress();
				cmdexceventargs.CommandArgs = GetCommandAgrs();

				try
				{
                    // Only TargetInvocationException is swallowed; any other handler exception
                    // propagates, and inside ExecuteCommand it is recorded as the command's error.
                    cmdexcthndlr(this, cmdexceventargs);
				}
				catch(System.Reflection.TargetInvocationException)
				{
				}
			}

			return erResult;
		}

		public override ILogicalState SetState(ILogicalState ilogicalstate)
		{
			if(IsSynchronized)
			{
				Monitor.Enter(SyncRoot);
			}

			try
			{
				OnStateChanging(ilogicalstate);
				
				// Re-implements the base transfer rather than calling it, so it can also hand the
				// progress object over when both states are progressive.
				IProgressiveState ipsOldState = m_ilogicalstate as IProgressiveState;
				IProgressiveState ipsNewState = ilogicalstate as IProgressiveState;
				
				if(ipsOldState != null && ipsNewState != null)
				{
					ICommandProgress icmdInstance = ipsOldState.GetProgress();
					ipsNewState.SetProgress(icmdInstance);
				}

				ISafeState issOldState = m_ilogicalstate as ISafeState;
				ISafeState issNewState = ilogicalstate as ISafeState;
				
				m_ilogicalstate = ilogicalstate;
				
				// The exception and canceled flag are carried over, so an error from one phase
				// survives into the next state.
				if(issOldState != null && issNewState != null)
				{
					Exception xException = issOldState.GetException();
					issNewState.SetException(xException);
					bool bCanceled = issOldState.GetCanceled();
					issNewState.SetCanceled(bCanceled);
				}
				
				m_ilogicalstate = ilogicalstate;

				OnStateChanged();

				return m_ilogicalstate;
			}
			finally
			{
				if(IsSynchronized)
				{
					Monitor.Exit(SyncRoot);
				}
			}
		}

		public virtual ICommandProgress GetProgress()
		{
			if(IsSynchronized)
			{
				Monitor.Enter(SyncRoot);
			}

			try
			{
				ICommandProgress icmdInstance = null;

				// Null when the current state is not progressive, so ExecuteCommand then skips its
				// progress updates.
				IProgressiveState ipsInstance = GetState() as IProgressiveState;
				if(ipsInstance != null)
				{
					icmdInstance = ipsInstance.GetProgress();
				}

				return icmdInstance;
			}
			finally
			{
				if(IsSynchronized)
				{
					Monitor.Exit(SyncRoot);
				}
			}
		}

		protected virtual void RaiseExecuting(object sender, CommandExecutingEventArgs e)
		{
			// Ignores its arguments and re-raises this command's own Executing event.
			RaiseExecuting();
		}

		protected override void OnStart(CommandStartEventHandler cmdstarteventhndler, CommandStartEventArgs cmdstarteventargs)
		{
			// Attaches progress before the base class raises the start event.
			cmdstarteventargs.Progress = GetProgress();
			base.OnStart(cmdstarteventhndler, cmdstarteventargs);			
		}
	}
}
