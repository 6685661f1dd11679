/*
 * Reports whether a filter compares case-sensitively.
 */
namespace Quest.Toad.Filter
{
    public interface IFilterCase
    {
        bool CaseSensitive
        {
            get;
        }
    }
}
