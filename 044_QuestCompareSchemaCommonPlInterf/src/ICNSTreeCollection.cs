using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// The child nodes of one node, by name.
    /// </summary>
    public interface ICNSTreeCollection : ICNSCollection, IDisposable
    {
    }
}
