/*
 * Holds the tables of one FastSet. Each table added or inserted is given the owning set through
 * SetToadSet, and each table removed or cleared gets SetToadSet(null). Every change raises
 * CollectionChanged: Add and Remove carry the table, while Clear sends Refresh with no element.
 * Tables can be read by position or by TableName but not replaced in place. The non-generic IList
 * and ICollection members forward to the typed ones.
 */
namespace Quest.FastData
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.ComponentModel;

	public sealed class FastTableCollection : IList<FastTable>, IList, IDisposable
	{
		/// <summary>
		/// The owning set, fixed at construction. Only code in this assembly can create the
		/// collection, since the constructor is internal.
		/// </summary>
		private FastSet parent;

        private CollectionChangeEventHandler collectionChanged;
		private List<FastTable> list = new List<FastTable>();

		internal FastTableCollection(FastSet parent)
		{
			this.parent = parent;
		}
		#region IList<FastTable> Members

		public int IndexOf(FastTable item)
		{
			return list.IndexOf(item);
		}

		public void Insert(int index, FastTable item)
		{
			// The table is linked to the set before it enters the list and before the event fires,
			// so handlers see a table already attached to the parent.
			item.SetToadSet(this.parent);
			list.Insert(index, item);
            if (collectionChanged != null) { collectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item)); }
		}

		public void RemoveAt(int index)
		{
			FastTable table = list[index];
			list.RemoveAt(index);
			// The table is detached after it leaves the list and before the Remove event fires.
			table.SetToadSet(null);
            if (collectionChanged != null) { collectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, table)); }
		}

		FastTable IList<FastTable>.this[int index]
		{
			get
			{
				return list[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#endregion
		#region IList<FastTable> Members


		public FastTable this[int index]
		{
			get
			{
				return list[index];
			}
		}

        /// <summary>
        /// Tables can be accessed by index. This property provides alternate access
        /// based on TableName. Access is case sensitive.
        /// </summary>
        public FastTable this[string name]
        {
            get
            {
                // This is a case-sensitive linear scan. With duplicate names, the first table in
                // list order is returned.
                foreach (FastTable table in list)
                {
                    if (table.TableName == name)
                    {
                        return table;
                    }
                }
                throw new FastDataException(String.Format("Tried to access unknown table {0}", name));
            }
        }

        /// <summary>
        /// Raised whenever the collection is modified
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged
        {
            add { collectionChanged += value; }
            remove { collectionChanged -= value; }
        }
		#endregion
		#region ICollection<FastTable> Members

		public void Add(FastTable item)
		{
			item.SetToadSet(this.parent);
			list.Add(item);
            if (collectionChanged != null) { collectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item)); }
		}

		public void Clear()
		{
			foreach (FastTable table in list)
			{
				table.SetToadSet(null);
			}
			list.Clear();
            // Clear sends a single Refresh event with a null element rather than one Remove per
            // table, so handlers get no reference to the detached tables.
            if (collectionChanged != null) { collectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null)); }
		}

		public bool Contains(FastTable item)
		{
			return list.Contains(item);
		}

        /// <summary>
        /// Returns if the collection contains a table with a certain name
        /// </summary>
        public bool Contains(string name)
        {
            foreach (FastTable table in list)
            {
                if (table.TableName == name)
                {
                    return true;
                }
            }
            return false;
        }
		public void CopyTo(FastTable[] array, int arrayIndex)
		{
			list.CopyTo(array, arrayIndex);
		}

		public bool Remove(FastTable item)
		{
			if (list.Remove(item))
			{
				item.SetToadSet(null);
                if (collectionChanged != null) { collectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item)); }
				return true;
			}
			return false;
		}

        /// <summary>
        /// Removes a table from the collection based on its name
        /// </summary>
        public bool Remove(string name)
        {
            // An unknown name throws FastDataException from the indexer before anything is
            // removed. A table found by the indexer is in the list, so the removal below succeeds.
            FastTable item = this[name];
            if (list.Remove(item))
            {
                item.SetToadSet(null);
                if (collectionChanged != null) { collectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item)); }
                return true;
            }
            return false;
        }


		public int Count
		{
			get
			{
				return list.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region IEnumerable<FastTable> Members

		public IEnumerator<FastTable> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion
		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion
		#region IList Members

		int IList.Add(object value)
		{
			// The cast throws InvalidCastException for a value that is not a FastTable. The other
			// IList members cast the same way.
			this.Add((FastTable)value);
			// The table was appended, so its index is the new Count minus one. For example, adding
			// to a collection of 3 tables returns 3.
			return Count - 1;
		}

		bool IList.Contains(object value)
		{
			return Contains((FastTable)value);
		}
		int IList.IndexOf(object value)
		{
			return IndexOf((FastTable)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (FastTable)value);
		}

		void IList.Remove(object value)
		{
			Remove((FastTable)value);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				// Assignment is refused here, as in the typed indexers.
				throw new NotSupportedException();
			}
		}

		bool IList.IsFixedSize { get { return false; } }

		#endregion
		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			// The target may be any array whose element type can hold a FastTable, such as an
			// object[].
			((ICollection)list).CopyTo(array, index);
		}

		/// <summary>
		/// Locking is left to callers, who can lock on the collection itself.
		/// </summary>
		object ICollection.SyncRoot { get { return this; } }

		bool ICollection.IsSynchronized{ get { return false; } }

		#endregion
#region IDisposable Members

        public void Dispose()
        {
            // The handler list is dropped before Clear, so subscribers get no Refresh event while
            // the tables are detached from the set.
            collectionChanged = null;
			Clear();
        }

		#endregion
	}
}
