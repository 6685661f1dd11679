/*
 * Shows the job-management options (thread limit, appointment limit, disabled-job visibility, auto
 * refresh and its interval) as editors tied to the shared Options.Instance settings. The
 * constructor builds the controls and then copies the stored settings into them, and OptionsLoad
 * repeats that copy later. Each property reads or writes an editor directly. IsChanged compares
 * the live editor values with Options.Instance, and Save writes them back through OptionsSave only
 * when that comparison finds a difference.
 */
namespace Quest.JobManagement.UI.OptionPages
{
    using System;
    using System.Windows.Forms;
    using Quest.JobManagement.UI.Console;

    public partial class AdvancedJMOptionsDer : DevExpress.XtraEditors.XtraUserControl, IOptionControl
    {
        #region Constructors

        public AdvancedJMOptionsDer()
        {
            this.InitializeComponent();
            // MyInit must run after InitializeComponent because it writes into the editors that
            // InitializeComponent creates.
            this.MyInit();
        }

        #endregion

        #region Properties

        public int MaxThreads
        {
            // The spin edit is limited to 2–25 and set to whole numbers, so the cast returns an
            // integer thread count.
            get => (int)this.nudCountThreads.Value;
            set => this.nudCountThreads.Value = (decimal)value;
        }

        public int MaxAppointments
        {
            get => (int)this.nudCountAppoinments.Value;
            set => this.nudCountAppoinments.Value = (decimal)value;
        }

        public bool ShowDisabledJobs { get => this.chkShowDisableJobs.Checked; set => this.chkShowDisableJobs.Checked = value; }

        public bool IsAutoRefresh { get => this.chkAutoRefresh.Checked; set => this.chkAutoRefresh.Checked = value; }

        public int IntervalRefresh { get => (int)this.nudAutoRefresh.Value; set => this.nudAutoRefresh.Value = (decimal)value; }

        #endregion

        private void MyInit()
        {
            try
            {
                // Any exception is swallowed, so fields set before a failing read keep the new
                // values and the rest keep their designer defaults.
                this.ShowDisabledJobs = Options.Instance.ShowDisabledJobs;
                this.MaxAppointments = Options.Instance.MaxAppointmentsCount;
                this.MaxThreads = Options.Instance.MaxCountThreads;
                // Changing this checkbox raises CheckedChanged, which enables or disables the
                // interval editor to match.
                this.IsAutoRefresh = Options.Instance.IsAutoRefresh;
                this.IntervalRefresh = Options.Instance.IntervalRefresh;
            }
            catch
            {
            }
        }

        public Control Ctrl => this;

        /// <summary>
        /// True as soon as any one of the five values differs from Options.Instance, for example 4
        /// threads in the editor against 2 stored.
        /// </summary>
        public bool IsChanged =>
        Options.Instance.ShowDisabledJobs != this.ShowDisabledJobs ||
                   Options.Instance.MaxCountThreads != this.MaxThreads ||
                   Options.Instance.MaxAppointmentsCount != this.MaxAppointments ||
                   Options.Instance.IsAutoRefresh != this.IsAutoRefresh ||
                   Options.Instance.IntervalRefresh != this.IntervalRefresh;

        /// <summary>
        /// Always false, and any value assigned here is ignored.
        /// </summary>
        public bool IsShowHistory { get => false; set { } }

        public bool IsOnDemand { get => false; set { } }

        public HelpTopics GetHelpTopic() => HelpTopics.Job_Options;

        public void OptionsLoad()
        {
            try
            {
                this.ShowDisabledJobs = Options.Instance.ShowDisabledJobs;
                this.MaxAppointments = Options.Instance.MaxAppointmentsCount;
                this.MaxThreads = Options.Instance.MaxCountThreads;
                this.IsAutoRefresh = Options.Instance.IsAutoRefresh;
                this.IntervalRefresh = Options.Instance.IntervalRefresh;
            }
            catch
            {
            }
        }

        public void OptionsSave()
        {
            try
            {
                Options.Instance.MaxCountThreads = this.MaxThreads;
                Options.Instance.MaxAppointmentsCount = this.MaxAppointments;
                Options.Instance.ShowDisabledJobs = this.ShowDisabledJobs;
                Options.Instance.IsAutoRefresh = this.IsAutoRefresh;
                Options.Instance.IntervalRefresh = this.IntervalRefresh;
            }
            catch
            {
            }
        }

        public void Save()
        {
            // When nothing has changed, no setting is written back.
            if (this.IsChanged)
            {
                this.OptionsSave();
            }
        }

        /// <summary>
        /// Only the editors change, and Options.Instance keeps its values until Save; IsChanged is
        /// true if these defaults differ from the stored ones.
        /// </summary>
        public void ResetToDefault()
        {
            this.ShowDisabledJobs = false;
            this.MaxThreads = 3;
            this.MaxAppointments = 25;
            this.IsAutoRefresh = false;
            this.IntervalRefresh = 10;
        }

        private void AdvancedJMOptions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpFile.Instance.ShowHelp(HelpTopics.Job_Options);
        }

        /// <summary>
        /// The interval editor starts disabled in the designer and is enabled only while auto
        /// refresh is checked.
        /// </summary>
        private void chkAutoRefresh_CheckedChanged(object sender, EventArgs e) => this.nudAutoRefresh.Enabled = this.chkAutoRefresh.Checked;
    }
}
