using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for working with the ResourcePool objects in the Inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("39202E96-69FD-49ed-8C06-F66884683B38")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceResourcePools
    {
        /// <summary>
        /// This method gets the type name for the objects in the ResourcePools group of objects
        /// </summary>
        string GetManagedObjectReferenceType();

        /// <summary>
        /// This method selects the specified properties on the ResourcePools group of objects
        /// </summary>
        /// <param name="propertySpecPath">The array of properties to select on the group of objects</param>
        string CollectSelectedMetricsFromAllResourcePools(string[] propertySpecPath);
    }
     }
