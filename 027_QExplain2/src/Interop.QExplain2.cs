/*
 * Declares a managed view of an existing COM dual interface so .NET code can drive a plan-display
 * component that lives outside this assembly. None of the members has a managed body; each call on
 * a cast COM object is forwarded through the interface's vtable. Along the way the marshaller
 * converts strings to BSTRs, bools to VARIANT_BOOLs and colours to OLE_COLOR values. No state is
 * held here; whatever state exists lives in the COM object the caller obtained. The declaration
 * order and the DispId values must match the registered type library, or early-bound and
 * late-bound calls reach the wrong member.
 */
namespace QExplain2
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the IID used for QueryInterface when a COM object is cast to this interface; if
    /// the object does not expose that IID, the cast throws InvalidCastException. With no
    /// InterfaceType attribute, a ComImport interface defaults to dual binding, so calls go through
    /// vtable slots in declaration order after the seven slots inherited from IDispatch. Moving,
    /// inserting or removing a member shifts every later slot, and calls then land on the wrong
    /// native function.
    /// </summary>
    [ComImport, Guid("4B2D4E0B-6EEB-451E-B5A9-5A67D76C6E48"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IExplainPlanDisplayX
    {
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime means the runtime supplies the body as a COM
        /// call stub. PreserveSig is not set, so a failing HRESULT is thrown as an exception, and a
        /// declared return value maps to the native [out, retval] parameter. This DispId sits
        /// outside the hex run used by the other members; late-bound callers must use it exactly as
        /// written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020000)]
        void Redraw();
        /// <summary>
        /// ShowColumn is exposed as a getter and setter method pair rather than as a property, at
        /// consecutive DispIds 0xca and 0xcb. The index is passed through unchanged as a 32-bit
        /// int, so its valid range is set by the component, and the bool result marshals as a
        /// VARIANT_BOOL by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xca)]
        bool GetShowColumn([In] int index);
        [DispId(0xcb), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetShowColumn([In] int index, [In] bool Value);
        /// <summary>
        /// ColName travels as a BSTR that the marshaller allocates before the call and frees after
        /// it; a null managed string becomes a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcc)]
        int GetColumnIndexByName([In, MarshalAs(UnmanagedType.BStr)] string ColName);
        /// <summary>
        /// The return MarshalAs(BStr) makes the marshaller turn the native BSTR into a managed
        /// string and then free the native copy.
        /// </summary>
        [DispId(0xcd), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentColumnData([In] int ColumnNumber);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xce)] [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentColumnDataByName([In, MarshalAs(UnmanagedType.BStr)] string ColName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcf)]
        void HighlightNextNumeration();
        [DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void HighlightPreviousNumeration();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd1)]
        void HighlightNumeration([In] int i_Numeration);
        /// <summary>
        /// DispId 210 is written in decimal; it equals 0xd2, which keeps the run unbroken between
        /// 0xd1 above and 0xd3 below. The double result maps to a COM DOUBLE.
        /// </summary>
        [DispId(210), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double GetOriginalPlanCost();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd3)]
        void Clear();
        /// <summary>
        /// For properties, the DispId on the property and on each accessor must agree, because
        /// late-bound access finds the member by that single number. FHidden only hides the member
        /// from type-library browsers; it stays callable. A read-only property like this one takes
        /// one vtable slot, while a read-write one takes two, getter first.
        /// </summary>
        [DispId(0xd4)]
        int CurrentNumeration { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0xd4)] get; }
        [DispId(0xd5)]
        int CurrentRow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd5), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        [DispId(0xd6)]
        string CurrentObject { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0xd6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0xd7)]
        string CurrentOperation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd7), TypeLibFunc(TypeLibFuncFlags.FHidden)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0xd8)]
        string CurrentPlainLanguage { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd8), TypeLibFunc(TypeLibFuncFlags.FHidden)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Colours are typed as uint with the OLE_COLOR alias. An OLE_COLOR holds either a COLORREF
        /// laid out as 0x00BBGGRR, so pure red is 0x000000FF, or a system-colour index with the
        /// high bit set. In the unsigned type, values at or above 0x80000000 stay positive.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR"), DispId(0xd9)]
        uint HighlightTextColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd9)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd9)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xda), ComAliasName("stdole.OLE_COLOR")]
        uint BoxColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xda)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xda)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [ComAliasName("stdole.OLE_COLOR"), DispId(0xdb)]
        uint BoxFontColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdb)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdb)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        /// <summary>
        /// DispIds 220 here and 230 further down are the decimal forms of 0xdc and 0xe6, so the
        /// colour properties run without gaps from 0xd9 to 0xe7.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR"), DispId(220)]
        uint BorderColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(220)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(220)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [ComAliasName("stdole.OLE_COLOR"), DispId(0xdd)]
        uint DisabledColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdd)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdd)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xde), ComAliasName("stdole.OLE_COLOR")]
        uint DropMarkColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xde)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xde)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [ComAliasName("stdole.OLE_COLOR"), DispId(0xdf)]
        uint DropTargetColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdf)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdf)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe0), ComAliasName("stdole.OLE_COLOR")]
        uint DropTargetBorderColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe0)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe0)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe1), ComAliasName("stdole.OLE_COLOR")]
        uint FocusedSelectionColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe1)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe1)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe2), ComAliasName("stdole.OLE_COLOR")]
        uint FocusedSelectionBorderColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe2)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe2)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe3), ComAliasName("stdole.OLE_COLOR")]
        uint GridLineColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe3)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe3)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe4), ComAliasName("stdole.OLE_COLOR")]
        uint HotColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe4)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe4)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe5), ComAliasName("stdole.OLE_COLOR")]
        uint SelectionRectangleBlendColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe5)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe5)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [ComAliasName("stdole.OLE_COLOR"), DispId(230)]
        uint SelectionRectangleBorderColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(230)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(230)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe7), ComAliasName("stdole.OLE_COLOR")]
        uint TreeLineColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe7)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe7)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(0xe8)]
        bool PlanAbbreviateJoinText { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe8)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe8)] [param: In] set; }
        /// <summary>
        /// The threshold is a plain int passed through unchanged; nothing on the managed side
        /// enforces a range.
        /// </summary>
        [DispId(0xe9)]
        int FullScanWarningThreshold { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe9)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe9)] [param: In] set; }
        [DispId(0xea)]
        bool PlainLanguage { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xea)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xea)] [param: In] set; }
        [DispId(0xeb)]
        bool Graphic { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xeb)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xeb)] [param: In] set; }
        /// <summary>
        /// XML, PlainLanguageXML and ColumnsXML declare only a setter, so managed code can push
        /// text into the component but cannot read it back through this interface. Each write
        /// converts the whole string into one BSTR.
        /// </summary>
        [DispId(0xec)]
        string XML { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xec)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0xed)]
        string PlainLanguageXML { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xed)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0xee)]
        string ColumnsXML { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xee)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0xef)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xef)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xef)] [param: In] set; }
        /// <summary>
        /// Negative DispIds are the range reserved for standard stock members, and -501 is the
        /// stock back-colour DISPID. A container that sets the stock colour by number therefore
        /// reaches this property.
        /// </summary>
        [DispId(-501), ComAliasName("stdole.OLE_COLOR")]
        uint Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-501)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-501)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        /// <summary>
        /// These parameterless void methods return nothing to managed code; a failure shows up only
        /// as the exception raised from a failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf3)]
        void CancelCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf5)]
        void ClearSelection();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf6)]
        void CopyToClipBoard();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfc)]
        void FinishCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfd)]
        void FlushClipboard();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfe)]
        int GetMaxColumnWidth([In] int Column);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x102)]
        bool IsMouseSelecting();
        /// <summary>
        /// FileName is passed as a BSTR, and the file is opened inside the COM object. Any error it
        /// reports through a failing HRESULT surfaces here as a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x103)]
        void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        /// <summary>
        /// The bool result is whatever the component returns, so a false is an ordinary value
        /// rather than an exception; only a failing HRESULT throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x104)]
        bool PasteFromClipboard();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x105)]
        void SaveToFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        /// <summary>
        /// DoRepaint becomes a VARIANT_BOOL on the native side: true is marshalled as -1 and false
        /// as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x108)]
        void UpdateHorizontalScrollBar([In] bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x109)]
        void UpdateScrollBars([In] bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10a)]
        void UpdateVerticalScrollBar([In] bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10b)]
        bool UseRightToLeftReading();
        /// <summary>
        /// FocusedColumn is read-write but hidden; both accessors share DispId 0x10c and take
        /// consecutive vtable slots.
        /// </summary>
        [DispId(0x10c)]
        int FocusedColumn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x10c)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10c), TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }
        /// <summary>
        /// Font is split into three SpecialName methods that all share the stock DispId -512:
        /// get_Font is the property get, let_Font a put that assigns by value, and set_Font a
        /// put-by-reference. A late-bound call chooses among them by invoke kind, while early-bound
        /// calls use the three separate vtable slots in this order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(-512), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
        stdole.IFontDisp get_Font();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(-512)]
        void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp Value);
        /// <summary>
        /// Value is declared ref to match a by-reference put whose native parameter is the address
        /// of an interface pointer. The In attribute limits marshalling to the inward direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(-512)]
        void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        [DispId(0x10d)]
        int OffsetX { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10d), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10d), TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }
        [DispId(0x10e)]
        int OffsetY { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10e), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10e), TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }
        /// <summary>
        /// TotalCount and VisibleCount are unsigned while SelectedCount is a signed int. In C#, any
        /// arithmetic or comparison mixing uint with int promotes both to long, so SelectedCount -
        /// TotalCount yields a long; casting first can wrap instead.
        /// </summary>
        [DispId(0x10f)]
        uint TotalCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10f), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        [DispId(0x110)]
        int SelectedCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x110), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        [DispId(0x111)]
        uint VisibleCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x111)] get; }
        [DispId(0x112)]
        bool DoubleBuffered { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x112), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x112), TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }
        [DispId(0x113)]
        bool AlignDisabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x113), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        [DispId(0x114)]
        int VisibleDockClientCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x114), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
        /// <summary>
        /// The result is a raw int with no enum attached; its meaning is defined by the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x115)]
        int DrawTextBiDiModeFlagsReadingOnly();
        /// <summary>
        /// -514 is the stock Enabled DISPID. Although the property is hidden from browsers, it is
        /// still reachable by that number through IDispatch, like the other stock members.
        /// </summary>
        [DispId(-514)]
        bool Enabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-514), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-514), TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x116)]
        void InitiateAction();
        [DispId(0x117), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool IsRightToLeft();
        [DispId(0x118), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool UseRightToLeftScrollBar();
        /// <summary>
        /// As the last declared member, this holds the final vtable slot, so any new member must be
        /// appended after it to keep the earlier slots aligned with the native interface.
        /// </summary>
        [DispId(0x119), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetSubComponent([In] bool IsSubComponent);
    }
}
