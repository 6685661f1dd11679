/*
 * Outcomes for one cell; NotEqual is zero, the default value.
 */
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL.Enumerators
{
    public enum CellEquality
    {
        NotEqual,
        Equal,
        NotCompared,
        EqualOptionally,
        NotComparedOptionally,
    }
}
