// Stand-in for DevExpress: a control that shows tab pages (the tab control), as painters see it.
namespace DevExpress.XtraTab
{
    public interface IXtraTab
    {
        int PageCount { get; }
        XtraTabPage GetTabPage(int index);
    }
}
