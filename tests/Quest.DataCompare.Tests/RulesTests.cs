/*
 * Exercises the data-compare engine against two MariaDB schemas per fixture class. Each test
 * builds a PLFasade over a source and a target connection and compares every object pair through
 * Harness.CompareAll. It then checks the sync script the fasade generates or runs. RulesDatabases
 * and FailingDatabases give each test class its own pair of schema names, so a script one class
 * executes does not change what the other compares. Factory and the ConnectParams serialization
 * are checked without a database, and a FastData pair built in memory checks how repeated keys are
 * counted.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using MySql.Data.MySqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.FastData;
using Xunit;

namespace Quest.DataCompare.Tests
{
    /// <summary>
    /// Fixes this class's schema names; xUnit creates the fixture once and passes the same instance
    /// to every RulesTests method through the constructor.
    /// </summary>
    public sealed class RulesDatabases : MariaDbDatabases
    {
        public RulesDatabases() : base("dc_rules_src", "dc_rules_tgt") { }
    }

    /// <summary>The registry, the project file's password, and the sync script's options and error paths.</summary>
    public class RulesTests : IClassFixture<RulesDatabases>
    {
        readonly RulesDatabases db;
        public RulesTests(RulesDatabases db) { this.db = db; }

        /// <summary>
        /// Opens new connections and runs the whole compare on every call, so each test starts from
        /// its own compared fasade whose object pairs the script methods work from.
        /// </summary>
        PLFasade Compared()
        {
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), MySqlCompareTests.Connect(ServerType.MySQL, db.Target));
            Harness.CompareAll(fasade);
            return fasade;
        }

        /// <summary>Each ServerInfo names an assembly and class that Factory loads from beside the engine.</summary>
        [Theory]
        [InlineData(ServerType.MSSQL)] [InlineData(ServerType.Oracle)] [InlineData(ServerType.MySQL)] [InlineData(ServerType.DB2)]
        [InlineData(ServerType.Excel)] [InlineData(ServerType.ODBC)] [InlineData(ServerType.Access)] [InlineData(ServerType.SybaseAnywhere)]
        [InlineData(ServerType.SybaseIQ)] [InlineData(ServerType.SybaseAse)] [InlineData(ServerType.LocalStorage)]
        [InlineData(ServerType.CloudDatabase)] [InlineData(ServerType.FastData)]
        public void FactoryCreatesEachProvidersServer(ServerType type)
        {
            // The class name from GetServerInfo must equal the runtime type's name, so an entry
            // naming the wrong class fails here. The non-null Connection shows the provider built
            // its connection object.
            Server server = Factory.CreateServer(type);
            Assert.Equal(Factory.GetServerInfo(type).ServerClassName, server.GetType().Name);
            Assert.NotNull(server.Connection);
        }

        /// <summary>A project file keeps the password encrypted, and reads it back.</summary>
        [Fact]
        public void PasswordSurvivesTheProjectFile()
        {
            // Round-trips ConnectParams through XmlSerializer in memory: the text must not contain
            // the plain password, yet deserializing it must give the password back, so the
            // serialized form has to be reversible.
            var serializer = new XmlSerializer(typeof(ConnectParams));
            var text = new StringWriter();
            serializer.Serialize(text, new ConnectParams { Login = "toad", Password = "s3cret" });
            Assert.DoesNotContain("s3cret", text.ToString());
            Assert.Equal("s3cret", ((ConnectParams)serializer.Deserialize(new StringReader(text.ToString()))).Password);
        }

        /// <summary>
        /// The expected counts follow from the compared data giving three change statements. With
        /// no transactions there are none. Whole-script and per-table each give one, so all changes
        /// sit in one table. Per-operation gives three. Batches of two over three statements give
        /// two (2 + 1).
        /// </summary>
        [Theory]
        [InlineData(TranType.NoTransactions, 1, 0)]
        [InlineData(TranType.WholeScriptInTransaction, 1, 1)]
        [InlineData(TranType.EachTableInTransaction, 1, 1)]
        [InlineData(TranType.EachOperationInTransaction, 1, 3)]
        [InlineData(TranType.EachNOperationsInTransaction, 2, 2)]
        public void TransactionsOfTheScript(TranType type, int statementsInTransaction, int transactions)
        {
            var options = new SynchOptions { TransactionType = type, StatementsInTransaction = statementsInTransaction };
            var stream = new MemoryStream();
            Harness.Script(Compared(), stream, options).DeleteScriptFile(true, true);
            string script = Encoding.UTF8.GetString(stream.ToArray());
            // The start and commit markers are counted separately, so an unclosed or doubled
            // transaction changes one of the counts and fails.
            Assert.Equal(transactions, Regex.Matches(script, "START TRANSACTION;").Count);
            Assert.Equal(transactions, Regex.Matches(script, "COMMIT;").Count);
        }

        /// <summary>
        /// Default with limit 0 keeps all three changes, RecordsFromTop 1 keeps one and
        /// RecordsPerTable 2 keeps two. EachNRecord with 1 is expected to give two of the three.
        /// </summary>
        [Theory]
        [InlineData(RowsLimitType.Default, 0, 3)]
        [InlineData(RowsLimitType.RecordsFromTop, 1, 1)]
        [InlineData(RowsLimitType.RecordsPerTable, 2, 2)]
        [InlineData(RowsLimitType.EachNRecord, 1, 2)]
        public void RowLimitsOfTheScript(RowsLimitType limitType, int limit, int statements)
        {
            var stream = new MemoryStream();
            Harness.Script(Compared(), stream, new SynchOptions(), limitType, limit).DeleteScriptFile(true, true);
            // Multiline lets ^ match after every newline, so each statement at the start of a line
            // is counted, while the same words inside a line are not.
            Assert.Equal(statements, Regex.Matches(Encoding.UTF8.GetString(stream.ToArray()), "^(DELETE|UPDATE|INSERT) ", RegexOptions.Multiline).Count);
        }

        /// <summary>ExtractData's mode: the script goes to the stream only, and the keeper tells where
        /// the part to load at once ends.</summary>
        [Fact]
        public void ScriptForTheEditorNotesWhereToLoad()
        {
            var fasade = Compared();
            // 20 bytes is smaller than the script, so PositionToLoad must be past zero. 100000
            // covers the whole script and must leave it not positive.
            foreach (int bytesToLoad in new[] { 20, 100000 })
            {
                // A new MemoryStream and a copy of the pair list on each pass keep the two runs
                // from sharing output or list state.
                var keeper = fasade.GenerateScript(new MemoryStream(), Encoding.UTF8, bytesToLoad, true, new System.Collections.Generic.List<ObjectWithColumnsPair>(fasade.ObjectPairsList),
                    RowsLimitType.Default, 0, new SynchOptions(), new CommandProgress());
                Assert.Equal(bytesToLoad == 20, keeper.PositionToLoad > 0);
            }
        }

        [Fact]
        public void WrongPasswordFailsTheRefresh()
        {
            // The same server object is passed as source and target, so only the wrong password
            // decides the result. RefreshServers must let the driver's MySqlException through.
            Server server = Factory.CreateServer(ServerType.MySQL);
            server.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.MySQL, DataSource = "127.0.0.1", Port = "3306", Login = "toad", Password = "wrong", CurrentDB = db.Source });
            Assert.ThrowsAny<MySqlException>(() => new PLFasade(server, server).RefreshServers(new CommandProgress(), null));
        }

        /// <summary>Rows whose key (here a table's only column) repeats are kept apart as duplicates, not compared.</summary>
        [Fact]
        public void DuplicateKeysAreNotCompared()
        {
            // Both in-memory tables get ids 1 and 2, and the extra row added after the loop gives
            // the source key 1 twice.
            var grids = new[] { new FastTable { TableName = "a" }, new FastTable { TableName = "b" } };
            foreach (var grid in grids)
            {
                grid.Columns.Add("id", typeof(int));
                grid.AddRowAccepted(new object[] { 1 });
                grid.AddRowAccepted(new object[] { 2 });
            }
            grids[0].AddRowAccepted(new object[] { 1 });
            var source = Factory.CreateServer(ServerType.FastData);
            var target = Factory.CreateServer(ServerType.FastData);
            source.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.FastData });
            target.Connection.SetConnectionOptions(new ConnectParams { ServerType = ServerType.FastData });
            // Each FastData server reads the table given in ExtraParameters, after
            // SetConnectionOptions has set its type.
            source.ExtraParameters = new object[] { grids[0] };
            target.ExtraParameters = new object[] { grids[1] };
            var fasade = new PLFasade(source, target);
            string counts = Harness.CompareAll(fasade);
            Assert.True(fasade.ObjectPairsList[0].HasDuplicates);
            // Traced: source holds 1, 2, 1 and target 1, 2. Both source rows with key 1 are set
            // aside as duplicates and count as source only (2). Target's 1 then has no partner
            // (target only 1), and 2 matches (equal 1).
            Assert.Equal("equal 1, source only 2, target only 1, different 0", counts);
        }
    }

    /// <summary>
    /// A separate pair of schemas, because this class runs a script that changes its target.
    /// </summary>
    public sealed class FailingDatabases : MariaDbDatabases
    {
        public FailingDatabases() : base("dc_fail_src", "dc_fail_tgt") { }
    }

    public class FailingScriptTests : IClassFixture<FailingDatabases>
    {
        readonly FailingDatabases db;
        public FailingScriptTests(FailingDatabases db) { this.db = db; }

        /// <summary>A failing statement stops the run and rolls it back, or is reported while the rest runs.</summary>
        [Fact]
        public void FailingStatementAbortsOrIsReported()
        {
            var fasade = new PLFasade(MySqlCompareTests.Connect(ServerType.MySQL, db.Source), MySqlCompareTests.Connect(ServerType.MySQL, db.Target));
            Harness.CompareAll(fasade);
            var options = new SynchOptions();
            // The script is generated while the target still has column notes. Dropping the column
            // afterwards makes the statements that use it fail on execution.
            var keeper = Harness.Script(fasade, new MemoryStream(), options);
            MariaDbDatabases.Exec("ALTER TABLE " + db.Target + ".t DROP COLUMN notes");

            // Passing true makes the failing statement abort the run. The compare afterwards still
            // finds the target-only row, so nothing the script did was kept.
            Assert.ThrowsAny<MySqlException>(() => fasade.ExecuteScript(true, keeper, options, true, new CommandProgress()));
            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.CompareAll(fasade));

            // With false the run goes on: the returned text names the failing column. The
            // target-only row is now gone, so other statements ran, while source-only and
            // different stay at 1.
            Assert.Contains("notes", fasade.ExecuteScript(true, keeper, options, false, new CommandProgress()));
            Assert.Equal("equal 1, source only 1, target only 0, different 1", Harness.CompareAll(fasade));
            // The keeper's script file is removed only after both runs have used it.
            keeper.DeleteScriptFile(true, true);
        }
    }
}
