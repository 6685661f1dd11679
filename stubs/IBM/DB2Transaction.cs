// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2.DB2Transaction).
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
    public class DB2Transaction : DbTransaction
    {
        private readonly DB2Connection m_connection;
        private readonly IsolationLevel m_isolationLevel;

        internal DB2Transaction(DB2Connection connection, IsolationLevel isolationLevel)
        {
            m_connection = connection;
            m_isolationLevel = isolationLevel;
        }

        protected override DbConnection DbConnection => m_connection;
        public override IsolationLevel IsolationLevel => m_isolationLevel;

        /// <summary>
        /// Commit and Rollback do nothing in this stub, while the DB2 provider ends the transaction
        /// on the server.
        /// </summary>
        public override void Commit()
        {
        }

        public override void Rollback()
        {
        }
    }
}
