/*
 * Switches moving on or off, reports Moved until ResetMoved is called, and takes a control through
 * SetMovableControl.
 */
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    public interface IMovable
    {
        bool Moved { get; }
        void ResetMoved();
        bool Movable { get; set; }
        void SetMovableControl(Control control);
    }
}
