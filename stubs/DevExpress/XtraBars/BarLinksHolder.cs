// Stand-in for DevExpress: what holds item links: a bar, a popup menu or a sub menu.
namespace DevExpress.XtraBars
{
    public interface BarLinksHolder
    {
        BarManager Manager { get; }
        BarItemLinkCollection ItemLinks { get; }
        BarItemLink AddItem(BarItem item);
        BarItemLink InsertItem(BarItemLink beforeLink, BarItem item);
    }
}
