// Stand-in for DevExpress: a named group of bar items.
using System;

namespace DevExpress.XtraBars
{
    [Serializable]
    public class BarManagerCategory
    {
        public BarManagerCategory() : this("", Guid.NewGuid()) { }
        public BarManagerCategory(string name) : this(name, Guid.NewGuid()) { }
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }

        public string Name { get; set; }
        public string Caption { get => Name; set => Name = value; }
        public Guid Guid { get; set; }
        public bool Visible { get; set; } = true;

        public override string ToString() => Name;
    }
}
