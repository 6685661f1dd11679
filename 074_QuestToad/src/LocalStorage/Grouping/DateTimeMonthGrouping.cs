/*
 * Maps DateTime values to midnight on the first day of their month, so the 17th at 14:05 becomes
 * the 1st at 00:00, and passes other values through. Interval is 2592000 seconds, thirty days.
 */
using System;

namespace Quest.Toad.LocalStorage.Grouping
{
    [Serializable]
    public sealed class DateTimeMonthGrouping : DateTimeGrouping
    {
        public override object RoundObject(object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;

                return new DateTime(date.Year, date.Month, 1);
            }
            else
            {
                return value;
            }
        }

        public override int Interval
        {
            get { return 2592000; }
        }
    }
}
