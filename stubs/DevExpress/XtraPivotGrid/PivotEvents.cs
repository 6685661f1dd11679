// Stand-in for DevExpress: the pivot grid's event arguments and handlers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraPivotGrid
{
    public class PivotFieldEventArgs : EventArgs
    {
        public PivotFieldEventArgs(PivotGridField field) { Field = field; }
        public PivotGridField Field { get; }
    }
    public delegate void PivotFieldEventHandler(object sender, PivotFieldEventArgs e);

    public class PivotFieldValueEventArgs : PivotFieldEventArgs
    {
        public PivotFieldValueEventArgs(PivotGridField field, object value) : base(field) { Value = value; }
        public object Value { get; }
    }
    public delegate void PivotFieldValueEventHandler(object sender, PivotFieldValueEventArgs e);

    public class PivotAreaChangingEventArgs : PivotFieldEventArgs
    {
        public PivotAreaChangingEventArgs(PivotGridField field, PivotArea newArea, int newAreaIndex) : base(field) { NewArea = newArea; NewAreaIndex = newAreaIndex; }
        public PivotArea NewArea { get; }
        public int NewAreaIndex { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PivotAreaChangingEventHandler(object sender, PivotAreaChangingEventArgs e);

    public class PivotCellEventArgs : EventArgs
    {
        readonly PivotGridControl grid;
        public PivotCellEventArgs(PivotGridControl grid, PivotGridField columnField, PivotGridField rowField, PivotGridField dataField, int columnIndex, int rowIndex, object value)
        { this.grid = grid; ColumnField = columnField; RowField = rowField; DataField = dataField; ColumnIndex = columnIndex; RowIndex = rowIndex; Value = value; }
        public PivotGridField ColumnField { get; }
        public PivotGridField RowField { get; }
        public PivotGridField DataField { get; }
        public int ColumnIndex { get; }
        public int RowIndex { get; }
        public object Value { get; }
        /// <summary>The data source rows behind the cell (the stand-in hands all of them).</summary>
        public IList CreateDrillDownDataSource() => ListBindingHelper.GetList(grid.DataSource, grid.DataMember ?? "") as IList;
    }
    public delegate void PivotCellEventHandler(object sender, PivotCellEventArgs e);

    public class PivotGridMenuItemClickEventArgs : EventArgs
    {
        public PivotGridMenuItemClickEventArgs(DXMenuItem item, DXPopupMenu menu) { Item = item; Menu = menu; }
        public DXMenuItem Item { get; }
        public DXPopupMenu Menu { get; }
    }
    public delegate void PivotGridMenuItemClickEventHandler(object sender, PivotGridMenuItemClickEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu, PivotGridHitInfo hitInfo) { Menu = menu; HitInfo = hitInfo; }
        public DXPopupMenu Menu { get; }
        public PivotGridHitInfo HitInfo { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class CustomizationFormShowingEventArgs : CancelEventArgs
    {
        public CustomizationFormShowingEventArgs(Form form, Control parent) { CustomizationForm = form; ParentControl = parent; }
        public Form CustomizationForm { get; }
        public Control ParentControl { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomizationFormShowingEventHandler(object sender, CustomizationFormShowingEventArgs e);
}
