/*
 * Row collections over a list, which FastRowCollection supplies as a FastTable. BaseRowCollection
 * forwards list operations and wraps the list's enumerator so items come out as FastRow.
 * FastRowCollection adds a deleted mode, in which enumeration, Count and indexing walk the table's
 * GetDeletedRows enumerator instead and every mutating member throws. A normal collection hands
 * out such a view through DeletedRows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
namespace Quest.FastData {
    public abstract class BaseRowCollection : IFastRowCollection {
        internal IList List;
        internal BaseRowCollection(IList list) { this.List = list; }
        /// <summary>
        /// Contains, IndexOf and Remove pass the row's ItemArray, not the row, to the list, so
        /// matching depends on how the list compares that array.
        /// </summary>
        public bool Contains(IFastRow row) {
            return List.Contains(row.ItemArray);
        }

        public virtual void Clear() {
            List.Clear();
        }

        public int IndexOf(IFastRow row) {
            return List.IndexOf(row.ItemArray);
        }

        public virtual void Insert(int index, object[] row) {
            List.Insert(index, row);
        }

        public virtual void Remove(IFastRow row) {
            List.Remove(row.ItemArray);
        }

        public virtual void RemoveAt(int index) {
            List.RemoveAt(index);
        }

        IFastRow IFastRowCollection.this[int index] {
            get { return this[index]; }
        }

        public virtual int Count { get { return List.Count; } }

        protected abstract IEnumerator GetTableEnumerator();

        public IEnumerator GetEnumerator() {
            return new RowEnumerator(GetTableEnumerator());
        }
        public abstract FastRow this[int index] { get; }

        /// <summary>
        /// Forwards MoveNext and Reset; the generic Current casts to FastRow, so an item of another
        /// type throws InvalidCastException. Dispose does nothing.
        /// </summary>
        sealed class RowEnumerator : IEnumerator<FastRow> {
            IEnumerator tableEnumerator;
            public RowEnumerator(IEnumerator enumerator) {
                this.tableEnumerator = enumerator;
            }

            public bool MoveNext() {
                return tableEnumerator.MoveNext();
            }

            public void Reset() {
                tableEnumerator.Reset();
            }

            public object Current { get { return tableEnumerator.Current; } }
            FastRow IEnumerator<FastRow>.Current { 
                get { return (FastRow)tableEnumerator.Current; } 
            }
            public void Dispose() {
            }
        }


    }

    public sealed class FastRowCollection : BaseRowCollection {
        bool deleted;
        internal FastRowCollection(bool deleted, FastTable list)
            : base(list) {
            this.deleted = deleted;
        }

        /// <summary>
        /// Each call builds a new deleted view over the same table.
        /// </summary>
        public FastRowCollection DeletedRows { get { 
            CheckDeleted();
            return new FastRowCollection(true, (FastTable)this.List);
        } }

        private void CheckDeleted() {
            if(deleted) throw new FastDataException("Not valid from a deleted row colleciton");
        }

        protected override IEnumerator GetTableEnumerator() {
            if(deleted) return ((FastTable)List).GetDeletedRows();
            return List.GetEnumerator();
        }

        public FastRow Add(object[] values) {
            CheckDeleted();
            return ((FastTable)List).AddRow(values);
        }

        public override void Clear() {
            CheckDeleted();
            base.Clear();
        }

        public override void Insert(int index, object[] row) {
            CheckDeleted();
            base.Insert(index, row);
        }

        public override void Remove(IFastRow row) {
            CheckDeleted();
            base.Remove(row);
        }

        public override void RemoveAt(int index) {
            CheckDeleted();
            base.RemoveAt(index);
        }
        /// <summary>
        /// In deleted mode the count enumerates every deleted row on each call.
        /// </summary>
        public override int Count { get {
            if(!deleted) return base.Count;
            IEnumerator e = GetTableEnumerator();
            int n = 0;
            while(e.MoveNext()) n++;
            return n;
        } }

        /// <summary>
        /// In deleted mode, indexing walks from the first deleted row; index 2 returns the third,
        /// and an index past the end throws ArgumentOutOfRangeException.
        /// </summary>
        public override FastRow this[int index] { 
            get {
                if(deleted) {
                    IEnumerator e = ((FastTable)List).GetDeletedRows();
                    for(int i = 0; e.MoveNext(); i++) if(i == index) return (FastRow)e.Current;
                    throw new ArgumentOutOfRangeException("index");
                }
                return (FastRow)List[index];
            }
        }
    }
}
