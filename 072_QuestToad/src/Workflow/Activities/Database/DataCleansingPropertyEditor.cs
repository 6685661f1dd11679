/*
 * Drop-down property editor that picks a data cleansing or data browser file. EditValue shows a
 * list whose first entry is Browse..., followed by the project's .tdc and .tdb files when the
 * project manager is in use. A chosen project file is stored as a relative path, while Browse...
 * opens a file dialog through GetDataCleansingFile. A mouse click in the list closes the drop-down
 * through the editor service kept in a field. When the project manager is on, the final value is
 * added to it.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Quest.Toad.ProjectManager;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class DataCleansingPropertyEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Kept between EditValue and the click handler so a click can close the drop-down.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService service;

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only null or string values open the list; other values skip it.
            if (value == null || value.GetType() == typeof(string))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Util.Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    fileListControl.Items.Add("Browse...", 5);
                    // The selection is cleared, then set to 0 once the project files are added, so
                    // Browse... is selected when the drop-down opens.
                    fileListControl.SelectedIndex = -1;

                    if (AutomationSettings.Instance.UseProjectManager)
                    {
                        string[] fileNames = ProjectManagerControl.GetProjectFileList(new string[] { ".tdc", ".tdb" });
                        FileDescription desc;
                        foreach (string file in fileNames)
                        {
                            desc = new FileDescription();
                            desc.FileName = file;
                            fileListControl.Items.Add(desc, Controls.CompositeImageManager.CompositeImageIndex(30, 206));
                        }
                    }

                    fileListControl.SelectedIndex = 0;
                    // DropDownControl returns once the drop-down closes, and then the selected
                    // item decides the result.
                    service.DropDownControl(fileListControl);

                    if (fileListControl.SelectedItem.ToString() == "Browse...")
                        value = GetDataCleansingFile((string)value);
                    else if (fileListControl.SelectedIndex > 0)
                        value = ToadFile.GenerateRelativePath(((fileListControl.Items[fileListControl.SelectedIndex] as ListBoxItem).Value as FileDescription).FileName);
                }
            }
            if (AutomationSettings.Instance.UseProjectManager)
                SelectFileEditor.AddToProjectManager((string)value);

            return value;
        }

        #region UI event handlers
        public static string GetDataCleansingFile(string currentPath)
        {
            FileDescription description = new FileDescription();
            description.FileName = System.IO.Path.GetFileName(currentPath);

            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.Title = "Select data cleansing file";
                dlg.DefaultExt = "tdc";
                dlg.Filter = "Data Cleansing files (*.tdc)|*.tdc|Data Browser files (*.tdb)|*.tdb" ;

                // The file name equals the whole path only when the path has no folder part, as
                // with "a.tdc". Then the dialog starts in the last used folder, or in the project
                // manager directory if there is none; "dir/a.tdc" starts in "dir".
                if (string.Equals(description.FileName, currentPath))
                    dlg.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? Settings.AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                else
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(currentPath);

                dlg.FileName = description.FileName;
                // On OK the path is made relative and its folder is remembered for the next
                // dialog; on cancel the current path comes back unchanged.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    description.FileName = ToadFile.GenerateRelativePath(dlg.FileName);
                    AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(dlg.FileName);
                    return description.FileName;
                }
            }
            return currentPath;
        }

        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
                service.CloseDropDown();
        }

        #endregion
    }
}
