// Stand-in for DevExpress: a sub menu: an item whose links open in a drop-down.
namespace DevExpress.XtraBars
{
    public class BarSubItem : BarCustomContainerItem
    {
        public BarSubItem() { }
        public BarSubItem(BarManager manager, string caption) : this(manager, caption, -1) { }
        public BarSubItem(BarManager manager, string caption, int imageIndex)
        {
            Caption = caption;
            ImageIndex = imageIndex;
            Manager = manager;
        }
        public BarSubItem(BarManager manager, string caption, int imageIndex, bool allowMerge) : this(manager, caption, imageIndex) { }
    }
}
