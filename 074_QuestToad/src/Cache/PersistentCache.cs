/*
 * Connects the shared persistent annotation cache using the directory and share options held in
 * CacheSettings. If that fails, it connects with the application data directory instead and saves
 * that directory back into the settings. If the fallback also fails, the user sees the error, the
 * Database – Cache options page opens, and the whole connection is attempted again.
 */
using System;
using System.Text;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Settings;

namespace Quest.Toad.Cache
{
    public static class PersistentCache
    {
        public static void Connect(string privateDirectory, string shareDirectory, bool excludeHiddenColumns)
        {
            try
            {
                Quest.PersistentCache.PersistentCache.Connect(CacheSettings.Instance.PersistentCacheDirectory,
                    CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
            }
            catch
            {
                try
                {
                    Quest.PersistentCache.PersistentCache.Connect(Global.ApplicationDataDirectory,
                        CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
                    // This is written only after the fallback connect succeeded, so the setting is
                    // switched only to a directory that just worked.
                    CacheSettings.Instance.PersistentCacheDirectory = Global.ApplicationDataDirectory;
                }
                catch (Exception ex)
                {
                    ConfirmationForm.Show(Global.GetString(typeof(PersistentCache), "Error Loading Object Annotation Cache"),
                        Global.GetString(typeof(PersistentCache), "Error Loading Object Annotation Cache: {0}\n\r\n\rClick OK to open the Database – Cache options dialog.", ex.Message));
                    SettingForm.ShowOptionsDialog("SettingCategory:300Database/SettingControl:900Cache");
                    // The retry reads CacheSettings again, so any change the user made in the
                    // options dialog is used on the next attempt.
                    Connect(privateDirectory, shareDirectory, excludeHiddenColumns);
                }
            }
        }
    }
}
