/*
 * Copies a named job from one server to another through an inner UI.Job.JobCopy and turns the
 * outcome into a JobCopyResult. Option properties read and write the inner copier's state, and its
 * progress events are raised again with this class's own OperationProgressArgs. After a copy, any
 * notification operator missing on the target produces a Warnings result naming it; otherwise the
 * result is Success. Exceptions become a Failure result instead of propagating. Script keeps the
 * generated script.
 */
using System;
using System.Collections.Generic;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    public class JobCopy
    {

        #region Private props
        /// <summary>
        /// Created once in the constructor and reused by every Copy call, so options set on it
        /// persist between copies.
        /// </summary>
        UI.Job.JobCopy jc;

        /// <summary>
        /// Raises Progress only when there is at least one subscriber.
        /// </summary>
        private void OnProgress(OperationProgressArgs a)
        {
            if (Progress != null)
            {
                Progress(a);
            }
        }

        /// <summary>
        /// Rewraps the inner progress value unchanged into the outer argument type.
        /// </summary>
        private void jc_Progress(UI.Job.OperationProgressArgs e)
        {
            OnProgress(new OperationProgressArgs(e.Progress));
        }

        #endregion

        private string m_scr = String.Empty;
        #region Ctor
        /// <summary>
        /// Subscribes to the inner copier's progress once, for the lifetime of this object.
        /// </summary>
        public JobCopy()
        {
            jc = new DBAdmin.MsSql.SqlNsJM.UI.Job.JobCopy();
            this.jc.Progress += new Quest.DBAdmin.MsSql.SqlNsJM.UI.Job.OperationProgress(jc_Progress);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Copies job from source server to target server
        /// </summary>
        /// <param name="Source">SQLNSConnection object of source server</param>
        /// <param name="Target">SQLNSConnection object of target server</param>
        /// <param name="JobName">Name of the job which will be copied</param>
        /// <returns>JobCopyResult</returns>
        public JobCopyResult Copy(SQLNSConnection Source, SQLNSConnection Target, string JobName)
        {
            // Passes null for all three operator names.
            return Copy(Source, Target, JobName, null, null, null);
        }

        /// <summary>
        /// Copies job from source server to target server
        /// </summary>
        /// <param name="Source">SQLNSConnection object of source server</param>
        /// <param name="Target">SQLNSConnection object of target server</param>
        /// <param name="JobName">Name of the job which will be copied</param>
        /// <param name="operatorMail">Email Operator ot this job</param>
        /// <param name="operatorPager">Page Operator ot this job</param>
        /// <param name="operatorNetsend">NetSend Operator ot this job</param>
        public JobCopyResult Copy(SQLNSConnection Source, SQLNSConnection Target, string JobName, string operatorMail, string operatorPager, string operatorNetsend)
        {
            // Any exception from the inner copy is caught below and reported as a Failure result,
            // not rethrown.
            try
            {

                // Works on the raw SqlConnection of each wrapper.
                jc.Copy(Source.SqlConnection, Target.SqlConnection, JobName, operatorMail, operatorPager, operatorNetsend);
                // The script is kept whether the copy ends with warnings or success.
                m_scr = jc.Script;
                // One missing operator among mail, net send and pager is enough to turn the result
                // into Warnings.
                if (!jc.MailExists || !jc.NetSendExists || !jc.PageExists)
                {
                    // Builds a comma-separated list of the missing names, adding a separator only
                    // once op is non-empty. Example: mail "A" and pager "C" missing with net send
                    // present gives "A", then "A, C". With mail present, op starts empty and no
                    // leading comma appears.
                    string op = jc.MailExists ? String.Empty : jc.OperatorForMail;
                    if (!jc.NetSendExists)
                    {
                        if (op != String.Empty)
                            op += ", ";
                        op += jc.OperatorForNetsend;
                    }
                    if (!jc.PageExists)
                    {
                        if (op != String.Empty)
                            op += ", ";
                        op += jc.OperatorForPager;
                    }
                    // The joined names are formatted into the JobCopyWarning resource text.
                    JobCopyResult res = new JobCopyResult(CopyResult.Warnings, String.Format(StringResources.JobCopyWarning, op));
                    // Entries are added in the order mail, net send, pager, so the list holds at
                    // most three.
                    if (!jc.MailExists)
                    {
                        res.MissedOperatorInfo.Add(new OperatorInfo(jc.OperatorForMail, NotificationType.Mail));
                    }
                    if (!jc.NetSendExists)
                    {
                        res.MissedOperatorInfo.Add(new OperatorInfo(jc.OperatorForNetsend, NotificationType.NetSend));
                    }
                    if (!jc.PageExists)
                    {
                        res.MissedOperatorInfo.Add(new OperatorInfo(jc.OperatorForPager, NotificationType.Pager));
                    }

                    return res;
                }
                else
                {
                    return new JobCopyResult(CopyResult.Success, StringResources.JobCopySuccess);
                }
            }
            catch (Exception ex)
            {
                // Takes the inner script only when it is non-empty; otherwise Script keeps
                // whatever it held before this call.
                if (jc.Script != string.Empty)
                    m_scr = jc.Script;
                // The exception message becomes ErrorText.
                return new JobCopyResult(CopyResult.Failure, ex.Message);
            }
        }

        /// <summary>
        /// Settable, so a caller can replace or clear the script kept from the last copy.
        /// </summary>
        public string Script
        {
            get
            {
                return m_scr;
            }
            set
            {
                m_scr = value;
            }
        }
        #endregion


        #region public properties

        /// <summary>
        /// Pass-through to the inner copier; the value lives there and persists across Copy calls.
        /// </summary>
        public bool CopyNotification
        {
            set
            {
                jc.CopyNotification = value;
            }
            get
            {
                return jc.CopyNotification;
            }
        }

        /// <summary>
        /// Pass-through to the inner copier, like the other option properties.
        /// </summary>
        public bool SetCurrentUserAsJobOwner
        {
            get { return jc.SetCurrentUserAsJobOwner; }
            set { jc.SetCurrentUserAsJobOwner = value; }
        }

        public bool CopySchedules
        {
            set
            {
                jc.CopySchedules = value;
            }
            get
            {
                return jc.CopySchedules;
            }
        }

        private string mailOperator;
        public string OperatorForMail
        {
            get
            {
                return mailOperator;
            }
            set
            {
                mailOperator = value;
            }
        }

        private string pageOperator;


        public string OperatorForPager
        {
            get
            {
                return pageOperator;
            }
            set
            {
                pageOperator = value;
            }
        }

        private string netOperator;

        public string OperatorForNetSend
        {
            get
            {
                return netOperator;
            }
            set
            {
                netOperator = value;
            }
        }
        #endregion

        #region Events
        public delegate void OperationProgress(OperationProgressArgs e);

        public event OperationProgress Progress;

        /// <summary>
        /// Immutable progress argument; the value is fixed at construction.
        /// </summary>
        public class OperationProgressArgs : EventArgs
        {
            public int Progress
            {
                get
                {
                    return m_prog;
                }
            }
            int m_prog;

            public OperationProgressArgs(int ProgressValue)
            {
                m_prog = ProgressValue;
            }
        }

        #endregion

    }
    #region JobCopyResult
    /// <summary>
    /// Outcome of a copy. The constructor is internal, so only this assembly creates results.
    /// ErrorText holds the message for every outcome, including the success text.
    /// </summary>
    public class JobCopyResult
    {
        CopyResult result;
        string error;


        public CopyResult Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Starts empty; only Warnings results get entries, one per missing operator.
        /// </summary>
        List<OperatorInfo> operatorInfo = new List<OperatorInfo>(3);
        public List<OperatorInfo> MissedOperatorInfo
        {
            get
            {
                return operatorInfo;
            }
        }

        public string ErrorText
        {
            get
            {
                return error;
            }
        }

        internal JobCopyResult(CopyResult result, string errorText)
        {
            this.result = result;
            this.error = errorText;
        }
    }
    #endregion

    /// <summary>
    /// Pairs a missing operator's name with the notification type it was meant for; a default
    /// instance has a null name.
    /// </summary>
    public struct OperatorInfo
    {
        string name;
        NotificationType tp;

        public string Name
        {
            get { return name; }
        }

        public NotificationType NotificationType
        {
            get { return tp; }
        }

        internal OperatorInfo(string name, NotificationType notificationType)
        {
            this.name = name;
            this.tp = notificationType;
        }
    }
}
