/*
 * Stands in as a live cache that keeps no data. HasData first clears Data through Update and then
 * tests it, and invalidation ignores its flag and just clears.
 */
using System;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
    [Serializable]
    public class EmptyStubLiveCache : LiveCache
    {
        public EmptyStubLiveCache(ITrl trl, object data): base(trl, data)
        {
            DontSaveUnpinned = true; 
        }

        public override bool HasData
        {
            get
            {
                Update();

                return Data != null;
            }
        }

        public override void InvalidateCache(bool update)
        {
            Update();
        }

        public override void Update()
        {
            Data = null;
        }
    }
}
