/*
 * Base class for a database server connection. It holds a BaseConnection and a lazily created
 * current Database, which subclasses supply through newDbObject. It also produces the script
 * fragments that go around a synchronization script. SelectedDatabase and SchemaList are built on
 * first access, and ClearData drops them so the next access builds them again. Subclasses fill in
 * quoting, the server type, the database-concept flag, and optionally transaction statements,
 * script lines and comparison hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Progress;
using Quest.Toad.Controls;

namespace Quest.DataCompare.PL
{
    public abstract class Server : DatabaseEntity
    {
        /// <summary>
        /// Caption formats are looked up once from the resources, when the type is first used.
        /// </summary>
        public static readonly string ScriptCaption_1 = ResStrHelper.GetResString("PL_TAPLRoot_ScriptCaption_1");
        public static readonly string ScriptCaption_2 = ResStrHelper.GetResString("PL_TAPLRoot_ScriptCaption_2");
        public static readonly string ScriptCaption_3 = ResStrHelper.GetResString("PL_TAPLRoot_ScriptCaption_3");
        public static readonly string ScriptCaption_3_DB2 = ResStrHelper.GetResString("PL_TAPLRoot_ScriptCaption_3_DB2");
        public static readonly string PL_in = ResStrHelper.GetResString("PL_in");
        public static readonly string PL_on = ResStrHelper.GetResString("PL_on");

        protected Database m_Database;

        protected bool m_NeedUpdate = true;

        protected BaseConnection m_ioConnection;

        protected ServerVersion m_iVersion;

        /// <summary>
        /// Cached schema list. It is null until first read and is reset by ClearData.
        /// </summary>
        protected IList<Database> m_schemaList;

        protected object[] m_extraParameters;

        public Server()
        {
            m_iVersion = new ServerVersion();
            // The server is its own owning server in the inherited m_server field.
            m_server = this;
        }

        /// <summary>
        /// need to be overriden for qutting quotes
        /// </summary>
        public abstract string Quote(string name);

        public override BaseConnection Connection
        {
            get { return m_ioConnection; }
            set { m_ioConnection = value; }
        }

        /// <summary>
        /// Both caches become null, so SelectedDatabase and SchemaList are rebuilt from the
        /// connection's current database on next use.
        /// </summary>
        public virtual void ClearData()
        {
            if (m_schemaList != null)
            {
                m_schemaList.Clear();
                m_schemaList = null;
            }

            m_Database = null;
        }

        /// <summary>
        /// Factory for the dialect's Database type. CreateDatabaseObject calls it whenever
        /// SelectedDatabase needs to be created.
        /// </summary>
        protected abstract Database newDbObject();

        /// <summary>
        /// Sets the progress caption, then fills the current database, creating it first if needed,
        /// with the given objects.
        /// </summary>
        public void FillData(ICommandProgress iProgress, List<DatabaseObject> ObjectList)
        {
            iProgress.SetCaption(ResStrHelper.GetResString("Loader_CallBack_Init"));
            this.SelectedDatabase.Fill(iProgress, ObjectList);
        }

        public abstract ServerType ServerType { get; }

        public static Image GetServerIcon(ServerType Type)
        {
            ServerInfoAttribute attr = Factory.GetServerInfo(Type);
            // A negative icon index means no icon, so the result is null.
            if (attr.IconIndex < 0) return null;
            return GlobalComponent.Instance.ImageList.Images[attr.IconIndex];
        }

        public static string GetServerTitle(ServerType Type)
        {
            ServerInfoAttribute attr = Factory.GetServerInfo(Type);
            return attr.Title;
        }

        /// <summary>
        /// For example, data source "srv" and database "sales" give "srv . sales  [title]", where
        /// the title depends on the server type.
        /// </summary>
        public virtual string DisplayText
        {
            get
            {
                return this.Connection.Parameters.DataSource + " . " +
                       this.Connection.Parameters.CurrentDB + "  [" + Server.GetServerTitle(this.ServerType) + "]";
            }
        }

        /// <summary>
        ///   Un paramètre supplémentaire spécifique au DBMS.
        /// </summary>
        public object[] ExtraParameters
        {
            get{ return m_extraParameters; }
            set
            {
                m_extraParameters = value;
            }
        }

        public virtual void CopyExtraParametersFrom(Server server)
        {
            if (server == null)
            {
                return;
            }
            // The array reference is shared with the other server, not copied.
            this.ExtraParameters = server.ExtraParameters;
        }

        public override ServerVersion ServerVersion
        {
            get
            {
                // Recreated when someone has set it to null, so the getter never returns null.
                if (m_iVersion == null) m_iVersion = new ServerVersion();
                return m_iVersion;
            }

            set
            {
                m_iVersion = value;
            }
        }

        /// <summary>
        /// Called before Comparison, use it for making temporary changes in the database
        /// </summary>
        public virtual void OnComparisonStarted()
        {
        }
        /// <summary>
        /// Called after Comparison
        /// </summary>
        public virtual void OnComparisonFinished()
        {
        }

        public abstract bool HasDatabaseConcept { get; }

        public virtual string ScriptHeader(string SourceServerName, SynchOptions SyncOptions, string TargetDB, string SourceDB, bool isUsedByGenerateDataScript)
        {
            const string startCommentNewString = @"/*";
            const string endCommentNewString = @"*/";
            StringBuilder scriptHeaderString = new StringBuilder(startCommentNewString + Environment.NewLine +
                                                     String.Format(ScriptCaption_1, DateTime.Now.ToString()));
            scriptHeaderString.Append(Environment.NewLine + String.Format(ScriptCaption_2, TargetDB + " " + PL_on + " " + this.Connection.Parameters.DataSource));
            scriptHeaderString.Append(Environment.NewLine + String.Format(ScriptCaption_3, TargetDB, SourceDB));
            scriptHeaderString.Append(" " + PL_on + " " + SourceServerName);
            scriptHeaderString.Append(Environment.NewLine + endCommentNewString);

            return scriptHeaderString.ToString();
        }

        public virtual string ScriptInit(SynchOptions SyncOptions)
        {
            return String.Empty;
        }

        public virtual string ScriptUseDatabase()
        {
            return String.Empty;
        }

        public virtual string BeginTranStatement
        {
            get{ return String.Empty; }
        }

        public virtual string CommitStatement
        {
            get{ return String.Empty; }
        }

        public virtual IDbTransaction BeginTransaction()
        {
            // Connects first when there is no connection yet or it is not open, so the transaction
            // starts on an open connection.
            if (Connection.Connection == null || Connection.Connection.State != ConnectionState.Open)
                Connection.Connect();

            return Connection.Connection.BeginTransaction();
        }

        /// <summary>
        /// Created on first access for the connection's current database. After that the same
        /// object is returned until ClearData runs.
        /// </summary>
        public virtual Database SelectedDatabase
        {
            get
            {
                if (m_Database == null)
                    CreateDatabaseObject(this.Connection.Parameters.CurrentDB);

                return m_Database;
            }
        }

        protected void CreateDatabaseObject(string databaseName)
        {
            Database db = this.newDbObject();
            InitEntity(db, databaseName);
            // The new database is linked back to this server before it is cached.
            db.Parent = this;
            m_Database = db;
        }

        /// <summary>
        /// By default, a list that holds just the selected database.
        /// </summary>
        public virtual IList<Database> SchemaList
        {
            get
            {
                if (m_schemaList == null)
                {
                    m_schemaList = new List<Database>();
                    m_schemaList.Add(this.SelectedDatabase);
                }
                return m_schemaList;
            }
        }

        /// <summary>
        /// Returns false here. Subclasses can override this to recognize their own exception types.
        /// </summary>
        public virtual bool IsSpecificSqlException(Exception e)
        {
            return false;
        }

        public virtual bool NeedUpdate
        {
            get
            {
                return m_NeedUpdate;
            }
            set
            {
                m_NeedUpdate = value;
            }
        }
    }
}
