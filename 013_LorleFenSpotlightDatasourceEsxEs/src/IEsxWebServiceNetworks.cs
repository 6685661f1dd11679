using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for working with the Network objects in the Inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("3878F3BD-D310-4b09-B700-E1DF84E8F635")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceNetworks
    {
        /// <summary>
        /// This method gets the type name for the objects in the Networks group of objects
        /// </summary>
        string GetManagedObjectReferenceType();

        /// <summary>
        /// This method selects the specified properties on the Networks group of objects
        /// </summary>
        /// <param name="propertySpecPath">The array of properties to select on the group of objects</param>
        string CollectSelectedMetricsFromAllNetworks(string[] propertySpecPath);
    }
     }
