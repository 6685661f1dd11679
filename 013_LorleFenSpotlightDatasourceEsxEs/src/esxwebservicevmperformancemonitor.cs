/*
 * Runs a background thread that polls VMware performance counters for a chosen set of virtual
 * machines and hands each batch to an external handler as XML. Callers register counters with
 * AddCounter, set a handler and call MonitorVMs. The worker resolves the VM identifiers once and
 * keeps only the cpu and mem counters whose group, name, stats type and rollup match a registered
 * entry. It builds one query spec per VM and then loops until disconnected or aborted, roughly
 * every 22 seconds. Sample timestamps are tracked so each query only asks for newer data.
 * GetPerformanceXml joins the samples with VM configuration and host CPU figures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Xml;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    internal class EsxWebServiceVMPerformanceMonitor : IEsxWebServiceVMPerformanceMonitor
    {
        /// <summary>
        /// The current worker thread, or null when no monitor is running; MonitorVMs replaces it
        /// and StopMonitoringVMs aborts it.
        /// </summary>
        private Thread MonitoringThread { get; set; }
        private IVMPerformanceMonitorExternalEventHandler ExternalEventHandler { get; set; }
        private IEsxWebServicePrivate EsxWebServicePrivate { get; set; }
        private DatacenterInventoryItemsVM VMs = new DatacenterInventoryItemsVM();
        /// <summary>
        /// Newest sample timestamp from the last query. It is never reset by StopMonitoringVMs, so
        /// it carries into the next MonitorVMs run and decides both the metric lookup window and
        /// maxSample.
        /// </summary>
        private DateTime? LastReceivedSampleTime = null;
        /// <summary>
        /// Set just before each query; the next wake-up time is measured from it rather than from
        /// when the query finished.
        /// </summary>
        private DateTime LastAttemptedMonitorTime;
        /// <summary>
        /// Sampling interval in seconds, used as the metric interval id, as the query interval id
        /// and in the loop's pacing.
        /// </summary>
        private static int INTERVAL_20_SECONDS = 20;

        internal class PerformanceCounterOptions
        {
            public bool ConvertToPercentage { get; set; }
        }

        /// <summary>
        /// Registered counters keyed by the string from CreatePerformanceCounterHash. Only server
        /// counters whose own hash is a key here are queried, and GetPerformanceXml reads the
        /// options back by the same key.
        /// </summary>
        internal Dictionary<string, PerformanceCounterOptions> PerformanceCounters = new Dictionary<string, PerformanceCounterOptions>();

        public EsxWebServiceVMPerformanceMonitor(IEsxWebServicePrivate esxWebServicePrivate)
        {
            if (esxWebServicePrivate == null)
            {
                throw new ArgumentNullException("esxWebServicePrivate", string.Format("The esxWebServicePrivate parameter passed to {0} should be assigned.", EsxWebServiceUtilities.GetCurrentMethodName()));
            }

            this.EsxWebServicePrivate = esxWebServicePrivate;
        }

        private void WriteTrace(string text)
        {
            EsxWebServicePrivate.WriteTrace(text);
        }

        /// <summary>
        /// Registering the same counter twice keeps one entry and overwrites its
        /// ConvertToPercentage flag, so the last call wins.
        /// </summary>
        internal void AddCounter(string counterGroup, string counterKey, Vim25Api.PerfStatsType statsType, Vim25Api.PerfSummaryType rollupType, bool convertToPercentage)
        {
            string performanceCounterHash = CreatePerformanceCounterHash(counterGroup, counterKey, statsType, rollupType);

            PerformanceCounterOptions options = null;
            if (PerformanceCounters.ContainsKey(performanceCounterHash) == false)
            {
                PerformanceCounters.Add(performanceCounterHash, new PerformanceCounterOptions());
            }
            options = PerformanceCounters[performanceCounterHash];
            options.ConvertToPercentage = convertToPercentage;
        }

        /// <summary>
        /// Joins the four parts with '|', e.g. group "cpu", key "usage" and two enum values give
        /// "cpu|usage|&lt;stats&gt;|&lt;rollup&gt;". Enum values appear by their ToString names, so
        /// a registration matches a server counter only if all four parts are equal as strings.
        /// </summary>
        internal string CreatePerformanceCounterHash(string counterGroup, string counterKey, Vim25Api.PerfStatsType statsType, Vim25Api.PerfSummaryType rollupType)
        {
            return string.Format("{0}|{1}|{2}|{3}", counterGroup, counterKey, statsType, rollupType);
        }

        void IEsxWebServiceVMPerformanceMonitor.AddCounter(string counterGroup, string counterKey, IEsxWebServicePerformanceCounterStatsType statsType, IEsxWebServicePerformanceCounterRollupType rollupType, bool convertToPercentage)
        {
            AddCounter(counterGroup, counterKey, statsType, rollupType, convertToPercentage);
        }

        void IEsxWebServiceVMPerformanceMonitor.ClearCounters()
        {
            PerformanceCounters.Clear();
        }

        /// <summary>
        /// Stops any running monitor first, so each instance drives at most one worker thread; the
        /// raw id string becomes the thread's start parameter.
        /// </summary>
        void IEsxWebServiceVMPerformanceMonitor.MonitorVMs(string vmIds)
        {
            ((IEsxWebServiceVMPerformanceMonitor)this).StopMonitoringVMs();
            this.MonitoringThread = new Thread(new ParameterizedThreadStart(ThreadedVMMonitor));
            MonitoringThread.Start(vmIds);
        }

        void IEsxWebServiceVMPerformanceMonitor.StopMonitoringVMs()
        {
            try
            {
                WriteTrace("IEsxWebServiceVMPerformanceMonitor.StopMonitoringVMs() - Start");
                if (MonitoringThread != null)
                {
                    // Abort raises ThreadAbortException in the worker, which its loop catches and
                    // uses to exit; errors here are only traced, so stopping never throws to the
                    // caller.
                    VMs.Clear();
                    MonitoringThread.Abort();
                    MonitoringThread = null;
                }
                WriteTrace("IEsxWebServiceVMPerformanceMonitor.StopMonitoringVMs() - Finish");
            }
            catch (Exception exc)
            {
                WriteTrace("IEsxWebServiceVMPerformanceMonitor.StopMonitoringVMs() - Error\r\n" + exc.GetFullExceptionText());
            }
        }

        void IEsxWebServiceVMPerformanceMonitor.SetExternalEventHandler(IVMPerformanceMonitorExternalEventHandler externalEventHandler)
        {
            this.ExternalEventHandler = externalEventHandler;
        }

        /// <summary>
        /// Worker body. It resolves identifiers, selects counters and builds specs once. It then
        /// repeats query, publish and sleep until the service disconnects or the thread is aborted.
        /// A setup failure reports OnError and ends the thread without retrying.
        /// </summary>
        internal void ThreadedVMMonitor(object vmIds)
        {

            try
            {
                WriteTrace(string.Format("{0}({1}) - Start", EsxWebServiceUtilities.GetCurrentMethodName(), vmIds.ToString()));
                VMs.Clear();
                List<string> vmMorIds = new List<string>();
                // Parses a comma-separated list such as "\"morid=vm-42\", vmpath=dc/vm/app". Each
                // item is trimmed and loses one surrounding quote on each side. Blank items are
                // skipped, and prefixes are matched without regard to case.
                string[] identifiers = vmIds.ToString().Split(',');
                for (int index = 0; index < identifiers.Length; ++index)
                {
                    string identifier = identifiers[index].Trim();
                    if (identifier.EndsWith("\"")) identifier = identifier.Remove(identifier.LastIndexOf('\"'), 1);
                    if (identifier.StartsWith("\"")) identifier = identifier.Remove(identifier.IndexOf('\"'), 1);
                    if (identifier != string.Empty)
                    {
                        if (identifier.StartsWith("vmpath=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string path = identifier.Remove(0, "vmpath=".Length);
                            Vim25Api.ManagedObjectReference vm = EsxWebServicePrivate.InventoryPrivate.FindByInventoryPath(path);
                            // Identifiers that resolve to nothing are dropped silently; only an
                            // empty result after the loop is treated as an error.
                            if (vm != null) vmMorIds.Add(vm.Value);
                        }
                        else if (identifier.StartsWith("ip=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string ipAddress = identifier.Remove(0, "ip=".Length);
                            Vim25Api.ManagedObjectReference vm = EsxWebServicePrivate.InventoryPrivate.VirtualMachinesPrivate.GetVMByIP(ipAddress);
                            if (vm != null) vmMorIds.Add(vm.Value);
                        }
                        else if (identifier.StartsWith("host=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string hostName = identifier.Remove(0, "host=".Length);
                            Vim25Api.ManagedObjectReference vm = EsxWebServicePrivate.InventoryPrivate.VirtualMachinesPrivate.GetVMByDNS(hostName);
                            if (vm != null) vmMorIds.Add(vm.Value);
                        }
                        else if (identifier.StartsWith("morid=", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string value = identifier.Remove(0, "morid=".Length);
                            if (value != "" && EsxWebServicePrivate.InventoryPrivate.VirtualMachinesPrivate.VirtualMachineExists(value))
                            {
                                vmMorIds.Add(value);
                            }
                        }
                        else
                        {
                            // An item with no known prefix aborts the whole setup through the
                            // outer catch, even if other items were valid.
                            throw new ApplicationException("The Virtual Machine Ids given to " + EsxWebServiceUtilities.GetCurrentMethodName() + " must be a comma separated list. Each item in the list must be prefixed with either " + string.Format("\"{0}\", \"{1}\", \"{2}\" or \"{3}\"", "vmpath=", "ip=", "host=", "morid=") + " to indicate the type of identifier.");
                        }
                    }
                }
                if (vmMorIds.Count == 0)
                {
                    throw new ApplicationException(EsxWebServiceUtilities.GetCurrentMethodName() + " does not have any virtual machine id's to process.");
                }
                DatacenterInventoryItemsVM dcVMs = EsxWebServicePrivate.InventoryPrivate.VirtualMachinesPrivate.GetVMs(vmMorIds.ToArray());
                // Only counters in the "cpu" and "mem" groups are considered below; registered
                // counters from any other group are never queried.
                Vim25Api.PerfCounterInfo[] counterInfos = EsxWebServicePrivate.GetPerformanceMonitorCounters();
                List<Vim25Api.PerfCounterInfo> cpuCounters = new List<Vim25Api.PerfCounterInfo>();
                foreach (Vim25Api.PerfCounterInfo counterInfo in counterInfos)
                {
                    if (counterInfo.groupInfo.key.Equals("cpu", StringComparison.InvariantCultureIgnoreCase))
                    {
                        cpuCounters.Add(counterInfo);
                    }
                }
                List<Vim25Api.PerfCounterInfo> memoryCounters = new List<Vim25Api.PerfCounterInfo>();
                foreach (Vim25Api.PerfCounterInfo counterInfo in counterInfos)
                {
                    if (counterInfo.groupInfo.key.Equals("mem", StringComparison.InvariantCultureIgnoreCase))
                    {
                        memoryCounters.Add(counterInfo);
                    }
                }

                // Maps counter key to counter info. It filters the per-VM metric ids and later
                // lets GetPerformanceXml find the unit and names for each returned series.
                Dictionary<int, Vim25Api.PerfCounterInfo> perfMetricIdToPerfCounters = new Dictionary<int, Vim25Api.PerfCounterInfo>();
                foreach (Vim25Api.PerfCounterInfo counter in cpuCounters)
                {
                    string performanceCounterHash = CreatePerformanceCounterHash(counter.groupInfo.key, counter.nameInfo.key, counter.statsType, counter.rollupType);

                    if (PerformanceCounters.ContainsKey(performanceCounterHash))
                    {
                        perfMetricIdToPerfCounters.Add(counter.key, counter);
                    }
                }
                foreach (Vim25Api.PerfCounterInfo counter in memoryCounters)
                {
                    string performanceCounterHash = CreatePerformanceCounterHash(counter.groupInfo.key, counter.nameInfo.key, counter.statsType, counter.rollupType);

                    if (PerformanceCounters.ContainsKey(performanceCounterHash))
                    {
                        perfMetricIdToPerfCounters.Add(counter.key, counter);
                    }
                }
                List<Vim25Api.PerfQuerySpec> specs = new List<Vim25Api.PerfQuerySpec>();
                foreach (var dcInventoryItem in dcVMs)
                {
                    if (dcInventoryItem.Value == null) continue;
                    Vim25Api.ManagedObjectReference vmMor = dcInventoryItem.Value.InventoryItem;

                    // Asks which metric ids exist for this VM at the 20-second interval, passing
                    // the last sample time as well.
                    Vim25Api.PerfMetricId[] availablePerformanceMetrics = EsxWebServicePrivate.GetPerformanceMetricIdsForVirtualMachine(vmMor, LastReceivedSampleTime, INTERVAL_20_SECONDS);

                    List<Vim25Api.PerfMetricId> metricIds = new List<Vim25Api.PerfMetricId>();
                    if (availablePerformanceMetrics != null)
                    {
                        for (int index = 0; index < availablePerformanceMetrics.Length; ++index)
                        {
                            if (perfMetricIdToPerfCounters.ContainsKey(availablePerformanceMetrics[index].counterId))
                            {
                                metricIds.Add(availablePerformanceMetrics[index]);
                            }
                        }
                    }
                    // A VM with none of the wanted metrics gets no spec, so it is not queried and
                    // never appears in the XML.
                    if (metricIds.Count > 0)
                    {
                        int maxSample;
                        if (LastReceivedSampleTime.HasValue)
                        {
                            maxSample = 5 * Math.Max(1, 60 / INTERVAL_20_SECONDS); // Maximum of 5 minutes' worth of data once we have a LastReceivedSampleTime, otherwise 1. Eg: 15 at INTERVAL 20 seconds
                        }
                        else
                        {
                            maxSample = 1;
                        }
                        Vim25Api.PerfQuerySpec spec = new Vim25Api.PerfQuerySpec();
                        spec.entity = vmMor;
                        spec.maxSample = maxSample;
                        spec.maxSampleSpecified = true;
                        spec.metricId = metricIds.ToArray();
                        spec.intervalId = INTERVAL_20_SECONDS;
                        spec.intervalIdSpecified = true;
                        specs.Add(spec);
                    }
                }
                // The specs are built once and reused every iteration; only their startTime is
                // changed later in the loop.
                Vim25Api.PerfQuerySpec[] perfQuerySpecs = specs.ToArray();
                WriteTrace(string.Format("{0}() - Query Performance Loop Starting", EsxWebServiceUtilities.GetCurrentMethodName()));
                while (true)
                {
                    try
                    {
                        // Checked at the top of each pass, so a disconnect ends the thread cleanly
                        // instead of producing a stream of query errors.
                        if (((IEsxWebService)EsxWebServicePrivate).Connected == false)
                        {
                            WriteTrace(string.Format("Method {0} is exiting, as the EsxWebService is currently disconnected.", EsxWebServiceUtilities.GetCurrentMethodName()));
                            break;
                        }

                        LastAttemptedMonitorTime = DateTime.Now;

                        Vim25Api.PerfEntityMetricBase[] performanceValues = EsxWebServicePrivate.QueryPerformance(perfQuerySpecs);

                        // Fire the external event handler that a new set of VM performance values have been received.
                        if (this.ExternalEventHandler != null)
                        {
                            // The XML is built only when a handler is set. A handler exception is
                            // traced and swallowed so the polling loop keeps running.
                            string performanceValueXml = GetPerformanceXml(dcVMs, performanceValues, perfMetricIdToPerfCounters);
                            try
                            {

                                ExternalEventHandler.OnVMPerformanceValuesUpdated(performanceValueXml);

                            }
                            catch (Exception exc)
                            {
                                WriteTrace(string.Format("Error in {0} when calling the ExternalEventHandler (to process the newly generated XML).\r\n", EsxWebServiceUtilities.GetCurrentMethodName()) + exc.GetFullExceptionText());
                            }
                        }

                        // With no samples returned the marker is cleared. The specs keep their
                        // previous startTime, because the block below only runs when a timestamp
                        // exists.
                        if (GetTimestamps(performanceValues).Count() == 0)
                        {
                            LastReceivedSampleTime = null;
                        }
                        else
                        {
                            LastReceivedSampleTime = GetTimestamps(performanceValues).Max();
                        }
                        if (LastReceivedSampleTime.HasValue)
                        {
                            // Adding one second moves the start past the newest sample already
                            // delivered, so the next query should not return it again.
                            DateTime startTime = LastReceivedSampleTime.Value.AddSeconds(1);
                            foreach (Vim25Api.PerfQuerySpec spec in perfQuerySpecs)
                            {
                                spec.startTime = startTime;
                                spec.startTimeSpecified = true;
                            }
                        }

                        // The wake time is the later of last attempt + 22 s and now + 5 s. If a
                        // query took 3 s, the first is about now + 19 s and wins. If a query took
                        // 30 s, now + 5 s wins, so there is always at least a short pause.
                        double lastAttemptPlusInterval = LastAttemptedMonitorTime.AddSeconds((2 + INTERVAL_20_SECONDS)).ToOADate();
                        lastAttemptPlusInterval = Math.Max(lastAttemptPlusInterval, DateTime.Now.AddSeconds(5).ToOADate());
                        DateTime nextTimeToSend = DateTime.FromOADate(lastAttemptPlusInterval);
                        // Sleeps in 2-second steps until the wake time is within one second.
                        while (nextTimeToSend.Subtract(DateTime.Now).TotalSeconds > 1)
                        {
                            Thread.Sleep(2 * 1000); // 2 seconds
                        }

                    }
                    catch (ThreadAbortException)
                    {
                        // Raised by StopMonitoringVMs through Abort; treated as a normal exit from
                        // the loop.
                        WriteTrace(string.Format("{0}() - Finish (ThreadAbortException)", EsxWebServiceUtilities.GetCurrentMethodName()));
                        break;
                    }
                    catch (Exception exc)
                    {
                        // Any other failure in a pass is traced and reported with a network flag,
                        // then the loop waits 5 seconds and tries again with the same specs.
                        WriteTrace(string.Format("Error in {0} during loop.\r\n", EsxWebServiceUtilities.GetCurrentMethodName()) + exc.GetFullExceptionText());
                        if (ExternalEventHandler != null)
                        {
                            try
                            {
                                string errorXml = exc.GetFullExceptionText();
                                ExternalEventHandler.OnError(errorXml, ExceptionIsANetworkError(exc));
                            }
                            catch (Exception exc2)
                            {
                                WriteTrace(string.Format("Error in {0} when calling the ExternalEventHandler.OnError(1).\r\n", EsxWebServiceUtilities.GetCurrentMethodName()) + exc2.GetFullExceptionText());
                            }
                        }
                        Thread.Sleep(5 * 1000); // 5 seconds

                    }
                }


                WriteTrace(string.Format("{0}() - Finish", EsxWebServiceUtilities.GetCurrentMethodName()));

            }
            catch (Exception exc)
            {
                try
                {
                    // Cleared only if the field still points at this thread, so it does not drop a
                    // newer worker that MonitorVMs may already have started.
                    if (this.MonitoringThread == Thread.CurrentThread) this.MonitoringThread = null;
                    WriteTrace(string.Format("Error in {0}.\r\n", EsxWebServiceUtilities.GetCurrentMethodName()) + exc.GetFullExceptionText());
                    if (ExternalEventHandler != null)
                    {
                        try
                        {
                            ExternalEventHandler.OnError(exc.GetFullExceptionText(), ExceptionIsANetworkError(exc));
                        }
                        catch (Exception exc2)
                        {
                            WriteTrace(string.Format("Error in {0} when calling the ExternalEventHandler.OnError(2).\r\n", EsxWebServiceUtilities.GetCurrentMethodName()) + exc2.GetFullExceptionText());
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Walks the whole InnerException chain and returns true if any link is an IOException,
        /// SocketException or WebException. For example, a WebException wrapped in an
        /// ApplicationException still counts.
        /// </summary>
        private bool ExceptionIsANetworkError(Exception ex)
        {
            bool isNetworkError = false;
            while (ex != null)
            {
                if (ex is System.IO.IOException || ex is System.Net.Sockets.SocketException || ex is System.Net.WebException)
                {
                    isNetworkError = true;
                }
                ex = ex.InnerException;
            }
            return isNetworkError;
        }

        /// <summary>
        /// Produces "group.label instance(x)", using the counter's display label rather than its
        /// key.
        /// </summary>
        private string CreateMetricKey(Vim25Api.PerfMetricSeries perfMetricSeries, Vim25Api.PerfCounterInfo pci)
        {
            return pci.groupInfo.key + "." + pci.nameInfo.label + " instance(" + perfMetricSeries.id.instance.ToString() + ")";
        }

        /// <summary>
        /// Collects every sample timestamp from all entities into one ascending list without
        /// duplicates. Each element must be a PerfEntityMetric, or the cast throws
        /// InvalidCastException.
        /// </summary>
        internal IEnumerable<DateTime> GetTimestamps(Vim25Api.PerfEntityMetricBase[] values)
        {
            return (
                        from pem in values
                        from sampleInfo in ((Vim25Api.PerfEntityMetric)pem).sampleInfo
                        orderby sampleInfo.timestamp
                        select sampleInfo.timestamp
                   ).Distinct();
        }

        /// <summary>
        /// Produces one sample node per distinct timestamp. Under it goes one VM node for each
        /// entity that has a sample at that time, holding configuration attributes and one value
        /// per counter instance.
        /// </summary>
        internal string GetPerformanceXml(DatacenterInventoryItemsVM datacenterVirtualMachines, Vim25Api.PerfEntityMetricBase[] values, Dictionary<int, Vim25Api.PerfCounterInfo> counters)
        {
            EsxWebServiceXmlPerformance xmlPerf = new EsxWebServiceXmlPerformance();

            IEnumerable<DateTime> timestamps = GetTimestamps(values);

            foreach (DateTime timestamp in timestamps)
            {
                XmlNode sampleNode = xmlPerf.CreateSampleNode(timestamp);

                foreach (Vim25Api.PerfEntityMetricBase value in values)
                {
                    Vim25Api.PerfEntityMetric pem = (Vim25Api.PerfEntityMetric)value;
                    Vim25Api.ManagedObjectReference vmMor = pem.entity;
                    DatacenterInventoryItemVM dcItem = datacenterVirtualMachines[vmMor.Value];

                    Vim25Api.PerfSampleInfo[] sampleInfos = pem.sampleInfo;
                    // Position of this timestamp within the VM's own sample array, or null. For
                    // example, if VM A has samples at t1 and t2 and VM B only at t2, the t1 node
                    // contains only A.
                    int? index = sampleInfos
                        .Select((sample, sampleIndex) => new { sample, sampleIndex })
                        .Where(item => item.sample.timestamp == timestamp)
                        .Select(item => (int?)item.sampleIndex).FirstOrDefault();
                    if (index.HasValue)
                    {
                        XmlNode vmSampleNode = xmlPerf.CreateVirtualMachineNode(sampleNode, vmMor.Value, dcItem.IpAddress, dcItem.DnsName, dcItem.Datacenter.Value);

                        // The resource spec, CPU count, host CPU, memory size and MAC addresses
                        // are fetched again for every VM at every timestamp.
                        dcItem.ResourceConfigSpec = EsxWebServicePrivate.InventoryPrivate.VirtualMachinesPrivate.GetResourceConfigSpecForVM(vmMor);

                        int numCpu = Convert.ToInt32(EsxWebServiceUtilities.GetDynamicProperty(EsxWebServicePrivate.VimService, EsxWebServicePrivate.ServiceContent, vmMor, "summary.config.numCpu"));
                        xmlPerf.AddAttributeToNode(vmSampleNode, "NumCpu", numCpu.ToString());

                        // Each limit, overhead limit and reservation attribute is written as 0
                        // when the server leaves that value unspecified.
                        long cpuLimitMHz = 0;
                        if (dcItem.ResourceConfigSpec.cpuAllocation.limitSpecified)
                        {
                            cpuLimitMHz = dcItem.ResourceConfigSpec.cpuAllocation.limit;
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "CpuLimitMHz", cpuLimitMHz.ToString());

                        long cpuOverheadLimitMHz = 0;
                        if (dcItem.ResourceConfigSpec.cpuAllocation.overheadLimitSpecified)
                        {
                            cpuOverheadLimitMHz = dcItem.ResourceConfigSpec.cpuAllocation.overheadLimit;
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "CpuOverheadLimitMHz", cpuOverheadLimitMHz.ToString());

                        long cpuReservationMHz = 0;
                        if (dcItem.ResourceConfigSpec.cpuAllocation.reservationSpecified)
                        {
                            cpuReservationMHz = dcItem.ResourceConfigSpec.cpuAllocation.reservation;
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "CpuReservationMHz", cpuReservationMHz.ToString());


                        Vim25Api.ManagedObjectReference vmHost = EsxWebServiceUtilities.GetDynamicProperty(EsxWebServicePrivate.VimService, EsxWebServicePrivate.ServiceContent, vmMor, "summary.runtime.host") as Vim25Api.ManagedObjectReference;
                        long totalHostCpuMHz = 0;
                        if (vmHost != null)
                        {
                            Vim25Api.HostCpuInfo cpuInfo = EsxWebServiceUtilities.GetDynamicProperty(EsxWebServicePrivate.VimService, EsxWebServicePrivate.ServiceContent, vmHost, "hardware.cpuInfo") as Vim25Api.HostCpuInfo;
                            if (cpuInfo == null)
                            {
                                throw new ApplicationException(string.Format("Unable to obtain the CPU configuration for the Host of a Virtual Machine.\r\nPlease check the user \"{0}\" has \"Read-Only\" ESX Permission for the Virtual Machine and its Host.", ((IEsxWebService)EsxWebServicePrivate).EsxWebServiceLogonUserName));
                            }
                            // Whole-host capacity in MHz, with hz truncated to whole MHz before
                            // multiplying. For example, 8 cores at 2,400,000,000 hz gives 8 × 2400
                            // = 19200. The value stays 0 when the VM has no host reference.
                            totalHostCpuMHz = cpuInfo.numCpuCores * (cpuInfo.hz / 1000 / 1000);
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "TotalHostCpuMHz", totalHostCpuMHz.ToString());

                        int memorySizeMB = Convert.ToInt32(EsxWebServiceUtilities.GetDynamicProperty(EsxWebServicePrivate.VimService, EsxWebServicePrivate.ServiceContent, vmMor, "summary.config.memorySizeMB"));
                        xmlPerf.AddAttributeToNode(vmSampleNode, "MemorySizeMb", memorySizeMB.ToString());

                        long memoryLimitMb = 0;
                        if (dcItem.ResourceConfigSpec.memoryAllocation.limitSpecified)
                        {
                            memoryLimitMb = dcItem.ResourceConfigSpec.memoryAllocation.limit;
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "MemoryLimitMb", memoryLimitMb.ToString());

                        long memoryOverheadLimitMb = 0;
                        if (dcItem.ResourceConfigSpec.memoryAllocation.overheadLimitSpecified)
                        {
                            memoryOverheadLimitMb = dcItem.ResourceConfigSpec.memoryAllocation.overheadLimit;
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "MemoryOverheadLimitMb", memoryOverheadLimitMb.ToString());

                        long memoryReservationMb = 0;
                        if (dcItem.ResourceConfigSpec.memoryAllocation.reservationSpecified)
                        {
                            memoryReservationMb = dcItem.ResourceConfigSpec.memoryAllocation.reservation;
                        }
                        xmlPerf.AddAttributeToNode(vmSampleNode, "MemoryReservationMb", memoryReservationMb.ToString());

                        string macAddresses = EsxWebServicePrivate.InventoryPrivate.VirtualMachinesPrivate.GetMacAddressesOfVirtualMachine(vmMor);
                        xmlPerf.AddAttributeToNode(vmSampleNode, "MacAddresses", macAddresses);

                        // Only integer series are written; series of any other type are skipped.
                        foreach (Vim25Api.PerfMetricSeries metric in pem.value)
                        {
                            if (metric is Vim25Api.PerfMetricIntSeries)
                            {
                                // The lookup succeeds because the query only requested metric ids
                                // that are present in this map.
                                Vim25Api.PerfCounterInfo counterInfo = counters[metric.id.counterId];

                                long[] intValues = ((Vim25Api.PerfMetricIntSeries)metric).value;

                                double sampleValue = (double)intValues[index.Value];

                                string unitKey = counterInfo.unitInfo.key;
                                switch (unitKey)
                                {
                                    case "percent":
                                        {
                                            // Raw percent values are scaled down by 100, e.g. 2534
                                            // becomes 25.34.
                                            sampleValue = sampleValue / 100;
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }

                                // Conversion is considered only for counters not already in
                                // percent. The counter must still be registered in
                                // PerformanceCounters, or the indexer throws KeyNotFoundException.
                                if (unitKey.Equals("percent", StringComparison.InvariantCultureIgnoreCase) == false)
                                {
                                    string performanceCounterHash = CreatePerformanceCounterHash(counterInfo.groupInfo.key, counterInfo.nameInfo.key, counterInfo.statsType, counterInfo.rollupType);
                                    PerformanceCounterOptions options = PerformanceCounters[performanceCounterHash];
                                    if (options.ConvertToPercentage)
                                    {
                                        // Only millisecond counters can be converted. The sample's
                                        // interval in seconds becomes milliseconds, e.g. 5000 ms
                                        // over a 20 s interval gives 100 × 5000 / 20000 = 25
                                        // percent. The unit written to the XML then becomes
                                        // "percent"; any other unit with conversion requested
                                        // throws.
                                        if (unitKey.Equals("millisecond", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            int intervalInMilliseconds = pem.sampleInfo[index.Value].interval * 1000;
                                            sampleValue = 100 * sampleValue / intervalInMilliseconds;
                                            unitKey = "percent";
                                        }
                                        else
                                        {
                                            throw new ApplicationException("");
                                        }
                                    }
                                }

                                // Reuses the metric node for this counter under the VM node if one
                                // exists, so each instance of the counter adds a value under the
                                // same node.
                                XmlNode counterNode = xmlPerf.FindOrCreateMetricNode(
                                    vmSampleNode,
                                    counterInfo.groupInfo.key,
                                    counterInfo.nameInfo.key,
                                    counterInfo.statsType.ToString(),
                                    counterInfo.rollupType.ToString(),
                                    unitKey);
                                xmlPerf.AddMetricValueNode(counterNode, metric.id.instance, sampleValue);

                            }
                        }
                    }
                }
            }

            return xmlPerf.ToXmlString();
        }
    }
}
