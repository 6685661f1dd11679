// Stand-in for the SQL Anywhere ADO.NET provider (iAnywhere.Data.SQLAnywhere.SACommand).
using System.Data;
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    /// <summary>Keeps its text, connection and parameters; running it throws, as its connection can't be open.</summary>
    public class SACommand : DbCommand
    {
        private readonly SAParameterCollection m_parameters = new SAParameterCollection();

        public SACommand(string commandText, SAConnection connection)
        {
            CommandText = commandText;
            DbConnection = connection;
        }

        public SACommand(string commandText, SAConnection connection, SATransaction transaction) : this(commandText, connection)
        {
            DbTransaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        public new SAParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// Reached through DbCommand.Parameters, this stub gives null, not the
        /// SAParameterCollection that Parameters returns, and its CreateDbParameter gives null; the
        /// real SACommand gives the same collection both ways and a new SAParameter.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection => null;

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return null;
        }

        private SAException notConnected()
        {
            return new SAException("No SQL Anywhere client is installed: cannot run " + CommandText);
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
