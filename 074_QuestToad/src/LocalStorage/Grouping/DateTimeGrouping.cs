using System;
using Quest.FastData;

namespace Quest.Toad.LocalStorage.Grouping
{
    /// <summary>
    /// Groups date and time values into periods of Interval seconds (a minute, hour, day,
    /// month); a grouping by a longer period can be built on one by a shorter.
    /// </summary>
    [Serializable]
    public abstract class DateTimeGrouping : IDimensionGrouping
    {
        public abstract object RoundObject(object value);

        /// <summary>The period's length in seconds.</summary>
        public abstract int Interval { get; }

        public bool SupportColumn(FastColumn column)
        {
            return column.DataType == typeof(DateTime);
        }

        public bool CanGroupBy(IDimensionGrouping dimensionGrouping)
        {
            DateTimeGrouping other = dimensionGrouping as DateTimeGrouping;
            return other != null && other.Interval <= Interval;
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return Interval;
        }
    }
}
