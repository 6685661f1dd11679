/*
 * Truncates DateTime values to the start of their minute for grouping, so 10:42:37.5 becomes
 * 10:42:00, and passes other values through unchanged. Interval reports 60, one minute counted in
 * seconds.
 */
using System;

namespace Quest.Toad.LocalStorage.Grouping
{
    [Serializable]
    public sealed class DateTimeMinuteGrouping : DateTimeGrouping
    {
        public override object RoundObject(object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;

                return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
            }
            else
            {
                return value;
            }
        }

        public override int Interval
        {
            get { return 60; }
        }
    }
}
