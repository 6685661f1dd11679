// Stand-in for DevExpress: a list of dock panels.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraBars.Docking
{
    public class DockPanelCollection : Collection<DockPanel>
    {
        readonly Action<DockPanel> added;

        internal DockPanelCollection(Action<DockPanel> added = null) { this.added = added; }

        public DockPanel this[string name] => this.FirstOrDefault(p => p.Name == name || p.Text == name);
        public DockPanel this[Guid id] => this.FirstOrDefault(p => p.ID == id);

        public void AddRange(DockPanel[] panels)
        {
            foreach (var p in panels) Add(p);
        }

        protected override void InsertItem(int index, DockPanel panel)
        {
            if (Contains(panel)) return;
            base.InsertItem(index, panel);
            added?.Invoke(panel);
        }
    }
}
