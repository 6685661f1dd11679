/*
 * Declares Win32 functions from user32, gdi32 and kernel32 as static P/Invoke members, plus one
 * managed wrapper, SetWindowText, that sets a window's text by sending it a message.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace LorleFen.Windows.Common
{
    public class QWinApi
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetClientRect(IntPtr hWnd, ref Rectangle rect);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// This private overload takes a uint message id and a string lParam; CharSet.Auto marshals
        /// the string as a pointer in the platform's character set.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, string lParam);

        public static void SetWindowText(IntPtr hWnd, string text)
        {
            // WM_SETTEXT is a uint, which does not convert implicitly to int, so this call binds
            // to the private string overload rather than the public int one.
            SendMessage(hWnd, WindowsMessage.WM_SETTEXT, 0, text);
        }

        [DllImport("User32")]
        public static extern int	SetForegroundWindow(
            IntPtr hWnd	// window handle  
        ); 

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("kernel32.dll")]  
        public static extern uint GetTickCount(); 
    }
}
