/*
 * Opens and uses an Oracle connection: Connect builds the connection string from the parameters,
 * opens it, and reads the server version and whether the session holds a catalog role. Every query
 * and command goes through connectIfNeeded, so the first call opens the connection. Queries fill a
 * DataTable through a data adapter.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using Quest.DataCompare.PL;
using Client = System.Data.OracleClient;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Connection to an Oracle database through the Oracle client (System.Data.OracleClient over
    /// OCI): by TNS alias (DataSource), or directly to host, port and SID (CurrentSchema).
    /// </summary>
    public class OracleConnection : BaseConnection
    {
        /// <summary>
        /// The server's version, e.g. "19.0.0.0.0"
        /// </summary>
        public string OraVersion { get; private set; }

        /// <summary>
        /// The user may read the DBA_ catalog views
        /// </summary>
        public bool IsDBA { get; private set; }

        public override void Connect()
        {
            // Closes any current connection first, so calling Connect again replaces it.
            Disconnect();
            OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder();
            csb.DataSource = Parameters.ConnectByDBAlias ? DataSource
                : string.Format("(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))(CONNECT_DATA=(SID={2})))", DataSource, Port, CurrentSchema);
            // With WinAuth the client logs in with the operating-system identity, and no user or
            // password goes into the string.
            csb.IntegratedSecurity = WinAuth;
            if (!WinAuth)
            {
                csb.UserID = Login;
                csb.Password = Password;
            }
            m_idbConnection = new Client.OracleConnection(csb.ConnectionString);
            m_idbConnection.Open();
            SupportTransactions = true;
            // Both reads run right after Open through ExecuteQuery; each takes Rows[0][0], so a
            // query returning no row throws and Connect fails with the connection already open.
            OraVersion = (string)ExecuteQuery("SELECT version FROM product_component_version WHERE product LIKE 'Oracle%' AND ROWNUM = 1").Rows[0][0];
            // Counts the session's active roles among DBA and SELECT_CATALOG_ROLE; one or two
            // matches both give true.
            IsDBA = Convert.ToInt32(ExecuteQuery("SELECT COUNT(*) FROM session_roles WHERE role IN ('DBA', 'SELECT_CATALOG_ROLE')").Rows[0][0]) > 0;
        }

        private Client.OracleConnection connectIfNeeded()
        {
            if (!Connected)
                Connect();
            return (Client.OracleConnection)m_idbConnection;
        }

        public override DataTable ExecuteQuery(string cmdText, SortedList slParameters)
        {
            OracleCommand command = new OracleCommand(cmdText, connectIfNeeded());
            // Each SortedList key must be a string; it is used as the parameter name, with the
            // entry's value bound to it.
            if (slParameters != null)
                foreach (DictionaryEntry parameter in slParameters)
                    command.Parameters.AddWithValue((string)parameter.Key, parameter.Value);
            DataTable result = new DataTable();
            new OracleDataAdapter(command).Fill(result);
            return result;
        }

        public override void ExecuteNonQuery(string cmdText, IDbTransaction tran)
        {
            // tran must be an OracleTransaction or null.
            new OracleCommand(cmdText, connectIfNeeded(), (OracleTransaction)tran).ExecuteNonQuery();
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            return new OracleCommand(query, connectIfNeeded());
        }

        public override string[] GetDBsList()
        {
            // Oracle users stand in for databases here, returned sorted by name.
            DataTable users = ExecuteQuery("SELECT username FROM all_users ORDER BY username");
            string[] result = new string[users.Rows.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (string)users.Rows[i][0];
            return result;
        }
    }
}
