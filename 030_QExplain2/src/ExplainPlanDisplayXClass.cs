/*
 * Declares a runtime callable wrapper for a COM control class. Every member is extern with
 * InternalCall, so no managed body runs: the CLR forwards each call to the COM object created from
 * the class GUID. The public virtual methods are what a caller holding the class type can reach.
 * The explicit members connect the same operations to IExplainPlanDisplayX and
 * IExplainPlanDisplayX2, and in this class the properties exist only as those explicit members.
 * The wrapper has no fields, so plan text, column settings, colors, selection and highlight
 * position all live in the COM object and must be read back from it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using QExplain2;


namespace QExplain2
{
    /// <summary>
    /// ComImport makes the runtime treat this class as a wrapper. Constructing it calls
    /// CoCreateInstance with the GUID below, so the COM server must be registered or construction
    /// throws COMException. ClassInterface None stops .NET from generating a class interface, so
    /// callers work through the listed interfaces. ComSourceInterfaces takes a null-separated list
    /// of event interface names that ends with a double null, which is why the string ends in two
    /// null characters. FCanCreate marks the coclass as creatable and FControl marks it as a
    /// control.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QExplain2.IExplainPlanDisplayXEvents\0\0")]
    [Guid("F7014877-6F5A-4019-A3B2-74077F2AE126")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class ExplainPlanDisplayXClass : IExplainPlanDisplayX3, ExplainPlanDisplayX, IExplainPlanDisplayXEvents_Event, IExplainPlanDisplayX, IExplainPlanDisplayX2
    {
        /// <summary>
        /// No PreserveSig is set on any member, so a failing HRESULT from the control arrives as an
        /// exception mapped from that code. Codes with no specific managed type become
        /// COMException. Callers never see a return code. DispId 201 is the number late-bound
        /// IDispatch callers use, so it must equal the control's type library entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(201)]
        public virtual extern void Redraw();
        /// <summary>
        /// The index goes out as a 32-bit integer. The reply comes back as a VARIANT_BOOL, the
        /// default for bool in COM interop, and the marshaller turns it into bool. Any bounds check
        /// on the index happens inside the control, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(202)]
        public virtual extern bool GetShowColumn([In]int index);
        /// <summary>
        /// Addresses a column by numeric index; GetColumnVisible and SetColumnVisible below address
        /// columns by name instead. [In] limits marshalling to the caller-to-control direction, so
        /// nothing is copied back into the arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(203)]
        public virtual extern void SetShowColumn([In]int index, [In]bool Value);
        /// <summary>
        /// The marshaller allocates a BSTR for ColName for the length of the call and frees it
        /// afterwards, so the caller owns no native memory. A null string goes across as a null
        /// BSTR. The result for a null or unknown name is decided entirely by the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(204)]
        public virtual extern int GetColumnIndexByName(
            [In][MarshalAs(UnmanagedType.BStr)]string ColName);
        /// <summary>
        /// The returned BSTR is copied into a new managed string and the native BSTR is then freed
        /// by the marshaller, so repeated calls do not accumulate native memory. Nothing is cached,
        /// so each call reflects the control's state at that moment.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(205)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCurrentColumnData([In]int ColumnNumber);
        /// <summary>
        /// Same result path as GetCurrentColumnData, but two strings cross per call: the ColName
        /// BSTR, freed after the call, and the returned BSTR, copied and then freed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(206)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCurrentColumnDataByName([In][MarshalAs(UnmanagedType.BStr)]string ColName);
        /// <summary>
        /// HighlightNextNumeration, HighlightPreviousNumeration and HighlightNumeration move a
        /// position held inside the control. The wrapper stores none of it, so any position the
        /// caller needs afterwards must be read back from the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(207)]
        public virtual extern void HighlightNextNumeration();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(208)]
        public virtual extern void HighlightPreviousNumeration();
        /// <summary>
        /// i_Numeration is passed as given; the managed side does no range check, so zero or a
        /// negative value reaches the control unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(209)]
        public virtual extern void HighlightNumeration([In]int i_Numeration);
        /// <summary>
        /// The cost comes back as an 8-byte double with no conversion or rounding on the managed
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(210)]
        public virtual extern double GetOriginalPlanCost();
        /// <summary>
        /// DispIds on the public members run 201 to 211, then jump to 243. These numbers matter
        /// only to IDispatch callers, so the gaps have no effect on calls made through interface
        /// references.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(211)]
        public virtual extern void Clear();
        /// <summary>
        /// CancelCutOrCopy, CopyToClipBoard, FinishCutOrCopy, FlushClipboard and PasteFromClipboard
        /// are independent COM calls. Any required order among them is enforced only inside the
        /// control, because the wrapper keeps no clipboard state.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(243)]
        public virtual extern void CancelCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(245)]
        public virtual extern void ClearSelection();
        /// <summary>
        /// The capital B in CopyToClipBoard is part of the member name. C# maps this public method
        /// onto interface members by exact name, so renaming it here alone would change which
        /// interface members it implements.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(246)]
        public virtual extern void CopyToClipBoard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(252)]
        public virtual extern void FinishCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(253)]
        public virtual extern void FlushClipboard();
        /// <summary>
        /// Column is a numeric index, as in GetShowColumn. The int width is returned in whatever
        /// unit the control uses, and nothing here converts or scales it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(254)]
        public virtual extern int GetMaxColumnWidth([In]int Column);
        /// <summary>
        /// Reports live control state, so the answer can change between two calls. Test it right
        /// before acting on it rather than caching the bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(258)]
        public virtual extern bool IsMouseSelecting();
        /// <summary>
        /// The control opens and reads the file itself from the BSTR path. If it reports failure
        /// through its HRESULT, the caller gets an exception, since this method has no return value
        /// to carry an error.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(259)]
        public virtual extern void LoadFromFile([In][MarshalAs(UnmanagedType.BStr)]string FileName);
        /// <summary>
        /// Unlike the other clipboard calls this one returns a bool, so the caller has a result to
        /// check in addition to any exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(260)]
        public virtual extern bool PasteFromClipboard();
        /// <summary>
        /// Uses the same BSTR path marshalling as LoadFromFile; the control writes the file on its
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(261)]
        public virtual extern void SaveToFile([In][MarshalAs(UnmanagedType.BStr)]string FileName);
        /// <summary>
        /// UpdateHorizontalScrollBar, UpdateScrollBars and UpdateVerticalScrollBar each forward the
        /// DoRepaint flag unchanged as a VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(264)]
        public virtual extern void UpdateHorizontalScrollBar([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(265)]
        public virtual extern void UpdateScrollBars([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(266)]
        public virtual extern void UpdateVerticalScrollBar([In]bool DoRepaint);
        /// <summary>
        /// UseRightToLeftReading, IsRightToLeft and UseRightToLeftScrollBar each return a
        /// separately queried bool. Read each one on its own, since the wrapper does not derive one
        /// from another.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(267)]
        public virtual extern bool UseRightToLeftReading();
        /// <summary>
        /// DispId -512 is the standard OLE DISPID_FONT, so containers looking for the stock Font
        /// property find this member. get_Font, let_Font and set_Font share that id as property
        /// get, put and putref, and SpecialName marks them as accessor methods. FHidden only hides
        /// get_Font from type-library browsers; it can still be called. The IFontDisp pointer
        /// returned is wrapped in a runtime callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(-512)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [return: ComAliasName("stdole.IFontDisp")]
        public virtual extern stdole.IFontDisp get_Font();
        /// <summary>
        /// let_Font is the put form: the IFontDisp interface pointer is handed to the control by
        /// value for the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(-512)]
        public virtual extern void let_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")]stdole.IFontDisp Value);
        /// <summary>
        /// set_Font is the putref form and takes the font by ref. Because the parameter is marked
        /// [In], marshalling runs only toward the control, so the caller's variable is not updated
        /// from the control's side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(-512)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void set_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")]ref stdole.IFontDisp Value);
        /// <summary>
        /// Returns the flags as a plain int; the wrapper does not interpret or mask any bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(277)]
        public virtual extern int DrawTextBiDiModeFlagsReadingOnly();
        /// <summary>
        /// InitiateAction takes no arguments and returns nothing, so the only outcome a caller can
        /// observe here is success or an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(278)]
        public virtual extern void InitiateAction();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(279)]
        public virtual extern bool IsRightToLeft();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(280)]
        public virtual extern bool UseRightToLeftScrollBar();
        /// <summary>
        /// The flag crosses as a VARIANT_BOOL. Whether the control later reads it is decided on its
        /// side, and the wrapper does not record it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(281)]
        public virtual extern void SetSubComponent([In]bool IsSubComponent);
        /// <summary>
        /// Takes the column by name as a BSTR, unlike GetShowColumn, which takes a numeric index.
        /// DispIds 303 and 304 pair this getter with SetColumnVisible.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(303)]
        public virtual extern bool GetColumnVisible([In][MarshalAs(UnmanagedType.BStr)]string ColumnName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(304)]
        public virtual extern void SetColumnVisible([In][MarshalAs(UnmanagedType.BStr)]string ColumnName, [In]bool Value);
        /// <summary>
        /// ShowPropertyEditor asks the control to act itself, whereas GetPropertyEditorInterface
        /// below hands the caller an interface to drive directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(305)]
        public virtual extern void ShowPropertyEditor();
        /// <summary>
        /// RowCount returns int, while TotalCount and VisibleCount are uint properties. In C#, int
        /// minus uint promotes to long: RowCount() returning 3 minus a TotalCount of 5 gives -2 as
        /// a long, not a wrapped uint.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(306)]
        public virtual extern int RowCount();
        /// <summary>
        /// MarshalAs Struct makes the result a VARIANT, which is converted into whatever managed
        /// type it holds. The caller must test the object before casting; a VT_EMPTY VARIANT
        /// arrives as null. Width comes before RowIndex here, the reverse of the index-first order
        /// most calls use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(307)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object BitmapForRow([In]int Width, [In]int RowIndex);
        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper that keeps the
        /// COM object alive until it is collected or released with Marshal.ReleaseComObject. A null
        /// pointer from the control arrives as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(308)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IPropertyEditor GetPropertyEditorInterface();
        /// <summary>
        /// Same VARIANT-to-object return and Width-then-RowIndex order as BitmapForRow. DispId 313
        /// is the highest dispatch number in the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(313)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object PlainLanguageBitmapForRow([In]int Width, [In]int RowIndex);

        /// <summary>
        /// From here to SetSubComponent, each member is an explicit implementation of
        /// IExplainPlanDisplayX and is reachable only through a reference of that interface type.
        /// Casting the wrapper to the interface makes the runtime query the COM object for it, and
        /// the cast throws InvalidCastException if the object does not expose it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.Redraw();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX.GetShowColumn([In]int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.SetShowColumn([In]int index, [In]bool Value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX.GetColumnIndexByName(
            [In][MarshalAs(UnmanagedType.BStr)]string ColName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string IExplainPlanDisplayX.GetCurrentColumnData([In]int ColumnNumber);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string IExplainPlanDisplayX.GetCurrentColumnDataByName([In][MarshalAs(UnmanagedType.BStr)]string ColName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.HighlightNextNumeration();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.HighlightPreviousNumeration();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.HighlightNumeration([In]int i_Numeration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern double IExplainPlanDisplayX.GetOriginalPlanCost();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.Clear();
        /// <summary>
        /// A hidden, getter-only property. FHidden affects only browsing tools, not calls.
        /// Properties exist here only as explicit members, so a caller holding the class must cast
        /// to IExplainPlanDisplayX or IExplainPlanDisplayX2 to read this.
        /// </summary>
        extern int IExplainPlanDisplayX.CurrentNumeration
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        /// <summary>
        /// A read-only int with no setter on either interface, so it cannot be written from the
        /// managed side.
        /// </summary>
        extern int IExplainPlanDisplayX.CurrentRow
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        /// <summary>
        /// CurrentObject, CurrentOperation and CurrentPlainLanguage each marshal a fresh BSTR into
        /// a new managed string on every read. Reading once into a local avoids repeated COM round
        /// trips when the value is used several times.
        /// </summary>
        extern string IExplainPlanDisplayX.CurrentObject
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        extern string IExplainPlanDisplayX.CurrentOperation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        extern string IExplainPlanDisplayX.CurrentPlainLanguage
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// OLE_COLOR values travel as a raw uint with no conversion. ComAliasName only records the
        /// type-library alias. To set one from a System.Drawing.Color, use
        /// (uint)ColorTranslator.ToOle(color); going back, use ColorTranslator.FromOle((int)value).
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.HighlightTextColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        /// <summary>
        /// Each color property from BoxColor to TreeLineColor has the same uint getter and setter.
        /// Every read or write is its own COM round trip, and nothing batches them.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.BoxColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.BoxFontColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.BorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.DisabledColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.DropMarkColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.DropTargetColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.DropTargetBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.FocusedSelectionColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.FocusedSelectionBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.GridLineColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.HotColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.SelectionRectangleBlendColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.SelectionRectangleBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.TreeLineColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        /// <summary>
        /// A bool read and written as VARIANT_BOOL; each set goes straight to the control, with no
        /// managed copy kept.
        /// </summary>
        extern bool IExplainPlanDisplayX.PlanAbbreviateJoinText
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// The int is passed to the control as given, with no range check here, so zero or negative
        /// thresholds reach the control unchanged.
        /// </summary>
        extern int IExplainPlanDisplayX.FullScanWarningThreshold
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// PlainLanguage and Graphic are independent bool properties. The wrapper does not link
        /// them, so any interaction between them is decided by the control.
        /// </summary>
        extern bool IExplainPlanDisplayX.PlainLanguage
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        extern bool IExplainPlanDisplayX.Graphic
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// Write-only: there is no getter, so the XML handed over cannot be read back through this
        /// property. Keep a managed copy if it is needed again. The string is marshalled as a BSTR
        /// only for the duration of the set.
        /// </summary>
        extern string IExplainPlanDisplayX.XML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Also write-only and marshalled the same way as XML; the two are separate properties, and
        /// setting one does not set the other on the managed side.
        /// </summary>
        extern string IExplainPlanDisplayX.PlainLanguageXML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Write-only here. IExplainPlanDisplayX2 adds ColumnsXML2 as a read-only getter, so column
        /// XML is written and read under different property names.
        /// </summary>
        extern string IExplainPlanDisplayX.ColumnsXML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Visible, DoubleBuffered and Enabled are plain bool get/set pairs that pass the value
        /// straight through.
        /// </summary>
        extern bool IExplainPlanDisplayX.Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// A TxBorderStyle value is marshalled as its underlying integer, so a number outside the
        /// enum's named members is passed unchanged rather than rejected.
        /// </summary>
        extern TxBorderStyle IExplainPlanDisplayX.Borderstyle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// The control's background Color uses the same uint OLE_COLOR shape as the other color
        /// properties.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX.Color
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        /// <summary>
        /// The clipboard, file and scroll-bar methods of IExplainPlanDisplayX mirror the public
        /// methods above. Calls through the class and through this interface go to the same COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.CancelCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.ClearSelection();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.CopyToClipBoard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.FinishCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.FlushClipboard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX.GetMaxColumnWidth([In]int Column);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX.IsMouseSelecting();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.LoadFromFile([In][MarshalAs(UnmanagedType.BStr)]string FileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX.PasteFromClipboard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.SaveToFile([In][MarshalAs(UnmanagedType.BStr)]string FileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.UpdateHorizontalScrollBar([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.UpdateScrollBars([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.UpdateVerticalScrollBar([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX.UseRightToLeftReading();
        /// <summary>
        /// A hidden int property with both a getter and a setter. The value is passed through
        /// without any validation on the managed side.
        /// </summary>
        extern int IExplainPlanDisplayX.FocusedColumn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        /// <summary>
        /// Only the put form of Font is declared on IExplainPlanDisplayX in this class. Reading the
        /// font here goes through the public get_Font.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        extern void IExplainPlanDisplayX.let_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")]stdole.IFontDisp Value);
        /// <summary>
        /// OffsetX and OffsetY are signed ints, so negative offsets can be written and read;
        /// nothing here clamps them.
        /// </summary>
        extern int IExplainPlanDisplayX.OffsetX
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        extern int IExplainPlanDisplayX.OffsetY
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        /// <summary>
        /// TotalCount and VisibleCount are uint, while SelectedCount is int. TotalCount -
        /// SelectedCount is therefore computed as long: 10 and 4 give 6L. Casting TotalCount to int
        /// first would turn values above int.MaxValue negative.
        /// </summary>
        extern uint IExplainPlanDisplayX.TotalCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern int IExplainPlanDisplayX.SelectedCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern uint IExplainPlanDisplayX.VisibleCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern bool IExplainPlanDisplayX.DoubleBuffered
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        /// <summary>
        /// AlignDisabled and VisibleDockClientCount are getter-only, so callers can observe them
        /// but not change them through this interface.
        /// </summary>
        extern bool IExplainPlanDisplayX.AlignDisabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern int IExplainPlanDisplayX.VisibleDockClientCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        /// <summary>
        /// Same int flags as the public DrawTextBiDiModeFlagsReadingOnly, reached through the
        /// interface reference instead of the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX.DrawTextBiDiModeFlagsReadingOnly();
        extern bool IExplainPlanDisplayX.Enabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.InitiateAction();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX.IsRightToLeft();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX.UseRightToLeftScrollBar();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX.SetSubComponent([In]bool IsSubComponent);

        /// <summary>
        /// IExplainPlanDisplayX2 repeats every IExplainPlanDisplayX member in the same sequence,
        /// then adds the members from ColumnsXML2 to Caption. A cast to it yields a separate
        /// interface reference, but both interfaces call into one COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.Redraw();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.GetShowColumn([In]int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.SetShowColumn([In]int index, [In]bool Value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX2.GetColumnIndexByName(
            [In][MarshalAs(UnmanagedType.BStr)]string ColName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string IExplainPlanDisplayX2.GetCurrentColumnData([In]int ColumnNumber);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string IExplainPlanDisplayX2.GetCurrentColumnDataByName([In][MarshalAs(UnmanagedType.BStr)]string ColName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.HighlightNextNumeration();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.HighlightPreviousNumeration();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.HighlightNumeration([In]int i_Numeration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern double IExplainPlanDisplayX2.GetOriginalPlanCost();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.Clear();
        /// <summary>
        /// Same hidden getter as on IExplainPlanDisplayX, so either interface reports the same
        /// control state.
        /// </summary>
        extern int IExplainPlanDisplayX2.CurrentNumeration
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern int IExplainPlanDisplayX2.CurrentRow
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern string IExplainPlanDisplayX2.CurrentObject
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        extern string IExplainPlanDisplayX2.CurrentOperation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        extern string IExplainPlanDisplayX2.CurrentPlainLanguage
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// The color properties repeat here with the identical uint OLE_COLOR shape. Values set
        /// through one interface are visible through the other, since the state lives in the
        /// control.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.HighlightTextColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.BoxColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.BoxFontColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.BorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.DisabledColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.DropMarkColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.DropTargetColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.DropTargetBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.FocusedSelectionColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.FocusedSelectionBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.GridLineColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.HotColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.SelectionRectangleBlendColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.SelectionRectangleBorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.TreeLineColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }
        extern bool IExplainPlanDisplayX2.PlanAbbreviateJoinText
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// As on the first interface, the threshold int is forwarded without any managed-side
        /// check.
        /// </summary>
        extern int IExplainPlanDisplayX2.FullScanWarningThreshold
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        extern bool IExplainPlanDisplayX2.PlainLanguage
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        extern bool IExplainPlanDisplayX2.Graphic
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// Write-only, as on IExplainPlanDisplayX. Code holding only this interface still cannot
        /// read the plan XML back.
        /// </summary>
        extern string IExplainPlanDisplayX2.XML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        extern string IExplainPlanDisplayX2.PlainLanguageXML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        extern string IExplainPlanDisplayX2.ColumnsXML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        extern bool IExplainPlanDisplayX2.Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        extern TxBorderStyle IExplainPlanDisplayX2.Borderstyle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        [ComAliasName("stdole.OLE_COLOR")]
        extern uint IExplainPlanDisplayX2.Color
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("stdole.OLE_COLOR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("stdole.OLE_COLOR")]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.CancelCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.ClearSelection();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.CopyToClipBoard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.FinishCutOrCopy();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.FlushClipboard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX2.GetMaxColumnWidth([In]int Column);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.IsMouseSelecting();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.LoadFromFile([In][MarshalAs(UnmanagedType.BStr)]string FileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.PasteFromClipboard();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.SaveToFile([In][MarshalAs(UnmanagedType.BStr)]string FileName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.UpdateHorizontalScrollBar([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.UpdateScrollBars([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.UpdateVerticalScrollBar([In]bool DoRepaint);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.UseRightToLeftReading();
        extern int IExplainPlanDisplayX2.FocusedColumn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        /// <summary>
        /// The put-only font member appears again; there is no get or putref form on
        /// IExplainPlanDisplayX2 in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        extern void IExplainPlanDisplayX2.let_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")]stdole.IFontDisp Value);
        extern int IExplainPlanDisplayX2.OffsetX
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        extern int IExplainPlanDisplayX2.OffsetY
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        /// <summary>
        /// Same uint and int mix as on the first interface: TotalCount and VisibleCount are uint,
        /// SelectedCount is int.
        /// </summary>
        extern uint IExplainPlanDisplayX2.TotalCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern int IExplainPlanDisplayX2.SelectedCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern uint IExplainPlanDisplayX2.VisibleCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern bool IExplainPlanDisplayX2.DoubleBuffered
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        extern bool IExplainPlanDisplayX2.AlignDisabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        extern int IExplainPlanDisplayX2.VisibleDockClientCount
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX2.DrawTextBiDiModeFlagsReadingOnly();
        extern bool IExplainPlanDisplayX2.Enabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.InitiateAction();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.IsRightToLeft();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.UseRightToLeftScrollBar();
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.SetSubComponent([In]bool IsSubComponent);
        /// <summary>
        /// The read-only counterpart to the write-only ColumnsXML: a BSTR copied into a new managed
        /// string on each read.
        /// </summary>
        extern string IExplainPlanDisplayX2.ColumnsXML2
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// Column names come back as one string. The wrapper does not split or parse it, so the
        /// caller handles its format.
        /// </summary>
        extern string IExplainPlanDisplayX2.ColumnNames
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// Column visibility by name is declared on IExplainPlanDisplayX2 but not on
        /// IExplainPlanDisplayX. A caller holding only the older interface must use GetShowColumn
        /// with an index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool IExplainPlanDisplayX2.GetColumnVisible([In][MarshalAs(UnmanagedType.BStr)]string ColumnName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.SetColumnVisible([In][MarshalAs(UnmanagedType.BStr)]string ColumnName, [In]bool Value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void IExplainPlanDisplayX2.ShowPropertyEditor();
        /// <summary>
        /// Declared only on IExplainPlanDisplayX2 among the two interfaces; the public RowCount
        /// above offers the same call without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern int IExplainPlanDisplayX2.RowCount();
        /// <summary>
        /// Returns the VARIANT as object, exactly as the public BitmapForRow does. Test the runtime
        /// type before casting, and expect null for an empty VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        extern object IExplainPlanDisplayX2.BitmapForRow([In]int Width, [In]int RowIndex);
        /// <summary>
        /// The returned wrapper holds a COM reference of its own, separate from the control's
        /// wrapper. Releasing one does not release the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern IPropertyEditor IExplainPlanDisplayX2.GetPropertyEditorInterface();
        /// <summary>
        /// Readable and writable as a BSTR, unlike the XML inputs. A value read here can be stored
        /// by the caller and written back later unchanged.
        /// </summary>
        extern string IExplainPlanDisplayX2.UserPreferences
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Same get and set BSTR shape as UserPreferences, but a separate property. Setting one
        /// does not affect the other on the managed side.
        /// </summary>
        extern string IExplainPlanDisplayX2.GlobalPreferences
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Write-only like XML, so the comparison plan handed to the control cannot be read back
        /// through this interface.
        /// </summary>
        extern string IExplainPlanDisplayX2.CompareToPlanXML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Same VARIANT return and Width-then-RowIndex order as BitmapForRow.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        extern object IExplainPlanDisplayX2.PlainLanguageBitmapForRow([In]int Width, [In]int RowIndex);
        /// <summary>
        /// Caption is a readable and writable BSTR; each get returns a new managed string, and each
        /// set allocates a BSTR for that call only.
        /// </summary>
        extern string IExplainPlanDisplayX2.Caption
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
