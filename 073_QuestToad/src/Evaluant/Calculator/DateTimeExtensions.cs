/*
 * Date helpers, written as DateTime extension methods, for use by the calculator. NextDay moves
 * forward to the next named weekday and always advances at least one day. MonthsBetween gives a
 * fractional month difference between its two arguments. ToMonth, ToQtr and ToYear turn a date
 * into fixed English month names, quarter labels and the plain year number.
 */
using System;

namespace Evaluant.Calculator
{
    public static class DateTimeExtensions
    {
        public static DateTime NextDay(this DateTime date, string day)
        {
            DayOfWeek dayOfWeek = DayOfWeek.Sunday;

            // The day name is matched case-insensitively and must be spelled out in full.
            // Abbreviations such as "mon" throw, and a null day throws NullReferenceException at
            // this point.
            switch (day.ToLower())
            {
                case "sunday":
                    dayOfWeek = DayOfWeek.Sunday;
                    break;
                case "monday":
                    dayOfWeek = DayOfWeek.Monday;
                    break;
                case "tuesday":
                    dayOfWeek = DayOfWeek.Tuesday;
                    break;
                case "wednesday":
                    dayOfWeek = DayOfWeek.Wednesday;
                    break;
                case "thursday":
                    dayOfWeek = DayOfWeek.Thursday;
                    break;
                case "friday":
                    dayOfWeek = DayOfWeek.Friday;
                    break;
                case "saturday":
                    dayOfWeek = DayOfWeek.Saturday;
                    break;
                default:
                    throw new Exception(string.Format("Day of week ({0}) not found for NextDay function", day));
            }

            // Index 0 never breaks, so the result is always 1 to 7 days later. Example: from a
            // Wednesday with "friday", the loop steps to Thursday at index 0 and Friday at index
            // 1, then stops at index 2, giving +2 days. From a Monday with "monday", the loop runs
            // all 7 steps and ends on the following Monday, +7 days. The time of day is kept.
            for (int index = 0; index < 7; index++) //ensures we will stop
            {
                DayOfWeek localDayOfWeek = date.DayOfWeek;
                if ((localDayOfWeek == dayOfWeek) && (index != 0))
                {
                    break;
                }
                else
                {
                    date = date.AddDays(1);
                }
            }
            return date;
        }

        public static double MonthsBetween(this DateTime date, DateTime date1, DateTime date2)
        {
            // Whole months come from the year and month differences, and the day difference is
            // divided by a fixed 31. A date1 earlier than date2 gives a negative result. Example:
            // date1 in March on day 15 and date2 in January of the same year on day 31 gives 0*12
            // + 2 + (-16/31), which is about 1.484.
            double months = (date1.Year - date2.Year) * 12 + (date1.Month - date2.Month) + ((double)(date1.Day - date2.Day) / (double)31);
            return months;
        }

        public static string ToMonth(this DateTime date)
        {
            int month = date.Month;
            string value = string.Empty;

            // The names are fixed English names whatever the current culture is. DateTime.Month is
            // always 1 to 12, so the default branch is never taken.
            switch (month)
            {
                case 1:
                    value = "January";
                    break;
                case 2:
                    value = "February";
                    break;
                case 3:
                    value = "March";
                    break;
                case 4:
                    value = "April";
                    break;
                case 5:
                    value = "May";
                    break;
                case 6:
                    value = "June";
                    break;
                case 7:
                    value = "July";
                    break;
                case 8:
                    value = "August";
                    break;
                case 9:
                    value = "September";
                    break;
                case 10:
                    value = "October";
                    break;
                case 11:
                    value = "November";
                    break;
                case 12:
                    value = "December";
                    break;
                default:
                    value = "Unknown";
                    break;
            }
            return value;
        }

        public static string ToQtr(this DateTime date)
        {
            int d = date.Month;
            string value = string.Empty;
            // Months are grouped into calendar quarters of three months each. For example, month 8
            // gives "Q3".
            switch (d)
            {
                case 1:
                case 2:
                case 3:
                    value = "Q1";
                    break;
                case 4:
                case 5:
                case 6:
                    value = "Q2";
                    break;
                case 7:
                case 8:
                case 9:
                    value = "Q3";
                    break;
                case 10:
                case 11:
                case 12:
                    value = "Q4";
                    break;
                default:
                    value = "Unknown";
                    break;
            }
            return value;
        }

        public static string ToYear(this DateTime date)
        {
            int y = date.Year;
            // Plain integer formatting with no padding, so year 987 gives "987".
            string value = y.ToString();
            return value;
        }
    }
}
