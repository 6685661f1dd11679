namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Structure contain all Task Complete Settings
	/// </summary>
	public struct TaskCompletedSettings
	{
		public bool				DeleteIfNotScheduledAgain;
		/// <summary>
		/// Hours and Minutes give the run limit when set.
		/// </summary>
		public bool				StopIfRunsSomeTime;
		public int				Hours;
		public int				Minutes;
	}
}
