/*
 * Reads strings, icons and images from one embedded .resources stream of an assembly, loaded into
 * a ResourceSet once by the constructor. Lookups ignore case. A missing entry gives a placeholder
 * string, false or null instead of an exception.
 */
using System.Reflection;
using System.Resources;
using System;
using System.Drawing;

namespace Quest.DBAdmin.Common.Sys
{
  /// <summary>
  /// Summary description for Resource.
  /// </summary>
  public class ResourceHelper
  {
    private ResourceSet m_resSet;

    /// <summary>
    /// resourceName must be the full manifest resource name inside the assembly.
    /// </summary>
    public ResourceHelper(Assembly assembly, String resourceName)
    {
      m_resSet = new System.Resources.ResourceSet(assembly.GetManifestResourceStream(resourceName));
    }

    public string GetResString(string key)
    {
      string result = string.Empty;
      try
      {
        // A missing key returns null and gets the placeholder below. A non-string entry throws,
        // which leaves the result as the empty string.
        result = m_resSet.GetString(key, true);
      }
      catch
      { }
      if (result == null)
        result = "!!! -- Variable '" + key + "' does not exist in the resource file -- !!!";

      return result;
    }

    /// <summary>
    /// Checks is resources exists
    /// </summary>
    /// <param name="key">Resource name</param>
    public bool CheckResStringExists(string key)
    {
      string result = string.Empty;
      try
      {
        result = m_resSet.GetString(key, true);
      }
      catch
      { }
      // Only a null lookup result counts as missing.
      if (result == null)
        return false;

      return true;
    }

    public Icon GetResIcon(string key)
    {
      Icon _res_ico = null;
      // Returns null when the key is missing or the object is not an Icon.
      try { _res_ico = m_resSet.GetObject(key, true) as Icon; }
      catch { _res_ico = null;}
      return _res_ico;
    }

    public Image GetResImage(string key)
    {
      Image _res_image = null;
      try { _res_image = m_resSet.GetObject(key, true) as Image; }
      catch { _res_image = null; }
      return _res_image;
    }
  }
}
