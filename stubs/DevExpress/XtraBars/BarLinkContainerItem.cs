// Stand-in for DevExpress: an item whose links appear in place of its own link.
namespace DevExpress.XtraBars
{
    public class BarLinkContainerItem : BarCustomContainerItem
    {
        public BarLinkContainerItem() { }
        public BarLinkContainerItem(BarManager manager, string caption) { Caption = caption; Manager = manager; }
    }
}
