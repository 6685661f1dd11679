// Stand-in for DevExpress: the dock controls of a bar manager; added in the designer's order they
// take the top, bottom, left and right edges.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarDockControls : Collection<BarDockControl>
    {
        static readonly DockStyle[] order = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
        readonly BarManager manager;

        internal BarDockControls(BarManager manager) { this.manager = manager; }

        public BarDockControl this[BarDockStyle style]
        {
            get { foreach (var c in this) if (c.DockStyle == style) return c; return null; }
        }

        protected override void InsertItem(int index, BarDockControl control)
        {
            base.InsertItem(index, control);
            control.Manager = manager;
            if (control.Dock == DockStyle.None && !(control is StandaloneBarDockControl) && Count <= order.Length)
                control.Dock = order[Count - 1];
        }
    }
}
