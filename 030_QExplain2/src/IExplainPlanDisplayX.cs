/*
 * Declares a managed binding to an existing COM interface, identified by the GUID below, so .NET
 * code can drive an unmanaged display component without any managed implementation. The runtime
 * builds each call from the declared signature: strings cross as BSTRs, colors as OLE_COLOR
 * integers, and the font as an IFontDisp pointer. Content goes in only through the write-only XML
 * properties. The other members steer the display through column, highlight, clipboard, file and
 * scrolling calls, and the Current properties read its state back.
 */
using System;
using System.Runtime.InteropServices;
using stdole;

namespace QExplain2
{
    /// <summary>
    /// 4160 is FDual | FDispatchable, so the interface is reachable both by vtable and through
    /// IDispatch; with ComImport and no InterfaceType attribute the runtime binds it as dual, so
    /// early-bound calls use vtable slots in declaration order, and reordering, adding or removing
    /// members shifts every later slot onto the wrong native method.
    /// </summary>
    [TypeLibType(4160)]
    [Guid("4B2D4E0B-6EEB-451E-B5A9-5A67D76C6E48")]
    [ComImport]
    public interface IExplainPlanDisplayX
    {
        /// <summary>
        /// Each DispId must match the component's type library, because late-bound callers find
        /// members by these numbers rather than by name.
        /// </summary>
        [DispId(201)]
        void Redraw();
        /// <summary>
        /// Columns are addressed by integer position; GetColumnIndexByName can supply the position
        /// that these calls and GetCurrentColumnData take.
        /// </summary>
        [DispId(202)]
        bool GetShowColumn([In]int index);
        [DispId(203)]
        void SetShowColumn([In]int index, [In]bool Value);
        [DispId(204)]
        int GetColumnIndexByName([In, MarshalAs(UnmanagedType.BStr)] string ColName);
        [DispId(205)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentColumnData([In]int ColumnNumber);
        [DispId(206)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentColumnDataByName([In, MarshalAs(UnmanagedType.BStr)] string ColName);
        [DispId(207)]
        void HighlightNextNumeration();
        [DispId(208)]
        void HighlightPreviousNumeration();
        [DispId(209)]
        void HighlightNumeration([In]int i_Numeration);
        [DispId(210)]
        double GetOriginalPlanCost();
        [DispId(211)]
        void Clear();
        /// <summary>
        /// TypeLibFunc(64) is FHidden: the member is hidden from object browsers but stays callable
        /// and does not change the managed binding.
        /// </summary>
        [TypeLibFunc(64)]
        [DispId(212)]
        int CurrentNumeration { get; }

        [TypeLibFunc(64)]
        [DispId(213)]
        int CurrentRow { get; }

        [TypeLibFunc(64)]
        [DispId(214)]
        string CurrentObject { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [TypeLibFunc(64)]
        [DispId(215)]
        string CurrentOperation { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [TypeLibFunc(64)]
        [DispId(216)]
        string CurrentPlainLanguage { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(217)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint HighlightTextColor { get; set; }

        [DispId(218)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint BoxColor { get; set; }

        [DispId(219)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint BoxFontColor { get; set; }

        [DispId(220)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint BorderColor { get; set; }

        [DispId(221)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint DisabledColor { get; set; }

        [DispId(222)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint DropMarkColor { get; set; }

        [DispId(223)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint DropTargetColor { get; set; }

        [DispId(224)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint DropTargetBorderColor { get; set; }

        [DispId(225)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint FocusedSelectionColor { get; set; }

        [DispId(226)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint FocusedSelectionBorderColor { get; set; }

        [DispId(227)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint GridLineColor { get; set; }

        [DispId(228)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint HotColor { get; set; }

        [DispId(229)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint SelectionRectangleBlendColor { get; set; }

        [DispId(230)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint SelectionRectangleBorderColor { get; set; }

        [DispId(231)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint TreeLineColor { get; set; }

        [DispId(232)]
        bool PlanAbbreviateJoinText { get; set; }

        [DispId(233)]
        int FullScanWarningThreshold { get; set; }

        [DispId(234)]
        bool PlainLanguage { get; set; }

        [DispId(235)]
        bool Graphic { get; set; }

        /// <summary>
        /// XML, PlainLanguageXML and ColumnsXML have setters only, so what they carry cannot be
        /// read back through this interface.
        /// </summary>
        [DispId(236)]
        string XML { [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(237)]
        string PlainLanguageXML { [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(238)]
        string ColumnsXML { [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(239)]
        bool Visible { get; set; }

        [DispId(240)]
        TxBorderStyle Borderstyle { get; set; }

        /// <summary>
        /// -501 is the standard DISPID_BACKCOLOR, so containers treat Color as the stock background
        /// color.
        /// </summary>
        [DispId(-501)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint Color { get; set; }

        [DispId(243)]
        void CancelCutOrCopy();
        [DispId(245)]
        void ClearSelection();
        [DispId(246)]
        void CopyToClipBoard();
        [DispId(252)]
        void FinishCutOrCopy();
        [DispId(253)]
        void FlushClipboard();
        [DispId(254)]
        int GetMaxColumnWidth([In]int Column);

        [DispId(258)]
        bool IsMouseSelecting();
        [DispId(259)]
        void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)]string FileName);
        [DispId(260)]
        bool PasteFromClipboard();
        [DispId(261)]
        void SaveToFile([In, MarshalAs(UnmanagedType.BStr)]string FileName);
        [DispId(264)]
        void UpdateHorizontalScrollBar([In]bool DoRepaint);
        [DispId(265)]
        void UpdateScrollBars([In]bool DoRepaint);
        [DispId(266)]
        void UpdateVerticalScrollBar([In]bool DoRepaint);
        [DispId(267)]
        bool UseRightToLeftReading();

        [TypeLibFunc(64)]
        [DispId(268)]
        int FocusedColumn { get; set; }

        /// <summary>
        /// The three Font methods share the standard DISPID_FONT: get_Font reads, let_Font is the
        /// by-value put and set_Font the by-reference put, written as methods because a C# property
        /// cannot hold both puts.
        /// </summary>
        [TypeLibFunc(64)]
        [DispId(-512)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [return: ComAliasName("stdole.IFontDisp")]
        IFontDisp get_Font();

        [DispId(-512)]
        void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] IFontDisp Value);

        [TypeLibFunc(64)]
        [DispId(-512)]
        void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref IFontDisp Value);

        [TypeLibFunc(64)]
        [DispId(269)]
        int OffsetX { get; set; }

        [TypeLibFunc(64)]
        [DispId(270)]
        int OffsetY { get; set; }

        /// <summary>
        /// TotalCount and VisibleCount are unsigned while SelectedCount is signed, so casting the
        /// counts to int overflows above int.MaxValue.
        /// </summary>
        [TypeLibFunc(64)]
        [DispId(271)]
        uint TotalCount { get; }

        [TypeLibFunc(64)]
        [DispId(272)]
        int SelectedCount { get; }

        [TypeLibFunc(64)]
        [DispId(273)]
        uint VisibleCount { get; }

        [TypeLibFunc(64)]
        [DispId(274)]
        bool DoubleBuffered { get; set; }

        [TypeLibFunc(64)]
        [DispId(275)]
        bool AlignDisabled { get; }

        [TypeLibFunc(64)]
        [DispId(276)]
        int VisibleDockClientCount { get; }

        [DispId(277)]
        int DrawTextBiDiModeFlagsReadingOnly();
        /// <summary>
        /// -514 is the standard DISPID_ENABLED.
        /// </summary>
        [TypeLibFunc(64)]
        [DispId(-514)]
        bool Enabled { get; set; }

        [DispId(278)]
        void InitiateAction();
        [DispId(279)]
        bool IsRightToLeft();
        [DispId(280)]
        bool UseRightToLeftScrollBar();
        [DispId(281)]
        void SetSubComponent([In] bool IsSubComponent);
    }
}
