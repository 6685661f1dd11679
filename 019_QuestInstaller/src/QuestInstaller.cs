/*
 * Finds an installed executable through a registry value under the local machine hive and starts
 * it with command-line switches built from a component name. GetFullPath joins the registered
 * folder with the executable name. CheckForUpdates and Install build argument strings and start
 * the process without waiting for it.
 */
using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

namespace Quest.Installer
{
    public class QuestInstaller
    {
        #region "Constants"
        private const string RegKey = @"Software\LorleFen\Quest Installer\Installations";
        private const string RegInstallFolderName = "Quest Installer Location";
        private const string ExeFileName = "QI.exe";
        #endregion "Constants"

        #region ctor
        public QuestInstaller()
        { }
        #endregion ctor

        #region helper methods
        public string GetInstallFolder()
        {
            string installFolder = "";

            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(RegKey);
            // If the key is absent, the folder stays empty, so GetFullPath yields just the bare
            // file name.
            if (registryKey != null)
            {
                installFolder = registryKey.GetValue(RegInstallFolderName).ToString();
            }

            return installFolder;
        }

        public string GetFullPath()
        {
            return Path.Combine(GetInstallFolder(), ExeFileName);
        }

        /// <summary>
        /// Strips every double quote, then wraps the result in quotes only if whitespace remains.
        /// For example, My Tool becomes "My Tool", while abc stays abc.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            string cleaned = value.Replace("\"", string.Empty);
            foreach (char ch in cleaned)
            {
                if (char.IsWhiteSpace(ch))
                {
                    return "\"" + cleaned + "\"";
                }
            }
            return cleaned;
        }
        #endregion helper methods

        #region public methods
        public void CheckForUpdates(string componentName)
        {
            string arguments = "/AUTOCHECKFORUPDATES";
            // An empty name passes the bare switch; otherwise the name is appended after a colon.
            if (componentName != "")
            {
                arguments += ":" + QuoteArgument(componentName);
            }
            Process.Start(GetFullPath(), arguments);
        }

        public void Install(string componentName)
        {
            // Always appends the colon and the name; AdapterMain only calls this with a non-empty
            // name.
            string arguments = "INSTALLONLY /AUTOCHECKFORUPDATES:" + QuoteArgument(componentName);
            Process.Start(GetFullPath(), arguments);
        }
        #endregion public methods
    }
}
