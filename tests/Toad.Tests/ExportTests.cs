using System;
using System.Data;
using System.IO;
using Quest.FastData;
using Quest.Toad.ImportExport;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// The export to an Excel file of a master-detail set, as the master-detail browser hands it to
	/// the one-click export: the set alone, with no connection of its own (here customers who have
	/// no orders yet).
	/// </summary>
	public class ExportTests
	{
		[Fact]
		public void MasterDetailSetIsExportedToAnExcelFile()
		{
			// Settings, licence (none) and the main window the export reports to.
			QueryBuilderTests.Connection();
			string dir = Path.Combine(Path.GetTempPath(), "ToadTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Global.ApplicationDataDirectory = dir;
			Global.CommandLineArguments = new CommandLineArguments(new string[0]);
			try
			{
				DataSet ds = new DataSet();
				DataTable master = ds.Tables.Add("customer");
				master.Columns.Add("id", typeof(int));
				master.Columns.Add("name", typeof(string));
				master.Rows.Add(1, "Ann");
				master.Rows.Add(2, "Bob");
				DataTable detail = ds.Tables.Add("orders");
				detail.Columns.Add("customer_id", typeof(int));
				detail.Columns.Add("item", typeof(string));
				ds.Relations.Add("customer_orders", master.Columns["id"], detail.Columns["customer_id"]);

				// The one-click template as OneClickActions.ExportToExcelFile prepares it for the
				// chosen file, started as the automation runs it (on this thread, no dialogs).
				string xml = "<ExportList><Quest.Toad.ImportExport.ExportEngine>" +
					"<FileConfiguration ExcelFile=\"False\" Clipboard=\"False\" FileFormatType=\"ExcelFile\" FileName=\"customers\" FileOverwrite=\"True\" FileSuffix=\"\" FileDirectory=\"" + dir + Path.DirectorySeparatorChar + "\" FileExtension=\"xls\" Delimiter=\",\" QuoteChar=\"&quot;\" HeaderRow=\"True\" AlwaysQuoteString=\"True\" RowsIncrement=\"5000\" LineFeed=\"Windows\" Width=\"50\" TableScript=\"False\" IncludeSQL=\"False\" AppendDelimiterAtEnd=\"False\" UseCurrentLocale=\"False\" SchemaAppend=\"False\" Encoding=\"Unicode (UTF-8)\" BlockInsert=\"False\" BlockInsertValue=\"500\" IdentityInsert=\"False\" Overwrite=\"False\" OnlyQuoteWhenNeeded=\"False\" UpperKeywords=\"False\" ExcelUseOpen=\"True\" AddExcelWorksheetsAsNeeded=\"True\" HeaderBackColor=\"LightGray\" ExcelAutoFitColumns=\"True\" ExcelBeforeExportMacros=\"\" ExcelAfterExportMacros=\"\" ExcelAtType=\"ActiveCell\" ExcelAtLocation=\"\" ClearWorksheet=\"False\" AppendTimeStampToNamedWorksheet=\"False\" AppendExistingAccessTable=\"False\" SingleAccessTableName=\"\" AccessRecreate=\"False\" AccessTruncate=\"False\"/>" +
					"<Tables/><Queries/><Options/></Quest.Toad.ImportExport.ExportEngine></ExportList>";
				ExportEngine engine = new ExportEngine(xml, new object[] { new FastSet(ds) }, new int[][] { null });
				engine.BeginExportNotInThread(EntryPointType.Automation);

				Assert.False(engine.HadError);
				Assert.True(File.Exists(Path.Combine(dir, "customers.xls")));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>
		/// The SQL of a saved export definition, as the cross-connection check reads it: every
		/// query file it lists, from a folder whose name holds an SQL word.
		/// </summary>
		[Fact]
		public void EveryQueryFileOfAnExportDefinitionIsReadForTheCrossConnectionCheck()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ToadTests-update-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string customers = Path.Combine(dir, "customers.sql");
				string orders = Path.Combine(dir, "orders.sql");
				File.WriteAllText(customers, "SELECT * FROM customer;\n");
				File.WriteAllText(orders, "SELECT * FROM orders;\n");
				string definition = Path.Combine(dir, "monthly.txp");
				File.WriteAllText(definition, "<Quest.Toad.ImportExport.ExportEngine><QueryFiles>" +
					"<QueryFile FilePath=\"" + customers + "\" /><QueryFile FilePath=\"" + orders + "\" />" +
					"</QueryFiles></Quest.Toad.ImportExport.ExportEngine>");

				Assert.Equal("SELECT * FROM customer;\nSELECT * FROM orders;\n", SqlCheck.GetSql(definition, string.Empty));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
