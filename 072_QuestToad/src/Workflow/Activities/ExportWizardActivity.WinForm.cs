/*
 * Edits a Toad Visualization document path through a drop-down holding a single "Browse..." entry
 * that opens a file dialog. EditValue and the click handler share the editor service field: the
 * click closes the drop-down that EditValue is waiting on. The chosen path is stored as a relative
 * path and, when the project manager is in use, registered with it. GetVisualizationDocument is
 * static and can also be called on its own to pick a .tdv file.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Settings;
using System.ComponentModel;
using DevExpress.XtraEditors;
using System.IO;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class VisualizationDocumentPropertyEditor : UITypeEditor
    {
        #region Private Variables

        private IWindowsFormsEditorService service;

        #endregion

        #region Overrides

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null || value.GetType() == typeof(string))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    fileListControl.Items.Add("Browse...", 5);
                    fileListControl.SelectedIndex = -1;
                    // The selection is reset and then set to the first entry, so Browse... is
                    // selected when the drop-down closes.
                    fileListControl.SelectedIndex = 0;
                    service.DropDownControl(fileListControl);
                    // With Browse... as the only entry, the file dialog opens; entries after index
                    // 0 would be read as FileDescription values and stored as relative paths.
                    if (fileListControl.SelectedItem.ToString() == "Browse...")
                    {
                        value = GetVisualizationDocument((String)value);
                    }
                    else if (fileListControl.SelectedIndex > 0)
                    {
                        FileDescription fileDesc = fileListControl.Items[fileListControl.SelectedIndex].Value as FileDescription;
                        value = ToadFile.GenerateRelativePath(fileDesc.FileName);
                    }
                }
            }
            // Runs on every call where the project manager is in use, whether or not the value
            // changed.
            if (AutomationSettings.Instance.UseProjectManager)
            {
                SelectFileEditor.AddToProjectManager((String)value);
            }
            return value;
        }

        /// <summary>
        /// Starts the dialog in the folder of currentPath when it has one. A bare file name starts
        /// it in the last folder used, or in the project manager folder when none is recorded. For
        /// example, "reports\a.tdv" opens in "reports" with "a.tdv" filled in, while "a.tdv" opens
        /// in LastFileOpenPath.
        /// </summary>
        public static string GetVisualizationDocument(String currentPath)
        {
            FileDescription fileDesc = new FileDescription();
            fileDesc.FileName = Path.GetFileName(currentPath);
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Select Toad Visualization document file name";
                dialog.DefaultExt = "tdv";
                dialog.Filter = "Toad Visualization (*.tdv)|*.tdv";
                if (String.Equals(fileDesc.FileName, currentPath))
                {
                    if (String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
                    {
                        dialog.InitialDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
                    }
                    else
                    {
                        dialog.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
                    }
                }
                else
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(currentPath);
                }
                dialog.FileName = fileDesc.FileName;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // On OK the path is returned relative and its folder is remembered for the
                    // next dialog; Cancel returns currentPath unchanged.
                    fileDesc.FileName = ToadFile.GenerateRelativePath(dialog.FileName);
                    AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(dialog.FileName);
                    return fileDesc.FileName;
                }
            }
            return currentPath;
        }

        #endregion

        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
