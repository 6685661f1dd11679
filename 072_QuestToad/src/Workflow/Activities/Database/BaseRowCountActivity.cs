using System.Collections.Generic;
using System.ComponentModel;

using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Base of the database steps that report how many rows they handled: the count goes into a
    /// script variable, Variables[0], named by RowCountVar.
    /// </summary>
    public class BaseRowCountActivity : BaseActivity
    {
        private List<VariableDescription> variables = new List<VariableDescription>();

        /// <summary>
        /// Variables the step defines; [0] is always the row count variable.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public List<VariableDescription> Variables
        {
            get
            {
                InitializePredefinedVars();
                return variables;
            }
        }

        /// <summary>
        /// Gets or sets the name of the row count variable; an empty name falls back to the default.
        /// </summary>
        [Description("Please specify RowCount variable name"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("RowCount Variable"),
        Category("Activity")]
        public string RowCountVar
        {
            get
            {
                InitializePredefinedVars();
                return Variables[0].Variable_Name;
            }
            set
            {
                InitializePredefinedVars();
                Variables[0].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + "_RCOUNT";
            }
        }

        private void InitializePredefinedVars()
        {
            if (variables.Count == 0)
            {
                VariableDescription vdescr = new VariableDescription();
                vdescr.Variable_Name = Name + "_RCOUNT";
                vdescr.Variable_Type = VarType.Number;
                vdescr.Variable_ObjectValue = -1;
                variables.Add(vdescr);
            }
        }
    }
}
