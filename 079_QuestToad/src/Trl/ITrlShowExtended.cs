/*
 * Adds a Show overload that also receives a previous control.
 */
using System.Windows.Forms;

namespace Quest.Toad.Trl
{
    public interface ITrlShowExtended : ITrlShow
    {
        Control Show(Control previous);
    }
}
