// Stand-in for DevExpress: a bar manager's categories, found by name or guid.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraBars
{
    public class BarManagerCategoryCollection : Collection<BarManagerCategory>
    {
        public BarManagerCategory this[string name] => this.FirstOrDefault(c => c.Name == name);
        public BarManagerCategory this[Guid guid] => this.FirstOrDefault(c => c.Guid == guid);

        public BarManagerCategory Add(string name)
        {
            var c = new BarManagerCategory(name);
            Add(c);
            return c;
        }

        public void AddRange(BarManagerCategory[] categories)
        {
            foreach (var c in categories) if (c != null) Add(c);
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++) if (this[i].Name == name) return i;
            return -1;
        }
    }
}
