/*
 * Converts between the task scheduler's Task and Trigger records and the UI's SchedulerTime
 * objects, in both directions. Reading goes GetTaskSchedulerTimes, then Trigger2SchedulerTime for
 * each trigger, which builds AdvancedSettings from the trigger's date, flag and interval fields
 * and turns the type-specific invoke info into a time period through InvokeInfo2TimePeriod.
 * Writing goes FillTaskWithSchedulerTimes, which deletes every trigger on the task and then
 * creates one per SchedulerTime. SchedulerTime2Trigger fills each new trigger, using
 * TriggerTypeByTimePeriod and TimePeriod2InvokeInfo. Day and month bit masks are expanded into
 * enum arrays in fixed calendar order and folded back with OR.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Quest.Windows.DORMEVAN;
using Quest.Windows.UI.Shared.RecurrenceScheduler.Controls;
using Quest.Windows.UI.Shared.RecurrenceScheduler;

namespace Quest.Windows.DORMEVAN.RecSchedEditor
{
	/// <summary>
	/// Every member is static, and the private helpers mostly come in pairs that map the same data
	/// in opposite directions.
	/// </summary>
	public class Converter
	{
		/// <summary>
		/// A daily schedule carries only its interval in days, and that value is passed straight to
		/// the UI type's constructor.
		/// </summary>
		static Quest.Windows.UI.Shared.RecurrenceScheduler.Daily Daily2RSDaily(Quest.Windows.DORMEVAN.Daily daily)
		{
			Quest.Windows.UI.Shared.RecurrenceScheduler.Daily ret = new Quest.Windows.UI.Shared.RecurrenceScheduler.Daily(daily.DaysInterval);
			return ret;
		}

		static Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly Weekly2RSWeekly(Quest.Windows.DORMEVAN.Weekly weekly)
		{
            Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly ret = new Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly();

			// Each weekday bit is tested from Sunday to Saturday, so Days comes out in that order
			// whatever order the bits were set in. For example, Monday and Friday bits give
			// {Monday, Friday}, and a mask with no day bits gives an empty array.
			ArrayList list=new ArrayList();
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Sunday)==(int)DaysOfWeekFlags.Sunday)
				list.Add(DayOfWeek.Sunday);
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Monday)==(int)DaysOfWeekFlags.Monday)
				list.Add(DayOfWeek.Monday);
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Tuesday)==(int)DaysOfWeekFlags.Tuesday)
				list.Add(DayOfWeek.Tuesday);
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Wednesday)==(int)DaysOfWeekFlags.Wednesday)
				list.Add(DayOfWeek.Wednesday);
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Thursday)==(int)DaysOfWeekFlags.Thursday)
				list.Add(DayOfWeek.Thursday);
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Friday)==(int)DaysOfWeekFlags.Friday)
				list.Add(DayOfWeek.Friday);
			if ((weekly.DaysOfWeeks & (int)DaysOfWeekFlags.Saturday)==(int)DaysOfWeekFlags.Saturday)
				list.Add(DayOfWeek.Saturday);

			// The typed array is sized to the list count before CopyTo, because CopyTo needs a
			// destination long enough to hold every element.
			ret.Days=new DayOfWeek[list.Count];
			list.CopyTo(ret.Days);

			// The week interval is copied unchanged into NumberOfWeek; RSWeekly2Weekly reads it
			// back from there.
			ret.NumberOfWeek=weekly.WeeksInterval;

			return ret;
		}

		/// <summary>
		/// Any value outside the seven cases returns 0, which adds no bit when callers OR the
		/// result into a mask.
		/// </summary>
		static DaysOfWeekFlags DayOfWeek2DaysOfWeekFlag(DayOfWeek day)
		{
			switch(day)
			{
				case DayOfWeek.Sunday:
					return DaysOfWeekFlags.Sunday;

				case DayOfWeek.Monday:
					return DaysOfWeekFlags.Monday;

				case DayOfWeek.Tuesday:
					return DaysOfWeekFlags.Tuesday;

				case DayOfWeek.Wednesday:
					return DaysOfWeekFlags.Wednesday;

				case DayOfWeek.Thursday:
					return DaysOfWeekFlags.Thursday;

				case DayOfWeek.Friday:
					return DaysOfWeekFlags.Friday;

				case DayOfWeek.Saturday:
					return DaysOfWeekFlags.Saturday;
			}

			return 0;
		}

		/// <summary>
		/// As with days, a value outside the twelve cases yields 0, so it contributes nothing to
		/// the months mask.
		/// </summary>
		static MonthsFlags Month2MonthsFlag(Months month)
		{
			switch(month)
			{
				case Months.January:
					return MonthsFlags.January;

				case Months.February:
					return MonthsFlags.February;

				case Months.March:
					return MonthsFlags.March;

				case Months.April:
					return MonthsFlags.April;

				case Months.May:
					return MonthsFlags.May;

				case Months.June:
					return MonthsFlags.June;

				case Months.July:
					return MonthsFlags.July;

				case Months.August:
					return MonthsFlags.August;

				case Months.September:
					return MonthsFlags.September;

				case Months.October:
					return MonthsFlags.October;

				case Months.November:
					return MonthsFlags.November;

				case Months.December:
					return MonthsFlags.December;
			}

			return 0;
		}

		static Quest.Windows.DORMEVAN.Weekly RSWeekly2Weekly(Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly rsweekly)
		{
			// Each listed day ORs in its flag, so a repeated day changes nothing and an empty Days
			// array leaves the mask at 0.
			ushort daysOfWeek=0;
			foreach(DayOfWeek day in rsweekly.Days)
				daysOfWeek|=(ushort)DayOfWeek2DaysOfWeekFlag(day);
		
			Quest.Windows.DORMEVAN.Weekly ret=new Quest.Windows.DORMEVAN.Weekly(rsweekly.NumberOfWeek,daysOfWeek);
			return ret;
		}

		static Quest.Windows.DORMEVAN.MonthlyDow RSMonthly2MonthlyDow(Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly rsmonthly)
		{
			ushort whichWeek=0;
			ushort daysOfWeek=0;
			ushort months=0;

			//the days of the week
			whichWeek=(ushort)RSWeekNumber2Week(rsmonthly.weekNumber);
			// A UI Monthly holds a single WeekDay, so exactly one weekday flag is ORed into the
			// mask here.
			daysOfWeek|=(ushort)DayOfWeek2DaysOfWeekFlag(rsmonthly.WeekDay);

			//the months
			foreach(Months month in rsmonthly.Months)
				months|=(ushort)Month2MonthsFlag(month);

			return (new Quest.Windows.DORMEVAN.MonthlyDow(whichWeek,daysOfWeek,months));
		}

		static Quest.Windows.DORMEVAN.MonthlyDate RSMonthly2MonthlyDate(Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly rsmonthly)
		{
			// Day N of the month is stored as bit N-1, for example DayNumber 1 gives 1 and
			// DayNumber 15 gives 1<<14, which is 16384.
			uint days=(uint)1<<(rsmonthly.DayNumber-1);
			ushort months=0;

			//the months
			foreach(Months month in rsmonthly.Months)
				months|=(ushort)Month2MonthsFlag(month);

			return (new Quest.Windows.DORMEVAN.MonthlyDate(days,months));
		}

		static Monthly MonthlyDate2RSMonthly(Quest.Windows.DORMEVAN.MonthlyDate monthlyDate)
		{
			Monthly ret=new Monthly();
			ret.IsDate=true;

			//the days
			uint days=monthlyDate.Days;
			// The loop finds the lowest set bit and relies on Days having at least one bit set.
			// For example, 16384 is shifted 14 times, giving day 15. If several days are set, only
			// the earliest one is kept.
			int dayNumber=1;
			while((days & 1)==0)
			{
				//divide by 2
				days>>=1;
				dayNumber++;
			}
			ret.DayNumber=dayNumber; //the day

			//the months
			ArrayList list=new ArrayList();
			// Months are expanded in the same way as weekdays, January through December, so the
			// array is always in calendar order.
			if ((monthlyDate.Months & (int)MonthsFlags.January)==(int)MonthsFlags.January)
				list.Add(Months.January);
			if ((monthlyDate.Months & (int)MonthsFlags.February)==(int)MonthsFlags.February)
				list.Add(Months.February);
			if ((monthlyDate.Months & (int)MonthsFlags.March)==(int)MonthsFlags.March)
				list.Add(Months.March);
			if ((monthlyDate.Months & (int)MonthsFlags.April)==(int)MonthsFlags.April)
				list.Add(Months.April);
			if ((monthlyDate.Months & (int)MonthsFlags.May)==(int)MonthsFlags.May)
				list.Add(Months.May);
			if ((monthlyDate.Months & (int)MonthsFlags.June)==(int)MonthsFlags.June)
				list.Add(Months.June);
			if ((monthlyDate.Months & (int)MonthsFlags.July)==(int)MonthsFlags.July)
				list.Add(Months.July);
			if ((monthlyDate.Months & (int)MonthsFlags.August)==(int)MonthsFlags.August)
				list.Add(Months.August);
			if ((monthlyDate.Months & (int)MonthsFlags.September)==(int)MonthsFlags.September)
				list.Add(Months.September);
			if ((monthlyDate.Months & (int)MonthsFlags.October)==(int)MonthsFlags.October)
				list.Add(Months.October);
			if ((monthlyDate.Months & (int)MonthsFlags.November)==(int)MonthsFlags.November)
				list.Add(Months.November);
			if ((monthlyDate.Months & (int)MonthsFlags.December)==(int)MonthsFlags.December)
				list.Add(Months.December);
			ret.Months=new Months[list.Count];
			list.CopyTo(ret.Months);

			return ret;
		}

		/// <summary>
		/// Only the five week positions are mapped, and any other value throws ApplicationException
		/// rather than returning a default.
		/// </summary>
		static WeekNumber Week2RSWeekNumber(Quest.Windows.DORMEVAN.Weeks week)
		{
			switch(week)
			{
				case Weeks.First:
					return WeekNumber.First;

				case Weeks.Second:
					return WeekNumber.Second;

				case Weeks.Third:
					return WeekNumber.Third;

				case Weeks.Fourth:
					return WeekNumber.Fourth;

				case Weeks.Last:
					return WeekNumber.Last;
			}

			//exception path
			throw new ApplicationException("Invalid week");
		}

		static Quest.Windows.DORMEVAN.Weeks RSWeekNumber2Week(Quest.Windows.UI.Shared.RecurrenceScheduler.WeekNumber rsweeknumber)
		{
			switch(rsweeknumber)
			{
				case WeekNumber.First:
					return Weeks.First;

				case WeekNumber.Second:
					return Weeks.Second;

				case WeekNumber.Third:
					return Weeks.Third;

				case WeekNumber.Fourth:
					return Weeks.Fourth;

				case WeekNumber.Last:
					return Weeks.Last;
			}

			//exception path
			throw new ApplicationException("Invalid week");
		}

		/// <summary>
		/// Only one weekday survives. Each matching check overwrites WeekDay, so when several bits
		/// are set the last one in Sunday-to-Saturday order wins, for example Monday plus Friday
		/// gives Friday. With no bits set, WeekDay keeps the value Monthly was constructed with.
		/// </summary>
		static Monthly MonthlyDow2RSMonthly(Quest.Windows.DORMEVAN.MonthlyDow monthlyDow)
		{
			Monthly ret=new Monthly();
			ret.IsDate=false;

			//the day of week
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Sunday)==(int)DaysOfWeekFlags.Sunday)
				ret.WeekDay=DayOfWeek.Sunday;
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Monday)==(int)DaysOfWeekFlags.Monday)
				ret.WeekDay=DayOfWeek.Monday;
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Tuesday)==(int)DaysOfWeekFlags.Tuesday)
				ret.WeekDay=DayOfWeek.Tuesday;
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Wednesday)==(int)DaysOfWeekFlags.Wednesday)
				ret.WeekDay=DayOfWeek.Wednesday;
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Thursday)==(int)DaysOfWeekFlags.Thursday)
				ret.WeekDay=DayOfWeek.Thursday;
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Friday)==(int)DaysOfWeekFlags.Friday)
				ret.WeekDay=DayOfWeek.Friday;
			if ((monthlyDow.DaysOfWeek & (int)DaysOfWeekFlags.Saturday)==(int)DaysOfWeekFlags.Saturday)
				ret.WeekDay=DayOfWeek.Saturday;

			//the week number
			ret.weekNumber=Week2RSWeekNumber(monthlyDow.WhichWeek);
 
			//the months
			ArrayList list=new ArrayList();
			if ((monthlyDow.Months & (int)MonthsFlags.January)==(int)MonthsFlags.January)
				list.Add(Months.January);
			if ((monthlyDow.Months & (int)MonthsFlags.February)==(int)MonthsFlags.February)
				list.Add(Months.February);
			if ((monthlyDow.Months & (int)MonthsFlags.March)==(int)MonthsFlags.March)
				list.Add(Months.March);
			if ((monthlyDow.Months & (int)MonthsFlags.April)==(int)MonthsFlags.April)
				list.Add(Months.April);
			if ((monthlyDow.Months & (int)MonthsFlags.May)==(int)MonthsFlags.May)
				list.Add(Months.May);
			if ((monthlyDow.Months & (int)MonthsFlags.June)==(int)MonthsFlags.June)
				list.Add(Months.June);
			if ((monthlyDow.Months & (int)MonthsFlags.July)==(int)MonthsFlags.July)
				list.Add(Months.July);
			if ((monthlyDow.Months & (int)MonthsFlags.August)==(int)MonthsFlags.August)
				list.Add(Months.August);
			if ((monthlyDow.Months & (int)MonthsFlags.September)==(int)MonthsFlags.September)
				list.Add(Months.September);
			if ((monthlyDow.Months & (int)MonthsFlags.October)==(int)MonthsFlags.October)
				list.Add(Months.October);
			if ((monthlyDow.Months & (int)MonthsFlags.November)==(int)MonthsFlags.November)
				list.Add(Months.November);
			if ((monthlyDow.Months & (int)MonthsFlags.December)==(int)MonthsFlags.December)
				list.Add(Months.December);
			ret.Months=new Months[list.Count];
			list.CopyTo(ret.Months);

			return ret;
		}

		/// <summary>
		/// Once and When_IdleTime return null here, because Trigger2SchedulerTime replaces those
		/// two afterwards using the start date and the task's idle setting. SystemStart and Logon
		/// become data-free marker objects, and any other trigger type throws.
		/// </summary>
		static ValueType InvokeInfo2TimePeriod(TriggerTypes triggerType,object ii)
		{
			switch(triggerType)
			{
				case TriggerTypes.Once:
					return null;

				case TriggerTypes.Daily:
					return Daily2RSDaily(ii as Quest.Windows.DORMEVAN.Daily);

				case TriggerTypes.Weekly:
					return Weekly2RSWeekly(ii as Quest.Windows.DORMEVAN.Weekly);

				case TriggerTypes.MonthlyDate:
					return MonthlyDate2RSMonthly(ii as Quest.Windows.DORMEVAN.MonthlyDate);

				case TriggerTypes.MonthlyDow:
					return MonthlyDow2RSMonthly(ii as Quest.Windows.DORMEVAN.MonthlyDow);

				case TriggerTypes.When_IdleTime:
					return null;

				case TriggerTypes.At_SystemStart:
					return new Quest.Windows.UI.Shared.RecurrenceScheduler.SystemStartup();

				case TriggerTypes.At_Logon:
					return new Quest.Windows.UI.Shared.RecurrenceScheduler.Logon();
			}

			//unexpectedly path
			throw (new ApplicationException("Schedule format not supported"));
		}

		/// <summary>
		/// Only Daily, Weekly and Monthly periods carry invoke info, and Monthly is split by IsDate
		/// into a date form or a weekday form. Any other period, such as Idle, Logon, SystemStartup
		/// or Once, falls through and returns a boxed 0.
		/// </summary>
		static object TimePeriod2InvokeInfo(object timePeriod)
		{
			//to reuse the methods defined earler
			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Daily)
			{
				Quest.Windows.UI.Shared.RecurrenceScheduler.Daily rsdaily=(Quest.Windows.UI.Shared.RecurrenceScheduler.Daily)timePeriod;
				return new Quest.Windows.DORMEVAN.Daily(rsdaily.Every);
			}

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly)
			{
				return RSWeekly2Weekly((Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly)timePeriod);
			}

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly)
			{
				Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly rsmonthly=(Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly)timePeriod;
				if (rsmonthly.IsDate)
					return (RSMonthly2MonthlyDate(rsmonthly));
				else
					return (RSMonthly2MonthlyDow(rsmonthly));
			}

			return 0;
		}

		/// <summary>
		/// Monthly is the only period that maps to two trigger types, chosen by IsDate. Any object
		/// that matches none of the checks throws, so SchedulerTime2Trigger cannot store an unknown
		/// period.
		/// </summary>
		static TriggerTypes TriggerTypeByTimePeriod(object timePeriod)
		{
			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Daily)
				return TriggerTypes.Daily;

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Weekly)
				return TriggerTypes.Weekly;

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly)
			{
				if (((Quest.Windows.UI.Shared.RecurrenceScheduler.Monthly)timePeriod).IsDate)
					return TriggerTypes.MonthlyDate;
				else
					return TriggerTypes.MonthlyDow;
			}

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Idle)
				return TriggerTypes.When_IdleTime;

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.Logon)
				return TriggerTypes.At_Logon;

			if (timePeriod is Quest.Windows.UI.Shared.RecurrenceScheduler.SystemStartup)
				return TriggerTypes.At_SystemStart;

			if (timePeriod is Once)
				return TriggerTypes.Once;

			throw (new ApplicationException("Time period not supported"));
		}

		/// <summary>
		/// Builds one SchedulerTime from one trigger. The task is passed in only because the idle
		/// minutes are stored on the task and not on the trigger.
		/// </summary>
		public static SchedulerTime Trigger2SchedulerTime(Task task,Trigger trigger)
		{
			SchedulerTime ret=new SchedulerTime();

			//the start time
			DateTime today=DateTime.Now;
			// Only the hour and minute come from the trigger, while the date and seconds come from
			// the current clock. SchedulerTime2Trigger writes back only Hour and Minute.
			DateTime startTime=new DateTime(today.Year,today.Month,today.Day,trigger.StartHour,trigger.StartMinute,today.Second);

			//the advanced settings
			Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.AdvancedSettings adv=new Quest.Windows.UI.Shared.RecurrenceScheduler.Controls.AdvancedSettings();
			// The begin date is always copied, but the end date is set only when EndYear is
			// positive, otherwise EndDate keeps its constructed value.
			adv.StartDate=new DateTime(trigger.BeginYear,trigger.BeginMonth,trigger.BeginDay); //start date
			//end date
			if (trigger.EndYear>0)
				adv.EndDate=new DateTime(trigger.EndYear,trigger.EndMonth,trigger.EndDay);
			adv.Duration=trigger.MinutesDuration; //duration
			// Bit 1 of Flags is read as the end-date flag, and SchedulerTime2Trigger sets the same
			// bit when IsEndDate is true.
			adv.IsEndDate=(trigger.Flags & 1)==1; //end date or repeat
			adv.IsRepeatTask=(trigger.MinutesInterval!=0);
			// A nonzero interval counts as repeating. Whole hours are shown in hours and anything
			// else in minutes, for example 120 becomes 2 hours and 90 stays 90 minutes.
			if (adv.IsRepeatTask) //repeat
			{
				adv.RepeatTime=trigger.MinutesInterval;

				if (((trigger.MinutesInterval % 60)==0) & (adv.RepeatTime!=0))
				{//hours
					adv.RepeatTime/=60;
					adv.RepeatTimeIsMinutes=false;
				}
				else //minutes
					adv.RepeatTimeIsMinutes=true;
			}
			else
				adv.RepeatTime=trigger.MinutesInterval;
			// Bit 2 of Flags is read as the stop-if-still-running setting.
			adv.StopIfStillRunning=(trigger.Flags & 2)==2; //stop if still running flag
			ret.Advanced=adv;

			//then all other information
			ret.StartTime=startTime;
			// The time period must be assigned here before the Once and idle overrides below,
			// because InvokeInfo2TimePeriod returns null for those two types.
			ret.TimePeriod=InvokeInfo2TimePeriod(trigger.TriggerType,trigger.InvokeInfo);

			//the once label
			if (trigger.TriggerType==Quest.Windows.DORMEVAN.TriggerTypes.Once)
				ret.TimePeriod=new Once(adv.StartDate);

			//when idle
			if (trigger.TriggerType==TriggerTypes.When_IdleTime)
			{
				// GetIdleWait fills both values by reference. Only the idle minutes are kept, and
				// the wait value is discarded.
				int minsIdle=0,wait=0;
				task.GetIdleWait(ref minsIdle,ref wait);
				ret.TimePeriod=new Idle(){IdleMinutes=minsIdle};
			}

			return ret;
		}

		/// <summary>
		/// Produces one SchedulerTime per trigger, in the order of the trigger collection.
		/// </summary>
		public static ICollection GetTaskSchedulerTimes(Task task)
		{
			TriggerCollection triggers=task.GetTriggers();
			ArrayList list=new ArrayList();

			foreach(Trigger trigger in triggers)
			{
				SchedulerTime st=Trigger2SchedulerTime(task,trigger);
				list.Add(st);
			}

			return list;
		}

		public static void SchedulerTime2Trigger(SchedulerTime st,Trigger trigger)
		{
			// The begin date always comes from Advanced.StartDate, and the date part of StartTime
			// is not used.
			trigger.BeginYear=st.Advanced.StartDate.Year;
			trigger.BeginMonth=st.Advanced.StartDate.Month;
			trigger.BeginDay=st.Advanced.StartDate.Day;

			//end date
			if (st.Advanced.EndDate.Year>0)
			{
				trigger.EndYear=st.Advanced.EndDate.Year;
				trigger.EndMonth=st.Advanced.EndDate.Month;
				trigger.EndDay=st.Advanced.EndDate.Day;
			}

			//the advanced options
			trigger.MinutesDuration=st.Advanced.Duration;

			// With the end-date flag set, RepeatTime is copied with the same hour-to-minute
			// scaling as a repeating task.
			if (st.Advanced.IsEndDate)
			{
				// Flags are only ORed in here, so any bits the trigger already has stay set,
				// including those left by the disabled-bit clearing in FillTaskWithSchedulerTimes.
				trigger.Flags|=1;
				trigger.MinutesInterval=st.Advanced.RepeatTimeIsMinutes ? st.Advanced.RepeatTime : st.Advanced.RepeatTime*60;
			}
			else
			{
				// This mirrors the reading side: hours are stored as minutes, so 2 hours becomes
				// 120, and a task that does not repeat gets an interval of 0.
				if (st.Advanced.IsRepeatTask) //repeat...
				{
					if (st.Advanced.RepeatTimeIsMinutes)
						trigger.MinutesInterval=st.Advanced.RepeatTime; //minutes
					else
						trigger.MinutesInterval=st.Advanced.RepeatTime*60; //hours
				}
				else
					trigger.MinutesInterval=0; //no repeat
			}

			if (st.Advanced.StopIfStillRunning) //stop if still running flag
			{
				// The kill flag is only added and never removed here, so the trigger must start
				// without it for a false setting to take effect.
				trigger.Flags|=(uint)TaskTriggerFlags.TASK_TRIGGER_FLAG_KILL_AT_DURATION_END;
			}

			// Only the time of day is written, and the calendar date comes from Advanced.StartDate
			// above.
			trigger.StartHour=st.StartTime.Hour;
			trigger.StartMinute=st.StartTime.Minute;

			// The type and the invoke info are both derived from the same period, so they always
			// agree.
			trigger.TriggerType=Converter.TriggerTypeByTimePeriod(st.TimePeriod);

			//the infoinfo...
			trigger.InvokeInfo=Converter.TimePeriod2InvokeInfo(st.TimePeriod);
		}

		/// <summary>
		/// Replaces all of the task's triggers with one new trigger per SchedulerTime, in the order
		/// of the collection.
		/// </summary>
		public static void FillTaskWithSchedulerTimes(Quest.Windows.DORMEVAN.Task task,ICollection schedules)
		{
			//first delete all old triggers
			TriggerCollection oldTriggers=task.GetTriggers();
			// The count is captured once in j, and index 0 is deleted that many times. Each
			// deletion shifts the remaining triggers down, so the list ends up empty.
			for(int i=0,j=oldTriggers.Count;i<j;i++)
				task.DeleteTrigger(0);
				
			//then create new ones
			foreach(SchedulerTime st in schedules)
			{
				// Each new trigger has its disabled bit cleared before conversion, so the saved
				// trigger is active.
				Trigger trigger=task.CreateTrigger();
				// This must run before SchedulerTime2Trigger, which only ORs further bits into
				// Flags.
				trigger.Flags&=~(uint)TaskTriggerFlags.TASK_TRIGGER_FLAG_DISABLED;
				Converter.SchedulerTime2Trigger(st,trigger);

				// Idle minutes are stored on the task, not on the trigger, so if several idle
				// schedules are given, the last one written wins.
				if (trigger.TriggerType==TriggerTypes.When_IdleTime)
				{
					Idle idle=(Idle)st.TimePeriod;
					task.SetIdleWait(idle.IdleMinutes,0); //we don't support yet 'retry until success'
				}

				// Save runs only after every field and the task's idle wait have been set, so each
				// trigger is stored complete.
				trigger.Save();
			}
		}
	}
}
