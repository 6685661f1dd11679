// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2.DB2Command).
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
    /// <summary>Keeps its text and connection; running it throws, as its connection can't be open.</summary>
    public class DB2Command : DbCommand
    {
        public DB2Command(string commandText, DB2Connection connection)
        {
            CommandText = commandText;
            DbConnection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Null here, so Parameters has no collection to add to, unlike the DB2 provider, whose
        /// commands always carry a parameter collection.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection => null;

        public new DB2Transaction Transaction
        {
            get { return (DB2Transaction)DbTransaction; }
            set { DbTransaction = value; }
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        /// <summary>
        /// Gives null in this stub, where the DB2 provider returns a new DB2Parameter.
        /// </summary>
        protected override DbParameter CreateDbParameter()
        {
            return null;
        }

        private DB2Exception notConnected()
        {
            return new DB2Exception("No DB2 client is installed: cannot run " + CommandText);
        }

        public override int ExecuteNonQuery()
        {
            throw notConnected();
        }

        public override object ExecuteScalar()
        {
            throw notConnected();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            throw notConnected();
        }
    }
}
