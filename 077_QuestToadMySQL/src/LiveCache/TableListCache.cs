/*
 * Serializable live cache for table lists that adds nothing to FilterLiveCache; the constructor
 * only forwards the TRL and data.
 */
using System;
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
  public sealed class TableListCache : FilterLiveCache
  {
    public TableListCache(ITrl trl, object data) : base(trl, data)
    {
    }
  }
}
