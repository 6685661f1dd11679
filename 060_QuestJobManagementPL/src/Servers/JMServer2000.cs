/*
 * Provides job-server behaviour for servers whose version is below SQLVer.Yukon, using the
 * maintenance-plan tables in msdb. Instance picks this class when the connection reports a lower
 * version and otherwise defers to JMServer.Instance. MaintainPlanException runs the query built by
 * GetMaintainPlanSQLCmd for a job. When a plan owns the job, it raises MaintaintPlanExc with
 * ErrorJobInMaintPlan and a message naming the job and the plan.
 */
using System;
using System.Data;

namespace Quest.JobManagement.PL.Servers
{
    /// <summary>
    /// Ниже все что для 2000
    /// </summary>
    public class JMServer2000 : JMServer
    {
        protected JMServer2000(Connection cn) : base(cn)
        {

        }
        public  static JMServer Instance(Connection cn)
        {
            Logger.Instance.Write("Start method JMServer2000.JMServer Instance(Connection cn)", MiscUtils.IsNull(cn));
            // Versions are compared as the integer values of SQLVer.
            if ((int)cn.GetSQLVer() < (int)SQLVer.Yukon)
            {
                return new JMServer2000(cn);
            }
            return JMServer.Instance(cn);
        }

        protected override string GetMaintPlanSQLCmd()
        {
            Logger.Instance.Write("Start method JMServer2000.GetMaintPlanSQLCmd()");
            // GROUP BY returns each job id once, even when several plans reference it.
            return "select job_id from msdb.dbo.sysdbmaintplan_jobs GROUP BY job_id";
        }

        protected override void MaintainPlanException(IJob job)
        {
            Logger.Instance.Write("Start method JMServer2000.MaintainPlanException(IJob job)", MiscUtils.IsNull(job));

            string strSQL = GetMaintainPlanSQLCmd(job.ID);
            DataTable dt = m_cn.ExecuteTableQuery(strSQL);
            // Only the first matching row is used: plan_id becomes the exception's error text and
            // plan_name goes into the message.
            if (dt.Rows.Count > 0)
            {
                string sError = dt.Rows[0]["plan_id"].ToString();
                string sPlanName = (string)dt.Rows[0]["plan_name"];

                string sMPError = string.Format(
                    Quest.JobManagement.PL.Resources.Resource.errDelJob2,
                    job.Name, sPlanName);
                throw new MaintaintPlanExc(new JobEventArgs(job), sError, JMResult.ErrorJobInMaintPlan, sMPError);
            }

            Logger.Instance.Write("End method JMServer2000.MaintainPlanException(IJob job)");

        }

        protected override string GetMaintainPlanSQLCmd(string id)
        {
            Logger.Instance.Write("Start method JMServer2000.GetMaintainPlanSQLCmd(string id)", id);

            // The id is uppercased and its quotes doubled before it is placed inside the quoted
            // literal.
            return string.Format("select mpl.plan_id, mpl.plan_name from msdb.dbo.sysdbmaintplans as mpl " +
                "inner join msdb.dbo.sysdbmaintplan_jobs as job on mpl.plan_id = job.plan_id " +
                "where job.job_id = '{0}'", MiscUtils.DoubleQuota(id.ToUpper()));
        }

    

    }

}
