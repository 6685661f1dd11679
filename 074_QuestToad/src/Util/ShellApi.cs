using System;
using System.Reflection;
using System.Windows.Forms;

namespace Quest.Toad.Util
{
    /// <summary>
    /// Window messages between the program's own windows.
    /// </summary>
    public static class ShellApi
    {
        private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Hands the message to the window procedure of the control with that handle, at once, and
        /// returns its result; a handle of no control of this program gets nothing (0).
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return 0;
            object[] args = { Message.Create(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam)) };
            wndProc.Invoke(control, args);
            return ((Message)args[0]).Result.ToInt32();
        }
    }
}
