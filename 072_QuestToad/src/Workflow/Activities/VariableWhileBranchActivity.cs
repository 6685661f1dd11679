/*
 * Branch activity holding a While loop's condition and loop limit, both editable in the property
 * grid. Evaluate expands macros in the condition through BindVariableCheck and demands a boolean
 * result, throwing FormatException otherwise. The Errors property lets a validator store its
 * results and notifies any ValErrors subscriber each time a collection is assigned.
 */
using System;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.Activities;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;

using Quest.Toad;
using Quest.Toad.Util;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Automation;
using Quest.Toad.Properties;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    [Category("Standard")]
    [TypeConverter(typeof(PropertySorter))]
    [InstanceNameBase("While_Condition_")]
    [Designer(typeof(VariableWhileBranchActivityDesigner), typeof(IDesigner))]
    [ActivityValidator(typeof(VariableWhileBranchActivityValidator))]
    [ToolboxItem(false)]
    public sealed class VariableWhileBranchActivity : SequenceActivity, IValidationErrors
    {
        private ValidationErrorCollection errors;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(IfElseConditionEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        [Description("Please enter condition")]
        [Category("Loop")]
        [DisplayName("Condition")]
        [PropertyOrder(1)]
        public string Condition
        {
            get { return this.condition; }
            set { this.condition = value; }
        }

        /// <summary>
        /// Defaults to 10 through the field below; the setter accepts any value, including zero or
        /// negative.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Loop")]
        [DisplayName("Loop limit")]
        [Description("Maximum number of loop executions")]
        [PropertyOrder(2)]
        public int LoopLimit
        {
            get { return this.loopLimit; }
            set { this.loopLimit = value; }
        }

        /// <summary>
        /// Empty rather than null, so a new branch starts with no condition text.
        /// </summary>
        private string condition = string.Empty;
        private int loopLimit = 10;

        /// <summary>
        /// Constructor
        /// </summary>
        public VariableWhileBranchActivity() 
        {
        }

        /// <summary>
        /// Constructor, takes name
        /// </summary>
        /// <param name="name">Name</param>
        public VariableWhileBranchActivity(string name) : base(name)
        {
        }

        /// <summary>
        /// Macros allowed in condition, so may not be legal program condition.
        /// </summary>
        /// <returns></returns>
        public bool Evaluate()
        {
            // The condition may hold macros, so it is expanded and evaluated first, and only the
            // resulting string is parsed.
            string valueStr = BindVariableCheck.EvaluateMacroExpression(this, condition);
            bool value;
            // Parsing ignores letter case, so "true" and "True" both succeed, while "1" or "yes"
            // reach the exception below.
            if (bool.TryParse(valueStr, out value))
            {
                return value;
            }

            throw new FormatException(Global.GetString(GetType(), "'{0}' cannot be converted to boolean.", valueStr));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors
        {
            get { return errors; }
            // Every assignment, even of the same collection or null, raises ValErrors with the new
            // value when anyone is subscribed.
            set
            {
                errors = value;
                if (ValErrors != null)
                {
                    ValErrors(errors);
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event ValidateErrors ValErrors;
    }
}
