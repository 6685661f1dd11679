/*
 * Exercises the persistent cache's static API against a cache file in a temporary folder of each
 * test's own: values stored by id and dimension type, the insert and update rules, wildcard select
 * and delete, and writes held back during a bulk load. xUnit makes a new instance per test, so the
 * constructor connects the shared instance to a new folder, and Dispose releases it and deletes
 * that folder. Reopen performs the same release and connect to prove that the data lives in the
 * file.
 */
using System;
using System.IO;
using Xunit;
using Cache = Quest.PersistentCache.PersistentCache;
using Quest.PersistentCache;

namespace Quest.PersistentCache.Tests
{
    public class PersistentCacheTests : IDisposable
    {
        /// <summary>
        /// A GUID keeps each test's folder apart from every other test and run.
        /// </summary>
        readonly string directory = Path.Combine(Path.GetTempPath(), "PersistentCacheTests-" + Guid.NewGuid().ToString("N"));

        public PersistentCacheTests()
        {
            Cache.Connect(directory, null, false);
        }

        public void Dispose()
        {
            Cache.Instance.Dispose();
            Directory.Delete(directory, true);
        }

        // A new instance reads the cache file again, as the program does on its next start.
        void Reopen()
        {
            Cache.Instance.Dispose();
            Cache.Connect(directory, null, false);
        }

        [Fact]
        public void AStoredValueIsReadBackFromTheCacheFile()
        {
            // The value holds XML special characters, which must come back unchanged from the
            // file.
            Cache.InsertUpdate("db.schema.orders", DimensionTypes.Notes, "Orders <by customer> & 'date'");
            Cache.InsertUpdate("db.schema.orders", DimensionTypes.CustomDateRange, "2020-01-01;2020-12-31");
            Reopen();

            Assert.True(Cache.Contains("db.schema.orders", DimensionTypes.Notes));
            Assert.Equal("Orders <by customer> & 'date'", Cache.GetValue("db.schema.orders", DimensionTypes.Notes));
            Assert.Equal("2020-01-01;2020-12-31", Cache.GetValue("db.schema.orders", DimensionTypes.CustomDateRange));
        }

        [Fact]
        public void InsertUpdateReplacesWhileInsertAndUpdateKeepToNewAndKnownIds()
        {
            Cache.InsertUpdate("t", DimensionTypes.HiddenColumns, "a");
            Cache.InsertUpdate("t", DimensionTypes.HiddenColumns, "b");
            Assert.Equal("b", Cache.GetValue("t", DimensionTypes.HiddenColumns));

            // Insert refuses an id already stored for that dimension and Update refuses one not
            // stored; both throw ArgumentException.
            Assert.Throws<ArgumentException>(() => Cache.Insert("t", DimensionTypes.HiddenColumns, "c"));
            Assert.Throws<ArgumentException>(() => Cache.Update("u", DimensionTypes.HiddenColumns, "c"));
            // A missing value reads as an empty string, and the refused Update left nothing
            // behind.
            Assert.Equal("", Cache.GetValue("u", DimensionTypes.HiddenColumns));
        }

        [Fact]
        public void SelectAndDeleteTakeWildcardsAndFallBackToTheExactId()
        {
            foreach (string id in new[] { "dbo.a", "dbo.b", "sales.c", "it's[1" })
            {
                Cache.Insert(id, DimensionTypes.Relations, "value of " + id);
            }

            // dbo.* matches only the ids starting with dbo., returned in the order asserted here.
            Assert.Equal(new[] { "dbo.a", "dbo.b" }, Cache.Select("dbo.*", DimensionTypes.Relations).Keys);
            // A quote and an invalid LIKE pattern: the exact id is looked up.
            Assert.Equal("value of it's[1", Cache.Select("it's[1", DimensionTypes.Relations)["it's[1"]);

            // Deleting once by pattern and once by exact id, then reopening, proves that both
            // deletions reached the file.
            Cache.Delete("dbo.*", DimensionTypes.Relations);
            Cache.Delete("it's[1", DimensionTypes.Relations);
            Reopen();
            Assert.Equal(new[] { "sales.c" }, Cache.Select("*", DimensionTypes.Relations).Keys);
        }

        [Fact]
        public void BeginLoadHoldsTheFileBackUntilEndLoad()
        {
            // The cache's own file name inside the folder passed to Connect.
            string file = Path.Combine(directory, "Quest.PersistentCache.xml");
            Cache.BeginLoad();
            Cache.Insert("loaded.in.bulk", DimensionTypes.LookupTableValues, "x");
            // Between BeginLoad and EndLoad inserts stay in memory; EndLoad writes them out.
            Assert.DoesNotContain("loaded.in.bulk", File.ReadAllText(file));

            Cache.EndLoad();
            Assert.Contains("loaded.in.bulk", File.ReadAllText(file));
        }
    }
}
