// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class ListItem
    {
        private readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();

        public object this[string fieldName]
        {
            get { object v; return values.TryGetValue(fieldName, out v) ? v : null; }
            set { values[fieldName] = value; }
        }

        public void Update()
        {
        }
    }
}
