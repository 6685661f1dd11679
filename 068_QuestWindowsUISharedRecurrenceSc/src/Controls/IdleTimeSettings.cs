namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Structure contain all IdleTime Settings
	/// </summary>
	public struct IdleTimeSettings
	{
		public bool		StopIfCeasesToBeIdle;
		/// <summary>
		/// Minutes and UpToMinutes apply when this is set.
		/// </summary>
		public bool		StartIfIdleSomeTime;
		public int		Minutes;
		public int		UpToMinutes;
	}
}
