/*
 * Extends the header renderer contract with a COM-visible setting for where years appear in date
 * headers: omitted, beside each month, or on a row above the months.
 */
using System;
using System.Runtime.InteropServices;


namespace LorleFen.Ppcm.WinControls
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("EAB2447D-C29E-486b-A668-09A668BA73BC")]
    public interface IPpcmDashboardBarDateHeaderRenderer : IPpcmDashboardBarHeaderRenderer
    {
        PpcmDashboardBarDateHeaderYearPosition HeaderYearPosition { get; set; }
    }
    
    [ComVisible(true)]
    [Guid("3B709FAE-0E3E-4c9e-B13A-5CD0565A7672")]
    public enum PpcmDashboardBarDateHeaderYearPosition
    {
        None,
        NextToMonth,
        AboveMonths
    }
}
