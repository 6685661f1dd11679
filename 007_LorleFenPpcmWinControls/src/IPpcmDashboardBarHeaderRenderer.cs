/*
 * COM-visible, IUnknown-based interface carrying a header renderer's font size.
 */
using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinControls
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPpcmDashboardBarHeaderRenderer
    {
        double FontSize { get; set; }
    }
}
