// Stand-in for Devart dotConnect for MySQL: a transaction of a stand-in connection.
using System.Data;
using System.Data.Common;
using M = MySql.Data.MySqlClient;

namespace Devart.Data.MySql
{
    public class MySqlTransaction : DbTransaction
    {
        private readonly MySqlConnection m_connection;
        internal readonly M.MySqlTransaction Inner;

        internal MySqlTransaction(MySqlConnection connection, M.MySqlTransaction inner)
        {
            m_connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return m_connection; } }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public override void Commit()
        {
            MySqlException.Run(delegate { Inner.Commit(); return null; });
        }

        public override void Rollback()
        {
            MySqlException.Run(delegate { Inner.Rollback(); return null; });
        }
    }
}
