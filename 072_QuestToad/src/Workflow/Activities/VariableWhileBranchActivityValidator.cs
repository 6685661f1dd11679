/*
 * Validates a While branch by adding to the errors from the base composite validation, then
 * storing the list on the branch and returning it. A branch whose parent is not a
 * VariableWhileActivity gets error 1294 and no further checks. Otherwise the condition is checked
 * for presence, its bind variables are substituted, and only when none are unresolved is it
 * checked for obsolete references and, if it held no variables at all, evaluated as a constant
 * that must read as a boolean. Condition errors use numbers 100, 200 and 300 and name the
 * "Condition" property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quest.Toad.Util;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Activities;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    sealed class VariableWhileBranchActivityValidator : CompositeActivityValidator
    {
        public VariableWhileBranchActivityValidator()
        {
        }

        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection errors = base.Validate(manager, obj);
            VariableWhileBranchActivity branch = (VariableWhileBranchActivity)obj;
            VariableWhileActivity vwActivity = branch.Parent as VariableWhileActivity;

            if (vwActivity == null)
            {
                // The errors are stored on the branch before returning early, just as at the
                // normal end.
                errors.Add(new ValidationError(Global.GetString(GetType(), "Parent of While Branch must be a While"), 1294));
                branch.Errors = errors;
                return errors;
            }

            // Position of this branch among the parent's children; the last branch is treated
            // differently below.
            int i = vwActivity.Activities.IndexOf(branch);

            // Condition is required on every branch except the last of several: with 3 branches,
            // indices 0 and 1 are checked and index 2 is not; a single branch is always checked.
            if (vwActivity.Activities.Count <= 1 || i < (vwActivity.Activities.Count - 1))
            {
                if (branch.Condition == null)
                {
                    errors.Add(ValidationError.GetNotSetValidationError("Condition"));
                }
            }

            // Separate from the position rule above, so a null or empty condition on any branch,
            // including the last, adds error 100.
            if (string.IsNullOrEmpty(branch.Condition))
            {
                errors.Add(new ValidationError(Global.GetString(GetType(), "Condition value is not specified"), 100, false, "Condition"));
            }

            if (!string.IsNullOrEmpty(branch.Condition))
            {
                List<string> badVariables;

                // Returns the condition with known variables substituted and lists the names that
                // could not be resolved.
                string caseExpr = BindVariableCheck.SubstituteVars(branch, branch.Condition, out badVariables);

                if (badVariables.Count > 0)
                {
                    errors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(badVariables), 200, false, "Condition"));   // warning
                }
                else
                {
                    // Only check the expression when no variable names remain in it
                    if (BindVariableCheck.VariableNameList(caseExpr).Count == 0)
                    {
                        try
                        {
                            // Runs inside the try so evaluation failures become error 300 instead
                            // of escaping Validate.
                            List<string> badVars = BindVariableCheck.CheckForObsoleteVarRefs(branch, caseExpr);
                            if (badVars.Count > 0)
                            {
                                errors.Add(new ValidationError(BindVariableCheck.ObsoleteBindWarningString(badVars), 300, false, "Condition"));
                            }
                            else if (caseExpr.Equals(branch.Condition))
                            {
                                string constValue = BindVariableCheck.EvaluateExpression(BindVariableCheck.GetExprValueFromObject(caseExpr));
                                bool testResult;

                                // Boolean.TryParse accepts "True" or "false" in any case with
                                // surrounding spaces; a result such as "1" fails and is reported
                                // as a FormatException below.
                                if (!Boolean.TryParse(constValue, out testResult))
                                {
                                    throw new FormatException(Global.GetString(GetType(), "\"{0}\" cannot be converted to boolean", constValue));
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // These expected evaluation failures get an "Expression is not valid"
                            // prefix; any other exception's message is reported as it stands.
                            if ((exc is ArgumentException) || (exc is EvaluationException) || (exc is FormatException) || (exc is InvalidCastException))
                            {
                                errors.Add(new ValidationError(Global.GetString(GetType(), "Expression is not valid: {0}", exc.Message), 300, false, "Condition"));
                            }
                            else
                            {
                                errors.Add(new ValidationError(Global.GetString(GetType(), exc.Message), 300, false, "Condition"));
                            }
                        }
                    }
                }
            }

            // Kept on the branch as well as returned, so the branch carries the result of its
            // latest validation.
            branch.Errors = errors;
            return errors;
        }
    }
}
