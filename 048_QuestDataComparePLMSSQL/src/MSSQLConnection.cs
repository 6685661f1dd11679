/*
 * Builds a SqlClient connection string from the inherited settings, opens the connection and
 * records whether the server is Azure SQL Database. The query and command methods all go through
 * connectIfNeeded, so whichever runs first opens the connection if it is not already open. Queries
 * fill a DataTable through SqlDataAdapter, and every command gets the inherited CommandTimeout.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLMSSQL
{
    /// <summary>
    /// Connection to SQL Server or Azure SQL Database (System.Data.SqlClient), on the database of
    /// the parameters.
    /// </summary>
    public class MSSQLConnection : BaseConnection
    {
        /// <summary>
        /// Azure SQL Database (engine edition 5), whose catalog lacks file groups and some options
        /// </summary>
        public bool IsAzure { get; private set; }

        public override void Connect()
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            // SqlClient takes a port after a comma, so server "db01" with port "1433" becomes
            // "db01,1433"; an empty port keeps the default.
            csb.DataSource = string.IsNullOrEmpty(Port) ? DataSource : DataSource + "," + Port;
            // An empty catalog lets SQL Server use the login's default database.
            csb.InitialCatalog = CurrentDB ?? string.Empty;
            csb.IntegratedSecurity = WinAuth;
            // User and password are set only for SQL authentication; with integrated security the
            // process identity is used.
            if (!WinAuth)
            {
                csb.UserID = Login;
                csb.Password = Password;
            }
            csb.ConnectTimeout = Timeout;
            m_idbConnection = new SqlConnection(csb.ConnectionString);
            m_idbConnection.Open();
            SupportTransactions = true;
            IsAzure = Convert.ToInt32(ExecuteQuery("SELECT SERVERPROPERTY('EngineEdition')").Rows[0][0]) == 5;
        }

        private SqlConnection connectIfNeeded()
        {
            if (!Connected)
                Connect();
            return (SqlConnection)m_idbConnection;
        }

        public override DataTable ExecuteQuery(string cmdText, SortedList slParameters)
        {
            SqlCommand command = new SqlCommand(cmdText, connectIfNeeded());
            command.CommandTimeout = CommandTimeout;
            if (slParameters != null)
                foreach (DictionaryEntry parameter in slParameters)
                    command.Parameters.AddWithValue((string)parameter.Key, parameter.Value ?? DBNull.Value);
            DataTable result = new DataTable();
            new SqlDataAdapter(command).Fill(result);
            return result;
        }

        public override void ExecuteNonQuery(string cmdText, IDbTransaction tran)
        {
            // A null transaction runs the statement outside any transaction.
            SqlCommand command = new SqlCommand(cmdText, connectIfNeeded(), (SqlTransaction)tran);
            command.CommandTimeout = CommandTimeout;
            command.ExecuteNonQuery();
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            SqlCommand command = new SqlCommand(query, connectIfNeeded());
            command.CommandTimeout = CommandTimeout;
            return command;
        }

        /// <summary>
        /// Returns every database name on the server in name order, or an empty array when there
        /// are none; the cast requires the name column to come back as a string.
        /// </summary>
        public override string[] GetDBsList()
        {
            DataTable databases = ExecuteQuery("SELECT name FROM sys.databases ORDER BY name");
            string[] result = new string[databases.Rows.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (string)databases.Rows[i][0];
            return result;
        }
    }
}
