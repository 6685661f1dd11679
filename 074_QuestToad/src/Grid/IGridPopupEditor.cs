/*
 * A read-only flag for a grid popup editor, which can be read and set.
 */
namespace Quest.Toad.Grid
{
    public interface IGridPopupEditor
    {
        bool ReadOnly
        {
            get;set;
        }
    }
}
