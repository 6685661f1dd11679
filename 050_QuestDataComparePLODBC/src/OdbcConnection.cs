/*
 * Wraps an ODBC data source behind the shared connection model with two links on the same
 * connection string: a driver-manager handle, used to read the catalog and driver information, and
 * a System.Data.Odbc connection that runs queries and statements. Connect opens the native one
 * first, so a rejected login fails there with the driver's diagnostic before the managed one is
 * tried. Catalog properties and query methods connect lazily when nothing is open yet, and
 * Disconnect closes both links.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using Quest.DataCompare.PL;
using Quest.DataCompare.PLODBC.OdbcInterop;

namespace Quest.DataCompare.PLODBC
{
    /// <summary>
    /// Connection to an ODBC data source: data goes through System.Data.Odbc, the catalog through
    /// the driver manager's own calls on ConnectionHandle.
    /// </summary>
    public class OdbcConnection : BaseConnection
    {
        private OdbcHandle m_environmentHandle;
        private OdbcHandle m_connectionHandle;
        private OdbcInfo m_info;

        /// <summary>
        /// The catalog is read through these; they connect when not connected yet.
        /// </summary>
        public OdbcHandle ConnectionHandle
        {
            get { connectIfNeeded(); return m_connectionHandle; }
        }

        public OdbcInfo DbmsInfo
        {
            get { connectIfNeeded(); return m_info; }
        }

        public OdbcInfo DriverInfo
        {
            get { return DbmsInfo; }
        }

        public bool HasCatalogSupport
        {
            // The driver reports SQL_CATALOG_NAME as the text Y or N; anything but Y is read as no
            // catalog support.
            get { return DbmsInfo.CatalogName == "Y"; }
        }

        /// <summary>
        /// Access (.mdb/.accdb) through the Jet or ACE driver
        /// </summary>
        public bool IsJetEngineConnection
        {
            // The whole DBMS name must be ACCESS, in any case.
            get { return DbmsInfo.DBMSName.Equals("ACCESS", StringComparison.OrdinalIgnoreCase); }
        }

        public bool IsRecital
        {
            get { return DbmsInfo.DBMSName.IndexOf("Recital", StringComparison.OrdinalIgnoreCase) >= 0; }
        }

        /// <summary>
        /// DataSource names a DSN; or, when CurrentSchema holds the connection's other settings, a
        /// driver.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                // A non-empty CurrentSchema is parsed as a connection string and then extended;
                // with DataSource Sales and no CurrentSchema, the result names the DSN Sales, with
                // UID, PWD and DATABASE added only for the parameters that are set.
                OdbcConnectionStringBuilder csb = new OdbcConnectionStringBuilder(CurrentSchema ?? string.Empty);
                if (string.IsNullOrEmpty(CurrentSchema))
                    csb.Dsn = DataSource;
                else
                    csb.Driver = DataSource;
                if (!string.IsNullOrEmpty(Login))
                    csb["UID"] = Login;
                if (!string.IsNullOrEmpty(Password))
                    csb["PWD"] = Password;
                if (!string.IsNullOrEmpty(CurrentDB))
                    csb["DATABASE"] = CurrentDB;
                return csb.ConnectionString;
            }
        }

        public override void Connect()
        {
            string connectionString = ConnectionString;
            // The environment handle comes back through the out parameter and must outlive the
            // connection handle.
            m_connectionHandle = OdbcAPIManager.Connect(connectionString, out m_environmentHandle);
            m_info = new OdbcInfo(m_connectionHandle);
            m_idbConnection = new System.Data.Odbc.OdbcConnection(connectionString);
            m_idbConnection.Open();
            SupportTransactions = true;
        }

        public override void Disconnect()
        {
            // The connection handle is freed before the environment it was allocated from, as ODBC
            // requires.
            base.Disconnect();
            if (m_connectionHandle != null)
            {
                m_connectionHandle.Dispose();
                m_environmentHandle.Dispose();
                m_connectionHandle = null;
            }
        }

        private System.Data.Odbc.OdbcConnection connectIfNeeded()
        {
            if (!Connected)
                Connect();
            return (System.Data.Odbc.OdbcConnection)m_idbConnection;
        }

        public override DataTable ExecuteQuery(string cmdText, SortedList slParameters)
        {
            OdbcCommand command = new OdbcCommand(cmdText, connectIfNeeded());
            command.CommandTimeout = CommandTimeout;
            // System.Data.Odbc binds parameters by position to ? markers, so they bind in the
            // SortedList's sorted key order, not by name.
            if (slParameters != null)
                foreach (DictionaryEntry parameter in slParameters)
                    command.Parameters.AddWithValue((string)parameter.Key, parameter.Value);
            DataTable result = new DataTable();
            new OdbcDataAdapter(command).Fill(result);
            return result;
        }

        public override void ExecuteNonQuery(string cmdText, IDbTransaction tran)
        {
            // A null tran casts to null and the command runs with no transaction attached.
            OdbcCommand command = new OdbcCommand(cmdText, connectIfNeeded(), (OdbcTransaction)tran);
            command.CommandTimeout = CommandTimeout;
            command.ExecuteNonQuery();
        }

        public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            OdbcCommand command = new OdbcCommand(query, connectIfNeeded());
            command.CommandTimeout = CommandTimeout;
            return command;
        }
    }
}
