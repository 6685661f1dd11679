/*
 * Reloads a scheduler control's appointments for one server and hands back the ones with label 0
 * or 6 as small value objects. SchedulerHelper wraps a SchedulerDetails control and binds its own
 * DateNavigator to that control's scheduler, so reading or setting DateTime moves the shown date.
 * GetAppointments uses the Server property, which must be assigned first, and returns one list
 * instance that is emptied and refilled on every call. SchedulerForServer only pairs a server with
 * a control.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace Quest.JobManagement.UI.Console {
    /// <summary>
    /// Pairs a server with a SchedulerDetails control; the fields are set in the constructor and
    /// exposed through read-only properties.
    /// </summary>
    public class SchedulerForServer {
        #region Fields

        protected IServer m_server;
        protected SchedulerDetails m_sch;

        #endregion

        #region Ctor

        public SchedulerForServer(IServer server, SchedulerDetails sdControl) {
            m_server = server;
            m_sch = sdControl;
        }

        #endregion

        #region Public properties

        public IServer Server {
            get { return m_server; }
        }

        public SchedulerDetails Control {
            get { return m_sch; }
        }

        #endregion
    }

    public class SchedulerHelper : ISchedulerHelper {
        #region Fields
        private IServer m_Server;
        private SchedulerDetails m_schedulerDetails;
        /// <summary>
        /// Created with the helper but only tied to the scheduler in Init.
        /// </summary>
        private DateNavigator m_calendar = new DateNavigator();
        /// <summary>
        /// Reused across calls rather than allocated each time.
        /// </summary>
        private List<IJMAppointment> m_apps = new List<IJMAppointment>();

        #endregion

        #region Ctor

        /// <summary>
        /// Init dereferences the control at once, so a non-null control is required.
        /// </summary>
        public SchedulerHelper(SchedulerDetails sd) {
            m_schedulerDetails = sd;
            Init();
        }

        #endregion

        #region Public properties

        public IServer Server {
            get { return m_Server; }
            set { m_Server = value; }
        }
        public DateTime DateTime {
            get { return m_calendar.DateTime; }
            set { m_calendar.DateTime = value; }
        }

        #endregion
        
        #region Public methods
        /// <summary>
        /// Callers that keep an earlier result will see it cleared and refilled, because the same
        /// list is returned every time.
        /// </summary>
        public IList<IJMAppointment> GetAppointments() {
            m_apps.Clear();
            // Clearing and re-adding happen between BeginUpdate and EndUpdate, so storage sees
            // them as one batch.
            m_schedulerDetails.Storage.BeginUpdate();
            m_schedulerDetails.ClearAppointmentsForServer(m_Server);
            m_schedulerDetails.AddAppointmentsForServer(m_Server);
            m_schedulerDetails.Storage.EndUpdate();
            foreach (Appointment a in m_schedulerDetails.Appointments) {
                // Only appointments whose LabelId is 0 or 6 are copied; all others are skipped.
                if (a.LabelId == 0 || a.LabelId == 6) {
                    m_apps.Add(new JMAppointment(a));
                }
            }
            return m_apps;
        }
        #endregion
       
        #region Private methods

        private void Init() {
            m_calendar.SchedulerControl = m_schedulerDetails.Scheduler;
            m_schedulerDetails.IsShowWarning = false;
        }
        #endregion
    }

    public class JMAppointment : IJMAppointment {
        #region Ctor
        /// <summary>
        /// Copies start, duration and subject; IsSeries is not set here and stays false.
        /// </summary>
        public JMAppointment(Appointment app) {
            this.Start = app.Start;
            this.Duration = app.Duration;
            this.Subject = app.Subject;
        }
        #endregion

        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public TimeSpan Duration { get; set; }
        public bool IsSeries { get; set; }

    }
}
