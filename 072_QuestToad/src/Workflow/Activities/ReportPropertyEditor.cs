/*
 * Drop-down property editor that picks the output file for a Data Compare report. EditValue shows
 * a one-entry list holding Browse..., and choosing it runs GetReportFile. That method proposes a
 * name derived from the activity's project file and opens a file dialog that accepts new names. A
 * mouse click closes the drop-down through the editor service kept in a field. When the project
 * manager is on, the result is added to it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Text;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Quest.Toad.ProjectManager;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class ReportPropertyEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Shared between EditValue and the click handler so a click can close the drop-down.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService service;

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null || value.GetType() == typeof(string))
            {
                // The property's owner is taken as a DataCompareActivity and passed on to
                // GetReportFile.
                DataCompareActivity activity = context.Instance as DataCompareActivity;
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    ImageListBoxControl fileListControl = new ImageListBoxControl();
                    fileListControl.ImageList = Util.Global.ImageList;
                    fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    fileListControl.Items.Add("Browse...", 5);
                    fileListControl.SelectedIndex = -1;

                    // Index 0, the Browse... entry, is selected before the blocking
                    // DropDownControl call.
                    fileListControl.SelectedIndex = 0;
                    service.DropDownControl(fileListControl);

                    if (fileListControl.SelectedItem.ToString() == "Browse...")
                        value = GetReportFile(activity, (string)value);
                    else if (fileListControl.SelectedIndex > 0)
                        value = ToadFile.GenerateRelativePath(((fileListControl.Items[fileListControl.SelectedIndex] as ListBoxItem).Value as FileDescription).FileName);
                }
            }
            if (AutomationSettings.Instance.UseProjectManager)
                SelectFileEditor.AddToProjectManager((string)value);

            return value;
        }

        #region UI event handlers
        

        public static string GetReportFile(DataCompareActivity act, string currentPath)
        {
            FileDescription description = new FileDescription();
            
            // When a project file is set, the proposed report sits beside it with a
            // _CompareSummary.pdf ending, replacing currentPath: "dir/cmp.ext" becomes
            // "dir/cmp_CompareSummary.pdf".
            if (!string.IsNullOrEmpty(act.ProjectFileName))
                currentPath = Path.Combine(Path.GetDirectoryName(act.ProjectFileName), Path.GetFileNameWithoutExtension(act.ProjectFileName) + "_CompareSummary.pdf");

            description.FileName = Path.GetFileName(currentPath);

            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.Title = "Select Data Compare report file name";
                dlg.DefaultExt = "pdf";
                StringBuilder filter = new StringBuilder();
                filter.Append("PDF file (*.pdf)|*.pdf");
                filter.Append("|HTML file (*.html; *.htm)|*.html;*.htm");
                filter.Append("|Excel 97-2003(*.xls)|*.xls");
                filter.Append("|Excel (*.xlsx)|*.xlsx");
                filter.Append("|CSV (*.csv)|*.csv");
                filter.Append("|Rich Text Format file (*.rtf)|*.rtf");
                filter.Append("|Web archive, single file (*.mht)|*.mht");
                dlg.Filter = filter.ToString();
                // The file need not exist, so a new report name can be entered.
                dlg.CheckFileExists = false;

                // These are equal only when currentPath has no folder part, as with "r.pdf". Then
                // the dialog starts in the last used folder or the project manager directory;
                // otherwise it starts in currentPath's folder.
                if (string.Equals(description.FileName, currentPath))
                    dlg.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? Settings.AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                else
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(currentPath);

                dlg.FileName = description.FileName;
                // On OK the chosen path is stored as relative and its folder is remembered. On
                // cancel currentPath is returned, which may be the derived summary name.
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
