using System;
using Vim25Api;
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for working with the VirtualMachine objects in the Inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("A502B6BE-5A6F-4a91-9A8A-8373671E5077")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceVirtualMachines
    {
        /// <summary>
        /// This method gets the type name for the objects in the VirtualMachines group of objects
        /// </summary>
        string GetManagedObjectReferenceType();

        /// <summary>
        /// This method selects the specified properties on the VirtualMachines group of objects
        /// </summary>
        /// <param name="propertySpecPath">The array of properties to select on the group of objects</param>
        string CollectSelectedMetricsFromAllVirtualMachines(string[] propertySpecPath, VirtualMachineInventoryOptions options, VirtualMachineInventoryGrouping grouping);

        /// <summary>
        /// This method returns an IEsxWebServiceVMPerformanceMonitor object to the caller that
        /// is used to monitor the performance of the VMs in the inventory.  This is more efficient
        /// than collecting the performance information in the standard way if a small number of VMs 
        /// are being monitored.
        /// </summary>
        /// <returns>An IEsxWebServiceVMPerformanceMonitor object</returns>
        IEsxWebServiceVMPerformanceMonitor GetVMPerformanceMonitor();
    
        // Additional methods
        string GetMacAddressesOfVirtualMachine(string morId);
    }


    internal interface IEsxWebServiceVirtualMachinesPrivate
    {
        /// <summary>
        /// Takes managed object reference ids as strings and returns the matching virtual machines
        /// grouped by datacenter.
        /// </summary>
        DatacenterInventoryItemsVM GetVMs(string[] morIds);
        /// <summary>
        /// Looks up a virtual machine by IP address, as opposed to GetVMByDNS, which looks up by
        /// DNS name.
        /// </summary>
        ManagedObjectReference GetVMByIP(string ipaddress);
        ManagedObjectReference GetVMByDNS(string dnsName);
        string GetIpAddressForVM(ManagedObjectReference morVM);
        string GetDnsNameForVM(ManagedObjectReference morVM);
        /// <summary>
        /// Checks only whether the id exists, without fetching the virtual machine's properties.
        /// </summary>
        bool VirtualMachineExists(string morId);

        // Additional methods
        ResourceConfigSpec GetResourceConfigSpecForVM(ManagedObjectReference morVM);
        /// <summary>
        /// This overload takes a managed object reference, while the public one takes a string id.
        /// </summary>
        string GetMacAddressesOfVirtualMachine(ManagedObjectReference morVM);
    }

}
