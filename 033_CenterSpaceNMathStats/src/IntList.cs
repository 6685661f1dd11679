/*
 * Stores ints in a growable array behind the non-generic IList interface, with typed internal
 * members for adding, inserting, removing and searching, and explicit object-typed members that
 * unbox and forward to them. m_array holds the items in its first m_count slots, and each change
 * to the contents bumps m_version so that an Enumerator created earlier throws on its next
 * MoveNext. Growth goes through EnsureCapacity and the Capacity setter, which reallocate and copy.
 * Synchronized and ReadOnly return subclasses built with the no-allocation constructor that hold
 * another IntList and forward to it, either under a lock or by refusing every change.
 */
using System;
using System.Collections;



namespace CenterSpace.NMath.Stats
{
	// Implementation of the IList interface. An array is used
	// to implement the collection.

  [Serializable]
  internal class IntList : IList, ICloneable
	{
    #region Tag class

    /// <summary>Enumeration of different Container type</summary>
    protected enum Tag
    {
      /// <summary>
	    /// The default tag
		  /// </summary>
      Default
    }
    #endregion

		#region Constructors

    /// <summary>
    /// Constructor 
    /// </summary>
    internal IntList()
    {
      // Starts with room for DEFAULT_CAPACITY items and a count of zero.
      m_array = new int [ DEFAULT_CAPACITY ];
    }

    /// <summary>
    /// Constructor with capacity
    /// </summary>
    /// <param name="capacity">the initial capacity</param>
    internal IntList( int capacity )
    {
      m_array = new int [capacity];  
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="c">array to copy from</param>
    internal IntList( IntList c )
    {
      // AddRange compares with >=, so this exact-size array is still regrown before the copy: a
      // 5-item source makes a 5-slot array that EnsureCapacity doubles to 10.
      m_array = new int [c.Count];
      AddRange (c);
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="a">array to copy from</param>
    internal IntList( int[] a )
    {
      // An empty source gives a zero-length array; AddRange then sees 0 >= 0 and EnsureCapacity
      // replaces it with DEFAULT_CAPACITY slots.
      m_array = new int [a.Length];
      AddRange (a);
    }

    /// <summary>
    /// Constructor which performs no allocation. Utility constructor for
    /// internal classes, to avoid double allocation.
    /// </summary>
    protected IntList(IntList.Tag t)  
    {
      // With m_array null, a subclass built this way must override the members that read m_array;
      // SyncIntList and ReadOnlyIntList do this by forwarding to the list they hold.
      m_array = null;
      // no allocation!
    }
		#endregion

    #region Methods

    internal virtual void CopyTo(int[] array)
    {
      CopyTo(array, 0);
    }

    internal virtual void CopyTo(int[] array, int start)
    {
      // The right side is the room left from start: a 10-slot array with start 4 has 6 slots, so a
      // count of 7 throws before anything is copied.
      if (m_count > array.GetUpperBound (0) + 1 - start)
        throw new ArgumentException("Destination array was not long enough.");
      Array.Copy (m_array, 0, array, start, m_count);
    }

    #endregion

    #region Properties

    public virtual int Count
    {
      get
      {
        return m_count;
      }
    }

    public virtual bool IsSynchronized
    {
      get
      {
        // Reports the backing array's flag, which is false for a plain array, rather than whether
        // this list is locked; SyncIntList overrides it to return true.
        return m_array.IsSynchronized;
      }
    }

    public virtual object SyncRoot 
    {
      get
      {
        // The list is its own lock object, so a SyncIntList wrapping it and ToArray both lock on
        // this instance.
        return this;
      }
    }

    #endregion

    #region Indexer

    internal virtual int this[ int index ]
    {
      get
      {
        // Bounds are checked against m_count, not the array length, so spare capacity slots past
        // the count cannot be read or written.
        ValidateIndex(index);
        return m_array[index];
      }
      set
      {
        ValidateIndex(index);
        // Even overwriting a slot counts as a change, so any enumerator already running will
        // throw.
        ++m_version;
        m_array[index] = value;
      }
    }

    #endregion

    #region Methods

    internal virtual int Add( int item )
    {
      // The array grows only when every slot is used; otherwise the item goes into the next spare
      // slot.
      if ( m_count == m_array.Length )
          EnsureCapacity(m_count + 1);
      
      m_array[m_count] = item;
      m_version++;

      // Returns the index the item landed at: with 3 items it is stored at 3, 3 is returned, and
      // the count becomes 4.
      return m_count++;
    }

		public virtual void Clear()
    {
      ++m_version;
      // Replacing the array also drops any larger capacity reached before.
      m_array = new int[DEFAULT_CAPACITY]; // force reset ...
      m_count = 0;
    }

    public virtual object Clone()
    {
      // The clone's array is sized to exactly Count, so setting its count to the array length
      // gives it the same count; the items are copied, so later changes to either list do not show
      // in the other.
      IntList newColl = new IntList(Count);  
      CopyTo(newColl.m_array, 0);
      newColl.m_count = newColl.m_array.Length;
      newColl.m_version = m_version;
      return newColl;
    }

    internal virtual bool Contains( int item )
    {
      for ( int i = 0; i != m_count; ++i )
          if ( m_array[i].Equals ( item ) ) 
            return true;
      return false;    
    }

    internal virtual int IndexOf( int item )
    {
      for ( int i = 0; i != m_count; ++i )
          if ( m_array [ i ].Equals ( item ) )
            return i;
      return -1;
    }

    internal virtual void Insert( int index, int item )
    {
      // Insert accepts index == m_count, which appends at the end.
      ValidateIndex(index, true);
      if ( m_count == m_array.Length )
          EnsureCapacity(m_count + 1);

      // Moves the tail right by one to open the slot: inserting into [a,b,c] at 1 copies b,c to
      // slots 2 and 3.
      if ( index < m_count )
        Array.Copy ( m_array, index, m_array, index + 1, m_count - index );
      
      m_array[index] = item;
      m_count++;
      m_version++;
    }

    internal virtual void Remove( int item )
    {
      // Only the first matching item is removed, and a missing item throws instead of being
      // ignored.
      int i = IndexOf(item);
      if ( i < 0 )
          throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
      m_version++;
      RemoveAt(i);
    }

    internal virtual void RemoveAt( int index )
    {
      ValidateIndex(index);

      // Decrementing first makes m_count - index the number of items after the removed one: with 4
      // items and index 1, m_count becomes 3, slots 2..3 move to 1..2, and slot 3 is zeroed.
      m_count--;
      
      if (index < m_count)
        Array.Copy( m_array, index + 1,  m_array, index, m_count - index);
      
      // We can't set the deleted entry equal to null, because it might be a value type.
      // Instead, we'll create an empty single-element array of the right type and copy it 
      // over the entry we want to erase.
      int[] temp = new int[1];
      Array.Copy( temp, 0, m_array, m_count, 1);
      m_version++;
    }

    public virtual bool IsFixedSize
    {
      get
      {
        return false;
       }
    }

    public virtual bool IsReadOnly
    {
      get
      {
        return false;
      }
    }	

    internal virtual IIntListEnumerator GetEnumerator()
    {
      return new Enumerator(this);
    }

    internal virtual int Capacity
    {
      get
      {
        return m_array.Length;
      }
      set
      {
        // Clamping to m_count keeps the capacity from dropping below the stored items, so
        // TrimToSize shrinks the array to exactly the count.
        if ( value < m_count )
          value = m_count;
        
        if ( value != m_array.Length )
        {
          if ( value > 0 )
          {
            int[] temp = new int[value];
            Array.Copy ( m_array, temp, m_count );
            m_array = temp;
          }
          else
          {
            m_array = new  int[DEFAULT_CAPACITY]; // We don't want to go down zero, when items are removed.
          }
        }
      }
    }

    internal virtual int AddRange( IntList x )
    {
      // The check uses the combined count, so one reallocation covers the whole range.
      if (m_count + x.Count >= m_array.Length)
        EnsureCapacity( m_count + x.Count );
      x.CopyTo ( m_array, m_count );
      m_count += x.Count;
      m_version ++;
      return m_count;
    }

    internal virtual int AddRange( int[] x )
    {
      if (m_count + x.Length >= m_array.Length)
        EnsureCapacity( m_count + x.Length );
      Array.Copy ( x, 0, m_array, m_count, x.Length );
      m_count += x.Length;
      m_version ++;
      return m_count ;
    }

    internal virtual void TrimToSize()
    {
      this.Capacity = m_count;
    }

    /// <summary>
    /// Walks the list by index through the indexer, remembering the version it saw when created.
    /// </summary>
    private class Enumerator : IEnumerator, IIntListEnumerator 
    {
      internal Enumerator ( IntList tc )
      {
        m_collection = tc;
        m_index = -1;
        m_version = tc.m_version;
      }

      public int Current
      {
        get
        {
          // Goes through the list's indexer, so reading Current before the first MoveNext or after
          // MoveNext returns false throws ArgumentOutOfRangeException.
          return m_collection[m_index];
        }
      }

      public bool MoveNext()
      {
        // A different version means the list changed after this enumerator was made, so it stops
        // instead of reading shifted or stale slots.
        if ( m_version != m_collection.m_version ) 
            throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
        
        ++m_index;
        return ( m_index < m_collection.Count ) ? true : false;
      }

      public void Reset()
      {
        m_index = -1;
      }

      object IEnumerator.Current
      {
        get
        {
          return this.Current;
        }
      }
    
      private IntList m_collection;
      private int m_index;
      private int m_version;
    }

    internal static IntList Synchronized ( IntList list )
    {
      if (list == null) throw new ArgumentNullException("list");
      return new SyncIntList(list);
    }

    internal static IntList ReadOnly(IntList list)
    {
      if (list == null) throw new ArgumentNullException("list");
      return new ReadOnlyIntList(list);
    }

    private class SyncIntList : IntList 
    {
      internal SyncIntList ( IntList list ) : base ( IntList.Tag.Default )
      {
        // Takes the wrapped list's SyncRoot, so a plain IntList is its own lock, and wrapping a
        // SyncIntList again reuses the same lock object.
        m_root = list.SyncRoot;
        m_collection = list; 
      }
      
      internal override void CopyTo(int[] array)
      {
        lock (m_root)
          m_collection.CopyTo(array);
      }

      internal override void CopyTo(int[] array, int start)
      {
        lock (m_root)
          m_collection.CopyTo(array,start);
      }
      
      public override int Count 
      {
        get
        { 
          lock (m_root)
          {
            return m_collection.Count;
          } 
        }
      }

      public override bool IsSynchronized
      {
        get
        {
          return true;
        }
      }

      public override object SyncRoot
      {
        get
        {
          return this.m_root;
        }
      }
    
      internal override int this[ int i ]
      {
        get
        { lock ( m_root ) { return m_collection[i]; } }
        set
        { lock ( m_root ) { m_collection[i] = value; } }
      }

      internal override int Add( int x )
      { lock ( m_root ) { return m_collection.Add ( x ); } }

      public override void Clear()
      { lock ( m_root ) { m_collection.Clear(); } }

      internal override bool Contains( int x )
      { lock ( m_root ) { return m_collection.Contains ( x ); } }

      internal override int IndexOf( int x )
      { lock ( m_root ) { return m_collection.IndexOf ( x ); } }

      internal override void Insert( int pos, int x )
      { lock ( m_root ) { m_collection.Insert ( pos, x ); } }

      internal override void Remove( int x )
      { lock ( m_root ) { m_collection.Remove ( x ); } }

      internal override void RemoveAt( int pos )
      { lock ( m_root ) { m_collection.RemoveAt ( pos ); } } 

      public override bool IsFixedSize
      {
        get
        { return m_collection.IsFixedSize; }
      }

      public override bool IsReadOnly
      {
        get
        { return m_collection.IsReadOnly; }
      }

      /// <summary>
      /// Only creating the enumerator is locked; stepping through it happens outside the lock, and
      /// the version check still throws if another thread changes the list.
      /// </summary>
      internal override IIntListEnumerator GetEnumerator()
      { lock ( m_root ) { return m_collection.GetEnumerator();} }

      internal override int Capacity
      {
        get
        { lock ( m_root ) { return m_collection.Capacity; } }
        set
        { lock ( m_root ) { m_collection.Capacity = value; } }
      }

      internal override int AddRange(IntList x)
      { lock ( m_root ) { return m_collection.AddRange ( x ); } }

      internal override int AddRange( int[] x )
      { lock (m_root) { return m_collection.AddRange(x); } }
  
      private IntList m_collection;
      private object m_root;
    }

    private class ReadOnlyIntList : IntList 
    {
      internal ReadOnlyIntList ( IntList list ) : base (Tag.Default) 
      { 
        // The wrapper is a view, so changes made through the wrapped list still show through it.
        m_collection = list; 
      }
      
      internal override void CopyTo(int[] array)
      {
        m_collection.CopyTo(array);
      }

      internal override void CopyTo(int[] array, int start)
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
        get {  return this.m_collection.SyncRoot; }
      }
    
      internal override int this[ int i ]
      {
        get {  return m_collection[i]; }
        set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
      }

      internal override int Add( int x )
      { throw new NotSupportedException("This is a Read Only Collection and can not be modified");  }

      public override void Clear()
      {  throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

      internal override bool Contains( int x )
      {  return m_collection.Contains ( x ); }
      
      internal override int IndexOf( Int32 x )
      {  return m_collection.IndexOf ( x ); }

      internal override void Insert( int pos, int x )
      { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

      internal override void Remove( int x )
      { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

      internal override void RemoveAt( int pos )
      { throw new NotSupportedException ("This is a Read Only Collection and can not be modified"); } 

      public override bool IsFixedSize
      { get { return true; }  }

      public override bool IsReadOnly
      { get { return true; }  }

      internal override IIntListEnumerator GetEnumerator()
      { return m_collection.GetEnumerator(); }

      internal override int Capacity
      {
        get { return m_collection.Capacity; }
        set {  throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
      }

      internal override int AddRange(IntList x)
      { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }

      internal override int AddRange(int[] x)
      { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
   
      private IntList m_collection;
    }
    #endregion

		#region Data and methods for array implementation

		// The default capacity of the ArrayList.
		private const int DEFAULT_CAPACITY = 16;
		// Logically, the ArrayList encapsulates an array and a count (size).
		// The array behind the ArrayList will always be greater than or equal
		// to the count.
		private int[] m_array;
		// The number of elements actually stored in the ArrayList.
		private int m_count = 0;
		// A version number that is incremented whenever an insertion operation
		// occurs.
		// The version is used to ensure that enumerators are up-to-date with
		// the state of the ArrayList. Any modification to the ArrayList will
		// cause this version number to change, which will cause an enumerator
		// to become invalid.
		[NonSerialized]
		private int m_version = 0;
    
    internal interface IIntListEnumerator
		{
      int Current {get;}
      bool MoveNext();
      void Reset();
    }
  
		#endregion
    
    internal int[] ToArray()
    {
      // Locking SyncRoot keeps the count and the copy consistent when other code holds the same
      // lock, as SyncIntList methods do.
      lock (SyncRoot)
      {
        int[] array = new int[this.Count];
        this.CopyTo(array);
        return array;
      }
    }

    #region Utility Methods

    private void ValidateIndex(int i)
    {
      ValidateIndex(i, false);
    }

    private void ValidateIndex(int i, bool allowEqualEnd)
    {
      // With 3 items, Insert accepts 0..3 and every other caller accepts 0..2; anything outside
      // throws ArgumentOutOfRangeException.
      int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
      if (i < 0 || i > max)
        throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", i, "Specified argument was out of the range of valid values.");
    }
    
    private void EnsureCapacity( int min )
    {
      // Doubles the array, or uses DEFAULT_CAPACITY when it is empty, and takes min if that is
      // still too small: 16 slots needing 40 becomes 40, not 32.
      int newCapacity = ( ( m_array.Length == 0 ) ?  DEFAULT_CAPACITY : m_array.Length * 2 ) ;
      
      if (newCapacity < min)
        newCapacity = min;
      Capacity = newCapacity;
    }

    #endregion

    #region Explicit IList Implementations
    void ICollection.CopyTo(Array array, int start)
    {
      // Any array that is not an int[] makes this cast throw InvalidCastException.
      this.CopyTo((int[])array, start);
    }

    object IList.this[int i]
    {
      get 
      {
        return this[i];
      }
      set
      {
        // The unboxing cast needs a boxed int: a boxed long or a null value throws instead of
        // being converted.
        this[i] = (int)value;
      }
    }

    int IList.Add( object x)
    {
      return Add((int)x);
    }

    bool IList.Contains( object x)
    {
      return Contains((int)x);
    }

    int IList.IndexOf( object x)
    {
      return IndexOf((int)x);
    }

    void IList.Insert( int pos, object x)
    {
      Insert(pos, (int)x);
    }

    void IList.Remove( object x)
    {
      Remove((int)x);
    }

    void IList.RemoveAt( int pos)
    {
      RemoveAt(pos);
    }
    #endregion

    #region Explicit IList Implementations
    IEnumerator IEnumerable.GetEnumerator()
    {
      // Enumerator implements both IEnumerator and IIntListEnumerator, so the cast succeeds for
      // the enumerators this class creates.
      return (IEnumerator)this.GetEnumerator();
    }
    #endregion
  }
}
