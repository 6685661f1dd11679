/*
 * Holds the state tied to one main control: link parameters, a default root manager type and a
 * command-managers factory. The factory is created on first request from that type. Any control
 * beneath can reach the instance through GetInstance, which climbs the parents to the first
 * ICNSInstantiated.
 */
using System;
using System.Windows.Forms;

using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Provides some methods you may need to work with the RQC functionality.
	/// </summary>
	public class CNSInstance : IDisposable
	{
		private Control m_cntlMainPanel;
		private ICNSCmdManagersFactory m_icnscmdmngrsfactory;
		
		private ICNSCtlParameters m_icnsctlparams;
		
		private Type m_typeRootMngerDefault;

		public CNSInstance(Control cntl) : this(cntl, null)
		{
			
		}

		public CNSInstance(Control cntl, Type typeRootMngerDefault)
		{
			m_cntlMainPanel	= cntl;
            m_typeRootMngerDefault = typeRootMngerDefault;
		}

		protected virtual void Dispose(bool disposing)
		{
			// The panel reference is dropped on both paths, but the factory is cleared only when
			// disposing. Nulling the field afterwards means a later GetCmdManagersFactory builds a
			// new factory.
			m_cntlMainPanel = null;
			if(disposing)
			{
				if (m_icnscmdmngrsfactory != null)
					m_icnscmdmngrsfactory.Clear();
			}
			m_icnscmdmngrsfactory = null;
		}

		public virtual Type DefaultRootManagerType 
		{
			get
			{
				return m_typeRootMngerDefault;
			}
			set
			{
				m_typeRootMngerDefault = value;
			}
		}

		public ICNSCtlParameters LinkParameters
		{
			get
			{
				return m_icnsctlparams;
			}
			set
			{
				m_icnsctlparams = value;
			}
		}

		/// <summary>
		/// Returns null when neither the control nor any ancestor implements ICNSInstantiated.
		/// </summary>
		public static CNSInstance GetInstance(Control cntl)
		{
			ICNSInstantiated icnsInstantiated = (cntl as ICNSInstantiated);
			if (icnsInstantiated != null)
				return (CNSInstance) icnsInstantiated.GetInstance();
			else 
			{
				if (cntl.Parent != null)
					return GetInstance(cntl.Parent);
			}
			return null;
		}

		public ICNSCmdManagersFactory GetCmdManagersFactory()
		{
			// The type is read only here, so changing DefaultRootManagerType later does not affect
			// a factory already built.
			if (m_icnscmdmngrsfactory == null)
				m_icnscmdmngrsfactory = new CNSCmdManagersFactory(DefaultRootManagerType);

			return m_icnscmdmngrsfactory;
		}

		public void SetCmdManagersFactory(ICNSCmdManagersFactory icnscmdmngrsfactory)
		{
			m_icnscmdmngrsfactory = icnscmdmngrsfactory;
		}

		#region IDisposable Members
		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
			Dispose(true);
		}

		#endregion
	}
}
