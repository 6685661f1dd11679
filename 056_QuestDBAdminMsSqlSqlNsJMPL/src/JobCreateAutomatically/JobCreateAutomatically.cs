/*
 * Builds a transactional T-SQL script, as one string of space-separated fragments, that creates a
 * single-step Agent job through the msdb procedures. GenerateSQLScript chains sp_add_job,
 * sp_add_jobstep, sp_update_job, the caller's schedule call and sp_add_jobserver. It checks
 * @@ERROR and @ReturnCode after each call and jumps to a rollback label on the first failure. The
 * new job id is selected just before the commit.
 */
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobCreateAutomatically
{
	/// <summary>
	/// This Business Logic class builds a script that creates a single-step T-SQL job on a server.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class JobCreateAutomatically
	{
		/// <summary>
		/// Return Script which can be executed on target server for creating job.
		/// </summary>
		/// <param name="ServerTrueName"></param>
		/// <param name="JobName"></param>
		/// <param name="SQLCommand"></param>
		/// <param name="ScheduleScript"></param>
		/// <returns></returns>
		public static string GenerateSQLScript(string ServerTrueName, string JobName, string SQLCommand, string ScheduleScript)
		{
			// The command text goes through the quote helper once here and is then inserted
			// unchanged as the step's @command literal.
			SQLCommand = ScriptFormat.TextFieldsReplaceQuotes(SQLCommand);

			string s;
			s = 
			  "BEGIN TRANSACTION";
			s = s + 
			  " DECLARE @JobID BINARY(16)";
			s = s + 
			  " DECLARE @ReturnCode INT";
			s = s + 
			  " SELECT @ReturnCode = 0 ";
			// The owner is fixed to sa and the job is enabled. @notify_level_eventlog = 2 writes
			// to the event log only on failure. @JobID receives the new job's id, which every
			// later call uses.
			s = s + 
			  string.Format(" EXECUTE @ReturnCode = msdb.dbo.sp_add_job @job_id = @JobID OUTPUT , @job_name = N'{0}', @enabled = 1, @owner_login_name = N'sa', @description = N'', @category_name = N'[Uncategorized (Local)]', @notify_level_eventlog = 2, @delete_level= 0, @notify_level_email = 0, @notify_level_netsend = 0, @notify_level_page = 0", ScriptFormat.TextFieldsReplaceQuotes(JobName));
			s = s + 
			  " IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback ";

			s = s + 
			  string.Format(" EXECUTE @ReturnCode = msdb.dbo.sp_add_jobstep @job_id = @JobID, @step_id = 1, @step_name = N'{0}', @command = N'{1}',", ScriptFormat.TextFieldsReplaceQuotes(JobName), SQLCommand);
			// The single step always runs in master. on_success_action 1 and on_fail_action 2 end
			// the job after this step, reporting success or failure.
			s = s + 
			  string.Format(" @database_name = N'{0}', @server = N'', @database_user_name = N'', @subsystem = N'TSQL', @cmdexec_success_code = 0, @flags = 0, @retry_attempts = 0, @retry_interval = 1, @output_file_name = N'', @on_success_step_id = 0, @on_success_action = 1, @on_fail_step_id = 0, @on_fail_action = 2", "master");

			s = s + 
			  " IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback " + 
			  " EXECUTE @ReturnCode = msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = 1 " + 
			  " IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback "; 

			// ScheduleScript is inserted verbatim after EXECUTE @ReturnCode =, so it must be a
			// procedure call whose return code signals failure. It runs in the same batch and can
			// refer to @JobID.
			s = s + 
			  string.Format(" EXECUTE @ReturnCode = {0}", ScheduleScript);

			s = s + 
			  " IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback ";

			s = s + 
			  string.Format(" EXECUTE @ReturnCode = msdb.dbo.sp_add_jobserver @job_id = @JobID, @server_name = N'{0}', @automatic_post = 0 ", ScriptFormat.TextFieldsReplaceQuotes(ServerTrueName));

			// A failed check jumps past COMMIT to QuitWithRollback, which rolls back only while a
			// transaction is still open. Success jumps to EndSave and skips the rollback.
			s = s + 
			  " IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback " + 
			  " SELECT @JobID " + 
			  " IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback " + 
			  " COMMIT TRANSACTION GOTO   EndSave " + 
			  " QuitWithRollback: IF (@@TRANCOUNT > 0) ROLLBACK TRANSACTION EndSave:"; 
			return s;
		}
	}
}
