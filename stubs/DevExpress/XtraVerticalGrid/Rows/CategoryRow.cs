// Stand-in for DevExpress: a row that groups other rows under a caption.
namespace DevExpress.XtraVerticalGrid.Rows
{
    public class CategoryRow : BaseRow
    {
        public CategoryRow() { }
        public CategoryRow(string caption) { Properties.Caption = caption; }
    }
}
