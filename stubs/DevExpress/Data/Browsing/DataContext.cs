// Stand-in for DevExpress: gives the browser of a data source's list (or of a list under it).
using System.Windows.Forms;

namespace DevExpress.Data.Browsing
{
    public class DataContext
    {
        /// <summary>Drops what the context holds; it holds nothing between calls.</summary>
        public void Clear() { }

        public DataBrowser this[object dataSource] => this[dataSource, ""];

        public DataBrowser this[object dataSource, string dataMember]
        {
            get
            {
                if (dataSource == null) return null;
                try { return new DataBrowser(ListBindingHelper.GetListItemProperties(dataSource, dataMember ?? "", null)); }
                catch (System.ArgumentException) { return null; }
            }
        }
    }
}
