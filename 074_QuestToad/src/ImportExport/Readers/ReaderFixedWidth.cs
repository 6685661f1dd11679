using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.ImportExport.Readers
{
	/// <summary>
	/// Reads text whose fields stand in columns of fixed width, from line StartRow on; that
	/// line names the columns when ColumnNamesAreFirstRow. Without widths a line is one field.
	/// </summary>
	public sealed class ReaderFixedWidth : ReaderBase
	{
		private int[] columns = new int[0];

		public ReaderFixedWidth(Hashtable columnMaps, FileInfo fInfo, Connection connection)
			: base(columnMaps, fInfo, connection)
		{
			StartRow = 1;
		}

		public void SetColumns(int[] widths)
		{
			columns = widths ?? new int[0];
		}

		public int[] GetColumns()
		{
			return columns;
		}

		/// <summary>Up to count lines of the file from StartRow, for laying out the columns.</summary>
		public string[] GetFixedLines(int count)
		{
			List<string> lines = new List<string>();
			Read(count, line => lines.Add(line));
			return lines.ToArray();
		}

		protected override void ReadFileImplementation(DataTable targetTable)
		{
			ReadRows(-1, null, fields => AddRow(targetTable, fields));
		}

		protected override void ReadFileImplementation(FastTable targetTable)
		{
			ReadRows(-1, null, fields => AddRow(targetTable, fields));
		}

		protected override void LoadPreviewTable(int minRows, object previewTable)
		{
			FastTable fastTable = previewTable as FastTable;
			DataTable dataTable = previewTable as DataTable;
			ReadRows(minRows, name =>
			{
				if (fastTable != null)
					fastTable.Columns.Add(name);
				else
					dataTable.Columns.Add(name);
			}, fields =>
			{
				if (fastTable != null)
					AddRow(fastTable, fields);
				else
					AddRow(dataTable, fields);
			});
		}

		private void ReadRows(int maxRows, Action<string> addColumn, Action<ArrayList> addRow)
		{
			totalSteps = 100;
			finishedSteps = 0;
			bool first = true;
			Read(maxRows < 0 ? -1 : maxRows + 1, line =>
			{
				ArrayList fields = Split(line);
				if (first)
				{
					first = false;
					if (addColumn != null)
					{
						for (int i = 0; i < fields.Count; i++)
							addColumn(ColumnNamesAreFirstRow ? (string)fields[i] : string.Format("Field_{0}", i + 1));
					}
					if (ColumnNamesAreFirstRow)
						return;
				}
				addRow(fields);
				long length = Math.Max(sReader.BaseStream.Length, 1);
				while (finishedSteps < sReader.BaseStream.Position * totalSteps / length)
					StepPercentageDescription();
			});
		}

		private void Read(int maxLines, Action<string> take)
		{
			using (sReader = new StreamReader(fileInfo.FullName, encoding))
			{
				string line;
				for (int number = 1; number < StartRow; number++)
				{
					if (sReader.ReadLine() == null)
						return;
				}
				for (int read = 0; (maxLines < 0 || read < maxLines) && (line = sReader.ReadLine()) != null; read++)
					take(line);
			}
		}

		/// <summary>The line cut at the widths, each field trimmed; the rest of the line is the last field.</summary>
		private ArrayList Split(string line)
		{
			ArrayList fields = new ArrayList();
			int start = 0;
			foreach (int width in columns)
			{
				fields.Add(start < line.Length ? line.Substring(start, Math.Min(width, line.Length - start)).Trim() : string.Empty);
				start += width;
			}
			if (columns.Length == 0)
				fields.Add(line.Trim());
			return fields;
		}
	}
}
