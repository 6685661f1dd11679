/*
 * Event data carrying a yes/no answer that starts at the given default and that handlers can
 * change through Answer.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	#region YesNoEventArgs class
    public class YesNoEventArgs : EventArgs
	{
		#region Private members
		private bool m_yesno = false;
		#endregion
		#region Constructors
		public YesNoEventArgs(bool defaultAnswer)
		{
			m_yesno = defaultAnswer;
		}
		#endregion
		#region Public properties
		public bool Answer
		{
			get { return m_yesno; }
			set { m_yesno = value; }
		}
		#endregion
	}
	#endregion
}
