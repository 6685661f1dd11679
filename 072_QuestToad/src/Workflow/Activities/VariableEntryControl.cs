/*
 * Edits the list of variable descriptions held by the current VariableActivity. The listbox shows
 * one "Set Var - n" entry per description, and selecting an entry fills the name, type and value
 * editors, or the embedded SQL editor when the type is SQL. Each edit handler writes into the
 * description at the selected index and then passes the whole list to UpdateActivity. Before
 * assigning editor text from code, the handlers detach the editor's change events so that filling
 * a field does not write it straight back. A separate drop-down type editor edits the
 * SetVariableDescriptions of a VariableValueActivity in a dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using System.Drawing;
using Quest.Toad.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Properties;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public partial class VariableEntryControl : BaseEntryControl
    {
        /// <summary>
        /// True only while LoadActivityValues runs. The selection and value handlers check it so
        /// that filling the controls during a load does not push changes to the activity.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Element positions match listbox positions, and every handler indexes this list with
        /// lbxVariables.SelectedIndex.
        /// </summary>
        private List<VariableDescription> variableDescriptions = new List<VariableDescription>();

        /// <summary>
        /// Constructor of the control. Initializes the components.
        /// </summary>
        public VariableEntryControl()
        {
            // Must run before the hooks below, because it creates baseSQLEntryControl11.
            InitializeComponent();
            // BaseSQLEntryControl event hook
            baseSQLEntryControl11.SQLWasChanged += new SQLChanged(UpdateSQL);
            // BaseSQLEntryControl event hook
            baseSQLEntryControl11.connChanged += new ConnectionChanged(ConnChanged);
            baseSQLEntryControl11.ShowLinkSQLFile = false;

            lbxVariables.Focus();
        }

        /// <summary>
        /// This method is called when workflow is loaded/reloaded. Populates all the controls with values
        /// </summary>
        public override void LoadActivityValues()
        {
            // Setting SelectedIndex inside LoadDescriptions raises
            // lbxVariables_SelectedIndexChanged, which this flag keeps from calling
            // UpdateActivity.
            loading = true;

            // get the variables of the current activity
            variableDescriptions = ((VariableActivity)CurrentActivity).Variables;
            LoadDescriptions();

            loading = false;
        }

        private void LoadDescriptions()
        {
            // Keep the previous selection so a reload shows the same variable. If the list shrank
            // past it, the first variable is selected instead.
            int selectedIndex = -1;
            // On the first load the listbox is empty, so selectedIndex stays -1 and the first
            // entry is chosen.
            if (lbxVariables.Items.Count > 0)
            {
                selectedIndex = lbxVariables.SelectedIndex;
                lbxVariables.Items.Clear();
            }

            // Labels are 1-based and carry only the position. For example, three descriptions give
            // "Set Var - 1", "Set Var - 2" and "Set Var - 3".
            int index = 1;
            foreach (VariableDescription varDesc in variableDescriptions)
            {
                lbxVariables.Items.Add("Set Var - " + index);
                index++;
            }

            if (lbxVariables.Items.Count > 0)
            {
                // Example: if entry 3 was selected and the reload yields two items, index 0 is
                // selected. The listbox was cleared, so this assignment changes the index and
                // fills the editors through the selection handler.
                lbxVariables.SelectedIndex = selectedIndex != -1 && selectedIndex < lbxVariables.Items.Count ? selectedIndex : 0;
            }
        }

        /// <summary>
        /// Event handler method called when the user switches to another listbox item
        /// When this happens all controls should be populated with 
        /// chosen value for that listbox item
        /// </summary>
        private void lbxVariables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example right after the items were
            // cleared.
            if (lbxVariables.SelectedIndex > -1)
            {
                teName.EditValueChanged -= new EventHandler(teName_EditValueChanged);
                teName.Text = variableDescriptions[lbxVariables.SelectedIndex].Variable_Name.Trim();
                teName.EditValueChanged += new EventHandler(teName_EditValueChanged);

                // The type handler stays detached until after SelectedIndex is set below.
                // Otherwise it would clear the Sql or Variable_Value of the description being
                // displayed.
                cmbeVarType.SelectedIndexChanged -= new EventHandler(cmbeVarType_SelectedIndexChanged);

                if (variableDescriptions[lbxVariables.SelectedIndex].Variable_Type == VarType.Sql)
                {
                    baseSQLEntryControl11.SQLWasChanged -= new SQLChanged(this.UpdateSQL);
                    // Interval is held at 0 while the stored SQL is assigned and set back to 1000
                    // afterwards. SQLWasChanged is detached meanwhile so that the assignment is
                    // not written back through UpdateSQL.
                    baseSQLEntryControl11.Interval = 0;
                    baseSQLEntryControl11.Sql = variableDescriptions[lbxVariables.SelectedIndex].Sql;
                    baseSQLEntryControl11.Interval = 1000;
                    baseSQLEntryControl11.SQLWasChanged += new SQLChanged(this.UpdateSQL);

                    baseSQLEntryControl11.connChanged -= new ConnectionChanged(ConnChanged);
                    baseSQLEntryControl11.ConnDesc = variableDescriptions[lbxVariables.SelectedIndex].ConnectDesc;
                    baseSQLEntryControl11.connChanged += new ConnectionChanged(ConnChanged);
                }
                else
                {
                    teValue.EditValueChanged -= new EventHandler(teValue_EditValueChanged);
                    teValue.Text = variableDescriptions[lbxVariables.SelectedIndex].Variable_Value;
                    teValue.EditValueChanged += new EventHandler(teValue_EditValueChanged);
                }


                // This cast needs the numeric values of VarType to match the positions of the
                // combo items String, Number, DateTime, Boolean and SQL.
                cmbeVarType.SelectedIndex = (int)variableDescriptions[lbxVariables.SelectedIndex].Variable_Type;
                cmbeVarType.SelectedIndexChanged += new EventHandler(this.cmbeVarType_SelectedIndexChanged);

                // The SQL type shows the SQL editor. Every other type shows the value panel with
                // its expression button.
                teValue.Visible = pnlSetValue.Visible = sbtnBuildExpression.Visible = !(variableDescriptions[lbxVariables.SelectedIndex].Variable_Type == VarType.Sql);
                baseSQLEntryControl11.Visible = !teValue.Visible;

                if (!loading)
                {
                    UpdateActivity();
                }
            }
        }

        /// <summary>
        /// Method called to add a new variable. The new variable is appended to the list
        /// and selected in the listbox.
        /// </summary>
        private void sbtnAddVariable_Click(object sender, EventArgs e)
        {
            VariableDescription desc = new VariableDescription();
            variableDescriptions.Add(desc);
            // The label uses Count after the add, so with two existing variables the new entry
            // reads "Set Var - 3", matching the numbering in LoadDescriptions. Selecting it fills
            // the editors from the new empty description.
            int newIndex = lbxVariables.Items.Add("Set Var - " + variableDescriptions.Count);
            lbxVariables.SelectedIndex = newIndex;

            UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
        }

        /// <summary>
        /// Method called to remove the selected variable. The last remaining variable can not be removed.
        /// </summary>
        private void sbtnDeleteVariable_Click(object sender, EventArgs e)
        {
            // When only one entry remains, an error dialog is shown and nothing is removed.
            if (lbxVariables.Items.Count != 1)
            {
                VariableDescription desc = variableDescriptions[lbxVariables.SelectedIndex];

                lbxVariables.Items.Remove(lbxVariables.Items[lbxVariables.SelectedIndex]);
                variableDescriptions.Remove(desc);
                // After a removal, the first entry is selected, which refills the editors through
                // the selection handler.
                lbxVariables.SelectedIndex = 0;

                UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
            }
            else
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Delete Variable", Global.GetString(GetType(), "The last variable can not be deleted."));
            }
        }

        private void teName_EditValueChanged(object sender, EventArgs e)
        {
            // This handler runs for both the delayed EditValueChanged and Leave. Comparing the
            // trimmed text with the stored name keeps a Leave without an edit from calling
            // UpdateActivity again.
            string name = teName.Text.Trim();

            if (!name.Equals(variableDescriptions[lbxVariables.SelectedIndex].Variable_Name))
            {
                variableDescriptions[lbxVariables.SelectedIndex].Variable_Name = name;

                UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
            }
        }

        private void cmbeVarType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Uses the same position-to-VarType mapping as the selection handler.
            VarType varType = (VarType) (sender as ComboBoxEdit).SelectedIndex;
            teValue.Visible = pnlSetValue.Visible = sbtnBuildExpression.Visible = !(varType == VarType.Sql);
            baseSQLEntryControl11.Visible = !teValue.Visible;

            // Switching to a non-SQL type empties both the SQL editor and the stored Sql.
            // Switching to SQL empties the value text and the stored Variable_Value. Either way,
            // the description keeps data only for its new type.
            if (teValue.Visible)
            {
                baseSQLEntryControl11.SQLWasChanged -= new SQLChanged(this.UpdateSQL);
                baseSQLEntryControl11.Interval = 0;
                baseSQLEntryControl11.Sql = String.Empty;
                baseSQLEntryControl11.Interval = 1000;
                baseSQLEntryControl11.SQLWasChanged += new SQLChanged(this.UpdateSQL);
                variableDescriptions[lbxVariables.SelectedIndex].Sql = string.Empty;
            }
            else
            {
                teValue.EditValueChanged -= new EventHandler(this.teValue_EditValueChanged);
                teValue.Text = String.Empty;
                teValue.EditValueChanged += new EventHandler(teValue_EditValueChanged);
                variableDescriptions[lbxVariables.SelectedIndex].Variable_Value = string.Empty;
            }

            // The type is stored after the opposite field has been cleared, and then the whole
            // list is pushed.
            variableDescriptions[lbxVariables.SelectedIndex].Variable_Type = varType;
            UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
        }

        private void teValue_EditValueChanged(object sender, System.EventArgs e)
        {
            if (!loading)
            {
                string val = teValue.Text.Trim();

                // As with the name, trimming and comparing prevent repeated updates from Leave and
                // from the delayed change event.
                if (!val.Equals(variableDescriptions[lbxVariables.SelectedIndex].Variable_Value))
                {
                    variableDescriptions[lbxVariables.SelectedIndex].Variable_Value = val;

                    // Only a non-empty value clears the stored Sql. Emptying the value leaves the
                    // Sql as it was.
                    if (!String.IsNullOrEmpty(val))
                    {
                        variableDescriptions[lbxVariables.SelectedIndex].Sql = string.Empty;
                    }
                    UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
                }
            }
        }

        private void sbtnBuildExpression_Click(object sender, EventArgs e)
        {
            // The stored value is passed through BindVariableCheck before the dialog sees it, and
            // a result equal to that input is ignored.
            string data = BindVariableCheck.GetExprValueFromObject(variableDescriptions[lbxVariables.SelectedIndex].Variable_Value);

            string newExpression = BindVarExpressionForm.Execute(CurrentActivity, data);

            if (!newExpression.Equals(data))
            {
                teValue.EditValueChanged -= new EventHandler(this.teValue_EditValueChanged);
                // The stripped expression goes to both the text box and the description. The
                // handler is detached so that the text assignment does not run the
                // trim-and-compare path a second time.
                variableDescriptions[lbxVariables.SelectedIndex].Variable_Value = teValue.Text = BindVariableCheck.StripeOffQuotes(newExpression);
                teValue.EditValueChanged += new EventHandler(teValue_EditValueChanged);
                UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
            }
        }

        /// <summary>
        /// Receives SQLWasChanged from the embedded editor. A non-empty SQL clears the stored
        /// value, mirroring teValue_EditValueChanged.
        /// </summary>
        private void UpdateSQL(string sql)
        {
            if(lbxVariables.SelectedIndex != -1)
            {
                variableDescriptions[lbxVariables.SelectedIndex].Sql = sql;
                if (!String.IsNullOrEmpty(sql))
                {
                    variableDescriptions[lbxVariables.SelectedIndex].Variable_Value = string.Empty;
                }
                UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
            }
        }

        /// <summary>
        /// Receives connChanged and stores the connection on the selected description.
        /// </summary>
        private void ConnChanged(ConnectionDescription connDesc)
        {
            if (lbxVariables.SelectedIndex != -1)
            {
                variableDescriptions[lbxVariables.SelectedIndex].ConnectDesc = connDesc;
                UpdateActivity(GetPropertyDescriptor("Variables"), variableDescriptions);
            }
        }

        /// <summary>
        /// Error handling
        /// </summary>
        /// <param name="errors">list of errors for this control instance</param>
        public override void UpdateValidationErrors(System.Workflow.ComponentModel.Compiler.ValidationErrorCollection errors)
        {
          
            List<string> nameErrors = new List<string>();
            List<string> sqlErrors = new List<string>();
            List<string> valueErrors = new List<string>();

            foreach (System.Workflow.ComponentModel.Compiler.ValidationError error in errors)
            {
                // Keeps only errors whose text contains the label of the selected entry, formatted
                // 1-based. For example, selected index 1 looks for "Set Var - 2".
                if(error.ErrorText.Contains(Global.GetString(GetType(),"Set Var - {0}", lbxVariables.SelectedIndex+1)))
                {
                    // Keeps the text after the first ": ", trimmed. For example, "Set Var - 2:
                    // Name is empty" becomes "Name is empty". When the text has no ": ", IndexOf
                    // returns -1 and the whole text is kept.
                    string tempError = error.ErrorText.Substring(error.ErrorText.IndexOf(": ") + 1).Trim();

                    // Error numbers 100, 120, 150 and 170 go to the name, 200 to 400 to the SQL,
                    // and 500 to 800 to the value. Other numbers are not shown on this control.
                    switch (error.ErrorNumber)
                    {
                        case 100:
                        case 120:
                        case 150:
                        case 170:
                            nameErrors.Add(tempError);
                            break;

                        case 200:
                        case 300:
                        case 400:
                            sqlErrors.Add(tempError);
                            break;
                        case 500:
                        case 600:
                        case 700:
                        case 800:
                            valueErrors.Add(tempError);
                            break;
                    }
                }
                
            }
            // Name errors are passed on every call. SQL and value errors go only to whichever
            // editor is currently visible.
            SetControlErrors(nameErrors, teName);

            if (baseSQLEntryControl11.Visible)
            {
                SetControlErrors(sqlErrors, baseSQLEntryControl11);
            }
            if (teValue.Visible)
            {
                SetControlErrors(valueErrors, pnlSetValue);
            }
        }
    }

    /// <summary>
    ///    Editor for the variable descriptions of a variable value activity
    /// </summary>
    public sealed class VariableValueActivityEditor : System.Drawing.Design.UITypeEditor
    {
        System.Windows.Forms.Design.IWindowsFormsEditorService service;

        /// <summary>
        ///     Get the editor style
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // DropDown makes the property grid show an arrow button that opens EditValue.
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        ///     Edit value
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            service = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            // When the host offers no editor service, the incoming value is returned unchanged.
            if (null != service)
            {
                VariableValueActivity activity = context.Instance as VariableValueActivity;
                VariableEditForm variableEditForm = new VariableEditForm();

                // The descriptions are copied into a List<object>, the element type that
                // Descriptions uses. DescriptionType tells the form which type its entries have.
                List<Object> descriptions = new List<object>();
                foreach (var setVariableDescription in activity.SetVariableDescriptions)
                {
                    descriptions.Add(setVariableDescription);
                }

                variableEditForm.DescriptionType = typeof (SetVariableDescription);
                variableEditForm.Descriptions = descriptions;
                service.ShowDialog(variableEditForm);

                // After the dialog closes, the grid is refreshed, the activity validated and the
                // file marked modified, whether or not anything changed.
                AutomationForm.RefreshPropertyGrid(activity);
                AutomationForm.ValidateCurrentActivity();
                AutomationForm.FileIsModified = true;
                // The edited entries are cast back to SetVariableDescription, and the new list is
                // returned as the property's value.
                value = variableEditForm.Descriptions.ConvertAll(d => (SetVariableDescription)d);

            }

            return value;
        }
    }
}
