/*
 * Extends the filter cache with a serializable list of folder descriptions for a TRL listing.
 * SetFolderInfo stores a snapshot of each TrlFolderInfo that keeps the folder TRL only as its
 * location string. GetFolderInfo rebuilds fresh TrlFolderInfo objects by recreating that TRL on
 * the listing TRL's connection. Invalidating the cache drops the folder list along with the base
 * data.
 */
using System;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
    [Serializable]
    public class FolderListCache : FilterLiveCache
    {
        /// <summary>
        /// Keeps the folder TRL as its location string rather than as the TRL object.
        /// </summary>
        [Serializable]
        private class TrlFolderInfoCache
        {
            private string subFolder;
            private string folderTrl;
            private string[] pathParts;
            private object tag;
 
            public TrlFolderInfoCache(TrlFolderInfo info)
            {
                subFolder = info.SubFolder;
                folderTrl = info.FolderTrl == null ? null : info.FolderTrl.Location;
                pathParts = info.PathParts;
                tag = info.Tag;
            }
 
            public TrlFolderInfo GetFolderInfo(ITrl listTrl)
            {
                // A null stored location yields a null folder TRL. AutoExpand is not stored, so
                // every rebuilt info gets true.
                return new TrlFolderInfo(this.subFolder, this.pathParts, folderTrl == null ? null : TrlScheme.CreateTrl(folderTrl, listTrl.Connection))
                {
                    Tag = this.tag,
                    AutoExpand = true
                };
            }
        }
        private TrlFolderInfoCache[] cachedFolders;
        public FolderListCache(ITrl trl, object data):base(trl, data)
        {
            
        }

        public TrlFolderInfo[] GetFolderInfo(ITrl listTrl)
        {
            // Null means no folders were set or the cache was invalidated, and an empty array is
            // returned. The indexed overload below needs SetFolderInfo to have run and an index
            // within range.
            if (cachedFolders == null)
                return new TrlFolderInfo[0];
            TrlFolderInfo[] infos = new TrlFolderInfo[cachedFolders.Length];
            for (int i = 0; i < cachedFolders.Length; i++)
            {
                infos[i] = cachedFolders[i].GetFolderInfo(listTrl);
            }
            return infos;
        }
        public TrlFolderInfo GetFolderInfo(ITrl listTrl, int index)
        {
            return cachedFolders[index].GetFolderInfo(listTrl);
        }

        public bool HasFolderInfo
        {
            get { return cachedFolders != null; }
        }

        public void SetFolderInfo(TrlFolderInfo[] folderInfos)
        {
            this.cachedFolders = new TrlFolderInfoCache[folderInfos.Length];
            for (int i = 0; i < cachedFolders.Length; i++)
            {
                cachedFolders[i] = new TrlFolderInfoCache(folderInfos[i]);
            }
        }

        public override bool HasData
        {
            get
            {
               return cachedFolders != null || base.HasData;
            }
        }

        public override void InvalidateCache(bool update)
        {
            this.cachedFolders = null;
            base.InvalidateCache(update);
        }
    }
}
