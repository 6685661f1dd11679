/*
 * Orders RelationObject items ascending by the numeric value of their RelationType.
 */
using System.Collections;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.QueryBuilder
{
    public sealed class RelationCompareJoinType : IComparer
    {
        public int Compare(object x, object y)
        {
            return (int)((RelationObject)x).RelationType - (int)((RelationObject)y).RelationType;
        }
    }

}
