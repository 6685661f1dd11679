using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class for working with the DataCenter objects in the Inventory
    /// </summary>
    [ComVisible(true)]
    [Guid("087B52C0-581B-456b-8A72-3CEBC778517A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceDataCenters
    {
        /// <summary>
        /// This method gets the type name for the objects in the DataCenters group of objects
        /// </summary>
        string GetManagedObjectReferenceType();

        /// <summary>
        /// This method selects the specified properties on the DataCenters group of objects
        /// </summary>
        /// <param name="propertySpecPath">The array of properties to select on the group of objects</param>
        string CollectSelectedMetricsFromAllDataCenters(string[] propertySpecPath);
    }
     }
