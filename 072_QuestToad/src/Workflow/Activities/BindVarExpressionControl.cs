/*
 * Provides a panel for building an expression string: choosing a category in lbxType fills
 * lbxOptions with variable names, operators or function names, and selecting an option shows its
 * description. Double-clicking an option, or pressing Enter on it, appends it to the expression
 * text. The Test button runs the text through BindVariableCheck against the assigned Activity and
 * shows either the evaluated result or a warning in rtxtbResult. The Activity property must be set
 * for variables to be listed and for the Test button to be enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Automation;
using Quest.Toad.Util;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// The UserControl which provides a graphical 
    /// interface for editing expressions.
    /// </summary>
    public sealed partial class BindVarExpressionControl : UserControl
    {
        /// <summary>
        /// Raised with the current expression text; it is driven by tedtExpression's
        /// EditValueChanged, which the designer sets to buffered firing with a 1000 delay.
        /// </summary>
        public event ConditionChanged OnConditionChanged;

        public BindVarExpressionControl()
        {
            InitializeComponent();
        }

        private void tedtExpression_TextChanged(object sender, EventArgs e)
        {
            // The null check covers the case where nothing has subscribed.
            if (OnConditionChanged != null)
                OnConditionChanged.Invoke(this.tedtExpression.Text);
        }

        private void lbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The option list is cleared on every category change so entries from the previous
            // category never mix with the new ones; if nothing is selected it stays empty.
            lbxOptions.Items.Clear();
            if (lbxType.SelectedValue != null)
            {
                switch (lbxType.SelectedValue.ToString())
                {
                    case "Variables":
                        if (Activity != null)
                        {
                            lbxOptions.SortOrder = SortOrder.Ascending;
                            // Each name is wrapped in '#' because the item text is inserted into
                            // the expression as-is, e.g. a variable Count is listed and inserted
                            // as #Count#.
                            foreach (VariableDescription desc in BindVariableCheck.GetVisibleAutomationVars(Activity, new VarType[0], -1))
                                lbxOptions.Items.Add("#" + desc.Variable_Name + "#");
                        }
                        else
                        {
                            lbxOptions.Items.Add(Global.GetString(this.GetType(), "List of variables is not available (activity is not specified)"));
                        }

                        break;

                    case "Operators":
                        // Operators keep table order because lbxOptions_SelectedIndexChanged looks
                        // up the description by row index in Operators, so sorting would pair
                        // items with the wrong descriptions.
                        lbxOptions.SortOrder = SortOrder.None;
                        // Column 0 of each table row is the text shown and inserted; for
                        // operators, column 1 is the description.
                        for (int i = 0; i < BindVariableCheck.Operators.GetLength(0); i++)
                            lbxOptions.Items.Add(BindVariableCheck.Operators[i, 0]);

                        break;

                    case "Date Functions":
                        lbxOptions.SortOrder = SortOrder.Ascending;
                        for (int i = 0; i < BindVariableCheck.DateFunctions.GetLength(0); i++)
                            lbxOptions.Items.Add(BindVariableCheck.DateFunctions[i, 0]);

                        break;

                    case "Math Functions":
                        lbxOptions.SortOrder = SortOrder.Ascending;
                        for (int i = 0; i < BindVariableCheck.MathFunctions.GetLength(0); i++)
                            lbxOptions.Items.Add(BindVariableCheck.MathFunctions[i, 0]);

                        break;

                    case "String Functions":
                        lbxOptions.SortOrder = SortOrder.Ascending;
                        for (int i = 0; i < BindVariableCheck.StringFunctions.GetLength(0); i++)
                            lbxOptions.Items.Add(BindVariableCheck.StringFunctions[i, 0]);

                        break;
                }

                // Selecting the first item fires lbxOptions_SelectedIndexChanged, so the
                // description pane is refreshed at once; an empty list gets -1 and a cleared
                // description.
                lbxOptions.SelectedIndex = (lbxOptions.Items.Count > 0 ? 0 : -1);
            }
        }

        private void lbxOptions_DoubleClick(object sender, EventArgs e)
        {
            if (lbxOptions.SelectedIndex > -1)
            {
                // The item is appended to the end of the text, not inserted at the caret.
                tedtExpression.Text += lbxOptions.Items[lbxOptions.SelectedIndex].ToString();
            }
        }

        private void lbxOptions_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Enter behaves like a double-click; Handled stops the key from being processed
                // further.
                lbxOptions_DoubleClick(sender, e);
                e.Handled = true;
            }
        }

        private void lbxOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbxOptions.SelectedIndex > -1)
            {
                if (lbxType.SelectedValue != null)
                {
                    switch (lbxType.SelectedValue.ToString())
                    {
                        case "Operators":
                            rtxtbDescription.Text = BindVariableCheck.Operators[lbxOptions.SelectedIndex, 1];
                            break;

                        case "Date Functions":
                        case "Math Functions":
                        case "String Functions":
                            // Function descriptions are looked up by name, so the ascending sort
                            // used for these categories does not affect them.
                            rtxtbDescription.Text = BindVariableCheck.GetFunctionDescription(lbxOptions.SelectedValue.ToString());
                            break;

                        default:
                            rtxtbDescription.Text = string.Empty;
                            break;
                    }
                }
            }
            else
            {
                rtxtbDescription.Text = string.Empty;
            }
        }

        private void sbtnTest_Click(object sender, EventArgs e)
        {
            string Expr = string.Empty;
            rtxtbResult.ForeColor = Color.RoyalBlue;
            List<string> errorMessages = new List<string>();
            // With no activity the raw text is used and errorMessages stays the empty list created
            // above.
            string BoundExprValue = activity != null ? BindVariableCheck.SubstituteVars(activity, tedtExpression.Text, out errorMessages) : tedtExpression.Text;
            
            // Substitution errors take precedence over every other check.
            if (errorMessages.Count > 0)
            {
                rtxtbResult.ForeColor = Color.Red;
                Expr = BindVariableCheck.ExprBindWarningString(errorMessages);
            }
            else if (BindVariableCheck.VariableNameList(BoundExprValue).Count == 0)
            {
                try
                {
                    // check for obsolete var references
                    List<string> obsoleteVars = BindVariableCheck.CheckForObsoleteVarRefs(activity, BoundExprValue);
                    // Obsolete variable references are reported before any evaluation is
                    // attempted.
                    if (obsoleteVars.Count > 0)
                    {
                        rtxtbResult.ForeColor = Color.Red;
                        Expr = BindVariableCheck.ObsoleteBindWarningString(obsoleteVars);
                    }
                    else if (BoundExprValue.Equals(tedtExpression.Text))
                    {
                        // Evaluation only happens when substitution left the text unchanged; a
                        // changed text goes to the design-time warning below.
                        Expr = BindVariableCheck.EvaluateExpression(BindVariableCheck.GetExprValueFromObject(BoundExprValue));
                    }
                    else 
                    {
                        rtxtbResult.ForeColor = Color.Red;
                        Expr = Global.GetString(typeof(BindVarExpressionControl), "Expression cannot be evaluated at design-time.");
                    }
                }
                catch (Exception ex)
                {
                    rtxtbResult.ForeColor = Color.Red;
                    // Any evaluation failure is shown as its message in red instead of
                    // propagating.
                    Expr = ex.Message;
                }
            }
            else
            {
                // Variable names still present after substitution mean the value cannot be
                // computed here.
                rtxtbResult.ForeColor = Color.Red;
                Expr = Global.GetString(typeof(BindVarExpressionControl), "Expression cannot be evaluated at design-time.");
            }
            rtxtbResult.Text = Expr;
        }

        public string Expression
        {
            get { return tedtExpression.Text; }
            set { tedtExpression.Text = value; }
        }

        public Activity Activity
        {
            get { return activity; }
            set 
            { 
                activity = value;
                // The Test button is enabled only while an activity is assigned.
                this.sbtnTest.Enabled = (activity != null);
            }
        }

        private Activity activity = null;
    }
}
