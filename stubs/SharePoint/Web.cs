// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class Web
    {
        public Web()
        {
            Lists = new ListCollection();
        }

        public ListCollection Lists { get; private set; }
    }
}
