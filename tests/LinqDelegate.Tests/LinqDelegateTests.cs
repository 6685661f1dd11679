using System;
using System.IO;
using Quest.Spotlight.LinqDelegate;
using Xunit;

namespace LinqDelegate.Tests
{
    public class LinqDelegateTests : IDisposable
    {
        static readonly string Scripts = Script("Oracle");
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

        static string Script(string product)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(LinqDelegateTests).Assembly.Location),
                                "Quest.Spotlight.LinqDelegate." + product + ".dll");
        }

        readonly ILinqDelegateDatasetProcessor processor = new LinqDelegateFactory().CreateLinqDelegateProcessor();

        public void Dispose()
        {
            processor.Dispose();
        }

        [Fact]
        public void StaticLinq2DRunsTheScriptTableOnTheRows()
        {
            int columns;
            object[] rows = processor.StaticLinq2D(Scripts, "SystemEvent", Events, 5, out columns);

            Assert.Equal(4, columns);
            Assert.Equal(new object[] { "Commit", 3.0, 0.0, 0.25, "User I/O", 12.0, 1.0, 7.0 }, rows);
        }

        [Fact]
        public void DynamicLinq2DCompilesTheStatementWithColumnNamesAsIndexes()
        {
            int columns;
            object[] rows = processor.DynamicLinq2D(Events, new[] { "Event", "Category", "Waits", "TimeWaited", "Timeouts" },
                "result = data.Where(r => ToDouble(r[{{waits}}]) > 5).Select(r => new object[] { r[{{EVENT}}], ToDouble(r[{{Waits}}]) * 2 }).ToArray();",
                References, out columns);

            Assert.Equal(2, columns);
            Assert.Equal(new object[] { "db file sequential read", 20.0, "SQL*Net message from client", 198.0 }, rows);
        }

        [Fact]
        public void ParametersReachTheScriptTable()
        {
            int columns;
            object[] rows = processor.StaticLinq2DWithParameters(Scripts, "SystemEventDetailCategory", Events, 5, out columns,
                new[] { "event_category" }, new object[] { "User I/O" });

            Assert.Equal(4, columns);
            Assert.Equal(new object[] { "db file sequential read", 10.0, 5.5, 1.0, "db file scattered read", 2.0, 1.5, 0.0 }, rows);
        }

        [Fact]
        public void NoResultRowsGiveNullAndNoColumns()
        {
            int columns;
            object[] rows = processor.StaticLinq2DWithParameters(Scripts, "SystemEventDetailCategory", Events, 5, out columns,
                new[] { "event_category" }, new object[] { "Network" });
            Assert.Null(rows);
            Assert.Equal(0, columns);

            rows = processor.DynamicLinq2D(Events, new[] { "Event" }, "result = null;", References, out columns);
            Assert.Null(rows);
            Assert.Equal(0, columns);
        }

        [Fact]
        public void StaticErrorsComeBackAsApplicationExceptionsNamingTheCause()
        {
            int columns;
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
        public void EachProductsScriptAssemblyIsRunFromItsOwnFile()
        {
            object[] rows =
            {
                "cell1", "Cluster wait", 2, 3, 0, 0, "poweredOn", "esx1", 4.5, 9, 10,
                "cell2", "Cluster wait", 5, 1, 0, 0, "poweredOff", "esx2", 1, 0, 0,
            };
            int columns;

            Assert.Equal(new object[] { "Cluster wait", 7.0 },
                processor.StaticLinq2D(Script("Exadata"), "ExaCellAggregatedMetricCurrent", rows, 11, out columns));
            Assert.Equal(new object[] { "cell1", 2.0, 3.0, 10.0, 9.0, "cell2", 5.0, 1.0, 0.0, 0.0 },
                processor.StaticLinq2D(Script("OracleRac"), "RACClusterEventAgg", rows, 11, out columns));
            Assert.Equal(new object[] { "cell1", "2", "3", "0", "poweredOn", "esx1", 4.5 },
                processor.StaticLinq2DWithParameters(Script("VMware"), "LinqVirtualMachinesByPowerState", rows, 11, out columns,
                    new[] { "powerState" }, new object[] { "POWEREDON" }));
        }
    }
}
