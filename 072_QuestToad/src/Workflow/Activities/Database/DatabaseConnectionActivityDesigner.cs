using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Designer for DatabaseConnectionActivity: the steps run on one connection, named with the
	/// connection in a hover tip.
	/// </summary>
	public class DatabaseConnectionActivityDesigner : SequentialActivityDesigner
	{
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			DatabaseConnectionActivity activity = this.Activity as DatabaseConnectionActivity;
			if (activity != null)
			{
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Database connection",
					activity.Connection != null ? activity.Connection.Description : "...");
			}
		}
	}
}
