/*
 * Builds a fixed-border dialog in code, stacking an AdvancedJMOptionsDer control at the top, a
 * refresh checkbox below it and OK and Cancel at the bottom right. Its properties pass straight
 * through to that control or the checkbox, so a caller sets them before showing the dialog and
 * reads them back once it closes with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.OptionPages
{
    /// <summary>
    /// The advanced options dialog of the General page: the advanced option controls and whether
    /// the status of running jobs is refreshed, with OK and Cancel. The caller reads the values
    /// back after OK.
    /// </summary>
    public class AdvancedJMOptions : DevExpress.XtraEditors.XtraForm
    {
        private AdvancedJMOptionsDer m_options = new AdvancedJMOptionsDer();
        private CheckBox m_chkRefreshStarted = new CheckBox();

        public AdvancedJMOptions()
        {
            Text = "Advanced Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            m_options.Location = new Point(0, 0);
            m_chkRefreshStarted.Text = "Refresh the status of running jobs";
            m_chkRefreshStarted.AutoSize = true;
            // The options control sits at the origin, so its height at construction sets where
            // everything below it goes.
            m_chkRefreshStarted.Location = new Point(8, m_options.Height + 4);
            Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Cancel is right-aligned to the options control's width with an 8-pixel margin; with
            // width 400 and the default button width 75, Cancel's left is 317 and OK's is 234.
            btnCancel.Location = new Point(m_options.Width - btnCancel.Width - 8, m_chkRefreshStarted.Bottom + 8);
            btnOK.Location = new Point(btnCancel.Left - btnOK.Width - 8, btnCancel.Top);
            // The client area takes the options control's width and ends 8 pixels under the
            // buttons.
            ClientSize = new Size(m_options.Width, btnOK.Bottom + 8);
            Controls.AddRange(new Control[] { m_options, m_chkRefreshStarted, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public int MaxThreads { get { return m_options.MaxThreads; } set { m_options.MaxThreads = value; } }

        public int MaxAppointments { get { return m_options.MaxAppointments; } set { m_options.MaxAppointments = value; } }

        public bool ShowDisabledJobs { get { return m_options.ShowDisabledJobs; } set { m_options.ShowDisabledJobs = value; } }

        public bool IsAutoRefresh { get { return m_options.IsAutoRefresh; } set { m_options.IsAutoRefresh = value; } }

        public int IntervalRefresh { get { return m_options.IntervalRefresh; } set { m_options.IntervalRefresh = value; } }

        /// <summary>
        /// This is the only value kept outside the options control.
        /// </summary>
        public bool RefreshStartedJobStatues { get { return m_chkRefreshStarted.Checked; } set { m_chkRefreshStarted.Checked = value; } }
    }
}
