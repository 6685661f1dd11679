/*
 * Adapts an AseCommand to the DbCommand base class so callers can run Sybase queries through the
 * common ADO.NET interface. Only command text, timeout, type, parameter creation, scalar
 * execution, cancellation and reading are passed through. Reading hands the wrapped command to
 * SybaseDataReaderWrapper, which executes it. ExecuteNonQuery, Prepare, the connection,
 * transaction, parameter collection, DesignTimeVisible and UpdatedRowSource throw
 * NotSupportedException.
 */
using System.Data;
using System.Data.Common;
using Sybase.Data.AseClient;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseCommandWrapper : DbCommand
    {
        AseCommand m_command;

        AseConnection m_connection;

        /// <summary>
        /// The command is bound to the given connection here; the connection cannot be read or
        /// replaced later through DbConnection.
        /// </summary>
        public SybaseCommandWrapper(string commandText, AseConnection connection)
        {
            m_connection = connection;
            m_command = new AseCommand(commandText, m_connection);
        }

        /// <summary>
        /// The behavior flags are not passed on. The reader wrapper executes the command with its
        /// default behavior as soon as it is constructed, so the connection must be open by then.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SybaseDataReaderWrapper aseReader = new SybaseDataReaderWrapper(m_command as AseCommand);
            return aseReader;
        }

        public override void Cancel()
        {
            m_command.Cancel();
        }

        public override string CommandText
        {
            get
            {
                return m_command.CommandText;
            }
            set
            {
                m_command.CommandText = value;
            }
        }

        public override int CommandTimeout
        {
            get
            {
                return m_command.CommandTimeout;
            }
            set
            {
                m_command.CommandTimeout = value;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return m_command.CommandType;
            }
            set
            {
                m_command.CommandType = value;
            }
        }

        protected override DbParameter CreateDbParameter()
        {
            return m_command.CreateParameter();
        }

        protected override DbConnection DbConnection
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Throws, so parameters cannot be reached through the wrapper's collection.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get { throw new System.NotSupportedException(); }
        }

        protected override DbTransaction DbTransaction
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public override bool DesignTimeVisible
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Statements that return no rows cannot run through this wrapper; ExecuteScalar and the
        /// reader are the ways to execute.
        /// </summary>
        public override int ExecuteNonQuery()
        {
            throw new System.NotSupportedException();
        }

        public override object ExecuteScalar()
        {
            return m_command.ExecuteScalar();
        }

        public override void Prepare()
        {
            throw new System.NotSupportedException();
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
