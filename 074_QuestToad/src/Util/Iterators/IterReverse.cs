using System.Collections;

namespace Quest.Toad.Util.Iterators
{
    /// <summary>
    /// Enumerates the items from the last to the first (a copy taken when it is created, so the
    /// source may change meanwhile).
    /// </summary>
    public sealed class IterReverse : IEnumerable
    {
        private readonly ArrayList items;

        public IterReverse(IEnumerable enumerable)
        {
            items = new ArrayList();
            foreach (object o in enumerable)
                items.Add(o);
            items.Reverse();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
