/*
 * Implements a growable list of doubles kept in a buffer array whose first m_count slots hold the
 * elements, with the buffer doubling when it runs out of room. Every change to the elements bumps
 * a version counter that enumerators check on each MoveNext, so editing the list while enumerating
 * it throws. Synchronized and ReadOnly return wrappers built through the Tag constructor, which
 * allocate no buffer and forward to the wrapped list, either under a shared lock or by rejecting
 * writes with NotSupportedException. The non-generic IList and ICollection members unbox or cast
 * to double and hand off to the typed members.
 */
using System;
using System.Collections;
using System.Threading;

namespace CenterSpace.NMath.Stats {

///<summary>A list of doubles data structure.</summary>
//===========================================================
[Serializable()]
internal class DoubleList : IList, ICloneable {
   //
   // WARNING if you change this, you must also change the code
   // in the constructors
   //
   #region Fields

   private const int DEFAULT_CAPACITY = 16;

   /// <summary>
   /// Number of live elements; buffer slots from m_count up to m_array.Length are spare capacity.
   /// </summary>
   private int m_count = 0;
   /// <summary>
   /// Null in wrapper instances, which keep their data in the wrapped list instead.
   /// </summary>
   private double[] m_array;

   /// <summary>
   /// Not serialized, so a deserialized list starts its version at 0; only enumerators compare it.
   /// </summary>
   [NonSerialized]
   private int m_version = 0;
   #endregion

   #region Array functions
   /// <summary>Creates a new array from a DoubleList.</summary>
	internal double[] ToArray() {
      // Reads through the virtual Count and CopyTo, so on a wrapper the snapshot comes from the
      // wrapped list under its lock; the result is a new array sized to Count, never the buffer
      // itself.
      lock (SyncRoot) {
         double[] a = new double[Count];
         CopyTo(a);
         return (a);
      }
   }
 
   #endregion
  
   #region Thread-Safe functions

   /// <summary>Retrieves a synchronized (thread-safe) wrapper for a DoubleList.</summary>
   internal static DoubleList Synchronized(DoubleList list) {
      if (list == null)
         throw new ArgumentNullException("list");
      // No data is copied; the wrapper and the original share the same elements and the same lock
      // object.
      return new SyncDoubleList(list);
   }
   #endregion

   #region Read Only functions

   /// <summary>Retrieves a read-only wrapper around a DoubleList.</summary>
   internal static DoubleList ReadOnly(DoubleList list) {
      if (list == null)
         throw new ArgumentNullException("list");
      // The wrapper holds a reference, so changes made through the original list stay visible
      // through it.
      return new ReadOnlyDoubleList(list);
   }
   #endregion

   #region Constructors
   
   internal DoubleList() {
      m_array = new double[DEFAULT_CAPACITY];
   }

   internal DoubleList(int capacity) {
      // A capacity of 0 is accepted; the first Add then grows the buffer to DEFAULT_CAPACITY
      // through EnsureCapacity.
      m_array = new double[capacity];
   }

   internal DoubleList(DoubleList c) {
      m_array = new double[c.Count];
      // AddRange grows whenever the new count reaches the buffer length, so an exact fit still
      // regrows: copying a 5-element list allocates 5 slots and then 10, and an empty source ends
      // with DEFAULT_CAPACITY.
      AddRange(c);
   }

   internal DoubleList(double[] a) {
      m_array = new double[a.Length];
      AddRange(a);
   }

   /// <summary>Allow the creation of special types of collections without having to allocate memory</summary>
   protected enum Tag {Default};
   protected DoubleList(Tag t) {
      // Leaves the buffer null; only the wrapper subclasses use this, and their overrides read the
      // wrapped list instead.
      m_array = null;
   }

   #endregion

   #region Count

   /// <summary>Returns the number of items in the list.</summary>
   public virtual int Count {
      get {
         return m_count; 
      }
   }

   #endregion

   #region CopyTo()

   internal virtual void CopyTo(double[] array) {
      this.CopyTo(array, 0);
   }

   internal virtual void CopyTo(double[] array, int start) {
      // GetUpperBound(0) + 1 is the destination length, so m_count slots must remain from start: 3
      // elements fit into a 5-slot array at start 2 but throw at start 3.
      if (m_count > array.GetUpperBound(0) + 1 - start)
         throw new ArgumentException("Destination array was not long enough.");
      
      Array.Copy(m_array, 0, array, start, m_count);
   }
   #endregion
   
   #region IsSynchronized

   /// <summary>
   /// Determines if the list is synchronized (thread-safe).
   /// </summary>
   public virtual bool IsSynchronized {
      get {
         // Array.IsSynchronized is false for arrays, so a plain list reports false; SyncDoubleList
         // overrides this to return true.
         return m_array.IsSynchronized; 
      }
   }
   #endregion
   #region SyncRoot 
  
   public virtual object SyncRoot {
      get {
         // A plain list locks on itself; both wrappers override this to hand out the wrapped
         // list's lock object.
         return this; 
      }
   }
   #endregion

   #region this []
   internal virtual double this[int index] {
      get { 
         // Only indices below Count are accepted, even when the buffer has spare slots beyond it.
         ValidateIndex(index); 
         return m_array[index]; 
      }
      set { 
         ValidateIndex(index); 
         // A write counts as a modification, so replacing an element in place also invalidates
         // open enumerators.
         ++m_version; 
         m_array[index] = value;
      }
   }
   #endregion

   #region Add()
   
   internal virtual int Add(double item) {
      if (m_count == m_array.Length)        
         EnsureCapacity(m_count + 1);

      m_array[m_count] = item;
      m_version++;

      // The post-increment returns the index the item landed at, as IList.Add requires; the first
      // add to an empty list returns 0.
      return m_count++;
   }
   #endregion

   #region Clear()
     
   public virtual void Clear() {
      ++m_version;
      // Replaces the buffer instead of only resetting the count, so a large list gives up its
      // storage and drops back to DEFAULT_CAPACITY slots.
      m_array = new double[DEFAULT_CAPACITY];
      m_count = 0;
   }
   #endregion

   #region Clone()
   
   /// <summary>
   /// The wrappers do not override this, so cloning a synchronized or read-only wrapper yields a
   /// plain, writable DoubleList holding a snapshot of the wrapped data.
   /// </summary>
   public virtual object Clone() {
      double[] a = ToArray();
      // Sized exactly to the element count; filling the buffer directly skips AddRange, so there
      // is no extra regrowth.
      DoubleList la = new DoubleList(a.Length);
      Array.Copy(a, 0, la.m_array, 0, a.Length);
      la.m_count = a.Length;
      la.m_version = m_version;
      return la;
   }
   #endregion
   #region Contains()
      
   internal virtual bool Contains(double item) {
      // Double.Equals treats NaN as equal to NaN, so unlike == this finds NaN entries; only the
      // first m_count slots are scanned.
      for (int i=0; i != m_count; ++i) 
         if (m_array[i].Equals(item)) 
            return true;
      return false;
   }
   #endregion
   #region IndexOf()

   internal virtual int IndexOf(double item) {
      // Returns the first matching position, using the same NaN-matching equality as Contains.
      for (int i=0; i != m_count; ++i)
         if (m_array[i].Equals(item))
            return i;
      return -1;
   }
   #endregion

   #region Insert()
    
   internal virtual void Insert(int index, double item) {
      ValidateIndex(index, true); // can add at last element
      if (m_count == m_array.Length) 
         EnsureCapacity(m_count + 1);
      // Shifts the tail right by one before writing: inserting 9 at index 1 into [1,2,3] copies
      // [2,3] to slots 2..3, giving [1,9,2,3]. Array.Copy handles the overlapping ranges, and when
      // index equals Count nothing moves, so the call acts as Add.
      if (index < m_count) {
         Array.Copy(m_array, index, m_array, index + 1, m_count - index);
      }
      m_array[index] = item;
      m_count++;
      m_version++;
   }
   #endregion

   #region Remove()
     
   internal virtual void Remove(double item) {
      // Only the first occurrence is removed, and an absent item throws instead of being ignored.
      int i = IndexOf(item);
      if (i < 0) 
         throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
      ++m_version;
      RemoveAt(i);
   }
   #endregion

   #region RemoveAt()
    
   internal virtual void RemoveAt(int index) {
      ValidateIndex(index); // must be non-negative and less than size.
      // Count drops first, so m_count - index is the number of trailing elements to shift:
      // removing index 1 from [1,2,3,4] copies [3,4] to slots 1..2.
      m_count--;
      if (index < m_count) {
         Array.Copy(m_array, index + 1, m_array, index, m_count - index);
      }
	    // The new one-element array holds 0.0, so this copy clears the vacated slot m_count,
	    // leaving [1,3,4] with slot 3 reset to 0.
	    double[] tempArray = new double[1];
      Array.Copy(tempArray, 0, m_array, m_count, 1);
      m_version++;
   }
   #endregion

   #region IsFixedSize
   /// <summary>
   /// Whether a list is fixed size.
   /// </summary>
   /// <remarks>
   /// Walays returns <c>false</c>.</remarks>
   public virtual bool IsFixedSize {
      get {
         return false;
      }
   }
   #endregion
   #region IsReadOnly
   /// <summary>
   /// Whether a list is ReadOnly.
   /// </summary>
   /// <remarks>
   /// Always returns <c>false</c>.</remarks>
   public virtual bool IsReadOnly {
      get {
         return false; 
      }
   }
   #endregion

   #region GetEnumerator()
   /// <summary>
   /// Returns an enumerator for the list.
   /// </summary>
   internal virtual IDoubleListEnumerator GetEnumerator() {
      return new Enumerator(this);
   }
   #endregion

   #region Capacity()

   internal virtual int Capacity {
      get {
         return m_array.Length;
      }
      set {
         // Requests below the current count are raised to it, so the capacity never drops below
         // Count.
         if (value < m_count) value = m_count;
         if (value != m_array.Length) {
            // A zero request reaches this point only when the list is empty, and it yields
            // DEFAULT_CAPACITY instead of an empty buffer.
            if (value > 0) {
               double[] newarray = new double[value];
               Array.Copy(m_array, newarray, m_count);
               m_array = newarray;
            }
            else
               m_array = new double[DEFAULT_CAPACITY];
         }
      }
   }
   #endregion

   #region AddRange()
   
   internal virtual int AddRange(DoubleList x) {
      double[] a = x.ToArray();
      // The >= test grows the buffer even when the new elements would exactly fill it.
      if (m_count + a.Length >= m_array.Length)        
         EnsureCapacity(m_count + a.Length);
      // The elements are read through ToArray, so x may also be a wrapper list.
      Array.Copy(a, 0, m_array, m_count, a.Length);
      m_count += a.Length;
      m_version++;
      return m_count;
   }

   internal virtual int AddRange(double[] x) {
      // Uses the same growth rule as the DoubleList overload: with 10 elements in 16 slots, adding
      // 40 needs 50, which is more than the doubled 32, so the buffer becomes exactly 50.
      if (m_count + x.Length >= m_array.Length)
         EnsureCapacity(m_count + x.Length);
      Array.Copy(x,0, m_array, m_count, x.Length);
      m_count += x.Length;
      m_version++;
      return m_count;
   }
   #endregion       
   #region TrimToSize()
    
   internal virtual void TrimToSize() {
      // Goes through the Capacity setter, which reallocates to exactly Count slots, or to
      // DEFAULT_CAPACITY when the list is empty.
      Capacity = m_count;
   }
   #endregion

   #region Private Methods
    
   private void ValidateIndex(int i) {
      ValidateIndex(i, false);
   }

   private void ValidateIndex(int i, bool allowEqualEnd) {
      // With allowEqualEnd the one-past-the-end index is valid, which Insert uses for appending;
      // on an empty list the strict form gives max -1 and rejects every index.
      int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
      if (i < 0 || i > max)
         throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", i, "Specified argument was out of the range of valid values.");
   }
    
   private void EnsureCapacity(int min) {
      // Doubles the buffer, starting from DEFAULT_CAPACITY for a zero-length buffer, and takes min
      // instead when doubling is not enough.
      int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
      if (newCapacity < min)
         newCapacity = min;
      Capacity = newCapacity;
   }
   #endregion

   #region Explicit ICollection Implementations
   void ICollection.CopyTo(Array array, int start) {
      // The cast throws InvalidCastException if the destination is not a double[].
      this.CopyTo((double[])array, start);
   }
   #endregion

   #region Explicit IList Implementations
   object IList.this[int i]  {
      get { 
         return this[i];
      }
      set {
         // Unboxing needs a boxed double exactly, so a boxed int or float throws
         // InvalidCastException.
         this[i] = (double)value; 
      }
   }

   int IList.Add(object x) {
      return Add((double)x);
   }

   bool IList.Contains(object x) {
      return Contains((double)x);
   }

   int IList.IndexOf(object x) {
      return IndexOf((double)x);
   }
    
   void IList.Insert(int pos, object x) {
      Insert(pos, (double)x);
   }
    
   void IList.Remove(object x) {
      Remove((double)x); 
   }

   void IList.RemoveAt(int pos) {
      RemoveAt(pos);
   }
   #endregion

   #region Explicity IEnumerable Implementation

   IEnumerator IEnumerable.GetEnumerator() {
      return (IEnumerator)GetEnumerator();
   }
   #endregion

   //============================================================
   // <summary>
   // Internal implementations
   // </summary>
   //============================================================
   #region Internal Implemetations
   //
   //WARNING: It is easy to get confused by thread-safe wrappers, 
   // they are easy to stumble over and should be studied carefully
   // before editing this code.

   //============================================================
   // Enumerator
   //============================================================
   #region Enumerator
   private class Enumerator : IEnumerator, IDoubleListEnumerator {
      private DoubleList m_collection;
      private int        m_index;
      private int        m_version;

      internal Enumerator(DoubleList tc) { 
         m_collection = tc; 
         m_index = -1; 
         // MoveNext compares against the version taken here; Reset does not refresh it, so once
         // the list changes this instance can no longer enumerate it.
         m_version = tc.m_version;
      }

      public double Current {
         get { 
            // Reads through the bounds-checked indexer, so Current before the first MoveNext
            // (index -1) or after the last element throws ArgumentOutOfRangeException.
            return m_collection[m_index]; 
         } 
      }
    
      public bool MoveNext() {
         if (m_version != m_collection.m_version)
            throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
         ++m_index;
         return (m_index < m_collection.Count) ? true : false;
      }
 
      public void Reset() {
         m_index = -1;
      }

      object IEnumerator.Current {
         get {
            return Current;
         }
      }
   }
   #endregion

   #region SyncDoubleList
   /// <summary>
   /// Wrapper for a thread-safe DoubleList.
   /// </summary>
   /// <remarks>
   /// This class simply passes calls to the implementation class and is
   /// used when a client requests a thread-safe wrapper.
   /// </remarks>
   private class SyncDoubleList : DoubleList {
      // WARNING if you change this you must change the superclass ReadOnly also
      private DoubleList m_collection;
      private object     m_root;
			
			internal SyncDoubleList(DoubleList list) : base(DoubleList.Tag.Default) { 
         // Taking the wrapped list's SyncRoot means that wrapping a wrapper, or locking the
         // original directly, uses the same monitor.
         m_root = list.SyncRoot;
         m_collection = list;
      }

      internal override void CopyTo(double[] array) {
         lock(this.m_root)
            m_collection.CopyTo(array);
      }

      internal override void CopyTo(double[] array, int start) {
         lock(this.m_root)
            m_collection.CopyTo(array, start);
      }

      public override int Count {
         get {
            lock(this.m_root) 
               return m_collection.Count; 
         }
      }

      public override bool IsSynchronized {
         get {
            return true; 
         }
      }

      public override object SyncRoot {
         get {
            return this.m_root; 
         }
      }
     
      internal override double this[int i] {
         get { 
            lock(this.m_root)
               return m_collection[i]; 
         }
         set { lock(this.m_root) m_collection[i] = value; }
      }

      internal override int Add(double x) {
         lock(this.m_root)
            return m_collection.Add(x);
      }
      
      public override void Clear() {
         lock(this.m_root)
            m_collection.Clear();
      }

      internal override bool Contains(double x) {
         lock(this.m_root)
            return m_collection.Contains(x);
      }

      internal override int IndexOf(double x) {
         lock(this.m_root)
            return m_collection.IndexOf(x);
      }

      internal override void Insert(int pos, double x) {
         lock(this.m_root)
            m_collection.Insert(pos, x);
      }

      internal override void Remove(double x) {
         lock(this.m_root)
            m_collection.Remove(x);
      }
      
      internal override void RemoveAt(int pos) {
         lock(this.m_root)
            m_collection.RemoveAt(pos);
      }

      public override bool IsFixedSize {
         get {
            return m_collection.IsFixedSize; 
         }
      }
      
      public override bool IsReadOnly {
         get { 
            return m_collection.IsReadOnly; 
         }
      }

      internal override IDoubleListEnumerator GetEnumerator() {
         // The lock covers only creating the enumerator, which iterates the wrapped list directly,
         // so MoveNext and Current run without the lock.
         lock(this.m_root)
            return m_collection.GetEnumerator();
      }

      internal override int Capacity {
         get { lock (this.m_root) return m_collection.Capacity; }
         set { lock (this.m_root) m_collection.Capacity = value; }
      }
     
      internal override int AddRange(DoubleList x) {
         lock(this.m_root)
            return m_collection.AddRange(x);
      }
      
      internal override int AddRange(double[] x) {
         lock(this.m_root)
            return m_collection.AddRange(x);
      }

   } // end SyncDoubleList
   #endregion

   #region ReadOnlyDoubleList
   /// <summary>
   /// Wrapper for a read-only DoubleList.
   /// </summary>
   /// <remarks>
   /// An instance of this class passes all calls to the implementation except
   /// for modifying methods, in which it throws <see cref="NotSupportedException"/> errors.
   /// </remarks>
   private class ReadOnlyDoubleList : DoubleList {
      // WARNING if you change this you must change the superclass SyncDoubleList also
      private DoubleList m_collection;  // must use the same name as SyncDoubleList
      
      internal ReadOnlyDoubleList(DoubleList list) : base(DoubleList.Tag.Default) { 
         m_collection = list; 
      }
    
      internal override void CopyTo(double[] array) {
         m_collection.CopyTo(array);
      }

      internal override void CopyTo(double[] array, int start) {
         m_collection.CopyTo(array, start);
      }

      public override int Count {
         get { 
            return m_collection.Count; 
         }
      }
      
      public override bool IsSynchronized {
         get {
            return m_collection.IsSynchronized; 
         }
      }

      public override object SyncRoot {
         get {
            // Shares the wrapped list's lock object, so ToArray on this wrapper locks the same
            // monitor as the original.
            return m_collection.SyncRoot; 
         }
      }
     
      internal override double this[int i] {
         get { 
            return m_collection[i]; 
         }
         set { 
            throw new NotSupportedException("This is a Read Only Collection and can not be modified"); 
         }
      }

      internal override int Add(double x) {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }
      
      public override void Clear() {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }

      internal override bool Contains(double x) {
         return m_collection.Contains(x);
      }

      internal override int IndexOf(double x) {
         return m_collection.IndexOf(x);
      }

      internal override void Insert(int pos, double x) {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }

      internal override void Remove(double x) {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }
    
      internal override void RemoveAt(int pos) {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }

      public override bool IsFixedSize {
         get {
            return true; 
         }
      }
      
      public override bool IsReadOnly {
         get { 
            return true; 
         }
      }

      internal override IDoubleListEnumerator GetEnumerator() {
         // Hands out the wrapped list's own enumerator, which still throws on MoveNext if the list
         // is changed through another reference.
         return m_collection.GetEnumerator();
      }

      internal override int Capacity {
         get { return m_collection.Capacity; }
         set { throw new NotSupportedException("This is a Read Only Collection and can not be modified");}
      }
     
      internal override int AddRange(DoubleList x) {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }
      
      internal override int AddRange(double[] x) {
         throw new NotSupportedException("This is a Read Only Collection and can not be modified");
      }

   } // ReadOnlyDoubleList
   #endregion
   #endregion
 
   //============================================================
   // External Implemetations
   //============================================================
   #region External Implementations

   internal interface IDoubleListEnumerator {
      /// <summary>
      /// Returns each element as a double without boxing; the Enumerator class also implements
      /// IEnumerator for the non-generic path.
      /// </summary>
      double Current { get; }
      bool MoveNext();
      void Reset();
   }
   #endregion

} // end class DoubleList
} // end namespace
