/*
 * Keeps a loaded database list in step with create and drop events by patching its single-column
 * table in place. Each update is announced through DoUpdated.
 */
using System;
using System.Collections;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.ServerSideObject;
using Quest.FastData;

namespace Quest.Toad.MySQL.LiveCache
{
  [Serializable()]
  public sealed class DatabaseListCache : DBObjectLiveCache
  {
    public DatabaseListCache(ITrl trl, object data) : base(trl, data)
    {
    }
    #region EVENTS
    public override void CreateNotification(DBObjectEventArgs args)
    {
      // With nothing loaded there is no table to patch, so the cache is invalidated and rebuilt
      // later.
      if (Data == null)
      {
        InvalidateCache(true);
        return;
      }
      TrlParser parser = new TrlParser(args.Trl);

      FastTable tbl = (FastTable)Data;
      // Each row holds only the schema name, taken from the event's parsed TRL.
      tbl.AddRowAccepted(new object[] { parser.Schema });

      DoUpdated();
    }

    public override void DropNotification(DBObjectEventArgs args)
    {
      if (Data == null)
      {
        InvalidateCache(true);
        return;
      }
      TrlParser parser = new TrlParser(args.Trl);
      // Matching rows are collected first and removed afterwards, because removing them inside the
      // foreach would change the collection being enumerated.
      ArrayList rm = new ArrayList();
      foreach (FastRow row in ((FastTable)Data).Rows)
      {
        if (row[0].Equals(parser.Schema))
          rm.Add(row);
      }
      foreach (FastRow row in rm)
      {
        ((FastTable)Data).Rows.Remove(row);
      }
      DoUpdated();
    }
    #endregion EVENTS
  }
}
