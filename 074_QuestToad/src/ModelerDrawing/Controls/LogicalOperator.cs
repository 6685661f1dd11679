/*
 * Two logical operators, And and Or, with values 0 and 1.
 */
namespace Quest.Toad.ModelerDrawing.Controls
{
    public enum LogicalOperator
    {
        And,
        Or
    }
}
