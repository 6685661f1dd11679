/*
 * Lists relations in both directions: what this refers to and what refers to it.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlRelation
    {
        TrlRelation[] GetReferedTo();
        TrlRelation[] GetReferedBy();
    }
}
