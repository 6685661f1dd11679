/*
 * Binds the settings of an ExecuteToEditorActivity to the controls of this entry panel.
 * LoadActivityValues copies the stored row-count variable, editor file name, suffix and append
 * flag into the controls. Each control's change handler writes the edited value back through
 * UpdateActivity, using the property descriptor of the same name. The loading flag, along with
 * handlers detached during assignments, keeps the initial load from being recorded as edits.
 * Connection choices come from the embedded SQL control's connChanged event, and
 * UpdateValidationErrors sends validation errors by property name to the control that displays
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ProjectManager;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    public partial class ExecuteToEditorEntryControl : BaseEntryControl
    {
        /// <summary>
        /// True only while LoadActivityValues runs; the file-name, selection and check-box handlers
        /// test it and ignore events caused by programmatic assignments.
        /// </summary>
        bool loading = false;

        public ExecuteToEditorEntryControl()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so that the embedded control exists;
            // ConnChanged forwards connection selections to the activity.
            this.baseSQLEntryControl1.connChanged += new Quest.Toad.Workflow.Activities.ConnectionChanged(this.ConnChanged);
            this.baseSQLEntryControl1.Focus();
        }

        public override void LoadActivityValues()
        {
            loading = true;
            // The SQL sub-control is given the same activity, so its connection and SQL come from
            // that activity.
            baseSQLEntryControl1.CurrentActivity = CurrentActivity;

            // Detached while the stored value is placed in the box, so the assignment is not
            // written back as an edit; it is reattached right after.
            this.teRowCountVarName.EditValueChanged -= new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            this.teRowCountVarName.Text = ((ExecuteToEditorActivity)CurrentActivity).RowCountVar;
            this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);

            cmbeeToadEditorFile.IntervalExpired -= new EventHandler(cmbeeToadEditorFile_IntervalExpired);
            cmbeeToadEditorFile.Interval = 0; // turn interval off while we set the file name
            cmbeeToadEditorFile.Text = cmbeeToadEditorFile.ToolTip = ((ExecuteToEditorActivity)CurrentActivity).EditorFileName;
            cmbeeToadEditorFile.Interval = 1000;  // back on
            cmbeeToadEditorFile.IntervalExpired += new EventHandler(cmbeeToadEditorFile_IntervalExpired);

            // The suffix control receives the activity itself rather than a value copied from it.
            cmbsSuffix.Activity = CurrentActivity;

            ceAppendResults.CheckedChanged -= new EventHandler(ceAppendResults_CheckedChanged);
            ceAppendResults.Checked = ((ExecuteToEditorActivity)CurrentActivity).AppendResults;
            ceAppendResults.CheckedChanged += new EventHandler(ceAppendResults_CheckedChanged);

            loading = false;
        }

        private void ConnChanged(ConnectionDescription connDesc)
        {
            // Detached while the activity is updated, so a connChanged raised during
            // UpdateActivity does not call this method again.
            baseSQLEntryControl1.connChanged -= new Quest.Toad.Workflow.Activities.ConnectionChanged(this.ConnChanged);
            // The object casts make this a reference comparison: the same instance is never
            // written back, but an equal yet separate ConnectionDescription is.
            if ((object)connDesc != (object)((ExecuteToEditorActivity)CurrentActivity).ConnectionDescription)
            {
                UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connDesc);
            }
            baseSQLEntryControl1.connChanged += new Quest.Toad.Workflow.Activities.ConnectionChanged(this.ConnChanged);
        }

        private void teRowCountVarName_EditValueChanged(object sender, EventArgs e)
        {
            // Runs both on the buffered EditValueChanged (1000 ms delay in the designer) and on
            // Leave. The trimmed text is written only when it differs from the stored value, so
            // for example typing " cnt " stores "cnt", and the second event for the same edit then
            // does nothing.
            string rowCountVar = this.teRowCountVarName.Text.Trim();
            if (!rowCountVar.Equals(((ExecuteToEditorActivity)CurrentActivity).RowCountVar))
            {
                UpdateActivity(GetPropertyDescriptor("RowCountVar"), rowCountVar);
            }
        }

        private void cmbeeToadEditorFile_Enter(object sender, EventArgs e)
        {
            // The list is rebuilt each time the box is entered. It stays empty when the settings
            // instance is null or Project Manager is not in use.
            cmbeeToadEditorFile.Properties.Items.Clear();
            if (AutomationSettings.Instance != null && AutomationSettings.Instance.UseProjectManager)
            {
                // Only .tef files are listed, and each path is wrapped in a FileDescription so the
                // selection handler can recover it.
                string[] files = ProjectManagerControl.GetProjectFileList(new string[] { ".tef" });
                foreach (string file in files)
                {
                    FileDescription fileDescription = new FileDescription();
                    fileDescription.FileName = file;
                    cmbeeToadEditorFile.Properties.Items.Add(fileDescription);
                }
            }
        }

        private void cmbeeToadEditorFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Indexes follow the order of the designer's button collection: 1 is the browse button
            // and 2 is the open-in-Editor glyph. Any other index takes no action here.
            switch (e.Button.Index)
            {
                case 1: // Browse to select or create the file (*.tef)
                    {
                        string filename = SelectFileEditor.GetFile(CurrentActivity, GetPropertyDescriptor("EditorFileName"), cmbeeToadEditorFile.Text);
                        // Only the box text and tooltip change here; writing to the activity is
                        // left to the IntervalExpired handler, which the designer also wires to
                        // Leave.
                        if (!cmbeeToadEditorFile.Text.Equals(filename))
                        {
                            cmbeeToadEditorFile.Text = cmbeeToadEditorFile.ToolTip = filename;
                        }
                    }
                    break;

                case 2: // Click glyph to open file in the Editor
                    {
                        // Checks run in order: no name at all, then a name with no file on disk,
                        // and only then is the file opened in the main form.
                        if (String.IsNullOrEmpty(cmbeeToadEditorFile.Text))
                        {
                            ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(this.GetType(), "There is no Toad Editor file to edit."));
                        }
                        else if (!File.Exists(cmbeeToadEditorFile.Text))
                        {
                            ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(this.GetType(), "This Toad Editor file has not been created."));
                        }
                        else
                        {
                            Global.MainForm.OpenFile(cmbeeToadEditorFile.Text);
                        }
                    }
                    break;
            }
        }

        // set file name after delay
        private void cmbeeToadEditorFile_IntervalExpired(object sender, EventArgs e)
        {
            // Ignored during loading; the activity is updated only when UpdateTextEditControl
            // returns true for this control and the stored file name.
            if (!loading && UpdateTextEditControl(cmbeeToadEditorFile, ((ExecuteToEditorActivity)CurrentActivity).EditorFileName))
            {
                UpdateActivity(GetPropertyDescriptor("EditorFileName"), cmbeeToadEditorFile.Text);
            }
        }

        private void cmbeeToadEditorFile_SelectedValueChanged(object sender, EventArgs e)
        {
            // A bare name with no directory that was picked from the project list is replaced
            // with the full path held by that FileDescription; the handler is detached so the
            // replacement does not re-enter.
            if (!loading && cmbeeToadEditorFile.SelectedIndex >= 0 && cmbeeToadEditorFile.Text.Trim().Equals(Path.GetFileName(cmbeeToadEditorFile.Text.Trim())))
            {
                cmbeeToadEditorFile.SelectedValueChanged -= new EventHandler(cmbeeToadEditorFile_SelectedValueChanged);
                cmbeeToadEditorFile.Text = (cmbeeToadEditorFile.Properties.Items[cmbeeToadEditorFile.SelectedIndex] as FileDescription).FileName;
                cmbeeToadEditorFile.SelectedValueChanged += new EventHandler(cmbeeToadEditorFile_SelectedValueChanged);
            }
        }

        private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
        {
            // Writes whatever suffix the suffix control currently reports to the activity's Suffix
            // property.
            UpdateActivity(GetPropertyDescriptor("Suffix"), cmbsSuffix.Suffix);
        }

        private void ceAppendResults_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                // Detached during the update so that a CheckedChanged raised while the activity
                // changes is not handled a second time.
                ceAppendResults.CheckedChanged -= new EventHandler(ceAppendResults_CheckedChanged);
                UpdateActivity(GetPropertyDescriptor("AppendResults"), ceAppendResults.Checked);
                ceAppendResults.CheckedChanged += new EventHandler(ceAppendResults_CheckedChanged);
            }
        }

        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            // Errors are grouped per property, and errors for any other property are ignored here.
            // All three controls are passed their list even when it is empty. For example, two
            // EditorFileName errors and one RowCountVar error give the file box 2 messages, the
            // row-count box 1 and the suffix control 0.
            List<String> fileNameErrors = new List<string>();
            List<String> suffixErrors = new List<string>();
            List<String> rowCountVarErrors = new List<string>();
            foreach (ValidationError error in errors)
            {
                switch (error.PropertyName)
                {
                    case "EditorFileName":
                        fileNameErrors.Add(error.ErrorText);
                        break;

                    case "Suffix":
                        suffixErrors.Add(error.ErrorText);
                        break;

                    case "RowCountVar":
                        rowCountVarErrors.Add(error.ErrorText);
                        break;
                }
            }
            SetControlErrors(fileNameErrors, cmbeeToadEditorFile);
            SetControlErrors(suffixErrors, cmbsSuffix);
            SetControlErrors(rowCountVarErrors, teRowCountVarName);
        }
    }
}
