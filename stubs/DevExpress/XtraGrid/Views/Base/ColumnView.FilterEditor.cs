// Stand-in for DevExpress: a column view's filter editor, a dialog that edits the view's filter
// expression as text (the view then filters its rows by it), and the filter's display text.
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView
    {
        public void ShowFilterEditor(GridColumn defaultColumn)
        {
            using (Form form = new Form())
            {
                TextBox text = new TextBox { Dock = DockStyle.Top, Text = ActiveFilterString };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Text = "Filter Editor";
                form.Controls.Add(text);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                form.ClientSize = new System.Drawing.Size(400, 60);
                if (form.ShowDialog() == DialogResult.OK)
                    ActiveFilterString = text.Text;
            }
        }

        public string GetFilterDisplayText(ViewFilter filter)
        {
            return filter == null ? string.Empty : filter.Expression;
        }
    }
}
