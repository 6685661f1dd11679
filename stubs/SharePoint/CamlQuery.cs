// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class CamlQuery
    {
        /// <summary>At most this many items; 0 for all.</summary>
        public int RowLimit { get; set; }

        public static CamlQuery CreateAllItemsQuery(int rowLimit)
        {
            return new CamlQuery { RowLimit = rowLimit };
        }
    }
}
