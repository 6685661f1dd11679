using System;
using Quest.Toad.Notification;

namespace Quest.Toad.Cache
{
  /// <summary>
  /// Connection cache that reacts to create, alter and drop events whose location falls under its
  /// own path.
  /// </summary>
  [Serializable]
  public class DBObjectLiveCache : ConnectionLiveCache, IDBObjectEventSink
  {
    public DBObjectLiveCache(Trl.ITrl trl, object data)
      : base(trl, data)
    { }

    public virtual void DBObjectDropNotification(object sender, DBObjectEventArgs args)
    {
      // Events for other locations are ignored; CheckTrl matches this path and everything beneath
      // it.
      if (CheckTrl(args.Trl))
      {
        DropNotification(args);
      }
    }

    public virtual void DBObjectCreateNotification(object sender, DBObjectEventArgs args)
    {
      if (CheckTrl(args.Trl))
      {
        CreateNotification(args);
      }
    }

    public virtual void DBObjectAlterNotification(object sender, DBObjectEventArgs args)
    {
      if (CheckTrl(args.Trl))
      {
        AlterNotification(args);
      }
    }

    /// <summary>
    /// Only the cache's own location is listened to; override to listen to more.
    /// </summary>
    public virtual object[] GetListenPaths()
    {
      return new object[] { ListenPath };
    }

    /// <summary>
    /// Wrapper for InvalidateCache so that it can be unsubscribed from
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void InvalidateCache(object sender, System.EventArgs args)
    {
      InvalidateCache(true);
    }

    /// <summary>
    /// Responds to DBObject changes
    /// The default implementation is to call InvalidateCache() and recreate the information if possible.
    /// </summary>
    public virtual void AlterNotification(Quest.Toad.Notification.DBObjectEventArgs args)
    {
      InvalidateCache(true);
    }

    /// <summary>
    /// Responds to DBObject creations
    /// The default implementation is to call InvalidateCache() and recreate the information if possible.
    /// </summary>
    public virtual void CreateNotification(Quest.Toad.Notification.DBObjectEventArgs args)
    {
      InvalidateCache(true);
    }

    /// <summary>
    /// Responds to DBObject drops
    /// The default implementation is to call InvalidateCache() and recreate the information if possible.
    /// </summary>
    public virtual void DropNotification(Quest.Toad.Notification.DBObjectEventArgs args)
    {
      InvalidateCache(true);
    }
  }
}
