/*
 * Relays calls made on the IVSSEventsOld interface to public delegate fields, one per event, so
 * that code holding a sink instance can hook individual events by assigning those fields. Each
 * Before method returns false when its delegate is unset and otherwise returns what the delegate
 * returns. Each After method calls its delegate if one is set and does nothing otherwise. The
 * constructor is internal and leaves every delegate null and the cookie zero, so the fields are
 * filled in afterwards.
 */
namespace Quest.Toad.Interop.SSAPI;

/// <summary>
/// Hidden in the type library and given no class interface, so COM clients reach the object only
/// through the interfaces it implements.
/// </summary>
[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
public sealed class IVSSEventsOld_SinkHelper : IVSSEventsOld
{
    /// <summary>
    /// These are plain fields rather than events, so assigning one replaces any handler already
    /// stored. An unassigned field turns its callback into a no-op or a false answer.
    /// </summary>
    public IVSSEventsOld_BeforeAddEventHandler m_BeforeAddDelegate;
    public IVSSEventsOld_AfterAddEventHandler m_AfterAddDelegate;
    public IVSSEventsOld_BeforeCheckoutEventHandler m_BeforeCheckoutDelegate;
    public IVSSEventsOld_AfterCheckoutEventHandler m_AfterCheckoutDelegate;
    public IVSSEventsOld_BeforeCheckinEventHandler m_BeforeCheckinDelegate;
    public IVSSEventsOld_AfterCheckinEventHandler m_AfterCheckinDelegate;
    public IVSSEventsOld_BeforeUndoCheckoutEventHandler m_BeforeUndoCheckoutDelegate;
    public IVSSEventsOld_AfterUndoCheckoutEventHandler m_AfterUndoCheckoutDelegate;
    public IVSSEventsOld_BeforeRenameEventHandler m_BeforeRenameDelegate;
    public IVSSEventsOld_AfterRenameEventHandler m_AfterRenameDelegate;
    public IVSSEventsOld_BeforeBranchEventHandler m_BeforeBranchDelegate;
    public IVSSEventsOld_AfterBranchEventHandler m_AfterBranchDelegate;
    public IVSSEventsOld_BeforeEventEventHandler m_BeforeEventDelegate;
    public IVSSEventsOld_AfterEventEventHandler m_AfterEventDelegate;
    /// <summary>
    /// Zero after construction; nothing in this class reads or changes it.
    /// </summary>
    public int m_dwCookie;

    /// <summary>
    /// With no handler the answer is false. With a multicast delegate, only the last handler's
    /// return value is passed back.
    /// </summary>
    public bool BeforeAdd(VSSItem a, string b)
    {
        return m_BeforeAddDelegate != null && m_BeforeAddDelegate(a, b);
    }
    /// <summary>
    /// The After callbacks return nothing, so a missing handler just means the notification is
    /// dropped.
    /// </summary>
    public void AfterAdd(VSSItem a, string b)
    {
        if (m_AfterAddDelegate != null)
            m_AfterAddDelegate(a, b);
    }
    public bool BeforeCheckout(VSSItem a, string b)
    {
        return m_BeforeCheckoutDelegate != null && m_BeforeCheckoutDelegate(a, b);
    }
    public void AfterCheckout(VSSItem a, string b)
    {
        if (m_AfterCheckoutDelegate != null)
            m_AfterCheckoutDelegate(a, b);
    }
    public bool BeforeCheckin(VSSItem a, string b)
    {
        return m_BeforeCheckinDelegate != null && m_BeforeCheckinDelegate(a, b);
    }
    public void AfterCheckin(VSSItem a, string b)
    {
        if (m_AfterCheckinDelegate != null)
            m_AfterCheckinDelegate(a, b);
    }
    public bool BeforeUndoCheckout(VSSItem a, string b)
    {
        return m_BeforeUndoCheckoutDelegate != null && m_BeforeUndoCheckoutDelegate(a, b);
    }
    public void AfterUndoCheckout(VSSItem a, string b)
    {
        if (m_AfterUndoCheckoutDelegate != null)
            m_AfterUndoCheckoutDelegate(a, b);
    }
    public bool BeforeRename(VSSItem a, string b)
    {
        return m_BeforeRenameDelegate != null && m_BeforeRenameDelegate(a, b);
    }
    public void AfterRename(VSSItem a, string b)
    {
        if (m_AfterRenameDelegate != null)
            m_AfterRenameDelegate(a, b);
    }
    /// <summary>
    /// The branch callbacks take only the item, without the string argument that the other item
    /// callbacks carry.
    /// </summary>
    public bool BeforeBranch(VSSItem a)
    {
        return m_BeforeBranchDelegate != null && m_BeforeBranchDelegate(a);
    }
    public void AfterBranch(VSSItem a)
    {
        if (m_AfterBranchDelegate != null)
            m_AfterBranchDelegate(a);
    }
    /// <summary>
    /// The generic pair passes its int, item, string and object arguments unchanged to the handler.
    /// </summary>
    public bool BeforeEvent(int a, VSSItem b, string c, object d)
    {
        return m_BeforeEventDelegate != null && m_BeforeEventDelegate(a, b, c, d);
    }
    public void AfterEvent(int a, VSSItem b, string c, object d)
    {
        if (m_AfterEventDelegate != null)
            m_AfterEventDelegate(a, b, c, d);
    }

    /// <summary>
    /// The explicit nulls and zero match the defaults the runtime already gives these fields.
    /// </summary>
    internal IVSSEventsOld_SinkHelper()
    {
        m_dwCookie = 0;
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
        m_BeforeEventDelegate = null;
        m_AfterEventDelegate = null;
    }
}
