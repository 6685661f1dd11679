using System.Resources;
using System.Windows.Forms;
using Quest.Windows.UI.Shared;


namespace Quest.JobManagement.UI.Plugin
{
    /// <summary>
    /// A utility class to retrieve images from resources
    /// </summary>
    class ResourceExtractor : Quest.Windows.UI.Shared.ResourceExtractor
    {
        /// <summary>
        /// Lets plugin code use the shared resource lookups under this namespace; all members are
        /// static and inherited.
        /// </summary>
        public ResourceExtractor() : base() {}
    }
}
