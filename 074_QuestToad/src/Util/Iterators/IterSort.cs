using System.Collections;

namespace Quest.Toad.Util.Iterators
{
    /// <summary>
    /// Enumerates the items in the order of the comparer (a sorted copy; the source is left as it
    /// is).
    /// </summary>
    public sealed class IterSort : IEnumerable
    {
        private readonly ArrayList items;

        public IterSort(IEnumerable enumerable)
            : this(enumerable, null)
        {
        }

        /// <summary>A null comparer sorts by the items' own order.</summary>
        public IterSort(IEnumerable enumerable, IComparer comparer)
        {
            items = new ArrayList();
            foreach (object o in enumerable)
                items.Add(o);
            items.Sort(comparer);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
