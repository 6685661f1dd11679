using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using Quest.FastData;
using Quest.Toad.ImportExport.Writers;
using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Writes rows as delimited text (CSV, tab or another delimiter): strings in quotes, all of
	/// them or only those holding the delimiter, a quote or a line break; a quote inside a
	/// value is doubled. With IncludeSQL the file starts with the statement that gave the rows.
	/// </summary>
	public class WriterText : WriterBase
	{
		public WriterText(ITrl tableTrl, object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{
		}

		public override void WriteHeader(object tableObject)
		{
			if (options.IncludeSQL)
			{
				streamWriter.WriteLine("SQL Statement which produced this data:");
				streamWriter.WriteLine(GetSelectSQL(tableObject));
				streamWriter.WriteLine();
			}
			if (!options.HeaderRow)
				return;
			List<string> names = new List<string>();
			foreach (FastColumn column in Columns(tableObject))
			{
				if (!column.ExtendedProperties.ContainsKey("Exclude"))
					names.Add(Field(column.ColumnName, true, column));
			}
			WriteLine(names);
		}

		protected override bool WriteRow(object row)
		{
			DataRow dataRow = row as DataRow;
			FastRow fastRow = row as FastRow;
			List<FastColumn> columns = Columns(dataRow != null ? (object)dataRow.Table : fastRow.Table);
			List<string> fields = new List<string>();
			for (int i = 0; i < columns.Count; i++)
			{
				if (columns[i].ExtendedProperties.ContainsKey("Exclude"))
					continue;
				object value = dataRow != null ? dataRow[i] : fastRow[i];
				ITrlDatatype columnTrl = trlColumns != null && i < trlColumns.Count ? trlColumns[i] as ITrlDatatype : null;
				bool isString;
				string text = ValueText(value, columnTrl, out isString);
				fields.Add(text == null ? string.Empty : Field(text, isString, columns[i]));
			}
			WriteLine(fields);
			return false;
		}

		public override void WriteFooter(object tableObject)
		{
		}

		/// <summary>The columns of a DataTable or FastTable.</summary>
		protected static List<FastColumn> Columns(object table)
		{
			List<FastColumn> columns = new List<FastColumn>();
			DataTable dataTable = table as DataTable;
			FastTable fastTable = table as FastTable;
			int count = dataTable != null ? dataTable.Columns.Count : fastTable.Columns.Count;
			for (int i = 0; i < count; i++)
				columns.Add(dataTable != null ? new FastColumn(dataTable.Columns[i]) : fastTable.Columns[i]);
			return columns;
		}

		/// <summary>
		/// The text of a value as the connection writes it (dates, numbers); null for a null
		/// value. isString tells whether the value is text.
		/// </summary>
		protected string ValueText(object value, ITrlDatatype columnTrl, out bool isString)
		{
			isString = false;
			if (IsValueNull(value))
				return null;
			PropertyInfo property = value.GetType().GetProperty("Value");
			if (property != null && value.GetType().Namespace != "System")
				value = property.GetValue(value, null);
			if (IsValueNull(value))
				return null;
			string text;
			if (WriterConnection != null && WriterConnection.TryDateTimeColumnValue(value, out text, columnTrl, null, false))
				return text;
			if (WriterConnection != null && WriterConnection.ValueToSQLLiteral(value, out isString, out text, options.UseCurrentLocale) && !isString)
				return text;
			isString = value is string || value is char;
			return value.ToString();
		}

		protected virtual string Field(string text, bool isString, FastColumn column)
		{
			string quote = options.QuoteChar ?? string.Empty;
			string delimiter = options.Delimiter ?? string.Empty;
			bool needed = (delimiter.Length > 0 && text.Contains(delimiter)) || (quote.Length > 0 && text.Contains(quote)) || text.IndexOfAny(new[] { '\r', '\n' }) >= 0;
			if (quote.Length == 0 || !(options.OnlyQuoteWhenNeeded ? needed : isString && options.AlwaysQuoteString || needed))
				return text;
			return quote + text.Replace(quote, quote + quote) + quote;
		}

		private void WriteLine(List<string> fields)
		{
			StringBuilder line = new StringBuilder(string.Join(options.Delimiter ?? string.Empty, fields.ToArray()));
			if (options.AppendDelimiterAtEnd)
				line.Append(options.Delimiter);
			line.Append(GetLineFeed());
			streamWriter.Write(line.ToString());
		}
	}
}
