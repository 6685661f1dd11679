/*
 * Represents a MySQL server node that owns its connection, its version and its list of databases.
 * The connection and version are created on first read if they have not been set. The database
 * list is filled from the connection whenever it is read while empty. OnCreated must run before
 * Databases is used, because it creates the collection that the getter fills. When the object is
 * finalized, CNSRootManager is asked to drop any temporary file tied to it.
 */
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

using Devart.Data.MySql;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// Summary description for CNSMServer.
    /// </summary>
    public class CNSMServer : CNSMNode
    {
        private ICNSConnection m_ioConnection;
        private ICNSTreeCollection m_itreecollDatabases;
        private ICNSRootManager m_iRootManager;
        private ICNSVersion m_iVersion;

        ~CNSMServer()
        {
            CNSRootManager.TryToDropTmpFile(this);
        }

        public override ICNSVersion ServerVersion
        {
            get
            {
                if (m_iVersion == null)
                {
                    m_iVersion = new CNSVersion();
                }
                return m_iVersion;
            }
            set
            {
                m_iVersion = value;
            }
        }

        public override ICNSConnection Connection
        {
            get
            {
                if (m_ioConnection == null)
                {
                    m_ioConnection = new CNSMConnection();
                }
                return m_ioConnection;
            }
            set{m_ioConnection = value;}
        }

        public override ICNSRootManager RootManager
        {
            get
            {
                return m_iRootManager;
            }
            set
            {
                m_iRootManager = value;
            }
        }

        public ICNSTreeCollection Databases
        {
            get
            {
                // An empty collection triggers a query on each read, so a server with no databases
                // asks the connection again every time.
                if (m_itreecollDatabases.Count == 0)
                {
                    string[] dbsList = this.Connection.GetDBsList();

                    for (int i = 0; i < dbsList.Length; i++)
                    {
                        // Each database is created in the owner collection, parented to this
                        // server and added under its FullName.
                        CNSMDatabase tmpDatabase =
                            (CNSMDatabase)GetOwnerCollection()[GetOwnerCollection().CreateItem(typeof(CNSMDatabase), dbsList[i], dbsList[i])];
                        tmpDatabase.Parent = this;
                        m_itreecollDatabases.Add(tmpDatabase.FullName, tmpDatabase);
                    }
                }
                return m_itreecollDatabases;
            }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Server; }
        }

        public override void OnCreated()
        {
            // Also replaces any version set earlier with a new CNSVersion.
            m_iVersion = new CNSVersion();
            m_itreecollDatabases = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.Database);
        }
    }
}
