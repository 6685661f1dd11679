using System;
using System.Runtime.CompilerServices;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    /// <summary>
    /// Maps between the platform's weekday and month values and the schedule's own enums.
    /// </summary>
    public class SchedulerUtils
    {       
        /// <summary>
        /// Weekday to week-day flag; an out-of-range value throws.
        /// </summary>
        public static ScheduleWeekDays Convert(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday :
                    return ScheduleWeekDays.Sunday;
                case DayOfWeek.Monday :
                    return ScheduleWeekDays.Monday;
                case DayOfWeek.Tuesday :
                    return ScheduleWeekDays.Tuesday;
                case DayOfWeek.Wednesday :
                    return ScheduleWeekDays.Wednesday;
                case DayOfWeek.Thursday :
                    return ScheduleWeekDays.Thursday;
                case DayOfWeek.Friday :
                    return ScheduleWeekDays.Friday;
                case DayOfWeek.Saturday :
                    return ScheduleWeekDays.Saturday;
            }
            throw new SchedulerException("Exception in BaseScheduler.ScheduleWeekDays Convert(DayOfWeek day)"); 
        }

        /// <summary>
        /// Month of the date to its month flag; every valid date matches a case.
        /// </summary>
        public static MonthsFlags Convert(DateTime date)
        {
            switch (date.Month)
            {
                case 1 :
                    return MonthsFlags.January;
                case 2 :
                    return MonthsFlags.February;
                case 3 :
                    return MonthsFlags.March;
                case 4 :
                    return MonthsFlags.April;
                case 5 :
                    return MonthsFlags.May;
                case 6 :
                    return MonthsFlags.June;
                case 7 :
                    return MonthsFlags.July;
                case 8 :
                    return MonthsFlags.August;
                case 9 :
                    return MonthsFlags.September;
                case 10 :
                    return MonthsFlags.October;
                case 11 :
                    return MonthsFlags.November;
                case 12 :
                    return MonthsFlags.December;
            }
            throw new SchedulerException("Error in MonthsFlags MonthlySchedulerWT.Convert(int numMonth)"); 
        }

        /// <summary>
        /// Weekday to single weekday value, which MRDayOfWeek relies on by casting.
        /// </summary>
        public static ScheduleOneWeekDay Convert2(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday :
                    return ScheduleOneWeekDay.Sunday;
                case DayOfWeek.Monday :
                    return ScheduleOneWeekDay.Monday;
                case DayOfWeek.Tuesday :
                    return ScheduleOneWeekDay.Tuesday;
                case DayOfWeek.Wednesday :
                    return ScheduleOneWeekDay.Wednesday;
                case DayOfWeek.Thursday :
                    return ScheduleOneWeekDay.Thursday;
                case DayOfWeek.Friday :
                    return ScheduleOneWeekDay.Friday;
                case DayOfWeek.Saturday :
                    return ScheduleOneWeekDay.Saturday;
            }
            throw new SchedulerException("Exception in MonthlyRelativeHelperBase.ScheduleOneWeekDay Convert(DayOfWeek day)"); 
        }

        /// <summary>
        /// Inverse of Convert2; any value other than the seven days throws.
        /// </summary>
        public static System.DayOfWeek GetDayOfWeek(ScheduleOneWeekDay day)
        {
            switch (day)
            {
                case ScheduleOneWeekDay.Sunday :
                    return DayOfWeek.Sunday;
                case ScheduleOneWeekDay.Monday :
                    return DayOfWeek.Monday;
                case ScheduleOneWeekDay.Tuesday :
                    return DayOfWeek.Tuesday;
                case ScheduleOneWeekDay.Wednesday :
                    return DayOfWeek.Wednesday;
                case ScheduleOneWeekDay.Thursday :
                    return DayOfWeek.Thursday;
                case ScheduleOneWeekDay.Friday :
                    return DayOfWeek.Friday;
                case ScheduleOneWeekDay.Saturday :
                    return DayOfWeek.Saturday;
            }
            throw new SchedulerException("Exception in MonthlyRelativeHelperBase.GetDayOfWeek(ScheduleOneWeekDay day)"); 
        }
    }
}
