/*
 * The main server contract covers connection settings, version, a job filter, and the job and
 * history collections. Its operations load jobs from the server, create jobs and schedules through
 * forms, delete jobs and build job script text. Implementations raise job added, changed, deleted
 * and schedule-changed events, and, through IBackgroundThread, Progress.
 */
using System;
using System.Collections.Generic;

namespace Quest.JobManagement
{
	public interface IServer: IBackgroundThread
	{

		string Title { get; set; }

		string Name {get; set;}
		string Login {get; set;}
		string Password {get; set;}
		bool IsWinAuthentication {get; set;}
		string ConnStr {get;}
		bool Checked {get; set;}
		bool IsExpress {get;}
		SQLVer SQLVer {get;}
		object Tag {get; set;}
		string MaskPrefixToFilterJobs {get; set;}
		IJMFilter JMFilter {get; set;}
		IJobCol Jobs {get;}
		IJobHistoryCol Histories {get;}
		/// <summary>
		/// Both are read-only; RefreshServerDateTime is the member declared beside them.
		/// </summary>
		DateTime ServerDateTime { get; }
		TimeSpan ServerTimeDelta { get; }

		#region Create Jobs
		/// <summary>
		/// The overloads open the create-job form with no preset, with a command and working
		/// directory, or with a schedule date. CallCreateSheduleForm returns the chosen schedule as
		/// IScheduleProperties.
		/// </summary>
		bool CallCreateJobForm();
		bool CallCreateJobForm(string strCmd, string workDir);
		bool CallCreateJobForm(DateTime dtSchedule);
		IScheduleProperties CallCreateSheduleForm();
		#endregion

		bool RefreshStartedJobStatuses();
		void DeleteJobFromServer(IJob job);
		void FillFromServer();
		void FillJobFromServer(string JobName);
		/// <summary>
		/// Loads histories only for the given start-to-end period.
		/// </summary>
		void FillJobHistoriesForPeriod(DateTime dtStart, DateTime dtEnd);
		void RefreshServerDateTime();
		int GetJobCount();
		IServer Clone();
		void TestConnection();
		object Data { get; set; }
		String GenerateTaskNameByMask(String mask);
		bool IsHistoryPeriod(DateTime start);
		/// <summary>
		/// Overloads taking names return one script string. Those taking an IScheduleProperties may
		/// return one string or a list, and GetJobScripts accepts one command or a list of
		/// commands.
		/// </summary>
		string GetJobScript(string jobname, string description, bool IsShowGo);
		string GetJobScript(string jobname, bool IsShowGo);
		string GetJobScript(string jobname, string description, DeleteLevel delete, bool IsShowGo);
		/// <summary>
		/// JobScriptProperties bundles the name mask, description, command, delete level, GO flag
		/// and notification settings into one argument.
		/// </summary>
		string GetJobScript(string jobname, Jobs.JobScriptProperties properties);
		string GetJobStepScript(string jobname, string stepname, string command, bool IsShowGo);
		string GetJobStepScript(string jobname, string stepname, string command, bool movetonext, bool IsShowGo);
		string GetStartJobScript(string jobname);
		string GetJobScript(IScheduleProperties schedule, string script, string jobNameMask, string jobDescription);
		string GetJobScript(IScheduleProperties schedule, string script, string jobNameMask, string jobDescription, bool IsShowGo);
		string GetJobScript(IScheduleProperties schedule, List<string> scripts, string jobNameMask, string jobDescription);
		List<string> GetJobScripts(IScheduleProperties schedule, string command, string jobNameMask, string jobDescription);
		List<string> GetJobScripts(IScheduleProperties schedule, List<string> commands, string jobNameMask, string jobDescription);
		/// <summary>
		/// This overload shares the GetJobScript name but returns a list of scripts.
		/// </summary>
		List<string> GetJobScript(IScheduleProperties schedule, Jobs.JobScriptProperties scriptProperties);
		event JobEventHandler JobAdded;
		event JobEventHandler JobChanged;
		event JobEventHandler JobDeleted;
		event JobEventHandler ScheduleChanged;
	
	}

	/// <summary>
	/// Server list with lookup by name, plus history checks and clearing that apply across the
	/// collection.
	/// </summary>
	public interface IServerCol : IList<IServer>
	{
		System.Collections.IList List{get;}
		IServer this[string strName]{get;}
		bool IsHistoryPeriod(DateTime start);
		void ClearHistory();
	}



}
