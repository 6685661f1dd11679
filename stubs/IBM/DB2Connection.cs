// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2.DB2Connection).
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
    /// <summary>Keeps its connection string; opening throws, as no DB2 client is installed.</summary>
    public class DB2Connection : DbConnection
    {
        private ConnectionState m_state = ConnectionState.Closed;

        public override string ConnectionString { get; set; }
        public override string Database => string.Empty;
        public override string DataSource => string.Empty;
        public override string ServerVersion => string.Empty;
        /// <summary>"DB2" for DB2 for z/OS, else the platform of a DB2 for LUW server.</summary>
        public string ServerType => string.Empty;
        public override ConnectionState State => m_state;

        public override void Open()
        {
            throw new DB2Exception("No DB2 client is installed: cannot connect (" + ConnectionString + ").");
        }

        public override void Close()
        {
            m_state = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName)
        {
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new DB2Transaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new DB2Command(null, this);
        }
    }
}
