// Stand-in for DevExpress: the WinForms DataGridView a grid control shows its main view in (virtual
// mode: the view hands it the cells). Keys reach the grid control's ProcessGridKey first.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    internal class GridDataGridView : DataGridView
    {
        readonly GridControl owner;

        public GridDataGridView(GridControl owner)
        {
            this.owner = owner;
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.None;
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AllowUserToOrderColumns = true;
            RowHeadersWidth = 24;
            RowTemplate.Height = 20;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            BackgroundColor = System.Drawing.SystemColors.Window;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ColumnHeadersHeight = 22;
        }

        /// <summary>A right click inside the selection keeps it: the context menu works on the selected rows.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            bool keep = e.Button == MouseButtons.Right && hit.Type == DataGridViewHitTestType.Cell && this[hit.ColumnIndex, hit.RowIndex].Selected;
            var rows = keep ? SelectedRows.Cast<DataGridViewRow>().ToArray() : new DataGridViewRow[0];
            var cells = keep && SelectionMode != DataGridViewSelectionMode.FullRowSelect ? SelectedCells.Cast<DataGridViewCell>().ToArray() : new DataGridViewCell[0];
            base.OnMouseDown(e);
            foreach (var r in rows) r.Selected = true;
            foreach (var c in cells) c.Selected = true;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            var e = new KeyEventArgs(keyData);
            owner.OnProcessGridKey(e);
            return e.Handled || base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            owner.OnProcessGridKey(e);
            return e.Handled || base.ProcessDataGridViewKey(e);
        }
    }
}
