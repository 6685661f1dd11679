/*
 * Wraps one TaskTrigger of a task. Properties read and write the trigger directly, so changes show
 * up on the task's item and are persisted by Save, which saves the whole task. InvokeInfo converts
 * between the trigger's fields and a payload object matching its type.
 */
using MSTask;

namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// A trigger of a task. InvokeInfo is the payload of its type: Daily, Weekly, MonthlyDate or
	/// MonthlyDow. Save writes the task with the trigger.
	/// </summary>
	public class Trigger
	{
		private Task m_task;
		internal TaskTrigger m_trigger;

		internal Trigger(Task task, TaskTrigger trigger)
		{
			m_task = task;
			m_trigger = trigger;
		}

		public int BeginYear { get { return m_trigger.BeginYear; } set { m_trigger.BeginYear = value; } }
		public int BeginMonth { get { return m_trigger.BeginMonth; } set { m_trigger.BeginMonth = value; } }
		public int BeginDay { get { return m_trigger.BeginDay; } set { m_trigger.BeginDay = value; } }
		public int EndYear { get { return m_trigger.EndYear; } set { m_trigger.EndYear = value; } }
		public int EndMonth { get { return m_trigger.EndMonth; } set { m_trigger.EndMonth = value; } }
		public int EndDay { get { return m_trigger.EndDay; } set { m_trigger.EndDay = value; } }
		public int StartHour { get { return m_trigger.StartHour; } set { m_trigger.StartHour = value; } }
		public int StartMinute { get { return m_trigger.StartMinute; } set { m_trigger.StartMinute = value; } }
		public int MinutesDuration { get { return m_trigger.MinutesDuration; } set { m_trigger.MinutesDuration = value; } }
		public int MinutesInterval { get { return m_trigger.MinutesInterval; } set { m_trigger.MinutesInterval = value; } }
		public int RandomMinutesInterval { get { return m_trigger.RandomMinutesInterval; } set { m_trigger.RandomMinutesInterval = value; } }
		public uint Flags { get { return m_trigger.Flags; } set { m_trigger.Flags = value; } }
		/// <summary>
		/// TriggerType casts between the enum and the trigger's int field without checking the
		/// range.
		/// </summary>
		public TriggerTypes TriggerType { get { return (TriggerTypes)m_trigger.TriggerType; } set { m_trigger.TriggerType = (int)value; } }

		public object InvokeInfo
		{
			get
			{
				// Each read builds a new payload object; changing that object alters nothing until
				// it is assigned back. Once, idle, startup and logon triggers give null.
				switch (TriggerType)
				{
					case TriggerTypes.Daily:
						return new Daily(m_trigger.DaysInterval);
					case TriggerTypes.Weekly:
						return new Weekly(m_trigger.WeeksInterval, (ushort)m_trigger.DaysOfTheWeek);
					case TriggerTypes.MonthlyDate:
						return new MonthlyDate(m_trigger.Days, (ushort)m_trigger.Months);
					case TriggerTypes.MonthlyDow:
						return new MonthlyDow((ushort)m_trigger.WhichWeek, (ushort)m_trigger.DaysOfTheWeek, (ushort)m_trigger.Months);
				}
				return null;
			}
			set
			{
				// The setter chooses by the payload's runtime type, not by TriggerType, so
				// TriggerType must be set separately. Any other value, null included, changes
				// nothing.
				if (value is Daily)
					m_trigger.DaysInterval = ((Daily)value).DaysInterval;
				else if (value is Weekly)
				{
					m_trigger.WeeksInterval = ((Weekly)value).WeeksInterval;
					m_trigger.DaysOfTheWeek = ((Weekly)value).DaysOfWeeks;
				}
				else if (value is MonthlyDate)
				{
					m_trigger.Days = ((MonthlyDate)value).Days;
					m_trigger.Months = ((MonthlyDate)value).Months;
				}
				else if (value is MonthlyDow)
				{
					// The Weeks value is stored as its number, e.g. Last becomes 5.
					m_trigger.WhichWeek = (int)((MonthlyDow)value).WhichWeek;
					m_trigger.DaysOfTheWeek = ((MonthlyDow)value).DaysOfWeek;
					m_trigger.Months = ((MonthlyDow)value).Months;
				}
			}
		}

		/// <summary>
		/// Saves the whole task, including every other pending change on it.
		/// </summary>
		public void Save()
		{
			m_task.Save();
		}
	}
}
