namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Structure contain all Power Settings
	/// </summary>
	public struct PowerSettings
	{
		/// <summary>
		/// Independent flags; any combination is allowed.
		/// </summary>
		public bool	WakeForTask;
		public bool	StopIfBatteryBegins;
		public bool	DontStartOnBatteries;
	}
}
