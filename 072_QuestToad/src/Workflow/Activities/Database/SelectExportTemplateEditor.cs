/*
 * Supplies the property-grid drop-down used to pick the export template path of an export wizard
 * activity. EditValue fills a list with a Build entry, an Edit entry when a path is already set, a
 * Browse entry and, if the project manager is enabled, its .txp files. A click on the list closes
 * the drop-down through the stored editor service. After the drop-down closes, the selection
 * decides what happens. Build and Edit first make sure a database connection is available, then
 * run the export wizard. Browse opens a file dialog. Each chosen file is stored as a relative
 * path, and a cancelled or empty choice returns the original value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Quest.Toad.ImportExport;
using System.Drawing.Design;
using System.IO;
using DevExpress.XtraEditors;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Controls;
using Quest.Toad.Gui.Confirmations;
using Global = Quest.Toad.Util.Global;
using Quest.Toad.ProjectManager;
using Quest.Toad.Settings;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class SelectExportTemplateEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so the click handler can close the drop-down; it is replaced on every
        /// EditValue call.
        /// </summary>
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown style makes the grid show an arrow button that hosts the list control below
            // the property.
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Non-string values are returned untouched; null is treated like a string.
            if (value == null || value.GetType() == typeof(string))
            {
                ExportWizardActivity exportWizardActivity = context.Instance as ExportWizardActivity;

                // Without the editor service no list is shown and the value comes back unchanged.
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // Show the list of import template files that are in the Project Manager
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Global.ImageList;
                    // Any click closes the drop-down, so DropDownControl returns with the clicked
                    // item still selected.
                    fileListControl.MouseClick += new System.Windows.Forms.MouseEventHandler(fileListControl_MouseClick);

                    // Build is always at index 0, which is how it is recognised after the
                    // drop-down closes.
                    fileListControl.Items.Add("Build export template...", CompositeImageManager.CompositeImageIndex(31, 206));
                    if (!string.IsNullOrEmpty(value as string))
                    {
                        // With Edit present the list reads Build, Edit, Browse, then project
                        // files. Without it, project files start at index 2, so Edit and Browse
                        // are recognised by text rather than by index.
                        fileListControl.Items.Add("Edit selected template...", CompositeImageManager.CompositeImageIndex(31, 206));
                    }
                    fileListControl.Items.Add("Browse...", 5);
                    // Nothing is preselected, so a dropdown closed without a click leaves the value
                    // unchanged.
                    fileListControl.SelectedIndex = -1;

                    if (AutomationSettings.Instance.UseProjectManager)
                    {
                        // Each project file is wrapped in a FileDescription so the project-file
                        // branch can read its full name back from the item value.
                        string[] projectFiles = ProjectManagerControl.GetProjectFileList(".txp");
                        foreach (var file in projectFiles)
                        {
                            FileDescription fd = new FileDescription();
                            fd.FileName = file;
                            fileListControl.Items.Add(fd, CompositeImageManager.CompositeImageIndex(31, 206));
                        }
                    }

                    // Blocks until the drop-down closes, either by a click or by the user
                    // dismissing it.
                    service.DropDownControl(fileListControl);
                    if (fileListControl.SelectedIndex == 0)
                    {
                        // Any failed connection check clears this flag and shows a warning, and
                        // the wizard is not started.
                        bool dbContinue = true;

                        // For an activity using the automation connection inside a loop branch,
                        // only the global current connection matters. Elsewhere, its connection
                        // description must resolve to a node.
                        if (exportWizardActivity.UseAutomationConnection)
                        {
                            if (exportWizardActivity.Parent is LoopConnectionsBranchActivity)
                            {
                                if (Global.CurrentConnection == null)
                                {
                                   dbContinue = false;
                                   ShowMustHaveAnActiveConnectionMessage();
                                }
                            }
                            else
                            {
                                ConnectionDescription cd = exportWizardActivity.ConnectionDescription;
                                // A null node means the described connection is not available.
                                Grouping.Node n = cd.GetNode(cd);
                                if (n == null)
                                {
                                    dbContinue = false;
                                    ShowConnectionIsNotAvailableMessage(cd.Description);
                                }
                                else
                                {
                                    if (exportWizardActivity.Connection != null)
                                    {
                                        Connection dbConn = exportWizardActivity.Connection.DatabaseConnection;
                                        // With no database connection on the activity and no
                                        // current connection the wizard cannot run. With one on
                                        // the activity but none current, the activity connects
                                        // itself. With both present, nothing is done.
                                        if (dbConn == null && Global.CurrentConnection == null)
                                        {
                                            dbContinue = false;
                                            ShowMustHaveAnActiveConnectionMessage();
                                        }
                                        else if (dbConn != null && Global.CurrentConnection == null)
                                        {
                                            exportWizardActivity.Connection.Connect(null, exportWizardActivity);
                                        }
                                    }
                                }
                            }
                        }
                        else if (Global.CurrentConnection == null)
                        {
                            dbContinue = false;
                            ShowMustHaveAnActiveConnectionMessage();
                        }
                        if (dbContinue)
                        {
                            // Export a supported file type
                            string templateFileName = Quest.Toad.ImportExport.ExportWizard.ExportForAutomation(string.Empty, null);
                            // A cancelled wizard returns an empty name, which keeps the old path.
                            value = !string.IsNullOrEmpty(templateFileName) ? Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath(templateFileName) : value;
                        }
                    }
                    else if (fileListControl.SelectedItem?.ToString() == "Edit selected template...")
                    {
                        bool dbContinue = true;

                        if (exportWizardActivity.UseAutomationConnection)
                        {
                            if (exportWizardActivity.Parent is LoopConnectionsBranchActivity)
                            {
                                if (Global.CurrentConnection == null)
                                {
                                    dbContinue = false;
                                    ShowMustHaveAnActiveConnectionMessage();
                                }
                            }
                            else
                            {
                                ConnectionDescription cd = exportWizardActivity.ConnectionDescription;
                                Grouping.Node n = cd.GetNode(cd);
                                if (n == null)
                                {
                                    dbContinue = false;
                                    ShowConnectionIsNotAvailableMessage(cd.Description);
                                }
                                else
                                {
                                    if (exportWizardActivity.Connection != null)
                                    {
                                        Connection dbConn = exportWizardActivity.Connection.DatabaseConnection;
                                        if (dbConn == null && Global.CurrentConnection == null)
                                        {
                                            dbContinue = false;
                                            ShowMustHaveAnActiveConnectionMessage();
                                        }
                                        else if (dbConn != null && Global.CurrentConnection == null)
                                        {
                                            exportWizardActivity.Connection.Connect(null, exportWizardActivity);
                                        }
                                    }
                                }
                            }
                        }
                        else if (Global.CurrentConnection == null)
                        {
                            dbContinue = false;
                            ShowMustHaveAnActiveConnectionMessage();
                        }
                        if (dbContinue)
                        {
                            // Edit the current template                            
                            string templateFileName = Quest.Toad.ImportExport.ExportWizard.ExportForAutomation((string)value, null);
                            // Cancelling the edit also keeps the value.
                            value = !string.IsNullOrEmpty(templateFileName) ? Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath(templateFileName) : value;
                        }
                    }
                    else if (fileListControl.SelectedItem?.ToString() == "Browse...")
                    {
                        // Browse offers .txp files first, with all files as a second filter.
                        OpenFileDialog openFileDialog = new OpenFileDialog();

                        openFileDialog.Title = "Select Export Template File";
                        openFileDialog.DefaultExt = "txp";
                        openFileDialog.Filter = "Export template files (*.txp)|*.txp|All files (*.*)|*.*";
                        // The folder last used for a browse is preferred; otherwise the dialog
                        // opens in the project manager directory.
                        if (!string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
                        {
                            openFileDialog.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
                        }
                        else
                        {
                            openFileDialog.InitialDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
                        }
                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Use the relative path of the selected file.
                            value = Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath(openFileDialog.FileName);
                            // The chosen file's folder is remembered for the next browse.
                            AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(openFileDialog.FileName);
                        }
                    }
                    else if (fileListControl.SelectedIndex > 0)
                    {
                        // An item from the Project Manager was selected.
                        // Use the relative path of the selected file.
                        value = Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath((fileListControl.Items[fileListControl.SelectedIndex].Value as FileDescription).FileName);
                    }
                }
            }
            // If nothing was chosen, the dialog was cancelled or a connection check failed, the
            // incoming value is returned unchanged.
            return value;
        }

        private void ShowMustHaveAnActiveConnectionMessage()
        {
            // The warning has only an OK button, and its result is not used.
            ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(this.GetType(), "You must have an active connection to use the Export Wizard."), null);
        }

        private void ShowConnectionIsNotAvailableMessage(string descr)
        {
            // The connection's description is passed as the message argument so the user sees
            // which connection is missing.
            ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(this.GetType(), "Connection {0} is not available", descr), null);
        }

        void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            // A click on empty space also closes the list, leaving no selection and so no change.
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
