using System;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// The servers of a folder checked or unchecked in a servers tree.
    /// </summary>
    public class CheckFolderEventArgs : EventArgs
    {
        private JMServerCol m_servers;
        private bool m_isChecked;

        public CheckFolderEventArgs(JMServerCol servers, bool isChecked)
        {
            m_servers = servers;
            m_isChecked = isChecked;
        }

        public JMServerCol Servers
        {
            get { return m_servers; }
        }

        public bool IsChecked
        {
            get { return m_isChecked; }
        }
    }
}
