// Stand-in for DevExpress: the child controls of a report control.
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class XRControlCollection : Collection<XRControl>
    {
        readonly XRControl owner;
        public XRControlCollection(XRControl owner) { this.owner = owner; }

        public XRControl this[string name] { get { foreach (var c in this) if (c.Name == name) return c; return null; } }
        public void AddRange(XRControl[] controls) { foreach (var c in controls) Add(c); }
        protected override void InsertItem(int index, XRControl item) { item.Parent?.Controls.Remove(item); item.Parent = owner; base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); }
    }
}
