using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This interface is used by the testing framework for testing purposes
    /// </summary>
    [ComVisible(true)]
    [Guid("0126DF96-E1EF-4a40-B504-1B110B7B5C0D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
     public interface IEsxWebServiceTesting
    {
        void ThrowException(string exceptionMessage);
        /// <summary>
        /// Messages go to the trace file of the web service, not to a trace file of the caller.
        /// </summary>
        void AddToTrace(string message);  // Logs a message to the EsxWebService's trace file

        // Inventory Testing
        string GetTestInventoryXmlForDatacenters();
        string GetTestInventoryXmlForDatastores();
        string GetTestInventoryXmlForHosts();
        string GetTestInventoryXmlForNetworks();
        string GetTestInventoryXmlForResourcePools();
        string GetTestInventoryXmlForVirtualMachines();

        /// <summary>
        /// vmTestType picks which canned performance XML is returned.
        /// </summary>
        string GetTestPerformanceXmlForVirtualMachines(VMPerformanceTestType vmTestType);
    }

}
