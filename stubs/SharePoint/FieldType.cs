// Stand-in for the SharePoint client object model: the kinds of list field.
namespace Microsoft.SharePoint.Client
{
    public enum FieldType
    {
        Text,
        Integer,
        Number,
        DateTime,
        Currency,
        Boolean,
        Guid
    }
}
