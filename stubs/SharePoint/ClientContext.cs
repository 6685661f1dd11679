// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class ClientContext : System.IDisposable
    {
        public ClientContext(string webFullUrl)
        {
            Url = webFullUrl;
        }

        public string Url { get; private set; }

        /// <summary>Sends the queued changes; with no server they stay as they were made.</summary>
        public void ExecuteQuery()
        {
        }

        public void Dispose()
        {
        }
    }
}
