// Stand-in for DevExpress: the groups of a navigation bar.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar
{
    public class NavGroupCollection : Collection<NavBarGroup>
    {
        readonly NavBarControl owner;
        public NavGroupCollection(NavBarControl owner) { this.owner = owner; }
        public NavBarGroup Add() { var g = new NavBarGroup(); Add(g); return g; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
        protected override void InsertItem(int index, NavBarGroup item) { item.NavBar = owner; base.InsertItem(index, item); owner.Relayout(); }
        protected override void RemoveItem(int index) { this[index].NavBar = null; base.RemoveItem(index); owner.Relayout(); }
        protected override void ClearItems() { base.ClearItems(); owner.Relayout(); }
    }
}
