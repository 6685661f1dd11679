using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinControls
{
    /// <summary>
    /// Lets a native host embed a control: its window handle, reparenting into a host window and
    /// resizing to the host's client area.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPpcmWinControl
    {
        long WindowHandle { get; }
        void Resize(int width, int height);
        void SetParent(long parentHWnd);
    }
}
