/*
 * Opens and uses a Sybase ASE connection: CreateConnection builds the connection string from the
 * parameters and Connect opens it. Each query or command first reopens the connection when it is
 * missing or not open. Queries read all rows into a DataTable, and the database list holds only
 * the configured database.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Quest.DataCompare.PL;
using Sybase.Data.AseClient;

namespace Quest.DataCompare.PLSybase
{
    /// <summary>
    /// Connection to a Sybase ASE server, on the database of the parameters.
    /// </summary>
    public class SybaseAseConnection : BaseConnection
    {
        internal AseConnection CreateConnection()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Data Source=").Append(Parameters.DataSource).Append(";");
            sb.Append("Port=").Append(Parameters.Port).Append(";");
            sb.Append("Database=").Append(Parameters.CurrentDB).Append(";");
            sb.Append("UID=").Append(Parameters.Login).Append(";");
            sb.Append("PWD=").Append(Parameters.Password).Append(";");
            // CharSet is added only when set; otherwise the string has no CharSet key.
            if (!string.IsNullOrEmpty(Parameters.CharSet))
                sb.Append("CharSet=").Append(Parameters.CharSet).Append(";");
            return new AseConnection(sb.ToString());
        }

        public override void Connect()
        {
            // Drops any current connection first, so calling Connect again replaces it.
            Disconnect();
            m_idbConnection = CreateConnection();
            m_idbConnection.Open();
            SupportTransactions = true;
        }

        private void connectIfNeeded()
        {
            // Reconnects when there is no connection yet or its state is anything but Open, such
            // as closed or broken.
            if (m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
                Connect();
        }

        public override string[] GetDBsList()
        {
            return new string[] { Parameters.CurrentDB };
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            // Uses the current connection as it is, without connectIfNeeded, so a connection must
            // already be open when the command runs.
            SybaseCommandWrapper cmd = new SybaseCommandWrapper(query, (AseConnection)m_idbConnection);
            cmd.CommandTimeout = CommandTimeout;
            return cmd;
        }

        public override void ExecuteNonQuery(string sCommand, IDbTransaction tran)
        {
            connectIfNeeded();
            AseCommand c = new AseCommand(sCommand, (AseConnection)m_idbConnection);
            // tran must be a DbTransaction or null; the timeout comes from CommandTimeout, as it
            // does for queries.
            c.Transaction = (DbTransaction)tran;
            c.CommandTimeout = CommandTimeout;
            c.ExecuteNonQuery();
        }

        public override DataTable ExecuteQuery(string sQuery, SortedList slParameters)
        {
            connectIfNeeded();
            AseCommand command = new AseCommand(sQuery, (AseConnection)m_idbConnection);
            command.CommandTimeout = CommandTimeout;
            DataTable table = new DataTable();
            // The reader is disposed once Load has taken every row.
            using (DbDataReader reader = command.ExecuteReader())
                table.Load(reader);
            return table;
        }
    }
}
