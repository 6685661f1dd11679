/*
 * Ties live caches to connection lifetime: when a connection closes, each registered LiveCache
 * whose path starts with that connection's location is disposed, unless another open connection
 * shares the location. Invalidation clears the data, drops the matching CacheManager entry and,
 * when asked, raises the Updated notification asynchronously through DoUpdated.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
  [Serializable]
  public class ConnectionLiveCache : LiveCache
  {
    internal static void ConnectionClosed(Db.Connection connection)
    {
      Dictionary<TrlReadOnlyParser, ILiveCache> liveCacheEntries = GetLiveCacheEntries();
      List<LiveCache> disposables = new List<LiveCache>();
      // get location before closing transaction since it is the closing of the transaction
      // does some statistics updates
      string location = connection.TypeTrl.Location;

      foreach (Db.Connection connection1 in Util.Global.Connections)
      {
        // Other connections are left so do not dispose.
        if (connection1 != connection && connection1.TypeTrl.Location == location) return;
      }
      lock (liveCacheEntries)
      {
        foreach (ILiveCache ilc in liveCacheEntries.Values)
        {
          LiveCache llc = ilc as LiveCache;
          if (llc != null && llc.TrlPath.StartsWith(location))
          {
            disposables.Add(llc);
          }
        }
      }
      // Disposal runs after the lock and the enumeration because Dispose removes entries from
      // liveCacheEntries, which would otherwise modify the dictionary while it is being
      // enumerated.
      foreach (LiveCache llc in disposables)
      {
        llc.Dispose();
      }
    }

    public ConnectionLiveCache(ITrl trl, object data)
      : base(trl, data)
    { }

    public override void InvalidateCache(bool update)
    {
      Data = null;
      ITrl trl = new BaseTrl(ListenPath);
      CacheManager.Instance.InvalidateCacheEntry(trl);

      if (update)
      {
        Update();
      }
    }

    public override void Update()
    {
      DoUpdated();
    }
  }
}
