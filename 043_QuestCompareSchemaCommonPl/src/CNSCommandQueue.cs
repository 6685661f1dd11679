/*
 * Extends the general command queue with one lazily built root manager per queue. GetDBManager
 * creates it by reflection from the type given to the constructor. ClearThreadResources clears it
 * and drops it, so the next call builds a fresh one. TypeHelper.EmptyObject marks the
 * not-yet-created state throughout.
 */
namespace Quest.Compare.Schema.Common.Pl
{
	using System;
	using System.Reflection;
	using System.Threading;
	using Quest.Compare.General.SysInterfaces;


	/// <summary>
	/// See Description of CommandQueue
	/// </summary>
	public class CNSCommandQueue : Quest.Compare.General.Sys.CommandQueue, PlInterfaces.ICNSCommandQueue
	{
		/// <summary>
		/// Holds the created root manager, or TypeHelper.EmptyObject until GetDBManager first runs
		/// and again after ClearThreadResources.
		/// </summary>
		private object m_oICNSDBManager;
		private Type m_typeRootMnger;
		
		public CNSCommandQueue(Type typeRootMnger) : this(typeRootMnger, null)
		{
		}
		
		public CNSCommandQueue(Type typeRootMnger, string sThreadName) : base(sThreadName)
		{
			m_typeRootMnger = typeRootMnger;
			m_oICNSDBManager = TypeHelper.EmptyObject;
		}
		
		public Type RootManagerType
		{
			get{ return m_typeRootMnger; }
		}
		
		public PlInterfaces.ICNSRootManager GetDBManager()
		{
			if(m_oICNSDBManager == TypeHelper.EmptyObject)
			{
				if(RootManagerType == null)
				{
					throw new ArgumentException("Type is not defined", "type");
				}

				// Only a public parameterless constructor is accepted, and the new instance is
				// stored with Interlocked.Exchange.
				ConstructorInfo ci = RootManagerType.GetConstructor(Type.EmptyTypes);
				if(ci == null)
				{
					throw new ArgumentException("Type does not have a default constructor", "type");
				}
			
				Interlocked.Exchange(ref m_oICNSDBManager, ci.Invoke(null));
			}
			return (PlInterfaces.ICNSRootManager)m_oICNSDBManager;
		}
		
		protected override void Dispose(bool bDisposing)
		{
			// Base disposal runs only when the inherited disposed flag is not the empty marker.
			if(m_oDisposedFlag != TypeHelper.EmptyObject)
			{
				try
				{
				}
				finally
				{
					base.Dispose(bDisposing);
				}
			}
		}

		protected override void ClearThreadResources()
		{
			if(m_oICNSDBManager != TypeHelper.EmptyObject)
			{
				((PlInterfaces.ICNSRootManager)m_oICNSDBManager).Clear();
			}
			Interlocked.Exchange(ref m_oICNSDBManager, TypeHelper.EmptyObject);
			base.ClearThreadResources();
		}
	}
}
