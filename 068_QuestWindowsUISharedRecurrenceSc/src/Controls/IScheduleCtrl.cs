/*
 * Shared contract for schedule editor controls: Schedule is typed as ValueType so each control can
 * box its own schedule struct, and GroupBoxName is write-only.
 */
using System;
using Quest.Windows.UI.Shared.RecurrenceScheduler;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Common Interface for Schedule CTRL
	/// </summary>
	public interface IScheduleCtrl
	{
		string		GroupBoxName
		{
			set;
		}

		ValueType	Schedule
		{
			get;
			set;
		}

		DateTime	StartTime
		{
			get;
			set;
		}

		string		Banner
		{
			get;
		}

		event System.EventHandler ValueChanged;
	}
}
