using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Designer for SelectDataActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class SelectDataActivityDesigner : BaseActivityDesigner
	{
		public SelectDataActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.execute_script;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			SelectDataActivity activity = this.Activity as SelectDataActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Execute script", activity.Name);
			}
		}
	}
}
