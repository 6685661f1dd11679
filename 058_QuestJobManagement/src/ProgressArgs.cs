/*
 * Progress report data: a settable message and an integer PositionIncrement.
 */
namespace Quest.JobManagement
{
	public class ProgressArgs
	{
		private string m_sMessage;
		private int m_iPositionIncrement;
		public ProgressArgs()
		{
		}
		public string Message
		{
			get { return m_sMessage; }
			set { m_sMessage = value; }
		} 
		 
		public int PositionIncrement
		{
			get{ return m_iPositionIncrement; }
			set{ m_iPositionIncrement = value; }
		}


	}
}
