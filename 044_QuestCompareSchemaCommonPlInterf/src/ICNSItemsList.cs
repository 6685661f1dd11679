using System.Collections;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// The branches (pair collections) under one pair node, in display order.
    /// </summary>
    public interface ICNSItemsList : IList
    {
    }
}
