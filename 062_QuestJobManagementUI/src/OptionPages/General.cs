/*
 * Shows the shared settings from Options.Instance on a page and writes them back. Plain switches
 * live in the checkboxes and radio buttons. Six advanced values live in fields, because they are
 * edited only through the AdvancedJMOptions dialog. The constructor fills the page from the
 * instance, Changed compares the page against it, and Save copies the page back, raises the change
 * notification and persists. ResetToDefault fills only the page from a fresh Options, so the
 * instance keeps its values until Save runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.JobManagement.UI.Console;

namespace Quest.JobManagement.UI.OptionPages
{
    public partial class General : BaseCtrlDevExp, IOptionControl
    {
        /// <summary>
        /// These hold the advanced settings between loading, the advanced dialog and saving, since
        /// no control on this page displays them; they are compared in Changed and copied in
        /// OptionsSave just like the control values.
        /// </summary>
        int m_maxThreads, m_maxAppointments;
        bool m_showDisabledJobs;
        bool m_IsAutoRefresh;
        int m_IntervalRefresh;
        bool refreshRunningJobStatus;
        public General()
        {
            // InitializeComponent must run first so the controls exist before OptionsLoad writes
            // them; in the other order the empty catch in OptionsLoad would hide the failure and
            // leave the designer defaults showing.
            InitializeComponent();
            MyInitializeComponent();
        }
        /// <summary>
        /// Load options
        /// </summary>
        public void OptionsLoad()
        {
            // The empty catch swallows any exception, so a failure partway leaves the earlier
            // controls and fields loaded and the later ones at their previous values.
            try
            {
                chkDoubleClick.Checked = Options.Instance.UseDoubleClick;
                chkShowSQLTime.Checked = Options.Instance.ShowSQLTime;
                chkUnitAppoint.Checked = Options.Instance.IsUniteAppointments;
                chkShowAllDay.Checked = Options.Instance.IsShowAllDayApp;
                chkShowSteps.Checked = Options.Instance.IsShowSteps;
                chkShowHistory.Checked = Options.Instance.IsShowHistory;
                rbtBottomView.Checked = Options.Instance.IsBottomOfView;
                // Both radio buttons are set explicitly, so the pair stays complementary whichever
                // value the setting holds.
                rbtUnderRow.Checked = !Options.Instance.IsBottomOfView;
                chkDemand.Checked = Options.Instance.IsOnDemand;
                m_showDisabledJobs = Options.Instance.ShowDisabledJobs;
                m_maxAppointments = Options.Instance.MaxAppointmentsCount;
                m_maxThreads = Options.Instance.MaxCountThreads;
                m_IsAutoRefresh = Options.Instance.IsAutoRefresh;
                m_IntervalRefresh = Options.Instance.IntervalRefresh;
                refreshRunningJobStatus = Options.Instance.RefreshStartedJobStatues;
            }
            catch { }
        }
        /// <summary>
        /// Save options
        /// </summary>
        public void OptionsSave()
        {
            // As in OptionsLoad, a failure partway is swallowed and leaves Options.Instance partly
            // updated.
            try
            {
                Options.Instance.UseDoubleClick = chkDoubleClick.Checked;
                Options.Instance.ShowSQLTime = chkShowSQLTime.Checked;
                Options.Instance.IsUniteAppointments = chkUnitAppoint.Checked;
                Options.Instance.IsShowAllDayApp = chkShowAllDay.Checked;
                Options.Instance.IsShowSteps = chkShowSteps.Checked;
                Options.Instance.IsShowHistory = chkShowHistory.Checked;
                // Only rbtBottomView is stored; rbtUnderRow is its complement and is rebuilt from
                // this one value on load.
                Options.Instance.IsBottomOfView = rbtBottomView.Checked;
                Options.Instance.IsOnDemand = chkDemand.Checked;
                Options.Instance.MaxCountThreads = m_maxThreads;
                Options.Instance.MaxAppointmentsCount = m_maxAppointments;
                Options.Instance.ShowDisabledJobs = m_showDisabledJobs;
                Options.Instance.IsAutoRefresh = m_IsAutoRefresh;
                Options.Instance.IntervalRefresh = m_IntervalRefresh;
                Options.Instance.RefreshStartedJobStatues = refreshRunningJobStatus;
            }
            catch { }
        }

        private void MyInitializeComponent()
        {
            // set options for control
            OptionsLoad();
        }

        #region IOptionControl Members

        /// <summary>
        /// Return true if option was changed
        /// </summary>
        public bool Changed
        {
            get
            {
                // Compares the page state against the shared Options.Instance. After
                // ResetToDefault the page holds the defaults, so a reset page reports a change
                // wherever the instance differs from them.
                return
                    Options.Instance.UseDoubleClick != chkDoubleClick.Checked ||
                    Options.Instance.ShowSQLTime != chkShowSQLTime.Checked ||
                    Options.Instance.IsUniteAppointments != chkUnitAppoint.Checked ||
                    Options.Instance.IsShowAllDayApp != chkShowAllDay.Checked ||
                    Options.Instance.IsShowSteps != chkShowSteps.Checked ||
                    Options.Instance.IsShowHistory != chkShowHistory.Checked ||
                    Options.Instance.IsBottomOfView != rbtBottomView.Checked ||
                    Options.Instance.IsOnDemand != chkDemand.Checked ||
                    Options.Instance.ShowDisabledJobs != m_showDisabledJobs ||
                    Options.Instance.MaxCountThreads != m_maxThreads ||
                    Options.Instance.MaxAppointmentsCount != m_maxAppointments ||
                    Options.Instance.IsAutoRefresh != m_IsAutoRefresh ||
                    Options.Instance.IntervalRefresh != m_IntervalRefresh ||
                    Options.Instance.RefreshStartedJobStatues != refreshRunningJobStatus;
            }
        }

        /// <summary>
        /// Only the page changes here; nothing reaches Options.Instance until Save, and Changed
        /// then reports wherever the defaults differ from the instance.
        /// </summary>
        protected void btnRestoreDef_Click(object sender, EventArgs e)
        {
            ResetToDefault();
        }

        /// <summary>
        /// Control shown for the options
        /// </summary>
        public Control Ctrl
        {
            get { return this; }
        }

        /// <summary>
        /// Save changes
        /// </summary>
        public void Save()
        {
            // The page values are copied into Options.Instance first, so the notification and
            // SaveOptions both act on the edited values.
            OptionsSave();
            // notify
            Options.RaiseOptionsChangedNotify(this, EventArgs.Empty);
            // save options
            Options.Instance.SaveOptions();
        }

        /// <summary>
        /// Set default values of options
        /// </summary>
        public void ResetToDefault()
        {
            // load default options into a copy of their own; the shared options take them only
            // when the page is saved
            Options defaults = new Options();
            defaults.LoadDefault();

            // show it
            chkDoubleClick.Checked = defaults.UseDoubleClick;
            chkShowSQLTime.Checked = defaults.ShowSQLTime;
            chkUnitAppoint.Checked = defaults.IsUniteAppointments;
            chkShowAllDay.Checked = defaults.IsShowAllDayApp;
            chkShowSteps.Checked = defaults.IsShowSteps;
            chkShowHistory.Checked = defaults.IsShowHistory;
            rbtBottomView.Checked = defaults.IsBottomOfView;
            rbtUnderRow.Checked = !defaults.IsBottomOfView;
            chkDemand.Checked = defaults.IsOnDemand;
            m_showDisabledJobs = defaults.ShowDisabledJobs;
            m_maxThreads = defaults.MaxCountThreads;
            m_maxAppointments = defaults.MaxAppointmentsCount;
            m_IsAutoRefresh = defaults.IsAutoRefresh;
            m_IntervalRefresh = defaults.IntervalRefresh;
            refreshRunningJobStatus = defaults.RefreshStartedJobStatues;
        }

        /// <summary>
        /// Setting this fires chkShowHistory_CheckedChanged when the value actually changes, which
        /// also enables or disables chkDemand.
        /// </summary>
        public bool IsShowHistory
        {
            get { return chkShowHistory.Checked; }
            set { chkShowHistory.Checked = value; }
        }

        /// <summary>
        /// On demand checkbox
        /// </summary>
        public bool IsOnDemand
        {
            get { return chkDemand.Checked; }
            set { chkDemand.Checked = value; }
        }

        #endregion
        #region BaseCtrlDevExp Members

        protected override HelpTopics GetHelpTopic()
        {
            return HelpTopics.Job_Options;
        }

        #endregion

        private void chkShowSteps_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons are enabled only while chkShowSteps is checked; their checked
            // state is kept while disabled, so OptionsSave still stores it.
            rbtBottomView.Enabled = rbtUnderRow.Enabled = chkShowSteps.Checked;
        }

        private void chkShowHistory_CheckedChanged(object sender, EventArgs e)
        {
            // chkDemand keeps its checked state when disabled and is saved regardless of
            // chkShowHistory.
            chkDemand.Enabled = chkShowHistory.Checked;
        }

        /// <summary>
        /// Derived pages can override this to supply their own dialog; btnAdvanced_Click configures
        /// whatever instance is returned here.
        /// </summary>
        protected virtual AdvancedJMOptions CreateAdvancedJMOptions()
        {
            return new AdvancedJMOptions();
        }

        /// <summary>
        /// The dialog is seeded from the page's fields, not from Options.Instance, so edits made
        /// since the last save or reset carry into it.
        /// </summary>
        protected void btnAdvanced_Click(object sender, EventArgs e)
        {
            AdvancedJMOptions frm = CreateAdvancedJMOptions();
            frm.Icon = this.ParentForm.Icon;
            frm.MaxAppointments = m_maxAppointments;
            frm.MaxThreads = m_maxThreads;
            frm.ShowDisabledJobs = m_showDisabledJobs;
            frm.IsAutoRefresh = m_IsAutoRefresh;
            frm.IntervalRefresh = m_IntervalRefresh;
            frm.RefreshStartedJobStatues = refreshRunningJobStatus;
            // The dialog's values are copied back only on OK; on any other result the fields keep
            // their previous values, and in either case nothing is saved until Save.
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                m_maxThreads = frm.MaxThreads;
                m_maxAppointments = frm.MaxAppointments;
                m_showDisabledJobs = frm.ShowDisabledJobs;
                m_IsAutoRefresh = frm.IsAutoRefresh;
                m_IntervalRefresh = frm.IntervalRefresh;
                refreshRunningJobStatus = frm.RefreshStartedJobStatues;
            }
        }
    }
}
