/*
 * Keeps a sorted map from one table column's values to the raw row arrays that hold them, so rows
 * can be found by value without scanning. The constructor loads the current rows and subscribes to
 * RowChanged, and table_RowChanged keeps the map in step. Events are ignored while the reference
 * count is zero, so owners call AddReference after construction and RemoveReference when done.
 * Removal leaves null holes that lookups skip.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quest.FastData
{
    public sealed class FastIndex
    {
        /// <summary>
        /// Initial slot count of a key's row array; longer arrays are searched for a free slot only
        /// from their midpoint.
        /// </summary>
        private const int FirstSize = 5;
        private FastTable table;
        private int indexColumn;
        /// <summary>
        /// Maps each column value to the rows holding it, with removed rows left as null slots;
        /// null and DBNull keys are never added.
        /// </summary>
        private SortedList<object, object[][]> indexRows = new SortedList<object, object[][]>(new DifferentTypeComparer());
        private int references;

        /// <summary>
        /// Orders keys of mixed runtime types: values of the same type use their own IComparable,
        /// otherwise types rank by first sight, e.g. comparing an int with a string first gives int
        /// 0 and string 1, so every int sorts before every string.
        /// </summary>
        private class DifferentTypeComparer : IComparer<object>{
            List<Type> types;
            public int Compare(object x, object y) {
                Type xType = x.GetType();
                Type yType = y.GetType();
                if (xType == yType)
                    return ((IComparable)x).CompareTo(y);
                if (this.types == null)
                    this.types = new List<System.Type>();
                int xOrdinality = this.types.IndexOf(xType);
                if (xOrdinality < 0) {
                    xOrdinality = this.types.Count;
                    this.types.Add(xType);
                }
                int yOrdinality = this.types.IndexOf(yType);
                if (yOrdinality < 0) {
                    yOrdinality = this.types.Count;
                    this.types.Add(yType);
                }
                return xOrdinality.CompareTo(yOrdinality);
            }
        }

        internal FastIndex(FastTable table, int indexColumn)
        {
            this.table = table;
            this.indexColumn = indexColumn;
            foreach (FastRow row in table)
                AddRow(row.ItemArray);
            // Registered while references is still zero, so events are ignored until AddReference
            // is called.
            table.RowChanged += new FastRowChangedHandler(table_RowChanged);
        }

        public int IndexColumn
        {
            get { return this.indexColumn; }
        }

        public int IndexOrdinality
        {
            // Counts distinct keys, including keys whose rows were all removed, since removal
            // nulls a slot but never deletes the key.
            get { return this.indexRows.Count; }
        }

        /// <summary>
        /// Returns the stored row arrays themselves, not copies; null, DBNull, an absent key or a
        /// key the comparer cannot compare all yield an empty list.
        /// </summary>
        public List<object[]> GetRows(object value)
        {
            List<object[]> rowArray;
            lock (this)
            {
                rowArray = new List<object[]>();
                bool containsKey = false;
                try
                {
                    containsKey = value != null && this.indexRows.ContainsKey(value);  //throws an exception (warned but has the return value) for a comparison error.
                }
                catch (InvalidOperationException) { }
                if (value != null && !(value is System.DBNull))
                {
                    if (containsKey)
                        foreach (object[] row in this.indexRows[value])
                            if (row != null)
                                rowArray.Add(row);
                }
            }
            return rowArray;
        }

        /// <summary>
        /// Same lookup as GetRows, but wraps each row in a FastRow bound to this table and does not
        /// take the lock.
        /// </summary>
        public List<FastRow> GetFastRows(object value)
        {
            List<FastRow> rowArray = new List<FastRow>();
            bool containsKey = false;
            try
            {
                containsKey = value != null && this.indexRows.ContainsKey(value);  //throws an exception (warned but has the return value) for a comparison error.
            }
            catch (InvalidOperationException) { }
            if (value != null && !(value is System.DBNull))
            {
                if (containsKey)
                    foreach (object[] row in this.indexRows[value])
                        if (row != null)
                            rowArray.Add(new FastRow(this.table, row));
            }
            return rowArray;
        }

        internal void AddReference()
        {
            lock (this)
            {
                this.references++;
            }
        }

        /// <summary>
        /// Returns true once the last reference is released, after detaching from the table; a new
        /// delegate still unsubscribes the old one because delegates compare equal by target and
        /// method.
        /// </summary>
        internal bool RemoveReference()
        {
            lock (this)
            {
                this.references--;
                if (this.references == 0)
                {
                    this.table.RowChanged -= new FastRowChangedHandler(table_RowChanged);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Slot search starts at 1 for arrays of FirstSize or fewer, otherwise at the midpoint;
        /// with no free slot the array doubles, e.g. a full 5-slot array becomes 10 with the row at
        /// index 5, and the next add starts at 5 and fills 6.
        /// </summary>
        private void AddRow(object[] row)
        {
            object key = row[this.indexColumn];
            if (key != null && !(key is System.DBNull))
            {
                if (this.indexRows.ContainsKey(key))
                {
                    object[][] array = this.indexRows[key];
                    int loc;
                    if (array.Length <= FastIndex.FirstSize)
                        loc = 1;
                    else
                        loc = array.Length / 2;
                    for (; loc < array.Length; loc++)
                        if (array[loc] == null)
                        {
                            array[loc] = row;
                            return;
                        }
                    object[][] newArray = new object[array.Length * 2][];
                    for (int i = 0; i < array.Length; i++)
                        newArray[i] = array[i];
                    newArray[array.Length] = row;
                    this.indexRows[key] = newArray;
                }
                else
                {
                    object[][] array = new object[FastIndex.FirstSize][];
                    array[0] = row;
                    this.indexRows[key] = array;
                }
            }
        }

        private void table_RowChanged(object sender, FastRowChangedArgs args)
        {
            lock (this)
            {
                if (this.references == 0)
                    return;
                switch (args.Operation)

                {
                    case FastRowChangedArgs.RowOperation.Reset:
                        // Rebuilds the whole map from the table's current rows.
                        this.indexRows.Clear();
                        foreach (FastRow row in this.table)
                            AddRow(row.ItemArray);
                        break;
                    case FastRowChangedArgs.RowOperation.RowAdd:
                    case FastRowChangedArgs.RowOperation.RowAddAccepted:
                        AddRow(args.NewRow);
                        break;
                    case FastRowChangedArgs.RowOperation.RowRemoved:
                        // Rows match by reference, so only the exact array stored by AddRow is
                        // cleared; its slot becomes null and the key remains.
                        if(args.NewRow[this.indexColumn] != null && this.indexRows.ContainsKey(args.NewRow[this.indexColumn]))
                        {
                            object[][] array = this.indexRows[args.NewRow[this.indexColumn]];
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] == args.NewRow)
                                {
                                        array[i] = null;
                                        break;
                                }
                        }
                        break;
                    case FastRowChangedArgs.RowOperation.RowUpdated:
                        // Only a change of the indexed value moves the row, e.g. old "A", new "B"
                        // removes OldRow under A and adds NewRow under B; an unchanged value does
                        // nothing. The recursive calls re-enter the lock, which Monitor allows on
                        // the same thread.
                        object oldValue = args.OldRow[this.indexColumn];
                        object newValue = args.NewRow[this.indexColumn];
                        bool isSame = (oldValue != null && oldValue.Equals(newValue));
                        if (oldValue != null && !isSame)
                            table_RowChanged(sender, new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowRemoved, args.OldRow));
                        if (args.NewRow[this.indexColumn] != null && !isSame)
                            table_RowChanged(sender, new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAdd, args.NewRow));
                        break;
                    case FastRowChangedArgs.RowOperation.RowMoved:
                        if(args.OldRow[this.indexColumn] != null)
                            table_RowChanged(sender, new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowRemoved, args.OldRow));
                        if (args.NewRow[this.indexColumn] != null)
                            table_RowChanged(sender, new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAdd, args.NewRow));
                        break;
                }
                return;
            }
        }
    }
}
