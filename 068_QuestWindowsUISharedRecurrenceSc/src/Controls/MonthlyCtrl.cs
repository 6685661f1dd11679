/*
 * Edits a monthly recurrence. The pattern is either a fixed day of the month (1 to 31) or a
 * week-number-and-weekday pair, plus a set of months picked in a separate modal dialog. Schedule
 * packs the radio option, both combo texts, the day spinner and the dialog's months into a Monthly
 * value, and unpacks one back into the widgets. Every input change funnels through AnyValueChanged
 * into ValueChanged, except while the Schedule setter runs, when m_IsInit mutes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Windows.DORMEVAN.RecSchedEditor;


namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Represents a schedule info control that manages a Monthly scheduling pattern.
	/// </summary>
	public class MonthlyCtrl : System.Windows.Forms.UserControl, IScheduleCtrl
	{
		/// <summary>
		/// Created once in the constructor and reused for every Select click, so the chosen months
		/// persist between openings; Schedule and Banner read from it.
		/// </summary>
		private MonthsSelectionForm m_MonthsSelectionDialog;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.GroupBox m_grpMonthly;
		private System.Windows.Forms.RadioButton m_optDay;
		private System.Windows.Forms.Label m_lblMonths1;
		private System.Windows.Forms.Label m_lblMonths2;
		private System.Windows.Forms.Button m_btnSelect;
		private System.Windows.Forms.RadioButton m_optThe;
		private System.Windows.Forms.ComboBox m_cmbWeekNumber;
		private System.Windows.Forms.ComboBox m_cmbDay;
		private System.DateTime m_StartTime;
		private Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls.NumericUpDownCustom m_numUDDays;
		/// <summary>
		/// True only inside the Schedule setter; AnyValueChanged checks it so that loading a
		/// schedule raises no ValueChanged.
		/// </summary>
		bool m_IsInit;

		private EventHandler valueChanged;

		/// <summary>
		/// Fired when any value is changed.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add
			{
				// Lock-free add. If another thread replaced valueChanged between the read and
				// CompareExchange, the loop retries with the newer delegate, so no subscription is
				// lost.
				EventHandler expected;
				EventHandler current = this.valueChanged;
				do
				{
					expected = current;
					EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.valueChanged, combined, expected);
				}
				while (current != expected);
			}
			remove
			{
				EventHandler expected;
				EventHandler current = this.valueChanged;
				do
				{
					expected = current;
					EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.valueChanged, remaining, expected);
				}
				while (current != expected);
			}
		}
		/// <summary>
		/// Creates and instance of the class MonthlyCtrl.
		/// </summary>
		public MonthlyCtrl()
		{
			InitializeComponent();
			m_MonthsSelectionDialog = new MonthsSelectionForm();
			// The initial selections are made before the handlers below are attached, so they fire
			// no ValueChanged.
			m_cmbWeekNumber.SelectedIndex = 0;
			m_cmbDay.SelectedIndex = 0;
			m_cmbDay.SelectedIndexChanged += new EventHandler(AnyValueChanged);
			m_cmbWeekNumber.SelectedIndexChanged += new EventHandler(AnyValueChanged);
			// m_optThe is not subscribed; both options sit in the same group box, so checking
			// either one changes m_optDay and raises this event.
			m_optDay.CheckedChanged += new EventHandler(AnyValueChanged);
			m_MonthsSelectionDialog.ValueChanged += new EventHandler(AnyValueChanged);
			m_numUDDays.ValueChanged += new EventHandler(AnyValueChanged);

			m_optDay.CheckedChanged +=new EventHandler(m_optDay_CheckedChanged);
			m_btnSelect.Click +=new EventHandler(m_btnSelect_Click);
		}

		/// <summary>
		/// Sets the group box name
		/// </summary>
		public string GroupBoxName
		{
			set
			{
				// For example, "Task" gives the caption "Task Monthly".
				m_grpMonthly.Text = value + " Monthly";
			}
		}

		/// <summary>
		/// Gets and sets the periodic pattern. Should be the Monthly struct instance
		/// </summary>
		public System.ValueType Schedule
		{
			get
			{
				Monthly mothly = new Monthly();
				mothly.IsDate = m_optDay.Checked;
				// Enum.Parse ignores case but needs the combo text to be a member name, so the
				// item strings must match DayOfWeek and WeekNumber names or this throws.
				mothly.WeekDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), m_cmbDay.Text, true);
				mothly.weekNumber = (WeekNumber)Enum.Parse(typeof(WeekNumber), m_cmbWeekNumber.Text, true);
				mothly.Months = m_MonthsSelectionDialog.SelectedMonths;
				mothly.DayNumber = (int)m_numUDDays.Value; 
				return mothly;
			}
			set
			{
				m_IsInit = true;
				Monthly mothly = (Monthly)value;
				m_optDay.Checked = mothly.IsDate;
				m_optThe.Checked = !m_optDay.Checked;
				// With a DropDownList, assigning Text selects the item whose text matches.
				m_cmbDay.Text = mothly.WeekDay.ToString();
				m_cmbWeekNumber.Text = mothly.weekNumber.ToString();
				m_numUDDays.Value = (decimal)mothly.DayNumber;
				m_MonthsSelectionDialog.SelectedMonths = mothly.Months;
				m_IsInit = false;
			}
		}

		/// <summary>
		/// This property should contain Monthly struct in which DayNumber and Months properties are valid.
		/// </summary>
		public System.DateTime StartTime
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

		/// <summary>
		/// Gets a string that describes the periodic pattern
		/// </summary>
		public string Banner 
		{
			get 
			{
				System.Text.StringBuilder description = new System.Text.StringBuilder();
				description.Append(" on ");
				if(m_optDay.Checked)
				{
					// Example: with the day option on and 15 in the spinner, this gives " on day
					// 15 of " followed by the dialog's banner.
					description.Append("day " + m_numUDDays.Value.ToString());
				}
				else
				{
					description.Append("the " + m_cmbWeekNumber.Text + ' ');
					// Copies only the first three characters of the weekday text, so the day name
					// must be at least three characters long.
					description.Insert(description.Length, m_cmbDay.Text.ToCharArray(), 0, 3);
				}
				description.Append(" of " + m_MonthsSelectionDialog.Banner);

				return description.ToString();
			}
		}


		/// <summary>
		/// Returns a error string of the Months selecction form.
		/// </summary>
		public string SetMonthsSelectionErrorString
		{
			set { m_MonthsSelectionDialog.SetMonthsSelectionErrorString = value; }
		}

		/// <summary>
		/// Closes control
		/// </summary>
		public new void Dispose()
		{
			// Hides Component.Dispose. It disposes the child controls first, then the dialog, then
			// calls the base, which runs Dispose(bool).
			m_grpMonthly.Dispose();
			m_optDay.Dispose();
			m_optThe.Dispose();
			m_numUDDays.Dispose();
			m_lblMonths1.Dispose();
			m_cmbWeekNumber.Dispose();
			m_cmbDay.Dispose();
			m_lblMonths2.Dispose();
			m_btnSelect.Dispose();

			m_MonthsSelectionDialog.Dispose();
			
			base.Dispose();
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
				// Owned by the task form once shown (see RecurrenceScheduler.Dispose).
				m_MonthsSelectionDialog.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthlyCtrl));
			this.m_grpMonthly = new System.Windows.Forms.GroupBox();
			this.m_numUDDays = new Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls.NumericUpDownCustom();
			this.m_btnSelect = new System.Windows.Forms.Button();
			this.m_cmbDay = new System.Windows.Forms.ComboBox();
			this.m_lblMonths2 = new System.Windows.Forms.Label();
			this.m_cmbWeekNumber = new System.Windows.Forms.ComboBox();
			this.m_lblMonths1 = new System.Windows.Forms.Label();
			this.m_optDay = new System.Windows.Forms.RadioButton();
			this.m_optThe = new System.Windows.Forms.RadioButton();
			this.m_grpMonthly.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numUDDays)).BeginInit();
			this.SuspendLayout();
			// 
			// m_grpMonthly
			// 
			this.m_grpMonthly.Controls.Add(this.m_numUDDays);
			this.m_grpMonthly.Controls.Add(this.m_btnSelect);
			this.m_grpMonthly.Controls.Add(this.m_cmbDay);
			this.m_grpMonthly.Controls.Add(this.m_lblMonths2);
			this.m_grpMonthly.Controls.Add(this.m_cmbWeekNumber);
			this.m_grpMonthly.Controls.Add(this.m_lblMonths1);
			this.m_grpMonthly.Controls.Add(this.m_optDay);
			this.m_grpMonthly.Controls.Add(this.m_optThe);
			resources.ApplyResources(this.m_grpMonthly, "m_grpMonthly");
			this.m_grpMonthly.Name = "m_grpMonthly";
			this.m_grpMonthly.TabStop = false;
			// 
			// m_numUDDays
			// 
			resources.ApplyResources(this.m_numUDDays, "m_numUDDays");
			this.m_numUDDays.Maximum = new System.Decimal(new int[] {
																		31,
																		0,
																		0,
																		0});
			this.m_numUDDays.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.m_numUDDays.Name = "m_numUDDays";
			this.m_numUDDays.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			// 
			// m_btnSelect
			// 
			resources.ApplyResources(this.m_btnSelect, "m_btnSelect");
			this.m_btnSelect.Name = "m_btnSelect";
			// 
			// m_cmbDay
			// 
			this.m_cmbDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_cmbDay, "m_cmbDay");
			this.m_cmbDay.Items.AddRange(new object[] {
														  resources.GetString("m_cmbDay.Items"),
														  resources.GetString("m_cmbDay.Items1"),
														  resources.GetString("m_cmbDay.Items2"),
														  resources.GetString("m_cmbDay.Items3"),
														  resources.GetString("m_cmbDay.Items4"),
														  resources.GetString("m_cmbDay.Items5"),
														  resources.GetString("m_cmbDay.Items6")});
			this.m_cmbDay.Name = "m_cmbDay";
			// 
			// m_lblMonths2
			// 
			resources.ApplyResources(this.m_lblMonths2, "m_lblMonths2");
			this.m_lblMonths2.Name = "m_lblMonths2";
			// 
			// m_cmbWeekNumber
			// 
			this.m_cmbWeekNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_cmbWeekNumber, "m_cmbWeekNumber");
			this.m_cmbWeekNumber.Items.AddRange(new object[] {
																 resources.GetString("m_cmbWeekNumber.Items"),
																 resources.GetString("m_cmbWeekNumber.Items1"),
																 resources.GetString("m_cmbWeekNumber.Items2"),
																 resources.GetString("m_cmbWeekNumber.Items3"),
																 resources.GetString("m_cmbWeekNumber.Items4")});
			this.m_cmbWeekNumber.Name = "m_cmbWeekNumber";
			// 
			// m_lblMonths1
			// 
			resources.ApplyResources(this.m_lblMonths1, "m_lblMonths1");
			this.m_lblMonths1.Name = "m_lblMonths1";
			// 
			// m_optDay
			// 
			this.m_optDay.Checked = true;
			resources.ApplyResources(this.m_optDay, "m_optDay");
			this.m_optDay.Name = "m_optDay";
			this.m_optDay.TabStop = true;
			// 
			// m_optThe
			// 
			resources.ApplyResources(this.m_optThe, "m_optThe");
			this.m_optThe.Name = "m_optThe";
			// 
			// MonthlyCtrl
			// 
			this.Controls.Add(this.m_grpMonthly);
			this.Name = "MonthlyCtrl";
			resources.ApplyResources(this, "$this");
			this.m_grpMonthly.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_numUDDays)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_optDay_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each change of the day option inverts the enabled state of the spinner and both
			// combos, switching which inputs are active.
			m_numUDDays.Enabled = !m_numUDDays.Enabled;
			m_cmbWeekNumber.Enabled = !m_cmbWeekNumber.Enabled;
			m_cmbDay.Enabled = !m_cmbDay.Enabled;
		}
		private void m_btnSelect_Click(object sender, System.EventArgs e)
		{
			// Modal, and owned by the form that hosts this control; the dialog's ValueChanged was
			// wired to AnyValueChanged in the constructor.
			m_MonthsSelectionDialog.ShowDialog(this.FindForm());
		}

		private void AnyValueChanged(object sender, EventArgs e)
		{
			// The sender is replaced by this control, so subscribers see the MonthlyCtrl rather
			// than the inner widget.
			if(valueChanged != null && !m_IsInit)
				valueChanged(this, e);
		}
	}
}
