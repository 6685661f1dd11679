using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Designer for GroupingActivity: a sequence of steps shown as one group, named in a hover tip.
	/// </summary>
	public sealed class GroupingActivityDesigner : SequentialActivityDesigner
	{
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			GroupingActivity activity = this.Activity as GroupingActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Group activities", activity.Name);
			}
		}
	}
}
