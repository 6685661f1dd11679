/*
 * Designs the variable if-else activity on top of the parallel branch designer. It limits children
 * to if-else branches and creates an if-else branch whenever a new branch is added.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Activities;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Properties;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Provides special design behavior for a custom composite activity.
	/// </summary>
	internal sealed class VariableIfElseActivityDesigner : BaseParallelActivityDesigner
	{
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			string caption = "If ...";    			

			System.Text.StringBuilder toolTip = new System.Text.StringBuilder();
			VariableIfElseActivity teActivity = Activity as VariableIfElseActivity;
			// When the cast succeeds, the body is the name, a line break and then the description.
			// AppendLine always makes the text non-empty, so the If ... placeholder body is kept
			// only when the cast fails.
			if (teActivity != null)
			{
				if (teActivity.Name != null)
				{
					toolTip.AppendFormat(teActivity.Name);
				}
				toolTip.AppendLine();
				toolTip.Append(teActivity.Description);
			}
			if (toolTip.Length > 0)
			{
				caption = toolTip.ToString();
			}
			ShowInfoTip("If ...", caption);
		}
		public override bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert)
		{
			foreach (Activity activity in activitiesToInsert)
			{
				// A single non-branch activity in the batch rejects the whole insert; otherwise
				// the base designer decides.
				if (!(activity is VariableIfElseBranchActivity))
				{
					return false;
				}
			}
			return base.CanInsertActivities(insertLocation, activitiesToInsert);
		}

		protected override CompositeActivity OnCreateNewBranch()
		{
			return new VariableIfElseBranchActivity();
		}
	}
}
