/*
 * A job schedule backed by a task: the task supplies its description by schedule ID, and building
 * a type scheduler is delegated to a factory.
 */
using Quest.JobManagement;
using System.Windows.Forms;
using Quest.JobManagement.PL.Jobs;
using Quest.JobManagement.PL.Jobs.Scheduler;
using Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap;
using Quest.JobManagement.ScheduledTasks.PL.Jobs.Scheduler;

namespace Quest.JobManagement.ScheduledTasks.PL.Jobs
{
	public class STSchedule : JMSchedule, ISTSchedule
	{
        /// <summary>
        /// Shared with every schedule that CreateSchedule produces.
        /// </summary>
        private Task m_Task;
		private int m_Duration = 0;

		public STSchedule(IJob iJob, string sName, Task task) : base(iJob, sName)
		{
			m_Task = task;
		}

        public override string GetDescription()
        {
            // The task, not this class, formats the text, keyed by this schedule's ID.
            return m_Task.GetTriggerString(this.ID);
        }

        public override ISchedule CreateSchedule()
        {
            // Duration is not passed on, so the new schedule starts with a Duration of 0.
            return new STSchedule(this.Job, this.Name, m_Task);
        }

		public int Duration
		{
			get{return m_Duration;}
			set{m_Duration = value;}
		}

        protected override BaseScheduler CreateTypeScheduler(System.TimeSpan timeScale)
        {
            // The calendar's time scale is passed through unchanged to the factory.
            FactorySchedulerWT f = new FactorySchedulerWT(this, timeScale);
            return f.CreateTypeScheduler();
        }
    }
}
