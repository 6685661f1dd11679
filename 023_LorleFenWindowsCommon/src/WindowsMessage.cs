/*
 * Holds standard Win32 window message ids as public static uint fields, in the uint form taken by
 * SetWindowText's send and by the subclasser's subscription. The fields are static rather than
 * const, so they cannot serve as case labels in a switch; callers compare against them with if
 * tests instead.
 */
namespace LorleFen.Windows.Common
{
    public class WindowsMessage
    {
		/// <summary>
		/// WM_USER marks the start of the range applications may use for their own private
		/// messages; ids below it are defined by the system.
		/// </summary>
		public static uint WM_USER = 0x0400;
		public static uint WM_NULL = 0x0000;
		public static uint WM_CREATE = 0x0001;
		public static uint WM_DESTROY = 0x0002;
		public static uint WM_MOVE = 0x0003;
		public static uint WM_SIZE = 0x0005;
		public static uint WM_ACTIVATE = 0x0006;
		public static uint WM_SETFOCUS = 0x0007;
		public static uint WM_KILLFOCUS = 0x0008;
		public static uint WM_ENABLE = 0x000A;
		public static uint WM_SETREDRAW = 0x000B;
        /// <summary>
        /// This is the id SetWindowText sends, with the new text as lParam.
        /// </summary>
        public static uint WM_SETTEXT = 0x000C;
		public static uint WM_GETTEXT = 0x000D;
		public static uint WM_GETTEXTLENGTH = 0x000E;
		public static uint WM_PAINT = 0x000F;
		public static uint WM_CLOSE = 0x0010;
		public static uint WM_QUERYENDSESSION = 0x0011;
		public static uint WM_QUIT = 0x0012;
		public static uint WM_QUERYOPEN = 0x0013;
		public static uint WM_ERASEBKGND = 0x0014;
		public static uint WM_SYSCOLORCHANGE = 0x0015;
		public static uint WM_ENDSESSION = 0x0016;
		public static uint WM_SYSTEMERROR = 0x0017;
		public static uint WM_SHOWWINDOW = 0x0018;
		public static uint WM_CTLCOLOR = 0x0019;
		public static uint WM_WININICHANGE = 0x001A;
		/// <summary>
		/// WM_SETTINGCHANGE shares WM_WININICHANGE's value. Static field initializers run in
		/// textual order, so this line must stay below the field it copies; moved above it, it
		/// would read zero.
		/// </summary>
		public static uint WM_SETTINGCHANGE = WM_WININICHANGE;
		public static uint WM_DEVMODECHANGE = 0x001B;
		public static uint WM_ACTIVATEAPP = 0x001C;
		public static uint WM_FONTCHANGE = 0x001D;
		public static uint WM_TIMECHANGE = 0x001E;
		public static uint WM_CANCELMODE = 0x001F;
		public static uint WM_SETCURSOR = 0x0020;
		public static uint WM_MOUSEACTIVATE = 0x0021;
		public static uint WM_CHILDACTIVATE = 0x0022;
		public static uint WM_QUEUESYNC = 0x0023;
		public static uint WM_GETMINMAXINFO = 0x0024;
		public static uint WM_PAINTICON = 0x0026;
		public static uint WM_ICONERASEBKGND = 0x0027;
		public static uint WM_NEXTDLGCTL = 0x0028;
		public static uint WM_SPOOLERSTATUS = 0x002A;
		public static uint WM_DRAWITEM = 0x002B;
		public static uint WM_MEASUREITEM = 0x002C;
		public static uint WM_DELETEITEM = 0x002D;
    }
}
