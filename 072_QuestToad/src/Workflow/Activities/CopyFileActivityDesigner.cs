/*
 * Designer for copy-file activities that shows the activity image and, on mouse enter, an info tip
 * saying whether the file is moved or copied, from which source and to which destination.
 */
using System;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class CopyFileActivityDesigner : BaseActivityDesigner
    {
        public CopyFileActivityDesigner()
        {
            ActivityImage = Properties.Resources.copy_file;
        }

        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            CopyFileActivity activity = this.Activity as CopyFileActivity;
            if (activity != null)
            {
                // Activate a tooltip.
                System.Text.StringBuilder toolTip = new System.Text.StringBuilder();
                toolTip.AppendFormat("{0} file:", activity.Move ? "Move" : "Copy");
                toolTip.AppendLine();
                toolTip.AppendFormat("{0}", string.IsNullOrEmpty(activity.SourceFileName) ? "..." : activity.SourceFileName);
                toolTip.AppendLine();
                toolTip.AppendLine("To:");

                // The destination shows "..." when no file name is set; otherwise the folder and
                // file name are joined into one path. The tip title falls back to "Copy File" when
                // there is no description.
                toolTip.AppendFormat("{0}", string.IsNullOrEmpty(activity.DestinationFileName) ? "..." : System.IO.Path.Combine(activity.DestinationFolder, activity.DestinationFileName) );
                ShowInfoTip(!String.IsNullOrEmpty(activity.Description) ? activity.Description : "Copy File", toolTip.ToString());
            }
        }
    }
}
