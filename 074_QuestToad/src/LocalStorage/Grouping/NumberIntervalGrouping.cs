/*
 * Groups numeric column values into fixed-width buckets by truncating each value to a multiple of
 * the interval, and decides which other groupings this one can be grouped by.
 */
using System;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.LocalStorage.Grouping
{
	[Serializable]
	public sealed class NumberIntervalGrouping : IDimensionGrouping
	{
		private double interval = 10;

		public double Interval
		{
			get { return interval; }
			set { interval = value; }
		}

		public NumberIntervalGrouping(double interval)
		{
			this.interval = interval;
		}

		#region IDimensionGrouping Members

		bool IDimensionGrouping.SupportColumn(FastColumn column)
		{
			return Connection.IsNumericType(column.DataType, null);
		}

		object IDimensionGrouping.RoundObject(object value)
		{
			if (value != null && !(value is DBNull))
			{
				double d = Convert.ToDouble(value);
				// The C# % operator keeps the sign of d, so values move toward zero. With interval
				// 10, 37 becomes 30 and -37 becomes -30. The result is then converted back to the
				// value's own type.
				d -= d % interval;
				value = Convert.ChangeType(d, value.GetType());
			}
			return value;
		}

		public bool CanGroupBy(IDimensionGrouping dimensionGrouping)
		{
			NumberIntervalGrouping numberIntervalGrouping = dimensionGrouping as NumberIntervalGrouping;

			if (numberIntervalGrouping != null)
			{
				// True when the other interval is a whole multiple of this one: 20 over 10 gives 2
				// and passes, while 15 over 10 gives 1.5 and fails. An IntegerGrouping matches
				// only when the interval is 1.
				if (numberIntervalGrouping.interval / interval == Math.Round(numberIntervalGrouping.interval / interval))
					return true;
				return false;
			}
			var integerGrouping = dimensionGrouping as IntegerGrouping;
			return integerGrouping != null && interval == 1;
		}

		#endregion

		public override bool Equals(object obj)
		{
			var numberInterval = obj as NumberIntervalGrouping;
			return numberInterval != null && numberInterval.interval == interval;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
