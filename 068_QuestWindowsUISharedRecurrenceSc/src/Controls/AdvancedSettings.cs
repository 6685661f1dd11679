/*
 * Plain field container for advanced scheduling options; nothing is validated, so a default
 * instance holds a zero DateTime, false flags and zero counts.
 */
using System;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls		
{
	/// <summary>
	/// Structure contain all Advanced Settings
	/// </summary>
	public struct AdvancedSettings
	{
		public System.DateTime	StartDate;
		public bool				IsEndDate;
		public System.DateTime	EndDate;
		public bool				IsRepeatTask;
		public int				RepeatTime;
		public bool				RepeatTimeIsMinutes;
		public int				Duration;
		public bool				StopIfStillRunning;
	}
}
