/*
 * Drives a schema compare engine against two real databases and checks what it reports and writes.
 * The constructor builds cmp_src and cmp_tgt from two DDL lists, and Dispose closes every command
 * manager and then drops both databases. Each test gets a manager through Connect, which queues
 * connect commands and waits on them through Run, Stop and Error. Each command's Stop event wakes
 * the waiting test, and its results come back as an object array that the tests index by position.
 * A few tests call version, mask, settings and serializer classes directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL.DBModel;
using Xunit;

namespace Quest.Compare.Schema.Tests
{
    /// <summary>
    /// The MySQL schema compare engine, driven as the UI drives it: a command manager of the
    /// instance's factory (root manager CNSMRootManager) runs the commands on its queue thread.
    /// Each test makes its own databases cmp_src and cmp_tgt on the local MariaDB.
    /// </summary>
    public class SchemaCompareTests : IDisposable
    {
        /// <summary>
        /// Differs from Target in every compared kind: t_common has the extra column and the
        /// ix_name index only here, t_src_only exists only here, and the view, procedure and
        /// trigger bodies differ. That gives the six statuses expected in the first test.
        /// </summary>
        private static readonly string[] Source =
        {
            "CREATE TABLE t_common (id INT NOT NULL PRIMARY KEY, name VARCHAR(20), extra INT)",
            "CREATE INDEX ix_name ON t_common (name)",
            "CREATE TABLE t_src_only (id INT NOT NULL PRIMARY KEY)",
            "CREATE VIEW v_common AS SELECT id, name FROM t_common",
            "CREATE PROCEDURE p_common() BEGIN SELECT 1; END",
            "CREATE TRIGGER tr_common BEFORE INSERT ON t_common FOR EACH ROW SET NEW.name = UPPER(NEW.name)",
        };
        private static readonly string[] Target =
        {
            "CREATE TABLE t_common (id INT NOT NULL PRIMARY KEY, name VARCHAR(20))",
            "CREATE TABLE t_tgt_only (id INT NOT NULL PRIMARY KEY)",
            "CREATE VIEW v_common AS SELECT id FROM t_common",
            "CREATE PROCEDURE p_common() BEGIN SELECT 2; END",
            "CREATE TRIGGER tr_common BEFORE INSERT ON t_common FOR EACH ROW SET NEW.name = LOWER(NEW.name)",
        };

        private readonly List<ICNSCommandManager> m_managers = new List<ICNSCommandManager>();
        /// <summary>
        /// A fresh folder per test instance holds snapshot, project and garbage files, so tests
        /// never share files.
        /// </summary>
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "cmp_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance per test, so every test starts from freshly built databases.
        /// Dropping first also clears leftovers from an aborted run.
        /// </summary>
        public SchemaCompareTests()
        {
            Directory.CreateDirectory(m_sDir);
            // No default database, because the connection must exist before either database does.
            Sql(null, "DROP DATABASE IF EXISTS cmp_src", "DROP DATABASE IF EXISTS cmp_tgt", "CREATE DATABASE cmp_src", "CREATE DATABASE cmp_tgt");
            Sql("cmp_src", Source);
            Sql("cmp_tgt", Target);
        }

        /// <summary>
        /// Closes every manager that Connect made, including the ones used only for a recompare,
        /// and then drops the databases and the temp folder with its contents.
        /// </summary>
        public void Dispose()
        {
            foreach (ICNSCommandManager manager in m_managers)
                manager.Close();
            Sql(null, "DROP DATABASE IF EXISTS cmp_src", "DROP DATABASE IF EXISTS cmp_tgt");
            Directory.Delete(m_sDir, true);
        }

        [Fact]
        public void ComparesSynchronisesAndRecomparesEqual()
        {
            // Element 0 of GetRootPair's data is the root of the pair tree.
            ICNSCommandManager manager = Connect(Options("cmp_src"), Options("cmp_tgt"));
            ICNSPairNode root = (ICNSPairNode)Run(manager.GetRootPair)[0];

            // Only pairs that are not Identical appear, so the identical objects in each database
            // add no entry here.
            Assert.Equal(new Dictionary<string, CompareStatus>
            {
                { "Tables/t_common", CompareStatus.Different }, { "Tables/t_src_only", CompareStatus.TargetMissing },
                { "Tables/t_tgt_only", CompareStatus.SourceMissing }, { "Views/v_common", CompareStatus.Different },
                { "Procedures/p_common", CompareStatus.Different }, { "Triggers/tr_common", CompareStatus.Different },
            }, Statuses(root));
            // Child collections carry resource-string names, which is why PairsName is used below
            // the table level but not at the root.
            ICNSPairNode table = Pair(root, "Tables", "t_common");
            Assert.Equal(CompareStatus.TargetMissing, Pair(table, PairsName("Columns"), "extra").GetCompareStatus());
            Assert.Equal(CompareStatus.TargetMissing, Pair(table, PairsName("Indexes"), "ix_name").GetCompareStatus());

            // Ticks only the root's direct pairs, and the script below is built from those ticks.
            CheckAll(root);
            // Element 1 is the dependent-object list, which the test expects to hold six entries,
            // the same count as the differing pairs above.
            Assert.Equal(6, ((System.Collections.ArrayList)Run((stop, args) => manager.GetDependentObjectList(false, stop, args))[1]).Count);
            ITreeSyncScript script = (ITreeSyncScript)Run((stop, args) => manager.GetTreeSyncScript(false, stop, args))[1];
            Assert.Contains("t_src_only", script.Text);
            // Element 2 is the error text of the run, so an empty string means the server took
            // every statement.
            Assert.Equal(string.Empty, Run((stop, args) => manager.ExecuteScript(false, script, stop, args))[2]);

            // A brand-new manager compares from scratch, so an empty status map proves the target
            // now matches the source.
            ICNSPairNode again = (ICNSPairNode)Run(Connect(Options("cmp_src"), Options("cmp_tgt")).GetRootPair)[0];
            Assert.Empty(Statuses(again));
        }

        [Fact]
        public void SnapshotAndProjectGiveTheSameComparison()
        {
            // The live comparison is the reference that both the snapshot and the project must
            // reproduce.
            Dictionary<string, CompareStatus> live = Statuses((ICNSPairNode)Run(Connect(Options("cmp_src"), Options("cmp_tgt")).GetRootPair)[0]);
            string sSnapshot = Path.Combine(m_sDir, "cmp_src.snp");
            ICNSCommandManager snapshotter = Connect(Options("cmp_src"), Options("cmp_tgt"));
            Run((stop, args) => snapshotter.CreateSnapshot(sSnapshot, Options("cmp_src"), stop, args));
            // With cmp_src gone, any later comparison can only get the source from the snapshot
            // file.
            Sql(null, "DROP DATABASE cmp_src");

            ConnectionOptions snapshot = Options("cmp_src");
            // IsFake with Path makes the source side read the snapshot file instead of the server.
            snapshot.IsFake = true;
            snapshot.Path = sSnapshot;
            ICNSCommandManager manager = Connect(snapshot, Options("cmp_tgt"));
            Assert.Equal(live, Statuses((ICNSPairNode)Run(manager.GetRootPair)[0]));

            string sProject = Path.Combine(m_sDir, "cmp.prj");
            Run((stop, args) => manager.SaveProject(sProject, new CNSProjectOptions(), stop, args));
            // A manager with no connections gets both sides only from the loaded project.
            ICNSCommandManager loader = Connect(null, null);
            Run((stop, args) => loader.LoadProject(sProject, stop, args));
            Assert.Equal(live, Statuses((ICNSPairNode)Run(loader.GetRootPair)[0]));
        }

        [Fact]
        public void FailuresReachTheStopEventAndTheQueueGoesOn()
        {
            ConnectionOptions wrong = Options("cmp_src");
            wrong.Password = "wrong";
            // Connect(null, null) is used so that SetConnectParams can be given the bad options,
            // with true meaning the source side.
            ICNSCommandManager manager = Connect(null, null);
            Run((stop, args) => manager.SetConnectParams(wrong, true, stop, args));
            Devart.Data.MySql.MySqlException denied = Assert.IsType<Devart.Data.MySql.MySqlException>(Error((stop, args) => manager.Connect(true, stop, args)));
            // 1045 is the code the server returns for the refused login, and it reaches the test
            // through the Stop event's exception.
            Assert.Equal(1045, denied.Code);

            // The same manager keeps accepting commands after each failure, which is what the test
            // name asserts about the queue.
            Assert.IsType<FileNotFoundException>(Error((stop, args) => manager.LoadProject(Path.Combine(m_sDir, "none.prj"), stop, args)));
            string sGarbage = Path.Combine(m_sDir, "garbage");
            File.WriteAllText(sGarbage, "not a project");
            Assert.IsType<FileLoadException>(Error((stop, args) => manager.LoadProject(sGarbage, stop, args)));

            ConnectionOptions snapshot = Options("cmp_src");
            snapshot.IsFake = true;
            snapshot.Path = sGarbage;
            // The connect commands inside Connect still succeed, and the bad snapshot only fails
            // when GetRootPair reads it.
            ICNSCommandManager fake = Connect(snapshot, Options("cmp_tgt"));
            Assert.IsType<FileLoadException>(Error(fake.GetRootPair));

            // A snapshot file that cannot be written fails the command rather than passing as made.
            Assert.IsType<DirectoryNotFoundException>(Error((stop, args) => manager.CreateSnapshot(Path.Combine(m_sDir, "none", "cmp_src.snp"), Options("cmp_src"), stop, args)));
        }

        /// <summary>
        /// "Ignore full-text indexes" leaves the other indexes in the script: t_common is made
        /// again with its key ix_name.
        /// </summary>
        [Fact]
        public void IgnoringFullTextIndexesStillSynchronisesTheOtherIndexes()
        {
            ICNSCommandManager manager = Connect(Options("cmp_src"), Options("cmp_tgt"));
            // The settings object is fetched, changed and sent back with SetPLSettings before the
            // comparison runs.
            ICNSPlSettings settings = (ICNSPlSettings)Run(manager.GetPLSettings)[0];
            settings.SetOption(PlOptionIdx.IgnoreFullText, true);
            Run((stop, args) => manager.SetPLSettings(settings, stop, args));

            CheckAll((ICNSPairNode)Run(manager.GetRootPair)[0]);
            ITreeSyncScript script = (ITreeSyncScript)Run((stop, args) => manager.GetTreeSyncScript(false, stop, args))[1];
            // Backquotes are the engine's identifier quoting in generated MySQL.
            Assert.Contains("KEY `ix_name`", script.Text);
            Assert.Equal(string.Empty, Run((stop, args) => manager.ExecuteScript(false, script, stop, args))[2]);
            // A fresh comparison finds nothing left, so the index survived the full-text option.
            Assert.Empty(Statuses((ICNSPairNode)Run(Connect(Options("cmp_src"), Options("cmp_tgt")).GetRootPair)[0]));
        }

        /// <summary>
        /// A statement the server refuses is reported with its text and the rest of the script
        /// still runs.
        /// </summary>
        [Fact]
        public void ExecutionReportsServerErrorsAndRunsTheRest()
        {
            ICNSCommandManager manager = Connect(Options("cmp_src"), Options("cmp_tgt"));
            CheckAll((ICNSPairNode)Run(manager.GetRootPair)[0]);
            // The script is built while t_tgt_only still exists, and dropping it afterwards makes
            // the script's DROP TABLE fail on the server.
            ITreeSyncScript script = (ITreeSyncScript)Run((stop, args) => manager.GetTreeSyncScript(false, stop, args))[1];
            Sql("cmp_tgt", "DROP TABLE t_tgt_only");

            // The error text names the refused statement, and the empty recompare below shows the
            // later statements still ran.
            string sErrors = (string)Run((stop, args) => manager.ExecuteScript(false, script, stop, args))[2];
            Assert.Contains("DROP TABLE `cmp_tgt`.`t_tgt_only`", sErrors);
            Assert.Empty(Statuses((ICNSPairNode)Run(Connect(Options("cmp_src"), Options("cmp_tgt")).GetRootPair)[0]));
        }

        [Fact]
        public void ServerVersionsCompareAsNumbers()
        {
            CNSVersion mariaDb = new CNSVersion();
            // The text after the third number is ignored, so this parses to 10, 11, 19.
            mariaDb.Value = "10.11.19-MariaDB-0+deb12u1";
            Assert.Equal(new[] { 10, 11, 19 }, new[] { mariaDb.Major, mariaDb.Minor, mariaDb.BuildNumber });
            Assert.True(mariaDb.CompareTo("5.0.3") > 0);
            Assert.True(mariaDb.CompareTo("4.1") > 0);

            CNSVersion old = new CNSVersion();
            old.Value = "4.1";
            Assert.True(old.CompareTo("4.1.2") < 0);
            // A missing build number counts as 0: "4.1" equals "4.1.0" and is below "4.1.2".
            Assert.True(old.CompareTo("4.1.0") == 0);
            Assert.True(old.CompareTo(mariaDb) < 0);
        }

        /// <summary>
        /// A refresh builds the new comparison on the last manager and then makes it the first,
        /// closing the old one (the sync wizard then asks the first manager for the script).
        /// </summary>
        [Fact]
        public void TheLastManagerTakesThePlaceOfTheFirst()
        {
            // These managers are not added to m_managers, so FreeAll at the end is their only
            // cleanup.
            ICNSCmdManagersFactory factory = new CNSInstance(null, typeof(CNSMRootManager)).GetCmdManagersFactory();
            ICNSCommandManager first = factory.GetCommandManager(CNSCmdManagersAction.CreateFirst, null, "first");
            first.StartCommandQueue();
            ICNSCommandManager last = factory.GetCommandManager(CNSCmdManagersAction.CreateLast, null, "last");
            // After CreateLast, GetCurrent returns the last manager.
            Assert.Same(last, factory.GetCommandManager(CNSCmdManagersAction.GetCurrent, null, null));

            factory.Modify(CNSCmdManagersAction.SwitchToLast);
            factory.Modify(CNSCmdManagersAction.SwitchToLastWCR);
            // After both switches the last manager stands in the first place, nothing is current,
            // and the old first manager's queue thread is gone.
            Assert.Same(last, factory.GetCommandManager(CNSCmdManagersAction.GetLastToFirst, null, null));
            Assert.Null(factory.GetCommandManager(CNSCmdManagersAction.GetCurrent, null, null));
            Assert.Null(first.CommandThread);
            factory.Modify(CNSCmdManagersAction.FreeAll);
        }

        /// <summary>
        /// Snapshots and projects keep their data sets through DataSerializer; a date before 1601
        /// comes back as it was written.
        /// </summary>
        [Fact]
        public void DataSetKeepsDatesBefore1601()
        {
            DataSet ds = new DataSet("snapshot");
            DataTable dt = ds.Tables.Add("t");
            dt.Columns.Add("d", typeof(DateTime));
            dt.Columns.Add("o", typeof(object));
            // DateTime.MinValue goes both into a typed DateTime column and into an object column,
            // and both must round-trip unchanged.
            dt.Rows.Add(DateTime.MinValue, DateTime.MinValue);
            MemoryStream stream = new MemoryStream();
            DataSerializer.SerializeDataSet(stream, ds);
            stream.Position = 0;
            DataRow row = DataSerializer.DeserializeDataSet(stream).Tables[0].Rows[0];
            Assert.Equal(new object[] { DateTime.MinValue, DateTime.MinValue }, row.ItemArray);
        }

        /// <summary>
        /// A schema mask on MySQL puts the target name in as it is written: only DB2 quotes it.
        /// </summary>
        [Fact]
        public void SchemaMaskWritesTheTargetUnquotedOnMySQL()
        {
            CNSMasksManager masks = new CNSMasksManager(DBInd.MySQL);
            masks.Add("cmp_src", "cmp_tgt", SQLObject.Schema);
            string sText = "SELECT id FROM cmp_src.t_common";
            // true selects the source-to-target direction, so cmp_src becomes cmp_tgt with no
            // quotes added.
            masks.ConvertName(ref sText, true, SQLObject.Schema);
            Assert.Equal("SELECT id FROM cmp_tgt.t_common", sText);
        }

        [Fact]
        public void IncludeAndIgnoreTablespaceAreSeparateOptions()
        {
            ICNSPlSettings settings = (ICNSPlSettings)Run(Connect(null, null).GetPLSettings)[0];
            // Setting IncludeTablespace to false must leave IgnoreTablespace set, since the two
            // options are stored apart.
            settings.SetOption(PlOptionIdx.IgnoreTablespace, true);
            settings.SetOption(PlOptionIdx.IncludeTablespace, false);
            Assert.True(settings.GetBoolean(PlOptionIdx.IgnoreTablespace));
        }

        // ---- the program's way of running commands ----

        /// <summary>
        /// A new command manager over CNSMRootManager, connected to both sides (none if null).
        /// </summary>
        private ICNSCommandManager Connect(ConnectionOptions? source, ConnectionOptions? target)
        {
            // A separate instance per call gives each manager its own factory, so CreateFirst
            // never meets an existing first manager.
            CNSInstance instance = new CNSInstance(null, typeof(CNSMRootManager));
            ICNSCommandManager manager = instance.GetCmdManagersFactory().GetCommandManager(CNSCmdManagersAction.CreateFirst, null, "SchemaCompareTests");
            m_managers.Add(manager);
            // The queue is started before anything is enqueued on it.
            manager.StartCommandQueue();
            if (source == null)
                return manager;
            // Callers pass both options or neither, since target.Value is read whenever source is
            // given. Both sides are configured before either connects.
            Run((stop, args) => manager.SetConnectParams(source.Value, true, stop, args));
            Run((stop, args) => manager.SetConnectParams(target.Value, false, stop, args));
            Run((stop, args) => manager.Connect(true, stop, args));
            Run((stop, args) => manager.Connect(false, stop, args));
            return manager;
        }

        /// <summary>
        /// Queues a command, waits for its Stop event and checks that it succeeded; returns the
        /// command's data (its results).
        /// </summary>
        private static object[] Run(Action<CommandStopEventHandler, LogicalCommandArgs> enqueue)
        {
            object[] data;
            CommandStopEventArgs stopped = Stop(enqueue, out data);
            // The exception text becomes the assertion message, so a failed command shows its
            // cause in the test output.
            Assert.True(stopped.ErrorException == null, stopped.ErrorException == null ? null : stopped.ErrorException.ToString());
            Assert.Equal((int)ExecuteResult.Success, stopped.ExecutionResult);
            return data;
        }

        private static CommandStopEventArgs Stop(Action<CommandStopEventHandler, LogicalCommandArgs> enqueue, out object[] data)
        {
            // The handler runs on whichever thread raises Stop, so it only records the args and
            // command data and then signals the waiting test.
            ManualResetEvent done = new ManualResetEvent(false);
            CommandStopEventArgs stopped = null;
            object[] result = null;
            enqueue(delegate(object sender, CommandStopEventArgs e)
            {
                stopped = e;
                result = ((ILogicalCommand)sender).GetCommandData();
                done.Set();
            }, LogicalCommandArgs.Empty);
            // After two minutes the test fails instead of hanging on a command that never stops.
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(2)), "command did not stop");
            data = result;
            return stopped;
        }

        /// <summary>
        /// For commands expected to fail, this returns the exception the Stop event carried.
        /// </summary>
        private static Exception Error(Action<CommandStopEventHandler, LogicalCommandArgs> enqueue)
        {
            object[] data;
            CommandStopEventArgs stopped = Stop(enqueue, out data);
            Assert.NotEqual((int)ExecuteResult.Success, stopped.ExecutionResult);
            return stopped.ErrorException;
        }

        /// <summary>
        /// Points at the local server on port 3306 with the same login that Sql uses. The database
        /// and schema both get the one name.
        /// </summary>
        private static ConnectionOptions Options(string sDatabase)
        {
            ConnectionOptions options = new ConnectionOptions();
            options.DataSource = "127.0.0.1";
            options.Port = "3306";
            options.Login = "toad";
            options.Password = "toad";
            options.CurrentDB = sDatabase;
            options.CurrentSchema = sDatabase;
            options.Security = string.Empty;
            return options;
        }

        /// <summary>
        /// For example, "Columns" looks up the resource key PairsTree_ColumnsCollection_Name.
        /// </summary>
        private static string PairsName(string sCollection)
        {
            return Settings.GetResString("PairsTree_" + sCollection + "Collection_Name");
        }

        /// <summary>
        /// Returns null when no collection has that name, and otherwise returns what the
        /// collection's indexer returns for sName.
        /// </summary>
        private static ICNSPairNode Pair(ICNSPairNode parent, string sCollection, string sName)
        {
            foreach (ICNSPairTreeCollection collection in parent.GetItems())
                if (collection.Name == sCollection)
                    return (ICNSPairNode)collection[sName];
            return null;
        }

        /// <summary>
        /// "Collection/object" of every pair under the root that is not identical.
        /// </summary>
        private static Dictionary<string, CompareStatus> Statuses(ICNSPairNode root)
        {
            // Dictionary.Add throws on a repeated key, so two pairs with the same collection and
            // name would fail the test.
            Dictionary<string, CompareStatus> statuses = new Dictionary<string, CompareStatus>();
            foreach (ICNSPairTreeCollection collection in root.GetItems())
                foreach (ICNSPairNode pair in collection)
                    if (pair.GetCompareStatus() != CompareStatus.Identical)
                        statuses.Add(collection.Name + "/" + pair.Name, pair.GetCompareStatus());
            return statuses;
        }

        /// <summary>
        /// Ticks every pair of the root's branches, as the tree's check boxes do.
        /// </summary>
        private static void CheckAll(ICNSPairNode root)
        {
            // Only pairs directly under the root are ticked, and their children are not set one by
            // one.
            foreach (ICNSPairTreeCollection collection in root.GetItems())
                foreach (ICNSPairNode pair in collection)
                    pair.SetCheckStatus(CheckStatus.chStandard);
        }

        /// <summary>
        /// Pooling is off, so each call uses its own fresh connection. Statements run in order, and
        /// the first one that fails throws and skips the rest.
        /// </summary>
        private static void Sql(string sDatabase, params string[] statements)
        {
            using (Devart.Data.MySql.MySqlConnection connection = new Devart.Data.MySql.MySqlConnection(
                "Server=127.0.0.1;Port=3306;User=toad;Password=toad;Pooling=false" + (sDatabase == null ? "" : ";Database=" + sDatabase)))
            {
                connection.Open();
                foreach (string statement in statements)
                    new Devart.Data.MySql.MySqlCommand(statement, connection).ExecuteNonQuery();
            }
        }
    }
}
