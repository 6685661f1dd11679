/*
 * Defines a wizard page built on WizardBaseDC and the shared Parameters object. Besides its
 * designed controls, it carries a message and a file name as plain string properties. These
 * properties only store values, because nothing in this class copies them into the page's label or
 * read-only text box.
 */
using System.Windows.Forms;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.MySQL.UI.WizardPages;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    public partial class SnapBrowsePage : WizardBaseDC
    {
        /// <summary>
        /// Both fields start null until a caller assigns them.
        /// </summary>
        private string m_Message, m_FileName;

        #region Constructors and Destructor

        /// <summary>
        /// SnapBrowsePage - constructor
        /// </summary>
        public SnapBrowsePage(Parameters link): base(link)
        {
            InitializeComponent();
        }

        #endregion // Constructors and Destructor

        /// <summary>
        /// Info
        /// </summary>
        public string Message
        {
            get { return m_Message; }
            set
            {
                if (m_Message != value)
                {
                    m_Message = value;
                }
            }
        }
        
        public string FileName
        {
            get { return m_FileName; }
            set
            {
                if (m_FileName != value)
                {
                    m_FileName = value;
                }
            }
        }

        public override bool IsValid()
        {
            // The page adds no checks of its own, so it is valid exactly when the base page says
            // so.
            bool fResult = base.IsValid();
            return fResult;
        }
    }
}
