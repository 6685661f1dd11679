using System.Collections.Generic;

namespace Quest.Toad.Serialization.Storage
{
    /// <summary>
    /// Keeps the stored items in memory; a copy starts with the same items in a collection of its
    /// own.
    /// </summary>
    public class CachedStorageBase<TCollection, TItem>
        where TCollection : class, ICollection<TItem>, new()
    {
        private readonly TCollection m_items = new TCollection();

        public CachedStorageBase()
        {
        }

        public CachedStorageBase(CachedStorageBase<TCollection, TItem> original)
        {
            foreach (TItem item in original.m_items)
            {
                m_items.Add(item);
            }
        }
    }
}
