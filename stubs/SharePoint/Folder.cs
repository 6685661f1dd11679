// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class Folder
    {
        public Folder()
        {
            Folders = new FolderCollection();
        }

        public string Name { get; set; }
        public FolderCollection Folders { get; private set; }
    }
}
