/*
 * Wraps an ArrayList as an IList and raises ListChanged after each change made through Add,
 * Insert, Remove, RemoveAt, Clear or the indexer setter, so listeners can follow the contents.
 * Reads, copying, synchronization and enumeration pass straight to the inner list and raise
 * nothing.
 */
using System;

namespace Quest.Toad.Plugin
{
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// Container for Menu and Task Bar items in Action Bar
	/// </summary>
	public sealed class ActionItemItemCollection : IList
	{
		private ArrayList list = new ArrayList();

		#region IList Members

		public int Add(object value)
		{
			int index = this.list.Add(value);
			this.RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			return index;
		}

		public bool Contains(object value)
		{
			return this.list.Contains(value);
		}

		public void Clear()
		{
			this.list.Clear();
			// Reset carries -1 because no single index applies, so a listener has to reread the
			// whole list.
			this.RaiseListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		public int IndexOf(object value)
		{
			return this.list.IndexOf(value);
		}

		public void Insert(int index, object value)
		{
			this.list.Insert(index, value);
			// Insertion is reported as ItemAdded at the given index, the same kind that Add
			// reports, so a listener cannot tell the two apart.
			this.RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		public void Remove(object value)
		{
			// A value not in the list gives -1 and is ignored with no event; otherwise only its
			// first occurrence is removed, through RemoveAt, so exactly one ItemDeleted is raised.
			int index = this.list.IndexOf(value);
			if (index >= 0)
			{
				this.RemoveAt(index);
			}
		}

		public void RemoveAt(int index)
		{
			// The event follows the change, so a handler already sees the shorter list; an
			// out-of-range index throws here before any event is raised.
			this.list.RemoveAt(index);
			this.RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		public object this[int index]
		{
			get
			{
				return this.list[index];
			}
			set
			{
				this.list[index] = value;
				this.RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			}
		}

		public bool IsReadOnly
		{
			get { return this.list.IsReadOnly; }
		}

		public bool IsFixedSize
		{
			get { return this.list.IsFixedSize; }
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			this.list.CopyTo(array, index);
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public object SyncRoot
		{
			get { return this.list.SyncRoot; }
		}

		public bool IsSynchronized
		{
			get { return this.list.IsSynchronized; }
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		#endregion

		#region ListChanged Event

		public event ListChangedEventHandler ListChanged;

		private void RaiseListChanged(ListChangedEventArgs args)
		{
			if (this.ListChanged != null)
			{
				this.ListChanged(this, args);
			}
		}

		#endregion
	}
}
