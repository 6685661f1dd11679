/*
 * Carries one server and its new check state from a servers tree to subscribers; both are set once
 * in the constructor and are only read afterwards.
 */
using System;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// A server checked or unchecked in a servers tree.
    /// </summary>
    public class CheckServerEventArgs : EventArgs
    {
        private JMServer m_server;
        private bool m_isChecked;

        public CheckServerEventArgs(JMServer server, bool isChecked)
        {
            m_server = server;
            m_isChecked = isChecked;
        }

        public JMServer Server
        {
            get { return m_server; }
        }

        public bool IsChecked
        {
            get { return m_isChecked; }
        }
    }
}
