/*
 * Specialises Connection for SQL Server: it builds the connection string from server and
 * credentials, and adds Table and Dataset results by filling a DataTable or DataSet through a
 * SqlDataAdapter. Other result types fall through to the base class. ConnectionManager also uses
 * GetConnectionString as the key that pools managers, so the optional application name becomes
 * part of that key.
 */
using System.Data;
using System.Data.SqlClient;

namespace Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager
{
	#region SqlServerConnection

	public class SqlServerConnection: Connection
	{
        #region Fields

        /// <summary>
        /// The same object as the base connection, kept as SqlConnection for the data adapter.
        /// </summary>
        private SqlConnection connection;
        private string server;
        private bool winAuth;
        private string login;
        private string password;
        // optional application name appended to the connection string
        private static string applicationName = null;

		#endregion

		#region Contructor

        /// <summary>
        /// The base connection is created from the same string ConnectionManager computes for its
        /// lookup.
        /// </summary>
        public SqlServerConnection(string server, bool winAuth, string login, string password) : 
            base(new SqlConnection(GetConnectionString(server, winAuth, login, password)))
		{
			this.connection = base.connection as SqlConnection;
            this.server = server;
            this.winAuth = winAuth;
            this.login = login;
            this.password = password;
		}

		#endregion

		#region Others protected methods

		protected override object proceedQuery(Query query)
		{
			switch (query.ResultType)
			{
				case Query.QueryResult.Table:
					// The adapter shares the connection that tryExecute already opened, so Fill
					// leaves it open and the command runs in the selected database.
					using (SqlDataAdapter adapter = new SqlDataAdapter(query.Command, connection))
					{
						try
						{
							DataTable dt = new DataTable();
							// Exposed so an abort can cancel the adapter's command.
							executedCommand = adapter.SelectCommand;
							adapter.SelectCommand.CommandTimeout = query.QueryTimeout;
							if (query.UseParameters)
								adapter.SelectCommand.Parameters.AddRange(query.Parameters.ToArray());
							if (query.UseTransaction)
								adapter.SelectCommand.Transaction = connection.BeginTransaction();
							adapter.Fill(dt);
							if ((query.UseTransaction) && (adapter.SelectCommand != null) &&
							    (adapter.SelectCommand.Transaction != null))
								adapter.SelectCommand.Transaction.Commit();
							return dt;
						}
						catch
						{
							if ((query.UseTransaction) && (adapter.SelectCommand != null) &&
							    (adapter.SelectCommand.Transaction != null))
								adapter.SelectCommand.Transaction.Rollback();
							throw;
						}
					}
				case Query.QueryResult.Dataset:
					using (SqlDataAdapter adapter = new SqlDataAdapter(query.Command, connection))
					{
						try
						{
							DataSet ds = new DataSet();
							executedCommand = adapter.SelectCommand;
							adapter.SelectCommand.CommandTimeout = query.QueryTimeout;
							if (query.UseParameters)
								adapter.SelectCommand.Parameters.AddRange(query.Parameters.ToArray());
							if (query.UseTransaction)
								adapter.SelectCommand.Transaction = connection.BeginTransaction();
							adapter.Fill(ds);
							if ((query.UseTransaction) && (adapter.SelectCommand != null) &&
							    (adapter.SelectCommand.Transaction != null))
								adapter.SelectCommand.Transaction.Commit();
							return ds;
						}
						catch
						{
							if ((query.UseTransaction) && (adapter.SelectCommand != null) &&
							    (adapter.SelectCommand.Transaction != null))
								adapter.SelectCommand.Transaction.Rollback();
							throw;
						}
					}
				default:
					return base.proceedQuery(query);
			}
		}

		#endregion

		#region Properties

        public string Server
        {
            get { return server; }
        }

        public bool WinAuth
        {
            get { return winAuth; }
        }

        public string Login
        {
            get { return login; }
        }

        public string Password
        {
            get { return password; }
        }

		public SqlConnection Connection
		{
			get { return connection; }
		}
		#endregion

		#region Functions

        public static string GetConnectionString(string server, bool winAuth, string login, string password)
		{
            // Two-stage format: the inner one inserts either integrated security or the user id
            // and password placeholders and turns {{2}} into {2}; the outer one fills login,
            // password and server with single quotes doubled. For winAuth true and server srv the
            // result is Connect Timeout=15;packet size=4096;integrated security=SSPI;data
            // source='srv';persist security info=False; and login and password are ignored.
            string connectionString = string.Format(
                string.Format("Connect Timeout=15;packet size=4096;{0};data source='{{2}}';persist security info=False;",
                              (winAuth ? @"integrated security=SSPI" : @"user id='{0}';password='{1}'")),
                              TextFieldsReplaceQuotes(login),
                              TextFieldsReplaceQuotes(password),
                              TextFieldsReplaceQuotes(server));
            // Appended unquoted after the trailing semicolon.
            if (applicationName != null)
                connectionString += string.Format(@"Application Name={0};", applicationName);
            return connectionString;
		}

        /// <summary>
        /// Static, so it applies to every connection string built after it is set, including
        /// ConnectionManager's lookup keys.
        /// </summary>
        public static string ApplicationName
        {
            get { return SqlServerConnection.applicationName; }
            set { SqlServerConnection.applicationName = value; }
        }
        #endregion
    }
	#endregion

}
