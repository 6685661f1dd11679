/*
 * Joins two enumerables into one sequence, the first source's items followed by the second's. Each
 * enumerator copies every item from both sources into a list when it is created, then steps
 * through that list by index. Changes made to the sources after that point are not seen by an
 * enumerator that already exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quest.Toad.Util.Iterators
{
    public sealed class IterMergeList : IEnumerable
    {
        public IterMergeList(IEnumerable enumerable, IEnumerable enumerable2)
        {
            this.enumerable = enumerable;
            this.enumerable2 = enumerable2;
        }
        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Every call asks both sources for new enumerators, so each enumeration reads the
            // sources again.
            return new IterMergeListEnumerator(enumerable.GetEnumerator(), enumerable2.GetEnumerator());
        }

        #endregion
        private IEnumerable enumerable;
        private IEnumerable enumerable2;
        internal sealed class IterMergeListEnumerator : IEnumerator
        {
            internal IterMergeListEnumerator(IEnumerator enumerator, IEnumerator enumerator2)
            {
                this.items = new ArrayList();
                while(enumerator.MoveNext())
                {
                    items.Add(enumerator.Current);
                }
                while (enumerator2.MoveNext())
                {
                    items.Add(enumerator2.Current);
                }
            }
            private ArrayList items;
            /// <summary>
            /// Begins before the first item, and Reset sets it back to this value.
            /// </summary>
            private int currentItem = -1;
            #region IEnumerator Members

            public bool MoveNext()
            {
                currentItem++;
                // With 3 items, MoveNext returns true for indices 0 to 2 and returns false on the
                // fourth call, when the index reaches 3.
                if (currentItem == items.Count)
                {
                    return false;
                }
                return true;
            }
            public void Reset()
            {
                currentItem = -1;
            }
            public object Current
            {
                get
                {
                    return items[currentItem];
                }
            }
            #endregion

        }
    }
}
