/*
 * Adapts the job-management Connection abstraction onto a ConnectionManager for SQL Server,
 * keeping the server, login, password and authentication mode alongside it. Changing any of those
 * four properties replaces the manager through SetCnMgr, while the database name is held locally
 * and passed into every Query. The execute methods share one pattern: build a Query with the
 * wanted result kind and the current database, set the timeout, run it through
 * ExecuteQueryWithErrorThrow and cast the result. Reader queries instead relay the data reader to
 * subscribers of ParseResult.
 */
using System.Data;

using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager;

namespace Quest.JobManagement.UI.Plugin
{
    public class Connection : Quest.JobManagement.Connection
    {
        /// <summary>
        /// Copied onto each Query's QueryTimeout before it runs.
        /// </summary>
        private const int m_QueryTimeout = 0;
        private Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.ConnectionManager m_cm;
        private string m_ConnectionName = string.Empty;
        private string m_strServer = "";
        private string m_strLogin = "";
        private string m_strPassword = "";
        private bool m_bIsWinAuthentication;

        public static string ApplicationName
        {
            set
            {
                Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.SqlServerConnection.ApplicationName = value;
            }
        }

        /// <summary>
        /// Requires cm.Connection to be a SqlServerConnection: otherwise each as cast gives null
        /// and the property read on it throws. ConnectionName stays empty on this path.
        /// </summary>
        public Connection(Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.ConnectionManager cm) : base()
        {
            m_cm = cm;
            m_strServer = (cm.Connection as Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.SqlServerConnection).Server;
            m_strLogin = (cm.Connection as Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.SqlServerConnection).Login;
            m_strPassword = (cm.Connection as Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.SqlServerConnection).Password;
            m_bIsWinAuthentication = (cm.Connection as Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.SqlServerConnection).WinAuth;
        }

        /// <summary>
        /// The chained constructor builds the manager first, so the credential fields are read back
        /// from that manager's connection before the name is set.
        /// </summary>
        public Connection(string strServer, string strLogin, string strPass, bool bIsWinAuthentication, string strConnectionName)
            : this(Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.ConnectionManager.GetConnectionManager(strServer, bIsWinAuthentication, strLogin, strPass))
        {
            m_ConnectionName = strConnectionName;
        }

        public override string ConnectionString
        {
            get
            {
                return m_cm.Connection.ConnectionString;
            }
        }
        /// <summary>
        /// Not part of the manager; setting it only changes the database given to later queries,
        /// and it defaults to master.
        /// </summary>
        string strDatabase = "master";
        public override string Database
        {
            get
            {
                return strDatabase;
            }
            set
            {
                strDatabase = value;
            }
        }

        public override string Server
        {
            get
            {
                return m_strServer;
            }
            // Each credential setter rebuilds the manager at once, so setting four properties in a
            // row calls GetConnectionManager four times, the middle calls with a partly updated
            // combination.
            set
            {
                m_strServer = value;
                SetCnMgr();
            }
        }

        public override string Login
        {
            get
            {
                return m_strLogin;
            }
            set
            {
                m_strLogin = value;
                SetCnMgr();
            }
        }

        public override string Password
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                m_strPassword = value;
                SetCnMgr();
            }
        }

        public override bool IsWinAuthentication
        {
            get
            {
                return m_bIsWinAuthentication;
            }
            set
            {
                m_bIsWinAuthentication = value;
                SetCnMgr();
            }
        }

        public override string ConnectionName
        {
            get
            {
                return m_ConnectionName;
            }
        }

        public override string ConnStr
        {
            get
            {
                // Example: server S, login u, password p and Windows authentication on give
                // "server=S; uid=u; pwd=p; Integrated Security=True", since bool.ToString yields
                // True or False.
                return string.Format("server={0}; uid={1}; pwd={2}; " +
                    "Integrated Security={3}", this.Server, this.Login, this.Password, this.IsWinAuthentication.ToString());
            }
        }

        public override SQLVer GetSQLVer()
        {
            // Reaches the underlying SqlConnection through two as casts, so the overload receives
            // null if either cast fails.
            return GetSQLVer((m_cm.Connection as SqlServerConnection).Connection as System.Data.SqlClient.SqlConnection);
        }

        public override bool IsOpenConnection()
        {
            return m_cm.TestConnection();
        }

        public override void ExecuteNonQuery(string strCommand)
        {
            Query q = new Query(strCommand, Query.QueryResult.None, strDatabase);
            q.QueryTimeout = m_QueryTimeout;
            m_cm.ExecuteQueryWithErrorThrow(q);
        }

        public override DataTable ExecuteTableQuery(string strCommand)
        {
            Query q = new Query(strCommand, Query.QueryResult.Table, strDatabase);
            q.QueryTimeout = m_QueryTimeout;
            m_cm.ExecuteQueryWithErrorThrow(q);
            // The as cast returns null when the query result is not a DataTable.
            return q.Result as DataTable;
        }

        public override DataSet ExecuteDataSetQuery(string strCommand)
        {
            Query q = new Query(strCommand, Query.QueryResult.Dataset, strDatabase);
            q.QueryTimeout = m_QueryTimeout;
            m_cm.ExecuteQueryWithErrorThrow(q);
            return q.Result as DataSet;
        }

        public override object ExecuteScalarQuery(string strCommand)
        {
            Query q = new Query(strCommand, Query.QueryResult.Scalar, strDatabase);
            q.QueryTimeout = m_QueryTimeout;
            m_cm.ExecuteQueryWithErrorThrow(q);
            return q.Result;
        }

        public override void ExecuteReaderQuery(string strCommand)
        {
            Query q = new Query(strCommand, Query.QueryResult.ManualParse, strDatabase);
            q.QueryTimeout = m_QueryTimeout;
            // Attached before the query runs so that the reader produced during execution is
            // passed on through q_QueryParseResult to ParseResult, with this connection as sender.
            q.QueryParseResult += new Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.Query.ResultParseDelegate(q_QueryParseResult);
            m_cm.ExecuteQueryWithErrorThrow(q);
        }

        void q_QueryParseResult(object sender, IDataReader dataReader)
        {
            OnParseResult(dataReader);
        }

        private void OnParseResult(IDataReader dataReader)
        {
            // With no ParseResult subscriber the reader is not handled here at all.
            if (ParseResult != null)
            {
                ParseResult(this, dataReader);
            }
        }

        public override event Quest.JobManagement.Connection.ResultParseDelegate ParseResult;

        /// <summary>
        /// Uses the property getters, so it sees the value the calling setter has just stored
        /// together with the other three current values.
        /// </summary>
        private void SetCnMgr()
        {
            m_cm = Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.ConnectionManager.GetConnectionManager(
                Server, IsWinAuthentication, Login, Password);
        }
    }
}
