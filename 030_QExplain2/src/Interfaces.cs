/*
 * Declares the managed view of a COM explain-plan display control. It covers enumerations for the
 * control's settings, the dual interface the host calls it through, an IDispatch-only event
 * interface whose one member is OnClick, and the property editor that GetPropertyEditorInterface
 * returns. No type here has a managed body: with ComImport and InternalCall, every method call is
 * forwarded by the runtime's interop layer to the COM object. Strings cross as BSTRs and variant
 * results come back as object, so callers always deal in converted managed values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace QExplain2
{
	/// <summary>
	/// Members take implicit values 0, 1, 2 and so on, and the COM side sees only these integers.
	/// Reordering or inserting a member in this or any enum below changes what an existing value
	/// means to the control.
	/// </summary>
	[Guid("499A9605-1C65-402B-8467-5C9D9A304050")]
	public enum TxSortDirection
	{
		sdAscending,
		sdDescending
	}

	[Guid("EE3378B7-DED8-40F6-AB5D-517413608C34")]
	public enum TxBorderStyle
	{
		bsNone,
		bsSingle
	}

	[Guid("B740CA5E-7C05-4D10-8B14-B44D29E9C555")]
	public enum TxAlignment
	{
		taLeftJustify,
		taRightJustify,
		taCenter
	}

	[Guid("B9828378-C2D1-4F7B-A2B4-B00D20AA8DEB")]
	public enum TxDragMode
	{
		dmManual,
		dmAutomatic
	}

	[Guid("CCB39B0D-1610-4838-ACB0-2766A3DC38FA")]
	public enum TxMouseButton
	{
		mbLeft,
		mbRight,
		mbMiddle
	}

	[Guid("840AFDC4-5775-4F1A-9BA7-75FBB71DA4C0")]
	public enum TxBevelCut
	{
		bvNone,
		bvLowered,
		bvRaised,
		bvSpace
	}

	/// <summary>
	/// For a dual ComImport interface, early-bound calls are matched to vtable slots by declaration
	/// order, placed after the base interface's slots. Members must not be reordered, inserted or
	/// removed. The DispId values only steer late-bound IDispatch calls.
	/// </summary>
	[Guid("B57C26E2-DB2F-4220-B198-5F4181123AC7")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IExplainPlanDisplayX3 : IExplainPlanDisplayX2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(201)]
		void Redraw();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(202)]
		bool GetShowColumn([In] int index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(203)]
		void SetShowColumn([In] int index, [In] bool Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(204)]
		int GetColumnIndexByName([In][MarshalAs(UnmanagedType.BStr)] string ColName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(205)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCurrentColumnData([In] int ColumnNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(206)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCurrentColumnDataByName([In][MarshalAs(UnmanagedType.BStr)] string ColName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(207)]
		void HighlightNextNumeration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(208)]
		void HighlightPreviousNumeration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(209)]
		void HighlightNumeration([In] int i_Numeration);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(210)]
		double GetOriginalPlanCost();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(211)]
		void Clear();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(243)]
		void CancelCutOrCopy();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(245)]
		void ClearSelection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(246)]
		void CopyToClipBoard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(252)]
		void FinishCutOrCopy();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(253)]
		void FlushClipboard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(254)]
		int GetMaxColumnWidth([In] int Column);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(258)]
		bool IsMouseSelecting();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(259)]
		void LoadFromFile([In][MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(260)]
		bool PasteFromClipboard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(261)]
		void SaveToFile([In][MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(264)]
		void UpdateHorizontalScrollBar([In] bool DoRepaint);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(265)]
		void UpdateScrollBars([In] bool DoRepaint);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(266)]
		void UpdateVerticalScrollBar([In] bool DoRepaint);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(267)]
		bool UseRightToLeftReading();

		/// <summary>
		/// DispId -512 is the standard font property id. The three members sharing it are the
		/// getter, the by-value put and the by-reference put of one Font property, and SpecialName
		/// marks each as an accessor rather than a plain method.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[return: ComAliasName("stdole.IFontDisp")]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(-512)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		stdole.IFontDisp get_Font();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(-512)]
		void let_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")] stdole.IFontDisp Value);

		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(-512)]
		void set_Font([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")] ref stdole.IFontDisp Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(277)]
		int DrawTextBiDiModeFlagsReadingOnly();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(278)]
		void InitiateAction();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(279)]
		bool IsRightToLeft();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(280)]
		bool UseRightToLeftScrollBar();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(281)]
		void SetSubComponent([In] bool IsSubComponent);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(303)]
		bool GetColumnVisible([In][MarshalAs(UnmanagedType.BStr)] string ColumnName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(304)]
		void SetColumnVisible([In][MarshalAs(UnmanagedType.BStr)] string ColumnName, [In] bool Value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(305)]
		void ShowPropertyEditor();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(306)]
		int RowCount();

		/// <summary>
		/// UnmanagedType.Struct on an object return marshals a VARIANT. The caller receives
		/// whatever managed value the runtime converts the variant into, so it must test the type
		/// before using it.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(307)]
		object BitmapForRow([In] int Width, [In] int RowIndex);

		/// <summary>
		/// The editor comes back as a separate COM interface pointer, typed by IPropertyEditor
		/// below, rather than through this interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(308)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IPropertyEditor GetPropertyEditorInterface();

		/// <summary>
		/// Returned as a VARIANT like BitmapForRow, so the same type check applies before use.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(313)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object PlainLanguageBitmapForRow([In] int Width, [In] int RowIndex);
	}

	[Guid("B83A8239-366E-44F8-B382-013A7600B5BF")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface IExplainPlanDisplayXEvents
	{
		/// <summary>
		/// Because the event interface is IDispatch-only, the control reaches OnClick by DispId 201
		/// and not by slot position. PreserveSig keeps the signature exactly as written, with no
		/// HRESULT-to-exception translation.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(201)]
		void OnClick();
	}

	/// <summary>
	/// Has the same parameterless void shape as OnClick, so a handler of this type matches that
	/// event. ComVisible(false) keeps the delegate out of what COM can see.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public delegate void IExplainPlanDisplayXEvents_OnClickEventHandler();

	/// <summary>
	/// Declared IUnknown-only, so every call goes through a vtable slot in declared order and the
	/// DispIds play no part in binding. The order of these six members must match the COM object's
	/// layout exactly, whatever their DispId numbering suggests.
	/// </summary>
	[Guid("95FDF8DA-6FA0-45F3-82BC-0FEB76953C52")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FDual)]
	public interface IPropertyEditor
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(201)]
		void InitalizeProperties([In][MarshalAs(UnmanagedType.BStr)] string ColumnDefsXML, [In] bool Global);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(202)]
		void SetTheParent([In] uint NewParent);

		/// <summary>
		/// The result arrives as a BSTR, and the interop layer converts it into a managed string
		/// for the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(204)]
		string GetPropertyResults();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(101)]
		void AllDone();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(102)]
		void MakeVisible();

		/// <summary>
		/// Width and Height cross as plain 32-bit integers with no conversion.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(103)]
		void SetSize([In] int Width, [In] int Height);
	}
}
