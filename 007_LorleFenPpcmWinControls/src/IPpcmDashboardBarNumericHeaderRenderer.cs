/*
 * Adds a modulus, a tolerance and a format string to the header renderer interface, exposed to COM
 * as an IUnknown interface.
 */
using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinControls
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPpcmDashboardBarNumericHeaderRenderer : IPpcmDashboardBarHeaderRenderer
    {
        /// <summary>
        /// </summary>
        double Modulus { get; set; }
        double Tolerance { get; set; }
        string FormatString { get; set; }
    }
}
