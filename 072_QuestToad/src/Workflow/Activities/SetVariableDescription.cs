/*
 * Holds a serializable name and value-expression pair for a set-variable activity. Its attributes
 * show both properties in a property grid under "Name" and "Value", order them 1 and 3, and attach
 * BindVariableEditor to the value.
 */
using System;
using System.ComponentModel;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Variable description for set-variable activity
    /// </summary>
    [Serializable]
    public sealed class SetVariableDescription
    {
        /// <summary>
        /// Variable name
        /// </summary>
        [PropertyOrder(1), Browsable(true), DisplayName("Name"), Description("Please specify name of variable"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Variable_Name
        {
            get { return varName; }
            set { varName = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null. The setter stores whatever it is given
        /// unchanged.
        /// </summary>
        private string varName = string.Empty;
        /// <summary>
        /// Variable value
        /// </summary>
        [PropertyOrder(3), Browsable(true), DisplayName("Value"), Description("Please specify variable value expression"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Editor(typeof(BindVariableEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Variable_Value
        {
            get { return varValue; }
            set { varValue = value; }
        }
        /// <summary>
        /// Starts empty like varName. It holds the expression text, not an evaluated result.
        /// </summary>
        private string varValue = string.Empty;
    }
}
