/*
 * Runs the LINQ delegate processor end to end. Flat row-major object arrays go in with their
 * column count. A named table from a compiled script assembly, or a C# statement compiled on the
 * fly, runs over them, and a flat result comes back with its own column count through the out
 * parameter. Each test owns one processor, made by the factory and disposed when the test ends.
 * Failures are expected as ApplicationException naming the cause, and an empty result as null with
 * zero columns.
 */
using System;
using System.IO;
using System.Linq;
using Quest.Spotlight.LinqDelegate;
using Xunit;

namespace LinqDelegate.Tests
{
    public class LinqDelegateTests : IDisposable
    {
        /// <summary>
        /// Script assembly with the SystemEvent and SystemEventDetailCategory tables, looked for
        /// beside the test assembly.
        /// </summary>
        static readonly string Scripts = Script("Oracle");
        /// <summary>
        /// References handed to the compiler for dynamic statements; System.Core.dll supplies the
        /// Where and Select those statements use.
        /// </summary>
        static readonly string[] References = { "System.dll", "System.Core.dll", "System.Windows.Forms.dll" };

        // System events as the host passes them: flat, row-major, 5 columns
        // (event, category, waits, time waited, timeouts).
        static readonly object[] Events =
        {
            "db file sequential read", "User I/O", 10, 5.5, 1,
            "log file sync", "Commit", 3, 0.25, DBNull.Value,
            "db file scattered read", "User I/O", "2", 1.5, 0,
            "SQL*Net message from client", "Idle - Idle", 99, 99, 99,
        };

        /// <summary>
        /// The path is the test assembly's folder, then the fixed prefix, the product name and
        /// .dll.
        /// </summary>
        static string Script(string product)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(LinqDelegateTests).Assembly.Location),
                                "Quest.Spotlight.LinqDelegate." + product + ".dll");
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own processor, and
        /// Dispose releases it afterwards.
        /// </summary>
        readonly ILinqDelegateDatasetProcessor processor = new LinqDelegateFactory().CreateLinqDelegateProcessor();

        public void Dispose()
        {
            processor.Dispose();
        }

        [Fact]
        public void StaticLinq2DRunsTheScriptTableOnTheRows()
        {
            int columns;
            // Worked through: the idle category is dropped. Commit has waits 3, time 0.25 and a
            // DBNull timeout counted as 0. User I/O adds waits 10 and the string "2" to 12,
            // timeouts 1 and 0 to 1, and time 5.5 and 1.5 to 7. Each result row is category,
            // waits, timeouts, time.
            object[] rows = processor.StaticLinq2D(Scripts, "SystemEvent", Events, 5, out columns);

            Assert.Equal(4, columns);
            Assert.Equal(new object[] { "Commit", 3.0, 0.0, 0.25, "User I/O", 12.0, 1.0, 7.0 }, rows);
        }

        [Fact]
        public void DynamicLinq2DCompilesTheStatementWithColumnNamesAsIndexes()
        {
            int columns;
            // A name in double braces becomes the index of that column, matched regardless of
            // case, so {{waits}} and {{Waits}} both become 2 and {{EVENT}} becomes 0. The
            // statement reads data and assigns result.
            object[] rows = processor.DynamicLinq2D(Events, new[] { "Event", "Category", "Waits", "TimeWaited", "Timeouts" },
                "result = data.Where(r => ToDouble(r[{{waits}}]) > 5).Select(r => new object[] { r[{{EVENT}}], ToDouble(r[{{Waits}}]) * 2 }).ToArray();",
                References, out columns);

            // Only waits 10 and 99 exceed 5, since the string "2" converts to 2. So two rows of
            // event and doubled waits come back, 20 and 198, and the column count follows from
            // their length.
            Assert.Equal(2, columns);
            Assert.Equal(new object[] { "db file sequential read", 20.0, "SQL*Net message from client", 198.0 }, rows);
        }

        [Fact]
        public void ParametersReachTheScriptTable()
        {
            int columns;
            // Parameter names and values go in as parallel arrays matched by position.
            object[] rows = processor.StaticLinq2DWithParameters(Scripts, "SystemEventDetailCategory", Events, 5, out columns,
                new[] { "event_category" }, new object[] { "User I/O" });

            Assert.Equal(4, columns);
            // Both User I/O rows come back as event, waits, time and timeouts, with "2" and 0
            // turned into 2.0 and 0.0.
            Assert.Equal(new object[] { "db file sequential read", 10.0, 5.5, 1.0, "db file scattered read", 2.0, 1.5, 0.0 }, rows);
        }

        [Fact]
        public void NoResultRowsGiveNullAndNoColumns()
        {
            int columns;
            // No row has the category Network, so the table yields nothing.
            object[] rows = processor.StaticLinq2DWithParameters(Scripts, "SystemEventDetailCategory", Events, 5, out columns,
                new[] { "event_category" }, new object[] { "Network" });
            Assert.Null(rows);
            Assert.Equal(0, columns);

            // A statement that assigns null to result is reported the same way as an empty table.
            rows = processor.DynamicLinq2D(Events, new[] { "Event" }, "result = null;", References, out columns);
            Assert.Null(rows);
            Assert.Equal(0, columns);
        }

        [Fact]
        public void StaticErrorsComeBackAsApplicationExceptionsNamingTheCause()
        {
            int columns;
            // A missing file, an unknown table, and two parameter names against one value each
            // surface as ApplicationException whose message carries the cause.
            Assert.Contains("File not found",
                Assert.Throws<ApplicationException>(() => processor.StaticLinq2D(Scripts + ".missing", "SystemEvent", Events, 5, out columns)).Message);
            Assert.Contains("NoSuchTable",
                Assert.Throws<ApplicationException>(() => processor.StaticLinq2D(Scripts, "NoSuchTable", Events, 5, out columns)).Message);
            Assert.Contains("same number of elements",
                Assert.Throws<ApplicationException>(() => processor.StaticLinq2DWithParameters(Scripts, "SystemEvent", Events, 5, out columns,
                    new[] { "a", "b" }, new object[] { 1 })).Message);
            // A parameter the table needs and isn't given: the call is retried once, then fails.
            Assert.Contains("event_category",
                Assert.Throws<ApplicationException>(() => processor.StaticLinq2D(Scripts, "SystemEventDetailCategory", Events, 5, out columns)).Message);
        }

        [Fact]
        public void ADynamicStatementThatDoesNotCompileIsReportedWithItsSourceLine()
        {
            int columns;
            ApplicationException e = Assert.Throws<ApplicationException>(
                () => processor.DynamicLinq2D(Events, new[] { "Event" }, "result = nosuchname;", References, out columns));
            Assert.Contains("Unable to compile dynamic C#", e.Message);
            Assert.Contains("result = nosuchname;", e.Message);
        }

        [Fact]
        public void DisksOfOneNameOnTwoCellHostsKeepTheirOwnFigures()
        {
            // ExaCellDiskIOStats: host, disk, value, ..., metric in column 6; one metric of each of
            // its eight pairs per host, cell2's values ten times cell1's.
            string[] metrics = { "CD_IO_RQ_R_SM_SEC", "CD_IO_RQ_W_SM_SEC", "CD_IO_BY_R_SM_SEC", "CD_IO_BY_W_SM_SEC",
                                 "CD_IO_BY_R_SM", "CD_IO_BY_W_SM", "CD_IO_RQ_R_SM", "CD_IO_RQ_W_SM" };
            // Sixteen seven-column rows. For cell1, metric i has value i + 1, and cell2 has ten
            // times that, e.g. cell2's fourth metric gets 10 * 4 = 40. Both hosts use the disk
            // CD_00.
            object[] rows = new[] { "cell1", "cell2" }.SelectMany(host => metrics.SelectMany((metric, i) =>
                new object[] { host, "CD_00", (host == "cell1" ? 1 : 10) * (i + 1), 0, 0, 0, metric })).ToArray();
            int columns;

            // One row per host and disk, with the eight metrics in order; the shared disk name
            // must not merge the two hosts' figures.
            Assert.Equal(new object[] { "cell1", "CD_00", 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0,
                                        "cell2", "CD_00", 10.0, 20.0, 30.0, 40.0, 50.0, 60.0, 70.0, 80.0 },
                processor.StaticLinq2D(Script("Exadata"), "ExaCellDiskIOStats", rows, 7, out columns));

            // ExaCellIORequestsByHost: host, metric, value, ..., disk in column 6.
            rows = new object[]
            {
                "cell1", "CD_IO_RQ_R_SM_SEC", 1, 0, 0, 0, "CD_00",
                "cell1", "CD_IO_RQ_W_SM_SEC", 2, 0, 0, 0, "CD_00",
                "cell2", "CD_IO_RQ_R_SM_SEC", 10, 0, 0, 0, "CD_00",
                "cell2", "CD_IO_RQ_W_SM_SEC", 20, 0, 0, 0, "CD_00",
            };
            // Per host, the two request rates are followed by their sum: 1 + 2 = 3 and 10 + 20 =
            // 30.
            Assert.Equal(new object[] { "cell1", 1.0, 2.0, 3.0, "cell2", 10.0, 20.0, 30.0 },
                processor.StaticLinq2D(Script("Exadata"), "ExaCellIORequestsByHost", rows, 7, out columns));
        }

        [Fact]
        public void DatabaseNullsInTheMetricRowsLeaveTheTotalsStanding()
        {
            // ExaCellTimeSavedByFlashCache: metric in column 1, disk in column 6, value in column 10;
            // a row of nulls and a flash read-time row without a value.
            object[] rows =
            {
                "cell1", "CD_IO_TM_R_SM", 0, 0, 0, 0, "FD_00", 0, 0, 0, 5,
                "cell1", "CD_IO_RQ_R_SM", 0, 0, 0, 0, "FD_00", 0, 0, 0, 50,
                "cell1", "CD_IO_TM_R_SM", 0, 0, 0, 0, "CD_00", 0, 0, 0, 7,
                "cell1", "CD_IO_RQ_R_SM", 0, 0, 0, 0, "CD_00", 0, 0, 0, 70,
                "cell1", "CD_IO_TM_R_SM", 0, 0, 0, 0, "FD_01", 0, 0, 0, DBNull.Value,
                "cell1", DBNull.Value, DBNull.Value, 0, 0, 0, DBNull.Value, 0, 0, 0, DBNull.Value,
            };
            int columns;

            // Only the FD_00 and CD_00 values appear; the FD_01 row without a value and the row of
            // nulls add nothing.
            Assert.Equal(new object[] { 5.0, 50.0, 7.0, 70.0 },
                processor.StaticLinq2D(Script("Exadata"), "ExaCellTimeSavedByFlashCache", rows, 11, out columns));

            // ExaCellFlashCacheHitRatio: metric in column 1, value in column 2.
            rows = new object[]
            {
                "cell1", "FC_IO_RQ_R_SEC", 30,
                "cell1", "FC_IO_RQ_R_SEC", 20,
                "cell1", "FC_IO_RQ_R_MISS_SEC", 10,
                "cell1", "CD_IO_RQ_R_SM_SEC", DBNull.Value,
            };
            // The two FC_IO_RQ_R_SEC rows add to 30 + 20 = 50, the misses stay 10, and the row
            // with a DBNull value is left out.
            Assert.Equal(new object[] { 50.0, 10.0 },
                processor.StaticLinq2D(Script("Exadata"), "ExaCellFlashCacheHitRatio", rows, 3, out columns));
        }

        [Fact]
        public void EachProductsScriptAssemblyIsRunFromItsOwnFile()
        {
            object[] rows =
            {
                "cell1", "Cluster wait", 2, 3, 0, 0, "poweredOn", "esx1", 4.5, 9, 10,
                "cell2", "Cluster wait", 5, 1, 0, 0, "poweredOff", "esx2", 1, 0, 0,
            };
            int columns;

            // Column 2 is summed per event name across hosts: 2 + 5 = 7.
            Assert.Equal(new object[] { "Cluster wait", 7.0 },
                processor.StaticLinq2D(Script("Exadata"), "ExaCellAggregatedMetricCurrent", rows, 11, out columns));
            // Columns 2, 3, 10 and 9 are taken, in that order, for each host.
            Assert.Equal(new object[] { "cell1", 2.0, 3.0, 10.0, 9.0, "cell2", 5.0, 1.0, 0.0, 0.0 },
                processor.StaticLinq2D(Script("OracleRac"), "RACClusterEventAgg", rows, 11, out columns));
            // Only the row whose power state matches the parameter regardless of case (POWEREDON
            // against poweredOn) comes back, with its integer columns as strings.
            Assert.Equal(new object[] { "cell1", "2", "3", "0", "poweredOn", "esx1", 4.5 },
                processor.StaticLinq2DWithParameters(Script("VMware"), "LinqVirtualMachinesByPowerState", rows, 11, out columns,
                    new[] { "powerState" }, new object[] { "POWEREDON" }));
        }
    }
}
