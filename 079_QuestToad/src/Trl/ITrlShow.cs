/*
 * Implemented by objects that can produce a Windows Forms Control to show.
 */
using System.Windows.Forms;

namespace Quest.Toad.Trl
{
    public interface ITrlShow
    {
        Control Show();
    }
}
