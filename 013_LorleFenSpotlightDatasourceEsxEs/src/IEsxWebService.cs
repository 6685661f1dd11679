using LorleFen.Shared.Common;
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    /// <summary>
    /// This is the interface class to the WebService object
    /// </summary>
    [ComVisible(true)]
    [Guid("56D5AF0B-5E5E-4adf-917D-A776BBE04878")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEsxWebService
    {
        /// <summary>
        /// This method tries to establish a connection to an Esx or Vcenter WebService
        /// </summary>
        /// <param name="EsxWebServiceUrl">URL of the ESX Web Service</param>
        /// <param name="EsxWebServiceLogonUserName">User name to use to login to the webserver</param>
        /// <param name="EsxWebServiceLogonUserPassword">Password of the user to login to the webserver</param>
        void Connect(string EsxWebServiceUrl, string EsxWebServiceLogonUserName, string EsxWebServiceLogonUserPassword);

        /// <summary>
        /// Indication of whether the user is currently connected to an Esx Web Service
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// The name used to connect through Login(...) to the ESX Webservice
        /// </summary>
        string EsxWebServiceLogonUserName { get; }

        /// <summary>
        /// The URL used to connect through Login(...) to the ESX Webservice
        /// </summary>
        string EsxWebServiceLogonURL { get; }
       

        /// <summary>
        /// This method closes the connection to an Esx or Vcenter WebService
        /// </summary>
        void Disconnect();
		
        /// <summary>
        /// This method enables or disables tracing.
        /// </summary>
        /// <param name="tracingEnabled">True to enable tracing, False to disable tracing</param>
        /// <param name="traceFileName">The filename to output. If non-blank, override any default path.</param>
        void SetTracing(bool tracingEnabled, string traceFileName);

        /// <summary>
        /// This method returns the current time stored by the domain of the inventory.
        /// </summary>
        /// <returns>The login time</returns>
        System.DateTime GetLoginTime();

        /// <summary>
        /// This method returns an IEsxWebServiceInventory object which provides access to the ESX Inventory
        /// </summary>
        IEsxWebServiceInventory Inventory { get; }

        /// <summary>
        /// This gives access to test helpers such as canned inventory XML, forced exceptions and
        /// trace messages.
        /// </summary>
        IEsxWebServiceTesting Testing { get; }
    }
}
