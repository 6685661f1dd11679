using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.WebBrowser
{
    /// <summary>
    /// The OLE command target of a browser document, through which its commands (such as view
    /// source) are run.
    /// </summary>
    [ComImport, Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
        void QueryStatus(ref Guid commandGroup, uint commandCount, IntPtr commands, IntPtr text);

        void Exec(ref Guid commandGroup, long commandId, long commandOptions, ref object input, ref object output);
    }
}
