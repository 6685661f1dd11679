/*
 * Application exception that carries a critical flag fixed at construction. It also holds a
 * details text, empty by default, and an aborted flag, both of which callers set after creating
 * it.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	#region PLException class
    public class PLException : ApplicationException
	{
		#region Private Members
		private bool m_CriticalException = false;
		private bool m_ThreadAborted = false;
		private string m_ExceptionDetails = string.Empty;
		#endregion
		#region Constructors
		/// <summary>
		/// The message goes to the base exception, and Critical is read back through
		/// CriticalException.
		/// </summary>
		public PLException(string message, bool Critical)
            : base (message)  
		{
			m_CriticalException = Critical;
		}
		#endregion
		#region Public Properties
		public string ExceptionDetails
		{
			get { return m_ExceptionDetails; }
			set { m_ExceptionDetails = value; }
		}
		public bool CriticalException
		{
			get { return m_CriticalException; }
		}
		public bool Aborted
		{
			get { return m_ThreadAborted; }
			set { m_ThreadAborted = value; }
		}
		#endregion
	}
	#endregion
}
