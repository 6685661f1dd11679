using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Designer for VariableActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class VariableActivityDesigner : BaseActivityDesigner
	{
		public VariableActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.set_variable;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			VariableActivity activity = this.Activity as VariableActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Set variable", activity.Name);
			}
		}
	}
}
