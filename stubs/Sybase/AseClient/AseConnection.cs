// Stand-in for the Sybase ASE ADO.NET provider (Sybase.Data.AseClient.AseConnection).
using System.Data;
using System.Data.Common;

namespace Sybase.Data.AseClient
{
    /// <summary>Keeps its connection string; opening throws, as no ASE client is installed.</summary>
    public class AseConnection : DbConnection
    {
        public AseConnection(string connectionString)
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
            throw new AseException("No Sybase ASE client is installed: cannot connect.");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new AseException("No Sybase ASE client is installed: not connected.");
        }

        protected override DbCommand CreateDbCommand()
        {
            return new AseCommand(null, this);
        }
    }
}
