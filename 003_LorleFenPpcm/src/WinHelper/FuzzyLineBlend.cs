/*
 * COM-visible choice of blend shape for fuzzy lines; Gaussian is the only value.
 */
using System;
using System.Runtime.InteropServices;   

namespace LorleFen.Ppcm.WinHelper
{
    [ComVisible(true)]
    [Guid("85DAAACA-B9FC-4099-8F2B-D22CADF7087C")]
    public enum FuzzyLineBlend
    {
        Gaussian = 0,
    }
}
