/*
 * Loads the export strings from the assembly's embedded resources. The manager is made on first
 * use and then reused, and each property looks up the string with its own name.
 */
using System.Resources;

namespace Quest.JobManagement.UI.Properties
{
    /// <summary>
    /// Strings of the job list's export.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Quest.JobManagement.UI.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string strExportGrid
        {
            // GetString returns null when the resources hold no string of that name.
            get { return ResourceManager.GetString("strExportGrid"); }
        }

        internal static string strExportGridFilterString
        {
            get { return ResourceManager.GetString("strExportGridFilterString"); }
        }
    }
}
