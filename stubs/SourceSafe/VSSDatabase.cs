// Stand-in for Microsoft Visual SourceSafe automation (SSAPI): the database object. Databases are
// kept in memory, one per srcsafe.ini path, for the life of the process.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Quest.Toad.Interop.SSAPI
{
    public interface IVSSDatabase
    {
        void Open(string SrcSafeIni, string Username, string Password);
        IVSSItem get_VSSItem(string Spec, bool Deleted);
    }

    public interface VSSDatabase : IVSSDatabase
    {
    }

    public class VSSDatabaseClass : VSSDatabase
    {
        private static readonly Dictionary<string, VSSNode> databases = new Dictionary<string, VSSNode>();
        private VSSNode root;
        internal string Username;

        public void Open(string SrcSafeIni, string Username, string Password)
        {
            lock (databases)
            {
                if (!databases.TryGetValue(SrcSafeIni, out root))
                    databases[SrcSafeIni] = root = new VSSNode(null, "$", true);
            }
            this.Username = Username;
        }

        /// <summary>
        /// Finds an item by its spec ("$/project/file"); a missing item throws the not-found error.
        /// </summary>
        public IVSSItem get_VSSItem(string Spec, bool Deleted)
        {
            if (root == null)
                throw new COMException("Database is not open");
            VSSNode node = root;
            foreach (string name in Spec.TrimStart('$').Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Children.Find(n => n.Name == name && (Deleted || !n.Deleted));
                if (node == null)
                    throw new COMException(string.Format("{0} is not an existing filename or project", Spec), VSSNode.NotFound);
            }
            return new VSSItemClass(node, this, 0);
        }
    }
}
