/*
 * Holds a pair of ITrl references, a parent and a child, supplied together at construction.
 */
using Quest.Toad.Trl;

namespace Quest.Toad.ObjectSearch
{
    public sealed class ObjectSearchResultItem
    {
        public ITrl ParentTrl;
        public ITrl ChildTrl;
        public ObjectSearchResultItem(ITrl parentTrl, ITrl childTrl)
        {
            ParentTrl = parentTrl;
            ChildTrl = childTrl;
        }
    }
}
