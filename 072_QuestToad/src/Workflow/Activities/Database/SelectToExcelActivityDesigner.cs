using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Designer for SelectToExcelActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class SelectToExcelActivityDesigner : BaseActivityDesigner
	{
		public SelectToExcelActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.select_to_file;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			SelectToExcelActivity activity = this.Activity as SelectToExcelActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Select to file", activity.Name);
			}
		}
	}
}
