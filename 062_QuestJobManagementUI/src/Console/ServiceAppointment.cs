/*
 * Holds a scheduler appointment together with its server list and the jobs and job histories tied
 * to it; ServiceAppCol is just a list of these.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DevExpress.XtraScheduler;
using Quest.JobManagement.Factory;

namespace Quest.JobManagement.UI.Console
{
    public class ServiceAppCol : List<ServiceAppointment>
    {
        public ServiceAppCol()
        {
        }
    }

    public class ServiceAppointment
    {
        protected Appointment m_app;
        protected ArrayList m_alServerList = new ArrayList();
        /// <summary>
        /// Each instance gets its own job and history collections from the factory when it is
        /// created.
        /// </summary>
        protected IJobCol m_Jobs = JMFactory.Factory.JobColCreate(); 
        protected IJobHistoryCol m_Histories = JMFactory.Factory.JobHistoryColCreate();

        public Appointment App
        {
            get { return m_app; }
            set { m_app = value; }
        }


        public ArrayList ServerList
        {
            get { return m_alServerList; }
        }

        public IJobCol Jobs
        {
            get { return m_Jobs; }
        }
        public IJobHistoryCol Histories
        {
            get { return m_Histories; }
        }

    }

}
