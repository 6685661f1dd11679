using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Implements specific interface of a CNS named collection with hierarchy support
    /// Uses INamedAutoCollection base interface (SortedList)
    /// For performance advantage ade added GetByName() optional for inherited items
    /// </summary>
    public interface ICNSNamedCollection : INamedAutoCollection
    {
        /// <summary>
        /// Get parent collection for named collection
        /// </summary>
        /// <returns>CNSNamedAutoCollection</returns>
        ICNSNamedCollection GetParentCollection();
        /// <summary>
        /// Assign parent collection to named collection
        /// </summary>
        /// <param name="collectionParent">CNSNamedAutoCollection</param>
        void SetParentCollection(ICNSNamedCollection collectionParent);
    }
}
