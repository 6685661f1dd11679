/*
 * Event data reporting how an apply operation ended. The constructor that takes a message marks
 * the result failed and records whether an exception dialog is wanted. The constructor that takes
 * only the operation marks it succeeded and leaves the message empty. Aborted and InnerException
 * are the only settable values, for callers to fill in after construction.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	#region ApplyResult class
    public class ApplyResult : EventArgs
	{
		#region Private Members
		private bool m_ShowException = false;
		private CurrentThreadOperation m_Operaton;
		private string mes = string.Empty;
		private bool m_OperationFailed = false;
		private bool m_ThreadAborted = false;
		private Exception m_ex = null;
		#endregion
		#region Constructors
		/// <summary>
		/// This constructor always sets OperationFailed to true, so passing a message is how a
		/// failure is reported.
		/// </summary>
		public ApplyResult(string msg, bool NeedExceptionDialog, CurrentThreadOperation CurrentOperation)
		{
			m_ShowException = NeedExceptionDialog;
			mes = msg;
			m_OperationFailed = true;
			m_Operaton = CurrentOperation;
		}
		public ApplyResult(CurrentThreadOperation CurrentOperation)
		{
			m_OperationFailed = false;
			m_Operaton = CurrentOperation;
		}
		#endregion
		#region Public properties
		public bool ShowException
		{
			get { return m_ShowException; }
		}
		public CurrentThreadOperation Operation
		{
			get { return m_Operaton; }
		}
		public bool Aborted
		{
			get { return m_ThreadAborted; }
			set { m_ThreadAborted = value; }
		}
		public string Message
		{
			get { return mes; }
		}
		public bool OperationFailed
		{
			get { return m_OperationFailed; }
		}
		public Exception InnerException
		{
			get{return m_ex;}
			set{m_ex = value;}
		}
		#endregion
	}
	#endregion
}
