/*
 * Compares a MariaDB table with a worksheet of an Excel workbook built by ClosedXML. The workbook
 * is the target side of a PLFasade whose source is the fixture's MySQL-type connection. Each test
 * writes its own file under Harness.Temp and points an Excel server at it through CurrentSchema.
 * It then either runs Harness.CompareAll or calls RefreshServers and CreateObjectPairs itself to
 * inspect the pairs. The last test writes a DataTable into an existing workbook through
 * ExcelFlexCellProvider and reads it back from disk.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using ClosedXML.Excel;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.PLExcel.ExcelFlexCell;
using Xunit;

namespace Quest.DataCompare.Tests
{
    public sealed class ExcelDatabases : MariaDbDatabases
    {
        /// <summary>
        /// The two database names are handed to MariaDbDatabases; one instance serves every test of
        /// ExcelCompareTests through IClassFixture.
        /// </summary>
        public ExcelDatabases() : base("dc_xl_src", "dc_xl_tgt") { }
    }

    public class ExcelCompareTests : IClassFixture<ExcelDatabases>
    {
        readonly ExcelDatabases db;
        public ExcelCompareTests(ExcelDatabases db) { this.db = db; }

        /// <summary>A workbook with the sheet t: a header row, then id and name of the target table's rows.</summary>
        static string Workbook(string name = "dc_t.xlsx")
        {
            string file = Path.Combine(Harness.Temp, name);
            // The folder is made before SaveAs, which writes into it.
            Directory.CreateDirectory(Harness.Temp);
            using (var book = new XLWorkbook())
            {
                var sheet = book.AddWorksheet("t");
                // Row 0 is the header, followed by the ids 1, 2 and 4, so the sheet holds four
                // rows and two columns in all.
                object[][] rows = { new object[] { "id", "name" }, new object[] { 1, "same" }, new object[] { 2, "new" }, new object[] { 4, "target only" } };
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                book.SaveAs(file);
            }
            return file;
        }

        [Fact]
        public void ComparesTableWithSheet()
        {
            Server excel = Factory.CreateServer(ServerType.Excel);
            // For an Excel server CurrentSchema carries the workbook's path.
            excel.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.Excel, CurrentSchema = Workbook() });
            // The MySQL connection is the source and the sheet the target, which is why
            // MarksKeyColumnOfSheet reads the sheet from a pair's Target.
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), excel);

            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.CompareAll(fasade));
        }

        [Fact]
        public void ComparesTableWithWorkbookNamedInCapitals()
        {
            Server excel = Factory.CreateServer(ServerType.Excel);
            // The same rows under an upper-case name and extension must give the same counts as
            // the lower-case file.
            excel.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.Excel, CurrentSchema = Workbook("DC_T.XLSX") });
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), excel);

            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.CompareAll(fasade));
        }

        [Fact]
        public void RefreshesWorkbookWithEmptySheetTwice()
        {
            string file = Path.Combine(Harness.Temp, "dc_empty.xlsx");
            using (var book = new XLWorkbook())
            {
                book.AddWorksheet("t");
                book.SaveAs(file);
            }
            Server excel = Factory.CreateServer(ServerType.Excel);
            excel.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.Excel, CurrentSchema = file });
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), excel);

            // Refreshed twice on the same fasade, so the second refresh runs over the model the
            // first one read.
            fasade.RefreshServers(new CommandProgress(), null);
            fasade.RefreshServers(new CommandProgress(), null);
            fasade.CreateObjectPairs();
            // A sheet with no cells must yield no pair for the source table.
            Assert.Empty(fasade.ObjectPairsList);
        }

        [Fact]
        public void MarksKeyColumnOfSheet()
        {
            Server excel = Factory.CreateServer(ServerType.Excel);
            excel.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.Excel, CurrentSchema = Workbook() });
            // Its numbers agree with the extent that Workbook writes: four rows and two columns.
            var range = new DataSheet("t", 1, 4, 1, 2, false);
            // Index 1 marks the id column, as the assertions below show; name stays out of the
            // key.
            range.KeyColumnsIndexes.Add(1);
            // The range list goes in as the only element of ExtraParameters, before the refresh
            // reads the workbook.
            excel.ExtraParameters = new object[] { new List<DataSheet> { range } };
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), excel);

            fasade.RefreshServers(new CommandProgress(), null);
            fasade.CreateObjectPairs();
            var sheet = fasade.ObjectPairsList[0].Target;
            Assert.True(((ObjectColumn)sheet.Columns["id"]).IsInPrimaryKey);
            Assert.False(((ObjectColumn)sheet.Columns["name"]).IsInPrimaryKey);
        }

        [Fact]
        public void SavedTableKeepsItsFirstRow()
        {
            string file = Workbook("dc_saved.xlsx");
            var table = new DataTable();
            table.Columns.Add("id");
            table.Columns.Add("name");
            table.Rows.Add("1", "first");
            table.Rows.Add("2", "second");
            var provider = new ExcelFlexCellProvider(file, true, true);
            // The columns were added without a type, so both hold strings, and the read-back rows
            // are compared as strings.
            provider.SaveTable(table, "t");
            provider.SaveFile(file);

            // Reopened from disk, so the check covers what SaveFile wrote rather than the first
            // provider's memory.
            var saved = new ExcelFlexCellProvider(file, true, false).Sheet["t"];
            // The first table row is expected in sheet row 2 and the second in row 3, below the
            // header row.
            Assert.Equal(new[] { "1", "first" }, saved.GetRow(2, 1, 2));
            Assert.Equal(new[] { "2", "second" }, saved.GetRow(3, 1, 2));
        }
    }
}
