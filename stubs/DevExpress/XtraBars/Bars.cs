// Stand-in for DevExpress: a bar manager's bars, found by index or name.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraBars
{
    public class Bars : Collection<Bar>
    {
        readonly BarManager manager;

        internal Bars(BarManager manager) { this.manager = manager; }

        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name) ?? this.FirstOrDefault(b => b.Text == name);

        public void AddRange(Bar[] bars)
        {
            foreach (var b in bars) Add(b);
        }

        protected override void InsertItem(int index, Bar bar)
        {
            base.InsertItem(index, bar);
            bar.Manager = manager;
            bar.Realize();
        }

        protected override void RemoveItem(int index)
        {
            var bar = this[index];
            base.RemoveItem(index);
            bar.Unrealize();
            bar.Manager = null;
        }
    }
}
