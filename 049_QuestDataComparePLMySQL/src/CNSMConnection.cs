/*
 * Opens and uses a MySQL connection through MySql.Data, built from the base connection parameters.
 * Every query path goes through connectIfNeeded, which connects lazily on first use and fails with
 * a resource message if the connection still is not up; GetDBsList reads the server's database
 * names through ExecuteQuery.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// Connection to a MySQL server (through MySql.Data), on the database of the parameters.
    /// </summary>
    public class CNSMConnection : BaseConnection
    {
        public override void Connect()
        {
            MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder();
            csb.Server = DataSource;
            if (!string.IsNullOrEmpty(Port))
                csb.Port = uint.Parse(Port);
            csb.UserID = Login;
            csb.Password = Password;
            // Without a current database the session opens with no default database selected.
            if (!string.IsNullOrEmpty(CurrentDB))
                csb.Database = CurrentDB;
            csb.ConnectionTimeout = (uint)Timeout;
            // Zero dates read as DateTime.MinValue rather than failing the read.
            csb.ConvertZeroDateTime = true;
            m_idbConnection = new MySqlConnection(csb.ConnectionString);
            m_idbConnection.Open();
            SupportTransactions = true;
        }

        private MySqlConnection connectIfNeeded()
        {
            if (!Connected)
            {
                Connect();
                // Connect can return without the base class reporting Connected; that case becomes
                // an ApplicationException here.
                if (!Connected)
                    throw new ApplicationException(ResStrHelper.GetResString("Exc_CanNotConnect"));
            }
            return (MySqlConnection)m_idbConnection;
        }

        public override DataTable ExecuteQuery(string cmdText, SortedList slParameters)
        {
            MySqlCommand command = new MySqlCommand(cmdText, connectIfNeeded());
            command.CommandTimeout = CommandTimeout;
            // Parameters bind by their key names, which must match the parameter markers in
            // cmdText; a null list runs the text unparameterized.
            if (slParameters != null)
                foreach (DictionaryEntry parameter in slParameters)
                    command.Parameters.AddWithValue((string)parameter.Key, parameter.Value);
            DataTable result = new DataTable();
            new MySqlDataAdapter(command).Fill(result);
            return result;
        }

        public override void ExecuteNonQuery(string cmdText, IDbTransaction tran)
        {
            // A null tran casts to null, so the command runs outside any transaction.
            MySqlCommand command = new MySqlCommand(cmdText, connectIfNeeded(), (MySqlTransaction)tran);
            command.CommandTimeout = CommandTimeout;
            command.ExecuteNonQuery();
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            MySqlCommand command = new MySqlCommand(query, connectIfNeeded());
            command.CommandTimeout = CommandTimeout;
            return command;
        }

        public override string[] GetDBsList()
        {
            DataTable databases = ExecuteQuery("SHOW DATABASES");
            string[] result = new string[databases.Rows.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (string)databases.Rows[i][0];
            return result;
        }
    }
}
