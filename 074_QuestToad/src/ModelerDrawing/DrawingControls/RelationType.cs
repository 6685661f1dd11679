/*
 * Join kind of a relation: none, inner, left, right or full.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum RelationType
    {
        None,
        InnerJoin,
        LeftJoin,
        RightJoin,
        FullJoin
    }
}
