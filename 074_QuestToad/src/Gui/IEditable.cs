/*
 * A flag for whether an object is editable, which can be read and set.
 */
namespace Quest.Toad.Gui
{
    public interface IEditable
    {
        bool Editable
        {
            get;set;
        }
    }
}
