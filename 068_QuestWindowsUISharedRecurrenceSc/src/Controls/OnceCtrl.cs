/*
 * User control that edits a one-time schedule through one date picker. The Schedule getter wraps
 * the picker value in a new Once, and the setter raises m_IsInit around its picker write. That
 * keeps the picker's change handler from forwarding ValueChanged for writes made through Schedule.
 * StartTime is only stored.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Quest.Windows.UI.Shared.RecurrenceScheduler;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls			
{
	public class OnceCtrl : System.Windows.Forms.UserControl, IScheduleCtrl
	{
		private System.Windows.Forms.GroupBox m_grpOnce;
		private System.Windows.Forms.Label	  m_lblRun;

		private System.Windows.Forms.DateTimePicker m_dtpRunOn;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OnceCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_dtpRunOn.ValueChanged += new System.EventHandler(m_dtpRunOn_ValueChanged);
			m_dtpRunOn.Format = DateTimePickerFormat.Custom;
			// Shows only the date, in the current culture's long form; the time of day stays in
			// Value but is hidden.
			m_dtpRunOn.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
		}

		#region Properties

		private System.DateTime		m_StartTime;
		
		private bool m_IsInit = false;

		#endregion

		#region Events

		public event System.EventHandler ValueChanged;

		#endregion

		#region Implementation of IScheduleCtrl

		public	string				GroupBoxName
		{
			set
			{
				m_grpOnce.Text = value+" Once";
			}
		}

		public ValueType Schedule
		{
			get
			{
				return new Once(m_dtpRunOn.Value);
			}
			set
			{
				m_IsInit = true;
				// Throws InvalidCastException unless value is a boxed Once; a date outside the
				// picker's 2004 to 9990 range is rejected by the picker.
				m_dtpRunOn.Value = ((Once)value).Date;
				m_IsInit = false;
			}
		}

		public	System.DateTime		StartTime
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
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// Uses the culture's short date pattern, so the banner text is shorter than the
				// long date the picker displays.
				sb.Append(" on "+m_dtpRunOn.Value.Date.ToString("d"));
				return sb.ToString();
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
            m_grpOnce.Dispose();
            m_dtpRunOn.Dispose();
            m_lblRun.Dispose();
            base.Dispose();
		}

		#endregion

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnceCtrl));
			this.m_grpOnce = new System.Windows.Forms.GroupBox();
			this.m_dtpRunOn = new System.Windows.Forms.DateTimePicker();
			this.m_lblRun = new System.Windows.Forms.Label();
			this.m_grpOnce.SuspendLayout();
			this.SuspendLayout();
			this.m_grpOnce.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.m_dtpRunOn,
                                                                                       this.m_lblRun});
			resources.ApplyResources(this.m_grpOnce, "m_grpOnce");
			this.m_grpOnce.Name = "m_grpOnce";
			this.m_grpOnce.TabStop = false;
			resources.ApplyResources(this.m_dtpRunOn, "m_dtpRunOn");
			this.m_dtpRunOn.MaxDate = new System.DateTime(9990, 12, 31, 0, 0, 0, 0);
			this.m_dtpRunOn.MinDate = new System.DateTime(2004, 1, 1, 0, 0, 0, 0);
			this.m_dtpRunOn.Name = "m_dtpRunOn";
			resources.ApplyResources(this.m_lblRun, "m_lblRun");
			this.m_lblRun.Name = "m_lblRun";
			// 
			// OnceCtrl
			// 
			this.Controls.Add(this.m_grpOnce);
			this.Name = "OnceCtrl";
			resources.ApplyResources(this, "$this");
			this.m_grpOnce.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void m_dtpRunOn_ValueChanged(object sender, System.EventArgs e)
		{
			if(ValueChanged != null && m_IsInit == false)	ValueChanged(this,e);
		}

	}
}
