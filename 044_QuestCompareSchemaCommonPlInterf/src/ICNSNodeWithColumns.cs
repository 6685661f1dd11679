using System.Collections;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Specific interface of a CNS node with columns (tables and views) with hierarchy support
    /// includes references to columns objects
    /// and a list of columns in the object that are sorted in a sequence as they appear in a cluster index
    /// </summary>
    public interface ICNSNodeWithColumns : ICNSNode
    {
            // Properties
        /// <summary>
        /// Collection of columns for this table
        /// </summary>
        ICNSTreeCollection Columns { get; }
        /// <summary>
        /// List of columns in the object that are sorted in a sequence
        /// </summary>
        ArrayList ColumnsRightSequence { get; }

    }
}
