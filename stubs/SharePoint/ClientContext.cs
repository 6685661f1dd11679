// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class ClientContext : System.IDisposable
    {
        // The sites of this process, by address: what one context adds, the next one sees.
        private static readonly System.Collections.Generic.Dictionary<string, Web> webs = new System.Collections.Generic.Dictionary<string, Web>(System.StringComparer.OrdinalIgnoreCase);

        public ClientContext(string webFullUrl)
        {
            Url = webFullUrl;
            lock (webs)
            {
                Web web;
                if (!webs.TryGetValue(webFullUrl ?? "", out web))
                    webs[webFullUrl ?? ""] = web = new Web();
                Web = web;
            }
        }

        public string Url { get; private set; }
        public Web Web { get; private set; }

        /// <summary>Asks for the object's properties with the next query; here they are always there.</summary>
        public void Load<T>(T clientObject)
        {
        }

        /// <summary>Sends the queued changes; with no server they stay as they were made.</summary>
        public void ExecuteQuery()
        {
        }

        public void Dispose()
        {
        }
    }
}
