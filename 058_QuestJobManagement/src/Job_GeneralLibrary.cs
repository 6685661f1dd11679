using System;

namespace Quest.JobManagement
{
	/// <summary>
	/// Indicates the last result of a jub execution
	/// </summary>
	public enum LastResult
	{
		/// <summary>
		/// Indicates the job always failed when executed.
		/// </summary>
		Failed = 0,
		/// <summary>
		/// Indicates the job always succeeded when executed.
		/// </summary>
		Succeeded = 1,
		/// <summary>
		/// Indicates the job was cancelled before completion.
		/// </summary>
		Canceled = 3,
		/// <summary>
		/// Indicates all results were unknown.
		/// </summary>
		Unknown = 5,
		/// <summary>
		/// Indicates the task's program was not found (exit code 3 of a scheduled task).
		/// </summary>
		DoesNotExists = 6
	}

	/// <summary>
	/// Flags enum backed by Int16, so Windows | SqlServer (value 3) marks an item that belongs to
	/// both platforms.
	/// </summary>
	[Flags]
	public enum Platform : Int16
	{
		/// <summary>
		/// Windows OS
		/// </summary>
		Windows = 1,
		/// <summary>
		/// SQL/NT jobs
		/// </summary>
		SqlServer = 2
	}

	/// <summary>
	/// Codes match LastResult where they overlap (Failed 0, Succeeded 1, Canceled 3, Unknown 5), so
	/// a cast between the two enums keeps those meanings. Retry 2 and InProgressMsg 4 have no
	/// LastResult counterpart.
	/// </summary>
	public enum RunStatus
	{
		/// <summary>
		/// task/job failed
		/// </summary>
		Failed = 0,
		/// <summary>
		/// task/job succeeded
		/// </summary>
		Succeeded = 1,
		/// <summary>
		/// task/job retries (only for step history)
		/// </summary>
		Retry = 2,
		/// <summary>
		/// task/job cancelled
		/// </summary>
		Canceled = 3,
		/// <summary>
		/// job still in process (only for job history)
		/// </summary>
		InProgressMsg = 4,
		/// <summary>
		/// task/job unknown
		/// </summary>
		Unknown = 5
	}

    /// <summary>
    /// value is a result of jobs check
    /// </summary>
	public enum JMResult
	{
		/// <summary>
		/// there are check errors
		/// </summary>
		Failure = 0,
		/// <summary>
		/// there are warning
		/// </summary>
		Warnings = 1,
		/// <summary>
		/// everything is ok
		/// </summary>
		Info = 2,
		/// <summary>
		/// the job id was not found on the server
		/// </summary>
		FailureID = 3,
		/// <summary>
		/// the job belongs to a maintenance plan
		/// </summary>
		ErrorJobInMaintPlan = 4,
		/// <summary>
		/// the run falls into a maintenance window
		/// </summary>
		MaintainWindow = 5,
		/// <summary>
		/// the run overlaps another run
		/// </summary>
		Overlaped = 6,
		/// <summary>
		/// a job of that name is already being created
		/// </summary>
		JobAlreadyExistInprogress = 7
	}

	/// <summary>
	/// indicates how jobs or maintainence plans are considered in schedule plans
	/// </summary>
	public enum TypeFilter
	{
		/// <summary>
		/// jobs are filtered using filter QDT_Jobs.Filter
		/// </summary>
		UseFilter = 0,
		/// <summary>
		/// jobs and maintainence plans are filetred using list QDT_Jobs.list_of_plans
		/// </summary>
		MaintainPlan = 1,
		/// <summary>
		/// jobs are matched by their names
		/// </summary>
		ByNameJobs = 2,
		/// <summary>
		/// the name contains the filter
		/// </summary>
		Contains = 3,
		/// <summary>
		/// the filter is a simple pattern
		/// </summary>
		Simple = 4,
		/// <summary>
		/// the name equals the filter
		/// </summary>
		Strict = 5
	}

	/// <summary>
	/// frequency root event
	/// </summary>
	public enum ScheduleFrequencyType
	{
		/// <summary>
		/// Schedule will be run only once at the specified date and time
		/// </summary>
		OneTime = 1,
		/// <summary>
		/// Schedule will be run daily
		/// </summary>
		Daily = 4,
		/// <summary>
		/// Schedule will be run when computer starts
		/// </summary>
		EventAtLogon = 7,
		/// <summary>
		/// Schedule will run once a week
		/// </summary>
		Weekly = 8,
		/// <summary>
		/// Schedule will run once a month
		/// </summary>
		Monthly = 16,
		/// <summary>
		/// Schedule will run once a month on relative day
		/// </summary>
		MonthlyRelative = 32,
		/// <summary>
		/// Scheduled tasks only
		/// </summary>
		Autostart = 64,
		/// <summary>
		/// Schedule will run when computer is idle.
		/// </summary>
		OnIdle = 128
	}

	/// <summary>
	/// frequency sub-event
	/// </summary>
	public enum ScheduleFrequencySubDay
	{
		/// <summary>
		/// only for Jobs On Schedules. Event will be occurs at once
		/// </summary>
		Once = 1,
		/// <summary>
		/// only for Jobs On Schedules. Event will be occurs every minute
		/// </summary>
		Minute = 4,
		/// <summary>
		/// only for Jobs On Schedules. Event will be occurs every hour
		/// </summary>
		Hour = 8
	}

	/// <summary>
	/// frequency sub relative event
	/// </summary>
	public enum ScheduleFrequencyRelativeInterval
	{
		/// <summary>
		/// 0: the schedule is not monthly-relative.
		/// </summary>
		Unused = 0,
		/// <summary>
		/// Values are powers of two, so they can be combined as bits: First | Last is 17.
		/// </summary>
		First = 1,
		/// <summary>
		/// Second is bit 2.
		/// </summary>
		Second = 2,
		/// <summary>
		/// Third is bit 4, not 3, so the bit pattern stays distinct.
		/// </summary>
		Third = 4,
		/// <summary>
		/// Fourth is bit 8.
		/// </summary>
		Fourth = 8,
		/// <summary>
		/// Last is 16 rather than 5, so it can be combined with the ordinal values.
		/// </summary>
		Last = 16,
	}

	/// <summary>
	/// Connect is 0, so a ServerState field that is never assigned reads as connected.
	/// </summary>
	public enum ServerState
	{
		/// <summary>
		/// source server connected
		/// </summary>
		Connect = 0,
		/// <summary>
		/// source server lost connection
		/// </summary>
		Fail = 1,
		/// <summary>
		/// server not found
		/// </summary>
		Unknown = 2,
		/// <summary>
		/// loading the server was stopped
		/// </summary>
		Abort = 3,
		/// <summary>
		/// jobs of the server are running
		/// </summary>
		RunningJobs = 4,
		/// <summary>
		/// no job of the server is running
		/// </summary>
		StoppedJobs = 5,
		/// <summary>
		/// the server is in use
		/// </summary>
		Enabled = 6,
		/// <summary>
		/// the server is being reloaded
		/// </summary>
		Refresh = 7
	}

	/// <summary>
	/// period shown in the schedule view
	/// </summary>
	public enum ShowMode
	{
		/// <summary>
		/// one day
		/// </summary>
		Day = 0,
		/// <summary>
		/// working days of a week
		/// </summary>
		WorkWeek = 1,
		/// <summary>
		/// whole week
		/// </summary>
		Week = 2,
		/// <summary>
		/// whole month
		/// </summary>
		Month = 3,
		/// <summary>
		/// time line
		/// </summary>
		TimeLine = 4
	}

	/// <summary>
	/// Method for handling job events
	/// </summary>
	public delegate void JobEventHandler(object sender, JobEventArgs args);

	/// <summary>
	/// SQL Server version
	/// </summary>
	public enum SQLVer : int
	{
		/// <summary>
		/// version number is unknown
		/// </summary>
		Unknown = 6,
		/// <summary>
		/// version 7.0
		/// </summary>
		SQL70 = 7,
		/// <summary>
		/// version 8.0
		/// </summary>
		SQL2000 = 8,
		/// <summary>
		/// version 9.0
		/// </summary>
		Yukon = 9,
		/// <summary>
		/// version 10.0
		/// </summary>
		SQL2008 = 10,
		/// <summary>
		/// version 11.0
		/// </summary>
		SQL2011 = 11,
		/// <summary>
		/// version unsupported by Products.
		/// </summary>
		Future = 12
	}
	/// <summary>
	/// Qustion answer
	/// </summary>
	public enum TrueFalse
	{
		/// <summary>
		/// nswer to question: True
		/// </summary>
		True = 0,
		/// <summary>
		/// nswer to question: False
		/// </summary>
		False = 1,
		/// <summary>
		/// nswer to question: All
		/// </summary>
		All = 2
	}
	/// <summary>
	/// Type job (backup or restore)
	/// </summary>
	public enum LSTypeJob
	{
		/// <summary>
		/// type job is backup
		/// </summary>
		Backup = 0,
		/// <summary>
		/// type job is restore
		/// </summary>
		Restore = 1,
		/// <summary>
		/// type job is unknown
		/// </summary>
		Unknown = 2,
		/// <summary>
		/// a scheduled task of the local computer
		/// </summary>
		Local = 3,
		/// <summary>
		/// a job of a remote server
		/// </summary>
		Remote = 4
	}
	/// <summary>
	/// You can select one of the following boundaries: More, Less, Between 
	/// </summary>
	public enum MoreLessBetween
	{
		/// <summary>
		/// more X (more than X)
		/// </summary>
		More = 0,
		/// <summary>
		/// more or equal X (more than or equal X)
		/// </summary>
		MoreOrEqual = 1,
		/// <summary>
		/// less X (less than X)
		/// </summary>
		Less = 2,
		/// <summary>
		/// less or equal X (less than or equal X)
		/// </summary>
		LessOrEqual = 3,
		/// <summary>
		/// between X and Y inclusive
		/// </summary>
		Between = 4
	}
	/// <summary>
	/// Method for handling jobs events
	/// </summary>
	public delegate void ProgressEventHandler(object sender, ProgressArgs args);
	/// <summary>
	/// Method for handling jobs events for generate warnings
	/// </summary>
	public delegate bool IsShowWarningMaintainPlan(object sender, IJobEventArgs args, string plan_id);
	/// <summary>
	/// Method for handling jobs events for generate tooltip
	/// </summary>
	public delegate void ShowToolTip(object sender, ref string toolTip, ref string title, IJobEventArgs args);
	/// <summary>
	/// Returns true when the handler shows its own dialog in place of the default one.
	/// </summary>
	public delegate bool IsShowCustomDialog(object sender, IJobEventArgs args);
	/// <summary>
	/// Method for handling jobs events for open menu
	/// </summary>
	public delegate void JMShowMenu(object sender, IJobEventArgs args, IMenu menu);
	/// <summary>
	/// Method for handling jobs events for open menu
	/// </summary>
	public delegate void JMShowMenu2(object sender, System.Collections.Generic.IList<IJobEventArgs> args, IMenu menu);
}
