/*
 * Compares the MySQL table t with the worksheet t of a workbook written by ClosedXML, with the
 * server as source and the workbook as target. ExcelDatabases gives these tests their own pair of
 * databases. A third test refreshes a workbook whose sheet is empty and expects no object pairs.
 */
using System.IO;
using ClosedXML.Excel;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Xunit;

namespace Quest.DataCompare.Tests
{
    /// <summary>
    /// Uses its own database names, so this fixture never collides with the databases of
    /// MySqlDatabases.
    /// </summary>
    public sealed class ExcelDatabases : MariaDbDatabases
    {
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
            Directory.CreateDirectory(Harness.Temp);
            using (var book = new XLWorkbook())
            {
                var sheet = book.AddWorksheet("t");
                // Against the source rows 1 same, 2 it's old and 3 source only, the sheet gives id
                // 1 equal, id 2 different, id 3 source only and id 4 target only.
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
            excel.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.Excel, CurrentSchema = Workbook() });
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), excel);

            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.CompareAll(fasade));
        }

        [Fact]
        public void ComparesTableWithWorkbookNamedInCapitals()
        {
            Server excel = Factory.CreateServer(ServerType.Excel);
            // The sheet is the same, but a file name in capitals must still be found and read as a
            // workbook.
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

            fasade.RefreshServers(new CommandProgress(), null);
            // The second refresh must not fail on the empty sheet left by the first one.
            fasade.RefreshServers(new CommandProgress(), null);
            fasade.CreateObjectPairs();
            // A sheet with no cells yields no object pair.
            Assert.Empty(fasade.ObjectPairsList);
        }
    }
}
