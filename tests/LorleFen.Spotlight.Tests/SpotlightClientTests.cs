/*
 * Covers how the service client gets its settings and launches its service, and how the service
 * callback joins a query result sent in parts. The fake host answers the client's interface
 * request with a configuration that maps two item names to values by index. Result parts arrive
 * through QueryReturned. The callback raises ServiceResponseEvent once the last part is in, or
 * with a client error when a part breaks the sequence or names another query.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LorleFen.Spotlight;
using Shared;
using SpotlightCommon;
using Xunit;

namespace LorleFen.Spotlight.Tests
{
    public class SpotlightClientTests
    {
        // The host's part: its factory hands out its configuration, whose items are the service
        // folder and the developer mode.
        class Host : ISpotlightFactory, ISpotlightConfiguration
        {
            readonly object[] values;
            readonly string[] names = { "DorreNo Service Assemblies Folder", "Developer mode" };

            public Host(string folder, string developerMode)
            {
                values = new object[] { folder, developerMode };
            }

            public object GetInterface(ref Guid iid, int cid)
            {
                // Only a request for the configuration interface's GUID is answered; any other
                // interface gives null.
                return iid == typeof(ISpotlightConfiguration).GUID ? this : null;
            }

            public int RegisterConfigItem(string name)
            {
                // An item's index is its position in names, so the two values line up with the two
                // names; an unknown name gives -1.
                return Array.IndexOf(names, name);
            }

            public object GetConfigItem(int index)
            {
                return values[index];
            }
        }

        [Fact]
        public void TheHostsConfigurationNamesTheServiceThatIsLaunchedInDeveloperMode()
        {
            string folder = Path.Combine(Path.GetTempPath(), "spotlight-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string service = Path.Combine(folder, "DorreNoService.exe");
            // The service executable here is a shell script that writes its arguments to
            // launched.txt in its own folder; chmod makes it executable so it can be started.
            File.WriteAllText(service, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/launched.txt\"\n");
            Process.Start("chmod", "+x \"" + service + "\"").WaitForExit();
            IDorreNoClientFactory factory = new DorreNoClientFactory();

            // The host's factory is a COM object that RegisterFactory releases; this managed one
            // is not, so the release at the end throws after the settings are taken.
            Assert.Throws<ArgumentException>(() => factory.RegisterFactory(new Host(folder, "True")));
            // What the client does when the service does not answer its Hello.
            DorreNoUtilities.LaunchService();

            string launched = Path.Combine(folder, "launched.txt");
            // The launch need not be finished when LaunchService returns, so the file is polled up
            // to 50 times at 100 ms, five seconds in all.
            for (int i = 0; i < 50 && !File.Exists(launched); i++)
                Thread.Sleep(100);
            // Developer mode "True" is expected to reach the service as /developer:1.
            Assert.Equal("/developer:1", File.ReadAllText(launched).Trim());
        }

        // A query result as the service sends it: one part of a result split into parts.
        static DorreNoQueryResult Part(int sequence, bool more, params object[] rows)
        {
            // RowCount is the value count over the two columns, e.g. four values give two rows;
            // IncompleteResults marks that more parts follow.
            return new DorreNoQueryResult
            {
                QueryName = "sessions", ColCount = 2, RowCount = rows.Length / 2, ResultSet = rows,
                ColumnNames = new[] { "SID", "USERNAME" }, ColumnTypes = new[] { GenericDataTypes.Integer, GenericDataTypes.String },
                SequenceNumber = sequence, IncompleteResults = more
            };
        }

        [Fact]
        public void AQueryResultSentInPartsReachesTheClientAsOneResult()
        {
            DorreNoServiceCallback callback = new DorreNoServiceCallback();
            DorreNoQueryResult received = null;
            int responses = 0;
            callback.ServiceResponseEvent += (sender, e) => { responses++; received = (DorreNoQueryResult)e.Result; };

            // Part 0 holds two rows and announces more; part 1 holds one row and is the last. The
            // event fires once, with all three rows in order.
            callback.QueryReturned(Part(0, true, 1, "SYS", 2, "SCOTT"));
            callback.QueryReturned(Part(1, false, 3, "HR"));

            Assert.Equal(1, responses);
            Assert.Equal(3, received.RowCount);
            Assert.Equal(new object[] { 1, "SYS", 2, "SCOTT", 3, "HR" }, received.ResultSet);
            Assert.Equal(new[] { "SID", "USERNAME" }, received.ColumnNames);
        }

        [Fact]
        public void PartsOutOfOrderOrOfAnotherQueryGiveAClientError()
        {
            DorreNoServiceCallback callback = new DorreNoServiceCallback();
            DorreNoQueryResult received = null;
            callback.ServiceResponseEvent += (sender, e) => received = (DorreNoQueryResult)e.Result;

            callback.QueryReturned(Part(0, true, 1, "SYS"));
            // Sequence 1 is skipped after 0, so the callback reports an out-of-order error instead
            // of joining.
            callback.QueryReturned(Part(2, false, 2, "SCOTT"));
            Assert.Equal(DorreNoErrorType.Client, received.ErrorType);
            Assert.Equal("Results sets received out of order", received.ErrorMessage);

            // A new sequence from 0 is accepted after the error, but its next part under another
            // query name is refused.
            callback.QueryReturned(Part(0, true, 1, "SYS"));
            DorreNoQueryResult other = Part(1, false, 2, "SCOTT");
            other.QueryName = "locks";
            callback.QueryReturned(other);
            Assert.Equal("Mismatched query name received", received.ErrorMessage);
        }
    }
}
