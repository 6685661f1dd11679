/*
 * A modal form for editing one task schedule: a start date and time, an optional end date, and an
 * optional repetition with an interval and a duration. The Settings property moves data in and out
 * of the controls as an AdvancedSettings object. The duration can be entered as hours and minutes
 * or as an end time of day; handlers convert between the two so both stay in step. The
 * ValueChanged event fires on most edits but not while Settings is being assigned. BeginBanner and
 * EndBanner build a readable summary, and OK closes the dialog only after IsValid passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Dialog whose controls are the only store of the schedule; nothing is cached apart from the
	/// guard flags.
	/// </summary>
	public class BtnAdvancedDialog : Form
	{
        private Label m_lblStartDate;
        private DateTimePicker m_dtpStartDate;
        private CheckBox m_chkEndDate;
        private DateTimePickerEx m_dtpEndDate;
        private GroupBox mgrp;
        private CheckBox m_chkRepeatTask;
        private Label m_lblEvery;
        private Label m_lblUntil;
        private RadioButton m_optTime;
        private NumericUpDownEx m_numUDEvery;
        private RadioButton m_optDuration;
        private Label m_lblHours;
        private Label m_lblMinutes;
        private NumericUpDownEx m_numUDHours;
        private NumericUpDownEx m_numUDMinutes;
        private CheckBox m_chkStopIfRunning;
        private Button m_btnCancel;
        private Button m_btnOK;
        private DateTimePickerEx m_dtpTime;
        /// <summary>
        /// Guard between the time picker and the hours/minutes spinners: while true, their change
        /// handlers skip the conversion so one update does not bounce back into the other.
        /// </summary>
        private bool m_IsLock = false;
        /// <summary>
        /// Repeat unit selector: index 0 is read as minutes and index 1 as hours, by Settings and
        /// by IsValid's multiply by 60.
        /// </summary>
        private ComboBox m_domUDTime;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Time display format from the current culture's long time pattern with seconds removed;
        /// built in the constructor and used by BeginBanner.
        /// </summary>
        private string _timeFormat;
        /// <summary>
        /// Raised through AnyValueChanged when a watched control changes, except while the Settings
        /// setter is running.
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// Gets or sets the settings on this dialog
        /// </summary>
        public AdvancedSettings Settings
        {
            get
            {
                // Builds a new object on each read, so changing the returned object does not
                // change the dialog.
                AdvancedSettings settings = new AdvancedSettings();
                settings.StartDate = m_dtpStartDate.Value;
                settings.IsEndDate = m_chkEndDate.Checked;
                settings.EndDate = m_dtpEndDate.Value;
                settings.IsRepeatTask = m_chkRepeatTask.Checked;
                // Index 0 gives true (minutes); index 1 gives false (hours).
                settings.RepeatTimeIsMinutes = !Convert.ToBoolean(m_domUDTime.SelectedIndex);
                settings.RepeatTime = (int)m_numUDEvery.Value;
                settings.Duration = (int)m_numUDMinutes.Value;
                // Duration is stored in whole minutes, for example 1 hour 30 minutes gives 30 + 60
                // × 1 = 90.
                settings.Duration += 60 * (int)m_numUDHours.Value;
                settings.StopIfStillRunning = m_chkStopIfRunning.Checked;
                return settings;
            }

            set
            {
                // Suppresses ValueChanged for every control change made below; it is cleared at
                // the end.
                m_IsInit = true;
                m_dtpStartDate.Value = value.StartDate;
                m_chkEndDate.Checked = value.IsEndDate;
                m_dtpEndDate.Enabled = value.IsEndDate;
                m_dtpEndDate.Value = value.EndDate;
                m_chkRepeatTask.Checked = value.IsRepeatTask;
                if (m_chkRepeatTask.Checked)
                {
                    m_domUDTime.SelectedIndex = Convert.ToInt32(!value.RepeatTimeIsMinutes);
                    m_numUDEvery.Value = value.RepeatTime;
                    // Splits stored minutes back into spinners, for example 90 gives 1 hour and 30
                    // minutes.
                    m_numUDHours.Value = (value.Duration / 60);
                    m_numUDMinutes.Value = (value.Duration % 60);
                    // Called directly so the end time picker matches the loaded duration.
                    Duration_ValueChanged(this, new EventArgs());
                    m_chkStopIfRunning.Checked = value.StopIfStillRunning;
                }
                else
                {
                    // Without repetition, the end time picker shows the start time and the repeat
                    // controls get default values and are disabled.
                    m_dtpTime.Value = m_dtpStartDate.Value;
                    m_dtpTime.Enabled = false;
                    m_numUDEvery.Value = 10;
                    m_numUDEvery.Enabled = false;
                    m_numUDHours.Value = 1;
                    m_numUDHours.Enabled = false;
                    m_numUDMinutes.Enabled = false;
                }
                m_IsInit = false;
            }
        }

        public bool DisableDates
        {
            set
            {
                // Write-only switch: true disables the start and end date inputs. EndBanner checks
                // the start picker's Enabled state, so disabling dates also removes the date part
                // of the summary.
                m_lblStartDate.Enabled = !value;
                m_dtpStartDate.Enabled = !value;
                m_chkEndDate.Enabled = !value;
                // The end date picker is re-enabled only when dates are enabled and the end date
                // box is checked.
                if ((!value) && (m_chkEndDate.Checked))
                {
                    m_dtpEndDate.Enabled = true;
                    return;
                }
                else
                {
                    m_dtpEndDate.Enabled = false;
                }
            }
        }

        public string BeginBanner
        {
            get
            {
                StringBuilder res = new StringBuilder();
                if (m_chkRepeatTask.Checked)
                {
                    // With a unit text such as "hours", the Insert below places '(' before the
                    // last character, giving "Every 2 hour(s) from 9:30".
                    res.Append("Every " +
                        m_numUDEvery.Value.ToString() + ' ' + m_domUDTime.Text);
                    res.Insert(res.Length - 1, '(');
                    res.Append(") from " + m_dtpStartDate.Value.ToString(_timeFormat));

                    res.Append(" for ");
                    // A zero hours or minutes part is left out of the text.
                    if (m_numUDHours.Value != 0)
                    {
                        res.Append(m_numUDHours.Value.ToString() + " hour(s) ");
                    }
                    if (m_numUDMinutes.Value != 0)
                    {
                        res.Append(m_numUDMinutes.Value.ToString() + " minute(s)");
                    }
                }
                else
                {
                    // Without repetition the text is just the start time in the seconds-free
                    // format.
                    res.Append("At " + m_dtpStartDate.Value.ToString(_timeFormat));
                }
                return res.ToString();
            }
        }

        public string EndBanner
        {
            get
            {
                StringBuilder res = new StringBuilder();
                // Empty when the start date picker is disabled, for example after DisableDates is
                // set to true.
                if (m_dtpStartDate.Enabled)
                {
                    res.Append(", starting " + m_dtpStartDate.Value.Date.ToString("d"));
                    if (m_dtpEndDate.Enabled)
                    {
                        res.Append(" and ending " + m_dtpEndDate.Value.Date.ToString("d"));
                    }
                }
                return res.ToString();
            }
        }

        public BtnAdvancedDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Set before AnyValueChanged is attached, so this first selection raises no
            // ValueChanged.
            m_domUDTime.SelectedIndex = 0;
            // The end date and repeat checkboxes have two handlers each; the state handler is
            // attached before AnyValueChanged, so controls are updated before listeners are told.
            m_chkEndDate.CheckedChanged += new EventHandler(m_chkEndDate_CheckedChanged);
            m_chkRepeatTask.CheckedChanged += new EventHandler(m_chkRepeatTask_CheckedChanged);
            m_optDuration.CheckedChanged += new EventHandler(m_optDuration_CheckedChanged);
            m_btnOK.Click += new EventHandler(m_btnOK_Click);

            m_dtpStartDate.ValueChanged += new EventHandler(AnyValueChanged);
            m_dtpEndDate.ValueChanged += new EventHandler(AnyValueChanged);
            m_dtpEndDate.EnabledChanged += new EventHandler(AnyValueChanged);
            m_chkRepeatTask.CheckedChanged += new EventHandler(AnyValueChanged);
            m_numUDEvery.ValueChanged += new EventHandler(AnyValueChanged);
            m_domUDTime.SelectedIndexChanged += new EventHandler(AnyValueChanged);
            m_optTime.CheckedChanged += new EventHandler(AnyValueChanged);
            m_dtpTime.ValueChanged += new EventHandler(m_dtpTime_ValueChanged);
            // The minutes rollover handler is attached before Duration_ValueChanged, so 60 minutes
            // becomes 0 minutes plus one hour before the end time is worked out.
            m_numUDMinutes.ValueChanged += new EventHandler(m_numUDMinutes_ValueChanged);
            m_numUDMinutes.ValueChanged += new EventHandler(Duration_ValueChanged);
            m_numUDHours.ValueChanged += new EventHandler(Duration_ValueChanged);
            m_numUDHours.ValueChanged += new EventHandler(AnyValueChanged);
            m_numUDMinutes.ValueChanged += new EventHandler(AnyValueChanged);
            m_dtpStartDate.Format = DateTimePickerFormat.Custom;
            m_dtpStartDate.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
            m_dtpEndDate.Format = DateTimePickerFormat.Custom;
            m_dtpEndDate.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
            m_dtpTime.Format = DateTimePickerFormat.Custom;
            _timeFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            // Strips seconds from the pattern: "h:mm:ss tt" becomes "h:mms tt" after this line and
            // "h:mm tt" after the next; "HH:mm:ss" becomes "HH:mm".
            _timeFormat = _timeFormat.Replace(":s", string.Empty);
            _timeFormat = _timeFormat.Replace("s", string.Empty);
            m_dtpTime.CustomFormat = _timeFormat;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing  &&  components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BtnAdvancedDialog));
            this.m_lblStartDate = new System.Windows.Forms.Label();
            this.m_dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.m_chkEndDate = new System.Windows.Forms.CheckBox();
            this.m_dtpEndDate = new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.DateTimePickerEx();
            this.mgrp = new System.Windows.Forms.GroupBox();
            this.m_optTime = new System.Windows.Forms.RadioButton();
            this.m_domUDTime = new System.Windows.Forms.ComboBox();
            this.m_chkStopIfRunning = new System.Windows.Forms.CheckBox();
            this.m_lblMinutes = new System.Windows.Forms.Label();
            this.m_numUDMinutes = new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.NumericUpDownEx();
            this.m_lblHours = new System.Windows.Forms.Label();
            this.m_numUDHours = new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.NumericUpDownEx();
            this.m_dtpTime = new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.DateTimePickerEx();
            this.m_optDuration = new System.Windows.Forms.RadioButton();
            this.m_lblUntil = new System.Windows.Forms.Label();
            this.m_numUDEvery = new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.NumericUpDownEx();
            this.m_lblEvery = new System.Windows.Forms.Label();
            this.m_chkRepeatTask = new System.Windows.Forms.CheckBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.mgrp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDEvery)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblStartDate
            // 
            this.m_lblStartDate.AccessibleDescription = resources.GetString("m_lblStartDate.AccessibleDescription");
            this.m_lblStartDate.AccessibleName = resources.GetString("m_lblStartDate.AccessibleName");
            this.m_lblStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblStartDate.Anchor")));
            this.m_lblStartDate.AutoSize = ((bool)(resources.GetObject("m_lblStartDate.AutoSize")));
            this.m_lblStartDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblStartDate.Dock")));
            this.m_lblStartDate.Enabled = ((bool)(resources.GetObject("m_lblStartDate.Enabled")));
            this.m_lblStartDate.Font = ((System.Drawing.Font)(resources.GetObject("m_lblStartDate.Font")));
            this.m_lblStartDate.Image = ((System.Drawing.Image)(resources.GetObject("m_lblStartDate.Image")));
            this.m_lblStartDate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblStartDate.ImageAlign")));
            this.m_lblStartDate.ImageIndex = ((int)(resources.GetObject("m_lblStartDate.ImageIndex")));
            this.m_lblStartDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblStartDate.ImeMode")));
            this.m_lblStartDate.Location = ((System.Drawing.Point)(resources.GetObject("m_lblStartDate.Location")));
            this.m_lblStartDate.Name = "m_lblStartDate";
            this.m_lblStartDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblStartDate.RightToLeft")));
            this.m_lblStartDate.Size = ((System.Drawing.Size)(resources.GetObject("m_lblStartDate.Size")));
            this.m_lblStartDate.TabIndex = ((int)(resources.GetObject("m_lblStartDate.TabIndex")));
            this.m_lblStartDate.Text = resources.GetString("m_lblStartDate.Text");
            this.m_lblStartDate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblStartDate.TextAlign")));
            this.m_lblStartDate.Visible = ((bool)(resources.GetObject("m_lblStartDate.Visible")));
            // 
            // m_dtpStartDate
            // 
            this.m_dtpStartDate.AccessibleDescription = resources.GetString("m_dtpStartDate.AccessibleDescription");
            this.m_dtpStartDate.AccessibleName = resources.GetString("m_dtpStartDate.AccessibleName");
            this.m_dtpStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_dtpStartDate.Anchor")));
            this.m_dtpStartDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_dtpStartDate.BackgroundImage")));
            this.m_dtpStartDate.CalendarFont = ((System.Drawing.Font)(resources.GetObject("m_dtpStartDate.CalendarFont")));
            this.m_dtpStartDate.CustomFormat = "H:mm";
            this.m_dtpStartDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_dtpStartDate.Dock")));
            this.m_dtpStartDate.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_dtpStartDate.DropDownAlign")));
            this.m_dtpStartDate.Enabled = ((bool)(resources.GetObject("m_dtpStartDate.Enabled")));
            this.m_dtpStartDate.Font = ((System.Drawing.Font)(resources.GetObject("m_dtpStartDate.Font")));
            this.m_dtpStartDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_dtpStartDate.ImeMode")));
            this.m_dtpStartDate.Location = ((System.Drawing.Point)(resources.GetObject("m_dtpStartDate.Location")));
            this.m_dtpStartDate.Name = "m_dtpStartDate";
            this.m_dtpStartDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_dtpStartDate.RightToLeft")));
            this.m_dtpStartDate.Size = ((System.Drawing.Size)(resources.GetObject("m_dtpStartDate.Size")));
            this.m_dtpStartDate.TabIndex = ((int)(resources.GetObject("m_dtpStartDate.TabIndex")));
            this.m_dtpStartDate.Visible = ((bool)(resources.GetObject("m_dtpStartDate.Visible")));
            // 
            // m_chkEndDate
            // 
            this.m_chkEndDate.AccessibleDescription = resources.GetString("m_chkEndDate.AccessibleDescription");
            this.m_chkEndDate.AccessibleName = resources.GetString("m_chkEndDate.AccessibleName");
            this.m_chkEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkEndDate.Anchor")));
            this.m_chkEndDate.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkEndDate.Appearance")));
            this.m_chkEndDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkEndDate.BackgroundImage")));
            this.m_chkEndDate.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkEndDate.CheckAlign")));
            this.m_chkEndDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkEndDate.Dock")));
            this.m_chkEndDate.Enabled = ((bool)(resources.GetObject("m_chkEndDate.Enabled")));
            this.m_chkEndDate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkEndDate.FlatStyle")));
            this.m_chkEndDate.Font = ((System.Drawing.Font)(resources.GetObject("m_chkEndDate.Font")));
            this.m_chkEndDate.Image = ((System.Drawing.Image)(resources.GetObject("m_chkEndDate.Image")));
            this.m_chkEndDate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkEndDate.ImageAlign")));
            this.m_chkEndDate.ImageIndex = ((int)(resources.GetObject("m_chkEndDate.ImageIndex")));
            this.m_chkEndDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkEndDate.ImeMode")));
            this.m_chkEndDate.Location = ((System.Drawing.Point)(resources.GetObject("m_chkEndDate.Location")));
            this.m_chkEndDate.Name = "m_chkEndDate";
            this.m_chkEndDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkEndDate.RightToLeft")));
            this.m_chkEndDate.Size = ((System.Drawing.Size)(resources.GetObject("m_chkEndDate.Size")));
            this.m_chkEndDate.TabIndex = ((int)(resources.GetObject("m_chkEndDate.TabIndex")));
            this.m_chkEndDate.Text = resources.GetString("m_chkEndDate.Text");
            this.m_chkEndDate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkEndDate.TextAlign")));
            this.m_chkEndDate.Visible = ((bool)(resources.GetObject("m_chkEndDate.Visible")));
            // 
            // m_dtpEndDate
            // 
            this.m_dtpEndDate.AccessibleDescription = resources.GetString("m_dtpEndDate.AccessibleDescription");
            this.m_dtpEndDate.AccessibleName = resources.GetString("m_dtpEndDate.AccessibleName");
            this.m_dtpEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_dtpEndDate.Anchor")));
            this.m_dtpEndDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_dtpEndDate.BackgroundImage")));
            this.m_dtpEndDate.CalendarFont = ((System.Drawing.Font)(resources.GetObject("m_dtpEndDate.CalendarFont")));
            this.m_dtpEndDate.CustomFormat = "H:mm";
            this.m_dtpEndDate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_dtpEndDate.Dock")));
            this.m_dtpEndDate.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_dtpEndDate.DropDownAlign")));
            this.m_dtpEndDate.Enabled = ((bool)(resources.GetObject("m_dtpEndDate.Enabled")));
            this.m_dtpEndDate.Font = ((System.Drawing.Font)(resources.GetObject("m_dtpEndDate.Font")));
            this.m_dtpEndDate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_dtpEndDate.ImeMode")));
            this.m_dtpEndDate.Location = ((System.Drawing.Point)(resources.GetObject("m_dtpEndDate.Location")));
            this.m_dtpEndDate.Name = "m_dtpEndDate";
            this.m_dtpEndDate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_dtpEndDate.RightToLeft")));
            this.m_dtpEndDate.Size = ((System.Drawing.Size)(resources.GetObject("m_dtpEndDate.Size")));
            this.m_dtpEndDate.TabIndex = ((int)(resources.GetObject("m_dtpEndDate.TabIndex")));
            this.m_dtpEndDate.Visible = ((bool)(resources.GetObject("m_dtpEndDate.Visible")));
            // 
            // mgrp
            // 
            this.mgrp.AccessibleDescription = resources.GetString("mgrp.AccessibleDescription");
            this.mgrp.AccessibleName = resources.GetString("mgrp.AccessibleName");
            this.mgrp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mgrp.Anchor")));
            this.mgrp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mgrp.BackgroundImage")));
            this.mgrp.Controls.Add(this.m_optTime);
            this.mgrp.Controls.Add(this.m_domUDTime);
            this.mgrp.Controls.Add(this.m_chkStopIfRunning);
            this.mgrp.Controls.Add(this.m_lblMinutes);
            this.mgrp.Controls.Add(this.m_numUDMinutes);
            this.mgrp.Controls.Add(this.m_lblHours);
            this.mgrp.Controls.Add(this.m_numUDHours);
            this.mgrp.Controls.Add(this.m_dtpTime);
            this.mgrp.Controls.Add(this.m_optDuration);
            this.mgrp.Controls.Add(this.m_lblUntil);
            this.mgrp.Controls.Add(this.m_numUDEvery);
            this.mgrp.Controls.Add(this.m_lblEvery);
            this.mgrp.Controls.Add(this.m_chkRepeatTask);
            this.mgrp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mgrp.Dock")));
            this.mgrp.Enabled = ((bool)(resources.GetObject("mgrp.Enabled")));
            this.mgrp.Font = ((System.Drawing.Font)(resources.GetObject("mgrp.Font")));
            this.mgrp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mgrp.ImeMode")));
            this.mgrp.Location = ((System.Drawing.Point)(resources.GetObject("mgrp.Location")));
            this.mgrp.Name = "mgrp";
            this.mgrp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mgrp.RightToLeft")));
            this.mgrp.Size = ((System.Drawing.Size)(resources.GetObject("mgrp.Size")));
            this.mgrp.TabIndex = ((int)(resources.GetObject("mgrp.TabIndex")));
            this.mgrp.TabStop = false;
            this.mgrp.Text = resources.GetString("mgrp.Text");
            this.mgrp.Visible = ((bool)(resources.GetObject("mgrp.Visible")));
            // 
            // m_optTime
            // 
            this.m_optTime.AccessibleDescription = resources.GetString("m_optTime.AccessibleDescription");
            this.m_optTime.AccessibleName = resources.GetString("m_optTime.AccessibleName");
            this.m_optTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_optTime.Anchor")));
            this.m_optTime.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_optTime.Appearance")));
            this.m_optTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_optTime.BackgroundImage")));
            this.m_optTime.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optTime.CheckAlign")));
            this.m_optTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_optTime.Dock")));
            this.m_optTime.Enabled = ((bool)(resources.GetObject("m_optTime.Enabled")));
            this.m_optTime.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_optTime.FlatStyle")));
            this.m_optTime.Font = ((System.Drawing.Font)(resources.GetObject("m_optTime.Font")));
            this.m_optTime.Image = ((System.Drawing.Image)(resources.GetObject("m_optTime.Image")));
            this.m_optTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optTime.ImageAlign")));
            this.m_optTime.ImageIndex = ((int)(resources.GetObject("m_optTime.ImageIndex")));
            this.m_optTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_optTime.ImeMode")));
            this.m_optTime.Location = ((System.Drawing.Point)(resources.GetObject("m_optTime.Location")));
            this.m_optTime.Name = "m_optTime";
            this.m_optTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_optTime.RightToLeft")));
            this.m_optTime.Size = ((System.Drawing.Size)(resources.GetObject("m_optTime.Size")));
            this.m_optTime.TabIndex = ((int)(resources.GetObject("m_optTime.TabIndex")));
            this.m_optTime.Text = resources.GetString("m_optTime.Text");
            this.m_optTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optTime.TextAlign")));
            this.m_optTime.Visible = ((bool)(resources.GetObject("m_optTime.Visible")));
            // 
            // m_domUDTime
            // 
            this.m_domUDTime.AccessibleDescription = resources.GetString("m_domUDTime.AccessibleDescription");
            this.m_domUDTime.AccessibleName = resources.GetString("m_domUDTime.AccessibleName");
            this.m_domUDTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_domUDTime.Anchor")));
            this.m_domUDTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_domUDTime.BackgroundImage")));
            this.m_domUDTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_domUDTime.Dock")));
            this.m_domUDTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_domUDTime.Enabled = ((bool)(resources.GetObject("m_domUDTime.Enabled")));
            this.m_domUDTime.Font = ((System.Drawing.Font)(resources.GetObject("m_domUDTime.Font")));
            this.m_domUDTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_domUDTime.ImeMode")));
            this.m_domUDTime.IntegralHeight = ((bool)(resources.GetObject("m_domUDTime.IntegralHeight")));
            this.m_domUDTime.ItemHeight = ((int)(resources.GetObject("m_domUDTime.ItemHeight")));
            this.m_domUDTime.Items.AddRange(new object[] {
            resources.GetString("m_domUDTime.Items"),
            resources.GetString("m_domUDTime.Items1")});
            this.m_domUDTime.Location = ((System.Drawing.Point)(resources.GetObject("m_domUDTime.Location")));
            this.m_domUDTime.MaxDropDownItems = ((int)(resources.GetObject("m_domUDTime.MaxDropDownItems")));
            this.m_domUDTime.MaxLength = ((int)(resources.GetObject("m_domUDTime.MaxLength")));
            this.m_domUDTime.Name = "m_domUDTime";
            this.m_domUDTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_domUDTime.RightToLeft")));
            this.m_domUDTime.Size = ((System.Drawing.Size)(resources.GetObject("m_domUDTime.Size")));
            this.m_domUDTime.TabIndex = ((int)(resources.GetObject("m_domUDTime.TabIndex")));
            this.m_domUDTime.Text = resources.GetString("m_domUDTime.Text");
            this.m_domUDTime.Visible = ((bool)(resources.GetObject("m_domUDTime.Visible")));
            // 
            // m_chkStopIfRunning
            // 
            this.m_chkStopIfRunning.AccessibleDescription = resources.GetString("m_chkStopIfRunning.AccessibleDescription");
            this.m_chkStopIfRunning.AccessibleName = resources.GetString("m_chkStopIfRunning.AccessibleName");
            this.m_chkStopIfRunning.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkStopIfRunning.Anchor")));
            this.m_chkStopIfRunning.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkStopIfRunning.Appearance")));
            this.m_chkStopIfRunning.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkStopIfRunning.BackgroundImage")));
            this.m_chkStopIfRunning.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopIfRunning.CheckAlign")));
            this.m_chkStopIfRunning.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkStopIfRunning.Dock")));
            this.m_chkStopIfRunning.Enabled = ((bool)(resources.GetObject("m_chkStopIfRunning.Enabled")));
            this.m_chkStopIfRunning.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkStopIfRunning.FlatStyle")));
            this.m_chkStopIfRunning.Font = ((System.Drawing.Font)(resources.GetObject("m_chkStopIfRunning.Font")));
            this.m_chkStopIfRunning.Image = ((System.Drawing.Image)(resources.GetObject("m_chkStopIfRunning.Image")));
            this.m_chkStopIfRunning.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopIfRunning.ImageAlign")));
            this.m_chkStopIfRunning.ImageIndex = ((int)(resources.GetObject("m_chkStopIfRunning.ImageIndex")));
            this.m_chkStopIfRunning.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkStopIfRunning.ImeMode")));
            this.m_chkStopIfRunning.Location = ((System.Drawing.Point)(resources.GetObject("m_chkStopIfRunning.Location")));
            this.m_chkStopIfRunning.Name = "m_chkStopIfRunning";
            this.m_chkStopIfRunning.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkStopIfRunning.RightToLeft")));
            this.m_chkStopIfRunning.Size = ((System.Drawing.Size)(resources.GetObject("m_chkStopIfRunning.Size")));
            this.m_chkStopIfRunning.TabIndex = ((int)(resources.GetObject("m_chkStopIfRunning.TabIndex")));
            this.m_chkStopIfRunning.Text = resources.GetString("m_chkStopIfRunning.Text");
            this.m_chkStopIfRunning.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkStopIfRunning.TextAlign")));
            this.m_chkStopIfRunning.Visible = ((bool)(resources.GetObject("m_chkStopIfRunning.Visible")));
            // 
            // m_lblMinutes
            // 
            this.m_lblMinutes.AccessibleDescription = resources.GetString("m_lblMinutes.AccessibleDescription");
            this.m_lblMinutes.AccessibleName = resources.GetString("m_lblMinutes.AccessibleName");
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
            // m_numUDMinutes
            // 
            this.m_numUDMinutes.AccessibleDescription = resources.GetString("m_numUDMinutes.AccessibleDescription");
            this.m_numUDMinutes.AccessibleName = resources.GetString("m_numUDMinutes.AccessibleName");
            this.m_numUDMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numUDMinutes.Anchor")));
            this.m_numUDMinutes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numUDMinutes.Dock")));
            this.m_numUDMinutes.Enabled = ((bool)(resources.GetObject("m_numUDMinutes.Enabled")));
            this.m_numUDMinutes.Font = ((System.Drawing.Font)(resources.GetObject("m_numUDMinutes.Font")));
            this.m_numUDMinutes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numUDMinutes.ImeMode")));
            this.m_numUDMinutes.Location = ((System.Drawing.Point)(resources.GetObject("m_numUDMinutes.Location")));
            this.m_numUDMinutes.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.m_numUDMinutes.Name = "m_numUDMinutes";
            this.m_numUDMinutes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numUDMinutes.RightToLeft")));
            this.m_numUDMinutes.Size = ((System.Drawing.Size)(resources.GetObject("m_numUDMinutes.Size")));
            this.m_numUDMinutes.TabIndex = ((int)(resources.GetObject("m_numUDMinutes.TabIndex")));
            this.m_numUDMinutes.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numUDMinutes.TextAlign")));
            this.m_numUDMinutes.ThousandsSeparator = ((bool)(resources.GetObject("m_numUDMinutes.ThousandsSeparator")));
            this.m_numUDMinutes.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numUDMinutes.UpDownAlign")));
            this.m_numUDMinutes.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.m_numUDMinutes.Visible = ((bool)(resources.GetObject("m_numUDMinutes.Visible")));
            // 
            // m_lblHours
            // 
            this.m_lblHours.AccessibleDescription = resources.GetString("m_lblHours.AccessibleDescription");
            this.m_lblHours.AccessibleName = resources.GetString("m_lblHours.AccessibleName");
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
            // m_numUDHours
            // 
            this.m_numUDHours.AccessibleDescription = resources.GetString("m_numUDHours.AccessibleDescription");
            this.m_numUDHours.AccessibleName = resources.GetString("m_numUDHours.AccessibleName");
            this.m_numUDHours.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numUDHours.Anchor")));
            this.m_numUDHours.BackColor = System.Drawing.SystemColors.Window;
            this.m_numUDHours.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numUDHours.Dock")));
            this.m_numUDHours.Enabled = ((bool)(resources.GetObject("m_numUDHours.Enabled")));
            this.m_numUDHours.Font = ((System.Drawing.Font)(resources.GetObject("m_numUDHours.Font")));
            this.m_numUDHours.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numUDHours.ImeMode")));
            this.m_numUDHours.Location = ((System.Drawing.Point)(resources.GetObject("m_numUDHours.Location")));
            this.m_numUDHours.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.m_numUDHours.Name = "m_numUDHours";
            this.m_numUDHours.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numUDHours.RightToLeft")));
            this.m_numUDHours.Size = ((System.Drawing.Size)(resources.GetObject("m_numUDHours.Size")));
            this.m_numUDHours.TabIndex = ((int)(resources.GetObject("m_numUDHours.TabIndex")));
            this.m_numUDHours.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numUDHours.TextAlign")));
            this.m_numUDHours.ThousandsSeparator = ((bool)(resources.GetObject("m_numUDHours.ThousandsSeparator")));
            this.m_numUDHours.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numUDHours.UpDownAlign")));
            this.m_numUDHours.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numUDHours.Visible = ((bool)(resources.GetObject("m_numUDHours.Visible")));
            // 
            // m_dtpTime
            // 
            this.m_dtpTime.AccessibleDescription = resources.GetString("m_dtpTime.AccessibleDescription");
            this.m_dtpTime.AccessibleName = resources.GetString("m_dtpTime.AccessibleName");
            this.m_dtpTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_dtpTime.Anchor")));
            this.m_dtpTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_dtpTime.BackgroundImage")));
            this.m_dtpTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("m_dtpTime.CalendarFont")));
            this.m_dtpTime.CustomFormat = "H:mm";
            this.m_dtpTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_dtpTime.Dock")));
            this.m_dtpTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_dtpTime.DropDownAlign")));
            this.m_dtpTime.Enabled = ((bool)(resources.GetObject("m_dtpTime.Enabled")));
            this.m_dtpTime.Font = ((System.Drawing.Font)(resources.GetObject("m_dtpTime.Font")));
            this.m_dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_dtpTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_dtpTime.ImeMode")));
            this.m_dtpTime.Location = ((System.Drawing.Point)(resources.GetObject("m_dtpTime.Location")));
            this.m_dtpTime.Name = "m_dtpTime";
            this.m_dtpTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_dtpTime.RightToLeft")));
            this.m_dtpTime.ShowUpDown = true;
            this.m_dtpTime.Size = ((System.Drawing.Size)(resources.GetObject("m_dtpTime.Size")));
            this.m_dtpTime.TabIndex = ((int)(resources.GetObject("m_dtpTime.TabIndex")));
            this.m_dtpTime.Visible = ((bool)(resources.GetObject("m_dtpTime.Visible")));
            // 
            // m_optDuration
            // 
            this.m_optDuration.AccessibleDescription = resources.GetString("m_optDuration.AccessibleDescription");
            this.m_optDuration.AccessibleName = resources.GetString("m_optDuration.AccessibleName");
            this.m_optDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_optDuration.Anchor")));
            this.m_optDuration.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_optDuration.Appearance")));
            this.m_optDuration.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_optDuration.BackgroundImage")));
            this.m_optDuration.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optDuration.CheckAlign")));
            this.m_optDuration.Checked = true;
            this.m_optDuration.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_optDuration.Dock")));
            this.m_optDuration.Enabled = ((bool)(resources.GetObject("m_optDuration.Enabled")));
            this.m_optDuration.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_optDuration.FlatStyle")));
            this.m_optDuration.Font = ((System.Drawing.Font)(resources.GetObject("m_optDuration.Font")));
            this.m_optDuration.Image = ((System.Drawing.Image)(resources.GetObject("m_optDuration.Image")));
            this.m_optDuration.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optDuration.ImageAlign")));
            this.m_optDuration.ImageIndex = ((int)(resources.GetObject("m_optDuration.ImageIndex")));
            this.m_optDuration.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_optDuration.ImeMode")));
            this.m_optDuration.Location = ((System.Drawing.Point)(resources.GetObject("m_optDuration.Location")));
            this.m_optDuration.Name = "m_optDuration";
            this.m_optDuration.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_optDuration.RightToLeft")));
            this.m_optDuration.Size = ((System.Drawing.Size)(resources.GetObject("m_optDuration.Size")));
            this.m_optDuration.TabIndex = ((int)(resources.GetObject("m_optDuration.TabIndex")));
            this.m_optDuration.TabStop = true;
            this.m_optDuration.Text = resources.GetString("m_optDuration.Text");
            this.m_optDuration.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optDuration.TextAlign")));
            this.m_optDuration.Visible = ((bool)(resources.GetObject("m_optDuration.Visible")));
            // 
            // m_lblUntil
            // 
            this.m_lblUntil.AccessibleDescription = resources.GetString("m_lblUntil.AccessibleDescription");
            this.m_lblUntil.AccessibleName = resources.GetString("m_lblUntil.AccessibleName");
            this.m_lblUntil.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblUntil.Anchor")));
            this.m_lblUntil.AutoSize = ((bool)(resources.GetObject("m_lblUntil.AutoSize")));
            this.m_lblUntil.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblUntil.Dock")));
            this.m_lblUntil.Enabled = ((bool)(resources.GetObject("m_lblUntil.Enabled")));
            this.m_lblUntil.Font = ((System.Drawing.Font)(resources.GetObject("m_lblUntil.Font")));
            this.m_lblUntil.Image = ((System.Drawing.Image)(resources.GetObject("m_lblUntil.Image")));
            this.m_lblUntil.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblUntil.ImageAlign")));
            this.m_lblUntil.ImageIndex = ((int)(resources.GetObject("m_lblUntil.ImageIndex")));
            this.m_lblUntil.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblUntil.ImeMode")));
            this.m_lblUntil.Location = ((System.Drawing.Point)(resources.GetObject("m_lblUntil.Location")));
            this.m_lblUntil.Name = "m_lblUntil";
            this.m_lblUntil.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblUntil.RightToLeft")));
            this.m_lblUntil.Size = ((System.Drawing.Size)(resources.GetObject("m_lblUntil.Size")));
            this.m_lblUntil.TabIndex = ((int)(resources.GetObject("m_lblUntil.TabIndex")));
            this.m_lblUntil.Text = resources.GetString("m_lblUntil.Text");
            this.m_lblUntil.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblUntil.TextAlign")));
            this.m_lblUntil.Visible = ((bool)(resources.GetObject("m_lblUntil.Visible")));
            // 
            // m_numUDEvery
            // 
            this.m_numUDEvery.AccessibleDescription = resources.GetString("m_numUDEvery.AccessibleDescription");
            this.m_numUDEvery.AccessibleName = resources.GetString("m_numUDEvery.AccessibleName");
            this.m_numUDEvery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numUDEvery.Anchor")));
            this.m_numUDEvery.BackColor = System.Drawing.SystemColors.Window;
            this.m_numUDEvery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numUDEvery.Dock")));
            this.m_numUDEvery.Enabled = ((bool)(resources.GetObject("m_numUDEvery.Enabled")));
            this.m_numUDEvery.Font = ((System.Drawing.Font)(resources.GetObject("m_numUDEvery.Font")));
            this.m_numUDEvery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numUDEvery.ImeMode")));
            this.m_numUDEvery.Location = ((System.Drawing.Point)(resources.GetObject("m_numUDEvery.Location")));
            this.m_numUDEvery.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.m_numUDEvery.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numUDEvery.Name = "m_numUDEvery";
            this.m_numUDEvery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numUDEvery.RightToLeft")));
            this.m_numUDEvery.Size = ((System.Drawing.Size)(resources.GetObject("m_numUDEvery.Size")));
            this.m_numUDEvery.TabIndex = ((int)(resources.GetObject("m_numUDEvery.TabIndex")));
            this.m_numUDEvery.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numUDEvery.TextAlign")));
            this.m_numUDEvery.ThousandsSeparator = ((bool)(resources.GetObject("m_numUDEvery.ThousandsSeparator")));
            this.m_numUDEvery.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numUDEvery.UpDownAlign")));
            this.m_numUDEvery.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numUDEvery.Visible = ((bool)(resources.GetObject("m_numUDEvery.Visible")));
            // 
            // m_lblEvery
            // 
            this.m_lblEvery.AccessibleDescription = resources.GetString("m_lblEvery.AccessibleDescription");
            this.m_lblEvery.AccessibleName = resources.GetString("m_lblEvery.AccessibleName");
            this.m_lblEvery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblEvery.Anchor")));
            this.m_lblEvery.AutoSize = ((bool)(resources.GetObject("m_lblEvery.AutoSize")));
            this.m_lblEvery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblEvery.Dock")));
            this.m_lblEvery.Enabled = ((bool)(resources.GetObject("m_lblEvery.Enabled")));
            this.m_lblEvery.Font = ((System.Drawing.Font)(resources.GetObject("m_lblEvery.Font")));
            this.m_lblEvery.Image = ((System.Drawing.Image)(resources.GetObject("m_lblEvery.Image")));
            this.m_lblEvery.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblEvery.ImageAlign")));
            this.m_lblEvery.ImageIndex = ((int)(resources.GetObject("m_lblEvery.ImageIndex")));
            this.m_lblEvery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblEvery.ImeMode")));
            this.m_lblEvery.Location = ((System.Drawing.Point)(resources.GetObject("m_lblEvery.Location")));
            this.m_lblEvery.Name = "m_lblEvery";
            this.m_lblEvery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblEvery.RightToLeft")));
            this.m_lblEvery.Size = ((System.Drawing.Size)(resources.GetObject("m_lblEvery.Size")));
            this.m_lblEvery.TabIndex = ((int)(resources.GetObject("m_lblEvery.TabIndex")));
            this.m_lblEvery.Text = resources.GetString("m_lblEvery.Text");
            this.m_lblEvery.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblEvery.TextAlign")));
            this.m_lblEvery.Visible = ((bool)(resources.GetObject("m_lblEvery.Visible")));
            // 
            // m_chkRepeatTask
            // 
            this.m_chkRepeatTask.AccessibleDescription = resources.GetString("m_chkRepeatTask.AccessibleDescription");
            this.m_chkRepeatTask.AccessibleName = resources.GetString("m_chkRepeatTask.AccessibleName");
            this.m_chkRepeatTask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chkRepeatTask.Anchor")));
            this.m_chkRepeatTask.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_chkRepeatTask.Appearance")));
            this.m_chkRepeatTask.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chkRepeatTask.BackgroundImage")));
            this.m_chkRepeatTask.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkRepeatTask.CheckAlign")));
            this.m_chkRepeatTask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chkRepeatTask.Dock")));
            this.m_chkRepeatTask.Enabled = ((bool)(resources.GetObject("m_chkRepeatTask.Enabled")));
            this.m_chkRepeatTask.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_chkRepeatTask.FlatStyle")));
            this.m_chkRepeatTask.Font = ((System.Drawing.Font)(resources.GetObject("m_chkRepeatTask.Font")));
            this.m_chkRepeatTask.Image = ((System.Drawing.Image)(resources.GetObject("m_chkRepeatTask.Image")));
            this.m_chkRepeatTask.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkRepeatTask.ImageAlign")));
            this.m_chkRepeatTask.ImageIndex = ((int)(resources.GetObject("m_chkRepeatTask.ImageIndex")));
            this.m_chkRepeatTask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chkRepeatTask.ImeMode")));
            this.m_chkRepeatTask.Location = ((System.Drawing.Point)(resources.GetObject("m_chkRepeatTask.Location")));
            this.m_chkRepeatTask.Name = "m_chkRepeatTask";
            this.m_chkRepeatTask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chkRepeatTask.RightToLeft")));
            this.m_chkRepeatTask.Size = ((System.Drawing.Size)(resources.GetObject("m_chkRepeatTask.Size")));
            this.m_chkRepeatTask.TabIndex = ((int)(resources.GetObject("m_chkRepeatTask.TabIndex")));
            this.m_chkRepeatTask.Text = resources.GetString("m_chkRepeatTask.Text");
            this.m_chkRepeatTask.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_chkRepeatTask.TextAlign")));
            this.m_chkRepeatTask.Visible = ((bool)(resources.GetObject("m_chkRepeatTask.Visible")));
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.AccessibleDescription = resources.GetString("m_btnCancel.AccessibleDescription");
            this.m_btnCancel.AccessibleName = resources.GetString("m_btnCancel.AccessibleName");
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnCancel.Anchor")));
            this.m_btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.BackgroundImage")));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnCancel.Dock")));
            this.m_btnCancel.Enabled = ((bool)(resources.GetObject("m_btnCancel.Enabled")));
            this.m_btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnCancel.FlatStyle")));
            this.m_btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("m_btnCancel.Font")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnCancel.ImageAlign")));
            this.m_btnCancel.ImageIndex = ((int)(resources.GetObject("m_btnCancel.ImageIndex")));
            this.m_btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnCancel.ImeMode")));
            this.m_btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("m_btnCancel.Location")));
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnCancel.RightToLeft")));
            this.m_btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("m_btnCancel.Size")));
            this.m_btnCancel.TabIndex = ((int)(resources.GetObject("m_btnCancel.TabIndex")));
            this.m_btnCancel.Text = resources.GetString("m_btnCancel.Text");
            this.m_btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnCancel.TextAlign")));
            this.m_btnCancel.Visible = ((bool)(resources.GetObject("m_btnCancel.Visible")));
            // 
            // m_btnOK
            // 
            this.m_btnOK.AccessibleDescription = resources.GetString("m_btnOK.AccessibleDescription");
            this.m_btnOK.AccessibleName = resources.GetString("m_btnOK.AccessibleName");
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnOK.Anchor")));
            this.m_btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnOK.BackgroundImage")));
            this.m_btnOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnOK.Dock")));
            this.m_btnOK.Enabled = ((bool)(resources.GetObject("m_btnOK.Enabled")));
            this.m_btnOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnOK.FlatStyle")));
            this.m_btnOK.Font = ((System.Drawing.Font)(resources.GetObject("m_btnOK.Font")));
            this.m_btnOK.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOK.Image")));
            this.m_btnOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnOK.ImageAlign")));
            this.m_btnOK.ImageIndex = ((int)(resources.GetObject("m_btnOK.ImageIndex")));
            this.m_btnOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnOK.ImeMode")));
            this.m_btnOK.Location = ((System.Drawing.Point)(resources.GetObject("m_btnOK.Location")));
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnOK.RightToLeft")));
            this.m_btnOK.Size = ((System.Drawing.Size)(resources.GetObject("m_btnOK.Size")));
            this.m_btnOK.TabIndex = ((int)(resources.GetObject("m_btnOK.TabIndex")));
            this.m_btnOK.Text = resources.GetString("m_btnOK.Text");
            this.m_btnOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnOK.TextAlign")));
            this.m_btnOK.Visible = ((bool)(resources.GetObject("m_btnOK.Visible")));
            // 
            // BtnAdvancedDialog
            // 
            this.AcceptButton = this.m_btnOK;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.mgrp);
            this.Controls.Add(this.m_dtpEndDate);
            this.Controls.Add(this.m_chkEndDate);
            this.Controls.Add(this.m_dtpStartDate);
            this.Controls.Add(this.m_lblStartDate);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "BtnAdvancedDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.mgrp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numUDEvery)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void m_chkEndDate_CheckedChanged(object sender, EventArgs e)
        {
            // Toggles rather than copies the checkbox, so this relies on the picker's Enabled
            // state already matching the checkbox before the click.
            m_dtpEndDate.Enabled = !m_dtpEndDate.Enabled;
            return;
        }

        private void m_chkRepeatTask_CheckedChanged(object sender, EventArgs e)
        {
            // Flips every repeat-related control; this relies on them all sharing one enabled
            // state that matches the checkbox.
            m_chkStopIfRunning.Enabled = !m_chkStopIfRunning.Enabled;
            m_numUDEvery.Enabled = !m_numUDEvery.Enabled;
            m_lblEvery.Enabled = !m_lblEvery.Enabled;
            m_lblHours.Enabled = !m_lblHours.Enabled;
            m_lblMinutes.Enabled = !m_lblMinutes.Enabled;
            m_lblUntil.Enabled = !m_lblUntil.Enabled;
            m_domUDTime.Enabled = !m_domUDTime.Enabled;
            m_optDuration.Enabled = !m_optDuration.Enabled;
            m_optTime.Enabled = !m_optTime.Enabled;
            // Once the group is on, only the input that matches the chosen radio option is
            // enabled: the hours/minutes spinners for duration or the time picker for end time.
            if (m_optDuration.Enabled)
            {
                if (m_optDuration.Checked)
                {
                    m_numUDHours.Enabled = true;
                    m_numUDMinutes.Enabled = true;
                    return;
                }
                else
                {
                    m_dtpTime.Enabled = true;
                }
            }
            else
            {
                m_numUDHours.Enabled = false;
                m_numUDMinutes.Enabled = false;
                m_dtpTime.Enabled = false;
            }
            return;
        }

        private void m_optDuration_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for both radio buttons' changes through this one handler, flipping the spinners
            // and the time picker so only one way of entering duration is active.
            m_numUDHours.Enabled = !m_numUDHours.Enabled;
            m_numUDMinutes.Enabled = !m_numUDMinutes.Enabled;
            m_dtpTime.Enabled = !m_dtpTime.Enabled;
            // On switching to the end time option, the spinners are refilled from the current time
            // picker value.
            if (!m_optDuration.Checked)
            {
                ConvertTime2Duration();
            }
            return;
        }

        private bool IsValid
        {
            get
            {
                int startTimeInMinutes;
                int repeatTimeInMinutes;
                if (m_chkEndDate.Checked)
                {
                    DateTime startDate = m_dtpStartDate.Value;
                    // Compares dates only, so an end date equal to the start date is accepted.
                    if (startDate.Date > m_dtpEndDate.Value.Date)
                    {
                        MessageBox.Show("The end date must be later than the start date.",
                         "Task Scheduler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                         MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                // Without repetition only the date check applies.
                if (!m_chkRepeatTask.Checked)
                {
                    return true;
                }
                startTimeInMinutes = (int)m_numUDMinutes.Value + ((int)m_numUDHours.Value * 60);
                repeatTimeInMinutes = (int)m_numUDEvery.Value;
                // Index 1 means hours, so for example "every 2" becomes 120 minutes.
                if (m_domUDTime.SelectedIndex == 1)
                {
                    repeatTimeInMinutes *= 60;
                }
                // The duration must be strictly longer: every 1 hour with a 1 hour 0 minutes
                // duration gives 60 <= 60 and fails.
                if (startTimeInMinutes <= repeatTimeInMinutes)
                {
                    MessageBox.Show("The duration must be greater than the repetition interval.",
                        "Task Scheduler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }
                return true;
            }
        }
        // Calculate the number of hours and minutes between the given time and the start time
        private void ConvertTime2Duration()
        {
            int startTimeHour;
            int startTimeMinute;
            int timeHour;
            int timeMinute;
            int startTimeInMinutes;
            int timeInMinutes;
            startTimeHour = m_dtpStartDate.Value.Hour;
            startTimeMinute = m_dtpStartDate.Value.Minute;
            timeHour = m_dtpTime.Value.Hour;
            timeMinute = m_dtpTime.Value.Minute;
            startTimeInMinutes = startTimeHour * 60 + startTimeMinute;
            timeInMinutes = timeHour * 60 + timeMinute;
            // An end time later in the day gives the plain difference, for example start 9:15 and
            // time 11:45 give 2 hours 30 minutes.
            if (startTimeInMinutes < timeInMinutes)
            {
                timeHour = (timeInMinutes - startTimeInMinutes) / 60;
                timeMinute = (timeInMinutes - startTimeInMinutes) % 60;
            }
            else
            {
                // Otherwise the span wraps past midnight: start 10:00 and time 9:30 give a 30
                // minute difference, then 23 hours and 30 minutes. An equal time gives 23 hours
                // and 60 minutes, which the minutes rollover handler turns into 24 hours and 0
                // minutes.
                timeHour = (startTimeInMinutes - timeInMinutes) / 60;
                timeMinute = (startTimeInMinutes - timeInMinutes) % 60;
                timeHour = 24 - timeHour - 1;
                timeMinute = 60 - timeMinute;
            }
            m_numUDHours.Value = timeHour;
            // Setting minutes last lets the rollover handler see the 60-minute case after hours
            // are already set.
            m_numUDMinutes.Value = timeMinute;
        }


        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // The end time is turned into hours and minutes, and the duration option is selected,
            // so Settings and IsValid read the spinners.
            if (m_optTime.Checked)
            {
                ConvertTime2Duration();
                m_optDuration.Checked = true;
            }
            if (!IsValid)
            {
                // None keeps the dialog open after a failed check. The OK button carries no result
                // of its own: under Mono a button's result closes the modal form before its Click
                // handler runs.
                DialogResult = DialogResult.None;
            }
            else
            {
                // Ends ShowDialog with OK.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// True only while the Settings setter is loading values.
        /// </summary>
        private bool m_IsInit = false;
        private void AnyValueChanged(object sender, EventArgs e)
        {
            // Skipped during loading and when no listener is attached.
            if ((ValueChanged != null) && !m_IsInit)
            {
                ValueChanged(this, e);
            }
        }

        private void m_dtpTime_ValueChanged(object sender, EventArgs e)
        {
            // The lock stops Duration_ValueChanged from writing the time picker back while the
            // spinners are being filled from it.
            if (!m_IsLock)
            {
                m_IsLock = true;
                ConvertTime2Duration();
                m_IsLock = false;
            }
        }

        private void Duration_ValueChanged(object sender, EventArgs e)
        {
            if (m_IsLock)
            {
                return;
            }
            m_IsLock = true;
            int currentMinutes;
            // End time = start time + duration, wrapped to one day: start 22:45 plus 2 hours 30
            // minutes gives 24 hours and 75 minutes, then 25 hours and 15 minutes, then 01:15.
            int currentHours = m_dtpStartDate.Value.Hour + (int)m_numUDHours.Value;
            currentMinutes = m_dtpStartDate.Value.Minute + (int)m_numUDMinutes.Value;
            while (currentMinutes >= 60)
            {
                currentMinutes -= 60;
                currentHours++;
            }
            while (currentHours >= 24)
            {
                currentHours -= 24;
            }
            // Keeps the picker's own date part and changes only the time, with seconds set to 0.
            m_dtpTime.Value = new DateTime(m_dtpTime.Value.Year, m_dtpTime.Value.Month, m_dtpTime.Value.Day, currentHours, currentMinutes, 0);
            m_IsLock = false;
        }

        private void m_numUDMinutes_ValueChanged(object sender, EventArgs e)
        {
            // The minutes spinner allows 60 only as a carry: reaching it resets minutes to 0 and
            // adds one hour, for example 1 hour 60 minutes becomes 2 hours 0 minutes.
            if (m_numUDMinutes.Value == m_numUDMinutes.Maximum)
            {
                // Locked so the two changes below do not each recompute the end time from a
                // half-updated pair.
                m_IsLock = true;
                m_numUDMinutes.Value = 0;
                m_numUDHours.Value++;
                m_IsLock = false;
            }
        }
    }
}
