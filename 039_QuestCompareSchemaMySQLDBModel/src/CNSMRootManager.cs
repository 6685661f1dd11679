/*
 * Coordinates a MySQL schema comparison. It holds the source and target servers, builds and caches
 * the root database pair on demand, and sends dependency lookup, script generation and script
 * execution to a new CNSMScriptMachine on each call. It saves and loads a project file that holds
 * both connections and, where needed, database snapshots, and after loading it rebuilds the
 * servers and root pair from what was read. Snapshots can be taken from the current pair or
 * created for any connection through a temporary server.
 */
using System;
using System.Text;
using System.IO;

using Quest.Compare.General.SysInterfaces;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    public class CNSMRootManager : CNSRootManager
    {
        /// <summary>
        /// Any temporary file held by the current source server is dropped before the server is
        /// replaced. The true flag here, against false in SetTargetServer, is the only difference
        /// in the SetServer call between the two methods.
        /// </summary>
        public override ICNSNode SetSourceServer(ConnectionOptions connectionOptions)
        {
            TryToDropTmpFile(this.SourceServer);
            Settings.LogInfoRes("Log__SetSourceServer_ConnectionOptions");
            this.SetServer(connectionOptions, true, typeof(CNSMServer), connectionOptions.DataSource);
            Settings.LogInfoRes("Log__SetSourceServer_Completed");
            return this.SourceServer;
        }

        public override ICNSNode SetTargetServer(ConnectionOptions connectionOptions)
        {
            TryToDropTmpFile(this.TargetServer);
            Settings.LogInfoRes("Log__SetTargetServer_ConnectionOptions");
            this.SetServer(connectionOptions, false, typeof(CNSMServer), connectionOptions.DataSource);
            Settings.LogInfoRes("Log__SetTargetServer_Completed");
            return this.TargetServer;
        }

        /// <summary>
        /// Builds the root pair only while none is cached, meaning the index is below zero or there
        /// is no pairs collection. Otherwise it returns the stored pair at once. A missing server,
        /// current database or database node makes it return null with nothing paired.
        /// </summary>
        public override ICNSPairNode GetRootPair(ICommandProgress iProgress)
        {
            if (this.m_nDBPairIdx < 0 || this.m_iPairsCollection == null)
            {
                Settings.LogInfoRes("Log__ModelAssembling_Started");
                Settings.LogPLSettings(this.PlSettings);
                PLProgress plProgress = new PLProgress(this);
                plProgress.Progress = iProgress;
                plProgress.Caption = Settings.GetResString("Loader_CallBack_Init");
                plProgress.Message = string.Empty;
                plProgress.Description = string.Empty;

                if ((CNSMServer)this.SourceServer == null || (CNSMServer)this.TargetServer == null)
                {
                    return null;
                }
                // A new pairs collection is created and linked to both item collections before the
                // current-database checks. A null return below therefore leaves it assigned, but
                // because the index has not been set, the next call tries again.
                this.m_iPairsCollection = new CNSPairsCollection();
                this.m_iPairsCollection.SetSourceCollection(this.m_iItemsCollectionSource);
                this.m_iPairsCollection.SetTargetCollection(this.m_iItemsCollectionTarget);

                if (((CNSMServer)this.SourceServer).Connection.Parameters.CurrentDB == null || ((CNSMServer)this.TargetServer).Connection.Parameters.CurrentDB == null)
                {
                    return null;
                }

                Settings.LogInfoRes("Log__ServersAndCollectionsReady");

                CNSMDatabase cnsmDBSource = ((CNSMServer)this.SourceServer).Databases[this.SourceServer.Connection.Parameters.CurrentDB] as CNSMDatabase;
                // With a fake connection, a database that is not listed is created under the
                // CurrentDB name and parented to the server. A real connection without that
                // database ends in null below.
                if (cnsmDBSource == null && this.SourceServer.Connection.Parameters.IsFake)
                {
                    ((CNSMServer)this.SourceServer).Databases.Add(this.SourceServer.Connection.Parameters.CurrentDB,
                        ((CNSMServer)this.SourceServer).NewNode(typeof(CNSMDatabase), this.SourceServer.Connection.Parameters.CurrentDB));
                    cnsmDBSource = ((CNSMServer)this.SourceServer).Databases[this.SourceServer.Connection.Parameters.CurrentDB] as CNSMDatabase;
                    cnsmDBSource.Parent = this.SourceServer;
                }

                CNSMDatabase cnsmDBTarget = ((CNSMServer)this.TargetServer).Databases[this.TargetServer.Connection.Parameters.CurrentDB] as CNSMDatabase;
                if (cnsmDBTarget == null && this.TargetServer.Connection.Parameters.IsFake)
                {
                    ((CNSMServer)this.TargetServer).Databases.Add(this.TargetServer.Connection.Parameters.CurrentDB,
                        ((CNSMServer)this.TargetServer).NewNode(typeof(CNSMDatabase), this.TargetServer.Connection.Parameters.CurrentDB));
                    cnsmDBTarget = ((CNSMServer)this.TargetServer).Databases[this.TargetServer.Connection.Parameters.CurrentDB] as CNSMDatabase;
                    cnsmDBTarget.Parent = this.TargetServer;
                }

                if (cnsmDBSource == null || cnsmDBTarget == null)
                {
                    return null;
                }

                Settings.LogInfoRes("Log__DatabasesReady");

                // The pair is named from both database names. For example, a source "shop" and a
                // target "shop_test" give "shop - shop_test" for both arguments.
                this.m_nDBPairIdx = this.m_iPairsCollection.CreateItem(
                    typeof(CNSMPairDatabase),
                    cnsmDBSource.Name + " - " + cnsmDBTarget.Name,
                    cnsmDBSource.Name + " - " + cnsmDBTarget.Name);

                if (this.m_iPairsCollection[this.m_nDBPairIdx] == null)
                {
                    return null;
                }
                ((ICNSPairNode)this.m_iPairsCollection[this.m_nDBPairIdx]).Source = cnsmDBSource;
                ((ICNSPairNode)this.m_iPairsCollection[this.m_nDBPairIdx]).Target = cnsmDBTarget;
                ((CNSMPairDatabase)this.m_iPairsCollection[this.m_nDBPairIdx]).RootManager = this;

                // Source and Target must be set before Fill, which casts both to CNSMDatabase and
                // loads them.
                Settings.LogInfoRes("Log__RootCreated");
                ((CNSMPairDatabase)this.m_iPairsCollection[this.m_nDBPairIdx]).Fill(plProgress);
                Settings.LogInfoRes("Log__ModelAssembling_Completed");
            }
            return (ICNSPairNode)this.m_iPairsCollection[this.m_nDBPairIdx];
        }

        public override ICNSPairsCollection RootPairsCollection
        {
            get
            {
                return this.m_iPairsCollection;
            }
        }

        public override System.Collections.ArrayList GetDependentObjectsList(bool Direction)
        {
            Settings.LogInfoRes("Log__GettingDepObjects_Started");
            CNSMScriptMachine cnSMScriptMachine = new CNSMScriptMachine(this);
            System.Collections.ArrayList depObjects = cnSMScriptMachine.GetDependentObjectsList(Direction);
            Settings.LogInfoRes("Log__GettingDepObjects_Completed");
            return depObjects;
        }

        public override ITreeSyncScript ScriptGenerate(bool Direction, ICommandProgress iProgress)
        {
            Settings.LogInfoRes("Log__ScriptGeneration_Started");
            CNSMScriptMachine cnSMScriptMachine = new CNSMScriptMachine(this);
            PLProgress plProgress = new PLProgress(this);
            plProgress.Progress = iProgress;
            ITreeSyncScript treeSyncScr = cnSMScriptMachine.Generate(Direction, plProgress);
            Settings.LogInfoRes("Log__ScriptGeneration_Completed");
            return treeSyncScr;
        }

        public override string ScriptExecute(bool Direction, ITreeSyncScript Script, ICommandProgress iProgress)
        {
            Settings.LogInfoRes("Log__ScriptExecution_Started");
            string err = string.Empty;
            // A TreeSyncScript already carries its blocks and is executed as it is. Any other
            // script is reduced to its text and split into separate statements first.
            if (Script is TreeSyncScript)
            {
                err = CNSMScriptMachine.Execute(this, Direction, (TreeSyncScript)Script, iProgress);
            }
            else
            {
                // The text is put into a temporary single block only so that the block's Split can
                // find the separators.
                TreeSyncScript tmpTreeSyncScr = new TreeSyncScript();
                tmpTreeSyncScr.AddBlock(null, Script.Text);

                CNSMScriptMachine cnsmScriptMachine = new CNSMScriptMachine(this);
                // The split ignores ';' that falls inside the quote characters returned by
                // GetQuotasList, with '`' added to that list. The keys of the returned list are
                // the character positions of the separators.
                System.Collections.ArrayList arrQuotas = cnsmScriptMachine.GetQuotasList();
                arrQuotas.Add('`');
                TreeSyncScriptBlock tempScriptBlock = (TreeSyncScriptBlock)tmpTreeSyncScr.Blocks[0];
                System.Collections.SortedList sl = tempScriptBlock.Split(";", arrQuotas);
                System.Collections.ArrayList arrStatements = new System.Collections.ArrayList();
                for (int i = 0; i < sl.Count; i++)
                {
                    string tmpText;
                    // Each statement runs from just after the previous separator up to the current
                    // one. For "A;B;" the keys are 1 and 3, which gives "A" from Substring(0, 1)
                    // and "B" from Substring(2, 3 - 2). Non-blank text after the last key becomes
                    // a final statement.
                    if (i > 0)
                    {
                        tmpText = tempScriptBlock.BlockText.Substring((int)sl.GetKey(i - 1) + ";".Length,
                            (int)sl.GetKey(i) - ((int)sl.GetKey(i - 1) + ";".Length));
                    }
                    else
                    {
                        tmpText = tempScriptBlock.BlockText.Substring(0, (int)sl.GetKey(i));
                    }
                    arrStatements.Add(tmpText);
                }
                // When no separator is found, the tail starts at 0, so text without ';' runs as a
                // single statement. Empty or whitespace-only text gives an empty statement list.
                int nTailStart = sl.Count > 0 ? (int)sl.GetKey(sl.Count - 1) + ";".Length : 0;
                if (nTailStart < tempScriptBlock.BlockText.Length)
                {
                    string tailText = tempScriptBlock.BlockText.Substring(nTailStart);
                    if (tailText.Trim().Length > 0)
                    {
                        arrStatements.Add(tailText);
                    }
                }
                // The temporary script is replaced by a new one with a single block holding the
                // statement list, and err takes whatever Execute returns.
                tmpTreeSyncScr = new TreeSyncScript();
                tmpTreeSyncScr.AddBlock(null, arrStatements);
                err = CNSMScriptMachine.Execute(this, Direction, tmpTreeSyncScr, iProgress);
            }
            Settings.LogInfoRes("Log__ScriptExecution_Completed");
            return err;
        }

        /// <summary>
        /// Written as the first string of every project file. LoadProject reads it back but does
        /// not check it.
        /// </summary>
        private static string m_sProjectHeader = "MySQL Schema Project file.";        //Project file header

        /// <summary>
        /// Writes nothing unless the root pair has a CNSMDatabase on both sides. The file layout
        /// is: header, no-connections flag, no-snapshots flag, source connection, target
        /// connection, then the source and target snapshots. Each snapshot is written only when
        /// snapshots are on or that side's connection is fake. LoadProject reads in exactly this
        /// order, so the two methods must change together.
        /// </summary>
        public override void SaveProject(string path, CNSProjectOptions options)
        {
            if (base.GetRootPair() == null || base.GetRootPair().Source == null || base.GetRootPair().Target == null
                || !(base.GetRootPair().Source is CNSMDatabase) || !(base.GetRootPair().Target is CNSMDatabase))
            {
                return;
            }
            Settings.LogInfoRes("Log__PrjSaving_Started");
            CNSMDatabase cnmsdbAl = (CNSMDatabase)base.GetRootPair().Source;
            CNSMDatabase cnmsdbB = (CNSMDatabase)base.GetRootPair().Target;
            FileStream fstreamPrjFile = null;
            BinaryWriter biwPrjFile = null;
            try
            {
                fstreamPrjFile = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
                biwPrjFile = new BinaryWriter(fstreamPrjFile, Encoding.Unicode);
                //Write project to file
                bool noConnections = m_ProjectOptions.NoConnections || options.NoConnections;
                //Write project summary
                Settings.LogInfoRes("Log__PrjSavingHeader");
                biwPrjFile.Write(m_sProjectHeader);
                // Connections are left out if either the stored project options or the options
                // passed in ask for it.
                biwPrjFile.Write(noConnections);
                // Only the NoSnapshots value passed in is stored. The loader combines it with each
                // side's IsFake to decide whether a snapshot follows.
                biwPrjFile.Write(options.NoSnapshots);

                //Write connections
                Settings.LogInfoRes("Log__PrjSavingConnectionParams");
                Prj_SaveConnection(biwPrjFile, cnmsdbAl.Connection.Parameters, noConnections);
                Prj_SaveConnection(biwPrjFile, cnmsdbB.Connection.Parameters, noConnections);

                //Write snaps
                if (!options.NoSnapshots || cnmsdbAl.Connection.Parameters.IsFake)
                {
                    Settings.LogInfoRes("Log__PrjSavingSourceSnap");
                    // A fake side's snapshot is written regardless of NoSnapshots, because the
                    // loader expects it whenever IsFake is set.
                    Prj_SaveSnap(biwPrjFile, cnmsdbAl.Connection.Parameters.Path);
                }
                if (!options.NoSnapshots || cnmsdbB.Connection.Parameters.IsFake)
                {
                    Settings.LogInfoRes("Log__PrjSavingTargetSnap");
                    Prj_SaveSnap(biwPrjFile, cnmsdbB.Connection.Parameters.Path);
                }
            }
            finally
            {
                // Closing the writer also closes its stream. The separate stream close covers a
                // failure that happens before the writer exists.
                if (biwPrjFile != null)
                {
                    biwPrjFile.Close();
                }
                if (fstreamPrjFile != null)
                {
                    fstreamPrjFile.Close();
                }
            }
            Settings.LogInfoRes("Log__PrjSaving_Completed");
        }

        /// <summary>
        /// A missing file is rejected before reading starts. The current root pair and servers are
        /// cleared and replaced only after the whole file has been read successfully.
        /// </summary>
        public override void LoadProject(string path, ICommandProgress iProgress)
        {
            Settings.LogInfoRes("Log__PrjLoading_Started");
            if (!File.Exists(path))
            {
                Settings.LogErrorRes("Log__FileNotFound");
                throw new System.IO.FileNotFoundException(Settings.GetResString("FileNotExists"));
            }
            this.m_bFromFile = true;
            ConnectionOptions newCNOpSource, newCNOpTarget;
            FileStream fstreamPrjFile = null;
            BinaryReader bireader = null;
            try
            {
                fstreamPrjFile = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                bireader = new BinaryReader(fstreamPrjFile, Encoding.Unicode);
                string head;
                //project file header
                //does not matter...
                head = bireader.ReadString();
                //Project file summary
                CNSProjectOptions prOptions = new CNSProjectOptions();
                // The header string has just been read and ignored. The two flags follow in the
                // order SaveProject wrote them.
                prOptions.NoConnections = bireader.ReadBoolean();
                prOptions.NoSnapshots = bireader.ReadBoolean();
                //Read connections
                newCNOpSource = Prj_LoadConnection(bireader);
                newCNOpTarget = Prj_LoadConnection(bireader);
                //Read and extract snaps, if needed
                if (!prOptions.NoSnapshots || newCNOpSource.IsFake)
                {
                    // Each snapshot is extracted to a new temporary file, and the connection's
                    // Path is set to that file.
                    newCNOpSource.Path = PLHelperCommonPL.GetTempFileName();
                    Prj_ExtractSnap(bireader, newCNOpSource.Path);
                }
                if (!prOptions.NoSnapshots || newCNOpTarget.IsFake)
                {
                    newCNOpTarget.Path = PLHelperCommonPL.GetTempFileName();
                    Prj_ExtractSnap(bireader, newCNOpTarget.Path);
                }
                Settings.LogInfoRes("Log__PrjLoading_Completed");
            }
            catch (Exception e)
            {
                // Any failure while reading, including a truncated file, is rethrown as a
                // FileLoadException with the original exception as its inner exception. Servers
                // and root pair are not touched in that case.
                Settings.LogErrorRes("Log__PrjWrongFileFormat");
                throw new FileLoadException(Settings.GetResString("WrongFileFormat"), e);
            }
            finally
            {
                if (bireader != null)
                {
                    bireader.Close();
                }
                if (fstreamPrjFile != null)
                {
                    fstreamPrjFile.Close();
                }
            }
            // The old pair and servers are cleared before the loaded connections are set, and
            // GetRootPair then assembles the model for them.
            base.ClearRootPair(true);
            base.ClearSourceServer();
            base.ClearTargetServer();
            this.SetSourceServer(newCNOpSource);
            this.SetTargetServer(newCNOpTarget);
            this.GetRootPair(iProgress);
        }

        /// <summary>
        /// Does nothing when the path is null or the root pair has no CNSMDatabase source.
        /// SaveTargetSnapshot does the same for the target side.
        /// </summary>
        public override void SaveSourceSnapshot(string path)
        {
            if (path == null || base.GetRootPair() == null || base.GetRootPair().Source == null || !(base.GetRootPair().Source is CNSMDatabase))
            {
                return;
            }
            CNSMDatabase cnmsdbAl = (CNSMDatabase)base.GetRootPair().Source;
            cnmsdbAl.SaveSnapshot(path);
        }

        public override void SaveTargetSnapshot(string path)
        {
            if (path == null || base.GetRootPair() == null || base.GetRootPair().Target == null || !(base.GetRootPair().Target is CNSMDatabase))
            {
                return;
            }
            CNSMDatabase cnmsdbB = (CNSMDatabase)base.GetRootPair().Target;
            cnmsdbB.SaveSnapshot(path);
        }

        public override void CreateSnapshot(string path, ConnectionOptions connOptions, ICommandProgress iProgress)
        {
            if (path == null)
            {
                return;
            }
            CNSItemsCollection tmpItemsCollection = new CNSItemsCollection();
            // The snapshot is taken from a throwaway items collection and server built from
            // connOptions, which leaves the manager's source and target untouched.
            CNSMServer tmpServer = (CNSMServer)tmpItemsCollection[tmpItemsCollection.CreateItem(typeof(CNSMServer), connOptions.DataSource, connOptions.DataSource)];
            tmpServer.Connection.SetConnectionOptions(connOptions);
            // Reading Databases queries the connection's database list. If CurrentDB is not among
            // the results, nothing is written.
            CNSMDatabase tmpDBase = (CNSMDatabase)tmpServer.Databases[connOptions.CurrentDB];
            if (tmpDBase == null)
            {
                return;
            }
            tmpDBase.RootManager = this;
            PLProgress plProgress = new PLProgress(this);
            plProgress.Progress = iProgress;
            tmpDBase.CreateSnapshot(path, plProgress);
        }
        public override DBInd DBType
        {
            get
            {
                return DBInd.MySQL;
            }
        }

        public override ICNSPlSettings PlSettings
        {
            get
            {
                return base.PlSettings;
            }
            set
            {
                // Every assignment is logged after it is stored in the base.
                base.PlSettings = value;
                Settings.LogInfoRes("Log_PLSettingsChanged");
            }
        }
    }
}
