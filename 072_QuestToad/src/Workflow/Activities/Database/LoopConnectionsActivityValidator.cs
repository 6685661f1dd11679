/*
 * Validates a connections loop. It raises error 1292 when the loop has no enabled children and
 * error 1293 when any enabled child is not a LoopConnectionsBranchActivity. Unlike the other
 * validators here, it checks loops that have no parent as well.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// A connections loop must hold at least one branch, and only connection branches.
	/// </summary>
	public sealed class LoopConnectionsActivityValidator : CompositeActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			LoopConnectionsActivity activity = obj as LoopConnectionsActivity;
			if (activity != null)
			{
				// Only enabled children count, so a loop whose branches are all disabled also
				// fails.
				if (activity.EnabledActivities.Count < 1)
					errors.Add(new ValidationError(Global.GetString(GetType(), "A Loop Connections Activity must have at least one child."), 1292));
				foreach (System.Workflow.ComponentModel.Activity branch in activity.EnabledActivities)
				{
					if (!(branch is LoopConnectionsBranchActivity))
					{
						errors.Add(new ValidationError(Global.GetString(GetType(), "All children must be of type Loop Connections Branch."), 1293));
						// One error is reported however many children are of the wrong type.
						break;
					}
				}
			}
			return errors;
		}
	}
}
