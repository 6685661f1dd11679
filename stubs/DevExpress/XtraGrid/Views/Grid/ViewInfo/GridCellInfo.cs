// Stand-in for DevExpress: a drawn cell of a grid view: its column, row, bounds and state.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    [System.Flags]
    public enum GridRowCellState { Default = 0, Focused = 1, Selected = 2, FocusedCell = 4, GridFocused = 8, Dirty = 16 }

    public class GridCellInfo
    {
        public GridCellInfo(GridColumn column, int rowHandle, Rectangle bounds, bool selected, bool focusedCell)
        {
            Column = column; RowHandle = rowHandle; Bounds = bounds;
            State = (selected ? GridRowCellState.Selected : 0) | (focusedCell ? GridRowCellState.FocusedCell | GridRowCellState.Focused : 0);
        }

        public GridColumn Column { get; }
        public int RowHandle { get; }
        public Rectangle Bounds { get; }
        public GridRowCellState State { get; }
    }
}
