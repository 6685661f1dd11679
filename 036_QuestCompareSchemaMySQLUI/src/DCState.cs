/*
 * Holds five independent boolean flags as plain get/set properties. Nothing here reacts when a
 * flag changes, because setters only store the value, so any ordering or coordination between the
 * flags is up to the callers that read and write them.
 */
namespace Quest.Compare.Schema.MySQL.UI
{
    public class DCState
    {
        #region Fields
        /// <summary>
        /// The constructor sets nothing, so every flag on a new instance reads false until a caller
        /// assigns it.
        /// </summary>
        private bool m_ConnectedToServers;
        private bool m_DBObjectsTreeBuilt;
        private bool m_IsCheckedAll;
        private bool m_WizardCompleted;
        private bool m_Processing;

        #endregion Fields

        #region Constructors and Destructors

        public DCState()
        {
        }

        #endregion Constructors and Destructors

        #region Properties

        public bool ConnectedToServers
        {
            get { return m_ConnectedToServers; }
            set
            {
                // The comparison skips writing a value that is already stored. No event or other
                // effect follows in either branch, and the other four setters follow the same
                // pattern.
                if (m_ConnectedToServers != value)
                {
                    m_ConnectedToServers = value;
                }
            }
        }

        public bool DBObjectsTreeBuilt
        {
            get { return m_DBObjectsTreeBuilt; }
            set
            {
                if (m_DBObjectsTreeBuilt != value)
                {
                    m_DBObjectsTreeBuilt = value;
                }
            }
        }

        public bool IsCheckedAll
        {
            get { return m_IsCheckedAll; }
            set
            {
                if (m_IsCheckedAll != value)
                {
                    m_IsCheckedAll = value;
                }
            }
        }

        public bool WizardCompleted
        {
            get { return m_WizardCompleted; }
            set
            {
                if (m_WizardCompleted != value)
                {
                    m_WizardCompleted = value;
                }
            }
        }

        public bool Processing
        {
            get { return m_Processing; }
            set
            {
                if (m_Processing != value)
                {
                    m_Processing = value;
                }
            }
        }

        #endregion Properties
    }
}
