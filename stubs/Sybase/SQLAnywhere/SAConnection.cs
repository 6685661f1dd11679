// Stand-in for the SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere.SAConnection).
using System.Data;
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    /// <summary>Keeps its connection string; opening throws, as no SQL Anywhere client is installed.</summary>
    public class SAConnection : DbConnection
    {
        public SAConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database => string.Empty;
        public override string DataSource => string.Empty;
        public override string ServerVersion => string.Empty;
        /// <summary>
        /// The stub always reports Closed, with empty server details, since Open never succeeds;
        /// the real connection reports Open once connected.
        /// </summary>
        public override ConnectionState State => ConnectionState.Closed;

        public override void Open()
        {
            throw new SAException("No SQL Anywhere client is installed: cannot connect.");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new SAException("No SQL Anywhere client is installed: not connected.");
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SACommand(null, this);
        }
    }
}
