/*
 * Builds the msdb stored-procedure calls and the query text that a job uses to update and delete
 * its schedules and to check for a maintenance plan, for servers whose SQLVer is below 9. Callers
 * get an instance through the static Instance method, which either creates this class or hands the
 * arguments on to JMJob.Instance. The protected constructor only passes its arguments to the base.
 * Each method writes an entry to Logger before building its text.
 */
using System;
using Quest.JobManagement.PL.Servers;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMJob2000 : JMJob
	{
		protected JMJob2000(Connection cn, JMServer jsServer, string sName, string sID)
			:base(cn, jsServer, sName, sID)
		{

		}
		/// <summary>
		/// Formats a call to msdb..sp_update_jobschedule that names the job and the schedule. The
		/// start date and time are both taken from ActiveStartDateTime, through MiscUtils.GetDate
		/// and MiscUtils.GetTime. Whatever GetEndDateTime returns for ActiveEndDateTime is appended
		/// directly after the start time, with no separator added here.
		/// </summary>
		protected override string GetUpdateScheduleSQLCommand(ISchedule shedule)
		{
			Logger.Instance.Write("Start method JMJob2000.GetUpdateScheduleSQLCommand(ISchedule shedule)", MiscUtils.IsNull(shedule));
			string strCommand = string.Format
				(
				"msdb..sp_update_jobschedule @job_name = N'{0}', @name = N'{1}', @active_start_date = {2}, @active_start_time = {3}{4}", 
				MiscUtils.DoubleQuota(Name),
				MiscUtils.DoubleQuota(shedule.Name),
				MiscUtils.GetDate(shedule.ActiveStartDateTime),
				MiscUtils.GetTime(shedule.ActiveStartDateTime),
				GetEndDateTime(shedule.ActiveEndDateTime)
				);

			return strCommand;
		}
		/// <summary>
		/// Returns an EXEC of msdb..sp_delete_jobschedule that picks the schedule by job name
		/// together with schedule name, both passed through MiscUtils.DoubleQuota.
		/// </summary>
		protected override string GetScheduleDelSQLCmd(ISchedule shedule)
		{
			Logger.Instance.Write("Start method JMJob2000.GetScheduleDelSQLCmd(ISchedule shedule)", MiscUtils.IsNull(shedule));
			return string.Format("EXEC msdb..sp_delete_jobschedule @job_name = N'{0}', @name = N'{1}'",
				MiscUtils.DoubleQuota(Name), MiscUtils.DoubleQuota(shedule.Name));
		}

		/// <summary>
		/// Chooses the class by server version: an SQLVer below 9 gets a JMJob2000, and any other
		/// value is handed to JMJob.Instance.
		/// </summary>
		public static JMJob Instance(Connection cn, JMServer jsServer, string sName, string sID)
		{
			Logger.Instance.Write("Start method JMJob2000.Instance(Connection cn, JMServer jsServer, String sName, String sID)", MiscUtils.IsNull(cn), MiscUtils.IsNull(jsServer), sName, sID);
			if ((int)jsServer.SQLVer < 9)
			{
				return new JMJob2000(cn, jsServer, sName, sID);
			}
			else
			{
				return JMJob.Instance(cn, jsServer, sName, sID);
			}
		}
        
		/// <summary>
		/// The ID is upper-cased before it is embedded, and GROUP BY collapses duplicate rows, so
		/// the query returns at most one row per matching job_id.
		/// </summary>
		protected override string GetMaintPlanSQLCmd()
		{
			Logger.Instance.Write("Start method JMJob2000.GetMaintPlanSQLCmd()");
			return string.Format("select job_id from msdb.dbo.sysdbmaintplan_jobs where job_id = '{0}' GROUP BY job_id",
				MiscUtils.DoubleQuota(ID.ToUpper()));
		}
	}
}
