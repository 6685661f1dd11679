namespace QExplain2
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using stdole;

    /// <summary>
    /// A dual interface: TypeLibType 0x1040 combines the FDual (0x40) and FDispatchable (0x1000)
    /// flags, so a client can call either through the vtable or through IDispatch by DispId.
    /// Early-bound vtable slots follow the order of the declarations below. Inserting, removing or
    /// reordering a member shifts every later slot and sends calls to the wrong native function.
    /// Each property repeats its DispId on its accessors so that both call paths reach the same
    /// member.
    /// </summary>
    [ComImport, Guid("47CB67F5-4896-4B39-A5E6-0350B4E5695A"), TypeLibType((short) 0x1040)]
    public interface IExplainPlanDisplayX2 : IExplainPlanDisplayX
    {
        /// <summary>
        /// No member has a body because each is InternalCall, and the runtime forwards the call to
        /// the COM object. PreserveSig is not set, so a failing HRESULT is raised as an exception
        /// instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)]
        void Redraw();
        /// <summary>
        /// GetShowColumn and SetShowColumn address a column by integer index. In COM interop a bool
        /// marshals as VARIANT_BOOL by default, so the native side sees true as -1 and false as 0.
        /// </summary>
        [DispId(0xca), MethodImpl(MethodImplOptions.InternalCall)]
        bool GetShowColumn([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcb)]
        void SetShowColumn([In] int index, [In] bool Value);
        /// <summary>
        /// Resolving a column name to an index once lets later calls use the cheaper index-based
        /// members such as GetCurrentColumnData.
        /// </summary>
        [DispId(0xcc), MethodImpl(MethodImplOptions.InternalCall)]
        int GetColumnIndexByName([In, MarshalAs(UnmanagedType.BStr)] string ColName);
        /// <summary>
        /// The marshaler converts the returned BSTR into a managed string and frees the native
        /// copy, so the caller holds only the managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcd)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentColumnData([In] int ColumnNumber);
        /// <summary>
        /// Returns the same kind of data as GetCurrentColumnData, but looks the column up by name,
        /// so the caller needs no GetColumnIndexByName call first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xce)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentColumnDataByName([In, MarshalAs(UnmanagedType.BStr)] string ColName);
        /// <summary>
        /// These three methods return nothing, so their effect can be seen only through other
        /// members, such as the Current* getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcf)]
        void HighlightNextNumeration();
        [DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall)]
        void HighlightPreviousNumeration();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd1)]
        void HighlightNumeration([In] int i_Numeration);
        /// <summary>
        /// The double is passed through unchanged, and no scaling or unit conversion happens on the
        /// managed side.
        /// </summary>
        [DispId(210), MethodImpl(MethodImplOptions.InternalCall)]
        double GetOriginalPlanCost();
        /// <summary>
        /// Clear takes no arguments and returns nothing; a failure reported by the COM object
        /// arrives as an exception.
        /// </summary>
        [DispId(0xd3), MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();
        /// <summary>
        /// Read-only and marked hidden (TypeLibFunc 0x40 is FHidden), so type-library browsers
        /// leave it out. The flag changes visibility only, and managed callers can still read the
        /// value.
        /// </summary>
        [DispId(0xd4)]
        int CurrentNumeration { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0xd4)] get; }
        [DispId(0xd5)]
        int CurrentRow { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0xd5)] get; }
        /// <summary>
        /// Each read of one of these getter-only strings is a separate cross-boundary call that
        /// allocates a new managed string. Cache the result when the same value is needed many
        /// times, for example inside a loop over rows.
        /// </summary>
        [DispId(0xd6)]
        string CurrentObject { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0xd6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0xd7)]
        string CurrentOperation { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0xd7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0xd8)]
        string CurrentPlainLanguage { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0xd8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// OLE_COLOR is carried as a uint whose low three bytes hold the colour as 0x00BBGGRR. So
        /// pure red is 0x000000FF, pure blue is 0x00FF0000, and mid grey is 0x00808080. A high byte
        /// of 0x80 marks a system-colour index rather than RGB.
        /// System.Drawing.ColorTranslator.ToOle and FromOle convert between this form and Color.
        /// The same encoding applies to every OLE_COLOR property that follows.
        /// </summary>
        [DispId(0xd9), ComAliasName("stdole.OLE_COLOR")]
        uint HighlightTextColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd9)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xd9)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xda), ComAliasName("stdole.OLE_COLOR")]
        uint BoxColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xda)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xda)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xdb), ComAliasName("stdole.OLE_COLOR")]
        uint BoxFontColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdb)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdb)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(220), ComAliasName("stdole.OLE_COLOR")]
        uint BorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(220)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(220)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xdd), ComAliasName("stdole.OLE_COLOR")]
        uint DisabledColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdd)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdd)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xde), ComAliasName("stdole.OLE_COLOR")]
        uint DropMarkColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xde)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xde)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xdf), ComAliasName("stdole.OLE_COLOR")]
        uint DropTargetColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdf)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xdf)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe0), ComAliasName("stdole.OLE_COLOR")]
        uint DropTargetBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe0)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe0)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe1), ComAliasName("stdole.OLE_COLOR")]
        uint FocusedSelectionColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe1)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe1)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe2), ComAliasName("stdole.OLE_COLOR")]
        uint FocusedSelectionBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe2)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe2)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe3), ComAliasName("stdole.OLE_COLOR")]
        uint GridLineColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe3)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe3)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe4), ComAliasName("stdole.OLE_COLOR")]
        uint HotColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe4)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe4)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe5), ComAliasName("stdole.OLE_COLOR")]
        uint SelectionRectangleBlendColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe5)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe5)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(230), ComAliasName("stdole.OLE_COLOR")]
        uint SelectionRectangleBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(230)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(230)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        [DispId(0xe7), ComAliasName("stdole.OLE_COLOR")]
        uint TreeLineColor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe7)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe7)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        /// <summary>
        /// A plain read/write flag. The setter's bool crosses as VARIANT_BOOL, like the other bool
        /// members.
        /// </summary>
        [DispId(0xe8)]
        bool PlanAbbreviateJoinText
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe8)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe8)] [param: In] set;
        }
        /// <summary>
        /// This declaration sets no range on the int. Any bound or clamping belongs to the
        /// implementing object, and callers get back only what the getter reports.
        /// </summary>
        [DispId(0xe9)]
        int FullScanWarningThreshold
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe9)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xe9)] [param: In] set;
        }
        [DispId(0xea)]
        bool PlainLanguage
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xea)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xea)] [param: In] set;
        }
        [DispId(0xeb)]
        bool Graphic
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xeb)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xeb)] [param: In] set;
        }
        /// <summary>
        /// Write-only: only a setter is declared, so the string handed in cannot be read back
        /// through this property. The same holds for PlainLanguageXML, ColumnsXML and
        /// CompareToPlanXML.
        /// </summary>
        [DispId(0xec)]
        string XML { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xec)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0xed)]
        string PlainLanguageXML { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xed)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0xee)]
        string ColumnsXML { [MethodImpl(MethodImplOptions.InternalCall), DispId(0xee)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Visible is read/write and, unlike the stock Enabled property further down, uses an
        /// ordinary positive DispId.
        /// </summary>
        [DispId(0xef)]
        bool Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xef)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0xef)] [param: In] set;
        }
        /// <summary>
        /// DispId -501 is the standard stock BackColor id, so a container that asks for the stock
        /// background colour by id reaches this property.
        /// </summary>
        [DispId(-501), ComAliasName("stdole.OLE_COLOR")]
        uint Color
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-501)] [return: ComAliasName("stdole.OLE_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-501)] [param: In, ComAliasName("stdole.OLE_COLOR")] set;
        }
        /// <summary>
        /// The clipboard members take no data from the caller and return nothing except
        /// PasteFromClipboard. Any failure they report comes back as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf3)]
        void CancelCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf5)]
        void ClearSelection();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xf6)]
        void CopyToClipBoard();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfc)]
        void FinishCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfd)]
        void FlushClipboard();
        /// <summary>
        /// Column is a plain int index with no range enforced by this declaration, and the width
        /// comes back as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfe)]
        int GetMaxColumnWidth([In] int Column);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x102)]
        bool IsMouseSelecting();
        /// <summary>
        /// The path is marshaled as a BSTR. A failure reported by the object is thrown, so wrap
        /// calls that take user-supplied paths in exception handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x103)]
        void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        /// <summary>
        /// The bool return value is separate from the HRESULT. A false result does not throw, while
        /// an error HRESULT still raises an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(260)]
        bool PasteFromClipboard();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x105)]
        void SaveToFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        /// <summary>
        /// All three scroll-bar updates take the same DoRepaint flag, marshaled as VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x108)]
        void UpdateHorizontalScrollBar([In] bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x109)]
        void UpdateScrollBars([In] bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10a)]
        void UpdateVerticalScrollBar([In] bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10b)]
        bool UseRightToLeftReading();
        /// <summary>
        /// Hidden read/write int; both accessors share DispId 0x10c.
        /// </summary>
        [DispId(0x10c)]
        int FocusedColumn
        {
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x10c)] get;
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x10c)] [param: In] set;
        }
        /// <summary>
        /// The Font property is split into three SpecialName methods that share DispId -512, the
        /// standard stock Font id. get_Font is the COM propget, let_Font the by-value propput and
        /// set_Font the by-reference propputref. From C#, assign with let_Font(font) or
        /// set_Font(ref font), and read with get_Font(), all typed as IFontDisp.
        /// </summary>
        [DispId(-512), MethodImpl(MethodImplOptions.InternalCall), SpecialName, TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
        IFontDisp get_Font();
        [DispId(-512), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] IFontDisp Value);
        [DispId(-512), MethodImpl(MethodImplOptions.InternalCall), SpecialName, TypeLibFunc(0x40)]
        void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref IFontDisp Value);
        /// <summary>
        /// OffsetX and OffsetY are hidden signed ints, so negative values can be passed through
        /// unchanged.
        /// </summary>
        [DispId(0x10d)]
        int OffsetX
        {
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x10d)] get;
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x10d)] [param: In] set;
        }
        [DispId(270)]
        int OffsetY
        {
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(270)] get;
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(270)] [param: In] set;
        }
        /// <summary>
        /// TotalCount and VisibleCount are uint, while SelectedCount and RowCount return int.
        /// Mixing them needs an explicit cast, and casting a uint above int.MaxValue to int in an
        /// unchecked context yields a negative number.
        /// </summary>
        [DispId(0x10f)]
        uint TotalCount { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x10f)] get; }
        [DispId(0x110)]
        int SelectedCount { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x110)] get; }
        [DispId(0x111)]
        uint VisibleCount { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x111)] get; }
        [DispId(0x112)]
        bool DoubleBuffered
        {
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x112)] get;
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x112)] [param: In] set;
        }
        /// <summary>
        /// AlignDisabled and VisibleDockClientCount are getter-only and hidden, so assigning to
        /// them does not compile.
        /// </summary>
        [DispId(0x113)]
        bool AlignDisabled { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x113)] get; }
        [DispId(0x114)]
        int VisibleDockClientCount { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x114)] get; }
        /// <summary>
        /// Returns an int of flags computed by the object, passed through without change.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x115)]
        int DrawTextBiDiModeFlagsReadingOnly();
        /// <summary>
        /// DispId -514 is the standard stock Enabled id. Containers that toggle the stock Enabled
        /// property by id reach this member.
        /// </summary>
        [DispId(-514)]
        bool Enabled
        {
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(-514)] get;
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(-514)] [param: In] set;
        }
        /// <summary>
        /// The remaining methods without parameters behave like the others here: the return value
        /// is passed back, and a failure HRESULT is thrown.
        /// </summary>
        [DispId(0x116), MethodImpl(MethodImplOptions.InternalCall)]
        void InitiateAction();
        [DispId(0x117), MethodImpl(MethodImplOptions.InternalCall)]
        bool IsRightToLeft();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(280)]
        bool UseRightToLeftScrollBar();
        /// <summary>
        /// The single bool argument is marshaled as VARIANT_BOOL.
        /// </summary>
        [DispId(0x119), MethodImpl(MethodImplOptions.InternalCall)]
        void SetSubComponent([In] bool IsSubComponent);
        /// <summary>
        /// Getter-only strings: each read returns a newly marshaled copy, so later changes on the
        /// object are not reflected in a string already read.
        /// </summary>
        [DispId(0x12d)]
        string ColumnsXML2 { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12d)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x12e)]
        string ColumnNames { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12e)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// GetColumnVisible and SetColumnVisible work by column name, unlike GetShowColumn and
        /// SetShowColumn, which take an index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12f)]
        bool GetColumnVisible([In, MarshalAs(UnmanagedType.BStr)] string ColumnName);
        [DispId(0x130), MethodImpl(MethodImplOptions.InternalCall)]
        void SetColumnVisible([In, MarshalAs(UnmanagedType.BStr)] string ColumnName, [In] bool Value);
        [DispId(0x131), MethodImpl(MethodImplOptions.InternalCall)]
        void ShowPropertyEditor();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x132)]
        int RowCount();
        /// <summary>
        /// UnmanagedType.Struct marks a VARIANT return, and the marshaler turns it into whatever
        /// managed type the variant holds. Check the runtime type of the returned object instead of
        /// assuming one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x133)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object BitmapForRow([In] int Width, [In] int RowIndex);
        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper. The underlying
        /// COM reference is released when that wrapper is collected or when
        /// Marshal.ReleaseComObject is called on it.
        /// </summary>
        [DispId(0x134), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IPropertyEditor GetPropertyEditorInterface();
        /// <summary>
        /// UserPreferences and GlobalPreferences are read/write BSTR properties. Each set hands the
        /// object a fresh native copy of the managed string.
        /// </summary>
        [DispId(0x135)]
        string UserPreferences
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x135)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x135)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(310)]
        string GlobalPreferences
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(310)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(310)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(0x137)]
        string CompareToPlanXML { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x137)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// This member is declared with DispId 0x139 before Caption with 0x138. Vtable slots follow
        /// declaration order, not DispId, so the two orders are independent, and neither may be
        /// rearranged to match the other.
        /// </summary>
        [DispId(0x139), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object PlainLanguageBitmapForRow([In] int Width, [In] int RowIndex);
        /// <summary>
        /// Caption is the last declared member, so new members appended after it leave every
        /// existing vtable slot where it is.
        /// </summary>
        [DispId(0x138)]
        string Caption
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x138)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x138)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
    }
}
