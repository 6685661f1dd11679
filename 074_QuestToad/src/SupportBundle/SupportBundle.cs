/*
 * Builds plain-text dumps of registry trees and opens the support bundle form for an exception.
 * GetRegistryInfo walks a key recursively through PrintRegTree, which writes each key name and its
 * values. For keys ending in InprocServer32, it also writes the version details of the file named
 * by the default value, using PrintFileInfo. Security and access exceptions thrown during the walk
 * are returned as the message text in place of the dump.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;

using Microsoft.Win32;

namespace Quest.Toad.SupportBundle
{
    public sealed class SupportBundle
    {
        public const string StarBar = "********************************************************************************";

        public static string GetRegistryInfo(RegistryKey key)
        {            
            StringBuilder reg = new StringBuilder();

            try
            {
                if (key == null)
                {
                    return "registry key not found.";
                }

                PrintRegTree(reg, key, 0);

                return reg.ToString();
            }
            catch (System.Security.SecurityException ex)
            {
                return ex.Message;
            }
            catch (UnauthorizedAccessException ex2)
            {
                return ex2.Message;
            }
        }

        public static void PrintRegTree(StringBuilder reg, RegistryKey key, int depth)
        {            
            StringBuilder indent = new StringBuilder();

            for (int i = 0; i < depth; i++)
            {
                indent.Append("   ");
            }

            reg.AppendLine(indent.ToString() + key.Name);

            string[] values = key.GetValueNames();

            foreach (string value in values)
            {
                // Each value line sits one indent level deeper than its key and is written as the
                // name, "=", a tab and the value's string form.
                reg.AppendLine(indent.ToString() + "   " + value + "=\t" + key.GetValue(value).ToString());
            }

            // The suffix match is case-insensitive, and the default value of such a key is treated
            // as a file path whose version info is appended.
            if (key.Name.ToLower().EndsWith("inprocserver32"))
            {
                PrintFileInfo(reg, Convert.ToString(key.GetValue(string.Empty)), indent.ToString());
            }

            if (key.SubKeyCount > 0)
            {
                string[] names = key.GetSubKeyNames();

                foreach (string name in names)
                {
                    // Each subkey recurses at depth + 1, so a key two levels below the starting
                    // key is indented six spaces.
                    RegistryKey subKey = key.OpenSubKey(name);

                    PrintRegTree(reg, subKey, depth + 1);
                }
            }
        }        

        public static void PrintFileInfo(StringBuilder reg, string path, string indent)
        {
            if (path == null || path.Length == 0)
            {
                return;
            }

            try
            {
                FileInfo file = new FileInfo(path);

                if (file.Exists)
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);

                    // Only the last call ends the line, so version, internal name and company come
                    // out on one line inside parentheses.
                    reg.Append(indent + "   ( FileVersion:" + info.FileVersion);

                    reg.Append(indent + "    InternalName:" + info.InternalName);

                    reg.AppendLine(indent + "   CompanyName:" + info.CompanyName + " )");
                }
                else
                {
                    reg.AppendLine(indent + "   File Does Not Exists: " + path);
                }
            }
            catch (Exception ex)
            {
                // Line breaks in the message are replaced with spaces so the error stays on a
                // single line of the dump.
                reg.AppendLine("Exception getting File Information for " + path + "  " + ex.Message.Replace("\r\n", " "));
            }
        }

        public static void Show(Exception exception)
        {
            OpenSupportBundle(exception);
        }

        static void OpenSupportBundle(Exception exception)
        {
            ToadSupportBundleForm.SupportBundle(exception);
        }
    }
}
