/*
 * Groups numeric values by dropping their fractional part, keeping the value's own numeric type.
 * Instances carry no settings, so any two are equal and can group by each other.
 */
using System;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.LocalStorage.Grouping
{
    /// <summary>Groups numbers by their whole part, keeping the value's type.</summary>
    [Serializable]
    public sealed class IntegerGrouping : IDimensionGrouping
    {
        public bool SupportColumn(FastColumn column)
        {
            return Connection.IsNumericType(column.DataType, null);
        }

        public object RoundObject(object value)
        {
            // Null and DBNull are returned as they are, so missing values form their own group.
            if (value == null || value is DBNull)
                return value;
            // The value is truncated toward zero through a double and converted back to its type.
            // For example, 7.9m becomes 7m and -2.5 becomes -2.0.
            return Convert.ChangeType(Math.Truncate(Convert.ToDouble(value)), value.GetType());
        }

        public bool CanGroupBy(IDimensionGrouping dimensionGrouping)
        {
            return dimensionGrouping is IntegerGrouping;
        }

        public override bool Equals(object obj)
        {
            return obj is IntegerGrouping;
        }

        public override int GetHashCode()
        {
            // The hash is constant because Equals treats every instance as equal.
            return 1;
        }
    }
}
