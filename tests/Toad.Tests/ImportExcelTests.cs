using System;
using System.Data;
using System.IO;
using System.Linq;
using Quest.Toad.ImportExport.Readers;
using Syncfusion.XlsIO;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// The Excel reader of the import, set up as an import's template sets it (each sheet checked on
	/// the wizard's sheets page enabled, the last one the current source), on a workbook the test
	/// writes.
	/// </summary>
	public class ImportExcelTests
	{
		[Fact]
		public void AFullImportOfTwoSheetsReadsTheRowsOfEachSheet()
		{
			string file = Path.Combine(Path.GetTempPath(), "ImportExcelTests-" + Guid.NewGuid().ToString("N") + ".xlsx");
			try
			{
				IWorkbook book = new ExcelEngine().Excel.Workbooks.Create(new[] { "first", "second" });
				book.Worksheets[0][1, 1].Text = "name";
				book.Worksheets[0][2, 1].Text = "apple";
				book.Worksheets[0][3, 1].Text = "banana";
				book.Worksheets[1][1, 1].Text = "name";
				book.Worksheets[1][2, 1].Text = "cherry";
				book.SaveAs(file);

				ReaderExcel reader = new ReaderExcel(null, new FileInfo(file), null);
				reader.ColumnNamesAreFirstRow = true;
				foreach (string sheet in new[] { "first", "second" })
				{
					reader.EnableSource(sheet, true, true);
					reader.SourceName = sheet;
				}
				// the preview gives the target's columns, as on the wizard's preview page
				DataTable rows = reader.GeneratePreviewTable(100).Clone();
				reader.ReadFile(rows);
				Assert.Equal(new[] { "apple", "banana", "cherry" }, rows.Rows.Cast<DataRow>().Select(r => r["name"].ToString()).ToArray());
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
