using System;

using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// Writes the export as a single HTML table, one TR per row, with cell text HTML-encoded.
	/// </summary>
	public sealed class WriterHtml : WriterBase
	{
		#region Private Fields

		private string rowPrefix = "<TR>";
		private string rowSuffix = "</TR>";
		private string colPrefix = "<TD>";
		private string colSuffix = "</TD>";
		private string tabPrefix = "<TABLE id=\"{0}\" cellSpacing=\"1\" cellPadding=\"1\" width=\"100%\" border=\"1\" >";
		private string tabSuffix = "</TABLE>";

		#endregion

		public WriterHtml(ITrl tableTrl, Object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{ }

		#region Overridden Methods

		public override void WriteHeader(Object tableObject)
		{
			// Create table html content
			System.Text.StringBuilder builder = new System.Text.StringBuilder(1000);

			// CREATE header
			System.Data.DataTable dataTable = tableObject as System.Data.DataTable;
			FastData.FastTable fastTable = tableObject as FastData.FastTable;
			// The table name goes into the id attribute attribute-encoded. If tableObject is
			// neither a DataTable nor a FastTable, this line throws.
			builder.AppendFormat(tabPrefix, System.Web.HttpUtility.HtmlAttributeEncode(dataTable != null ? dataTable.TableName : fastTable.TableName));

			// write header
			if (options.HeaderRow)
			{
				builder.Append(rowPrefix);

				int numColumns = dataTable == null ? fastTable.Columns.Count : dataTable.Columns.Count;
				for (int i = 0; i < numColumns; i++)
				{
					FastData.FastColumn column = dataTable == null ? fastTable.Columns[i] : new FastData.FastColumn(dataTable.Columns[i]);
					// Excluded columns are skipped here and in WriteRow, so the header cells line
					// up with the data cells.
					if (!column.ExtendedProperties.ContainsKey("Exclude"))
					{
						builder.AppendFormat("{0}{1}{2}", colPrefix, System.Web.HttpUtility.HtmlEncode(column.ColumnName), colSuffix);
					}
				}
				builder.Append(rowSuffix);
			}

			streamWriter.WriteLine(builder.ToString());
		}

		protected override bool WriteRow(Object row)
		{
			// begin a new row
			System.Text.StringBuilder builder = new System.Text.StringBuilder(2000);
			builder.Append(rowPrefix);

			// helpful next step to determine what we're looking at
			System.Data.DataRow r = row as System.Data.DataRow;
			FastData.FastRow fRow = row as FastData.FastRow;

			// write all fields, value
			int numColumns = (r == null ? fRow.Table.Columns.Count : r.Table.Columns.Count);
			for (int i = 0; i < numColumns; i++)
			{
				// get this column
				FastData.FastColumn fColumn = (r == null ? fRow.Table.Columns[i] : new FastData.FastColumn(r.Table.Columns[i]));
				if (!fColumn.ExtendedProperties.ContainsKey("Exclude"))
				{
					// get the entry in row
					Object rowEntry = (r == null ? fRow[i] as Object : r[i]);
					// get the TRL datatype for this column -- if there is one
					ITrlDatatype columnTrl = trlColumns != null && i < trlColumns.Count ? trlColumns[i] as ITrlDatatype : null;

					builder.Append(colPrefix);

					// null is easy, outputs no text
					// some handling is handled by the specific connection
					if (!IsValueNull(rowEntry) && !HandledByConnection(builder, rowEntry, columnTrl))
					{
						// the object itself is not database-default-able
						// this is an effect from .NET "DBNull" class; check for the "value" property to decode the value being written
						Object valueEntry = rowEntry;
						System.Reflection.PropertyInfo property = valueEntry.GetType().GetProperty("Value");
						if (property != null)
							valueEntry = property.GetValue(valueEntry, null);
						// repeat
						if (!IsValueNull(valueEntry) && !HandledByConnection(builder, valueEntry, columnTrl))
						{
							// ok, we might as well just see what happens when we write it (SIMPLE objects only)...
							builder.Append(System.Web.HttpUtility.HtmlEncode(valueEntry.ToString()));
						}
					}

					// close this column
					builder.Append(colSuffix);
				}
			}

			builder.Append(rowSuffix);
			builder.Append(GetLineFeed());

			streamWriter.Write(builder.ToString());

			// this override is necessary to override "BlockInsert()" precidence
			return false;
		}

		private bool HandledByConnection(System.Text.StringBuilder result, Object obj, ITrlDatatype columnTrl)
		{
			string temp = null;
			bool isString = false;

			// let the connection determine if it should handle this, or "DateTimeOffset" information (which it replaces)
			if (WriterConnection.TryDateTimeColumnValue(obj, out temp, columnTrl, null, false))
			{
				if (temp != null)
					result.Append(System.Web.HttpUtility.HtmlEncode(temp));
				return true;
			}
			else if (WriterConnection.ValueToSQLLiteral(obj, out isString, out temp, options.UseCurrentLocale))
			{
				if (temp != null)
					result.Append(System.Web.HttpUtility.HtmlEncode(temp));
				return true;
			}

			return false;
		}

		public override void WriteFooter(Object tableObject)
		{
			streamWriter.WriteLine(tabSuffix);
		}

		#endregion
	}
}
