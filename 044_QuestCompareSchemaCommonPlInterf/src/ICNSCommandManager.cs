/*
 * Declares the contract for a command manager that does comparison work. That work covers
 * connecting each side, listing servers, databases, schemas and objects, building the pair tree,
 * producing DDL and sync scripts, running scripts, and saving projects and snapshots. Each
 * operation from SetConnectParams through UniversalRM returns void and takes a
 * CommandStopEventHandler plus LogicalCommandArgs, so results are not handed back as return
 * values. Six of these operations have an overload that also takes start and executing handlers.
 * The manager also exposes its command thread with sync and async modes, a QueueEmpty event, the
 * last executed command, and a link to an ICNSCommander through SetCommander.
 */
using System;

using System.Threading;

using Quest.Compare.General.SysInterfaces;


namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Extends IDisposable while also declaring its own Close and CancelCurrentCommand, so cleanup
    /// can go through either route.
    /// </summary>
    public interface ICNSCommandManager : IDisposable
    {
        event EventHandlerAdv QueueEmpty;

        Type RootManagerType { get; }
        Thread CommandThread { get; }

        /// <summary>
        /// CanChangeThreadMode reports whether switching is allowed; TrySetSycnThreadMode and
        /// SetAsycnThreadMode each report success as a bool, and IsSyncThreadMode reads the current
        /// mode.
        /// </summary>
        bool CanChangeThreadMode();
        bool TrySetSycnThreadMode();
        bool SetAsycnThreadMode();
        bool IsSyncThreadMode();

        /// <summary>
        /// The most recently executed command, typed as ILogicalCommand.
        /// </summary>
        ILogicalCommand LastExecutedCommand { get; }

        /// <summary>
        /// bSource picks the comparison side, source or target, that the settings apply to; the
        /// same flag selects the side in the per-side calls that follow.
        /// </summary>
        void SetConnectParams(ConnectionOptions connectionopts
                    , bool bSource
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetConnectParams(bool bSource
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        void SetDBName(string sDBName
                        , bool bSource
                        , CommandStopEventHandler cmdstopeventhndler
                        , LogicalCommandArgs logicalcmdargs);

        void Connect(bool bSource
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetServer(bool bSource
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetDBList(bool bSource
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetSchemasList(bool bSource
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// Unlike GetObjectsList below, this variant takes no side flag, only the SQLObject type to
        /// list.
        /// </summary>
        void GetObjectsListRM(SQLObject sqlType
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetObjectsList(bool bSource
                    , SQLObject type
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// In each overload pair, the longer form adds start and executing handlers; the shorter
        /// form takes only the stop handler and the args.
        /// </summary>
        void GetTreeSyncScript(bool bSyncDirection
                    , CommandStopEventHandler cmdstopeventhndler
                    , CommandStartEventHandler cmdeventhndlerStart
                    , CommandExecutingEventHandler cmdexecutinghndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetTreeSyncScript(bool bSyncDirection
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// Takes the script to run as an ITreeSyncScript, together with the same bSyncDirection
        /// flag that GetTreeSyncScript takes.
        /// </summary>
        void ExecuteScript(bool bSyncDirection
                    , ITreeSyncScript itreesyncscript
                    , CommandStopEventHandler cmdstopeventhndler
                    , CommandStartEventHandler cmdeventhndlerStart
                    , CommandExecutingEventHandler cmdexecutinghndler
                    , LogicalCommandArgs logicalcmdargs);
        void ExecuteScript(bool bSyncDirection
                    , ITreeSyncScript itreesyncscript
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        void FillPairTree(CommandStopEventHandler cmdstopeventhndler
                    , CommandStartEventHandler cmdeventhndlerStart
                    , CommandExecutingEventHandler cmdexecutinghndler
                    , LogicalCommandArgs logicalcmdargs);
        void FillPairTree(CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        void GetRootPair(CommandStopEventHandler cmdstopeventhndler
                    , CommandStartEventHandler cmdeventhndlerStart
                    , CommandExecutingEventHandler cmdexecutinghndler
                    , LogicalCommandArgs logicalcmdargs);
        void GetRootPair(CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        void GetDDLScripts(ICNSPairNode icnspairnode // pair node
                    , ICNSComparedDocs icnsncompareddocs // storage for DDL scripts
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// Works on a single pair node with the given IScriptBuilder; the commander's counterpart
        /// is spelled GetNodeSyncScripts.
        /// </summary>
        void GetNodeSyncScript(ICNSPairNode icnspairnode
                    , IScriptBuilder iscriptbuilder
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// Takes a direction flag named bDirection rather than bSource or bSyncDirection.
        /// </summary>
        void GetDependentObjectList(bool bDirection
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        void GetPLSettings(CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);
        /// <summary>
        /// Settings travel as ICNSPlSettings, the same type GetPLSettings is named for reading.
        /// </summary>
        void SetPLSettings(ICNSPlSettings icnsplsettings
                    , CommandStopEventHandler cmdstopeventhndler
                    , LogicalCommandArgs logicalcmdargs);

        void LoadProject(string sFileName
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , CommandStartEventHandler cmdeventhndlerStart
                                            , CommandExecutingEventHandler cmdexecutinghndler
                                            , LogicalCommandArgs logicalcmdargs);
        void LoadProject(string sFileName
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// CNSProjectOptions carries the NoConnections and NoSnapshots flags for the saved project.
        /// </summary>
        void SaveProject(string sFileName
                                            , CNSProjectOptions cnsprojoptions
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// Takes its own ConnectionOptions instead of a bSource flag, unlike SaveSnapshot, which
        /// picks a side.
        /// </summary>
        void CreateSnapshot(string sFileName
                                            , ConnectionOptions connectionopts
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , CommandStartEventHandler cmdeventhndlerStart
                                            , CommandExecutingEventHandler cmdexecutinghndler
                                            , LogicalCommandArgs logicalcmdargs);
        void CreateSnapshot(string sFileName
                                            , ConnectionOptions connectionopts
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , LogicalCommandArgs logicalcmdargs);

        void SaveSnapshot(bool bSource, string sFileName
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , LogicalCommandArgs logicalcmdargs);

        void UniversalRM(object objParam 
                                            , CommandStopEventHandler cmdstopeventhndler
                                            , LogicalCommandArgs logicalcmdargs);

        /// <summary>
        /// Takes no side or manager choice; ICNSCommander adds an overload with bFirst.
        /// </summary>
        void CancelCurrentCommand();

        void StartCommandQueue();
        
        void Close();

        /// <summary>
        /// Links this manager to an ICNSCommander, the interface whose CreateCmdManager returns
        /// ICNSCommandManager instances.
        /// </summary>
        void SetCommander(ICNSCommander icnsocmder);
    }
}
