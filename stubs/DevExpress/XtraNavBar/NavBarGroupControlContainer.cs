// Stand-in for DevExpress: the panel a control-container group shows as its body.
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    public class NavBarGroupControlContainer : Panel
    {
    }
}
