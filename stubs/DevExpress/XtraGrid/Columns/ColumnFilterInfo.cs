// Stand-in for DevExpress: the filter set on one grid column, as a DataView row filter expression.
using System;
using System.Globalization;

namespace DevExpress.XtraGrid.Columns
{
    public class ColumnFilterInfo
    {
        public static ColumnFilterInfo Empty => new ColumnFilterInfo();

        object value;

        public ColumnFilterInfo() { FilterString = ""; DisplayText = ""; }
        public ColumnFilterInfo(string filterString, string displayText) { FilterString = filterString ?? ""; DisplayText = displayText ?? ""; }
        /// <summary>Keeps the rows whose value in the column equals the value.</summary>
        public ColumnFilterInfo(GridColumn column, object value) { Column = column; this.value = value; DisplayText = Convert.ToString(value, CultureInfo.CurrentCulture); }

        internal GridColumn Column { get; set; }
        public object Value => value;
        public string DisplayText { get; }
        public string FilterString { get; private set; }
        public bool IsEmpty => string.IsNullOrEmpty(FilterText);

        /// <summary>The expression over the column's data member.</summary>
        internal string FilterText
        {
            get
            {
                // The filter is written in DataView row filter syntax (dates as #MM/dd/yyyy
                // HH:mm:ss#, booleans as true or false), not in the DevExpress criteria language
                // that the suite's own filter strings use.
                if (!string.IsNullOrEmpty(FilterString) || Column == null || DisplayText.Length == 0 && value == null) return FilterString;
                string name = "[" + Column.FieldName.Replace("]", "\\]") + "]";
                if (value == null || value is DBNull) return name + " IS NULL";
                if (value is string || value is char || value is Guid) return name + " = '" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
                if (value is DateTime d) return name + " = #" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                if (value is bool b) return name + " = " + (b ? "true" : "false");
                return name + " = " + Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public override string ToString() => DisplayText;
    }
}
