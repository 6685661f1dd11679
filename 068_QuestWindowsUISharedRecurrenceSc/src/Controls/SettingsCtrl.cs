/*
 * Presents a task's power, idle-time and completion options as check boxes and number spinners,
 * and converts them to and from three settings values through the SettingsPower, SettingsIdleTime
 * and SettingsTaskCompleted properties. Getters read the controls on each call; setters write the
 * controls and clamp numbers to each spinner's range with CheckAndSetValues. Event handlers keep
 * each spinner pair's Enabled state in step with its check box and carry a full minutes count into
 * hours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	public class SettingsCtrl : System.Windows.Forms.UserControl
	{
		#region controls Declaration...
		private System.Windows.Forms.GroupBox m_grpTaskCompleted;
		private System.Windows.Forms.CheckBox m_chkDeleteTask;
		private NumericUpDownEx m_numHours;
		private System.Windows.Forms.Label m_lblHours;
		private NumericUpDownEx m_numUDMinute;
		private System.Windows.Forms.Label m_lblMinutes;
		private System.Windows.Forms.GroupBox m_grpIdleTime;
		private System.Windows.Forms.Label m_lblMinGrp21;
		private System.Windows.Forms.Label m_lblRetry;
		private System.Windows.Forms.Label m_lblMinGrp22;
		private System.Windows.Forms.GroupBox m_grpPower;
		private NumericUpDownEx m_numUDMin3;
		private NumericUpDownEx m_numUDMin2;
		private System.Windows.Forms.CheckBox m_chkStopTaskIfCeasesToBeIdle;
		private System.Windows.Forms.CheckBox m_chkStartOnlyAfterSomeTime;
		private System.Windows.Forms.CheckBox m_chkStopIfBatBegins;
		private System.Windows.Forms.CheckBox m_chkDontStartOnBat;
		private System.Windows.Forms.CheckBox m_chkWakeForTask;
		private System.Windows.Forms.CheckBox m_chkStopTaskIfItRunsSomeTime;
		#endregion

		private System.ComponentModel.Container components = null;

		public SettingsCtrl()
		{
			InitializeComponent();
			// Handlers are attached only after InitializeComponent, so the designer's starting
			// Checked values raise no events and do not flip the spinners.
			m_chkStopTaskIfItRunsSomeTime.CheckedChanged += new EventHandler(m_chkStopTaskIfItRunsSomeTime_CheckedChanged);
			m_chkStartOnlyAfterSomeTime.CheckedChanged += new EventHandler(m_chkStartOnlyAfterSomeTime_CheckedChanged);
			m_numUDMinute.ValueChanged += new EventHandler(m_numUDMinute_ValueChanged);
		}

		public PowerSettings SettingsPower
		{
			get
			{
				// Declared without new and filled field by field, which the compiler accepts only
				// for a value type.
				PowerSettings settings;
				settings.WakeForTask = m_chkWakeForTask.Checked;
				settings.StopIfBatteryBegins = m_chkStopIfBatBegins.Checked;
				settings.DontStartOnBatteries = m_chkDontStartOnBat.Checked;
				return settings;
			}
			set
			{
				m_chkWakeForTask.Checked = value.WakeForTask;
				m_chkStopIfBatBegins.Checked = value.StopIfBatteryBegins;
				m_chkDontStartOnBat.Checked = value.DontStartOnBatteries;
			}
		}

		public IdleTimeSettings SettingsIdleTime
		{
			get
			{
				IdleTimeSettings settings;
				settings.StartIfIdleSomeTime = m_chkStartOnlyAfterSomeTime.Checked;
				settings.StopIfCeasesToBeIdle = m_chkStopTaskIfCeasesToBeIdle.Checked;
				// The decimal spinner value is cast to int; the spinners here show no decimal
				// places, so nothing is dropped.
				settings.Minutes = (int)m_numUDMin2.Value;
				settings.UpToMinutes = (int)m_numUDMin3.Value;
				return settings;
			}
			set
			{
				m_chkStartOnlyAfterSomeTime.Checked = value.StartIfIdleSomeTime;
				m_chkStopTaskIfCeasesToBeIdle.Checked = value.StopIfCeasesToBeIdle;
				// Clamped through CheckAndSetValues so an out-of-range stored value does not make
				// the spinner throw.
				CheckAndSetValues(ref m_numUDMin2, value.Minutes);
				CheckAndSetValues(ref m_numUDMin3, value.UpToMinutes);
			}
		}

		public TaskCompletedSettings SettingsTaskCompleted
		{
			get
			{
				return new TaskCompletedSettings()
				{
					DeleteIfNotScheduledAgain = m_chkDeleteTask.Checked,
					StopIfRunsSomeTime = m_chkStopTaskIfItRunsSomeTime.Checked,
					Minutes = (int)m_numUDMinute.Value,
					Hours = (int)m_numHours.Value
				};
			}
			set
			{
				m_chkDeleteTask.Checked = value.DeleteIfNotScheduledAgain;
				m_chkStopTaskIfItRunsSomeTime.Checked = value.StopIfRunsSomeTime;
				// Minutes are clamped to at most 59, one below the spinner's Maximum of 60, so
				// restoring them never triggers the carry into hours.
				CheckAndSetValues(ref m_numUDMinute, value.Minutes);
				CheckAndSetValues(ref m_numHours, value.Hours);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsCtrl));
			this.m_grpTaskCompleted = new System.Windows.Forms.GroupBox();
			this.m_lblMinutes = new System.Windows.Forms.Label();
			this.m_numUDMinute = new NumericUpDownEx();
			this.m_lblHours = new System.Windows.Forms.Label();
			this.m_numHours = new NumericUpDownEx();
			this.m_chkStopTaskIfItRunsSomeTime = new System.Windows.Forms.CheckBox();
			this.m_chkDeleteTask = new System.Windows.Forms.CheckBox();
			this.m_grpIdleTime = new System.Windows.Forms.GroupBox();
			this.m_chkStopTaskIfCeasesToBeIdle = new System.Windows.Forms.CheckBox();
			this.m_lblMinGrp22 = new System.Windows.Forms.Label();
			this.m_numUDMin3 = new NumericUpDownEx();
			this.m_lblRetry = new System.Windows.Forms.Label();
			this.m_lblMinGrp21 = new System.Windows.Forms.Label();
			this.m_numUDMin2 = new NumericUpDownEx();
			this.m_chkStartOnlyAfterSomeTime = new System.Windows.Forms.CheckBox();
			this.m_grpPower = new System.Windows.Forms.GroupBox();
			this.m_chkWakeForTask = new System.Windows.Forms.CheckBox();
			this.m_chkStopIfBatBegins = new System.Windows.Forms.CheckBox();
			this.m_chkDontStartOnBat = new System.Windows.Forms.CheckBox();
			this.m_grpTaskCompleted.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numUDMinute)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numHours)).BeginInit();
			this.m_grpIdleTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numUDMin3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUDMin2)).BeginInit();
			this.m_grpPower.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_grpTaskCompleted
			// 
			this.m_grpTaskCompleted.AccessibleDescription = ((string)(resources.GetObject("m_grpTaskCompleted.AccessibleDescription")));
			this.m_grpTaskCompleted.AccessibleName = ((string)(resources.GetObject("m_grpTaskCompleted.AccessibleName")));
			this.m_grpTaskCompleted.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_grpTaskCompleted.Anchor")));
			this.m_grpTaskCompleted.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_grpTaskCompleted.BackgroundImage")));
			this.m_grpTaskCompleted.Controls.Add(this.m_lblMinutes);
			this.m_grpTaskCompleted.Controls.Add(this.m_numUDMinute);
			this.m_grpTaskCompleted.Controls.Add(this.m_lblHours);
			this.m_grpTaskCompleted.Controls.Add(this.m_numHours);
			this.m_grpTaskCompleted.Controls.Add(this.m_chkStopTaskIfItRunsSomeTime);
			this.m_grpTaskCompleted.Controls.Add(this.m_chkDeleteTask);
			this.m_grpTaskCompleted.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_grpTaskCompleted.Dock")));
			this.m_grpTaskCompleted.Enabled = ((bool)(resources.GetObject("m_grpTaskCompleted.Enabled")));
			this.m_grpTaskCompleted.Font = ((System.Drawing.Font)(resources.GetObject("m_grpTaskCompleted.Font")));
			this.m_grpTaskCompleted.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_grpTaskCompleted.ImeMode")));
			this.m_grpTaskCompleted.Location = ((System.Drawing.Point)(resources.GetObject("m_grpTaskCompleted.Location")));
			this.m_grpTaskCompleted.Name = "m_grpTaskCompleted";
			this.m_grpTaskCompleted.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_grpTaskCompleted.RightToLeft")));
			this.m_grpTaskCompleted.Size = ((System.Drawing.Size)(resources.GetObject("m_grpTaskCompleted.Size")));
			this.m_grpTaskCompleted.TabIndex = ((int)(resources.GetObject("m_grpTaskCompleted.TabIndex")));
			this.m_grpTaskCompleted.TabStop = false;
			this.m_grpTaskCompleted.Text = resources.GetString("m_grpTaskCompleted.Text");
			this.m_grpTaskCompleted.Visible = ((bool)(resources.GetObject("m_grpTaskCompleted.Visible")));
			// 
			// m_lblMinutes
			// 
			this.m_lblMinutes.AccessibleDescription = ((string)(resources.GetObject("m_lblMinutes.AccessibleDescription")));
			this.m_lblMinutes.AccessibleName = ((string)(resources.GetObject("m_lblMinutes.AccessibleName")));
			this.m_lblMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblMinutes.Anchor")));
			this.m_lblMinutes.AutoSize = ((bool)(resources.GetObject("m_lblMinutes.AutoSize")));
			this.m_lblMinutes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblMinutes.Dock")));
			this.m_lblMinutes.Enabled = ((bool)(resources.GetObject("m_lblMinutes.Enabled")));
			this.m_lblMinutes.Font = ((System.Drawing.Font)(resources.GetObject("m_lblMinutes.Font")));
			this.m_lblMinutes.Image = ((System.Drawing.Image)(resources.GetObject("m_lblMinutes.Image")));
			this.m_lblMinutes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblMinutes.ImageAlign")));
			this.m_lblMinutes.ImageIndex = ((int)(resources.GetObject("m_lblMinutes.ImageIndex")));
			this.m_lblMinutes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblMinutes.ImeMode")));
			this.m_lblMinutes.Location = ((System.Drawing.Point)(resources.GetObject("m_lblMinutes.Location")));
			this.m_lblMinutes.Name = "m_lblMinutes";
			this.m_lblMinutes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblMinutes.RightToLeft")));
			this.m_lblMinutes.Size = ((System.Drawing.Size)(resources.GetObject("m_lblMinutes.Size")));
			this.m_lblMinutes.TabIndex = ((int)(resources.GetObject("m_lblMinutes.TabIndex")));
			this.m_lblMinutes.Text = resources.GetString("m_lblMinutes.Text");
			this.m_lblMinutes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblMinutes.TextAlign")));
			this.m_lblMinutes.Visible = ((bool)(resources.GetObject("m_lblMinutes.Visible")));
			// 
			// m_numUDMinute
			// 
			this.m_numUDMinute.AccessibleDescription = ((string)(resources.GetObject("m_numUDMinute.AccessibleDescription")));
			this.m_numUDMinute.AccessibleName = ((string)(resources.GetObject("m_numUDMinute.AccessibleName")));
			this.m_numUDMinute.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numUDMinute.Anchor")));
			this.m_numUDMinute.BackColor = System.Drawing.SystemColors.Window;
			this.m_numUDMinute.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numUDMinute.Dock")));
			this.m_numUDMinute.Enabled = ((bool)(resources.GetObject("m_numUDMinute.Enabled")));
			this.m_numUDMinute.Font = ((System.Drawing.Font)(resources.GetObject("m_numUDMinute.Font")));
			this.m_numUDMinute.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numUDMinute.ImeMode")));
			this.m_numUDMinute.Location = ((System.Drawing.Point)(resources.GetObject("m_numUDMinute.Location")));
			this.m_numUDMinute.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.m_numUDMinute.Name = "m_numUDMinute";
			this.m_numUDMinute.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numUDMinute.RightToLeft")));
			this.m_numUDMinute.Size = ((System.Drawing.Size)(resources.GetObject("m_numUDMinute.Size")));
			this.m_numUDMinute.TabIndex = ((int)(resources.GetObject("m_numUDMinute.TabIndex")));
			this.m_numUDMinute.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numUDMinute.TextAlign")));
			this.m_numUDMinute.ThousandsSeparator = ((bool)(resources.GetObject("m_numUDMinute.ThousandsSeparator")));
			this.m_numUDMinute.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numUDMinute.UpDownAlign")));
			this.m_numUDMinute.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.m_numUDMinute.Visible = ((bool)(resources.GetObject("m_numUDMinute.Visible")));
			// 
			// m_lblHours
			// 
			this.m_lblHours.AccessibleDescription = ((string)(resources.GetObject("m_lblHours.AccessibleDescription")));
			this.m_lblHours.AccessibleName = ((string)(resources.GetObject("m_lblHours.AccessibleName")));
			this.m_lblHours.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblHours.Anchor")));
			this.m_lblHours.AutoSize = ((bool)(resources.GetObject("m_lblHours.AutoSize")));
			this.m_lblHours.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblHours.Dock")));
			this.m_lblHours.Enabled = ((bool)(resources.GetObject("m_lblHours.Enabled")));
			this.m_lblHours.Font = ((System.Drawing.Font)(resources.GetObject("m_lblHours.Font")));
			this.m_lblHours.Image = ((System.Drawing.Image)(resources.GetObject("m_lblHours.Image")));
			this.m_lblHours.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblHours.ImageAlign")));
			this.m_lblHours.ImageIndex = ((int)(resources.GetObject("m_lblHours.ImageIndex")));
			this.m_lblHours.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblHours.ImeMode")));
			this.m_lblHours.Location = ((System.Drawing.Point)(resources.GetObject("m_lblHours.Location")));
			this.m_lblHours.Name = "m_lblHours";
			this.m_lblHours.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblHours.RightToLeft")));
			this.m_lblHours.Size = ((System.Drawing.Size)(resources.GetObject("m_lblHours.Size")));
			this.m_lblHours.TabIndex = ((int)(resources.GetObject("m_lblHours.TabIndex")));
			this.m_lblHours.Text = resources.GetString("m_lblHours.Text");
			this.m_lblHours.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblHours.TextAlign")));
			this.m_lblHours.Visible = ((bool)(resources.GetObject("m_lblHours.Visible")));
			// 
			// m_numHours
			// 
			this.m_numHours.AccessibleDescription = ((string)(resources.GetObject("m_numHours.AccessibleDescription")));
			this.m_numHours.AccessibleName = ((string)(resources.GetObject("m_numHours.AccessibleName")));
			this.m_numHours.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numHours.Anchor")));
			this.m_numHours.BackColor = System.Drawing.SystemColors.Window;
			this.m_numHours.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numHours.Dock")));
			this.m_numHours.Enabled = ((bool)(resources.GetObject("m_numHours.Enabled")));
			this.m_numHours.Font = ((System.Drawing.Font)(resources.GetObject("m_numHours.Font")));
			this.m_numHours.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numHours.ImeMode")));
			this.m_numHours.Location = ((System.Drawing.Point)(resources.GetObject("m_numHours.Location")));
			this.m_numHours.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.m_numHours.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numHours.Name = "m_numHours";
			this.m_numHours.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numHours.RightToLeft")));
			this.m_numHours.Size = ((System.Drawing.Size)(resources.GetObject("m_numHours.Size")));
			this.m_numHours.TabIndex = ((int)(resources.GetObject("m_numHours.TabIndex")));
			this.m_numHours.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numHours.TextAlign")));
			this.m_numHours.ThousandsSeparator = ((bool)(resources.GetObject("m_numHours.ThousandsSeparator")));
			this.m_numHours.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numHours.UpDownAlign")));
			this.m_numHours.Value = new decimal(new int[] {
            72,
            0,
            0,
            0});
			this.m_numHours.Visible = ((bool)(resources.GetObject("m_numHours.Visible")));
			// 
			// m_chkStopTaskIfItRunsSomeTime
			// 
			this.m_chkStopTaskIfItRunsSomeTime.AccessibleDescription = ((string)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.AccessibleDescription")));
			this.m_chkStopTaskIfItRunsSomeTime.AccessibleName = ((string)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.AccessibleName")));
			this.m_chkStopTaskIfItRunsSomeTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Anchor")));
			this.m_chkStopTaskIfItRunsSomeTime.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Appearance")));
			this.m_chkStopTaskIfItRunsSomeTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.BackgroundImage")));
			this.m_chkStopTaskIfItRunsSomeTime.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.CheckAlign")));
			this.m_chkStopTaskIfItRunsSomeTime.Checked = true;
			this.m_chkStopTaskIfItRunsSomeTime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_chkStopTaskIfItRunsSomeTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Dock")));
			this.m_chkStopTaskIfItRunsSomeTime.Enabled = ((bool)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Enabled")));
			this.m_chkStopTaskIfItRunsSomeTime.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.FlatStyle")));
			this.m_chkStopTaskIfItRunsSomeTime.Font = ((System.Drawing.Font)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Font")));
			this.m_chkStopTaskIfItRunsSomeTime.Image = ((System.Drawing.Image)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Image")));
			this.m_chkStopTaskIfItRunsSomeTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.ImageAlign")));
			this.m_chkStopTaskIfItRunsSomeTime.ImageIndex = ((int)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.ImageIndex")));
			this.m_chkStopTaskIfItRunsSomeTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.ImeMode")));
			this.m_chkStopTaskIfItRunsSomeTime.Location = ((System.Drawing.Point)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Location")));
			this.m_chkStopTaskIfItRunsSomeTime.Name = "m_chkStopTaskIfItRunsSomeTime";
			this.m_chkStopTaskIfItRunsSomeTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.RightToLeft")));
			this.m_chkStopTaskIfItRunsSomeTime.Size = ((System.Drawing.Size)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Size")));
			this.m_chkStopTaskIfItRunsSomeTime.TabIndex = ((int)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.TabIndex")));
			this.m_chkStopTaskIfItRunsSomeTime.Text = resources.GetString("m_chkStopTaskIfItRunsSomeTime.Text");
			this.m_chkStopTaskIfItRunsSomeTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.TextAlign")));
			this.m_chkStopTaskIfItRunsSomeTime.Visible = ((bool)(resources.GetObject("m_chkStopTaskIfItRunsSomeTime.Visible")));
			// 
			// m_chkDeleteTask
			// 
			this.m_chkDeleteTask.AccessibleDescription = ((string)(resources.GetObject("m_chkDeleteTask.AccessibleDescription")));
			this.m_chkDeleteTask.AccessibleName = ((string)(resources.GetObject("m_chkDeleteTask.AccessibleName")));
			this.m_chkDeleteTask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkDeleteTask.Anchor")));
			this.m_chkDeleteTask.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkDeleteTask.Appearance")));
			this.m_chkDeleteTask.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkDeleteTask.BackgroundImage")));
			this.m_chkDeleteTask.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkDeleteTask.CheckAlign")));
			this.m_chkDeleteTask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkDeleteTask.Dock")));
			this.m_chkDeleteTask.Enabled = ((bool)(resources.GetObject("m_chkDeleteTask.Enabled")));
			this.m_chkDeleteTask.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkDeleteTask.FlatStyle")));
			this.m_chkDeleteTask.Font = ((System.Drawing.Font)(resources.GetObject("m_chkDeleteTask.Font")));
			this.m_chkDeleteTask.Image = ((System.Drawing.Image)(resources.GetObject("m_chkDeleteTask.Image")));
			this.m_chkDeleteTask.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkDeleteTask.ImageAlign")));
			this.m_chkDeleteTask.ImageIndex = ((int)(resources.GetObject("m_chkDeleteTask.ImageIndex")));
			this.m_chkDeleteTask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkDeleteTask.ImeMode")));
			this.m_chkDeleteTask.Location = ((System.Drawing.Point)(resources.GetObject("m_chkDeleteTask.Location")));
			this.m_chkDeleteTask.Name = "m_chkDeleteTask";
			this.m_chkDeleteTask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkDeleteTask.RightToLeft")));
			this.m_chkDeleteTask.Size = ((System.Drawing.Size)(resources.GetObject("m_chkDeleteTask.Size")));
			this.m_chkDeleteTask.TabIndex = ((int)(resources.GetObject("m_chkDeleteTask.TabIndex")));
			this.m_chkDeleteTask.Text = resources.GetString("m_chkDeleteTask.Text");
			this.m_chkDeleteTask.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkDeleteTask.TextAlign")));
			this.m_chkDeleteTask.Visible = ((bool)(resources.GetObject("m_chkDeleteTask.Visible")));
			// 
			// m_grpIdleTime
			// 
			this.m_grpIdleTime.AccessibleDescription = ((string)(resources.GetObject("m_grpIdleTime.AccessibleDescription")));
			this.m_grpIdleTime.AccessibleName = ((string)(resources.GetObject("m_grpIdleTime.AccessibleName")));
			this.m_grpIdleTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_grpIdleTime.Anchor")));
			this.m_grpIdleTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_grpIdleTime.BackgroundImage")));
			this.m_grpIdleTime.Controls.Add(this.m_chkStopTaskIfCeasesToBeIdle);
			this.m_grpIdleTime.Controls.Add(this.m_lblMinGrp22);
			this.m_grpIdleTime.Controls.Add(this.m_numUDMin3);
			this.m_grpIdleTime.Controls.Add(this.m_lblRetry);
			this.m_grpIdleTime.Controls.Add(this.m_lblMinGrp21);
			this.m_grpIdleTime.Controls.Add(this.m_numUDMin2);
			this.m_grpIdleTime.Controls.Add(this.m_chkStartOnlyAfterSomeTime);
			this.m_grpIdleTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_grpIdleTime.Dock")));
			this.m_grpIdleTime.Enabled = ((bool)(resources.GetObject("m_grpIdleTime.Enabled")));
			this.m_grpIdleTime.Font = ((System.Drawing.Font)(resources.GetObject("m_grpIdleTime.Font")));
			this.m_grpIdleTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_grpIdleTime.ImeMode")));
			this.m_grpIdleTime.Location = ((System.Drawing.Point)(resources.GetObject("m_grpIdleTime.Location")));
			this.m_grpIdleTime.Name = "m_grpIdleTime";
			this.m_grpIdleTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_grpIdleTime.RightToLeft")));
			this.m_grpIdleTime.Size = ((System.Drawing.Size)(resources.GetObject("m_grpIdleTime.Size")));
			this.m_grpIdleTime.TabIndex = ((int)(resources.GetObject("m_grpIdleTime.TabIndex")));
			this.m_grpIdleTime.TabStop = false;
			this.m_grpIdleTime.Text = resources.GetString("m_grpIdleTime.Text");
			this.m_grpIdleTime.Visible = ((bool)(resources.GetObject("m_grpIdleTime.Visible")));
			// 
			// m_chkStopTaskIfCeasesToBeIdle
			// 
			this.m_chkStopTaskIfCeasesToBeIdle.AccessibleDescription = ((string)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.AccessibleDescription")));
			this.m_chkStopTaskIfCeasesToBeIdle.AccessibleName = ((string)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.AccessibleName")));
			this.m_chkStopTaskIfCeasesToBeIdle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Anchor")));
			this.m_chkStopTaskIfCeasesToBeIdle.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Appearance")));
			this.m_chkStopTaskIfCeasesToBeIdle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.BackgroundImage")));
			this.m_chkStopTaskIfCeasesToBeIdle.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.CheckAlign")));
			this.m_chkStopTaskIfCeasesToBeIdle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Dock")));
			this.m_chkStopTaskIfCeasesToBeIdle.Enabled = ((bool)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Enabled")));
			this.m_chkStopTaskIfCeasesToBeIdle.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.FlatStyle")));
			this.m_chkStopTaskIfCeasesToBeIdle.Font = ((System.Drawing.Font)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Font")));
			this.m_chkStopTaskIfCeasesToBeIdle.Image = ((System.Drawing.Image)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Image")));
			this.m_chkStopTaskIfCeasesToBeIdle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.ImageAlign")));
			this.m_chkStopTaskIfCeasesToBeIdle.ImageIndex = ((int)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.ImageIndex")));
			this.m_chkStopTaskIfCeasesToBeIdle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.ImeMode")));
			this.m_chkStopTaskIfCeasesToBeIdle.Location = ((System.Drawing.Point)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Location")));
			this.m_chkStopTaskIfCeasesToBeIdle.Name = "m_chkStopTaskIfCeasesToBeIdle";
			this.m_chkStopTaskIfCeasesToBeIdle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.RightToLeft")));
			this.m_chkStopTaskIfCeasesToBeIdle.Size = ((System.Drawing.Size)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Size")));
			this.m_chkStopTaskIfCeasesToBeIdle.TabIndex = ((int)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.TabIndex")));
			this.m_chkStopTaskIfCeasesToBeIdle.Text = resources.GetString("m_chkStopTaskIfCeasesToBeIdle.Text");
			this.m_chkStopTaskIfCeasesToBeIdle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.TextAlign")));
			this.m_chkStopTaskIfCeasesToBeIdle.Visible = ((bool)(resources.GetObject("m_chkStopTaskIfCeasesToBeIdle.Visible")));
			// 
			// m_lblMinGrp22
			// 
			this.m_lblMinGrp22.AccessibleDescription = ((string)(resources.GetObject("m_lblMinGrp22.AccessibleDescription")));
			this.m_lblMinGrp22.AccessibleName = ((string)(resources.GetObject("m_lblMinGrp22.AccessibleName")));
			this.m_lblMinGrp22.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblMinGrp22.Anchor")));
			this.m_lblMinGrp22.AutoSize = ((bool)(resources.GetObject("m_lblMinGrp22.AutoSize")));
			this.m_lblMinGrp22.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblMinGrp22.Dock")));
			this.m_lblMinGrp22.Enabled = ((bool)(resources.GetObject("m_lblMinGrp22.Enabled")));
			this.m_lblMinGrp22.Font = ((System.Drawing.Font)(resources.GetObject("m_lblMinGrp22.Font")));
			this.m_lblMinGrp22.Image = ((System.Drawing.Image)(resources.GetObject("m_lblMinGrp22.Image")));
			this.m_lblMinGrp22.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblMinGrp22.ImageAlign")));
			this.m_lblMinGrp22.ImageIndex = ((int)(resources.GetObject("m_lblMinGrp22.ImageIndex")));
			this.m_lblMinGrp22.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblMinGrp22.ImeMode")));
			this.m_lblMinGrp22.Location = ((System.Drawing.Point)(resources.GetObject("m_lblMinGrp22.Location")));
			this.m_lblMinGrp22.Name = "m_lblMinGrp22";
			this.m_lblMinGrp22.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblMinGrp22.RightToLeft")));
			this.m_lblMinGrp22.Size = ((System.Drawing.Size)(resources.GetObject("m_lblMinGrp22.Size")));
			this.m_lblMinGrp22.TabIndex = ((int)(resources.GetObject("m_lblMinGrp22.TabIndex")));
			this.m_lblMinGrp22.Text = resources.GetString("m_lblMinGrp22.Text");
			this.m_lblMinGrp22.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblMinGrp22.TextAlign")));
			this.m_lblMinGrp22.Visible = ((bool)(resources.GetObject("m_lblMinGrp22.Visible")));
			// 
			// m_numUDMin3
			// 
			this.m_numUDMin3.AccessibleDescription = ((string)(resources.GetObject("m_numUDMin3.AccessibleDescription")));
			this.m_numUDMin3.AccessibleName = ((string)(resources.GetObject("m_numUDMin3.AccessibleName")));
			this.m_numUDMin3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numUDMin3.Anchor")));
			this.m_numUDMin3.BackColor = System.Drawing.SystemColors.Window;
			this.m_numUDMin3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numUDMin3.Dock")));
			this.m_numUDMin3.Enabled = ((bool)(resources.GetObject("m_numUDMin3.Enabled")));
			this.m_numUDMin3.Font = ((System.Drawing.Font)(resources.GetObject("m_numUDMin3.Font")));
			this.m_numUDMin3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numUDMin3.ImeMode")));
			this.m_numUDMin3.Location = ((System.Drawing.Point)(resources.GetObject("m_numUDMin3.Location")));
			this.m_numUDMin3.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.m_numUDMin3.Name = "m_numUDMin3";
			this.m_numUDMin3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numUDMin3.RightToLeft")));
			this.m_numUDMin3.Size = ((System.Drawing.Size)(resources.GetObject("m_numUDMin3.Size")));
			this.m_numUDMin3.TabIndex = ((int)(resources.GetObject("m_numUDMin3.TabIndex")));
			this.m_numUDMin3.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numUDMin3.TextAlign")));
			this.m_numUDMin3.ThousandsSeparator = ((bool)(resources.GetObject("m_numUDMin3.ThousandsSeparator")));
			this.m_numUDMin3.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numUDMin3.UpDownAlign")));
			this.m_numUDMin3.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.m_numUDMin3.Visible = ((bool)(resources.GetObject("m_numUDMin3.Visible")));
			// 
			// m_lblRetry
			// 
			this.m_lblRetry.AccessibleDescription = ((string)(resources.GetObject("m_lblRetry.AccessibleDescription")));
			this.m_lblRetry.AccessibleName = ((string)(resources.GetObject("m_lblRetry.AccessibleName")));
			this.m_lblRetry.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblRetry.Anchor")));
			this.m_lblRetry.AutoSize = ((bool)(resources.GetObject("m_lblRetry.AutoSize")));
			this.m_lblRetry.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblRetry.Dock")));
			this.m_lblRetry.Enabled = ((bool)(resources.GetObject("m_lblRetry.Enabled")));
			this.m_lblRetry.Font = ((System.Drawing.Font)(resources.GetObject("m_lblRetry.Font")));
			this.m_lblRetry.Image = ((System.Drawing.Image)(resources.GetObject("m_lblRetry.Image")));
			this.m_lblRetry.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblRetry.ImageAlign")));
			this.m_lblRetry.ImageIndex = ((int)(resources.GetObject("m_lblRetry.ImageIndex")));
			this.m_lblRetry.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblRetry.ImeMode")));
			this.m_lblRetry.Location = ((System.Drawing.Point)(resources.GetObject("m_lblRetry.Location")));
			this.m_lblRetry.Name = "m_lblRetry";
			this.m_lblRetry.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblRetry.RightToLeft")));
			this.m_lblRetry.Size = ((System.Drawing.Size)(resources.GetObject("m_lblRetry.Size")));
			this.m_lblRetry.TabIndex = ((int)(resources.GetObject("m_lblRetry.TabIndex")));
			this.m_lblRetry.Text = resources.GetString("m_lblRetry.Text");
			this.m_lblRetry.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblRetry.TextAlign")));
			this.m_lblRetry.Visible = ((bool)(resources.GetObject("m_lblRetry.Visible")));
			// 
			// m_lblMinGrp21
			// 
			this.m_lblMinGrp21.AccessibleDescription = ((string)(resources.GetObject("m_lblMinGrp21.AccessibleDescription")));
			this.m_lblMinGrp21.AccessibleName = ((string)(resources.GetObject("m_lblMinGrp21.AccessibleName")));
			this.m_lblMinGrp21.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblMinGrp21.Anchor")));
			this.m_lblMinGrp21.AutoSize = ((bool)(resources.GetObject("m_lblMinGrp21.AutoSize")));
			this.m_lblMinGrp21.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblMinGrp21.Dock")));
			this.m_lblMinGrp21.Enabled = ((bool)(resources.GetObject("m_lblMinGrp21.Enabled")));
			this.m_lblMinGrp21.Font = ((System.Drawing.Font)(resources.GetObject("m_lblMinGrp21.Font")));
			this.m_lblMinGrp21.Image = ((System.Drawing.Image)(resources.GetObject("m_lblMinGrp21.Image")));
			this.m_lblMinGrp21.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblMinGrp21.ImageAlign")));
			this.m_lblMinGrp21.ImageIndex = ((int)(resources.GetObject("m_lblMinGrp21.ImageIndex")));
			this.m_lblMinGrp21.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblMinGrp21.ImeMode")));
			this.m_lblMinGrp21.Location = ((System.Drawing.Point)(resources.GetObject("m_lblMinGrp21.Location")));
			this.m_lblMinGrp21.Name = "m_lblMinGrp21";
			this.m_lblMinGrp21.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblMinGrp21.RightToLeft")));
			this.m_lblMinGrp21.Size = ((System.Drawing.Size)(resources.GetObject("m_lblMinGrp21.Size")));
			this.m_lblMinGrp21.TabIndex = ((int)(resources.GetObject("m_lblMinGrp21.TabIndex")));
			this.m_lblMinGrp21.Text = resources.GetString("m_lblMinGrp21.Text");
			this.m_lblMinGrp21.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblMinGrp21.TextAlign")));
			this.m_lblMinGrp21.Visible = ((bool)(resources.GetObject("m_lblMinGrp21.Visible")));
			// 
			// m_numUDMin2
			// 
			this.m_numUDMin2.AccessibleDescription = ((string)(resources.GetObject("m_numUDMin2.AccessibleDescription")));
			this.m_numUDMin2.AccessibleName = ((string)(resources.GetObject("m_numUDMin2.AccessibleName")));
			this.m_numUDMin2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numUDMin2.Anchor")));
			this.m_numUDMin2.BackColor = System.Drawing.SystemColors.Window;
			this.m_numUDMin2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numUDMin2.Dock")));
			this.m_numUDMin2.Enabled = ((bool)(resources.GetObject("m_numUDMin2.Enabled")));
			this.m_numUDMin2.Font = ((System.Drawing.Font)(resources.GetObject("m_numUDMin2.Font")));
			this.m_numUDMin2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numUDMin2.ImeMode")));
			this.m_numUDMin2.Location = ((System.Drawing.Point)(resources.GetObject("m_numUDMin2.Location")));
			this.m_numUDMin2.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.m_numUDMin2.Name = "m_numUDMin2";
			this.m_numUDMin2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numUDMin2.RightToLeft")));
			this.m_numUDMin2.Size = ((System.Drawing.Size)(resources.GetObject("m_numUDMin2.Size")));
			this.m_numUDMin2.TabIndex = ((int)(resources.GetObject("m_numUDMin2.TabIndex")));
			this.m_numUDMin2.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numUDMin2.TextAlign")));
			this.m_numUDMin2.ThousandsSeparator = ((bool)(resources.GetObject("m_numUDMin2.ThousandsSeparator")));
			this.m_numUDMin2.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numUDMin2.UpDownAlign")));
			this.m_numUDMin2.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.m_numUDMin2.Visible = ((bool)(resources.GetObject("m_numUDMin2.Visible")));
			// 
			// m_chkStartOnlyAfterSomeTime
			// 
			this.m_chkStartOnlyAfterSomeTime.AccessibleDescription = ((string)(resources.GetObject("m_chkStartOnlyAfterSomeTime.AccessibleDescription")));
			this.m_chkStartOnlyAfterSomeTime.AccessibleName = ((string)(resources.GetObject("m_chkStartOnlyAfterSomeTime.AccessibleName")));
			this.m_chkStartOnlyAfterSomeTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Anchor")));
			this.m_chkStartOnlyAfterSomeTime.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Appearance")));
			this.m_chkStartOnlyAfterSomeTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkStartOnlyAfterSomeTime.BackgroundImage")));
			this.m_chkStartOnlyAfterSomeTime.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStartOnlyAfterSomeTime.CheckAlign")));
			this.m_chkStartOnlyAfterSomeTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Dock")));
			this.m_chkStartOnlyAfterSomeTime.Enabled = ((bool)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Enabled")));
			this.m_chkStartOnlyAfterSomeTime.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkStartOnlyAfterSomeTime.FlatStyle")));
			this.m_chkStartOnlyAfterSomeTime.Font = ((System.Drawing.Font)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Font")));
			this.m_chkStartOnlyAfterSomeTime.Image = ((System.Drawing.Image)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Image")));
			this.m_chkStartOnlyAfterSomeTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStartOnlyAfterSomeTime.ImageAlign")));
			this.m_chkStartOnlyAfterSomeTime.ImageIndex = ((int)(resources.GetObject("m_chkStartOnlyAfterSomeTime.ImageIndex")));
			this.m_chkStartOnlyAfterSomeTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkStartOnlyAfterSomeTime.ImeMode")));
			this.m_chkStartOnlyAfterSomeTime.Location = ((System.Drawing.Point)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Location")));
			this.m_chkStartOnlyAfterSomeTime.Name = "m_chkStartOnlyAfterSomeTime";
			this.m_chkStartOnlyAfterSomeTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkStartOnlyAfterSomeTime.RightToLeft")));
			this.m_chkStartOnlyAfterSomeTime.Size = ((System.Drawing.Size)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Size")));
			this.m_chkStartOnlyAfterSomeTime.TabIndex = ((int)(resources.GetObject("m_chkStartOnlyAfterSomeTime.TabIndex")));
			this.m_chkStartOnlyAfterSomeTime.Text = resources.GetString("m_chkStartOnlyAfterSomeTime.Text");
			this.m_chkStartOnlyAfterSomeTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStartOnlyAfterSomeTime.TextAlign")));
			this.m_chkStartOnlyAfterSomeTime.Visible = ((bool)(resources.GetObject("m_chkStartOnlyAfterSomeTime.Visible")));
			// 
			// m_grpPower
			// 
			this.m_grpPower.AccessibleDescription = ((string)(resources.GetObject("m_grpPower.AccessibleDescription")));
			this.m_grpPower.AccessibleName = ((string)(resources.GetObject("m_grpPower.AccessibleName")));
			this.m_grpPower.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_grpPower.Anchor")));
			this.m_grpPower.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_grpPower.BackgroundImage")));
			this.m_grpPower.Controls.Add(this.m_chkWakeForTask);
			this.m_grpPower.Controls.Add(this.m_chkStopIfBatBegins);
			this.m_grpPower.Controls.Add(this.m_chkDontStartOnBat);
			this.m_grpPower.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_grpPower.Dock")));
			this.m_grpPower.Enabled = ((bool)(resources.GetObject("m_grpPower.Enabled")));
			this.m_grpPower.Font = ((System.Drawing.Font)(resources.GetObject("m_grpPower.Font")));
			this.m_grpPower.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_grpPower.ImeMode")));
			this.m_grpPower.Location = ((System.Drawing.Point)(resources.GetObject("m_grpPower.Location")));
			this.m_grpPower.Name = "m_grpPower";
			this.m_grpPower.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_grpPower.RightToLeft")));
			this.m_grpPower.Size = ((System.Drawing.Size)(resources.GetObject("m_grpPower.Size")));
			this.m_grpPower.TabIndex = ((int)(resources.GetObject("m_grpPower.TabIndex")));
			this.m_grpPower.TabStop = false;
			this.m_grpPower.Text = resources.GetString("m_grpPower.Text");
			this.m_grpPower.Visible = ((bool)(resources.GetObject("m_grpPower.Visible")));
			// 
			// m_chkWakeForTask
			// 
			this.m_chkWakeForTask.AccessibleDescription = ((string)(resources.GetObject("m_chkWakeForTask.AccessibleDescription")));
			this.m_chkWakeForTask.AccessibleName = ((string)(resources.GetObject("m_chkWakeForTask.AccessibleName")));
			this.m_chkWakeForTask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkWakeForTask.Anchor")));
			this.m_chkWakeForTask.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkWakeForTask.Appearance")));
			this.m_chkWakeForTask.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkWakeForTask.BackgroundImage")));
			this.m_chkWakeForTask.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkWakeForTask.CheckAlign")));
			this.m_chkWakeForTask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkWakeForTask.Dock")));
			this.m_chkWakeForTask.Enabled = ((bool)(resources.GetObject("m_chkWakeForTask.Enabled")));
			this.m_chkWakeForTask.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkWakeForTask.FlatStyle")));
			this.m_chkWakeForTask.Font = ((System.Drawing.Font)(resources.GetObject("m_chkWakeForTask.Font")));
			this.m_chkWakeForTask.Image = ((System.Drawing.Image)(resources.GetObject("m_chkWakeForTask.Image")));
			this.m_chkWakeForTask.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkWakeForTask.ImageAlign")));
			this.m_chkWakeForTask.ImageIndex = ((int)(resources.GetObject("m_chkWakeForTask.ImageIndex")));
			this.m_chkWakeForTask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkWakeForTask.ImeMode")));
			this.m_chkWakeForTask.Location = ((System.Drawing.Point)(resources.GetObject("m_chkWakeForTask.Location")));
			this.m_chkWakeForTask.Name = "m_chkWakeForTask";
			this.m_chkWakeForTask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkWakeForTask.RightToLeft")));
			this.m_chkWakeForTask.Size = ((System.Drawing.Size)(resources.GetObject("m_chkWakeForTask.Size")));
			this.m_chkWakeForTask.TabIndex = ((int)(resources.GetObject("m_chkWakeForTask.TabIndex")));
			this.m_chkWakeForTask.Text = resources.GetString("m_chkWakeForTask.Text");
			this.m_chkWakeForTask.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkWakeForTask.TextAlign")));
			this.m_chkWakeForTask.Visible = ((bool)(resources.GetObject("m_chkWakeForTask.Visible")));
			// 
			// m_chkStopIfBatBegins
			// 
			this.m_chkStopIfBatBegins.AccessibleDescription = ((string)(resources.GetObject("m_chkStopIfBatBegins.AccessibleDescription")));
			this.m_chkStopIfBatBegins.AccessibleName = ((string)(resources.GetObject("m_chkStopIfBatBegins.AccessibleName")));
			this.m_chkStopIfBatBegins.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkStopIfBatBegins.Anchor")));
			this.m_chkStopIfBatBegins.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkStopIfBatBegins.Appearance")));
			this.m_chkStopIfBatBegins.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkStopIfBatBegins.BackgroundImage")));
			this.m_chkStopIfBatBegins.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopIfBatBegins.CheckAlign")));
			this.m_chkStopIfBatBegins.Checked = true;
			this.m_chkStopIfBatBegins.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_chkStopIfBatBegins.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkStopIfBatBegins.Dock")));
			this.m_chkStopIfBatBegins.Enabled = ((bool)(resources.GetObject("m_chkStopIfBatBegins.Enabled")));
			this.m_chkStopIfBatBegins.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkStopIfBatBegins.FlatStyle")));
			this.m_chkStopIfBatBegins.Font = ((System.Drawing.Font)(resources.GetObject("m_chkStopIfBatBegins.Font")));
			this.m_chkStopIfBatBegins.Image = ((System.Drawing.Image)(resources.GetObject("m_chkStopIfBatBegins.Image")));
			this.m_chkStopIfBatBegins.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopIfBatBegins.ImageAlign")));
			this.m_chkStopIfBatBegins.ImageIndex = ((int)(resources.GetObject("m_chkStopIfBatBegins.ImageIndex")));
			this.m_chkStopIfBatBegins.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkStopIfBatBegins.ImeMode")));
			this.m_chkStopIfBatBegins.Location = ((System.Drawing.Point)(resources.GetObject("m_chkStopIfBatBegins.Location")));
			this.m_chkStopIfBatBegins.Name = "m_chkStopIfBatBegins";
			this.m_chkStopIfBatBegins.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkStopIfBatBegins.RightToLeft")));
			this.m_chkStopIfBatBegins.Size = ((System.Drawing.Size)(resources.GetObject("m_chkStopIfBatBegins.Size")));
			this.m_chkStopIfBatBegins.TabIndex = ((int)(resources.GetObject("m_chkStopIfBatBegins.TabIndex")));
			this.m_chkStopIfBatBegins.Text = resources.GetString("m_chkStopIfBatBegins.Text");
			this.m_chkStopIfBatBegins.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopIfBatBegins.TextAlign")));
			this.m_chkStopIfBatBegins.Visible = ((bool)(resources.GetObject("m_chkStopIfBatBegins.Visible")));
			// 
			// m_chkDontStartOnBat
			// 
			this.m_chkDontStartOnBat.AccessibleDescription = ((string)(resources.GetObject("m_chkDontStartOnBat.AccessibleDescription")));
			this.m_chkDontStartOnBat.AccessibleName = ((string)(resources.GetObject("m_chkDontStartOnBat.AccessibleName")));
			this.m_chkDontStartOnBat.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkDontStartOnBat.Anchor")));
			this.m_chkDontStartOnBat.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkDontStartOnBat.Appearance")));
			this.m_chkDontStartOnBat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkDontStartOnBat.BackgroundImage")));
			this.m_chkDontStartOnBat.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkDontStartOnBat.CheckAlign")));
			this.m_chkDontStartOnBat.Checked = true;
			this.m_chkDontStartOnBat.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_chkDontStartOnBat.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkDontStartOnBat.Dock")));
			this.m_chkDontStartOnBat.Enabled = ((bool)(resources.GetObject("m_chkDontStartOnBat.Enabled")));
			this.m_chkDontStartOnBat.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkDontStartOnBat.FlatStyle")));
			this.m_chkDontStartOnBat.Font = ((System.Drawing.Font)(resources.GetObject("m_chkDontStartOnBat.Font")));
			this.m_chkDontStartOnBat.Image = ((System.Drawing.Image)(resources.GetObject("m_chkDontStartOnBat.Image")));
			this.m_chkDontStartOnBat.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkDontStartOnBat.ImageAlign")));
			this.m_chkDontStartOnBat.ImageIndex = ((int)(resources.GetObject("m_chkDontStartOnBat.ImageIndex")));
			this.m_chkDontStartOnBat.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkDontStartOnBat.ImeMode")));
			this.m_chkDontStartOnBat.Location = ((System.Drawing.Point)(resources.GetObject("m_chkDontStartOnBat.Location")));
			this.m_chkDontStartOnBat.Name = "m_chkDontStartOnBat";
			this.m_chkDontStartOnBat.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkDontStartOnBat.RightToLeft")));
			this.m_chkDontStartOnBat.Size = ((System.Drawing.Size)(resources.GetObject("m_chkDontStartOnBat.Size")));
			this.m_chkDontStartOnBat.TabIndex = ((int)(resources.GetObject("m_chkDontStartOnBat.TabIndex")));
			this.m_chkDontStartOnBat.Text = resources.GetString("m_chkDontStartOnBat.Text");
			this.m_chkDontStartOnBat.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkDontStartOnBat.TextAlign")));
			this.m_chkDontStartOnBat.Visible = ((bool)(resources.GetObject("m_chkDontStartOnBat.Visible")));
			// 
			// SettingsCtrl
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.m_grpPower);
			this.Controls.Add(this.m_grpIdleTime);
			this.Controls.Add(this.m_grpTaskCompleted);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SettingsCtrl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.m_grpTaskCompleted.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_numUDMinute)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numHours)).EndInit();
			this.m_grpIdleTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_numUDMin3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numUDMin2)).EndInit();
			this.m_grpPower.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private void m_chkStartOnlyAfterSomeTime_CheckedChanged(object sender, EventArgs e)
		{
			// Enabled is flipped rather than copied from Checked, so each spinner pair stays
			// matched to its box only if its starting Enabled state already matched.
			m_numUDMin2.Enabled = !m_numUDMin2.Enabled;
			m_numUDMin3.Enabled = !m_numUDMin3.Enabled;
		}

		private void m_chkStopTaskIfItRunsSomeTime_CheckedChanged(object sender, EventArgs e)
		{
			m_numHours.Enabled = !m_numHours.Enabled;
			m_numUDMinute.Enabled = !m_numUDMinute.Enabled;
		}

		private void m_numUDMinute_ValueChanged(object sender, EventArgs e)
		{
			// Carries a full hour: at 1 hour 59 minutes, one step up gives 60, so hours become 2
			// and minutes 0. At 999 hours the hours spinner stays put and minutes still reset.
			if (m_numUDMinute.Value == m_numUDMinute.Maximum)
			{
				if (m_numHours.Value != m_numHours.Maximum)
					m_numHours.Value++;
				// Raises ValueChanged again, but 0 is not the Maximum, so it does not loop.
				m_numUDMinute.Value = 0;
			}
		}

		/// <summary>
		/// Clamps val into the spinner's range, stopping one below Maximum. With Maximum 60, 75
		/// becomes 59; with Minimum 1, 0 becomes 1.
		/// </summary>
		private void CheckAndSetValues(ref NumericUpDownEx ctrl, int val)
		{
			if (val >= (int)ctrl.Maximum)
				ctrl.Value = ctrl.Maximum - 1;
			else if (val <= (int)ctrl.Minimum)
				ctrl.Value = ctrl.Minimum;
			else
				ctrl.Value = val;
		}
	}
}
