/*
 * Binds the general job-view options to a page of check boxes and a radio group, reading from and
 * writing to the shared Options.Instance object. The constructor builds the controls and then
 * loads the current values, so the page shows the stored settings from the start. IsChanged
 * compares each control with Options.Instance. Save copies the controls back and persists the
 * whole object only when something differs. Two handlers keep a dependent control enabled only
 * while its parent check box is ticked: the radio group follows Show steps, and On demand follows
 * Show history.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.JobManagement.UI.Console;

namespace Quest.JobManagement.UI.OptionPages 
{
    public partial class GeneralDer : XtraUserControl, IOptionControl
	{
		public GeneralDer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must come after InitializeComponent, because OptionsLoad writes into the controls
            // that InitializeComponent creates.
            MyInitializeComponent();

		}

        public void OptionsLoad()
        {
            // An exception stops loading at that point and is swallowed, so the controls not yet
            // reached keep their designer defaults.
            try
            {
                chkShowSQLTime.Checked = Options.Instance.ShowSQLTime;
                chkUnitAppoint.Checked = Options.Instance.IsUniteAppointments;
                chkShowAllDay.Checked = Options.Instance.IsShowAllDayApp;

                chkShowSteps.Checked = Options.Instance.IsShowSteps;
                // Index 0 is "At the bottom of the view" and index 1 is "Under each row of a job",
                // so IsBottomOfView true selects 0 and false selects 1.
                rdoShowStepsOptions.SelectedIndex = Options.Instance.IsBottomOfView ? 0 : 1;
                // Called directly so the radio group's Enabled state matches the loaded value even
                // when assigning Checked raised no change event.
                chkShowSteps_CheckedChanged(this, new EventArgs());

                chkShowHistory.Checked = Options.Instance.IsShowHistory;
                chkDemand.Checked = Options.Instance.IsOnDemand;
                // Same reason as above: On demand is enabled only while Show history is ticked.
                chkShowHistory_CheckedChanged(this, new EventArgs());

            }
            catch
            {
            }
        }
        public void OptionsSave()
        {
            try
            {
                Options.Instance.ShowSQLTime = chkShowSQLTime.Checked;
                Options.Instance.IsUniteAppointments = chkUnitAppoint.Checked;
                Options.Instance.IsShowAllDayApp = chkShowAllDay.Checked;

                Options.Instance.IsShowSteps = chkShowSteps.Checked;
                Options.Instance.IsShowHistory = chkShowHistory.Checked;
                // Reverses the load mapping: index 0 stores true and any other index stores false.
                Options.Instance.IsBottomOfView = (rdoShowStepsOptions.SelectedIndex == 0);
                Options.Instance.IsOnDemand = chkDemand.Checked;
            }
            catch
            {
            }
        }
        private void MyInitializeComponent()
        {
            OptionsLoad();
        }

        public bool IsChanged
        {
            get
            {
                // True when any of the seven controls differs from Options.Instance; settings that
                // are not on this page are not compared.
                return (Options.Instance.ShowSQLTime != chkShowSQLTime.Checked) ||
                    (Options.Instance.IsUniteAppointments != chkUnitAppoint.Checked) ||
                    (Options.Instance.IsShowAllDayApp != chkShowAllDay.Checked) ||
                    (Options.Instance.IsShowSteps != chkShowSteps.Checked) ||
                    (Options.Instance.IsShowHistory != chkShowHistory.Checked) ||
                    (Options.Instance.IsBottomOfView != (rdoShowStepsOptions.SelectedIndex == 0)) ||
                    (Options.Instance.IsOnDemand != chkDemand.Checked);
            }
        }

        public Control Ctrl { get { return this; } }
        /// <summary>
        /// SaveOptions writes the whole Options object, including settings changed elsewhere, but
        /// it runs only when this page has a difference.
        /// </summary>
        public void Save()
        {
            if (IsChanged)
            {
                OptionsSave();
                Options.Instance.SaveOptions();
            }

        }
        /// <summary>
        /// Changes only the controls, so nothing reaches Options until Save runs. The values match
        /// what LoadDefault sets for these seven settings, and any change raises CheckStateChanged,
        /// which re-enables the dependent controls.
        /// </summary>
        public void ResetToDefault()
        {
            chkShowSQLTime.Checked = true;
            chkUnitAppoint.Checked = true;
            chkShowAllDay.Checked = false;
            chkShowSteps.Checked = true;
            chkShowHistory.Checked = true;
            rdoShowStepsOptions.SelectedIndex = 0;
            chkDemand.Checked = true;
        }

        public bool IsShowHistory
        {
            get { return chkShowHistory.Checked; }
            set { chkShowHistory.Checked = value; }
        }

        public bool IsOnDemand
        {
            get { return chkDemand.Checked; }
            set { chkDemand.Checked = value; }
        }

        public HelpTopics GetHelpTopic()
        {

            return HelpTopics.Job_Options;
        }

        /// <summary>
        /// Hides only the List View group; the Calendar View group stays visible.
        /// </summary>
        public void HideSQLOptions()
        {
            grpTaskListPage.Visible = false;
        }
        private void chkShowSteps_CheckedChanged(object sender, EventArgs e)
        {
            rdoShowStepsOptions.Enabled = chkShowSteps.Checked;
        }
        private void chkShowHistory_CheckedChanged(object sender, EventArgs e)
        {
            chkDemand.Enabled = chkShowHistory.Checked;
        }

        private void chkShowAllDay_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
