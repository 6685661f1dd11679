using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for working with the Host objects in the Inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("C575B22B-0102-42a9-94F3-52DCD0A2A33B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceHosts
    {
        /// <summary>
        /// This method gets the type name for the objects in the Hosts group of objects
        /// </summary>
        string GetManagedObjectReferenceType();

        /// <summary>
        /// This method selects the specified properties on the Hosts group of objects
        /// </summary>
        /// <param name="propertySpecPath">The array of properties to select on the group of objects</param>
        string CollectSelectedMetricsFromAllHosts(string[] propertySpecPath);
    }
     }
