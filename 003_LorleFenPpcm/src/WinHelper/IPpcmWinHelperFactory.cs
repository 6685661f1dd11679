/*
 * COM entry point for getting a drawing helper; the shown implementation builds a new helper on
 * every call.
 */
using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinHelper
{
    [ComVisible(true)]
    [Guid("9EC74A9F-99A1-4102-AD99-E6C3B03A9B91")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPpcmWinHelperFactory
    {
        IPpcmWinHelper CreatePpcmWinHelper();
    }
}
