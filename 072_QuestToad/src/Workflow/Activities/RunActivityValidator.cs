/*
 * Design-time validator for RunActivity. It starts from the framework's base results and adds
 * errors for a missing program path, for bind variables found in the arguments, and for a bad
 * return-code variable name. It then stores the collection on the step through Errors, which
 * raises the step's ValErrors event. Objects that are not RunActivity come back with only the base
 * results.
 */
namespace Quest.Toad.Workflow.Activities
{
    using Quest.Toad.Automation;
    using Quest.Toad.Util;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Workflow.ComponentModel.Compiler;
    using System.Workflow.ComponentModel.Design;

    public sealed class RunActivityValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);
            RunActivity item = obj as RunActivity;
            if (item != null)
            {
                // Error 100 is reported on the Program property when the path is null or empty.
                if (string.IsNullOrEmpty(item.Program))
                {
                    validationErrors.Add(new ValidationError(Quest.Toad.Util.Global.GetString(GetType(), "Program path is not specified"), 100, false, "Program"));
                }

                List<string> vars;
                if (!string.IsNullOrEmpty(item.Arguments))
                {
                    // SubstituteVars lists the variables it finds in the arguments. If there are
                    // any, one combined message (number 200) is attached to the Program property.
                    BindVariableCheck.SubstituteVars(item, item.Arguments, out vars);
                    if (vars.Count > 0)
                    {
                        validationErrors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(vars), 200, false, "Program"));
                    }
                }

                // The first entry in Variables is taken as the return-code variable, so the list
                // must not be empty.
                string varName = item.Variables[0].Variable_Name;
                // The checks form a chain, so at most one name error (number 50) is added, in this
                // order: empty, invalid characters, clash with a global, already defined in the
                // current scope.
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
                // Stored even when empty, so listeners also see a cleared error state.
                item.Errors = validationErrors;
            }
            return validationErrors;
        }
    }
}
