// Stand-in for DevExpress: the chart wizard: a dialog that sets the view type of the chart's series.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraCharts.Wizard
{
    public class ChartWizard
    {
        public ChartWizard(SeriesCollection series) { Series = series; }

        public SeriesCollection Series { get; }

        /// <summary>
        /// Offers only the view type and sets it on every series; the DevExpress wizard is a
        /// multi-page dialog for the whole chart.
        /// </summary>
        public DialogResult ShowDialog()
        {
            using (var f = new Form { Text = "Chart Wizard", Size = new Size(300, 140), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 260 };
                combo.Items.AddRange(Enum.GetNames(typeof(ViewType)));
                ViewType current = Series.Count > 0 ? Series[0].View.Kind : ViewType.Bar;
                combo.SelectedItem = current.ToString();
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 60) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 60) };
                f.Controls.AddRange(new Control[] { combo, ok, cancel });
                f.AcceptButton = ok; f.CancelButton = cancel;
                DialogResult r = f.ShowDialog();
                if (r == DialogResult.OK)
                    foreach (Series s in Series) s.ChangeView((ViewType)Enum.Parse(typeof(ViewType), (string)combo.SelectedItem));
                return r;
            }
        }
    }
}
