/*
 * Collection formatter needing no setup: it gets the item formatter for TItem from the Formatters
 * registry at construction and passes it to the base.
 */
using System.Collections.Generic;

namespace Quest.Toad.Serialization
{
    internal sealed class AutoCollectionFormatter<TCollection, TItem> : CollectionFormatter<TCollection, TItem>
        where TCollection : class, ICollection<TItem>, new()
    {
        public AutoCollectionFormatter()
            : base(Formatters.GetFormatter<TItem>())
        {
        }
    }
}
