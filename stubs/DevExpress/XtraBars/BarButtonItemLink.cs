// Stand-in for DevExpress: a link of a bar button item.
namespace DevExpress.XtraBars
{
    public class BarButtonItemLink : BarItemLink
    {
        internal BarButtonItemLink(BarButtonItem item, BarLinksHolder holder) : base(item, holder) { }

        public new BarButtonItem Item => (BarButtonItem)base.Item;
    }
}
