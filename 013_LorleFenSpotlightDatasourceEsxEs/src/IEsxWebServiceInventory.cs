using System;

using Vim25Api;
using System.Runtime.InteropServices;


namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This part of the interface is visible to COM. The private interface below uses Vim25 types
    /// that are kept out of COM.
    /// </summary>
    [ComVisible(true)]
    [Guid("CE46EF2E-E667-4e8f-B177-244C200FAD41")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceInventory
    {
        /// <summary>
        /// This method returns an IEsxWebServiceDataCenters object which provides access to the DataCenters
        /// </summary>
        IEsxWebServiceDataCenters DataCenters { get; }


        /// <summary>
        /// This method returns an IEsxWebServiceVirtualMachines object which provides access to the VirtualMachines
        /// </summary>
        IEsxWebServiceVirtualMachines VirtualMachines { get; }


        /// <summary>
        /// This method returns an IEsxWebServiceHosts object which provides access to the Hosts
        /// </summary>
        IEsxWebServiceHosts Hosts { get; }

        /// <summary>
        /// This method returns an IEsxWebServiceDatastores object which provides access to the Datastores
        /// </summary>
        IEsxWebServiceDatastores Datastores { get; }

        /// <summary>
        /// This method returns an IEsxWebServiceNetworks object which provides access to the Networks
        /// </summary>
        IEsxWebServiceNetworks Networks { get; }

        /// <summary>
        /// This method returns an IEsxWebServiceResourcePools object which provides access to the ResourcePools
        /// </summary>
        IEsxWebServiceResourcePools ResourcePools { get; }

        /// <summary>
        /// Looks up an object by its inventory path and returns its managed object reference id as
        /// a string, so COM callers never handle Vim25 types.
        /// </summary>
        string FindByInventoryPathAndReturnMorId(string inventoryPath);
    }

    /// <summary>
    /// This is the interface portion that is only visible internally within the library.
    /// </summary>
    internal interface IEsxWebServiceInventoryPrivate
    {
        /// <summary>
        /// Gives code inside the library access to virtual machine lookups that return Vim25
        /// objects.
        /// </summary>
        IEsxWebServiceVirtualMachinesPrivate VirtualMachinesPrivate { get; }

        /// <summary>
        /// Returns the managed object reference itself, for use inside the library.
        /// </summary>
        ManagedObjectReference FindByInventoryPath(string inventoryPath);
    }


}
