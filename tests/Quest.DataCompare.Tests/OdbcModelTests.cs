using System.IO;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Xunit;

namespace Quest.DataCompare.Tests
{
    public sealed class OdbcModelDatabases : MariaDbDatabases
    {
        public OdbcModelDatabases() : base("dc_odbcm_src", "dc_odbcm_tgt") { }
    }

    /// <summary>The model the ODBC provider reads through unixODBC and the MariaDB driver.</summary>
    public class OdbcModelTests : IClassFixture<OdbcModelDatabases>
    {
        readonly OdbcModelDatabases db;
        public OdbcModelTests(OdbcModelDatabases db) { this.db = db; }

        /// <summary>Without SCHEMANOERROR the driver refuses the schema name that the column query
        /// passes, so that query fails for every table; the view list read before it is no column list.</summary>
        [Fact]
        public void LogsNoExtractionErrorWhenTheColumnQueryFails()
        {
            MariaDbDatabases.Exec("CREATE VIEW " + db.Source + ".v AS SELECT id FROM " + db.Source + ".t");
            Server source = Factory.CreateServer(ServerType.ODBC);
            source.Connection.SetConnectionOptions(new ConnectParams
            {
                ServerType = ServerType.ODBC, DataSource = "MariaDB Unicode", CurrentSchema = "SERVER=127.0.0.1;PORT=3306",
                Login = "toad", Password = "toad", CurrentDB = db.Source
            });
            Directory.CreateDirectory(Harness.Temp);
            string log = Path.Combine(Harness.Temp, "odbc_model.log");
            File.Delete(log);
            Settings.ExternalLogger = new Logger("Tests", Harness.Temp, "odbc_model.log");
            try
            {
                new PLFasade(source, OdbcCompareTests.Connect(db.Target)).RefreshServers(new CommandProgress(), null);
            }
            finally
            {
                Settings.ExternalLogger = null;
            }

            Assert.DoesNotContain(Settings.Log__ExtractionError, File.ReadAllText(log));
        }
    }
}
