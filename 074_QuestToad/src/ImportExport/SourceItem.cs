using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Grid;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// One source of a one-click export: a statement's result, a table of rows or a query;
	/// with the grid that shows it, its columns go out in the grid's order.
	/// </summary>
	public sealed class SourceItem
	{
		private readonly ToadGridControl grid;

		public SourceItem(CommandResult commandResult) : this(commandResult, null)
		{
		}

		public SourceItem(CommandResult commandResult, ToadGridControl grid)
		{
			CommandResult = commandResult;
			this.grid = grid;
		}

		public SourceItem(FastTable fastTable, ToadGridControl grid)
		{
			FastTable = fastTable;
			this.grid = grid;
		}

		public SourceItem(QueryTrl queryTrl) : this(queryTrl, null)
		{
		}

		public SourceItem(QueryTrl queryTrl, ToadGridControl grid)
		{
			QueryTrl = queryTrl;
			this.grid = grid;
		}

		public CommandResult CommandResult { get; private set; }

		public FastTable FastTable { get; private set; }

		public QueryTrl QueryTrl { get; private set; }

		/// <summary>The columns the grid shows, in its order; null without a grid.</summary>
		public int[] GetColumnOrder()
		{
			if (grid == null || grid.CurrentView == null)
				return null;
			List<int> order = new List<int>();
			foreach (GridColumn column in grid.CurrentView.VisibleColumns)
				order.Add(column.ColumnHandle);
			return order.ToArray();
		}
	}
}
