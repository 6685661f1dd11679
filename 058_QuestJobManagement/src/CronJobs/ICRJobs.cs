using System;
using System.Collections.Generic;

namespace Quest.JobManagement.CronJobs
{
	/// <summary>
	/// Interface that provides features for control the job "Crontab".
	/// or ICRJob
	/// </summary>
	public interface ICRJob
	{
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		//                     P R O P E R T I E S           -
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		// - - - - - - - - - Public - - - - - - - - - - - - - -
		string Name { get; set; }
		/// <summary>
		/// Job ID is a string here, while ICRSchedule.ID is an int.
		/// </summary>
		string ID { get; set; }
		/// <summary>
		/// Get-only: the schedule object is supplied by the implementation, and callers change its
		/// properties rather than replacing it.
		/// </summary>
		ISchedule Schedule { get; }
		DateTime DateCreated { get; set; }
		DateTime DateLastModified { get; set; }
		string Description { get; set; }
		Boolean Enabled { get; set; }
		DateTime LastRunDate { get; set; }
		DateTime NextRunDate { get; set; }
		/// <summary>
		/// LastResult has no Retry or in-progress value, so only a finished outcome or Unknown can
		/// be stored here.
		/// </summary>
		LastResult LastResult { get; set; }
		/// <summary>
		/// The Start, Stop, Enable and Disable calls act on the server itself, not just on this
		/// object's fields.
		/// </summary>
		void StartJobOnServer();
		void StopJobOnServer();
		void EnableJobOnServer();
		void DisableJobOnServer();
		/// <summary>
		/// CopyJob and MoveJob take the destination server as their argument.
		/// </summary>
		void CopyJob(IServer server);
		void MoveJob(IServer server);
		/// <summary>
		/// Writes the property values set on this object to the server.
		/// </summary>
		void Update();
	}

	/// <summary>
	/// Interface that provides features for control the schedule "Crontab".
	/// or ICRSchedule
	/// </summary>
	public interface ICRSchedule
	{
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		//                     P R O P E R T I E S           -
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		// - - - - - - - - - Public - - - - - - - - - - - - - -
		string Name { get; set; }
		/// <summary>
		/// The interval fields are read according to FrequencyType and FrequencySubDay, in the same
		/// way as the SQL Server Agent schedule fields that these enum values mirror.
		/// </summary>
		int ID { get; set; }
		DateTime ActiveStartDateTime { get; set; }
		DateTime ActiveEndDateTime { get; set; }
		/// <summary>
		/// For example, FrequencySubDay Minute with FrequencySubDayInterval 15 runs every 15
		/// minutes.
		/// </summary>
		int FrequencySubDayInterval { get; set; }
		int FrequencyRecurrenceFactor { get; set; }
		int FrequencyInterval { get; set; }
		ScheduleFrequencyType FrequencyType { get; set; }
		ScheduleFrequencySubDay FrequencySubDay { get; set; }
		/// <summary>
		/// Used when FrequencyType is MonthlyRelative; Last is 16.
		/// </summary>
		ScheduleFrequencyRelativeInterval FrequencyRelativeInterval { get; set; }
		/// <summary>
		/// Read-only, so it is built by the implementation from the other fields.
		/// </summary>
		string Description { get; }
		Boolean IsEnabled { get; set; }
	}

	/// <summary>
	/// Interface that provides features for control the server.
	/// or ICRServer
	/// </summary>
	public interface ICRServer
	{
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		//                     P R O P E R T I E S           -
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		// - - - - - - - - - Public - - - - - - - - - - - - - -
		string Name { get; set; }
		/// <summary>
		/// Login and Password are the credentials used to connect to the Unix host.
		/// </summary>
		string Login { get; set; }
		string Password { get; set; }
		/// <summary>
		/// Get-only collection: add or remove jobs through AddJob and DeleteJobFromServer.
		/// </summary>
		IList<IJob> Jobs { get; }
		/// <summary>
		/// Server clock time, so run times should be compared against this rather than the local
		/// clock.
		/// </summary>
		DateTime ServerDateTime { get; }
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		//                        M E T H O D S              -
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		// - - - - - - - - - Public - - - - - - - - - - - - - -

		void DeleteJobFromServer(IJob job);
		void AddJob(IJob job);
		/// <summary>
		/// Has no return value, so a failed connection can only be reported by throwing an
		/// exception.
		/// </summary>
		void  TestConnection();
	}
}
