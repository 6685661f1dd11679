/*
 * Adds a free-text box and Apply, Clear, Print and Export buttons to the Filter bar, with the base
 * combo and check box hidden. Typed text is copied into the hidden comboFilter, the Apply and
 * Clear buttons hand off to the base onSwitchFilter, and Print and Export clicks are only
 * forwarded to subscribers.
 */
using System;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Customized filter panel. There are "Print" and "Export" buttons
    /// </summary>
    public partial class FilterDer : Filter
    {
        #region - ctor -

        public FilterDer()
        {
            InitializeComponent();
        }

        #endregion

        #region - public events -

        public event EventHandler PrintBtnClicked;

        public event EventHandler ExportToXml;

        #endregion

        #region Implementation

        private void abFilter_Click(object sender, EventArgs e)
        {
            // Set before onSwitchFilter so that call sees it; Clear leaves DoFilter unchanged.
            DoFilter = true;
            onSwitchFilter();
        }

        private void abCancel_Click(object sender, EventArgs e)
        {
            tbFilter.Text = string.Empty;
            onSwitchFilter();
        }

        private void tbFilter_TextChanged(object sender, EventArgs e)
        {
            // Keeps the hidden comboFilter holding the same text as the visible box.
            comboFilter.Text = tbFilter.Text;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing; the button itself is passed on as sender.
            if (PrintBtnClicked != null)
            {
                PrintBtnClicked(sender, e);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (ExportToXml != null)
            {
                ExportToXml(sender, e);
            }
        }
        #endregion
    }
}
