/*
 * Builds the scheduler's data source: one resource per server and the appointments shown for it.
 * FillResources records the time window, clears everything and refills from every server in
 * Servers. AddResource fills one server without clearing, and RemoveResource drops a server's
 * resource together with its appointments. Filling is done by nested strategy classes that read
 * the window, Scale and collections of the owning instance. The combined strategy first adds
 * upcoming schedule occurrences and then past executions, and both passes share one resource ID
 * per server. Servers and Scale must be set before filling; Scale defaults to one hour.
 */
using System;
using System.Collections.Generic;

namespace Quest.JobManagement.UI.Console.SchedulerNew
{
    public class SourceWrap
    {
        #region  Constructors
        public SourceWrap()
        {
        }
        #endregion

        #region  Methods
        public void ClearAll()
        {
            // Resources and appointments are cleared together so that no appointment keeps a
            // resource ID that is no longer present.
            this.Resources.Clear();
            m_Apppointments.Clear();
        }

        public void FillResources(DateTime start, DateTime end)
        {
            // The window is stored on the instance because the fill strategies read m_start and
            // m_end through their back-reference.
            m_start = start;
            m_end = end;
            ClearAll();

            foreach (IServer server in this.m_Servers)
            {
                // A fresh strategy is created for each server; strategies keep no state across
                // servers.
                FillBase fill = GetTypeOfFilling();
                fill.Fill(server);
            }
        }

        public void AddResource(IServer server, DateTime start, DateTime end)
        {
            m_start = start;
            m_end = end;

            // Existing resources and appointments are kept; if the server already has a resource,
            // its ID is reused by GetOrAddResource.
            FillBase fill = GetTypeOfFilling();
            fill.Fill(server);
        }

        public void RemoveResource(IServer server)
        {
            ResourceWrap res = this.Resources[server.Name];
            // When no resource has the server's name, nothing is removed.
            if (res != null)
            {
                this.Resources.Remove(res);
                // This calls the Appointments.Remove(int) overload, which removes every
                // appointment carrying this resource ID.
                m_Apppointments.Remove(res.ID);
            }
        }

        FillBase GetTypeOfFilling()
        {
            // Every fill currently uses the combined future-and-history strategy.
            return new FillFutureAndHistory(this);
        }

        class FillBase
        {
            protected SourceWrap m_sw;

            public FillBase(SourceWrap sw) { m_sw = sw; }

            public virtual void Fill(IServer server)
            {
            }
        }

        class FillFuture : FillBase
        {
            public FillFuture(SourceWrap sw) : base(sw) { }
            public override void Fill(IServer server)
            {
                ResourceWrap res = GetOrAddResource(server);
                foreach (IJob job in server.Jobs)
                {
                    // Any exception while processing a job is swallowed by the empty catch below,
                    // so that job's remaining schedules are skipped while the other jobs still
                    // load.
                    try
                    {
                        // Disabled jobs are skipped unless the ShowDisabledJobs option is on.
                        if ((!Options.Instance.ShowDisabledJobs) && (!job.Enabled))
                            continue;
                        foreach (ISchedule sch in job.Schedules)
                        {
                            // Occurrences are generated only for the stored window at the current
                            // Scale, with the options for uniting appointments and showing all-day
                            // ones applied.
                            IList<IJMAppointment> lsSchApp = sch.GetAppointments(m_sw.m_start, m_sw.m_end, m_sw.m_Scale, Options.Instance.IsUniteAppointments, Options.Instance.IsShowAllDayApp);
                            foreach (IJMAppointment sapp in lsSchApp)
                            {
                                AppointmentWrapFuture app = new AppointmentWrapFuture(sapp, sch, res.ID);
                                m_sw.m_Apppointments.Add(app);
                            }
                        }
                    }
                    catch { }
                }
            }

            protected ResourceWrap GetOrAddResource(IServer server)
            {
                ResourceWrap wrapServer = m_sw.m_Resources[server.Name];
                if (wrapServer == null)
                {
                    // New IDs are one above the largest existing ID, e.g. IDs 1, 2 and 5 give 6,
                    // and an empty list gives 1.
                    int iNextID = GetMaxID() + 1;
                    wrapServer = new ResourceWrap(server, iNextID, Quest.JobManagement.UI.Resources.Resource.ServerConnected16x16);
                    m_sw.m_Resources.Add(wrapServer);
                }
                return wrapServer;
            }

            int GetMaxID()
            {
                int maxID = 0;
                foreach (ResourceWrap res in m_sw.m_Resources)
                {
                    if (res.ID >= maxID)
                        maxID = res.ID;
                }
                return maxID;
            }
        }

        class FillFutureAndHistory : FillFuture
        {
            FillHistory m_fh;

            public FillFutureAndHistory(SourceWrap sw)
                : base(sw)
            {
                m_fh = new FillHistory(sw);
            }

            public override void Fill(IServer server)
            {
                // сначала разберемся с будущим
                base.Fill(server);

                // а теперь разберем историю
                m_fh.Fill(server);
            }
        }

        /// <summary>
        /// Воссоздать Информацию об истории выполнения Job's для одного server'a
        /// </summary>
        class FillHistory : FillFuture
        {
            public FillHistory(SourceWrap sw) : base(sw) { }

            public override void Fill(IServer server)
            {
                //Получим информацию об инсторическом выполнении Job'ов для этого сервера
                IJobHistoryCol JobHistories = server.Histories;
                // The resource is created even when the server has no history, so the server still
                // appears as a row.
                ResourceWrap wrapServer = GetOrAddResource(server);
                if (JobHistories != null)
                {
                    foreach (IJobHistory hist in JobHistories)
                    {
                        IJobExecuteCol execList = hist.GetAppointments(Options.Instance.IsUniteAppointments, m_sw.m_Scale);
                        // The job is looked up by ID; AppointmentWrapHistory handles a null job by
                        // showing an empty description and an empty menu.
                        IJob job = server.Jobs.GetJob(hist.JobID);

                        foreach (IJobExecute app in execList)
                        {
                            AppointmentWrapHistory iwrapApp = new AppointmentWrapHistory(app, job, wrapServer.ID);
                            m_sw.m_Apppointments.Add(iwrapApp);
                        }
                    }
                }

            }


            bool IsSeries(int countApp)
            {
                return ((m_sw.m_end - m_sw.m_start).Ticks / m_sw.m_Scale.Ticks) < countApp;
            }
        }
        #endregion

        #region  Properties

        public Resources Resources
        {
            get { return m_Resources; }
        }

        public Appointments Apppointments
        {
            get { return m_Apppointments; }
        }

        public IServerCol Servers
        {
            get { return m_Servers; }
            set { m_Servers = value; }
        }

        public TimeSpan Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }
        #endregion

        #region ********   Fields   ********
        IServerCol m_Servers;
        Resources m_Resources = new Resources();
        Appointments m_Apppointments = new Appointments();
        /// <summary>
        /// Public so that the nested fill classes and outside callers can read the window set by
        /// the last fill call.
        /// </summary>
        public DateTime m_start = new DateTime();
        public DateTime m_end = new DateTime();
        /// <summary>
        /// The default scale is one hour, i.e. one day, one hour, zero minutes and zero seconds in
        /// the TimeSpan constructor order would be wrong; the arguments are days 0, hours 1,
        /// minutes 0, seconds 0.
        /// </summary>
        TimeSpan m_Scale = new TimeSpan(0, 1, 0, 0);
        #endregion
    }
}
