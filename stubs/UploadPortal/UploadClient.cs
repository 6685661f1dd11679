// Stand-in for the upload service of the performance-analytics portal (Project Lucy): the service
// can't be had here. The client keeps what it is given and answers as a server that can't be
// reached would.
using System.Collections.Generic;
using System.Net;

namespace UploadPortal
{
    public sealed class UploadClient
    {
        private readonly List<string> m_files = new List<string>();

        public UploadClient(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }

        /// <summary>The files handed to Upload, in order.</summary>
        public IList<string> Files
        {
            get { return m_files; }
        }

        /// <summary>
        /// Sends the file of collected data for the instance under the user's token; the portal
        /// isn't there, so the connection fails.
        /// </summary>
        public void Upload(string userToken, string instanceName, string file)
        {
            m_files.Add(file);
            throw new WebException(string.Format("Unable to connect to the remote server {0}", Address), WebExceptionStatus.ConnectFailure);
        }
    }
}
