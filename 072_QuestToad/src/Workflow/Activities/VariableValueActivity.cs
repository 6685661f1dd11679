/*
 * VariableValueActivity assigns values to one or more automation variables at run time, and
 * VariableDatasetEditor is a property-grid drop-down for choosing a Sql variable by name. Execute
 * walks SetVariableDescriptions in order and evaluates each value expression through
 * BindVariableCheck. It converts each result to the target variable's type, stores it on the
 * variable's definition, and logs the change through ToadWorkflowService. A failing entry is
 * passed to HandleException, and the loop continues with the next one. The list is exposed twice:
 * as an editable List for the designer and as an array that is the serialized form.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Automation;
using DevExpress.XtraEditors;

namespace Quest.Toad.Workflow.Activities
{
    [ToolboxItem(typeof(SystemToolBoxItem))]
    [ToolBoxOrder(2)]
    [Designer(typeof(VariableValueActivityDesigner))]
    [InstanceNameBase("Set_Variable_Value_")]
    [Snippet(typeof(VariableValueActivitySnippet))]
    [Description("Set value of one or more variables")]
    [ToolboxBitmap(typeof(VariableValueActivity), "VariableValue.VariableValueActivityImage.png")]
    [ToolboxCaption(typeof(VariableValueActivity), "Set Variable Value")]
    [ActivityValidator(typeof(VariableValueActivityValidator))]
    public sealed class VariableValueActivity : BaseActivity
    {
        /// <summary>
        /// A new activity starts with one empty entry, so the editor has a row to fill in.
        /// </summary>
        private List<SetVariableDescription> setVariableDescriptions = new List<SetVariableDescription>();
        public VariableValueActivity()
        {
            setVariableDescriptions.Add(new SetVariableDescription());
        }
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode each run is logged under the activity type, for example
            // "Automation.VariableValueActivity".
            if (Quest.Toad.Util.Global.BatchMode) ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            ToadWorkflowService tws = executionContext.GetService<ToadWorkflowService>();

            foreach (SetVariableDescription svd in setVariableDescriptions)
            {
                try
                {
                    string variableValueString = string.Empty;
                    // The expression is evaluated before the type is known, and the switch below
                    // converts the result. For example, "42" sent to a Number variable becomes
                    // decimal 42 and is logged as 42, while a String variable gets "42", logged as
                    // '42'.
                    object variableObject = BindVariableCheck.EvaluateMacroExpression(this, svd.Variable_Value);

                    VarType varType = BindVariableCheck.GetVarType(this, svd.Variable_Name);
                    // A type not listed here keeps the evaluated object as it is and leaves the
                    // logged value empty. A failed conversion, such as "abc" for Number, throws
                    // and is caught below. A null result becomes 0 for Number.
                    switch (varType)
                    {
                        case VarType.Number:
                            variableObject = Convert.ToDecimal(variableObject);
                            variableValueString = Quest.Toad.Util.Global.GetString(this.GetType(), "{0}", variableObject);
                            break;
                        case VarType.Boolean:
                            variableObject = Convert.ToBoolean(variableObject);
                            variableValueString = Quest.Toad.Util.Global.GetString(this.GetType(), "{0}", variableObject);
                            break;
                        case VarType.DateTime:
                            variableObject = Convert.ToDateTime(variableObject);
                            variableValueString = Quest.Toad.Util.Global.GetString(this.GetType(), "{0}", variableObject);
                            break;
                        case VarType.String:
                            variableObject = variableObject.ToString();
                            variableValueString = Quest.Toad.Util.Global.GetString(this.GetType(), "'{0}'", variableObject);
                            break;
                    }

                    // The definition is looked up only after conversion, so a missing variable is
                    // reported through the same HandleException path as a conversion failure.
                    VariableDescription vd = BindVariableCheck.GetVariableDefinition(this, svd.Variable_Name);
                    if (vd != null)
                    {
                        vd.Variable_ObjectValue = variableObject;
                        tws.LogMessage(316, Quest.Toad.Util.Global.GetString(typeof(VariableActivity), "Variable \"{0}\" set to {1}", vd.Variable_Name, variableValueString));
                    }
                    else
                    {
                        throw new Exception(Quest.Toad.Util.Global.GetString(typeof(VariableActivity), "Variable \"{0}\" was not found", svd.Variable_Name));
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex, tws);
                }
            }
            // The activity always closes, even when some entries failed, unless HandleException
            // itself throws.
            return ActivityExecutionStatus.Closed;
        }
        public override Type SnippetType()
        {
            return typeof(VariableValueActivitySnippet);
        }

        #region Properties
        /// <summary>
        /// Hidden from markup; the data is serialized through SetVarDescriptions instead.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Editor(typeof(VariableValueActivityEditor), typeof(UITypeEditor)), Description("Please specify variables and values.")]
        public List<SetVariableDescription> SetVariableDescriptions
        {
            get { return setVariableDescriptions; }
            set { setVariableDescriptions = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public SetVariableDescription[] SetVarDescriptions
        {
            // ToArray returns a new array, so editing the array does not change the list.
            get { return setVariableDescriptions.ToArray(); }
            // The existing list is cleared and refilled rather than replaced, so references to it
            // stay valid. A null array makes AddRange throw.
            set { setVariableDescriptions.Clear(); setVariableDescriptions.AddRange(value); }
        }
        #endregion
    }

    public sealed class VariableDatasetEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so that the click handler can close the drop-down it opened.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any exception inside is swallowed by the empty catch, and the incoming value is
            // returned unchanged.
            try
            {
                // Only a null or string value opens the list; any other value is returned as it
                // is.
                if (value == null || value.GetType() == typeof(string))
                {
                    Activity activity = context.Instance as Activity;
                    service = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

                    ListBoxControl fileListControl = new ListBoxControl();
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);

                    // Only Sql variables visible to this activity are offered, and entries with
                    // empty names are skipped.
                    foreach (VariableDescription vd in BindVariableCheck.GetVisibleAutomationVars(activity, new VarType[] { VarType.Sql }, -1))
                    {
                        if (!string.IsNullOrEmpty(vd.Variable_Name)) fileListControl.Items.Add(vd.Variable_Name);
                    }

                    // The current name is preselected. A name not in the list, or a null value,
                    // gives -1, and nothing is selected.
                    fileListControl.SelectedIndex = fileListControl.Items.IndexOf(value);
                    service.DropDownControl(fileListControl);
                    // DropDownControl returns once the drop-down closes. The selection then
                    // becomes the new value; if nothing is selected, the old value is kept.
                    if (fileListControl.SelectedIndex >= 0) value = (string)fileListControl.Items[fileListControl.SelectedIndex];
                }
            }
            catch { }
            return value;
        }
        void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            // One click closes the drop-down, so the click both selects a name and commits it.
            if (service != null) service.CloseDropDown();
        }
    }
}
