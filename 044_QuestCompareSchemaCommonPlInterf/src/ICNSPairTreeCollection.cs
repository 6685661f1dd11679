using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Interface defines specific CNS tree collection with items sorted alphabetically.
    /// Uses ICNSCollection base interface
    /// </summary>
    public interface ICNSPairTreeCollection : ICNSCollection, System.IDisposable
    {
        /// <summary>
        /// Type shared by every item in the collection.
        /// </summary>
        SQLObject ItemType { get; }

        /// <summary>
        /// Indicates if the collection can be checked.
        /// </summary>
        bool CanCheck();

        /// <summary>
        /// Gets the check status of the collection.
        /// </summary>
        CheckStatus GetCheckStatus();

        /// <summary>
        /// Sets check value for all items in the collection
        /// </summary>
        /// <param name="chStatus">ChStatus parameter</param>
        void SetCheckStatus(CheckStatus chStatus);

        CompareStatus GetCompareStatus();
        /// <summary>
        /// Lets a whole collection be marked with one status. ClearCompareStatus resets it.
        /// </summary>
        void SetCompareStatus(CompareStatus NewStatus);
        void ClearCompareStatus();
    }
}
