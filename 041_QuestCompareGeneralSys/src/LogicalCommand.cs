/*
 * Base command with a state lifecycle, an optional data array, arguments, and Start/Stop events,
 * all guarded by SyncRoot only when the command is constructed synchronized. The queue calls
 * StartCommand, which raises Start and enters ExecutionState. It then calls ExecuteCommand, which
 * wraps the overridable CommandExecution in hooks, and finally StopCommand. StopCommand sets a
 * success or end state by the result's sign and raises Stop, whose handlers may rewrite the
 * result. CloseCommand returns Break, which makes the queue clear and close.
 */
using System;
using System.Threading;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class LogicalCommand : SynchronizedObj, ILogicalCommand
	{
		/// <summary>
		/// Starts as WaitState; SetCommandAgrs is allowed only while the command is still in
		/// WaitState.
		/// </summary>
		protected ILogicalState	m_ilogicalstate;
		protected	object[]	m_aCommandData;
		protected LogicalCommandArgs	m_logicalcmdargs	=	LogicalCommandArgs.Empty;

		protected CommandStartEventHandler	m_cmdstarteventhndler;
		protected CommandStopEventHandler 	m_cmdstopeventhndler;

		public LogicalCommand():this(true){}
		public LogicalCommand(bool bSynchronized):base(bSynchronized)
		{
			m_ilogicalstate	=	WaitState.GetIntstanse();
		}

		public LogicalCommand(params object[] aoCmdData):this(true,aoCmdData){}
		/// <summary>
		/// Copies the elements into a new array, so later changes to the caller's array do not
		/// reach the command. With the parameterless constructors the array stays null and the
		/// queue skips slot filling.
		/// </summary>
		public LogicalCommand(bool bSynchronized,params object[] aoCmdData):this(bSynchronized)
		{
			m_aCommandData	=	new object[aoCmdData.Length];
			aoCmdData.CopyTo(m_aCommandData,0);
		}

		public virtual event CommandStopEventHandler Stop
		{
			add
			{
				if(IsSynchronized)
					lock(SyncRoot)
					{
						m_cmdstopeventhndler	+=	value;
					}
				else
				{
					m_cmdstopeventhndler	+=	value;
				}
			}
			remove
			{
				if(IsSynchronized)
					lock(SyncRoot)
					{
						m_cmdstopeventhndler	-=	value;
					}
				else
				{
					m_cmdstopeventhndler	-=	value;
				}
			}
		}

		public virtual event CommandStartEventHandler	Start
		{
			add
			{
				if(IsSynchronized)
					lock(SyncRoot)
					{
						m_cmdstarteventhndler	+=	value;
					}
				else
				{
					m_cmdstarteventhndler	+=	value;
				}
			}
			remove
			{
				if(IsSynchronized)
					lock(SyncRoot)
					{
						m_cmdstarteventhndler	-=	value;
					}
				else
				{
					m_cmdstarteventhndler	-=	value;
				}
			}
		}
			


		public virtual ILogicalState GetState()
		{
			if(IsSynchronized)
				lock(SyncRoot)
				{
					return m_ilogicalstate;
				}
			return m_ilogicalstate;
		}

		/// <summary>
		/// When synchronized, the lock is held across both hooks, so overrides of
		/// OnStateChanging/OnStateChanged run under SyncRoot.
		/// </summary>
		public virtual ILogicalState SetState(ILogicalState value)
		{
			if(IsSynchronized)Monitor.Enter(SyncRoot);
			try
			{
				OnStateChanging( value );
				m_ilogicalstate	=	value;
				OnStateChanged();
				return m_ilogicalstate;
			}
			finally
			{
				if(IsSynchronized)Monitor.Exit(SyncRoot);
			}
		}


		
		public virtual object[] GetCommandData()
		{
			if(IsSynchronized)
				lock(SyncRoot)
				{
					return m_aCommandData;
				}
			return m_aCommandData;
		}

		public virtual object[] SetCommandData(object[] value)
		{
			if(IsSynchronized)
				lock(SyncRoot)
				{
					m_aCommandData	=	value;
					return m_aCommandData;
				}
			else
			{
				m_aCommandData	=	value;
				return m_aCommandData;
			}
		}

		/// <summary>
		/// Locks on the slot's own object, not SyncRoot; this is why the queue replaces null slots
		/// before execution.
		/// </summary>
		public virtual object GetCommandData(int nIndex)
		{
			if(IsSynchronized)
				lock(m_aCommandData[nIndex])
				{
					return m_aCommandData[nIndex];
				}
			return m_aCommandData[nIndex];
		}

		public virtual object SetCommandData(int nIndex,object value)
		{
			// The lock is taken only when the current slot is non-null, so filling a null slot
			// never locks.
			if(IsSynchronized && m_aCommandData[nIndex] != null)
				lock(m_aCommandData[nIndex])
				{
					m_aCommandData[nIndex]	=	value;			
					return m_aCommandData[nIndex];
				}
			else
			{
				m_aCommandData[nIndex]	=	value;			
				return m_aCommandData[nIndex];
			}
		}

		public virtual LogicalCommandArgs GetCommandAgrs()
		{
			return	m_logicalcmdargs;
		}

		/// <summary>
		/// Once StartCommand moves the state to ExecutionState, changing the arguments throws
		/// InvalidOperationException.
		/// </summary>
		public virtual LogicalCommandArgs SetCommandAgrs(LogicalCommandArgs oCmdArgs)
		{
			if(GetState() is WaitState)
				m_logicalcmdargs	=	oCmdArgs;
			else throw new InvalidOperationException("Command arguments could not been changed during command executing.");
			return GetCommandAgrs();
		}

		public virtual object GetTag()
		{
			return m_logicalcmdargs.Tag;
		}

		public virtual object SetTag(ref object oTag)
		{
			Interlocked.Exchange(ref m_logicalcmdargs.Tag,oTag);
			return GetTag();
		}

		/// <summary>
		/// Start is raised before the state changes, so Start handlers still see WaitState and may
		/// call SetCommandAgrs.
		/// </summary>
		public virtual ExecuteResult StartCommand()
		{
			ExecuteResult executeresult	=	RaiseStart();
			SetState( ExecutionState.GetIntstanse() );
			return executeresult;
		}

		public virtual ExecuteResult StopCommand(ExecuteResult executeresult)
		{
			// A state that already implements IEndState, such as an ErrorState, is not
			// overwritten; a zero result leaves the state unchanged. Stop is raised in every case.
			if( !(GetState() is IEndState) )
			{
				if(executeresult > 0) SetState(SuccessState.GetIntstanse());
				else if(executeresult < 0) SetState(EndState.GetIntstanse());
			}
			return RaiseStop(executeresult);
		}

		public virtual ExecuteResult ExecuteCommand(ICommandQueue icmdqueue)
		{
			// There is no try/finally, so if CommandExecution throws, OnExecutionStoped is not
			// called.
			OnExecutionStarting();
			ExecuteResult executeresult	=	CommandExecution(icmdqueue);
			OnExecutionStoped();
			return executeresult;
		}

		public virtual ExecuteResult RaiseStart()
		{
			ExecuteResult executeresult	=	ExecuteResult.Continue;
			// The handler list is copied under the lock and invoked outside it, with the current
			// arguments attached.
			CommandStartEventHandler cmdstarteventhndl = null;
			
			if(IsSynchronized)Monitor.Enter(SyncRoot);
			try
			{
				if(m_cmdstarteventhndler != null)
				{
					cmdstarteventhndl = m_cmdstarteventhndler;
				}
			}
			finally	{if(IsSynchronized)Monitor.Exit(SyncRoot);}
	
			if( cmdstarteventhndl != null )
			{
				CommandStartEventArgs	cmdstarteventargs	=	new CommandStartEventArgs();
				cmdstarteventargs.CommandArgs				=	GetCommandAgrs();
				OnStart(cmdstarteventhndl,cmdstarteventargs);
			}

			return executeresult;
		}

		public virtual ExecuteResult RaiseStop(ExecuteResult executeresult)
		{
			CommandStopEventHandler cmdstopeventhndl = null;

			if(IsSynchronized)Monitor.Enter(SyncRoot);
			try
			{
				if(m_cmdstopeventhndler != null)
				{
					cmdstopeventhndl = m_cmdstopeventhndler;
				}
			}
			finally{if(IsSynchronized)Monitor.Exit(SyncRoot);}

			if( cmdstopeventhndl != null )
			{
				CommandStopEventArgs	cmdstopeventargs	=	new CommandStopEventArgs();
				cmdstopeventargs.ExecutionResult			=	(int)executeresult;
				cmdstopeventargs.CommandArgs				=	GetCommandAgrs();
				OnStop(cmdstopeventhndl, cmdstopeventargs );
				// Stop handlers can rewrite the result; for example, setting Break's integer value
				// makes the queue clear and close.
				executeresult	=	(ExecuteResult)(cmdstopeventargs.ExecutionResult);
			}
			
			return executeresult;
		}


		protected virtual void OnStateChanging(ILogicalState ilogicalstate)
		{
		}

		protected virtual void OnStateChanged()
		{
		}

		protected virtual ExecuteResult CommandExecution(ICommandQueue icmdqueue)
		{
			return ExecuteResult.Continue;
		}
		
		
		/// <summary>
		/// Exceptions other than TargetInvocationException propagate to StartCommand's caller,
		/// where CommandQueue records them on a safe state.
		/// </summary>
		protected virtual void OnStart(CommandStartEventHandler cmdstarteventhndler,CommandStartEventArgs cmdstarteventargs)
		{
			try
			{
				cmdstarteventhndler.Invoke(this,cmdstarteventargs);
			}
			catch(System.Reflection.TargetInvocationException)
			{
				//	Ignore custom event handler exception
			}
		}

		
		protected virtual void OnStop(CommandStopEventHandler cmdstopeventhndler,CommandStopEventArgs cmdstopeventargs)
		{
			try
			{
				cmdstopeventhndler.Invoke(this,cmdstopeventargs);
			}
			catch(System.Reflection.TargetInvocationException)
			{
				//	Ignore custom event handler exception
			}
		}

		protected virtual void OnExecutionStarting()
		{
		}

		protected virtual void OnExecutionStoped()
		{
		}
	}

	public class CloseCommand:LogicalCommand
	{
		/// <summary>
		/// Overrides ExecuteCommand itself, so the execution hooks and CommandExecution are
		/// skipped.
		/// </summary>
		public override ExecuteResult ExecuteCommand(ICommandQueue icmdqueue)
		{
			return ExecuteResult.Break;
		}
	}
}
