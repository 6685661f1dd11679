using System;
using Quest.Windows.UI.Shared.RecurrenceScheduler.Controls;
using System.Runtime.InteropServices;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Takes defenition of a time period that should be set, and the start that time that task should start it's executing.
	/// </summary>
	[ComVisible(false)]
	public struct SchedulerTime
	{
		/// <summary>
		/// Definess a period to perform
		/// </summary>
		public ValueType TimePeriod;
		private DateTime m_StartTime;
		private AdvancedSettings m_Advanced;
		
		/// <summary>
		/// Creates an instance of the struct
		/// </summary>
		/// <param name="startT">Start time object</param>
		/// <param name="timePeriod">A period to perform</param>
		/// <param name="s">Advanced settings</param>
		public SchedulerTime(DateTime startT, ValueType timePeriod, AdvancedSettings s)
		{
			m_StartTime = startT;
			TimePeriod = timePeriod;
			// A struct constructor cannot call the Advanced setter until every field is assigned,
			// so m_Advanced is set first. The setter then gives StartDate the hour and minute of
			// startT.
			m_Advanced = s;
			Advanced = s;
		}
		
		/// <summary>
		/// Creates an instance of the struct
		/// </summary>
		/// <param name="startT">Start time object</param>
		/// <param name="timePeriod">A period to perform</param>
		public SchedulerTime(DateTime startT, ValueType timePeriod)
		{
			m_StartTime = startT;
			TimePeriod = timePeriod;
			// StartDate copies this value, so both dates begin as the current moment until the
			// setters below trim them to whole minutes.
			m_Advanced.EndDate = DateTime.Now;
			m_Advanced.Duration = 10;
			m_Advanced.IsEndDate = false;
			m_Advanced.IsRepeatTask = false;
			m_Advanced.RepeatTime = 5;
			m_Advanced.RepeatTimeIsMinutes = true;
			m_Advanced.StartDate = m_Advanced.EndDate;
			m_Advanced.StopIfStillRunning = false;
			Advanced = m_Advanced;
			// Gives m_StartTime the date of Advanced.StartDate and drops the seconds.
			StartTime = m_StartTime;
		}
		/// <summary>
		/// Gets and sets an value of the start time. Only time part is used, so DateTime.Date property is ignored.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return m_StartTime;
			}
			set
			{
				// Keeps the date of Advanced.StartDate and takes only the hour and minute from
				// value, so 14:37:52 becomes 14:37:00 on that date.
				DateTime dt = new DateTime(m_Advanced.StartDate.Year, m_Advanced.StartDate.Month, m_Advanced.StartDate.Day, value.Hour, value.Minute, 0);
				m_StartTime = dt;
				m_Advanced.StartDate = dt;
				CheckDates();
			}
		}

		/// <summary>
		/// Gets and sets an value of the advanced settings for the schedule
		/// </summary>
		public AdvancedSettings Advanced
		{
			get
			{
				return m_Advanced;
			}
			set
			{
				DateTime dt = new DateTime(value.StartDate.Year, value.StartDate.Month, value.StartDate.Day, StartTime.Hour, StartTime.Minute, 0);
				value.StartDate = dt;
				m_Advanced = value;
				// Without an end date, EndDate follows StartDate to the minute.
				if(!m_Advanced.IsEndDate)
					m_Advanced.EndDate = new DateTime(m_Advanced.StartDate.Year, m_Advanced.StartDate.Month, m_Advanced.StartDate.Day, m_Advanced.StartDate.Hour, m_Advanced.StartDate.Minute, 0);

				// A task that does not repeat always gets RepeatTime 30 in minutes and Duration
				// 40, whatever the caller passed.
				if(!m_Advanced.IsRepeatTask)
				{
					m_Advanced.RepeatTime = 30;
					m_Advanced.Duration = 40;
					m_Advanced.RepeatTimeIsMinutes = true;
				}

				m_StartTime = dt;
				CheckDates();
			}
		}

		void CheckDates()
		{
			// TimePeriod is boxed, hence the null check. Only an exact Once sets both dates to its
			// day at the start hour and minute.
			if(TimePeriod != null && TimePeriod.GetType() == typeof(Once))
			{
				DateTime dt = ((Once)TimePeriod).Date;
				m_Advanced.EndDate = m_Advanced.StartDate = new DateTime(dt.Year, dt.Month, dt.Day, StartTime.Hour, StartTime.Minute, 0);
			}
		}
	}

	/// <summary>
	/// Represents an interval to wait in the ValueType pattern.
	/// </summary>
	[ComVisible(false)]
	public struct Daily
	{
		/// <summary>
		/// Repeats the task every "Every" days.
		/// </summary>
		public int Every;
		/// <summary>
		/// Creates an instance of the struct.
		/// </summary>
		/// <param name="every">Repeats the task every "Every" days</param>
		public Daily(int every)
		{
			Every = every;
		}
	}
	/// <summary>
	/// A date and time for a one-time schedule pattern.
	/// </summary>
	[ComVisible(false)]
	public struct Once
	{
		/// <summary>
		/// The date and time at which the task is going to be executed.
		/// </summary>
		public DateTime Date;
		/// <summary>
		/// Creates an instance of the struct.
		/// </summary>
		/// <param name="dt">A date and time for a one-time schedule pattern</param>
		public Once(DateTime dt)
		{
			Date = dt;
		}
	}
}
