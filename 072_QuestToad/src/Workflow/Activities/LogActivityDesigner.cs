/*
 * Gives the log activity its designer image and a hover tooltip that shows its message.
 */
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using Quest.Toad.Util;
using System.Windows.Forms;
using Quest.Toad.Properties;
using Resources = Quest.Toad.Properties.Resources;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
    /// This class defines the look of the activity when visible in Workflow and Automation designer.
	/// </summary>
	public sealed class LogActivityDesigner : BaseActivityDesigner
	{
        public LogActivityDesigner()
        {
            ActivityImage = Resources.log_comment;
        }

		#region Event Handlers
		protected override void OnMouseEnter(MouseEventArgs e)
		{
            // The tooltip title is the activity's Description, or Write to Log when that is empty.
            // The body is a Log: line followed by the message, or ... when no message is set. For
            // an activity that is not a LogActivity, nothing is shown.
            LogActivity basicActivity = this.Activity as LogActivity;
            if (basicActivity != null)
            {
                System.Text.StringBuilder toolTip = new System.Text.StringBuilder();
                toolTip.AppendLine("Log:");
                toolTip.AppendFormat("{0}", string.IsNullOrEmpty(basicActivity.Message) ? "..." : basicActivity.Message);
                ShowInfoTip(!string.IsNullOrEmpty(basicActivity.Description) ? basicActivity.Description : "Write to Log", toolTip.ToString());
            }
		}
		#endregion
	}
}
