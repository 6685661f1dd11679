/*
 * COM-visible fuzzy line orientations, with fixed numeric values 0 and 1 for COM clients.
 */
using System;
using System.Runtime.InteropServices;   

namespace LorleFen.Ppcm.WinHelper
{
    [ComVisible(true)]
    [Guid("FB3EB09D-B1E2-4fa0-AFCA-FDB8560DF1CF")]
    public enum FuzzyLineOrientation
    {
        Vertical = 0,
        Orthogonal = 1,
    }
}
