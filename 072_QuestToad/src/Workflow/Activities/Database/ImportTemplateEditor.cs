/*
 * Drop-down property editor for an import wizard activity's template path. It lists commands
 * (build a template, edit the current one when a value exists, browse) followed by the .tim files
 * of the project manager, then shows the list through the editor service. After the drop-down
 * closes it maps the chosen entry to a new relative path. The service reference is kept in a field
 * so the list's click handler can close the drop-down. Building and editing first check that a
 * usable connection exists; when it doesn't, they show a warning and the old value is kept.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;

using DevExpress.XtraEditors;

using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.Properties;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class ImportTemplateEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call and read by the click handler, which uses it to close the
        /// drop-down that call opened.
        /// </summary>
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The DropDown style makes the property grid show an arrow button and call EditValue
            // with a provider that can host the list below the property.
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only a null or string value is edited; a value of any other type is returned
            // untouched.
            if (value == null || value.GetType() == typeof(String))
            {
                // The instance whose property is being edited; the build and edit branches read
                // its connection settings.
                var activity = context.Instance as ImportWizardActivity;

                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    var fileListControl = new ImageListBoxControl { ImageList = Global.ImageList };
                    fileListControl.MouseClick += fileListControl_MouseClick;

                    // The build command is always at index 0, and the check after the drop-down
                    // relies on that position.
                    fileListControl.Items.Add("Build import template...", CompositeImageManager.CompositeImageIndex(new int[] { 30, 206 }));

                    // The edit command appears only when a non-empty path is already set, which
                    // shifts the later items by one, so the code below identifies commands by
                    // their text rather than by index.
                    if (!String.IsNullOrEmpty(value as String))
                        fileListControl.Items.Add("Edit selected template...", CompositeImageManager.CompositeImageIndex(new int[] { 31, 206 }));

                    fileListControl.Items.Add("Browse...", 5);

                    // Nothing is preselected, so a drop-down closed without a click leaves the
                    // value unchanged.
                    fileListControl.SelectedIndex = -1;

                    // Project files are appended after the commands, each carried as a
                    // FileDescription in the item's value so its full name can be read back later.
                    if (AutomationSettings.Instance.UseProjectManager)
                    {
                        string[] fileList = ProjectManager.ProjectManagerControl.GetProjectFileList(new string[] { ".tim" });

                        foreach (string file in fileList)
                        {
                            FileDescription fd = new FileDescription();
                            fd.FileName = file;
                            fileListControl.Items.Add(fd, CompositeImageManager.CompositeImageIndex(new int[] { 30, 206 }));
                        }
                    }

                    // Blocks until the drop-down is closed, either by the click handler or by the
                    // user dismissing it; the selection is read only after that.
                    service.DropDownControl(fileListControl);

                    if (fileListControl.SelectedIndex == 0)
                    {
                        // Build template.
                        bool ok = true;
                        // With an automation connection, its description must resolve to a node.
                        // If the activity holds a connection, a current global connection is also
                        // needed, unless the activity's own database connection exists, in which
                        // case it is connected. Without an automation connection, a current global
                        // connection is required.
                        if (activity.UseAutomationConnection)
                        {
                            ConnectionDescription cd = activity.ConnectionDescription;
                            // A null node means the described connection is not in the connection
                            // tree, so the wizard is not opened.
                            if (cd.GetNode(cd) == null)
                            {
                                ok = false;
                                ShowConnectionIsNotAvailableMessage(cd.Description);
                            }
                            else if (activity.Connection != null)
                            {
                                Connection conn = activity.Connection.DatabaseConnection;
                                if (conn == null && Global.CurrentConnection == null)
                                {
                                    ok = false;
                                    ShowMustHaveAnActiveConnectionMessage();
                                }
                                else if (conn != null && Global.CurrentConnection == null)
                                    activity.Connection.Connect(null, null);
                            }
                        }
                        else if (Global.CurrentConnection == null)
                        {
                            ok = false;
                            ShowMustHaveAnActiveConnectionMessage();
                        }

                        if (ok)
                        {
                            // Starting from an empty template creates a new one. An empty result,
                            // such as a cancelled wizard, keeps the old value.
                            string filename = ImportWizard.ImportForAutomation(String.Empty, null);

                            // The wizard's full file name is stored as a path relative to the
                            // workflow file.
                            value = !String.IsNullOrEmpty(filename) ? Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath(filename) : value;
                        }
                    }
                    else if (fileListControl.SelectedItem?.ToString() == "Edit selected template...")
                    {
                        // Runs the same connection checks as the build branch before the wizard is
                        // allowed to open.
                        bool ok = true;
                        if (activity.UseAutomationConnection)
                        {
                            ConnectionDescription cd = activity.ConnectionDescription;
                            if (cd.GetNode(cd) == null)
                            {
                                ok = false;
                                ShowConnectionIsNotAvailableMessage(cd.Description);
                            }
                            else if (activity.Connection != null)
                            {
                                Connection conn = activity.Connection.DatabaseConnection;
                                if (conn == null && Global.CurrentConnection == null)
                                {
                                    ok = false;
                                    ShowMustHaveAnActiveConnectionMessage();
                                }
                                else if (conn != null && Global.CurrentConnection == null)
                                    activity.Connection.Connect(null, null);
                            }
                        }
                        else if (Global.CurrentConnection == null)
                        {
                            ok = false;
                            ShowMustHaveAnActiveConnectionMessage();
                        }

                        if (ok)
                        {
                            // The current relative path is passed in so the existing template is
                            // opened. Cancelling here also keeps the value.
                            string filename = ImportWizard.ImportForAutomation(value as String, null);

                            value = !String.IsNullOrEmpty(filename) ? Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath(filename) : value;
                        }
                    }
                    else if (fileListControl.SelectedItem?.ToString() == "Browse...")
                    {
                        // CheckFileExists is false, so a name can be typed for a template that
                        // does not exist yet.
                        OpenFileDialog openDialog = new OpenFileDialog();
                        openDialog.CheckFileExists = false;
                        openDialog.Title = "Select Import Template File";
                        openDialog.DefaultExt = "tim";
                        openDialog.Filter = "Import template files (*.tim)|*.tim|All files (*.*)|*.*";

                        // Starts in the folder last browsed to, or in the project manager
                        // directory when no folder has been remembered.
                        if (!String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
                            openDialog.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
                        else
                            openDialog.InitialDirectory = AnalystSettings.Instance.ProjectManagerDirectory;

                        if (openDialog.ShowDialog() == DialogResult.OK)
                        {
                            value = Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath(openDialog.FileName);
                            // Remembers the chosen folder for the next browse in this or any other
                            // editor that reads the same setting.
                            AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(openDialog.FileName);
                        }
                    }
                    else if (fileListControl.SelectedIndex > 0)
                    {
                        // Reached only for project file entries, since every command was matched
                        // by text above. With a value set, indices 0–2 are commands and a click on
                        // index 3 takes the first project file.
                        value = Quest.Toad.Workflow.UI.ToadFile.GenerateRelativePath((fileListControl.Items[fileListControl.SelectedIndex].Value as FileDescription).FileName);
                    }
                }
            }

            // Nothing chosen, a cancelled wizard or a cancelled dialog all return the incoming
            // value unchanged.
            return value;
        }

        private void ShowMustHaveAnActiveConnectionMessage()
        {
            // Shows a modal warning over the main form with a single OK button; the text is
            // localized through Global.GetString keyed by this type.
            ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle,
                Global.GetString(GetType(), "You must have an active connection to use the Import Wizard."), null);
        }

        private void ShowConnectionIsNotAvailableMessage(String descr)
        {
            ConfirmationForm.Show(Global.MainForm, ConfirmationButtons.OK, DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle,
                Global.GetString(GetType(), "Connection {0} is not available", descr), null);
        }

        /// <summary>
        /// Any click on the list closes the drop-down, so the item under the click becomes the
        /// selection EditValue reads once DropDownControl returns.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
                service.CloseDropDown();
        }
    }
}
