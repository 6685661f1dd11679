/*
 * Selects which test performance XML GetTestPerformanceXmlForVirtualMachines builds: empty, or one
 * timestamp for one VM or for several VMs.
 */
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    [Guid("4505EE3E-28E8-448c-85BA-B769D9A8A048")]
    [ComVisible(true)]
    public enum VMPerformanceTestType
    {
        EmptyXml,
        SingleTimestampSingleVM,
        SingleTimestampMultipleVMs
    }
}
