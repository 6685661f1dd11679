/*
 * Holds the source server node, the target server node and the root pair collection for a schema
 * or data comparison. Most comparison, script, snapshot and project operations here are virtual
 * stubs that return null, an empty value or nothing, and derived managers override them. Each
 * server node is the single item of its own items collection and is found by a stored index; an
 * index of -1 or a null collection means that side has no server. The static Prj_ helpers write
 * and read connection options and snapshot files as binary streams in a fixed field order,
 * encrypting every string. The finalizer and the connection-taking setters delete connection files
 * whose paths end in "tmp".
 */
namespace Quest.Compare.Schema.Common.Pl
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using General.Sys;
    using General.SysInterfaces;
    using PlInterfaces;

    #endregion Using Directives

    /// <summary>
    /// Root item
    /// </summary>
    public class CNSRootManager : ICNSRootManager
    {
        #region Variables

        /// <summary>
        /// At this time I have implemented only several proprietries like SourceServer, TargetServer, DBPair
        /// In the project file we simply save following name-value pairs
        /// "Source.Name.Value"
        /// "Target.Name.Value"
        /// when we open project - we reopen connection by using names from this pairs
        /// </summary>
        protected bool m_bFromFile;
        
        /// <summary>
        /// The snapshot options for saving/loading from a file
        /// </summary>
        protected CNSProjectOptions m_ProjectOptions;

        /// <summary>
        /// The index of the source node
        /// </summary>
        protected int m_nServSourceIdx = -1;
        
        /// <summary>
        /// Collection of the source nodes
        /// </summary>
        protected ICNSItemsCollection m_iItemsCollectionSource;
        
        /// <summary>
        /// The index of the target node
        /// </summary>
        protected int m_nServTargetIdx = -1;
        
        /// <summary>
        /// Collection of the target nodes
        /// </summary>
        protected ICNSItemsCollection m_iItemsCollectionTarget;
        
        /// <summary>
        /// The index of the root pair node
        /// </summary>
        protected int m_nDBPairIdx = -1;
        
        /// <summary>
        /// Collection of the root pair nodes
        /// </summary>
        protected ICNSPairsCollection m_iPairsCollection;
        
        /// <summary>
        /// The mode for manager
        /// </summary>
        protected CNSManageMode m_ManageMode;
        
        /// <summary>
        /// The masks manager
        /// </summary>
        protected ICNSMasksManager m_iMasksManager;
        
        /// <summary>
        /// Created when the field is initialised so that the PlSettings accessors have an object to
        /// lock on; the field must stay non-null, because lock on a null reference throws.
        /// </summary>
        private ICNSPlSettings m_iPlSettings = new CNSPlSettings();
        /// <summary>
        /// The key passed to CryptoHelper for every string the project helpers save or load. Saving
        /// and loading must use the same key, so changing it makes existing project files
        /// unreadable.
        /// </summary>
        private static string m_Key = "SYSTEM32";
        
        /// <summary>
        /// Additional logger
        /// </summary>
        protected ICNSPLLogger m_iplLogger = new CNSPLLogger();

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CNSRootManager()
        {
            // This virtual call runs before any derived constructor body. Because C# dispatches it
            // to the override, a derived DBType override already decides which masks the manager
            // is built for.
            OnCreated();
        }

        /// <summary>
        /// Destructor
        /// Try to drop tmp files
        /// </summary>
        ~CNSRootManager()
        {
            // The finalizer deletes temporary files left behind by the source and target
            // connections, and by the pair node's connections when one is stored.
            TryToDropTmpFile(SourceServer);
            TryToDropTmpFile(TargetServer);
            // The pair's connections are touched only when the collection exists and the indexed
            // entry really is a pair node, so a missing or differently typed entry is skipped.
            if (m_iPairsCollection != null && m_nDBPairIdx > 1 && m_iPairsCollection[m_nDBPairIdx] is ICNSPairNode)
            {
                TryToDropTmpFile(((ICNSPairNode)m_iPairsCollection[m_nDBPairIdx]).Source);
                TryToDropTmpFile(((ICNSPairNode)m_iPairsCollection[m_nDBPairIdx]).Target);
            }
        }

        /// <summary>
        /// Try to drop tmp files
        /// </summary>
        public static void TryToDropTmpFile(ICNSNode iNode)
        {
            // A file is deleted only if the node, its connection and a non-empty path all exist,
            // the file is on disk, and the path's last three characters, lower-cased, are "tmp".
            // For example, "snap.TMP" gives "TMP", which becomes "tmp" and is deleted, while
            // "snap.dat" is kept.
            if (iNode != null && iNode.Connection != null && iNode.Connection.Parameters.Path != null && iNode.Connection.Parameters.Path != string.Empty && File.Exists(iNode.Connection.Parameters.Path) && iNode.Connection.Parameters.Path.TrimEnd().Substring(iNode.Connection.Parameters.Path.Length - 3).ToLower() == "tmp")
            {
                // Any delete failure, such as a locked file or a lack of permission, is swallowed.
                // Cleanup therefore never throws out of the finalizer or the server setters.
                try
                {
                    File.Delete(iNode.Connection.Parameters.Path);
                }
                catch
                {
                }
            }
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Event that should occur when executing a long process (used by GUI)
        /// </summary>
        public event CommandExecutingEventHandler Executing;

        /// <summary>
        /// Raise Executing event
        /// </summary>
        public void RaiseExecuting()
        {
            // With no subscribers the event is null, and raising it does nothing.
            if (this.Executing != null)
            {
                this.Executing(this, new CommandExecutingEventArgs());
            }
        }

        /// <summary>
        /// Raise Executing event
        /// </summary>
        public void RaiseExecuting(object sender, CommandExecutingEventArgs ea)
        {
            // Passes the caller's sender and arguments on unchanged, so another component can
            // report progress through this manager's subscribers.
            if (this.Executing != null)
            {
                this.Executing(sender, ea);
            }
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the masks manager for this enterprise manager
        /// </summary>
        public virtual ICNSMasksManager MasksManager
        {
            get
            {
                // Locks on the masks manager object itself. The setter swaps the field while
                // holding the lock of the old instance, so a null value would make the next get or
                // set throw.
                lock (m_iMasksManager)
                {
                    return m_iMasksManager;
                }
            }

            set
            {
                lock (m_iMasksManager)
                {
                    m_iMasksManager = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the settings object, using the same lock-on-current-instance pattern as
        /// MasksManager, so it must not be set to null.
        /// </summary>
        public virtual ICNSPlSettings PlSettings
        {
            get
            {
                lock (m_iPlSettings)
                {
                    return m_iPlSettings;
                }
            }

            set
            {
                lock (m_iPlSettings)
                {
                    m_iPlSettings = value;
                }
            }
        }

        /// <summary>
        /// Gets the DB type
        /// </summary>
        public virtual DBInd DBType
        {
            // The base manager belongs to no database kind. OnCreated builds the masks manager
            // from this value, so derived managers override it.
            get { return DBInd.NONE; }
        }

        #endregion Properties

        #region Methodes

        #region Interface methodes

        /// <summary>
        /// Convert string to the equivalent DBType
        /// </summary>
        /// <param name="sDBType">The string representation os a DB type</param>
        /// <returns>The DBType</returns>
        public virtual DBInd ConvertToDBInd(string sDBType)
        {
            // Delegates to the static overload. Its second argument is ignored.
            return ConvertToDBInd(sDBType, null);
        }

        /// <summary>
        /// Convert string to the equivalent DBType
        /// </summary>
        /// <param name="sDBType">The string representation of a DB type</param>
        /// <param name="oNotUsed">Unused yet - use ConvertToDBInd(string) instead</param>
        /// <returns>The DBType</returns>
        public static DBInd ConvertToDBInd(string sDBType, object oNotUsed)
        {
            // A null or empty string maps to NONE before any name is compared.
            if (sDBType == null || sDBType == string.Empty)
            {
                return DBInd.NONE;
            }
            else if (sDBType == DBInd.SYBASE.ToString())
            {
                // The match is exact and case-sensitive against the enum member names: "MSSQL"
                // gives MSSQL, but "mssql" or " MSSQL" falls through to NONE.
                return DBInd.SYBASE;
            }
            else if (sDBType == DBInd.MSSQL.ToString())
            {
                return DBInd.MSSQL;
            }
            else if (sDBType == DBInd.ORACLE.ToString())
            {
                return DBInd.ORACLE;
            }
            else if (sDBType == DBInd.MYSQL.ToString())
            {
                return DBInd.MYSQL;
            }
            else if (sDBType == DBInd.INFORMIX.ToString())
            {
                return DBInd.INFORMIX;
            }
            else if (sDBType == DBInd.POSTGRES.ToString())
            {
                return DBInd.POSTGRES;
            }

            // Any text that matches none of the listed names is reported as NONE rather than
            // raising an error.
            return DBInd.NONE;
        }

        /// <summary>
        /// Builds the masks manager for the DBType reported by the most-derived class. An override
        /// that skips this base call leaves m_iMasksManager null, and the MasksManager accessors
        /// then throw on lock.
        /// </summary>
        protected virtual void OnCreated()
        {
            m_iMasksManager = new CNSMasksManager(DBType);
        }

        /// <summary>
        /// Storing requested last used mode
        /// </summary>
        public virtual object Universal(object arg)
        {
            // The base returns null, so callers must treat null as "no answer" unless a derived
            // manager overrides this.
            return null;
        }

        /// <summary>
        /// Returns list for specified sql object
        /// </summary>
        /// <param name="sqlType">Type of sql object</param>
        public virtual System.Collections.ArrayList GetList(SQLObject sqlType)
        {
            // The base returns null rather than an empty list.
            return null;
        }

        /// <summary>
        /// Gets the root pair tree, it creates a pair of sources hierarchy
        /// NOTE: Without progress form
        /// </summary>
        public ICNSPairNode GetRootPair()
        {
            // Builds the tree with no progress reporting by passing a null progress.
            return GetRootPair(null);
        }

        /// <summary>
        /// Gets the root pair tree, it creates a pair of sources hierarchy
        /// </summary>
        public virtual ICNSPairNode GetRootPair(ICommandProgress iProgress)
        {
            // The base builds no tree and returns null; GetDataRootPair relies on this method for
            // its result.
            return null;
        }

        /// <summary>
        /// Gets the root pair node
        /// </summary>
        public virtual ICNSPairsCollection RootPairsCollection
        {
            get
            {
                // Returns the field directly. It is null until a derived class fills it, and again
                // after Clear or ClearRootPair.
                return m_iPairsCollection;
            }
        }

        /// <summary>
        /// Function checks if a pair created in SINGLE compare mode
        /// </summary>
        protected virtual void SingeModeCheck()
        {
            // With neither server set there is nothing to mirror, so the method returns at once.
            if (SourceServer == null && TargetServer == null)
            {
                // No objects to check
                return;
            }

            // A side counts as missing when its node is null, when its options are flagged
            // NotExists, or when a real (non-fake) connection has no schema or only a blank one.
            // Fake connections do not need a schema.
            bool bA = false;
            bool bB = false;
            if (SourceServer == null || SourceServer.Connection.Parameters.NotExists || (!SourceServer.Connection.Parameters.IsFake && (SourceServer.Connection.Parameters.CurrentSchema == null || SourceServer.Connection.Parameters.CurrentSchema.Trim() == string.Empty)))
            {
                // Mark as "NotExist"
                bA = true;
            }

            if (TargetServer == null || TargetServer.Connection.Parameters.NotExists || (!TargetServer.Connection.Parameters.IsFake && (TargetServer.Connection.Parameters.CurrentSchema == null || TargetServer.Connection.Parameters.CurrentSchema.Trim() == string.Empty)))
            {
                // Mark as "NotExist"
                bB = true;
            }

            // When both sides are missing there is nothing to copy from, and both stay as they
            // are.
            if (bA && bB)
            {
                // Incorrect mode - nothing to duplicate
            }
            else if (bA)
            {
                // Duplicate target-server connection to source and mark it as "NotExist"
                ConnectionOptions coX = TargetServer.Connection.Parameters;
                // Reaching this branch means bB is false, so TargetServer is not null here. Its
                // options are flagged NotExists and installed as the source. For example, with the
                // target on schema "dbo" and no source, the source becomes a "dbo" connection
                // marked as not existing.
                coX.NotExists = true;
                SetSourceServer(coX);
            }
            else if (bB)
            {
                // Duplicate source-server connection to target and mark it as "NotExist"
                ConnectionOptions co = SourceServer.Connection.Parameters;
                // Mirror of the branch above: the source options, flagged NotExists, become the
                // target, so single mode always has two nodes when at least one side is real.
                co.NotExists = true;
                SetTargetServer(co);
            }
        }

        /// <summary>
        /// Sets the host server
        /// </summary>
        protected virtual ICNSNode SetServer(ConnectionOptions connectionOptions, bool bIsSource, Type tServerType, string sServerName)
        {
            // Replaces one side completely. The old server is released, a fresh collection is
            // created holding one item of tServerType (sServerName is used for both name
            // arguments), its index is stored, and then the connection options and the
            // back-reference to this manager are applied.
            if (bIsSource)
            {
                // Clear the exists value
                ClearSourceServer();
                // A new collection is created rather than reusing the old one, so the new server
                // always sits alone in its collection.
                m_iItemsCollectionSource = new CNSItemsCollection();
                m_nServSourceIdx = m_iItemsCollectionSource.CreateItem(tServerType, sServerName, sServerName);
                // SourceServer reads the index stored on the previous line, so these steps must
                // stay in this order.
                SourceServer.Connection.SetConnectionOptions(connectionOptions);
                SourceServer.RootManager = this;
                return SourceServer;
            }
            else
            {
                // Clear the exists value
                ClearTargetServer();
                m_iItemsCollectionTarget = new CNSItemsCollection();
                m_nServTargetIdx = m_iItemsCollectionTarget.CreateItem(tServerType, sServerName, sServerName);
                // As on the source side, TargetServer only resolves after the new index has been
                // stored.
                TargetServer.Connection.SetConnectionOptions(connectionOptions);
                TargetServer.RootManager = this;
                return TargetServer;
            }
        }

        /// <summary>
        /// Sets the source host server
        /// </summary>
        public ICNSNode SetSourceServer(ICNSConnection connection)
        {
            // The outgoing source's temporary file is deleted before it is replaced. The virtual
            // overload then does the actual setup and returns null in the base class.
            TryToDropTmpFile(SourceServer);
            return SetSourceServer(connection.Parameters);
        }

        /// <summary>
        /// Sets the source host server
        /// </summary>
        public virtual ICNSNode SetSourceServer(ConnectionOptions connectionOptions)
        {
            return null;
        }

        /// <summary>
        /// Sets the target host server
        /// </summary>
        public ICNSNode SetTargetServer(ICNSConnection connection)
        {
            // Drops the current target's temporary file and then hands the options to the virtual
            // overload, which the base class leaves empty.
            TryToDropTmpFile(TargetServer);
            return SetTargetServer(connection.Parameters);
        }

        /// <summary>
        /// Sets the target host server
        /// </summary>
        public virtual ICNSNode SetTargetServer(ConnectionOptions connectionOptions)
        {
            return null;
        }

        /// <summary>
        /// Gets the source host server
        /// </summary>
        public virtual ICNSNode SourceServer
        {
            get
            {
                // Returns null when the index is negative or the collection is null. Otherwise the
                // stored item is cast, which assumes it implements ICNSNode.
                if (m_nServSourceIdx < 0 || m_iItemsCollectionSource == null)
                {
                    return null;
                }
                else
                {
                    return (ICNSNode)m_iItemsCollectionSource[m_nServSourceIdx];
                }
            }
        }

        /// <summary>
        /// Gets the target host server
        /// </summary>
        public virtual ICNSNode TargetServer
        {
            get
            {
                // The same rule as SourceServer: either marker of "no server" gives null.
                if (m_nServTargetIdx < 0 || m_iItemsCollectionTarget == null)
                {
                    return null;
                }
                else
                {
                    return (ICNSNode)m_iItemsCollectionTarget[m_nServTargetIdx];
                }
            }
        }

        /// <summary>
        /// Clear the source host server exists value
        /// </summary>
        protected void ClearSourceServer()
        {
            // Drops the references and then forces a full collection. Waiting for pending
            // finalizers lets the released objects' finalizers run now, and the second Collect
            // reclaims what those finalizers freed.
            m_nServSourceIdx = -1;
            m_iItemsCollectionSource = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Clear the target host server exists value
        /// </summary>
        protected void ClearTargetServer()
        {
            // The same release and forced collection as ClearSourceServer, for the target side.
            m_nServTargetIdx = -1;
            m_iItemsCollectionTarget = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Clear the root pair tree
        /// </summary>
        public void ClearRootPair(bool RunGC)
        {
            // Only drops the references, without clearing the collection's contents, unlike Clear.
            // The forced collection runs only when RunGC is true.
            m_nDBPairIdx = -1;
            m_iPairsCollection = null;
            if (RunGC)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Clear the root pair tree
        /// NOTE: Without GC.Collect()
        /// </summary>
        public void ClearRootPair()
        {
            // Releases the pair tree without forcing a garbage collection.
            ClearRootPair(false);
        }

        /// <summary>
        /// Clear the root manager
        /// </summary>
        public void Clear(bool RunGC)
        {
            // Resets all three indexes to -1 and empties each collection through its own Clear
            // before nulling it. Afterwards SourceServer, TargetServer and RootPairsCollection all
            // return null.
            m_nDBPairIdx = -1;
            if (m_iPairsCollection != null)
            {
                m_iPairsCollection.Clear();
                m_iPairsCollection = null;
            }

            m_nServSourceIdx = -1;
            if (m_iItemsCollectionTarget != null)
            {
                m_iItemsCollectionTarget.Clear();
                m_iItemsCollectionTarget = null;
            }

            m_nServTargetIdx = -1;
            if (m_iItemsCollectionSource != null)
            {
                m_iItemsCollectionSource.Clear();
                m_iItemsCollectionSource = null;
            }

            // The full collection and finalizer wait run only on request, because they block the
            // caller.
            if (RunGC)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Clear the root manager
        /// </summary>
        public void Clear()
        {
            // Resets the manager without forcing a garbage collection.
            Clear(false);
        }

        /// <summary>
        /// Gets a list of names of all registered objects, which depend on the DB objects
        /// At the moment it will be re-written (i.e. the code or/and the prototype may/will be changed)
        /// </summary>
        /// <param name="Direction">Target2Source or Source2Target</param>
        /// <returns>The list of names of "dependent objects"</returns>
        public virtual System.Collections.ArrayList GetDependentObjectsList(bool Direction)
        {
            // Always returns a new empty list, never null, unlike GetList.
            return new System.Collections.ArrayList();
        }

        /// <summary>
        /// Gets an execution script, which is based on current tree settings and current Mask settings
        /// NOTE: Without progress form
        /// </summary>
        /// <param name="Direction">Target2Source or Source2Target</param>
        public ITreeSyncScript ScriptGenerate(bool Direction)
        {
            // Generates the script without progress reporting.
            return ScriptGenerate(Direction, null);
        }

        /// <summary>
        /// Gets an execution script, which is based on current tree settings and current Mask settings
        /// </summary>
        /// <param name="Direction">Target2Source or Source2Target</param>
        public virtual ITreeSyncScript ScriptGenerate(bool Direction, ICommandProgress iProgress)
        {
            return null;
        }

        /// <summary>
        /// Executes the script
        /// </summary>
        /// <param name="Direction">Target2Source or Source2Target</param>
        /// <param name="Script">Script to Execute</param>
        /// <returns>Result string if NOT success, or empty string if success</returns>
        public string ScriptExecute(bool Direction, ITreeSyncScript Script)
        {
            // Executes the script without progress reporting.
            return ScriptExecute(Direction, Script, null);
        }

        /// <summary>
        /// Executes the script
        /// </summary>
        /// <param name="Direction">Target2Source or Source2Target</param>
        /// <param name="Script">Script to Execute</param>
        /// <returns>Result string if NOT success, or empty string if success</returns>
        public virtual string ScriptExecute(bool Direction, ITreeSyncScript Script, ICommandProgress iProgress)
        {
            // An empty string means success by this method's contract, so the base reports success
            // without doing anything.
            return string.Empty;
        }

        /// <summary>
        /// Save the project
        /// </summary>
        /// <param name="path">File name</param>
        /// <param name="options">What to save</param>
        public virtual void SaveProject(string path, CNSProjectOptions options)
        {
        }

        /// <summary>
        /// Load the project
        /// </summary>
        /// <param name="path">File name</param>
        public virtual void LoadProject(string path, ICommandProgress iProgress)
        {
        }
        
        /// <summary>
        /// Take snapshot for source database
        /// </summary>
        /// <param name="path">Full path to snapshot file</param>
        public virtual void SaveSourceSnapshot(string path)
        {
        }

        /// <summary>
        /// Take snapshot for target database
        /// </summary>
        /// <param name="path">Full path to snapshot file</param>
        public virtual void SaveTargetSnapshot(string path)
        {
        }

        /// <summary>
        /// Take snapshot
        /// </summary>
        /// <param name="path">Full path to snapshot file</param>
        public virtual void CreateSnapshot(string path, ConnectionOptions connOptions, ICommandProgress iProgress)
        {
        }

        #endregion Interface methodes

        #region Project

        /// <summary>
        /// Save the ConnectionOptions to the file
        /// </summary>
        public static void Prj_SaveConnection(BinaryWriter bw, ConnectionOptions co, bool bNoConnectionsSave)
        {
            // Save empty strings for logins/passwords if they should not be saved
            bw.Write(bNoConnectionsSave || co.IsFake);
            // The first value written, bNoConnectionsSave || IsFake, is read back as IsFake, so a
            // project saved without credentials reopens as a fake connection. Every later field
            // must keep the exact order and type that Prj_LoadConnection reads.
            Prj_SaveStr(bw, co.DataSource);
            Prj_SaveStr(bw, co.CurrentDB);
            Prj_SaveStr(bw, co.CurrentSchema);
            bw.Write(co.NotExists);
            // When credentials are not saved, Login, Password, Protocol, Port and Security are
            // written as the null marker, WinAuth as false and Timeout as 0. DataSource,
            // CurrentDB, CurrentSchema and DBAlias are always kept.
            Prj_SaveStr(bw, bNoConnectionsSave ? null : co.Login);
            Prj_SaveStr(bw, bNoConnectionsSave ? null : co.Password);
            bw.Write(bNoConnectionsSave ? false : co.WinAuth);
            Prj_SaveStr(bw, bNoConnectionsSave ? null : co.Protocol);
            Prj_SaveStr(bw, bNoConnectionsSave ? null : co.Port);
            bw.Write(bNoConnectionsSave ? 0 : co.Timeout);
            Prj_SaveStr(bw, bNoConnectionsSave ? null : co.Security);
            Prj_SaveStr(bw, co.DBAlias);
            bw.Write(co.ConnectByDBAlias);
        }

        /// <summary>
        /// Load the ConnectionOptions from the file
        /// </summary>
        public static ConnectionOptions Prj_LoadConnection(BinaryReader br)
        {
            // Reads the fields in the order Prj_SaveConnection writes them. Any change in order or
            // type on one side only shifts every later read out of step.
            ConnectionOptions co = new ConnectionOptions();
            co.IsFake = br.ReadBoolean();
            co.DataSource = Prj_LoadStr(br);
            co.CurrentDB = Prj_LoadStr(br);
            co.CurrentSchema = Prj_LoadStr(br);
            co.NotExists = br.ReadBoolean();
            co.Login = Prj_LoadStr(br);
            co.Password = Prj_LoadStr(br);
            co.WinAuth = br.ReadBoolean();
            co.Protocol = Prj_LoadStr(br);
            co.Port = Prj_LoadStr(br);
            // Read as a four-byte Int32, so the value written for Timeout must be a four-byte int.
            co.Timeout = br.ReadInt32();
            co.Security = Prj_LoadStr(br);
            co.DBAlias = Prj_LoadStr(br);
            co.ConnectByDBAlias = br.ReadBoolean();
            return co;
        }

        /// <summary>
        /// Save encrypted string to the file
        /// </summary>
        protected static void Prj_SaveStr(BinaryWriter bw, string str)
        {
            // A non-null string is encrypted and written with BinaryWriter.Write(string), which
            // adds a length prefix. An empty string is also encrypted, so on loading it stays
            // distinct from null.
            if (str != null)
            {
                bw.Write(CryptoHelper.EncryptData(m_Key, str));
            }
            else
            {
                // A fixed marker string stands for null and is written unencrypted, in place of
                // the encrypted text.
                bw.Write("_#$$###$$$$_");
            }
        }

        /// <summary>
        /// Load encrypted string from the file
        /// </summary>
        /// <returns></returns>
        protected static string Prj_LoadStr(BinaryReader br)
        {
            string sTmp = br.ReadString();
            // The marker is turned back into null; any other value is decrypted with the same key
            // used for saving.
            if (sTmp == "_#$$###$$$$_")
            {
                return null;
            }
            else
            {
                return CryptoHelper.DecryptData(m_Key, sTmp);
            }
        }

        /// <summary>
        /// Save snapshot to the file
        /// </summary>
        protected static void Prj_SaveSnap(BinaryWriter bw, string snapPath)
        {
            // Embeds the whole snapshot file as an eight-byte unsigned length followed by its raw
            // bytes. For example, a 3-byte file produces the count 3 and then those 3 bytes. The
            // reader's Unicode encoding affects only string reads, not ReadByte.
            FileStream fs = File.OpenRead(snapPath);
            BinaryReader br = new BinaryReader(fs, Encoding.Unicode);
            bw.Write((ulong)fs.Length);
            for (ulong i = 0; i < (ulong)fs.Length; i++)
            {
                bw.Write(br.ReadByte());
            }

            // The reader is closed before its file stream once every byte has been copied.
            br.Close();
            fs.Close();
        }

        /// <summary>
        /// Extract snapshot from the file
        /// </summary>
        protected static void Prj_ExtractSnap(BinaryReader br, string snapPath)
        {
            // The stream must be positioned exactly at a count written by Prj_SaveSnap. That many
            // bytes are copied into snapPath, and File.Create overwrites any existing file there.
            ulong Count = br.ReadUInt64();
            FileStream fs = File.Create(snapPath);
            BinaryWriter bw = new BinaryWriter(fs, Encoding.Unicode);
            for (ulong i = 0; i < Count; i++)
            {
                bw.Write(br.ReadByte());
            }

            // The writer is closed first, which flushes the copied bytes before the file stream is
            // closed.
            bw.Close();
            fs.Close();
        }

        #endregion Project

        #region Expansion

        /// <summary>
        /// Sets/Gets the mode for manager
        /// </summary>
        public CNSManageMode ManageMode
        {
            get { return m_ManageMode; }
            set { m_ManageMode = value; }
        }

        /// <summary>
        /// Gets the root data pair tree
        /// </summary>
        public IDCRootPairNode GetDataRootPair()
        {
            // By default in two methodes we set DATA compare mode
            // NOTE: This mode is not correct for SINGLE data compare
            // At this sutuation use DMRootManager::SetSourceData or/and DMRootManager::SetTargetData
            // NOTE II: It must be here due to face-finding-reason
            m_ManageMode = CNSManageMode.DataCompare;
            // Sets the data compare mode and builds the tree without progress. The overload sets
            // the same mode again.
            return GetDataRootPair(null);
        }

        /// <summary>
        /// Gets the root data pair tree
        /// </summary>
        public virtual IDCRootPairNode GetDataRootPair(ICommandProgress iProgress)
        {
            // NOTE: This mode is not correct for SINGLE data compare
            // At this sutuation use DMRootManager::SetSourceData or/and DMRootManager::SetTargetData
            // NOTE II: It must be here due to face-finding-reason
            m_ManageMode = CNSManageMode.DataCompare;

            // Delegates to the virtual GetRootPair. In the base class that returns null, so this
            // method returns null too.
            ICNSPairNode rph = GetRootPair(iProgress);

            // Only a tree whose root implements IDCRootPairNode is returned; any other root gives
            // null.
            if (rph is IDCRootPairNode)
            {
                return (IDCRootPairNode)rph;
            }

            return null;
        }

        /// <summary>
        /// Gets/Sets the logging adapter
        /// </summary>
        public ICNSPLLogger PLLogger
        {
            get
            {
                // Returns the logger created when the field is initialised, or whatever a caller
                // has set since, null included.
                return m_iplLogger;
            }

            set
            {
                m_iplLogger = value;
            }
        }

        /// <summary>
        /// Gets a access to switcher functions
        /// </summary>
        public virtual ICNSSwitcher Switcher
        {
            get
            {
                // Every read on the base class throws ApplicationException, so a derived manager
                // must override this before any switcher function is used.
                throw new ApplicationException("CNSRootManager.Switcher is a abstract property.");
            }
        }

        #endregion Expansion

        #endregion Methodes
    }
}
