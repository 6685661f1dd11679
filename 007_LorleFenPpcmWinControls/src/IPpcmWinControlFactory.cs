using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinControls
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPpcmWinControlFactory
    {
        /// <summary>
        /// Returns a new dashboard bar control over the given points on every call.
        /// </summary>
        IPpcmDashboardBarControl CreateDashboardBarControl(double[] yValues, double[] xValues);
    }
}
