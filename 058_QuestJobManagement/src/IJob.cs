/*
 * IJob is the central job contract: identity, schedules, steps, history and run state, plus
 * operations that start, stop, enable, copy, move, rename and save a job on its server. ISTJob
 * extends it with command-line task data and overloads that also pass a run-as account and
 * password. IJobCol, IJobHistoryCol and the other list contracts add a non-generic List view and
 * lookups by name or ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quest.JobManagement
{


	public interface IJob
	{
		string Name {get; set;}
		/// <summary>
		/// ID is a string, while IJobCol also offers an indexer by Guid. Callers pick the lookup
		/// that matches the identifier they hold.
		/// </summary>
		string ID {get; set;}
		int Type {get;}
		TimeSpan Duration { get; set; }
		IScheduleCol Schedules {get;}
		IStepCol Steps {get;}
		List<IStepHistory> StepHistories { get; }
		/// <summary>
		/// Read-only here; the interface gives no way to reassign the owning server through IJob.
		/// </summary>
		IServer Server {get;}
		/// <summary>
		/// Date and time of creation.
		/// </summary>
		DateTime DateCreated {get; set;}
		DateTime DateLastModified {get; set;}
		string Owner {get; set;}
		bool HasSchedule {get; set;}
		string Description {get; set;}
		string ExtraInfo {get;}
		bool Enabled {get; set;}
		DateTime LastRunDate {get; set;}
		DateTime NextRunDate {get; set;}

		LastResult LastResult {get; set;}
		bool IsExecution {get; set;}
		bool IsMaintainPlan {get; set;}
		LSTypeJob TypeJob{ get; set;}
		DeleteLevel DeleteLevel { get; set; }
		
		bool CallChangeJobForm();
		bool CallChangeSheduleForm(int iSheduleID);
		bool CallChangeJobStepForm(int iStepID);

		//Operations with shedule
		bool CanCopyTo(IServer server);
		void EditSchedule(ISchedule schedule);
		string ScheduleDescription(ISchedule schedule);
		void Save();
		bool UpdateRunningJobStatus();
		bool JobStatusMustBeUpdated { get; set; }
		void StartJobOnServer();
		void StopJobOnServer();
		void EnableJobOnServer();
		void DisableJobOnServer();
		void MoveShedule(ISchedule shedule);
		/// <summary>
		/// This overload takes a target server, while the other MoveShedule takes only the
		/// schedule.
		/// </summary>
		void MoveShedule(IServer server, ISchedule shedule);
		void CopyJob(IServer server);
		void MoveJob(IServer server);
		void DeleteShedule(ISchedule shedule);
		void RenameJob(string newName);
		void FillFromServer();
		void FillSchedules();
		void FillJobHistory();
	}

	public interface ISTJob : IJob
	{
		string AppName {get; set;}
		string	Parameters {get; set;}
		byte[]	UserData {get; set;}
		string	WorkDir {get; set;}
		uint ExitCode { get; }
		string Status {get; set;}
		string FileName { get; }
		
		/// <summary>
		/// These overloads mirror RenameJob, CopyJob, MoveJob and MoveShedule from IJob, adding
		/// runAs and password arguments.
		/// </summary>
		void RenameJob(string JobName, string runAs, string password);
		void CopyJob(IServer server, string runAs, string password);
		void MoveJob(IServer server, string runAs, string password);
		void MoveShedule(IServer server, ISchedule shedule, string runAs, string password);

	}

	/// <summary>
	/// IJobCol can find a job by name, by Guid or through GetJob with a string ID.
	/// </summary>
	public interface IJobCol: IList<IJob>
	{
		System.Collections.IList List{get;}
		IJob this[string strName]{get;}
		IJob this[Guid id]{get;}

		IJob GetJob(string ID);
		IJob[] ToArray();
	}

	public interface IJobExecuteCol : IList<IJobExecute>
	{
		System.Collections.IList List{get;}
		void SortDate();
	}

	/// <summary>
	/// A job's execution history on one server. GetAppointments takes a series flag and a time
	/// scale and returns an execution list.
	/// </summary>
	public interface IJobHistory
	{
		string JobName {get;}
		string JobID {get;}
		IServer Server {get;}
		IJobExecuteCol Executes {get;}
		IJobExecuteCol GetAppointments( bool IsSeries, TimeSpan scale);
		TimeSpan AverageDuration { get;}
	}

	public interface IJobHistoryCol: IList<IJobHistory>
	{
		System.Collections.IList List{get;}
		IJobHistory this[string strName]{get;}

		/// <summary>
		/// Removal is by name, matching the name-based indexer above.
		/// </summary>
		void Remove (string strName);
	}
}
