// Stand-in for the SharePoint client object model: the kinds of list a site makes.
namespace Microsoft.SharePoint.Client
{
    public enum ListTemplateType
    {
        GenericList = 100,
        Announcements = 104,
        CustomGrid = 120
    }
}
