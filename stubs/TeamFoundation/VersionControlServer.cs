// Stand-in for the Team Foundation Server client: the version control service. No server is
// reached, so the user has no workspaces and no server folder is mapped to a local one.
namespace Microsoft.TeamFoundation.VersionControl.Client
{
    public class VersionControlServer
    {
        public Workspace[] QueryWorkspaces(string workspaceName, string workspaceOwner, string computer)
        {
            return new Workspace[0];
        }
    }

    public class Workspace
    {
        public string Name { get; private set; }

        public string TryGetLocalItemForServerItem(string serverItem)
        {
            return null;
        }
    }
}
