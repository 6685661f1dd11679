/*
 * Defines a loop-row workflow sequence activity and a validator that rejects it unless its direct
 * parent is a VariableLoopDatasetActivity. The validator runs the base composite checks, then
 * either adds error 1294 or passes the resulting collection to the parent's Errors.
 */
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using Quest.Toad.Workflow.UI;
using System.Windows.Forms;

using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.Activities
{
    internal sealed class VariableLoopDatasetBranchActivityValidator : CompositeActivityValidator
    {
        public VariableLoopDatasetBranchActivityValidator() {
        }

        public override ValidationErrorCollection Validate(ValidationManager manager, object obj) {
            // Base composite checks run first, so the collection handed to the parent also holds
            // their errors.
            ValidationErrorCollection validationErrors = base.Validate(manager, obj);
            VariableLoopDatasetBranchActivity datasetBranchActivity = (VariableLoopDatasetBranchActivity)obj;

            // There must be parent connection
            VariableLoopDatasetActivity v = datasetBranchActivity.Parent as VariableLoopDatasetActivity;
            // Only the direct parent counts; a loop further up the tree does not satisfy this
            // check.
            if (v == null)
                validationErrors.Add(new ValidationError("Parent of Loop Row must be a Loop", 1294));
            else
                v.Errors = validationErrors;

            return validationErrors;
        }
    }

    /// <summary>
    /// The activity is hidden from the toolbox, its instance names start with Loop_row_, and it is
    /// validated by the validator above.
    /// </summary>
    [
    ActivityValidator(typeof(VariableLoopDatasetBranchActivityValidator)),
    Category("Standard"),
    TypeConverter(typeof(PropertySorter)),
    InstanceNameBase("Loop_row_"),
    Designer(typeof(VariableLoopDatasetBranchActivityDesigner), typeof(IDesigner)),
    ToolboxItem(false)
    ]
    public sealed class VariableLoopDatasetBranchActivity : System.Workflow.Activities.SequenceActivity
    {
        public VariableLoopDatasetBranchActivity() : base()
        {

        }

        public VariableLoopDatasetBranchActivity(string name)
            : base(name)
        { 

        }
        
    }
}
