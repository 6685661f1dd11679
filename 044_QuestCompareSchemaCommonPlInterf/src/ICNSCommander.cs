/*
 * Declares a commander with most of ICNSCommandManager's operations but without per-call handlers;
 * its CmdStart, CmdExecuting, CmdStop and QueueEmpty events take their place. It also declares
 * calls to create a command manager for the first or second slot, optionally with a root manager
 * Type. Further calls get or set the current manager, exchange managers and close them. Its thread
 * name, command thread and sync/async mode calls mirror those on the manager.
 */
using System;
using System.Threading;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Implements MT commander for accessing data store for various database servers
    /// </summary>
    public interface ICNSCommander : ICNSCommandManagerLinked
    {
        /// <summary>
        /// These events stand in for the stop, start and executing handlers that each
        /// ICNSCommandManager call takes, since the operations below receive only
        /// LogicalCommandArgs.
        /// </summary>
        event CmdStartEventHandler CmdStart;
        event CmdExecutingEventHandler CmdExecuting;
        event CmdStopEventHandler CmdStop;
        event EventHandlerAdv QueueEmpty;

        /// <summary>
        /// Command thread name
        /// </summary>
        string ThreadName { get; set; }

        Thread CommandThread {get;}

        /// <summary>
        /// Same thread-mode calls as ICNSCommandManager, each reporting success or state as a bool.
        /// </summary>
        bool CanChangeThreadMode();
        bool TrySetSycnThreadMode();
        bool SetAsycnThreadMode();
        bool IsSyncThreadMode();

        ILogicalCommand LastExecutedCommand { get; }

        void Start();

        /// <summary>
        /// bSource selects the source or target side, as on the manager.
        /// </summary>
        void SetConnectParams(ConnectionOptions connectionopts
                    , bool bSource
                    , LogicalCommandArgs logicalcmdargs);
        void GetConnectParams(bool bSource
                    , LogicalCommandArgs logicalcmdargs);

        void SetDBName(string sDBName
                                            , bool bSource
                                            , LogicalCommandArgs logicalcmdargs);

        void Connect(bool bSource
                    , LogicalCommandArgs logicalcmdargs);
        void GetServer(bool bSource
                    , LogicalCommandArgs logicalcmdargs);
        void GetDBList(bool bSource
                    , LogicalCommandArgs logicalcmdargs);
        void GetSchemasList(bool bSource
                    , LogicalCommandArgs logicalcmdargs);

        void GetObjectsListRM(SQLObject sqlType
                    , LogicalCommandArgs logicalcmdargs);
        void GetObjectsList(bool bSource
                    , SQLObject type
                    , LogicalCommandArgs logicalcmdargs);

        void GetDependentObjectList(bool bDirection
                    , LogicalCommandArgs logicalcmdargs);
        void FillPairTree(LogicalCommandArgs logicalcmdargs);

        void GetRootPair(LogicalCommandArgs logicalcmdargs);
        void GetDDLScripts(ICNSPairNode icnspairnode // pair node
                                            , ICNSComparedDocs icnsncompareddocs // storage for DDL scripts
                                            , LogicalCommandArgs logicalcmdargs);
        /// <summary>
        /// Named GetNodeSyncScripts here, while the manager names its per-node method
        /// GetNodeSyncScript; both take a pair node and an IScriptBuilder.
        /// </summary>
        void GetNodeSyncScripts(ICNSPairNode icnspairnode // leaf: table
                                            , IScriptBuilder iscriptbuilder // object for building sync script for item of a pair
                                            , LogicalCommandArgs logicalcmdargs);
        void GetTreeSyncScript(bool bSyncDirection
                    , LogicalCommandArgs logicalcmdargs);
        void ExecuteScript(bool bSyncDirection
                    , ITreeSyncScript itreesyncscript
                    , LogicalCommandArgs logicalcmdargs);

        void GetPLSettings(LogicalCommandArgs logicalcmdargs);
        void SetPLSettings(ICNSPlSettings icnsplsettings
                    , LogicalCommandArgs logicalcmdargs);

        void LoadProject(string sFileName
                    , LogicalCommandArgs logicalcmdargs);
        void SaveProject(string sFileName
                                            , CNSProjectOptions cnsprojoptions
                    , LogicalCommandArgs logicalcmdargs);

        void CreateSnapshot(string sFileName
                    , ConnectionOptions connectionopts
                    , LogicalCommandArgs logicalcmdargs);
        void SaveSnapshot(bool bSource, string sFileName
                    , LogicalCommandArgs logicalcmdargs);

        void UniversalRM(object objParam
                    , LogicalCommandArgs logicalcmdargs);

        void CancelCurrentCommand();
        /// <summary>
        /// bFirst chooses between the first and the second command manager; the parameterless
        /// overload makes no such choice.
        /// </summary>
        void CancelCurrentCommand(bool bFirst);
        ICNSCommandManager CreateCmdManager(bool bFirst);
        /// <summary>
        /// This overload also passes the root manager Type explicitly, where the shorter one takes
        /// only the slot.
        /// </summary>
        ICNSCommandManager CreateCmdManager(bool bFirst, Type typeRootMnger);

        ICNSCommandManager GetCurrentCmdManager();
        /// <summary>
        /// Returns the manager chosen by bFirst, while GetCurrentCmdManager takes no argument.
        /// </summary>
        ICNSCommandManager SetCurrentCmdManager(bool bFirst);
        ICNSCommandManager ExchangeWClear();
        void CloseCmdManagers();
    }
}
