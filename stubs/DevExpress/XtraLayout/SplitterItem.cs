// Stand-in for DevExpress: a layout item that stands between two items as a splitter.
namespace DevExpress.XtraLayout
{
    public class SplitterItem : BaseLayoutItem
    {
        public SplitterItem() { TextVisible = false; }
    }
}
