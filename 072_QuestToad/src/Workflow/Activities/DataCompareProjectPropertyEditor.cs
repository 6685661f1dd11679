/*
 * Supplies the property-grid drop-down for a data compare activity's project file name. EditValue
 * lists actions to create a comparison, configure the current one (offered only when its file
 * exists) or browse for a file. The mouse-click handler closes the drop-down, so the clicked item
 * is what EditValue reads afterwards; the service field is shared between the two for that reason.
 * Create and configure hand a callback to the compare engine that writes any new path into the
 * activity and refreshes the grid, while Browse goes through GetCompareProject. When the project
 * manager setting is on, the final value is registered with it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Automation;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class DataCompareProjectPropertyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only a null or string value opens the drop-down; any other value skips straight to
            // the project manager step.
            if (value == null || value.GetType() == typeof(string))
            {
                DataCompareActivity act = context.Instance as DataCompareActivity;
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Global.ImageList;
                    // Closing on click makes DropDownControl return as soon as an item is picked,
                    // with that item still selected.
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    // The second argument is the item's image index in Global.ImageList.
                    fileListControl.Items.Add("Create new Comparison...", 513);
                    if (!string.IsNullOrEmpty(act.ProjectFileName) && File.Exists(act.ProjectFileName))
                    {
                        fileListControl.Items.Add("Configure selected Comparison...", 514);
                    }
                    fileListControl.Items.Add("Browse...", 5);
                    // Unless another item is selected, the create branch runs once the drop-down
                    // closes.
                    fileListControl.SelectedIndex = 0;
                    // DropDownControl blocks until the drop-down is closed, so the selection is
                    // read only after the user is done.
                    service.DropDownControl(fileListControl);

                    // Branches match the display text, so these strings must stay identical to the
                    // ones passed to Items.Add.
                    if (fileListControl.SelectedItem.ToString().Equals("Create new Comparison..."))
                    {
                        // The callback, not the return value, updates the activity; a null or
                        // empty path is ignored.
                        Action<string> a = (path) =>
                        {
                            if (!string.IsNullOrEmpty(path))
                            {
                                act.ProjectFileName = path;
                                AutomationForm.RefreshPropertyGrid(act);
                                AutomationForm.ValidateCurrentActivity();
                                AutomationForm.FileIsModified = true;
                            }
                        };
                        // Passing null as the project asks the engine for a new comparison rather
                        // than an existing one.
                        DataCompareActivity.DataCompareEngine.ConfigureDataCompare(null, Global.MainForm.ActiveDocument, a);
                    }
                    else if (fileListControl.SelectedItem.ToString().Equals("Configure selected Comparison..."))
                    {
                        string file = (string)value;
                        Action<string> a = (path) =>
                        {
                            // A path equal to the current file is skipped, so reopening and
                            // closing an unchanged comparison does not mark the script modified.
                            if (!string.IsNullOrEmpty(path) && !path.Equals(file))
                            {
                                act.ProjectFileName = path;
                                AutomationForm.RefreshPropertyGrid(act);
                                AutomationForm.ValidateCurrentActivity();
                                AutomationForm.FileIsModified = true;
                            }
                        };
                        DataCompareActivity.DataCompareEngine.ConfigureDataCompare(file, Global.MainForm.ActiveDocument, a);

                    }
                    else if (fileListControl.SelectedItem.ToString().Equals("Browse..."))
                    {
                        // GetCompareProject returns the current value unchanged if the dialog is
                        // cancelled.
                        value = GetCompareProject((string)value);
                    }
                    else if (fileListControl.SelectedIndex > 2)
                    {
                        value = ToadFile.GenerateRelativePath((fileListControl.Items[fileListControl.SelectedIndex].Value as FileDescription).FileName);
                    }
                }
            }
            if (AutomationSettings.Instance.UseProjectManager)
            {
                SelectFileEditor.AddToProjectManager((string)value);
            }
            return value;
        }


        /// <summary>
        /// A value with no directory part, such as "a.dcp", opens in the last used folder or the
        /// project manager folder. A value such as "cmp\a.dcp" opens in "cmp". Returns a relative
        /// path on OK and the input on cancel.
        /// </summary>
        public static string GetCompareProject(string currentPath)
        {
            FileDescription fieDescription = new FileDescription();
            fieDescription.FileName = Path.GetFileName(currentPath);
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Select Data Compare project file name";
                ofd.DefaultExt = "dcp";
                ofd.Filter = "Data Compare project files (*.dcp)|*.dcp|All files (*.*)|*.*";
                if (string.Equals(fieDescription.FileName, currentPath))
                {
                    ofd.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                }
                else
                {
                    ofd.InitialDirectory = Path.GetDirectoryName(currentPath);
                }
                ofd.FileName = fieDescription.FileName;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    fieDescription.FileName = ToadFile.GenerateRelativePath(ofd.FileName);
                    // The chosen folder is remembered and becomes the starting folder for later
                    // file dialogs.
                    AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(ofd.FileName);
                    return fieDescription.FileName;
                }
            }
            return currentPath;
        }

        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }


    }
}
