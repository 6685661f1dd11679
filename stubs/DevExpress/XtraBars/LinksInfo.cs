// Stand-in for DevExpress: a holder's stored link settings. Adding an entry adds the link; the bar
// manager's ForceInitialize writes the current links back, one entry a link.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        readonly BarItemLinkCollection links;
        bool syncing;

        internal LinksInfo(BarItemLinkCollection links) { this.links = links; }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (var i in infos) Add(i);
        }

        protected override void InsertItem(int index, LinkPersistInfo item)
        {
            base.InsertItem(index, item);
            if (!syncing && item.Item != null) item.CreateLink(links);
        }

        /// <summary>Rewrites the entries from the holder's current links.</summary>
        internal void SyncFromLinks()
        {
            syncing = true;
            try
            {
                Clear();
                foreach (BarItemLink l in links) Add(LinkPersistInfo.FromLink(l));
            }
            finally { syncing = false; }
        }
    }
}
