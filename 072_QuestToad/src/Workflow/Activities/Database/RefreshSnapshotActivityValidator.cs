/*
 * Validates a snapshot refresh step placed in a workflow. A missing DatabaseName gives error 100
 * and a missing SnapshotName gives error 200, each tied to its property. The two checks are
 * independent, so both errors can appear together.
 */
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// A snapshot refresh needs the database and the snapshot it refreshes.
	/// </summary>
	public sealed class RefreshSnapshotActivityValidator : ActivityValidator
	{
		public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
		{
			ValidationErrorCollection errors = base.Validate(manager, obj);
			RefreshSnapshotActivity activity = obj as RefreshSnapshotActivity;
			// Steps without a parent are not checked.
			if (activity != null && activity.Parent != null)
			{
				if (string.IsNullOrEmpty(activity.DatabaseName))
					errors.Add(new ValidationError(Global.GetString(GetType(), "You have not selected a database"), 100, false, "DatabaseName"));
				if (string.IsNullOrEmpty(activity.SnapshotName))
					errors.Add(new ValidationError(Global.GetString(GetType(), "You have not selected a snapshot"), 200, false, "SnapshotName"));
			}
			return errors;
		}
	}
}
