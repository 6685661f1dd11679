using System;
using System.IO;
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
            t.Columns.Add("id", typeof(int)).Unique = true;
            t.Columns.Add("name", typeof(string));
            foreach (var r in rows) t.AddRowAccepted(r);
            return t;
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
            fasade.AutoMapObject(pair);
            Harness.Compare(pair);

            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.Counts(pair.DataDiff.RCounts));
        }
    }
}
