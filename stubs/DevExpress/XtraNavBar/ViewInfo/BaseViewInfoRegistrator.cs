// Stand-in for DevExpress: a paint style of the navigation bar.
namespace DevExpress.XtraNavBar.ViewInfo
{
    public class BaseViewInfoRegistrator
    {
        public virtual string ViewName => GetType().Name.Replace("ViewInfoRegistrator", "");
    }
}
