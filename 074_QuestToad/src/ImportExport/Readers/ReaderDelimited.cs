using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.ImportExport.Readers
{
	/// <summary>
	/// Reads delimited text (CSV and the like). Fields are split on Delimiter; a field starting
	/// with Quote runs to the next single Quote, a doubled Quote standing for one, and may hold
	/// delimiters and line breaks. Reading starts at line StartRow, whose record holds the
	/// column names when ColumnNamesAreFirstRow.
	/// </summary>
	public sealed class ReaderDelimited : ReaderBase
	{
		public ReaderDelimited(Hashtable columnMaps, FileInfo fInfo, Connection connection)
			: base(columnMaps, fInfo, connection)
		{
			Delimiter = ',';
			Quote = '"';
			StartRow = 1;
		}

		public char Delimiter { get; set; }

		/// <summary>'\0' for none.</summary>
		public char Quote { get; set; }

		protected override void ReadFileImplementation(DataTable targetTable)
		{
			Read(-1, null, fields => AddRow(targetTable, fields));
		}

		protected override void ReadFileImplementation(FastTable targetTable)
		{
			Read(-1, null, fields => AddRow(targetTable, fields));
		}

		/// <summary>
		/// The preview's columns come from the first record; a later record with another
		/// number of fields means the delimiter or quote is wrong, and throws.
		/// </summary>
		protected override void LoadPreviewTable(int minRows, object previewTable)
		{
			FastTable fastTable = previewTable as FastTable;
			DataTable dataTable = previewTable as DataTable;
			Read(minRows, names =>
			{
				foreach (string name in names)
				{
					if (fastTable != null)
						fastTable.Columns.Add(name);
					else
						dataTable.Columns.Add(name);
				}
			}, fields =>
			{
				if (fastTable != null)
					AddRow(fastTable, fields);
				else
					AddRow(dataTable, fields);
			});
		}

		private void Read(int maxRows, Action<IList<string>> addColumns, Action<ArrayList> addRow)
		{
			totalSteps = 100;
			finishedSteps = 0;
			using (sReader = new StreamReader(fileInfo.FullName, encoding))
			{
				for (int line = 1; line < StartRow; line++)
				{
					if (sReader.ReadLine() == null)
						return;
				}
				int width = -1;
				int rows = 0;
				List<string> fields;
				while ((maxRows < 0 || rows < maxRows) && (fields = ReadRecord()) != null)
				{
					if (fields.Count == 1 && fields[0].Length == 0)
						continue;
					if (width < 0)
					{
						width = fields.Count;
						if (addColumns != null)
							addColumns(ColumnNamesAreFirstRow ? fields : FieldNames(fields.Count));
						if (ColumnNamesAreFirstRow)
							continue;
					}
					else if (addColumns != null && fields.Count != width)
					{
						throw new FormatException(string.Format("Record {0} has {1} fields, the first has {2}.", rows + 1, fields.Count, width));
					}
					addRow(new ArrayList(fields));
					rows++;
					long length = Math.Max(sReader.BaseStream.Length, 1);
					while (finishedSteps < sReader.BaseStream.Position * totalSteps / length)
						StepPercentageDescription();
				}
			}
		}

		private static List<string> FieldNames(int count)
		{
			List<string> names = new List<string>();
			for (int i = 0; i < count; i++)
				names.Add(string.Format("Field_{0}", i + 1));
			return names;
		}

		/// <summary>The fields of the next record; null at the end of the file.</summary>
		private List<string> ReadRecord()
		{
			int c = sReader.Read();
			if (c < 0)
				return null;
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (; ; c = sReader.Read())
			{
				if (c < 0)
				{
					if (quoted)
						throw new FormatException("A quoted field is not closed.");
					break;
				}
				char ch = (char)c;
				if (quoted)
				{
					if (ch != Quote)
						field.Append(ch);
					else if (sReader.Peek() == Quote)
						field.Append((char)sReader.Read());
					else
						quoted = false;
				}
				else if (ch == Quote && Quote != '\0' && field.Length == 0)
				{
					quoted = true;
				}
				else if (ch == Delimiter)
				{
					fields.Add(field.ToString());
					field.Length = 0;
				}
				else if (ch == '\r' || ch == '\n')
				{
					if (ch == '\r' && sReader.Peek() == '\n')
						sReader.Read();
					break;
				}
				else
				{
					field.Append(ch);
				}
			}
			fields.Add(field.ToString());
			return fields;
		}
	}
}
