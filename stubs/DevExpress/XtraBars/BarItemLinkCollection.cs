// Stand-in for DevExpress: the links of a bar, popup menu or sub menu; turns them into WinForms
// tool strip items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        readonly Action changed;
        readonly Action<BarItemLink> added;

        internal BarItemLinkCollection(BarLinksHolder holder, Action changed, Action<BarItemLink> added = null)
        {
            Holder = holder;
            this.changed = changed;
            this.added = added;
        }

        internal BarLinksHolder Holder { get; }

        public BarItemLink Add(BarItem item) => Insert(Count, item);

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = Add(item);
            link.BeginGroup = beginGroup;
            return link;
        }

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = item.CreateLink(Holder);
            Insert(index, link);
            return link;
        }

        public BarItemLink Insert(BarItemLink beforeLink, BarItem item)
        {
            int i = beforeLink == null ? -1 : IndexOf(beforeLink);
            return Insert(i < 0 ? Count : i, item);
        }

        public void AddRange(BarItem[] items)
        {
            foreach (var i in items) Add(i);
        }

        protected override void InsertItem(int index, BarItemLink link)
        {
            base.InsertItem(index, link);
            link.Item.AddLink(link);
            Changed();
            added?.Invoke(link);
        }

        protected override void RemoveItem(int index)
        {
            var link = this[index];
            base.RemoveItem(index);
            link.Item.RemoveLink(link);
            Changed();
        }

        protected override void ClearItems()
        {
            var old = new List<BarItemLink>(this);
            base.ClearItems();
            foreach (var l in old) l.Item.RemoveLink(l);
            Changed();
        }

        protected override void SetItem(int index, BarItemLink link)
        {
            this[index].Item.RemoveLink(this[index]);
            base.SetItem(index, link);
            link.Item.AddLink(link);
            Changed();
        }

        internal void Changed() => changed?.Invoke();

        /// <summary>
        /// Fills tool strip items from the links: a separator before each link that begins a group,
        /// the links of link containers inline, each link's own view.
        /// </summary>
        internal void Fill(ToolStripItemCollection target, bool inMenu, int depth = 0)
        {
            if (depth == 0 && target.Count > 0)
            {
                var old = new ToolStripItem[target.Count];
                target.CopyTo(old, 0);
                target.Clear();
                BarManager.DisposeLater(old);
            }
            bool any = false, group = false;
            foreach (var link in this)
            {
                if (link.Item is BarLinkContainerItem container)
                {
                    if (!link.IsShown || depth > 8) continue;
                    int before = target.Count;
                    if (any && link.BeginGroup) target.Add(new ToolStripSeparator());
                    int start = target.Count;
                    container.ItemLinks.Fill(target, inMenu, depth + 1);
                    if (target.Count == start && target.Count > before) target.RemoveAt(before);
                    any |= target.Count > before;
                    continue;
                }
                group |= link.BeginGroup;
                if (!link.IsShown) { link.ClearView(); continue; }
                if (any && group) target.Add(new ToolStripSeparator());
                target.Add(link.CreateView(inMenu, depth));
                any = true;
                group = false;
            }
        }
    }
}
