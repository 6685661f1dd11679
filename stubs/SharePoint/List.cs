// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class List
    {
        public List()
        {
            Fields = new FieldCollection();
            Items = new System.Collections.Generic.List<ListItem>();
        }

        public string Title { get; set; }
        public int TemplateType { get; set; }
        public FieldCollection Fields { get; private set; }
        public System.Collections.Generic.List<ListItem> Items { get; private set; }

        public ListItemCollection GetItems(CamlQuery query)
        {
            var items = new ListItemCollection();
            foreach (var item in Items)
            {
                // Only the query's row limit is read, and zero or less means no limit; the real
                // list applies the whole query on the server.
                if (query.RowLimit > 0 && items.Count >= query.RowLimit)
                    break;
                items.Add(item);
            }
            return items;
        }

        public ListItem AddItem(ListItemCreationInformation information)
        {
            var item = new ListItem();
            Items.Add(item);
            return item;
        }
    }
}
