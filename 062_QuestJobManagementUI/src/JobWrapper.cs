/*
 * Chooses a job's icon. Maintenance-plan jobs get the icon of the type registered under
 * MaintainPlan.SQL_MaintainPlan. Other jobs get the icon of the first ByNameJobs type whose filter
 * occurs in the job name, and anything unmatched keeps the base icon.
 */
using System;
using System.Drawing;

namespace Quest.JobManagement.UI
{
    public class JobWrapper : JobWrapperBase
    {
        ITypeJobs<ITypeJob> m_typeJobs;

        public JobWrapper(IJob ijJob, ITypeJobs<ITypeJob> typeJobs) : base(ijJob)
        {
            m_typeJobs = typeJobs;
        }

        protected override Image GetImage()
        {
            Image img = base.GetImage();

            if (m_Job.IsMaintainPlan)
            {
                ITypeJob mpTypeJob = m_typeJobs[MaintainPlan.SQL_MaintainPlan];
                if (mpTypeJob != null)
                    img = mpTypeJob.Icon;
            }
            else
                foreach (ITypeJob tj in m_typeJobs)
                    if (m_Job.Name.IndexOf(tj.Filter) != -1 && tj.FilterType == TypeFilter.ByNameJobs)
                    {
                        img = tj.Icon;
                        break;
                    }

            return img;
        }
    }
}
