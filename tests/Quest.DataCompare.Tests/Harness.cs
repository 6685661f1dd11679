using System;
using System.IO;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.Tests
{
    /// <summary>What the plug-in's compare step does for a pair (UIController.DoCompare).</summary>
    static class Harness
    {
        public static readonly string Temp = Path.Combine(Path.GetTempPath(), "dc_tests");

        public static void Compare(ObjectWithColumnsPair pair)
        {
            Directory.CreateDirectory(Temp);
            pair.DoCompare(new CompareTypesOptions(), new ComparisionOptions(), Path.Combine(Temp, Guid.NewGuid().ToString()), Guid.NewGuid(), new CommandProgress(), null, null, false, -1);
        }
    }
}
