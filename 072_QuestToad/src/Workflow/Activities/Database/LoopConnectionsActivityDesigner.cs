/*
 * Designer of the connections loop. Only loop branches may be dropped into it, and adding a branch
 * creates an empty LoopConnectionsBranchActivity.
 */
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Designer for LoopConnectionsActivity: its branches are the connections the loop runs on.
	/// </summary>
	internal sealed class LoopConnectionsActivityDesigner : BaseParallelActivityDesigner
	{
		public override bool CanInsertActivities(HitTestInfo insertLocation, System.Collections.ObjectModel.ReadOnlyCollection<Activity> activitiesToInsert)
		{
			foreach (Activity activity in activitiesToInsert)
			{
				// A single item of any other type rejects the whole drop, before the base rules
				// are consulted.
				if (!(activity is LoopConnectionsBranchActivity)) return false;
			}
			return base.CanInsertActivities(insertLocation, activitiesToInsert);
		}

		protected override CompositeActivity OnCreateNewBranch()
		{
			return new LoopConnectionsBranchActivity();
		}
	}
}
