/*
 * Event data carrying a single progress-bar position, set in the constructor and read-only after
 * that; no range is checked.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	#region ProgressBarMoveEventArgs Class
    public class ProgressBarMoveEventArgs : EventArgs
	{
	#region Constructors
		public ProgressBarMoveEventArgs(int CurPos)
		{
			m_curpos = CurPos;
		}
		#endregion

		#region Private Members
		private int m_curpos;
		#endregion
		#region Public Read-only properties
		public int CurPos
		{
			get { return m_curpos; }
		}
		#endregion
	}
	#endregion
}
