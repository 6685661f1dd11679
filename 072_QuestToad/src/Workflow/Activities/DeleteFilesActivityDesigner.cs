/*
 * Shows a hover tip for a delete-files activity in the workflow designer and sets the designer's
 * image in the constructor. The tip lists each file name under a heading, or an ellipsis when the
 * list is empty. Its title is the activity's description, or "Delete Files" when that is null or
 * empty.
 */
using System.Text;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;

using Quest.Toad.Properties;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class DeleteFilesActivityDesigner : BaseActivityDesigner
    {

        public DeleteFilesActivityDesigner()
        {
            this.ActivityImage = Resources.delete_file;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // If the designer is attached to any other activity type, the cast gives null and no
            // tip is shown.
            DeleteFilesActivity deletefilesActivity = this.Activity as DeleteFilesActivity;

            if (deletefilesActivity != null)
            {
                StringBuilder sb = new StringBuilder();
                if (deletefilesActivity.Files.Count > 0)
                {
                    sb.AppendLine("Delete files:");

                    foreach (FileDescription file in deletefilesActivity.Files)
                    {
                        sb.AppendLine(file.FileName);
                    }
                }
                else
                {
                    sb.AppendLine("...");
                }

                ShowInfoTip(!string.IsNullOrEmpty(deletefilesActivity.Description) ? deletefilesActivity.Description : "Delete Files", sb.ToString());
            }
        }
    }
}
