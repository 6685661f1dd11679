/*
 * Adds a second, filtered data slot and a small per-filter count cache on top of
 * DBObjectLiveCache. Built with filtered set, the data goes into the filtered slot and the base
 * data stays null. CachedCount and CacheCount share an array keyed by FilterInfo, where a null or
 * Unfiltered filter maps to the single entry whose Info is null. InvalidateCache clears both the
 * filtered data and the counts before the base invalidation runs.
 */
using System;
using Quest.Toad.Filter;

namespace Quest.Toad.Cache
{
  [Serializable]
  public class FilterLiveCache : DBObjectLiveCache, IFilterLiveCache
  {
    private class CountCache
    {
      public FilterInfo Info;
      public int Count;
    }

    private object filteredData;
    [NonSerialized]
    private CountCache[] countCache;
    [NonSerialized]
    private object syncRoot;
    [NonSerialized]
    private ProcessingEnum filteredProcessing;

    public FilterLiveCache(Trl.ITrl trl, object data)
      : base(trl, data)
    { }

    public FilterLiveCache(Trl.ITrl trl, bool filtered, object data)
      : base (trl, filtered ? null : data)
    {
      filteredData = filtered ? data : null;
    }

    public override void Dispose()
    {
      FilteredData = null;
      base.Dispose();
    }

    public ProcessingEnum FilteredProcessing
    {
      get { return filteredProcessing; }
      set { filteredProcessing = value; }
    }

    public object FilteredData
    {
      get { return filteredData; }
      set {
        filteredData = value;
      }
    }

    object IFilterLiveCache.SyncRoot
    {
      get {
        // Created on first access; since the field is not serialized it is also null after
        // deserialization, and this path covers that case too.
        if (syncRoot == null)
          syncRoot = new object();
        return syncRoot;
      }
    }

    public int? CachedCount(FilterInfo info)
    {
      if (countCache != null)
      {
        foreach (CountCache cc in countCache)
        {
          if (info == null || info.Unfiltered)
          {
            if (cc.Info == null)
              return cc.Count;
          }
          else if (cc.Info != null && cc.Info.Equals(info))
          {
            return cc.Count;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// An Unfiltered filter is normalised to null first, so it updates the same entry that
    /// CachedCount reads for null or Unfiltered lookups.
    /// </summary>
    public void CacheCount(FilterInfo info, int value)
    {
      if (info != null && info.Unfiltered)
      {
        info = null;
      }
      if (countCache != null)
      {
        foreach (CountCache cc in countCache)
        {
          if (info == null)
          {
            if (cc.Info == null)
            {
              cc.Count = value;
              return;
            }
          }
          else if (info != null && cc.Info != null && cc.Info.Equals(info))
          {
            cc.Count = value;
            return;
          }
        }
      }
      {
        // No matching entry was found, so the array grows by one with the new entry last; for
        // example, two cached filters plus a new third give a three-element array.
        CountCache[] newcc;
        if (countCache != null)
        {
          newcc = new CountCache[countCache.Length + 1];
          countCache.CopyTo(newcc, 0);
        }
        else
        {
          newcc = new CountCache[1];
        }
        newcc[newcc.Length - 1] = new CountCache { Count = value, Info = info };
        countCache = newcc;
      }
    }

    public override void InvalidateCache(bool update)
    {
      filteredData = null;
      countCache = null;
      base.InvalidateCache(update);
    }
  }
}
