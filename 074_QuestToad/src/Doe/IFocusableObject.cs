/*
 * Lets an object report whether it can pass focus on, and which Control should receive it.
 */
using Quest.Toad.Doe.Components;
using System.Windows.Forms;

namespace Quest.Toad.Doe
{
    public interface IFocusableObject
    {
        bool CanGiveFocus { get; set; }
        Control ControlToFocus { get; set; }
    }
}
