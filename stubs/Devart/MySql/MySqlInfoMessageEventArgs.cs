// Stand-in for Devart dotConnect for MySQL: a message (note or warning) the server sent.
using System;

namespace Devart.Data.MySql
{
    public delegate void MySqlInfoMessageEventHandler(object sender, MySqlInfoMessageEventArgs e);

    public class MySqlInfoMessageEventArgs : EventArgs
    {
        private readonly int m_nCode;
        private readonly string m_sMessage;

        public MySqlInfoMessageEventArgs(int code, string message)
        {
            m_nCode = code;
            m_sMessage = message;
        }

        public int Code { get { return m_nCode; } }

        public string Message { get { return m_sMessage; } }

        public override string ToString()
        {
            return m_sMessage;
        }
    }
}
