// Stand-in for DevExpress: something a drop-down button shows under itself (a popup menu or control).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public interface IDXDropDownControl
    {
        void Show(IDXMenuManager manager, Control control, Point pos);
        void Hide();
        bool Visible { get; }
        event EventHandler CloseUp;
    }
}
