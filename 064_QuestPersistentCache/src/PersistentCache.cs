/*
 * Static front end to a cache held in one lazily created DataEngine. Every public method reads
 * Instance, which builds the object and its engine on first use, and then passes the call straight
 * to that engine. Connect is the only method here that sets the engine's private directory, share
 * directory and hidden-column flag. Dispose clears the shared reference, so the next call starts
 * with a fresh engine that has none of those settings. Entries are addressed by a string id
 * together with a DimensionTypes value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Quest.PersistentCache
{
  public sealed class PersistentCache : IDisposable
  {
    // Singleton
    private DataEngine dataEngine;
    private bool started = false;
    /// <summary>
    /// Null until Instance is first read, and null again after Dispose.
    /// </summary>
    private static PersistentCache instance = null;
    private PersistentCache()
    {
      InitializeDataEngine();
    }

    /// <summary>
    /// Creates the instance on the first read; later reads return the same object until Dispose
    /// clears it.
    /// </summary>
    public static PersistentCache Instance
    {
      get
      {
        if (instance == null) {instance = new PersistentCache();}
        return instance;
      }
    }

    public void Dispose()
    {
      // Only the static reference is dropped. The next Instance read constructs a new object and
      // engine, so settings from an earlier Connect are lost.
      instance = null;
    }

    private void InitializeDataEngine()
    {
      dataEngine = new Quest.PersistentCache.DataEngine();
    }
    /// <summary>
    /// Settings go to whichever instance exists at this moment, so a later Dispose discards them.
    /// </summary>
    public static void Connect(string privateDirectory, string shareDirectory, bool excludeHiddenColumns)
    {
      PersistentCache pc = PersistentCache.Instance;
      pc.dataEngine.CacheDirectory = privateDirectory;
      pc.dataEngine.CacheShare = shareDirectory;
      // The value passed as excludeHiddenColumns is stored unchanged in ShareHiddenColumns.
      pc.dataEngine.ShareHiddenColumns = excludeHiddenColumns;
      pc.started = true;
    }
    public static void Move(string destFileName)
    {
      PersistentCache pc = PersistentCache.Instance;
      pc.dataEngine.Move(destFileName);
    }
    public static bool Exists()
    {
      PersistentCache pc = Instance;
      return pc.dataEngine.Exists();
    }
    private void CheckPersistentCacheStarted()
    {
      PersistentCache pc = Instance;
    }
    public static void BeginLoad()
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine.BeginLoad();
    }
    public static void EndLoad()
    {
      PersistentCache pc = PersistentCache.Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine.EndLoad();
    }
    public static bool Contains(DimensionTypes type)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      return pc.dataEngine.Contains(type);
    }
    public static bool Contains(string id, DimensionTypes type)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      return pc.dataEngine.Contains(id, type);
    }
    public static Dictionary<string, string> Select(string id, DimensionTypes type)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      return pc.dataEngine.Select(id, type);
    }
    /// <summary>
    /// Reads through the engine indexer with the same id and type key that InsertUpdate writes
    /// through.
    /// </summary>
    public static string GetValue(string id, DimensionTypes type)
    {
      PersistentCache pc = PersistentCache.Instance;
      pc.CheckPersistentCacheStarted();
      return pc.dataEngine[id, type];
    }
    public static void Insert(string id, DimensionTypes type, string value)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine.Insert(id, type, value);
    }
    public static void Update(string id, DimensionTypes type, string value)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine.Update(id, type, value);
    }
    public static void Delete(string id, DimensionTypes type)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine.Delete(id, type);
    }
    /// <summary>
    /// Unlike Insert and Update, this writes through the engine indexer.
    /// </summary>
    public static void InsertUpdate(string id, DimensionTypes type, string value)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine[id, type] = value;
    }
    /// <summary>
    /// Reads through GetSharedValue rather than through the indexer that GetValue uses.
    /// </summary>
    public static string RefreshSharedValue(string id, DimensionTypes type)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      return pc.dataEngine.GetSharedValue(id, type);
    }
    /// <summary>
    /// Uses the share directory and flag given in this call, not the ones stored by Connect.
    /// </summary>
    public static void UploadToSharedDatabase(string shareDirectory, bool excludeHiddenColumns)
    {
      PersistentCache pc = Instance;
      pc.CheckPersistentCacheStarted();
      pc.dataEngine.UploadToSharedDatabase(shareDirectory, excludeHiddenColumns);
    }
  }

  /// <summary>
  /// The numbers are set explicitly. Unknown is 0, which is the default for a field of this type
  /// that was never assigned.
  /// </summary>
  public enum DimensionTypes
  {
    Unknown = 0,
    Notes = 1,
    HiddenColumns = 2,
    LookupTableValues = 3,
    Relations = 4,
    CustomDateRange = 5,
    QueryBuilderNotes = 6,
    PERSIST = 7,
    Calendar = 8,
    RangeCache = 9,
    Miscellaneous = 10,
    Favorites = 11,
    State = 12
  }
}
