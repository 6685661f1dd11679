/*
 * Design-time validator for RunAutomationScriptActivity. It checks only steps that have a parent
 * activity: the script path must be given, must end in .tas and must exist on disk. It then
 * applies the same return-code variable checks as the RunActivity validator. The collection is
 * stored on the step through Errors and returned; steps without a parent get only the base
 * results.
 */
namespace Quest.Toad.Workflow.Activities
{
    using Quest.Toad.Automation;
    using Quest.Toad.Util;
    using System;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Workflow.ComponentModel.Compiler;
    using System.Workflow.ComponentModel.Design;

    public sealed class RunAutomationScriptActivityValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);
            RunAutomationScriptActivity item = obj as RunAutomationScriptActivity;
            // A step with no Parent is not checked here and is not given an Errors value.
            if (item != null && item.Parent != null)
            {
                // These messages are literal strings and are not passed through Global.GetString
                // for translation.
                if (string.IsNullOrEmpty(item.AutomationScript))
                {
                    validationErrors.Add(new ValidationError("Automation Script path is not specified", 100, false, "Script"));
                }
                if (!string.IsNullOrEmpty(item.AutomationScript))
                {
                    string ext = Path.GetExtension(item.AutomationScript);
                    // The extension check ignores case: "job.TAS" gives ".TAS", which lowercases
                    // to ".tas" and passes. A path with no extension gives "" and fails.
                    if (ext.ToLower() != ".tas")
                    {
                        validationErrors.Add(new ValidationError("File is not Toad Automation Script", 100, false, "Script"));
                    }
                }
                // The existence check runs on its own, so a missing file with the wrong extension
                // reports both errors.
                if (!string.IsNullOrEmpty(item.AutomationScript) && !File.Exists(item.AutomationScript))
                {
                    validationErrors.Add(new ValidationError("Automation Script file does not exist", 100, false, "Script"));
                }

                // The first Variables entry holds the return-code variable name.
                string varName = item.Variables[0].Variable_Name;
                // As in the other validator, only the first failing check in this chain adds an
                // error: empty, invalid name, global clash, clash in the current scope.
                if (string.IsNullOrEmpty(varName))
                {
                    validationErrors.Add(new ValidationError(Quest.Toad.Util.Global.GetString(this.GetType(), "ReturnCodeVar variable name is not specified"), 50, false, "ReturnCodeVar"));
                }
                else
                    if (!BindVariableCheck.VarNameIsValid(varName))
                    {
                        validationErrors.Add(new ValidationError(Quest.Toad.Util.Global.GetString(this.GetType(), "{0}: Variable name is not valid. (Only letters, digits, underscore, period and space are allowed in the name. Name should start with letter or underscore.)", varName), 50, false, "ReturnCodeVar"));
                    }
                    else
                        if (BindVariableCheck.IsGlobal(varName))
                        {
                            validationErrors.Add(new ValidationError(Quest.Toad.Util.Global.GetString(this.GetType(), "{0}: Global variable with the same name already exists. Please rename you variable", varName), 50, false, "ReturnCodeVar"));
                        }
                        else
                            if (BindVariableCheck.VarIsDefinedInCurrentScope(item, varName, 0))
                            {
                                validationErrors.Add(new ValidationError(Quest.Toad.Util.Global.GetString(this.GetType(), "{0}: Variable already exists in current scope of visibility. Please rename your variable.", varName), 50, false, "ReturnCodeVar"));
                            }
                // Setting Errors raises ValErrors with this collection.
                item.Errors = validationErrors;
            }
            return validationErrors;
        }
    }
}
