/*
 * Exposes the Control that an edit proxy user currently works with.
 */
using System.Windows.Forms;

namespace Quest.Toad.Gui
{
    public interface IEditProxyUser
    {
        Control CurrentControl
        {
            get;
        }
    }
}
