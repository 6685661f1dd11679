// Stand-in for the Team Foundation Server client: a server connection. No server is reached; the
// connection answers for the current user and keeps its version control service.
using System;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace Microsoft.TeamFoundation.Client
{
    public class TeamFoundationServer
    {
        private readonly VersionControlServer versionControl = new VersionControlServer();

        public TeamFoundationServer(string url)
        {
            Name = url;
        }

        public string Name { get; private set; }

        public string AuthenticatedUserName
        {
            get { return Environment.UserDomainName + "\\" + Environment.UserName; }
        }

        public string AuthenticatedUserDisplayName
        {
            get { return Environment.UserName; }
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(VersionControlServer) ? versionControl : null;
        }
    }
}
