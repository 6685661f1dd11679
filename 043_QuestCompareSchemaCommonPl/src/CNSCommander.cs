/*
 * A Windows Forms control that forwards schema-compare requests to a current command manager and
 * brings the managers' callbacks back onto the thread that created the control's handle. Callers
 * first make a manager current with CreateCmdManager or SetCurrentCmdManager, using managers
 * supplied by a factory that is fetched once and cached. Each request method then passes the call
 * on together with this control's own handlers. When a command starts, reports progress or stops,
 * those handlers detach themselves as needed. They then use Invoke or BeginInvoke to run a Raise
 * method, which fires the matching public event on the owner thread. The shared state is the
 * current manager, the cached factory and the owner thread, which is recorded when the handle is
 * created.
 */
namespace Quest.Compare.Schema.Common.Pl
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	using Quest.Compare.Schema.Common.Pl;
	using Quest.Compare.General.SysInterfaces;
	using Quest.Compare.General.Sys;
	using Quest.Compare.Schema.Common.PlInterfaces;
	/// <summary>
	/// It derives from Control only to get a window handle, which Invoke and BeginInvoke need to
	/// marshal calls between threads.
	/// </summary>
	public class CNSCommander : System.Windows.Forms.Control,
		Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander,
		Quest.Compare.Schema.Common.PlInterfaces.ICNSCommandManagerLinked
	{	
		#region Data Members

		/// <summary>
		/// Must stay equal to the starting value of m_sThreadName, because the DefaultValue
		/// attribute on ThreadName uses it to decide whether the designer writes the property out.
		/// </summary>
		private const string c_sDefaultThreadName="SchemaDBModel";
		/// <summary>
		/// Read only when CreateCmdManager asks the factory for a new manager, so changing it later
		/// has no effect on a manager that already exists.
		/// </summary>
		private string m_sThreadName="SchemaDBModel";
		
		/// <summary>
		/// The manager that request methods forward to; it is null until CreateCmdManager or
		/// SetCurrentCmdManager runs, and Dispose sets it back to null.
		/// </summary>
		private ICNSCommandManager m_icnscmdmngr;

		/// <summary>
		/// Filled on first use by GetDBManagersFactory and reused after that; Dispose clears it, so
		/// a later call fetches it again.
		/// </summary>
		private ICNSCmdManagersFactory m_icnscmdmanagersfactory;

		/// <summary>
		/// The thread current when the handle was created; the event handlers compare against it to
		/// choose between BeginInvoke and Invoke, and it is null outside the handle's lifetime.
		/// </summary>
		private System.Threading.Thread m_threadOwner;
		#endregion

		#region Constructions

		public CNSCommander()
		{
			InitializeComponent();
			InitializeComponentOwn();
		}
		private void InitializeComponentOwn()
		{
			// The control is never meant to take keyboard focus, so it is kept out of the tab
			// order.
			this.TabStop = false;
		}
		protected override void Dispose( bool disposing )
		{
			// Detaches the handler added in CreateCmdManager, so a manager that outlives this
			// control no longer calls back into it.
			if(m_icnscmdmngr!=null)
				m_icnscmdmngr.QueueEmpty-=new EventHandlerAdv(this.OnQueueEmpty);
			
			// Only the references are dropped; the factory is not asked to free any manager here.
			m_icnscmdmanagersfactory=null;
			m_icnscmdmngr=null;

			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion
		#endregion

		#region Public Properties

		/// <summary>
		/// Category and Description show in the property grid, and DefaultValue refers to the
		/// constant so the two values stay in step.
		/// </summary>
		[
			Category("Program Logic"),
			DefaultValue(c_sDefaultThreadName),
			Description("Background thread name of the program logic.")
		]
		public virtual string ThreadName
		{
			get{return m_sThreadName;}
			set{m_sThreadName=value;}
		}
		/// <summary>
		/// Returns null while no manager is current, rather than throwing.
		/// </summary>
		public virtual System.Threading.Thread CommandThread
		{
			get
			{
				if(m_icnscmdmngr!=null)
					return m_icnscmdmngr.CommandThread;

				return null;
			}
		}

		#region ICNSImplementation

		/// <summary>
		/// Unlike the request methods, this and the next members call the manager with no null
		/// check, so a manager must already be current.
		/// </summary>
		public virtual bool CanChangeThreadMode()
		{
			return m_icnscmdmngr.CanChangeThreadMode();
		}
		public virtual bool TrySetSycnThreadMode()
		{
			return m_icnscmdmngr.TrySetSycnThreadMode();
		}
		public virtual bool SetAsycnThreadMode()
		{
			return m_icnscmdmngr.SetAsycnThreadMode();
		}
		public virtual bool IsSyncThreadMode()
		{
			return m_icnscmdmngr.IsSyncThreadMode();
		}

		public virtual Quest.Compare.General.SysInterfaces.ILogicalCommand  LastExecutedCommand
		{
			get{return m_icnscmdmngr.LastExecutedCommand;}
		}
		#endregion

		#endregion 
		
		#region Events 

		/// <summary>
		/// The four events are always raised through the Raise methods below, on the thread that
		/// owns the handle.
		/// </summary>
		public virtual event CmdStartEventHandler CmdStart;

		public virtual event CmdExecutingEventHandler CmdExecuting;

		public virtual event CmdStopEventHandler CmdStop;

		public virtual event Quest.Compare.General.SysInterfaces.EventHandlerAdv QueueEmpty;
		#endregion 

		#region Public Methods

		/// <summary>
		/// Does nothing when no manager is current; otherwise asks that manager to start its
		/// command queue.
		/// </summary>
		public virtual void Start()
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.StartCommandQueue();
		}
		/// <summary>
		/// Every request method follows one pattern: it returns quietly if no manager is current,
		/// and it forwards its arguments unchanged along with OnCommandStop. That way the finished
		/// command reports back through this control.
		/// </summary>
		public virtual void SetConnectParams(Quest.Compare.Schema.Common.PlInterfaces.ConnectionOptions connectionopts,bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.SetConnectParams(
				connectionopts,bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetConnectParams(bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetConnectParams(bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void SetDBName(string sDBName,bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.SetDBName(sDBName,bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void Connect(bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.Connect(bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetServer(bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetServer(bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetDBList(bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetDBList(bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetSchemasList(bool bSource,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetSchemasList(bSource,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetObjectsListRM(Quest.Compare.Schema.Common.PlInterfaces.SQLObject sqlType, Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetObjectsListRM(sqlType,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetObjectsList(bool bSource,Quest.Compare.Schema.Common.PlInterfaces.SQLObject type,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetObjectsList(bSource,type,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}

		/// <summary>
		/// This request, and the others that also pass OnCommandStart and OnCommandExecuting, can
		/// report start and progress as well as stop.
		/// </summary>
		public virtual void FillPairTree(Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.FillPairTree(new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				new Quest.Compare.General.SysInterfaces.CommandStartEventHandler(this.OnCommandStart),
				new Quest.Compare.General.SysInterfaces.CommandExecutingEventHandler(this.OnCommandExecuting),
				logicalcmdargs);
		}
		public virtual void GetRootPair(Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetRootPair(new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				new Quest.Compare.General.SysInterfaces.CommandStartEventHandler(this.OnCommandStart),
				new Quest.Compare.General.SysInterfaces.CommandExecutingEventHandler(this.OnCommandExecuting),logicalcmdargs);
		}
		/// <summary>
		/// objParam is passed through untouched; this control never reads it.
		/// </summary>
		public virtual void UniversalRM(object objParam, Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.UniversalRM(objParam, new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}

		/// <summary>
		/// Only the stop handler is attached, so CmdStart and CmdExecuting are never raised for
		/// this request.
		/// </summary>
		public virtual void GetDDLScripts(
			Quest.Compare.Schema.Common.PlInterfaces.ICNSPairNode icnspairnode,
			Quest.Compare.General.SysInterfaces.ICNSComparedDocs icnsncompareddocs,
			Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetDDLScripts(icnspairnode,icnsncompareddocs,			
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetNodeSyncScripts(
			Quest.Compare.Schema.Common.PlInterfaces.ICNSPairNode icnspairnode,
			Quest.Compare.Schema.Common.PlInterfaces.IScriptBuilder iscriptbuilder,
			Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			// Forwards to the manager method named GetNodeSyncScript, whose name is singular,
			// unlike this wrapper's.
			commandmanager.GetNodeSyncScript(icnspairnode,iscriptbuilder,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		/// <summary>
		/// bSyncDirection is forwarded as given; this control attaches no meaning to true or false.
		/// </summary>
		public virtual void GetTreeSyncScript(bool bSyncDirection,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetTreeSyncScript(
				bSyncDirection,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				new Quest.Compare.General.SysInterfaces.CommandStartEventHandler(this.OnCommandStart),
				new Quest.Compare.General.SysInterfaces.CommandExecutingEventHandler(this.OnCommandExecuting),
				logicalcmdargs);
		}
		public virtual void ExecuteScript(bool bSyncDirection,Quest.Compare.Schema.Common.PlInterfaces.ITreeSyncScript itreesyncscript,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.ExecuteScript(
				bSyncDirection,
				itreesyncscript,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				new Quest.Compare.General.SysInterfaces.CommandStartEventHandler(this.OnCommandStart),
				new Quest.Compare.General.SysInterfaces.CommandExecutingEventHandler(this.OnCommandExecuting),
				logicalcmdargs);
		}

		public virtual void GetDependentObjectList(bool bDirection,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetDependentObjectList(bDirection,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void GetPLSettings(Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.GetPLSettings(
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		public virtual void SetPLSettings(Quest.Compare.Schema.Common.PlInterfaces.ICNSPlSettings icnsplsettings,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.SetPLSettings(icnsplsettings,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}
		/// <summary>
		/// Loading attaches all three handlers, but SaveProject below attaches only the stop
		/// handler.
		/// </summary>
		public virtual void LoadProject(string sFileName,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.LoadProject(sFileName,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				new Quest.Compare.General.SysInterfaces.CommandStartEventHandler(this.OnCommandStart),
				new Quest.Compare.General.SysInterfaces.CommandExecutingEventHandler(this.OnCommandExecuting),
				logicalcmdargs);
		}
		public virtual void SaveProject(string sFileName, Quest.Compare.Schema.Common.PlInterfaces.CNSProjectOptions cnsprojoptions,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.SaveProject(sFileName,cnsprojoptions,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}

		/// <summary>
		/// Creating a snapshot reports start and progress, but SaveSnapshot reports only stop.
		/// </summary>
		public virtual void CreateSnapshot(string sFileName,Quest.Compare.Schema.Common.PlInterfaces.ConnectionOptions connectionopts,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.CreateSnapshot(sFileName,connectionopts,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				new Quest.Compare.General.SysInterfaces.CommandStartEventHandler(this.OnCommandStart),
				new Quest.Compare.General.SysInterfaces.CommandExecutingEventHandler(this.OnCommandExecuting),
				logicalcmdargs);
		}
		public virtual void SaveSnapshot(bool bSource,string sFileName,Quest.Compare.General.SysInterfaces.LogicalCommandArgs logicalcmdargs)
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.SaveSnapshot(bSource,sFileName,
				new Quest.Compare.General.SysInterfaces.CommandStopEventHandler(this.OnCommandStop),
				logicalcmdargs);
		}

		#region ICNSCommandManagerLinked Members
		
		/// <summary>
		/// Cancels the command on the manager held in m_icnscmdmngr; it does nothing if none is
		/// current.
		/// </summary>
		public virtual void CancelCurrentCommand()
		{
			ICNSCommandManager commandmanager=GetCurrentCmdManager();
			if(commandmanager==null)
				return;
			commandmanager.CancelCurrentCommand();
		}
		/// <summary>
		/// Skips m_icnscmdmngr and asks the factory directly: true uses GetLastToFirst and false
		/// uses GetCurrent. The chosen manager is not stored, and a null result is ignored.
		/// </summary>
		public virtual void CancelCurrentCommand(bool bFirst)
		{
			CNSCmdManagersAction action=bFirst?CNSCmdManagersAction.GetLastToFirst:CNSCmdManagersAction.GetCurrent;
			ICNSCmdManagersFactory factory=GetDBManagersFactory();
			ICNSCommandManager commandmanager= factory.GetCommandManager(action,null,null);
			if(commandmanager==null)
				return;
			commandmanager.CancelCurrentCommand();

		}
		/// <summary>
		/// Fetches the factory lazily through CNSInstance.GetInstance(this) and caches it, so the
		/// control's other members reuse one factory.
		/// </summary>
		public virtual ICNSCmdManagersFactory GetDBManagersFactory()
		{
			if(m_icnscmdmanagersfactory==null)
				m_icnscmdmanagersfactory=CNSInstance.GetInstance(this).GetCmdManagersFactory();
			
			return m_icnscmdmanagersfactory;
		}
		public virtual ICNSCommandManager CreateCmdManager(bool bFirst)
		{
			return CreateCmdManager(bFirst,null);
		}
		/// <summary>
		/// bFirst picks CreateFirst or CreateLast, and a null type falls back to the factory's
		/// DefaultRootManagerType. The new manager becomes current, is linked back through
		/// SetCommander, and has its QueueEmpty wired to OnQueueEmpty.
		/// </summary>
		public virtual ICNSCommandManager CreateCmdManager(bool bFirst,System.Type typeRootMnger)
		{
			CNSCmdManagersAction action=bFirst?CNSCmdManagersAction.CreateFirst:CNSCmdManagersAction.CreateLast;
			ICNSCmdManagersFactory factory=GetDBManagersFactory();
			if(typeRootMnger==null)
				typeRootMnger=factory.DefaultRootManagerType;
			
			m_icnscmdmngr= factory.GetCommandManager(action,typeRootMnger,this.m_sThreadName);
			m_icnscmdmngr.SetCommander(this);
			m_icnscmdmngr.QueueEmpty+=new Quest.Compare.General.SysInterfaces.EventHandlerAdv(this.OnQueueEmpty);
			return m_icnscmdmngr;
		}
		/// <summary>
		/// Returns only the stored field; it does not ask the factory, so it can differ from the
		/// factory's own current manager.
		/// </summary>
		public virtual ICNSCommandManager GetCurrentCmdManager()
		{
			return m_icnscmdmngr;
		}
		/// <summary>
		/// Adopts a manager the factory already holds, using GetLastToFirst or GetCurrent as in the
		/// cancel overload. Unlike CreateCmdManager it does not subscribe to QueueEmpty.
		/// </summary>
		public virtual ICNSCommandManager SetCurrentCmdManager(bool bFirst)
		{
			CNSCmdManagersAction action=bFirst?CNSCmdManagersAction.GetLastToFirst:CNSCmdManagersAction.GetCurrent;
			m_icnscmdmngr= GetDBManagersFactory().GetCommandManager(action,null,null);
			m_icnscmdmngr.SetCommander(this);
			return m_icnscmdmngr;
		}
	
		/// <summary>
		/// Returns m_icnscmdmngr, which this method does not reassign. The caller therefore gets
		/// whatever manager was stored before the switch.
		/// </summary>
		public virtual ICNSCommandManager ExchangeWClear()
		{
			CloseCurrentCmdManager();
			ICNSCmdManagersFactory factory=GetDBManagersFactory();
			factory.Modify(CNSCmdManagersAction.SwitchToLastWCR);
			return m_icnscmdmngr;
		}
		/// <summary>
		/// Frees all managers first and then switches, in that order. m_icnscmdmngr is left
		/// pointing at its old manager.
		/// </summary>
		public virtual void CloseCmdManagers()
		{
			ICNSCmdManagersFactory factory=GetDBManagersFactory();
			factory.Modify(CNSCmdManagersAction.FreeAll);
			factory.Modify(CNSCmdManagersAction.SwitchToLast);
		}
		public virtual void CloseCurrentCmdManager()
		{
			ICNSCmdManagersFactory factory=GetDBManagersFactory();
			// This is a reference comparison, because == on interface types cannot be overloaded.
			// If the stored manager is the factory's current one, the factory switches to the
			// last; otherwise it frees all. For example, a manager adopted with
			// SetCurrentCmdManager(false) matches, so SwitchToLast is used.
			CNSCmdManagersAction action=(m_icnscmdmngr==factory.GetCommandManager(CNSCmdManagersAction.GetCurrent,null,null))?CNSCmdManagersAction.SwitchToLast:CNSCmdManagersAction.FreeAll;
			factory.Modify(action);
		}

		#endregion

		#endregion 

		#region Protected Methods

		#region OverrideEvents

		protected override void OnHandleCreated(System.EventArgs e)
		{
			// The base runs first, then the creating thread is recorded, since handle creation
			// happens on the thread that will own the control.
			base.OnHandleCreated( e );
			m_threadOwner=Thread.CurrentThread;
		}
		protected override void OnHandleDestroyed(System.EventArgs e)
		{
			// Cleared before the base call, while IsHandleCreated still guards the handlers
			// against using a dead handle.
			m_threadOwner=null;
			base.OnHandleDestroyed( e );
		}
		#endregion

		#region Handle Command Events

		/// <summary>
		/// The sender must be an ILogicalCommand whose GetCommandData returns an object array.
		/// </summary>
		protected virtual void OnCommandStop(object sender, CommandStopEventArgs e)
		{
			ILogicalCommand cmd=(ILogicalCommand)sender;
			IProgressiveCommand icmd=cmd as IProgressiveCommand;
			// Both subscriptions are removed so a stopped command neither reports again nor keeps
			// this control referenced.
			if(icmd!=null)
				icmd.Executing-=new CommandExecutingEventHandler(this.OnCommandExecuting);
			cmd.Stop-=new CommandStopEventHandler(this.OnCommandStop);
			try
			{
				if(IsHandleCreated)
				{	
					CmdStopEventHandler handler=new CmdStopEventHandler(RaiseCmdStop);
					// From another thread the call is queued asynchronously. It carries a
					// memberwise clone of the arguments and a shallow copy of the data array, so
					// the worker can change its own copies afterwards. On the owner thread, Invoke
					// runs the handler directly with the originals.
					if(Thread.CurrentThread!=m_threadOwner)
						this.BeginInvoke(handler,new object[]{cmd.GetType(),((CommandStopEventArgs)e).GetMemberwiseClone(),((object[])cmd.GetCommandData()).Clone()});
					else
						this.Invoke(handler,new object[]{cmd.GetType(),e,(object[])cmd.GetCommandData()});
				}
			}
			catch(System.InvalidOperationException)
			{}
		}
		/// <summary>
		/// Only the Start subscription is removed, since progress and stop events still follow.
		/// </summary>
		protected virtual void OnCommandStart(object sender, CommandStartEventArgs e)
		{
			ILogicalCommand cmd=(ILogicalCommand)sender;
			cmd.Start-=new CommandStartEventHandler(this.OnCommandStart);
			try
			{
				if(IsHandleCreated)
				{	
					CmdStartEventHandler handler=new CmdStartEventHandler(RaiseCmdStart);
					// Always uses the synchronous Invoke with copied arguments, even from a worker
					// thread. The reporting thread therefore waits until every CmdStart subscriber
					// has returned.
					this.Invoke(handler,new object[]{cmd.GetType(),((CommandStartEventArgs)e).GetMemberwiseClone(),((object[])cmd.GetCommandData()).Clone()});
				}
			}
			catch(System.InvalidOperationException)
			{}
		}
		/// <summary>
		/// The handler stays attached because progress arrives many times; OnCommandStop detaches
		/// it when the command ends.
		/// </summary>
		protected virtual void OnCommandExecuting(object sender, CommandExecutingEventArgs e)
		{
			try
			{
				IProgressiveCommand cmd=(IProgressiveCommand)sender;
				if(IsHandleCreated)
				{	
					CmdExecutingEventHandler handler=new CmdExecutingEventHandler(RaiseCmdExecuting);
					if(Thread.CurrentThread!=m_threadOwner)
						this.BeginInvoke(handler,new object[]{cmd.GetType(),((CommandExecutingEventArgs)e).GetMemberwiseClone(),((object[])((ILogicalCommand)cmd).GetCommandData()).Clone()});
					else
						this.Invoke(handler,new object[]{cmd.GetType(),e,(object[])((ILogicalCommand)cmd).GetCommandData()});
				}
			}
			catch(System.InvalidOperationException)
			{}
		}

		/// <summary>
		/// The same marshaling as the command handlers, without command data. The sender is passed
		/// through as it is.
		/// </summary>
		protected void OnQueueEmpty(object oSender, EventArgsAdv e)
		{
			try
			{
				if(IsHandleCreated)
				{	
					EventHandlerAdv handler=new EventHandlerAdv(this.RaiseQueueEmpty);
					if(Thread.CurrentThread!=m_threadOwner)
						this.BeginInvoke(handler,new object[]{oSender,e.GetMemberwiseClone()});
					else
						this.Invoke(handler,new object[]{oSender,e});
				}
			}
			catch(System.InvalidOperationException)
			{}
		}

		#endregion

		#region Raise Events

		/// <summary>
		/// Runs on the owner thread. The command-data array passed by the handlers becomes oParams
		/// directly, and nothing happens when no subscriber is attached.
		/// </summary>
		protected virtual void RaiseCmdStop(System.Type typeCmd, CommandStopEventArgs e, params object[] oParams)
		{
			if(CmdStop!=null)
				CmdStop(typeCmd, e, oParams);
			return;

		}

		/// <summary>
		/// Mirrors RaiseCmdStop for the start notification, receiving the cloned arguments and
		/// copied array from OnCommandStart.
		/// </summary>
		protected virtual void RaiseCmdStart(System.Type typeCmd, CommandStartEventArgs e, params object[] oParams)
		{
			if(CmdStart!=null)
				CmdStart(typeCmd, e, oParams);
			return;
		}

		/// <summary>
		/// Called once per progress report, so subscribers should return quickly when the handler
		/// used the synchronous Invoke.
		/// </summary>
		protected virtual void RaiseCmdExecuting(System.Type typeCmd, CommandExecutingEventArgs e, params object[] oParams)
		{
			if(CmdExecuting!=null)
				CmdExecuting(typeCmd, e, oParams);
			return;
		}

		/// <summary>
		/// Forwards the manager's QueueEmpty notification, passing the original sender through,
		/// with a cloned argument object when it crossed threads.
		/// </summary>
		protected virtual void RaiseQueueEmpty(object oSender, EventArgsAdv e)
		{
			if(QueueEmpty!=null)
				QueueEmpty(oSender, e);
			return;
		}
 
		#endregion
		#endregion 
	}
}
