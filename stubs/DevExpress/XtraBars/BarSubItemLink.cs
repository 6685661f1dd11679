// Stand-in for DevExpress: a link of a sub menu; opens the sub menu.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarSubItemLink : BarItemLink
    {
        internal BarSubItemLink(BarCustomContainerItem item, BarLinksHolder holder) : base(item, holder) { }

        public new BarCustomContainerItem Item => (BarCustomContainerItem)base.Item;

        public void OpenMenu() => (View as ToolStripDropDownItem)?.ShowDropDown();
        public void CloseMenu() => (View as ToolStripDropDownItem)?.HideDropDown();
    }
}
