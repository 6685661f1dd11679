/*
 * Event handlers for the export wizard's destination pages (Excel, Access, SharePoint, file
 * location), its query and object selection inputs, template saving and Excel macro selection. The
 * format chosen in cbFileFormat is turned into a FileFormatType by GetSelectedFileFormatType, and
 * setWizardPage uses that type to enable at most one of the four destination pages. Each page's
 * ShowFromNext handler loads its controls from currentExport and the shared settings object. Each
 * CloseFromNext handler writes the user's choices back into both objects, and often sets e.Page to
 * skip ahead or to stay put. Small validation helpers recompute wizardExport.NextEnabled whenever
 * an input that affects them changes, and macro names read from workbooks are cached per file name
 * in _macroCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using IO = System.IO;
using Xml = System.Xml;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.ImportExport.Writers;
using Quest.Toad.Map;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
    public sealed partial class ExportWizard : BaseDialogForm
    {
        #region Other
        /// <summary>
        /// The schema picker stays usable only while qualification is checked and a single item is
        /// being exported. The same flag is stored in FormatSettings.SchemaAppend so the export
        /// settings carry it.
        /// </summary>
        private void cbFullyQualify_CheckedChanged(object sender, System.EventArgs e)
        {
            trlComboBoxEditSchema.Enabled = this.cbFullyQualify.Checked && !currentExport.IsManyItems;
            currentExport.FormatSettings.SchemaAppend = this.cbFullyQualify.Checked;
        }
        #endregion

        private void wizardPageFieldsAdvanced_CloseFromBack(object sender, PageEventArgs e)
        {
        }

        private void wizardPageFieldsAdvanced_CloseFromNext(object sender, PageEventArgs e)
        {
        }

        /// <summary>
        /// The field grid is rebuilt only when redoObjectList is set, and the flag is cleared first
        /// so that coming back to this page keeps the current grid. With a FastTableObject the grid
        /// is filled straight from that result set and the object chooser is hidden. Otherwise the
        /// object list is filled by PopulateObjectList, queued through Global.BeginInvoke rather
        /// than called inline.
        /// </summary>
        private void wizardPageFieldsAdvanced_ShowFromNext(object sender, EventArgs e)
        {
            if (redoObjectList)
            {
                this.redoObjectList = false;
                if (currentExport.FastTableObject != null)
                {
                    this.gridControl1.Enabled = true;
                    // Clears the previous binding before the freshly built field list is assigned.
                    this.gridControl1.DataSource = null;
                    // decimal.ToInt32 truncates toward zero, so a spin value of 10.7 is passed as
                    // 10.
                    this.gridControl1.DataSource = currentExport.PopulateTableFieldsFromResultSet(currentExport.FormatSettings.FormatType, this.currentExport.FastTableObject, decimal.ToInt32(this.spinEditFixed.Value));
                    this.labelObject.Visible = false;
                    this.cbeObject.Visible = false;
                    this.cbeObject.Enabled = false;
                }
                else
                {
                    this.cbeObject.Enabled = true;
                    Toad.Util.Global.BeginInvoke(new MethodInvoker(PopulateObjectList));
                }
            }
        }
        private void meTextList_EditValueChanged(object sender, System.EventArgs e)
        {
            this.CheckSelectPageNextEnabled();
        }

        private void ceHeaderRow_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void colorEditColumnHeader_EditValueChanged(object sender, System.EventArgs e)
        {
            if (updating)
            {
                return;
            }
        }

        /// <summary>
        /// Next follows the output control's file-name check only while the file-location page is
        /// current, so text changes made while another page shows leave that page's Next state
        /// alone.
        /// </summary>
        private void beFolderFileName_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.wizardExport.Page != null && this.wizardExport.Page == this.wizardPageFileLocation)
            {
                beFolderFileName.ToolTip = beFolderFileName.Text;
                this.wizardExport.NextEnabled = this.outputControl.CheckIfFileNameOK(beFolderFileName.Text);
            }
        }

        private void teExampleFileName_EditValueChanged(object sender, System.EventArgs e)
        {
            teExampleFileName.ToolTip = teExampleFileName.Text;
        }

        /// <summary>
        /// Builds an unnamed QueryTrl from the query text box and the wizard's connection. As a
        /// side effect it stores the query's IsXQuery flag in the isXQuery field, so that field is
        /// only current after this method has run.
        /// </summary>
        private QueryTrl getQueryTrl()
        {
            string text = meTextList.Text;
            QueryTrl queryTrl = new QueryTrl(String.Empty, text, connection);
            isXQuery = queryTrl.IsXQuery;
            return queryTrl;
        }

        /// <summary>
        /// Each case sets all four destination pages explicitly, so switching from one format to
        /// another never leaves the old page enabled. NewTable disables all four. The default
        /// branch covers every other value, including Undefined, and routes through the plain
        /// file-location page.
        /// </summary>
        private void setWizardPage(FileFormatType newFormat)
        {
            switch (newFormat)
            {
                case FileFormatType.AccessDatabase:
                case FileFormatType.AccessDatabase2007:
                    this.wizardPageAccessOption.Enabled = true;
                    this.wizardPageFileLocation.Enabled = false;
                    this.wizardPageExcelOption.Enabled = false;
                    this.wizardPageSharePointList.Enabled = false;
                    break;
                case FileFormatType.ExcelInstance:
                case FileFormatType.ExcelFile:
                case FileFormatType.ExcelFile2007:
                    this.wizardPageExcelOption.Enabled = true;
                    this.wizardPageFileLocation.Enabled = false;
                    this.wizardPageAccessOption.Enabled = false;
                    this.wizardPageSharePointList.Enabled = false;
                    break;
                case FileFormatType.NewTable:
                    this.wizardPageExcelOption.Enabled = false;
                    this.wizardPageFileLocation.Enabled = false;
                    this.wizardPageAccessOption.Enabled = false;
                    this.wizardPageSharePointList.Enabled = false;
                    break;
                // SharePoint disables the Excel page like the other destination pages.
                case FileFormatType.SharePointList:
                    this.wizardPageSharePointList.Enabled = true;
                    this.wizardPageFileLocation.Enabled = false;
                    this.wizardPageAccessOption.Enabled = false;
                    this.wizardPageExcelOption.Enabled = false;
                    break;
                default:
                    this.wizardPageFileLocation.Enabled = true;
                    this.wizardPageExcelOption.Enabled = false;
                    this.wizardPageAccessOption.Enabled = false;
                    this.wizardPageSharePointList.Enabled = false;
                    break;
            }
        }


        /// <summary>
        /// Copies IncludeSQL from the main format settings into the Excel options before the page
        /// is used. Next stays off while the Excel file name is empty or still equals the
        /// placeholder prompt, the same test UpdateNextFromFileName applies.
        /// </summary>
        private void wizardPageExcelOption_ShowFromNext(object sender, EventArgs e)
        {
            currentExport.ExcelExportOptions.FormatSettings.IncludeSQL = this.currentExport.FormatSettings.IncludeSQL;
            this.wizardExport.NextEnabled = !(String.IsNullOrEmpty(currentExport.ExcelExportOptions.FileName) || currentExport.ExcelExportOptions.FileName == "Please enter or pick your folder and file name");
        }

        /// <summary>
        /// On first display of the format page with no entry chosen (SelectedIndex -1), Next is
        /// disabled so a format must be picked before moving on.
        /// </summary>
        private void ExportWizard_Shown(object sender, EventArgs e)
        {
            if (this.wizardExport.Page == this.wizardPageFileFormat && this.cbFileFormat.SelectedIndex == -1)
            {
                this.wizardExport.NextEnabled = false;
            }
        }

        /// <summary>
        /// Both query modes replace the parent combo with the stored-query button edit, placed at
        /// the combo's location and height. A placeholder prompt is written only when TrlList holds
        /// no QueryTrl and InnerQuery is empty, so a query that is already loaded is not
        /// overwritten. Typed-query mode keeps the text editable, while query-file mode makes it
        /// read-only so the text comes only from a file. Unchecking both restores table-name entry,
        /// and UpdateParentList(false) runs in every case.
        /// </summary>
        private void ceQuery_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.ceQuery.Checked || this.ceQryFile.Checked)
            {
                this.clbChildren.Visible = false;
                this.meTextList.Visible = true;
                QueryTrl queryTrl = null;
                if (currentExport.TrlList != null && currentExport.TrlList.Count > 0)
                {
                    // The 'as' cast yields null when the first item is not a QueryTrl, which is
                    // then treated the same as having no query.
                    queryTrl = currentExport.TrlList[0] as QueryTrl;
                }
                if (this.ceQuery.Checked)
                {
                    settings.LastCategory = "Query";
                    if (queryTrl == null && string.IsNullOrEmpty(currentExport.InnerQuery))
                    {
                        meTextList.Text = "Please input a single SQL query or browse to load a query from sql file. Use fully qualified object names.";
                    }
                    this.meTextList.Enabled = true;
                }
                if (this.ceQryFile.Checked)
                {
                    settings.LastCategory = "QueryFile";
                    if (queryTrl == null && string.IsNullOrEmpty(currentExport.InnerQuery))
                    {
                        meTextList.Text = "Please browse to load a query from sql file. Use fully qualified object names.";
                    }
                    this.meTextList.Enabled = false;
                }
                this.labelParent.Text = "Stored query:";
                this.beSQLQuery.Location = this.cbParent.Location;
                this.beSQLQuery.Height = this.cbParent.Height;
                beSQLQuery.Visible = true;
                this.cbParent.Visible = false;
            }
            else
            {
                this.cbParent.Visible = true;
                this.beSQLQuery.Visible = false;
                this.meTextList.Text = "Please input a single qualified table name on each line";
            }
            UpdateParentList(false);
        }

        /// <summary>
        /// When a file is chosen, its path is shown in the button edit and its SQL is loaded at
        /// once. Cancelling the dialog changes nothing.
        /// </summary>
        private void beSQLQuery_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (OpenFileDialog fileDlg = new OpenFileDialog())
            {
                fileDlg.Filter = Global.GetString(typeof(ExportWizard),
                  "Supported files (*.sql; *.tsm; *.tef)|*.sql;*.tsm;*.tef|Query Builder files (*.tsm)|*.tsm|SQL files (*.sql;*.tef)|*.sql;*.tef|All files (*.*)|*.*");

                if (fileDlg.ShowDialog() == DialogResult.OK)
                {
                    beSQLQuery.Text = fileDlg.FileName;
                    readSqlQuery(fileDlg.FileName);
                }
            }
        }

        /// <summary>
        /// Replaces the query text with GetSql's result, then reapplies the editability rule from
        /// ceQuery_CheckedChanged: read-only in query-file mode and editable otherwise.
        /// </summary>
        private void readSqlQuery(string fileName)
        {
            meTextList.Text = GetSql(fileName);
            if (ceQryFile.Checked)
            {
                meTextList.Enabled = false;
            }
            else
            {
                meTextList.Enabled = true;
            }
        }

        /// <summary>
        /// A path typed by hand is loaded when focus leaves the field, but only if the file exists.
        /// A path that does not exist is ignored and the current query text is kept.
        /// </summary>
        private void beSQLQuery_Leave(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(beSQLQuery.Text))
            {
                readSqlQuery(beSQLQuery.Text);
            }
        }

        /// <summary>
        /// Adopts the Excel control's options as the export's file name, extension, format settings
        /// and ToExcel flag. It mirrors the folder, overwrite, suffix and worksheet options into
        /// both currentExport.Settings and the wizard settings through chained assignments. The
        /// macro page is then enabled or skipped. If checking the workbook throws, a message is
        /// shown and e.Page is set back to the Excel page so the user stays there.
        /// </summary>
        private void wizardPageExcelOption_CloseFromNext(object sender, PageEventArgs e)
        {
            this.currentExport.ExcelExportOptions = this.excelExportUserControl1.ExcelInstanceOptions;
            this.currentExport.FileName = currentExport.ExcelExportOptions.FileName;
            this.currentExport.FileExtension = currentExport.ExcelExportOptions.FormatSettings.FileExtension;
            this.currentExport.FormatSettings = currentExport.ExcelExportOptions.FormatSettings;
            this.currentExport.ToExcel = true;
            // A chained assignment writes the Excel value into currentExport.Settings and then the
            // same value into the wizard settings.
            this.settings.FileFolder = this.currentExport.Settings.FileFolder = currentExport.ExcelExportOptions.FileDirctory;
            this.settings.FileOverwrite = this.currentExport.Settings.FileOverwrite = currentExport.ExcelExportOptions.FileOverwrite;
            this.settings.FileSuffix = this.currentExport.Settings.FileSuffix = currentExport.ExcelExportOptions.FileSuffix;
            this.settings.ClearWorksheet = this.currentExport.Settings.ClearWorksheet = currentExport.ExcelExportOptions.ClearWorksheet;
            this.settings.AppendExistingAccessTable = this.currentExport.Settings.AppendTimeStampToNamedWorksheet = currentExport.ExcelExportOptions.AppendTimeStampToNamedWorksheet;

            try
            {
                // The macro page is used only for an ExcelFile target that already exists and is
                // not being overwritten, and only if WriterExcel.HasMacros reports macros. For
                // example, with FileOverwrite on, the else branch runs: the macro page is disabled
                // and the wizard jumps to the add-export page.
                if (!this.currentExport.Settings.FileOverwrite && this.currentExport.ExcelExportOptions.FormatSettings.FormatType.Equals(FileFormatType.ExcelFile) && System.IO.File.Exists(this.currentExport.ExcelExportOptions.FileFullName))
                {
                    this.wizardPageExecuteMacro.Enabled = Quest.Toad.ImportExport.Writers.WriterExcel.HasMacros(this.currentExport.ExcelExportOptions.FileFullName);
                }
                else
                {
                    this.wizardPageExecuteMacro.Enabled = false;
                    e.Page = this.wizardPageAddExport;
                }
            }
            catch (Exception ex)
            {
                ConfirmationForm.Show(Confirmations.GenericInformationExceptions, ConfirmationButtons.OK, Global.GetString(typeof(ExcelExportUserControl), "Excel Export"), ex.Message);
                e.Page = this.wizardPageExcelOption;
                return;
            }
        }

        /// <summary>
        /// The example file name is rebuilt only when a suffix is set; an empty suffix leaves the
        /// example name as it was. Overwrite and suffix are then copied into both settings objects.
        /// </summary>
        private void outputControl_Leave(object sender, EventArgs e)
        {
            FileOverwriteSettings setting = outputControl.Settings;
            if (!String.IsNullOrEmpty(setting.FileSuffix))
            {
                BuildExampleFileName();
            }
            this.settings.FileOverwrite = this.currentExport.Settings.FileOverwrite = this.outputControl.Settings.FileOverwrite;
            this.settings.FileSuffix = this.currentExport.Settings.FileSuffix = this.outputControl.Settings.FileSuffix;
        }

        /// <summary>
        /// The Excel page starts disabled until setWizardPage selects an Excel format. Live
        /// Excel-instance export is turned off when MapValidation reports a freeware connection or
        /// Sybase freeware.
        /// </summary>
        private void ExportWizard_Load(object sender, EventArgs e)
        {
            this.wizardPageExcelOption.Enabled = false;
            this.excelExportUserControl1.EnableExcelInstance = !(MapValidation.IsValidFreeware(this.connection) || MapValidation.IsSybaseFreeware());
        }

        /// <summary>
        /// Next is allowed only for a non-empty name that is not the placeholder prompt. For
        /// example, "" gives false, the prompt text gives false, and "out.csv" gives true.
        /// </summary>
        private void UpdateNextFromFileName(string filename)
        {
            this.wizardExport.NextEnabled = !(String.IsNullOrEmpty(filename) || filename == "Please enter or pick your folder and file name");
        }

        /// <summary>
        /// Next needs at least one of execute or save to be checked. When save is checked, the
        /// template name must also be non-empty and differ from InitFileInformation. For example,
        /// Execute on and Save off gives true, while Save on with an empty name gives false even if
        /// Execute is on.
        /// </summary>
        private void checkFinishEnable()
        {
            this.wizardExport.NextEnabled = this.saveTemplateControl1.ExecuteCheck || this.saveTemplateControl1.SaveCheck;
            bool result = true;
            if (this.saveTemplateControl1.SaveCheck)
            {
                result = !String.IsNullOrEmpty(saveTemplateControl1.TemplateFileName) && !this.saveTemplateControl1.InitFileInformation.Equals(saveTemplateControl1.TemplateFileName);
            }
            this.wizardExport.NextEnabled = this.wizardExport.NextEnabled && result;
        }

        /// <summary>
        /// Decides whether the save-template checkbox may be used for the chosen format. Access
        /// formats always allow it. Excel formats block it only when the Excel options resolved to
        /// a live instance. Any other format blocks it when radioGroupOutput has index 1 selected.
        /// When saving is allowed, the checkbox's availability follows enableSavingTemplate.
        /// </summary>
        private void wizardPageSaveAsTemplate_ShowFromNext(object sender, EventArgs e)
        {
            FileFormatType selectedFormatType = GetSelectedFileFormatType();
            bool disableTemplateSaving = false;

            if (selectedFormatType == FileFormatType.ExcelFile || selectedFormatType == FileFormatType.ExcelFile2007 || selectedFormatType == FileFormatType.ExcelInstance)
            {
                // The combo's Excel entry maps to ExcelFile, so whether the target is a live
                // instance is read from the Excel options' own format type rather than from the
                // combo.
                if (this.currentExport.ExcelExportOptions.FormatSettings.FormatType == FileFormatType.ExcelInstance)
                {
                    disableTemplateSaving = true;
                }
            }
            else if (selectedFormatType == FileFormatType.AccessDatabase2007 || selectedFormatType == FileFormatType.AccessDatabase)
            {
                disableTemplateSaving = false;
            }
            else
            {
                disableTemplateSaving = this.radioGroupOutput.SelectedIndex == 1;
            }
            if (disableTemplateSaving)
            {
                //Should we save the options of the Excel instance exporter?
                //I'm thinking no - I see saving an Excel Instance exporter as confusing.
                //The value in saving to a template is that ot can be exported later to another instance.
                this.saveTemplateControl1.SaveCheck = false;
                this.saveTemplateControl1.ceSave.Enabled = false;
            }
            else
            {
                this.saveTemplateControl1.ceSave.Enabled = this.enableSavingTemplate;
            }
        }

        /// <summary>
        /// Writes GenerateXml(true) as a template file. savedTemplateName is set only after the
        /// write succeeds. On any failure the error is shown and e.Page keeps the wizard on this
        /// page.
        /// </summary>
        private void wizardPageSaveAsTemplate_CloseFromNext(object sender, PageEventArgs e)
        {
            if (this.saveTemplateControl1.SaveCheck)
            {
                try
                {
                    //Save file
                    string fileName = saveTemplateControl1.TemplateFileName;
                    //Adjust file name if neccessary
                    string extension = IO.Path.GetExtension(fileName);
                    // A name without an extension has an empty extension, so "daily" becomes
                    // "daily.txp", and "daily.xml" becomes "daily.txp" as well.
                    if (!extension.Equals(".txp", StringComparison.InvariantCultureIgnoreCase))
                    {
                        fileName = IO.Path.ChangeExtension(fileName, ".txp");
                    }
                    //Create full file path
                    if (!String.IsNullOrEmpty(saveTemplateControl1.LastTemplateDir))
                    {
                        this.settings.LastTemplateDir = saveTemplateControl1.LastTemplateDir;
                    }
                    // Path.Combine returns the second argument unchanged when it is rooted, so an
                    // absolute template name ignores LastTemplateDir.
                    fileName = IO.Path.Combine(this.settings.LastTemplateDir, fileName);

                    IO.File.WriteAllText(fileName, GenerateXml(true));
                    this.savedTemplateName = fileName;
                }
                catch (Exception ex)
                {
                    ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, this.Text, Global.GetString(typeof(ExportWizard), "Error saving file: {0}.", ex.Message));
                    e.Page = this.wizardPageSaveAsTemplate;
                }
            }
        }

        /// <summary>
        /// Applies only to DB2 z/OS connections, where the tablespace list depends on the value in
        /// trlComboBoxEditExtra. On first use the list source is created from the connection. Later
        /// it is reused as a SqlTrl whose single parameter is set to the trimmed text, and its
        /// cache is invalidated so the list is queried again. Text that trims to empty leaves the
        /// old parameter. The tablespace text is reset to defaultStr either way.
        /// </summary>
        private void trlComboBoxEditExtra_TextChanged(object sender, EventArgs e)
        {
            if (this.connection != null && this.connection.Type.Equals("DB2ZOS", StringComparison.InvariantCultureIgnoreCase))
            {
                if (this.trlComboBoxEditTablespace.Trl == null)
                {
                    this.trlComboBoxEditTablespace.Trl = connection.GetTablespaceListTrl(this.trlComboBoxEditExtra.Text);
                }
                else if (!String.IsNullOrEmpty(TrimDefault(this.trlComboBoxEditExtra.Text)))
                {
                    ((SqlTrl)this.trlComboBoxEditTablespace.Trl).Parameters = new object[1];
                    ((SqlTrl)this.trlComboBoxEditTablespace.Trl).Parameters[0] = TrimDefault(this.trlComboBoxEditExtra.Text);
                    ((SqlTrl)this.trlComboBoxEditTablespace.Trl).InvalidateCache();
                }
                this.trlComboBoxEditTablespace.Text = defaultStr;
            }
        }

        /// <summary>
        /// For a SQL Server provider or a Sybase connection type, picking a schema reloads the
        /// owner choices in trlComboBoxEditExtra through GetOwnerList and resets its text to
        /// defaultStr. Empty schema text leaves the owner list as it was.
        /// </summary>
        private void trlComboBoxEditSchema_TextChanged(object sender, EventArgs e)
        {
            if (this.connection != null)
            {
                if (this.connection.Provider.Type.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase) ||
                    this.connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!String.IsNullOrEmpty(this.trlComboBoxEditSchema.Text))
                    {
                        this.trlComboBoxEditExtra.Trl = connection.GetOwnerList(this.trlComboBoxEditSchema.Text);
                        this.trlComboBoxEditExtra.Text = defaultStr;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the combo's display text to a format type by comparing it, ignoring case, with each
        /// format name returned by Global.GetString. SelectedText is preferred and SelectedItem's
        /// string is the fallback. Matching uses whole-string equality, so "Delimited Text" and
        /// "Tab Delimited Text" cannot be confused whatever the order of the checks. Unmatched text
        /// gives Undefined.
        /// </summary>
        private FileFormatType GetSelectedFileFormatType()
        {
            string selectedFormat = string.Empty;
            if (!string.IsNullOrEmpty(this.cbFileFormat.SelectedText))
            {
                selectedFormat = this.cbFileFormat.SelectedText;
            }
            else if (!String.IsNullOrEmpty(this.cbFileFormat.SelectedItem.ToString()))
            {
                selectedFormat = this.cbFileFormat.SelectedItem.ToString();
            }

            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Comma Separated Values"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.CommaSeperatedValues;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Fixed Column Width"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.FixedColumnWidth;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Tab Delimited Text"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.TabDelimitedText;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Delimited Text"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.DelimitedText;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Xml Data"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.XmlData;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Html Table"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.HtmlTable;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "SQL Script"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.InsertStatements;
            // The plain Access entry keeps AccessDatabase when the export is already an mdb
            // AccessDatabase. Otherwise it picks AccessDatabase2007 when the ODBC Access driver
            // that handles .accdb is installed, and falls back to AccessDatabase when it is not.
            // For example, a fresh export on a machine with that driver gets AccessDatabase2007.
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Access Database File"), StringComparison.InvariantCultureIgnoreCase))
            {
                if (this.currentExport.FormatSettings.FileExtension == "mdb" && this.currentExport.FormatSettings.FormatType == FileFormatType.AccessDatabase)
                {
                    return FileFormatType.AccessDatabase;
                }
                else
                {
                    return Connection.IsODBCDriverInstalled("Microsoft Access Driver (*.mdb, *.accdb)") ? FileFormatType.AccessDatabase2007 : FileFormatType.AccessDatabase;
                }
            }
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Access Database File (2007)"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.AccessDatabase2007;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Create As New Table"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.NewTable;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "Excel"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.ExcelFile;
            if (selectedFormat.Equals(Global.GetString(typeof(ExportWizard), "SharePoint List"), StringComparison.InvariantCultureIgnoreCase)) return FileFormatType.SharePointList;
            return FileFormatType.Undefined;
        }

        /// <summary>
        /// While updating is set, checkbox changes are not written to settings.CheckResources.
        /// </summary>
        private void ckResources_CheckedChanged(object sender, System.EventArgs e)
        {
            if (updating)
            {
                return;
            }
            settings.CheckResources = ckResources.Checked;
        }

        /// <summary>
        /// In automation mode the page is restored from saved settings: append mode restores the
        /// existing-table choice and truncate flag, while new-table mode restores the table name
        /// and recreate flag. The saved table is then reselected and Next is re-evaluated. In
        /// interactive mode the table name defaults to currentExport.TableName, or else to
        /// "QueryTable" for a query or the first item's Name. Exporting many items forces
        /// multiple-table mode with the name "UseObjectName". In both modes the Access file path is
        /// taken from beFolderFileName.
        /// </summary>
        private void wizardPageAccessOption_ShowFromNext(object sender, EventArgs e)
        {
            if (this.automation)
            {
                if (settings.AppendExistingAccessTable)
                {
                    ceExistingTable.Checked = true;
                    ceAccessTruncate.Checked = settings.AccessTruncate;
                }
                else
                {
                    ceNewTable.Checked = true;
                    teAccessTableName.Text = settings.SingleAccessTableName;
                    ceAccessRecreate.Checked = settings.AccessRecreate;
                }
                // The TextChanged handler is detached while the path is set, because
                // beAccessFile_TextChanged would otherwise reset the checkboxes just restored from
                // settings. The table list is loaded directly instead, and the handler is
                // reattached afterwards.
                beAccessFile.TextChanged -= new EventHandler(this.beAccessFile_TextChanged);
                beAccessFile.Text = beFolderFileName.Text;
                lbAccessTables.DataSource = WriterAccessDB.GetUserTableList(beAccessFile.Text);
                beAccessFile.TextChanged += new EventHandler(this.beAccessFile_TextChanged);
                if (settings.AppendExistingAccessTable)
                {
                    // The match is exact and case-sensitive. If the saved table no longer exists,
                    // the list's selection is left as it was.
                    for (int item = 0; item < lbAccessTables.Items.Count; item++)
                    {
                        if (lbAccessTables.Items[item].ToString().Equals(settings.SingleAccessTableName, StringComparison.InvariantCulture))
                        {
                            lbAccessTables.SelectedIndex = item;
                            break;
                        }
                    }
                }
                this.UpdateNextButtonOnAccessOptions();
                return;
            }

            if (string.IsNullOrEmpty(currentExport.TableName))
            {
                if (currentExport.TrlList.Count > 0 && currentExport.TrlList[0] != null)
                {
                    teAccessTableName.Text = (currentExport.TrlList[0] is QueryTrl) ? "QueryTable" : currentExport.TrlList[0].Name;
                }
            }
            else
            {
                teAccessTableName.Text = currentExport.TableName;
            }
            if (currentExport.IsManyItems)
            {
                ceMutilpleAccessTables.Checked = true;
                teAccessTableName.Enabled = false;
                teAccessTableName.Text = "UseObjectName";
                beAccessFile.Text = beFolderFileName.Text;
            }
            else
            {
                beAccessFile.Text = beFolderFileName.Text;
            }
        }

        /// <summary>
        /// Stores the chosen table mode into both settings objects through chained assignments.
        /// Existing-table mode takes the selected list item and the truncate flag, while new-table
        /// mode takes the typed name and the recreate flag. In the existing-table mode,
        /// UpdateNextButtonOnAccessOptions enables Next only when a list item is selected. The
        /// wizard always continues to the add-export page, and the Access file path is passed to
        /// updateSaveFile.
        /// </summary>
        private void wizardPageAccessOption_CloseFromNext(object sender, PageEventArgs e)
        {
            if (ceExistingTable.Checked)
            {
                settings.AppendExistingAccessTable = currentExport.Settings.AppendExistingAccessTable = true;
                currentExport.TableName = settings.SingleAccessTableName = currentExport.Settings.SingleAccessTableName = lbAccessTables.SelectedItem.ToString();
                settings.AccessTruncate = currentExport.Settings.AccessTruncate = ceAccessTruncate.Checked;
            }
            else
            {
                settings.AppendExistingAccessTable = currentExport.Settings.AppendExistingAccessTable = false;
                currentExport.TableName = settings.SingleAccessTableName = currentExport.Settings.SingleAccessTableName = teAccessTableName.Text.ToString();
                settings.AccessRecreate = currentExport.Settings.AccessRecreate = ceAccessRecreate.Checked;
            }
            e.Page = this.wizardPageAddExport;
            currentExport.Settings.FileFolder = settings.FileFolder;
            updateSaveFile(beAccessFile.Text);
        }

        /// <summary>
        /// With many items the user picks a folder, and the path is copied from beFolderFileName.
        /// Otherwise a save dialog is used with OverwritePrompt off, so an existing Access file can
        /// be chosen without an overwrite warning. On OK, updateSaveFile runs, the text is set
        /// (which fires beAccessFile_TextChanged), and checkFileExists is cleared.
        /// </summary>
        private void beAccessFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (currentExport.IsManyItems)
            {
                OpenFolderDialog();
                this.beAccessFile.Text = this.beFolderFileName.Text;
            }
            else
            {
                using (SaveFileDialog saveFileDialog = getSaveFileDialog(beAccessFile.Text))
                {
                    saveFileDialog.OverwritePrompt = false;
                    saveFileDialog.Title = Global.GetString(typeof(ExportWizard), "Open existing Access file");
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        updateSaveFile(saveFileDialog.FileName);
                        beAccessFile.Text = saveFileDialog.FileName;
                        checkFileExists = false;
                    }
                }
            }
        }

        /// <summary>
        /// A warning is shown when a new table would not be recreated but its name already appears
        /// in the file's table list; ArrayList.Contains compares case-sensitively here. Next is
        /// enabled for existing-table mode with a selection, for new-table mode with a non-empty
        /// name and no warning, or for multiple-table mode. For example, if the file holds "Orders"
        /// and the new name is "Orders" with recreate off, the warning shows and Next is off;
        /// checking recreate enables Next.
        /// </summary>
        private void UpdateNextButtonOnAccessOptions()
        {
            if ((ceNewTable.Checked && !ceAccessRecreate.Checked) && lbAccessTables.DataSource != null && (lbAccessTables.DataSource as ArrayList).Contains(this.teAccessTableName.Text.ToString()))
            {
                this.labelMsg.Visible = true;
                this.labelMsg.Text = Global.GetString(typeof(ExportWizard), "Table already exist!");
            }
            else
            {
                this.labelMsg.Visible = false;
            }

            this.wizardExport.NextEnabled = ((ceExistingTable.Checked && lbAccessTables.SelectedItem != null)
                ||
                (ceNewTable.Checked && !string.IsNullOrEmpty(teAccessTableName.Text) && !labelMsg.Visible)
                ||
                ceMutilpleAccessTables.Checked);
        }

        /// <summary>
        /// The Access options follow the path. An existing file forces existing-table mode and
        /// loads its tables. A new file with many items forces new tables with recreate and locks
        /// the controls. A new file for a single item allows a typed name and the recreate option.
        /// An empty path changes nothing, not even Next.
        /// </summary>
        private void beAccessFile_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(beAccessFile.Text))
            {
                if (IO.File.Exists(beAccessFile.Text))
                {
                    // A chained assignment sets ceExistingTable.Checked and the Enabled state of
                    // both ceExistingTable and lbAccessTables to true.
                    this.ceExistingTable.Enabled = this.ceExistingTable.Checked = this.lbAccessTables.Enabled = true;
                    this.ceAccessRecreate.Enabled = this.teAccessTableName.Enabled = false;
                    lbAccessTables.DataSource = WriterAccessDB.GetUserTableList(beAccessFile.Text);
                }
                else if (this.currentExport.IsManyItems)
                {
                    this.ceExistingTable.Enabled = this.lbAccessTables.Enabled = this.ceAccessTruncate.Enabled = false;
                    this.ceNewTable.Checked = true;
                    this.ceAccessRecreate.Checked = true;
                    this.teAccessTableName.Enabled = this.ceAccessRecreate.Enabled = false;
                }
                else
                {
                    this.ceExistingTable.Enabled = this.ceAccessTruncate.Enabled = false;
                    this.ceNewTable.Checked = this.teAccessTableName.Enabled = this.ceAccessRecreate.Enabled = true;
                }
                UpdateNextButtonOnAccessOptions();
            }
        }

        /// <summary>
        /// Enables the name and recreate controls according to ceNewTable, and the table list and
        /// truncate option according to ceExistingTable, then re-validates Next.
        /// </summary>
        private void ceNewTable_CheckedChanged(object sender, EventArgs e)
        {
            this.teAccessTableName.Enabled = this.ceAccessRecreate.Enabled = ceNewTable.Checked;
            this.lbAccessTables.Enabled = this.ceAccessTruncate.Enabled = ceExistingTable.Checked;
            UpdateNextButtonOnAccessOptions();
        }

        /// <summary>
        /// The table name drives both the duplicate-name warning and Next, so each edit
        /// re-validates.
        /// </summary>
        private void teAccessTableName_TextChanged(object sender, EventArgs e)
        {
            UpdateNextButtonOnAccessOptions();
        }

        /// <summary>
        /// Turning on recreate removes the duplicate-name warning, so Next is re-validated.
        /// </summary>
        private void ceAccessRecreate_CheckedChanged(object sender, EventArgs e)
        {
            UpdateNextButtonOnAccessOptions();
        }

        /// <summary>
        /// Saved before/after macros are split on commas without trimming, so "A,B" yields "A" and
        /// "B" while "A, B" yields "A" and " B". Macro names are read from a workbook only the
        /// first time its file name is seen and are then kept in _macroCache. The lists are reset
        /// from the cache only when the file differs from currentfile, so returning to the same
        /// file keeps the lists as they are. An empty file name gives empty lists and clears
        /// currentfile.
        /// </summary>
        private void wizardPageExecuteMacro_ShowFromNext(object sender, EventArgs e)
        {
            string selectedFilename = this.excelExportUserControl1.ExcelInstanceOptions.FileFullName;
            List<string> listBefore = new List<string>();
            List<string> listAfter = new List<string>();

            if (!string.IsNullOrEmpty(currentExport.FormatSettings.ExcelBeforeExportMacros))
            {
                string[] before = currentExport.FormatSettings.ExcelBeforeExportMacros.Split(new char[] { ',' });
                listBefore.AddRange(before);
            }

            if (!string.IsNullOrEmpty(currentExport.FormatSettings.ExcelAfterExportMacros))
            {
                string[] after = currentExport.FormatSettings.ExcelAfterExportMacros.Split(new char[] { ',' });
                listAfter.AddRange(after);
            }


            if (!String.IsNullOrEmpty(selectedFilename) && !_macroCache.ContainsKey(selectedFilename))
            {
                // The macro lists are disabled while the workbook is read and re-enabled in
                // finally, even if GetMacros throws. In that case nothing is cached and the
                // exception propagates.
                this.macroListControl1.Enabled = this.macroListControl2.Enabled = false;
                try
                {
                    List<string> allmacros = WriterExcelInstance.GetMacros(selectedFilename);
                    this.macroListControl1.ResetLists(allmacros, listBefore);
                    this.macroListControl2.ResetLists(allmacros, listAfter);

                    _macroCache.Add(selectedFilename, allmacros);
                    currentfile = selectedFilename;
                }
                finally
                {
                    this.macroListControl1.Enabled = this.macroListControl2.Enabled = true;
                }
            }
            else if (!String.IsNullOrEmpty(selectedFilename) && _macroCache.ContainsKey(selectedFilename))
            {
                if (currentfile != selectedFilename)
                {
                    List<string> allmacros = _macroCache[selectedFilename];
                    this.macroListControl1.ResetLists(allmacros, listBefore);
                    this.macroListControl2.ResetLists(allmacros, listAfter);
                    currentfile = selectedFilename;
                }
            }
            else
            {
                macroListControl1.ResetLists(new List<string>(), listBefore);
                macroListControl2.ResetLists(new List<string>(), listAfter);
                currentfile = String.Empty;
            }
        }
    }
}
