using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Defines how many days should take place between events.
	/// </summary>
	public class DailyCtrl : System.Windows.Forms.UserControl, IScheduleCtrl
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label m_lblDays;
		private System.Windows.Forms.Label m_lblEvery;
		private System.Windows.Forms.GroupBox m_grpDaily;
        private NumericUpDownCustom m_numUDDays;
        private DateTime m_StartTime     = DateTime.MinValue;

        /// <summary>
        /// To set value of m_numUDDays, set for shows
        /// </summary>
        private bool m_IsInit = false;
        /// <summary>
        /// Handles only if `days` field changed.
        /// </summary>
        public event EventHandler ValueChanged;

		/// <summary>
		/// Constructure.
		/// </summary>
		public DailyCtrl() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Only the spinner is watched, so ValueChanged follows changes to the day count alone.
            m_numUDDays.ValueChanged += new EventHandler(m_numUDDays_ValueChanged);
		}
        /// <summary>
        /// Title of groupbox.
        /// </summary>
        public string GroupBoxName
        {
            set
            {
                m_grpDaily.Text = value + " Daily";
            }
        }
        /// <summary>
        /// Get and set schedule of Control.
        /// </summary>
        public ValueType Schedule
        {
            get 
            {
                // The spinner is limited to 1..9999 in InitializeComponent, so the int is always
                // in that range.
                return new Daily((int)m_numUDDays.Value );
            }
            set 
            {
                // Loading a schedule is not reported as a user edit. Anything other than a boxed
                // Daily throws on the cast, and null throws on unboxing.
                m_IsInit               = true;
                m_numUDDays.Value      = ((Daily)value).Every;
                m_IsInit               = false;
            }
        }
        /// <summary>
        /// Used for displaying info in Banner.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            // Only stored; Banner does not read it.
            set
            {
                m_StartTime = value;
            }
        }
        /// <summary>
        /// Display info.
        /// </summary>
        public string Banner
        {
            get 
            {
                StringBuilder build = new StringBuilder();
                build.Append(" every ");
                // 1 gives " every day" and 3 gives " every 3 days". The leading space is part of
                // the text.
                if (m_numUDDays.Value > 1)
                    build.Append(m_numUDDays.Value.ToString() + " days");
                else
                    build.Append("day");
                return build.ToString();
            }
        }
        /// <summary>
        /// Dispose controls.
        /// </summary>
        public new void Dispose()
        {
            m_lblEvery.Dispose();
            m_lblDays.Dispose();
            m_grpDaily.Dispose();
            m_numUDDays.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.DailyCtrl));
            this.m_lblEvery = new System.Windows.Forms.Label();
            this.m_lblDays = new System.Windows.Forms.Label();
            this.m_grpDaily = new System.Windows.Forms.GroupBox();
            this.m_numUDDays = new Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls.NumericUpDownCustom();
            this.m_grpDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDDays)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblEvery
            // 
            resources.ApplyResources(this.m_lblEvery, "m_lblEvery");
            this.m_lblEvery.Name = "m_lblEvery";
            // 
            // m_lblDays
            // 
            resources.ApplyResources(this.m_lblDays, "m_lblDays");
            this.m_lblDays.Name = "m_lblDays";
            // 
            // m_grpDaily
            // 
            this.m_grpDaily.Controls.Add(this.m_numUDDays);
            this.m_grpDaily.Controls.Add(this.m_lblEvery);
            this.m_grpDaily.Controls.Add(this.m_lblDays);
            resources.ApplyResources(this.m_grpDaily, "m_grpDaily");
            this.m_grpDaily.Name = "m_grpDaily";
            this.m_grpDaily.TabStop = false;
            // 
            // m_numUDDays
            // 
            resources.ApplyResources(this.m_numUDDays, "m_numUDDays");
            this.m_numUDDays.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.m_numUDDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numUDDays.Name = "m_numUDDays";
            this.m_numUDDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // DailyCtrl
            // 
            this.Controls.Add(this.m_grpDaily);
            resources.ApplyResources(this, "$this");
            this.Name = "DailyCtrl";
            this.m_grpDaily.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDDays)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		private void m_numUDDays_ValueChanged(object sender, EventArgs e)
		{
			if ( null != ValueChanged && false == m_IsInit )
				ValueChanged( this, e );
		}
	}
}
