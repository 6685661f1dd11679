// Stand-in for DevExpress: the links of a navigation bar group.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar
{
    public class NavLinkCollection : Collection<NavBarItemLink>
    {
        readonly NavBarGroup owner;
        public NavLinkCollection(NavBarGroup owner) { this.owner = owner; }
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
        public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
        /// <summary>Removes the item's links.</summary>
        public void Remove(NavBarItem item) { for (int i = Count - 1; i >= 0; i--) if (this[i].Item == item) RemoveAt(i); }
        protected override void InsertItem(int index, NavBarItemLink item) { item.Group = owner; base.InsertItem(index, item); owner.NavBar?.Relayout(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); owner.NavBar?.Relayout(); }
        protected override void ClearItems() { base.ClearItems(); owner.NavBar?.Relayout(); }
    }
}
