/*
 * Declares a minimized-window icon choice and a managed binding of the Windows shell taskbar COM
 * interface, through which a window handle can get taskbar progress, overlay icons, thumbnail
 * buttons, tooltips and per-tab thumbnails. The interface is imported as IUnknown-based, so the
 * runtime calls each method by its vtable slot in declaration order. The members must therefore
 * keep exactly this order, grouped by the interface version that added them. HrInit is the first
 * call expected on a new instance.
 */
namespace Quest.Toad.Gui
{
	/// <summary>
	/// Select which shell icons will be displayed for the window while it is minimized, and not in a tooltip.
	/// </summary>
	public enum WindowIconEnum
	{
		/// <summary>
		/// Display the Window Tab Item Icon.
		/// </summary>
		Current,
		/// <summary>
		/// Display the configured current Document Type.
		/// </summary>
		CurrentDocument,
		/// <summary>
		/// Use the Default Default Display.
		/// </summary>
		Default
	}

	/// <summary>
	/// Declares the ITaskbarList4 COM interface.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false), System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("c43dc798-95d1-4bea-9030-bb99e2983a1a")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITaskbarList4
	{
		// ITaskbarList
		// ------------
		void HrInit();

		/// <summary>
		/// Adds a taskbar button for the window handle; DeleteTab removes it.
		/// </summary>
		void AddTab(
			System.IntPtr hwnd);

		void DeleteTab(
			System.IntPtr hwnd);

		void ActivateTab(
			System.IntPtr hwnd);

		void SetActiveAlt(
			System.IntPtr hwnd);

		// ITaskbarList2
		// -------------
		void MarkFullscreenWindow(
			System.IntPtr hwnd,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)] bool fFullscreen);

		// ITaskbarList3
		// -------------
		void SetProgressValue(
			System.IntPtr hwnd,
			ulong ullCompleted,
			ulong ullTotal);

		/// <summary>
		/// Chooses how the progress shown by SetProgressValue is drawn on the window's taskbar
		/// button.
		/// </summary>
		void SetProgressState(
			System.IntPtr hwnd,
			TBPFLAG tbpFlags);

		/// <summary>
		/// Makes hwndTab its own thumbnail under the container window hwndMDI; UnregisterTab undoes
		/// this.
		/// </summary>
		void RegisterTab(
			System.IntPtr hwndTab,
			System.IntPtr hwndMDI);

		void UnregisterTab(
			System.IntPtr hwndTab);

		void SetTabOrder(
			System.IntPtr hwndTab,
			System.IntPtr hwndInsertBefore);

		void SetTabActive(
			System.IntPtr hwndTab,
			System.IntPtr hwndInsertBefore,
			uint dwReserved);

		/// <summary>
		/// pButtons is a raw pointer to cButtons native button structures, so the caller lays out
		/// that memory and keeps it alive during the call.
		/// </summary>
		void ThumbBarAddButtons(
			System.IntPtr hwnd,
			uint cButtons,
			System.IntPtr pButtons);

		void ThumbBarUpdateButtons(
			System.IntPtr hwnd,
			uint cButtons,
			System.IntPtr pButtons);

		void ThumbBarSetImageList(
			System.IntPtr hwnd,
			System.IntPtr himl);

		void SetOverlayIcon(
			System.IntPtr hwnd,
			System.IntPtr hIcon,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszDescription);

		/// <summary>
		/// The tooltip string is marshaled as a wide, null-terminated string.
		/// </summary>
		void SetThumbnailTooltip(
			System.IntPtr hwnd,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszTip);

		/// <summary>
		/// The rectangle goes by reference, so native code receives its address rather than a copy.
		/// </summary>
		void SetThumbnailClip(
			System.IntPtr hwnd,
			ref RECT prcClip);

		void SetTabProperties(
			System.IntPtr hwndTab,
			uint stpFlags);

		// ITaskbarList4
		// -------------
		void SetTabPropertiesEx(
			System.IntPtr hwndTab,
			uint stpFlags,
			uint sstpFlags,
			ref RECT prcThumbnailClip,
			ref System.Drawing.Point pointThumbnailOffset,
			ulong uDismissDelay,
			System.IntPtr hwndFavicon,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszPreviewTitle,
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszPreviewDescription,
			ref System.Drawing.Point pointPreviewOffset);
	}
}
