using System;
using System.Globalization;

namespace Quest.Toad.LocalStorage.Grouping
{
    /// <summary>
    /// Any day and time rounds to the first day of its week (as the current culture counts
    /// weeks) at midnight. Values that are not DateTime pass through unchanged.
    /// </summary>
    [Serializable]
    public sealed class DateTimeWeekGrouping : DateTimeGrouping
    {
        public override object RoundObject(object value)
        {
            if (value is DateTime)
            {
                DateTime date = ((DateTime)value).Date;
                int back = ((int)date.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;

                return date.AddDays(-back);
            }
            else
            {
                return value;
            }
        }

        public override int Interval
        {
            get { return 604800; }
        }
    }
}
