// Stand-in for the Windows Task Scheduler 1.0 service (mstask): a trigger of a work item, laid out
// as TASK_TRIGGER (types 0 once, 1 daily, 2 weekly, 3 monthly date, 4 monthly day of week, 5 idle,
// 6 system start, 7 logon; flags 1 has end date, 2 kill at duration end, 4 disabled).
using System;
using System.Collections.Generic;

namespace MSTask
{
	public class TaskTrigger
	{
		public int BeginYear, BeginMonth, BeginDay, EndYear, EndMonth, EndDay;
		public int StartHour, StartMinute, MinutesDuration, MinutesInterval, RandomMinutesInterval;
		public uint Flags;
		public int TriggerType;
		public int DaysInterval = 1, WeeksInterval = 1, DaysOfTheWeek, Months, WhichWeek;
		public uint Days;

		private DateTime Begin { get { return new DateTime(Math.Max(1, BeginYear), Math.Max(1, BeginMonth), Math.Max(1, BeginDay)); } }

		/// <summary>Whether the trigger fires on that day (time triggers only).</summary>
		public bool RunsOn(DateTime day)
		{
			day = day.Date;
			if ((Flags & 4) != 0 || TriggerType > 4 || day < Begin)
				return false;
			if ((Flags & 1) != 0 && EndYear > 0 && day > new DateTime(EndYear, EndMonth, EndDay))
				return false;
			switch (TriggerType)
			{
				case 0:
					return day == Begin;
				case 1:
					return (day - Begin).Days % Math.Max(1, DaysInterval) == 0;
				case 2:
					int weeks = ((day - Begin).Days + (int)Begin.DayOfWeek) / 7;
					return weeks % Math.Max(1, WeeksInterval) == 0 && (DaysOfTheWeek & (1 << (int)day.DayOfWeek)) != 0;
				case 3:
					return (Months & (1 << (day.Month - 1))) != 0 && (Days & (1u << (day.Day - 1))) != 0;
				default:
					bool week = WhichWeek == 5 ? day.Day + 7 > DateTime.DaysInMonth(day.Year, day.Month) : (day.Day - 1) / 7 + 1 == WhichWeek;
					return week && (Months & (1 << (day.Month - 1))) != 0 && (DaysOfTheWeek & (1 << (int)day.DayOfWeek)) != 0;
			}
		}

		/// <summary>The start times on that day: the start, then every MinutesInterval within MinutesDuration.</summary>
		public IEnumerable<DateTime> TimesOn(DateTime day)
		{
			if (!RunsOn(day))
				yield break;
			DateTime start = day.Date.AddHours(StartHour).AddMinutes(StartMinute);
			yield return start;
			if (MinutesInterval > 0)
				for (int m = MinutesInterval; m < MinutesDuration; m += MinutesInterval)
					yield return start.AddMinutes(m);
		}
	}
}
