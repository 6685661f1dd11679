/*
 * Truncates DateTime values to the start of their hour for grouping, and leaves other values as
 * they are.
 */
using System;

namespace Quest.Toad.LocalStorage.Grouping {
	[Serializable]
	public sealed class DateTimeHourGrouping : DateTimeGrouping {

		#region IGrouping Members

		public override object RoundObject( object value ) {
			if ( value is DateTime ) {
				DateTime date = (DateTime)value;
				// For example, 14:37:52 becomes 14:00:00; Interval reports the bucket width in
				// seconds.
				return new DateTime( date.Year, date.Month, date.Day, date.Hour, 0, 0 );
			}
			return value;
		}

		public override int Interval {
			get {
				return 3600;
			}
		}
		#endregion

	}
}
