using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using Quest.SoX.Reporting;

namespace LorleFen.Spotlight.Reporting
{
    //-----------------------------------------------------------------------
    /// <summary>
    /// GUI Class to set the Alarm Reporting Filter
    /// </summary>
    public partial class frmAlarmReportingFilter : Form
    {
        /// <summary>
        /// Initializes an instance of the dialog.
        /// </summary>
        /// <param name="reportTitle">
        /// The name of the report applied as the title of the form.
        /// </param>
        public frmAlarmReportingFilter(string reportTitle)
        {
            // InitializeComponent must run first: it sets the "[Name] Properties" title that the
            // next step fills in, so a report titled Alarms gives "Alarms Properties".
            InitializeComponent();

            //Set form title
            this.Text = this.Text.Replace("[Name]", reportTitle);
        }

        /// <summary>
        /// List of all filterable items
        /// </summary>
        public IEnumerable<string> FilterList
        {
            get
            {
                // Returns every item as text, whether it is checked or not.
                return from items in this.clbSelectedItems.Items.Cast<object>() select items.ToString();
            }
            set
            {
                //Clear any existing items;
                this.clbSelectedItems.Items.Clear();
                
                // A null list leaves the box empty and does not change the counter limits.
                if (value != null)
                {
                    //Now iterate through the filter list
                    foreach (string item in value)
                    {
                        this.clbSelectedItems.Items.Add(item);
                    }

                    // If Maximum drops below the current Value, Value drops with it. With 3 items
                    // the designer default of 5 becomes 3. The list is enumerated again here, so
                    // it must be a sequence that can be read more than once.
                    this.updTopNSeriesByHighestSeverity.Maximum = value.Count();
                    this.updTopNSeriesByLongestDuration.Maximum = value.Count();
                    // All new items start checked, so the Selected filter covers everything until
                    // the user changes it.
                    ChangeAllItemChecks(true);
                }
            }
        }

        /// <summary>
        ///  Handle to the selected filter
        /// </summary>
        public Quest.SoX.Reporting.FilterStyle Filter
        {
            get
            {
                // Exactly one radio button must be checked. The designer checks none, so reading
                // this before Filter is set can reach the throw.
                if (this.radShowAllAlarms.Checked)
                {
                    return Quest.SoX.Reporting.FilterStyle.None;
                }
                else if (this.radShowTopNByHighestSeverity.Checked)
                {
                    return Quest.SoX.Reporting.FilterStyle.TopNValues;
                }
                else if (this.radShowTopNByLongestTotalDuration.Checked)
                {
                    return Quest.SoX.Reporting.FilterStyle.TopNCustom;
                }
                else if (this.radShowSelected.Checked)
                {
                    return Quest.SoX.Reporting.FilterStyle.Selected;
                }
                else
                {
                    throw new Quest.SoX.Reporting.ReportingException("Unknown filter style selected");
                }
            }
            set
            {
                // Any value outside the four known styles falls back to the hand-picked list.
                switch (value)
                {
                    case Quest.SoX.Reporting.FilterStyle.None:
                        this.radShowAllAlarms.Checked = true;
                        break;
                    case Quest.SoX.Reporting.FilterStyle.TopNValues:
                        this.radShowTopNByHighestSeverity.Checked = true;
                        break;
                    case Quest.SoX.Reporting.FilterStyle.TopNCustom:
                        this.radShowTopNByLongestTotalDuration.Checked = true;
                        break;
                    case Quest.SoX.Reporting.FilterStyle.Selected:
                        this.radShowSelected.Checked = true;
                        break;
                    default:
                        this.radShowSelected.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Handle all aspects of the reporting filter object.
        /// </summary>
        public Quest.SoX.Reporting.FilterSettings CurrentFilterSettings
        {
            get
            {
                // Details is a snapshot of the checks present when this getter runs.
                return new Quest.SoX.Reporting.FilterSettings() { Details = CheckedItems.ToList(), Type = Filter, TopNCount = FilterValueCount };
            }
            set
            {
                // Order matters here. Filter decides which counter FilterValueCount writes to, so
                // it is set first. FilterList must already be loaded, because the checks and the
                // counter limits depend on its items.
                Filter = value.Type;
                CheckedItems = value.Details;
                FilterValueCount = value.TopNCount;
            }
        }

        /// <summary>
        /// Handles all aspects of the N (e.g. TopN) value used in filtering.
        /// </summary>
        public decimal FilterValueCount
        {
            get
            {
                // The duration counter is returned for every style except top N by severity,
                // including None and Selected.
                return this.radShowTopNByHighestSeverity.Checked ? this.updTopNSeriesByHighestSeverity.Value : this.updTopNSeriesByLongestDuration.Value;                
            }
            set
            {
                // Out-of-range values are ignored and the counter keeps its current value.
                // NumericUpDown throws if Value is set outside Minimum..Maximum.
                if (this.radShowTopNByHighestSeverity.Checked)
                {
                    if (value >= this.updTopNSeriesByHighestSeverity.Minimum && value <= this.updTopNSeriesByHighestSeverity.Maximum)
                    {
                        this.updTopNSeriesByHighestSeverity.Value = value;
                    }
                }
                else
                {
                    if (value >= this.updTopNSeriesByLongestDuration.Minimum && value <= this.updTopNSeriesByLongestDuration.Maximum)
                    {
                        this.updTopNSeriesByLongestDuration.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets the list of items checked in the checklistbox
        /// </summary>
        public IEnumerable<string> CheckedItems
        {
            get
            {
                return GetCheckedItems();
            }
            set
            {
                SetCheckedItems(value);
            }
        }

        /// <summary>
        /// Gets the checked items in the checklistbox.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<string> GetCheckedItems()
        {
            // This is an iterator, so each enumeration reads the current checks again.
            for (int index = 0; index < this.clbSelectedItems.CheckedItems.Count; index++)
            {
                      yield return this.clbSelectedItems.CheckedItems[index].ToString();
            }
        }

        /// <summary>
        /// Checks the items of the checklistbox that are given in the list; all others are unchecked.
        /// </summary>
        /// <param name="value">Specifies a list of strings used to set the checked items..</param>
        private void SetCheckedItems(IEnumerable<string> value)
        {
            // Everything is unchecked first, so items that are not in value end up unchecked.
            ChangeAllItemChecks(false);
            if (value != null)
            {
                foreach (string text in value)
                {
                    // A text that is not in the list gives -1 and is skipped. A duplicate text
                    // checks only its first match.
                    int index = this.clbSelectedItems.Items.IndexOf(text);
                    if (index >= 0 && index < this.clbSelectedItems.Items.Count)
                    {
                        this.clbSelectedItems.SetItemChecked(index, true);
                    }
                }
            }
        }
        //-----------------------------------------------------------------------
        #region Event Handlers
        
        /// <summary>
        /// Enables/Disables all controls related to selected items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radShowSelected_CheckedChanged(object sender, EventArgs e)
        {
            // These controls start disabled in the designer and are only usable in Selected mode.
            bool enable = this.radShowSelected.Checked;
            this.clbSelectedItems.Enabled = enable;
            this.btnSelectAll.Enabled = enable;
            this.btnSelectNone.Enabled = enable;
        }

        /// <summary>
        /// Enables/Disables all controls related to Top N items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radShowTopN_CheckedChanged(object sender, EventArgs e)
        {
            this.updTopNSeriesByLongestDuration.Enabled = this.radShowTopNByLongestTotalDuration.Checked;
        }

        /// <summary>
        /// Sets all items in the list to selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            this.clbSelectedItems.BeginUpdate();
            try
            {
                foreach (ListViewItem item in this.clbSelectedItems.Items)
                {
                    item.Selected = true;
                }
            }
            finally
            {
                this.clbSelectedItems.EndUpdate();
            }
        }

        /// <summary>
        /// Changes the checkbox state of all items in the checklistbox.
        /// </summary>
        /// <param name="newCheckedValue"></param>
        private void ChangeAllItemChecks(bool newCheckedValue)
        {
            
            // BeginUpdate avoids a redraw for each item while the checks change.
            this.clbSelectedItems.BeginUpdate();
            try
            {
                for (int i = 0; i < this.clbSelectedItems.Items.Count; i++)
                {
                    this.clbSelectedItems.SetItemChecked(i, newCheckedValue);
                }
            }
            finally
            {
                this.clbSelectedItems.EndUpdate();
            }
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler runs. The flag lets
        /// FormClosing block that one close when Selected mode has no checked items.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //Do some checking between controls
            if (this.Filter == Quest.SoX.Reporting.FilterStyle.Selected
                && this.CheckedItems.Count() == 0)
            {
                MessageBox.Show("Please select an item to filter the chart information on.", "No Filter items selected.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                //Keep the dialog open
                this.CloseFilterDlg = false;
            }
        }
        #endregion

        private void radShowTopNByHighestSeverity_CheckedChanged(object sender, EventArgs e)
        {
            this.updTopNSeriesByHighestSeverity.Enabled = this.radShowTopNByHighestSeverity.Checked;
        }

        private void radShowTopNByLongestTotalDuration_CheckedChanged(object sender, EventArgs e)
        {
            this.updTopNSeriesByLongestDuration.Enabled = this.radShowTopNByLongestTotalDuration.Checked;
        }

        /// <summary>
        /// Checks all items.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectAll_Click_1(object sender, EventArgs e)
        {
            ChangeAllItemChecks(true);
        }

        /// <summary>
        /// Unchecks all items.
        /// </summary>
        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            ChangeAllItemChecks(false);
        }
        
        /// <summary>
        /// btnOK_Click clears this for a single close attempt, and FormClosing sets it back.
        /// </summary>
        private bool CloseFilterDlg = true;

        /// <summary>
        /// Will make sure the dialog will stay open or closed as required.
        /// </summary>
        private void frmAlarmReportingFilter_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is reset before cancelling, so the next close goes through, including one
            // from Cancel.
            if (this.CloseFilterDlg == false)
            {
                this.CloseFilterDlg = true;
                e.Cancel = true;
            }
        }
    }
    //-----------------------------------------------------------------------
}
