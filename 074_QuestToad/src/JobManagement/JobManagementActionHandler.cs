using System;
using Quest.Toad.ActionManagement;
using Quest.Toad.Trl;

namespace Quest.Toad.JobManagement
{
    /// <summary>
    /// Runs the job manager's SQL Server Agent job actions (the job editor and the start, stop,
    /// enable, disable and drop commands a database plug-in offers) on the jobs' TRLs. Instance
    /// stays null until a plug-in that offers these actions sets it.
    /// </summary>
    public class JobManagementActionHandler
    {
        public static JobManagementActionHandler Instance { get; set; }

        public virtual void CreateJob(ActionEntry action, ITrl job)
        {
            action.Invoker.Invoke(this, new ITrl[] { job });
        }

        public virtual void AlterJob(ActionEntry action, ITrl[] jobs)
        {
            action.Invoker.Invoke(this, jobs);
        }

        public virtual void DropJob(ActionEntry action, ITrl[] jobs)
        {
            action.Invoker.Invoke(this, jobs);
        }

        /// <summary>
        /// The action gets the jobs followed by the schedule.
        /// </summary>
        public virtual void AlterJobSchedule(ActionEntry action, ITrl[] jobs, ITrl schedule)
        {
            action.Invoker.Invoke(this, WithSchedule(jobs, schedule));
        }

        public virtual void DropJobSchedule(ActionEntry action, ITrl[] jobs, ITrl schedule)
        {
            action.Invoker.Invoke(this, WithSchedule(jobs, schedule));
        }

        public virtual void StartJob(ActionEntry action, ITrl[] jobs)
        {
            action.Invoker.Invoke(this, jobs);
        }

        public virtual void StopJob(ActionEntry action, ITrl[] jobs)
        {
            action.Invoker.Invoke(this, jobs);
        }

        /// <summary>
        /// Runs the action, then the caller's refresh.
        /// </summary>
        public virtual void JobEnable(ActionEntry action, ITrl[] jobs, Action done)
        {
            action.Invoker.Invoke(this, jobs);
            done();
        }

        public virtual void JobDisable(ActionEntry action, ITrl[] jobs, Action done)
        {
            action.Invoker.Invoke(this, jobs);
            done();
        }

        private static ITrl[] WithSchedule(ITrl[] jobs, ITrl schedule)
        {
            ITrl[] all = new ITrl[jobs.Length + 1];
            jobs.CopyTo(all, 0);
            all[jobs.Length] = schedule;
            return all;
        }
    }
}
