namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Value Type for a task run at logon
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public struct Logon
	{
	}
}
