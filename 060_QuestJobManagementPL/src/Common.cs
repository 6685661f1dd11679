/*
 * String keys used by this layer, grouped by blank lines into job, schedule, step, run-history and
 * instance/server sets. Each value equals its field name except deleteLevel ("delete_level"),
 * hastarget ("has_target") and target_server_name ("server"), so look up the string rather than
 * guess it from the field name. The class has no access modifier, so it is internal to this
 * assembly. Its fields are static readonly rather than const, so their values are read at run time
 * and not copied into callers at compile time.
 */
namespace Quest.JobManagement.PL
{
    class Common
    {
        /// <summary>
        /// Keys for the job itself, from its name and ID to its last and next run.
        /// </summary>
        public static readonly string date_created = "date_created";
        public static readonly string enabled = "enabled";
        public static readonly string name = "name";
        public static readonly string job_id = "job_id";
        public static readonly string type = "type";
        public static readonly string deleteLevel = "delete_level";
        public static readonly string hastarget = "has_target";
        public static readonly string date_modified = "date_modified";
        public static readonly string owner = "owner";
        public static readonly string has_schedule = "has_schedule";
        public static readonly string description = "description";
        public static readonly string last_run_date = "last_run_date";
        public static readonly string last_run_time = "last_run_time";
        public static readonly string last_run_outcome = "last_run_outcome";
        public static readonly string current_execution_status = "current_execution_status";
        public static readonly string next_run_date = "next_run_date";
        public static readonly string next_run_time = "next_run_time";

        /// <summary>
        /// Keys for a schedule, including its frequency settings and its active start and end dates
        /// and times.
        /// </summary>
        public static readonly string schedule_id = "schedule_id";
        public static readonly string schedule_name = "schedule_name";
        public static readonly string freq_type = "freq_type";
        public static readonly string freq_interval = "freq_interval";
        public static readonly string freq_subday_type = "freq_subday_type";
        public static readonly string freq_subday_interval = "freq_subday_interval";
        public static readonly string freq_relative_interval = "freq_relative_interval";
        public static readonly string freq_recurrence_factor = "freq_recurrence_factor";
        public static readonly string active_start_date = "active_start_date";
        public static readonly string active_end_date = "active_end_date";
        public static readonly string active_start_time = "active_start_time";
        public static readonly string active_end_time = "active_end_time";
        public static readonly string schedule_description = "schedule_description";

        /// <summary>
        /// Keys for a job step: its subsystem, its success and failure actions and its command.
        /// </summary>
        public static readonly string step_id = "step_id";
        public static readonly string step_name = "step_name";
        public static readonly string subsystem = "subsystem";
        public static readonly string on_success_action = "on_success_action";
        public static readonly string on_fail_action = "on_fail_action";
        public static readonly string command = "command";

        /// <summary>
        /// Keys for one run-history entry.
        /// </summary>
        public static readonly string run_duration = "run_duration";
        public static readonly string job_name = "job_name";
        public static readonly string run_status = "run_status";
        public static readonly string run_date = "run_date";
        public static readonly string run_time = "run_time";
        public static readonly string message = "message";

        /// <summary>
        /// Keys for an instance id and a target server.
        /// </summary>
        public static readonly string instance_id = "instance_id";
        public static readonly string target_server_name = "server";
    }
}
