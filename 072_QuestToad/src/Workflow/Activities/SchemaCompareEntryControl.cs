using Quest.Toad.Workflow.UI;
namespace Quest.Toad.Workflow.Activities
{
    using System;
    using System.Collections.Generic;
    using DevExpress.XtraEditors.Controls;
    using System.Workflow.ComponentModel.Compiler;
    using System.Windows.Forms;

    using Quest.Toad.Gui;

    /// <summary>
    /// SchemaCompare command entry control
    /// </summary>
    public sealed partial class SchemaCompareEntryControl : BaseEntryControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SchemaCompareEntryControl()
        {
            InitializeComponent();

            // The project file editor is focused first because it is the only field in bold and
            // the one that NoProject errors attach to.
            beProjectFile.Focus();
        }

        /// <summary>
        /// Gets Activity that is being edited.
        /// </summary>
        private SchemaCompareActivity Activity
        {
            // This cast throws if CurrentActivity is not a SchemaCompareActivity.
            get { return (SchemaCompareActivity)CurrentActivity; }
        }

        #region Base methods

        /// <summary>
        /// Loading values into controls.
        /// </summary>
        public override void LoadActivityValues()
        {
            // Each handler is detached while the stored value is loaded and then reattached.
            // Without this, filling the editors would fire the change handlers and write the same
            // values back into the activity.
            beProjectFile.EditValueChanged -= this.beProjectFile_EditValueChanged;
            beProjectFile.Text = beProjectFile.ToolTip = ((SchemaCompareActivity)CurrentActivity).ProjectFileName;
            beProjectFile.EditValueChanged += this.beProjectFile_EditValueChanged;

            beReportFile.EditValueChanged -= this.beReportFile_EditValueChanged;
            beReportFile.Text = beReportFile.ToolTip = Activity.SummaryReportFileName;
            beReportFile.EditValueChanged += this.beReportFile_EditValueChanged;

            cmbsSuffix.Activity = CurrentActivity;

            ceOverwrite.CheckedChanged -= this.ceOverwrite_CheckedChanged;
            ceOverwrite.Checked = Activity.Overwrite;
            ceOverwrite.CheckedChanged += this.ceOverwrite_CheckedChanged;

            beDetailReportFile.EditValueChanged -= this.beDetailReportFile_EditValueChanged;
            beDetailReportFile.Text = beDetailReportFile.ToolTip = Activity.DetailReportFileName;
            beDetailReportFile.EditValueChanged += this.beDetailReportFile_EditValueChanged;

            beSyncScript.EditValueChanged -= this.beSyncScript_EditValueChanged;
            beSyncScript.Text = beSyncScript.ToolTip = Activity.SyncScriptFileName;
            beSyncScript.EditValueChanged += this.beSyncScript_EditValueChanged;

            // This mirrors the rule in beSyncScript_EditValueChanged: the checkbox is enabled only
            // when the activity holds a non-empty script file name. It is set before the checked
            // state is loaded.
            ceExecuteSyncScript.Enabled = !String.IsNullOrEmpty(((SchemaCompareActivity)CurrentActivity).SyncScriptFileName);
            ceExecuteSyncScript.CheckedChanged -= this.ceExecuteSyncScript_CheckedChanged;
            ceExecuteSyncScript.Checked = Activity.ExecuteSyncScript;
            ceExecuteSyncScript.CheckedChanged += this.ceExecuteSyncScript_CheckedChanged;
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Called when a button is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A ButtonPressedEventArgs that contains the event data.</param>
        private void beProjectFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            switch (e.Button.Index)
            {
                case 0:     // Select project file
                {
                    var newProjectFile = SchemaCompareProjectPropertyEditor.GetCompareProject(beProjectFile.Text);
                    // Text is assigned only when the chosen project differs. Assigning Text fires
                    // the buffered EditValueChanged handler, so an unchanged pick causes no
                    // update.
                    if (!beProjectFile.Text.Equals(newProjectFile))
                    {
                        beProjectFile.Text = beProjectFile.ToolTip = newProjectFile;
                    }
                    break;
                }
                case 1:     // Edit Options
                {
                    DocumentForm queryForm = null;

                    // This walks up the parent chain and stops at the first parent that is a
                    // DocumentForm. If no ancestor is one, queryForm stays null and EditOptions
                    // receives null.
                    for (var ctrl = (Control)this; ctrl != null && queryForm == null; ctrl = ctrl.Parent)
                        queryForm = ctrl.Parent as DocumentForm;

                    // The activity is updated only when the options dialog reports success,
                    // through AfterEditOptionsCloseAction.
                    Activity.EditOptions(queryForm,
                    AfterEditOptionsCloseAction);
                    break;
                }
            }
        }

        private void AfterEditOptionsCloseAction(bool success)
        {
            if (success)
            {
                UpdateActivity();
            }
        }


        /// <summary>
        /// Called when text is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void beProjectFile_EditValueChanged(object sender, EventArgs e)
        {
            // The activity is updated only when UpdateTextEditControl returns true. Leave is wired
            // to this same handler, so leaving the field also runs this check once the buffered
            // 1000 ms delay is skipped.
            if (UpdateTextEditControl(beProjectFile, ((SchemaCompareActivity)CurrentActivity).ProjectFileName))
            {
                UpdateActivity(GetPropertyDescriptor("ProjectFileName"), beProjectFile.Text);
            }
        }

        /// <summary>
        /// Called when a button is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A ButtonPressedEventArgs that contains the event data.</param>
        private void beReportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var file = SelectFileEditor.GetFile(CurrentActivity, GetPropertyDescriptor("SummaryReportFileName"), beReportFile.Text);
            // A null or empty file from the selector leaves the current path unchanged. A
            // non-empty one is pushed into the activity through the EditValueChanged handler.
            if (!String.IsNullOrEmpty(file))
            {
                beReportFile.Text = beReportFile.ToolTip = file;
            }
        }

        /// <summary>
        /// Called when text is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void beReportFile_EditValueChanged(object sender, EventArgs e)
        {
            if (UpdateTextEditControl(beReportFile, ((SchemaCompareActivity)CurrentActivity).SummaryReportFileName))
            {
                UpdateActivity(GetPropertyDescriptor("SummaryReportFileName"), beReportFile.Text);
            }
        }

        /// <summary>
        /// Called when a button is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A ButtonPressedEventArgs that contains the event data.</param>
        private void beDetailReportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var file = SelectFileEditor.GetFile(CurrentActivity, GetPropertyDescriptor("DetailReportFileName"), beDetailReportFile.Text);
            // Same rule as the summary report: only a non-empty selection replaces the text.
            if (!String.IsNullOrEmpty(file))
            {
                beDetailReportFile.Text = beDetailReportFile.ToolTip = file;
            }
        }

        /// <summary>
        /// Called when text is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void beDetailReportFile_EditValueChanged(object sender, EventArgs e)
        {
            if (UpdateTextEditControl(beDetailReportFile, ((SchemaCompareActivity)CurrentActivity).DetailReportFileName))
            {
                UpdateActivity(GetPropertyDescriptor("DetailReportFileName"), beDetailReportFile.Text);
            }
        }

        /// <summary>
        /// Called when suffix is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
        {
            // The suffix is written on every SuffixChanged, without any comparison against the
            // stored value.
            UpdateActivity(GetPropertyDescriptor("Suffix"), cmbsSuffix.Suffix);
        }

        /// <summary>
        /// Called when check mark is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void ceOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActivity(GetPropertyDescriptor("Overwrite"), ceOverwrite.Checked);
        }

        /// <summary>
        /// Called when a button is clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A ButtonPressedEventArgs that contains the event data.</param>
        private void beSyncScript_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // A null or empty result leaves the current script path untouched. Otherwise the
            // assignment raises beSyncScript_EditValueChanged, which stores the path and
            // re-evaluates the checkbox.
            var newSyncScript = SchemaSynchronizationScriptPropertyEditor.GetSynchronizationScript((SchemaCompareActivity)CurrentActivity, beSyncScript.Text);
            if(!String.IsNullOrEmpty(newSyncScript))
            {
                beSyncScript.Text = beSyncScript.ToolTip = newSyncScript;
            }
        }

        /// <summary>
        /// Called when text is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void beSyncScript_EditValueChanged(object sender, EventArgs e)
        {
            if (UpdateTextEditControl(beSyncScript, ((SchemaCompareActivity)CurrentActivity).SyncScriptFileName))
            {
                UpdateActivity(GetPropertyDescriptor("SyncScriptFileName"), beSyncScript.Text);
            }
            // This runs whether or not the update above happened. It reads the activity's stored
            // name, not the editor text, so the checkbox follows what the activity actually holds.
            ceExecuteSyncScript.Enabled = !String.IsNullOrEmpty(((SchemaCompareActivity)CurrentActivity).SyncScriptFileName);
        }

        /// <summary>
        /// Called when check mark is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void ceExecuteSyncScript_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActivity(GetPropertyDescriptor("ExecuteSyncScript"), ceExecuteSyncScript.Checked);
        }

        #endregion

        /// <summary>
        /// Updating validation errors
        /// </summary>
        /// <param name="errors">Validation errors of the activity.</param>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> projectFileErrors = new List<string>();
            List<string> reportFileErrors = new List<string>();
            List<string> detailReportFileErrors = new List<string>();
            List<string> suffixErrors = new List<string>();
            List<string> syncScriptErrors = new List<string>();

            // Error numbers not listed below are ignored. Several errors for the same field are
            // collected into one list.
            foreach (ValidationError ve in errors)
            {
                switch (ve.ErrorNumber)
                {
                    case (int)SchemaCompareActivityErrors.NoProject:
                        projectFileErrors.Add(ve.ErrorText);
                        break;
                    // NotStructuredProject and InvalidFileName are both shown on the summary
                    // report field.
                    case (int)SchemaCompareActivityErrors.NotStructuredProject:
                    case (int)SchemaCompareActivityErrors.InvalidFileName:
                        reportFileErrors.Add(ve.ErrorText);
                        break;
                    // MacroInDetailFilePathOnly errors are shown on the detail report field.
                    // Suffix and InvalidOutputFileType errors go to the suffix box.
                    case (int)SchemaCompareActivityErrors.MacroInDetailFilePathOnly:
                        detailReportFileErrors.Add(ve.ErrorText);
                        break;
                    case (int)SchemaCompareActivityErrors.Suffix:
                    case (int)SchemaCompareActivityErrors.InvalidOutputFileType:
                        suffixErrors.Add(ve.ErrorText);
                        break;
                    case (int)SchemaCompareActivityErrors.InvalidScript:
                        syncScriptErrors.Add(ve.ErrorText);
                        break;
                }
            }

            // Every field is passed its list, even when the list is empty, so each call is made
            // with the current set of errors for that field.
            SetControlErrors(projectFileErrors, beProjectFile);
            SetControlErrors(reportFileErrors, beReportFile);
            SetControlErrors(detailReportFileErrors, beDetailReportFile);
            SetControlErrors(suffixErrors, cmbsSuffix);
            SetControlErrors(syncScriptErrors, beSyncScript);
         }
    }
}
