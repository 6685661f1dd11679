using System;
using System.Runtime.InteropServices;

namespace SpotlightCommon
{
    /// <summary>
    /// The host's factory handed to plug-ins: returns the host object that implements the
    /// interface with the given id, for the given connection id (-1: the current one).
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpotlightFactory
    {
        object GetInterface(ref Guid iid, int cid);
    }
}
