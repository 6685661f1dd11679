/*
 * Edits a weekly recurrence made of a week count in a numeric box and seven day checkboxes, kept
 * in Monday-first order in m_DayCheckBoxArray. The Schedule getter builds a Weekly from the
 * checked boxes by mapping each array index to a DayOfWeek. The setter does the reverse while
 * m_IsInit keeps ValueChanged quiet. Every checkbox and the week count feed
 * AnyValueCheckedChanged, which forwards user edits to ValueChanged. Banner builds a readable
 * summary from GetDays, which cuts each checked box's name down to a day abbreviation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Selects at which days and how many weeks should the recurrence of the event take place.
	/// </summary>
	public class WeeklyCtrl : System.Windows.Forms.UserControl, IScheduleCtrl
	{
		/// <summary>
		/// Index 0 is Monday and index 6 is Sunday, unlike DayOfWeek where Sunday is 0, so both
		/// Schedule accessors translate between the two numberings.
		/// </summary>
		private CheckBox[]                  m_DayCheckBoxArray;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label  m_lblEvery;
		private System.Windows.Forms.Label  m_lblWeek;
		private System.Windows.Forms.CheckBox m_chkMon;
		private System.Windows.Forms.CheckBox m_chkTue;
		private System.Windows.Forms.CheckBox m_chkWed;
		private System.Windows.Forms.CheckBox m_chkSun;
		private System.Windows.Forms.CheckBox m_chkSat;
		private System.Windows.Forms.CheckBox m_chkThu;
		private System.Windows.Forms.CheckBox m_chkFri;
		private System.Windows.Forms.GroupBox m_grpWeekly;
        private DateTime m_StartTime     = DateTime.MinValue;
        private NumericUpDownCustom m_numUDWeek;

        /// <summary>
        /// Used to Initialize controls value.
        /// So that if we want, we don't raise event
        /// </summary>
        private bool                        m_IsInit;

        /// <summary>
        /// Handle if value is changed.
        /// </summary>
        public event EventHandler           ValueChanged;

		/// <summary>
		/// Constructure.
		/// </summary>
		public WeeklyCtrl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Init some members
			m_DayCheckBoxArray     = new CheckBox[ 7 ];
			m_DayCheckBoxArray[0]  = m_chkMon;
			m_DayCheckBoxArray[1]  = m_chkTue;
			m_DayCheckBoxArray[2]  = m_chkWed;
			m_DayCheckBoxArray[3]  = m_chkThu;
			m_DayCheckBoxArray[4]  = m_chkFri;
			m_DayCheckBoxArray[5]  = m_chkSat;
			m_DayCheckBoxArray[6]  = m_chkSun;
			
            for (int i = 0; i < 7; i++)
            {
                // All seven boxes share one handler, so toggling any day raises ValueChanged.
                m_DayCheckBoxArray[i].CheckedChanged += new EventHandler(AnyValueCheckedChanged);
            }
            // The week count goes through the same handler, so a change in the number of weeks is
            // reported just like a day toggle.
            m_numUDWeek.ValueChanged += new EventHandler(AnyValueCheckedChanged);

            // default, monday
            m_chkMon.Checked = true;
		}

        /// <summary>
        /// Title of groupbox.
        /// </summary>
        public string GroupBoxName
        {
            set
            {
                m_grpWeekly.Text = value + " Weekly";
            }
        }

        public ValueType Schedule
        {
            get
            {
                Weekly weekly     = new Weekly();
                weekly.NumberOfWeek = (int)m_numUDWeek.Value;
                int x               = 0;
                // find how many days selected
                for ( int i = 0; (i < m_DayCheckBoxArray.Length); i++ )
                {
                    if ( m_DayCheckBoxArray[ i ].Checked )
                        x++;
                }
                // The first pass only counts the checked boxes so the array can be sized exactly,
                // and the second pass fills it; with no day checked, Days is an empty array.
                weekly.Days       = new DayOfWeek[ x ];
                x = 0;
                for (int i=0; (i < m_DayCheckBoxArray.Length); i++)
                {
                    if ( m_DayCheckBoxArray[ i ].Checked )        
                    {
                        // (i+1) % 7 turns the Monday-first index into a DayOfWeek number: Monday
                        // at index 0 becomes 1, and Sunday at index 6 becomes 7 % 7 = 0. Parsing
                        // that digit string yields the matching enum member.
                        weekly.Days[x++] =
                        (DayOfWeek)Enum.Parse(typeof(DayOfWeek),(((i+1) % 7).ToString()));    
                    }
                }
                return weekly;
            }
            set 
            {
                // Raised first so that the programmatic changes below do not fire ValueChanged
                // through AnyValueCheckedChanged; it is cleared again once every box is set.
                m_IsInit             = true;
                // The value must be a boxed Weekly, otherwise the cast throws
                // InvalidCastException.
                Weekly weekly        = (Weekly)value;
                m_numUDWeek.Value    = weekly.NumberOfWeek;

                // reset all.
                for (int i = 0; (i < m_DayCheckBoxArray.Length); i++)
                {
                    // All boxes are cleared first so that days missing from the new schedule end
                    // up unchecked.
                    m_DayCheckBoxArray[ i ].Checked = false;
                }
                for (int i = 0; (i < weekly.Days.Length); i++)
                {
                    int iIndex = Convert.ToInt32(weekly.Days[i]);
                    // Reverse mapping: Sunday (0) goes to index 6 and any other day n goes to
                    // index n-1, so Wednesday (3) lands at index 2.
                    m_DayCheckBoxArray[(iIndex == 0) ? 6 : iIndex - 1].Checked = true;
                }
                m_IsInit             = false;
            }
        }
        public DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
            }
        }
        public string Banner
        {
            get 
            {
                string days = GetDays();
                // If no day is checked, GetDays returns an empty string and the Banner is empty as
                // well.
                if ( string.Empty == days )
                    return string.Empty;
                StringBuilder build = new StringBuilder();
                build.Append(" every " + days + " of every " );
                // With Mon and Wed checked and a count of 2, the result is " every Mon,Wed of
                // every 2 weeks"; a count of 1 gives "... of every week".
                if (m_numUDWeek.Value > 1)
                    build.Append(m_numUDWeek.Value.ToString() + " weeks");
                else
                    build.Append("week");
                return build.ToString();
            }
        }

        /// <summary>
        /// Hides the base Dispose and disposes each child control explicitly before calling the
        /// base.
        /// </summary>
        public new void Dispose()
        {
            m_grpWeekly.Dispose();
            m_lblEvery.Dispose();
            m_numUDWeek.Dispose();
            m_lblWeek.Dispose();
            for (int i=0; (i < m_DayCheckBoxArray.Length); i++)
            {
                m_DayCheckBoxArray[i].Dispose();
            }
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
            // The components container is disposed only on the managed path, when disposing is
            // true.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.WeeklyCtrl));
            this.m_grpWeekly = new System.Windows.Forms.GroupBox();
            this.m_chkFri = new System.Windows.Forms.CheckBox();
            this.m_chkSun = new System.Windows.Forms.CheckBox();
            this.m_chkSat = new System.Windows.Forms.CheckBox();
            this.m_chkThu = new System.Windows.Forms.CheckBox();
            this.m_chkWed = new System.Windows.Forms.CheckBox();
            this.m_chkTue = new System.Windows.Forms.CheckBox();
            this.m_chkMon = new System.Windows.Forms.CheckBox();
            this.m_lblWeek = new System.Windows.Forms.Label();
            this.m_lblEvery = new System.Windows.Forms.Label();
            this.m_numUDWeek = new Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls.NumericUpDownCustom();
            this.m_grpWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDWeek)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpWeekly
            // 
            this.m_grpWeekly.Controls.Add(this.m_numUDWeek);
            this.m_grpWeekly.Controls.Add(this.m_chkFri);
            this.m_grpWeekly.Controls.Add(this.m_chkSun);
            this.m_grpWeekly.Controls.Add(this.m_chkSat);
            this.m_grpWeekly.Controls.Add(this.m_chkThu);
            this.m_grpWeekly.Controls.Add(this.m_chkWed);
            this.m_grpWeekly.Controls.Add(this.m_chkTue);
            this.m_grpWeekly.Controls.Add(this.m_chkMon);
            this.m_grpWeekly.Controls.Add(this.m_lblWeek);
            this.m_grpWeekly.Controls.Add(this.m_lblEvery);
            resources.ApplyResources(this.m_grpWeekly, "m_grpWeekly");
            this.m_grpWeekly.Name = "m_grpWeekly";
            this.m_grpWeekly.TabStop = false;
            // 
            // m_chkFri
            // 
            resources.ApplyResources(this.m_chkFri, "m_chkFri");
            this.m_chkFri.Name = "m_chkFri";
            // 
            // m_chkSun
            // 
            resources.ApplyResources(this.m_chkSun, "m_chkSun");
            this.m_chkSun.Name = "m_chkSun";
            // 
            // m_chkSat
            // 
            resources.ApplyResources(this.m_chkSat, "m_chkSat");
            this.m_chkSat.Name = "m_chkSat";
            // 
            // m_chkThu
            // 
            resources.ApplyResources(this.m_chkThu, "m_chkThu");
            this.m_chkThu.Name = "m_chkThu";
            // 
            // m_chkWed
            // 
            resources.ApplyResources(this.m_chkWed, "m_chkWed");
            this.m_chkWed.Name = "m_chkWed";
            // 
            // m_chkTue
            // 
            resources.ApplyResources(this.m_chkTue, "m_chkTue");
            this.m_chkTue.Name = "m_chkTue";
            // 
            // m_chkMon
            // 
            resources.ApplyResources(this.m_chkMon, "m_chkMon");
            this.m_chkMon.Name = "m_chkMon";
            // 
            // m_lblWeek
            // 
            resources.ApplyResources(this.m_lblWeek, "m_lblWeek");
            this.m_lblWeek.Name = "m_lblWeek";
            // 
            // m_lblEvery
            // 
            resources.ApplyResources(this.m_lblEvery, "m_lblEvery");
            this.m_lblEvery.Name = "m_lblEvery";
            // 
            // m_numUDWeek
            // 
            resources.ApplyResources(this.m_numUDWeek, "m_numUDWeek");
            this.m_numUDWeek.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.m_numUDWeek.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numUDWeek.Name = "m_numUDWeek";
            this.m_numUDWeek.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // WeeklyCtrl
            // 
            this.Controls.Add(this.m_grpWeekly);
            resources.ApplyResources(this, "$this");
            this.Name = "WeeklyCtrl";
            this.m_grpWeekly.ResumeLayout(false);
            this.m_grpWeekly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDWeek)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Get selected days.
        /// </summary>
        /// <returns></returns>
        private string GetDays()
        {
            StringBuilder build = new StringBuilder();
            int iCou            = 0;
            for (int i = 0; (i < m_DayCheckBoxArray.Length); i++)
            {
                if ( m_DayCheckBoxArray[i].Checked )
                {
                    // Each checked box appends its full control name followed by a comma, for
                    // example "m_chkMon,".
                    build.Append(m_DayCheckBoxArray[i].Name + ',');
                    // Every entry already kept is three letters plus a comma, so four characters
                    // each. The prefix just appended therefore starts at iCou*4: "Mon,m_chkWed,"
                    // becomes "Mon,Wed,".
                    build.Remove(iCou * 4, 5); // 5 - length of the control name prefix (m_chk)
                    iCou ++;
                }
            }
            // if last day, remove comma
            if (string.Empty != build.ToString())
            {
                // Drops the trailing comma, so "Mon,Wed," becomes "Mon,Wed".
                build.Remove(build.Length - 1, 1);
            }
            return build.ToString();
        }
        /// <summary>
        /// Handle if any value changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnyValueCheckedChanged(object sender, EventArgs e)
        {
            // Events are forwarded only when someone is subscribed and the change comes from the
            // user rather than from the Schedule setter.
            if (null != ValueChanged && false == m_IsInit)
            {
                ValueChanged(this, e);
            }
        }
	}
}
