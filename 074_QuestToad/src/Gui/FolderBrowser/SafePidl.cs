/*
 * Owns a Windows shell item ID list pointer and frees it on Dispose when it is owned. A public
 * constructor builds one from an existing directory path by parsing it through the desktop shell
 * folder; the internal one wraps a raw pointer with a flag saying whether this object must free
 * it. Path turns the pointer back into a file-system path.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace Quest.Toad.Gui.FolderBrowser
{
    public class SafePidl : IDisposable
    {
        IntPtr pidl = IntPtr.Zero;
        bool shouldFree = true;

        internal SafePidl(IntPtr pidl, bool shouldFree)
        {
            this.pidl = pidl;
            this.shouldFree = shouldFree;
        }

        public SafePidl(string path)
        {
            // An empty path leaves the pointer zero without error; a path that is not an existing
            // directory throws.
            if (path.Length > 0)
            {
                if (Directory.Exists(path))
                {
                    pidl = PathToPidl(path);
                }
                else
                {
                    throw new DirectoryNotFoundException(String.Format("The path {0} could not be found.", path));
                }
            }
        }

        public IntPtr Pidl
        {
            get
            {
                return pidl;
            }
        }

        public string Path
        {
            get
            {
                // The buffer is fixed at 260 characters, the classic Windows path limit.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(260, 260);
                UnManagedMethods.SHGetPathFromIDList(pidl, sb);
                return sb.ToString();
            }
        }

        IntPtr PathToPidl(string path)
        {
            IntPtr pidl = IntPtr.Zero;
            Util.ShellLib.IShellFolder folder = null;

            // A non-zero HRESULT from SHGetDesktopFolder skips parsing and returns a zero pointer;
            // the folder's COM reference is released once parsing is done.
            if (PInvoke.Shell32.SHGetDesktopFolder(out folder) == 0)
            {
                uint pchEaten = 0;
                uint pdwAttributes = 0;
                folder.ParseDisplayName(IntPtr.Zero, IntPtr.Zero, path, ref pchEaten, out pidl, ref pdwAttributes);
                Marshal.ReleaseComObject(folder);
            }

            return pidl;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (pidl != IntPtr.Zero && shouldFree)
                {
                    Allocator.Free(pidl);
                }
                // Zeroing the field makes a second Dispose do nothing and makes Pidl return zero
                // afterwards.
                pidl = IntPtr.Zero;
            }
        }

        #endregion
    }
}
