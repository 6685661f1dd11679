/*
 * Edits file path properties of workflow activities through a property grid. GetEditStyle resolves
 * the activity behind the edited object and stores it, with its type name, in fields that
 * EditValue then reads, so it has to run first; EditValue calls it itself when an editor service
 * exists. Two activity types get a drop-down holding a Browse entry, and the rest go straight to
 * an OpenFileDialog that SetupDialog shapes by activity type name. Chosen paths come back relative
 * via ToadFile.GenerateRelativePath, and drop-down choices can also be registered in the project
 * manager through AddToProjectManager and CheckProjectFiles.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Drawing.Design;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using System.Reflection;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow;
using Quest.Toad.Settings;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Provides the main UI Editor for picking a file to save the output
    /// of any action.
    /// </summary>
    public sealed class SelectFileEditor : UITypeEditor
    {
        /// <summary>
        /// Captured on each EditValue call so the list's click handler can close the drop-down
        /// opened through it.
        /// </summary>
        private IWindowsFormsEditorService service = null;
        /// <summary>
        /// Set by GetEditStyle and passed to GetFile by EditValue. When no editor service is
        /// available, the value left by an earlier GetEditStyle call is used.
        /// </summary>
        private Activity act = null;
        private string actName = string.Empty;
        /// <summary>
        /// Activity type names compared exactly against actName. Only these get the drop-down style
        /// and project manager registration.
        /// </summary>
        private string[] addToProjectManager = {"SelectDataActivity", "ExecuteToEditorActivity"};

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // An Activity instance is edited directly; other instances are resolved below.
            act = context.Instance as Activity;

            // if this is null then the editor is FindReplace and the OwningActivity is set
            if (act == null)
            {
                // context.Instance must then be a FindAndReplaceDescription, whose parent's owning
                // activity decides the dialog setup.
                act = (context.Instance as FindAndReplaceDescription).Parent.OwningActivity;
            }

            actName = act.GetType().Name;
            // Example: an ExecuteToEditorActivity yields DropDown, and a SelectToExcelActivity
            // yields Modal.
            if (Array.IndexOf(addToProjectManager, actName) != -1)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            else
            {
                return UITypeEditorEditStyle.Modal;
            }
        }

        /// <summary>
        /// Any click in the list closes the drop-down, which lets DropDownControl return so the
        /// selection can be read.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only null or string values are edited; any other type is returned unchanged.
            if (value == null || value.GetType() == typeof(System.String))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                string newValue = string.Empty;

                // Without an editor service the modal dialog is used even for drop-down activity
                // types.
                if (service != null && GetEditStyle(context) == UITypeEditorEditStyle.DropDown)
                {
                    ImageListBoxControl fileList = new ImageListBoxControl();

                    // add file browser selection to beginning of list
                    fileList.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    fileList.ImageList = Quest.Toad.Util.Global.ImageList;

                    // The shared image list is assigned first so the Browse entry can show the
                    // image at index 5.
                    fileList.Items.Add("Browse...", 5);
                    // The single entry is preselected, so the check after the drop-down closes
                    // finds Browse... whenever the selection stays on it. Dismissing the list
                    // therefore also opens the file dialog.
                    fileList.SelectedIndex = 0;
                    service.DropDownControl(fileList);
                    if (fileList.SelectedItem.ToString() == "Browse...")
                    {
                        newValue = GetFile(act, context.PropertyDescriptor, (string)value);
                    }
                    else if (fileList.SelectedIndex > 0)
                    {
                        // Items after the first must carry a FileDescription as their value; its
                        // file name is stored as a relative path.
                        newValue = ToadFile.GenerateRelativePath((fileList.Items[fileList.SelectedIndex].Value as FileDescription).FileName);
                    }
                    // Registration happens only on the drop-down path and only when the project
                    // manager setting is on.
                    if (AutomationSettings.Instance.UseProjectManager)
                    {
                        // Registers the chosen file, or the value passed in when nothing new was
                        // chosen.
                        AddToProjectManager(!string.IsNullOrEmpty(newValue) ? newValue : value as string);
                    }
                }
                else
                {
                    newValue = GetFile(act, context.PropertyDescriptor,(string)value);
                }
                // An empty result keeps the incoming value, so an empty choice never clears the
                // property.
                value = !string.IsNullOrEmpty(newValue) ? newValue : value;
            }

            return value;
        }

        /// <summary>
        /// Shows an OpenFileDialog for the activity and returns the chosen file as a relative path,
        /// or currentPath when activity is null or the dialog is cancelled. The last chosen folder
        /// is remembered in AutomationSettings for the next call.
        /// </summary>
        public static string GetFile(Activity activity, PropertyDescriptor propDescr, string currentPath)
        {
            if (activity != null)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    // Set before SetupDialog because SetupDialog derives the short file name from
                    // it, and for Excel exports the new extension as well.
                    dialog.FileName = currentPath;
                    SetupDialog(activity, propDescr, dialog);
                    // SetupDialog usually cuts FileName to its last part, so it still equals
                    // currentPath only when currentPath had no folder. Example: "C:\out\a.csv"
                    // becomes "a.csv", which is unequal, so the dialog opens in C:\out. A plain
                    // "a.csv" stays equal and falls back to the last open path, or to the project
                    // manager directory when none was saved.
                    if (string.IsNullOrEmpty(currentPath) || dialog.FileName.Equals(currentPath))
                    {
                        dialog.InitialDirectory = string.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath) ? AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;
                    }
                    else
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(currentPath);
                    }

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The returned path is relative, while the remembered folder is taken from
                        // the absolute dialog file name.
                        string path = ToadFile.GenerateRelativePath(dialog.FileName);
                        AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(dialog.FileName);
                        return path;
                    }
                }
            }
            return currentPath;
        }

        /// <summary>
        /// Sets title, default extension, filter and file name by the activity's type name. Each
        /// filter is pairs of description|pattern, with several patterns in one pair split by
        /// semicolons.
        /// </summary>
        private static void SetupDialog(Activity activity, PropertyDescriptor propDescr, OpenFileDialog dialog)
        {
            switch (activity.GetType().Name)
            {
                case "SelectToExcelActivity":
                    dialog.Title = "Select export file name";
                    FileTypes fileType = FileTypes.ExcelFile;
                    // FileType is read by reflection; without such a property the Excel file type
                    // is assumed.
                    PropertyInfo fileTypeProp = activity.GetType().GetProperty("FileType");
                    if (fileTypeProp != null)
                    {
                        fileType = (FileTypes)fileTypeProp.GetValue(activity, null);
                    }
                    switch (fileType)
                    {
                        case FileTypes.CommaSeperatedValues:
                            dialog.DefaultExt = "csv";
                            dialog.Filter = "CSV (*.csv)|*.csv";
                            break;
                        case FileTypes.HtmlTable:
                            dialog.DefaultExt = "html";
                            dialog.Filter = "HTML file (*.html; *.htm)|*.html;*.htm";
                            break;
                        case FileTypes.ExcelFile:
                            dialog.DefaultExt = "xlsx";
                            dialog.Filter = "Excel (*.xlsx)|*.xlsx|Excel 97-2003 (*.xls)|*.xls";
                            break;
                    }
                    // Export targets are new files, so a name that does not yet exist must be
                    // accepted.
                    dialog.CheckFileExists = false;
                    // Need to update short file name with new extension
                    string fileName = string.Empty;
                    // Example: "C:\out\report.csv" with FileType ExcelFile becomes "report.xlsx",
                    // and an empty name becomes "ToadExport.xlsx". Only this case swaps the
                    // extension.
                    if (!string.IsNullOrEmpty(dialog.FileName))
                    {
                        fileName = Path.GetFileNameWithoutExtension(dialog.FileName);
                    }
                    else
                    {
                        fileName = "ToadExport";
                    }
                    fileName = fileName + "." + dialog.DefaultExt;
                    dialog.FileName = fileName;
                    break;
                case "ExecuteToEditorActivity":
                    dialog.Title = "Select Toad editor file name";
                    dialog.DefaultExt = "tef";
                    dialog.Filter = "Toad Editor File (*.tef)|*.tef";
                    dialog.CheckFileExists = false;
                    // Only the file name part is kept; GetFile puts the folder into
                    // InitialDirectory instead.
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "ToadReportActivity":
                    dialog.Title = "Select Toad report file name";
                    dialog.DefaultExt = "pdf";
                    StringBuilder dialogFilter = new StringBuilder();
                    dialogFilter.Append("PDF file (*.pdf)|*.pdf");
                    dialogFilter.Append("|HTML file (*.html; *.htm)|*.html;*.htm");
                    dialogFilter.Append("|Excel 97-2003(*.xls)|*.xls");
                    dialogFilter.Append("|Excel (*.xlsx)|*.xlsx");
                    dialogFilter.Append("|CSV (*.csv)|*.csv");
                    dialogFilter.Append("|Rich Text Format file (*.rtf)|*.rtf");
                    dialogFilter.Append("|Web archive, single file (*.mht)|*.mht");
                    dialog.Filter = dialogFilter.ToString();
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "DataVisualizationActivity":
                    dialog.Title = "Select output file name";
                    dialog.DefaultExt = "pdf";
                    StringBuilder dataVisDialogFilter = new StringBuilder();
                    dataVisDialogFilter.Append("PDF file (*.pdf)|*.pdf");
                    dataVisDialogFilter.Append("|HTML file (*.html; *.htm)|*.html;*.htm");
                    dataVisDialogFilter.Append("|Image file (*.bmp; *.emf; *.exif; *.gif; *.jpeg; *.jpg; *.png; *.tiff; *.tif; *.wmf)|*.bmp; *.emf; *.exif; *.gif; *.jpeg; *.jpg; *.png; *.tiff; *.tif; *.wmf");
                    dataVisDialogFilter.Append("|Excel 97-2003(*.xls)|*.xls");
                    dataVisDialogFilter.Append("|Excel (*.xlsx)|*.xlsx");
                    dataVisDialogFilter.Append("|Rich Text Format file (*.rtf)|*.rtf");
                    dataVisDialogFilter.Append("|Web archive, single file (*.mht)|*.mht");
                    dialog.Filter = dataVisDialogFilter.ToString();
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "SchemaCompareActivity":
                    dialog.Title = "Select result file name";
                    dialog.DefaultExt = "pdf";
                    StringBuilder resultDialogFilter = new StringBuilder();
                    resultDialogFilter.Append("PDF file (*.pdf)|*.pdf");
                    resultDialogFilter.Append("|HTML file (*.html; *.htm)|*.html;*.htm");
                    resultDialogFilter.Append("|Rich Text Format file (*.rtf)|*.rtf");
                    resultDialogFilter.Append("|Excel 97-2003(*.xls)|*.xls");
                    resultDialogFilter.Append("|Excel (*.xlsx)|*.xlsx");
                    resultDialogFilter.Append("|CSV (*.csv)|*.csv");
                    resultDialogFilter.Append("|Web archive, single file (*.mht)|*.mht");
                    dialog.Filter = resultDialogFilter.ToString();
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "RefreshPivotReportActivity":
                        dialog.Title = "Select export file name";
                        dialog.DefaultExt = "pdf";
                        dialog.Filter = "Pdf (*.pdf)|*.pdf|Excel 97-2003 (*.xls)|*.xls|Excel (*.xlsx)|*.xlsx|HTML table (*.html)|*.html|RTF File (*.rtf)|*.rtf";
                        dialog.CheckFileExists = false;
                        dialog.FileName = Path.GetFileName(dialog.FileName);
                        break;
                case "ArchiveActivity":
                        dialog.Title = "Select archive file name";
                        dialog.DefaultExt = "zip";
                        dialog.Filter = "Compressed File (*.zip)|*.zip";
                        dialog.CheckFileExists = false;
                        dialog.FileName = Path.GetFileName(dialog.FileName);
                        break;
                case "CopyFileActivity":
                        dialog.Title = "Select copy file name";
                        dialog.DefaultExt = "*.*";
                        dialog.Filter = "All Files (*.*)|*.*";
                        dialog.CheckFileExists = false;
                        dialog.FileName = Path.GetFileName(dialog.FileName);
                        break;
                case "FindAndReplaceFileActivity":
                        // The title depends on which property is edited; any other property name
                        // leaves the title unset.
                        switch (propDescr.Name)
                        {
                            case ("SourceFileName"):
                                dialog.Title = "Select source file";
                                break;
                            case ("DestinationFileName"):
                                dialog.Title = "Please specify destinaton file name";
                                break;
                            case ("ReplaceFile"):
                                dialog.Title = "Please specify replace file";
                                break;
                        }
                        dialog.DefaultExt = "*.*";
                        dialog.Filter = "All Files (*.*)|*.*";
                        dialog.CheckFileExists = false;
                        dialog.FileName = Path.GetFileName(dialog.FileName);
                        break;
                case "SendEmailActivity":
                    dialog.Title = "Select file to use as body of email";
                    dialog.DefaultExt = "txt";
                    dialog.Filter = "HTML files (*.html)|*.html|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "DataCleansingActivity":
                    dialog.Title = "Select Data Cleansing report file name";
                    dialog.DefaultExt = "csv";
                    dialog.Filter = "CSV (*.csv)|*.csv";
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "RunAutomationScriptActivity":
                    dialog.Title = "Select Automation script file name";
                    dialog.DefaultExt = "tas";
                    dialog.Filter = "Automation script (*.tas)|*.tas|All Files (*.*)|*.*";
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                case "RunActivity":
                    dialog.Title = "Specify the program to run";
                    dialog.DefaultExt = "*.*";
                    dialog.Filter = "All Files (*.*)|*.*";
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
                // CheckFileExists is not cleared here. Unlisted activity types therefore keep the
                // OpenFileDialog default and accept only existing files.
                default:
                    dialog.DefaultExt = "*.*";
                    dialog.Filter = "All Files (*.*)|*.*";
                    dialog.FileName = Path.GetFileName(dialog.FileName);
                    break;
            }
        }

        /// <summary>
        /// Adds a query or report file to the project manager unless embedded SQL is in use. Files
        /// with other extensions, and null or empty values, are ignored.
        /// </summary>
        public static void AddToProjectManager(string value)
        {
            if (ToadFile.UseEmbeddedSql)
            {
                return;
            }

            string ext = string.Empty;
            // Make sure PM is active for these file types
            string queryExts = ".sql,.tsm,.txt,.tef,.tdr,.tpg";
            System.Configuration.CommaDelimitedStringCollection queryArr = new System.Configuration.CommaDelimitedStringCollection();
            string reportExts = ".pdf,.xls,.htm,.html,.rtf,.csv";
            System.Configuration.CommaDelimitedStringCollection reportArr = new System.Configuration.CommaDelimitedStringCollection();
            queryArr.AddRange(queryExts.Split(",".ToCharArray()));
            reportArr.AddRange(reportExts.Split(",".ToCharArray()));
            if (!string.IsNullOrEmpty(value))
            {
                // The extension keeps its leading dot and is lower-cased to match the lists.
                // Example: "Out\Report.PDF" gives ".pdf", which is in the report list, so it goes
                // to Reports; ".xlsx" is in neither list and is not added. The two lists share no
                // extension, so at most one folder is used.
                ext = Path.GetExtension(value).ToLower();
                // verify file is saved in project manager
                // Ensure query output files are in the project manager
                if (queryArr.Contains(ext))
                {
                    CheckProjectFiles(value, ext, "Queries");
                }
                // Ensure report files are in the project manager
                if (reportArr.Contains(ext))
                {
                    CheckProjectFiles(value, ext, "Reports");
                }
            }
        }

        /// <summary>
        /// Scans the project files of that extension with a case-insensitive, culture-aware
        /// comparison. It adds the path to the folder only when no entry matches, so repeated
        /// choices do not create duplicates.
        /// </summary>
        private static void CheckProjectFiles(String filepath, String ext, String folder)
        {
            bool bFileFound = false;
            string[] arrFiles = ProjectManager.ProjectManagerControl.GetProjectFileList(new String[] { ext });
            foreach (string projFile in arrFiles)
            {
                bFileFound = (projFile.Equals(filepath,System.StringComparison.CurrentCultureIgnoreCase));
                if (bFileFound) break;
            }
            if (!bFileFound)
            {
                ProjectManager.ProjectManagerControl.Add(filepath, folder);
            }
        }
    }
}
