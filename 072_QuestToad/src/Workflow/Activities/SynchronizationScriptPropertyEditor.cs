/*
 * Drop-down property editor for a data-compare activity's synchronization script path. It offers
 * "Configure sync options...", shown only when the activity's project file exists on disk, and
 * "Browse...". Configuring opens the compare engine's sync options dialog and, after OK, refreshes
 * the property grid, revalidates the activity and marks the workflow as modified. Browsing goes
 * through GetSynchronizationScript, which proposes a script name derived from the project file and
 * returns a relative path. When the project manager is in use, the resulting value is then added
 * to it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Workflow.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DevExpress.XtraEditors;

using Quest.Toad.ActionManagement;
using Quest.Toad.ProjectManager;
using Quest.Toad.Automation;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using DevExpress.Utils.Commands;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;


namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Property editor for selecting the synchronization script.
    /// </summary>
    public sealed class SynchronizationScriptPropertyEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call so the click handler can close the drop-down that call
        /// opened.
        /// </summary>
        private IWindowsFormsEditorService service;

        /// <summary>
        /// Returns the editor style.
        /// </summary>
        /// <param name="context">The context.</param>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null || value.GetType() == typeof(String))
            {
                var act = context.Instance as DataCompareActivity;

                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    var listControl = new ImageListBoxControl { ImageList = Global.ImageList };

                    listControl.MouseClick += fileListControl_MouseClick;

                    // The configure command needs a project file that is both set and present on
                    // disk; without one, the list holds only Browse.
                    if (!string.IsNullOrEmpty(act.ProjectFileName) && File.Exists(act.ProjectFileName))
                        listControl.Items.Add("Configure sync options...", 44);

                    listControl.Items.Add("Browse...", 5);

                    // The first entry is preselected, which keeps SelectedItem non-null for the
                    // text comparisons after the drop-down closes.
                    listControl.SelectedIndex = 0;

                    service.DropDownControl(listControl);

                    if (listControl.SelectedItem.ToString().Equals("Configure sync options..."))
                    {
                        // The dialog reports through a callback rather than a return value. Only
                        // OK refreshes the grid, revalidates and marks the file modified; the
                        // edited value itself stays the same.
                        act.DataCompareEngineInstance.ShowSyncOptionsDialog(Global.MainForm.ActiveDocument,
                            okPressed =>
                            {
                                if (okPressed)
                                {
                                    AutomationForm.RefreshPropertyGrid(act);
                                    AutomationForm.ValidateCurrentActivity();
                                    AutomationForm.FileIsModified = true;
                                }
                            });
                    }
                    else if (listControl.SelectedItem.ToString().Equals("Browse..."))
                    {
                        // The current value is passed as a string; GetSynchronizationScript
                        // returns either the newly chosen relative path or its proposed path.
                        value = GetSynchronizationScript(act, (string)value);
                    }
                    else if( listControl.SelectedIndex > 1)
                    {
                        value = ToadFile.GenerateRelativePath((listControl.Items[listControl.SelectedIndex].Value as FileDescription).FileName);
                    }
                }
            }

            // Runs after every edit while the project manager is enabled, including when the value
            // did not change.
            if (AutomationSettings.Instance.UseProjectManager)
                SelectFileEditor.AddToProjectManager( (string)value );

            return value;
        }

        /// <summary>
        /// Public and static, so a caller can pick a script file for an activity without opening
        /// the drop-down.
        /// </summary>
        public static string GetSynchronizationScript( DataCompareActivity act, string currentPath )
        {
            var fd = new FileDescription();

            // A set project file replaces the incoming path: a project at Projects\Sales.prj
            // proposes Projects\Sales_SyncScript.sql.
            if (!string.IsNullOrEmpty(act.ProjectFileName))
                currentPath = Path.Combine(Path.GetDirectoryName(act.ProjectFileName), Path.GetFileNameWithoutExtension(act.ProjectFileName) + "_SyncScript.sql");

            // Holds only the file name, which pre-fills the dialog and is compared with the full
            // path below.
            fd.FileName = Path.GetFileName(currentPath);

            using (var openDialog = new OpenFileDialog
            {
                Title = "Save Data Synchronization file name",
                DefaultExt = "sql",
                Filter = "Sql files (*.sql)|*.sql|All files (*.*)|*.*",
                CheckFileExists = false
            })
            {
                // Equality means currentPath has no directory part, such as a bare "script.sql".
                // The dialog then starts in the last browsed folder or the project manager
                // directory; otherwise it starts in the path's own folder.
                if (string.Equals(fd.FileName, currentPath))
                {
                    openDialog.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                }
                else
                {
                    openDialog.InitialDirectory = Path.GetDirectoryName(currentPath);
                }
                openDialog.FileName = fd.FileName;
                // On OK, the chosen file is returned as a path relative to the workflow file, and
                // its folder is remembered for the next browse.
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    fd.FileName = ToadFile.GenerateRelativePath(openDialog.FileName);
                    AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(openDialog.FileName);

                    return fd.FileName;
                }
            }

            // On cancel, currentPath is returned, which is the derived _SyncScript path whenever a
            // project file is set, not necessarily the value passed in.
            return currentPath;
        }

        /// <summary>
        /// Any click closes the drop-down, so the clicked entry is the selection EditValue acts on.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
                service.CloseDropDown();
        }
    }
}
