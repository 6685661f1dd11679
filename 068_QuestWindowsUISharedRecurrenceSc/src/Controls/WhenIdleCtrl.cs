using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls 
{
	/// <summary>
	/// The editor panel for idle schedules; it keeps the idle minutes between 1 and 999, the same
	/// range the Schedule setter enforces.
	/// </summary>
	public class WhenIdleCtrl : System.Windows.Forms.UserControl, IScheduleCtrl
	{
		private System.Windows.Forms.GroupBox m_grpIdle;
		private System.Windows.Forms.Label m_lblWhen;
        private DateTime m_StartTime;
		private System.Windows.Forms.Label label1;
		private bool m_IsInit;
		private Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls.NumericUpDownCustom m_numIdleMinutes;
		private System.ComponentModel.Container components = null;

		#region IScheduleCtrl

		/// <summary>
		/// Needed for the alert header.
		/// </summary>
		public string Banner
		{
			get
			{
				return "Run when idle "+m_numIdleMinutes.Value.ToString()+" minute(s)."; 
			}
		}
	
		/// <summary>
		/// To notify the parent control if some data has been modified.
		/// Used to activate/deactivate the ok button.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// The text to display in the group box.
		/// </summary>
		public string GroupBoxName
		{
			set
			{
				m_grpIdle.Text=value+" When Idle";
			}
		}

		public DateTime StartTime
		{
			get
			{
				// The start time is stored and handed back as it is; this panel never reads it.
				return m_StartTime;
			}
			set
			{
				m_StartTime=value;
			}
		}

		public ValueType Schedule
		{
			get
			{
				//the schedule to return
				Idle ret=new Idle();
				ret.IdleMinutes=(int)m_numIdleMinutes.Value;
				return ret;
			}
			set
			{
				//for not notifing the parent control...
				m_IsInit=true;

				//set some stuff
				int val=((Idle)value).IdleMinutes;
				// Values outside the spinner's range of 1 to 999 fall back to 10, the designer
				// default, and do not throw from NumericUpDown.
				if ((val<1) | (val>999))
					val=10;

				m_numIdleMinutes.Value=val;

				//no more flag
				m_IsInit=false;
			}
		}

		#endregion

		public WhenIdleCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//minutes change
			m_numIdleMinutes.ValueChanged+=new EventHandler(m_numIdleMinutes_ValueChanged);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhenIdleCtrl));
			this.m_grpIdle = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_lblWhen = new System.Windows.Forms.Label();
			this.m_numIdleMinutes = new Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls.NumericUpDownCustom();
			this.m_grpIdle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numIdleMinutes)).BeginInit();
			this.SuspendLayout();
			// 
			// m_grpIdle
			// 
			this.m_grpIdle.Controls.Add(this.m_numIdleMinutes);
			this.m_grpIdle.Controls.Add(this.label1);
			this.m_grpIdle.Controls.Add(this.m_lblWhen);
			resources.ApplyResources(this.m_grpIdle, "m_grpIdle");
			this.m_grpIdle.Name = "m_grpIdle";
			this.m_grpIdle.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_lblWhen
			// 
			resources.ApplyResources(this.m_lblWhen, "m_lblWhen");
			this.m_lblWhen.Name = "m_lblWhen";
			// 
			// m_numIdleMinutes
			// 
			resources.ApplyResources(this.m_numIdleMinutes, "m_numIdleMinutes");
			this.m_numIdleMinutes.Maximum = new System.Decimal(new int[] {
																			 999,
																			 0,
																			 0,
																			 0});
			this.m_numIdleMinutes.Minimum = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.m_numIdleMinutes.Name = "m_numIdleMinutes";
			this.m_numIdleMinutes.Value = new System.Decimal(new int[] {
																		   10,
																		   0,
																		   0,
																		   0});
			// 
			// WhenIdleCtrl
			// 
			this.Controls.Add(this.m_grpIdle);
			this.Name = "WhenIdleCtrl";
			resources.ApplyResources(this, "$this");
			this.m_grpIdle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_numIdleMinutes)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void m_numIdleMinutes_ValueChanged(object sender, EventArgs e)
		{
			//for notifing the parent control...
			if ((ValueChanged!=null) & (m_IsInit==false))
				ValueChanged(this,e);
		}

		#endregion
	}

    public class DateTimePickerEx : DateTimePicker
    {
        private FullCtrlDisabler m_ctrlDisabler;

        public DateTimePickerEx()
        {
            m_ctrlDisabler = new FullCtrlDisabler(this);
        }
    }
}
