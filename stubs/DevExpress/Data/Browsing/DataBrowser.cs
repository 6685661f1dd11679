// Stand-in for DevExpress: the item properties of a data source's list.
using System.ComponentModel;

namespace DevExpress.Data.Browsing
{
    public class DataBrowser
    {
        readonly PropertyDescriptorCollection properties;

        public DataBrowser(PropertyDescriptorCollection properties) { this.properties = properties ?? PropertyDescriptorCollection.Empty; }

        public PropertyDescriptorCollection GetItemProperties() => properties;
        public PropertyDescriptor FindItemProperty(string name, bool ignoreCase) => properties.Find(name, ignoreCase);
    }
}
