/*
 * Keeps a most-recently-used list, with the newest entry first when added through Add. The default
 * capacity is 10, any negative capacity means no limit, and items beyond the capacity are cut from
 * the end.
 */
using System;
using System.Collections;

using Quest.Toad.Exceptions;

namespace Quest.Toad.Util {
    [Serializable]
    public sealed class MRUList: IEnumerable {
        private ArrayList items;
        private int capacity;

        public MRUList() {
            items = new ArrayList();
            capacity = 10;
        }

        /// <summary>
        /// Lowering the capacity drops surplus items at once.
        /// </summary>
        public int Capacity {
            get { return (capacity); }
            set {
                capacity = value;
                TrimToCapacity();
            }
        }

        /// <summary>
        /// Cuts from the end. Example: capacity 3 with four items removes the fourth.
        /// </summary>
        private void TrimToCapacity() {
            if ((capacity > -1) && (Count > Capacity)) {
                items.RemoveRange(Capacity, Count - Capacity);
            }
        }

        public int IndexOf(object obj) {
            return (items.IndexOf(obj));
        }

        /// <summary>
        /// Moves an existing item to the front, or inserts a new one there and trims. Example:
        /// capacity 3 with [a,b,c]; Add(d) gives [d,a,b] and returns true, while Add(b) gives
        /// [b,a,c] and returns false. Matching uses the items' Equals through ArrayList.IndexOf.
        /// </summary>
        public bool Add(object str) {
            // return true if not previously a member of the MRU list.

            int index = IndexOf(str);
            if (index >= 0) {
                items.RemoveAt(index);
            }
            items.Insert(0, str);

            bool retValue = (index < 0);
            if (retValue) {
                TrimToCapacity();
            }

            return (retValue);
        }

        /// <summary>
        /// Appends at the end, moving an existing item there. Example: capacity 3 with [a,b,c];
        /// AddLast(d) appends d, and trimming then removes it again, leaving [a,b,c].
        /// </summary>
        public void AddLast(object str) {
            int index = IndexOf(str);
            if (index >= 0) {
                items.RemoveAt(index);
            }
            items.Insert(items.Count, str);

            if (index<0) {
                TrimToCapacity();
            }

        }

        /// <summary>
        /// A missing item gives index -1, which RemoveAt ignores.
        /// </summary>
        public void Remove(object str) {
            int index = IndexOf(str);

            RemoveAt(index);
        }

        public void RemoveAt(int index) {
            if (index >= 0) {
                items.RemoveAt(index);
            }
        }

        /// <summary>
        /// Out-of-range indexes throw BaseException in both the getter and the setter.
        /// </summary>
        public object this[int index] {
            get {
                if ((index < 0) || (index >= items.Count)) {
                    throw new BaseException(String.Format("Invalid index {0}", index));
                }

                return (items[index]);
            }
            set {
                if ((index < 0) || (index >= items.Count)) {
                    throw new BaseException(String.Format("Invalid index {0}", index));
                }

                items[index] = value;
            }
        }

        public IEnumerator GetEnumerator() {
            return (items.GetEnumerator());
        }

        public int Count {
            get { return (items.Count); }
        }

        /// <summary>
        /// Always false with a negative capacity.
        /// </summary>
        public bool Full {
            get { return ((capacity > -1) && (items.Count >= capacity)); }
        }

        public void CopyTo(Array arr) {
            items.CopyTo(arr);
        }

        public void Clear() {
            items.Clear();
        }

        public object[] ToArray() {
            return(items.ToArray());
        }
    }
}
