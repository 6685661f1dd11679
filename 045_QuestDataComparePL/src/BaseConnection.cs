/*
 * Abstract base for a database connection that keeps a ConnectParams object and a provider
 * IDbConnection, and exposes the parameters as read-only properties. Derived classes supply
 * Connect, query execution and command building. The base supplies teardown, a
 * connect-then-disconnect test, and cloning. SetConnectionOptions disconnects before it swaps
 * parameters, so a live connection never outlasts the parameters it was opened with. Clone builds
 * a fresh instance of the runtime type and gives it the same ConnectParams reference, but not this
 * instance's connection object.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Quest.DataCompare.PL
{
    public abstract class BaseConnection : System.ICloneable
    {
        /// <summary>
        /// Provider connection; null until a derived Connect assigns it, and null again after
        /// Disconnect.
        /// </summary>
        protected IDbConnection m_idbConnection;
        /// <summary>
        /// Source for every parameter accessor below; Clone shares this same object by reference
        /// with the copy.
        /// </summary>
        protected ConnectParams m_ConnectionOptions;
        protected string m_sInfoMsg;


        public ConnectParams Parameters { get { return m_ConnectionOptions; } }

        public IDbConnection Connection { get { return m_idbConnection; } }
        /// <summary>
        /// A connection object that exists but is not Open counts as not connected.
        /// </summary>
        public virtual bool Connected { get { return m_idbConnection != null && m_idbConnection.State == ConnectionState.Open; } }

        public bool SupportTransactions { get; set; }

        public string DataSource
        {
            get { return m_ConnectionOptions.DataSource; }
        }

        public string Login
        {
            get { return m_ConnectionOptions.Login; }
        }
        public string Password
        {
            get { return m_ConnectionOptions.Password; }
        }
        public string CurrentDB
        {
            get { return m_ConnectionOptions.CurrentDB; }
        }
        public string CurrentSchema
        {
            get { return m_ConnectionOptions.CurrentSchema; }
        }
        public bool WinAuth
        {
            get { return m_ConnectionOptions.WinAuth; }
        }
        public string Protocol
        {
            get { return m_ConnectionOptions.Protocol; }
        }
        public string Port
        {
            get { return m_ConnectionOptions.Port; }
        }
        public int Timeout
        {
            // Comes from the application-wide settings, not from the stored parameters.
            get { return Toad.Util.Global.Settings.ConnectionTimeout; }
        }
        public int CommandTimeout
        {
            get {
                // Global settings win when present; only without them does the per-connection
                // TimeOut from the parameters apply.
                if (Toad.Util.Global.Settings != null)
                    return Toad.Util.Global.Settings.CommandTimeout;
                return m_ConnectionOptions.TimeOut;
            }
        }
        
        public string Security
        {
            get { return m_ConnectionOptions.Security; }
        }

        #region Methods
        public void SetConnectionOptions(ConnectParams connectionOptions)
        {
            // Closes any connection opened with the old parameters; callers must call Connect
            // again afterwards.
            this.Disconnect();
            m_ConnectionOptions = connectionOptions;
        }

        public virtual void ChangeDatabase(string Database)
        {
            // The name is stored in the parameters even with no connection; the live switch
            // happens only when a connection object exists and the name is neither null nor empty.
            m_ConnectionOptions.CurrentDB = Database;
            if (m_idbConnection != null && m_ConnectionOptions.CurrentDB != null && m_ConnectionOptions.CurrentDB != string.Empty)
            {
                m_idbConnection.ChangeDatabase(m_ConnectionOptions.CurrentDB);
            }
        }

        /// <summary>
        /// Does nothing here; derived classes create and open m_idbConnection.
        /// </summary>
        public virtual void Connect()
        {
        }


        public virtual void Disconnect()
        {
            if (m_idbConnection != null)
            {
                // Close comes before Dispose, and the field is nulled either way, so Connected
                // then reports false and a repeated call does nothing more.
                m_idbConnection.Close();
                m_idbConnection.Dispose();
            }
            m_idbConnection = null;
        }

        /// <summary>
        /// Returns true with an empty message if Connect completes, or false with the exception
        /// text otherwise; the finally block disconnects in both cases, so even a previously
        /// connected instance ends disconnected.
        /// </summary>
        public virtual bool TestConnection(out string Message)
        {
            Message = string.Empty;
            try
            {
                this.Connect();
            }
            catch (Exception e)
            {
                Message = e.Message;
                return false;
            }
            finally
            {
                this.Disconnect();
            }
            return true;
        }

        public virtual DataTable ExecuteQuery(string cmdText)
        {
            return ExecuteQuery(cmdText, null);
        }

        /// <summary>
        /// The base returns null; derived classes run the query with the optional parameters.
        /// </summary>
        public virtual DataTable ExecuteQuery(string cmdText, System.Collections.SortedList slParameters)
        {
            return null;
        }

        public void ExecuteNonQuery(string cmdText)
        {
            // Runs without a transaction by passing null.
            ExecuteNonQuery(cmdText, null);
        }

        public virtual void ExecuteNonQuery(string cmdText, IDbTransaction tran)
        {
        }


        public virtual System.Collections.ArrayList GetList(Enumerators.SQLObject type)
        {
            // Singular and plural kinds map to the same list method, and the result is wrapped in
            // a new ArrayList; any other kind gives an empty list.
            switch (type)
            {
                case Enumerators.SQLObject.Database:
                case Enumerators.SQLObject.Databases:
                    return new System.Collections.ArrayList(GetDBsList());
                case Enumerators.SQLObject.Schema:
                case Enumerators.SQLObject.Schemas:
                    return new System.Collections.ArrayList(GetSchemasList());

            }
            return new System.Collections.ArrayList();
        }

        public virtual string[] GetDBsList()
        {
            System.Collections.ArrayList dbList = GetList(Enumerators.SQLObject.Database);
            if (dbList != null)
            {
                // Each element is turned into its ToString text; a null list yields an empty
                // array.
                string[] arr = new string[dbList.Count];
                for (int i = 0; i < dbList.Count; i++)
                {
                    arr[i] = dbList[i].ToString();
                }
                return arr;
            }
            return new string[0];
        }

        public virtual string[] GetSchemasList()
        {
            System.Collections.ArrayList dbList = GetList(Enumerators.SQLObject.Schema);
            if (dbList != null)
            {
                string[] arr = new string[dbList.Count];
                for (int i = 0; i < dbList.Count; i++)
                {
                    arr[i] = dbList[i].ToString();
                }
                return arr;
            }
            return new string[0];
        }

        public virtual SortedList<string, string> GetTNSList()
        {
            return new SortedList<string, string>()
            {
                { "Key0", "Value0" },
                { "Key1", "Value1" },
            }
            ;
        }

        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            Type t = this.GetType();
            // The runtime type needs a public parameterless constructor; otherwise cinfo is null
            // and the Invoke call fails.
            System.Reflection.ConstructorInfo cinfo = t.GetConstructor(Type.EmptyTypes);
            BaseConnection conn = (BaseConnection)cinfo.Invoke(null);
            // Goes through SetConnectionOptions, so the new instance also runs Disconnect before
            // taking the shared parameters.
            conn.SetConnectionOptions(m_ConnectionOptions);
            return conn;
        }

        #endregion

        public virtual System.Data.Common.DbCommand CreateDbCommand(string query,ObjectWithColumns obj)
        {
            // The base returns null; derived classes build a provider command for the query and
            // object.
            return null;
        }
    }
}
