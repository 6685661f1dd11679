/*
 * Translates between .NET calendar values and the SQLDMO weekday, month-day and month-flag enums
 * used by schedule properties. Each method is a full switch over its input that returns the
 * matching member or throws SchedulerException when no case matches. MRDayOfWeek relies on
 * GetDayOfWeek to read a weekday stored as a FrequencyInterval.
 */
using System;
using Quest.Windows.DORMEVAN;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using System.Runtime.CompilerServices;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class SchedulerUtils
    {       
        /// <summary>
        /// Maps a DayOfWeek to the matching SQLDMO_WEEKDAY_TYPE member; only an integer cast to
        /// DayOfWeek outside Sunday to Saturday reaches the throw.
        /// </summary>
        public static SQLDMO_WEEKDAY_TYPE Convert(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Sunday;
                case DayOfWeek.Monday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Monday;
                case DayOfWeek.Tuesday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Tuesday;
                case DayOfWeek.Wednesday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Wednesday;
                case DayOfWeek.Thursday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Thursday;
                case DayOfWeek.Friday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Friday;
                case DayOfWeek.Saturday :
                    return SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday;
            }
            throw new SchedulerException("Exception in BaseScheduler.ScheduleWeekDays Convert(DayOfWeek day)"); 
        }

        /// <summary>
        /// Maps the month of date to its MonthsFlags member, January to December; since
        /// DateTime.Month is always 1 to 12, every date finds a case.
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
        /// Maps a DayOfWeek to the matching SQLDMO_MONTHDAY_TYPE member. It takes the same
        /// parameter type as the weekday Convert, so it cannot share that name, since C# does not
        /// overload on return type alone.
        /// </summary>
        public static SQLDMO_MONTHDAY_TYPE Convert2(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Sunday;
                case DayOfWeek.Monday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Monday;
                case DayOfWeek.Tuesday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Tuesday;
                case DayOfWeek.Wednesday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Wednesday;
                case DayOfWeek.Thursday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Thursday;
                case DayOfWeek.Friday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Friday;
                case DayOfWeek.Saturday :
                    return SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Saturday;
            }
            throw new SchedulerException("Exception in MonthlyRelativeHelperBase.ScheduleOneWeekDay Convert(DayOfWeek day)"); 
        }

        /// <summary>
        /// Inverse of Convert2: turns one of the seven day members back into a DayOfWeek and throws
        /// SchedulerException for any other value.
        /// </summary>
        public static System.DayOfWeek GetDayOfWeek(SQLDMO_MONTHDAY_TYPE day)
        {
            switch (day)
            {
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Sunday :
                    return DayOfWeek.Sunday;
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Monday :
                    return DayOfWeek.Monday;
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Tuesday :
                    return DayOfWeek.Tuesday;
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Wednesday :
                    return DayOfWeek.Wednesday;
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Thursday :
                    return DayOfWeek.Thursday;
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Friday :
                    return DayOfWeek.Friday;
                case SQLDMO_MONTHDAY_TYPE.SQLDMOMonth_Saturday :
                    return DayOfWeek.Saturday;
            }
            throw new SchedulerException("Exception in MonthlyRelativeHelperBase.GetDayOfWeek(ScheduleOneWeekDay day)"); 
        }
    }
}
