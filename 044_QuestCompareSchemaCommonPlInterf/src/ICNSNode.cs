using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Base interface for specific CNS item containing additional properties
    /// used in lazy lload and sync via project tree view
    /// </summary>
    public interface ICNSNode : ICNSNamedItem, IDisposable
    {
        /// <summary>
        /// Schema tree node. It supports lazy loading and holds references to its connection,
        /// manager and server version.
        /// </summary>
        ICNSNode Parent { get; set; }
        /// <summary>
        /// This is a parent conenction object for this item.
        /// </summary>
        ICNSConnection Connection { get; set; }
        /// <summary>
        /// This is a RootManager object for this item.
        /// </summary>
        ICNSRootManager RootManager { get; set; }
        /// <summary>
        /// This is a Server version object for this item.
        /// </summary>
        ICNSVersion ServerVersion { get; set; }

        /// <summary>
        /// Gives the enclosing schema node without walking up the tree by hand.
        /// </summary>
        ICNSNode ParentSchema { get; }

        int Level { get; }
        string NameQuoted { get; }
    }
}
