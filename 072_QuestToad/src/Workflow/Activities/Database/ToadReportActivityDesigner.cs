using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Designer for ToadReportActivity: its image, and its name and description in a hover tip.
	/// </summary>
	public sealed class ToadReportActivityDesigner : BaseActivityDesigner
	{
		public ToadReportActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.toad_report;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			ToadReportActivity activity = this.Activity as ToadReportActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Toad report", activity.Name);
			}
		}
	}
}
