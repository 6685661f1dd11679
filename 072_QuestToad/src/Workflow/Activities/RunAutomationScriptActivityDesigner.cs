using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Designer for RunAutomationScriptActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class RunAutomationScriptActivityDesigner : BaseActivityDesigner
	{
		public RunAutomationScriptActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.run_automation_script;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			RunAutomationScriptActivity activity = this.Activity as RunAutomationScriptActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Run automation script", activity.Name);
			}
		}
	}
}
