/*
 * Sends an export's rows straight into a live Excel application through late-bound automation
 * rather than into a file stream. GetNonBusyWriter hands every writer of one context the same
 * Excel application, kept in a static map until DisposeInstances releases it. A writer must see
 * WriteHeader first, which picks the workbook, sheet and start cell and turns screen updating off.
 * WriteRow then fills one sheet row per call, and WriteFooter sizes the written block, adds any
 * pivot table or chart, and turns screen updating back on. The static helpers ExecuteMacro,
 * GetMacros and SelectRange each start their own Excel, open a workbook file and quit when done.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Quest.FastData;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// Writes into a running Excel through its automation interface: a new or the active workbook,
	/// at the active cell, on a new sheet or at a given location; pivot and chart formats add a
	/// pivot table or chart over the rows written. One Excel application is kept for each export
	/// (the context that asks for writers) until DisposeInstances.
	/// </summary>
	public sealed class WriterExcelInstance : WriterBase
	{
		/// <summary>
		/// Excel automation enumeration values: the pivot cache source type, and the two chart
		/// types picked in WriteFooter.
		/// </summary>
		private const int xlDatabase = 1, xlColumnClustered = 51, xlPie = 5;

		/// <summary>
		/// Maps an export context to its Excel application object; every access is under a lock on
		/// this dictionary.
		/// </summary>
		private static readonly Dictionary<object, object> applications = new Dictionary<object, object>();
		/// <summary>
		/// Stands in for a null context, because a Dictionary key cannot be null; all exports
		/// without a context share one application.
		/// </summary>
		private static readonly object noContext = new object();

		private dynamic application;
		private dynamic sheet;
		/// <summary>
		/// firstRow and firstColumn are the sheet cell where the block starts, and yRow is the next
		/// row to write. columnsWritten is the widest row written so far, which sets the range size
		/// in WriteFooter.
		/// </summary>
		private int firstRow, firstColumn, yRow, columnsWritten;

		public WriterExcelInstance(ITrl tableTrl, object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{
		}

		/// <summary>A writer over the Excel application of this export, started when it has none.</summary>
		public static WriterBase GetNonBusyWriter(ITrl tableTrl, object tableObject, ExportOptions options, object context)
		{
			WriterExcelInstance writer = new WriterExcelInstance(tableTrl, tableObject, options);
			lock (applications)
			{
				object key = context ?? noContext;
				object app;
				// The first writer of a context starts or attaches to Excel. Later writers of the
				// same context reuse it, so all their output lands in one application.
				if (!applications.TryGetValue(key, out app))
				{
					app = StartExcel(options.ExcelUseOpen);
					applications[key] = app;
				}
				writer.application = app;
			}
			return writer;
		}

		/// <summary>Lets go of the Excel applications of the export; Excel stays open with the data.</summary>
		public static void DisposeInstances(object context)
		{
			lock (applications)
			{
				object key = context ?? noContext;
				object app;
				if (applications.TryGetValue(key, out app))
				{
					// The entry is removed before the COM calls, so a failing release still leaves
					// no stale application for the context.
					applications.Remove(key);
					try
					{
						((dynamic)app).ScreenUpdating = true;
						Marshal.ReleaseComObject(app);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>Runs the comma-separated macros of the workbook file and saves it.</summary>
		public static void ExecuteMacro(string macros, string fileName)
		{
			// A fresh, non-attached Excel is used, so the Quit below never closes a workbook the
			// user already had open.
			dynamic app = StartExcel(false);
			dynamic workbook = app.Workbooks.Open(fileName);
			try
			{
				foreach (string macro in macros.Split(','))
				{
					if (macro.Trim().Length > 0)
						app.Run("'" + workbook.Name + "'!" + macro.Trim());
				}
				workbook.Save();
			}
			finally
			{
				// Close(false) discards any changes made after the save. On failure it also leaves
				// the file as it was.
				workbook.Close(false);
				app.Quit();
			}
		}

		/// <summary>The public macros (Sub procedures) of the workbook file.</summary>
		public static List<string> GetMacros(string fileName)
		{
			List<string> macros = new List<string>();
			dynamic app = StartExcel(false);
			// Opened read-only, with external links not updated.
			dynamic workbook = app.Workbooks.Open(fileName, 0, true);
			try
			{
				// Matches a line such as "Public Sub Refresh(" or "Sub Refresh (" and captures
				// Refresh. A line starting with "Private Sub" does not match because nothing but
				// optional Public may precede Sub.
				Regex sub = new Regex(@"^\s*(Public\s+)?Sub\s+(\w+)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				foreach (dynamic component in workbook.VBProject.VBComponents)
				{
					int lines = component.CodeModule.CountOfLines;
					if (lines == 0)
						continue;
					// Lines(1, lines) returns the whole module text at once, so the multiline
					// pattern can scan every line.
					foreach (Match m in sub.Matches((string)component.CodeModule.Lines(1, lines)))
						macros.Add(m.Groups[2].Value);
				}
			}
			finally
			{
				workbook.Close(false);
				app.Quit();
			}
			return macros;
		}

		/// <summary>
		/// Shows the workbook at the given sheet or named range and lets the user select cells;
		/// returns their address (B3:D7), with the sheet and the address as a data source reads it.
		/// </summary>
		public static string SelectRange(string fileName, string selRange, out string sheetName, out string streamAddress)
		{
			sheetName = null;
			streamAddress = null;
			dynamic app = StartExcel(false);
			app.Visible = true;
			dynamic workbook = app.Workbooks.Open(fileName, 0, true);
			try
			{
				if (!string.IsNullOrEmpty(selRange))
				{
					// A sheet name given in data-source form, such as "Sheet1$", is turned back
					// into the plain "Sheet1" that Excel uses.
					string name = selRange.TrimEnd('$');
					try
					{
						workbook.Worksheets[name].Activate();
					}
					catch (COMException)
					{
						// Activating fails when no sheet has that name, so the value is tried as a
						// named range or reference instead.
						app.Goto(name);
					}
				}
				// Input box type 8 makes Excel return the selected Range. It returns the Boolean
				// false when the user cancels, which is the bool test below.
				object picked = app.InputBox(Global.GetString(typeof(WriterExcelInstance), "Select the cells to import"),
					Global.GetString(typeof(WriterExcelInstance), "Select Range"), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8);
				if (picked is bool)
					return null;
				dynamic range = picked;
				// Address(false, false) gives relative references without dollar signs, for
				// example B3:D7 rather than $B$3:$D$7.
				string address = range.Address(false, false);
				sheetName = range.Worksheet.Name;
				// For example, Sheet1 and B3:D7 give "Sheet1$B3:D7".
				streamAddress = sheetName + "$" + address;
				return address;
			}
			finally
			{
				workbook.Close(false);
				app.Quit();
			}
		}

		private static object StartExcel(bool useOpen)
		{
			if (useOpen)
			{
				try
				{
					// Throws when no Excel is running; that is caught and a new instance is
					// created instead.
					return Marshal.GetActiveObject("Excel.Application");
				}
				catch (COMException)
				{
				}
			}
			Type excel = Type.GetTypeFromProgID("Excel.Application");
			// GetTypeFromProgID returns null when the ProgID is not registered, which is reported
			// as Excel not being installed.
			if (excel == null)
				throw new InformationException(Global.GetString(typeof(WriterExcelInstance), "Microsoft Excel is not installed."));
			return Activator.CreateInstance(excel);
		}

		/// <summary>Rows go to Excel itself; the base class opens no stream.</summary>
		protected override bool CreateStream
		{
			get { return false; }
		}

		public override void WriteHeader(object tableObject)
		{
			application.Visible = true;
			// Screen updating stays off for all cell writes and is only turned back on in
			// WriteFooter, or in DisposeInstances if the export fails.
			application.ScreenUpdating = false;
			bool active = options.FileFormat.ToString().Contains("Active");
			// The "Active" formats write into the workbook already open, but only when there is
			// one; otherwise a new workbook is added.
			dynamic workbook = active && application.Workbooks.Count > 0 ? application.ActiveWorkbook : application.Workbooks.Add();
			if (options.ExcelAtType == ExcelAtType.NewWorksheet || options.FileFormat == FileFormatType.ExcelInstanceActiveNewSheet)
				workbook.Worksheets.Add();
			sheet = workbook.ActiveSheet;
			if (!string.IsNullOrEmpty(options.Worksheet))
			{
				// The time stamp uses underscores instead of colons because Excel does not allow
				// ':' in sheet names.
				sheet.Name = options.AppendTimeStampToNamedWorksheet
					? options.Worksheet + "_" + DateTime.Now.ToString("yyyy-MM-dd hh_mm_ss") : options.Worksheet;
			}
			if (options.ClearWorkSheet)
				sheet.Cells.Clear();
			// The start is the named location when one is given, otherwise the active cell or A1.
			// A Location type with an empty location falls back to A1.
			dynamic start = options.ExcelAtType == ExcelAtType.Location && !string.IsNullOrEmpty(options.ExcelAtLocation)
				? sheet.Range(options.ExcelAtLocation)
				: (options.ExcelAtType == ExcelAtType.ActiveCell ? application.ActiveCell : sheet.Cells[1, 1]);
			// AtRow and AtColumn override the start cell independently. For example, location C2
			// with AtRow 5 and AtColumn 0 gives firstRow 5 and firstColumn 3.
			firstRow = options.AtRow > 0 && options.ExcelAtType != ExcelAtType.ActiveCell ? options.AtRow : (int)start.Row;
			firstColumn = options.AtColumn > 0 && options.ExcelAtType != ExcelAtType.ActiveCell ? options.AtColumn : (int)start.Column;
			yRow = firstRow;
			WriteHeaderRow(tableObject);
		}

		private void WriteHeaderRow(object tableObject)
		{
			if (!options.HeaderRow)
				return;
			// A DataView is read through its underlying table. Anything that is not a DataTable or
			// DataView is treated as a FastTable.
			DataTable table = tableObject as DataTable ?? (tableObject is DataView ? ((DataView)tableObject).Table : null);
			FastTable fast = tableObject as FastTable;
			int count = table != null ? table.Columns.Count : fast.Columns.Count;
			int x = firstColumn;
			for (int i = 0; i < count; i++)
			{
				FastColumn column = table != null ? new FastColumn(table.Columns[i]) : fast.Columns[i];
				// Excluded columns do not advance x, so the remaining columns sit next to each
				// other, matching WriteRow.
				if (column.ExtendedProperties.ContainsKey("Exclude"))
					continue;
				dynamic cell = sheet.Cells[yRow, x++];
				cell.Value2 = column.ColumnName;
				cell.Font.Bold = true;
			}
			// For example, starting at column 3 with four columns written, x ends at 7, so the
			// width is 4.
			columnsWritten = Math.Max(columnsWritten, x - firstColumn);
			yRow++;
		}

		/// <summary>Writes one DataRow or FastRow; returns true when the export is cancelled.</summary>
		protected override bool WriteRow(object row)
		{
			if (options.Cancel)
				return true;
			DataRow dataRow = row as DataRow;
			FastRow fastRow = row as FastRow;
			int count = dataRow != null ? dataRow.Table.Columns.Count : fastRow.Table.Columns.Count;
			int x = firstColumn;
			for (int i = 0; i < count; i++)
			{
				FastColumn column = dataRow != null ? new FastColumn(dataRow.Table.Columns[i]) : fastRow.Table.Columns[i];
				if (column.ExtendedProperties.ContainsKey("Exclude"))
					continue;
				object value = dataRow != null ? dataRow[i] : fastRow[i];
				// The column is advanced before the null check, so a null leaves an empty cell and
				// later values stay under their headers.
				dynamic cell = sheet.Cells[yRow, x++];
				if (IsValueNull(value))
					continue;
				// These values are written as text with the "@" number format. Excel then keeps
				// them as typed and does not turn, for example, "00123" into 123 or a GUID into
				// something else.
				if (value is string || value is byte[] || value is DateTimeOffset || value is Guid)
				{
					string text;
					bool isNull;
					// A byte array is written as its SQL literal text. Other text types lose their
					// carriage returns, so cells keep only line feeds.
					if (value is byte[])
						WriterConnection.ValueToSQLLiteral(value, out isNull, out text, false);
					else
						text = value.ToString().Replace("\r", "");
					cell.NumberFormat = "@";
					cell.Value2 = text;
				}
				else
				{
					cell.Value2 = value;
				}
			}
			columnsWritten = Math.Max(columnsWritten, x - firstColumn);
			yRow++;
			return false;
		}

		public override void WriteFooter(object tableObject)
		{
			// The block runs from the start cell over columnsWritten columns down to the last
			// written row. For example, from A1, a header and three rows leave yRow at 5, giving
			// A1:D4. The Max calls keep at least one cell when nothing was written.
			dynamic data = sheet.Range(sheet.Cells[firstRow, firstColumn], sheet.Cells[Math.Max(firstRow, yRow - 1), firstColumn + Math.Max(columnsWritten, 1) - 1]);
			if (options.ExcelAutoFit)
				data.Columns.AutoFit();
			string format = options.FileFormat.ToString();
			if (format.Contains("Pivot"))
			{
				// The pivot table goes on a new sheet of the same workbook, starting at A3.
				dynamic pivotSheet = sheet.Parent.Worksheets.Add();
				sheet.Parent.PivotCaches().Create(xlDatabase, data).CreatePivotTable(pivotSheet.Cells[3, 1]);
			}
			else if (options.FileFormat == FileFormatType.ExcelInstanceColumnChart || options.FileFormat == FileFormatType.ExcelInstancePieChart)
			{
				// The chart is placed 20 points right of the data, level with its top, 400 by 250
				// points in size.
				dynamic chart = sheet.ChartObjects().Add(data.Left + data.Width + 20, data.Top, 400, 250).Chart;
				chart.SetSourceData(data);
				chart.ChartType = options.FileFormat == FileFormatType.ExcelInstancePieChart ? xlPie : xlColumnClustered;
			}
			// Screen updating is back on before the macros run, so their effects show as they
			// happen.
			application.ScreenUpdating = true;
			if (!string.IsNullOrEmpty(options.ExcelAfterExportMacros))
			{
				foreach (string macro in options.ExcelAfterExportMacros.Split(','))
				{
					if (macro.Trim().Length > 0)
						application.Run(macro.Trim());
				}
			}
		}

		/// <summary>The master rows, each followed by its detail rows (with their headers), grouped under it.</summary>
		public void WriteMasterDetail(FastTable table, FastSet set)
		{
			// WriteRow is called directly, bypassing the base row loop, so this method keeps the
			// attempted and success counters itself.
			WriteHeader(table);
			foreach (FastRow row in table.Rows)
			{
				attemptedRows++;
				WriteRow(row);
				successCount++;
				// Every child relation of the master table is followed. Details with no rows add
				// nothing, not even a header.
				foreach (FastRelation relation in table.ChildRelations)
				{
					FastView view = relation.GetView(row);
					if (view.Rows.Count > 0)
						WriteDetailRows(view);
				}
			}
			WriteFooter(table);
		}

		private void WriteDetailRows(FastView view)
		{
			// The group starts before the detail header, so collapsing it hides the header along
			// with its rows.
			int start = yRow;
			WriteHeaderRow(view.Table);
			foreach (FastRow row in view.Rows)
			{
				attemptedRows++;
				WriteRow(row);
				successCount++;
				foreach (FastRelation relation in view.Table.ChildRelations)
				{
					FastView child = relation.GetView(row);
					// The call recurses for grandchildren, which are grouped inside their parent's
					// group. This gives nested outline levels.
					if (child.Rows.Count > 0)
						WriteDetailRows(child);
				}
			}
			// Covers whole sheet rows from the detail header to the last row written, including
			// any nested detail rows.
			sheet.Range(sheet.Rows[start], sheet.Rows[yRow - 1]).Rows.Group();
		}
	}
}
