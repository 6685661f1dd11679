/*
 * Event data for an outcome: a success flag and error text fixed by the constructor, with the text
 * empty unless given, plus an exception that callers may attach afterwards.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	#region SuccessEventArgs class
    public class SuccessEventArgs : EventArgs
	{
		#region Private Members
		private bool m_succ = false;
		private Exception m_innerEx = null;
		private string m_errText = string.Empty;
		#endregion
		#region Constructors
		public SuccessEventArgs(bool Success)
		{
            m_succ = Success;
		}
		/// <summary>
		/// The error text can be passed with either flag value and is stored as given, null
		/// included.
		/// </summary>
		public SuccessEventArgs(bool Success, string ErrorText)
		{
			m_succ = Success;
			m_errText = ErrorText;
		}
		#endregion
		#region Public Properties
		public bool Success
		{
			get { return m_succ; }
		}
		public string ErrorText
		{
			get { return m_errText; }
		}
		public Exception InnerException
		{
			get { return m_innerEx; }
			set { m_innerEx = value; }
		}
		#endregion
	}
	#endregion
}
