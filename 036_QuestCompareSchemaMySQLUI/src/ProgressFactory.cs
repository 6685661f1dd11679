using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.UI.Progress;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// The progress windows of a comparison: the one shown in the status area, the dialog, and
    /// which of them reports the running command.
    /// </summary>
    public class ProgressFactory
    {
        private IProgressCallbackEx m_Progress;
        private FormProgressEx m_ProgressInStatus;
        private FormProgressEx m_ProgressInDialog;

        public IProgressCallbackEx Progress
        {
            get { return m_Progress; }
            set { m_Progress = value; }
        }

        public FormProgressEx ProgressInStatus
        {
            get
            {
                if (m_ProgressInStatus == null)
                    m_ProgressInStatus = new FormProgressEx();
                return m_ProgressInStatus;
            }
        }

        public FormProgressEx ProgressInDialog
        {
            get
            {
                if (m_ProgressInDialog == null)
                    m_ProgressInDialog = new FormProgressEx();
                return m_ProgressInDialog;
            }
        }

        /// <summary>
        /// Unlock shows work of unknown length; Progress shows steps of a known range.
        /// </summary>
        public void Prepare(ProgressTypes type)
        {
            if (m_Progress != null)
                m_Progress.Determine(type == ProgressTypes.Progress);
        }

        public void Reset(ProgressTypes type)
        {
            if (m_Progress != null && type == ProgressTypes.Progress)
                m_Progress.StepTo(0);
        }
    }
}
