/*
 * Describes one job schedule as a frequency type with interval, recurrence factor, relative
 * interval and sub-day frequency, bounded by active start and end date-times. GetDescription turns
 * these fields into a readable sentence built from resource fragments. Clone copies the fields
 * into a new instance obtained from the overridable CreateSchedule. GetAppointments hands the
 * schedule to a FactoryScheduler, and the scheduler that factory picks expands the schedule into
 * appointments for a date range.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Quest.Windows.UI.Shared;
using Quest.JobManagement.PL.Jobs.Scheduler;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;
using Quest.JobManagement.PL.Utils;

namespace Quest.JobManagement.PL.Jobs
{
	[Serializable]
	public class JMSchedule : ISchedule
	{

		#region Constructors

        /// <summary>
        /// The parameterless constructor below leaves m_Job, m_sName and m_Appointments null, so
        /// NextRunDate needs a schedule created through this constructor.
        /// </summary>
        public JMSchedule(IJob iJob, string sName)
        {
            m_Job = iJob;
            m_sName = sName;
            m_Appointments = new ArrayList();
        }

		public JMSchedule()
		{
		}
		#endregion

		#region Private data members

		private string						m_sName;				//название расписания
		/// <summary>
		/// These defaults describe a one-time schedule that runs once at its start time, with First
		/// as the relative interval.
		/// </summary>
		private ScheduleFrequencyType		m_FrequencyType = ScheduleFrequencyType.OneTime;
		private ScheduleFrequencySubDay		m_FrequencySubDay = ScheduleFrequencySubDay.Once;
		private ScheduleFrequencyRelativeInterval m_FrequencyRelativeInterval = ScheduleFrequencyRelativeInterval.First;
		private DateTime					m_ActiveStartDateTime;
		private DateTime					m_ActiveEndDateTime;
		/// <summary>
		/// The number of minutes or hours between runs within a day; it is used when
		/// FrequencySubDay is Minute or Hour.
		/// </summary>
		private int							m_FrequencySubDayInterval;
		/// <summary>
		/// The number of months or weeks between occurrences for the Monthly, MonthlyRelative and
		/// Weekly types.
		/// </summary>
		private int							m_FrequencyRecurrenceFactor;
		/// <summary>
		/// Its meaning depends on the frequency type. For Daily it is the number of days between
		/// runs. For Weekly it is a bitmask of days, 1 for Sunday up to 64 for Saturday. For
		/// Monthly it is the day of the month. For MonthlyRelative it is 1 to 7 for Sunday to
		/// Saturday, 8 for day, 9 for weekday and 10 for weekend day.
		/// </summary>
		private int							m_FrequencyInterval;
		private int							m_iID;
		private IJob						m_Job = null;
		private ArrayList					m_Appointments;
		private bool						m_enabled;
		#endregion



		#region IShedule Members

		public string Name
		{
			get{return m_sName;}
		}

		public IJob Job
		{
			get{return m_Job;}
		}

		public ArrayList Appointments
		{
			get{return m_Appointments;}
			set{m_Appointments = value;}
		}

		public int ID
		{
			get
			{
				return m_iID;
			}
			set
			{
				m_iID = value;
			}
		}

		public bool IsEnabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				m_enabled = value;
			}
		}

		public string Description
		{
			get
			{
				// Rebuilt from the current field values on every read.
				return GetDescription();
			}
		}
        private string GetFromResource(string strRes)
        {
            // Every piece of text comes from ResourceExtractor by key, so the wording depends on
            // the resources rather than on this code.
            return ResourceExtractor.GetStringFromResources(strRes);
        }
		/// <summary>
		/// Starts from the "Occurs" fragment. Autostart and OnIdle return a single fragment, and
		/// OneTime returns right away with the start date and time. Every other type adds a
		/// frequency part, then a sub-day part, then the active date range.
		/// </summary>
		public virtual string GetDescription()
		{
            string strDescription = GetFromResource("Occurs");
			ArrayList arrDays;
			switch (m_FrequencyType)
			{
				case ScheduleFrequencyType.Autostart:
					return GetFromResource("Auto");
				case ScheduleFrequencyType.OnIdle:
					return GetFromResource("Idle");
				case ScheduleFrequencyType.OneTime:
				{
					strDescription += GetFromResource("don") + DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.DateShort) + GetFromResource("dat") + DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.Time);
					return strDescription;
				}
				case ScheduleFrequencyType.Monthly:
				{
                    strDescription += GetFromResource("devery") + m_FrequencyRecurrenceFactor + GetFromResource("dmonths");
                    strDescription += GetFromResource("don_day") + m_FrequencyInterval + GetFromResource("dof_that_month");
                    break;
				}
				case ScheduleFrequencyType.Weekly:
				{
                    strDescription += GetFromResource("devery") + m_FrequencyRecurrenceFactor + GetFromResource("dweeks");
					arrDays = new ArrayList();

					// Each set bit adds one day name. Example: 42 is 2 + 8 + 32, so it lists
					// Monday, Wednesday and Friday.
					if ((m_FrequencyInterval & 1) == 1)
					{
                        arrDays.Add(GetFromResource("dSunday"));
					}																	  
					if ((m_FrequencyInterval & 2) == 2)
					{
                        arrDays.Add(GetFromResource("dMonday"));
					}
					if ((m_FrequencyInterval & 4) == 4)
					{
                        arrDays.Add(GetFromResource("dTuesday"));
					}
					if ((m_FrequencyInterval & 8) == 8)
					{
                        arrDays.Add(GetFromResource("dWednesday"));
					}

					if ((m_FrequencyInterval & 16) == 16)
					{
                        arrDays.Add(GetFromResource("dThursday"));
					}
					if ((m_FrequencyInterval & 32) == 32)
					{
                        arrDays.Add(GetFromResource("dFriday"));
					}
					if ((m_FrequencyInterval & 64) == 64)
					{
                        arrDays.Add(GetFromResource("dSaturday"));
					}
                    strDescription += GetFromResource("don");
					// When days are present, one trailing character of the "don" fragment is
					// removed before the list and the comma after the last day is removed
					// afterwards. With no days, three characters are removed instead, so the
					// result depends on the lengths of the resource texts.
					if (arrDays.Count > 0)
					{
						strDescription = strDescription.Remove(strDescription.Length - 1, 1);
						foreach (string s in arrDays)
						{
							strDescription += s + ",";
						}
						strDescription = strDescription.Remove(strDescription.Length - 1, 1);
					}
					else
					{
						strDescription = strDescription.Remove(strDescription.Length - 3, 3);
					}

					break;
				}

				case ScheduleFrequencyType.Daily:
				{
                    strDescription += GetFromResource("devery") + m_FrequencyInterval + GetFromResource("ddays");
					break;
				}
				case ScheduleFrequencyType.MonthlyRelative:
				{
                    strDescription += GetFromResource("devery") + m_FrequencyRecurrenceFactor + GetFromResource("dmonths");
                    strDescription += GetFromResource("don_the");
					// Any relative interval outside First to Last adds no ordinal.
					switch (m_FrequencyRelativeInterval)
					{
						case ScheduleFrequencyRelativeInterval.First:
                            strDescription += GetFromResource("d1st");
							break;
						case ScheduleFrequencyRelativeInterval.Second:
                            strDescription += GetFromResource("d2nd");
							break;
						case ScheduleFrequencyRelativeInterval.Third:
                            strDescription += GetFromResource("d3rd");
							break;
						case ScheduleFrequencyRelativeInterval.Fourth:
                            strDescription += GetFromResource("d4th");
							break;
						case ScheduleFrequencyRelativeInterval.Last:
                            strDescription += GetFromResource("dLast");
							break;
					}
					// Any value outside 1 to 10 adds no day name, and the sentence goes straight
					// to "of that month".
					switch (m_FrequencyInterval)
					{
						case 1:
                            strDescription += GetFromResource("dSunday");
							break;
						case 2:
                            strDescription += GetFromResource("dMonday");
							break;
						case 3:
                            strDescription += GetFromResource("dTuesday");
							break;
						case 4:
                            strDescription += GetFromResource("dWednesday");
							break;
						case 5:
                            strDescription += GetFromResource("dThursday");
							break;
						case 6:
                            strDescription += GetFromResource("dFriday");
							break;
						case 7:
                            strDescription += GetFromResource("dSaturday");
							break;
						case 8:
                            strDescription += GetFromResource("dDay");
							break;
						case 9:
                            strDescription += GetFromResource("dWeekDay");
							break;
						case 10:
                            strDescription += GetFromResource("dWeekEndDay");
							break;
					}
                    strDescription += GetFromResource("dof_that_month");
					break;
				}
			}
			// Once adds only the start time. Minute and Hour add the interval plus the time-of-day
			// window from ActiveStartDateTime to ActiveEndDateTime. Any other sub-day value adds
			// nothing.
			switch (m_FrequencySubDay)
			{
				case ScheduleFrequencySubDay.Once:
                    strDescription += GetFromResource("d_at") +
				        DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.Time);
					break;
				case ScheduleFrequencySubDay.Minute:
                    strDescription += GetFromResource("d_every") + " " + FrequencySubDayInterval + GetFromResource("dminutes") + GetFromResource("dbetween") + DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.Time) + GetFromResource("dand") + DateTimeFormat.DateTimeToString(ActiveEndDateTime, DateFormat.Time);
					break;
				case ScheduleFrequencySubDay.Hour:
                    strDescription += GetFromResource("d_every") + " " + FrequencySubDayInterval + GetFromResource("dhours") + GetFromResource("dbetween") + DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.Time) + GetFromResource("dand") + DateTimeFormat.DateTimeToString(ActiveEndDateTime, DateFormat.Time);
					break;

			}
            // An end date that equals the date of DateTime.MaxValue is treated as open-ended and
            // described as "since" the start date. Otherwise both dates are shown.
            if (DateTimeFormat.DateTimeToIntDate(ActiveEndDateTime) == DateTimeFormat.DateTimeToIntDate(DateTime.MaxValue))
                strDescription += " " + GetFromResource("since") + " " + DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.DateShort);
			else
                strDescription += " " + GetFromResource("dbetween") + " " + DateTimeFormat.DateTimeToString(ActiveStartDateTime, DateFormat.DateShort) + " " + GetFromResource("and") + " " + DateTimeFormat.DateTimeToString(ActiveEndDateTime, DateFormat.DateShort);
			return strDescription;
		}

		public DateTime ActiveStartDateTime
		{
			get{return m_ActiveStartDateTime;}
			set{m_ActiveStartDateTime = value;}
		}

		public DateTime ActiveEndDateTime
		{
			get{return m_ActiveEndDateTime;}
			set{m_ActiveEndDateTime = value;}
		}

		public int FrequencySubDayInterval
		{
			get{return m_FrequencySubDayInterval;}
			set{m_FrequencySubDayInterval = value;}
		}

		public int FrequencyRecurrenceFactor
		{
			get{return m_FrequencyRecurrenceFactor;}
			set{m_FrequencyRecurrenceFactor = value;}
		}
		
		public int FrequencyInterval
		{
			get{return m_FrequencyInterval;}
			set{m_FrequencyInterval = value;}
		}
		
		public ScheduleFrequencyType FrequencyType
		{
			get{return m_FrequencyType;}
			set{m_FrequencyType = value;}
		}

		public ScheduleFrequencySubDay FrequencySubDay
		{
			get{return m_FrequencySubDay;}
			set{m_FrequencySubDay = value;}
		}

		public ScheduleFrequencyRelativeInterval FrequencyRelativeInterval
		{
			get{return m_FrequencyRelativeInterval;}
			set{m_FrequencyRelativeInterval = value;}
		}

        public DateTime NextRunDate
		{
			// Read from the owning job, so this throws if no job is set.
			get { return m_Job.NextRunDate; }
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Override point that lets subclasses clone into their own type.
		/// </summary>
		public virtual ISchedule CreateSchedule()
		{
			return new JMSchedule(Job, Name);
		}

		/// <summary>
		/// Copies ID and every frequency and active-range field, while Job and Name come from
		/// CreateSchedule. With the default CreateSchedule, IsEnabled is not copied and stays
		/// false, and Appointments is a fresh empty list.
		/// </summary>
		public ISchedule Clone()
		{
			ISchedule schedule = CreateSchedule()	;
			schedule.ID								= ID;
			schedule.ActiveStartDateTime			= ActiveStartDateTime;
			schedule.ActiveEndDateTime				= ActiveEndDateTime;
			schedule.FrequencySubDayInterval		= FrequencySubDayInterval;
			schedule.FrequencyRecurrenceFactor		= FrequencyRecurrenceFactor;
			schedule.FrequencyInterval				= FrequencyInterval;
			schedule.FrequencyType					= FrequencyType;
			schedule.FrequencySubDay				= FrequencySubDay;
			schedule.FrequencyRelativeInterval		= FrequencyRelativeInterval;
			return schedule;
		}

		#endregion

		#region Fabric methods

        /// <summary>
        /// Both overloads wrap this schedule in a FactoryScheduler and let it decide which
        /// scheduler to build.
        /// </summary>
        protected virtual BaseScheduler CreateTypeScheduler(bool IsSeries)
        {
            return new FactoryScheduler(this, IsSeries).CreateTypeScheduler();
        }

		protected virtual BaseScheduler CreateTypeScheduler(TimeSpan timeScale)
		{
            return new FactoryScheduler(this, timeScale).CreateTypeScheduler();
		}


		#endregion

		#region IAppointment Members

		public IList<IJMAppointment> GetAppointments(DateTime start, DateTime end, TimeSpan timeScale, bool isUniteAppointments, bool showAllDayAppointments)
		{
			// The time scale goes to the factory; the range and the merge and all-day flags go to
			// the scheduler it returns.
			return CreateTypeScheduler(timeScale).GetAppointments(start, end, isUniteAppointments, showAllDayAppointments);
		}


		#endregion

	}
}
