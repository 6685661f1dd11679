/*
 * Hands out client proxies to COM callers and applies host configuration. RegisterFactory looks up
 * a configuration interface on the given factory, reads the service folder and developer-mode
 * items, and stores them through the shared utilities. SetClientTraceFileProperties sets the
 * process-wide trace settings.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;


namespace LorleFen.Spotlight
{
    [ComVisible(true)]
    [Guid("9DEB65E5-FC54-4258-AB4F-770DFBBCA0C0")]
    [ComSourceInterfaces(typeof(Shared.IDorreNoClientFactory))]
    public class DorreNoClientFactory : Shared.IDorreNoClientFactory
    {
        /// <summary>
        /// Passed as the second argument to GetInterface; nothing in this class writes it, so it
        /// stays -1.
        /// </summary>
        private static int cidCurrent = -1;

        public Shared.IDorreNoClient CreateDorreNoClient()
        {
            return new DorreNoClientProxy();
        }

        public void RegisterFactory(SpotlightCommon.ISpotlightFactory factory)
        {
            try
            {
                //Get the configuration guid
                Attribute guidAttribute = Attribute.GetCustomAttribute(typeof(SpotlightCommon.ISpotlightConfiguration), typeof(GuidAttribute));
                // GuidAttribute.Value is the string form of the interface's GUID, so it is parsed
                // into a Guid that can be passed by ref to GetInterface.
                Guid configGuid = new Guid((guidAttribute as GuidAttribute).Value);

                SpotlightCommon.ISpotlightConfiguration spotlightConfiguration = factory.GetInterface(ref configGuid, cidCurrent) as SpotlightCommon.ISpotlightConfiguration;
                String configItemName = "DorreNo Service Assemblies Folder";
                // Registering returns the item's index, which is then used to read its value; the
                // same pattern repeats for developer mode.
                int index = spotlightConfiguration.RegisterConfigItem(configItemName);
                

                //Get the configuration information
                String path = (String)spotlightConfiguration.GetConfigItem(index);

                //REGISTER SERVICE PATH
                Shared.DorreNoUtilities.RegisterServicePath(Path.Combine(path, "DorreNoService.exe"));

                index = spotlightConfiguration.RegisterConfigItem("Developer mode");
                Boolean developerMode = Convert.ToBoolean(spotlightConfiguration.GetConfigItem(index));
                Shared.DorreNoUtilities.RegisterDeveloperMode(developerMode);

            }
            finally
            {
                // Runs even if a lookup or conversion throws, so the COM reference to the factory
                // is always released before this method returns.
                Marshal.ReleaseComObject(factory);
            }
        }


        public void SetClientTraceFileProperties(string traceFilePath, bool enabled)
        {
            // A null path keeps the current trace path, but the enabled flag is applied in every
            // case.
            if (traceFilePath  != null)
            {
                DorreNoTrace.DorreNoServiceTraceManager.TracePath = traceFilePath;
            }
            DorreNoTrace.DorreNoServiceTraceManager.TracingEnabled = enabled;
        }
    }
}
