/*
 * Compares and synchronises the data of two databases on a local MySQL-compatible server through
 * PLFasade. MariaDbDatabases builds both databases once per fixture and drops them on Dispose, and
 * subclasses choose the database names. Each database has a table t in which row 1 is equal, row 2
 * is different and rows 3 and 4 each exist on one side only. Connect returns an unconnected Server
 * that holds connection options, and the Excel tests use it as well.
 */
using System;
using MySql.Data.MySqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Xunit;

namespace Quest.DataCompare.Tests
{
    /// <summary>Two databases on the MariaDB of .ci/servers, each with a table t of 3 rows
    /// (equal, different, only here), the source also a table of its own; made and dropped by the test.</summary>
    public abstract class MariaDbDatabases : IDisposable
    {
        public readonly string Source, Target;
        // The program's start sets the settings the connections read their timeout from.
        static MariaDbDatabases()
        {
            // Placed in the static constructor, so it runs once, before any fixture opens a
            // connection.
            Quest.Toad.Util.Global.Settings = new Quest.Toad.Settings.ToadSettings();
            Quest.Toad.Util.Global.Settings.SetupDefaults();
        }

        /// <summary>
        /// {0} takes the database name, which gives both sides the same table layout.
        /// </summary>
        const string Table = "CREATE TABLE {0}.t (id INT PRIMARY KEY, name VARCHAR(40), amount DECIMAL(10,2), created DATETIME, notes TEXT)";

        protected MariaDbDatabases(string source, string target)
        {
            Source = source;
            Target = target;
            // Dropping first clears leftovers from an earlier run; row 2 differs in both name and
            // notes.
            Exec("DROP DATABASE IF EXISTS " + Source, "DROP DATABASE IF EXISTS " + Target, "CREATE DATABASE " + Source, "CREATE DATABASE " + Target,
                string.Format(Table, Source), string.Format(Table, Target), "CREATE TABLE " + Source + ".only_here (x INT)",
                "INSERT INTO " + Source + ".t VALUES (1, 'same', 1.50, '2024-01-02 03:04:05', NULL), (2, 'it''s old', 2.00, NULL, 'x'), (3, 'source only', 3.25, NULL, NULL)",
                "INSERT INTO " + Target + ".t VALUES (1, 'same', 1.50, '2024-01-02 03:04:05', NULL), (2, 'new', 2.00, NULL, 'y'), (4, 'target only', 4.00, NULL, NULL)");
        }

        public static void Exec(params string[] sql)
        {
            // The connection string names no database, so every statement names its own.
            using (var c = new MySqlConnection("Server=127.0.0.1;Port=3306;User ID=toad;Password=toad"))
            {
                c.Open();
                foreach (var s in sql)
                    new MySqlCommand(s, c).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Runs once after all tests of the class, because xUnit shares one fixture across the
            // class.
            Exec("DROP DATABASE IF EXISTS " + Source, "DROP DATABASE IF EXISTS " + Target);
        }
    }

    public sealed class MySqlDatabases : MariaDbDatabases
    {
        public MySqlDatabases() : base("dc_src", "dc_tgt") { }
    }

    /// <summary>
    /// Both tests share one fixture, so the changes the sync test makes to dc_tgt remain for the
    /// filter test.
    /// </summary>
    public class MySqlCompareTests : IClassFixture<MySqlDatabases>
    {
        readonly MySqlDatabases db;
        public MySqlCompareTests(MySqlDatabases db) { this.db = db; }

        public static Server Connect(ServerType type, string database)
        {
            Server server = Factory.CreateServer(type);
            server.Connection.SetConnectionOptions(new ConnectParams
            {
                ServerType = type, DataSource = "127.0.0.1", Port = "3306", Login = "toad", Password = "toad", CurrentDB = database
            });
            return server;
        }

        [Fact]
        public void ComparesAndSynchronizesTwoTables()
        {
            // MySQL string literals escape backslashes.
            MariaDbDatabases.Exec("UPDATE " + db.Source + ".t SET name = 'back\\\\slash ''quoted''' WHERE id = 2");
            var fasade = new PLFasade(Connect(ServerType.MySQL, db.Source), Connect(ServerType.MySQL, db.Target));
            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.CompareAll(fasade));
            Assert.Single(fasade.ObjectPairsList);

            string script;
            // Synchronize returns the error text, empty when every statement ran, and hands out
            // the script it ran.
            Assert.Equal("", Harness.Synchronize(fasade, out script));
            Assert.Contains("DELETE FROM `dc_tgt`.`t` WHERE `id` = 4;", script);

            // After the sync, rows 2 and 3 have been written to the target and row 4 deleted, so
            // all three rows are equal.
            Assert.Equal("equal 3, source only 0, target only 0, different 0", Harness.CompareAll(fasade));
        }

        [Fact]
        public void ComparesWithCustomFilterHoldingBraces()
        {
            var fasade = new PLFasade(Connect(ServerType.MySQL, db.Source), Connect(ServerType.MySQL, db.Target));
            fasade.RefreshServers(new CommandProgress(), null);
            fasade.CreateObjectPairs();
            fasade.AutoMapAll();
            var pair = fasade.ObjectPairsList[0];
            // The braces must reach the query as plain text; no name is {x}, so only id 1 passes
            // on each side, and the result is equal whether or not the sync test ran first.
            pair.CustomFilterSource = pair.CustomFilterTarget = "id = 1 OR name = '{x}'";
            Harness.Compare(pair);

            Assert.Equal("equal 1, source only 0, target only 0, different 0", Harness.Counts(pair.DataDiff.RCounts));
        }
    }
}
