/*
 * Tests the shared system helpers one at a time: the logger writing level-filtered lines to a
 * file, DES encryption round trips, registry keys under the current user, and DataTable
 * serialization that keeps row states and original values.
 */
using System;
using System.Data;
using System.IO;
using Quest.DBAdmin.Common.Sys;
using Xunit;

namespace Quest.DBAdmin.Common.Sys.Tests
{
    /// <summary>
    /// The library jobs the job dialogs use: the log file, DES strings, registry settings and
    /// table serialization.
    /// </summary>
    public class CommonSysTests
    {
        /// <summary>
        /// A key used only by the registry test, which creates and then deletes it under
        /// HKEY_CURRENT_USER.
        /// </summary>
        private const string Key = "HKEY_CURRENT_USER\\Software\\LorleFen\\SQLNS-tests";

        [Fact]
        public void LogFileGetsTheRecordsItsLevelLetsThrough()
        {
            string file = Path.GetTempFileName();
            Logger logger = new Logger("SQLNS");
            logger.LogFileName = file;
            // The Warnings level lets warnings and errors through and drops information records,
            // so the first Write leaves no line.
            logger.LoggingLevel = LoggingLevels.Warnings;
            logger.Write("connected", SeverityLevels.Information, "ADOHelper");
            logger.Write("slow; retry", SeverityLevels.Warning, "ADOHelper");
            logger.Write("failed", SeverityLevels.Error);
            // Raising the level to Error drops the warning that follows, which leaves two lines in
            // the file.
            logger.LoggingLevel = LoggingLevels.Error;
            logger.Write("ignored", SeverityLevels.Warning);

            // The log file is read as UTF-16.
            string[] lines = File.ReadAllLines(file, System.Text.Encoding.Unicode);
            File.Delete(file);
            Assert.Equal(2, lines.Length);
            // Only the end of each line is checked; the semicolon in the message comes out as a
            // comma because semicolons separate the fields, and a Write without a source leaves
            // that field empty.
            Assert.EndsWith("; SQLNS; ADOHelper; Warning; slow, retry", lines[0]);
            Assert.EndsWith("; SQLNS; ; Error; failed", lines[1]);
        }

        [Fact]
        public void DesStringComesBackOnlyWithItsKey()
        {
            // Both keys are eight characters long, the key length DES uses.
            string secret = CryptoHelper.EncryptData("k3y-8chr", "p@ss word");
            Assert.NotEqual("p@ss word", secret);
            Assert.Equal("p@ss word", CryptoHelper.DecryptData("k3y-8chr", secret));
            string wrong = null;
            // A wrong key may throw or return other text; either way it must not give back the
            // plain text.
            try { wrong = CryptoHelper.DecryptData("other-ky", secret); } catch (Exception) { }
            Assert.NotEqual("p@ss word", wrong);
        }

        [Fact]
        public void RegistrySettingIsWrittenReadAndRemoved()
        {
            RegistryHelper.SetValue(Key, "LoggingLevel", 2, true);
            Assert.True(RegistryHelper.KeyExists(Key));
            // An int that is written comes back as the string "2".
            Assert.Equal("2", RegistryHelper.GetValue(Key, "LoggingLevel"));
            RegistryHelper.DeleteKey(Key, true);
            Assert.False(RegistryHelper.KeyExists(Key));
            // Reading from a deleted key throws instead of returning null.
            Assert.Throws<ApplicationException>(() => RegistryHelper.GetValue(Key, "LoggingLevel"));
        }

        [Fact]
        public void TableSurvivesSerialization()
        {
            DataTable table = new DataTable("jobs");
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("enabled", typeof(bool));
            table.Columns.Add("next_run", typeof(DateTime));
            table.Rows.Add("backup", true, new DateTime(2030, 1, 1, 9, 30, 0));
            table.Rows.Add("it's late", false, DBNull.Value);
            // Accepting only the first row and then changing it makes that row Modified with an
            // original version, while the second row stays Added; the asserts check that both
            // states survive the round trip.
            table.Rows[0].AcceptChanges();
            table.Rows[0]["name"] = "full backup";

            MemoryStream stream = new MemoryStream();
            DataSerializer.SerializeDataTable(stream, table);
            stream.Position = 0;
            DataTable back = DataSerializer.DeserializeTable(stream);

            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("it's late", back.Rows[1]["name"]);
            Assert.Equal(new DateTime(2030, 1, 1, 9, 30, 0), back.Rows[0]["next_run"]);
            Assert.Equal(DBNull.Value, back.Rows[1]["next_run"]);
            Assert.Equal(typeof(bool), back.Columns["enabled"].DataType);
            Assert.Equal(DataRowState.Modified, back.Rows[0].RowState);
            Assert.Equal("backup", back.Rows[0]["name", DataRowVersion.Original]);
            Assert.Equal("full backup", back.Rows[0]["name"]);
            Assert.Equal(DataRowState.Added, back.Rows[1].RowState);
        }
    }
}
