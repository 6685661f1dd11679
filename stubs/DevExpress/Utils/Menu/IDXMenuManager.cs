// Stand-in for DevExpress: what shows the suite's menus for a control (a bar manager).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public interface IDXMenuManager { }
}
