using System.Collections;

namespace Quest.Toad.Util.Iterators
{
    /// <summary>
    /// Enumerates a copy of the items taken when it is created, so the source may be changed
    /// (items removed, added) while the copy is enumerated.
    /// </summary>
    public sealed class IterIsolate : IEnumerable
    {
        private readonly ArrayList items;

        public IterIsolate(IEnumerable enumerable)
        {
            items = new ArrayList();
            if (enumerable != null)
            {
                lock (enumerable is ICollection ? ((ICollection)enumerable).SyncRoot ?? new object() : new object())
                {
                    foreach (object o in enumerable)
                        items.Add(o);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
