/*
 * Wraps command execution so exceptions from the work or from the stop hook are stored in the
 * current state instead of propagating. The stored error and canceled flag follow the command
 * through state changes and are reported in the stop event arguments.
 */
using System;
using System.Threading;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class SafeCommand : LogicalCommand, ISafeCommand
	{
		public SafeCommand() 
		{ 
		}

		public SafeCommand(params object[] aoCmdData) : base(aoCmdData) 
		{ 
		}

		public override ExecuteResult ExecuteCommand(ICommandQueue icmdqueue)
		{
			ExecuteResult erResult = ExecuteResult.Unexecuted;

			try
			{
				OnExecutionStarting();
				erResult = CommandExecution(icmdqueue);
			} 
			catch(Exception x) 
			{
				// If the current state is not an ISafeState the exception is discarded, and the
				// result stays Unexecuted.
				ISafeState issInstance = GetState() as ISafeState;
				if(issInstance != null)				
				{
					issInstance.SetException(x);
				}
			} 

			try
			{
				OnExecutionStoped();
			} 
			catch(Exception x1) 
			{
				ISafeState issInstance = GetState() as ISafeState;
				// A stop-hook failure never overwrites an earlier execution error.
				if(issInstance != null && issInstance.GetException() == null)				
				{
					issInstance.SetException(x1);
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

				ISafeState issOldState = m_ilogicalstate as ISafeState;
				ISafeState issNewState = ilogicalstate as ISafeState;
				// Copied only when both the old and the new state can hold errors; otherwise the
				// new state keeps its own values.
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

		public virtual Exception GetException()		
		{
			if(IsSynchronized)
			{
				Monitor.Enter(SyncRoot);
			}

			try
			{
				Exception xException = null;

				// Null when no error is stored or the current state cannot store one.
				ISafeState issInstance = GetState() as ISafeState;
				if(issInstance != null)
				{
					xException = issInstance.GetException();
				}

				return xException;
			}
			finally
			{
				if(IsSynchronized)
				{
					Monitor.Exit(SyncRoot);
				}
			}
		}

		protected override void OnStop(CommandStopEventHandler cmdstopeventhndler, CommandStopEventArgs cmdstopeventargs)
		{
			cmdstopeventargs.ErrorException = GetException();
			
			// CmdCanceled is filled only when an error exists; otherwise it keeps whatever value
			// the args arrived with.
			if(cmdstopeventargs.ErrorException != null)
			{
				ISafeState issInstance = GetState() as ISafeState;
				if(issInstance != null)
				{
					cmdstopeventargs.CmdCanceled = issInstance.GetCanceled();
				}
			}
			
			base.OnStop(cmdstopeventhndler, cmdstopeventargs);
		}
	}
}
