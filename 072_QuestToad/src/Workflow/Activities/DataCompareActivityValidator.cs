/*
 * Adds one error to the base validator's errors when a data compare step that sits inside a script
 * has no project file name; a step with no parent is not checked.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// A data compare step needs its compare project file.
	/// </summary>
	public sealed class DataCompareActivityValidator : ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			DataCompareActivity activity = obj as DataCompareActivity;
			// The error is number 100, is not a warning (false) and is tied to the ProjectFileName
			// property, so it can be shown beside that field.
			if (activity != null && activity.Parent != null && string.IsNullOrEmpty(activity.ProjectFileName))
				errors.Add(new ValidationError(Global.GetString(GetType(), "You have not selected a data compare project"), 100, false, "ProjectFileName"));
			return errors;
		}
	}
}
