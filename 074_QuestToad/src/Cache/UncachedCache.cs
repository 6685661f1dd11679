/*
 * Builds a FilterLiveCache over the given trl and data and turns on DontSaveUnpinned for every
 * instance.
 */
using System;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
   [Serializable]
   public sealed class UncachedCache : FilterLiveCache
   {
      public UncachedCache(ITrl trl, object data)
         : base(trl, data)
      {
         DontSaveUnpinned = true;
      }
   }
}
