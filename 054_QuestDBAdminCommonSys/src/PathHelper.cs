/*
 * Resolves paths relative to the folder of an assembly and empties a folder found that way.
 * ClearDirectory calls Combine with a null assembly, so its path is taken relative to the entry
 * assembly's folder.
 */
using System.IO;
using System.Reflection;

namespace Quest.DBAdmin.Common.Sys
{
    /// <summary>
    ///   Summary description for PathHelper.
    /// </summary>
    public class PathHelper
    {
        public static string Combine(Assembly assembly, string sRelativePath)
        {
            string sResult = string.Empty;

            // With no assembly, the entry assembly is used. If that is null too, sResult stays
            // empty and Path.Combine returns sRelativePath unchanged.
            if (assembly == null)
            {
                Assembly asmblEntry = Assembly.GetEntryAssembly();
                if (asmblEntry != null)
                    sResult = Path.GetDirectoryName(asmblEntry.Location);
            }
            else
                sResult = Path.GetDirectoryName(assembly.Location);

            sResult = Path.Combine(sResult, sRelativePath);

            return sResult;
        }

        /// <remarks>
        ///   Example ClearDirectory("..\\History\\");
        /// </remarks>
        public static void ClearDirectory(string path)
        {
            // Deletes only the files directly in the folder, not subfolders. A file that cannot be
            // deleted is skipped, and any other error is swallowed.
            try
            {
                path = Combine(null, path);
                string[] afiles = Directory.GetFiles(path);
                for (int i = 0; i < afiles.Length; i++)
                {
                    try
                    {
                        File.Delete(Path.Combine(path, afiles[i]));
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
