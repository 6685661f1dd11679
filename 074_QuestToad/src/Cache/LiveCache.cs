/*
 * Keeps a process-wide table of live caches keyed by read-only path parser, with reference
 * counting, per-instance monitor locking and coalesced update notifications. A cache registers
 * itself in Initialize, replacing and disposing any earlier entry for the same path. Subscribing
 * to Updated adds a reference, and removing the last handler drops it, at which point the cache is
 * disposed or handed to CacheManager. DoUpdated runs handlers inline or through
 * Global.BeginInvoke; a nested update on the thread that needs no marshalling is queued and
 * replayed by a one-shot 100 ms timer. Locks are taken as instance syncRoot first, then
 * liveCacheEntries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Cache
{
  [Serializable]
  public abstract class LiveCache : ILiveCache, IDisposableExt, IDisposable
  {
    private readonly TrlReadOnlyParser trlParser;
    private object data;
    [NonSerialized]
    private EventHandler internalUpdated;
    [NonSerialized]
    private TrlCollection trlList;
    [NonSerialized]
    private bool invalidating;
    [NonSerialized]
    private ProcessingEnum processing;
    [NonSerialized]
    private bool dontSaveUnpinned;

    /// <summary>
    /// Count of references from Updated subscriptions and AddReference calls; Pinned is true while
    /// it is above zero, and it changes only under both syncRoot and liveCacheEntries.
    /// </summary>
    [NonSerialized]
    private int references;
    /// <summary>
    /// Set while handlers run on the thread that needs no marshalling, so an update raised from
    /// inside a handler is queued instead of running inline.
    /// </summary>
    [NonSerialized]
    private static bool currentlyUpdating;
    [NonSerialized]
    private static System.Threading.Timer invokeLater;

    public abstract void Update();

    public abstract void InvalidateCache(bool update);

    [NonSerialized]
    private bool updatePending;
    [NonSerialized]
    readonly private object syncRoot = new object();
    [NonSerialized]
    private bool isDisposed;

    /// <summary>
    /// Are we currently updating cache?
    /// </summary>
    internal static bool CurrentlyUpdating
    {
      get { return currentlyUpdating; }
    }

    private delegate void UpdateProxyDelegate(object sender, EventHandler handlers);

    /// <summary>
    /// When no marshalling is needed and another update is running, the handlers are stored in
    /// pendingUpdates, replacing any earlier chain for this cache, and the timer is started if
    /// absent. The finally clears the flag only on that same thread.
    /// </summary>
    private void UpdatedProxy(object sender, EventHandler handlers)
    {
      if (!Global.InvokeRequired)
      {
        if (currentlyUpdating)
        {
          lock (pendingUpdates)
          {
            pendingUpdates[this] = handlers;
            if (invokeLater == null)
              invokeLater = new Timer(InvokeLater, null, 100, -1);
          }
          return;
        }
        else
        {
          currentlyUpdating = true;
        }
      }

      try
      {
        // Cleared before the handlers run so that a DoUpdated called from a handler can queue
        // another notification instead of being dropped.
        lock (syncRoot)
          updatePending = false;
        if (handlers != null)
        {
          ITrl trl = Trl;
          if (trl != null)
          {
            if (Global.InvokeRequired)
            {
              Global.Invoke(handlers, trl, null);
            }
            else
            {
              handlers(trl, null);
            }
          }
        }
      }
      finally
      {
        if (!Global.InvokeRequired)
        {
          currentlyUpdating = false;
        }
      }
    }

    /// <summary>
    /// Timer callback: snapshots and clears the pending map and stops the timer, then marshals each
    /// stored chain through Global.Invoke. Afterwards the timer is disposed and recreated only if
    /// new updates were queued meanwhile.
    /// </summary>
    private static void InvokeLater(object state)
    {
      try
      {
        Dictionary<LiveCache, EventHandler> pendings;
        lock (pendingUpdates)
        {
          pendings = new Dictionary<LiveCache, EventHandler>(pendingUpdates);
          pendingUpdates.Clear();
          invokeLater.Change(-1, -1);
        }

        foreach (KeyValuePair<LiveCache, EventHandler> entry in pendings)
        {
          try
          {
            // A cache whose reference count is zero has no subscribers left, so its update is
            // skipped and its pending flag reset; the locks follow the syncRoot-then-table order.
            lock (entry.Key.syncRoot)
              lock (liveCacheEntries)
                if (entry.Key.references == 0)
                {
                  entry.Key.updatePending = false;
                  continue;
                }
            // It is not safe to unsubscribe handlers
            // - it may still break while handlers are being executed 
            // - handler is being detached when CM becomes visible or invisible 
            KeyValuePair<LiveCache, EventHandler> current = entry;
            Action action = delegate
              {
                current.Key.UpdatedProxy(current.Key, current.Value);
              };
            Global.Invoke(action);
          }
          catch (Exception ex)
          {
            // A failure for one cache is reported and the loop goes on with the remaining entries.
            NotificationManager.Exception(entry.Key, ex);
          }
        }

        lock (pendingUpdates)
        {
          invokeLater.Dispose();
          invokeLater = null;
          if (pendingUpdates.Count > 0)
            invokeLater = new Timer(InvokeLater, null, 100, -1);
        }
      }
      catch (Exception ex)
      {
        NotificationManager.Exception(state, ex);
      }
    }

    /// <summary>
    /// Registry with at most one live cache per path; its monitor also guards the reference counts.
    /// </summary>
    [NonSerialized]
    private static readonly Dictionary<TrlReadOnlyParser, ILiveCache> liveCacheEntries =
      new Dictionary<TrlReadOnlyParser, ILiveCache>();
    /// <summary>
    /// Deferred handler chains per cache, drained by InvokeLater; its monitor also guards creation
    /// and disposal of the invokeLater timer.
    /// </summary>
    [NonSerialized]
    private static readonly Dictionary<LiveCache, EventHandler> pendingUpdates = new Dictionary<LiveCache, EventHandler>();

    protected internal static Dictionary<TrlReadOnlyParser, ILiveCache> GetLiveCacheEntries()
    {
      return liveCacheEntries;
    }

    public static ILiveCache FindAndLockCache(ITrl trl)
    {
      return FindAndLockCache(trl.Parser.AsReadOnly());
    }

    public static ILiveCache FindAndLockCache(string location)
    {
      return FindAndLockCache(new TrlReadOnlyParser(location));
    }

    void ILiveCache.AddReference()
    {
      lock (syncRoot)
      {
        lock (liveCacheEntries)
          references++;
      }
    }

    /// <summary>
    /// At zero or below, the cache is disposed when caching is disabled, unpinned saving is off or
    /// it holds no data; otherwise it goes to CacheManager after the table lock is released but
    /// still under syncRoot.
    /// </summary>
    void ILiveCache.RemoveReference()
    {
      bool doCacheObject = false;
      lock (syncRoot)
      {
        lock (liveCacheEntries)
        {
          references--;
          if (references <= 0)
          {
            if (CacheSettings.Instance.DisableCaching || dontSaveUnpinned || !HasData)
            {
              Dispose();
            }
            else
            {
              doCacheObject = true;
            }
          }
        }
        if (doCacheObject)
        {
          CacheManager.Instance.CacheObject(new BaseTrl(trlParser), this);
        }
      }
    }

    public bool TryLock()
    {
      return Monitor.TryEnter(syncRoot);
    }

    public void Lock()
    {
      Monitor.Enter(syncRoot);
    }

    public void Release()
    {
      Monitor.Exit(syncRoot);
    }

    /// <summary>
    /// Lock and find cache by location. If cache is not found or not pinned return null.
    /// </summary>
    /// <returns>found and pinned cache, locked and addreffed or null</returns>
    public static ILiveCache FindAndLockCache(TrlReadOnlyParser parser)
    {
      // The fast path only tries the instance lock while holding the table. Otherwise the instance
      // lock is taken first and the table lock polled every 50 ms, releasing the instance lock
      // between attempts, so neither lock is waited on while the other is held out of order.
      ILiveCache liveCache;
      lock (liveCacheEntries)
      {
        if (liveCacheEntries.TryGetValue(parser, out liveCache))
        {
          if (liveCache != null && liveCache.TryLock())
          {
            return liveCache;
          }
        }
      }
      if (liveCache != null)
      {
        liveCache.Lock();
        while (!Monitor.TryEnter(liveCacheEntries))
        {
          liveCache.Release();
          Thread.Sleep(50);
          liveCache.Lock();
        }

        try
        {
          // The entry may have been removed or replaced while waiting, so it is checked again and
          // null returned in that case.
          if (!liveCacheEntries.ContainsKey(parser) || liveCacheEntries[parser] != liveCache)
          {
            liveCache.Release();
            return null;
          }
        }
        finally
        {
          Monitor.Exit(liveCacheEntries);
        }
      }
      return liveCache;
    }

    /// <summary>
    /// Invalidating guards against reentry: a call made while the same cache is already
    /// invalidating returns without doing anything. The flag is cleared in finally, even if the
    /// override throws.
    /// </summary>
    public static void InvalidateCache(ILiveCache cache, bool update)
    {
      if (!cache.Invalidating)
      {
        cache.Lock();
        cache.Invalidating = true;

        try
        {
          cache.InvalidateCache(update);
        }
        finally
        {
          cache.Invalidating = false;
          cache.Release();
        }
      }
    }

    public static void InvalidateCache(string location, bool update)
    {
      InvalidateCache(new TrlReadOnlyParser(location), update);
    }

    /// <summary>
    /// A path with no live entry still has its CacheManager entry invalidated, so stored data is
    /// dropped even when nothing is registered in memory.
    /// </summary>
    public static void InvalidateCache(TrlReadOnlyParser parser, bool update)
    {
      ILiveCache cache;
      lock (liveCacheEntries)
      {
        liveCacheEntries.TryGetValue(parser, out cache);
      }
      if (cache != null)
      {
        InvalidateCache(cache, update);
      }
      else
      {
        BaseTrl trl = new BaseTrl(parser);
        CacheManager.Instance.InvalidateCacheEntry(trl);
      }
    }

    public static void InvalidateCache(ITrl trl)
    {
      InvalidateCache(trl.Location, true);
    }

    /// <summary>
    /// Registration is skipped when the scheme needs a connection and the trl has none; the cache
    /// then enters the table and receives notifications only once Initialize is called.
    /// </summary>
    public LiveCache(ITrl trl, object data)
    {
      this.data = data;
      trlParser = trl.Parser.AsReadOnly();
      // Assumption: Connection is not closed at this moment
      if (!TrlScheme.SchemeHandler(trlParser.Scheme).NeedConnection || trl.Connection != null)
        Initialize();
    }

    /// <summary>
    /// The table entry is removed only if it still points at this instance, because Initialize may
    /// already have replaced it with a newer cache for the same path; references reset to zero, so
    /// InvokeLater skips a still-queued update.
    /// </summary>
    public virtual void Dispose()
    {
      lock (liveCacheEntries)
      {
        NotificationManager.RemoveSubscriber(this);
        Data = null;
        internalUpdated = null;
        references = 0;
        ILiveCache live;
        if (liveCacheEntries.TryGetValue(trlParser, out live) && live == this)
        {
          liveCacheEntries.Remove(trlParser);
          CacheManager.Instance.RemoveMemoryEntry(trlParser);
        }
      }
      lock (pendingUpdates)
        pendingUpdates.Remove(this);
      isDisposed = true;
    }

    public virtual bool CheckTrl(ITrl trl)
    {
      string location = trl.Location;
      return IsLocationEqualToPath(location, trlParser.Trl);
    }

    public static bool IsLocationInPaths(string location, IEnumerable<string> iePaths)
    {
      foreach (string listenPath in iePaths ?? Enumerable.Empty<string>())
      {
        if (IsLocationEqualToPath(location, listenPath))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Matches the path itself or anything below it at a '/' boundary: with path "a/b", "a/b" and
    /// "a/b/c" match, but "a/bc" does not.
    /// </summary>
    private static bool IsLocationEqualToPath(string location, string path)
    {
      if (!location.StartsWith(path))
      {
        return false;
      }

      // If languages ever use nested Connections then this will require a lot of updating

      if (location.Length == path.Length || location[path.Length] == '/')
      {
        // Path is to same object or object owned by path's object
        return true;
      }
      return false;
    }

    protected TrlReadOnlyParser ListenPath
    {
      get { return trlParser; }
    }

    public string TrlPath
    {
      get { return trlParser.Trl; }
    }

    public bool DontSaveUnpinned
    {
      get { return dontSaveUnpinned; }
      set { dontSaveUnpinned = value; }
    }

    /// <summary>
    /// The replaced cache is disposed after the table lock is released; its Dispose sees the entry
    /// now pointing at this instance and leaves it in place.
    /// </summary>
    public virtual void Initialize()
    {
      NotificationManager.AddSubscriber(this);

      IDisposable oldCache = null;
      lock (liveCacheEntries)
      {
        if (liveCacheEntries.ContainsKey(trlParser))
        {
          oldCache = (IDisposable)liveCacheEntries[trlParser];
          liveCacheEntries.Remove(trlParser);
        }

        liveCacheEntries.Add(trlParser, this);
      }
      if (oldCache != null)
      {
        oldCache.Dispose();
      }
    }

    /// <summary>
    /// Return a unique file location for current object
    /// </summary>
    public ITrl Trl
    {
      get { return TrlScheme.CreateTrl(trlParser.Trl, false); }
    }

    public virtual bool HasData
    {
      get { return (data != null); }
    }

    public bool Pinned
    {
      get { return references > 0; }
    }

    /// <summary>
    /// The list is returned only when the caller passes the very object currently held as data and
    /// caching is enabled; otherwise null, so the caller rebuilds it.
    /// </summary>
    public TrlCollection GetTrlList(object data)
    {
      if (data == this.data && !CacheSettings.Instance.DisableCaching)
      {
        return trlList;
      }
      return null;
    }

    public void SetTrlList(object data, TrlCollection trlList)
    {
      if (data == this.data && !CacheSettings.Instance.DisableCaching)
      {
        this.trlList = trlList;
      }
    }

    public object Data
    {
      get { return data; }
      // The trl list is cleared on every assignment, even when the same object is assigned again.
      set
      {
        if (data != value)
        {
          data = value;
        }
        // invalidate trls
        trlList = null;
      }
    }

    public bool Invalidating
    {
      get { return invalidating; }
      set { invalidating = value; }
    }

    public ProcessingEnum Processing
    {
      get { return processing; }
      set { processing = value; }
    }

    public void CopySubscribers(ILiveCache newcache)
    {
      if (internalUpdated != null)
      {
        foreach (Delegate del in internalUpdated.GetInvocationList())
        {
          EventHandler handler = (EventHandler)del;
          newcache.Updated += handler;
        }
      }
    }

    /// <summary>
    /// Without subscribers nothing happens. updatePending collapses repeated calls into one
    /// notification until UpdatedProxy clears it; async mode rebuilds the handler chain and queues
    /// it through Global.BeginInvoke.
    /// </summary>
    public void DoUpdated(bool async)
    {
      if (internalUpdated != null)
      {
        lock (syncRoot)
        {
          if (updatePending) return;
          updatePending = true;
        }
        if (async)
        {
          // compress delegates when executing in asynch
          EventHandler handlers = null;
          foreach (Delegate del in internalUpdated.GetInvocationList())
          {
            EventHandler handler = (EventHandler)del;
            handlers += handler;
          }

          var proxy = new UpdateProxyDelegate(UpdatedProxy);
          Global.BeginInvoke(proxy, null, handlers);
        }
        else
        {
          UpdatedProxy(null, internalUpdated);
        }
      }
    }

    public void DoUpdated()
    {
      DoUpdated(true);
    }

    /// <summary>
    /// The first handler adds one reference and removing the last one releases it, so any number of
    /// subscribers pins the cache exactly once.
    /// </summary>
    public event EventHandler Updated
    {
      add
      {
        if (internalUpdated == null)
        {
          ((ILiveCache)this).AddReference();
        }
        internalUpdated += value;
      }
      remove
      {
        if (internalUpdated == null) return;
        internalUpdated -= value;
        if (internalUpdated == null)
        {
          ((ILiveCache)this).RemoveReference();
        }
      }
    }

    /// <summary>
    /// Works on a snapshot so each invalidation runs outside the table lock while entries may
    /// change; an IgnoredException from one cache is swallowed and the loop continues.
    /// </summary>
    public static void ClearCache(bool update)
    {
      List<ILiveCache> items;
      lock (liveCacheEntries)
      {
        items = new List<ILiveCache>(liveCacheEntries.Values);
      }
      foreach (ILiveCache liveCache in items)
      {
        try
        {
          liveCache.InvalidateCache(update);
        }
        catch (IgnoredException)
        {
        }
      }
    }

    public override string ToString()
    {
      return trlParser.ToString();
    }

    /// <summary>
    /// Set at the end of Dispose; nothing in this class resets it.
    /// </summary>
    public bool IsDisposed
    {
      get { return isDisposed; }
    }
  }
}
