/*
 * Design-time check that a log step's message resolves every bind variable it names; any name
 * SubstituteVars cannot resolve makes the step invalid.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// A log step's message may only name variables defined before it.
	/// </summary>
	public sealed class LogActivityValidator : ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			LogActivity activity = obj as LogActivity;
			// Steps not yet placed under a parent, and steps with an empty message, are skipped.
			if (activity != null && activity.Parent != null && !string.IsNullOrEmpty(activity.Message))
			{
				List<string> dependencies;
				BindVariableCheck.SubstituteVars(activity, activity.Message, out dependencies);
				// The false flag makes this an error rather than a warning, numbered 100 and tied
				// to the Message property.
				if (dependencies.Count > 0)
					errors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(dependencies), 100, false, "Message"));
			}
			return errors;
		}
	}
}
