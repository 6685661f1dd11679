/*
 * Validates one branch of a VariableIfElseActivity at design time. After the base composite
 * checks, it requires the parent to be that IfElse type, requires a condition on every branch
 * except the last one of a multi-branch parent (the else branch), and checks a non-empty condition
 * in stages: unbound variables, then obsolete variable references, then whether a variable-free
 * expression evaluates to a boolean. Each problem becomes a ValidationError tied to the Condition
 * property, and the collected errors are stored on the branch as well as returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using Quest.Toad.Util;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    internal sealed class VariableIfElseBranchActivityValidator : CompositeActivityValidator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VariableIfElseBranchActivityValidator() { }

        /// <summary>
        /// All the work done in here because we need to know both condition and value correspondence
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection errors = base.Validate(manager, obj);

            // A direct cast, so an object of another type throws InvalidCastException rather than
            // producing a validation error.
            VariableIfElseBranchActivity condition = (VariableIfElseBranchActivity) obj;

            //---- Must belong to IfElse activity
            VariableIfElseActivity parent = condition.Parent as VariableIfElseActivity;
            if (parent == null)
            {
                errors.Add(new ValidationError("Parent of IfElseBranch must be an IfElse", 1294));
            }
            else
            {
                //---- Must have condition unless else branch
                int conditionIndex = parent.Activities.IndexOf(condition);
                // With three branches, indexes 0 and 1 need a condition and index 2 is the else
                // branch; a lone branch always needs one.
                if (parent.Activities.Count <= 1 || conditionIndex < parent.Activities.Count - 1)
                {
                    if (condition.Condition == null)
                    {
                        errors.Add(ValidationError.GetNotSetValidationError("Condition"));
                    }
                }

                // This runs for every branch; an empty condition yields this error except on the
                // else branch.
                if (string.IsNullOrEmpty(condition.Condition))
                {
                    // A null condition on a non-else branch therefore also gets the not-set error
                    // above, while an empty string gets only this one.
                    if (parent.Activities.Count <= 1 || conditionIndex < parent.Activities.Count - 1)
                    {
                        errors.Add(new ValidationError("Condition value is not specified", 100, false, "Condition"));
                    }
                }
                else
                {
                    List<string> unBoundVarNames;
                    // Substitution reports the variables it could not bind; any such name stops
                    // the remaining checks with error number 200.
                    string subst = BindVariableCheck.SubstituteVars(condition, condition.Condition, out unBoundVarNames);
                    if (unBoundVarNames.Count > 0)
                    {
                        errors.Add(new ValidationError(BindVariableCheck.ExprBindWarningString(unBoundVarNames), 200, false, "Condition"));
                    }
                    else
                    {
                        List<string> varnames = BindVariableCheck.VariableNameList(subst);
                        // Expressions that still contain variable names after substitution are not
                        // evaluated here.
                        if (varnames.Count == 0)
                        {
                            try
                            {
                                List<string> obsParams = BindVariableCheck.CheckForObsoleteVarRefs(condition, subst);
                                if (obsParams.Count > 0)
                                {
                                    errors.Add(new ValidationError(BindVariableCheck.ObsoleteBindWarningString(obsParams), 300, false, "Condition"));
                                }
                                else if (subst.Equals(condition.Condition))
                                {
                                    // have to double check, as the two object syntax evaluation is different than the one from the IfElseBranchActivity

                                    // Since the expression may be of the form $XYZ, we need to
                                    // convert it into a form EvaluateExpression can recognize.
                                    string resultString = BindVariableCheck.EvaluateExpression(BindVariableCheck.GetExprValueFromObject(subst));

                                    bool result;
                                    // bool.TryParse accepts true or false in any letter case;
                                    // anything else throws, and the catch below turns that into a
                                    // validation error.
                                    if (!bool.TryParse(resultString, out result))
                                    {
                                        throw new FormatException(Global.GetString(this.GetType(), "\"{0}\" cannot be converted to boolean", resultString));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // These expected evaluation failures get an "Expression is not
                                // valid" prefix; for any other exception the message alone is
                                // passed to Global.GetString.
                                if (ex is ArgumentException || ex is EvaluationException || ex is FormatException || ex is InvalidCastException)
                                {
                                    errors.Add(new ValidationError(Global.GetString(this.GetType(), "Expression is not valid: {0}", ex.Message), 300, false, "Condition"));
                                }
                                else
                                {
                                    errors.Add(new ValidationError(Global.GetString(this.GetType(), ex.Message), 300, false, "Condition"));
                                }
                            }
                        }
                    }
                }
            }
            // Storing the errors on the branch keeps them with the activity after Validate
            // returns.
            condition.Errors = errors;
            return errors;
        }
    }
}
