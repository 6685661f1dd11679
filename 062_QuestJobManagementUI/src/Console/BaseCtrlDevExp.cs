using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Base of the console panels: takes the look and feel of its host and opens its own help
    /// topic on F1.
    /// </summary>
    public class BaseCtrlDevExp : DevExpress.XtraEditors.XtraUserControl
    {
        public BaseCtrlDevExp()
        {
            this.HelpRequested += new HelpEventHandler(OnHelpRequested);
        }

        /// <summary>
        /// Copies a look and feel onto a control's own one.
        /// </summary>
        public static void SetStyle(UserLookAndFeel target, UserLookAndFeel value)
        {
            if (target != null && value != null)
                target.Assign(value);
        }

        public virtual UserLookAndFeel Style
        {
            set { SetStyle(this.LookAndFeel, value); }
        }

        /// <summary>
        /// Derived panels override this to open their own topic.
        /// </summary>
        protected virtual HelpTopics GetHelpTopic()
        {
            return HelpTopics.Manage_Jobs_Tasks;
        }

        protected virtual void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!string.IsNullOrEmpty(HelpFile.Path))
            {
                HelpFile.Instance.ShowHelp(this.GetHelpTopic());
                hlpevent.Handled = true;
            }
        }
    }
}
