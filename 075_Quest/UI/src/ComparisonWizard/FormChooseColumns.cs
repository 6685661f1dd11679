using System.Drawing;
using System.Windows.Forms;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.UI.ComparisonWizard
{
    /// <summary>
    /// Chooses the columns of one object pair: which mapped columns are compared and which of them
    /// identify a row (key). OK writes the choice into the pair; the pair is compared when it has a key.
    /// </summary>
    public class FormChooseColumns : Form
    {
        private readonly ObjectWithColumnsPair m_pair;
        private readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly Button m_ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public FormChooseColumns(ObjectWithColumnsPair pair, Parameters linkParameters, DataCompareProject project)
        {
            m_pair = pair;
            Text = "Choose Columns - " + pair.PairName;
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            m_grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Compare", HeaderText = "Compare" });
            m_grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Key", HeaderText = "Key" });
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Source", HeaderText = project.SourceServer.DisplayText, ReadOnly = true });
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Target", HeaderText = project.TargetServer.DisplayText, ReadOnly = true });
            foreach (ColumnPair column in pair.ColumnPairs)
            {
                int row = m_grid.Rows.Add(column.NeedCompare, column.IsKeyColumn, column.CaptionSource, column.CaptionTarget);
                // A column without a counterpart on the other side can't be compared.
                m_grid.Rows[row].ReadOnly = column.Target == null;
            }
            m_grid.CellContentClick += delegate { m_ok.Enabled = HasKey(); };
            m_grid.CellValueChanged += delegate { m_ok.Enabled = HasKey(); };
            m_ok.Enabled = HasKey();
            m_ok.Click += delegate { Apply(); };

            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, m_ok });
            Controls.AddRange(new Control[] { m_grid, buttons });
            AcceptButton = m_ok;
            CancelButton = cancel;
        }

        private bool Checked(int row, string column)
        {
            // The value as edited: a check box just clicked is not yet committed.
            return true.Equals(m_grid.Rows[row].Cells[column].EditedFormattedValue);
        }

        /// <summary>
        /// A key column is compared too.
        /// </summary>
        private bool HasKey()
        {
            for (int row = 0; row < m_grid.Rows.Count; row++)
                if (Checked(row, "Key") && m_pair.ColumnPairs[row].Target != null)
                    return true;
            return false;
        }

        private void Apply()
        {
            for (int row = 0; row < m_grid.Rows.Count; row++)
            {
                ColumnPair column = m_pair.ColumnPairs[row];
                column.IsKeyColumn = column.Target != null && Checked(row, "Key");
                column.NeedCompare = column.Target != null && (Checked(row, "Compare") || column.IsKeyColumn);
            }
            m_pair.NeedCompare = m_pair.CanBeCompared;
        }
    }
}
