using System;
using Quest.FastData;

namespace Quest.Toad.ImportExport
{
	/// <summary>Turns a table's rows into columns, for exports that lay data out sideways.</summary>
	internal static class TableTransposer
	{
		/// <summary>
		/// One row per source column, one column per source row ("Row 1", "Row 2"...). With
		/// namesAsFirstColumn the first column holds the source column names; with asText the
		/// values become text; with accept the rows are added as unchanged.
		/// </summary>
		public static FastTable Transpose(FastTable source, bool namesAsFirstColumn, bool asText, bool accept)
		{
			FastTable result = new FastTable();
			result.TableName = source.TableName;
			if (namesAsFirstColumn)
				result.Columns.Add(" ");
			for (int r = 0; r < source.Rows.Count; r++)
				result.Columns.Add(string.Format("Row {0}", r + 1), asText ? typeof(string) : typeof(object));
			for (int c = 0; c < source.Columns.Count; c++)
			{
				object[] values = new object[result.Columns.Count];
				int k = 0;
				if (namesAsFirstColumn)
					values[k++] = source.Columns[c].ColumnName;
				foreach (FastRow row in source.Rows)
				{
					object value = row[c];
					values[k++] = asText && value != null && value != DBNull.Value ? Convert.ToString(value) : value;
				}
				if (accept)
					result.AddRowAccepted(values);
				else
					result.AddRow(values);
			}
			return result;
		}
	}
}
