namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Value Type for a task run at system startup
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public struct SystemStartup
	{
	}
}
