/*
 * Extends the simple object cache so it also reacts to paths that its data adds. SetListenPaths
 * asks the overridable GetListenPathsAdds for those paths, and CheckTrl then matches them.
 * InvalidateCache passes invalidation on to each of them and then drops them, so SetListenPaths
 * must run again to restore them.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
    [Serializable]
    public class ObjectFollowAddsCache : SimpleObjectCache
    {
        /// <summary>
        /// Not serialized, so after deserialization this is null and only the base check applies
        /// until SetListenPaths runs.
        /// </summary>
        [NonSerialized]
        private IEnumerable<string> ieAddedPathes;
        private bool bInvalidateChilds;

        public ObjectFollowAddsCache(ITrl trl, object data): base(trl, data)
        {
        }

        public virtual bool InvalidateChilds
        {
            get
            {
                return bInvalidateChilds;
            }
        }

        protected void Set_InvalidateChilds(bool value)
        {
            bInvalidateChilds = value;
        }

        public override void InvalidateCache(bool update)
        {
            // Takes a local copy and clears the field before looping, so the loop works on that
            // copy and the added paths are gone afterwards.
            IEnumerable<string> enumAddedPathes = ieAddedPathes;

            ieAddedPathes = null;

            if (enumAddedPathes != null)
            {
                foreach (string strPath in enumAddedPathes)
                {
                    LiveCache.InvalidateCache(strPath, update);
                }
            }

            // Records whether data existed before base.InvalidateCache runs.
            Set_InvalidateChilds(Data != null);

            base.InvalidateCache(update);
        }

        public override bool CheckTrl(ITrl trl)
        {
            if (base.CheckTrl(trl))
            {
                return true;
            }

            // A TRL that the base check rejects still matches when its location falls within one
            // of the added paths.
            return ieAddedPathes != null && LiveCache.IsLocationInPaths(trl.Location, ieAddedPathes);
        }

        public void SetListenPaths()
        {
            object oCacheData = Data;

            // With no data the previously stored paths are left unchanged.
            if (oCacheData != null)
            {
                ieAddedPathes = GetListenPathsAdds(oCacheData);
            }
        }

        /// <summary>
        /// Returns null by default, so no extra paths are followed unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual IEnumerable<string> GetListenPathsAdds(object oCacheData)
        {
            return null;
        }
    }
}
