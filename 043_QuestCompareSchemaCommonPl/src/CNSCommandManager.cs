/*
 * Turns schema-compare requests into command objects and puts them on one command queue, which is
 * created the first time it is needed. Most request methods follow the same steps: get the queue
 * from GetCommandQueue, build the matching CNSCmd object, give it the LogicalCommandArgs, attach
 * the caller's Stop handler, and in the longer overloads the optional Start and Executing
 * handlers, then enqueue it. The shorter overloads forward to the longer ones with null for the
 * optional handlers. StartCommandQueue opens the queue and subscribes OnQueueEmpty, which passes
 * the queue's QueueEmpty notification on to this object's own subscribers. Dispose unsubscribes
 * that handler and closes the queue.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Owns at most one command queue at a time. Every enqueue method returns as soon as the
	/// command is queued, and results come back only through the handlers attached to each command.
	/// </summary>
	public class CNSCommandManager : ICNSCommandManager, IDisposable
	{
		// Members
		private ICNSCommandQueue			m_icnscmdqueue;
		/// <summary>
		/// Set only by SetCommander and cleared in Dispose; no other member of this class reads it.
		/// </summary>
		private ICNSCommander				m_icnscmder = null;
		// information about the RootManager class
		private Type						m_typeRootMnger;
		/// <summary>
		/// Passed only to the queue's constructor. It becomes null once the first queue is built or
		/// after Dispose, so any queue built after that gets a null name.
		/// </summary>
		private string						m_sThreadName = String.Empty;

		//===================================

		public CNSCommandManager(Type typeRootMnger)
			: this(typeRootMnger, String.Empty)
		{}

		/// <summary>
		/// Only stores the values. No queue exists until a method calls GetCommandQueue.
		/// </summary>
		public CNSCommandManager(Type typeRootMnger, string sThreadName)
		{
			m_typeRootMnger = typeRootMnger;
			m_sThreadName = sThreadName;
		}

		public void Close()
		{
			Dispose();
		}

		/// <summary>
		/// After this runs, m_icnscmdqueue is null, so the next request builds a fresh queue
		/// through GetCommandQueue. That new queue is not opened or subscribed to until
		/// StartCommandQueue is called again.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (m_icnscmdqueue != null)
			{
				// Removing with a new delegate instance works because delegates compare equal when
				// they have the same target and method, so this removes the handler added in
				// StartCommandQueue.
				m_icnscmdqueue.QueueEmpty -= new EventHandlerAdv(OnQueueEmpty);
			}
			
			m_icnscmder = null;

			// The queue is closed only on the disposing path; with false it is dropped without
			// Close.
			if (bDisposing && m_icnscmdqueue != null)
			{
				m_icnscmdqueue.Close();
			}
			m_icnscmdqueue = null;
			m_sThreadName = null;
		}

		// Implementation of the IDispose interface
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Raised by OnQueueEmpty, which runs only after StartCommandQueue has subscribed it to the
		/// queue.
		/// </summary>
		public virtual event EventHandlerAdv QueueEmpty;



		public virtual Type RootManagerType
		{
			get { return m_typeRootMnger; }
		}

		/// <summary>
		/// Unlike the request methods, this does not create the queue; it returns null until one
		/// exists.
		/// </summary>
		public virtual System.Threading.Thread CommandThread
		{
			get 
			{
				if (m_icnscmdqueue != null)
				{
					return m_icnscmdqueue.CommandThread;
				}
				return null;
			}
		}
		/// <summary>
		/// These thread-mode members read m_icnscmdqueue directly instead of going through
		/// GetCommandQueue. So they require a queue to already exist, through StartCommandQueue or
		/// an earlier request; otherwise the field is null.
		/// </summary>
		public virtual bool CanChangeThreadMode()
		{
			return m_icnscmdqueue.CanChangeThreadMode();
		}
		public virtual bool TrySetSycnThreadMode()
		{
			return m_icnscmdqueue.TrySetSycnThreadMode();
		}
		public virtual bool SetAsycnThreadMode()
		{
			return m_icnscmdqueue.SetAsycnThreadMode();
		}
		public virtual bool IsSyncThreadMode()
		{
			return m_icnscmdqueue.IsSyncThreadMode();
		}
		/// <summary>
		/// Like the thread-mode members, this needs the queue to already exist.
		/// </summary>
		public virtual ILogicalCommand LastExecutedCommand
		{
			get
			{
				return m_icnscmdqueue.LastExecutedCommand;
			}
		}

		// Used to acces and start QueueCommand
		public void StartCommandQueue()
		{
			// ICNSCommandQueue is used here through the ICommandQueue interface. Each call
			// subscribes OnQueueEmpty again, so calling this twice raises QueueEmpty twice for
			// each notification from the queue.
			ICommandQueue icmd = GetCommandQueue();
			icmd.Open();
			icmd.QueueEmpty += new EventHandlerAdv(OnQueueEmpty);
		}

		// Implementation of IRootMngCommands interface

		// SetConnectParams - sets connect information for a connection
		public virtual void SetConnectParams(ConnectionOptions connectionopts, bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// bSource picks which side of the comparison the options apply to; the same flag is
			// used by the other per-connection requests below.
			CNSCmdSetConnectParams icmd = new CNSCmdSetConnectParams(connectionopts, bSource);
			// The args and handlers are set before Enqueue so the command is fully set up before
			// the queue can run it.
			icmd.SetCommandAgrs(logicalcmdargs);
			// Here, and in GetConnectParams, the Stop handler is attached only when it is not
			// null; most other request methods attach it without checking.
			if (cmdstopeventhndler != null)
			{
				icmd.Stop += cmdstopeventhndler;
			}
			commdq.Enqueue(icmd);
		}

		// GetConnectInfo - retrives connect information for a connection
		public virtual void GetConnectParams(bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetConnectParams icmd = new CNSCmdGetConnectParams(bSource);
			icmd.SetCommandAgrs(logicalcmdargs);
			if (cmdstopeventhndler != null)
			{
				icmd.Stop += cmdstopeventhndler;
			}
			commdq.Enqueue(icmd);
		}

		// SetDBName - sets DBName for a connection
		public virtual void SetDBName(string sDBName, bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdSetDBName icmd = new CNSCmdSetDBName(sDBName, bSource);
			icmd.SetCommandAgrs(logicalcmdargs);
			// The Stop handler is attached without a null check, unlike the two connect-parameter
			// requests above.
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// Connect - establishes a connection
		public virtual void Connect(bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// Connecting is queued like any other command, so requests queued after it on the same
			// queue go in behind it.
			CNSCmdConnect icmd = new CNSCmdConnect(bSource);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}
        //GetServer - retrieves the current server
        public virtual void GetServer(bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
        {
            ICNSCommandQueue commdq = GetCommandQueue();
            if (commdq == null) return;
            // Only the side flag is passed; the server value is returned through the Stop
            // handler's event.
            CNSCmdGetServer icmd = new CNSCmdGetServer(bSource);
            icmd.SetCommandAgrs(logicalcmdargs);
            icmd.Stop += cmdstopeventhndler;
            commdq.Enqueue(icmd);
        }
		// GetDBList - retrieves database list
		public virtual void GetDBList(bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetDBList icmd = new CNSCmdGetDBList(bSource);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// GetSchemasList - retrieves Schemas list
		public virtual void GetSchemasList(bool bSource, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetSchemasList icmd = new CNSCmdGetSchemasList(bSource);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// GetObjectsListRM - retrieves DB Objects List
		public virtual void GetObjectsListRM(SQLObject sqlType, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetObjectListRM icmd = new CNSCmdGetObjectListRM(sqlType);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		/// <summary>
		/// Asks for objects of one SQLObject type on the side chosen by bSource.
		/// </summary>
		public virtual void GetObjectsList(bool bSource, SQLObject type, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetObjectsList icmd = new CNSCmdGetObjectsList(bSource, type);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// GetTreeSyncScript - obtains sync script for a tree 
		public virtual void GetTreeSyncScript(bool bSyncDirection, CommandStopEventHandler cmdstopeventhndler, CommandStartEventHandler cmdeventhndlerStart, 
			CommandExecutingEventHandler cmdexecutinghndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetTreeSyncScript icmd = new CNSCmdGetTreeSyncScript(bSyncDirection);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			// Start and Executing are optional; each is attached only when the caller passes one,
			// so the shorter overload can pass null for both.
			if (cmdeventhndlerStart != null)
			{
				icmd.Start += cmdeventhndlerStart;
			}
			if (cmdexecutinghndler != null)
			{
				icmd.Executing += cmdexecutinghndler;
			}
			commdq.Enqueue(icmd);
		}

		// GetTreeSyncScript - obtains sync script for a tree 
		public virtual void GetTreeSyncScript(bool bSyncDirection, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			// Same request as above with no Start or Executing handlers.
			GetTreeSyncScript(bSyncDirection, cmdstopeventhndler, null, null, logicalcmdargs); 
		}

		// ExecuteScript - executes script for current pair tree
		public virtual void ExecuteScript(bool bSyncDirection, ITreeSyncScript itreesyncscript, CommandStopEventHandler cmdstopeventhndler, 
										  CommandStartEventHandler cmdeventhndlerStart, CommandExecutingEventHandler cmdexecutinghndler, 
			LogicalCommandArgs logicalcmdargs)		
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// The script object is handed to the command as given, together with the direction
			// flag.
			CNSCmdExecuteScript icmd = new CNSCmdExecuteScript(bSyncDirection, itreesyncscript);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			if (cmdeventhndlerStart != null)
			{
				icmd.Start += cmdeventhndlerStart;
			}
			if (cmdexecutinghndler != null)
			{
				icmd.Executing += cmdexecutinghndler;
			}
			commdq.Enqueue(icmd);
		}

		// ExecuteScript - executes script for current pair tree
		public virtual void ExecuteScript(bool bSyncDirection, ITreeSyncScript itreesyncscript, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)		
		{
			// Forwards with null Start and Executing handlers.
			ExecuteScript(bSyncDirection, itreesyncscript, cmdstopeventhndler, null, null, logicalcmdargs); 
		}

		// FillPairTree - buils current pair tree
		public virtual void FillPairTree(CommandStopEventHandler cmdstopeventhndler, CommandStartEventHandler cmdeventhndlerStart, CommandExecutingEventHandler cmdexecutinghndler,
			LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// Needs no arguments of its own; anything else it needs comes through logicalcmdargs.
			CNSCmdFillPairTree icmd = new CNSCmdFillPairTree();
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			if (cmdeventhndlerStart != null)
			{
				icmd.Start += cmdeventhndlerStart;
			}
			if (cmdexecutinghndler != null)
			{
				icmd.Executing += cmdexecutinghndler;
			}
			commdq.Enqueue(icmd);
		}

		// FillPairTree - buils current pair tree
		public virtual void FillPairTree(CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			// Forwards with null Start and Executing handlers.
			FillPairTree(cmdstopeventhndler, null, null, logicalcmdargs);
		}
		// GetRootPair - retreives root pair of current pair tree
		public virtual void GetRootPair(CommandStopEventHandler cmdstopeventhndler, CommandStartEventHandler cmdeventhndlerStart, 
										CommandExecutingEventHandler cmdexecutinghndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// Built with no arguments; it presumably works on the pair tree built by FillPairTree.
			CNSCmdGetRootPair icmd = new CNSCmdGetRootPair();
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			if (cmdeventhndlerStart != null)
			{
				icmd.Start += cmdeventhndlerStart;
			}
			if (cmdexecutinghndler != null)
			{
				icmd.Executing += cmdexecutinghndler;
			}
			commdq.Enqueue(icmd);
		}

		// GetRootPair - retreives root pair of current pair tree
		public virtual void GetRootPair(CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			// Forwards with null Start and Executing handlers.
			GetRootPair(cmdstopeventhndler, null, null, logicalcmdargs);
		}

		/// <summary>
		/// Queues DDL retrieval for a single pair node and hands the compared-documents object to
		/// the command.
		/// </summary>
		public virtual void GetDDLScripts(ICNSPairNode icnspairnode, ICNSComparedDocs icnsncompareddocs,
										  CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetDDLScripts icmd = new CNSCmdGetDDLScripts(icnspairnode, icnsncompareddocs);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		/// <summary>
		/// Queues sync-script generation for one pair node using the given script builder.
		/// </summary>
		public virtual void GetNodeSyncScript(ICNSPairNode icnspairnode, IScriptBuilder iscriptbuilder, 
			CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			CNSCmdGetNodeSyncScript icmd = new CNSCmdGetNodeSyncScript(icnspairnode, iscriptbuilder);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// UniversalRM
		public virtual void UniversalRM(object objParam,
			CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// objParam goes to the command as an untyped object, so its meaning is decided by
			// CNSCmdRMUniversal.
			CNSCmdRMUniversal icmd = new CNSCmdRMUniversal(objParam);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// GetDependentObjectList
		public virtual void GetDependentObjectList(bool bDirection,
			CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// bDirection is passed through unchanged to pick which direction of dependencies to
			// list.
			CNSCmdGetDependentObjectList icmd = new CNSCmdGetDependentObjectList(bDirection);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// GetPLSettings
		public virtual void GetPLSettings(CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// Gets the settings object; the result comes back through the Stop handler.
			CNSCmdGetPLSettings icmd = new CNSCmdGetPLSettings();
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// SetPLSettings
		public virtual void SetPLSettings(ICNSPlSettings icnsplsettings, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// The settings object is passed to the command as it is.
			CNSCmdSetPLSettings icmd = new CNSCmdSetPLSettings(icnsplsettings);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}

		// LoadProject
		public virtual void LoadProject(string sFileName,
			CommandStopEventHandler cmdstopeventhndler, CommandStartEventHandler cmdeventhndlerStart, 
			CommandExecutingEventHandler cmdexecutinghndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// Only the file name is captured; the file is read when the queue runs the command,
			// not when this method is called.
			CNSCmdLoadProject icmd = new CNSCmdLoadProject(sFileName);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			if (cmdeventhndlerStart != null)
			{
				icmd.Start += cmdeventhndlerStart;
			}
			if (cmdexecutinghndler != null)
			{
				icmd.Executing += cmdexecutinghndler;
			}
			commdq.Enqueue(icmd);
		}

		// LoadProject
		public virtual void LoadProject(string sFileName, CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			// Forwards with null Start and Executing handlers.
			LoadProject(sFileName, cmdstopeventhndler, null, null, logicalcmdargs);
		}

		// SaveProject
		public virtual void SaveProject(string sFileName, CNSProjectOptions cnsprojoptions,
			CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// Both the file name and the project options are captured when the command is built.
			CNSCmdSaveProject icmd = new CNSCmdSaveProject(sFileName, cnsprojoptions);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}



		// CreateSnapshot
		public virtual void CreateSnapshot(string sFileName, ConnectionOptions connectionopts, 
			CommandStopEventHandler cmdstopeventhndler, CommandStartEventHandler cmdeventhndlerStart, 
			CommandExecutingEventHandler cmdexecutinghndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// The snapshot is built from the given connection options, not from either side's
			// connection.
			CNSCmdCreateSnapshot icmd = new CNSCmdCreateSnapshot(sFileName, connectionopts);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			if (cmdeventhndlerStart != null)
			{
				icmd.Start += cmdeventhndlerStart;
			}
			if (cmdexecutinghndler != null)
			{
				icmd.Executing += cmdexecutinghndler;
			}
			commdq.Enqueue(icmd);
		}

		// CreateSnapshot
		public virtual void CreateSnapshot(string sFileName, ConnectionOptions connectionopts, 
			CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			// Forwards with null Start and Executing handlers.
			CreateSnapshot(sFileName, connectionopts, cmdstopeventhndler, null, null, logicalcmdargs);
		}


		// SaveSnapshot
		public virtual void SaveSnapshot(bool bSource, string sFileName,
			CommandStopEventHandler cmdstopeventhndler, LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			// bSource picks which side's snapshot is written to sFileName.
			CNSCmdSaveSnapshot icmd = new CNSCmdSaveSnapshot(bSource, sFileName);
			icmd.SetCommandAgrs(logicalcmdargs);
			icmd.Stop += cmdstopeventhndler;
			commdq.Enqueue(icmd);
		}


		// methods:

		public void SetCommander(ICNSCommander icnscmder)
		{
			// Only stores the reference; it is not passed on to the queue.
			m_icnscmder = icnscmder;
		}
		
		// will cancel the curent command on the queue
		public void CancelCurrentCommand()
		{
			// Like the request methods, this builds a queue if none exists yet, so calling it
			// before any request creates an empty queue.
			ICNSCommandQueue commdq = GetCommandQueue();
			if (commdq == null) return;
			commdq.CancelCurrentCommand();
		}


		// Returns the actual CommandQueue object - rises it if needed
		protected ICNSCommandQueue GetCommandQueue()
		{
			// Lazy creation. For example, a manager built with the name "Worker" creates its queue
			// named "Worker" on the first call, then clears the field, so later calls reuse that
			// same queue.
			if (m_icnscmdqueue == null)
			{
				m_icnscmdqueue = new CNSCommandQueue(RootManagerType, m_sThreadName);
				//Fore GUI thay needs to know thread name
				m_sThreadName = null;
			}
			return m_icnscmdqueue;
		}

		// will rise event for the outtside world that no more commands are on the queue
		protected void OnQueueEmpty(object oSender, EventArgsAdv e)
		{
			// The queue's sender is passed on unchanged, so subscribers see the queue, not this
			// manager, as the sender.
			if(QueueEmpty != null)
				QueueEmpty(oSender,e);
		}

	}
}
