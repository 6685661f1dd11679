// Stand-in for DevExpress: what a grid control is dragging (a column header pressed and moved).
namespace DevExpress.XtraGrid.Dragging
{
    public class DragController
    {
        public object DragObject { get; internal set; }
        public void CancelDrag() { DragObject = null; }
    }
}
