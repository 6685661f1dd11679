using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for working with the Datastore objects in the Inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("884198AF-DD98-41d0-81DA-EAB9491B4358")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceDatastores
    {
        /// <summary>
        /// This method gets the type name for the objects in the Datastores group of objects
        /// </summary>
        string GetManagedObjectReferenceType();

        /// <summary>
        /// This method selects the specified properties on the Datastores group of objects
        /// </summary>
        /// <param name="propertySpecPath">The array of properties to select on the group of objects</param>
        string CollectSelectedMetricsFromAllDatastores(string[] propertySpecPath);
    }
     }
