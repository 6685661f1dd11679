/*
 * Tracks, for one named recipient, which alert channels (email, pager, net send) are selected now
 * and which were selected at the start. This lets changes be detected and the selection be turned
 * into notification flags. The constructors and the Initial* setters write both the current and
 * the baseline value. The Email, Pager and NetAddress setters change only the current one, which
 * the Is*Changed methods compare with the baseline. ConvertNotifyType maps between NOTIFY_TYPE and
 * OperatorNotifyType one channel at a time.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    #region SendAlertTo
    public class SendAlertTo
    {
        #region Private Members
        private string m_name;
        private bool m_email;
        private bool m_pager;
        private bool m_net;
        /// <summary>
        /// Baselines for the change checks; only the constructors and the Initial* setters write
        /// them.
        /// </summary>
        private bool initial_email;
        private bool initial_pager;
        private bool initial_net;

        private bool m_somebodyemail;
        private bool m_somebodypager;
        private bool m_somebodynet;
        #endregion
        #region Public Properties
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public bool Email
        {
            get { return m_email; }
            set { m_email = value; }
        }
        public bool Pager
        {
            get { return m_pager; }
            set { m_pager = value; }
        }
        public bool NetAddress
        {
            get { return m_net; }
            set { m_net = value; }
        }

        public bool UseEmail
        {
            get { return m_somebodyemail; }
            set { m_somebodyemail = value; }
        }

        public bool UsePager
        {
            get { return m_somebodypager; }
            set { m_somebodypager = value; }
        }

        public bool UseNet
        {
            get { return m_somebodynet; }
            set { m_somebodynet = value; }
        }

        /// <summary>
        /// Setting a baseline also resets the current value to it, so the channel reads as
        /// unchanged until Email is set afterwards; set Initial* first, then Email.
        /// </summary>
        public bool InitialEmail
        {
            get { return initial_email; }
            set 
            { 
                initial_email = value; 
                m_email = value;
            }
        }
        public bool InitialNet
        {
            get { return initial_net; }
            set 
            { 
                initial_net = value;
                m_net = value;
            }
        }
        public bool InitialPager
        {
            get { return initial_pager; }
            set 
            {
                initial_pager = value;
                m_pager = value;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// True when the current choice differs from the baseline, for example a baseline of false
        /// with Email later set to true.
        /// </summary>
        public bool IsEMailChanged()
        {
            if (m_email == initial_email) return false;
            else return true;
        }
        public bool IsPagerChanged()
        {
            if (m_pager == initial_pager) return false;
            else return true;
        }
        public bool IsNetChanged()
        {
            if (m_net == initial_net) return false;
            else return true;
        }
        /// <summary>
        /// False only when all three channels match their baselines; one differing channel is
        /// enough to return true.
        /// </summary>
        public bool IsSmthChanged()
        {
            if (m_email == initial_email && m_pager == initial_pager && m_net == initial_net) return false;
            else return true;
        }
        /// <summary>
        /// Looks at the baselines, while IsSmthExist looks at the current choices; false here and
        /// true there means the recipient went from no channel to at least one.
        /// </summary>
        public bool IsExisted()
        {
            return initial_email || initial_pager || initial_net;
        }
        public bool IsSmthExist()
        {
            return m_email || m_pager || m_net;
        }
        /// <summary>
        /// Built from the current choices: Email and NetAddress set give Email|NetSend, and none
        /// set gives None.
        /// </summary>
        public NOTIFY_TYPE GetAlertType()
        {
            NOTIFY_TYPE res = NOTIFY_TYPE.None;
            if (Email) res |= NOTIFY_TYPE.Email;
            if (Pager) res |= NOTIFY_TYPE.Pager;
            if (NetAddress) res |= NOTIFY_TYPE.NetSend;
            return res;
        }
        #endregion
        #region Constructors
        public SendAlertTo(string Name, bool SendToEMail, bool SendToPager, bool SendToNetAddress)
        {
            m_name = Name;
            m_email = SendToEMail;
            initial_email = m_email;
            m_pager = SendToPager;
            initial_pager = m_pager;
            m_net = SendToNetAddress;
            initial_net = m_net;
        }
        /// <summary>
        /// Every channel starts off, with its baseline equal, so nothing counts as changed.
        /// </summary>
        public SendAlertTo(string Name)
        {
            m_name = Name;
            m_email = false;
            initial_email = m_email;
            m_pager = false;
            initial_pager = m_pager;
            m_net = false;
            initial_net = m_net;
        }
        #endregion
    }
    #endregion
    #region ConvertNotifyType
    /// <summary>
    /// Each method tests the email, pager and net-send bits one by one and ignores any other bits
    /// of its input.
    /// </summary>
    public class ConvertNotifyType
    {
        public static OperatorNotifyType SQLDMONotifyTypeToOperatorWasNotified(NOTIFY_TYPE NotifyType)
        {
            // Starts from Never and ORs in each channel it finds, so an input with none of the
            // three bits returns Never.
            OperatorNotifyType Res = OperatorNotifyType.Never;
            if ((NotifyType & NOTIFY_TYPE.Email) == NOTIFY_TYPE.Email)
            {
                Res |= OperatorNotifyType.ByEmail;
            }
            if ((NotifyType & NOTIFY_TYPE.Pager) == NOTIFY_TYPE.Pager)
            {
                Res |= OperatorNotifyType.ByPager;
            }
            if ((NotifyType & NOTIFY_TYPE.NetSend) == NOTIFY_TYPE.NetSend)
            {
                Res |= OperatorNotifyType.ByNet;
            }
            return Res;
        }

        public static NOTIFY_TYPE OperatorWasNotifiedToSQLDMONotifyType(OperatorNotifyType NotifyType)
        {
            NOTIFY_TYPE Res = NOTIFY_TYPE.None;
            if ((NotifyType & OperatorNotifyType.ByEmail) == OperatorNotifyType.ByEmail)
            {
                Res |= NOTIFY_TYPE.Email;
            }
            if ((NotifyType & OperatorNotifyType.ByPager) == OperatorNotifyType.ByPager)
            {
                Res |= NOTIFY_TYPE.Pager;
            }
            if ((NotifyType & OperatorNotifyType.ByNet) == OperatorNotifyType.ByNet)
            {
                Res |= NOTIFY_TYPE.NetSend;
            }
            return Res;
       }
    }
    #endregion
}
