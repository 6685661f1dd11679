/*
 * Wraps a ResourceSet read from a named manifest resource stream of a given assembly and looks
 * values up by key. Every lookup ignores case and catches any exception. String lookups fall back
 * to a visible marker text, CheckResStringExists reports false for a missing key, and icon and
 * image lookups return null.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.Drawing;

namespace Quest.DataCompare.PL.Helpers
{
    public class ResourceHelper
    {
        System.Resources.ResourceSet m_resSet;

        public ResourceHelper(Assembly assembly, string resourceName)
        {
            // If the assembly has no resource with this name, GetManifestResourceStream returns
            // null and the ResourceSet constructor throws, so a wrong name fails here.
            m_resSet = new System.Resources.ResourceSet(
                                        assembly.GetManifestResourceStream(resourceName));
        }

        public string GetResString(string key)
        {
            string resStr = string.Empty;
            try
            {
                // If GetString throws, resStr keeps its empty default. An error therefore yields
                // an empty string, and only a key that is not found (null) gets the marker.
                resStr = m_resSet.GetString(key, true);
            }
            catch
            {
            }
            if (resStr == null)
                resStr = "!!! -- Variable '" + key + "' does not exist in the resource file -- !!!";
            return resStr;
        }
        public bool CheckResStringExists(string key)
        {
            string resStr = string.Empty;            
            try
            {
                resStr = m_resSet.GetString(key, true);
            }
            catch
            {
            }
            if (resStr == null)
                return false;
            else
                return true;
        }

        public Icon GetResIcon(string key)
        {
            Icon iResult = null;

            try
            {
                // The as cast gives null when the stored object is not an Icon, the same result as
                // a missing key.
                iResult = m_resSet.GetObject(key, true) as Icon;
            }
            catch
            {
                iResult = null;
            }

            return iResult;
        }

        public Image GetResImage(string key)
        {
            Image image = null;

            try
            {
                // The as cast gives null when the stored object is not an Image.
                image = m_resSet.GetObject(key, true) as Image;
            }
            catch
            {
                image = null;
            }

            return image;
        }
    }
}
