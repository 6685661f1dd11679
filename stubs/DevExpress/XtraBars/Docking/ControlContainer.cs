// Stand-in for DevExpress: the client area of a dock panel, which holds the panel's control.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    [ToolboxItem(false)]
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }

        public DockPanel Panel => Parent as DockPanel;
    }
}
