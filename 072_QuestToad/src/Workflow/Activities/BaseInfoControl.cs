/*
 * Lets the user edit the name, description, enabled state and stop-on-error setting of the current
 * workflow activity. LoadActivityValues copies the activity's values into the editors. While it
 * writes, it detaches each change handler and raises the loading flag so the writes are not sent
 * back. Each handler compares its editor with the activity's current value and sends only real
 * changes through UpdateActivity with a property descriptor. For a DefaultDescriptionActivity the
 * same editors map to ScriptName and Notes instead, and the status buttons are hidden.
 */
using System;
using System.Workflow.Activities;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Contains the properties of the base activity
    /// </summary>
    public partial class BaseInfoControl : BaseEntryControl
    {
        /// <summary>
        /// Holds the last name the activity accepted, so teName can be put back to it when
        /// UpdateActivity rejects a rename with ArgumentException.
        /// </summary>
        private string oldName = String.Empty;
        /// <summary>
        /// True only while LoadActivityValues runs; every handler checks it so filling the editors
        /// does not write back to the activity.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Default Constructor
        /// </summary>
        public BaseInfoControl()
        {
            InitializeComponent();
            teName.Focus();
        }

        /// <summary>
        /// Set again on every load. It decides whether the editors map to Name and Description or
        /// to ScriptName and Notes.
        /// </summary>
        private bool isDefaultDescrActivity = false;

        /// <summary>
        /// Initializes the controls to the values of the activity
        /// </summary>
        public override void LoadActivityValues()
        {
            loading = true;

            isDefaultDescrActivity = (this.CurrentActivity is DefaultDescriptionActivity);
            // The handler is detached around the assignment so loading does not fire an update,
            // and the chained assignment seeds oldName with the loaded name.
            teName.EditValueChanged -= new EventHandler(teName_EditValueChanged);
            oldName = teName.Text = (!isDefaultDescrActivity) ? CurrentActivity.Name : ((DefaultDescriptionActivity)CurrentActivity).ScriptName;
            teName.EditValueChanged += new EventHandler(teName_EditValueChanged);
            meDescription.EditValueChanged -= new EventHandler(meDescription_EditValueChanged);
            meDescription.Text = (!isDefaultDescrActivity) ? CurrentActivity.Description : ((DefaultDescriptionActivity)CurrentActivity).Notes;
            meDescription.EditValueChanged += new EventHandler(meDescription_EditValueChanged);
            if (CurrentActivity.Enabled)
                chbEnabled.Checked = true;
            else
                chbDisabled.Checked = true;
            BaseActivity act = CurrentActivity as BaseActivity;
            // Stop on Error applies only to a BaseActivity; for any other activity the check box
            // is hidden and its value left untouched.
            ckStopOnError.Visible = !(act == null);
            if (act != null)
            {
                ckStopOnError.CheckedChanged -= new EventHandler(ckStopOnError_CheckedChanged);
                // Only ErrorAction.stopOnError checks the box; every other action shows as
                // unchecked.
                ckStopOnError.Checked = act.OnError == ErrorAction.stopOnError;
                ckStopOnError.CheckedChanged += new EventHandler(ckStopOnError_CheckedChanged);
            }

            if (isDefaultDescrActivity)
            {
                lbName.Text = "Script Name";
                lbDescription.Text = "Notes";
                lbStatus.Visible = chbEnabled.Visible = chbDisabled.Visible = false;
            }
            loading = false;
        }
        /// <summary>
        /// Handles the EditValueChanged 
        /// </summary>
        /// <param name="sender">Sender of the message</param>
        /// <param name="e">Arguments of the message</param>
        private void teName_EditValueChanged(object sender, EventArgs e)
        {
            // The designer also wires this handler to Leave, so it can run twice for one edit. The
            // trimmed comparison makes the second call do nothing; for example typing "Orders "
            // over "Orders" sends no update.
            String name = (!isDefaultDescrActivity) ? CurrentActivity.Name : ((DefaultDescriptionActivity)CurrentActivity).ScriptName;
            if (!loading && !teName.Text.Trim().Equals(name.Trim()))
            {
                try
                {
                    this.UpdateActivity(GetPropertyDescriptor((!isDefaultDescrActivity) ? "Name" : "ScriptName"), teName.Text.Trim());
                    oldName = teName.Text.Trim();
                }
                catch (ArgumentException)
                {
                    // The restore runs with the handler detached so writing oldName back does not
                    // retry the rejected update.
                    teName.EditValueChanged -= new EventHandler(teName_EditValueChanged);
                    teName.Text = oldName;
                    teName.EditValueChanged += new EventHandler(teName_EditValueChanged);
                }
            }
        }
        /// <summary>
        /// Handles the EditValueChanged 
        /// </summary>
        /// <param name="sender">Sender of the message</param>
        /// <param name="e">Arguments of the message</param>
        private void meDescription_EditValueChanged(object sender, EventArgs e)
        {
            String description = (!isDefaultDescrActivity) ? CurrentActivity.Description : ((DefaultDescriptionActivity)CurrentActivity).Notes;
            // Same trimmed comparison as the name. A rejected description has no rollback, so any
            // exception from UpdateActivity propagates.
            if (!loading && !meDescription.Text.Trim().Equals(description.Trim()))
                UpdateActivity(GetPropertyDescriptor((!isDefaultDescrActivity) ? "Description" : "Notes"),
                meDescription.Text.Trim());
        }
        /// <summary>
        /// Handles the Click 
        /// </summary>
        /// <param name="sender">Sender of the message</param>
        /// <param name="e">Arguments of the message</param>
        private void chbEnabled_Click(object sender, EventArgs e)
        {
            // Both buttons share GroupIndex 1, so a click checks one and clears the other; the
            // click writes Enabled as true here and false in the Disabled handler.
            if (!loading)
                UpdateActivity(GetPropertyDescriptor("Enabled"), true);
        }
        /// <summary>
        /// Handles the Click 
        /// </summary>
        /// <param name="sender">Sender of the message</param>
        /// <param name="e">Arguments of the message</param>
        private void chbDisabled_Click(object sender, EventArgs e)
        {
            if (!loading)
                UpdateActivity(GetPropertyDescriptor("Enabled"), false);
        }

        private void ckStopOnError_CheckedChanged(object sender, EventArgs e)
        {
            // Checked maps to stopOnError and unchecked to continueOnError.
            if (!loading)
                UpdateActivity(GetPropertyDescriptor("OnError"), ckStopOnError.Checked ? ErrorAction.stopOnError : ErrorAction.continueOnError);
        }
    }
}
