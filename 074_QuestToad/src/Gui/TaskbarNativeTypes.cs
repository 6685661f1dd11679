/*
 * Managed copies of Windows shell taskbar types: progress states, tab-property flags,
 * thumbnail-toolbar button masks and flags, the THUMBBUTTON layout and a native RECT. Numeric
 * values and field order must match the native definitions, because they cross the interop
 * boundary unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.Gui
{
    internal enum STPFLAG
    {
        STPF_NONE = 0,
        STPF_USEAPPTHUMBNAILALWAYS = 0x1,
        STPF_USEAPPTHUMBNAILWHENACTIVE = 0x2,
        STPF_USEAPPPEEKALWAYS = 0x4,
        STPF_USEAPPPEEKWHENACTIVE = 0x8
    }

    public enum TBPFLAG
    {
        TBPF_NOPROGRESS = 0,
        TBPF_INDETERMINATE = 0x1,
        TBPF_NORMAL = 0x2,
        TBPF_ERROR = 0x4,
        TBPF_PAUSED = 0x8
    }

    /// <summary>
    /// The native RECT, which holds the right and bottom edges where a Rectangle holds the width
    /// and height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        /// <summary>
        /// For example, left 10 and right 110 describe a width of 100. Width is always right minus
        /// left.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Marked as flags, so values combine with bitwise OR. THBF_ENABLED is zero, so it means no
    /// bits are set and cannot be detected with a bitwise AND.
    /// </summary>
    [Flags]
    internal enum THBFLAGS
    {
        THBF_ENABLED = 0,
        THBF_DISABLED = 0x1,
        THBF_DISMISSONCLICK = 0x2,
        THBF_NOBACKGROUND = 0x4,
        THBF_HIDDEN = 0x8,
        THBF_NONINTERACTIVE = 0x10
    }

    internal enum THBMASK
    {
        THB_BITMAP = 0x1,
        THB_ICON = 0x2,
        THB_TOOLTIP = 0x4,
        THB_FLAGS = 0x8
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct THUMBBUTTON
    {
        internal const int THBN_CLICKED = 0x1800;

        [MarshalAs(UnmanagedType.U4)]
        internal THBMASK dwMask;
        internal uint iId;
        internal uint iBitmap;
        internal IntPtr hIcon;
        /// <summary>
        /// Marshaled as a fixed inline buffer of 260 characters. A longer tooltip is cut short to
        /// leave room for the null terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        internal string szTip;
        [MarshalAs(UnmanagedType.U4)]
        internal THBFLAGS dwFlags;
    }
}
