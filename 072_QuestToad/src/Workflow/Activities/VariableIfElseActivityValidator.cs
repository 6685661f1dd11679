/*
 * Design-time check on an if/else step, added on top of the composite checks of the base
 * validator.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// An if/else step must hold at least one branch, and only condition branches.
	/// </summary>
	public sealed class VariableIfElseActivityValidator : CompositeActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			VariableIfElseActivity activity = obj as VariableIfElseActivity;
			if (activity != null)
			{
				// Only enabled children count, so a step whose branches are all disabled fails
				// with error 1292.
				if (activity.EnabledActivities.Count < 1)
					errors.Add(new ValidationError(Global.GetString(GetType(), "An If-Else Activity must have at least one branch."), 1292));
				foreach (System.Workflow.ComponentModel.Activity branch in activity.EnabledActivities)
				{
					if (!(branch is VariableIfElseBranchActivity))
					{
						errors.Add(new ValidationError(Global.GetString(GetType(), "All children must be of type If-Else Branch."), 1293));
						// Stops at the first child that is not a branch, so error 1293 appears
						// once however many such children there are.
						break;
					}
				}
			}
			return errors;
		}
	}
}
