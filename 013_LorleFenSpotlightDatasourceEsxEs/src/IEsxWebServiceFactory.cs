using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface object for working with the Factory class in the Esx WebService module
    /// </summary>
    [ComVisible(true)]
    [Guid("821FC2BF-A067-4539-B749-35A2703A20FE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebServiceFactory
    {
        /// <summary>
        /// This method creates an EsxWebService object and returns it
        /// </summary>
        /// <returns>The EsxWebService object as an IEsxWebService object</returns>
        IEsxWebService CreateEsxWebService();
     }
           
}
