/*
 * Checks a row-counting step's RowCountVar and adds at most one error for it: 100 when the name is
 * empty, 120 when it is malformed, and 150 when it matches a global variable. Each is an error
 * rather than a warning, and each is tied to the RowCountVar property.
 */
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Checks the row count variable name of a row-counting step; the entry controls show these
    /// errors beside the RowCountVar field.
    /// </summary>
    public class BaseRowCountActivityValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection errors = base.Validate(manager, obj);
            BaseRowCountActivity activity = obj as BaseRowCountActivity;
            // A step with no parent is skipped, so only steps placed inside a workflow report
            // these errors.
            if (activity != null && activity.Parent != null)
            {
                if (string.IsNullOrEmpty(activity.RowCountVar))
                {
                    errors.Add(new ValidationError(Global.GetString(GetType(), "RowCount variable name is not specified"), 100, false, "RowCountVar"));
                }
                else if (!BindVariableCheck.VarNameIsValid(activity.RowCountVar))
                {
                    errors.Add(new ValidationError(Global.GetString(GetType(), "RowCount variable name is not valid. (Only letters, digits, underscore, period and space are allowed in the name. Name should start with letter or underscore.)"), 120, false, "RowCountVar"));
                }
                else if (BindVariableCheck.IsGlobal(activity.RowCountVar))
                {
                    errors.Add(new ValidationError(Global.GetString(GetType(), "Global variable \"{0}\" already exists. Please rename you variable", activity.RowCountVar), 150, false, "RowCountVar"));
                }
            }
            return errors;
        }
    }
}
