// Stand-in for DevExpress: the WinForms DataGridView a grid control shows its main view in (virtual
// mode: the view hands it the cells). Keys reach the grid control's ProcessGridKey first.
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
