/*
 * Provides a drop-down property-grid editor for choosing a Schema Compare project file path.
 * EditValue opens a one-entry list showing "Browse...", waits until a click closes the list, then
 * calls GetCompareProject to show a file dialog and store a relative path. The service field is
 * shared between EditValue and the click handler, so the handler can close the drop-down that
 * EditValue opened. After editing, the value is also sent to the project manager when that setting
 * is on.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Quest.Toad.Automation;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using System.IO;
using DevExpress.XtraEditors;
using System.Windows;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class SchemaCompareProjectPropertyEditor :UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call and read by fileListControl_MouseClick to close the drop-down
        /// that EditValue opened.
        /// </summary>
        IWindowsFormsEditorService service = null;

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only a null or string value gets the drop-down; any other value skips it.
            if (value == null || value.GetType() == typeof(string))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    fileListControl.Items.Add("Browse...", 5);
                    // Moving the selection to -1 and then 0 leaves the "Browse..." entry selected
                    // when the list opens, so a click that closes the list chooses it.
                    fileListControl.SelectedIndex = -1;
                    fileListControl.SelectedIndex = 0;
                    // Blocks until the list is closed, either by the mouse-click handler or by the
                    // user dismissing the drop-down.
                    service.DropDownControl(fileListControl);
                    //Handling of browse button.
                    if (fileListControl.SelectedItem.ToString() =="Browse...")
                    {
                        // Shows the file dialog seeded with the current path; if the dialog is
                        // cancelled, the current path is returned and the value stays as it was.
                        value = GetCompareProject((string)value);
                    }
                    else if (fileListControl.SelectedIndex > 0)
                    {
                        value = ToadFile.GenerateRelativePath(((fileListControl.Items[fileListControl.SelectedIndex] as ImageListBoxItem).Value as FileDescription).FileName);
                        

                    }
                }
                
            }
            // Runs after either path through the editor, so the final value is registered with the
            // project manager whenever UseProjectManager is set.
            if(AutomationSettings.Instance.UseProjectManager)
            {
                SelectFileEditor.AddToProjectManager((string)value);
            }
            return value;
        }
        
        /// <summary>
        /// Returns a path relative to ToadFile.GenerateRelativePath for an accepted .scpx choice,
        /// or currentPath unchanged on cancel; on success it also records the chosen folder in
        /// LastFileOpenPath.
        /// </summary>
        public static string GetCompareProject(string currentPath)
        {
            FileDescription fd = new FileDescription();
            fd.FileName = Path.GetFileName(currentPath);
            
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Select Schema Compare project file name";
                openFileDialog.DefaultExt = "scpx";
                openFileDialog.Filter = "Schema Compare project files (*.scpx)|*.scpx|All files (*.*)|*.*";
                // A bare name such as "a.scpx" equals its own file name and has no folder, so the
                // dialog starts in the last folder used, or in the project manager directory if
                // none was saved; "C:\x\a.scpx" starts in "C:\x".
                if (String.Equals(fd.FileName, currentPath))
                {
                    openFileDialog.InitialDirectory = String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                }
                else
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(currentPath);
                }
                openFileDialog.FileName = fd.FileName;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fd.FileName = ToadFile.GenerateRelativePath(openFileDialog.FileName);
                    // Stores the folder of the absolute path the dialog returned, not of the
                    // relative path, so the next dialog can open there.
                    AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(openFileDialog.FileName);
                    return fd.FileName;
                }
            }
            return currentPath;
        }

        /// <summary>
        /// Any click inside the list closes the drop-down, so a single click commits the
        /// highlighted entry.
        /// </summary>
        void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
