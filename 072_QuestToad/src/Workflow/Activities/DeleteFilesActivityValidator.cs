/*
 * Checks a DeleteFilesActivity's file list once the activity sits in a parent. An empty list gives
 * one error; otherwise each entry is checked. An entry with no Description is taken as a path:
 * bind variables are substituted, unresolved ones give code 200, and if all resolve the result is
 * checked for invalid path characters, giving 300. An entry with a Description is taken as a
 * report and must be found by ToadFile.FindReport, else 400. All are errors tagged "Files", and
 * the collection is also stored on the activity.
 */
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using System.Reflection;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class DeleteFilesActivityValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);

            DeleteFilesActivity activity = obj as DeleteFilesActivity;
            if (activity != null && activity.Parent != null)
            {
                if (activity.Files.Count == 0)
                    validationErrors.Add(new ValidationError(Global.GetString(GetType(), "List of files/reports to delete should be specified"), 100, false, "Files"));
                else
                {
                    List<string> dependencies;
                    string resolvedFilename, errorMessage;
                    foreach (FileDescription file in activity.Files)
                    {
                        // An entry whose bind variables are unresolved is not checked for path
                        // characters, so it gets one error at most.
                        if (string.IsNullOrEmpty(file.Description))
                        {
                            resolvedFilename = BindVariableCheck.SubstituteVars(activity, file.FileName, out dependencies);
                            if (dependencies.Count > 0)
                                validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(dependencies), 200, false, "Files"));
                            else if (!BindVariableCheck.ContainsInvalidPathChars(file.GetType().GetProperty("FileName"),
                                resolvedFilename, out errorMessage))
                                validationErrors.Add(new ValidationError(errorMessage, 300, false, "Files"));
                        }
                        else
                        {
                            if (ToadFile.FindReport(activity, file) == null)
                                validationErrors.Add(new ValidationError(Global.GetString(GetType(), "Specified report cannot be found"), 400, false, "Files"));
                        }
                    }
                }
                // Only activities with a parent get their Errors set; for others the base result
                // is just returned.
                activity.Errors = validationErrors;
            }

            return validationErrors;
        }
    }
}
