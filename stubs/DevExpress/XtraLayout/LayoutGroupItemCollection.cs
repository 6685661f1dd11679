// Stand-in for DevExpress: the items of a layout group.
using System.Collections.ObjectModel;

namespace DevExpress.XtraLayout
{
    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        readonly LayoutControlGroup owner;

        public LayoutGroupItemCollection(LayoutControlGroup owner) { this.owner = owner; }

        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }

        protected override void InsertItem(int index, BaseLayoutItem item) { item.Parent = owner; base.InsertItem(index, item); owner.Owner?.Relayout(); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); owner.Owner?.Relayout(); }
    }
}
