/*
 * Keeps the process-wide registry of Toad views. It holds a root folder under Templates\ToadViews
 * in the application data directory, populated lazily on first access to RootItem, and a
 * case-insensitive dictionary from name to view, guarded by a lock on the dictionary. ToadViews
 * and FindToadView first force the folder to load by touching RootItem inside Global.Invoke, so
 * that load comes before the dictionary is read. AddToadView keeps the first view stored under a
 * key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.VirtualViews
{
    public static class VirtualViewsContents
    {
        private static string saveLocation = @"Templates\ToadViews\";

        public static string SaveLocation
        {
            get 
            {
                return Path.Combine(Global.ApplicationDataDirectory, saveLocation);
            }
        }
        private static VirtualViewFolder rootFolder = new VirtualViewFolder("Toad Views", Path.Combine(Global.ApplicationDataDirectory, saveLocation));

        private static Dictionary<string, ToadView.ToadViewTrl> toadViewTrls = new Dictionary<string, ToadView.ToadViewTrl>(StringComparer.CurrentCultureIgnoreCase);

        internal static ToadView.ToadViewTrl[] ToadViews
        {
            get
            {
                if (!loaded)
                {
                    // The lambda reads RootItem only for the side effect of populating the folder;
                    // GetType just discards the value.
                    Action load = () => RootItem.GetType();
                    Global.Invoke(load);
                }
                lock (toadViewTrls)
                {
                    ToadView.ToadViewTrl[] result = new ToadView.ToadViewTrl[toadViewTrls.Count];
                    // A copy is returned so callers can enumerate it without holding the lock.
                    toadViewTrls.Values.CopyTo(result, 0);
                    return result;

                }
            }
        }

        internal static void RemoveToadView(string key)
        {
            lock (toadViewTrls)
            {
                // FindToadView takes the same lock again, which is allowed because a thread can
                // re-enter a lock it already holds.
                if (FindToadView(key) != null)
                    toadViewTrls.Remove(key);
            }
        }

        public static void AddToadView(ToadView.ToadViewTrl toadViewTrl, string key)
        {
            lock (toadViewTrls)
            {
                ToadView.ToadViewTrl existing;
                // An existing entry wins, so a second add under the same key, in any letter case,
                // is silently ignored.
                if (!toadViewTrls.TryGetValue(key, out existing))
                    toadViewTrls.Add(key, toadViewTrl);
            }
        }

        internal static ToadView.ToadViewTrl FindToadView(string name)
        {
           if (!loaded)
           {
               Action load = () => RootItem.GetType();
               Global.Invoke(load);
           }
           lock (toadViewTrls)
           {
               ToadView.ToadViewTrl m;
               if (toadViewTrls.TryGetValue(name, out m))
                   return m;
               else
                   return null;
           }
        }

        private static Dictionary<string, VirtualViewItem> folderLookup = new Dictionary<string, VirtualViewItem>();

        private static bool loaded = false;

        public static VirtualViewFolder RootItem
        {
            get
            {
                if (!loaded)
                {
                    rootFolder.PopulateFolder();
                    // loaded is set only after PopulateFolder returns, so if population throws,
                    // the next access tries again.
                    loaded = true;
                }
                return rootFolder;
            }
        }

        internal static void Refresh()
        {
            // The view dictionary is emptied first. loaded stays true, so RootItem returns the
            // existing folder and its own Refresh is called on it.
            toadViewTrls.Clear();
            RootItem.Refresh();
        }
    }
}
