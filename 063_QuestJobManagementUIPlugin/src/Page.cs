/*
 * Tab page that implements IPage by making its page name and its visible caption the same value,
 * and that hands out its child control collection through the interface.
 */
using Quest.JobManagement.UI.TaskScheduler;
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace Quest.JobManagement.UI.Plugin
{
    public class Page : XtraTabPage,IPage
    {
        public Page(string text)
        {
            Name = text;
            this.Text = text;
        }
        #region IPage Members

        /// <summary>
        /// Hides the base Name and reads and writes Text instead, so the constructor's two
        /// assignments both set the caption.
        /// </summary>
        public new string Name
        {
            get
            {
                return base.Text;
            }
            set
            {
                Text = value;
            }
        }

        Control.ControlCollection IPage.Controls
        {
            get
            {
                return base.Controls;
            }
        }

        #endregion
    }
}
