// Stand-in for DevExpress: binds a report control's property to a data member; and the list of them.
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember) : this(propertyName, dataSource, dataMember, "") { }
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        { PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString; }

        public string PropertyName { get; }
        public object DataSource { get; }
        public string DataMember { get; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
        public void AddRange(XRBinding[] bindings) { foreach (var b in bindings) Add(b); }
        public XRBinding this[string propertyName] { get { foreach (var b in this) if (b.PropertyName == propertyName) return b; return null; } }
    }
}
