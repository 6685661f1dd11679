/*
 * Declares the COM-facing contract for a dashboard bar control. It covers the numeric X range, a
 * date-based flag, coloured thresholds keyed by start value, periodic block gaps, the back colour
 * and a header renderer. Colours cross COM as separate red, green and blue integers. A derived
 * .NET-only interface adds Color overloads and the underlying WinForms Control.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    /// <summary>
    /// Because this interface is IUnknown-based, COM clients bind by vtable slot, so reordering or
    /// inserting members breaks existing callers.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("9DACD13A-9A66-40f3-A6DB-A248C3D2C953")]
    public interface IPpcmDashboardBarControl
    {
        double StartX { get; set; }
        double FinishX { get; set; }
        bool IsDateBased { get; set; }

        void AddThreshold(double startValue, int red, int green, int blue);
        int ThresholdCount { get; }
        bool GetThreshold(int thesholdIndex, out double startValue, out int red, out int green, out int blue);

        bool BlockGapsVisible { get; set; }
        double BlockGapStartX { get; set; }
        double BlockGapXInterval { get; set; }
        int BlockGapPixelWidth { get; set; }
        
        void SetBlockGapColor(int red, int green, int blue);
        void GetBlockGapColor(out int red, out int green, out int blue);

        void SetBackColor(int red, int green, int blue);
        void GetBackColor(out int red, out int green, out int blue);

        IPpcmDashboardBarHeaderRenderer HeaderRenderer { get; }
    }

    /// <summary>
    /// Kept out of COM so its System.Drawing.Color and Control members serve only .NET callers,
    /// while COM clients use the integer colour methods.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.Guid("CBF3B85E-AB60-40b9-814F-CF2F58F00BD4")]
    public interface IPpcmDashboardBarControlCls : IPpcmDashboardBarControl
    {
        System.Windows.Forms.Control Control { get; }

        void AddThreshold(double startValue, Color color);
        bool GetThreshold(int thesholdIndex, out double startValue, out Color color);

        Color BlockGapColor { get; set; }
        Color BackColor { get; set; }
    }

}
