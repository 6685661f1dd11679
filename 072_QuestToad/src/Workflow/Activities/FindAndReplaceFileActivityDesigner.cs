/*
 * Designer for the find-and-replace activity that sets its icon and, when the mouse enters, builds
 * a tooltip summarizing each file description of the activity. The tooltip title is the activity's
 * own Description, or "Find and Replace" when that is empty.
 */
using System.Text;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Quest.Toad.Properties;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Activity designer for the Find and Replace Activity
    /// </summary>
    public sealed class FindAndReplaceFileActivityDesigner : BaseActivityDesigner
    {
        /// <summary>
        /// Designer constructor
        /// </summary>
        public FindAndReplaceFileActivityDesigner()
        {
            this.ActivityImage = Resources.find_and_replace;
        }

        /// <summary>
        /// Show balloon tip balloon on mouse enter
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Designers attached to other activity types show no tooltip.
            FindAndReplaceFileActivity activity = this.Activity as FindAndReplaceFileActivity;
            if (activity != null)
            {
                StringBuilder sb = new StringBuilder();
                // Each description adds one phrase ending in a space, with no other separator; for
                // example Move false, source a.txt, folder C:\out and file name b.txt gives "Copy
                // file a.txt to C:\out\b.txt ".
                foreach (var description in activity.Descriptions)
                {
                    sb.AppendFormat("{0} file ", description.Move ? "Move" : "Copy");
                    if (!string.IsNullOrEmpty(description.SourceFileName))
                    {
                        sb.AppendFormat("{0} ", description.SourceFileName);
                    }
                    else
                    {
                        sb.Append("... ");
                    }
                    sb.Append("to ");
                    if (!string.IsNullOrEmpty(description.DestinationFileName) && !string.IsNullOrEmpty(description.DestinationFolder))
                    {
                        sb.AppendFormat("{0} ", Path.Combine(description.DestinationFolder, description.DestinationFileName));
                    }
                    else if (!string.IsNullOrEmpty(description.DestinationFileName) && string.IsNullOrEmpty(description.DestinationFolder))
                    {
                        // A file name with no folder is shown relative to the current script path.
                        sb.AppendFormat("{0} ", Path.Combine(ToadFile.CurrentScriptPath, description.DestinationFileName));
                    }
                    else
                    {
                        // Without a destination file name the target shows as "...", even when a
                        // folder is set.
                        sb.Append("... ");
                    }
                }
                this.ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Find and Replace", sb.ToString());
            }
        }
    }
}
