/*
 * Serves named pictures from the assembly's embedded resource table as static Bitmap properties.
 * Every property asks the shared ResourceManager for the entry whose key equals the property's
 * name, passes the stored culture, and casts the result to Bitmap. The manager is built on the
 * first property read and kept for the life of the process, so later reads only do the lookup.
 */
namespace Quest.Toad.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The chart-type and visualization pictures of this plug-in (Properties/Resources.resx): blank placeholders.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Created on the first read of ResourceManager and then shared by every property below.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Never assigned here, so it stays null, and each lookup then uses the current thread's UI
        /// culture, falling back to the neutral resources.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // ReferenceEquals checks for null without going through any overloaded ==
                // operator.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the name of the embedded .resources data; if it
                    // doesn't, the first GetObject call throws MissingManifestResourceException
                    // instead of returning null.
                    resourceMan = new ResourceManager("Quest.Toad.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap Bubble
        {
            get
            {
                // When no culture has the key, GetObject returns null and the cast passes that
                // null on to the caller. An entry of any other type makes the cast throw
                // InvalidCastException.
                return (Bitmap)ResourceManager.GetObject("Bubble", resourceCulture);
            }
        }

        internal static Bitmap Pie
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Pie", resourceCulture);
            }
        }

        internal static Bitmap Spline
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Spline", resourceCulture);
            }
        }

        internal static Bitmap Point
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Point", resourceCulture);
            }
        }

        internal static Bitmap Spline_Area_Stack
        {
            get
            {
                // The key string and the property name are identical here and in each property
                // below, so renaming a resource entry means changing both.
                return (Bitmap)ResourceManager.GetObject("Spline_Area_Stack", resourceCulture);
            }
        }

        internal static Bitmap Spline_Area
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Spline_Area", resourceCulture);
            }
        }

        internal static Bitmap Area_Stacked
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Area_Stacked", resourceCulture);
            }
        }

        internal static Bitmap Area
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Area", resourceCulture);
            }
        }

        internal static Bitmap Range
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Range", resourceCulture);
            }
        }

        /// <summary>
        /// Keys are matched case-sensitively by default, so the lower-case "stacked" must stay as
        /// the entry is spelled.
        /// </summary>
        internal static Bitmap Full_Bar_stacked
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Full_Bar_stacked", resourceCulture);
            }
        }

        internal static Bitmap Bar_stacked
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Bar_stacked", resourceCulture);
            }
        }

        internal static Bitmap Bar
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Bar", resourceCulture);
            }
        }

        /// <summary>
        /// Like "Full_Bar_stacked", this key mixes case and must match the entry's spelling
        /// exactly.
        /// </summary>
        internal static Bitmap gold_star
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("gold_star", resourceCulture);
            }
        }

        internal static Bitmap Swift_Plot
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Swift_Plot", resourceCulture);
            }
        }

        internal static Bitmap Pivot_Grid
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Pivot_Grid", resourceCulture);
            }
        }

        internal static Bitmap CloseTag
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("CloseTag", resourceCulture);
            }
        }

        internal static Bitmap Reject
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Reject", resourceCulture);
            }
        }

        internal static Bitmap FindReplace
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("FindReplace", resourceCulture);
            }
        }

        internal static Bitmap Filter
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Filter", resourceCulture);
            }
        }

        internal static Bitmap AddColumn
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("AddColumn", resourceCulture);
            }
        }

        internal static Bitmap Group
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Group", resourceCulture);
            }
        }

        internal static Bitmap Duplicates
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Duplicates", resourceCulture);
            }
        }

        /// <summary>
        /// Holds no fallback logic of its own: it is an ordinary entry looked up under the key
        /// "Unknown".
        /// </summary>
        internal static Bitmap Unknown
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Unknown", resourceCulture);
            }
        }
    }
}
