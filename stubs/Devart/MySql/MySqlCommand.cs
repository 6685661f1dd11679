// Stand-in for Devart dotConnect for MySQL: a command that runs through MySql.Data's.
using System.Data;
using System.Data.Common;
using M = MySql.Data.MySqlClient;

namespace Devart.Data.MySql
{
    public class MySqlCommand : DbCommand
    {
        internal readonly M.MySqlCommand Inner = new M.MySqlCommand();
        private MySqlConnection m_connection;
        private MySqlTransaction m_transaction;
        private readonly MySqlParameterCollection m_parameters = new MySqlParameterCollection();

        public MySqlCommand()
        {
        }

        public MySqlCommand(string commandText) : this()
        {
            CommandText = commandText;
        }

        public MySqlCommand(string commandText, MySqlConnection connection) : this(commandText)
        {
            Connection = connection;
        }

        public override string CommandText { get { return Inner.CommandText; } set { Inner.CommandText = value; } }

        public override int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }

        public override CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }

        public override UpdateRowSource UpdatedRowSource { get { return Inner.UpdatedRowSource; } set { Inner.UpdatedRowSource = value; } }

        public override bool DesignTimeVisible { get; set; }

        public new MySqlConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; Inner.Connection = value == null ? null : value.Inner; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_connection; }
            set { Connection = (MySqlConnection)value; }
        }

        public new MySqlParameterCollection Parameters { get { return m_parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return m_parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return m_transaction; }
            set { m_transaction = (MySqlTransaction)value; Inner.Transaction = m_transaction == null ? null : m_transaction.Inner; }
        }

        public override void Cancel()
        {
            Inner.Cancel();
        }

        public override void Prepare()
        {
            Prepare(delegate { Inner.Prepare(); return null; });
        }

        protected override DbParameter CreateDbParameter()
        {
            return new MySqlParameter();
        }

        public override int ExecuteNonQuery()
        {
            return (int)Prepare(delegate { return Inner.ExecuteNonQuery(); });
        }

        public override object ExecuteScalar()
        {
            return Prepare(delegate { return Inner.ExecuteScalar(); });
        }

        public new MySqlDataReader ExecuteReader()
        {
            return (MySqlDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new MySqlDataReader((M.MySqlDataReader)Prepare(delegate { return Inner.ExecuteReader(behavior); }));
        }

        /// <summary>
        /// Puts the driver's parameters in step with this command's, then runs the call.
        /// </summary>
        private object Prepare(System.Func<object> call)
        {
            Inner.Parameters.Clear();
            foreach (MySqlParameter parameter in m_parameters)
                Inner.Parameters.Add(parameter.Inner);
            return MySqlException.Run(call);
        }
    }
}
