/*
 * Adds to ISortedListAdv an Add that takes only a value and returns an int.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ISortedListAuto : ISortedListAdv
    {
        int Add(object value);
    }
}
