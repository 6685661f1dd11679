/*
 * A closable control whose size, location and visibility can be set; it also exposes its Control
 * and its back color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    public interface IFlexableControl : ISupportClosingControl
    {
        Size Size { get; set; }
        Point Location { get; set; }
        Control Control { get; }

        Color BackColor { get;}
        bool Visible { get; set; }
    }
}
