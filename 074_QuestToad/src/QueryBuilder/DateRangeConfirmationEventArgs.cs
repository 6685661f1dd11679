using System;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Carries the date range label a confirmation is about.
	/// </summary>
	public class DateRangeConfirmationEventArgs : EventArgs
	{
		private readonly string dateRange;

		public DateRangeConfirmationEventArgs(string dateRange)
		{
			this.dateRange = dateRange;
		}

		public string DateRange
		{
			get { return dateRange; }
		}
	}
}
