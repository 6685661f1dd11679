/*
 * Holds the file-side steps of the import wizard. These are setting up pages and handlers, loading
 * imports from a saved template, and adding, editing and removing entries in the selected-files
 * list. They also include choosing which page follows for each kind of import. For delimited
 * files, TryInitializeReader guesses the delimiter and quote in up to three passes, each judged by
 * whether TestReader can build a preview. _fileFormatIndex links the steps: the file extension or
 * detected delimiter sets it, and it picks the reader and the next page (0 comma, 1 fixed width, 2
 * tab, 3 other delimiter, 4 XML, 5 Excel).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Db;
using System.Xml;
using Quest.Toad.ImportExport.Writers;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using System.IO;
using System.Data;
using Quest.Toad.ImportExport.Readers;
using Syncfusion.XlsIO;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Quest.Toad.SharePoint;
using DevExpress.XtraPrinting.Export.Web;
using Microsoft.SharePoint.Client;
using Quest.Toad.Map;

namespace Quest.Toad.ImportExport
{
    public partial class ImportWizard : BaseDialogForm
    {        

        /// <summary>
        /// Initializes the page logic and settings of the wizard
        /// </summary>
        private void InitializeWizard()
        {
            toadGridControlTableData.DisposeOldSource = false;
            ceTargetNewTable.Checked = false;
            _importObjects = new List<ImportData>();

            imageListBoxSelectedFiles.DisplayMember = "Text";
            // The format settings of the last used format type are kept for
            // TryUserSettingDelimiterQuote.
            _formatSettings = _settings.GetFormatSettings(_settings.LastFormatType);
            // Can't select a source if a target is provided
            wizardPageIntroduction.Enabled = (_targetTrl == null);
            wizardPageFileLocation.Enabled = true;
            wizardPageSelectTable.Enabled = true;
            
            InitializeWizardPageSelectLocation();

            // A target table's connection takes precedence; otherwise the global current
            // connection is used.
            if (_targetTrl != null)
            {
                _connection = (Connection)_targetTrl.Connection;
            }
            if (_connection == null)
            {
                _connection = Global.CurrentConnection;
            }

            saveTemplateControl1.Extention = "tim";
            saveTemplateControl1.FileFilter = "Import Template Files (*.tim)|*.tim";
            saveTemplateControl1.DoCheckExecuteSave += checkFinishEnable;
            saveTemplateControl1.ceExecute.Visible = false;
            saveTemplateControl1.rdImportOrAutomate.Visible = true;
            StartPosition = FormStartPosition.CenterParent;
           
            // The folder tree's focus changes decide whether Next is enabled on the folder page.
            importFileBrowserControl1.TreeListControl.FocusedNodeChanged += TreeListControl_FocusedNodeChanged;
            // The editor starts with the warning text, which ValidQueryInEditor treats as no
            // query. Next therefore stays off until other text is typed.
            editorControl1.Editor.Text = IMPORTQUERY_WARNING;
            editorControl1.Editor.TextChanged += Editor_TextChanged;

            // In freeware mode, folder and query imports are disabled and the SharePoint button is
            // hidden.
            if (MapValidation.IsAppFreeware())
            {
                simpleButtonAddFolder.Enabled = false;
                simpleButtonAddQuery.Enabled = false;
                simpleButtonSharePoint.Visible = false;
            }
            // With no SharePoint server configured, the button stays visible but disabled.
            if (string.IsNullOrEmpty(SharePointSettings.Instance.Server))
                simpleButtonSharePoint.Enabled = false;
        }

        private void ConnectionTree_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys.Return and Keys.Enter are the same value, so either test matches the Enter key
            // and closes the popup.
            if(e.KeyCode.Equals(Keys.Return) || e.KeyCode.Equals(Keys.Enter))
                popupContainerControl1.OwnerEdit.ClosePopup();
        }


        private void ConnectionTree_MouseClick(object sender, MouseEventArgs e)
        {
            if(e.Button.Equals(MouseButtons.Left))
                popupContainerControl1.OwnerEdit.ClosePopup();
        }
        
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            wizardImport.NextEnabled = ValidQueryInEditor(editorControl1.Editor.Text);
        }

        private bool ValidQueryInEditor(string text)
        {
            // Text equal to the warning placeholder counts as empty. Whitespace alone does count
            // as a query.
            return !string.IsNullOrEmpty(text) && !text.Equals(IMPORTQUERY_WARNING);
        }

        private void TreeListControl_FocusedNodeChanged(object sender, EventArgs e)
        {
            if(sender is Quest.Toad.TreeList.ToadTreeList)
            {
                // Next needs at least one node, which exists only after a readable folder has been
                // loaded into the tree.
                wizardImport.NextEnabled = ((Quest.Toad.TreeList.ToadTreeList)sender).Nodes.Count > 0;
            }
        }


        /// <summary>
        /// Parses the format preset and loads it into the wizard
        /// </summary>
        private void ProcessControlDocument()
        {
            if (_controlDoc != null)
            {
                wizardPageIntroduction.Enabled = false;
                string xpathBase = "//ImportData";
                // Every ImportData element anywhere in the template becomes one import. The
                // introduction page is disabled because the source comes from the template.
                ProcessImportDataNodes(_controlDoc.SelectNodes(xpathBase));
            }
        }

        private void ProcessImportDataNodes(XmlNodeList xmlNodeList)
        {

            // The page flags are overwritten for each element, so with several elements the last
            // one decides which preview pages are enabled.
            foreach (XmlElement node in xmlNodeList)
            {
                ImportData imp = new ImportData(node, false, EntryPointType.ImportWizard);

                // A fixed-width reader gets the column page. An Excel reader gets the multi-sheet
                // preview, and every other reader gets the single preview.
                wizardPageFixedColumns.Enabled = (imp.Reader is ReaderFixedWidth);
                wizardPageFilePreviewMulti.Enabled = imp.Reader is ReaderExcel;
                wizardPageFilePreview.Enabled = !wizardPageFilePreviewMulti.Enabled;
                wizardPageMultipleTables.Enabled = false;
                _encodingFromTemplate = imp.Reader.Encoding;
                checkEditHeaderRow.Checked = imp.Reader.ColumnNamesAreFirstRow;
                ceRegionalSettings.Checked = imp.Reader.UseRegionalSettings;
                imp.Reader.SpanInputSource = true;
                toadSpinEditFirstRow.Value = imp.Reader.StartRow;
                
                if(_targetTrl != null)
                {
                    imp.TableTrl = _targetTrl;
                }
                _importObjects.Add(imp);

                // The data source is bound only once. Later additions go into the same list, and
                // UpdateButtons refreshes the list box so they appear.
                if (imageListBoxSelectedFiles.DataSource == null)
                {
                    imageListBoxSelectedFiles.DataSource = _importObjects;
                }
                checkEditEmptyAsNull.Checked = imp.Reader.BlankAsNull;
                UpdateButtons();
            }
            // The first import becomes current, or null when the template has no ImportData
            // elements.
            _currentImport = _importObjects.Count > 0 ? _importObjects[0] : null;
        }
        #region Wizard Helper Methods
        /// <summary>
        /// Initializes the list of selected files on the select location page
        /// </summary>
        private void InitializeWizardPageSelectLocation()
        {
            imageListBoxSelectedFiles.ImageIndexMember = "ImageIndex";
            imageListBoxSelectedFiles.ImageList = Global.ImageList;
        }
        /// <summary>
        /// Controls what page is shown after a file has been added
        /// </summary>
        private void GotoPageAfterAddImport(ImportData newImport)
        {
            if (newImport != null)
            {
                // Switching to a different import clears every preview grid, so data from the
                // previous import is not shown.
                if (_currentImport != newImport)
                {
                    gridControlMapping.DataSource = null;
                    gridFileDataPreview.DataSource = null;
                    gridControlFixedWidthPreview.DataSource = null;
                    if (gridControlFixedWidthPreview != null && gridControlFixedWidthPreview.MainView != null && gridControlFixedWidthPreview.MainView is DevExpress.XtraGrid.Views.Base.ColumnView)
                    {                       
                        (gridControlFixedWidthPreview.MainView as DevExpress.XtraGrid.Views.Base.ColumnView).Columns.Clear();
                    }
                    gridPreviewMulti.DataSource = null;
                    toadGridControlQueryPreview.DataSource = null;
                }

                _currentImport = newImport;

                // Query, folder and SharePoint imports each enable their own page, disable the
                // file pages and set Next from their own state. Only plain files reach the format
                // switch below.
                if (newImport.ImportQuery)
                {
                    wizardPageQuery.Enabled = true;
                    wizardImport.NextTo(wizardPageQuery);
                    wizardPageFormatConversion.Enabled = false;
                    wizardPageAddFolder.Enabled = false;
                    wizardPageFixedColumns.Enabled = false;
                    wizardPageFilePreviewMulti.Enabled = false;
                    wizardPageFilePreview.Enabled = false;
                    wizardPageMultipleTables.Enabled = false;
                    wizardPageSharePoint.Enabled = false;
                    wizardImport.NextEnabled = ValidQueryInEditor(editorControl1.Editor.Text);
                }
                else if (newImport.ImportFolder)
                {
                    wizardPageAddFolder.Enabled = true;
                    wizardImport.NextTo(wizardPageAddFolder);
                    wizardPageFormatConversion.Enabled = false;
                    wizardPageQuery.Enabled = false;
                    wizardPageFixedColumns.Enabled = false;
                    wizardPageFilePreviewMulti.Enabled = false;
                    wizardPageFilePreview.Enabled = false;
                    wizardPageMultipleTables.Enabled = false;
                    wizardPageSharePoint.Enabled = false;
                    wizardPageDefineColumns.Enabled = true;
                    wizardImport.NextEnabled = importFileBrowserControl1.TreeListControl.Nodes.Count > 0;
                }
                else if (newImport.ImportSharePointList)
                {
                    wizardPageSharePoint.Enabled = true;
                    checkEditXml.Checked = true;
                    wizardImport.NextTo(wizardPageSharePoint);
                    wizardPageFormatConversion.Enabled = false;
                    wizardPageAddFolder.Enabled = false;
                    wizardPageQuery.Enabled = false;
                    wizardPageFixedColumns.Enabled = false;
                    wizardPageFilePreviewMulti.Enabled = false;
                    wizardPageFilePreview.Enabled = false;
                    wizardPageMultipleTables.Enabled = false;
                    wizardPageDefineColumns.Enabled = true;
                    wizardImport.NextEnabled = listBoxSPList.ItemCount > 0;
                }
                else
                {
                    wizardPageAddFolder.Enabled = false;
                    wizardPageQuery.Enabled = false;
                    wizardPageFilePreviewMulti.Enabled = false;
                    wizardPageDefineColumns.Enabled = false;
                    wizardPageSharePoint.Enabled = false;

                    // The flag stays true while the page is chosen and is reset at the end of this
                    // branch.
                    initialLoadDelimitedPreview = true;
                    if (_currentImport.Reader != null)
                    {
                        // The reader's own format index overrides the current one. Without a
                        // reader, the last value of _fileFormatIndex is used.
                        _fileFormatIndex = _currentImport.Reader.FormatTypeIndex;
                    }
                    switch (_fileFormatIndex)
                    {
                        case 0:
                            wizardPageDefineColumns.Enabled = true;
                            checkEditComma.Checked = true;
                            GotoDelimitedPrviewPage();
                            break;
                        case 1:
                            initialLoadFixedWidthPreview = true;
                            GotoFixedWidthPreviewPage();
                            initialLoadFixedWidthPreview = false;
                            break;
                        case 2:
                            wizardPageDefineColumns.Enabled = true;
                            checkEditTab.Checked = true;
                            GotoDelimitedPrviewPage();
                            break;
                        case 3:
                            wizardPageDefineColumns.Enabled = true;
                            // Index 3 expects a ReaderDelimited. A semicolon gets its own check
                            // box; any other delimiter goes into the editable text box, so '|'
                            // sets its text to "|".
                            if (((ReaderDelimited)newImport.Reader).Delimiter == ';')
                            {
                                textEditDelimiter.Enabled = false;
                                checkEditSemicolon.Checked = true;
                            }
                            else
                            {
                                textEditDelimiter.Enabled = true;
                                textEditDelimiter.Text = (newImport.Reader as ReaderDelimited).Delimiter.ToString();
                                checkEditOther.Checked = true;
                            }
                            GotoDelimitedPrviewPage();
                            break;
                        case 4: // XML
                            wizardPageDefineColumns.Enabled = false;
                            checkEditXml.Checked = true;
                            GotoDelimitedPrviewPage();
                            break;
                        case 5: //Excel
                            wizardPageDefineColumns.Enabled = true;
                            wizardPageFixedColumns.Enabled = false;
                            wizardPageFilePreview.Enabled = false;
                            wizardPageAddFolder.Enabled = false;
                            wizardPageQuery.Enabled = false;
                            wizardPageFilePreviewMulti.Enabled = true;
                            // Excel goes straight to the multi-sheet preview and uses neither the
                            // fixed-width page nor the delimited page.
                            wizardImport.NextTo(wizardPageFilePreviewMulti);
                            break;
                    }
                    // None of the file formats uses the multiple-tables page from here.
                    wizardPageMultipleTables.Enabled = false;


                    initialLoadDelimitedPreview = false;
                }
            }
        }

        private void GotoFixedWidthPreviewPage()
        {
            // The reader's header and blank-as-null flags are copied into the fixed-width page's
            // check boxes before moving there.
            checkEditHeaderRowFixedWidth.Checked = _currentImport.Reader.ColumnNamesAreFirstRow;
            checkEditEmptyNullFixedWidth.Checked = _currentImport.Reader.BlankAsNull;

            wizardPageFixedColumns.Enabled = true;
            wizardPageFilePreview.Enabled = false;
            wizardImport.NextTo(wizardPageFixedColumns);
        }

        private void GotoDelimitedPrviewPage()
        {
            wizardPageFixedColumns.Enabled = false;
            wizardPageFilePreview.Enabled = true;
            wizardImport.NextTo(wizardPageFilePreview);
        }
        /// <summary>
        /// Opens a file browser and runs the result through TryInitializeReader
        /// </summary>
        private void AddImport()
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = GetOpenFileFilter();

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The new import starts with only its file; TryInitializeReader assigns its
                    // reader.
                    ImportData imp = new ImportData {FileInfo = new FileInfo(ofd.FileName)};


                    if (_targetTrl != null)
                    {
                        imp.TableTrl = _targetTrl;
                    }

                    // The import is listed before its reader is tried. A file that fails to read
                    // therefore stays in the list and can still be edited or removed.
                    _importObjects.Add(imp);

                    if (imageListBoxSelectedFiles.DataSource == null)
                    {
                        imageListBoxSelectedFiles.DataSource = _importObjects;
                    }
                    UpdateButtons();
                    // The extension sets _fileFormatIndex before TryInitializeReader uses it to
                    // choose the reader; for example, data.xlsx gives 5.
                    UpdateFormatForKnownExtension(ofd.FileName);
                    
                    originalPreview = null;
                    if (TryInitializeReader(imp))
                    {
                        wizardImport.NextEnabled = true;
                        GotoPageAfterAddImport(imp);
                    }
                    else
                    {
                            wizardImport.NextEnabled = false;
                    }
                }
            }
        }

        private static string GetOpenFileFilter()
        {
            // Each localized entry already holds a description|pattern pair, so the entries are
            // joined with further '|' separators. Their order is the order of the dialog's
            // file-type list.
            return Global.GetString(typeof(ImportWizard), "Supported Import Files (*.csv;*.xls;*.xlsx;*.xlsm;*.fil;*.txt;*.xml)|*.csv;*.xls;*.xlsx;*.xlsm;*.fil;*.txt;*.xml") + "|"
                   + Global.GetString(typeof(ImportWizard), "Comma Separated Values Files (*.csv)|*.csv") + "|"
                   + Global.GetString(typeof(ImportWizard), "Excel Files (*.xls)|*.xls") + "|"
                   + Global.GetString(typeof(ImportWizard), "Excel (2007) Files (*.xlsx)|*.xlsx") + "|"
                   + Global.GetString(typeof(ImportWizard), "Excel (2007) Macro Enabled Files (*.xlsm)|*.xlsm") + "|"
                   + Global.GetString(typeof(ImportWizard), "Flat Files (*.fil)|*.fil") + "|"
                   + Global.GetString(typeof(ImportWizard), "Text files (*.txt)|*.txt") + "|"
                   + Global.GetString(typeof(ImportWizard), "XML files (*.xml)|*.xml") + "|"
                   + Global.GetString(typeof(ImportWizard), "All Files (*.*)|*.*");
        }

        /// <summary>
        /// Enables/Disables buttons for actions on the import
        /// </summary>
        private void UpdateButtons()
        {
            imageListBoxSelectedFiles.Refresh();
            // Edit and remove depend only on the list having entries, not on whether a row is
            // selected.
            simpleButtonEditImport.Enabled = _importObjects.Count > 0;
            simpleButtonRemoveImport.Enabled = _importObjects.Count > 0;
        }

        /// <summary>
        /// Opens existing import to edit
        /// </summary>
        private void EditImport()
        {
            if (imageListBoxSelectedFiles.SelectedIndex != -1)
            {
                ImportData imp = imageListBoxSelectedFiles.SelectedItem as ImportData;

                if (imp != null) // should always be true that ListBoxItem.Value is already an ImportData
                {
                    // Query and folder imports have no file to check.
                    if (!imp.ImportQuery && !imp.ImportFolder)
                    {
                        // A file that no longer exists must be located again. Cancelling the
                        // dialog abandons the edit.
                        if (imp.FileInfo != null && !imp.FileInfo.Exists)
                        {
                            using (OpenFileDialog ofd = new OpenFileDialog())
                            {
                                ofd.Filter = ofd.Filter = GetOpenFileFilter();

                                if (ofd.ShowDialog() == DialogResult.OK)
                                {
                                    imp.FileInfo = new FileInfo(ofd.FileName);
                                    UpdateButtons();
                                    UpdateFormatForKnownExtension(Path.GetExtension(ofd.FileName).ToUpper());
                                }
                                else
                                    return;
                            }
                        }
                    }
                    GotoPageAfterAddImport(imp);
                }
            }
        }

        /// <summary>
        /// Removes currently selected import
        /// </summary>
        private void RemoveFile()
        {
            if (imageListBoxSelectedFiles.SelectedIndex != -1)
            {
                ImportData imp = imageListBoxSelectedFiles.SelectedItem as ImportData;
                // When the selected item is not an ImportData, imp is null and Contains is false.
                // Nothing is removed, but the buttons still refresh.
                if (_importObjects.Contains(imp))
                {
                    _importObjects.Remove(imp);
                }
                UpdateButtons();
            }
        }
        /// <summary>
        /// Finds the number of occurrences for a char in a string
        /// </summary>
        private int NumberOfOccurence(string line, char findChar)
        {
            // Counts by plain character comparison. For example, "a","b" searched for '"' gives 4.
            int ctr = 0;
            char[] test = line.ToCharArray();

            foreach (char c in test)
            {
                if (c == findChar)
                {
                    ctr++;
                }
            }
            return ctr;
        }

        /// <summary>
        /// Initializes the ReaderDelimited based off the defined settings
        /// Also loads the import information in 
        /// </summary>
        private bool TryInitializeReader(ImportData newImport)
        {
            try
            {
                bool retVal = false;

                // The reader type follows _fileFormatIndex, which the file extension or an earlier
                // import has set.
                newImport.AssignReaderToImportData(_fileFormatIndex);

                if (newImport.Reader is ReaderDelimited)
                {
                    retVal = false;
                    // Three passes, and the first success wins: sampling the file, then the saved
                    // format settings, then trying every delimiter and quote pair.
                    retVal = TryFindDelimiterQuoteByIntelligence(newImport);
                    if (!retVal)
                        retVal = TryUserSettingDelimiterQuote(newImport);
                    if (!retVal)
                        retVal = TryFindDelimiterQuoteByBruteforce(newImport);
                    // The detected delimiter rewrites the format index on both the reader and the
                    // wizard: comma gives 0, tab 2 and semicolon 3. Any other delimiter keeps the
                    // current index.
                    if (retVal)
                    {
                        char detectDelimiter = ((ReaderDelimited)newImport.Reader).Delimiter;
                        switch (detectDelimiter)
                        {
                            case ',':
                                _fileFormatIndex = newImport.Reader.FormatTypeIndex = 0;
                                break;
                            case '\t':
                                _fileFormatIndex = newImport.Reader.FormatTypeIndex = 2;
                                break;
                            case ';':
                                _fileFormatIndex = newImport.Reader.FormatTypeIndex = 3;
                                break;
                        }
                    }
                }
                else
                {
                    // Readers that are neither delimited nor Excel get the saved row and locale
                    // settings. The test result does not change the return value.
                    if (!(newImport.Reader is ReaderExcel))
                        TryUserSettingDelimiterQuote(newImport);
                }
                return true;
            }
            catch(ImportNullCharException)
            {
                // Null characters get their own message. Any other failure shows a generic warning
                // with the exception text as details.
                ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(ImportWizard), "The file contains null character and cannot be processed. You may be able to remove the null characters by re-saving the file in Notepad."));
                return false;
            }
            catch (Exception x)
            {
                ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
                    Global.GetString(typeof(ImportWizard), "Error reading data from file, check the file format and file encoding"), null, x.Message);
                return false;
            }
        }

        private Exception TestReader(ImportData newImport)
        {
            try
            {
                // Building a 250-row preview is the test: success means the reader's current
                // settings can read the file.
                newImport.Reader.GeneratePreviewTable(250);
            }
            catch (DuplicateNameException)
            {
                // Duplicate column names are handled by turning off the header row and trying the
                // preview again.
                newImport.Reader.ColumnNamesAreFirstRow = false;
                return TestReader(newImport);

            }
            catch (Exception ex)
            {
                // Other failures are returned rather than thrown, so callers only compare the
                // result with null.
                return ex;
            }
            return null;
        }

        private bool TryFindDelimiterQuoteByBruteforce(ImportData newImport)
        {
            ReaderDelimited rd = newImport.Reader as ReaderDelimited;

            // For each delimiter in possibleDelimiter order, the reader is tried first without a
            // quote and then with each quote in possibleQuote order. The first pair whose preview
            // builds is kept.
            foreach (char delimiter in possibleDelimiter)
            {
                rd.Quote = '\0';
                rd.Delimiter = delimiter;
                if (TestReader(newImport) == null)
                    return true;

                foreach (char quote in possibleQuote)
                {
                    if (rd.Quote == quote && rd.Delimiter == delimiter)
                        continue;

                    rd.Quote = quote;
                    rd.Delimiter = delimiter;
                    if (TestReader(newImport) == null)
                        return true;
                }
            }
            return false;
        }

        private bool TryUserSettingDelimiterQuote(ImportData newImport)
        {
            if (_formatSettings.HeaderRow)
            {
                // A header row makes the first data row 2.
                newImport.Reader.FirstDataRow = 2;
            }

            if (_formatSettings.IncludeSQL)
            {
                // The spin editor and the reader get the same start row: 3 when the settings
                // include SQL, otherwise 1.
                toadSpinEditFirstRow.Value = newImport.Reader.StartRow = 3;
            }
            else
            {
                toadSpinEditFirstRow.Value = newImport.Reader.StartRow = 1;
            }

            newImport.Reader.UseRegionalSettings = _formatSettings.UseCurrentLocale;
            newImport.Reader.SpanInputSource = true;

            // The delimiter and quote already set on the reader are kept; only rows and locale
            // come from the settings.
            return TestReader(newImport) == null;
        }

        private bool CheckNullChar(string line)
        {
            if (NumberOfOccurence(line, '\0') > 0)
            {
                ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(ImportWizard), "The file contains null character and cannot be processed, please do save as in Notepad and try again."));
                return true;
            }


            return false;
        }

        private char FindQuote(string line)
        {
            foreach (char quote in possibleQuote)
            {
                int ctr = NumberOfOccurence(line, quote);
                // A quote counts only when it appears an even, non-zero number of times. For
                // example, 4 double quotes qualify, but 3 or 0 do not.
                if (ctr == 0 || ctr % 2 != 0) continue;
                return quote;
            }

            return '\0';
        }

        /// <summary>
        /// Intelligence algorithm to automatically define the quote and delimiter based off the first 5 lines of the file
        /// </summary>
        /// <returns>returns true if the defined settings parse correctly</returns>
        private bool TryFindDelimiterQuoteByIntelligence(ImportData newImport)
        {
            StreamReader sr = new StreamReader(newImport.FileInfo.FullName);
            ReaderDelimited rd = newImport.Reader as ReaderDelimited;

            try
            {
                // The handler is detached so that setting the start row from code does not run it,
                // and it is attached again once the value is set.
                toadSpinEditFirstRow.EditValueChanged -= toadSpinEditFirstRow_EditValueChanged;

                string firstLine = sr.ReadLine();
                string line = firstLine;

                // A null character aborts with ImportNullCharException, which the catch below
                // rethrows so TryInitializeReader can show its message. An empty file gives a null
                // line, which fails here and ends in the general catch as false.
                if (line.Contains('\0'))
                {
                    throw new ImportNullCharException(Global.GetString(typeof (ImportWizard), "Null character found in first line."));
                }

                int actualFirstLine = 1;   // Should not include a SQL script in the firs row

                // A leading SQL statement is skipped by counting each following non-empty line and
                // then the blank line that ends the block. For example, 'select …', 'from t', ''
                // gives a start row of 3.
                if (line.StartsWith("select", StringComparison.InvariantCultureIgnoreCase) ||
                     line.StartsWith("SQL Statement which produced this data:", StringComparison.InvariantCultureIgnoreCase))
                {
                    while(!(string.IsNullOrEmpty(line = sr.ReadLine())))
                    {
                        actualFirstLine++;
                    }
                    actualFirstLine++;   // add the empty line
                }
                toadSpinEditFirstRow.Value = rd.StartRow = actualFirstLine;
                toadSpinEditFirstRow.EditValueChanged += toadSpinEditFirstRow_EditValueChanged;

                // The quote guess starts from the first line. Any later sampled line that yields a
                // quote replaces it.
                rd.Quote = FindQuote(firstLine);

                // At most five lines after the first line, or after the skipped block, are
                // sampled. The loop stops early at the end of the file.
                for (int i = 0; i < 5; i++)
                {
                    line = sr.ReadLine();
                    if (line == null)
                        break;

                    if (line.Contains('\0'))
                    {
                        throw new ImportNullCharException(Global.GetString(typeof (ImportWizard), "Null character found in the file to import."));
                    }
                        
                    // After a skipped SQL block, the first sampled line becomes the reference line
                    // whose field count the other lines must match.
                    if (i == 0 && actualFirstLine > 1)
                        firstLine = line;

                    char lineQuote = FindQuote(line);
                    
                    if (lineQuote != '\0')
                        rd.Quote = lineQuote;

                    // A delimiter fits a line when splitting that line and the reference line
                    // gives the same count; for example, "a,b,c" and "x,y,z" both give 3 with ','.
                    // The first fitting delimiter in possibleDelimiter order is taken for this
                    // line, and later lines can overwrite it.
                    foreach (char delimiter in possibleDelimiter)
                    {
                        if (line.IndexOf(delimiter) == -1)  continue;
                        string[] words = line.Split(delimiter);
                        
                        if (words.Length != firstLine.Split(delimiter).Length) continue;

                        {
                            rd.Delimiter = delimiter;
                            if (rd.Quote == '\0') break;
                            foreach (string word in words)
                            {
                                if (word.IndexOf(rd.Quote) != 0 || word.LastIndexOf(rd.Quote) != word.Length - 1) continue;
                                rd.Delimiter = delimiter;
                                break;
                            }
                            break;
                        }

                    }
                }
                // The guess counts as successful only if a preview can be built with it.
                return TestReader(newImport) == null;
            }
            catch (ImportNullCharException x)
            {
                throw x;                
            }
            catch (Exception)
            {
                // Any other failure makes this pass return false, so the next pass is tried.
                return false;
            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// Updates the format to the proper extension for a found file extension
        /// </summary>
        private void UpdateFormatForKnownExtension(string fileName)
        {
            // Extensions are compared in upper case, so data.Csv maps the same as data.csv. An
            // unknown extension, or none, leaves _fileFormatIndex as it was.
            string ext = Path.GetExtension(fileName).ToUpper();
            switch (ext)
            {
                case ".CSV":
                    _fileFormatIndex = 0;
                    return;
                case ".FIL":
                    _fileFormatIndex = 1;
                    return;
                case ".TXT":
                    // .TXT maps to the general delimited format (3), so its delimiter still comes
                    // from detection.
                    _fileFormatIndex = 3;
                    return;
                case ".TAB":
                    _fileFormatIndex = 2;
                    return;
                case ".XSD":
                    // Only .XSD leaves the switch, and it also selects XML in the format combo
                    // box; .XML sets only the index.
                    break;
                case ".XML":
                    _fileFormatIndex = 4;
                    return;
                case ".XLS":
                case ".XLSX":
                case ".XLSM":
                    _fileFormatIndex = 5;
                    return;
                default:
                    return;
            }

            if (cbFileFormat.SelectedIndex != 4)
            {
                cbFileFormat.SelectedIndex = 4;
            }
            _fileFormatIndex = 4;
        }

        /// <summary>
        /// Updates the summary tree to reflect the datasource
        /// </summary>
        private void UpdateSummaryTreeDataSource()
        {
            // The columns are rebuilt from scratch on every call, bound to the ImportData
            // properties Filename, Tablename and Summary.
            treeListSummary.Columns.Clear();
            treeListSummary.DataMember = "";
            treeListSummary.DataSource = null;
            TreeListColumn newColumn = treeListSummary.Columns.AddField("Filename");
            newColumn.Caption = Global.GetString(typeof(ImportWizard), "Filename");
            newColumn.Width = 125;
            newColumn.VisibleIndex = 0;
            newColumn.BestFit();
            newColumn = treeListSummary.Columns.AddField("Tablename");
            newColumn.Caption = Global.GetString(typeof(ImportWizard), "Tablename");
            newColumn.Width = 125;
            newColumn.VisibleIndex = 1;
            newColumn.BestFit();
            newColumn = treeListSummary.Columns.AddField("Summary");
            newColumn.Caption = Global.GetString(typeof(ImportWizard), "More information");
            newColumn.VisibleIndex = 2;
            newColumn.BestFit();

            // The tree is bound to the live import list, so invalid imports are shown as well.
            treeListSummary.DataSource = _importObjects;
            treeListSummary.BestFitColumns();
        }


        /// <summary>
        /// Iterates the import objects to ensure validity
        /// </summary>
        private bool CheckForValidImport()
        {
            // True as soon as one import is valid. An empty list, or a list of only invalid or
            // null entries, gives false.
            return _importObjects.Any(obj => obj != null && obj.Valid);
        }

        private void CheckNextSelectTable()
        {
            // Acts only on the select-table page; on any other page Next is left unchanged.
            if (wizardImport.Page == wizardPageSelectTable)
            {
                // A snapshot, like a new table, needs a valid new-table control. Importing into an
                // existing table needs a valid existing-table control.
                wizardImport.NextEnabled = (ceTargetNewTable.Checked && newTableCtrl != null && newTableCtrl.IsValid) ||
                                        (ceTargetExistingTable.Checked && existingTableCtrl != null && existingTableCtrl.IsValid) ||
                                        (ceCreateSnapshot.Checked && newTableCtrl != null && newTableCtrl.IsValid);
            }
        }

        private FileFormatType DetermineFormat(string selectedText)
        {
            // The captions are matched exactly and case-sensitively. Any other text gives
            // Undefined.
            switch (selectedText)
            {
                case "Comma Separated Values":
                    return FileFormatType.CommaSeperatedValues;
                case "Fixed Column Width":
                    return FileFormatType.FixedColumnWidth;
                case "Tab Delimited Text":
                    return FileFormatType.TabDelimitedText;
                case "Delimited Text":
                    return FileFormatType.DelimitedText;
                case "Xml Data":
                    return FileFormatType.XmlData;
                case "Html Table":
                    return FileFormatType.HtmlTable;
                case "SQL Script":
                    return FileFormatType.InsertStatements;
                case "Access Database File":
                    return FileFormatType.AccessDatabase;
                case "Access Database File (2007)":
                    return FileFormatType.AccessDatabase2007;
                case "Create As New Table":
                    return FileFormatType.NewTable;
                case "Excel File":
                    return FileFormatType.ExcelFile;
                case "SharePoint List":
                    return FileFormatType.SharePointList;
                default:
                    return FileFormatType.Undefined;
            }
        }
        #endregion
    }
}
