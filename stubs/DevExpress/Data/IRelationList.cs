// Stand-in for DevExpress: a list whose rows have detail (master-detail) lists.
using System.Collections;

namespace DevExpress.Data
{
    public interface IRelationList
    {
        int RelationCount { get; }
        string GetRelationName(int index, int relationIndex);
        bool IsMasterRowEmpty(int index, int relationIndex);
        IList GetDetailList(int index, int relationIndex);
    }
}
