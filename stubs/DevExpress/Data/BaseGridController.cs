// Stand-in for DevExpress: the data layer under a grid view. It reads a data source (DataTable,
// DataView, IList, IListSource, ITypedList) as a list with properties, and keeps the visible rows:
// the list's indexes left by the filter, in the order of the sort.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public abstract class BaseGridController : DataControllerBase, IDisposable
    {
        object dataSource;
        string dataMember = "";
        IList list;
        VisibleIndexCollection visibleIndexes;

        /// <summary>Sort keys in order: a member name and whether it sorts descending.</summary>
        public List<KeyValuePair<string, bool>> SortInfo { get; } = new List<KeyValuePair<string, bool>>();
        /// <summary>A DataView row filter expression over the list's members; empty shows every row.</summary>
        public string FilterExpression { get; set; } = "";
        /// <summary>Asked for each list index the filter keeps; false hides the row.</summary>
        public Func<int, bool> RowFilter { get; set; }

        public event EventHandler Refreshed;
        public event ListChangedEventHandler ListSourceChanged;

        public object DataSource { get => dataSource; set => SetDataSource(value, dataMember); }
        public string DataMember { get => dataMember; set => SetDataSource(dataSource, value); }
        public IList ListSource => list;
        public PropertyDescriptorCollection Columns { get; private set; } = PropertyDescriptorCollection.Empty;
        public int ListSourceRowCount => list == null ? 0 : list.Count;
        public VisibleIndexCollection VisibleIndexes => visibleIndexes ?? (visibleIndexes = CreateVisibleIndexCollection());
        public int VisibleCount => VisibleIndexes.Count;

        protected virtual VisibleIndexCollection CreateVisibleIndexCollection() => new VisibleIndexCollection(this);

        public void SetDataSource(object source, string member)
        {
            if (list is IBindingList old) old.ListChanged -= OnListChanged;
            dataSource = source;
            dataMember = member ?? "";
            list = source == null ? null : ListBindingHelper.GetList(source, dataMember) as IList;
            if (list == null && source is IEnumerable e && !(source is string)) list = e.Cast<object>().ToList();
            Columns = list == null ? PropertyDescriptorCollection.Empty : ItemProperties(list);
            if (list is IBindingList bl) bl.ListChanged += OnListChanged;
            DoRefresh(false);
        }

        /// <summary>
        /// A list typed by an interface binds the interface's properties, as on .NET (Mono takes those
        /// of the first row's class, which leaves out members it implements explicitly).
        /// </summary>
        static PropertyDescriptorCollection ItemProperties(IList list)
        {
            IList items = list is BindingSource bs ? bs.List : list;
            Type type = items is ITypedList ? null : items.GetType().GetProperty("Item", new[] { typeof(int) })?.PropertyType;
            return type != null && type.IsInterface ? TypeDescriptor.GetProperties(type) : ListBindingHelper.GetListItemProperties(list);
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                Columns = ItemProperties(list);
            ListSourceChanged?.Invoke(this, e);
            DoRefresh(true);
        }

        public void RefreshData() => DoRefresh(true);

        /// <summary>Rebuilds the visible rows from the list, the filter and the sort.</summary>
        protected virtual void DoRefresh(bool useRowsKeeper)
        {
            VisibleIndexes.Build(FilteredIndexes());
            Refreshed?.Invoke(this, EventArgs.Empty);
        }

        List<int> FilteredIndexes()
        {
            var rows = new List<int>();
            if (list == null) return rows;
            // The filter runs through DataTable.Select here, so it takes DataView expression
            // syntax, unlike DevExpress, which parses filter strings in its own criteria language.
            HashSet<int> kept = string.IsNullOrWhiteSpace(FilterExpression) ? null : Select(FilterExpression);
            for (int i = 0; i < list.Count; i++)
                if ((kept == null || kept.Contains(i)) && (RowFilter == null || RowFilter(i))) rows.Add(i);
            if (SortInfo.Count > 0)
            {
                var keys = SortInfo.Select(s => new { Prop = Columns.Find(s.Key, true), Desc = s.Value }).Where(k => k.Prop != null).ToList();
                rows = rows.OrderBy(i => i, Comparer<int>.Create((a, b) =>
                {
                    foreach (var k in keys)
                    {
                        int c = CompareValues(k.Prop.GetValue(list[a]), k.Prop.GetValue(list[b]));
                        if (c != 0) return k.Desc ? -c : c;
                    }
                    return a.CompareTo(b);
                })).ToList();
            }
            return rows;
        }

        public static int CompareValues(object x, object y)
        {
            bool nx = x == null || x is DBNull, ny = y == null || y is DBNull;
            if (nx || ny) return nx == ny ? 0 : nx ? -1 : 1;
            if (x is string sx && y is string sy) return string.Compare(sx, sy, StringComparison.CurrentCultureIgnoreCase);
            try { return Comparer.Default.Compare(x, y); }
            catch (ArgumentException) { return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase); }
        }

        /// <summary>The list indexes whose rows match a DataView filter expression.</summary>
        HashSet<int> Select(string expression)
        {
            var table = new DataTable { Locale = CultureInfo.CurrentCulture };
            var props = Columns.Cast<PropertyDescriptor>().Where(p => !typeof(IList).IsAssignableFrom(p.PropertyType)).ToList();
            foreach (PropertyDescriptor p in props)
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                table.Columns.Add(p.Name, t.IsPrimitive || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid) ? t : typeof(string));
            }
            table.Columns.Add("\u0001index", typeof(int));
            for (int i = 0; i < list.Count; i++)
            {
                var values = new object[props.Count + 1];
                for (int c = 0; c < props.Count; c++)
                {
                    object v = props[c].GetValue(list[i]);
                    values[c] = v == null ? DBNull.Value : table.Columns[c].DataType == typeof(string) && !(v is string) ? Convert.ToString(v, CultureInfo.CurrentCulture) : v;
                }
                values[props.Count] = i;
                table.Rows.Add(values);
            }
            return new HashSet<int>(table.Select(expression).Select(r => (int)r["\u0001index"]));
        }

        public object GetListRow(int listIndex) => list != null && listIndex >= 0 && listIndex < list.Count ? list[listIndex] : null;

        public object GetListRowValue(int listIndex, string member)
        {
            object row = GetListRow(listIndex);
            PropertyDescriptor p = row == null ? null : Columns.Find(member ?? "", true);
            return p?.GetValue(row);
        }

        public void SetListRowValue(int listIndex, string member, object value)
        {
            object row = GetListRow(listIndex);
            PropertyDescriptor p = row == null ? null : Columns.Find(member ?? "", true);
            if (p == null || p.IsReadOnly) return;
            Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (value == null && row is DataRowView) value = DBNull.Value;
            else if (value != null && !(value is DBNull) && !t.IsInstanceOfType(value) && t != typeof(object))
            {
                TypeConverter conv = TypeDescriptor.GetConverter(t);
                value = value is string s && conv.CanConvertFrom(typeof(string)) ? conv.ConvertFromString(null, CultureInfo.CurrentCulture, s) : Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
            }
            p.SetValue(row, value);
            if (row is IEditableObject eo && row is DataRowView) eo.EndEdit();
        }

        public virtual void Dispose()
        {
            if (list is IBindingList bl) bl.ListChanged -= OnListChanged;
        }
    }

    public class DataController : BaseGridController { }

    public class CurrencyDataController : DataController { }

    public class CardViewDataController : CurrencyDataController { }
}
