// Stand-in for DevExpress: the pages of a tab control, hidden ones included, in order.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTab
{
    public class XtraTabPageCollection : Collection<XtraTabPage>
    {
        readonly XtraTabControl owner;

        public XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public XtraTabPage Add(string text) { var p = new XtraTabPage(text); Add(p); return p; }
        public XtraTabPage Add() => Add("");
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public XtraTabPage this[string name] { get { foreach (var p in this) if (p.Name == name) return p; return null; } }

        protected override void InsertItem(int index, XtraTabPage item) { item.TabControl = owner; base.InsertItem(index, item); owner.UpdateVisiblePages(); }
        protected override void SetItem(int index, XtraTabPage item) { this[index].TabControl = null; item.TabControl = owner; base.SetItem(index, item); owner.UpdateVisiblePages(); }
        protected override void RemoveItem(int index) { this[index].TabControl = null; base.RemoveItem(index); owner.UpdateVisiblePages(); }
        protected override void ClearItems() { foreach (var p in this) p.TabControl = null; base.ClearItems(); owner.UpdateVisiblePages(); }
    }
}
