/*
 * Designer for the data cleansing activity. It sets the activity's canvas image once, at
 * construction. When the mouse enters the shape, it shows an info tip built from the activity's
 * current settings.
 */
using System.ComponentModel;
using System.Text;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Drawing.Design;
using Quest.Toad.Workflow.Activities;
using System.Drawing.Drawing2D;
using Quest.Toad.Properties;
namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class DataCleansingActivityDesigner : BaseActivityDesigner
    {
        public DataCleansingActivityDesigner()
            : base()
        {
            ActivityImage = Resources.data_cleaning;
        }

        /// <summary>
        /// The tip title is the activity's Description, or a default text when that is empty. The
        /// body has two lines, and each shows the configured file name or "..." when the name is
        /// empty. Nothing is shown if the designed activity is of another type.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            DataCleansingActivity a = Activity as DataCleansingActivity;
            if (a != null)
            {
                var sb = new StringBuilder();
                sb.AppendFormat("Execute Data Cleansing {0}", string.IsNullOrEmpty(a.DataCleansingFileName) ? "..." : a.DataCleansingFileName);
                sb.AppendLine();
                sb.AppendFormat("Save result as {0}", string.IsNullOrEmpty(a.ResultFileName) ? "..." : a.ResultFileName);
                
				ShowInfoTip(!string.IsNullOrEmpty(a.Description) ? a.Description : "Execute Data Cleansing", sb.ToString());
			}
		}
    }
}
