/*
 * Defines a chain of state classes. Each adds data to the one before: a synchronized flag, then an
 * exception and a cancel flag, then a progress object. EndState and CancelState add nothing of
 * their own. The constructors are protected internal, so outside code gets instances through the
 * static GetIntstanse factories, which always create a synchronized instance typed as
 * ILogicalState.
 */
using System;
using System.Threading;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	#region SyncrhonizedObj
	public class SynchronizedObj : ISynchronizedObj
	{
		/// <summary>
		/// Stores the flag as an int: 0 means false, and any nonzero value reads as true.
		/// </summary>
		private int m_nIsSynchronized;

		public SynchronizedObj()
			: this(false)
		{}
		
		public SynchronizedObj(bool bIsSynchronized)
		{
			int nTrueFlag = bIsSynchronized ? int.MaxValue : 0;

			// Written with Interlocked.Exchange, which gives an atomic, fenced store of the
			// initial flag.
			Interlocked.Exchange(ref m_nIsSynchronized, nTrueFlag);
		}

		// Any other value could be treated as TRUE value. 
		// Highest possible positive value is used
		#region ISynchronizedObj implementation

		public bool IsSynchronized
		{

			get 
			{
				return m_nIsSynchronized != 0;
			}
		}
		
		public object SyncRoot
		{
			get 
			{
				// The object itself is the sync root, so external locks on SyncRoot and on the
				// instance are the same lock.
				return this;
			}
		}
		#endregion
	}
	#endregion

	#region LogicalState
	public class LogicalState : SynchronizedObj, ILogicalState
	{
        #region Implementation of ILogicalState
		protected internal LogicalState(bool bIsSynchronized) : base(bIsSynchronized) {}
		public static ILogicalState GetIntstanse()
		{
			return new LogicalState(true);
		}
        #endregion
    }
	#endregion
	
	#region SafeState
	public class SafeState : LogicalState, ISafeState
	{
		protected Exception m_exc;	
		protected bool m_bCanceled;        

		#region Implementation of ISafeState
		
		protected internal SafeState(bool bIsSynchronized) : base(bIsSynchronized) {}
		
		public static ILogicalState GetIntstanse()
		{
			return new SafeState(true);
		}

		public virtual Exception GetException()
		{
			return m_exc;
		}

		/// <summary>
		/// Both setters return the value just stored, which lets a caller assign and test in one
		/// expression.
		/// </summary>
		public virtual Exception SetException(Exception value)
		{
			m_exc = value;
			return m_exc;
		}

		public virtual bool GetCanceled()
		{
			return m_bCanceled;
		}

		public virtual bool SetCanceled(bool bCanceled)
		{
			m_bCanceled = bCanceled;
			return m_bCanceled;
		}

        #endregion
	}
	#endregion
	
	#region ProgressiveState
	public class ProgressiveState : SafeState, IProgressiveState
	{
		protected ICommandProgress m_icommandprogress;

		#region Implementation of IProgressiveState
		
		protected internal ProgressiveState(bool bIsSynchronized) : base(bIsSynchronized)
		{
			// The progress object is created with the same synchronized setting as the state that
			// owns it.
			m_icommandprogress = new CommandProgress(bIsSynchronized);
		}
		
		public static ILogicalState GetIntstanse()
		{
			return new ProgressiveState(true);
		}

		public virtual ICommandProgress GetProgress()
		{
			return m_icommandprogress;
		}

		public virtual ICommandProgress SetProgress(ICommandProgress value)
		{
			m_icommandprogress = value;
			return m_icommandprogress;
		}

        #endregion
	}
	#endregion
	
	#region EndState
	public class EndState : ProgressiveState, IEndState
	{
		#region Implementation of EndState
		
		protected internal EndState(bool bIsSynchronized) : base(bIsSynchronized) {}
		public static ILogicalState GetIntstanse()
		{
			return new EndState(true);
		}
        #endregion
    }
		#endregion
	
	#region CancelState
	public class CancelState : EndState
	{
		#region Implementation of CancelSate
        protected internal CancelState(bool bIsSynchronized) : base(bIsSynchronized) {}
		public static ILogicalState GetIntstanse()
		{
			return new CancelState(true);
		}
        #endregion
    }
	#endregion
}
