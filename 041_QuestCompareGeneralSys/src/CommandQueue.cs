/*
 * Runs ILogicalCommand objects one at a time, either on a background worker thread or inline on
 * the caller's thread in synchronous mode. Enqueue fills null data slots, then either executes the
 * command at once or adds it under SyncRoot and signals the event. CommandCycle wakes, peeks the
 * head command, runs it through ExecuteCommand, and dequeues it only afterwards, raising
 * QueueEmpty when the queue drains. Open must start the worker first. CancelCurrentCommand aborts
 * the worker with typeof(CommandQueue) as the abort state. A Break result, as from CloseCommand,
 * clears the queue and tears down the thread resources.
 */
using System;
using System.Threading;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class CommandQueue : System.Collections.Queue, ICommandQueue
	{
		private const int m_nWaitBackgroundThreadCount	=	100;
		/// <summary>
		/// Holds a fresh object while the queue is live and TypeHelper.EmptyObject once disposed;
		/// Dispose() also locks on it.
		/// </summary>
		protected	object	m_oDisposedFlag;
		private	Thread	m_thread;
		private AutoResetEvent m_autoresetevent;
		/// <summary>
		/// The command the worker has peeked and is running; DequeueCurrentCommand removes the head
		/// only if it is still this object.
		/// </summary>
		private ILogicalCommand	m_ilogicalcmdSync;
		/// <summary>
		/// 0 means worker-thread mode and 1 means synchronous mode; it is written with Interlocked.
		/// </summary>
		private int m_nSynchronousModeFlag;
		/// <summary>
		/// Set only by inline execution in synchronous mode and reset to null on every mode switch.
		/// </summary>
		private ILogicalCommand	m_ilogicalcmdLast;

		public CommandQueue():this(null)
		{
		}

		public CommandQueue(string sThreadName)
		{
			m_oDisposedFlag		=	new object();
			
			m_autoresetevent	=	new AutoResetEvent(false);
			// The thread is created unstarted and Open starts it; as a background thread it does
			// not keep the process alive.
			m_thread			=	new Thread(new ThreadStart(CommandCycle));
			m_thread.Priority	=	ThreadPriority.BelowNormal;
			m_thread.IsBackground	=	true;
			if( (sThreadName != null) && ( sThreadName != System.String.Empty ) )
			{
				m_thread.Name	=	sThreadName;
			}
		}

		/// <summary>
		/// If the command throws and exposes an ISafeState, the first stored exception is kept
		/// unless the new one is this queue's abort and the stored one is not; canceled is then set
		/// from the stored exception. The result stays Broken, and StopCommand in finally may still
		/// replace it. A ThreadAbortException is rethrown after the catch and reaches CommandCycle.
		/// </summary>
		protected virtual ExecuteResult ExecuteCommand(ILogicalCommand ilogicalcmdSync)
		{
			ExecuteResult	executeresult = ExecuteResult.Broken;
			try
			{
				ilogicalcmdSync.StartCommand();
				executeresult								=	ilogicalcmdSync.ExecuteCommand(this);
			}
			catch (Exception exc)
			{
				ISafeCommand	isafecmd			=	ilogicalcmdSync as ISafeCommand;
				if(isafecmd != null)
				{
					ISafeState		isafestate			=	isafecmd.GetState() as ISafeState;
					if(isafestate != null)
					{
						Exception		excStored			=	isafestate.GetException();
						if(excStored == null || (IsExceptionIsThreadAbortException(exc) && !IsExceptionIsThreadAbortException(excStored)))
						{
							isafestate.SetException(exc);
						}
						
						isafestate.SetCanceled(IsExceptionIsThreadAbortException(isafestate.GetException()));
					}
				}
			}
			finally
			{
				executeresult = ilogicalcmdSync.StopCommand(executeresult);
			}

			return executeresult;
		}
		

		/// <summary>
		/// Runs only while the flag is live. When disposing, it aborts the running command, and in
		/// worker mode it queues a CloseCommand; the worker then returns Break, clears the queue
		/// and calls OnClose. If the thread is unstarted or already stopped, resources are released
		/// here instead.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (m_oDisposedFlag != TypeHelper.EmptyObject)
			{
				lock (SyncRoot)
				{
					Clear();
				}
				if (bDisposing)
				{
					CancelCurrentCommand();
					if(!IsSyncThreadMode() && m_thread != null)
						Enqueue( new CloseCommand() );
				}
        
				if ( (m_thread != null) && ((m_thread.ThreadState & (ThreadState.Unstarted | ThreadState.Stopped | ThreadState.Aborted ) ) != 0) )
				{
					ClearThreadResources();
				}

				Interlocked.Exchange(ref m_oDisposedFlag,TypeHelper.EmptyObject);
			}
		}

		protected virtual void ClearThreadResources()
		{
			lock (SyncRoot) 
			{
				Clear();
			}

			// With the thread and event nulled, later CancelCurrentCommand calls return early, and
			// CommandCycle exits if it loops again.
			m_ilogicalcmdSync			=	null;
			m_thread					=	null;
			// The worker (on its close command) and Dispose (once the thread has stopped) can
			// both get here; the event is closed once.
			if (m_autoresetevent != null)
				m_autoresetevent.Close();
			m_autoresetevent			=	null;
		}

		protected void OnClose()
		{
			ClearThreadResources();
		}

		public void Dispose()
		{
			lock(m_oDisposedFlag)
			{
				Dispose(true);
			}
		}

		public virtual event EventHandlerAdv QueueEmpty
		{
			add
			{
				lock(SyncRoot)
				{
					m_eventhndleradvQueueEmpty	+=	value;
				}
			}
			remove
			{
				lock(SyncRoot)
				{
					m_eventhndleradvQueueEmpty	-=	value;
				}
			}
		}
		private EventHandlerAdv m_eventhndleradvQueueEmpty;

		/// <summary>
		/// Only TargetInvocationException is swallowed here; any other exception reaches
		/// RaiseQueueEmpty's caller, and CommandCycle ignores it.
		/// </summary>
		protected virtual void OnQueueEmpty(EventHandlerAdv eventhndleradv,EventArgsAdv eventargsadv)
		{
			try
			{
				eventhndleradv.Invoke(this,eventargsadv);
			}
			catch(System.Reflection.TargetInvocationException)
			{}
		}

		/// <summary>
		/// Walks the InnerException chain, so a wrapper whose inner exception is an abort tagged
		/// typeof(CommandQueue) also returns true.
		/// </summary>
		public static bool IsExceptionIsThreadAbortException(System.Exception exc)
		{
			if( (exc is ThreadAbortException) && 
				((ThreadAbortException)exc).ExceptionState == typeof(CommandQueue) )
			{
				return true;
			}
			return (exc.InnerException == null ? false : IsExceptionIsThreadAbortException(exc.InnerException));
		}
		
		public virtual Thread CommandThread
		{
			get	{	return m_thread;	}
		}

		public virtual bool	CanChangeThreadMode()
		{
			lock(SyncRoot)
			{
				return (this.Count <= 0);
			}
		}

		/// <summary>
		/// Switches only when nothing is pending; the return value reports the resulting mode, so
		/// false means the switch was refused.
		/// </summary>
		public virtual bool TrySetSycnThreadMode()
		{
			lock(SyncRoot)
				if(this.Count <= 0)
				{
					Interlocked.Exchange(ref m_nSynchronousModeFlag, 1 );
					m_ilogicalcmdLast	=	null;
				}
			return IsSyncThreadMode();
		}

		/// <summary>
		/// Returns IsSyncThreadMode, so false here means the queue is now in worker-thread mode.
		/// </summary>
		public virtual bool SetAsycnThreadMode()
		{
			lock(SyncRoot)
				if(this.Count <= 0)
				{
					Interlocked.Exchange(ref m_nSynchronousModeFlag, 0 );
					m_ilogicalcmdLast	=	null;
				}
			return IsSyncThreadMode();
		}

		public virtual bool IsSyncThreadMode()
		{
			return ( m_nSynchronousModeFlag != 0 );
		}

		public virtual ILogicalCommand LastExecutedCommand
		{
			get
			{
				return m_ilogicalcmdLast;
			}
		}

		public virtual void Open()
		{
			lock(m_thread)
			{
				if( (m_thread.ThreadState & ThreadState.Unstarted) != 0 )
				{
					m_thread.Start();
				}
			}
		}
		
		public virtual void Close()
		{
			Dispose();
		}

		/// <summary>
		/// Non-commands throw ArgumentException. Null data slots get a new object because
		/// synchronized commands lock on each slot, and locking on null throws.
		/// </summary>
		public override void Enqueue(object obj)
		{
			ILogicalCommand	ilogicalcmd	=	obj as ILogicalCommand;
			if(ilogicalcmd == null) throw new System.ArgumentException("Parameter has to realize ILogicalCommand interface","obj");
			
			object[] aobject	=	ilogicalcmd.GetCommandData();
			if(aobject != null)
			{
				for(int i =0; i < aobject.Length; i++)
				{
					if(aobject[i] == null)
					{
						ilogicalcmd.SetCommandData(i,new object());
					}
				}
					
			}
			
			// In synchronous mode the command runs on the caller's thread. A Break result closes
			// the queue and is not recorded as the last command.
			if(IsSyncThreadMode())	{if(ExecuteResult.Break == ExecuteCommand(ilogicalcmd)) {this.Close(); return;} m_ilogicalcmdLast =	ilogicalcmd; return;}
			lock(SyncRoot)
				base.Enqueue(ilogicalcmd);
			// An AutoResetEvent merges repeated Sets, so each wake drains every queued command.
			m_autoresetevent.Set();
		}

		public void CancelCurrentCommand()
		{
			if(IsSyncThreadMode())	return;
			Thread thread = m_thread;
			if(thread == null) return;
			lock(thread)
			{
				// Aborts only a live thread. If the worker is idle in WaitOne, the handler finds
				// no current command and dequeues nothing.
				if( (thread.ThreadState & (ThreadState.StopRequested | ThreadState.Unstarted | ThreadState.Stopped | ThreadState.AbortRequested | ThreadState.Aborted)) == 0)
				{
					thread.Abort(typeof(CommandQueue));
				}
			}
		}

		private void CommandCycle()
		{
			while(true)
			{
				try
				{
					if(m_autoresetevent == null) break;
					m_autoresetevent.WaitOne();
					// Each wake ends in one of two ways: the queue is empty, so QueueEmpty is
					// raised and the loop waits again, or a command returns Break, so the loop
					// closes and exits.
					bool bIfQueueEmpty	=	false;
					do
					{
						lock(SyncRoot)
						{
							if(Count <= 0)	bIfQueueEmpty	=	true;
						}
						if(bIfQueueEmpty)
						{
							try
							{
								RaiseQueueEmpty();
							}
							catch{}
							break;
						}
					}
					while(ProcessCommand() != ExecuteResult.Break);
					if(bIfQueueEmpty) continue;
				
					OnClose();
					break;
				}
				catch(System.Threading.ThreadAbortException tae)
				{
					// Only this queue's own aborts are reset. Any other abort ends the thread. The
					// aborted command is dropped if it is still at the head, and the event is set
					// again so the rest of the queue runs.
					if(tae.ExceptionState == typeof(CommandQueue))
					{
						Thread.ResetAbort();
						DequeueCurrentCommand(ExecuteResult.Clean);
						m_autoresetevent.Set();
					}
				}
			}
		}

		private ExecuteResult ProcessCommand()
		{
			// int.MaxValue is this class's marker for "queue empty". It is not Break, so the
			// do-loop rechecks Count.
			if(int.MaxValue == (int)(PrepareCurrentCommand()))
				return (ExecuteResult)(int.MaxValue);
			ExecuteResult executeresult	=	ExecuteResult.Broken;
			executeresult = ExecuteCommand(m_ilogicalcmdSync);
				
			return DequeueCurrentCommand(executeresult);
		}

		private ExecuteResult PrepareCurrentCommand()
		{
			lock(SyncRoot)
			{
				if(this.Count <= 0) return (ExecuteResult)(int.MaxValue);
				// The command is peeked, not dequeued, so it stays counted in the queue while it
				// runs.
				m_ilogicalcmdSync = (ILogicalCommand)this.Peek();
			}
			return ExecuteResult.Continue;
		}

		private ExecuteResult DequeueCurrentCommand(ExecuteResult executeresult)
		{
			lock(SyncRoot)
			{
				// Break discards everything pending. An emptied queue, for example one cleared by
				// Dispose mid-run, returns the empty marker.
				if(executeresult == ExecuteResult.Break)
				{
					Clear();
					executeresult = ExecuteResult.Break;
				}
				else if(this.Count <= 0) 
				{
					executeresult = (ExecuteResult)(int.MaxValue);
				}
				else 
				{
					if(m_ilogicalcmdSync == (ILogicalCommand)this.Peek())
					{
						Dequeue();
					}
				}
			}
			m_ilogicalcmdSync =	null;
			
			return executeresult;
		}

		private void RaiseQueueEmpty()
		{
			// The delegate is copied under the lock and invoked outside it, so handlers run
			// without holding SyncRoot.
			EventHandlerAdv	eventhndler = null;
			lock(SyncRoot)
			{
				if(m_eventhndleradvQueueEmpty != null) 
				{
					eventhndler = m_eventhndleradvQueueEmpty;
				}
			}
			if(eventhndler != null)
			{
				EventArgsAdv	eventargs	=	new EventArgsAdv();
				OnQueueEmpty(eventhndler,eventargs);
			}
		}
	}
}
