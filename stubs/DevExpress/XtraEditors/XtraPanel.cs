// Stand-in for DevExpress: a panel with the suite's border styles and look and feel.
namespace DevExpress.XtraEditors
{
    public class XtraPanel : PanelControl
    {
    }
}
