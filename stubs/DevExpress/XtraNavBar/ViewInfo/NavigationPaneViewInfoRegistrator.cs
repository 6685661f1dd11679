// Stand-in for DevExpress: the navigation pane view a bar is painted in.
namespace DevExpress.XtraNavBar.ViewInfo
{
    public class BaseViewInfoRegistrator
    {
        public virtual string ViewName => GetType().Name.Replace("ViewInfoRegistrator", "");
    }

    public class NavigationPaneViewInfoRegistrator : BaseViewInfoRegistrator
    {
    }
}
