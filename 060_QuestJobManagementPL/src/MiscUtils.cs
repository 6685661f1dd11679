/*
 * Static date, time and string helpers. They snap a DateTime to the start or end of a day, hour,
 * slice of an hour, week, month, quarter or year, and pack dates and times into decimal-digit
 * integers (yyyyMMdd, HHmmss) and back. They also find the nth weekday, weekend day or given day
 * of week in a month, test and measure overlap between two periods, and make small string edits
 * for connection strings and SQL text. Most end helpers add the period length to the matching
 * start and step back one second, so every end lands on :59 with zero milliseconds. The class has
 * no fields, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;


namespace Quest.JobManagement.PL
{
	public class MiscUtils
	{
        /// <summary>
        /// Returns the midnight of each day from startDate's day up to, but not including,
        /// endDate's day, with times of day dropped first. Example: 2008-08-06 15:00 to 2008-08-08
        /// 01:00 yields 08-06 and 08-07. An end on the same day as the start, or earlier, gives an
        /// empty list.
        /// </summary>
        public static IList<DateTime> GetDaysBetweenDates(DateTime startDate, DateTime endDate)
        {
            DateTime curDate = DayStart(startDate);
            DateTime endDateStart = DayStart(endDate);
            IList<DateTime> dates = new List<DateTime>();

            while (curDate < endDateStart)
            {
                dates.Add(curDate);

                curDate = curDate.AddDays(1);
            }

            return dates;
        }

        /// <summary>
        /// Получить значение параметра из строки подключения
        /// </summary>
        /// <param name="strConnStr"></param>
        /// <param name="strPar"></param>
        /// <returns></returns>
        public static string GetPar(string strConnStr, string strPar)
        {
            // The key is found by a case-insensitive substring search for its first occurrence.
            // The value runs from the next '=' to the next ';' or to the end of the string, and is
            // then trimmed. Example: 'Server=abc; Database = x' with 'database' gives 'x'.
            int iDataSourcePos = strConnStr.ToLower().IndexOf(strPar.ToLower(), 0);
            if (iDataSourcePos != -1)
            {
                iDataSourcePos = strConnStr.ToLower().IndexOf("=", iDataSourcePos);
                int iDataSourcePosEnd = strConnStr.ToLower().IndexOf(";", iDataSourcePos);
                string strRet = string.Empty;
                // With no ';' after the '=', the value is the whole remainder of the string.
                if (iDataSourcePosEnd == -1)
                {
                    strRet = strConnStr.Substring(iDataSourcePos + 1);
                }
                else
                {
                    strRet = strConnStr.Substring(iDataSourcePos + 1, iDataSourcePosEnd - iDataSourcePos - 1);
                }
                return strRet.Trim();
            }
            // A key that is not found raises JMException with Failure and a message built from the
            // errConnStr resource and the full connection string.
            throw new JMException(JMResult.Failure,
                Quest.Windows.UI.Shared.ResourceExtractor.GetStringFromResources("errConnStr", strConnStr));
        }

        /// <summary>
        /// Removes only the last comma and keeps whatever follows it. A comma at index 0, or no
        /// comma at all, leaves the input unchanged. Example: 'a, b, c,' becomes 'a, b, c'.
        /// </summary>
        public static string RemoveLastComma(string strInput)
        {
            string strRet = strInput;
            int iPos = strRet.LastIndexOf(",");
            if(iPos>0)
                strRet = strRet.Remove(iPos, 1);
            return strRet;
        }

        /// <summary>
        /// Doubles single quotes so the text can be placed inside a quoted SQL literal; it's
        /// becomes it''s.
        /// </summary>
        public static string DoubleQuota(string strInput)
        {
            string strRet = strInput;
            strRet = strRet.Replace("'", "''");
            return strRet;
        }

        /// <summary>
        /// Doubles closing brackets, as needed inside a square-bracketed SQL identifier; a]b
        /// becomes a]]b.
        /// </summary>
        public static string DoubleBracket(string strInput)
        {
            string strRet = strInput;
            strRet = strRet.Replace("]", "]]");
            return strRet;
        }

        /// <summary>
        /// Prefixes two backslashes, so host becomes \\host.
        /// </summary>
        public static string AddDoubleSlh(string strInput)
        {
            return @"\\" + strInput;
        }

        /// <summary>
        /// Presence is tested with the last '.job', but the cut is made at the first one, so
        /// everything from the first occurrence on is dropped: 'a.job.bak.job' becomes 'a'.
        /// Matching is case-sensitive.
        /// </summary>
        public static string RemoveDoteJob(string strInput)
        {
            string strRet = strInput;
            int iPos = strInput.LastIndexOf(".job");
            if (iPos != -1)
            {
                strRet = strInput.Substring(0, strInput.IndexOf(".job"));
            }
            return strRet;
        }

        /// <summary>
        /// Returns the text 'null' or 'not null'; the server classes pass it to log writes in place
        /// of the object itself.
        /// </summary>
        public static string IsNull(object obj)
        {
            if (obj != null)
            {
                return "not null";
            }
            return "null";
        }

        /// <summary>
        /// Reads iDuration as the decimal digits HHMMSS: 13045 gives 1 hour, 30 minutes, 45
        /// seconds. Hours above 99 stay in the leading digits, so 1230000 is 123 hours.
        /// </summary>
        public static TimeSpan GetTimeSpan(int iDuration)
        {
            return new TimeSpan(iDuration / 10000, (iDuration % 10000) / 100, iDuration % 100);
        }

        /// <summary>
        /// Builds a DateTime from a yyyyMMdd integer and an HHmmss integer by adding offsets to
        /// DateTime's zero value, 0001-01-01. Parts that are out of range therefore roll over
        /// instead of failing in a constructor. Example: 20080806 and 143005 add 2007 years, 7
        /// months and 5 days, then 14:30:05. A date of 0 subtracts a year from year 1 and throws.
        /// </summary>
        public static DateTime GetDateTimeFromTwoInts(int iDate, int iTime)
        {
            // Класс DateTime не может создавать даты раньше 1ого года по Григориану.
            DateTime dt = new DateTime();
            // Months are added while the day is still 1, so AddMonths never clamps. Days are added
            // last, so an overflowing day rolls into the next month: 20080931 becomes 2008-10-01.
            dt = dt.AddYears(iDate / 10000 -1);
            dt = dt.AddMonths(iDate % 10000 / 100 -1);
            dt = dt.AddDays(iDate % 100 -1);
            dt = dt.AddHours(iTime / 10000);
            dt = dt.AddMinutes(iTime % 10000 / 100);
            dt = dt.AddSeconds(iTime % 100);
            return dt;
        }

        /// <summary>
        /// An hour above 24 is replaced by 0. An hour of exactly 24 still reaches the constructor,
        /// which accepts only 0 to 23 and throws.
        /// </summary>
        public static DateTime GetDateTimeFromTwoInts(int iYear,int iMonth, int iDay, int iHour, int iMin)
        {
            if (iHour > 24)
                iHour = 0;

            DateTime dt = new DateTime(iYear, iMonth, iDay, iHour, iMin, 0);
            return dt;
        }
        /// <summary>
        /// Applies the same hour rule as the five-argument overload and passes the seconds through.
        /// </summary>
        public static DateTime GetDateTimeFromTwoInts(int iYear, int iMonth, int iDay, int iHour, int iMin, int iSec)
        {
            if (iHour > 24)
                iHour = 0;

            DateTime dt = new DateTime(iYear, iMonth, iDay, iHour, iMin, iSec);
            return dt;
        }

        /// <summary>
        /// Packs the date into yyyyMMdd digits, the inverse of the date half of
        /// GetDateTimeFromTwoInts: 2008-08-06 gives 20080806.
        /// </summary>
        public static int GetDate(DateTime dt)
        {
            int iDate = dt.Year * 10000;
            int iMonth = dt.Month * 100;
            int iDay = dt.Day;
            return iDate + iMonth + iDay;
        }
        
        /// <summary>
        /// Packs the time into HHmmss digits and ignores milliseconds: 14:30:05 gives 143005.
        /// </summary>
        public static int GetTime(DateTime dt)
        {
            int iMonth = dt.Hour * 10000;
            int iDay = dt.Minute * 100;
            int iSec = dt.Second;
            return iMonth + iDay + iSec;
        }

        public static DateTime MonthStart(DateTime dt)
        {
            DateTime dtret = new DateTime(dt.Year, dt.Month, 1);
            return dtret;
        }
        /// <summary>
        /// Takes the first midnight of the next month, rolling December into January of the next
        /// year, and steps back one second. Any day of February 2008 gives 2008-02-29 23:59:59.
        /// </summary>
        public static DateTime MonthEnd(DateTime dt)
        {
            DateTime dret = dt.Month == 12 ? new DateTime(dt.Year + 1, 1, 1) : new DateTime(dt.Year, dt.Month + 1, 1);

            dret = dret.AddSeconds(-1);

            return dret;
        }
        public static DateTime YearStart(DateTime dt)
        {
            DateTime dret = new DateTime(dt.Year, 1, 1);
            return dret;
        }
        public static DateTime YearEnd(DateTime dt)
        {
            DateTime dret = new DateTime(dt.Year, 12, 31, 23, 59, 59);
            return dret;
        }

        /// <summary>
        /// Получить начало дня, т.е.
        /// 2008-08-06 00:00:00.000
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime DayStart(DateTime dt)
        {
            DateTime dret = new DateTime(dt.Year, dt.Month, dt.Day);
            return dret;
        }
        /// <summary>
        /// Конец дня, миллисекунды игнорируются: 2008-08-06 23:59:59.000
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>

        public static DateTime DayEnd(DateTime dt)
        {
            DateTime dret = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
            return dret;
        }

        public static DateTime HourStart(DateTime dt)
        {
            DateTime dret = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
            return dret;
        }
        public static DateTime HourEnd(DateTime dt)
        {
            DateTime dret = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 59, 59);
            return dret;
        }
        /// <summary>
        /// Получить начало (четверти)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
		public static DateTime QuaterStart(DateTime dt)
		{
            // Quarters begin in January, April, July and October. For any other month, the month
            // becomes the quarter's first: August gives (8-1)/3 = 2, so two quarters after
            // January, which is July. For a first month (month % 3 == 1), dt is kept as it is. In
            // both cases the result is the 1st at midnight.
            int iKvart;
            if (1 != dt.Month % 3)
            {
                iKvart = (dt.Month - 1) / 3;
                dt = YearStart(dt).AddMonths(iKvart * 3);
            }
            DateTime dtret = new DateTime(dt.Year, dt.Month, 1);
            return dtret;
		}
        
        /// <summary>
        /// Конец (четверти) 
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime QuaterEnd(DateTime dt)
        {
            // Quarter start plus three months, minus one second: August 2008 gives 2008-09-30
            // 23:59:59.
            DateTime dtret = QuaterStart(dt);
            dtret = dtret.AddMonths(3).AddSeconds(-1);
            return dtret;
        }
        /// <summary>
        /// получить начало части часа
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="min"></param>
        /// <returns></returns>
        public static DateTime PartHourStart(DateTime dt, int min)
        {
            // Floors the minute to a multiple of min within the hour and zeroes the seconds:
            // 14:37:20 with min 15 gives 14:30:00. A min of 0 throws DivideByZeroException. A min
            // that does not divide 60 leaves a shorter final slice; min 25 gives slices at :00,
            // :25 and :50.
            int chmin;
            if (0 != dt.Minute % min)
            {
                chmin = dt.Minute / min;
                dt = HourStart(dt).AddMinutes(chmin * min);
            }
            DateTime dtret = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
            return dtret;
        }
        /// <summary>
        /// получить конец части часа
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="min"></param>
        /// <returns></returns>
        public static DateTime PartHourEnd(DateTime dt, int min)
        {
            // Adds the slice length minus one second: min 15 at 14:37 gives 14:44:59. The end is
            // not clipped to the hour, so with min 25 the slice starting at 14:50 ends at
            // 15:14:59.
            DateTime dtret = PartHourStart(dt, min);
            dtret = dtret.AddSeconds(min * 60 - 1);
            return dtret;
        }
        /// <summary>
        /// проверить день
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static bool IsTheSameDay(DateTime dt1, DateTime dt2)
        {
            // Это что бы когда дата будет установленна 01.01.2007 0:0:0  
            // день опреднлялся как 31.12.2006
            dt2 = dt2.Subtract(new TimeSpan(0, 0, 0, 0, 1));
            
            // Only dt2 is shifted back one millisecond, so the test is not symmetric. dt1 =
            // 2006-12-31 10:00 and dt2 = 2007-01-01 00:00 count as the same day, but swapping them
            // does not.
            return (dt1.Year == dt2.Year && dt1.Month == dt2.Month && dt1.Day == dt2.Day);
        }


        /// <summary>
        /// Проверить нахожение даты date между start и end
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public static bool IsBetween(DateTime start, DateTime end, DateTime date)
        {
            // Both bounds are inclusive, so a date equal to start or to end counts as inside.
            bool bret = date >= start && date <= end;
            return bret;
        }

        /// <summary>
        /// на входе дата и время, в результате дата берется из dt, а время из time
        /// т.е. 3 декабря 2007 года и 14:20:35 будут преобразованы к 3 декабря 2007 14:20:35
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime CreateDate(DateTime dt, DateTime time)
        {
            DateTime day = DayStart(dt);
            // Seconds are kept, but the milliseconds of both inputs are dropped.
            return new DateTime(day.Year,day.Month,day.Day,time.Hour,time.Minute,time.Second);
        }
        /// <summary>
        /// Проверить существование пересечения между двумя периодами
        /// </summary>
        /// <param name="start1"></param>
        /// <param name="end1"></param>
        /// <param name="start2"></param>
        /// <param name="end2"></param>
        /// <returns></returns>
        public static bool IsExistCrossing(DateTime start1, DateTime end1, DateTime start2, DateTime end2)
        {
            // Two periods cross when either start lies inside the other period, with inclusive
            // bounds. Periods that only touch, one ending at 10:00 and the next starting at 10:00,
            // count as crossing. If a period's start is after its end, its IsBetween test is
            // always false.
            bool bret = IsBetween(start2, end2, start1) || IsBetween(start1, end1, start2);
            return bret;
        }

        /// <summary>
        /// Uses the same start tests as IsExistCrossing. The later start becomes start, and
        /// duration runs to the earlier end. Example: 09:00-12:00 and 10:00-14:00 give start 10:00
        /// and 2 hours. Touching periods give a zero duration. When the periods do not meet, it
        /// returns false and leaves both ref values unchanged.
        /// </summary>
        public static bool GetCrossing(DateTime start1, DateTime end1, DateTime start2, DateTime end2, ref DateTime start, ref TimeSpan duration)
        {
            if (IsBetween(start2, end2, start1))
            {
                start = start1;
            }
            else
            {
                if (IsBetween(start1, end1, start2))
                {
                    start = start2;
                }
                else return false;
            }
            if (end1 < end2)
            {
                duration = end1 - start;
            }
            else
            {
                duration = end2 - start;
            }
            return true;
        }

        /// <summary>
        /// Weeks start on Sunday: the day is stepped back by its DayOfWeek number. Wednesday
        /// 2008-08-06 gives Sunday 2008-08-03 at midnight, and a Sunday maps to itself.
        /// </summary>
        public static DateTime WeekStart(DateTime dt)
        {
            DateTime dret = DayStart(dt);
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    dret = dret.AddDays(-1);
                    break;
                case DayOfWeek.Tuesday:
                    dret = dret.AddDays(-2);
                    break;
                case DayOfWeek.Wednesday:
                    dret = dret.AddDays(-3);
                    break;
                case DayOfWeek.Thursday:
                    dret = dret.AddDays(-4);
                    break;
                case DayOfWeek.Friday:
                    dret = dret.AddDays(-5);
                    break;
                case DayOfWeek.Saturday:
                    dret = dret.AddDays(-6);
                    break;
            }
            return dret;
        }
        public static DateTime WeekEnd(DateTime dt)
        {
            // Sunday start plus seven days minus one second, which is the following Saturday at
            // 23:59:59.
            DateTime dret = WeekStart(dt);
            dret = dret.AddDays(7).AddSeconds(-1);
            return dret;
        }

        /// <summary>
        /// Counts the calendar month boundaries crossed and ignores days. Jan 31 to Feb 1 gives 1,
        /// and Jan 1 to Jan 31 gives 0. From 2007-11 to 2009-02 the result is 12-11 + 12*1 + 2 =
        /// 15. The one-year branch equals the general formula with zero full years in between. An
        /// end before start, compared as full DateTimes, throws.
        /// </summary>
        public static int GetNumMonth(DateTime start, DateTime end)
        {
            if (end < start)
                throw new Exception("Exception in MiscUtils.GetNumMonth(DateTime start, DateTime end)");   

            int iret = 0;
            if (start.Year == end.Year)
                iret = end.Month - start.Month;
            else if (end.Year - start.Year == 1)
                iret = 12 - start.Month + end.Month;
            else
                iret = 12 - start.Month + 12 * (end.Year - start.Year - 1) + end.Month;
            return iret;
        }

        // Получить последний день указанного месяца
        public static int GetLastDayOfMonth(DateTime date)
        {
            DateTime dtFirstDayOfNextMonth = new DateTime();

            // Steps back one day from the first of the next month, rolling December into January
            // of the next year; February 2008 gives 29.
            if (12 == date.Month)
            {
                dtFirstDayOfNextMonth = new DateTime(date.Year + 1, 1, 1);
            }
            else
            {
                dtFirstDayOfNextMonth = new DateTime(date.Year, date.Month + 1, 1);
            }

            return dtFirstDayOfNextMonth.AddDays(-1).Day;
        }

        /// <summary>
        /// Получить порядковый день недели в указанном месяце
        /// </summary>
        /// <param name="weekDay"> Порядковый номер дня недели</param>
        /// <param name="date"> Месяц</param>
        /// <returns></returns>
        public static int GetWeekDayOfMonth(int weekDay,DateTime date)
        {
            // Takes the weekDay-th calendar day as the candidate and moves a Saturday or Sunday
            // forward to the following Monday. weekDay must be 1 to 4. Example: August 2008 starts
            // on a Friday, so weekDay 2 is Saturday the 2nd and yields 4, the Monday.
            if ((weekDay > 4)||(weekDay < 1))
                throw new Exception("Exception in MiscUtils.GetWeekDayOfMonth(int weekDay, DateTime date)");

            int retDayOfMonth = weekDay;

            DateTime tempDate = new DateTime(date.Year, date.Month, retDayOfMonth);

            if (DayOfWeek.Saturday == tempDate.DayOfWeek)
                  retDayOfMonth += 2;
            else
                if (DayOfWeek.Sunday == tempDate.DayOfWeek)
                retDayOfMonth += 1;

            return retDayOfMonth;
        }

        public static int GetLastWeekDayOfMonth(DateTime date)
        {
            // Takes the last calendar day of the month and pulls it back to Friday when it falls
            // on a weekend. August 2008 ends on Sunday the 31st and yields 29.
            DateTime dt = new DateTime(date.Year, date.Month, GetLastDayOfMonth(date));

            int slday = dt.Day;
            if (DayOfWeek.Saturday == dt.DayOfWeek)
                slday--;
            else if (DayOfWeek.Sunday == dt.DayOfWeek)
                slday -= 2;


            return slday;

            
        }

        /// <summary>
        /// Gives the day number of the month's first Saturday, except that a month starting on
        /// Sunday gives 1 for that Sunday. A month starting on Monday gives 6, and one starting on
        /// Friday gives 2.
        /// </summary>
        private static int GetFirstWeekEndDayOfMonth(DateTime date)
        {
            DateTime dt = new DateTime(date.Year, date.Month, 1);

            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 1;
                case DayOfWeek.Monday:
                    return 6;
                case DayOfWeek.Tuesday:
                    return 5;
                case DayOfWeek.Wednesday:
                    return 4;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 2;
                case DayOfWeek.Saturday:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// weekEndDay 1 to 4 counts Saturdays and Sundays separately, starting from the first
        /// weekend day. 1 is the first weekend day. 2 is the next day, or for a Sunday start the
        /// Saturday six days later. 3 is seven days after the first. 4 is eight days after the
        /// first, or thirteen for a Sunday start. August 2008, which starts on a Friday, gives 2,
        /// 3, 9 and 10. June 2008, which starts on a Sunday, gives 1, 7, 8 and 14.
        /// </summary>
        public static int GetWeekEndDayOfMonth(int weekEndDay, DateTime date)
        {
            if ((weekEndDay > 4) || (weekEndDay < 1))
                throw new Exception("Exception in MiscUtils.GetWeekDayOfMonth(int weekDay, DateTime date)");

            DateTime tempDate = new DateTime(date.Year, date.Month, 1);
            int retDayOfMonth = GetFirstWeekEndDayOfMonth(date);
            switch (weekEndDay)
            {
                case 2:
                    if (DayOfWeek.Sunday != tempDate.DayOfWeek)
                        retDayOfMonth += 1;
                    else
                        retDayOfMonth += 6;
                    break;
                case 3:
                    retDayOfMonth += 7;
                    break;
                case 4:
                    if (DayOfWeek.Sunday != tempDate.DayOfWeek)
                        retDayOfMonth += 8;
                    else
                        retDayOfMonth += 13;
                    break;
                default:
                    break;
            }

            return retDayOfMonth;
        }

        public static int GetLastWeekEndDayOfMonth(DateTime date)
        {
            // Returns the last Saturday or Sunday of the month. A last day that is a Saturday or
            // Sunday is returned as is; any other day steps back to the preceding Sunday. A month
            // ending on Wednesday the 30th gives 27.
            DateTime dtLastDayOfMonth = new DateTime(date.Year, date.Month, GetLastDayOfMonth(date));

            switch (dtLastDayOfMonth.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return dtLastDayOfMonth.Day;
                case DayOfWeek.Monday:
                    return dtLastDayOfMonth.Day - 1;
                case DayOfWeek.Tuesday:
                    return dtLastDayOfMonth.Day - 2;
                case DayOfWeek.Wednesday:
                    return dtLastDayOfMonth.Day - 3;
                case DayOfWeek.Thursday:
                    return dtLastDayOfMonth.Day - 4;
                case DayOfWeek.Friday:
                    return dtLastDayOfMonth.Day - 5;
                case DayOfWeek.Saturday:
                    return dtLastDayOfMonth.Day;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        // Первый день указанного дня недели в указанном месяце
        private static int GetFirstDayOfWeekOfMonth(DateTime date,DayOfWeek day)
        {
            // Walks forward from the 1st, at most seven days, to the first date whose DayOfWeek
            // equals day. Every defined DayOfWeek appears within those seven days, so the throw is
            // reached only for a value outside the enum.
            DateTime tempDate = new DateTime(date.Year,date.Month,1);
            
            for (int i = 1; i <= 7; i++)
            {
                if (day == tempDate.DayOfWeek)
                    return tempDate.Day;
                tempDate = tempDate.AddDays(1);
            }

            throw new Exception(string.Format("GetFirstDayOfWeekOfMonth some error occured. Date: {0}, day: {1}", date, day));

        }

        // Каждый xx-вый день недели в указанном месяце
        public static int GetDayOfWeekOfMonth(int numOfDayOfWeek, DateTime date, DayOfWeek day)
        {
            // Picks the first to fourth occurrence by adding whole weeks to the first one. The
            // third Tuesday of a month whose first Tuesday is the 5th is 5 + 14 = 19. The fourth
            // occurrence is at most day 28, so it always falls inside the month.
            if ((numOfDayOfWeek > 4) || (numOfDayOfWeek < 1))
                throw new Exception("GetDayOfWeekOfMonth(int numOfDayOfWeek, DateTime date, DayOfWeek day)");
            return GetFirstDayOfWeekOfMonth(date,day) + 7 * (numOfDayOfWeek - 1);
        }

        public static int GetLastDayOfWeekOfMonth(DateTime date, DayOfWeek day)
        {

            // Walks back from MonthEnd's last day, at most seven days, to the last date with the
            // requested DayOfWeek. The month's last day is returned only if no match is found.
            DateTime tempDate = MonthEnd(date);

            int retDayOfMonth = tempDate.Day;

            for (int i = 1; i <= 7; i++)
            {
                if (day == tempDate.DayOfWeek)
                {
                    retDayOfMonth = tempDate.Day;
                    break;
                }

                tempDate = tempDate.AddDays(-1);
            }
            
            return retDayOfMonth;
        }

        
    }
}
