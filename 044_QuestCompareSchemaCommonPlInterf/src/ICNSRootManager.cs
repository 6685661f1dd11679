/*
 * Declares the entry point for a schema comparison. A caller sets a source server and a target
 * server, each from connection options or from an existing connection. It then gets the root pair
 * of the compared trees, and generates and executes a sync script in a chosen direction. Overloads
 * that take an ICommandProgress report progress, and the Clear methods take a flag to run garbage
 * collection. Projects, per-side snapshots, settings, masks and a logger can also be saved, loaded
 * or swapped through the same interface.
 */
using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public interface ICNSRootManager
    {
        event CommandExecutingEventHandler Executing;
        void RaiseExecuting();

		ICNSNode SetSourceServer(ConnectionOptions connectionOptions);
        ICNSNode SetSourceServer(ICNSConnection connection);
		ICNSNode SourceServer {get;}

		ICNSNode SetTargetServer(ConnectionOptions connectionOptions);
        ICNSNode SetTargetServer(ICNSConnection connection);
		ICNSNode TargetServer {get;}

		ICNSPairNode GetRootPair();
		ICNSPairNode GetRootPair(ICommandProgress iProgress);
		ICNSPairsCollection RootPairsCollection {get;}
		
		void ClearRootPair();
		void ClearRootPair(bool RunGC);

		void Clear();
		void Clear(bool RunGC);

        ArrayList GetDependentObjectsList(bool Direction);
		
		ITreeSyncScript ScriptGenerate(bool Direction);
		ITreeSyncScript ScriptGenerate(bool Direction, ICommandProgress iProgress);
		
		string ScriptExecute(bool Direction, ITreeSyncScript Script);
		string ScriptExecute(bool Direction, ITreeSyncScript Script, ICommandProgress iProgress);

		void SaveProject(string path, CNSProjectOptions options);
		void LoadProject(string path, ICommandProgress iProgress);
		
		void SaveSourceSnapshot(string path);
		void SaveTargetSnapshot(string path);

		void CreateSnapshot(string path, ConnectionOptions connectionOptions, ICommandProgress iProgress);

		ICNSPlSettings PlSettings {get; set;}
		ICNSMasksManager MasksManager {get; set;}

		object Universal(object arg);

		DBInd DBType { get; }
		DBInd ConvertToDBInd(string sDBType);

		ArrayList GetList(SQLObject sqlType);

		ICNSPLLogger PLLogger { get; set; }

		ICNSSwitcher Switcher { get; }
    }
}
