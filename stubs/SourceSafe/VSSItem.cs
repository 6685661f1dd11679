// Stand-in for Microsoft Visual SourceSafe automation (SSAPI): files and projects. Each check-in
// keeps the file's whole content as a new version; a check-out marks the item for its user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Quest.Toad.Interop.SSAPI
{
    public interface IVSSItem
    {
        string Spec { get; }
        string LocalSpec { get; set; }
        string Name { get; }
        int Type { get; }
        int IsCheckedOut { get; }
        bool Deleted { get; set; }
        int VersionNumber { get; }
        IVSSCheckouts Checkouts { get; }
        IVSSItems get_Items(bool IncludeDeleted);
        IVSSVersions get_Versions(int iFlags);
        IVSSItem get_Version(object Version);
        bool get_IsDifferent(string Local);
        void Get(ref string Local, int iFlags);
        void Checkout(string Comment, string Local, int iFlags);
        void Checkin(string Comment, string Local, int iFlags);
        void UndoCheckout(string Local, int iFlags);
        IVSSItem Add(string Local, string Comment, int iFlags);
        IVSSItem NewSubproject(string Name, string Comment);
    }

    public interface VSSItem : IVSSItem
    {
    }

    public interface IVSSItems : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>
    /// What the database keeps of one file or project.
    /// </summary>
    internal sealed class VSSNode
    {
        internal const int NotFound = -2147166577;
        internal readonly VSSNode Parent;
        internal readonly string Name;
        internal readonly bool Project;
        internal readonly List<VSSNode> Children = new List<VSSNode>();
        internal readonly List<VSSVersion> Versions = new List<VSSVersion>();
        internal string LocalSpec;
        internal bool Deleted;
        internal VSSCheckout Checkout;

        internal VSSNode(VSSNode parent, string name, bool project)
        {
            Parent = parent;
            Name = name;
            Project = project;
        }
    }

    internal sealed class VSSItemClass : VSSItem, IVSSItems
    {
        private readonly VSSNode node;
        private readonly VSSDatabaseClass database;
        private readonly int version;
        private readonly List<VSSItemClass> items;

        internal VSSItemClass(VSSNode node, VSSDatabaseClass database, int version, List<VSSItemClass> items = null)
        {
            this.node = node;
            this.database = database;
            this.version = version;
            this.items = items;
        }

        public string Spec
        {
            get { return node.Parent == null ? "$/" : node.Parent.Parent == null ? "$/" + node.Name : new VSSItemClass(node.Parent, database, 0).Spec + "/" + node.Name; }
        }

        /// <summary>
        /// An item without its own working folder takes its project's folder.
        /// </summary>
        public string LocalSpec
        {
            get { return node.LocalSpec ?? (node.Parent == null ? null : Path.Combine(new VSSItemClass(node.Parent, database, 0).LocalSpec ?? string.Empty, node.Name)); }
            set { node.LocalSpec = value; }
        }

        public string Name
        {
            get { return node.Name; }
        }

        public int Type
        {
            get { return (int)(node.Project ? VSSItemType.VSSITEM_PROJECT : VSSItemType.VSSITEM_FILE); }
        }

        public int IsCheckedOut
        {
            get { return node.Checkout == null ? 0 : (int)(node.Checkout.Username == database.Username ? VSSFileStatus.VSSFILE_CHECKEDOUT_ME : VSSFileStatus.VSSFILE_CHECKEDOUT); }
        }

        public bool Deleted
        {
            get { return node.Deleted; }
            set { node.Deleted = value; }
        }

        public int VersionNumber
        {
            // A project never gets versions here, so its VersionNumber is 0 and get_Versions gives
            // none, whereas the real database numbers a project's changes too.
            get { return version != 0 ? version : node.Versions.Count; }
        }

        public IVSSCheckouts Checkouts
        {
            get { return new VSSCheckouts(node.Checkout); }
        }

        public IVSSItems get_Items(bool IncludeDeleted)
        {
            return new VSSItemClass(node, database, 0, node.Children.Where(n => IncludeDeleted || !n.Deleted).Select(n => new VSSItemClass(n, database, 0)).ToList());
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public IVSSVersions get_Versions(int iFlags)
        {
            return new VSSVersions(Enumerable.Range(1, node.Versions.Count).Reverse().Select(n => new VSSVersionView(node.Versions[n - 1], new VSSItemClass(node, database, n))).ToList());
        }

        public IVSSItem get_Version(object Version)
        {
            int number = Convert.ToInt32(Version);
            if (number < 1 || number > node.Versions.Count)
                throw new COMException(string.Format("Version {0} of {1} not found", Version, node.Name), VSSNode.NotFound);
            return new VSSItemClass(node, database, number);
        }

        private string Content
        {
            get { return node.Versions[VersionNumber - 1].Content; }
        }

        public bool get_IsDifferent(string Local)
        {
            return !File.Exists(Local) || File.ReadAllText(Local) != Content;
        }

        /// <summary>
        /// Writes the file's content (a project's files, recursively) into the local path, or the working folder.
        /// </summary>
        public void Get(ref string Local, int iFlags)
        {
            Local = Local ?? LocalSpec;
            // A project is always fetched with all its subprojects, whatever iFlags says; the real
            // database recurses only when the flags ask for it.
            if (node.Project)
            {
                Directory.CreateDirectory(Local);
                foreach (VSSItemClass item in get_Items(false))
                {
                    string path = Path.Combine(Local, item.Name);
                    item.Get(ref path, iFlags);
                }
            }
            else
                File.WriteAllText(Local, Content);
        }

        public void Checkout(string Comment, string Local, int iFlags)
        {
            if (node.Checkout != null)
                throw new COMException(string.Format("File {0} is already checked out", node.Name));
            Get(ref Local, iFlags);
            node.Checkout = new VSSCheckout { Username = database.Username, Comment = Comment, Date = DateTime.Now, Machine = Environment.MachineName };
        }

        public void Checkin(string Comment, string Local, int iFlags)
        {
            // Works whether or not the file is checked out, and for any user; the real database
            // refuses to check in a file that is not checked out to the caller.
            Local = Local ?? LocalSpec;
            node.Versions.Add(new VSSVersion { Content = File.ReadAllText(Local), Username = database.Username, Comment = Comment, Date = DateTime.Now });
            if ((iFlags & (int)VSSFlags.LOCK_OBJECT) == 0)
                node.Checkout = null;
            if ((iFlags & (int)VSSFlags.RM_LOCAL_COPY) != 0)
                File.Delete(Local);
        }

        public void UndoCheckout(string Local, int iFlags)
        {
            // Clears the check-out without looking at who holds it, or whether anyone does, unlike
            // the real database, which rejects an undo for a file not checked out to the caller.
            node.Checkout = null;
            Get(ref Local, iFlags);
        }

        public IVSSItem Add(string Local, string Comment, int iFlags)
        {
            string name = Path.GetFileName(Local);
            if (node.Children.Any(n => n.Name == name))
                throw new COMException(string.Format("{0} already exists", name));
            VSSNode file = new VSSNode(node, name, false);
            file.Versions.Add(new VSSVersion { Content = File.ReadAllText(Local), Username = database.Username, Comment = Comment, Date = DateTime.Now });
            node.Children.Add(file);
            return new VSSItemClass(file, database, 0);
        }

        public IVSSItem NewSubproject(string Name, string Comment)
        {
            VSSNode project = new VSSNode(node, Name, true);
            node.Children.Add(project);
            return new VSSItemClass(project, database, 0);
        }
    }
}
