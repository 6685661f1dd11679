// Stand-in for DevExpress: a dialog to write an expression over a column's fellow columns; OK keeps the text as Expression.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;

namespace DevExpress.XtraEditors.Design
{
    public class ConditionExpressionEditorForm : XtraForm
    {
        readonly MemoEdit text = new MemoEdit { Dock = DockStyle.Fill };

        public ConditionExpressionEditorForm(object contextInstance, object serviceProvider)
        {
            Text = "Expression Editor";
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            var columns = new ListBoxControl { Dock = DockStyle.Left, Width = 160 };
            // Only the context's columns are listed for insertion here, while the library's
            // expression editor also offers functions and operators.
            if (contextInstance is IDataColumnInfo info)
                foreach (var c in info.Columns) columns.Items.Add("[" + c.FieldName + "]");
            columns.DoubleClick += (s, e) => { if (columns.SelectedItem != null) text.SelectedText = columns.SelectedItem.ToString(); };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(text);
            Controls.Add(columns);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Expression { get => text.Text; set => text.EditValue = value; }
    }
}
