/*
 * Forwards each IVSSEvents callback to a public delegate field of matching type, so code can
 * listen to single events by assigning those fields. Each Before callback, and BeginCommand,
 * returns false when its field is null, and otherwise returns what the delegate returns. Each
 * After callback, and EndCommand, calls its delegate only when one is set. m_dwCookie starts at 0,
 * and nothing in this class changes or reads it.
 */
using System.Runtime.InteropServices;
namespace Quest.Toad.Interop.SSAPI
{
	/// <summary>
	///  Wrapper class for handling events fired by Vss
	/// </summary>
	[ClassInterfaceAttribute(ClassInterfaceType.None), TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class IVSSEvents_SinkHelper : IVSSEvents 
	{
	
       /// <summary>Delegates for the different events that can be sinked.</summary>
		public IVSSEvents_BeforeAddEventHandler m_BeforeAddDelegate; 
		/// <summary>
		/// Any of these fields may be null. A null field turns its callback into a no-op, or into a
		/// false result for callbacks that return a bool.
		/// </summary>
		public IVSSEvents_AfterAddEventHandler m_AfterAddDelegate; 
		public IVSSEvents_BeforeCheckoutEventHandler m_BeforeCheckoutDelegate; 
		public IVSSEvents_AfterCheckoutEventHandler m_AfterCheckoutDelegate; 
		public IVSSEvents_BeforeCheckinEventHandler m_BeforeCheckinDelegate; 
		public IVSSEvents_AfterCheckinEventHandler m_AfterCheckinDelegate; 
		public IVSSEvents_BeforeUndoCheckoutEventHandler m_BeforeUndoCheckoutDelegate; 
		public IVSSEvents_AfterUndoCheckoutEventHandler m_AfterUndoCheckoutDelegate; 
		public IVSSEvents_BeforeRenameEventHandler m_BeforeRenameDelegate; 
		public IVSSEvents_AfterRenameEventHandler m_AfterRenameDelegate; 
		public IVSSEvents_BeforeBranchEventHandler m_BeforeBranchDelegate; 
		public IVSSEvents_AfterBranchEventHandler m_AfterBranchDelegate; 
		public IVSSEvents_BeginCommandEventHandler m_BeginCommandDelegate; 
		public IVSSEvents_EndCommandEventHandler m_EndCommandDelegate; 
		public IVSSEvents_BeforeEventEventHandler m_BeforeEventDelegate; 
		public IVSSEvents_AfterEventEventHandler m_AfterEventDelegate; 

		/// <summary>Connection point cookie identifying this sink</summary>
		public int m_dwCookie = 0;

		/// <summary>
		/// Only code in the same assembly can create a sink. Every delegate starts as null, so no
		/// event reaches a handler until its field is assigned.
		/// </summary>
		internal IVSSEvents_SinkHelper()
		{
			m_BeforeAddDelegate = null;
			m_AfterAddDelegate = null;
			m_BeforeCheckoutDelegate = null;
			m_AfterCheckoutDelegate = null;
			m_BeforeCheckinDelegate = null;
			m_AfterCheckinDelegate = null;
			m_BeforeUndoCheckoutDelegate = null;
			m_AfterUndoCheckoutDelegate = null;
			m_BeforeRenameDelegate = null;
			m_AfterRenameDelegate = null;
			m_BeforeBranchDelegate = null;
			m_AfterBranchDelegate = null;
			m_BeginCommandDelegate = null;
			m_EndCommandDelegate = null;
			m_BeforeEventDelegate = null;
			m_AfterEventDelegate = null;
		}
		
		#region IVSSEvents Members

        public bool BeforeAdd(VSSItem Item, string LocalPath, string Comment)
		{
			// The && short-circuits. With no delegate, Invoke is skipped and the result is false.
			// With a multicast delegate, the value returned by the last handler in the list is the
			// result.
			return (m_BeforeAddDelegate != null && m_BeforeAddDelegate.Invoke(Item, LocalPath, Comment)) ;
		}

        public void AfterAdd(VSSItem Item, string LocalPath, string Comment)
		{
			// Only the null check matters here, because the else branch just returns and nothing
			// comes back to the caller.
			if (m_AfterAddDelegate != null) 
			    m_AfterAddDelegate.Invoke(Item, LocalPath, Comment);
			else 
				return;
		}

        public bool BeforeCheckout(VSSItem Item, string LocalPath, string Comment)
		{
			// Follows the BeforeAdd pattern, so an unset handler yields false for a checkout.
			return (m_BeforeCheckoutDelegate != null && m_BeforeCheckoutDelegate.Invoke(Item, LocalPath, Comment)) ;
		}

        public void AfterCheckout(VSSItem Item, string LocalPath, string Comment)
		{
			if (m_AfterCheckoutDelegate != null) 
			    m_AfterCheckoutDelegate.Invoke(Item, LocalPath, Comment);
			else 
				return;
		}

        public bool BeforeCheckin(VSSItem Item, string LocalPath, string Comment)
		{
			// Same rule for check-in: there is no handler, so the result is false.
			return (m_BeforeCheckinDelegate != null && m_BeforeCheckinDelegate.Invoke(Item, LocalPath, Comment)) ;
		}

        public void AfterCheckin(VSSItem Item, string LocalPath, string Comment)
		{
			if (m_AfterCheckinDelegate != null) 
			    m_AfterCheckinDelegate.Invoke(Item, LocalPath, Comment);
			else 
				return;
		}

        public bool BeforeUndoCheckout(VSSItem Item, string LocalPath)
		{
			// Takes only the item and local path, with no comment, and passes both to the delegate
			// unchanged.
			return (m_BeforeUndoCheckoutDelegate != null && m_BeforeUndoCheckoutDelegate.Invoke(Item, LocalPath)) ;
		}

        public void AfterUndoCheckout(VSSItem Item, string LocalPath)
		{
			if (m_AfterUndoCheckoutDelegate != null) 
			    m_AfterUndoCheckoutDelegate.Invoke(Item, LocalPath);
			else 
				return;
		}

        public bool BeforeRename(VSSItem Item, string NewName)
		{
			// Passes the new name here, while AfterRename passes the old name, so a handler sees
			// both sides of a rename across the two calls.
			return (m_BeforeRenameDelegate != null && m_BeforeRenameDelegate.Invoke(Item, NewName)) ;
		}

        public void AfterRename(VSSItem Item, string OldName)
		{
			if (m_AfterRenameDelegate != null) 
			    m_AfterRenameDelegate.Invoke(Item, OldName);
			else 
				return;
		}

        public bool BeforeBranch(VSSItem SourceItem, string Comment)
		{
			// The branch source item and comment are forwarded as given.
			return (m_BeforeBranchDelegate != null && m_BeforeBranchDelegate.Invoke(SourceItem, Comment)) ;
		}

        public void AfterBranch(VSSItem parent, string Comment)
		{
			// The parameter named parent becomes the delegate's first argument, matching
			// SourceItem's position in BeforeBranch.
			if (m_AfterBranchDelegate != null) 
			    m_AfterBranchDelegate.Invoke(parent, Comment);
			else 
				return;
		}

        public bool BeginCommand(int actionID)
		{
			// Only the numeric action ID reaches the handler, and false is returned when none is
			// set.
			return (m_BeginCommandDelegate != null && m_BeginCommandDelegate.Invoke(actionID)) ;
		}

        public void EndCommand(int actionID)
		{
			if (m_EndCommandDelegate != null) 
			    m_EndCommandDelegate.Invoke(actionID);
			else 
				return;
		}

        public bool BeforeEvent(int actionID, VSSItem Item, string bzPath, object vParam)
		{
			// vParam is passed on as an untyped object, so the handler must cast it to whatever it
			// expects.
			return (m_BeforeEventDelegate != null && m_BeforeEventDelegate.Invoke(actionID, Item, bzPath, vParam)) ;
		}

        public void AfterEvent(int actionID, VSSItem Item, string Path, object vParam)
		{
			// The final pair mirrors BeforeEvent, with the same four arguments passed straight
			// through.
			if (m_AfterEventDelegate != null) 
			    m_AfterEventDelegate.Invoke(actionID, Item, Path, vParam);
			else 
				return;
		}

		#endregion
	}
}
