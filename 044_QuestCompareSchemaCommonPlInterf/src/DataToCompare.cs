/*
 * Four flags choosing the result categories to include: equal, source-only, target-only and
 * modified. The constructor sets each flag from its matching argument.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public struct DataToCompare
    {
        public bool CmpEquals;
        public bool CmpSourceOnly;
        public bool CmpTargetOnly;
        public bool CmpModified;

        public DataToCompare(bool equals, bool sourceOnly, bool targetOnly, bool modified)
        {
            this.CmpEquals = equals;
            this.CmpSourceOnly = sourceOnly;
            this.CmpTargetOnly = targetOnly;
            this.CmpModified = modified;
        }
    }
}
