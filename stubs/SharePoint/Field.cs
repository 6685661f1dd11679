// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class Field
    {
        public string Title { get; set; }
        public string InternalName { get; set; }
        public bool Hidden { get; set; }
        public bool ReadOnlyField { get; set; }
    }
}
