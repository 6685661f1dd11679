/*
 * Declares the managed view of a native COM plan-display object so .NET code can call it through
 * its vtable or through IDispatch. Because the interface is imported from COM, no managed body
 * exists. Each call goes to the COM object the interface pointer came from, with strings passed as
 * BSTRs, colors as 32-bit OLE_COLOR values, flags as VARIANT_BOOLs and failing HRESULTs raised as
 * exceptions. The members cover plan navigation and readout, appearance, clipboard and file I/O,
 * and column layout and preference strings. Several inputs are write-only, so callers must keep
 * their own copy if they need the value later.
 */
namespace QExplain2
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The Guid is the interface ID the runtime sends to QueryInterface when a COM object is cast
	/// to this type; if the object does not answer for it, the cast throws InvalidCastException.
	/// TypeLibType 4160 is FDual (64) plus FDispatchable (4096), so the interface is both
	/// vtable-callable and late-bound through IDispatch. For vtable calls the runtime builds the
	/// slot order from the declarations in this interface, in source order, after the IUnknown and
	/// IDispatch slots. Moving, inserting or deleting a member shifts every later slot, and native
	/// calls would then land on the wrong function.
	/// </summary>
	[System.Runtime.InteropServices.Guid("B57C26E2-DB2F-4220-B198-5F4181123AC7")]
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.TypeLibType((System.Int16)(4160))]
	public interface IExplainPlanDisplayX3 : IExplainPlanDisplayX2
	{
		/// <summary>
		/// This DispId lies far outside the 200-plus range used by the other members. Late-bound
		/// callers must use this exact number; the vtable path depends only on the declaration's
		/// position.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743808)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void Redraw();
		/// <summary>
		/// InternalCall with no body means the runtime, not managed code, carries out the call
		/// through the COM object. The bool result crosses the boundary as a VARIANT_BOOL (0 or
		/// -1), and the marshaler converts it to false or true.
		/// </summary>
		[System.Runtime.InteropServices.DispId(202)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool GetShowColumn([System.Runtime.InteropServices.In] int index);
		/// <summary>
		/// This is the index-based counterpart of SetColumnVisible further down. When only a column
		/// name is known, turn it into an index with GetColumnIndexByName first, because the index
		/// convention belongs to the native object.
		/// </summary>
		[System.Runtime.InteropServices.DispId(203)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SetShowColumn([System.Runtime.InteropServices.In] int index, [System.Runtime.InteropServices.In] bool Value);
		/// <summary>
		/// The marshaler copies ColName into a freshly allocated BSTR for the call and frees it
		/// afterwards. A null string is passed as a null BSTR rather than an empty one.
		/// </summary>
		[System.Runtime.InteropServices.DispId(204)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		int GetColumnIndexByName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string ColName);
		/// <summary>
		/// The native BSTR that comes back is copied into a managed string and then freed by the
		/// marshaler, so the caller owns nothing native. The method takes no row argument, so which
		/// row it reads comes from the object's current state, the same state reported by
		/// CurrentRow and the other Current* properties.
		/// </summary>
		[System.Runtime.InteropServices.DispId(205)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string GetCurrentColumnData([System.Runtime.InteropServices.In] int ColumnNumber);
		/// <summary>
		/// This is the name-keyed form of GetCurrentColumnData. Both the argument and the result
		/// are BSTRs, so each call makes one string allocation in each direction across the
		/// boundary.
		/// </summary>
		[System.Runtime.InteropServices.DispId(206)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string GetCurrentColumnDataByName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string ColName);
		/// <summary>
		/// This method and HighlightPreviousNumeration step the highlight relative to the current
		/// position. HighlightNumeration jumps to an absolute one, and CurrentNumeration reads the
		/// position back.
		/// </summary>
		[System.Runtime.InteropServices.DispId(207)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void HighlightNextNumeration();
		[System.Runtime.InteropServices.DispId(208)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void HighlightPreviousNumeration();
		/// <summary>
		/// The i_Numeration value is handed to the native object unchanged. Its valid range and
		/// what happens for a value outside it are decided by that object; a failing HRESULT would
		/// surface here as an exception.
		/// </summary>
		[System.Runtime.InteropServices.DispId(209)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void HighlightNumeration([System.Runtime.InteropServices.In] int i_Numeration);
		/// <summary>
		/// The result travels as a plain 8-byte double, so no conversion or allocation takes place.
		/// </summary>
		[System.Runtime.InteropServices.DispId(210)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		double GetOriginalPlanCost();
		[System.Runtime.InteropServices.DispId(211)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void Clear();
		/// <summary>
		/// TypeLibFunc 64 is FHidden. It hides the accessor from type-library browsers but does not
		/// stop calls. The property has only a getter, so the position can change only through the
		/// Highlight*Numeration methods declared above.
		/// </summary>
		[System.Runtime.InteropServices.DispId(212)]
		int CurrentNumeration
		{
			[System.Runtime.InteropServices.DispId(212)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// CurrentRow is read-only and hidden like CurrentNumeration. Use it to see which row the
		/// GetCurrentColumnData calls will read.
		/// </summary>
		[System.Runtime.InteropServices.DispId(213)]
		int CurrentRow
		{
			[System.Runtime.InteropServices.DispId(213)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// This is a read-only BSTR property. Each read allocates a new managed string, so cache it
		/// if it is read in a loop.
		/// </summary>
		[System.Runtime.InteropServices.DispId(214)]
		string CurrentObject
		{
			[System.Runtime.InteropServices.DispId(214)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		[System.Runtime.InteropServices.DispId(215)]
		string CurrentOperation
		{
			[System.Runtime.InteropServices.DispId(215)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// The getter's attributes appear in a different order from those of its neighbours.
		/// Attribute order has no effect on marshaling or on the slot the accessor occupies.
		/// </summary>
		[System.Runtime.InteropServices.DispId(216)]
		string CurrentPlainLanguage
		{
			[System.Runtime.InteropServices.DispId(216)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}
		/// <summary>
		/// OLE_COLOR is a 32-bit value in COLORREF byte order 0x00BBGGRR, which is why it is
		/// declared uint. For example, pure red is 0x000000FF (255) and pure blue is 0x00FF0000
		/// (16711680). A value with 0x80 in the high byte names a system color instead of an RGB
		/// triple. System.Drawing.ColorTranslator.ToOle and FromOle convert to and from Color.
		/// </summary>
		[System.Runtime.InteropServices.DispId(217)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint HighlightTextColor
		{
			[System.Runtime.InteropServices.DispId(217)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(217)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// The getter and setter share DispId 218. IDispatch tells them apart by the invoke flags
		/// (property get or property put), not by separate IDs.
		/// </summary>
		[System.Runtime.InteropServices.DispId(218)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint BoxColor
		{
			[System.Runtime.InteropServices.DispId(218)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(218)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// The ComAliasName on the return value and on the parameter keeps the stdole.OLE_COLOR
		/// type in the type library. The managed side still sees only a uint, so it does not check
		/// that the value is a valid color.
		/// </summary>
		[System.Runtime.InteropServices.DispId(219)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint BoxFontColor
		{
			[System.Runtime.InteropServices.DispId(219)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(219)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// The setter's [param: In] marks the value as one-way, so the native side's copy is not
		/// written back.
		/// </summary>
		[System.Runtime.InteropServices.DispId(220)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint BorderColor
		{
			[System.Runtime.InteropServices.DispId(220)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(220)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This follows the same uint OLE_COLOR convention as HighlightTextColor. Passing a
		/// Color.ToArgb() value directly would put the alpha byte into the high byte and swap red
		/// and blue, so convert through ColorTranslator.ToOle instead.
		/// </summary>
		[System.Runtime.InteropServices.DispId(221)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint DisabledColor
		{
			[System.Runtime.InteropServices.DispId(221)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(221)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This member sits in its own vtable slot and has its own DispId. Each color setter is
		/// therefore a separate cross-boundary call, and changing several colors costs one call per
		/// property.
		/// </summary>
		[System.Runtime.InteropServices.DispId(222)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint DropMarkColor
		{
			[System.Runtime.InteropServices.DispId(222)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(222)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(223)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint DropTargetColor
		{
			[System.Runtime.InteropServices.DispId(223)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(223)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(224)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint DropTargetBorderColor
		{
			[System.Runtime.InteropServices.DispId(224)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(224)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// Setting a color only stores the value in the native object. How soon the change is
		/// painted is decided there; Redraw is the explicit repaint call this interface offers.
		/// </summary>
		[System.Runtime.InteropServices.DispId(225)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint FocusedSelectionColor
		{
			[System.Runtime.InteropServices.DispId(225)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(225)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(226)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint FocusedSelectionBorderColor
		{
			[System.Runtime.InteropServices.DispId(226)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(226)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(227)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint GridLineColor
		{
			[System.Runtime.InteropServices.DispId(227)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(227)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(228)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint HotColor
		{
			[System.Runtime.InteropServices.DispId(228)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(228)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This has the same read/write OLE_COLOR shape as the other color properties. DispIds 217
		/// through 231 run without gaps across this group.
		/// </summary>
		[System.Runtime.InteropServices.DispId(229)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint SelectionRectangleBlendColor
		{
			[System.Runtime.InteropServices.DispId(229)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(229)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(230)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint SelectionRectangleBorderColor
		{
			[System.Runtime.InteropServices.DispId(230)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(230)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(231)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint TreeLineColor
		{
			[System.Runtime.InteropServices.DispId(231)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(231)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// Both accessors carry a bool, which crosses as a VARIANT_BOOL.
		/// </summary>
		[System.Runtime.InteropServices.DispId(232)]
		bool PlanAbbreviateJoinText
		{
			[System.Runtime.InteropServices.DispId(232)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(232)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This is a plain 32-bit signed int in both directions. The interface sets no range, so
		/// any limits are enforced, if at all, by the native object.
		/// </summary>
		[System.Runtime.InteropServices.DispId(233)]
		int FullScanWarningThreshold
		{
			[System.Runtime.InteropServices.DispId(233)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(233)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// PlainLanguage is a read/write flag, and its text counterpart CurrentPlainLanguage is
		/// read-only. The two are separate calls, so the current text has to be read again after
		/// the flag changes.
		/// </summary>
		[System.Runtime.InteropServices.DispId(234)]
		bool PlainLanguage
		{
			[System.Runtime.InteropServices.DispId(234)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(234)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// Graphic (DispId 235) and MSGraphic (DispId 401) are independent bool properties with
		/// separate slots. Setting one does not set the other through this interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(235)]
		bool Graphic
		{
			[System.Runtime.InteropServices.DispId(235)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(235)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// The property has a setter only, so reading XML from C# is a compile-time error and the
		/// value is gone once handed over. The string is copied into a BSTR for the call, and the
		/// native side keeps whatever it needs from it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(236)]
		string XML
		{
			[System.Runtime.InteropServices.DispId(236)]
			[param: System.Runtime.InteropServices.In]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This is write-only like XML. It is a separate input from XML with its own DispId.
		/// </summary>
		[System.Runtime.InteropServices.DispId(237)]
		string PlainLanguageXML
		{
			[System.Runtime.InteropServices.DispId(237)]
			[param: System.Runtime.InteropServices.In]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This is write-only. The only column-XML getter in this interface is ColumnsXML2 (DispId
		/// 301), a different member with a different slot.
		/// </summary>
		[System.Runtime.InteropServices.DispId(238)]
		string ColumnsXML
		{
			[System.Runtime.InteropServices.DispId(238)]
			[param: System.Runtime.InteropServices.In]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(239)]
		bool Visible
		{
			[System.Runtime.InteropServices.DispId(239)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(239)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// DispId -501 is the standard stock BackColor ID, so containers that bind stock properties
		/// by ID find this color without knowing the interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-501)]
		[System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
		uint Color
		{
			[System.Runtime.InteropServices.DispId(-501)]
			[return: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(-501)]
			[param: System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// The clipboard members have DispIds 243, 245, 246, 252 and 253. The gaps do not matter to
		/// IDispatch, and for vtable calls only the declaration order counts.
		/// </summary>
		[System.Runtime.InteropServices.DispId(243)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void CancelCutOrCopy();
		[System.Runtime.InteropServices.DispId(245)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void ClearSelection();
		/// <summary>
		/// This member has no parameters and no result. Any failure comes back as an HRESULT, which
		/// the runtime turns into an exception because signatures are not preserved here.
		/// </summary>
		[System.Runtime.InteropServices.DispId(246)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void CopyToClipBoard();
		[System.Runtime.InteropServices.DispId(252)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void FinishCutOrCopy();
		[System.Runtime.InteropServices.DispId(253)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void FlushClipboard();
		/// <summary>
		/// Column is a plain int. The result is whatever width figure the native object computes,
		/// returned as a 32-bit signed int.
		/// </summary>
		[System.Runtime.InteropServices.DispId(254)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		int GetMaxColumnWidth([System.Runtime.InteropServices.In] int Column);
		/// <summary>
		/// The VARIANT_BOOL result becomes a managed bool.
		/// </summary>
		[System.Runtime.InteropServices.DispId(258)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool IsMouseSelecting();
		/// <summary>
		/// FileName is marshaled as a BSTR. Any file error in the native code is reported through
		/// an HRESULT and rethrown by the runtime, typically as a COMException or a mapped .NET
		/// exception, so wrap the call where I/O can fail.
		/// </summary>
		[System.Runtime.InteropServices.DispId(259)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void LoadFromFile([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
		/// <summary>
		/// Unlike CopyToClipBoard, this returns a VARIANT_BOOL that becomes a bool.
		/// </summary>
		[System.Runtime.InteropServices.DispId(260)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool PasteFromClipboard();
		/// <summary>
		/// This is the counterpart of LoadFromFile, with the same BSTR marshaling and the same
		/// HRESULT-to-exception behavior.
		/// </summary>
		[System.Runtime.InteropServices.DispId(261)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SaveToFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string FileName);
		/// <summary>
		/// DoRepaint is passed through as a VARIANT_BOOL. UpdateScrollBars and
		/// UpdateVerticalScrollBar below take the same single flag.
		/// </summary>
		[System.Runtime.InteropServices.DispId(264)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void UpdateHorizontalScrollBar([System.Runtime.InteropServices.In] bool DoRepaint);
		[System.Runtime.InteropServices.DispId(265)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void UpdateScrollBars([System.Runtime.InteropServices.In] bool DoRepaint);
		[System.Runtime.InteropServices.DispId(266)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void UpdateVerticalScrollBar([System.Runtime.InteropServices.In] bool DoRepaint);
		/// <summary>
		/// The three right-to-left queries (this one, IsRightToLeft and UseRightToLeftScrollBar)
		/// are separate calls with separate DispIds. One answer cannot be inferred from another
		/// through this interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(267)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool UseRightToLeftReading();
		/// <summary>
		/// Both accessors are hidden (TypeLibFunc 64) but callable. Unlike the read-only Current*
		/// properties, the focused column can also be set.
		/// </summary>
		[System.Runtime.InteropServices.DispId(268)]
		int FocusedColumn
		{
			[System.Runtime.InteropServices.DispId(268)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(268)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// DispId -512 is the standard stock Font ID. The getter is written as a SpecialName method
		/// instead of a C# property because the Font property needs two different setters. The
		/// IFontDisp comes back as an interface pointer wrapped in a runtime callable wrapper that
		/// holds a COM reference until it is collected or released.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-512)]
		[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
		[System.Runtime.CompilerServices.SpecialName]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[return: System.Runtime.InteropServices.ComAliasName("stdole.IFontDisp")]
		stdole.IFontDisp get_Font();
		/// <summary>
		/// let_Font is the by-value property put (DISPATCH_PROPERTYPUT). It shares DispId -512 with
		/// the getter and with set_Font, and IDispatch picks among them by invoke flags.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-512)]
		[System.Runtime.CompilerServices.SpecialName]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void let_Font([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasName("stdole.IFontDisp")] [System.Runtime.InteropServices.In] stdole.IFontDisp Value);
		/// <summary>
		/// set_Font is the by-reference put (DISPATCH_PROPERTYPUTREF), which is why it takes the
		/// font by ref. It is hidden, so let_Font is the visible way to assign a font.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-512)]
		[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
		[System.Runtime.CompilerServices.SpecialName]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void set_Font([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasName("stdole.IFontDisp")] [System.Runtime.InteropServices.In] ref stdole.IFontDisp Value);
		/// <summary>
		/// OffsetX and OffsetY are hidden read/write ints. Negative values are representable, and
		/// their meaning is left to the native object.
		/// </summary>
		[System.Runtime.InteropServices.DispId(269)]
		int OffsetX
		{
			[System.Runtime.InteropServices.DispId(269)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(269)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(270)]
		int OffsetY
		{
			[System.Runtime.InteropServices.DispId(270)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(270)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// TotalCount and VisibleCount are uint, but SelectedCount is int. Comparing or subtracting
		/// them needs an explicit cast. A uint above int.MaxValue (2147483647) wraps to a negative
		/// number when cast unchecked.
		/// </summary>
		[System.Runtime.InteropServices.DispId(271)]
		uint TotalCount
		{
			[System.Runtime.InteropServices.DispId(271)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		[System.Runtime.InteropServices.DispId(272)]
		int SelectedCount
		{
			[System.Runtime.InteropServices.DispId(272)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		[System.Runtime.InteropServices.DispId(273)]
		uint VisibleCount
		{
			[System.Runtime.InteropServices.DispId(273)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// This is a hidden bool with read and write accessors.
		/// </summary>
		[System.Runtime.InteropServices.DispId(274)]
		bool DoubleBuffered
		{
			[System.Runtime.InteropServices.DispId(274)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(274)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This is a hidden, read-only bool. The interface offers no way to change it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(275)]
		bool AlignDisabled
		{
			[System.Runtime.InteropServices.DispId(275)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		[System.Runtime.InteropServices.DispId(276)]
		int VisibleDockClientCount
		{
			[System.Runtime.InteropServices.DispId(276)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// The result is an int of flags computed natively. This interface does not define any of
		/// its bit values.
		/// </summary>
		[System.Runtime.InteropServices.DispId(277)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		int DrawTextBiDiModeFlagsReadingOnly();
		/// <summary>
		/// DispId -514 is the standard stock Enabled ID, so containers can read or toggle it
		/// without knowing this interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(-514)]
		bool Enabled
		{
			[System.Runtime.InteropServices.DispId(-514)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(-514)]
			[System.Runtime.InteropServices.TypeLibFunc((System.Int16)(64))]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		[System.Runtime.InteropServices.DispId(278)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void InitiateAction();
		[System.Runtime.InteropServices.DispId(279)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool IsRightToLeft();
		[System.Runtime.InteropServices.DispId(280)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool UseRightToLeftScrollBar();
		/// <summary>
		/// The flag is one-way ([In]). There is no matching getter here, so callers must remember
		/// what they set.
		/// </summary>
		[System.Runtime.InteropServices.DispId(281)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SetSubComponent([System.Runtime.InteropServices.In] bool IsSubComponent);
		/// <summary>
		/// This is the read side of the column layout. Each read returns a new BSTR copied into a
		/// managed string.
		/// </summary>
		[System.Runtime.InteropServices.DispId(301)]
		string ColumnsXML2
		{
			[System.Runtime.InteropServices.DispId(301)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// This is read-only. The format of the returned string is defined by the native object,
		/// and this interface offers no parsing for it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(302)]
		string ColumnNames
		{
			[System.Runtime.InteropServices.DispId(302)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// This is the name-based counterpart of GetShowColumn. The name goes across as a BSTR and
		/// the answer comes back as a VARIANT_BOOL.
		/// </summary>
		[System.Runtime.InteropServices.DispId(303)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool GetColumnVisible([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColumnName);
		/// <summary>
		/// Both arguments are [In]. Visibility can be set by name here or by index through
		/// SetShowColumn.
		/// </summary>
		[System.Runtime.InteropServices.DispId(304)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SetColumnVisible([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ColumnName, [System.Runtime.InteropServices.In] bool Value);
		[System.Runtime.InteropServices.DispId(305)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void ShowPropertyEditor();
		/// <summary>
		/// RowCount is a method, not a property, so each call crosses into native code. Call it
		/// once before a loop over BitmapForRow instead of on every iteration.
		/// </summary>
		[System.Runtime.InteropServices.DispId(306)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		int RowCount();
		/// <summary>
		/// UnmanagedType.Struct on an object return means the native side fills a VARIANT. The
		/// managed type of the result depends on what the VARIANT holds at run time, so test it
		/// before casting.
		/// </summary>
		[System.Runtime.InteropServices.DispId(307)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object BitmapForRow([System.Runtime.InteropServices.In] int Width, [System.Runtime.InteropServices.In] int RowIndex);
		/// <summary>
		/// The property editor comes back as an interface pointer wrapped in a runtime callable
		/// wrapper. It keeps the native object alive while the wrapper is reachable, or until
		/// Marshal.ReleaseComObject is called on it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(308)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		IPropertyEditor GetPropertyEditorInterface();
		/// <summary>
		/// This read/write BSTR property has a getter that returns a new managed copy each time.
		/// Editing that string does nothing until it is assigned back through the setter.
		/// </summary>
		[System.Runtime.InteropServices.DispId(309)]
		string UserPreferences
		{
			[System.Runtime.InteropServices.DispId(309)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(309)]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This has the same read/write BSTR shape as UserPreferences but a separate DispId (310),
		/// so the two values are stored and read independently.
		/// </summary>
		[System.Runtime.InteropServices.DispId(310)]
		string GlobalPreferences
		{
			[System.Runtime.InteropServices.DispId(310)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(310)]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This is write-only like XML. Once passed, the comparison plan cannot be read back
		/// through this interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(311)]
		string CompareToPlanXML
		{
			[System.Runtime.InteropServices.DispId(311)]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// DispId 313 is declared before Caption's 312. The declaration order fixes the vtable
		/// slot, so it must stay as written even though the IDs appear out of sequence. The result
		/// is a VARIANT, as with BitmapForRow.
		/// </summary>
		[System.Runtime.InteropServices.DispId(313)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object PlainLanguageBitmapForRow([System.Runtime.InteropServices.In] int Width, [System.Runtime.InteropServices.In] int RowIndex);
		/// <summary>
		/// Both accessors move BSTRs. The getter's attributes come in a different order from the
		/// setter's, which changes nothing at run time.
		/// </summary>
		[System.Runtime.InteropServices.DispId(312)]
		string Caption
		{
			[System.Runtime.InteropServices.DispId(312)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
			[System.Runtime.InteropServices.DispId(312)]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
		/// <summary>
		/// This is declared last, so it occupies the final vtable slot of this interface. Any
		/// member added after it takes a new slot, while one added before it would shift this
		/// member's slot.
		/// </summary>
		[System.Runtime.InteropServices.DispId(401)]
		bool MSGraphic
		{
			[System.Runtime.InteropServices.DispId(401)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispId(401)]
			[param: System.Runtime.InteropServices.In]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			set;
		}
	}
}
