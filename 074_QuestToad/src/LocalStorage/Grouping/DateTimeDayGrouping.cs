/*
 * Groups date-time values by calendar day, dropping the time of day; other values pass through
 * unchanged.
 */
using System;

namespace Quest.Toad.LocalStorage.Grouping
{
    [Serializable]
    public sealed class DateTimeDayGrouping : DateTimeGrouping
    {
        public override object RoundObject(object value)
        {
            return value is DateTime ? (object)((DateTime)value).Date : value;
        }

        public override int Interval
        {
            get { return 86400; }
        }
    }
}
