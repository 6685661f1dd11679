using System.Text;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Validating logic for Toad Connection activity
    /// </summary>
    public sealed class DatabaseConnectionActivityValidator : CompositeActivityValidator
    {
        /// <summary>
        /// Validates DatabaseConnectionActivity
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            // Stays empty for a LoopConnectionsActivity, so callers receive an empty collection.
            ValidationErrorCollection validationErrors = new ValidationErrorCollection();

            // Detect whether the parent is LoopConnectionsActivity. If it is, this activity will be the first
            // step within the loop. This validation is not needed because it will be evaluated at runtime.
            if ((obj as LoopConnectionsActivity) == null)
            {
                validationErrors = base.Validate(manager, obj);

                // No null check follows, so an object that is neither loop nor connection activity
                // throws NullReferenceException on the next line.
                DatabaseConnectionActivity databaseConnectionActivity = obj as DatabaseConnectionActivity;
                // Skips the check for a step with no parent or inside a connection loop; in those
                // cases Errors is not assigned.
                if ((databaseConnectionActivity.Parent != null) && ((databaseConnectionActivity.Parent as LoopConnectionsActivity) == null))
                {
                    // A connection without a NodePath counts as not selected.
                    if (databaseConnectionActivity.Connection == null || databaseConnectionActivity.Connection.NodePath == null)
                    {
                        validationErrors.Add(new ValidationError(Global.GetString(typeof(DatabaseConnectionActivityValidator), "You have not selected Toad Connection"), 100, false, "Connection"));
                    }
                    databaseConnectionActivity.Errors = validationErrors;
                }
            }

            return validationErrors;
        }
    }


}
