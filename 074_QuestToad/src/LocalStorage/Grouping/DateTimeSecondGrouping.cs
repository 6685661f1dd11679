/*
 * Groups DateTime values into one-second buckets by dropping fractional seconds; other values are
 * returned unchanged.
 */
using System;

namespace Quest.Toad.LocalStorage.Grouping {
	[Serializable]
	public sealed class DateTimeSecondGrouping : DateTimeGrouping {

		#region IGrouping Members
		public override object RoundObject( object value ) {
			if ( value is DateTime ) {
				DateTime date = (DateTime)value;
				// Rebuilding from its parts discards milliseconds and ticks, so 10:05:07.850
				// becomes 10:05:07.
				return new DateTime( date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second );
			}
			return value;
		}

		public override int Interval {
			get {
				return 1;
			}
		}

		#endregion
	}
}
