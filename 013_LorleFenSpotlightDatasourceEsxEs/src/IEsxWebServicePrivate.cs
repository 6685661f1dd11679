using System;
using Vim25Api;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface portion of the WebService object that is only visible internally within the library.
    /// </summary>
    internal interface IEsxWebServicePrivate
    {
        /// <summary>
        /// Internal access to the raw Vim25 service objects, for the inventory and performance
        /// classes.
        /// </summary>
        VimService VimService { get; }
        ServiceContent ServiceContent { get; }
        ManagedObjectReference PerformanceManager { get; }
        IEsxWebServiceInventoryPrivate InventoryPrivate { get; }

        PerfCounterInfo[] GetPerformanceMonitorCounters();
        /// <summary>
        /// A null beginTime means no start time is given. intervalId selects the sampling interval.
        /// </summary>
        PerfMetricId[] GetPerformanceMetricIdsForVirtualMachine(ManagedObjectReference morVM, DateTime? beginTime, int intervalId);
        PerfEntityMetricBase[] QueryPerformance(PerfQuerySpec[] perfQuerySpecs);
        void WriteTrace(string message);
    }
}
