/*
 * Four switches that choose which result categories are saved: equal, source-only, target-only and
 * different.
 */
namespace Quest.DataCompare.PL
{
    public struct SaveFlags
    {
        public bool SaveEqual;
        public bool SaveSourceOnly;
        public bool SaveTargetOnly;
        public bool SaveDifferent;

        public SaveFlags(bool equal, bool sourceOnly, bool targetOnly, bool different)
        {
            SaveEqual = equal;
            SaveSourceOnly = sourceOnly;
            SaveTargetOnly = targetOnly;
            SaveDifferent = different;
        }
    }
}
