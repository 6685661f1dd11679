/*
 * Declares the COM contract for watching virtual machine performance: callers add counters, name
 * the VMs to watch by their managed object ids, and register a handler that receives the values.
 */
using System;
using Vim25Api;
using LorleFen.Shared.Common;
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for monitoring the performance of the VMs
    /// </summary>
    [ComVisible(true)]
    [Guid("BA0EEDCD-7838-4815-AF7A-3D59B1CE8F5D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceVMPerformanceMonitor
    {
        /// <summary>
        /// Each counter is named by a group and key, and carries a stats type, a rollup type and a
        /// flag to convert it to a percentage.
        /// </summary>
        void AddCounter(string counterGroup, string counterKey, IEsxWebServicePerformanceCounterStatsType statsType,
            IEsxWebServicePerformanceCounterRollupType rollupType, bool convertToPercentage);

        void ClearCounters();
        void MonitorVMs(string morIds);
        void StopMonitoringVMs();

        void SetExternalEventHandler(IVMPerformanceMonitorExternalEventHandler externalEventHandler);
    }
}
