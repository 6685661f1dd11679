/*
 * Four integer tallies: equal, source-only, target-only and modified. These parallel
 * DataToCompare's four flags, and the constructor assigns each from its matching argument.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public struct RowCounts
    {
        public int RowsEquals;
        public int RowsSourceOnly;
        public int RowsTargetOnly;
        public int RowsModified;

        public RowCounts(int equals, int sourceOnly, int targetOnly, int modified)
        {
            this.RowsEquals = equals;
            this.RowsSourceOnly = sourceOnly;
            this.RowsTargetOnly = targetOnly;
            this.RowsModified = modified;
        }
    }
}
