// Stand-in for DevExpress: the navigation pane view a bar is painted in.
namespace DevExpress.XtraNavBar.ViewInfo
{
    public class NavigationPaneViewInfoRegistrator : BaseViewInfoRegistrator
    {
    }
}
