/*
 * Command objects that bind one action to one SchedulerDetailsNew control, so menu items and
 * buttons can trigger that action without knowing the control's methods. Each command stores the
 * control, plus a job, schedule or point when needed, at construction time; Execute forwards them
 * to a single control method. The base Execute does nothing. Some commands derive from their
 * opposite (Right from Left, Up from Down, Plus from Minus) only to reuse the stored control field
 * and the constructor. Any exception thrown by the control passes through Execute to the caller.
 */
using System;
using System.Drawing;

namespace Quest.JobManagement.UI.Console.SchedulerNew
{
    #region Command and relation Classes
    public class Command
    {
        /// <summary>
        /// The base implementation is a no-op, so a plain Command attached to a menu item does
        /// nothing when clicked.
        /// </summary>
        public virtual void Execute() { }
    }

    public class CommandLeft : Command
    {
        protected SchedulerDetailsNew m_sdn;
        public CommandLeft(SchedulerDetailsNew sdn) { m_sdn = sdn; }
        public override void Execute()
        {
            m_sdn.GoLeft();
        }

    }

    public class CommandRight : CommandLeft
    {
        /// <summary>
        /// Because CommandRight inherits from CommandLeft, a type test for CommandLeft also matches
        /// it; only Execute differs.
        /// </summary>
        public CommandRight(SchedulerDetailsNew sdn) : base(sdn) { }
        public override void Execute()
        {
            m_sdn.GoRight();
        }

    }

    public class CommandRefresh : Command
    {
        private SchedulerDetailsNew m_sdn;
        public CommandRefresh(SchedulerDetailsNew sdn) { m_sdn = sdn; }
        public override void Execute()
        {
            m_sdn.onRefreshPressed();
        }

    }

    public class CommandDown : Command
    {
        protected SchedulerDetailsNew m_sdn;
        public CommandDown(SchedulerDetailsNew sdn) { m_sdn = sdn; }
        public override void Execute()
        {
            m_sdn.PageDown();
        }

    }

    public class CommandUp : CommandDown
    {
        /// <summary>
        /// Inherits the stored control from CommandDown and only changes which paging method is
        /// called.
        /// </summary>
        public CommandUp(SchedulerDetailsNew sdn) : base(sdn) { }

        public override void Execute()
        {
            m_sdn.PageUp();
        }
    }

    public class CommandGotoToday : Command
    {
        private SchedulerDetailsNew m_sdn;
        public CommandGotoToday(SchedulerDetailsNew sdn) { m_sdn = sdn; }
        public override void Execute()
        {
            m_sdn.GoToToday();
        }

    }

    public class CommandMinus : Command
    {
        protected SchedulerDetailsNew m_sdn;
        public CommandMinus(SchedulerDetailsNew sdn) { m_sdn = sdn; }
        public override void Execute()
        {
            m_sdn.ZoomOut();
        }
    }

    public class CommandPlus : CommandMinus
    {
        /// <summary>
        /// Inherits the stored control from CommandMinus and only changes the zoom direction.
        /// </summary>
        public CommandPlus(SchedulerDetailsNew sdn) : base(sdn) { }

        public override void Execute()
        {
            m_sdn.ZoomIn();
        }


    }

    public class CommandFullDay : Command
    {
        protected SchedulerDetailsNew m_sdn;
        public CommandFullDay(SchedulerDetailsNew sdn) { m_sdn = sdn; }
        public override void Execute()
        {
            m_sdn.ZoomFullDay();
        }
    }

    public class CommandNewJob : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private Point m_pt;
        /// <summary>
        /// The point is captured when the command is built and passed unchanged to NewJob whenever
        /// Execute runs.
        /// </summary>
        public CommandNewJob(SchedulerDetailsNew sdn, Point pt) { m_sdn = sdn; m_pt = pt; }
        public override void Execute()
        {
            m_sdn.NewJob(m_pt);
        }
    }

    public class CommandDeleteJob : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private IJob m_job;
        /// <summary>
        /// The job is fixed at construction, so Execute acts on that instance even if the user has
        /// selected something else since.
        /// </summary>
        public CommandDeleteJob(SchedulerDetailsNew sdn, IJob job) { m_sdn = sdn; m_job = job; }
        public override void Execute()
        {
            m_sdn.DeleteJob(m_job);
        }
    }

    public class CommandEditJob : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private IJob m_job;
        public CommandEditJob(SchedulerDetailsNew sdn, IJob job) { m_sdn = sdn; m_job = job; }
        public override void Execute()
        {
            m_sdn.EditJob(m_job);
        }
    }

    public class CommandStartJob : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private IJob m_job;
        public CommandStartJob(SchedulerDetailsNew sdn, IJob job) { m_sdn = sdn; m_job = job; }

        public override void Execute()
        {
            m_sdn.StartJob(m_job);
        }
    }

    public class CommandStopJob : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private IJob m_job;
        public CommandStopJob(SchedulerDetailsNew sdn, IJob job) { m_sdn = sdn; m_job = job; }
        public override void Execute()
        {
            m_sdn.StopJob(m_job);
        }
    }


    public class CommandEditScheduler : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private ISchedule m_sch;
        /// <summary>
        /// The schedule is captured at construction, like the job in the job commands.
        /// </summary>
        public CommandEditScheduler(SchedulerDetailsNew sdn, ISchedule sch) { m_sdn = sdn; m_sch = sch; }

        public override void Execute()
        {
            m_sdn.EditScheduler(m_sch);
        }
    }

    public class CommandDeleteScheduler : Command
    {
        protected SchedulerDetailsNew m_sdn;
        private ISchedule m_sch;
        public CommandDeleteScheduler(SchedulerDetailsNew sdn, ISchedule sch) { m_sdn = sdn; m_sch = sch; }

        public override void Execute()
        {
            m_sdn.DeleteScheduler(m_sch);
        }
    }
    #endregion
}
