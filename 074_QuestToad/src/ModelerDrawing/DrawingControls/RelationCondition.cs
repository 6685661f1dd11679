/*
 * Six comparison conditions: equality, inequality, and more or less with their negations.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum RelationCondition
    {
        Equal,
        NotEqual,
        More,
        NotMore,
        Less,
        NotLess
    }
}
