using System;
using System.Runtime.InteropServices;

namespace SpotlightCommon
{
    /// <summary>
    /// The host's configuration items: an item is registered by name and read by the index that
    /// registration returns. Plug-ins ask the host's factory for it by this interface's GUID.
    /// </summary>
    [ComVisible(true)]
    [Guid("c6608873-d7bd-4347-93a8-1f0151c8826e")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpotlightConfiguration
    {
        int RegisterConfigItem(string name);
        object GetConfigItem(int index);
    }
}
