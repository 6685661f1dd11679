/*
 * Wraps a JobCopyPL: Copy passes the connections, job name and operator names straight to it, and
 * its progress events are re-raised as Progress with the current position. The option properties
 * read and write the JobCopyPL's own settings, and the other properties read its script, operator
 * names and flags. One instance therefore keeps its settings across copies.
 */
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Job
{
    /// <summary>
    /// Copies a job between servers through JobCopyPL and reports its progress.
    /// </summary>
    public class JobCopy
    {
        private JobCopyPL m_pl = new JobCopyPL();

        public event OperationProgress Progress;

        public JobCopy()
        {
            // Subscribed once for the object's whole life, so progress from every copy reaches
            // Progress.
            m_pl.Progress += new ProgBarHandler(pl_Progress);
        }

        private void pl_Progress(ProgBarEventArgs e)
        {
            // Raised only when something is subscribed; with no subscriber, the progress step is
            // dropped.
            if (Progress != null)
                Progress(new OperationProgressArgs(e.CurPos));
        }

        public void Copy(SqlConnection source, SqlConnection target, string jobName, string operatorMail, string operatorPager, string operatorNetsend)
        {
            m_pl.Copy(source, target, jobName, operatorMail, operatorPager, operatorNetsend);
        }

        public string Script { get { return m_pl.Script; } }
        public bool MailExists { get { return m_pl.MailExists; } }
        public bool PageExists { get { return m_pl.PageExists; } }
        public bool NetSendExists { get { return m_pl.NetSendExists; } }
        public string OperatorForMail { get { return m_pl.OperatorForMail; } }
        public string OperatorForPager { get { return m_pl.OperatorForPager; } }
        public string OperatorForNetsend { get { return m_pl.OperatorForNetsend; } }
        public bool CopyNotification { get { return m_pl.CopyNotification; } set { m_pl.CopyNotification = value; } }
        public bool CopySchedules { get { return m_pl.CopySchedules; } set { m_pl.CopySchedules = value; } }
        public bool SetCurrentUserAsJobOwner { get { return m_pl.SetCurrentUserAsJobOwner; } set { m_pl.SetCurrentUserAsJobOwner = value; } }
    }
}
