/*
 * A P/Invoke binding to user32 SendMessage whose lParam is a TV_HITTESTINFO, so a tree-view
 * hit-test request can be sent to a window.
 */
using System.Runtime.InteropServices;

namespace Quest.Toad.ModelerDrawing.NativeMethods
{
    /// <summary>
    /// WindowsNativeMethods - provides acces to Windows DLLs
    /// </summary>
    public static class WindowsNativeMethods
    {
        /// <summary>
        /// CharSet.Auto selects the wide-character SendMessageW on Unicode systems.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern System.IntPtr SendMessage(System.Runtime.InteropServices.HandleRef hWnd, int msg, int wParam, TV_HITTESTINFO lParam);
    }
}
