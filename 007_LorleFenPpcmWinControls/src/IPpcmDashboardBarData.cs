/*
 * Defines a COM-visible data source: the caller passes an X range and receives Y and X value
 * arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinControls
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("684925BD-CD4F-429f-8474-AECAB0B415F8")]
    public interface IPpcmDashboardBarData
    {
        void GetData(out double[] yValues, out double[] xValues, double startXValue, double finishXValue);
    }
}
