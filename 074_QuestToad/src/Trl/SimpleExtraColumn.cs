using System.Globalization;
using Quest.FastData;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// An extra column that shows a column of the list's own rows, given by its index; with no
    /// index the value comes with the object (TrlExtraColumnValue).
    /// </summary>
    public class SimpleExtraColumn : TrlExtraColumn
    {
        private readonly string column;

        public SimpleExtraColumn(string caption, string column, bool showByDefault)
            : base(caption, showByDefault)
        {
            this.column = column;
        }

        public override object GetColumnValue(ITrl trl, FastRow row, int currentExtraColumnIndex)
        {
            int index;
            if (row == null || !int.TryParse(column, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 0 || index >= row.Table.Columns.Count)
                return null;
            return row[index];
        }
    }
}
