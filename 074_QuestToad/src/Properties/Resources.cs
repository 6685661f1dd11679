/*
 * Exposes the images embedded with the assembly as typed static properties, each fetched by name
 * through one shared ResourceManager that is created on first use.
 */
namespace Quest.Toad.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The core's images (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Created lazily by the ResourceManager getter, and every image property reads through it.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Left null here, so each lookup uses the current thread's UI culture and its fallback
        /// chain.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resources' namespace-qualified name,
                    // or lookups fail with MissingManifestResourceException.
                    resourceMan = new ResourceManager("Quest.Toad.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap CloseTag
        {
            get
            {
                // The key must match the resource name exactly: a missing key yields null, and an
                // object of another type under it makes the cast throw InvalidCastException.
                return (Bitmap)ResourceManager.GetObject("CloseTag", resourceCulture);
            }
        }

        internal static Bitmap Info48x48
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Info48x48", resourceCulture);
            }
        }

        internal static Bitmap ProjectLucyWorkflow
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ProjectLucyWorkflow", resourceCulture);
            }
        }

        internal static Bitmap QueryBuilderStartup
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("QueryBuilderStartup", resourceCulture);
            }
        }

        internal static Bitmap ToadWizardLeftSide
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ToadWizardLeftSide", resourceCulture);
            }
        }

        internal static Bitmap toad_wizard_interior
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("toad_wizard_interior", resourceCulture);
            }
        }

        internal static Bitmap tip32x32
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("tip32x32", resourceCulture);
            }
        }
    }
}
