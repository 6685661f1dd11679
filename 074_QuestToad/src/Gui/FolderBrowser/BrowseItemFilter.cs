/*
 * Lets a shell folder-browse dialog decide, item by item, which entries to list through the
 * shell's IFolderFilter callbacks. GetEnumFlags asks the shell to enumerate folders and non-folder
 * items alike. ShouldShow passes each item's parsing name and folder flag to the wrapped
 * FolderBrowserFilter.
 */
using System;
using System.Runtime.InteropServices;
using Quest.Toad.Util;
using System.Runtime.InteropServices.ComTypes;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using Quest.Toad.Util.ShellLib;
using System.Security.Permissions;

namespace Quest.Toad.Gui.FolderBrowser {
    [ComVisible(true),
    Guid("234000fe-51e0-4522-83bf-6a1ece4bdcaf")]
    public class BrowseItemFilter : IFolderFilter {
        #region [Ctor(s)]
        public BrowseItemFilter(FolderBrowserFilter filter) {
            this.filter = filter;
        }
        #endregion



        #region [IFolderFilter Members]
        /// <summary>
        /// Returning 0 (S_OK) accepts these flags, so the wrapped filter in ShouldShow decides what
        /// is hidden, not the enumeration.
        /// </summary>
        public int GetEnumFlags(
            IShellFolder psf,
            IntPtr pidlFolder,
            IntPtr phwnd,
            out ShellApi.ESHCONTF pgrfFlags) {
            pgrfFlags = ShellApi.ESHCONTF.SHCONTF_FOLDERS |
            ShellApi.ESHCONTF.SHCONTF_NONFOLDERS |
            ShellApi.ESHCONTF.SHCONTF_SHAREABLE |
            ShellApi.ESHCONTF.SHCONTF_STORAGE;

            return 0;
        }

        /// <summary>
        /// Returns 0 (S_OK) to show the item and 1 (S_FALSE) to hide it, and an item is hidden only
        /// when ShouldFilter returns true. With no filter, every item is shown.
        /// </summary>
        public int ShouldShow(
            IShellFolder psf,
            IntPtr pidlFolder,
            IntPtr pidlItem) {
            int retValue = 0;
            if (filter != null) {
                ShellApi.STRRET_CSTR strDir = new ShellApi.STRRET_CSTR();
                psf.GetDisplayNameOf(pidlItem, ShellApi.ESHGDN.SHGDN_FORPARSING,
                    ref strDir);

                string strFolder = "";
                // uType 0 means the name is returned through a pointer. It is rebuilt from the
                // first IntPtr.Size bytes, least significant byte first.
                if (strDir.uType == 0) {
                    long lPointer = 0;
                    for (int i = IntPtr.Size - 1; i >= 0; i--)
                        lPointer = (lPointer << 8) | strDir.cStr[i];
                    // Example: bytes 10 20 30 40 (hex) in cStr[0..3] in a 32-bit process give
                    // 0x40302010. On 32 bits the value is narrowed to int before the IntPtr is
                    // built.
                    IntPtr ptrString = new IntPtr(IntPtr.Size == 8 ? lPointer : (int)lPointer);

                    strFolder = Marshal.PtrToStringAuto(ptrString);
                }
                else {
                    // Otherwise the text is held inline: each byte up to the first zero, at most
                    // 260 of them, becomes one character.
                    for (int i = 0; i < 260; i++) {
                        if (strDir.cStr[i] == 0)
                            break; //null terminator
                        strFolder += Convert.ToChar(strDir.cStr[i]);
                    }
                }

                // attr is both input and output: it names the attribute being asked about, and the
                // shell writes back which of those attributes the item has.
                ShellApi.ESFGAO attr = ShellApi.ESFGAO.SFGAO_FOLDER;
                psf.GetAttributesOf(1, new IntPtr[] { pidlItem }, ref attr);
                bool isFolder = (attr & ShellApi.ESFGAO.SFGAO_FOLDER)
                    == ShellApi.ESFGAO.SFGAO_FOLDER;

                if (filter.ShouldFilter(strFolder, isFolder)) {
                    retValue = 1;
                }
            }
            return retValue;
        }
        #endregion

        #region [Variables]
        private FolderBrowserFilter filter;
        #endregion
    }
}
