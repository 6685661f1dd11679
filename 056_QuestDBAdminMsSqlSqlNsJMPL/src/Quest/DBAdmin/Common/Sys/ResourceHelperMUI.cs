/*
 * Wraps a ResourceManager over one assembly's resource root and hands out localized strings, icons
 * and images. Lookup failures come back as a marker string, an empty string or null instead of
 * exceptions. Each call without a culture resolves against the current UI culture, so text fetched
 * after a language change comes back in the new language.
 */
using System.Resources;

namespace Quest.DBAdmin.Common.Sys
{
    /// <summary>
    ///  Helper class for loading local resources when language was changed for running app.
    /// </summary>
    public class ResourceHelperMUI
    {
        ResourceManager m_res;

        // <param name="resourceRootName">Full name of resource root, e.g. DBAdmin.res.resources.</param>
        public ResourceHelperMUI(System.Reflection.Assembly assembly, string resourceRootName)
        {
            // ResourceManager expects the base name without the .resources suffix, so
            // "DBAdmin.res.resources" becomes "DBAdmin.res"; LastIndexOf cuts only the final
            // occurrence.
            if (resourceRootName.EndsWith(".resources"))
                resourceRootName = resourceRootName.Substring(0, resourceRootName.LastIndexOf(".resources"));

            m_res = new ResourceManager(resourceRootName, assembly);
            m_res.IgnoreCase = true;
        }

        /// <summary>
        /// A missing key, where GetString returns null, yields a marker text naming the key. A
        /// lookup that throws leaves the empty string. The result is never null.
        /// </summary>
        public string GetResString(string key)
        {
            string sOut = string.Empty;

            try
            {
                sOut = m_res.GetString(key);
            }
            catch
            { 
            }
            if (sOut == null)
                sOut = "!!! -- Variable '" + key + "' does not exist in the resource file -- !!!";

            return sOut;
        }

        /// <summary>
        /// Returns false only when GetString returns null for the key.
        /// </summary>
        public bool CheckResStringExists(string key)
        {
            string sOut = string.Empty;
            try
            {
                sOut = m_res.GetString(key);
            }
            catch
            {
            }
            if (sOut == null) return false; else return true;
        }

        /// <summary>
        /// Returns null when the key is missing, when the lookup throws, or when the stored object
        /// is not an Icon, so callers must check.
        /// </summary>
        public System.Drawing.Icon GetResIcon(string key)
        {
            System.Drawing.Icon sOut;
            try
            {
                sOut = m_res.GetObject(key) as System.Drawing.Icon;   //Handles !!! Object may be Null !!!
            }
            catch
            {
                sOut = null;
            }
            return sOut;
        }

        /// <summary>
        /// Same null rules as GetResIcon, for objects that are an Image.
        /// </summary>
        public System.Drawing.Image GetResImage(string key)
        {
            System.Drawing.Image sOut;
            try
            {
                sOut = m_res.GetObject(key) as System.Drawing.Image;   //Handles !!! Object may be Null !!!
            }
            catch
            {
                sOut = null;
            }
            return sOut;
        }
    }
}
