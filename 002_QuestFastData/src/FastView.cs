using System;
using System.Collections;
using System.ComponentModel;

namespace Quest.FastData {
	/// <summary>
	/// Represents a variable view of the FastTable. This data form can sort and filter useing IFastViewSelection interface.
	/// </summary>
	public sealed class FastView : ITypedList, IBindingList, IList, ICollection, IEnumerable, IDisposable, DevExpress.Data.IRelationList {
		#region Filter class
		/// <summary>
		/// Equality filter: columns holds ordinals, and values are paired with them by position.
		/// </summary>
		internal sealed class SimpleRowFilter : IFastViewSelection {
			private int[] columns;
			private object[] values;

			/// <summary>
			/// Constructor for SimpleRowFilter
			/// </summary>
			public SimpleRowFilter(int[] columns, object[] values) {
				this.columns = columns;
				this.values = values;
				if (columns.Length != values.Length) {
					throw new FastDataException("Columns and values doesn't match for simple row filter");
				}
			}

			#region IFastViewSelection Members
			/// <summary>
			/// Returns null when any filtered column has no index. Otherwise it intersects the
			/// index lookups, starting with the index that has the highest IndexOrdinality, and
			/// stops as soon as the match is empty.
			/// </summary>
			public System.Collections.Generic.List<object[]> RowsIncluded(FastTable table) {
				FastIndex[] fis = new FastIndex[columns.Length];
				int i;
				for (i = 0; i < columns.Length; i++) {
					if ((fis[i] = table.GetColumnIndex(table.Columns[columns[i]])) == null) {
						return null;	// No index for this column.
					}
				}
				Array.Sort(fis, new IndexComparer());
				// The indexes have been reordered, so the values are paired again: fisv[i] is the
				// value for the column of fis[i].
				object[] fisv = new object[values.Length];
				int j;
				for (i = 0; i < fis.Length; i++) {
					for (j = 0; j < columns.Length; j++) {
						if (columns[j] == fis[i].IndexColumn) {
							fisv[i] = values[j];
							break;
						}
					}
				}
				System.Collections.Generic.List<object[]> match = fis[0].GetRows(fisv[0]);
				for (i = 1; i < fis.Length && match.Count > 0; i++) {
					System.Collections.Generic.List<object[]> next = new System.Collections.Generic.List<object[]>();
					foreach (object[] row in fis[i].GetRows(fisv[i])) {
						// Rows are object[] arrays, so Contains matches the same array by
						// reference, not equal contents.
						if (match.Contains(row)) {
							next.Add(row);
						}
					}
					match = next;
				}
				return match;
			}

			/// <summary>
			/// A null cell never matches. Equals needs identical types: a boxed int 1 does not
			/// equal a long 1.
			/// </summary>
			public bool RowIncluded(FastTable table, object[] row) {
				for (int i = 0; i < columns.Length; i++) {
					if (row[columns[i]] == null || !row[columns[i]].Equals(values[i])) {
						return false;
					}
				}
				return true;
			}
			#endregion

			#region IndexComparer class
			/// <summary>
			/// Comparer class for Index use. This class is used when sorting indexes by order.
			/// </summary>
			internal sealed class IndexComparer : System.Collections.Generic.IComparer<FastIndex> {
				#region IComparer<FastIndex> Members
                /// <summary>
                /// Sorts indexes by descending IndexOrdinality.
                /// </summary>
                public int Compare(FastIndex x, FastIndex y) {
					return y.IndexOrdinality - x.IndexOrdinality;
				}
				#endregion
			}
			#endregion
		}
		#endregion

		#region ViewRowCollection class
		/// <summary>
		/// Keeps the view's row list in step with the table through its RowChanged event. The
		/// subscription lasts until Dispose.
		/// </summary>
		private sealed class ViewRowCollection : BaseRowCollection, IDisposable {
			/// <summary>
			/// Constructor for ViewRowCollection
			/// </summary>
			/// <param name="table">Table object used by this view to get data</param>
			/// <param name="selection">Selection rules to get view information set</param>
			public ViewRowCollection(FastTable table, IFastViewSelection selection) : base(new FastTable.RowCollection((FastTable)null)) {
				this.table = table;
				this.selection = selection;
				table.RowChanged += new FastRowChangedHandler(table_RowChanged);
			}

			#region Events

			/// <summary>
			/// Row change event handler for view. This handler allows refresh view when table had changes in data.
			/// </summary>
			/// <param name="sender">The source of the event</param>
			/// <param name="args">The event data</param>
			private void table_RowChanged(object sender, FastRowChangedArgs args) {
				// Events that arrive before the list exists are ignored.
				if (List == null) {
					return;
				}
				int oldrow;
				switch (args.Operation) {
					case FastRowChangedArgs.RowOperation.Reset:
						RefreshView();
						break;
					case FastRowChangedArgs.RowOperation.RowAddAccepted:
					case FastRowChangedArgs.RowOperation.RowAdd:
						lock(this) {
							// Added rows that pass the filter are appended at the end, whatever
							// their position in the table.
							if (selection.RowIncluded(table, args.NewRow)) {
								List.Add(args.NewRow);
							}
						}
						break;
					case FastRowChangedArgs.RowOperation.RowRemoved:
						lock(this) {
							List.Remove(args.OldRow);
						}
						break;
					case FastRowChangedArgs.RowOperation.RowMoved:
						lock(this) {
							oldrow = List.IndexOf(args.OldRow);
							// The moved row's new array takes the old array's place, so the row
							// keeps its view position; a row the filter no longer takes leaves the
							// view, and one it now takes is appended as an added row is.
							if (!selection.RowIncluded(table, args.NewRow)) {
								if (oldrow >= 0) {
									List.RemoveAt(oldrow);
								}
							} else if (oldrow >= 0) {
								List[oldrow] = args.NewRow;
							} else {
								List.Add(args.NewRow);
							}
						}
						break;
				}
			}
			#endregion

			#region Internal mthods
			/// <summary>
			/// Method that refresh view and create new view set. This method generates new view set.
			/// </summary>
			internal void RefreshView() {
				lock(this) {
					// The whole list is replaced, not patched, so a Reset rebuilds the view from
					// the selection.
					List = table.FindRows(selection);
				}
			}
			#endregion

			#region Protected methods

			protected override IEnumerator GetTableEnumerator() {
				return new ViewEnumerator(table, List);
			}
			#endregion

			#region Implementation of IDisposable
			/// <summary>
			/// Method that unregister view from notification events. This method unchecs view from notification events generated by the table. 
			/// </summary>
			public void Dispose() {
				//	Release event link			
				table.RowChanged -= new FastRowChangedHandler(table_RowChanged);
			}

			#endregion

			#region Properties
            
			/// <summary>
			/// Indexer class, that allows select rows in view using index
			/// </summary>
			public override FastRow this[int index] {
				get {
					return new FastRow(table, (object[])List[index]);
				}
			}
			#endregion

			#region Fields
			/// <summary>
			/// Table object that is used by the view. This object will be used as selecting data source.
			/// </summary>
			internal FastTable table;

			/// <summary>
			/// IFastViewSelection object that define view selection rules. 
			/// </summary>
			internal IFastViewSelection selection;
			#endregion

		}
		#endregion

		#region ViewEnumerator class

		/// <summary>
		/// This class defines enumerator for Fast View. This class allows enumerate and get access to data stored in Fast View.
		/// </summary>
		private sealed class ViewEnumerator : IEnumerator {
			private IList list;
			private FastTable table;
			private int i = -1;

			#region Constructor
			/// <summary>
			/// Constructor for ViewEnumerator
			/// </summary>
			/// <param name="table">Table object used by this view to get data</param>
			/// <param name="list">List of rows to get access</param>
			public ViewEnumerator(FastTable table, IList list) {
				this.table = table;
				this.list = list;
			}
			#endregion

			#region Implementation of IEnumerator

			/// <summary>
			/// Method that move pointer to next row in the list. This method returns false when end of list is reached. 
			/// </summary>
			/// <returns>True when data found. False when end if list reached.</returns>
			public bool MoveNext() {
				// The enumerator reads the live list, not a snapshot. Count is checked on every
				// step, so rows added during enumeration are visited.
				lock(list) {
					i++;
					return i < list.Count;
				}
			}

			/// <summary>
			/// Method that reset the internal pointer. 
			/// </summary>
			public void Reset() {
				lock(list) {
					i = -1;
				}
			}

			/// <summary>
			/// Property that returns current row
			/// </summary>
			public object Current {
				get {
					lock(list) {
						return new FastRow(false, table, (object[])list[i]); 
					}
				}
			}
			#endregion
		}
		#endregion

		#region Contructors and destructors
		/// <summary>
		/// Constructor for FastVeiw object
		/// </summary>
		/// <param name="table">Table object that is used by the view. This object will be used as selecting data source.</param>
		/// <param name="selection">IFastViewSelection object that define view selection rules. </param>
		public FastView(FastTable table, IFastViewSelection selection) {
			// Subscribes to the table first and then fills the list.
			rows = new ViewRowCollection(table, selection);
			rows.RefreshView();
		}

		/// <summary>
		/// Constructor for FastView object
		/// </summary>
		/// <param name="table">Table object that is used by the view. This object will be used as selecting data source.</param>
		/// <param name="columns">Array of column identifiers used in the view.</param>
		/// <param name="values">Array of column values that define view.</param>
		public FastView(FastTable table, int[] columns, params object[] values) : this(table, new SimpleRowFilter(columns, values)) {
		}

		#endregion

		#region Properties

		/// <summary>
		/// This property is used to get column collection in the view
		/// </summary>
		public FastColumnCollection Columns {
			get {
				return rows.table.Columns;
			}
		}

		/// <summary>
		/// This property is used to get row collection in the view
		/// </summary>
		public BaseRowCollection Rows {
			get {
				return rows;
			}
		}

		/// <summary>
		/// This property returns internal table object
		/// </summary>
		public FastTable Table {
			get {
				return rows.table;
			}
		}
		#endregion

		#region Implementation of IList

		int IList.Add(object value) {
			throw new Exception("The method or operation is not implemented.");
		}

		void IList.Clear() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Accepts a FastRow or a raw object[] row. Any other value is looked up as null.
		/// </summary>
		bool IList.Contains(object value) {
			FastRow fr = value as FastRow;
			object[] val;
			if (fr != null) {
				val = fr.ItemArray;
			} else {
				val = value as object[];
			}
			lock(rows) {
				return rows.List.Contains(val);
			}
		}

		int IList.IndexOf(object value) {
			FastRow fr = value as FastRow;
			object[] val;
			if (fr != null) {
				val = fr.ItemArray;
			} else {
				val = value as object[];
			}
			lock(rows) {
				return rows.List.IndexOf(val);
			}
		}

		void IList.Insert(int index, object value) {
			throw new Exception("The method or operation is not implemented.");
		}

		bool IList.IsFixedSize {
			get { 
				return false;
			}
		}

		bool IList.IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// Removes from the table itself; the view drops the row when the table raises RowRemoved.
		/// </summary>
		void IList.Remove(object value) {
			FastRow fr = value as FastRow;
			object[] val;
			if (fr != null) {
				val = fr.ItemArray;
			} else {
				val = value as object[];
			}
			((IList)rows.table).Remove(val);
		}

		void IList.RemoveAt(int index) {
			lock(rows) {
				object val = rows.List[index];
				((IList)this).Remove(val);
			}
		}

		object IList.this[int index] {
			get {
				lock(rows) {
					return new FastRow(false, rows.table, (object[])rows.List[index]);
				}
			}
			set {
				throw new Exception("The method or operation is not implemented.");
			}
		}
		#endregion

		#region Implementation of ICollection

		void ICollection.CopyTo(Array array, int index) {
			lock(rows) {
				// A FastRow[] target receives wrapped rows. Any other array receives the raw
				// object[] rows.
				if (typeof(FastRow[]) == array.GetType()) {
					for (int i = 0; i < rows.List.Count; i++) {
						array.SetValue(new FastRow(false, rows.table, (object[])rows.List[i]), i + index);
					}
				} else {
					for (int i = 0; i < rows.List.Count; i++) {
						array.SetValue(rows.List[i], i + index);
					}
				}
			}
		}

		int ICollection.Count {
			get {
				lock(rows) {
					return rows.List.Count;
				}
			}
		}

		bool ICollection.IsSynchronized {
			get {
				return true;
			}
		}

		/// <summary>
		/// The row collection is also the object the view locks for reads, so external locking on
		/// SyncRoot lines up with them.
		/// </summary>
		object ICollection.SyncRoot {
			get {
				return rows;
			}
		}
		#endregion

		#region Implementation of IEnumerable

		IEnumerator IEnumerable.GetEnumerator() {
			lock(rows) {
				return new ViewEnumerator(rows.table, rows.List);
			}
		}

		#endregion

		#region Implementation of ITypedList
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) {
			return ((ITypedList)rows.table).GetItemProperties(listAccessors);
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors) {
			return ((ITypedList)rows.table).GetListName(listAccessors);
		}
		#endregion

		#region IBindingList Members

		void IBindingList.AddIndex(PropertyDescriptor property) {
		}

		object IBindingList.AddNew() {
			throw new Exception("The method or operation is not implemented.");
		}

		bool IBindingList.AllowEdit {
			get { 
				return true;
			}
		}

		bool IBindingList.AllowNew {
			get {
				return false;
			}
		}

		bool IBindingList.AllowRemove {
			get {
				return true;
			}
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) {
			throw new Exception("The method or operation is not implemented.");
		}

		int IBindingList.Find(PropertyDescriptor property, object key) {
			throw new Exception("The method or operation is not implemented.");
		}

		bool IBindingList.IsSorted {
			get { throw new Exception("The method or operation is not implemented.");}
		}

		/// <summary>
		/// Subscribers are attached to the table, so they also see changes to rows outside the
		/// filter.
		/// </summary>
		event ListChangedEventHandler IBindingList.ListChanged {
			add { 
				rows.table.ListChanged += value;
			}
			remove { 
				rows.table.ListChanged -= value;
			}
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property) {
		}

		void IBindingList.RemoveSort() {
			throw new Exception("The method or operation is not implemented.");
		}

		ListSortDirection IBindingList.SortDirection {
			get { throw new Exception("The method or operation is not implemented."); }
		}

		PropertyDescriptor IBindingList.SortProperty {
			get { throw new Exception("The method or operation is not implemented."); }
		}

		bool IBindingList.SupportsChangeNotification {
			get { return true; }
		}

		bool IBindingList.SupportsSearching {
			get { return true; }
		}

		bool IBindingList.SupportsSorting {
			get { return true; }
		}
		#endregion

		#region IRelationList Members

		/// <summary>
		/// The view position is passed to the table unchanged.
		/// </summary>
		string DevExpress.Data.IRelationList.GetRelationName(int index, int relationIndex) 
		{
			return ((DevExpress.Data.IRelationList)rows.table).GetRelationName(index, relationIndex);
		}

		bool DevExpress.Data.IRelationList.IsMasterRowEmpty(int index, int relationIndex) 
		{
			return ((DevExpress.Data.IRelationList)rows.table).IsMasterRowEmpty(index, relationIndex);
		}

		IList DevExpress.Data.IRelationList.GetDetailList(int index, int relationIndex) 
		{
			return rows.table.GetDetailList(rows[index], relationIndex);
		}

		int DevExpress.Data.IRelationList.RelationCount 
		{
			get { return ((DevExpress.Data.IRelationList)rows.table).RelationCount; }
		}
		#endregion

		#region Destuctor
		/// <summary>
		/// This method do active unregisteration from events.
		/// </summary>
		public void Dispose() {
			// Setting rows to null makes a second call, such as the one from the finalizer, do
			// nothing. After Dispose the view can no longer be used.
			if (rows != null) {
				rows.Dispose();
				rows = null;
			}
		}
		#endregion

		/// <summary>
		/// Method that converts view to table. This method helps create new temporary table based on existing. 
		/// When you need to use subset of existing table you can use this function.
		/// </summary>
		/// <param name="columnNames">Array of columns that define table.</param>
		public FastTable ToTable(string[] columnNames) {
			// The result columns follow the order of columnNames. Names {"B","A"} over columns A,
			// B, C give cols {1, 0}, so row {a, b, c} is copied as {b, a}.
			FastTable result = new FastTable();
			int[] cols = new int[columnNames.Length];
			for (int i=0; i<cols.Length; i++) {
				result.Columns.Add(new FastColumn(Columns[cols[i] = Columns.IndexOf(columnNames[i])]));
			}
			foreach (FastRow row in this) {
				object[] orow = row.ItemArray;
				object[] nrow = new object[cols.Length];
				for (int i=0; i<cols.Length; i++) {
					nrow[i] = orow[cols[i]];
				}
				result.AddRowAccepted(nrow);
			}
			return result;
		}

		/// <summary>
		/// Method that converts view to table. This method helps create new temporary table based on existing. 
		/// When you need to use subset of existing table you can use this function.
		/// </summary>
		public FastTable ToTable() {
			// Clone supplies the schema, and each row array is copied so the new table does not
			// share arrays with the source.
			FastTable result = rows.table.Clone();
			foreach (FastRow row in this) {
				object[] orow = row.ItemArray;
				object[] nrow = new object[orow.Length];
				orow.CopyTo(nrow, 0);
				result.AddRowAccepted(nrow);
			}
			return result;
		}

		/// <summary>
		/// Destructor for FastView object
		/// </summary>
		~FastView() {
			// The table's event holds only the inner collection, not this object. The view can
			// therefore be collected, and the finalizer then unhooks the collection.
			Dispose();
		}
	    
		#region Internal fields
		/// <summary>
		/// ViewRowCollection object used to generate view for the table
		/// </summary>
		private ViewRowCollection rows;
		#endregion
	}
}
