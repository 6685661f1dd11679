// Stand-in for Microsoft Visual SourceSafe automation (SSAPI): the event interfaces and their handlers.
namespace Quest.Toad.Interop.SSAPI
{
    /// <summary>
    /// Unlike the SSAPI interop interface, this one has no ComImport or Guid attribute, so it is an
    /// ordinary .NET interface: code can implement it, but COM cannot connect it to a SourceSafe
    /// event source.
    /// </summary>
    public interface IVSSEvents
    {
        bool BeforeAdd(VSSItem Item, string LocalPath, string Comment);
        void AfterAdd(VSSItem Item, string LocalPath, string Comment);
        bool BeforeCheckout(VSSItem Item, string LocalPath, string Comment);
        void AfterCheckout(VSSItem Item, string LocalPath, string Comment);
        bool BeforeCheckin(VSSItem Item, string LocalPath, string Comment);
        void AfterCheckin(VSSItem Item, string LocalPath, string Comment);
        bool BeforeUndoCheckout(VSSItem Item, string LocalPath);
        void AfterUndoCheckout(VSSItem Item, string LocalPath);
        bool BeforeRename(VSSItem Item, string NewName);
        void AfterRename(VSSItem Item, string OldName);
        bool BeforeBranch(VSSItem SourceItem, string Comment);
        void AfterBranch(VSSItem parent, string Comment);
        bool BeginCommand(int actionID);
        void EndCommand(int actionID);
        bool BeforeEvent(int actionID, VSSItem Item, string bzPath, object vParam);
        void AfterEvent(int actionID, VSSItem Item, string Path, object vParam);
    }

    public delegate bool IVSSEvents_BeforeAddEventHandler(VSSItem Item, string LocalPath, string Comment);
    public delegate void IVSSEvents_AfterAddEventHandler(VSSItem Item, string LocalPath, string Comment);
    public delegate bool IVSSEvents_BeforeCheckoutEventHandler(VSSItem Item, string LocalPath, string Comment);
    public delegate void IVSSEvents_AfterCheckoutEventHandler(VSSItem Item, string LocalPath, string Comment);
    public delegate bool IVSSEvents_BeforeCheckinEventHandler(VSSItem Item, string LocalPath, string Comment);
    public delegate void IVSSEvents_AfterCheckinEventHandler(VSSItem Item, string LocalPath, string Comment);
    public delegate bool IVSSEvents_BeforeUndoCheckoutEventHandler(VSSItem Item, string LocalPath);
    public delegate void IVSSEvents_AfterUndoCheckoutEventHandler(VSSItem Item, string LocalPath);
    public delegate bool IVSSEvents_BeforeRenameEventHandler(VSSItem Item, string NewName);
    public delegate void IVSSEvents_AfterRenameEventHandler(VSSItem Item, string OldName);
    public delegate bool IVSSEvents_BeforeBranchEventHandler(VSSItem SourceItem, string Comment);
    public delegate void IVSSEvents_AfterBranchEventHandler(VSSItem parent, string Comment);
    public delegate bool IVSSEvents_BeginCommandEventHandler(int actionID);
    public delegate void IVSSEvents_EndCommandEventHandler(int actionID);
    public delegate bool IVSSEvents_BeforeEventEventHandler(int actionID, VSSItem Item, string bzPath, object vParam);
    public delegate void IVSSEvents_AfterEventEventHandler(int actionID, VSSItem Item, string Path, object vParam);

    /// <summary>
    /// Like IVSSEvents here, this is a plain .NET interface without the interop's ComImport and
    /// Guid attributes.
    /// </summary>
    public interface IVSSEventsOld
    {
        bool BeforeAdd(VSSItem a, string b);
        void AfterAdd(VSSItem a, string b);
        bool BeforeCheckout(VSSItem a, string b);
        void AfterCheckout(VSSItem a, string b);
        bool BeforeCheckin(VSSItem a, string b);
        void AfterCheckin(VSSItem a, string b);
        bool BeforeUndoCheckout(VSSItem a, string b);
        void AfterUndoCheckout(VSSItem a, string b);
        bool BeforeRename(VSSItem a, string b);
        void AfterRename(VSSItem a, string b);
        bool BeforeBranch(VSSItem a);
        void AfterBranch(VSSItem a);
        bool BeforeEvent(int a, VSSItem b, string c, object d);
        void AfterEvent(int a, VSSItem b, string c, object d);
    }

    public delegate bool IVSSEventsOld_BeforeAddEventHandler(VSSItem a, string b);
    public delegate void IVSSEventsOld_AfterAddEventHandler(VSSItem a, string b);
    public delegate bool IVSSEventsOld_BeforeCheckoutEventHandler(VSSItem a, string b);
    public delegate void IVSSEventsOld_AfterCheckoutEventHandler(VSSItem a, string b);
    public delegate bool IVSSEventsOld_BeforeCheckinEventHandler(VSSItem a, string b);
    public delegate void IVSSEventsOld_AfterCheckinEventHandler(VSSItem a, string b);
    public delegate bool IVSSEventsOld_BeforeUndoCheckoutEventHandler(VSSItem a, string b);
    public delegate void IVSSEventsOld_AfterUndoCheckoutEventHandler(VSSItem a, string b);
    public delegate bool IVSSEventsOld_BeforeRenameEventHandler(VSSItem a, string b);
    public delegate void IVSSEventsOld_AfterRenameEventHandler(VSSItem a, string b);
    public delegate bool IVSSEventsOld_BeforeBranchEventHandler(VSSItem a);
    public delegate void IVSSEventsOld_AfterBranchEventHandler(VSSItem a);
    public delegate bool IVSSEventsOld_BeforeEventEventHandler(int a, VSSItem b, string c, object d);
    public delegate void IVSSEventsOld_AfterEventEventHandler(int a, VSSItem b, string c, object d);
}
