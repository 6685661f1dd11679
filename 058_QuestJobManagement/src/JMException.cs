/*
 * Exception that adds a JMResult code to the message it passes to Exception.
 */
using System;

namespace Quest.JobManagement
{
	public class JMException : Exception
	{
		private JMResult m_jmResult;
		public JMException(JMResult jmResult, string  strMsg) : base (strMsg)
		{
			m_jmResult = jmResult;
		}
		public JMResult JMResult
		{
			get { return m_jmResult; }
		}



	}
}
