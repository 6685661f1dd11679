using System.Resources;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace Quest.Windows.UI.Shared
{
    /// <summary>
    /// A utility class to retrieve images from resources
    /// </summary>
    internal class ResourceExtractor
    {

        /// <summary>
        /// the assembly that holds the resources
        /// </summary>
        private static System.Reflection.Assembly m_Assembly;

        /// <summary>
        /// The assembly is stored in a static field, so each new instance replaces the source for
        /// every caller; it has no effect once the resource set has been loaded.
        /// </summary>
        public ResourceExtractor(Assembly _Assembly)
	    {
            m_Assembly = _Assembly;
	    }

        /// <summary>
        /// Leaves the assembly unset, so Init falls back to the executing assembly on first use.
        /// </summary>
        public ResourceExtractor()
        {
        }

        /// <summary>
        /// a resource set that will return objects from the resources
        /// </summary>
        private static ResourceSet m_resSet;

        /// <summary>
        /// a stream of the resources
        /// </summary>
        private static Stream m_stream;

        /// <summary>
        /// retrieves an image from a resource
        /// </summary>
        /// <param name="_sResourceName">name of image in resource</param>
        /// <returns>Image</returns>
        public static Image GetImageFromResources( string _sResourceName )
        {
            // Returns null when the resources cannot be loaded or when the named entry is missing
            // or is not an Image.
            Image image = null;
            if ( Init() ) image = m_resSet.GetObject( _sResourceName ) as Image;
            return image;
        }

        /// <summary>
        /// retrieves an icon from a resource
        /// </summary>
        /// <param name="_sResourceName">name of icon in resource</param>
        /// <returns>Icon</returns>
        public static Icon GetIconFromResources(string _sResourceName)
        {
            // Returns null when the resources cannot be loaded or when the named entry is missing
            // or is not an Icon.
            Icon icon = null;
            if (Init()) icon = m_resSet.GetObject(_sResourceName) as Icon;
            return icon;
        }
        /// <summary>
        /// method to initiate stream and resource set objects so that they are reused
        /// </summary>
        protected static bool Init()
        {
            // The resource set is loaded once and then shared by all callers, so later changes to
            // the assembly are ignored.
            if (m_resSet != null) return true;
            if (m_Assembly == null)
            {
                m_Assembly = System.Reflection.Assembly.GetExecutingAssembly();
            }
            // The manifest name is built from the assembly's simple name, for example
            // "MyPlugin.Resources.Resource.resources".
            string sAssemblyName = m_Assembly.GetName().Name + ".Resources.Resource.resources";
            if (m_stream == null)
                m_stream = m_Assembly.GetManifestResourceStream(sAssemblyName);
            // If the manifest stream is missing, no set is built and every lookup returns null;
            // the lookup is tried again on the next call.
            if (m_resSet == null && m_stream != null)
                m_resSet = new ResourceSet(m_stream);

            return (m_resSet != null);
        }

        /// <summary>
        /// retrieves a string from a resource
        /// </summary>
        /// <param name="_sResourceName">name of string in resource</param>
        /// <returns>string</returns>
        public static string GetStringFromResources( string _sResourceName )
        {
            // Returns null when the entry is missing or is not a string.
            string resString = null;
            if ( Init() ) resString = m_resSet.GetObject( _sResourceName ) as string;
            return resString;
        }

    }
}
