/*
 * Sets the schema-compare image for the activity designer, and on mouse enter shows an info tip
 * titled with the activity's Description (or "Compare Schema") listing the comparison name and the
 * report file name.
 */
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	public sealed class SchemaCompareActivityDesigner : BaseActivityDesigner
	{
		public SchemaCompareActivityDesigner()
		{
			ActivityImage = Quest.Toad.Properties.Resources.schema_compare;
		}

		protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
		{
			SchemaCompareActivity activity = Activity as SchemaCompareActivity;
			if (activity != null)
			{
				System.Text.StringBuilder mainText = new System.Text.StringBuilder();
				// An empty name or file name shows as "...". For example, a missing file gives
				// "Save result as ...".
				mainText.AppendFormat("Comparison {0}",
					string.IsNullOrEmpty(activity.ComparisonFriendlyName) ? "..." : activity.ComparisonFriendlyName);
				mainText.AppendLine();
				mainText.AppendFormat("Save result as {0}",
					string.IsNullOrEmpty(activity.SummaryReportFileName) ? "..." : activity.SummaryReportFileName);
				ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Compare Schema", mainText.ToString());
			}
		}
	}
}
