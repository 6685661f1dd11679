// Stand-in for Devart dotConnect for MySQL: a connection that hands on to MySql.Data's, taking
// the Devart connection string keys the code writes.
using System;
using System.Data;
using System.Data.Common;
using M = MySql.Data.MySqlClient;

namespace Devart.Data.MySql
{
    public class MySqlConnection : DbConnection
    {
        private string m_sConnectionString = string.Empty;
        internal readonly M.MySqlConnection Inner = new M.MySqlConnection();

        static MySqlConnection()
        {
            // Sets up the driver's pool manager now rather than from a finalizer at process exit.
            M.MySqlConnection.ClearAllPools();
        }

        public MySqlConnection()
        {
            Inner.InfoMessage += delegate(object sender, M.MySqlInfoMessageEventArgs e)
            {
                if (InfoMessage != null)
                    foreach (M.MySqlError error in e.errors)
                        InfoMessage(this, new MySqlInfoMessageEventArgs(error.Code, error.Message));
            };
        }

        public MySqlConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
        }

        public event MySqlInfoMessageEventHandler InfoMessage;

        public override string ConnectionString
        {
            get { return m_sConnectionString; }
            set { m_sConnectionString = value ?? string.Empty; Inner.ConnectionString = Translate(m_sConnectionString); }
        }

        /// <summary>
        /// Devart keys to MySql.Data's: Unicode selects utf8mb4, the SSL file keys require SSL, and
        /// keys MySql.Data has no equivalent for (tunnels, proxies, cipher list) are dropped.
        /// </summary>
        internal static string Translate(string sConnectionString)
        {
            DbConnectionStringBuilder source = new DbConnectionStringBuilder();
            source.ConnectionString = sConnectionString;
            M.MySqlConnectionStringBuilder target = new M.MySqlConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                string value = Convert.ToString(source[key]);
                switch (key.ToLowerInvariant())
                {
                    case "unicode":
                        if (Convert.ToBoolean(value))
                            target.CharacterSet = "utf8mb4";
                        break;
                    case "ssl ca cert":
                    case "ssl cert":
                    case "ssl key":
                        target.SslMode = M.MySqlSslMode.Required;
                        break;
                    default:
                        try { target[key] = value; }
                        catch (ArgumentException) { }
                        break;
                }
            }
            return target.ConnectionString;
        }

        public override string Database { get { return Inner.Database; } }

        public override string DataSource { get { return Inner.DataSource; } }

        public override string ServerVersion { get { return Inner.ServerVersion; } }

        public override ConnectionState State { get { return Inner.State; } }

        public override int ConnectionTimeout { get { return Inner.ConnectionTimeout; } }

        public override void Open()
        {
            MySqlException.Run(delegate { Inner.Open(); return null; });
        }

        public override void Close()
        {
            // Close and Ping, like the property getters, let MySql.Data's own exception through;
            // Devart's connection throws its own MySqlException.
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            MySqlException.Run(delegate { Inner.ChangeDatabase(databaseName); return null; });
        }

        /// <summary>Stops the statement the other connection is running (its server thread's query).</summary>
        public void Kill(MySqlConnection connection)
        {
            var command = new M.MySqlCommand("KILL QUERY @id", Inner);
            command.Parameters.AddWithValue("@id", connection.Inner.ServerThread);
            MySqlException.Run(delegate { return command.ExecuteNonQuery(); });
        }

        public bool Ping()
        {
            return Inner.Ping();
        }

        /// <summary>
        /// Commits the transaction open on the connection.
        /// </summary>
        public void Commit()
        {
            new MySqlCommand("COMMIT", this).ExecuteNonQuery();
        }

        public void Rollback()
        {
            new MySqlCommand("ROLLBACK", this).ExecuteNonQuery();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new MySqlTransaction(this, (M.MySqlTransaction)MySqlException.Run(delegate { return Inner.BeginTransaction(isolationLevel); }));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new MySqlCommand(string.Empty, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
