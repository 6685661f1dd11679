// Stand-in for DevExpress: the tree list's painter, through which custom-draw handlers draw the
// default parts.
namespace DevExpress.XtraTreeList
{
    public class TreeListPainter
    {
        public TreeListPaintHelper DefaultPaintHelper { get; } = new TreeListPaintHelper();
    }
}
