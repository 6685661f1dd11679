// Stand-in for DevExpress: a bar manager's items.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraBars
{
    public class BarManagerItems : Collection<BarItem>
    {
        readonly BarManager manager;

        internal BarManagerItems(BarManager manager) { this.manager = manager; }

        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);

        public BarItem FindById(int id) => this.FirstOrDefault(i => i.Id == id);

        public void AddRange(BarItem[] items)
        {
            foreach (var i in items) if (i != null && !Contains(i)) Add(i);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            if (item.Manager != manager) item.Manager = manager;
            if (item.Id < 0) item.Id = manager.GetNewItemId();
        }
    }
}
