using System;
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// Controls how the virtual machines of the inventory are grouped
    /// </summary>
    [ComVisible(true)]
    [Guid("61BF121F-06FD-4c50-9035-B945E7CE64A0")]
    public enum VirtualMachineInventoryGrouping
    {
        /// <summary>
        /// The second choice adds the folder level under each datacenter.
        /// </summary>
        GroupByDatacenter,
        GroupByDatacenterAndFolder
    }

    /// <summary>
    /// Options for collecting the virtual machines of the inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("D6DC65C5-60EB-4a1c-A0C4-29383C8F909B")]
    [Flags]
    public enum VirtualMachineInventoryOptions
    {
        /// <summary>
        /// These are flags, so values can be combined; 3 means both options, and 0 means neither.
        /// </summary>
        IncludeTemplateVMs = 1,
        ReturnInventoryPathAsAVmProperty = 2
    }
}
