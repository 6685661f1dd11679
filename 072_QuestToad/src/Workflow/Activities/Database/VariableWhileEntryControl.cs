/*
 * Edits a VariableWhileBranchActivity's condition and loop limit through a bind-variable
 * expression control and a spin edit, writing each change back with UpdateActivity.
 * LoadActivityValues copies the activity's values into both controls while the loading flag is
 * set, so change events raised by that copy are not written back to the activity. Each handler
 * writes only when the edited value differs from the activity's current one.
 * UpdateValidationErrors shows every validation error against the expression control.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Windows.Forms.Design;
using System.Workflow.Activities;
using System.Security.Permissions;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Controls;
using Quest.Toad.Automation;
using System.Windows.Forms;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Util;
using System.Drawing.Design;
using Quest.Toad.Workflow;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Container;
using System.Drawing.Imaging;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    public partial class VariableWhileEntryControl : BaseEntryControl
    {
        /// <summary>
        /// True only while LoadActivityValues fills the controls; both change handlers check it and
        /// do nothing while it is set.
        /// </summary>
        private bool loading;

        public VariableWhileEntryControl()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because the expression control is created
            // there.
            bindVarExpressionControl1.OnConditionChanged += new ConditionChanged(bindVarExpressionControl1_OnConditionChanged);
        }

        public override void LoadActivityValues()
        {
            loading = true;

            bindVarExpressionControl1.Activity = this.CurrentActivity;
            bindVarExpressionControl1.Expression = ((VariableWhileBranchActivity)this.CurrentActivity).Condition;
            // Setting Text can raise the spin edit's change event; the loading flag keeps that
            // event from writing the value back.
            tseLoopLimit.Text = ((VariableWhileBranchActivity)this.CurrentActivity).LoopLimit.ToString();
            loading = false;
        }

        void bindVarExpressionControl1_OnConditionChanged(string condition)
        {
            string cond = bindVarExpressionControl1.Expression;
            // Reads the control's Expression rather than the event argument, and skips the update
            // when it equals the stored condition, so no redundant property change is made.
            if (!loading && !((VariableWhileBranchActivity)this.CurrentActivity).Condition.Equals(cond))
            {
                UpdateActivity(GetPropertyDescriptor("Condition"), cond);
            }
        }

        /// <summary>
        /// Also wired to the spin edit's Leave event in the designer, so leaving the field commits
        /// the value as well.
        /// </summary>
        private void tseLoopLimit_EditValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                int loopLimit;
                try
                {
                    // The digits-only mask means empty text gives a FormatException, and digits
                    // beyond int range, e.g. "99999999999", give an OverflowException; both reset
                    // the editor and the limit to 0.
                    loopLimit = int.Parse(tseLoopLimit.Text);
                }
                catch (FormatException)
                {
                    tseLoopLimit.Value = loopLimit = 0;
                    tseLoopLimit.Refresh();
                }
                catch (OverflowException)
                {
                    tseLoopLimit.Value = loopLimit = 0;
                    tseLoopLimit.Refresh();
                }
                // Only a changed limit is written, so re-entering the current value, or a 0 after
                // a reset when the limit is already 0, updates nothing.
                if (loopLimit != ((VariableWhileBranchActivity)this.CurrentActivity).LoopLimit)
                {
                    UpdateActivity(GetPropertyDescriptor("LoopLimit"), loopLimit);
                }
            }
        }

        /// <summary>
        /// Every error number, including the 100, 200 and 300 the validator uses for the condition,
        /// takes the same path, so all texts end up on the expression control.
        /// </summary>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> errorStrings = new List<string>();

            foreach (ValidationError error in errors)
            {
                switch (error.ErrorNumber)
                {
                    case 100:
                    case 200:
                    case 300:
                        errorStrings.Add(error.ErrorText);
                        break;

                    default:
                        errorStrings.Add(error.ErrorText);
                        break;
                }
            }

            SetControlErrors(errorStrings, bindVarExpressionControl1);
        }
    }
}
