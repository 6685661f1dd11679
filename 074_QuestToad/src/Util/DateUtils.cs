using System;
using System.Data;
using System.Globalization;

namespace Quest.Toad.Util
{
    /// <summary>
    /// All members are static. Each overload taking a DataSet reads the "Periods" or "Details"
    /// table and falls back to calendar rules when the DataSet is null or a required column is
    /// absent. A null table inside a non-null DataSet is not caught.
    /// </summary>
    public sealed class DateUtils
    {
        public static DateTime StartOfLastMonth(DateTime date)
        {
            // Moving to day 1 before subtracting a month matters: day 1 exists in every month, so
            // AddMonths never clamps. For example, 31 March minus a month gives 1 February, not 28
            // or 29 February. The time of day of date is kept, not reset to midnight.
            return date.AddDays(-date.Day + 1).AddMonths(-1);
        }

        #region Quarter

        /// <summary>
        /// Gets the quarter, to which the <paramref name="Month"/> belongs.
        /// </summary>
        /// <param name="Month">The 1-based index of the month.</param>
        /// <returns>The quarter, to which the <paramref name="Month"/> is contained in.</returns>
        public static Quarter GetQuarter(Month Month)
        {
            // This relies on the Month values being 1-based, as the summary states, so March is 3.
            if (Month <= Month.March)
                return Quarter.First;
            if (Month >= Month.April && Month <= Month.June)
                return Quarter.Second;
            if (Month >= Month.July && Month <= Month.September)
                return Quarter.Third;
            return Quarter.Fourth;
        }

        /// <summary>
        /// Gets the date of the last day of the quarter that ended.
        /// </summary>
        /// <returns>Last day of the quarter that ended.</returns>
        public static DateTime GetEndOfLastQuarter()
        {
            DateTime now = DateTime.Now;
            // January to March wrap to the fourth quarter of the previous year. Any later month
            // steps back one quarter within the same year.
            if (now.Month <= (int)Month.March)
                return GetEndOfQuarter(now.Year - 1, Quarter.Fourth);
            else
                return GetEndOfQuarter(now.Year, (Quarter)(GetQuarter((Month)now.Month) - 1));
        }

        /// <summary>
        /// Gets the date of the last day of the quarter that ended.
        /// </summary>
        /// <returns>Last day of the quarter that ended.</returns>
        public static DateTime GetEndOfLastQuarter(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if (tlbPeriods.Columns.Contains("ColumnYear") &&
                  tlbPeriods.Columns.Contains("ColumnQuarter"))
              {
                // The timestamp is formatted with the invariant culture so that the #...# literal
                // in the DataTable filter expression parses the same whatever the current culture
                // is. A row whose ColumnDateFrom..ColumnDateTo range covers the current moment
                // must exist; otherwise rows[0] below throws IndexOutOfRangeException.
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                                              DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select(Filter);

                // These casts require ColumnQuarter and ColumnYear to hold Int32 values. Any other
                // stored type, or DBNull, throws InvalidCastException.
                int numQuarter = (int)rows[0]["ColumnQuarter"];
                int numYear = (int)rows[0]["ColumnYear"];
                int prevQuarter = numQuarter - 1;
                // Quarter 1 wraps to quarter 4 of the previous year. For example, quarter 1 of
                // year 2010 gives quarter 4 of year 2009.
                if (prevQuarter <= 0)
                {
                  prevQuarter = 4;
                  numYear--;
                }
                DataRow[] resultRows = tlbPeriods.Select(string.Format("ColumnQuarter = {0} AND ColumnYear = {1}",
                                                                       prevQuarter, numYear));

                // The last selected row is taken, so a quarter split into several periods yields
                // the ColumnDateTo of whichever of its rows comes last. At least one row must
                // exist for the previous quarter and year, or indexing throws.
                return (DateTime) resultRows[resultRows.Length - 1]["ColumnDateTo"];
              }
              else
                return GetEndOfLastQuarter();
            }
            else
              return GetEndOfLastQuarter();
        }

        /// <summary>
        /// Gets the date of the first day of the quarter that is past.
        /// </summary>
        /// <returns>First day of the quarter that is past.</returns>
        public static DateTime GetStartOfLastQuarter()
        {
            DateTime now = DateTime.Now;
            // January to March wrap to the fourth quarter of the previous year. Any later month
            // steps back one quarter within the same year.
            if (now.Month <= (int)Month.March)
                return GetStartOfQuarter(now.Year - 1, Quarter.Fourth);
            else
                return GetStartOfQuarter(now.Year, (Quarter)(GetQuarter((Month)now.Month) - 1));
        }

        /// <summary>
        /// Gets the date of the first day of the quarter that is past.
        /// </summary>
        /// <returns>First day of the quarter that is past.</returns>
        public static DateTime GetStartOfLastQuarter(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if (tlbPeriods.Columns.Contains("ColumnYear") &&
                  tlbPeriods.Columns.Contains("ColumnQuarter"))
              {
                // The invariant-culture "G" format keeps the filter's date literal parseable under
                // any culture. A period covering the current moment must exist, or rows[0] throws.
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                                              DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select(Filter);

                // Both columns must hold Int32 values for these casts to succeed.
                int numQuarter = (int)rows[0]["ColumnQuarter"];
                int numYear = (int)rows[0]["ColumnYear"];
                int prevQuarter = numQuarter - 1;
                // Quarter 1 wraps to quarter 4 of the year before.
                if (prevQuarter <= 0)
                {
                  prevQuarter = 4;
                  numYear--;
                }
                DataRow[] resultRows = tlbPeriods.Select(string.Format("ColumnQuarter = {0} AND ColumnYear = {1}",
                                                                       prevQuarter, numYear));

                // The first selected row is taken, so a quarter made of several periods yields the
                // ColumnDateFrom of the row that comes first.
                return (DateTime) resultRows[0]["ColumnDateFrom"];
              }
              else
                return GetStartOfLastQuarter();
            }
            else
              return GetStartOfLastQuarter();
        }

        /// <summary>
        /// Gets the date of the first day of the current quarter.
        /// </summary>
        /// <returns>First day of the current quarter.</returns>
        public static DateTime GetStartOfCurrentQuarter()
        {
            DateTime now = DateTime.Now;
            return GetStartOfQuarter(now.Year, GetQuarter((Month)now.Month));
        }

        /// <summary>
        /// Gets the date of the first day of the current quarter.
        /// </summary>
        /// <returns>First day of the current quarter.</returns>
        public static DateTime GetStartOfCurrentQuarter(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if (tlbPeriods.Columns.Contains("ColumnQuarter"))
              {
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                                              DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select(Filter);

                string quarterFilter = String.Format("ColumnQuarter = {0}", rows[0]["ColumnQuarter"]);
                if (tlbPeriods.Columns.Contains("ColumnYear"))
                  quarterFilter += String.Format(" AND ColumnYear = {0}", rows[0]["ColumnYear"]);
                DataRow[] resultRows = tlbPeriods.Select(quarterFilter);
                return (DateTime) resultRows[0]["ColumnDateFrom"];
              }
              else
                return GetStartOfCurrentQuarter();
            }
            else
              return GetStartOfCurrentQuarter();
        }

        /// <summary>
        /// Gets the date of the last day of the current quarter.
        /// </summary>
        /// <returns>Last day of the current quarter.</returns>
        public static DateTime GetEndOfCurrentQuarter()
        {
            DateTime now = DateTime.Now;
            return GetEndOfQuarter(now.Year, GetQuarter((Month)now.Month));
        }

        /// <summary>
        /// Gets the date of the last day of the current quarter.
        /// </summary>
        /// <returns>Last day of the current quarter.</returns>
        public static DateTime GetEndOfCurrentQuarter(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if (tlbPeriods.Columns.Contains("ColumnQuarter"))
              {
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                                              DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select(Filter);

                string quarterFilter = String.Format("ColumnQuarter = {0}", rows[0]["ColumnQuarter"]);
                if (tlbPeriods.Columns.Contains("ColumnYear"))
                  quarterFilter += String.Format(" AND ColumnYear = {0}", rows[0]["ColumnYear"]);
                DataRow[] resultRows = tlbPeriods.Select(quarterFilter);

                return (DateTime) resultRows[resultRows.Length - 1]["ColumnDateTo"];
              }
              else
                return GetEndOfCurrentQuarter();
            }
            else
              return GetEndOfCurrentQuarter();
        }

        /// <summary>
        /// Gets the date of the first day of the quarter denoted by <paramref name="Qtr"/> and the corresponding year.
        /// </summary>
        /// <param name="Year">Year to which belongs to the denoted quarter.</param>
        /// <param name="Qtr">Quarter in the year.</param>
        /// <returns>First day of the denoted quarter.</returns>
        public static DateTime GetStartOfQuarter(int Year, Quarter Qtr)
        {
            // Januar 1st
            if (Qtr == Quarter.First)
                return new DateTime(Year, 1, 1, 0, 0, 0, 0);
            // April 1st
            if (Qtr == Quarter.Second)
                return new DateTime(Year, 4, 1, 0, 0, 0, 0);
            // July 1st
            if (Qtr == Quarter.Third)
                return new DateTime(Year, 7, 1, 0, 0, 0, 0);
            // October 1st
            return new DateTime(Year, 10, 1, 0, 0, 0, 0);
        }
        
        /// <summary>
        /// Gets the date of the last day of the quarter denoted by <paramref name="quarter"/> and the corresponding <paramref name="year"/>.
        /// </summary>
        /// <param name="year">Year to which belongs to the denoted quarter.</param>
        /// <param name="quarter">Quarter in the year.</param>
        /// <returns>Last day of the denoted quarter.</returns>
        /// <remarks>In fact, it is the first date of the next quarter minus two milliseconds.</remarks>
        public static DateTime GetEndOfQuarter(int year, Quarter quarter)
        {
            // March 31st
            if (quarter == Quarter.First)
                return new DateTime(year, 3, 31, 23, 59, 59, 998);
            // June 30th
            if (quarter == Quarter.Second)
                return new DateTime(year, 6, 30, 23, 59, 59, 998);
            // September 30th
            if (quarter == Quarter.Third)
                return new DateTime(year, 9, 30, 23, 59, 59, 998);
            // December 31st
            return new DateTime(year, 12, 31, 23, 59, 59, 998);
        }
        #endregion

        #region Week
        /// <summary>
        /// Gets the first day of the week for particular <paramref name="dayInWeek"/>.
        /// </summary>
        /// <param name="dayInWeek">Date with in the week.</param>
        /// <param name="firstDay">The day of the week that has been set as the day that starts the week.</param>
        /// <returns>First day of the week to which belongs the <paramref name="dayInWeek"/>.</returns>
        public static DateTime GetFirstDayInWeek(DateTime dayInWeek, DayOfWeek firstDay)
        {
            // Counts how many days lie between the start of the week and dayInWeek. For example,
            // with a Sunday (0) and firstDay Monday (1), -1 becomes (7 - 1) % 7 = 6, so the result
            // steps back six days to Monday.
            int dayOfStartWeek = (int)dayInWeek.DayOfWeek - (int)firstDay;
            dayOfStartWeek = (7 + dayOfStartWeek) % 7;

            DateTime firstday;
            try
            {
              // Date drops the time part, so a successful result is always midnight.
              firstday = dayInWeek.AddDays(-dayOfStartWeek).Date;
            } catch
            {
              // AddDays throws when stepping back would go before DateTime.MinValue. In that case
              // the input is returned unchanged, time of day included.
              firstday = dayInWeek;
            }
            return firstday;
        }

        /// <summary>
        /// Gets the first day of the week for particular <paramref name="dayInWeek"/>
        /// using <see cref="CultureInfo.CurrentCulture"/>.
        /// </summary>
        /// <param name="dayInWeek">Date with in the week.</param>
        /// <returns>First day of the week to which belongs the <paramref name="dayInWeek"/>.</returns>
        public static DateTime GetFirstDayInWeek(DateTime dayInWeek)
        {
            return GetFirstDayInWeek(dayInWeek, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the first day of the week for particular <paramref name="dayInWeek"/>
        /// using <paramref name="cultureInfo"/>.
        /// </summary>
        /// <param name="dayInWeek">Date with in the week.</param>
        /// <param name="cultureInfo">Culture information containing the day of the week that has been set as the day that starts the week.</param>
        /// <returns>First day of the week to which belongs the <paramref name="dayInWeek"/>.</returns>
        public static DateTime GetFirstDayInWeek(DateTime dayInWeek, CultureInfo cultureInfo)
        {
            return GetFirstDayInWeek(dayInWeek, cultureInfo.DateTimeFormat.FirstDayOfWeek);
        }

        /// <summary>
        /// Returns the last day of the week (using <see cref="CultureInfo.CurrentCulture"/>) that contains <paramref name="date"/>.
        /// </summary>
        /// <param name="date">The date to get the last day of.</param>
        /// <returns>Date of the last day of the week that contains <paramref name="date"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="date"/> is out of range.</exception>
        public static DateTime GetLastDayOfWeek(DateTime date)
        {
            // Six days after the start of the week is its last day. The date is rebuilt with
            // 23:59:59.998 to match the other end-of-period values in this class.
            DateTime LastDayOfWeek = GetFirstDayInWeek(
              date,
              CultureInfo.CurrentCulture
            ).AddDays(6);

            return new DateTime(
              LastDayOfWeek.Year,
              LastDayOfWeek.Month,
              LastDayOfWeek.Day,
              23,
              59,
              59,
              998);
        }
        
        /// <summary>
        /// Returns the last day of the week that contains <paramref name="date"/>.
        /// </summary>
        /// <param name="date">The date to get the last day of.</param>
        /// <param name="firstDay">The day of the week that has been set as the day that starts the week.</param>
        /// <returns>Date of the last day of the week that contains <paramref name="date"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="date"/> is out of range.</exception>
        public static DateTime GetLastDayOfWeek(DateTime date, DayOfWeek firstDay)
        {
            // Six days after the start of the week is its last day. The time is then set to
            // 23:59:59.998.
            DateTime LastDayOfWeek = GetFirstDayInWeek(date, firstDay).AddDays(6);

            return new DateTime(
              LastDayOfWeek.Year,
              LastDayOfWeek.Month,
              LastDayOfWeek.Day,
              23,
              59,
              59,
              998);
        }

        /// <summary>
        /// Gets the number of weeks in the particular month.
        /// </summary>
        /// <param name="month">The 1-based index of the month.</param>
        /// <param name="year">Year, where the month is.</param>
        /// <param name="firstDay">The day of the week that has been set as the day that starts the week.</param>
        /// <returns>Number of weeks in the particular <paramref name="month"/>.</returns>
        public static int GetWeeksInMonth(int month, int year, DayOfWeek firstDay)
        {
            // Throws ArgumentOutOfRangeException when month is outside 1 to 12.
            DateTime FirstDayOfMonth = new DateTime(year, month, 1);

            int dayOfWeek = (int)FirstDayOfMonth.DayOfWeek;
            int firstDayOfWeek = (int)firstDay;
            // Number of days before the first occurrence of firstDay in the month. For example, a
            // month starting on Wednesday (3) with firstDay Monday (1) gives (1 + 7 - 3) % 7 = 5.
            // If the month starts on firstDay, the result is 0.
            int daysInFirstWeek = (firstDayOfWeek + 7 - dayOfWeek) % 7;

            // The leading partial week is removed first, and the ceiling then counts a trailing
            // partial week as a whole one. For example, 31 days minus 5 gives 26 / 7 = 3.71, which
            // becomes 4.
            double weeksInMonth = (double)(DateTime.DaysInMonth(year, month) - daysInFirstWeek) / (double)7;
            return (int) Math.Ceiling(weeksInMonth);
        }

        /// <summary>
        /// Gets the week of a year for a particular date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="firstDay">The day of the week that has been set as the day that starts the week.</param>
        /// <returns>Week number of the year of the <paramref name="date"/>.</returns>
        public static int GetWeekOfYear(DateTime date, DayOfWeek firstDay)
        {
            // The invariant culture's calendar is Gregorian, so the result does not depend on the
            // current culture.
            Calendar calendar = CultureInfo.InvariantCulture.Calendar;
            DayOfWeek dayOfWeek = calendar.GetDayOfWeek(date);

            // Monday to Wednesday are moved forward three days before the FirstFourDayWeek lookup.
            // For example, a Tuesday 31 December is looked up as Friday 3 January.
            if (dayOfWeek >= DayOfWeek.Monday && dayOfWeek <= DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }

            // Return the week of our adjusted day
            return calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek,
                                                firstDay);
        }

        public static DateTime GetStartOfLastWeek()
        {
            DateTime date = GetFirstDayInWeek(DateTime.Now, CultureInfo.CurrentCulture);
            // Stepping back seven days from this week's start gives the start of last week. The
            // date is then rebuilt at midnight.
            date = date.Subtract(TimeSpan.FromDays(7));
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
        }

        public static DateTime GetStartOfLastWeek(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              // Only the first row of the Details table is read for the week-start setting.
              DataTable details = dateRange.Tables["Details"];

              if (details.Columns.Contains("ColumnWeekStartsOn"))
              {
                string dayOfWeekName = details.Rows[0]["ColumnWeekStartsOn"].ToString();
                // The parse is case-insensitive, so "monday" and "Monday" both work. A value that
                // names no DayOfWeek throws ArgumentException.
                DayOfWeek DayWeekStartsOn = (DayOfWeek) Enum.Parse(typeof (DayOfWeek), dayOfWeekName, true);

                DateTime date = GetFirstDayInWeek(DateTime.Now, DayWeekStartsOn);
                date = date.Subtract(TimeSpan.FromDays(7));
                return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
              }
              else
                return GetStartOfLastWeek();
            }
            else
              return GetStartOfLastWeek();
        }

        public static DateTime GetEndOfLastWeek()
        {
            DateTime date = DateUtils.GetStartOfLastWeek().AddDays(6);
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 998);
        }

        public static DateTime GetEndOfLastWeek(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable details = dateRange.Tables["Details"];

              if (details.Columns.Contains("ColumnWeekStartsOn"))
              {
                // Delegates to the overload that takes the DataSet, so the week start comes from
                // Details. The end is six days after that start.
                DateTime date = DateUtils.GetStartOfLastWeek(dateRange).AddDays(6);
                return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 998);
              }
              else
                return GetEndOfLastWeek();
            }
            else
              return GetEndOfLastWeek();
        }

        public static DateTime GetStartOfCurrentWeek()
        {
            DateTime date = GetFirstDayInWeek(DateTime.Now, CultureInfo.CurrentCulture);
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
        }

        public static DateTime GetStartOfCurrentWeek(System.Data.DataSet dateRange)
        {
            if ( dateRange != null )
            {
              DataTable details = dateRange.Tables["Details"];

              if ( details.Columns.Contains("ColumnWeekStartsOn") ) {
                // The parse is case-insensitive. A name that is not a DayOfWeek throws
                // ArgumentException.
                string dayOfWeekName = details.Rows[0]["ColumnWeekStartsOn"].ToString();
                DayOfWeek DayWeekStartsOn = (DayOfWeek) Enum.Parse(typeof (DayOfWeek), dayOfWeekName, true);
                DateTime date = GetFirstDayInWeek( DateTime.Now, DayWeekStartsOn );

                return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
              }
              else
                return GetStartOfCurrentWeek();
            }
            else
              return GetStartOfCurrentWeek();
        }

        public static DateTime GetEndOfCurrentWeek()
        {
            DateTime date = GetFirstDayInWeek(DateTime.Now, CultureInfo.CurrentCulture);
            date = date.AddDays(6);
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 998);
        }

        public static DateTime GetEndOfCurrentWeek(System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable details = dateRange.Tables["Details"];

              if (details.Columns.Contains("ColumnWeekStartsOn"))
              {
                // Only the first Details row is used. Its value must name a DayOfWeek, or
                // Enum.Parse throws.
                string dayOfWeekName = details.Rows[0]["ColumnWeekStartsOn"].ToString();
                DayOfWeek DayWeekStartsOn = (DayOfWeek) Enum.Parse(typeof (DayOfWeek), dayOfWeekName, true);
                DateTime date = GetLastDayOfWeek(DateTime.Now, DayWeekStartsOn);

                return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 998);
              }
              else
                return GetEndOfCurrentWeek();
            }
            else
              return GetEndOfCurrentWeek();
        }
        #endregion

        #region Month

        /// <summary>
        /// Gets the date of the first day of the <paramref name="month"/> in particular year.
        /// </summary>
        /// <param name="month">The 1-based index of the month.</param>
        /// <param name="year">Year for the <paramref name="month"/>.</param>
        /// <returns>The date of the first day of the month.</returns>
        public static DateTime GetStartOfMonth(int month, int year)
        {
            // Throws ArgumentOutOfRangeException when month is outside 1 to 12.
            return new DateTime(year, month, 1, 0, 0, 0, 0);
        }
        /// <summary>
        /// Gets the date of the first day of the <paramref name="month"/> in particular year.
        /// </summary>
        /// <param name="month">The month.</param>
        /// <param name="year">Year for the <paramref name="month"/>.</param>
        /// <returns>The date of the first day of the month.</returns>
        public static DateTime GetStartOfMonth(Month month, int year)
        {
            return GetStartOfMonth((int)month, year);
        }
        /// <summary>
        /// Returns the first day of the <paramref name="month"/>.
        /// </summary>
        /// <param name="month">The date to get the first day of the month of.</param>
        /// <returns>The first day of the <paramref name="month"/>.</returns>
        public static DateTime GetStartOfMonth(DateTime month)
        {
            return GetStartOfMonth(month.Month, month.Year);
        }

        /// <summary>
        /// Gets the date of the last day of the <paramref name="month"/> in particular <paramref name="year"/>.
        /// </summary>
        /// <param name="month">The 1-based index of the month.</param>
        /// <param name="year">Year for the <paramref name="month"/>.</param>
        /// <returns>The date of the last day of the month.</returns>
        public static DateTime GetEndOfMonth(Month month, int year)
        {
            // DaysInMonth accounts for leap years. For example, February 2024 ends on the 29th at
            // 23:59:59.998.
            return new DateTime(year, (int)month, DateTime.DaysInMonth(year, (int)month), 23, 59, 59, 998);
        }
        /// <summary>
        /// Gets the date of the last day of the <paramref name="month"/> in particular <paramref name="year"/>.
        /// </summary>
        /// <param name="month">The 1-based index of the month.</param>
        /// <param name="year">Year for the <paramref name="month"/>.</param>
        /// <returns>The date of the last day of the month.</returns>
        public static DateTime GetEndOfMonth(int month, int year)
        {
            return new DateTime(year, month, DateTime.DaysInMonth(year, month), 23, 59, 59, 998);
        }
        /// <summary>
        /// Returns the last day of the month.
        /// </summary>
        /// <param name="date">The date to get the last day of the month of.</param>
        /// <returns>The last day of the month.</returns>
        public static DateTime GetEndOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month), 23, 59, 59, 998);
        }

        /// <summary>
        /// Gets the date of the first day of the month that was past, which is relative to current date.
        /// </summary>
        /// <returns>The date of the first day of the past month.</returns>
        public static DateTime GetStartOfLastMonth()
        {
            DateTime now = DateTime.Now;
            // January wraps to December of the previous year. Any other month steps back by one
            // within the same year.
            if (now.Month == (int)Month.January)
                return DateUtils.GetStartOfMonth(Month.December, now.Year - 1);
            else
                return DateUtils.GetStartOfMonth((Month)(((int)now.Month) - 1), now.Year);
        }

        /// <summary>
        /// Gets the date of the last day of the month that was past, which is relative to current date.
        /// </summary>
        /// <returns>The date of the last day of the past month.</returns>
        public static DateTime GetEndOfLastMonth()
        {
            DateTime now = DateTime.Now;
            // January wraps to December of the previous year, so the result is 31 December at
            // 23:59:59.998.
            if (now.Month == (int)Month.January)
                return DateUtils.GetEndOfMonth(Month.December, now.Year - 1);
            else
                return DateUtils.GetEndOfMonth((Month)(((int)now.Month) - 1), now.Year);
        }

        /// <summary>
        /// Gets the date of the first day of the current month.
        /// </summary>
        /// <returns>The date of the first day of the current month.</returns>
        public static DateTime GetStartOfCurrentMonth()
        {
            DateTime now = DateTime.Now;
            return DateUtils.GetStartOfMonth((Month)now.Month, now.Year);
        }

        /// <summary>
        /// Gets the date of the last day of the current month.
        /// </summary>
        /// <returns>The date of the last day of the current month.</returns>
        public static DateTime GetEndOfCurrentMonth()
        {
            DateTime now = DateTime.Now;
            return DateUtils.GetEndOfMonth((Month)now.Month, now.Year);
        }

        #endregion

        #region Year
        /// <summary>
        /// Gets the date of the first day of the <paramref name="year"/>.
        /// </summary>
        /// <param name="year">Year.</param>
        /// <returns>The date of the first day of the <paramref name="year"/>.</returns>
        public static DateTime GetStartOfYear(int year)
        {
            return new DateTime(year, 1, 1, 0, 0, 0, 0);
        }
        /// <summary>
        /// Gets the date of the first day in Data Set of the <paramref name="year"/>.
        /// </summary>
        /// <param name="year">Year.</param>
        /// <returns>The date of the first day of the <paramref name="year"/>.</returns>
        public static DateTime GetStartOfYear(int year, System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if (tlbPeriods.Columns.Contains("ColumnYear"))
              {
                // Selects every period tagged with this year, whatever its calendar dates are. At
                // least one such row must exist, or indexing throws.
                DataRow[] rows = tlbPeriods.Select(string.Format("ColumnYear = {0}", year));

                // The first selected row's ColumnDateFrom is taken as the start of the year.
                return (DateTime) rows[0]["ColumnDateFrom"];
              }
              else
                return GetStartOfYear(year);
            }
            else
              return GetStartOfYear(year);
        }

        /// <summary>
        /// Gets the date of the last day of the <paramref name="year"/>.
        /// </summary>
        /// <param name="year">Year.</param>
        /// <returns>The date of the last day of the <paramref name="year"/>.</returns>
        public static DateTime GetEndOfYear(int year)
        {
            return new DateTime(year, 12, 31, 23, 59, 59, 998);
        }
        /// <summary>
        /// Gets the date of the last day in Data Set of the <paramref name="year"/>.
        /// </summary>
        /// <param name="year">Year.</param>
        /// <returns>The date of the last day of the <paramref name="year"/>.</returns>
        public static DateTime GetEndOfYear(int year, System.Data.DataSet dateRange)
        {
            if (dateRange != null)
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if (tlbPeriods.Columns.Contains("ColumnYear"))
              {
                // Selects every period tagged with this year. At least one row must exist, or
                // indexing throws.
                DataRow[] rows = tlbPeriods.Select(string.Format("ColumnYear = {0}", year));

                // The last selected row's ColumnDateTo is taken as the end of the year.
                return (DateTime) rows[rows.Length - 1]["ColumnDateTo"];
              }
              else
                return GetEndOfYear(year);
            }
            else
              return GetEndOfYear(year);
        }

        /// <summary>
        /// Gets the date of the first day of the last year.
        /// </summary>
        /// <returns>The date of the first day of the last year.</returns>
        public static DateTime GetStartOfLastYear()
        {
            return DateUtils.GetStartOfYear(DateTime.Now.Year - 1);
        }

        /// <summary>
        /// Gets the date of the first day of the period that was past.
        /// </summary>
        /// <returns>The date of the first day of the past year.</returns>
        public static DateTime GetStartOfLastYear(System.Data.DataSet dateRange)
        {
            if (dateRange != null )
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if ( tlbPeriods.Columns.Contains("ColumnYear") )
              {

                // Finds the period covering the current moment. Its ColumnYear, not the calendar
                // year, decides which year counts as current.
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                                              DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select(Filter);

                // The ColumnYear value must be an Int32. A period covering the current moment must
                // exist, or rows[0] throws.
                int year = (int) rows[0]["ColumnYear"];
                int preYear = year - 1;

                return GetStartOfYear(preYear, dateRange);
              }
              else
                return GetStartOfLastYear();
            }
            else
              return GetStartOfLastYear();
        }

        /// <summary>
        /// Gets the date of the last day of the last year.
        /// </summary>
        /// <returns>The date of the last day of the last year.</returns>
        public static DateTime GetEndOfLastYear()
        {
            return DateUtils.GetEndOfYear(DateTime.Now.Year - 1);
        }

        /// <summary>
        /// Gets the date of the last day of the period that was past.
        /// </summary>
        /// <returns>The date of the last  day of the past year.</returns>
        public static DateTime GetEndOfLastYear(System.Data.DataSet dateRange)
        {
            if (dateRange != null )
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if ( tlbPeriods.Columns.Contains("ColumnYear") )
              {

                // Finds the period covering the current moment. Its ColumnYear decides the current
                // year.
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                                              DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select(Filter);

                // The ColumnYear value must be an Int32. The previous year is then looked up among
                // the period rows.
                int year = (int) rows[0]["ColumnYear"];
                int preYear = year - 1;

                return GetEndOfYear(preYear, dateRange);
              }
              else
                return GetEndOfLastYear();
            }
            else
              return GetEndOfLastYear();
        }

      /// <summary>
        /// Gets the date of the first day of the current year.
        /// </summary>
        /// <returns>The date of the first day of the current year.</returns>
        public static DateTime GetStartOfCurrentYear()
        {
            return DateUtils.GetStartOfYear(DateTime.Now.Year);
        }

        /// <summary>
        /// Gets the date of the first day of the current period.
        /// </summary>
        /// <returns>The date of the first day of the current year.</returns>
        public static DateTime GetStartOfCurrentYear(System.Data.DataSet dateRange)
        {
            if (dateRange != null )
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if ( tlbPeriods.Columns.Contains("ColumnYear") )
              {
                  string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                             DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                  // A period covering the current moment must exist, or rows[0] throws.
                  DataRow[] rows = tlbPeriods.Select(Filter);

                  int Year = (int)rows[0]["ColumnYear"];
                  return GetStartOfYear(Year, dateRange);
              }
              else
                return GetStartOfCurrentYear();
            }
            else
              return GetStartOfCurrentYear();
        }

        /// <summary>
        /// Gets the date of the last day of the current year.
        /// </summary>
        /// <returns>The date of the last day of the current year.</returns>
        public static DateTime GetEndOfCurrentYear()
        {
            return DateUtils.GetEndOfYear(DateTime.Now.Year);
        }

        /// <summary>
        /// Gets the date of the last day of the current year.
        /// </summary>
        /// <returns>The date of the last day of the current year.</returns>
        public static DateTime GetEndOfCurrentYear(System.Data.DataSet dateRange)
        {
          if (dateRange != null )
          {
            DataTable tlbPeriods = dateRange.Tables["Periods"];

            if ( tlbPeriods.Columns.Contains("ColumnYear") )
            {
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#",
                           DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                // A period covering the current moment must exist, or rows[0] throws.
                DataRow[] rows = tlbPeriods.Select(Filter);

                int Year = (int)rows[0]["ColumnYear"];
                return GetEndOfYear(Year, dateRange);
            }
            else
              return GetEndOfCurrentYear();
          }
          else
            return GetEndOfCurrentYear();
        }
        #endregion

        #region Day
        /// <summary>
        /// Returns the first millisecond of the <paramref name="date"/>.
        /// </summary>
        /// <param name="date">The date to get the first millisecond of.</param>
        /// <returns>The first millisecond of the <paramref name="date"/>.</returns>
        public static DateTime GetStartOfDay(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// Gets the end of the day of the <paramref name="date"/>.
        /// </summary>
        /// <returns>The end of the day of the <paramref name="date"/>.</returns>
        public static DateTime GetEndOfDay(DateTime date)
        {
            // Every end-of-period value in this class uses 23:59:59.998 as the last moment of a
            // day.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 998);
        }

        public static DateTime GetStartOfCurrentPeriod(System.Data.DataSet dateRange)
        {
            if (dateRange != null )
            {
              DataTable tlbPeriods = dateRange.Tables["Periods"];

              if ( tlbPeriods.Columns.Contains("ColumnDateFrom") )
              {
                // This filter uses the same invariant-culture literal format as the other lookups.
                string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#", DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
                DataRow[] rows = tlbPeriods.Select( Filter );

                // When no period covers the current moment, the calendar quarter is used instead
                // of throwing.
                if ( rows.Length > 0 )
                  return ( DateTime ) rows[0]["ColumnDateFrom"];
                else
                  return GetStartOfCurrentQuarter();
              }
              else
                return GetStartOfCurrentQuarter();
            }
            else
              return GetStartOfCurrentQuarter();
        }

        public static DateTime GetEndOfCurrentPeriod(System.Data.DataSet dateRange)
        {
          if (dateRange != null )
          {
            DataTable tlbPeriods = dateRange.Tables["Periods"];

            if ( tlbPeriods.Columns.Contains("ColumnDateFrom") )
            {
              string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#", DateTime.Now.ToString("G", CultureInfo.InvariantCulture));
              DataRow[] rows = tlbPeriods.Select( Filter );

              // When no period covers the current moment, the calendar quarter end is used
              // instead.
              if ( rows.Length > 0 )
                return ( DateTime ) rows[0]["ColumnDateTo"];
              else
                return GetEndOfCurrentQuarter();
            }
            else
              return GetEndOfCurrentQuarter();
          }
          else
            return GetEndOfCurrentQuarter();
        }

        #endregion

        public static DateTime GetStartOfLastPeriod(System.Data.DataSet dateRange)
        {
          if (dateRange != null )
          {
            // When no period row covers the current moment, this value may come from the
            // calendar-quarter fallback instead of the table.
            DateTime currentPeriod = GetStartOfCurrentPeriod(dateRange);
            DataTable tlbPeriods = dateRange.Tables["Periods"];

            if ( tlbPeriods.Columns.Contains("ColumnDateFrom") )
            {
              // The day before the current period's start is expected to fall inside the preceding
              // period, so this lookup works only when periods follow one another without gaps.
              // When nothing matches, the method falls back to the calendar's previous quarter.
              string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#", currentPeriod.AddDays(-1).ToString("G", CultureInfo.InvariantCulture));
              DataRow[] rows = tlbPeriods.Select( Filter );

              if ( rows.Length > 0 )
                return ( DateTime ) rows[0]["ColumnDateFrom"];
              else
                return GetStartOfLastQuarter();
            }
            else
              return GetStartOfLastQuarter();
          }
          else
            return GetStartOfLastQuarter();
        }

        public static DateTime GetEndOfLastPeriod(System.Data.DataSet dateRange)
        {
          if (dateRange != null )
          {
            DateTime currentPeriod = GetStartOfCurrentPeriod(dateRange);
            DataTable tlbPeriods = dateRange.Tables["Periods"];

            if ( tlbPeriods.Columns.Contains("ColumnDateTo") )
            {
              // One day before the current period's start picks out the preceding period. When no
              // row matches, the previous calendar quarter is used.
              string Filter = string.Format("ColumnDateFrom <= #{0}# AND ColumnDateTo >= #{0}#", currentPeriod.AddDays(-1).ToString("G", CultureInfo.InvariantCulture));
              DataRow[] rows = tlbPeriods.Select( Filter );

              if ( rows.Length > 0 )
                return ( DateTime ) rows[0]["ColumnDateTo"];
              else
                return GetEndOfLastQuarter();
            }
            else
              return GetEndOfLastQuarter();
          }
          else
            return GetEndOfLastQuarter();
        }
    }
}
