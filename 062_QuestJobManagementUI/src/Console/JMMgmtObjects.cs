/*
 * Models a tree of folders and servers for check-box selection. JMObj supplies a checked flag and
 * a name. JMFolder keeps its direct child servers and folders in JMServerCol and JMFolderCol, and
 * on the first read of Servers or Folders it builds flattened lists of every descendant server or
 * folder. JMServer forwards its checked state and display name to the wrapped IServer. JMServerCol
 * looks servers up by name or by title, ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Quest.JobManagement.UI.Console
{
    public class JMObj
    {
        protected bool m_Checked = false;
        protected string m_strName = "";

        public JMObj() { }

        public virtual bool Checked
        {
            get
            {
                return m_Checked;
            }
            set
            {
                m_Checked = value;
            }
        }

        public virtual string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }
    }

    public class JMFolder : JMObj
    {
        /// <summary>
        /// These hold direct children only; Servers and Folders walk them recursively.
        /// </summary>
        JMServerCol m_JMServerCol = new JMServerCol();
        JMFolderCol m_JMFolderCol = new JMFolderCol();
        /// <summary>
        /// Lazy caches for the flattened descendant lists. They are null until first read and are
        /// never rebuilt afterwards, so children added later do not appear in them.
        /// </summary>
        private JMServerCol m_Servers;
        private JMFolderCol m_Folders;
        private System.Windows.Forms.CheckState m_CheckState;

        public JMFolder(string strName)
        {
            m_strName = strName;
        }

        public JMFolder() { }

        public JMServerCol JMServerCol
        {
            get { return m_JMServerCol; }
            set { m_JMServerCol = value; }
        }

        public JMFolderCol JMFolderCol
        {
            get { return m_JMFolderCol; }
            set { m_JMFolderCol = value; }
        }

        public System.Windows.Forms.CheckState CheckState
        {
            get { return m_CheckState; }
            set { m_CheckState = value; }
        }

        public JMServerCol Servers
        {
            get
            {
                // The cache is built once and holds this folder's own servers plus every server in
                // nested folders, depth first.
                if (m_Servers == null)
                {
                    m_Servers = new JMServerCol();
                    this.FillServers(this);
                }
                return m_Servers;
            }
        }

        /// <summary>
        /// Adds the folder's own servers before recursing into each subfolder. For a root with
        /// server S1 and a subfolder F holding S2, the order is S1, S2.
        /// </summary>
        private void FillServers(JMFolder folder)
        {
            foreach (JMServer js in folder.JMServerCol)
            {
                m_Servers.Add(js);
            }
            foreach (JMFolder f in folder.JMFolderCol)
            {
                this.FillServers(f);
            }
        }

        public JMFolderCol Folders
        {
            get
            {
                if (m_Folders == null)
                {
                    m_Folders = new JMFolderCol();
                    this.FillFolders(this);
                }
                return m_Folders;
            }
        }

        /// <summary>
        /// Adds each child folder and then that folder's descendants, depth first; the starting
        /// folder itself is never added.
        /// </summary>
        private void FillFolders(JMFolder folder)
        {
            foreach (JMFolder f in folder.JMFolderCol)
            {
                this.m_Folders.Add(f);
                this.FillFolders(f);
            }
        }
    }

    public class JMFolderCol : List<JMFolder>
    {
        public JMFolderCol() { }
    }

    public class JMServer : JMObj
    {
        private IServer m_server;
        private bool m_isNeedSpecifyCredentials = false;
        private ServerState m_serverState = ServerState.Enabled;

        public JMServer(IServer server)
        {
            m_server = server;
            // Servers that use Windows authentication start without needing credentials. The
            // server must not be null, because it is dereferenced here.
            m_isNeedSpecifyCredentials = !server.IsWinAuthentication;
        }

        public ServerState ServerState
        {
            get { return this.m_serverState; }
            set { this.m_serverState = value; }
        }

        /// <summary>
        /// The checked state lives on the wrapped IServer, not in the inherited m_Checked field.
        /// </summary>
        public override bool Checked
        {
            get { return m_server.Checked; }
            set { m_server.Checked = value; }
        }

        public override string Name
        {
            // Shows the title, falling back to the server name when the title is empty; the setter
            // ignores assignments.
            get { return (m_server.Title == String.Empty) ? m_server.Name : m_server.Title; }
            set { }
        }

        public IServer Server
        {
            get { return m_server; }
        }

        public bool IsNeedSpecifyCredentials
        {
            get { return this.m_isNeedSpecifyCredentials; }
            set { this.m_isNeedSpecifyCredentials = value; }
        }


    }

    public class JMServerCol : List<JMServer>
    {
        /// <summary>
        /// Compares server names case-insensitively and returns the first match, or null if there
        /// is none.
        /// </summary>
        public JMServer this[string server]
        {
            get
            {
                foreach (JMServer js in this)
                {
                    if (string.Compare(js.Server.Name, server, true) == 0)
                    {
                        return js;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Compares titles case-insensitively. Unlike the indexer it keeps scanning, so the last
        /// matching server wins; it returns null if there is none.
        /// </summary>
        public JMServer GetByTitle(string ServerTitle)
        {
            JMServer js = null;
            foreach (JMServer jsIt in this)
            {
                if (string.Compare(jsIt.Server.Title, ServerTitle, true) == 0)
                {
                    js = jsIt;
                }
            }
            return js;
        }
        public JMServerCol() { }
    }
}
