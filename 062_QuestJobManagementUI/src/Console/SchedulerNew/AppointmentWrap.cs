/*
 * Wraps job appointments as display items for the scheduler view, each tied to the resource ID of
 * the server it belongs to. The base wrapper reads start and duration from the wrapped
 * appointment, derives the end time and title, and builds a multi-line description that also
 * serves as the default tooltip. One subclass represents upcoming occurrences of a schedule and
 * adds schedule and job actions plus dragging; the other represents past executions, with a
 * success or failure icon and tooltip. The Appointments list can drop every wrapper that belongs
 * to one resource.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Quest.JobManagement.UI.Console.SchedulerNew
{
    public class AppointmentWrap
    {
        protected int m_ResourceId;
        protected int m_Label;
        protected DateTime m_Start = new DateTime();
        protected DateTime m_End = new DateTime();
        protected String m_Description = "";
        protected String m_Location = "";
        protected int m_Status = 2;
        protected IJMAppointment m_app;

        IJob m_job;

        #region ********   Properties   ********
        public DateTime Start
        {
            // Start and End are read live from the wrapped appointment, not from the m_Start/m_End
            // fields.
            get { return m_app.Start; }
        }

        public DateTime End
        {
            // End is derived as Start plus Duration, e.g. a start of 10:00 with a duration of 1:30
            // gives 11:30.
            get { return m_app.Start + m_app.Duration; }
        }

        public int ResourceId
        {
            get { return m_ResourceId; }
        }

        public String Description
        {
            // Rebuilt on every read, so it reflects the job's current Enabled state.
            get { return getDescriptionForAppointment(); }
        }

        public String Location
        {
            get { return m_Location; }
        }

        public int Status
        {
            get { return m_Status; }
        }

        public AppointmentWrap Appointment
        {
            // Returns the wrapper itself, so a data binding that asks for an Appointment member
            // gets the whole object.
            get { return this; }
        }

        public String Title
        {
            get { return Quest.JobManagement.UI.Resources.Resource.strJobName + m_app.Subject; }
        }

        public String ToolTip
        {
            get { return getToolTip(); }
        }

        public IJob Job
        {
            get { return m_job; }
            set { m_job = value; }
        }

        public virtual int Label
        {
            get
            {
                // Series appointments get label 6 and single ones get 0; subclasses may override
                // this.
                if (!m_app.IsSeries)
                    return 0;
                return 6;
            }
        }

        /// <summary>
        /// Get Title (Subject) of appointment without prefix (Job Name)
        /// </summary>
        public virtual String Subject
        {
            get { return m_app.Subject; }
        }
        #endregion

        /// <summary>
        /// job may be null, as history entries can have no matching job; the description and menu
        /// code check for that.
        /// </summary>
        public AppointmentWrap(IJMAppointment app, IJob job, int resourceId)
        {
            m_app = app;
            m_job = job;
            m_ResourceId = resourceId;
        }

        public virtual int GetImageIndex() { return 0; }

        /// <summary>
        /// The shared popup menu is cleared first so that no items left over from a previously
        /// clicked appointment remain; the base version leaves it empty.
        /// </summary>
        public virtual void CreateMenuForAppointment(DevExpress.XtraBars.PopupMenu contextMenu, SchedulerDetailsNew ctrl) { contextMenu.ItemLinks.Clear(); }

        public virtual bool IsAllowDrag { get { return false; } }

        /// <summary>
        /// Get full description for appointment
        /// </summary>
        /// <returns></returns>
        protected virtual String getDescriptionForAppointment()
        {
            // With no job the description is empty, and because the base tooltip reuses it, so is
            // the tooltip.
            if (m_job == null) return String.Empty;
            StringBuilder res = new StringBuilder();

            res.Append(Quest.JobManagement.UI.Resources.Resource.strJobStatus);
            res.Append(m_job.Enabled ? Quest.JobManagement.UI.Resources.Resource.strJobEnabled : Quest.JobManagement.UI.Resources.Resource.strJobDisabled);
            res.Append(Environment.NewLine);
            // The series line is added only for series appointments; otherwise nothing is inserted
            // between the status and first-occurrence lines.
            String srtAppSer = m_app.IsSeries ? Quest.JobManagement.UI.Resources.Resource.strSerApp + Environment.NewLine : "";
            res.Append(srtAppSer);
            res.Append(Quest.JobManagement.UI.Resources.Resource.strFirstOcc);
            res.Append(Start.ToString());
            res.Append(Environment.NewLine);
            res.Append(Quest.JobManagement.UI.Resources.Resource.strLastOcc);
            // The "last occurrence" value is End, i.e. Start plus Duration, not a separate stored
            // date.
            res.Append(End.ToString());
            String strDur = Environment.NewLine + Quest.JobManagement.UI.Resources.Resource.strDuration + m_app.Duration.ToString();
            res.Append(strDur);

            return res.ToString();
        }

        /// <summary>
        /// get tooltip for appointment
        /// </summary>
        /// <returns></returns>
        protected virtual String getToolTip()
        {
            // The default tooltip is the same as the description; subclasses add to it by calling
            // this base version.
            return getDescriptionForAppointment();
        }
    }

    public class Appointments : List<AppointmentWrap>
    {
        public void Remove(int ID)
        {
            // The loop runs over a copy because removing items from the list being enumerated
            // would make the enumerator throw InvalidOperationException; all wrappers with a
            // matching ResourceId are removed.
            List<AppointmentWrap> lsRes = new List<AppointmentWrap>(this);
            foreach (AppointmentWrap app in lsRes)
            {
                if (app.ResourceId == ID)
                    Remove(app);
            }
        }
    }

    #region   AppointmentWrapFuture
    class AppointmentWrapFuture : AppointmentWrap
    {
        #region  Constructors
        public AppointmentWrapFuture(IJMAppointment app, ISchedule sch, int resourceId)
            : base(app, sch.Job, resourceId)
        {
            m_sch = sch;
        }

        #endregion

        public override int GetImageIndex()
        {
            return 3;
        }

        protected override String getDescriptionForAppointment()
        {
            // Adds the schedule's description and its job's description after a blank line below
            // the base text.
            StringBuilder sbRes = new StringBuilder(base.getDescriptionForAppointment());
            String strSchName = Quest.JobManagement.UI.Resources.Resource.strJobSched + Schedule.Description;
            String strJobDesc = Quest.JobManagement.UI.Resources.Resource.strJobDesc + Schedule.Job.Description;
            sbRes.Append(Environment.NewLine);
            sbRes.Append(Environment.NewLine);
            sbRes.Append(strSchName);
            sbRes.Append(Environment.NewLine);
            sbRes.Append(strJobDesc);
            return sbRes.ToString();
        }

        public override void CreateMenuForAppointment(DevExpress.XtraBars.PopupMenu contextMenu, SchedulerDetailsNew ctrl)
        {
            contextMenu.ItemLinks.Clear();
            // The menu has three groups: schedule edit and delete, then job edit and delete, then
            // start and stop. Start is enabled only while the job is not running and Stop only
            // while it is, so exactly one of the two is active.
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuEditScheduler, new CommandEditScheduler(ctrl, Schedule)));
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuDeleteScheduler, new CommandDeleteScheduler(ctrl, Schedule)));
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuEditJob, new CommandEditJob(ctrl, Schedule.Job), true, true)).BeginGroup = true;
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuDeleteJob, new CommandDeleteJob(ctrl, Schedule.Job)));
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuStartJob, new CommandStartJob(ctrl, Schedule.Job), !Schedule.Job.IsExecution)).BeginGroup = true;
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuStopJob, new CommandStopJob(ctrl, Schedule.Job), Schedule.Job.IsExecution));
        }

        public override bool IsAllowDrag
        {
            get
            {
                // Only schedules that are not of the Autostart or OnIdle frequency type can be
                // dragged.
                return (Schedule.FrequencyType != ScheduleFrequencyType.Autostart) && (Schedule.FrequencyType != ScheduleFrequencyType.OnIdle);
            }
        }

        #region Properties
        public ISchedule Schedule
        {
            get
            {
                return m_sch;
            }
        }
        #endregion

        #region ********   Fields   ********
        ISchedule m_sch;
        #endregion
    }
    #endregion

    #region   AppointmentWrapHistory
    /// <summary>
    /// Appointment representing an execution of job in history
    /// </summary>
    class AppointmentWrapHistory : AppointmentWrap
    {
        #region  Constructors
        /// <summary>
        /// The execution record is passed to the base as the appointment and also kept in m_exec so
        /// its Result can be read.
        /// </summary>
        public AppointmentWrapHistory(IJobExecute app, IJob job, int resourceId)
            : base(app, job, resourceId)
        {
            m_exec = app;
        }
        #endregion

        public override int GetImageIndex()
        {
            // Image 0 marks a successful execution and 1 a failed one.
            return m_exec.Result ? 0 : 1;
        }

        public override void CreateMenuForAppointment(DevExpress.XtraBars.PopupMenu contextMenu, SchedulerDetailsNew ctrl)
        {
            contextMenu.ItemLinks.Clear();
            // Without a job there is nothing to act on, so the menu stays empty.
            if (Job == null) return;
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuEditJob, new CommandEditJob(ctrl, Job), true, true));
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuDeleteJob, new CommandDeleteJob(ctrl, Job)));
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuStartJob, new CommandStartJob(ctrl, Job), !Job.IsExecution)).BeginGroup = true;
            contextMenu.ItemLinks.Add(new MenuItemDer(ctrl, Quest.JobManagement.UI.Resources.Resource.mnuStopJob, new CommandStopJob(ctrl, Job), Job.IsExecution));
        }

        protected override String getDescriptionForAppointment()
        {
            // This returns early on a null job so Job.Description below is never read on null.
            if (Job == null) return String.Empty;

            StringBuilder sbRes = new StringBuilder(base.getDescriptionForAppointment());

            String strJobDesc = Quest.JobManagement.UI.Resources.Resource.strJobDesc + Job.Description;
            sbRes.Append(Environment.NewLine);
            sbRes.Append(Environment.NewLine);
            sbRes.Append(strJobDesc);
            return sbRes.ToString();
        }

        protected override String getToolTip()
        {
            // The tooltip is the description plus a final line reporting success or failure.
            String strRes = base.getToolTip() + Environment.NewLine;
            if (m_exec.Result)
            {
                strRes += Quest.JobManagement.UI.Resources.Resource.strResSuc;
            }
            else
                strRes += Quest.JobManagement.UI.Resources.Resource.strResFail;
            return strRes;
        }

        #region ********   Fields   ********
        IJobExecute m_exec;
        #endregion
    }
    #endregion
}
