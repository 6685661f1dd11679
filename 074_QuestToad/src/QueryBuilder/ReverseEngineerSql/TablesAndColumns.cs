using System.Collections.Generic;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
	/// <summary>
	/// The tables and columns a statement reads.
	/// </summary>
	public sealed class TablesAndColumns
	{
		private readonly List<TableName> tables;
		private readonly List<ColumnName> columns;

		public TablesAndColumns(List<TableName> tables, List<ColumnName> columns)
		{
			this.tables = tables;
			this.columns = columns;
		}

		public List<TableName> Tables
		{
			get { return tables; }
		}

		public List<ColumnName> Columns
		{
			get { return columns; }
		}
	}
}
