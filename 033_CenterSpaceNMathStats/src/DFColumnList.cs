/*
 * Stores IDFColumn references in a growable array, much like an ArrayList. It keeps a count of
 * live slots, a capacity that doubles when full, and a version number. Each add, insert, removal,
 * clear or element set bumps that version, so an open enumerator throws once the list changes
 * under it. Synchronized and ReadOnly wrap an existing list in a subclass with no storage of its
 * own. The synchronized wrapper locks the wrapped list's SyncRoot around each call; the read-only
 * wrapper passes reads through and throws NotSupportedException on writes. The explicit IList and
 * ICollection members cast their object arguments and pass them on to the typed members.
 */
using System;
using System.Collections;

namespace CenterSpace.NMath.Stats {
#pragma warning disable 1591
[Serializable]
	internal class DFColumnList 
		: IList
        , ICloneable
	{
		private const int DEFAULT_CAPACITY = 16;
        /// <summary>
        /// Typed enumerator contract returned by GetEnumerator; the nested Enumerator also
        /// implements IEnumerator so the non-generic IEnumerable path can cast it.
        /// </summary>
        internal interface  DFColumnListEnumerator{
           IDFColumn Current {get;}
           bool MoveNext();
           void Reset();
         }

		/// <summary>
		/// Used only to select the protected constructor that leaves m_array null, for wrapper
		/// subclasses that forward calls to another list.
		/// </summary>
		protected enum Tag{Default,}

		/// <summary>
		/// Snapshot of the live elements only, sized to Count rather than to Capacity; Count and
		/// CopyTo are virtual, so on a wrapper this reads the wrapped list.
		/// </summary>
		internal IDFColumn[] ToArray()
		{
			lock ( SyncRoot )
			{
				IDFColumn[] array = new IDFColumn[Count];
				CopyTo( array );
				return array;
			}
		}

	  /// <summary>
	  /// Slots 0 to m_count-1 hold the elements; the rest, up to the array's length, is spare
	  /// capacity.
	  /// </summary>
	  private IDFColumn[] m_array;

		internal static DFColumnList Synchronized( DFColumnList list )
		{
			if ( list == null )
				throw new ArgumentNullException("list");
			return new SyncDFColumnList( list );
		}

		internal static DFColumnList ReadOnly( DFColumnList list )
		{
			if ( list == null )
				throw new ArgumentNullException("list");
			return new ReadOnlyDFColumnList( list );
		}

		private int m_count = 0;
		/// <summary>
		/// Not serialized, so a deserialized list starts again at version 0.
		/// </summary>
		[NonSerialized]
		private int m_version = 0;

		internal DFColumnList()
		{
			m_array = new DFColumn[DEFAULT_CAPACITY];
		}

		internal DFColumnList( int capacity )
		{
			m_array = new DFColumn[capacity];
		}

		internal DFColumnList( DFColumnList c )
		{
			m_array = new DFColumn[c.Count];
			AddRange( c );
		}

		internal DFColumnList( DFColumn[] a )
		{
			m_array = new DFColumn[a.Length];
			AddRange( a );
		}

		protected DFColumnList( Tag t )
		{
			m_array = null;
		}

		public virtual int Count
		{
			get { return m_count; }
		}

		internal virtual void CopyTo(IDFColumn[] array)
		{
			this.CopyTo(array , 0);
		}

		internal virtual void CopyTo(IDFColumn[] array, int start)
		{
			// Throws when the elements don't fit after start: 5 elements, a 6-slot array and start
			// 2 leave only 4 slots, so 5 > 4 fails.
			if ( m_count > array.GetUpperBound(0) + 1 - start )
				throw new ArgumentException("Destination array was not long enough.");
			Array.Copy( m_array, 0, array, start, m_count );
		}
		
		public virtual bool IsSynchronized
		{
			// A base list reports the backing array's flag, which for a plain array is false; only
			// the synchronized wrapper reports true.
			get { return m_array.IsSynchronized; }
		}

		public virtual object SyncRoot
		{
			// The list itself is the lock object, and this is what the synchronized wrapper
			// captures.
			get { return this; }
		}
 
        internal virtual IDFColumn this[int index] {
		get 
		{ 
			ValidateIndex (index);
			return m_array[index];
		}
		set 
		{ 
			ValidateIndex (index);
			m_version++;
			m_array[index] = value;
		}
		}

		internal virtual int Add(IDFColumn item)
		{
			if ( m_count == m_array.Length )
				EnsureCapacity( m_count + 1 );
			
			m_array[m_count] = item;
			m_version++;
			// Returns the index the item landed at: m_count is read before the post-increment, so
			// adding to a 3-element list returns 3.
			return m_count++;
		}

		public virtual void Clear()
		{
			m_version++;
			// Clearing replaces the array rather than zeroing it, so capacity falls back to 16
			// however large the list had grown.
			m_array = new IDFColumn[DEFAULT_CAPACITY];
			m_count = 0;
		}

		public virtual object Clone()
		{
			IDFColumn[] items;
			// Copies under the lock so count and elements come from one state; the clone holds the
			// same IDFColumn references, not copies of the columns, and starts with the source's
			// version.
			lock ( SyncRoot ) { items = ToArray(); }
			DFColumnList na = new DFColumnList(items.Length);
			Array.Copy(items, 0, na.m_array, 0, items.Length);
			na.m_count = items.Length;
			na.m_version = m_version;
			return na;
		}

		internal virtual bool Contains(IDFColumn item)
		{
			// Linear scan over live slots using each stored element's Equals, so the cost grows
			// with Count and the first match wins.
			for ( int i = 0; i != m_count; ++i )
				if (m_array[i].Equals(item))
				return true;
			return false;
		}

		internal virtual int IndexOf(IDFColumn item)
		{
			for ( int i = 0; i != m_count; ++i )
				if (m_array[i].Equals(item))
				return i;
			return -1;
		}

		internal virtual void Insert(int index, IDFColumn item)
		{
			// The index may equal Count here, which appends at the end.
			ValidateIndex(index,true); // allow setting at end
			if ( m_count == m_array.Length )
				EnsureCapacity( m_count + 1 );
			if ( index < m_count ) 
			{
				// After any growth, the tail shifts one slot right so the slot at index is free;
				// Array.Copy handles the overlapping range.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}
 
		internal virtual void Remove(IDFColumn item)
		{
			int i = IndexOf(item);
			if ( i < 0 )
				throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
            
			// The version is bumped here and again inside RemoveAt; open enumerators fail either
			// way.
			m_version++;
			RemoveAt(i);
		}

		internal virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			m_count--;
			// The tail shifts left over the removed slot; this is skipped when the last element
			// was removed.
			if ( index < m_count )
				Array.Copy( m_array, index + 1, m_array, index, m_count - index );
			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty single-element array of the right type and copy it 
			// over the entry we want to erase.
			IDFColumn[] temp = new IDFColumn[1];
			Array.Copy( temp, 0, m_array, m_count, 1 );
			m_version++;
		}

		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		internal virtual DFColumnListEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		internal virtual int Capacity 
		{
			get { return m_array.Length; }
			set 
			{
				// Capacity never goes below Count. A smaller request is raised to Count, and a
				// request of 0, possible only on an empty list, gives a fresh 16-slot array.
				if ( value < m_count )
					value = m_count;
				if ( value != m_array.Length ) 
				{
					if ( value > 0 ) 
					{
						DFColumn[] temp = new DFColumn[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp;
					}
					else 
					{
						m_array = new DFColumn[DEFAULT_CAPACITY];
					}
				}
 			}
		}

			// ArrayList::AddRange(DFColumnList)
		internal virtual int AddRange(DFColumnList x)
		{
			IDFColumn[] items = x.ToArray();
			// Also grows when the new items would fill the array exactly, so at least one spare
			// slot remains; the return value is the new Count.
			if ( m_count + items.Length >= m_array.Length )
				EnsureCapacity( m_count + items.Length );
			// Only the first x.Count elements of the source are copied; its unused tail is
			// ignored.
			Array.Copy( items, 0, m_array, m_count, items.Length );
			m_count += items.Length;
			m_version++;
			return m_count;
		}

			// ArrayList::AddRange(DFColumn[])
		internal virtual int AddRange(DFColumn[] x)
		{
			if ( m_count + x.Length >= m_array.Length )
				EnsureCapacity( m_count + x.Length );
			Array.Copy( x, 0, m_array, m_count, x.Length );
			m_count += x.Length;
			m_version++;
			return m_count;
		}

			// ArrayList::TrimToSize()
		internal virtual void TrimToSize()
		{
			// Shrinks the array to Count; on an empty list the Capacity setter turns the 0 into
			// 16.
			Capacity = m_count;
		}

		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false);
		}

		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// Inserts may target Count itself; reads, writes and removals must hit an existing
			// element, so on an empty list they always throw.
			int max = (allowEqualEnd) ? (m_count) : (m_count-1);
			if (i < 0 || i > max)
				throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", i, "Specified argument was out of the range of valid values.");
		}
		private void EnsureCapacity(int min)
		{
			// Doubles the array, or starts at 16 from empty, then takes the requested minimum if
			// doubling is not enough: a 16-slot list asked for 50 goes to 50, one asked for 17
			// goes to 32.
			int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
			if (newCapacity < min) 
				newCapacity = min;
			this.Capacity = newCapacity;
		}
		private class Enumerator
			: IEnumerator
			, DFColumnListEnumerator
		{
			
			private DFColumnList m_collection;
			private int m_index;
			private int m_version;
            
			internal Enumerator(DFColumnList tc)
			{
				m_collection = tc;
				m_index = -1;
				// Remembers the list's version so MoveNext can detect changes made after the
				// enumerator was created.
				m_version = tc.m_version;
			}

			public IDFColumn Current
			{
				// Reads through the indexer, so Current before the first MoveNext or after the end
				// throws ArgumentOutOfRangeException.
				get {return m_collection[m_index]; }
			}

			public bool MoveNext()
			{
				if (m_version != m_collection.m_version)
					throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
				++m_index;
				return (m_index < m_collection.Count) ? true : false;
			}

			public void Reset()
			{
				// Rewinds without refreshing the saved version, so an enumerator over a changed
				// list still throws on its next MoveNext.
				m_index = -1;
			}

			object IEnumerator.Current
			{
				get {return this.Current; }
			}
		} 

		private class SyncDFColumnList 
			: DFColumnList
		{
			private DFColumnList m_collection;
			private object m_root;
          
			internal SyncDFColumnList( DFColumnList list )
				: base( Tag.Default )
			{
				// For a plain list the wrapped list's SyncRoot is the list itself, so code locking
				// that list and calls through this wrapper exclude each other.
				m_root = list.SyncRoot;
				m_collection = list;
			}

			internal override void CopyTo(IDFColumn[] array)
			{
				lock( m_root )
					m_collection.CopyTo(array);
			}
			internal override void CopyTo(IDFColumn[] array, int start)
			{
				lock( m_root )
					m_collection.CopyTo(array, start);
			}
			public override int Count
			{
				get { lock ( m_root ) { return m_collection.Count; } }
			}
          
			public override bool IsSynchronized
			{
				get { return true; }
			}

			public override object SyncRoot
			{
				get { return m_root; }
			}
 
			internal override IDFColumn this[int i]
			{
				get { lock( m_root ) { return m_collection[i]; } }
				set { lock( m_root ) {m_collection[i] = value; } }
			}
			internal override int Add(IDFColumn x)
			{
				lock ( m_root ) { return m_collection.Add(x); }
			}

			public override void Clear()
			{
				lock ( m_root ) { m_collection.Clear(); }
			}

			internal override bool Contains(IDFColumn x)
			{
				lock ( m_root ) { return m_collection.Contains(x); }
			}

			internal override int IndexOf(IDFColumn x)
			{
				lock ( m_root ) { return m_collection.IndexOf(x); }
			}

			internal override void Insert(int pos, IDFColumn x)
			{
				lock ( m_root ) { m_collection.Insert(pos, x); }
			}
          
			internal override void Remove(IDFColumn x)
			{
				lock ( m_root ) { m_collection.Remove(x); }
			}

			internal override void RemoveAt(int pos)
			{
				lock ( m_root ) { m_collection.RemoveAt(pos); }
			}

			public override bool IsFixedSize
			{
				get { return m_collection.IsFixedSize; }
			}

			public override bool IsReadOnly
			{
				get { return m_collection.IsReadOnly; }
			}

			internal override DFColumnListEnumerator GetEnumerator()
			{
				// Only the creation of the enumerator is locked, not the walk, so callers
				// iterating a shared list must hold SyncRoot for the whole loop.
				lock ( m_root ) { return m_collection.GetEnumerator(); }
			}

			internal override int Capacity 
			{
				get { lock ( m_root ) { return m_collection.Capacity; } }
				set { lock ( m_root ) { m_collection.Capacity = value; } }
			}

			internal override int AddRange(DFColumnList x)
			{
				lock ( m_root ) { return m_collection.AddRange(x); }
			}
			internal override int AddRange(DFColumn[] x)
			{
				lock ( m_root ) { return m_collection.AddRange(x); }
			}
		}

		private class ReadOnlyDFColumnList 
			: DFColumnList
		{
			private DFColumnList m_collection;

			internal ReadOnlyDFColumnList( DFColumnList list )
				: base( Tag.Default )
			{
				// Holds a reference rather than a copy, so later changes made through the wrapped
				// list show through this view.
				m_collection = list;
			}

			// method implementations    
			internal override void CopyTo(IDFColumn[] array)
			{
				m_collection.CopyTo(array);
			}
			internal override void CopyTo(IDFColumn[] array, int start)
			{
				m_collection.CopyTo(array, start);
			}
			public override int Count
			{
				get { return m_collection.Count; }
			}
          
			public override bool IsSynchronized
			{
				get { return m_collection.IsSynchronized; }
			}

			public override object SyncRoot
			{
				get { return m_collection.SyncRoot; }
			}
 
			internal override IDFColumn this[int i]
 
			{
				get { return m_collection[i]; }
				set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
			}
			internal override int Add(IDFColumn x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Clear()
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			internal override bool Contains(IDFColumn x)
			{
				return m_collection.Contains(x);
			}

			internal override int IndexOf(IDFColumn x)
			{
				return m_collection.IndexOf(x);
			}

			internal override void Insert(int pos, IDFColumn x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}
          
			internal override void Remove(IDFColumn x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			internal override void RemoveAt(int pos)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override bool IsFixedSize
			{
				get { return true; }
			}

			public override bool IsReadOnly
			{
				get { return true; }
			}

			internal override DFColumnListEnumerator GetEnumerator()
			{
				return m_collection.GetEnumerator();
			}

			internal override int Capacity 
			{
				get { return m_collection.Capacity; }
				set { throw new NotSupportedException("This is a Read Only Collection and can not be modified");	}
			}

			internal override int AddRange(DFColumnList x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}
			internal override int AddRange(DFColumn[] x)
			{
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}
		}

		bool System.Collections.IList.IsReadOnly
		{
			get
			{
			  return this.IsReadOnly;
			}
		}
		object System.Collections.IList.this[int i] 
 
		{
			get { return this[i]; }
			// Casts before storing, so a value that isn't an IDFColumn fails with
			// InvalidCastException and the list is left untouched.
			set { this[i] = (IDFColumn) value; }
		}
		int System.Collections.IList.Add(Object x)
		{
			return Add((IDFColumn)x);
		}

		bool System.Collections.IList.Contains(Object x)
		{
			return Contains((IDFColumn)x);
		}

		int System.Collections.IList.IndexOf(Object x)
		{
			return IndexOf((IDFColumn)x);
		}

		void System.Collections.IList.Insert(int pos, Object x)
		{
			Insert(pos, (IDFColumn)x);
		}
          
		void System.Collections.IList.Remove(Object x)
		{
			Remove((IDFColumn)x);
		}

		void System.Collections.IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		void System.Collections.ICollection.CopyTo(Array array, int start)
		{
			// The destination must be a DFColumn array; any other Array type fails the cast.
			CopyTo((DFColumn[]) array, start);
		}  

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// The cast works because Enumerator implements both IEnumerator and
			// DFColumnListEnumerator.
			return (IEnumerator)GetEnumerator();
		}  
  }			
#pragma warning restore 1591
}
