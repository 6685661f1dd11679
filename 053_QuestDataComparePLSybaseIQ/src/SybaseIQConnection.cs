/*
 * Opens and uses SQL Anywhere provider connections for the Sybase IQ plug-in. Connect drops any
 * current connection and opens a new one from a connection string built out of Parameters.
 * ExecuteNonQuery and ExecuteQuery reconnect when the connection is missing or not open, then run
 * their SQL with CommandTimeout applied. GetDBsList reports only the configured database.
 * IsSQLAnywhere, read from the connection options, decides whether pooling is turned off.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Quest.DataCompare.PL;
using iAnywhere.Data.SQLAnywhere;

namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQConnection : BaseConnection
    {
        /// <summary>
        /// returns list of all available databases on the server we are connected to
        /// </summary>
        /// <returns></returns>
        public override string[] GetDBsList()
        {
            // No query is sent; the only database offered is Parameters.CurrentDB.
            return new string[] { Parameters.CurrentDB };
        }

        /// <summary>
        /// Returns true if it's a SQL Anywhere server
        /// </summary>
        public bool IsSQLAnywhere
        {
            get
            {
                // False when connection options have not been set yet.
                return m_ConnectionOptions != null
                    && m_ConnectionOptions.ServerType == Quest.DataCompare.PL.Enumerators.ServerType.SybaseAnywhere;
            }
        }

        internal SAConnection CreateConnection()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();            
            // BroadcastOption picks the LINKS clause. ALL gives only the engine name, DIRECT adds
            // HOST=DataSource, and NONE adds HOST=DataSource:Port. For example, Engine "e1",
            // DataSource "h" and Port 1234 with NONE give
            // "ENG=e1;LINKS=TCPIP(DOBROADCAST=NONE;HOST=h:1234;);". Any other option writes no ENG
            // or LINKS part at all.
            if (Parameters.BroadcastOption.Equals("ALL", StringComparison.InvariantCultureIgnoreCase))
            {
                sb.AppendFormat("ENG={0};LINKS=TCPIP(DOBROADCAST=ALL;);", Parameters.Engine);    
            }
            else if (Parameters.BroadcastOption.Equals("DIRECT", StringComparison.InvariantCultureIgnoreCase))
            {
                sb.AppendFormat("ENG={0};LINKS=TCPIP(DOBROADCAST=DIRECT;HOST={1};);", Parameters.Engine, Parameters.DataSource);    
            }
            else if (Parameters.BroadcastOption.Equals("NONE", StringComparison.InvariantCultureIgnoreCase))
            {
                sb.AppendFormat("ENG={0};LINKS=TCPIP(DOBROADCAST=NONE;HOST={1}:{2};);", Parameters.Engine, Parameters.DataSource, Parameters.Port);    
            }           
            sb.Append("UID=").Append(Parameters.Login).Append(";");
            sb.Append("PWD=").Append(Parameters.Password).Append(";");
            sb.Append("DBN=").Append(Parameters.CurrentDB).Append(";");
            // ASTART=NO stops the client from auto-starting a database engine, so a missing server
            // makes Open fail.
            sb.Append("ASTART=NO;");
			// Pooling is disabled for every server type except SQL Anywhere.
			if (!IsSQLAnywhere) {
                sb.Append("pooling=false;");
            }
            return new SAConnection(sb.ToString());            
        }

        public override void Connect()
        {
            // Any existing connection is closed first, so reconnecting replaces it instead of
            // leaving two open.
            Disconnect();
            m_idbConnection = CreateConnection();
            m_idbConnection.Open();
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            // m_idbConnection must be an SAConnection, as created by Connect, or the cast throws.
            SybaseCommandWrapper cmd = new SybaseCommandWrapper(query, (SAConnection)m_idbConnection);
            cmd.CommandTimeout = CommandTimeout;
            return cmd;
        }

        public override void ExecuteNonQuery(string sCommand, IDbTransaction tran)
        {
            // If Connect leaves the connection in any state other than Open, "Not Connected" is
            // thrown. An exception from Connect itself propagates to the caller.
            if (m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
            {
                Connect();
                if (m_idbConnection != null && m_idbConnection.State != ConnectionState.Open)
                {
                    throw new ApplicationException("Not Connected");
                }
            }
            //this is a very simple routine. 
            //all the real work happens in the command object. (might be better to move it back here for code clarity?
            sCommand = sCommand.Replace("\r\n", "\n");
            // Line breaks have already been reduced to LF. tran may be null; otherwise it must be
            // an SATransaction.
            SACommand c = new SACommand(sCommand, (SAConnection)m_idbConnection, (SATransaction)tran);
            c.CommandTimeout = CommandTimeout;
            c.ExecuteNonQuery();
        }

        public override DataTable ExecuteQuery(string sQuery, SortedList slParameters)
        {
            if (m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
            {
                Connect();
                if (m_idbConnection != null && m_idbConnection.State != ConnectionState.Open)
                {
                    throw new ApplicationException("Not Connected");
                }
            }
            //this is a very simple routine. 
            //all the real work happens in the command object. (might be better to move it back here for code clarity?

            SACommand oCommand = new SACommand(sQuery, (SAConnection)m_idbConnection);
            oCommand.CommandTimeout = CommandTimeout;

            // Entries with a null key are skipped. Parameters are added in the sorted order of
            // their names.
            if (slParameters != null)
            {
                for (int i = 0; i < slParameters.Count; i++)
                {
                    if ((string)slParameters.GetKey(i) != null)
                    {
                        oCommand.Parameters.Add((string)slParameters.GetKey(i), slParameters.GetByIndex(i));
                    }
                }
            }

            SADataAdapter oAdapter = new SADataAdapter(oCommand);
            DataTable oTable = new DataTable();
            // Fill loads the whole result set into memory. With no rows the table still carries
            // the result columns.
            oAdapter.Fill(oTable);

            return oTable;
        }
    }
}
