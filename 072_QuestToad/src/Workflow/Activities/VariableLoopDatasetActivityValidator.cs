/*
 * Validates a loop-dataset activity at design time and collects every problem into one error
 * collection. It checks the SQL and connection of the activity's own dataset variable, then the
 * child activities. Next come the names of the two variables the activity defines, its dataset
 * variable in Variables[0] and its row-count variable in Variables[1]. It also checks that
 * DatasetIndex resolves to a variable of SQL type. Most checks only add errors, so several can be
 * reported at once. A wrong child type stops validation early. ValidateActivityChange separately
 * limits runtime changes to activities that are initialized or closed.
 */
using System;
using System.Text;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using Quest.Toad.Util;
using System.ComponentModel;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    internal sealed class VariableLoopDatasetActivityValidator : CompositeActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            // Starts from the composite-activity errors of the base validator and appends to them.
            ValidationErrorCollection allErrors = base.Validate(manager, obj);
            VariableLoopDatasetActivity act = obj as VariableLoopDatasetActivity;

            // A wrong object type is treated as a caller error and thrown, not reported as a
            // validation error.
            if (act == null)
                throw new ArgumentException("obj");

            // The SQL checks apply only when DatasetIndex names this activity's own dataset
            // variable; Variables must hold at least two entries, since indexes 0 and 1 are read.
            if (act.DatasetIndex.Equals(act.Variables[0].Variable_Name))
            {
                // The connection error needs SQL to be present, so an empty SQL yields only error
                // 150, never both.
                if (!string.IsNullOrEmpty(act.Variables[0].Sql) && (act.Variables[0].ConnectDesc == null || string.IsNullOrEmpty(act.Variables[0].ConnectDesc.Description)))
                {
                    allErrors.Add(new ValidationError(Global.GetString(GetType(), "Connection for SQL is not set."), 100, false, "Value"));
                }
                if (string.IsNullOrEmpty(act.Variables[0].Sql))
                    allErrors.Add(new ValidationError(Global.GetString(GetType(), "SQL is not set."), 150, false, "Value"));
            }

            // With no children the loop below does nothing, so only this error is added for the
            // children.
            if (act.EnabledActivities.Count < 1)
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "A Loop Dataset Activity must have at least one child."), 1292));
            }
            foreach (Activity enabledActivity in act.EnabledActivities)
            {
                if (!(enabledActivity is VariableLoopDatasetBranchActivity))
                {
                    allErrors.Add(new ValidationError(Global.GetString(GetType(), "All children must be of type Loop Branch."), 1293));
                    // Returns at the first wrong child, skipping the variable checks and the
                    // assignment to act.Errors.
                    return allErrors;
                }
            }
            string varName = act.Variables[0].Variable_Name;
            // The else-if chain reports at most one name error per variable, in this order: empty,
            // invalid characters, clash with a global, clash within the current scope.
            if (string.IsNullOrEmpty(varName))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "Dataset variable name is not specified"), 40, false, "DataTable"));
            }
            else if (!BindVariableCheck.VarNameIsValid(varName))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable name is not valid. (Only letters, digits, underscore, period and space are allowed in the name. Name should start with letter or underscore.)", varName), 40, false, "DataTable"));
            }
            else if (BindVariableCheck.IsGlobal(varName))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Global variable with the same name already exists. Please rename you variable", varName), 40, false, "DataTable"));
            }
            else if (BindVariableCheck.VarIsDefinedInCurrentScope(act, varName, 0))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable already exists in current scope of visibility. Please rename your variable.", varName), 40, false, "DataTable"));
            }

            // The lookup can find this activity's own dataset variable or one defined in an
            // enclosing scope; only VarType.Sql counts as a dataset.
            VariableDescription vd = BindVariableCheck.GetVariableDefinition(act, act.DatasetIndex);
            if (vd == null)
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "Specified dataset variable is not defined"), 230, false, "DatasetIndex"));
            }
            else if (vd.Variable_Type != VarType.Sql)
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "Specified dataset variable is not of dataset type"), 270, false, "DatasetIndex"));
            }
            string rowCountVar = act.Variables[1].Variable_Name;
            // The same chain as for the dataset name, applied to Variables[1] with index 1 and
            // code 50, and tied to the RowCountVar property.
            if (string.IsNullOrEmpty(rowCountVar))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "RowCountVar variable name is not specified"), 50, false, "RowCountVar"));
            }
            else if (!BindVariableCheck.VarNameIsValid(rowCountVar))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable name is not valid. (Only letters, digits, underscore, period and space are allowed in the name. Name should start with letter or underscore.)", rowCountVar), 50, false, "RowCountVar"));
            }
            else if (BindVariableCheck.IsGlobal(rowCountVar))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Global variable with the same name already exists. Please rename you variable", rowCountVar), 50, false, "RowCountVar"));
            }
            else if (BindVariableCheck.VarIsDefinedInCurrentScope(act, rowCountVar, 1))
            {
                allErrors.Add(new ValidationError(Global.GetString(GetType(), "{0}: Variable already exists in current scope of visibility. Please rename your variable.", rowCountVar), 50, false, "RowCountVar"));
            }

            // Stores the collection on the activity as well as returning it, but only on paths
            // that reach this line.
            act.Errors = allErrors;

            return allErrors;
        }

        /// <summary>
        /// Returns null to allow a runtime change, or an error to refuse it.
        /// </summary>
        public override ValidationError ValidateActivityChange(Activity activity, ActivityChangeAction action)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");
            if (action == null)
                throw new ArgumentNullException("action");

            // Example: an activity whose status is Executing gets error 260; Initialized or Closed
            // passes.
            if (activity.ExecutionStatus != ActivityExecutionStatus.Initialized
                && activity.ExecutionStatus != ActivityExecutionStatus.Closed)
                return new ValidationError(Global.GetString(GetType(), "CompositeActivity '{0}' status is currently '{1}'. Dynamic modifications are allowed only when the activity status is 'Enabled' or 'Suspended'.", activity.QualifiedName, activity.ExecutionStatus.ToString()), 260);

            return null;
        }
    }
}
