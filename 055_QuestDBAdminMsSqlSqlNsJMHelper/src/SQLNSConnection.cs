using System.Data.SqlClient;
using Quest.JobManagement;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    /// <summary>
    /// SQL Server connection to SQL Server instance for connecting to IntelliSync
    /// </summary>
    public class SQLNSConnection
    {
        private SqlConnection con; 
        private string connectionString;

        /// <summary>
        /// SqlConnection to SQL Server
        /// </summary>
        public SqlConnection SqlConnection
        {
            get
            {
                return con;
            }
        }

        /// <summary>
        /// Connection string for SqlConnection
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
        }
	
        /// <summary>
        /// Constructor for SQL Server connection to SQL Server instance for connecting to IntelliSync
        /// </summary>
        /// <param name="server">Server name of SQL Server instance</param>
        /// <param name="windowsAuthentication">True - using Windows Authentication, False - using SQL Server Authentication</param>
        /// <param name="login">SQL Server login if using SQL Server Authentication</param>  
        /// <param name="password">SQL Server password if using SQL Server Authentication</param>  
        public SQLNSConnection(string server, bool windowsAuthentication, string login, string password)
        {
            // The connection is built here but never opened; callers open it when needed.
            connectionString = GetConnectionString(server, windowsAuthentication, login, password);
            con = new SqlConnection(connectionString);
        }

        /// <summary>
        /// Constructor for SQL Server connection to SQL Server instance for connecting to IntelliSync
        /// </summary>
        /// <param name="con">IJMConnect interface for JobManagment class</param>
        public SQLNSConnection(IJMConnect con)
        {
            connectionString = GetConnectionString( con.Server, con.IsWinAuthentication, con.Login, con.Password);
            this.con = new SqlConnection(connectionString); 
        }

        /// <summary>
        /// Constructor for SQL Server connection to SQL Server instance for connecting to IntelliSync
        /// </summary>
        /// <param name="connection">SqlConnection to SQL Server instance for connecting to IntelliSync</param>
        public SQLNSConnection(SqlConnection connection)
        {
            // The caller's SqlConnection is shared, not copied, so disposing or closing it affects
            // this object too.
            connectionString = connection.ConnectionString;
            con = connection; 
        }

        private string GetConnectionString(string server, bool windows, string login, string password)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // A null server becomes an empty string because the builder throws on a null value; an
            // empty data source then fails only when the connection opens.
            builder.DataSource = server ?? string.Empty;
            // Always connects to master first, whatever database the caller wants.
            builder.InitialCatalog = "master";
                
            if (windows)
            {
                // Login and password are ignored here, so with Windows authentication no
                // credentials go into the string.
                builder.IntegratedSecurity = true;
            }
            else
            {
                // Nulls become empty strings, since the builder rejects null values.
                builder.UserID = login ?? string.Empty;
                builder.Password = password ?? string.Empty;
                builder.IntegratedSecurity = false;
            }

            // The application name is added only when Settings.ApplicationName was set beforehand;
            // changing it later does not affect connections already built.
            if (Settings.ApplicationName != null)
            {
                builder.ApplicationName = Settings.ApplicationName;
            }

            return builder.ConnectionString;
        }

    }
}
