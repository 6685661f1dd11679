namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
    /// <summary>
    /// A job that notifies the operator, with the job's notify levels for e-mail, pager and net send.
    /// </summary>
    public class JobNotifyType
    {
        public string JobName;
        public int NotifyLevelEmail;
        public int NotifyLevelPage;
        public int NotifyLevelNetSend;

        public JobNotifyType(string jobName, int notifyLevelEmail, int notifyLevelPage, int notifyLevelNetSend)
        {
            JobName = jobName;
            NotifyLevelEmail = notifyLevelEmail;
            NotifyLevelPage = notifyLevelPage;
            NotifyLevelNetSend = notifyLevelNetSend;
        }
    }
}
