// Stand-in for DevExpress: an entry of a column's filter list: the text shown and the filter it applies.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class FilterItem
    {
        public FilterItem(object text, object value) { Text = text; Value = value; }

        public object Text { get; set; }
        public object Value { get; set; }

        public override string ToString() => System.Convert.ToString(Text);
    }
}
