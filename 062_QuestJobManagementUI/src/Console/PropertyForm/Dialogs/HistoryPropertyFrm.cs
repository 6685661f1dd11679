/*
 * Shows one step history entry in a property grid, with an optional message box, and lets the user
 * move to neighbouring entries. The form keeps no list of entries itself. The owner subscribes to
 * BtnUp and BtnDown to hand back the previous or next wrapper, and to BtnUpEnb and BtnDownEnb to
 * say whether each move is possible. Loading the form or moving runs FillEvent, which rebinds the
 * grid, refreshes the message and then asks the enablement handlers again, so the arrow buttons
 * follow the entry now shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Windows.UI.Shared;
using Quest.JobManagement.UI.Console.PropertyForm;
using Quest.JobManagement.UI.Console.PropertyForm.Wrappers;

namespace Quest.JobManagement.UI.Console.PropertyForm.Dialogs
{
    /// <summary>
    /// Property dialog for a step history entry.
    /// </summary>
    public partial class HistoryPropertyFrm : DevExpress.XtraEditors.XtraForm
    {
        #region Event Delegate

        /// <summary>
        /// The handler returns the wrapper to show after a down move; when nothing is subscribed,
        /// the form receives null instead.
        /// </summary>
        public delegate PGStepHistoryWrapper BtnDown_();
        public event BtnDown_ BtnDown;

        public delegate PGStepHistoryWrapper BtnUp_();
        public event BtnUp_ BtnUp;

        /// <summary>
        /// Handlers answer whether a down move is currently possible; when nothing is subscribed,
        /// the down button ends up disabled.
        /// </summary>
        public delegate bool IsBtnDownEnb();
        public event IsBtnDownEnb BtnDownEnb;

        public delegate bool IsBtnUpEnb();
        public event IsBtnUpEnb BtnUpEnb;

        #endregion

        #region Global variable

        private PGStepHistoryWrapper m_wrapper = null;
        /// <summary>
        /// An empty value means there is no message column, which turns off both the message text
        /// and its part in the copied text.
        /// </summary>
        private string m_messageColumn = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the arguments; the grid is filled later, when the form's Load handler calls
        /// FillEvent.
        /// </summary>
        public HistoryPropertyFrm(string messageColumn, PGStepHistoryWrapper wrapper)
            : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_messageColumn = messageColumn;
            m_wrapper = wrapper;
        }

        #region Events function

        private void HistoryPropertyFrm_Load(object sender, EventArgs e)
        {
            FillEvent();
        }

        #endregion

        #endregion

        #region For Designer only

        /// <summary>
        /// Leaves the wrapper null and the message column empty.
        /// </summary>
        public HistoryPropertyFrm()
            : base()
        {
            InitializeComponent();
        }

        #endregion

        #region Implement Event function

        protected PGStepHistoryWrapper OnBtnDown()
        {
            if (BtnDown != null)
            {
                return (BtnDown());
            }

            return null;
        }

        protected PGStepHistoryWrapper OnBtnUp()
        {
            if (BtnUp != null)
            {
                return (BtnUp());
            }

            return null;
        }

        protected bool OnBtnDownEnb()
        {
            // The null test runs first, so an event with no subscribers reads as false instead of
            // throwing.
            return (BtnDownEnb != null && BtnDownEnb());
        }

        protected bool OnBtnUpEnb()
        {
            return (BtnUpEnb != null && BtnUpEnb());
        }


        #endregion

        #region Private Function

        private void FillEvent()
        {
            m_propertyGrid.SelectedObject = m_wrapper;

            // The message text is read from the wrapper's Notified method only when a message
            // column was given; otherwise the box keeps its previous text.
            if (m_messageColumn != "")
            {
                this.txtMessage.Text = m_wrapper.Notified();
            }
            
            // Asked after rebinding, so each answer refers to the entry now shown.
            tbtnUp.Enabled = OnBtnUpEnb();
            tbtnDown.Enabled = OnBtnDownEnb();
        } 

        #endregion

        #region Public Function / Property

        /// <summary>
        /// Look and feel applied to the OK button.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set
            {
                BaseCtrlDevExp.SetStyle(this.btnOK.LookAndFeel, value);
            }
        } 

        #endregion

        #region Double tool button Click

        private void tbtnDown_Click(object sender, EventArgs e)
        {
            // The returned wrapper replaces the current one before refilling, so later copies and
            // moves act on it.
            m_wrapper = OnBtnDown();
            FillEvent();
        }

        private void tbtnUp_Click(object sender, EventArgs e)
        {
            m_wrapper = OnBtnUp();
            FillEvent();
        }

        private void tbtnCategorized_Click(object sender, EventArgs e)
        {
            // Keeps the two sort buttons mutually exclusive, matching the grid's single sort mode.
            tbtnCategorized.Checked = true;
            tbtnAlphabetical.Checked = false;
            m_propertyGrid.PropertySort = PropertySort.Categorized;
        }

        private void tbtnAlphabetical_Click(object sender, EventArgs e)
        {
            tbtnAlphabetical.Checked = true;
            tbtnCategorized.Checked = false;
            m_propertyGrid.PropertySort = PropertySort.Alphabetical;

        }

        private void tbtnCopy_Click(object sender, EventArgs e)
        {
            // The copied text is the selected object's ToString, followed by the message label, a
            // CRLF and the message when a message column is set; the clipboard is cleared before
            // it is written.
            string text = m_propertyGrid.SelectedObject.ToString();
            if (m_messageColumn != "")
            {
                text += lblMessage.Text + "\r\n" + this.txtMessage.Text;
            }
            
            Clipboard.Clear();
            Clipboard.SetText(text);
        }

        #endregion

        #region Form control

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        } 

        #endregion

        #region key down

        private void HistoryPropertyFrm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the form the same way the OK button does.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        } 

        #endregion
    }
}
