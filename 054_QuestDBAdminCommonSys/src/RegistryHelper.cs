/*
 * Reads and writes the Windows registry through single path strings such as
 * "HKEY_CURRENT_USER\Software\App". Each public method that takes a path splits it into a root
 * name, which ConvertStringToRegistryKey maps to a Registry root key, and the remainder, which is
 * opened as a subkey of that root. ClearKey builds on GetSubKeyNames, GetValueNames, DeleteKey and
 * DeleteValue. Errors reach the caller as exceptions.
 */
using System;
using Microsoft.Win32;

namespace Quest.DBAdmin.Common.Sys
{
    /// <summary>
    ///   Summary description for registry.
    /// </summary>
    public class RegistryHelper
    {
        public RegistryHelper()
        {
        }

        /// <summary>
        /// Throws ApplicationException when the subkey is missing or holds no values. The value
        /// comes back in string form, e.g. a DWORD 5 is returned as "5".
        /// </summary>
        public static Object GetValue(string Key, string ValueName)
        {
            Object ret;
            //  retrieve value
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = regkey.OpenSubKey(subKey(Key));
            if (subkey == null)
                throw new ApplicationException("Wrong registry key '" + Key + "'");

            if (subkey.ValueCount == 0)
                throw new ApplicationException("Wrong value name '" + ValueName + "'");

            ret = subkey.GetValue(ValueName).ToString();
            subkey.Close();

            return ret;
        }

        /// <summary>
        /// The key must already exist unless CreateKey is true. In that case the key is created,
        /// then reopened writable before the value is written.
        /// </summary>
        public static void SetValue(string Key, string ValueName, Object Value, bool CreateKey)
        {
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = ConvertStringToRegistryKey(baseKey(Key)).OpenSubKey(subKey(Key), true);
            if (subkey == null)
            {
                if (CreateKey)
                {
                    regkey.CreateSubKey(subKey(Key));
                    regkey.Close();
                    subkey = ConvertStringToRegistryKey(baseKey(Key)).OpenSubKey(subKey(Key), true);
                }
            }
            subkey.SetValue(ValueName, Value);
            subkey.Close();
        }

        public static void SetValue(string Key, string ValueName, Object Value)
        {
            SetValue(Key, ValueName, Value, false);
        }

        /// <summary>
        /// CreateSubKey opens the key if it already exists and also creates any missing
        /// intermediate keys.
        /// </summary>
        public static void CreateKey(string Key)
        {
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = regkey.CreateSubKey(subKey(Key));
        }

        /// <summary>
        /// Without IsDeleteSubTree, DeleteSubKey throws if the key still has subkeys.
        /// </summary>
        public static void DeleteKey(string Key, bool IsDeleteSubTree)
        {
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            if (IsDeleteSubTree)
                regkey.DeleteSubKeyTree(subKey(Key));
            else
                regkey.DeleteSubKey(subKey(Key));
            regkey.Close();
        }

        /// <summary>
        /// Opens the key read-only, so only existence is tested, not write access.
        /// </summary>
        public static bool KeyExists(string Key)
        {
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = regkey.OpenSubKey(subKey(Key), false);
            if (subkey != null)
            {
                subkey.Close();
                return true;
            }
            return false;
        }

        public static void DeleteValue(string Key, string ValueName)
        {
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = regkey.OpenSubKey(subKey(Key), true);
            subkey.DeleteValue(ValueName);
            subkey.Close();
        }

        /// <summary>
        /// Empties the key but keeps it: each subkey tree is deleted first, then each value.
        /// </summary>
        public static void ClearKey(string Key)
        {
            string[] SubKeys = GetSubKeyNames(Key);

            foreach (string name in SubKeys)
                DeleteKey(Key + '\\' + name, true);

            string[] ValueNames = GetValueNames(Key);
            foreach (string name in ValueNames)
                DeleteValue(Key, name);
        }

        //Get subkey names
        public static string[] GetSubKeyNames(string Key)
        {
            // The key must exist, because a missing one leaves subkey null.
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = regkey.OpenSubKey(subKey(Key), false);
            string[] ret = subkey.GetSubKeyNames();
            subkey.Close();
            return ret;
        }

        //Get value names
        public static string[] GetValueNames(string Key)
        {
            RegistryKey regkey = ConvertStringToRegistryKey(baseKey(Key));
            RegistryKey subkey = regkey.OpenSubKey(subKey(Key), false);
            string[] ret = subkey.GetValueNames();
            subkey.Close();
            return ret;
        }

        /// <summary>
        /// Takes the text before the first backslash, e.g. "HKEY_USERS" from "HKEY_USERS\S\T". A
        /// path with no backslash makes Substring throw.
        /// </summary>
        private static string baseKey(string Key)
        {
            return Key.Trim().Substring(0, Key.IndexOf("\\"));
        }

        /// <summary>
        /// Takes everything after the root and its backslash, e.g. "S\T" from "HKEY_USERS\S\T".
        /// </summary>
        private static string subKey(string Key)
        {
            string BaseKey = Key.Trim().Substring(0, Key.IndexOf("\\"));
            return Key.Trim().Substring(BaseKey.Length + 1);
        }

        /// <summary>
        /// Matches root names ignoring case; any other name throws ApplicationException.
        /// </summary>
        private static RegistryKey ConvertStringToRegistryKey(string BaseKey)
        {
            RegistryKey resKey;
            switch (BaseKey.ToUpper())
            {
                case "HKEY_CLASSES_ROOT":
                    resKey = Registry.ClassesRoot;
                    break;
                case "HKEY_CURRENT_CONFIG":
                    resKey = Registry.CurrentConfig;
                    break;
                case "HKEY_CURRENT_USER":
                    resKey = Registry.CurrentUser;
                    break;
                case "HKEY_DYN_DATA":
                    resKey = Registry.DynData;
                    break;
                case "HKEY_LOCAL_MACHINE":
                    resKey = Registry.LocalMachine;
                    break;
                case "HKEY_PERFORMANCE_DATA":
                    resKey = Registry.PerformanceData;
                    break;
                case "HKEY_USERS":
                    resKey = Registry.Users;
                    break;
                default:
                    throw new ApplicationException("Wrong base registry key.");
            }
            return resKey;
        }
    }
}
