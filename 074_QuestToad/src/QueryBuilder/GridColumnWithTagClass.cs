/*
 * A DevExpress grid column that also carries its data column, grouping flag, sort order and column
 * object.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.QueryBuilder
{
	public sealed class GridColumnWithTagClass : GridColumn
	{
		public DataColumn DataColumn { get; set; }

		public bool Grouped { get; set; }

		public SortOrder Sort { get; set; }

		public ColumnObject ColumnObject { get; set; }
	}
}
