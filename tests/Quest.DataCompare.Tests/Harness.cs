using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Progress;

// The comparison keepers share one process-wide page cache of rows, so comparisons run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Quest.DataCompare.Tests
{
    /// <summary>The steps the plug-in takes with a project's PLFasade (DataCompareEngine: Refresh,
    /// GenerateSyncScript, ExecuteSyncScript), the compare step being its UIController.DoCompare.</summary>
    static class Harness
    {
        public static readonly string Temp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dc_tests");

        public static void Compare(ObjectWithColumnsPair pair)
        {
            Directory.CreateDirectory(Temp);
            pair.DoCompare(new CompareTypesOptions(), new ComparisionOptions(), Path.Combine(Temp, Guid.NewGuid().ToString()), Guid.NewGuid(), new CommandProgress(), null, null, false, -1);
        }

        /// <summary>Refreshes, pairs, maps and compares; the first pair's counts.</summary>
        public static string CompareAll(PLFasade fasade)
        {
            fasade.RefreshServers(new CommandProgress(), null);
            fasade.CreateObjectPairs();
            fasade.AutoMapAll();
            foreach (var pair in fasade.ObjectPairsList)
                Compare(pair);
            return Counts(fasade.ObjectPairsList[0].DataDiff.RCounts);
        }

        public static string Counts(RowCounts c)
        {
            return string.Format("equal {0}, source only {1}, target only {2}, different {3}", c.Equal, c.SourceOnly, c.TargetOnly, c.Different);
        }

        /// <summary>Every compared row checked for sync, the script written (DataCompareEngine.GenerateSyncScript).</summary>
        public static ScriptKeeper Script(PLFasade fasade, MemoryStream stream, SynchOptions options,
            RowsLimitType limitType = RowsLimitType.Default, int limit = 0)
        {
            var pairs = new List<ObjectWithColumnsPair>();
            foreach (var pair in fasade.ObjectPairsList)
            {
                pair.DataDiff.ComparisonKeeper.CheckAllCurrentRowsForSync(true);
                pairs.Add(pair);
            }
            var folder = Directory.CreateDirectory(Path.Combine(Temp, Guid.NewGuid().ToString())).FullName;
            return fasade.GenerateScript(stream, Encoding.UTF8, folder, true, pairs, limitType, limit, options, new CommandProgress());
        }

        /// <summary>The script written and run on the target (DataCompareEngine.ExecuteSyncScript).</summary>
        public static string Synchronize(PLFasade fasade, out string script, SynchOptions options = null, bool abortOnError = true)
        {
            options = options ?? new SynchOptions();
            var stream = new MemoryStream();
            var keeper = Script(fasade, stream, options);
            script = Encoding.UTF8.GetString(stream.ToArray());
            try
            {
                return fasade.ExecuteScript(true, keeper, options, abortOnError, new CommandProgress());
            }
            finally
            {
                keeper.DeleteScriptFile(true, true);
            }
        }
    }
}
