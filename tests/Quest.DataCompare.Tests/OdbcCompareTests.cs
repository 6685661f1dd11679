/*
 * Runs the compare and sync path over ODBC, with both sides reaching the MariaDB server through
 * the driver named in DataSource. CurrentSchema carries the host, port and SCHEMANOERROR pairs,
 * and CurrentDB names the database. One test compares, synchronizes and compares again; the other
 * checks the index list that the ODBC model reads for a table.
 */
using System.Linq;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.PLODBC;
using Xunit;

namespace Quest.DataCompare.Tests
{
    public sealed class OdbcDatabases : MariaDbDatabases
    {
        public OdbcDatabases() : base("dc_odbc_src", "dc_odbc_tgt") { }
    }

    /// <summary>ODBC through unixODBC and the MariaDB driver that the odbc-mariadb package registers;
    /// SCHEMANOERROR: the driver ignores the schema names the catalog calls pass, as MariaDB has none.</summary>
    public class OdbcCompareTests : IClassFixture<OdbcDatabases>
    {
        readonly OdbcDatabases db;
        public OdbcCompareTests(OdbcDatabases db) { this.db = db; }

        /// <summary>As ConnectParamsForODBC fills them for a connection that names a driver, not a DSN.</summary>
        public static Server Connect(string database)
        {
            Server server = Factory.CreateServer(ServerType.ODBC);
            // DataSource holds the driver name and CurrentSchema the remaining connection-string
            // pairs, in the way ConnectParamsForODBC fills them.
            server.Connection.SetConnectionOptions(new ConnectParams
            {
                ServerType = ServerType.ODBC, DataSource = "MariaDB Unicode", CurrentSchema = "SERVER=127.0.0.1;PORT=3306;SCHEMANOERROR=1",
                Login = "toad", Password = "toad", CurrentDB = database
            });
            return server;
        }

        [Fact]
        public void ComparesAndSynchronizesTwoTables()
        {
            var fasade = new PLFasade(Connect(db.Source), Connect(db.Target));
            Assert.Equal("equal 1, source only 1, target only 1, different 1", Harness.CompareAll(fasade));

            string script;
            Assert.Equal("", Harness.Synchronize(fasade, out script));
            // The row with id 4 exists only in the target, so the script deletes it, with
            // identifiers quoted in backticks as MariaDB takes them.
            Assert.Contains("DELETE FROM `dc_odbc_tgt`.`t` WHERE `id` = 4", script);

            // CompareAll refreshes and pairs again, so these counts come from the synchronized
            // target: all three rows are equal.
            Assert.Equal("equal 3, source only 0, target only 0, different 0", Harness.CompareAll(fasade));
        }

        [Fact]
        public void ReadsIndexOfTableOnce()
        {
            // The table and its two-column index exist only in the source database.
            MariaDbDatabases.Exec("CREATE TABLE " + db.Source + ".indexed (a INT, b INT, INDEX ix_ab (a, b))");
            Server source = Connect(db.Source);
            new PLFasade(source, Connect(db.Target)).RefreshServers(new CommandProgress(), null);

            // Tables are reached through each schema of the selected database, the schemas being
            // cast to Database.
            var table = (OdbcObjectWithColumns)source.SelectedDatabase.Schemas.Cast<Database>().SelectMany(s => s.Tables.Values).First(t => t.Name == "indexed");
            // A single key: the index is listed once, not once per column.
            Assert.Equal(new[] { "ix_ab" }, table.Indexes.Keys);
            // The columns come in the index's order, a before b.
            Assert.Equal(new[] { "a", "b" }, ((OdbcIndex)table.Indexes["ix_ab"]).Columns.Select(c => c.Name));
        }
    }
}
