// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class ListCreationInformation
    {
        public string Title { get; set; }
        public int TemplateType { get; set; }
    }
}
