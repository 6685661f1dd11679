/*
 * Event data carrying the ShowMode a scheduler switched to, set at construction.
 */
using System;

namespace Quest.JobManagement.Events
{
	public class SchedulerModeChanged : EventArgs
	{
		public SchedulerModeChanged(ShowMode mode)
		{
			Mode = mode;
		}
		public ShowMode Mode { get; set; }
	}
}
