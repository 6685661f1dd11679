/*
 * Property editor that opens a drop-down list for choosing where an activity's SQL comes from. The
 * choices are reading SQL text from a file, typing SQL in a dialog, linking a file by relative
 * path, or picking a file from the project list. The activity's LinkFile property, read by
 * reflection, decides which choices are offered. A click in the list closes the drop-down through
 * the stored editor service. EditValue then reads the selected entry's text or index and returns
 * the new value, or the original one when nothing was chosen or a dialog was cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.ProjectManager;
using Quest.Toad.MasterDetail;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities.Database;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Specialized editor for the select sql control
    /// </summary>
    public sealed class SelectSqlScriptEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so that the click handler, which has no access to the provider, can
        /// close the drop-down.
        /// </summary>
        private IWindowsFormsEditorService service;

        /// <summary>
        /// Set the edit style.
        /// </summary>
        /// <param name="context">The context</param>
        /// <returns>The edit style</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Show the file name browser.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="provider">The provider</param>
        /// <param name="value">The value</param>
        /// <returns>The relative file name</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string fileName = string.Empty;
            // Only string or null values are edited. Any other value is returned unchanged.
            if (value == null || value.GetType() == typeof(string))
            {
                service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                Activity activity = context.Instance as Activity;
                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    // A null LinkFile means the activity has no such property, and then every
                    // option is shown. True shows only the link choices, and false shows only the
                    // open and enter choices.
                    bool? linkFile = null;
                    PropertyInfo pi = activity.GetType().GetProperty("LinkFile");
                    if (pi != null)
                    {
                        linkFile = (bool)(pi.GetValue(activity, null));
                    }

                    if (!linkFile.HasValue || !linkFile.Value)
                    {
                        fileListControl.Items.Add("Browse to open SQL file...", 5);
                        fileListControl.Items.Add("Enter SQL...", 5);
                    }
                    if (!linkFile.HasValue || linkFile.Value)
                    {
                        fileListControl.Items.Add("Browse to link SQL file...", 5);
                        // Project files are listed only when the project manager setting is on.
                        // .sql and .tef files share one icon, .tsm files get another, and other
                        // files get -1.
                        if (AutomationSettings.Instance.UseProjectManager)
                        {
                            string[] items = ProjectManagerControl.GetProjectFileList(new string[] { ".sql", ".tsm", ".tef" });
                            int icon;
                            foreach (string item in items)
                            {
                                icon = -1;
                                if (string.Compare(".sql", System.IO.Path.GetExtension(item), true) == 0 ||
                                   string.Compare(".tef", System.IO.Path.GetExtension(item), true) == 0)
                                {
                                    icon = 197;
                                }
                                else if (string.Compare(".tsm", System.IO.Path.GetExtension(item), true) == 0)
                                {
                                    icon = 264;
                                }
                                FileDescription rfd = new FileDescription();
                                rfd.FileName = item;

                                fileListControl.Items.Add(rfd, icon);
                            }
                        }
                    }
                    // Nothing is preselected, so closing the drop-down without choosing leaves
                    // none of the texts below matched and the index at -1. In that case the value
                    // is returned unchanged.
                    fileListControl.SelectedIndex = -1;
                    service.DropDownControl(fileListControl);

                    // The choice is recognized by the selected entry's displayed text, so these
                    // strings must stay identical to the ones added above.
                    if (fileListControl.Text.Equals("Browse to link SQL file..."))
                    {
                        System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                        dlg.Title = "Select SQL file to link";
                        dlg.DefaultExt = "tsm";
                        dlg.Filter = "Supported files (*.sql; *.tsm; *.tef)|*.sql;*.tsm;*.tef|Query Builder files (*.tsm)|*.tsm|SQL files (*.sql;*.tef)|*.sql;*.tef|All files (*.*)|*.*";
                        if (!string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
                        {
                            dlg.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
                        }
                        else
                        {
                            dlg.InitialDirectory = Quest.Toad.Settings.AnalystSettings.Instance.ProjectManagerDirectory;
                        }

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // Linking returns a path made relative by GenerateRelativePath instead
                            // of the file's content. The folder is remembered for the next dialog.
                            value = ToadFile.GenerateRelativePath(dlg.FileName);
                            AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(dlg.FileName);
                        }
                    }
                    else if (fileListControl.Text.Equals("Enter SQL..."))
                    {
                        // The SQL dialog uses the activity's database connection and shows the
                        // current value as its starting text.
                        IDatabaseActivity dbActivity = context.Instance as IDatabaseActivity;
                        Quest.Toad.Visualization.AddSQLForTableDialog dlg = new Quest.Toad.Visualization.AddSQLForTableDialog(dbActivity.Connection.DatabaseConnection);
                        dlg.Title = "Enter SQL Statement";
                        dlg.Sql = (string)value;
                        dlg.PromptForBinds = true;
                        if ((service.ShowDialog(dlg) == DialogResult.OK))
                        {
                            value = dlg.Sql;
                        }
                    }
                    else if (fileListControl.Text.Equals("Browse to open SQL file..."))
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Title = "Select SQL file to open";
                        dlg.DefaultExt = "tsm";
                        dlg.Filter = "Supported files (*.sql; *.tsm; *.tef)|*.sql;*.tsm;*.tef|Query Builder files (*.tsm)|*.tsm|SQL files (*.sql;*.tef)|*.sql;*.tef|All files (*.*)|*.*";
                        if (!string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
                        {
                            dlg.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
                        }
                        else
                        {
                            dlg.InitialDirectory = Quest.Toad.Settings.AnalystSettings.Instance.ProjectManagerDirectory;
                        }

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // Opening returns the trimmed SQL text read from the file, not a path.
                            value = BindVariableCheck.GetSql((string)dlg.FileName, string.Empty).Trim();
                            AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(dlg.FileName);
                        }
                    }
                    else if (fileListControl.SelectedIndex > 0)
                    {
                        fileName = ((FileDescription)((ListBoxItem)fileListControl.Items[fileListControl.SelectedIndex]).Value).FileName;
                        value = ToadFile.GenerateRelativePath(fileName);
                    }
                }
            }

            // fileName is set only in the project-file branch. Every other choice passes an empty
            // name here.
            if (AutomationSettings.Instance.UseProjectManager)
            {
                SelectFileEditor.AddToProjectManager(fileName);
            }
            return value;
        }

        /// <summary>
        /// Any click in the list closes the drop-down, so EditValue continues with whatever entry
        /// is selected at that moment.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
