using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.ImportExport.Readers
{
	/// <summary>
	/// Base of the import readers: reads the source into a table, whole or as a preview. Each
	/// source row goes through AddRow, which maps it onto the table's columns; a full block of
	/// BlockInsertValue rows is handed to ImportReadRows, and each row to ImportRowByRow.
	/// </summary>
	public abstract class ReaderBase
	{
		/// <summary>Takes a block of read rows; the handler empties the table. Cancel stops reading.</summary>
		public delegate Exception ImportReadRowsDelegate(FastTable fastTable, DataTable dataTable, CancelEventArgs args);

		/// <summary>Takes one read row.</summary>
		public delegate Exception ImportRowByRowDelegate(FastTable fastTable, object[] row, CancelEventArgs args);

		public event ImportReadRowsDelegate ImportReadRows;
		public event ImportRowByRowDelegate ImportRowByRow;

		protected FileInfo fileInfo;
		protected Encoding encoding = Encoding.Default;
		protected StreamReader sReader;
		protected int totalSteps = 100;
		protected int finishedSteps;
		/// <summary>1-based number of the first row holding data.</summary>
		protected int firstDataRow = 1;
		protected bool columnNamesAreFirstRow;
		protected bool spanInputSource;
		protected readonly Connection connection;

		private ImportData.ReaderLogEvent logCallback;
		private long rowsRead;
		private bool cancelled;

		protected ReaderBase(Hashtable columnMaps, FileInfo fInfo, Connection connection)
		{
			MapTable = columnMaps;
			fileInfo = fInfo;
			this.connection = connection;
			BlockInsertValue = 500;
			StaticColumns = new Dictionary<string, string>();
			ExcludedColumns = new Dictionary<int, string>();
		}

		/// <summary>Target column index to source column index; a string value leaves the column unmapped.</summary>
		public Hashtable MapTable { get; set; }

		/// <summary>Target column name to the value every row gets.</summary>
		public Dictionary<string, string> StaticColumns { get; private set; }

		/// <summary>Source column index to name of the source columns left out.</summary>
		public Dictionary<int, string> ExcludedColumns { get; private set; }

		public Encoding Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}

		public bool ColumnNamesAreFirstRow
		{
			get { return columnNamesAreFirstRow; }
			set { columnNamesAreFirstRow = value; }
		}

		public int FirstDataRow
		{
			get { return firstDataRow; }
			set { firstDataRow = value; }
		}

		/// <summary>The rows of all the source's parts (sheets) go into one table.</summary>
		public bool SpanInputSource
		{
			get { return spanInputSource; }
			set { spanInputSource = value; }
		}

		/// <summary>Index of the file format in the wizard's format list.</summary>
		public int FormatTypeIndex { get; set; }

		public int StartRow { get; set; }

		public bool BlankAsNull { get; set; }

		/// <summary>Rows handed to ImportReadRows at a time.</summary>
		public int BlockInsertValue { get; set; }

		/// <summary>Numbers and dates are read in the user's culture; otherwise in the invariant one.</summary>
		public bool UseRegionalSettings { get; set; }

		/// <summary>The answer given once for rows that don't fit; No skips them without asking.</summary>
		public DialogResult DialogResult { get; set; }

		public void SetFileInfo(FileInfo file)
		{
			fileInfo = file;
		}

		public void AssignLogCallback(ImportData.ReaderLogEvent callback)
		{
			logCallback = callback;
		}

		/// <summary>Reads the whole source; the rows left after the last full block go to ImportReadRows too.</summary>
		public void ReadFile(DataTable targetTable)
		{
			BeginRead();
			ReadFileImplementation(targetTable);
			if (!cancelled && targetTable.Rows.Count > 0)
				Flush(null, targetTable);
		}

		public void ReadFile(FastTable targetTable)
		{
			BeginRead();
			ReadFileImplementation(targetTable);
			if (!cancelled && targetTable.Rows.Count > 0)
				Flush(targetTable, null);
		}

		public DataTable GeneratePreviewTable(int minRows)
		{
			DataTable table = new DataTable();
			LoadPreviewTable(minRows, table);
			return table;
		}

		public FastTable GeneratePreviewFastTable(int minRows)
		{
			FastTable table = new FastTable();
			LoadPreviewTable(minRows, table);
			return table;
		}

		public void UpdateDescription(long totalRows)
		{
			rowsRead = totalRows;
		}

		/// <summary>One step of the reading progress done.</summary>
		protected void StepPercentageDescription()
		{
			if (finishedSteps < totalSteps)
				finishedSteps++;
		}

		protected void AddRow(DataTable table, ArrayList rowData)
		{
			object[] row = MapRow(rowData, table.Columns.Count, i => table.Columns[i].ColumnName, i => table.Columns[i].DataType);
			if (row == null)
				return;
			table.Rows.Add(row);
			if (table.Rows.Count >= BlockInsertValue)
				Flush(null, table);
		}

		protected void AddRow(FastTable table, ArrayList rowData)
		{
			object[] row = MapRow(rowData, table.Columns.Count, i => table.Columns[i].ColumnName, i => table.Columns[i].DataType);
			if (row == null)
				return;
			if (ImportRowByRow != null)
			{
				CancelEventArgs args = new CancelEventArgs();
				Exception ex = ImportRowByRow(table, row, args);
				Check(ex, args);
				return;
			}
			table.AddRow(row);
			if (table.Rows.Count >= BlockInsertValue)
				Flush(table, null);
		}

		/// <summary>
		/// The table row for a source row: by MapTable when set, else source columns in order
		/// without the excluded ones; then the static values. A value that does not convert to
		/// its column's type is reported, and the row skipped once the user has said No.
		/// </summary>
		private object[] MapRow(ArrayList rowData, int columnCount, Func<int, string> columnName, Func<int, Type> columnType)
		{
			if (cancelled)
				return null;
			List<object> source = new List<object>();
			for (int i = 0; i < rowData.Count; i++)
			{
				if (MapTable != null || !ExcludedColumns.ContainsKey(i))
					source.Add(rowData[i]);
			}
			object[] row = new object[columnCount];
			for (int i = 0; i < columnCount; i++)
			{
				int sourceIndex = i;
				if (MapTable != null)
				{
					object mapped = MapTable[i];
					sourceIndex = mapped is int ? (int)mapped : -1;
				}
				object value = sourceIndex >= 0 && sourceIndex < source.Count ? source[sourceIndex] : null;
				string staticValue;
				if (StaticColumns.TryGetValue(columnName(i), out staticValue))
					value = staticValue;
				try
				{
					row[i] = Convert(value, columnType(i));
				}
				catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
				{
					Log(string.Format("{0}: {1}", columnName(i), ex.Message), 1);
					if (DialogResult == DialogResult.No)
						return null;
					throw;
				}
			}
			return row;
		}

		private object Convert(object value, Type type)
		{
			string text = value as string;
			if (value == null || value == DBNull.Value || (BlankAsNull && text != null && text.Length == 0))
				return DBNull.Value;
			if (text == null || type == null || type == typeof(string) || type == typeof(object))
				return value;
			CultureInfo culture = UseRegionalSettings ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
			if (text.Length == 0)
				return DBNull.Value;
			return System.Convert.ChangeType(text, type, culture);
		}

		private void BeginRead()
		{
			cancelled = false;
			rowsRead = 0;
		}

		private void Flush(FastTable fastTable, DataTable dataTable)
		{
			rowsRead += fastTable != null ? fastTable.Rows.Count : dataTable.Rows.Count;
			if (ImportReadRows == null)
				return;
			CancelEventArgs args = new CancelEventArgs();
			Exception ex = ImportReadRows(fastTable, dataTable, args);
			Check(ex, args);
		}

		private void Check(Exception ex, CancelEventArgs args)
		{
			if (ex != null)
				throw ex;
			if (args.Cancel)
				cancelled = true;
		}

		private void Log(string message, int relativeCount)
		{
			if (logCallback != null)
				logCallback(message, relativeCount);
		}

		/// <summary>Readers that only fill FastTables leave this as it is.</summary>
		protected virtual void ReadFileImplementation(DataTable targetTable)
		{
			throw new NotSupportedException(GetType().Name + " reads into FastTables only");
		}

		protected abstract void ReadFileImplementation(FastTable targetTable);

		protected abstract void LoadPreviewTable(int minRows, object previewTable);
	}
}
