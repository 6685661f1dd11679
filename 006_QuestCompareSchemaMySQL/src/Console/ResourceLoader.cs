using System.Windows.Forms;
using System.Reflection;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.MySQL.Console
{
    /// <summary>
    /// Loads the strings from the resource file
    /// </summary>
    public class ResourceLoader:object
    {
        /// <summary>
        /// Created on the first call to GetResString and reused afterwards; the lazy check is not
        /// locked, so two threads calling first at the same time may each build a helper.
        /// </summary>
        private static ResourceHelper m_reshelper;
    
        /// <summary>
        /// Initializes a new instance of <see cref="ResourceLoader"/> class.
        /// </summary>
        private ResourceLoader( )
        {
        }

        /// <summary>
        /// Loads a string from the resources
        /// </summary>
        /// <param name="key">Key to the string to be loaded</param>
        /// <returns>A loaded string</returns>
        public static string GetResString(string key)
        {
            // The resource name must match the embedded resource's full manifest name in this
            // assembly, or every lookup fails.
            if (m_reshelper == null) m_reshelper = new ResourceHelper(Assembly.GetExecutingAssembly(), "Quest.Compare.Schema.MySQL.Wrapper.Resources.res.resources");
            return m_reshelper.GetResString(key);
        }
    }
}
