/*
 * Compares in-memory FastTable grids that are handed to FastData servers through ExtraParameters,
 * one grid per side. Grid builds a table with a unique id column and a name column, and Compare
 * runs the whole comparison through Harness and returns its counts. The tests check which rows a
 * grid hands over: only accepted rows, only the columns still present, and rows in sort order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.FastData;
using Xunit;

namespace Quest.DataCompare.Tests
{
    public class FastDataCompareTests
    {
        static FastTable Grid(string name, params object[][] rows)
        {
            var t = new FastTable { TableName = name };
            // id is the unique column, and every grid here gives each row its own id.
            t.Columns.Add("id", typeof(int)).Unique = true;
            t.Columns.Add("name", typeof(string));
            // Rows are added as accepted, the only kind of row the comparison takes, as the second
            // test shows.
            foreach (var r in rows) t.AddRowAccepted(r);
            return t;
        }

        static string Compare(FastTable a, FastTable b)
        {
            var source = Factory.CreateServer(ServerType.FastData);
            var target = Factory.CreateServer(ServerType.FastData);
            // Each side gets its own alias; the grid itself is handed over through
            // ExtraParameters, not through the connection.
            source.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.FastData, DBAlias = "a", CurrentDB = " " });
            target.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.FastData, DBAlias = "b", CurrentDB = " " });
            source.ExtraParameters = new object[] { a };
            target.ExtraParameters = new object[] { b };
            return Harness.CompareAll(new PLFasade(source, target));
        }

        [Fact]
        public void ComparesTwoGrids()
        {
            var source = Factory.CreateServer(ServerType.FastData);
            var target = Factory.CreateServer(ServerType.FastData);
            source.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.FastData, DBAlias = "a", CurrentDB = " " });
            target.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.FastData, DBAlias = "b", CurrentDB = " " });
            source.ExtraParameters = new object[] { Grid("a", new object[] { 1, "same" }, new object[] { 2, "old" }, new object[] { 3, "src" }) };
            target.ExtraParameters = new object[] { Grid("b", new object[] { 1, "same" }, new object[] { 2, "new" }, new object[] { 4, "tgt" }) };

            var fasade = new PLFasade(source, target);
            fasade.RefreshServers(new CommandProgress(), null);
            fasade.CreateObjectPairs();
            var pair = fasade.ObjectPairsList[0];
            // This test maps the single pair itself instead of going through Compare.
            fasade.AutoMapObject(pair);
            Harness.Compare(pair);

            // Id 1 is equal, id 2 is different (old against new), id 3 is only in a and id 4 is
            // only in b.
            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.Counts(pair.DataDiff.RCounts));
        }

        [Fact]
        public void RowsAddedToAGridButNotAcceptedAreLeftOut()
        {
            var source = Grid("a", new object[] { 1, "same" });
            // The row is added without being accepted, so it is not compared and id 2 is counted
            // nowhere.
            source.AddRow(new object[] { 2, "new" });

            Assert.Equal("equal 1, source only 0, target only 0, different 0", Compare(source, Grid("b", new object[] { 1, "same" })));
        }

        [Fact]
        public void AGridWithAColumnRemovedComparesOnTheColumnsLeft()
        {
            var source = Grid("a");
            source.Columns.Add("note", typeof(string));
            source.AddRowAccepted(1, "same", "x");
            source.AddRowAccepted(2, "old", "y");
            // After the removal only id and name remain: id 1 is equal, and id 2 is different (old
            // against new).
            source.Columns.Remove("note");

            Assert.Equal("equal 1, source only 0, target only 0, different 1", Compare(source, Grid("b", new object[] { 1, "same" }, new object[] { 2, "new" })));
        }

        [Fact]
        public void ASortedGridTakesRowsInOrder()
        {
            var source = Grid("a");
            // The sort column is set before the rows are added, so they come back as 1, 2, 3
            // whatever order they went in.
            source.SortColumn = source.Columns["id"];
            source.AddRowAccepted(2, "two");
            source.AddRowAccepted(1, "one");
            source.AddRowAccepted(3, "three");

            Assert.Equal(new[] { 1, 2, 3 }, source.Rows.Cast<FastRow>().Select(r => (int)r["id"]));
            Assert.Equal("equal 3, source only 0, target only 0, different 0",
                Compare(source, Grid("b", new object[] { 1, "one" }, new object[] { 2, "two" }, new object[] { 3, "three" })));
        }
    }
}
