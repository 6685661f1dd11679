/*
 * Holds how many rows were equal, found only in the source, found only in the target, or
 * different.
 */
namespace Quest.DataCompare.PL
{
    public struct RowCounts
    {
        public int Equal;
        public int SourceOnly;
        public int TargetOnly;
        public int Different;

        public RowCounts(int equal, int sourceOnly, int targetOnly, int different)
        {
            Equal = equal;
            SourceOnly = sourceOnly;
            TargetOnly = targetOnly;
            Different = different;
        }
    }
}
