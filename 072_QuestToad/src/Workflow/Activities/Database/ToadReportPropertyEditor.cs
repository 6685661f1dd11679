/*
 * Supplies the property-grid drop-down for an activity's list of Toad report files. The drop-down
 * always offers Browse, followed by each .tdr file in the project when the project manager setting
 * is on. Browse opens a multi-select file dialog through GetToadDataReportFiles. Picking a project
 * file makes a one-item list holding its relative path. Every file in the resulting list is
 * registered with the project manager when that setting is on, and the click handler closes the
 * drop-down so EditValue can read the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Automation;
using Quest.Toad.Controls;
using Quest.Toad.ProjectManager;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class ToadReportPropertyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FileDescriptionXml fileDescription = new FileDescriptionXml();

            // Only a null value or a list of file descriptions opens the drop-down; other values
            // pass through unchanged.
            if (value == null || value.GetType() == typeof(List<FileDescriptionXml>))
            {
                BaseActivity activity = context.Instance as BaseActivity;
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);

                    fileListControl.Items.Add("Browse...", 5);
                    fileListControl.SelectedIndex = -1;


                    if (AutomationSettings.Instance.UseProjectManager)
                    {
                        string[] fileList = ProjectManagerControl.GetProjectFileList(".tdr");
                        foreach (string fileName in fileList)
                        {
                            FileDescriptionXml fdx = new FileDescriptionXml();
                            fdx.FileName = fileName;
                            // The image index comes from CompositeImageManager combining indices
                            // 30 and 206.
                            fileListControl.Items.Add(fdx, CompositeImageManager.CompositeImageIndex(30, 206));
                        }
                    }
                    // Browse sits at index 0 and is preselected, so the file dialog opens unless
                    // another entry is selected.
                    fileListControl.SelectedIndex = 0;

                    service.DropDownControl(fileListControl);

                    if (fileListControl.SelectedItem.ToString() == "Browse...")
                    {
                        List<FileDescriptionXml> browsedFiles = GetToadDataReportFiles();
                        // A cancelled dialog returns an empty list, which leaves the current value
                        // in place.
                        if (browsedFiles.Count > 0) value = browsedFiles;
                    }
                    else if (fileListControl.SelectedIndex > 0)
                    {
                        fileDescription = fileListControl.Items[fileListControl.SelectedIndex].Value as FileDescriptionXml;
                        // The entry's own FileDescriptionXml object is rewritten to a relative
                        // path and becomes the new value.
                        fileDescription.FileName = ToadFile.GenerateRelativePath(fileDescription.FileName);
                        value = new List<FileDescriptionXml> { fileDescription };
                    }
                }
            }

            // Only a list is registered; a null value skips this step.
            if (AutomationSettings.Instance.UseProjectManager && value is List<FileDescriptionXml>)
            {
                List<FileDescriptionXml> fileDescriptions = (List<FileDescriptionXml>)value;
                foreach (FileDescriptionXml fdx in fileDescriptions)
                {
                    SelectFileEditor.AddToProjectManager(fdx.FileName);
                }
            }

            return value;
        }

        /// <summary>
        /// Starts in the last used folder, or the project manager folder when none is set. Returns
        /// one relative path per selected file, or an empty list when the dialog is cancelled.
        /// </summary>
        public static List<FileDescriptionXml> GetToadDataReportFiles()
        {
            List<FileDescriptionXml> fileDescriptionList = new List<FileDescriptionXml>();

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select Toad Report files";
            ofd.DefaultExt = "tim";
            ofd.Filter = "Toad Report files (*.tdr)|*.tdr|All files (*.*)|*.*";
            ofd.Multiselect = true;
            if (!string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
            {
                ofd.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
            }
            else
            {
                ofd.InitialDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {

                FileDescriptionXml fileDescription;
                foreach (string fileName in ofd.FileNames)
                {
                    fileDescription = new FileDescriptionXml();
                    fileDescription.FileName = ToadFile.GenerateRelativePath(fileName);
                    fileDescriptionList.Add(fileDescription);
                }
                // The folder of the first selected file becomes the starting folder for later file
                // dialogs.
                if(ofd.FileNames.Length > 0)
                {
                    AutomationSettings.Instance.LastFileOpenPath = Path.GetDirectoryName(ofd.FileNames[0]);
                }
            }
            return fileDescriptionList;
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
