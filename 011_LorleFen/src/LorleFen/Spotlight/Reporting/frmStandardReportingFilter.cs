/*
 * Dialog for choosing how a chart's series are restricted: all of them, the top N by value, or a
 * checked subset. Callers set FilterList first, which fills the checklist, caps the top-N spinner
 * at the item count and checks everything. They then set CurrentFilterSettings to restore earlier
 * choices and read it back after ShowDialog. OK is refused while Selected is chosen with nothing
 * checked, through the CloseFilterDlg flag shared by the OK click and the closing handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quest.SoX.Reporting;

namespace LorleFen.Spotlight.Reporting
{
    public partial class frmStandardReportingFilter : Form
    {
        /// <summary>
        /// Set false by btnOK_Click to veto one close; FormClosing cancels that close and resets it
        /// to true so later closes go through.
        /// </summary>
        private bool CloseFilterDlg = true;
        public frmStandardReportingFilter(string reportTitle)
        {
            InitializeComponent();
            // Fills the [Name] placeholder in the designer title, so "Event Waits" gives "Event
            // Waits Properties".
            this.Text = Text.Replace("[Name]", reportTitle);
        }

        public IEnumerable<string> FilterList
        {
            get
            {
                // Returns every listed item as text, checked or not.
                return (from items in clbSelectedItems.Items.Cast<object>()
                        select items.ToString());
            }
            set
            {
                clbSelectedItems.Items.Clear();
                if (value != null)
                {
                    foreach (string item in value)
                    {
                        clbSelectedItems.Items.Add(item);
                    }
                    // The value is enumerated a second time here, so a lazy query is re-run; with
                    // five names the spinner tops out at 5.
                    updTopNSeries.Maximum = value.Count();
                    ChangeAllItemChecks(true);
                }
            }
        }

        public FilterStyle Filter
        {
            get
            {
                // Radio buttons are tested in order; if none is checked the getter throws
                // ReportingException.
                if (radShowAll.Checked)
                    return FilterStyle.None;
                if (radShowTopN.Checked)
                    return FilterStyle.TopNValues;
                if (radShowSelected.Checked)
                    return FilterStyle.Selected;
                throw new ReportingException("Unknown filter style selected");
            }
            set
            {
                switch (value)
                {
                    case FilterStyle.None:
                        radShowAll.Checked = true;
                        break;
                    case FilterStyle.TopNValues:
                        radShowTopN.Checked = true;
                        break;
                    // Any style other than None or TopNValues selects the checklist option.
                    default:
                        radShowSelected.Checked = true;
                        break;
                }
            }
        }

        public FilterSettings CurrentFilterSettings
        {
            get
            {
                // Details is a snapshot of the checks present when this getter ran.
                return new FilterSettings()
                {
                    Details = CheckedItems.ToList(),
                    Type = Filter,
                    TopNCount = FilterValueCount
                };
            }
            // Order matters: Filter toggles the controls, CheckedItems only checks names already
            // in the list, and FilterValueCount is dropped if outside the spinner range, so
            // FilterList must be set before this.
            set
            {
                Filter = value.Type;
                CheckedItems = value.Details;
                FilterValueCount = value.TopNCount;
            }
        }

        public decimal FilterValueCount
        {
            get
            {
                return updTopNSeries.Value;
            }
            set
            {
                // An out-of-range count is ignored and the spinner keeps its current value, 5
                // unless changed.
                if (value >= updTopNSeries.Minimum && value <= updTopNSeries.Maximum) updTopNSeries.Value = value;
            }
        }

        public IEnumerable<string> CheckedItems
        {
            get { return GetCheckedItems(); }
            set { SetCheckedItems(value); }
        }

        /// <summary>
        /// Lazy: the checklist is read when the result is enumerated, not when this is called.
        /// </summary>
        private IEnumerable<string> GetCheckedItems()
        {
            for (int i = 0; i < clbSelectedItems.CheckedItems.Count; ++i)
                yield return clbSelectedItems.CheckedItems[i].ToString();
        }

        /// <summary>
        /// All checks are cleared first, so afterwards exactly the given names that exist in the
        /// list are checked; unknown names and a null argument are skipped.
        /// </summary>
        private void SetCheckedItems(IEnumerable<string> value)
        {
            ChangeAllItemChecks(false);
            if (value != null)
            {
                foreach (string itemToCheck in value)
                {
                    int index = clbSelectedItems.Items.IndexOf(itemToCheck);
                    if ((index >= 0) && (index < clbSelectedItems.Items.Count))
                        clbSelectedItems.SetItemChecked(index, true);
                }
            }
        }

        private void radShowSelected_CheckedChanged(object sender, EventArgs e)
        {
            bool enableSelectionControls = radShowSelected.Checked;
            clbSelectedItems.Enabled = enableSelectionControls;
            btnSelectAll.Enabled = enableSelectionControls;
            btnSelectNone.Enabled = enableSelectionControls;
        }

        private void radShowTopN_CheckedChanged(object sender, EventArgs e)
        {
            updTopNSeries.Enabled = radShowTopN.Checked;
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            ChangeAllItemChecks(true);
        }

        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            ChangeAllItemChecks(false);
        }

        private void ChangeAllItemChecks(bool newCheckedValue)
        {
            // BeginUpdate suspends redrawing while every item changes; the finally block restores
            // it even if SetItemChecked throws.
            clbSelectedItems.BeginUpdate();
            try
            {
                for (int i = 0; i < clbSelectedItems.Items.Count; i++)
                    clbSelectedItems.SetItemChecked(i, newCheckedValue);
            }
            finally
            {
                clbSelectedItems.EndUpdate();
            }
        }

        /// <summary>
        /// Runs before the dialog closes, since the button carries DialogResult.OK; clearing
        /// CloseFilterDlg makes the FormClosing handler cancel that close so the user can fix the
        /// selection.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if ((Filter == FilterStyle.Selected) && (CheckedItems.Count() == 0))
            {
                MessageBox.Show("Please select an item to filter the chart information on.", "No Filter items selected.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CloseFilterDlg = false;
            }
        }

        private void frmStandardReportingFilter_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CloseFilterDlg)
            {
                CloseFilterDlg = true;
                e.Cancel = true;
            }
        }
    }
}
