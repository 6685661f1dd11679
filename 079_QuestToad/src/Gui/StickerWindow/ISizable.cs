/*
 * Switches sizing on or off, reports Sized until ResetSized is called, and takes a control through
 * SetSizableControl.
 */
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    public interface ISizable
    {
        bool Sized { get; }
        void ResetSized();
        bool Sizable { get; set; }
        void SetSizableControl(Control control);
    }
}
