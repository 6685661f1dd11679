/*
 * Opens the Windows shell Properties dialog for a file by calling ShellExecuteEx with the
 * "properties" verb, owned by the main form's window. A sequential managed class mirrors the
 * native structure for marshaling. If the path is non-empty but the file is gone, a warning
 * confirmation is shown instead; in that case and for a null or empty path, the method returns
 * false.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using Quest.Toad.Gui.Confirmations;
using System.Drawing;

namespace Quest.Toad.Util
{
    public static class Win32Shell
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern int ShellExecuteEx(ShellExecuteInfo sei);

        [StructLayout(LayoutKind.Sequential)]
        private sealed class ShellExecuteInfo
        {
            public int cbSize;
            public int fMask;
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpVerb;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpFile;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpParameters;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDirectory;
            public int nShow;
            public int hInstApp;
            public int lpIDList;
            public string lpClass;
            public int hkeyClass;
            public int dwHotKey;
            public int hIcon;
            public int hProcess;
        }

        private const int SEE_MASK_INVOKEIDLIST = 12;
        private const int SEE_MASK_NOCLOSEPROCESS = 0x40;
        private const int SEE_MASK_FLAG_NO_UI = 0x0400;

        public static bool ShowFileProperties(string fileName)
        {
            if (fileName != null && fileName.Length > 0)
            {
                if (File.Exists(fileName))
                {
                    ShellExecuteInfo info = new ShellExecuteInfo();
                    // The shell needs cbSize set to the marshaled size of the structure before it
                    // will accept the call.
                    info.cbSize = Marshal.SizeOf(info);
                    // This mask has the verb invoked through the item's ID list.
                    info.fMask = SEE_MASK_INVOKEIDLIST;
                    info.hwnd = Global.MainForm.Handle;
                    info.lpVerb = "properties";
                    info.lpFile = fileName;
                    info.lpParameters = "\0";
                    info.lpDirectory = "\0";
                    info.nShow = 0;
                    info.hInstApp = 0;
                    info.lpIDList = 0;

                    // ShellExecuteEx returns nonzero on success, and that is passed back as true.
                    return (ShellExecuteEx(info) != 0);
                }

                string message = Global.GetString(typeof(Win32Shell),
                    "{0}  has been deleted, renaimed or is no longer available.",
                    fileName);

                ConfirmationForm.Show(ConfirmationButtons.Ok, SystemIcons.Warning,
                    Global.GetString(typeof(Win32Shell),"File Not Found"),
                    message);
            }

            return false;
        }
    }
}
