using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Designer for ExportWizardActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class ExportWizardActivityDesigner : BaseActivityDesigner
	{
		public ExportWizardActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.export_wizard;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			ExportWizardActivity activity = this.Activity as ExportWizardActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Export wizard", activity.Name);
			}
		}
	}
}
