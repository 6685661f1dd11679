/*
 * Declares two internal delegate types with the standard sender and EventArgs event signature.
 */
using System;
using System.Windows.Forms;

namespace LorleFen.Ppcm.WinControls
{
    internal delegate void PpcmDashboardBarRendererChange(object sender, EventArgs e);
    internal delegate void PpcmDashboardBarRequiresRefresh(object sender, EventArgs e);
}
