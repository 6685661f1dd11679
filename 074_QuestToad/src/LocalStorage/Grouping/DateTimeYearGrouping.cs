using System;

namespace Quest.Toad.LocalStorage.Grouping
{
    /// <summary>
    /// Any day and time rounds to January 1st of the same year at midnight. Values that are not
    /// DateTime pass through unchanged.
    /// </summary>
    [Serializable]
    public sealed class DateTimeYearGrouping : DateTimeGrouping
    {
        public override object RoundObject(object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;

                return new DateTime(date.Year, 1, 1);
            }
            else
            {
                return value;
            }
        }

        public override int Interval
        {
            get { return 31536000; }
        }
    }
}
