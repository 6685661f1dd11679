/*
 * Extends FollowChildAddsCache so that the extra listen paths are a fixed sequence given at
 * construction, which GetListenPathsAdditional returns unchanged.
 */
using System.Collections.Generic;
using Quest.Toad.Trl;
using System;

namespace Quest.Toad.Cache
{
    [Serializable]
    public class FollowChildAddsConstCache : FollowChildAddsCache
    {
        /// <summary>
        /// Marked NonSerialized, so after deserialization this field is null.
        /// </summary>
        [NonSerialized]
        private readonly IEnumerable<string> ieAddedPaths;

        public FollowChildAddsConstCache(ITrl trl, object data, IEnumerable<string> ieAddedPaths)
            : base(trl, data)
        {
            this.ieAddedPaths = ieAddedPaths;
        }

        override public IEnumerable<string> GetListenPathsAdditional()
        {
            return ieAddedPaths;
        }
    }
}
