/*
 * Shapes for the end point of a relation line: none, a plain line, arrows, cardinality marks,
 * circles, or custom shapes.
 */
namespace Quest.Toad.ModelerDrawing.DrawingControls
{
    public enum RelationLinePointType
    {
        None,
        Line,
        
        ArrowSingle,
        ArrowBorder,
        ArrowSolid,
       
        One,
        Many,
        Key,
        CircleBorder,
        CircleSolid,

        Custom,
        CustomFlippy,
    }
}
