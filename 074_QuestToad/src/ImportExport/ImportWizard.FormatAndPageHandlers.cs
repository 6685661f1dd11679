/*
 * Drives the import wizard's format, preview, target-table and file-location pages by moving
 * option values between the current import's reader, the per-format settings and the wizard's
 * controls. Format changes pull a settings object for the chosen format, push its values into the
 * editors and enable only the options that format uses. Preview pages fill their grids from the
 * reader, and the target page builds either a new-table or an existing-table control from
 * whichever preview grid matches the reader type. Page show and close handlers copy control state
 * back into the import and redirect navigation, so later steps read what earlier pages stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Quest.FastData;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.ImportExport.Readers;
using Quest.Toad.Util;
using ColumnView = DevExpress.XtraGrid.Views.Base.ColumnView;

namespace Quest.Toad.ImportExport
{
    public partial class ImportWizard : BaseDialogForm
    {


        #region private instance methods

        /// <summary>
        /// Reloads every format-dependent editor from the settings of the format picked in the
        /// combo box, then enables only the options that format uses. All four format editors are
        /// first disabled so each switch case only has to turn on what applies. For example,
        /// choosing Fixed Column Width enables the header-row box, and the width spinner stays
        /// usable only while that box is unchecked.
        /// </summary>
        private void UpdateFileFormat()
        {
            // No selection means there is no format to load, so every editor keeps its current
            // value.
            if (cbFileFormat.SelectedIndex == -1)
                return;

            FileFormatType thisFormat = DetermineFormat(cbFileFormat.Text);
            _formatSettings = _settings.GetFormatSettings(thisFormat);

            spinEditFixed.Value = (decimal)_formatSettings.ColumnWidth;
            spinEditBlockInsertValue.Value = _formatSettings.BlockInsertValue;
            ceHeaderRow.Checked = _formatSettings.HeaderRow;
            spinEditFirstRow.Enabled = true;

            teQuoteChar.Text = _formatSettings.QuoteChar;
            teDelimiter.Text = _formatSettings.Delimiter;

            teDelimiter.Enabled = false;
            teQuoteChar.Enabled = false;
            ceHeaderRow.Enabled = false;
            spinEditFixed.Enabled = false;

            // The preview pages follow the reader type: Excel readers use the multi-sheet preview,
            // other readers use the single-grid preview, and only fixed-width readers get the
            // column-width page. The import being built takes priority over the current import.
            if (currentInfo != null)
            {
                wizardPageFilePreview.Enabled = !(currentInfo.Reader is ReaderExcel);
                wizardPageFilePreviewMulti.Enabled = currentInfo.Reader is ReaderExcel;
                wizardPageFixedColumns.Enabled = currentInfo.Reader is ReaderFixedWidth;
            }
            else if(_currentImport != null)
            {
                wizardPageFilePreview.Enabled = !(_currentImport.Reader is ReaderExcel);
                wizardPageFilePreviewMulti.Enabled = _currentImport.Reader is ReaderExcel;
                wizardPageFixedColumns.Enabled = _currentImport.Reader is ReaderFixedWidth;
            }

            switch (_formatSettings.FormatType)
            {
                case FileFormatType.CommaSeperatedValues:
                    ceHeaderRow.Enabled = true;
                    teQuoteChar.Enabled = true;
                    break;

                case FileFormatType.TabDelimitedText:
                    teQuoteChar.Enabled = true;
                    ceHeaderRow.Enabled = true;
                    break;

                case FileFormatType.DelimitedText:
                    teDelimiter.Enabled = true;
                    teQuoteChar.Enabled = true;
                    ceHeaderRow.Enabled = true;
                    break;

                case FileFormatType.FixedColumnWidth:
                    ceHeaderRow.Enabled = true;
                    spinEditFixed.Enabled = !ceHeaderRow.Checked;
                    break;
                case FileFormatType.HtmlTable:
                     ceHeaderRow.Enabled = true;
                    break;

                case FileFormatType.XmlData:
                    spinEditFirstRow.Enabled = false;
                    break;

                case FileFormatType.ExcelFile:
                case FileFormatType.ExcelFile2007:
                    // For Excel the header-row flag is written straight into whichever readers
                    // exist, since that reader has no separate preview page to read it from.
                    if (currentInfo != null && currentInfo.Reader != null)
                        currentInfo.Reader.ColumnNamesAreFirstRow = _formatSettings.HeaderRow;
                    if (_currentImport != null && _currentImport.Reader != null)
                        _currentImport.Reader.ColumnNamesAreFirstRow = _formatSettings.HeaderRow;
                    ceHeaderRow.Enabled = true;
                    break;
            }

            //Reload the preview tables with new settings.
            gridFileDataPreview.DataSource = null;
            // Clearing both preview grids makes them rebuild from the new settings the next time
            // they are filled.
            gridPreviewMulti.DataSource = null;
        }

        /// <summary>
        /// Fills an encoding combo box with every encoding the runtime reports, sorted by the
        /// comparer, and selects a starting entry. The template's encoding is applied first, but a
        /// reader's encoding or the encoding detected from the current file replaces it. If any
        /// step in the try block throws, the default encoding from the settings is selected
        /// instead.
        /// </summary>
        private void LoadEncodingBox(DevExpress.XtraEditors.ComboBoxEdit comboEncoding)
        {
            comboEncoding.Properties.Items.Clear();
            List<ComboBoxEncoding> encodings = Encoding.GetEncodings().Select(eInfo => new ComboBoxEncoding(eInfo.GetEncoding())).ToList();
            encodings.Sort(new EncodingComparer());
            comboEncoding.Properties.Items.AddRange(encodings);
            try
            {
                if (_encodingFromTemplate != null)
                {
                    comboEncoding.SelectedIndex = GetIndexFromEncoding(_encodingFromTemplate, comboEncoding);
                }
                // With no reader, the selection comes from the encoding detected in the file named
                // by the current import.
                if(_currentImport != null && _currentImport.Reader != null)
                    comboEncoding.SelectedIndex = GetIndexFromEncoding(_currentImport.Reader.Encoding, comboEncoding);
                else
                    comboEncoding.SelectedIndex = GetIndexFromEncoding(EditorControl.FileEncoding(_currentImport.Filename), comboEncoding);
            }
            catch
            {
                comboEncoding.SelectedIndex = GetIndexFromEncoding(_settings.Encoding, comboEncoding);
            }
        }

        /// <summary>
        /// Finds the entry whose EncodingName matches the target and makes it the combo box's edit
        /// value. It returns that entry's zero-based position. Matching is by display name, not by
        /// object identity.
        /// </summary>
        private int GetIndexFromEncoding(Encoding target, DevExpress.XtraEditors.ComboBoxEdit comboEncoding)
        {
            int i = 0;
            foreach (ComboBoxEncoding cbEncoding in comboEncoding.Properties.Items)
            {

                if (cbEncoding.Encoding.EncodingName == target.EncodingName)
                {
                    comboEncoding.EditValue = cbEncoding;
                    break;
                }
                i++;
            }
            return i;
        }

        /// <summary>
        /// The six format entries are added only while the list is empty, so the box is filled once
        /// and returning to the page does not duplicate them.
        /// </summary>
        private void LoadFormatBoxes()
        {
            if (cbFileFormat.Properties.Items.Count == 0)
            {
                cbFileFormat.Properties.Items.Add(
                    Global.GetString(typeof (ImportWizard), "Comma Separated Values"));
                cbFileFormat.Properties.Items.Add(Global.GetString(typeof(ImportWizard), "Fixed Column Width"));
                cbFileFormat.Properties.Items.Add(Global.GetString(typeof(ImportWizard), "Tab Delimited Text"));
                cbFileFormat.Properties.Items.Add(Global.GetString(typeof(ImportWizard), "Delimited Text"));
                cbFileFormat.Properties.Items.Add(Global.GetString(typeof(ImportWizard), "Xml Data"));
                cbFileFormat.Properties.Items.Add(Global.GetString(typeof(ImportWizard), "Excel File"));

                // Combo positions are matched against enum names by index, so the last-used format
                // is found only when its position in the enum declaration matches its position in
                // the list. Only the first six names are ever checked.
                string[] names = Enum.GetNames(typeof (FileFormatType));
                for (int i = 0; i < cbFileFormat.Properties.Items.Count && i < names.Length; i++)
                {
                    if (names[i] == _settings.LastFormatType.ToString())
                    {
                        cbFileFormat.SelectedIndex = i;
                        break;
                    }
                }
                if (cbFileFormat.SelectedIndex == -1)
                    cbFileFormat.SelectedIndex = 0;
            }
          
                // An existing reader's own format index overrides both the last-used and the
                // default selection.
                if(_currentImport != null && _currentImport.Reader != null)
                    cbFileFormat.SelectedIndex = _currentImport.Reader.FormatTypeIndex;
        }

        private void wizardPageSummary_ShowFromNext(object sender, EventArgs e)
        {
            UpdateSummaryTreeDataSource();
        }

        private void wizardPageColumnMapping_CloseFromNext(object sender, PageEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the file-location page jumps straight to the save-as-template page and disables
        /// the summary page.
        /// </summary>
        private void wizardPageFileLocation_CloseFromNext(object sender, PageEventArgs e)
        {
            wizardPageSummary.Enabled = false;
            e.Page = wizardPageSaveAsTemplate;
        }

        /// <summary>
        /// Without a target table the summary was never reached through the table pages, so Back
        /// returns to the file-location page.
        /// </summary>
        private void wizardPageSummary_CloseFromBack(object sender, PageEventArgs e)
        {
            if (_targetTrl == null)
                e.Page = wizardPageFileLocation;
        }

        /// <summary>
        /// Fills the format list, then copies the reader's header-row, blank-as-null and first-row
        /// values over whatever the format settings put there.
        /// </summary>
        private void wizardPageFormatConversion_ShowFromNext(object sender, EventArgs e)
        {
            LoadFormatBoxes();
            if (_currentImport != null && _currentImport.Reader != null)
            {
                ceHeaderRow.Checked = _currentImport.Reader.ColumnNamesAreFirstRow;
                checkEditBlankAsNull.Checked = _currentImport.Reader.BlankAsNull;
                spinEditFirstRow.Value = _currentImport.Reader.FirstDataRow;
            }
        }

        /// <summary>
        /// Builds a table with the source's column layout after the reader's column edits. Excluded
        /// columns are removed and each static column is added with type and length hints in its
        /// extended properties. A FastTable source is cloned directly, and a DataTable source is
        /// cloned and then wrapped in a new FastTable. Any other source type, including null,
        /// yields null.
        /// </summary>
        private FastTable GenerateAlteredTable(object sourceData)
        {
            FastTable originalTable = null;
            if (sourceData is FastTable)
                originalTable = ((FastTable) sourceData).Clone();
            DataTable genericTable = null;
            if (sourceData is DataTable)
                genericTable = ((DataTable) sourceData).Clone();

            if (originalTable != null)
            {
                // Excluded columns are looked up by the dictionary's values, and a name not
                // present in the table is skipped.
                foreach (string column in _currentImport.Reader.ExcludedColumns.Values)
                {
                    if (originalTable.Columns.Contains(column))
                    {
                        originalTable.Columns.Remove(column);
                    }
                }

                // A static column whose name already exists keeps its existing column and gets no
                // new hints.
                foreach (KeyValuePair<string, string> keyvalue in _currentImport.Reader.StaticColumns)
                {
                    if (!originalTable.Columns.Contains(keyvalue.Key))
                    {
                        originalTable.Columns.Add(keyvalue.Key);
                        var newColumn = originalTable.Columns[keyvalue.Key];
                        if (keyvalue.Value.Equals("<Import Timestamp>"))
                        {
                            newColumn.ExtendedProperties["DOTNETTYPE"] = typeof (DateTime);
                        }
                        else if (keyvalue.Value.Equals("<Import Filename>"))
                        {
                            newColumn.ExtendedProperties["DOTNETTYPE"] = typeof(string);
                            // For an imported file whose full path is 40 characters long, the
                            // length hint is 70. With no file info the hint is 50.
                            newColumn.ExtendedProperties["MAXLENGTH"] = _currentImport.FileInfo != null ? _currentImport.FileInfo.FullName.Length + 30 : 50;
                       }
                        else
                        {
                            newColumn.ExtendedProperties["DOTNETTYPE"] = typeof(string);
                            // Any other static value is a constant string, so its length limits
                            // the column, for example 5 for "North".
                            newColumn.ExtendedProperties["MAXLENGTH"] = keyvalue.Value.ToString().Length;
                        }
                    }
                }
                return originalTable;
            }
            if (genericTable != null)
            {
                foreach (string column in _currentImport.Reader.ExcludedColumns.Values)
                {
                    if (genericTable.Columns.Contains(column))
                    {
                        genericTable.Columns.Remove(column);
                    }
                }

                foreach (KeyValuePair<string, string> keyvalue in _currentImport.Reader.StaticColumns)
                {
                    if (!genericTable.Columns.Contains(keyvalue.Key))
                    {
                        var newColumn = genericTable.Columns.Add(keyvalue.Key);
                        if (keyvalue.Value.Equals("<Import Timestamp>"))
                        {
                            newColumn.ExtendedProperties["DOTNETTYPE"] = typeof (DateTime);
                        }
                        else if (keyvalue.Value.Equals("<Import Filename>"))
                        {
                            newColumn.ExtendedProperties["DOTNETTYPE"] = typeof(string);
                            newColumn.ExtendedProperties["MAXLENGTH"] = _currentImport.FileInfo != null ? _currentImport.FileInfo.FullName.Length + 30 : 50;
                        }
                        else
                        {
                            newColumn.ExtendedProperties["DOTNETTYPE"] = typeof(string);
                            newColumn.ExtendedProperties["MAXLENGTH"] = keyvalue.Value.ToString().Length;
                        }
                    }
                }
                return new FastTable(genericTable);
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the target-table control below the options panel from the preview data of the
        /// current reader. Excel, SharePoint and text-file data pass through the column-alteration
        /// step only when the reader has excluded or static columns. Fixed-width and query data are
        /// passed on as shown in their grids. Both control fields are cleared at the start, so each
        /// call builds a new control and replaces whatever the panel held.
        /// </summary>
        private void AddedTargetTableControlBySelection()
        {
            if (_connection == null)
            {
                _connection = Global.CurrentConnection;
            }
            object sourceData = null;
            existingTableCtrl = null;
            newTableCtrl = null;
            // Each reader type keeps its preview in a different grid, so the reader type decides
            // which grid's data the target control receives.
            if (_currentImport.Reader is ReaderFixedWidth)
            {
                sourceData = gridControlFixedWidthPreview.DataSource;
            }
            else if (_currentImport.Reader is ReaderQuery)
            {
                sourceData = toadGridControlQueryPreview.DataSource;
            }
            else if (_currentImport.Reader is ReaderExcel)
            {
                if (_currentImport.Reader.ExcludedColumns.Count > 0 || _currentImport.Reader.StaticColumns.Count > 0)
                {
                    sourceData = GenerateAlteredTable(gridPreviewMulti.DataSource);
                }
                else
                {
                    sourceData = gridPreviewMulti.DataSource;
                }
            }
            else if (_currentImport.Reader is ReaderSharePointList)
            {
                if (_currentImport.Reader.ExcludedColumns.Count > 0 || _currentImport.Reader.StaticColumns.Count > 0)
                {
                    sourceData = GenerateAlteredTable(gridControlSharePointList.DataSource);
                }
                else
                {
                    sourceData = gridControlSharePointList.DataSource;
                }
            }
            else if (_currentImport.Reader.ExcludedColumns.Count > 0 || _currentImport.Reader.StaticColumns.Count > 0)
            {
                sourceData = GenerateAlteredTable(gridFileDataPreview.DataSource);
            }
            else
            {
                sourceData = gridFileDataPreview.DataSource;
            }
            // A snapshot also creates a table, so it uses the same new-table control as the
            // new-table option.
            if (ceTargetNewTable.Checked || ceCreateSnapshot.Checked)
            {
                existingTableCtrl = null;
                if (newTableCtrl == null)
                {   
                    if(panelTargetBottom.Controls.Count > 0 )
                        panelTargetBottom.Controls.Clear();

                    newTableCtrl = new CreateNewTableControl(_connection, _currentImport, sourceData,
                                                             CheckNextSelectTable);
                    panelTargetBottom.Controls.Add(newTableCtrl);
                    newTableCtrl.Dock = DockStyle.Fill;
                }
                
            }
            else
            {
                // Mapping into an existing table clears any new-table name, so a name left from an
                // earlier choice is not used.
                if (_currentImport != null)
                    _currentImport.NewTableName = null;
                newTableCtrl = null;
                if (existingTableCtrl == null)
                {
                    if (panelTargetBottom.Controls.Count > 0 )
                        panelTargetBottom.Controls.Clear();
                    existingTableCtrl = new MapExistingTableControl(_connection, _currentImport, sourceData,
                                                                    CheckNextSelectTable);
                    panelTargetBottom.Controls.Add(existingTableCtrl);
                    existingTableCtrl.Dock = DockStyle.Fill;
                }
            }
        }

        /// <summary>
        /// Prepares the target-table page each time it is entered going forward, with Next disabled
        /// until a table choice is valid. Read-only connections can only map into an existing
        /// table. Only two named connection types show the snapshot option.
        /// </summary>
        private void wizardPageSelectTable_ShowFromNext(object sender, EventArgs e)
        {
            wizardImport.NextEnabled = false;
            spinEditBlockInsertValue.Value = _currentImport.Reader.BlockInsertValue;
            if (_connection == null)
            {
                _connection = Global.CurrentConnection;
            }

            if (_connection.Capabilities.ReadOnly)
            {
                ceTargetNewTable.Enabled = false;
                ceCreateSnapshot.Enabled = false;
                ceTargetExistingTable.Checked = true;
            }
            if (_connection.Type.Equals("Local Storage") || _connection.Type.Equals("TeamServer"))
            {
                ceCreateSnapshot.Enabled = true;
                ceCreateSnapshot.Visible = true;
            }
            else
            {
                ceCreateSnapshot.Enabled = false;
                ceCreateSnapshot.Visible = false;
            }
            // A stored new-table name means the user already chose to create a table, so that
            // choice is restored. The change handlers are detached during the restore so setting
            // the boxes does not rebuild the target control, and the control is built once
            // afterwards.
            if (!String.IsNullOrEmpty(_currentImport.NewTableName))
            {
                ceTargetNewTable.CheckedChanged -= ceTargetNewTable_CheckedChanged;
                ceCreateSnapshot.CheckedChanged -= ceCreateSnapshot_CheckedChanged;
                try
                {
                    if (_currentImport != null && _currentImport.CreateSnapshot)
                    {
                        ceCreateSnapshot.Checked = true;
                    }
                    else
                    {
                        ceTargetNewTable.Checked = true;
                    }
                    ceTargetExistingTable.Checked = false;
                }
                finally
                {
                    ceTargetNewTable.CheckedChanged += ceTargetNewTable_CheckedChanged;
                    ceCreateSnapshot.CheckedChanged += ceCreateSnapshot_CheckedChanged;
                }
            }
            else
            {
                // Without a stored name the page falls back to the existing-table option, again
                // with the handler detached while the boxes change.
                ceTargetNewTable.CheckedChanged -= ceTargetNewTable_CheckedChanged;
                try
                {
                    ceTargetExistingTable.Checked = true;
                    ceTargetNewTable.Checked = false;
                }
                finally
                {
                    ceTargetNewTable.CheckedChanged += ceTargetNewTable_CheckedChanged;
                }
            }
            AddedTargetTableControlBySelection();
            // The mapping and table-data pages stay disabled until a target is chosen again.
            wizardPageColumnMapping.Enabled = wizardPageTableData.Enabled = false;
            // A table the control chose by itself (the current schema's first) is a choice too.
            CheckNextSelectTable();
        }

        private void wizardPageTableData_ShowFromNext(object sender, EventArgs e)
        {
            checkBoxTruncateTable.Checked = _currentImport.TruncateTable;
        }

        /// <summary>
        /// Shows the reader's current options on the file-preview page and reloads the preview. The
        /// encoding handler is detached while the box is filled, so selecting the starting encoding
        /// does not trigger an extra reload.
        /// </summary>
        private void wizardPageFilePreview_ShowFromNext(object sender, EventArgs e)
        {
            checkEditHeaderRow.Checked = _currentImport.Reader.ColumnNamesAreFirstRow;
            checkEditEmptyAsNull.Checked = _currentImport.Reader.BlankAsNull;
            ceRegionalSettings.Checked = _currentImport.Reader.UseRegionalSettings;
            cbeEncodingFilePreview.SelectedIndexChanged -= comboBoxEditEncoding_SelectedIndexChanged;
            LoadEncodingBox(cbeEncodingFilePreview);
            cbeEncodingFilePreview.SelectedIndexChanged += comboBoxEditEncoding_SelectedIndexChanged;

            // Only delimited readers have a quote character to show.
            if (_currentImport.Reader != null && _currentImport.Reader is ReaderDelimited)
                textEditQuote.Text = (_currentImport.Reader as ReaderDelimited).Quote.ToString();


            LoadNewReader();
            // XML data has no first-row setting, so that spinner is disabled for XML readers.
            toadSpinEditFirstRow.Enabled = (_currentImport.Reader is ReaderXmlData) ? false : true;
        }

        /// <summary>
        /// Blank-as-null is written to the reader, while the header-row and regional-settings
        /// choices go into the format settings.
        /// </summary>
        private void wizardPageFilePreview_CloseFromNext(object sender, PageEventArgs e)
        {
            _currentImport.Reader.BlankAsNull = checkEditEmptyAsNull.Checked;
            _formatSettings.HeaderRow = checkEditHeaderRow.Checked;
            _formatSettings.UseCurrentLocale = ceRegionalSettings.Checked;
        }


        #endregion
        /// <summary>
        /// Next is enabled only when the import list passes validation.
        /// </summary>
        private void wizardPageFileLocation_ShowFromNext(object sender, EventArgs e)
        {
            wizardImport.NextEnabled = CheckForValidImport();
        }
        /// <summary>
        /// When going back to the target page without any target control, or with a snapshot
        /// selected, the wizard moves on to the file-location page. Otherwise an existing-table
        /// control reloads its table.
        /// </summary>
        private void wizardPageSelectTable_ShowFromBack(object sender, EventArgs e)
        {
            if (newTableCtrl == null && existingTableCtrl == null)
            {
                wizardImport.NextTo(wizardPageFileLocation);
            }
            else
            {
                if (!ceTargetNewTable.Checked && !ceCreateSnapshot.Checked)
                {
                    existingTableCtrl.ReloadTable();
                }
            }
            if (newTableCtrl != null && ceCreateSnapshot.Checked)
            {
                wizardImport.NextTo(wizardPageFileLocation);
            }
        }

        /// <summary>
        /// Quotes only the parts of a dotted name that the connection's scheme says need quoting,
        /// and returns the input unchanged when no part needed it. The scheme's quote characters
        /// are found by quoting a sample identifier and taking its first and last characters. Null
        /// or empty names are returned as given.
        /// </summary>
        public static string GetQuotedName(IConnection connection, string tempName)
        {
            if (!String.IsNullOrEmpty(tempName))
            {
                StringBuilder sb = new StringBuilder();
                string QL = connection.Scheme.Quote(connection, "AAA", true);
                String QLStart = QL.Substring(0, 1);
                String QLEnd = QL.Substring(QL.Length - 1, 1);

                string pattern = String.Empty;
                // The first branch's pattern captures an already-quoted segment, a run of
                // characters without a dot, or a single dot, so quoted parts that contain dots
                // stay whole.
                if (!String.IsNullOrEmpty(QLEnd) && QLEnd != "A")
                    pattern = String.Format(@"(\{0}[^\r\n\{1}]*\{1})|([^\.]+)|(\.)", QLStart, QLEnd);
                else
                    pattern = String.Format(@"([^\r\n\]*)|([^\.]+)|(\.)", QLStart, QLEnd);

                Match mtch = Regex.Match(tempName, pattern);
                bool hasQuoted = false;
                // The parts are rebuilt in order. A part in group 1 is kept as written, a part in
                // group 2 is quoted if the scheme asks for it, and each dot is kept as a
                // separator.
                while (mtch.Success)
                {
                    if (mtch.Groups[1].Success)
                        sb.Append(mtch.Groups[1].Value);
                    else if (mtch.Groups[2].Success)
                    {
                        if (connection.Scheme.NeedsQuoteInSql(connection, mtch.Groups[2].Value))
                        {
                            hasQuoted = true;
                            sb.Append(connection.Scheme.Quote(connection, mtch.Groups[2].Value, true));
                        }
                        else
                            sb.Append(mtch.Groups[2].Value);
                    }
                    else if (mtch.Groups[3].Success)
                        sb.Append(".");
                    mtch = mtch.NextMatch();
                }
                // The rebuilt string is returned only if at least one part was quoted, so names
                // needing no quotes keep their exact original text.
                if(hasQuoted)
                    return sb.ToString();
                return tempName;
            }
            return tempName;
        }

        /// <summary>
        /// Stores the target choice before leaving the table page. A new table or snapshot takes
        /// all input from its control, while an existing table stores the selected table, if valid,
        /// and the column map. Next then goes straight to the file-location page.
        /// </summary>
        private void wizardPageSelectTable_CloseFromNext(object sender, PageEventArgs e)
        {
            if (ceTargetNewTable.Checked || ceCreateSnapshot.Checked)
            {
                newTableCtrl.GetAllUserInput();
            }
            else
            {
                _currentImport.NewTableName = null;
                if (existingTableCtrl != null && existingTableCtrl.IsValid)
                {
                    _currentImport.TableTrl = existingTableCtrl.SelectedTableTrl;
                }
                _currentImport.Reader.MapTable = existingTableCtrl.GetColumnMapHashTable();
            }
            e.Page = wizardPageFileLocation;
        }


        #region private event handlers
        private void cbFileFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateFileFormat();
        }

        /// <summary>
        /// A header row takes up one line, so the first data row moves down by one when the box is
        /// checked and back up by one when it is cleared, for example from 1 to 2.
        /// </summary>
        private void ceHeaderRow_CheckStateChanged(object sender, EventArgs e)
        {
            if (ceHeaderRow.Checked)
            {
                spinEditFirstRow.Value++;
            }
            else
            {
                spinEditFirstRow.Value--;
            }
            spinEditFixed.Enabled = !ceHeaderRow.Checked;
            //Reset the prview tables with new settings.
            gridFileDataPreview.DataSource = null;
            gridPreviewMulti.DataSource = null;
        }

        /// <summary>
        /// Skipped while the delimited preview is still loading its first data, so setting the box
        /// during setup does not load the reader twice.
        /// </summary>
        private void ceRegionalSettings_CheckStateChanged(object sender, EventArgs e)
        {
            if(!initialLoadDelimitedPreview)
                LoadNewReader();
        }

        


        private void simpleButtonEditImport_Click(object sender, EventArgs e)
        {
            EditImport();
        }

        private void simpleButtonAutoMap_Click(object sender, EventArgs e)
        {
           
        
        }

        private void simpleButtonSmartMap_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Adds a file to the import list through the shared add routine.
        /// </summary>
        private void simpleButtonAddImport_Click(object sender, EventArgs e)
        {
            AddImport();
        }

        /// <summary>
        /// Removing a file can leave the list invalid, so the Next button's state is checked again.
        /// </summary>
        private void simpleButtonRemoveImport_Click(object sender, EventArgs e)
        {
            RemoveFile();
            wizardImport.NextEnabled = CheckForValidImport();
        }
        /// <summary>
        /// The block size cannot drop below 1024. Smaller values are raised to that minimum.
        /// </summary>
        private void spinEditBlockSize_EditValueChanged(object sender, EventArgs e)
        {
            //insure min size
            if (Decimal.ToInt32(spinEditBlockSize.Value) < 1024)
            {
                spinEditBlockSize.Value = 1024;
            }
        }

        /// <summary>
        /// The lowest first data row is 2 when a header row is present and 1 when it is not, so a
        /// value of 1 with a header becomes 2.
        /// </summary>
        private void spinEditFirstRow_EditValueChanged(object sender, EventArgs e)
        {
            if (ceHeaderRow.Checked)
            {
                if (Decimal.ToInt32(spinEditFirstRow.Value) < 2)
                {
                    spinEditFirstRow.Value = 2;
                }
            }
            else
            {
                if (Decimal.ToInt32(spinEditFirstRow.Value) < 1)
                {
                    spinEditFirstRow.Value = 1;
                }
            }

            //Reset the prview tables with new settings.
            gridFileDataPreview.DataSource = null;
            gridPreviewMulti.DataSource = null;
        }

        private void simpleButtonSaveInfo_Click(object sender, EventArgs e)
        {
            SaveTemplateFile();
        }

        /// <summary>
        /// Loads a saved import definition from a .tim file and reapplies it to the wizard.
        /// XmlResolver is set to null so external entities or DTDs referenced by the file are not
        /// resolved. The document is created once and reused by later loads.
        /// </summary>
        private void simpleButtonLoadInfo_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog loadInfo = new OpenFileDialog())
            {
                loadInfo.Filter = Global.GetString(typeof (ImportWizard), "Import files (*.tim)|*.tim");
                loadInfo.FilterIndex = 0;
                loadInfo.Title = Global.GetString(typeof (ImportWizard), "Open Import Wizard Control File");
                loadInfo.Multiselect = false;

                if (loadInfo.ShowDialog() == DialogResult.OK)
                {
                    if (_controlDoc == null)
                        _controlDoc = new XmlDocument();
                    _controlDoc.XmlResolver = null;
                    _controlDoc.InnerXml = File.ReadAllText(loadInfo.FileName);

                    // The document must be processed before the buttons and Next state are
                    // refreshed, because both depend on the imports it defines.
                    ProcessControlDocument();
                    UpdateButtons();
                    wizardImport.NextEnabled = CheckForValidImport();
                }
            }
        }
        #endregion
        /// <summary>
        /// Stores the truncate and ignore-duplicate choices in the current import when leaving the
        /// table-data page.
        /// </summary>
        private void wizardPageTableData_CloseFromNext(object sender, PageEventArgs e)
        {
            _currentImport.TruncateTable = checkBoxTruncateTable.Checked;
            _currentImport.IgnoreDuplicateRows = ceIgnoreDuplicate.Checked;
        }
        /// <summary>
        /// Prepares the fixed-width page by loading the encoding box with its handler detached,
        /// then giving the header editor the first 250 lines and the reader's column widths. The
        /// editor is given the preview reload routine so width edits refresh the grid, and the grid
        /// shows the first 250 parsed rows.
        /// </summary>
        private void wizardPageFixedColumns_ShowFromNext(object sender, EventArgs e)
        {
            cbeEncondingFixedWidth.SelectedIndexChanged -= cbeEncondingFixedWidth_SelectedIndexChanged;
            LoadEncodingBox(cbeEncondingFixedWidth);
             
            cbeEncondingFixedWidth.SelectedIndexChanged += cbeEncondingFixedWidth_SelectedIndexChanged;
             
            fixedHeaderPreview.RegisterUpdateWizardDelegate(LoadFixedWidthPreview);
            fixedHeaderPreview.Lines = (_currentImport.Reader as ReaderFixedWidth).GetFixedLines(250);
            fixedHeaderPreview.SetColumnWidths((_currentImport.Reader as ReaderFixedWidth).GetColumns());
            gridControlFixedWidthPreview.DataSource = _currentImport.GetPreviewTable(250);

            gridViewFixedWidth.BestFitColumns();
        }

        /// <summary>
        /// Keeps the reader's header flag and first data row in step: 2 with a header, 1 without.
        /// The preview is rebuilt only after the initial load.
        /// </summary>
        private void checkEditHeaderRowFixedWidth_CheckedChanged(object sender, EventArgs e)
        {
            (_currentImport.Reader as ReaderFixedWidth).ColumnNamesAreFirstRow = checkEditHeaderRowFixedWidth.Checked;
            (_currentImport.Reader as ReaderFixedWidth).FirstDataRow = checkEditHeaderRowFixedWidth.Checked ? 2 : 1;

            if (!initialLoadFixedWidthPreview)
            {
                LoadFixedWidthPreview();
            }
        }

        /// <summary>
        /// An encoding change is applied to the reader only when an item is selected, and the
        /// preview reloads only after the initial load.
        /// </summary>
        private void cbeEncondingFixedWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cbeEncondingFixedWidth.SelectedIndex!= -1)
                (_currentImport.Reader as ReaderFixedWidth).Encoding = ((ComboBoxEncoding)cbeEncondingFixedWidth.SelectedItem).Encoding;
            if(!initialLoadFixedWidthPreview)
                LoadFixedWidthPreview();
        }


        /// <summary>
        /// Rebuilds the fixed-width preview from the widths currently set in the header editor. The
        /// data source and grid columns are cleared first so the grid creates new columns for the
        /// new layout instead of keeping the old ones.
        /// </summary>
        private void LoadFixedWidthPreview()
        {
            gridControlFixedWidthPreview.DataSource = null;

            if (gridControlFixedWidthPreview.MainView is ColumnView)
                (gridControlFixedWidthPreview.MainView as ColumnView).Columns.Clear();

            (_currentImport.Reader as ReaderFixedWidth).SetColumns(fixedHeaderPreview.GetColumnWidths());
            gridControlFixedWidthPreview.DataSource = _currentImport.GetPreviewTable(250);
            gridViewFixedWidth.BestFitColumns();
        }

        /// <summary>
        /// Blank-as-null is saved whether the page is left forward or backward.
        /// </summary>
        private void wizardPageFixedColumns_CloseFromNext(object sender, PageEventArgs e)
        {
            _currentImport.Reader.BlankAsNull = checkEditEmptyNullFixedWidth.Checked;
        }

        private void wizardPageFixedColumns_CloseFromBack(object sender, PageEventArgs e)
        {
            _currentImport.Reader.BlankAsNull = checkEditEmptyNullFixedWidth.Checked;
        }

        /// <summary>
        /// Each edit to the date-format text is copied straight into the current import.
        /// </summary>
        private void teDateFormat_EditValueChanged(object sender, EventArgs e)
        {
            _currentImport.DateFormat = teDateFormat.Text;
        }

        /// <summary>
        /// Going back from the format page disables the query page.
        /// </summary>
        private void wizardPageFormatConversion_CloseFromBack(object sender, PageEventArgs e)
        {
            wizardPageQuery.Enabled = false;
        }

    

        /// <summary>
        /// Going back still records a valid existing-table selection so it is kept when the page is
        /// shown again.
        /// </summary>
        private void wizardPageSelectTable_CloseFromBack(object sender, PageEventArgs e)
        {
            if (existingTableCtrl != null && existingTableCtrl.IsValid)
            {
                 _currentImport.TableTrl = existingTableCtrl.SelectedTableTrl;
            }
        }

        /// <summary>
        /// Identity inserts are used for this import only when the box is both checked and visible,
        /// while the saved setting keeps the checked state either way.
        /// </summary>
        private void TargetPreview_CheckChanged(object sender, EventArgs e)
        {
            _currentImport.TruncateTable = checkBoxTruncateTable.Checked;
            _currentImport.IgnoreDuplicateRows = ceIgnoreDuplicate.Checked;
            _currentImport.IdentityInserts = ceIdentityInsert.Checked && ceIdentityInsert.Visible;
            _settings.ImportIdentityInserts = ceIdentityInsert.Checked;
        }

        private void wizardPageFileLocation_ShowFromBack(object sender, EventArgs e)
        {
            wizardImport.NextEnabled = CheckForValidImport();
        }

        /// <summary>
        /// Marking the request handled stops it from going on to the parent form's help handling.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            hevent.Handled = true;
        }
    }



}
