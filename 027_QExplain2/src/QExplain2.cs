/*
 * Declares the COM interop bindings for an explain-plan display component: a dual interface for
 * display, clipboard, file, rendering and styling calls, a dispatch-only event interface, and a
 * vtable-only property editor interface. Events reach managed code through connection points. The
 * event provider wraps the component's IConnectionPointContainer and looks up one connection point
 * on the first subscription. It then advises a new sink helper for each handler added, and each
 * helper keeps the Advise cookie and one delegate. The provider guards its list of helpers by
 * locking on itself, and it releases the connection point when the last helper is removed, so a
 * later subscription looks the point up again.
 */
namespace QExplain2
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// This interface is imported without being marked dispatch-only, so early-bound managed calls
    /// are bound by the position of each member, not by its DispId. Inserting, removing or
    /// reordering any member moves every later call onto a different COM method. The DispId values
    /// matter only to callers that go through IDispatch by number.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("A9360EEF-4573-4A7E-8384-FAB0AA690C45")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4160)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IExplainPlanDisplayX4 : IExplainPlanDisplayX3
    {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(0x60020000)]
        void Redraw();
        
        /// <summary>
        /// No MarshalAs overrides these bool values, so in COM interop they cross as VARIANT_BOOL
        /// by default. The same holds for every unannotated bool parameter and return value in this
        /// file.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        bool GetShowColumn([System.Runtime.InteropServices.InAttribute()] int index);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        void SetShowColumn([System.Runtime.InteropServices.InAttribute()] int index, [System.Runtime.InteropServices.InAttribute()] bool Value);
        
        /// <summary>
        /// String arguments here and below are marshalled as BSTRs because of the explicit
        /// MarshalAs. A null managed string is passed as a null BSTR.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        int GetColumnIndexByName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColName);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        string GetCurrentColumnData([System.Runtime.InteropServices.InAttribute()] int ColumnNumber);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        string GetCurrentColumnDataByName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColName);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        void HighlightNextNumeration();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        void HighlightPreviousNumeration();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(209)]
        void HighlightNumeration([System.Runtime.InteropServices.InAttribute()] int i_Numeration);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(210)]
        double GetOriginalPlanCost();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(211)]
        void Clear();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(243)]
        void CancelCutOrCopy();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(245)]
        void ClearSelection();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(246)]
        void CopyToClipBoard();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(252)]
        void FinishCutOrCopy();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(253)]
        void FlushClipboard();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(254)]
        int GetMaxColumnWidth([System.Runtime.InteropServices.InAttribute()] int Column);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(258)]
        bool IsMouseSelecting();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(259)]
        void LoadFromFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(260)]
        bool PasteFromClipboard();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(261)]
        void SaveToFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(264)]
        void UpdateHorizontalScrollBar([System.Runtime.InteropServices.InAttribute()] bool DoRepaint);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(265)]
        void UpdateScrollBars([System.Runtime.InteropServices.InAttribute()] bool DoRepaint);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(266)]
        void UpdateVerticalScrollBar([System.Runtime.InteropServices.InAttribute()] bool DoRepaint);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(267)]
        bool UseRightToLeftReading();
        
        /// <summary>
        /// The three Font accessors share DispId -512, the standard stock font property, and are
        /// told apart by invoke kind. This one is the property get, marked SpecialName as an
        /// accessor and hidden from type-library browsers by FHidden.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        stdole.IFontDisp get_Font();
        
        /// <summary>
        /// This is the property put for the same DispId: the font interface is passed by value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void let_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp Value);
        
        /// <summary>
        /// This is the property putref for the same DispId. The interface is passed by reference,
        /// so the component is asked to assign the reference itself rather than copy the font's
        /// values.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(277)]
        int DrawTextBiDiModeFlagsReadingOnly();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(278)]
        void InitiateAction();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(279)]
        bool IsRightToLeft();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(280)]
        bool UseRightToLeftScrollBar();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(281)]
        void SetSubComponent([System.Runtime.InteropServices.InAttribute()] bool IsSubComponent);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(303)]
        bool GetColumnVisible([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColumnName);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(304)]
        void SetColumnVisible([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColumnName, [System.Runtime.InteropServices.InAttribute()] bool Value);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(305)]
        void ShowPropertyEditor();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(306)]
        int RowCount();
        
        /// <summary>
        /// UnmanagedType.Struct on an object return means the result comes back as a VARIANT and is
        /// converted to whatever managed type it holds. Callers must therefore check the type of
        /// the returned object before using it. The other object-returning methods below behave the
        /// same way.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.InteropServices.DispIdAttribute(307)]
        object BitmapForRow([System.Runtime.InteropServices.InAttribute()] int Width, [System.Runtime.InteropServices.InAttribute()] int RowIndex);
        
        /// <summary>
        /// The pointer the component returns is wrapped as an IPropertyEditor runtime callable
        /// wrapper. Its calls then follow the vtable order declared in that interface.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(308)]
        IPropertyEditor GetPropertyEditorInterface();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.InteropServices.DispIdAttribute(313)]
        object PlainLanguageBitmapForRow([System.Runtime.InteropServices.InAttribute()] int Width, [System.Runtime.InteropServices.InAttribute()] int RowIndex);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(501)]
        void ShowPropertyEditorTitle([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Title);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(515)]
        int GetMinWidthWithStepIndent([System.Runtime.InteropServices.InAttribute()] int aMinContextWidth);
        
        /// <summary>
        /// Both the font and the character count are plain input parameters, and the plan text
        /// comes back as a single BSTR converted to a managed string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(516)]
        string GetTextualExecutionPlan([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp aTextFont, [System.Runtime.InteropServices.InAttribute()] int aNumberOfCharInTabKey);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.InteropServices.DispIdAttribute(519)]
        object JPEGForRow([System.Runtime.InteropServices.InAttribute()] int Width, [System.Runtime.InteropServices.InAttribute()] int RowIndex, [System.Runtime.InteropServices.InAttribute()] bool IsGrayScale);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.InteropServices.DispIdAttribute(520)]
        object JPEGForWholePlan([System.Runtime.InteropServices.InAttribute()] int Width, [System.Runtime.InteropServices.InAttribute()] bool IsGrayScale);
        
        /// <summary>
        /// Each property below has a get accessor and a set accessor under one DispId. For early
        /// binding these accessors also take slots in declaration order, so they follow the same
        /// rule against reordering as the methods above.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(502)]
        string IconPath { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(503)]
        uint ArrowBodyColor { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(504)]
        uint GraphicDotColor { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(505)]
        uint ArrowBorderColor { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(506)]
        int ArrowBodyWidth { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(507)]
        int ArrowSize { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(508)]
        string WarningPanelXML { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(509)]
        int WarningPanelMaxLines { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(510)]
        bool WarningPanelVisible { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(511)]
        TxViewShowColumnStyle ShowColumnStyle { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(512)]
        bool ShowColumnStyleToolbarVisible { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(513)]
        bool WarningPanelCloseButtonVisible { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(514)]
        TxFormBorderStyle PropertyEditorFormBorderStyle { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(517)]
        bool ShowStepDescriptionBar { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(518)]
        string CustomTextHighlightXML { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(521)]
        int LongestStepExpectWrapLineCount { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(522)]
        int LongestStepMinContentWidth { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(523)]
        int ShowCustomColumnStyle { get; set; }
        
        /// <summary>
        /// This property sits last even though its DispId, 240, is lower than many above it.
        /// Binding follows declaration order, not DispId order, so it must stay at the end.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(240)]
        TxBorderStyle Borderstyle { get; set; }
    }
    
    /// <summary>
    /// Because this interface is dispatch-only, the event source reaches a sink through
    /// IDispatch::Invoke with DispIds 201 to 203. Here the DispIds must match the source, while the
    /// order of the members does not matter.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("B83A8239-366E-44F8-B382-013A7600B5BF")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4096)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IExplainPlanDisplayXEvents
    {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        [PreserveSig()]
        void OnClick();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        [PreserveSig()]
        void OnWarningPanelClick();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        void OnShowColumnStyleChanged();
    }
    
    /// <summary>
    /// Declared as IUnknown-only, so every call goes through the vtable in declaration order and
    /// the DispId attributes play no part in binding. A sequence such as InitalizeProperties,
    /// SetTheParent, MakeVisible, then GetPropertyResults and AllDone is not enforced here; the
    /// component decides which orders it accepts.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("95FDF8DA-6FA0-45F3-82BC-0FEB76953C52")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(64)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IPropertyEditor
    {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        void InitalizeProperties([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColumnDefsXML, [System.Runtime.InteropServices.InAttribute()] bool Global);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        void SetTheParent([System.Runtime.InteropServices.InAttribute()] uint NewParent);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        string GetPropertyResults();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        void AllDone();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        void MakeVisible();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        void SetSize([System.Runtime.InteropServices.InAttribute()] int Width, [System.Runtime.InteropServices.InAttribute()] int Height);
    }
    
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed partial class IExplainPlanDisplayXEvents_SinkHelper : IExplainPlanDisplayXEvents
    {
        
        /// <summary>
        /// Each sink helper is created for one subscription and holds only one of the three
        /// delegates. The null check lets the event source call any of the three methods on any
        /// advised helper while only the helper's own handler runs.
        /// </summary>
        public void OnClick()
        {
            if ((this.m_OnClickDelegate != null))
            {
                this.m_OnClickDelegate();
            }
        }
        
        /// <summary>
        /// A helper created by add_OnClick or add_OnShowColumnStyleChanged has a null delegate
        /// here, so a warning-panel callback reaching that helper returns without effect.
        /// </summary>
        public void OnWarningPanelClick()
        {
            if ((this.m_OnWarningPanelClickDelegate != null))
            {
                this.m_OnWarningPanelClickDelegate();
            }
        }
        
        /// <summary>
        /// This follows the same pattern: the callback is forwarded only when this helper was
        /// created by add_OnShowColumnStyleChanged.
        /// </summary>
        public void OnShowColumnStyleChanged()
        {
            if ((this.m_OnShowColumnStyleChangedDelegate != null))
            {
                this.m_OnShowColumnStyleChangedDelegate();
            }
        }
        
        /// <summary>
        /// The constructor is internal, so helpers are created only inside this assembly, in
        /// practice by the provider's add methods. The cookie starts at 0 and holds the real Advise
        /// cookie only after the provider assigns it, and remove passes that value to Unadvise.
        /// </summary>
        internal IExplainPlanDisplayXEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            m_OnClickDelegate = null;
            m_OnWarningPanelClickDelegate = null;
            m_OnShowColumnStyleChangedDelegate = null;
        }
    }
    
    sealed partial class IExplainPlanDisplayXEvents_EventProvider : System.IDisposable
    {
        
        /// <summary>
        /// Init looks up the event connection point on the stored container and starts an empty
        /// helper list. It is called only from the add methods while m_ConnectionPoint is null,
        /// which is the case before the first subscription and after the last remove has cleared
        /// both fields.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint aConnectionPoint;
            System.Guid tmpGuid;
            byte[] tmpBytes;
            // These 16 bytes build the Guid used to find the connection point. Guid(byte[]) throws
            // unless the array has exactly 16 elements, so the length must stay as it is.
            tmpBytes = new byte[16];
            tmpBytes[0] = ((byte)(57));
            tmpBytes[1] = ((byte)(130));
            tmpBytes[2] = ((byte)(58));
            tmpBytes[3] = ((byte)(184));
            tmpBytes[4] = ((byte)(110));
            tmpBytes[5] = ((byte)(54));
            tmpBytes[6] = ((byte)(248));
            tmpBytes[7] = ((byte)(68));
            tmpBytes[8] = ((byte)(179));
            tmpBytes[9] = ((byte)(130));
            tmpBytes[10] = ((byte)(1));
            tmpBytes[11] = ((byte)(58));
            tmpBytes[12] = ((byte)(118));
            tmpBytes[13] = ((byte)(0));
            tmpBytes[14] = ((byte)(181));
            tmpBytes[15] = ((byte)(191));
            tmpGuid = new System.Guid(tmpBytes);
            // FindConnectionPoint returns an HRESULT through the ComTypes declaration. If the
            // container has no point for this Guid, the failure surfaces as an exception, and the
            // add method's finally block still releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out aConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(aConnectionPoint));
            // Init creates a new list each time it runs. In the shown paths the connection point
            // and the list are set and cleared together, so no live helper is dropped here.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each call advises one new sink, even for a delegate that is already subscribed. Adding
        /// the same handler twice therefore creates two sinks, and the handler runs twice per event
        /// until it has been removed twice.
        /// </summary>
        public void add_OnClick(IExplainPlanDisplayXEvents_OnClickEventHandler value)
        {
            IExplainPlanDisplayXEvents_SinkHelper aSinkHelper;
            int aCookie;
            bool bEventSet = false;
            try
            {
                // The lockTaken overload of Monitor.Enter sets bEventSet only once the lock is
                // really held. The finally block can then exit only a lock that was entered, even
                // if an exception occurs during Enter.
                System.Threading.Monitor.Enter(this, ref bEventSet);
                // The connection point is resolved lazily, so constructing the provider makes no
                // COM call beyond the cast to the container interface.
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                aSinkHelper = new IExplainPlanDisplayXEvents_SinkHelper();
                aCookie = 0;
                // Advise runs before the cookie and delegate are stored on the helper. A callback
                // that arrives in that window finds a null delegate and is dropped. If Advise
                // throws, the helper is never added to the list.
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                aSinkHelper.m_OnClickDelegate = value;
                // The helper must be in the list, or remove_OnClick cannot find its cookie, and
                // the sink stays advised for the life of the connection point.
                this.m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                if (bEventSet) {System.Threading.Monitor.Exit(this);}
            }
        }
        
        /// <summary>
        /// This removes the first helper whose OnClick delegate equals value, unadvises it, and
        /// tears down the connection point if that helper was the last of any kind. If nothing
        /// matches, or nothing was ever added, it does nothing.
        /// </summary>
        public void remove_OnClick(IExplainPlanDisplayXEvents_OnClickEventHandler value)
        {
            int aSize;
            int aCounter;
            IExplainPlanDisplayXEvents_SinkHelper aSinkHelper;
            bool bEventSet = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref bEventSet);
                // A null list means either that nothing has been subscribed yet or that the last
                // helper was removed and the connection point released.
                if ((m_aEventSinkHelpers != null))
                {
                    // aSize is read once before the loop. That is enough, because the loop breaks
                    // right after the one RemoveAt, so it never indexes past the shortened list.
                    aSize = this.m_aEventSinkHelpers.Count;
                    for (aCounter = 0; (aCounter < aSize); aCounter = (aCounter + 1))
                    {
                        aSinkHelper = ((IExplainPlanDisplayXEvents_SinkHelper)(this.m_aEventSinkHelpers[aCounter]));
                        // Delegate.Equals compares the target and the method, so a fresh delegate
                        // built from the same method on the same object also matches. Helpers
                        // created for the other two events have a null OnClick delegate and are
                        // skipped.
                        if (((aSinkHelper.m_OnClickDelegate != null) 
                                    && (aSinkHelper.m_OnClickDelegate.Equals(value) == true)))
                        {
                            // The helper leaves the list before Unadvise. If Unadvise throws, the
                            // helper is already gone from the list, and the exception propagates
                            // after the lock is released.
                            this.m_aEventSinkHelpers.RemoveAt(aCounter);
                            m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                            // aSize is the count before removal, so 1 means the list is now empty.
                            // For example, with an OnClick helper and a warning-panel helper,
                            // removing the click handler sees aSize 2 and keeps the point.
                            // Removing the warning handler afterwards sees aSize 1, releases the
                            // point and nulls both fields, so the next add calls Init again.
                            if ((aSize == 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Only one match is removed per call, so a handler that was added
                            // several times needs an equal number of removals.
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (bEventSet) {System.Threading.Monitor.Exit(this);}
            }
        }
        
        /// <summary>
        /// This follows the add_OnClick pattern but stores the delegate in the warning-panel slot.
        /// The new helper still receives every callback the source sends, and its null OnClick and
        /// OnShowColumnStyleChanged delegates make those calls do nothing.
        /// </summary>
        public void add_OnWarningPanelClick(IExplainPlanDisplayXEvents_OnWarningPanelClickEventHandler value)
        {
            IExplainPlanDisplayXEvents_SinkHelper aSinkHelper;
            int aCookie;
            bool bEventSet = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref bEventSet);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                aSinkHelper = new IExplainPlanDisplayXEvents_SinkHelper();
                aCookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // Only this slot is set, and remove_OnWarningPanelClick searches on it, so the
                // helper can be found only by that method.
                aSinkHelper.m_OnWarningPanelClickDelegate = value;
                this.m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                if (bEventSet) {System.Threading.Monitor.Exit(this);}
            }
        }
        
        /// <summary>
        /// This matches only helpers whose warning-panel delegate equals value. A helper added for
        /// another event is never removed here, even if it wraps the same method.
        /// </summary>
        public void remove_OnWarningPanelClick(IExplainPlanDisplayXEvents_OnWarningPanelClickEventHandler value)
        {
            int aSize;
            int aCounter;
            IExplainPlanDisplayXEvents_SinkHelper aSinkHelper;
            bool bEventSet = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref bEventSet);
                if ((m_aEventSinkHelpers != null))
                {
                    aSize = this.m_aEventSinkHelpers.Count;
                    for (aCounter = 0; (aCounter < aSize); aCounter = (aCounter + 1))
                    {
                        aSinkHelper = ((IExplainPlanDisplayXEvents_SinkHelper)(this.m_aEventSinkHelpers[aCounter]));
                        if (((aSinkHelper.m_OnWarningPanelClickDelegate != null) 
                                    && (aSinkHelper.m_OnWarningPanelClickDelegate.Equals(value) == true)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(aCounter);
                            m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                            // The count includes helpers for all three events, so the connection
                            // point is released only once no subscription of any kind is left.
                            if ((aSize == 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (bEventSet) {System.Threading.Monitor.Exit(this);}
            }
        }
        
        /// <summary>
        /// Same advise sequence as the other add methods, filling the slot read by
        /// OnShowColumnStyleChanged. The connection point and the list are shared with the other
        /// two events.
        /// </summary>
        public void add_OnShowColumnStyleChanged(IExplainPlanDisplayXEvents_OnShowColumnStyleChangedEventHandler value)
        {
            IExplainPlanDisplayXEvents_SinkHelper aSinkHelper;
            int aCookie;
            bool bEventSet = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref bEventSet);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                aSinkHelper = new IExplainPlanDisplayXEvents_SinkHelper();
                aCookie = 0;
                m_ConnectionPoint.Advise(aSinkHelper, out aCookie);
                aSinkHelper.m_dwCookie = aCookie;
                // Storing the delegate after Advise has the same effect as in add_OnClick: a
                // callback arriving before this line is ignored.
                aSinkHelper.m_OnShowColumnStyleChangedDelegate = value;
                this.m_aEventSinkHelpers.Add(aSinkHelper);
            }
            finally
            {
                if (bEventSet) {System.Threading.Monitor.Exit(this);}
            }
        }
        
        /// <summary>
        /// This finds the first helper whose column-style delegate equals value, unadvises its
        /// cookie, and removes it from the shared list.
        /// </summary>
        public void remove_OnShowColumnStyleChanged(IExplainPlanDisplayXEvents_OnShowColumnStyleChangedEventHandler value)
        {
            int aSize;
            int aCounter;
            IExplainPlanDisplayXEvents_SinkHelper aSinkHelper;
            bool bEventSet = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref bEventSet);
                if ((m_aEventSinkHelpers != null))
                {
                    aSize = this.m_aEventSinkHelpers.Count;
                    for (aCounter = 0; (aCounter < aSize); aCounter = (aCounter + 1))
                    {
                        aSinkHelper = ((IExplainPlanDisplayXEvents_SinkHelper)(this.m_aEventSinkHelpers[aCounter]));
                        if (((aSinkHelper.m_OnShowColumnStyleChangedDelegate != null) 
                                    && (aSinkHelper.m_OnShowColumnStyleChangedDelegate.Equals(value) == true)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(aCounter);
                            m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                            // When this removes the last helper of any kind, the RCW for the
                            // connection point is released. After that, the stored container is
                            // still held for a later Init.
                            if ((aSize == 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (bEventSet) {System.Threading.Monitor.Exit(this);}
            }
        }
        
        /// <summary>
        /// The cast queries the object for IConnectionPointContainer, so an object without it
        /// throws InvalidCastException here instead of on the first subscription. No connection
        /// point is looked up until an add method runs.
        /// </summary>
        public IExplainPlanDisplayXEvents_EventProvider(object aContainer)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(aContainer));
        }
        
        /// <summary>
        /// Finalize cannot be called directly from C#, so Dispose calls it through reflection to
        /// run the finalization cleanup now.
        /// </summary>
        public void Dispose()
        {
            typeof(IExplainPlanDisplayXEvents_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // SuppressFinalize stops the garbage collector from running the same cleanup again
            // later for this instance.
            System.GC.SuppressFinalize(this);
        }
    }
}
