// Stand-in for DevExpress: the columns of a grid view, found by index, field name or name; it keeps
// the visible columns' indexes 0..n-1 in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
    {
        public GridColumnCollection(ColumnView view) { View = view; }

        public ColumnView View { get; }
        public GridColumn this[int index] => (GridColumn)InnerList[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn c in InnerList) if (c.FieldName == fieldName) return c;
            foreach (GridColumn c in InnerList) if (string.Equals(c.FieldName, fieldName, System.StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }
        public GridColumn ColumnByName(string name) { foreach (GridColumn c in InnerList) if (c.Name == name) return c; return null; }

        public virtual GridColumn Add() { var c = CreateColumn(); Add(c); return c; }
        public GridColumn AddField(string fieldName) { var c = CreateColumn(); c.FieldName = fieldName; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddVisible(fieldName); c.Caption = caption; return c; }
        public virtual void Add(GridColumn column) { if (column != null && !InnerList.Contains(column)) List.Add(column); }
        public virtual void AddRange(GridColumn[] columns) { View.BeginUpdate(); foreach (var c in columns) Add(c); View.EndUpdate(); }
        public void Insert(int index, GridColumn column) { List.Insert(index, column); }
        public void Remove(GridColumn column) { if (column != null && InnerList.Contains(column)) List.Remove(column); }
        public int IndexOf(GridColumn column) => InnerList.IndexOf(column);
        public bool Contains(GridColumn column) => InnerList.Contains(column);

        protected virtual GridColumn CreateColumn() => View.CreateColumn();

        protected override void OnInsertComplete(int index, object value)
        {
            var c = (GridColumn)value;
            int vi = c.RawVisibleIndex;
            c.Collection = this;
            c.RawVisibleIndex = -1;
            if (vi >= 0) SetVisibleIndex(c, vi); else View.OnColumnsChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            var c = (GridColumn)value;
            c.Collection = null;
            Renumber(null, -1);
            View.OnColumnsChanged();
        }

        protected override void OnClearComplete() { View.OnColumnsChanged(); }

        internal IEnumerable<GridColumn> Visible => this.Where(c => c.RawVisibleIndex >= 0).OrderBy(c => c.RawVisibleIndex);

        /// <summary>Puts a column at a visible position (or hides it with -1) and renumbers the others.</summary>
        internal void SetVisibleIndex(GridColumn column, int index)
        {
            Renumber(column, index);
            View.OnColumnsChanged();
        }

        void Renumber(GridColumn moved, int index)
        {
            var order = Visible.Where(c => c != moved).ToList();
            if (moved != null && index >= 0) order.Insert(System.Math.Min(index, order.Count), moved);
            if (moved != null && index < 0) moved.RawVisibleIndex = -1;
            for (int i = 0; i < order.Count; i++) order[i].RawVisibleIndex = i;
        }

        internal int NextSortIndex() => this.Count(c => c.SortIndex >= 0);
        internal int NextGroupIndex() => this.Count(c => c.GroupIndex >= 0);

        public new IEnumerator<GridColumn> GetEnumerator() => InnerList.Cast<GridColumn>().ToList().GetEnumerator();
    }
}
