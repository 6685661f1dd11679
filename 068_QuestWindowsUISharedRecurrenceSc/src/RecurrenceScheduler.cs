/*
 * A Windows Forms user control that edits one or several task schedules. A type list swaps one
 * editor control into a panel, a time picker supplies the start time, and a dialog holds the
 * advanced settings. Edits in the editors, the picker and the dialog flow into CtrlValueChanged,
 * which rebuilds a SchedulerTime and stores it in m_schedules, while cmbMultiple shows one
 * numbered banner per entry at the same index. The Schedules property loads and returns these
 * entries. The m_IsLocking flag suppresses the list handler and edit callbacks while the code
 * changes selections itself, and m_IsInit keeps picker changes from feeding back during loading.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Quest.Windows.UI.Shared.RecurrenceScheduler;
using Quest.Windows.UI.Shared.RecurrenceScheduler.Controls;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	[ComVisible(false)]
	public class RecurrenceScheduler : System.Windows.Forms.UserControl
	{
		#region Constants
		/// <summary>
		/// Placeholder list entry shown once every schedule has been deleted; btnNew_Click and
		/// btnDelete_Click detect the empty state by comparing the first list item with it.
		/// </summary>
		private const string notSched = "<Task not scheduled>";
		#endregion

		#region Default Settings
		/// <summary>
		/// Default values for each schedule kind, filled once by the static constructor; their
		/// members are assigned without construction, so these are value types and each Default
		/// property hands out a copy.
		/// </summary>
		private static Once sDefOnceSettings;
		private static Monthly sDefMonthlySettings;
		private static Daily sDefDailySettings;
		private static Weekly sDefWeeklySettings;
		/// <summary>
		/// Set to DateTime.Now when the type is initialized, so every later default entry starts at
		/// that same moment rather than at the current time.
		/// </summary>
		private static DateTime sDefStartTime;
		private static AdvancedSettings sDefAdvancedSettings;
		#endregion

		#region Control members 

		#region Labels
		private System.Windows.Forms.Label lblLine1;
		private System.Windows.Forms.PictureBox picImage;
		private System.Windows.Forms.Label lblResult;
		#endregion

		#region Panels
		private System.Windows.Forms.Panel pnlMultiple;
		#endregion

		#region Controls
		private System.Windows.Forms.Label lblTask;
		//Holds the name of the scheduled task
		private string m_taskName;

		private System.Windows.Forms.Label lblStartTime;
		private System.Windows.Forms.Button btnAdvanced;
		private System.Windows.Forms.ComboBox cmbTask;
		private System.Windows.Forms.CheckBox chkMultiple;
		private DateTimePickerEx dtpStartTime;
		private System.Windows.Forms.Panel pnlControl;
		#endregion

		private ComboBox cmbMultiple;
		#region Buttons
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnDelete;
		#endregion

		private System.ComponentModel.Container components = null;

		#region Schedules

		/// <summary>
		/// Entries are index-aligned with cmbMultiple.Items: entry i belongs to list item i, so
		/// every add, remove and insert touches both lists.
		/// </summary>
		private ArrayList m_schedules;
		private DailyCtrl m_DailyCtrl;
		private WeeklyCtrl m_WeeklyCtrl;
		private MonthlyCtrl m_MonthlyCtrl;
		private OnceCtrl m_OnceCtrl;
		private AtSystemStartup m_StartupCtrl;
		private AtLogonCtrl m_LogonCtrl;
		private WhenIdleCtrl m_WhenIdle;
		private BtnAdvancedDialog m_dlgAdvanced;
		/// <summary>
		/// Advanced settings used whenever a SchedulerTime is built from the editors; kept in step
		/// with m_dlgAdvanced.Settings.
		/// </summary>
		private AdvancedSettings m_SetAdvanced;
		
		/// <summary>
		/// It works as a one-shot: cmbMultiple_SelectedIndexChanged clears it when it swallows an
		/// event, and cmbTask_SelectedIndexChanged clears it on every run, so it must be set right
		/// before each programmatic change.
		/// </summary>
		private bool m_IsLocking; // a flag, which blocks call-back functions, during changes in cmbMultiple
		private bool m_IsAdvanced;
		/// <summary>
		/// Holds the visibility set through IsMultiplyVisible, not whether multi mode is on; that
		/// comes from chkMultiple.Checked.
		/// </summary>
		private bool m_IsMultiply;
		/// <summary>
		/// True only while the Schedules setter runs, making dtpStartTime_ValueChanged return at
		/// once.
		/// </summary>
		private bool m_IsInit;
		#endregion

		#endregion

		#region Construction


		/// <summary>
		/// The class constructor.
		/// </summary>
		static RecurrenceScheduler()
		{
			// One chained assignment gives the once date, the default start time and both advanced
			// dates the same instant.
			sDefOnceSettings.Date = sDefStartTime = sDefAdvancedSettings.StartDate = sDefAdvancedSettings.EndDate = DateTime.Now;
			sDefAdvancedSettings.Duration = 10;
			sDefAdvancedSettings.StopIfStillRunning = false;
			sDefAdvancedSettings.RepeatTimeIsMinutes = true;
			sDefAdvancedSettings.RepeatTime = 1;
			sDefAdvancedSettings.IsRepeatTask = false;
			sDefAdvancedSettings.IsEndDate = false;

			sDefDailySettings.Every = 1;
			// The weekly default runs on Monday of every week.
			sDefWeeklySettings.Days = new DayOfWeek[]{DayOfWeek.Monday};
			sDefWeeklySettings.NumberOfWeek = 1;

			// The monthly default is day 1 of every month, with all twelve months listed.
			sDefMonthlySettings.IsDate = true;
			sDefMonthlySettings.weekNumber = WeekNumber.First;
			sDefMonthlySettings.DayNumber = 1;
			sDefMonthlySettings.WeekDay = DayOfWeek.Monday;
			sDefMonthlySettings.Months = new Months[]{Months.January,
														  Months.February,
														  Months.March,
														  Months.April,
														  Months.May,
														  Months.June,
														  Months.July,
														  Months.August,
														  Months.September,
														  Months.October,
														  Months.November,
														  Months.December};
		}

		/// <summary>
		/// Builds all seven editors, but only the daily one enters pnlControl here; the others are
		/// added by cmbTask_SelectedIndexChanged when their index is chosen.
		/// </summary>
		public RecurrenceScheduler()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Init the ctrl
			m_dlgAdvanced = new BtnAdvancedDialog();

			m_DailyCtrl = new DailyCtrl();
			m_DailyCtrl.Dock = DockStyle.Fill;

			m_WeeklyCtrl = new WeeklyCtrl();
			m_WeeklyCtrl.Dock = DockStyle.Fill;

			m_MonthlyCtrl = new MonthlyCtrl();
			m_MonthlyCtrl.Dock = DockStyle.Fill;

			m_OnceCtrl = new OnceCtrl();
			m_OnceCtrl.Dock = DockStyle.Fill;

			m_StartupCtrl = new AtSystemStartup();
			m_StartupCtrl.Dock = DockStyle.Fill;

			m_LogonCtrl = new AtLogonCtrl();
			m_LogonCtrl.Dock = DockStyle.Fill;

			m_schedules = new ArrayList();
			
			m_WhenIdle = new WhenIdleCtrl();
			m_WhenIdle.Dock = DockStyle.Fill;
			

			// The editors start from copies of the static defaults.
			m_DailyCtrl.Schedule = DefaultDailySettings;
			m_WeeklyCtrl.Schedule = DefaultWeeklySettings;
			m_MonthlyCtrl.Schedule = DefaultMonthlySettings;
			m_OnceCtrl.Schedule = DefaultOnceSettings;

			dtpStartTime.Value = DefaultStartTime;
			m_SetAdvanced = DefaultsAdvancedSettings;
			m_dlgAdvanced.Settings = DefaultsAdvancedSettings;

			// Hook-up event handlers
			this.m_DailyCtrl.ValueChanged += new EventHandler(this.CtrlValueChanged);
			this.m_MonthlyCtrl.ValueChanged += new EventHandler(this.CtrlValueChanged);
			this.m_OnceCtrl.ValueChanged += new EventHandler(this.CtrlValueChanged);
			this.m_WeeklyCtrl.ValueChanged += new EventHandler(this.CtrlValueChanged);
			this.m_WhenIdle.ValueChanged += new EventHandler(this.CtrlValueChanged);
			this.m_dlgAdvanced.ValueChanged += new System.EventHandler(this.CtrlValueChanged);
			this.dtpStartTime.ValueChanged += new System.EventHandler(this.dtpStartTime_ValueChanged);

			this.IsAdvanced = false;
			this.IsMultiply = false;
			this.IsMultiplyVisible = false;
			// The direct call hides pnlMultiple; cmbMultiple is still empty, so the result label
			// is left alone.
			this.chkMultiple_CheckedChanged(new object(), new System.EventArgs());

			// Add control into panel
			this.pnlControl.Controls.Add(m_DailyCtrl);

			// Selecting index 0 runs cmbTask_SelectedIndexChanged, which clears the panel, adds
			// the daily editor again and sets the banner.
			this.cmbTask.SelectedIndex = 0;
			this.pnlControl.Controls[0].Visible = true;
			// The group box name reaches only the editor in the panel at this moment.
			this.TaskName = "Schedule Task";
			this.cmbMultiple.SelectedIndexChanged += new System.EventHandler(cmbMultiple_SelectedIndexChanged);

			// Drops seconds from the culture's long time pattern: "HH:mm:ss" becomes "HH:mm", and
			// "h:mm:ss tt" becomes "h:mms tt" and then "h:mm tt". This replaces the "HH:mm" format
			// set in InitializeComponent.
			dtpStartTime.Format = DateTimePickerFormat.Custom;
			string customFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			customFormat = customFormat.Replace(":s", String.Empty);
			customFormat = customFormat.Replace("s", String.Empty);
			dtpStartTime.CustomFormat = customFormat;
		}

		#endregion

		#region Properties 
		/// <summary>
		/// Reads and writes the checkbox, so setting it raises chkMultiple_CheckedChanged.
		/// </summary>
		public bool IsMultiply
		{
			get
			{
				return chkMultiple.Checked;
			}
			set
			{
				chkMultiple.Checked = value;
			}
		}

		/// <summary>
		/// Shows or hides the checkbox; the getter returns the stored flag rather than
		/// chkMultiple.Visible.
		/// </summary>
		public bool IsMultiplyVisible
		{
			get
			{
				return m_IsMultiply;
			}
			set
			{
				chkMultiple.Visible = value;
				m_IsMultiply = value;
			}
		}

		// Visible state of advanced button
		public bool IsAdvanced
		{
			get
			{
				return m_IsAdvanced;
			}
			set
			{
				btnAdvanced.Visible = value;
				m_IsAdvanced = value;
			}
		}

		// State of Valid Schedule result
		public bool IsValid
		{
			// Only weekly schedules are checked: with no weekday ticked the result is false and a
			// warning titled with the host form's text is shown, so the control must sit on a form
			// then; every other type passes.
			get
			{
				bool bRetVal = true;
				ValueType val = ((IScheduleCtrl)pnlControl.Controls[0]).Schedule;

				if (val.GetType().Name == "Weekly")
				{
					SchedulerTime time = new SchedulerTime(dtpStartTime.Value, ((IScheduleCtrl)pnlControl.Controls[0]).Schedule, m_SetAdvanced);
					if (((Weekly)time.TimePeriod).Days.Length < 1)
					{
						MessageBox.Show("Invalid weekly task. Ensure one or more days are checked.", this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						bRetVal = false;
					}
				}
				return bRetVal;
			}
		}

		public string TaskName
		{
			get
			{
				return m_taskName;
			}
			set
			{
				m_taskName = value;
				// The leading ampersand makes the next character the label's access key.
				lblTask.Text = "&" + m_taskName + ":";
				foreach (Control ctrl in pnlControl.Controls)
				{
					((IScheduleCtrl)ctrl).GroupBoxName = this.m_taskName;
				}
			}
		}

		/// <summary>
		/// In single mode the result is built fresh from the visible editor, the picker and
		/// m_SetAdvanced rather than read from m_schedules; in multi mode it holds the entries of
		/// m_schedules in list order.
		/// </summary>
		public ICollection Schedules
		{
			get
			{
				ICollection retVal;
				if (this.IsMultiply == false)
				{
					retVal = new object[1];
					((object[])retVal)[0] = new SchedulerTime(this.dtpStartTime.Value, ((IScheduleCtrl)pnlControl.Controls[0]).Schedule, m_SetAdvanced);
				}
				else
				{
					retVal = new object[m_schedules.Count];
					for (int nIndex = 0; nIndex < this.m_schedules.Count; ++nIndex)
					{
						((object[])retVal)[nIndex] = m_schedules[nIndex];
					}
				}
				return retVal;
			}
			set
			{
				// m_IsInit blocks picker feedback and m_IsLocking blocks the list handler while
				// the list is rebuilt.
				m_IsInit = true;
				this.m_schedules.Clear();
				this.m_IsLocking = true;
				this.cmbMultiple.Items.Clear();

				string ctrlNumber = string.Empty;
				if (value.Count > 1)
				{
					// With more than one entry the checkbox is disabled, so the control stays in
					// multi mode.
					this.chkMultiple.Enabled = false;
				}
				// if empty collection
				if (value.Count == 0)
				{
					ArrayList newValue = new ArrayList();
					SchedulerTime newSchedTime = new SchedulerTime();
					newSchedTime.StartTime = DateTime.Now;
					newSchedTime.TimePeriod = new Daily(1);
					AdvancedSettings newAdvanced = new AdvancedSettings();
					newAdvanced.StartDate = DateTime.Now;
					newAdvanced.EndDate = DateTime.Now;
					newAdvanced.Duration = 1;
					newSchedTime.Advanced = newAdvanced;
					newValue.Add(newSchedTime);
					value = newValue;
				}

				foreach (SchedulerTime schedTime in value)
				{
					m_IsLocking = true;
					// The 5 is overwritten on the next line.
					int cmbSelectItem = 5;
					cmbSelectItem = GetCtrlNumber(schedTime.TimePeriod);
					

					// Selecting the type swaps the matching editor into the panel before the
					// schedule is written to it; that handler also clears m_IsLocking.
					this.cmbTask.SelectedIndex = cmbSelectItem;
					((IScheduleCtrl)pnlControl.Controls[0]).Schedule = schedTime.TimePeriod;
					((IScheduleCtrl)pnlControl.Controls[0]).StartTime = this.dtpStartTime.Value = schedTime.StartTime;
					this.m_dlgAdvanced.Settings = this.m_SetAdvanced = schedTime.Advanced;
					// Keeps the day of the advanced start date with the picker's hour and minute:
					// a start date on the 5th with the picker at 14:30:45 gives the 5th at
					// 14:30:00.
					this.dtpStartTime.Value = new DateTime(this.m_SetAdvanced.StartDate.Year, this.m_SetAdvanced.StartDate.Month, this.m_SetAdvanced.StartDate.Day, this.dtpStartTime.Value.Hour, this.dtpStartTime.Value.Minute, 0);
					
					// AddItem appends the list item and the entry together and selects the new
					// item.
					this.AddItem();
					// In single mode only the first schedule is loaded.
					if (this.IsMultiply == false)
						break;

					// Puts back the text saved for the previous item after its own pass, so that
					// item keeps its banner even if the list text was rewritten while this
					// schedule loaded; on the first pass the index is 0 and nothing is restored.
					if (0 < this.cmbMultiple.SelectedIndex)
					{
						int sel = this.cmbMultiple.SelectedIndex - 1;
						cmbMultiple.Items.RemoveAt(sel);
						cmbMultiple.Items.Insert(sel, ctrlNumber);
					}
					ctrlNumber = (string)cmbMultiple.Items[cmbMultiple.SelectedIndex];
				}
				this.m_IsLocking = false;
				// After the loop the editors show the last entry; these lines reload the first
				// one.
				this.m_SetAdvanced = this.m_dlgAdvanced.Settings = ((SchedulerTime)this.m_schedules[0]).Advanced;

				this.m_IsLocking = true;
				cmbTask.SelectedIndex = GetCtrlNumber(((SchedulerTime)this.m_schedules[0]).TimePeriod);
				this.m_IsLocking = false;

				this.dtpStartTime.Value = ((SchedulerTime)this.m_schedules[0]).StartTime;

				// With the lock off, selecting item 0 lets cmbMultiple_SelectedIndexChanged load
				// entry 0 into the editors when the selection actually changes.
				this.cmbMultiple.SelectedIndex = 0;

				this.m_IsInit = false;
				// With m_IsInit cleared, a final pass refreshes the banner and the stored entry.
				this.CtrlValueChanged(this, new System.EventArgs());
			}
		}

		public string SelectedScheduleDescription
		{
			get
			{
				return lblResult.Text;
			}
		}

		#endregion

		#region Clean up
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
				// The Advanced dialog is owned by the task form once shown: left to its finalizer,
				// Mono's Form.Dispose(false) detaches it from that (disposed) owner and throws there.
				m_dlgAdvanced.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		
		/// <summary>
		/// Layout and texts come from the resources; the seven cmbTask items must keep the index
		/// order that cmbTask_SelectedIndexChanged and GetCtrlNumber rely on.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecurrenceScheduler));
			this.picImage = new System.Windows.Forms.PictureBox();
			this.lblResult = new System.Windows.Forms.Label();
			this.lblLine1 = new System.Windows.Forms.Label();
			this.lblTask = new System.Windows.Forms.Label();
			this.lblStartTime = new System.Windows.Forms.Label();
			this.btnAdvanced = new System.Windows.Forms.Button();
			this.cmbTask = new System.Windows.Forms.ComboBox();
			this.chkMultiple = new System.Windows.Forms.CheckBox();
			this.dtpStartTime = new DateTimePickerEx();
			this.pnlControl = new System.Windows.Forms.Panel();
			this.cmbMultiple = new System.Windows.Forms.ComboBox();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.pnlMultiple = new System.Windows.Forms.Panel();
			this.pnlMultiple.SuspendLayout();
			this.SuspendLayout();
			// 
			// picImage
			// 
			this.picImage.AccessibleDescription = resources.GetString("picImage.AccessibleDescription");
			this.picImage.AccessibleName = resources.GetString("picImage.AccessibleName");
			this.picImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("picImage.Anchor")));
			this.picImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picImage.BackgroundImage")));
			this.picImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("picImage.Dock")));
			this.picImage.Enabled = ((bool)(resources.GetObject("picImage.Enabled")));
			this.picImage.Font = ((System.Drawing.Font)(resources.GetObject("picImage.Font")));
			this.picImage.Image = ((System.Drawing.Image)(resources.GetObject("picImage.Image")));
			this.picImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("picImage.ImeMode")));
			this.picImage.Location = ((System.Drawing.Point)(resources.GetObject("picImage.Location")));
			this.picImage.Name = "picImage";
			this.picImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picImage.RightToLeft")));
			this.picImage.Size = ((System.Drawing.Size)(resources.GetObject("picImage.Size")));
			this.picImage.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picImage.SizeMode")));
			this.picImage.TabIndex = ((int)(resources.GetObject("picImage.TabIndex")));
			this.picImage.TabStop = false;
			this.picImage.Text = resources.GetString("picImage.Text");
			this.picImage.Visible = ((bool)(resources.GetObject("picImage.Visible")));
			// 
			// lblResult
			// 
			this.lblResult.AccessibleDescription = resources.GetString("lblResult.AccessibleDescription");
			this.lblResult.AccessibleName = resources.GetString("lblResult.AccessibleName");
			this.lblResult.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblResult.Anchor")));
			this.lblResult.AutoSize = ((bool)(resources.GetObject("lblResult.AutoSize")));
			this.lblResult.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblResult.Dock")));
			this.lblResult.Enabled = ((bool)(resources.GetObject("lblResult.Enabled")));
			this.lblResult.Font = ((System.Drawing.Font)(resources.GetObject("lblResult.Font")));
			this.lblResult.Image = ((System.Drawing.Image)(resources.GetObject("lblResult.Image")));
			this.lblResult.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblResult.ImageAlign")));
			this.lblResult.ImageIndex = ((int)(resources.GetObject("lblResult.ImageIndex")));
			this.lblResult.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblResult.ImeMode")));
			this.lblResult.Location = ((System.Drawing.Point)(resources.GetObject("lblResult.Location")));
			this.lblResult.Name = "lblResult";
			this.lblResult.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblResult.RightToLeft")));
			this.lblResult.Size = ((System.Drawing.Size)(resources.GetObject("lblResult.Size")));
			this.lblResult.TabIndex = ((int)(resources.GetObject("lblResult.TabIndex")));
			this.lblResult.Text = resources.GetString("lblResult.Text");
			this.lblResult.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblResult.TextAlign")));
			this.lblResult.Visible = ((bool)(resources.GetObject("lblResult.Visible")));
			// 
			// lblLine1
			// 
			this.lblLine1.AccessibleDescription = resources.GetString("lblLine1.AccessibleDescription");
			this.lblLine1.AccessibleName = resources.GetString("lblLine1.AccessibleName");
			this.lblLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLine1.Anchor")));
			this.lblLine1.AutoSize = ((bool)(resources.GetObject("lblLine1.AutoSize")));
			this.lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLine1.Dock")));
			this.lblLine1.Enabled = ((bool)(resources.GetObject("lblLine1.Enabled")));
			this.lblLine1.Font = ((System.Drawing.Font)(resources.GetObject("lblLine1.Font")));
			this.lblLine1.Image = ((System.Drawing.Image)(resources.GetObject("lblLine1.Image")));
			this.lblLine1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLine1.ImageAlign")));
			this.lblLine1.ImageIndex = ((int)(resources.GetObject("lblLine1.ImageIndex")));
			this.lblLine1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLine1.ImeMode")));
			this.lblLine1.Location = ((System.Drawing.Point)(resources.GetObject("lblLine1.Location")));
			this.lblLine1.Name = "lblLine1";
			this.lblLine1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLine1.RightToLeft")));
			this.lblLine1.Size = ((System.Drawing.Size)(resources.GetObject("lblLine1.Size")));
			this.lblLine1.TabIndex = ((int)(resources.GetObject("lblLine1.TabIndex")));
			this.lblLine1.Text = resources.GetString("lblLine1.Text");
			this.lblLine1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLine1.TextAlign")));
			this.lblLine1.Visible = ((bool)(resources.GetObject("lblLine1.Visible")));
			// 
			// lblTask
			// 
			this.lblTask.AccessibleDescription = resources.GetString("lblTask.AccessibleDescription");
			this.lblTask.AccessibleName = resources.GetString("lblTask.AccessibleName");
			this.lblTask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTask.Anchor")));
			this.lblTask.AutoSize = ((bool)(resources.GetObject("lblTask.AutoSize")));
			this.lblTask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTask.Dock")));
			this.lblTask.Enabled = ((bool)(resources.GetObject("lblTask.Enabled")));
			this.lblTask.Font = ((System.Drawing.Font)(resources.GetObject("lblTask.Font")));
			this.lblTask.Image = ((System.Drawing.Image)(resources.GetObject("lblTask.Image")));
			this.lblTask.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTask.ImageAlign")));
			this.lblTask.ImageIndex = ((int)(resources.GetObject("lblTask.ImageIndex")));
			this.lblTask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTask.ImeMode")));
			this.lblTask.Location = ((System.Drawing.Point)(resources.GetObject("lblTask.Location")));
			this.lblTask.Name = "lblTask";
			this.lblTask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTask.RightToLeft")));
			this.lblTask.Size = ((System.Drawing.Size)(resources.GetObject("lblTask.Size")));
			this.lblTask.TabIndex = ((int)(resources.GetObject("lblTask.TabIndex")));
			this.lblTask.Text = resources.GetString("lblTask.Text");
			this.lblTask.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTask.TextAlign")));
			this.lblTask.Visible = ((bool)(resources.GetObject("lblTask.Visible")));
			// 
			// lblStartTime
			// 
			this.lblStartTime.AccessibleDescription = resources.GetString("lblStartTime.AccessibleDescription");
			this.lblStartTime.AccessibleName = resources.GetString("lblStartTime.AccessibleName");
			this.lblStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStartTime.Anchor")));
			this.lblStartTime.AutoSize = ((bool)(resources.GetObject("lblStartTime.AutoSize")));
			this.lblStartTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStartTime.Dock")));
			this.lblStartTime.Enabled = ((bool)(resources.GetObject("lblStartTime.Enabled")));
			this.lblStartTime.Font = ((System.Drawing.Font)(resources.GetObject("lblStartTime.Font")));
			this.lblStartTime.Image = ((System.Drawing.Image)(resources.GetObject("lblStartTime.Image")));
			this.lblStartTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStartTime.ImageAlign")));
			this.lblStartTime.ImageIndex = ((int)(resources.GetObject("lblStartTime.ImageIndex")));
			this.lblStartTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStartTime.ImeMode")));
			this.lblStartTime.Location = ((System.Drawing.Point)(resources.GetObject("lblStartTime.Location")));
			this.lblStartTime.Name = "lblStartTime";
			this.lblStartTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStartTime.RightToLeft")));
			this.lblStartTime.Size = ((System.Drawing.Size)(resources.GetObject("lblStartTime.Size")));
			this.lblStartTime.TabIndex = ((int)(resources.GetObject("lblStartTime.TabIndex")));
			this.lblStartTime.Text = resources.GetString("lblStartTime.Text");
			this.lblStartTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStartTime.TextAlign")));
			this.lblStartTime.Visible = ((bool)(resources.GetObject("lblStartTime.Visible")));
			// 
			// btnAdvanced
			// 
			this.btnAdvanced.AccessibleDescription = resources.GetString("btnAdvanced.AccessibleDescription");
			this.btnAdvanced.AccessibleName = resources.GetString("btnAdvanced.AccessibleName");
			this.btnAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnAdvanced.Anchor")));
			this.btnAdvanced.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnAdvanced.BackgroundImage")));
			this.btnAdvanced.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnAdvanced.Dock")));
			this.btnAdvanced.Enabled = ((bool)(resources.GetObject("btnAdvanced.Enabled")));
			this.btnAdvanced.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnAdvanced.FlatStyle")));
			this.btnAdvanced.Font = ((System.Drawing.Font)(resources.GetObject("btnAdvanced.Font")));
			this.btnAdvanced.Image = ((System.Drawing.Image)(resources.GetObject("btnAdvanced.Image")));
			this.btnAdvanced.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnAdvanced.ImageAlign")));
			this.btnAdvanced.ImageIndex = ((int)(resources.GetObject("btnAdvanced.ImageIndex")));
			this.btnAdvanced.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnAdvanced.ImeMode")));
			this.btnAdvanced.Location = ((System.Drawing.Point)(resources.GetObject("btnAdvanced.Location")));
			this.btnAdvanced.Name = "btnAdvanced";
			this.btnAdvanced.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnAdvanced.RightToLeft")));
			this.btnAdvanced.Size = ((System.Drawing.Size)(resources.GetObject("btnAdvanced.Size")));
			this.btnAdvanced.TabIndex = ((int)(resources.GetObject("btnAdvanced.TabIndex")));
			this.btnAdvanced.Text = resources.GetString("btnAdvanced.Text");
			this.btnAdvanced.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnAdvanced.TextAlign")));
			this.btnAdvanced.Visible = ((bool)(resources.GetObject("btnAdvanced.Visible")));
			this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
			// 
			// cmbTask
			// 
			this.cmbTask.AccessibleDescription = resources.GetString("cmbTask.AccessibleDescription");
			this.cmbTask.AccessibleName = resources.GetString("cmbTask.AccessibleName");
			this.cmbTask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbTask.Anchor")));
			this.cmbTask.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbTask.BackgroundImage")));
			this.cmbTask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbTask.Dock")));
			this.cmbTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTask.Enabled = ((bool)(resources.GetObject("cmbTask.Enabled")));
			this.cmbTask.Font = ((System.Drawing.Font)(resources.GetObject("cmbTask.Font")));
			this.cmbTask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbTask.ImeMode")));
			this.cmbTask.IntegralHeight = ((bool)(resources.GetObject("cmbTask.IntegralHeight")));
			this.cmbTask.ItemHeight = ((int)(resources.GetObject("cmbTask.ItemHeight")));
			this.cmbTask.Items.AddRange(new object[] {
														 resources.GetString("cmbTask.Items"),
														 resources.GetString("cmbTask.Items1"),
														 resources.GetString("cmbTask.Items2"),
														 resources.GetString("cmbTask.Items3"),
														 resources.GetString("cmbTask.Items4"),
														 resources.GetString("cmbTask.Items5"),
														 resources.GetString("cmbTask.Items6")});
			this.cmbTask.Location = ((System.Drawing.Point)(resources.GetObject("cmbTask.Location")));
			this.cmbTask.MaxDropDownItems = ((int)(resources.GetObject("cmbTask.MaxDropDownItems")));
			this.cmbTask.MaxLength = ((int)(resources.GetObject("cmbTask.MaxLength")));
			this.cmbTask.Name = "cmbTask";
			this.cmbTask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbTask.RightToLeft")));
			this.cmbTask.Size = ((System.Drawing.Size)(resources.GetObject("cmbTask.Size")));
			this.cmbTask.TabIndex = ((int)(resources.GetObject("cmbTask.TabIndex")));
			this.cmbTask.Text = resources.GetString("cmbTask.Text");
			this.cmbTask.Visible = ((bool)(resources.GetObject("cmbTask.Visible")));
			this.cmbTask.SelectedIndexChanged += new System.EventHandler(this.cmbTask_SelectedIndexChanged);
			// 
			// chkMultiple
			// 
			this.chkMultiple.AccessibleDescription = resources.GetString("chkMultiple.AccessibleDescription");
			this.chkMultiple.AccessibleName = resources.GetString("chkMultiple.AccessibleName");
			this.chkMultiple.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkMultiple.Anchor")));
			this.chkMultiple.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkMultiple.Appearance")));
			this.chkMultiple.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkMultiple.BackgroundImage")));
			this.chkMultiple.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkMultiple.CheckAlign")));
			this.chkMultiple.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkMultiple.Dock")));
			this.chkMultiple.Enabled = ((bool)(resources.GetObject("chkMultiple.Enabled")));
			this.chkMultiple.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkMultiple.FlatStyle")));
			this.chkMultiple.Font = ((System.Drawing.Font)(resources.GetObject("chkMultiple.Font")));
			this.chkMultiple.Image = ((System.Drawing.Image)(resources.GetObject("chkMultiple.Image")));
			this.chkMultiple.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkMultiple.ImageAlign")));
			this.chkMultiple.ImageIndex = ((int)(resources.GetObject("chkMultiple.ImageIndex")));
			this.chkMultiple.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkMultiple.ImeMode")));
			this.chkMultiple.Location = ((System.Drawing.Point)(resources.GetObject("chkMultiple.Location")));
			this.chkMultiple.Name = "chkMultiple";
			this.chkMultiple.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkMultiple.RightToLeft")));
			this.chkMultiple.Size = ((System.Drawing.Size)(resources.GetObject("chkMultiple.Size")));
			this.chkMultiple.TabIndex = ((int)(resources.GetObject("chkMultiple.TabIndex")));
			this.chkMultiple.Text = resources.GetString("chkMultiple.Text");
			this.chkMultiple.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkMultiple.TextAlign")));
			this.chkMultiple.Visible = ((bool)(resources.GetObject("chkMultiple.Visible")));
			this.chkMultiple.CheckedChanged += new System.EventHandler(this.chkMultiple_CheckedChanged);
			// 
			// dtpStartTime
			// 
			this.dtpStartTime.AccessibleDescription = resources.GetString("dtpStartTime.AccessibleDescription");
			this.dtpStartTime.AccessibleName = resources.GetString("dtpStartTime.AccessibleName");
			this.dtpStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtpStartTime.Anchor")));
			this.dtpStartTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtpStartTime.BackgroundImage")));
			this.dtpStartTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtpStartTime.CalendarFont")));
			this.dtpStartTime.CustomFormat = "HH:mm";
			this.dtpStartTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtpStartTime.Dock")));
			this.dtpStartTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtpStartTime.DropDownAlign")));
			this.dtpStartTime.Enabled = ((bool)(resources.GetObject("dtpStartTime.Enabled")));
			this.dtpStartTime.Font = ((System.Drawing.Font)(resources.GetObject("dtpStartTime.Font")));
			this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStartTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtpStartTime.ImeMode")));
			this.dtpStartTime.Location = ((System.Drawing.Point)(resources.GetObject("dtpStartTime.Location")));
			this.dtpStartTime.Name = "dtpStartTime";
			this.dtpStartTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtpStartTime.RightToLeft")));
			this.dtpStartTime.ShowUpDown = true;
			this.dtpStartTime.Size = ((System.Drawing.Size)(resources.GetObject("dtpStartTime.Size")));
			this.dtpStartTime.TabIndex = ((int)(resources.GetObject("dtpStartTime.TabIndex")));
			this.dtpStartTime.Visible = ((bool)(resources.GetObject("dtpStartTime.Visible")));
			// 
			// pnlControl
			// 
			this.pnlControl.AccessibleDescription = resources.GetString("pnlControl.AccessibleDescription");
			this.pnlControl.AccessibleName = resources.GetString("pnlControl.AccessibleName");
			this.pnlControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlControl.Anchor")));
			this.pnlControl.AutoScroll = ((bool)(resources.GetObject("pnlControl.AutoScroll")));
			this.pnlControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlControl.AutoScrollMargin")));
			this.pnlControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlControl.AutoScrollMinSize")));
			this.pnlControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlControl.BackgroundImage")));
			this.pnlControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlControl.Dock")));
			this.pnlControl.Enabled = ((bool)(resources.GetObject("pnlControl.Enabled")));
			this.pnlControl.Font = ((System.Drawing.Font)(resources.GetObject("pnlControl.Font")));
			this.pnlControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlControl.ImeMode")));
			this.pnlControl.Location = ((System.Drawing.Point)(resources.GetObject("pnlControl.Location")));
			this.pnlControl.Name = "pnlControl";
			this.pnlControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlControl.RightToLeft")));
			this.pnlControl.Size = ((System.Drawing.Size)(resources.GetObject("pnlControl.Size")));
			this.pnlControl.TabIndex = ((int)(resources.GetObject("pnlControl.TabIndex")));
			this.pnlControl.Text = resources.GetString("pnlControl.Text");
			this.pnlControl.Visible = ((bool)(resources.GetObject("pnlControl.Visible")));
			// 
			// cmbMultiple
			// 
			this.cmbMultiple.AccessibleDescription = resources.GetString("cmbMultiple.AccessibleDescription");
			this.cmbMultiple.AccessibleName = resources.GetString("cmbMultiple.AccessibleName");
			this.cmbMultiple.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbMultiple.Anchor")));
			this.cmbMultiple.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbMultiple.BackgroundImage")));
			this.cmbMultiple.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbMultiple.Dock")));
			this.cmbMultiple.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMultiple.Enabled = ((bool)(resources.GetObject("cmbMultiple.Enabled")));
			this.cmbMultiple.Font = ((System.Drawing.Font)(resources.GetObject("cmbMultiple.Font")));
			this.cmbMultiple.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbMultiple.ImeMode")));
			this.cmbMultiple.IntegralHeight = ((bool)(resources.GetObject("cmbMultiple.IntegralHeight")));
			this.cmbMultiple.ItemHeight = ((int)(resources.GetObject("cmbMultiple.ItemHeight")));
			this.cmbMultiple.Location = ((System.Drawing.Point)(resources.GetObject("cmbMultiple.Location")));
			this.cmbMultiple.MaxDropDownItems = ((int)(resources.GetObject("cmbMultiple.MaxDropDownItems")));
			this.cmbMultiple.MaxLength = ((int)(resources.GetObject("cmbMultiple.MaxLength")));
			this.cmbMultiple.Name = "cmbMultiple";
			this.cmbMultiple.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbMultiple.RightToLeft")));
			this.cmbMultiple.Size = ((System.Drawing.Size)(resources.GetObject("cmbMultiple.Size")));
			this.cmbMultiple.TabIndex = ((int)(resources.GetObject("cmbMultiple.TabIndex")));
			this.cmbMultiple.Text = resources.GetString("cmbMultiple.Text");
			this.cmbMultiple.Visible = ((bool)(resources.GetObject("cmbMultiple.Visible")));
			// 
			// btnNew
			// 
			this.btnNew.AccessibleDescription = resources.GetString("btnNew.AccessibleDescription");
			this.btnNew.AccessibleName = resources.GetString("btnNew.AccessibleName");
			this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnNew.Anchor")));
			this.btnNew.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNew.BackgroundImage")));
			this.btnNew.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnNew.Dock")));
			this.btnNew.Enabled = ((bool)(resources.GetObject("btnNew.Enabled")));
			this.btnNew.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnNew.FlatStyle")));
			this.btnNew.Font = ((System.Drawing.Font)(resources.GetObject("btnNew.Font")));
			this.btnNew.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.Image")));
			this.btnNew.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnNew.ImageAlign")));
			this.btnNew.ImageIndex = ((int)(resources.GetObject("btnNew.ImageIndex")));
			this.btnNew.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnNew.ImeMode")));
			this.btnNew.Location = ((System.Drawing.Point)(resources.GetObject("btnNew.Location")));
			this.btnNew.Name = "btnNew";
			this.btnNew.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnNew.RightToLeft")));
			this.btnNew.Size = ((System.Drawing.Size)(resources.GetObject("btnNew.Size")));
			this.btnNew.TabIndex = ((int)(resources.GetObject("btnNew.TabIndex")));
			this.btnNew.Text = resources.GetString("btnNew.Text");
			this.btnNew.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnNew.TextAlign")));
			this.btnNew.Visible = ((bool)(resources.GetObject("btnNew.Visible")));
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.AccessibleDescription = resources.GetString("btnDelete.AccessibleDescription");
			this.btnDelete.AccessibleName = resources.GetString("btnDelete.AccessibleName");
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnDelete.Anchor")));
			this.btnDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.BackgroundImage")));
			this.btnDelete.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnDelete.Dock")));
			this.btnDelete.Enabled = ((bool)(resources.GetObject("btnDelete.Enabled")));
			this.btnDelete.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnDelete.FlatStyle")));
			this.btnDelete.Font = ((System.Drawing.Font)(resources.GetObject("btnDelete.Font")));
			this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
			this.btnDelete.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnDelete.ImageAlign")));
			this.btnDelete.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageIndex")));
			this.btnDelete.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnDelete.ImeMode")));
			this.btnDelete.Location = ((System.Drawing.Point)(resources.GetObject("btnDelete.Location")));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnDelete.RightToLeft")));
			this.btnDelete.Size = ((System.Drawing.Size)(resources.GetObject("btnDelete.Size")));
			this.btnDelete.TabIndex = ((int)(resources.GetObject("btnDelete.TabIndex")));
			this.btnDelete.Text = resources.GetString("btnDelete.Text");
			this.btnDelete.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnDelete.TextAlign")));
			this.btnDelete.Visible = ((bool)(resources.GetObject("btnDelete.Visible")));
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// pnlMultiple
			// 
			this.pnlMultiple.AccessibleDescription = resources.GetString("pnlMultiple.AccessibleDescription");
			this.pnlMultiple.AccessibleName = resources.GetString("pnlMultiple.AccessibleName");
			this.pnlMultiple.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlMultiple.Anchor")));
			this.pnlMultiple.AutoScroll = ((bool)(resources.GetObject("pnlMultiple.AutoScroll")));
			this.pnlMultiple.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlMultiple.AutoScrollMargin")));
			this.pnlMultiple.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlMultiple.AutoScrollMinSize")));
			this.pnlMultiple.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlMultiple.BackgroundImage")));
			this.pnlMultiple.Controls.Add(this.cmbMultiple);
			this.pnlMultiple.Controls.Add(this.btnDelete);
			this.pnlMultiple.Controls.Add(this.btnNew);
			this.pnlMultiple.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlMultiple.Dock")));
			this.pnlMultiple.Enabled = ((bool)(resources.GetObject("pnlMultiple.Enabled")));
			this.pnlMultiple.Font = ((System.Drawing.Font)(resources.GetObject("pnlMultiple.Font")));
			this.pnlMultiple.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlMultiple.ImeMode")));
			this.pnlMultiple.Location = ((System.Drawing.Point)(resources.GetObject("pnlMultiple.Location")));
			this.pnlMultiple.Name = "pnlMultiple";
			this.pnlMultiple.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlMultiple.RightToLeft")));
			this.pnlMultiple.Size = ((System.Drawing.Size)(resources.GetObject("pnlMultiple.Size")));
			this.pnlMultiple.TabIndex = ((int)(resources.GetObject("pnlMultiple.TabIndex")));
			this.pnlMultiple.Text = resources.GetString("pnlMultiple.Text");
			this.pnlMultiple.Visible = ((bool)(resources.GetObject("pnlMultiple.Visible")));
			// 
			// RecurrenceScheduler
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pnlMultiple);
			this.Controls.Add(this.pnlControl);
			this.Controls.Add(this.dtpStartTime);
			this.Controls.Add(this.chkMultiple);
			this.Controls.Add(this.cmbTask);
			this.Controls.Add(this.btnAdvanced);
			this.Controls.Add(this.lblStartTime);
			this.Controls.Add(this.lblTask);
			this.Controls.Add(this.lblLine1);
			this.Controls.Add(this.lblResult);
			this.Controls.Add(this.picImage);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "RecurrenceScheduler";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.pnlMultiple.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion End of Windows.Form Designer generated code

		#region Event handlers

		/// <summary>
		/// Shows pnlMultiple only in multi mode; when an item is selected, the result label gets
		/// that item's text cut after the first space, so "2. Every day" becomes "Every day".
		/// </summary>
		private void chkMultiple_CheckedChanged(object sender, System.EventArgs e)
		{
			this.pnlMultiple.Visible = this.chkMultiple.Checked;
			
			// when an item of multi cmb is selected
			if (cmbMultiple.SelectedIndex >= 0)
			{
				lblResult.Text = (string)cmbMultiple.Items[cmbMultiple.SelectedIndex];
				int index = 0;
				for (; lblResult.Text[index] != ' '; ++index);
				lblResult.Text = lblResult.Text.Remove(0, index + 1);
			}
		}

		/// <summary>
		/// Indices 0 to 3 show the panel and enable the time and advanced settings, startup and
		/// logon hide the panel, and idle shows its editor but disables both the time and the
		/// advanced settings.
		/// </summary>
		private void cmbTask_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// For once schedule dialog advanced settings
			m_dlgAdvanced.DisableDates = false;

			pnlControl.Controls.Clear();
			int sel;
			int itemNum = cmbTask.SelectedIndex;
			switch (itemNum)
			{
				case 0:
					pnlControl.Visible = true;
					btnAdvanced.Enabled = true;
					dtpStartTime.Enabled = true;
					pnlControl.Controls.Add(m_DailyCtrl);
					break;
				case 1:
					pnlControl.Visible = true;
					btnAdvanced.Enabled = true;
					dtpStartTime.Enabled = true;
					pnlControl.Controls.Add(m_WeeklyCtrl);
					break;
				case 2:
					pnlControl.Visible = true;
					btnAdvanced.Enabled = true;
					dtpStartTime.Enabled = true;
					pnlControl.Controls.Add(m_MonthlyCtrl);
					break;
				case 3:
					pnlControl.Visible = true;
					btnAdvanced.Enabled = true;
					dtpStartTime.Enabled = true;
					pnlControl.Controls.Add(m_OnceCtrl);
					// For once schedule dialog advanced settings
					m_dlgAdvanced.DisableDates = true;
					break;
				case 4:
					pnlControl.Controls.Add(m_StartupCtrl);
					pnlControl.Visible = false;
					btnAdvanced.Enabled = false;
					dtpStartTime.Enabled = false;
					break;
				case 5:
					pnlControl.Controls.Add(m_LogonCtrl);
					pnlControl.Visible = false;
					btnAdvanced.Enabled = false;
					dtpStartTime.Enabled = false;
					break;
				case 6:
					pnlControl.Controls.Add(m_WhenIdle);
					pnlControl.Visible = true;
					btnAdvanced.Enabled = false;
					dtpStartTime.Enabled = false;
					break;
			}

			lblResult.Text = CreateBanner();

			// In multi mode and when not locked, the selected item's text and entry are rebuilt
			// from the new editor.
			if (true == this.IsMultiply && 0 != cmbMultiple.Items.Count && false == this.m_IsLocking)
			{
				sel = cmbMultiple.SelectedIndex;
				cmbMultiple.Items.RemoveAt(sel);
				cmbMultiple.Items.Insert(sel, (sel + 1).ToString() + ". " + CreateBanner());

				m_schedules.RemoveAt(sel);
				m_schedules.Insert(sel, new SchedulerTime(dtpStartTime.Value, ((IScheduleCtrl)pnlControl.Controls[0]).Schedule, m_SetAdvanced));

				// Removing the selected item can clear the selection, so reselecting it may raise
				// the list handler; the lock makes that handler swallow the event, and the next
				// line clears the flag whether or not the event fired.
				this.m_IsLocking = true;
				this.cmbMultiple.SelectedIndex = sel;
			}
			m_IsLocking = false;
		}

		/// <summary>
		/// If the placeholder is showing, editing is re-enabled and the placeholder removed before
		/// a default daily entry is appended; the checkbox then stays enabled only while there is
		/// exactly one entry.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			if ((string)this.cmbMultiple.Items[0] == notSched)
			{
				pnlControl.Controls[0].Enabled = true;
				this.chkMultiple.Enabled = true;
				this.dtpStartTime.Enabled = true;
				this.cmbTask.Enabled = true;
				if (this.cmbTask.SelectedIndex < 5)
				{
					this.btnAdvanced.Enabled = true;
				}
				this.cmbMultiple.Items.RemoveAt(0);
			}
			// Resets the picker and advanced settings to the defaults under the lock; selecting
			// daily clears the lock again.
			this.m_IsLocking = true;
			this.dtpStartTime.Value = DefaultStartTime;
			this.m_SetAdvanced = m_dlgAdvanced.Settings = DefaultsAdvancedSettings;
			cmbTask.SelectedIndex = 0;
			this.m_IsLocking = false;
			this.AddItem();

			if (1 == this.cmbMultiple.Items.Count) //if first item
			{
				this.chkMultiple.Enabled = true;
			}
			else
			{
				this.chkMultiple.Enabled = false;
			}
		}

		/// <summary>
		/// Numbers the new item one past the leading digits of the last item, not by the item
		/// count: after the middle of "1.", "2." and "3." is deleted, the next item is "4.".
		/// </summary>
		private void AddItem()
		{
			// Get index for schedule
			string sNumber;
			if (cmbMultiple.Items.Count > 0)
			{
				System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^([0-9]*)");
				System.Text.RegularExpressions.Match matchNumber = reg.Match((string)cmbMultiple.Items[cmbMultiple.Items.Count - 1]);
				sNumber = (Convert.ToInt32(matchNumber.Value) + 1).ToString();
			}
			else
			{
				sNumber = "1";
			}
			// add item in list
			this.cmbMultiple.Items.Add(sNumber + ". " + CreateBanner());

			// The lock stops the list handler from reloading the editors from the entry just
			// added; it is cleared afterwards in case the selection did not change.
			this.m_IsLocking = true;
			this.m_schedules.Add(new SchedulerTime(dtpStartTime.Value, ((IScheduleCtrl)pnlControl.Controls[0]).Schedule, m_SetAdvanced));
			this.cmbMultiple.SelectedIndex = this.cmbMultiple.Items.Count - 1;
			this.m_IsLocking = false;
		}

		/// <summary>
		/// Removes the selected item and its entry together to keep indices aligned. When none
		/// remain, the placeholder is added and all editing is disabled; otherwise item 0 is
		/// selected, which loads its entry.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (0 != this.cmbMultiple.Items.Count && (string)this.cmbMultiple.Items[0] != notSched)
			{
				m_schedules.RemoveAt(cmbMultiple.SelectedIndex);
				cmbMultiple.Items.RemoveAt(cmbMultiple.SelectedIndex);
			}

			if(0 == this.cmbMultiple.Items.Count)
			{
				this.m_IsLocking = true;
				this.pnlControl.Controls[0].Enabled = false;
				this.dtpStartTime.Enabled = false;
				this.btnAdvanced.Enabled = false;
				this.cmbTask.Enabled = false;
				this.chkMultiple.Enabled = false;
				this.cmbMultiple.Items.Add(notSched);
				this.cmbMultiple.SelectedIndex = 0;
				this.m_IsLocking = true;
			}
			else
			{
				cmbMultiple.SelectedIndex = 0;
			}

			// As in btnNew_Click, the checkbox is enabled only with exactly one real entry.
			if (1 == this.cmbMultiple.Items.Count && (string)this.cmbMultiple.Items[0] != notSched) //if first item
			{
				this.chkMultiple.Enabled = true;
			}
			else
			{
				this.chkMultiple.Enabled = false;
			}
		}

		/// <summary>
		/// A locked call is a programmatic change: the flag is cleared and nothing loads. Otherwise
		/// the chosen entry's start time, advanced settings and type are applied, and its schedule
		/// is written after the type switch because that switch replaces pnlControl.Controls[0].
		/// </summary>
		private void cmbMultiple_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_IsLocking == true)
			{
				m_IsLocking = false;
				return;
			}
			// While locked, the picker change makes CtrlValueChanged return early and the type
			// switch does not rewrite the entry.
			this.m_IsLocking = true;
			SchedulerTime st = (SchedulerTime)this.m_schedules[cmbMultiple.SelectedIndex];
			this.dtpStartTime.Value = st.StartTime;
			this.m_SetAdvanced = st.Advanced;
			cmbTask.SelectedIndex = GetCtrlNumber(st.TimePeriod);
			((IScheduleCtrl)pnlControl.Controls[0]).Schedule = st.TimePeriod;
			this.m_IsLocking = false;
		}

		/// <summary>
		/// Loads the dialog from the selected entry, or from entry 0 in single mode; OK keeps the
		/// edited settings, Cancel puts back the ones shown.
		/// </summary>
		private void btnAdvanced_Click(object sender, System.EventArgs e)
		{
			if (true == this.IsMultiply)
			{
				m_dlgAdvanced.Settings = ((SchedulerTime)this.m_schedules[this.cmbMultiple.SelectedIndex]).Advanced;
			}
			else
			{
				m_dlgAdvanced.Settings = ((SchedulerTime)this.m_schedules[0]).Advanced;
			}

			m_SetAdvanced = m_dlgAdvanced.Settings;
			if(DialogResult.OK == m_dlgAdvanced.ShowDialog(this.FindForm()))
			{
				m_SetAdvanced = m_dlgAdvanced.Settings;
				if (true == this.IsMultiply)
				{
					// The entry is read, changed and stored back into the list.
					SchedulerTime st = (SchedulerTime)m_schedules[cmbMultiple.SelectedIndex];
					st.Advanced = m_SetAdvanced;
					m_schedules[cmbMultiple.SelectedIndex] = st;
				}
			}
			else
			{
				m_dlgAdvanced.Settings = m_SetAdvanced;
			}
			// Sent with this control as sender, so in both modes the entry is rebuilt with
			// m_SetAdvanced and the banner refreshed.
			this.CtrlValueChanged(this, new System.EventArgs());
		}

		/// <summary>
		/// Joins the dialog's begin text, the editor's banner and the dialog's end text, using the
		/// dialog parts only while the advanced button is enabled; an empty editor banner gives an
		/// empty result. The editor gets the picker time first so its banner uses it.
		/// </summary>
		private string CreateBanner()
		{
			IScheduleCtrl ctrl;
			string beginBanner = string.Empty;
			string endBanner = string.Empty;

			ctrl = (IScheduleCtrl)pnlControl.Controls[0];
			ctrl.StartTime = dtpStartTime.Value;

			// Create schedule banner
			if (true == btnAdvanced.Enabled)
			{
				beginBanner = m_dlgAdvanced.BeginBanner;
			}

			endBanner = ctrl.Banner;
			if (string.Empty == endBanner)
			{
				return string.Empty;
			}

			beginBanner += endBanner;

			if (true == btnAdvanced.Enabled && string.Empty != beginBanner)
			{
				beginBanner += m_dlgAdvanced.EndBanner;
			}
			return beginBanner;
		}

		/// <summary>
		/// Maps a schedule value to its cmbTask index by short type name, in the same order as
		/// cmbTask_SelectedIndexChanged; any other type gives -1.
		/// </summary>
		private int GetCtrlNumber(ValueType val)
		{
			Type type = val.GetType();
			switch(type.Name)
			{
				case "Daily":
					return 0;

				case "Weekly":
					return 1;

				case "Monthly":
					return 2;

				case "Once":
					return 3;

				case "SystemStartup":
					return 4;

				case "Logon":
					return 5;

				case "Idle":
					return 6;

				default:
					return -1;
			}
		}

		/// <summary>
		/// Keeps m_schedules and the list text in step with the visible editors. In single mode
		/// slot 0 is overwritten, or the first entry is added when there is none yet; in multi
		/// mode the selected slot is replaced in place.
		/// </summary>
		private void CtrlValueChanged(object sender, System.EventArgs e)
		{
			DateTime date;
			if (m_IsLocking)
			{
				return;
			}

			// For a once schedule, the advanced end date becomes the chosen date and the start
			// date that date at the picker's hour and minute, so the dialog's dates follow the
			// once editor.
			if (sender == m_OnceCtrl)
			{
				date = ((Once)m_OnceCtrl.Schedule).Date;
				m_SetAdvanced.EndDate = date; 
				m_SetAdvanced.StartDate = new System.DateTime(date.Year, date.Month, date.Day, this.dtpStartTime.Value.Hour, this.dtpStartTime.Value.Minute, 0);
				m_dlgAdvanced.Settings = m_SetAdvanced;
			}
			//if shows multi schedule
			if (true == IsMultiply)
			{
				if (this.cmbMultiple.Items.Count != 0 && false == this.m_IsLocking)
				{
					this.m_IsLocking = true;
					// Item text is renumbered from its position: the third item becomes "3. " plus
					// the banner, whatever number it had before.
					this.cmbMultiple.Items[this.cmbMultiple.SelectedIndex] = (this.cmbMultiple.SelectedIndex + 1) + ". " + CreateBanner();
					this.m_IsLocking = false;
				}

				// Changes raised by the dialog itself are not stored here; btnAdvanced_Click
				// stores them after the dialog closes.
				if (0 <= this.cmbMultiple.SelectedIndex && sender != this.m_dlgAdvanced)
				{
					this.m_schedules.RemoveAt(this.cmbMultiple.SelectedIndex);
					this.m_schedules.Insert(this.cmbMultiple.SelectedIndex, new SchedulerTime(dtpStartTime.Value, ((IScheduleCtrl)pnlControl.Controls[0]).Schedule, m_SetAdvanced));
				}
			}
			else //if shows only one schedule
			{
				if (sender != this.m_dlgAdvanced)
				{
					// The first edit in single mode creates entry 0 through AddItem.
					if (0 == this.m_schedules.Count)
						this.AddItem();
					else
						this.m_schedules[0] = new SchedulerTime(dtpStartTime.Value, ((IScheduleCtrl)pnlControl.Controls[0]).Schedule, m_SetAdvanced);
				}

				lblResult.Text = CreateBanner();
			}
		}

		/// <summary>
		/// Ignored while Schedules loads. AdvancedSettings is a struct, so as_new is a copy: it
		/// keeps the start date's day with the picker's hour and minute, so 14:30 gives 14:30:00 on
		/// the same day. Only the dialog receives it before the entry is rebuilt.
		/// </summary>
		private void dtpStartTime_ValueChanged(object sender, System.EventArgs e)
		{
			if (true == m_IsInit)
			{
				return;
			}
			AdvancedSettings as_new = this.m_SetAdvanced;
			as_new.StartDate = new System.DateTime(as_new.StartDate.Year, as_new.StartDate.Month, as_new.StartDate.Day, this.dtpStartTime.Value.Hour, this.dtpStartTime.Value.Minute, 0);
			m_dlgAdvanced.Settings = as_new;
			CtrlValueChanged(this, new System.EventArgs());
		}

		#endregion

		#region Schedule Default Settings

		/// <summary>
		/// These static getters return copies of the fields set by the static constructor.
		/// </summary>
		public static AdvancedSettings DefaultsAdvancedSettings 
		{
			get 
			{
				return RecurrenceScheduler.sDefAdvancedSettings; 
			}
		}

		public static Once DefaultOnceSettings
		{
			get 
			{
				return RecurrenceScheduler.sDefOnceSettings;
			}
		}

		public static Daily DefaultDailySettings
		{
			get 
			{
				return RecurrenceScheduler.sDefDailySettings;
			}
		}

		public static Monthly DefaultMonthlySettings
		{
			get 
			{
				return RecurrenceScheduler.sDefMonthlySettings;
			}
		}

		public static Weekly DefaultWeeklySettings	
		{
			get 
			{
				return RecurrenceScheduler.sDefWeeklySettings;
			}
		}

		public static DateTime DefaultStartTime 
		{
			get 
			{
				return RecurrenceScheduler.sDefStartTime;
			}
		}
		#endregion
	}
}
