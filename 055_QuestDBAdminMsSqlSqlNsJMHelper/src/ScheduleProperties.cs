namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
	using System;
	using System.Windows.Forms;

	using Quest.DBAdmin.MsSql.SqlNsJM.UI;
	using Quest.DBAdmin.MsSql.SqlNsJM.PL;
	using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
	using Quest.JobManagement;
	
	/// <summary>
	/// Manages the properties of a SQL Server Agent schedule through the schedule properties dialog.
	/// </summary>
	public class ScheduleProperties : SqlNsObjectADO, IScheduleProperties
	{
		#region ScheduleProperties constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleProperties"/> class.
        /// </summary>
        /// <param name="connection">Connection to database for creation of instance of ScheduleProperties class. <see cref="SQLNSConnection"/></param>
        /// <param name="ScheduleID">The Unique identifier for the schedule. This should be set to 0 for a non-existing schedule. For an existing schedule it should be set to a valid ID.</param>
        /// <param name="IsNewSchedule">Should be set to true for a new schedule. For an existing schedule it should be set to false.</param>
        /// <param name="JobName">Name of the job the schedule belongs to.</param>
		public ScheduleProperties(SQLNSConnection connection, int ScheduleID, bool IsNewSchedule, string JobName):base(ref connection)
		{
            // Passing 0 for an existing schedule's ID, or true for IsNewSchedule on an existing
            // one, hands the control an inconsistent pair; both arguments must describe the same
            // schedule.
            m_form = new SchedulePropertiesControl.ScheduleBaseControl(connection.SqlConnection, ScheduleID, IsNewSchedule, JobName,null,true,null);
            // Init() subscribes to the form's events and turns on both ExecOnExit and the job name
            // in the caption, which the XML and name-based constructors leave off.
            Init();
		}
		

		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleProperties"/> class.
		/// </summary>
		/// <param name="scheduleName">The name of the schedule to manage.</param>
        /// <param name="isNew">Should be set to true for a new schedule. For an existing schedule it should be set to false.</param>
		public ScheduleProperties(string scheduleName, bool isNew)
		{
			// This overload calls no base constructor with a connection, so the schedule lives
			// only in the ADO properties object built from the name and flag.
			m_form = new SchedulePropertiesControl.ScheduleBaseControl(new ScheduleADOProperties(scheduleName, isNew), isNew);
			// Passing false, false keeps the dialog from executing on exit, so callers read Script
			// or SchedulerXml afterwards instead.
			Init(false, false);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleProperties"/> class.
		/// </summary>
		/// <param name="xmlSchedule">The Schedule in the format of the Xml serialized FormCreateScheduleSerializable class.</param>
		public ScheduleProperties(string xmlSchedule)
		{
			// The control is always built as an existing schedule (false) from the XML; a
			// malformed string surfaces from the control, not here.
			m_form = new SchedulePropertiesControl.ScheduleBaseControl(xmlSchedule, false);
			Init(false, false);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleProperties"/> class.
		/// </summary>
		/// <param name="connection">Connection to database for creation of instance of ScheduleProperties class. <see cref="SQLNSConnection"/></param>
		/// <param name="JobName">Name of job for which will be created or updated schedule.</param>
		/// <param name="ScheduleName">Name of schedule for updating or creation.</param>
		public ScheduleProperties(SQLNSConnection connection, string JobName, string ScheduleName):base(ref connection)
		{
           // This constructor never calls Init, so no event handlers are attached and the caption
           // setting keeps the control's default.
           m_form = new SchedulePropertiesControl.ScheduleBaseControl(connection.SqlConnection, ScheduleName, true, JobName,null,false,null);
           // ExecOnExit is forced off because Init, which would set it, is not called on this
           // path.
           scheduleForm.ExecOnExit = false;
		}

        /// <summary>
        /// Gets the schedule serialized to XML.
        /// </summary>
        /// <returns>The XML of the schedule.</returns>
        public string SchedulerXml()
        {
            // Reflects the control's current state, so read it after the dialog closes to get the
            // user's edits.
            return scheduleForm.SchedulerXml();
        }

		#endregion ScheduleProperties constructors
		#region methods

        /// <summary>
        /// Inits this instance.
        /// </summary>
		public void Init()
		{
			Init(true,true);
		}
		/// <summary>
		/// Performs user-defined tasks associated with the form.
		/// </summary>
		public void Init(bool execOnExit, bool IsShowJobNameInCaption)
		{
			//Subscribe to events
			((ISqlNsWindow)m_form).SomeActionHappened += new Quest.JobManagement.Events.SomeActionHandler(SqlNSForm_SomeActionHappened);

			// m_form_ScriptChanges is attached here and nowhere else, so instances made without
			// Init never receive script changes.
			scheduleForm.ScriptChanges += new Quest.JobManagement.Events.ScriptHandler(m_form_ScriptChanges);
			
			scheduleForm.ExecOnExit = execOnExit;
            scheduleForm.ShowJobNameInCaption = IsShowJobNameInCaption;
		}
		
		#endregion methods

		#region properties
        /// <summary>
        /// Gets the script.
        /// </summary>
        /// <value>The script.</value>
		public string Script
		{
			get
			{
				// Regenerated from the control on every read, so each access reflects the latest
				// edits rather than a cached string.
				return scheduleForm.GenerateScript(true);
			}
		}

		/// <summary>
		/// Every property below goes through this cast, so m_form must always hold a
		/// ScheduleBaseControl or each access throws InvalidCastException.
		/// </summary>
		private SchedulePropertiesControl.ScheduleBaseControl scheduleForm
		{
			get
			{
				return (SchedulePropertiesControl.ScheduleBaseControl)m_form;
			}
		}
        /// <summary>
        /// Gets or sets the name of the schedule.
        /// </summary>
        /// <value>The name of the schedule.</value>
		public string ScheduleName
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).ScheduleName;
			}
			// Every setter below follows the same rule: assign the value, then call SaveUIState so
			// the dialog controls match the object before it is shown.
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).ScheduleName = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
		public string Description
		{
			get	
			{
				return scheduleForm.Description();
			}
		}
        /// <summary>
        /// Gets or sets the type of the frequency.
        /// </summary>
        /// <value>The type of the frequency.</value>
		public ScheduleFrequencyType FrequencyType
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyType;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyType = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether [exec on exit].
        /// This value set to false if you should not call getScript method to get the script for the schedule.
        /// </summary>
        /// <value><c>true</c> if [exec on exit]; otherwise, <c>false</c>.</value>
		public bool ExecOnExit
		{
			get
			{
				return scheduleForm.ExecOnExit;
			}
			set	
			{
				scheduleForm.ExecOnExit = value;
			}
		}
        /// <summary>
        /// Gets or sets the type of the frequency sub day.
        /// </summary>
        /// <value>The type of the frequency sub day.</value>
		public ScheduleFrequencySubDay FrequencySubdayType
		{
			// Reads and writes the same FrequencySubDay value as the FrequencySubDay property
			// further down; the two names are interchangeable.
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencySubDay;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencySubDay = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the frequency sub day interval.
        /// </summary>
        /// <value>The frequency SubDay Interval.</value>
		public int FrequencySubDayInterval
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencySubDayInterval;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencySubDayInterval = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the active end time of day.
        /// </summary>
        /// <value>The active end time of day.</value>
		public DateTime ActiveEndTimeOfDay
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveEndTimeOfDay;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveEndTimeOfDay = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the active start time of day.
        /// </summary>
        /// <value>The active start time of day.</value>
		public DateTime ActiveStartTimeOfDay
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveStartTimeOfDay;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveStartTimeOfDay = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ScheduleProperties"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).Enabled;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).Enabled = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the active start date.
        /// </summary>
        /// <value>The active start date.</value>
		public DateTime ActiveStartDate
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveStartDate;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveStartDate = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the active end date.
        /// </summary>
        /// <value>The active end date.</value>
		public DateTime ActiveEndDate
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveEndDate;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).ActiveEndDate = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the frequency interval.
        /// </summary>
        /// <value>The frequency interval.</value>
		public int FrequencyInterval
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyInterval;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyInterval = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
			
		}
        /// <summary>
        /// Gets or sets the frequency recurrence factor.
        /// </summary>
        /// <value>The frequency recurrence factor.</value>
		public int FrequencyRecurrenceFactor
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyRecurrenceFactor;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyRecurrenceFactor = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the frequency relative interval.
        /// </summary>
        /// <value>The frequency relative interval.</value>
		public int FrequencyRelativeInterval
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyRelativeInterval;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencyRelativeInterval = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
        /// <summary>
        /// Gets or sets the type of the frequency sub day.
        /// </summary>
        /// <value>The type of the frequency sub day.</value>
		public ScheduleFrequencySubDay FrequencySubDay
		{
			get
			{
				return ((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencySubDay;
			}
			set
			{
				((SchedulePropertiesBase)(scheduleForm.PLObject)).FrequencySubDay = value;
				((SchedulePropertiesBase)(scheduleForm.PLObject)).SaveUIState();
			}
		}
		#endregion
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns>The result of the dialog.</returns>
		public DialogResult ShowDialog()
		{
			// Reloading before showing makes the dialog display values set through the properties
			// after construction.
			RefreshUI();

            // When FormsCaller.Parent is set the dialog is owned by that window; otherwise it
            // opens with no owner.
            if (FormsCaller.Parent != null)
            {
                return ShowDialog(FormsCaller.Parent);
            }
            else
            {
                return base.ShowDialog();
            }
		}
		/// <summary>
		/// Refreshes the UI.
		/// </summary>
		public void RefreshUI()
		{
			scheduleForm.LoadData();
		}
	}
}
