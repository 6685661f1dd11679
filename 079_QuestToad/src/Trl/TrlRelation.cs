/*
 * Records a named relation between two ITrl objects, optionally with item arrays for each side.
 * All fields are readonly. The three-argument constructor leaves both item arrays null.
 */
namespace Quest.Toad.Trl
{
    public sealed class TrlRelation
    {
        public readonly string Name;
        public readonly ITrl ReferedTo;
        public readonly ITrl[] ReferedToItems;
        public readonly ITrl ReferedFrom;
        public readonly ITrl[] ReferedFromItems;

        public TrlRelation(string name, ITrl referedTo, ITrl[] referedToItems, ITrl referedFrom, ITrl[] referedFromItems)
        {
            Name = name;
            ReferedTo = referedTo;
            ReferedToItems = referedToItems;
            ReferedFrom = referedFrom;
            ReferedFromItems = referedFromItems;
        }

        public TrlRelation(string name, ITrl referedTo, ITrl referedFrom)
        {
            Name = name;
            ReferedTo = referedTo;
            ReferedFrom = referedFrom;
        }
    }
}
