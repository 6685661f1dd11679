using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Designer for ArchiveActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class ArchiveActivityDesigner : BaseActivityDesigner
	{
		public ArchiveActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.zip_file;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			ArchiveActivity activity = this.Activity as ArchiveActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Zip files", activity.Name);
			}
		}
	}
}
