/*
 * Declares the COM callback interface that receives updated VM performance values as an XML
 * string, and errors along with a flag saying whether each was a network error.
 */
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    [GuidAttribute("1226B931-8505-4665-84B0-4141EF3D9840")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisibleAttribute(true)]
    public interface IVMPerformanceMonitorExternalEventHandler
    {
        void OnVMPerformanceValuesUpdated(string vmPerformanceXml);
        void OnError(string errorMessage, bool errorIsANetworkError);
    }
}
