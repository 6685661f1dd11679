/*
 * Drives the import wizard's pages for Excel multi-sheet preview, source/target pairs, template
 * saving, discard files and adding folder or query imports. Edits to file options clear the
 * preview grids, and InternalRefreshMultiSourceGrid rebuilds the multi-source preview only when
 * its data source is null. That method resolves the Excel reader from currentInfo or else
 * _currentImport, fills the sheet list, and restores each sheet's saved selection options while
 * the control handlers are detached. The template is produced by GenerateXml(StatusObjects),
 * written with an XmlWriter, and its path is registered with the project manager once. The
 * handlers share currentInfo, _currentImport and _importObjects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Locations;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Linq;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport;
using Quest.Toad.ImportExport.Readers;
using Quest.Toad.ImportExport.Writers;
using Quest.Toad.ProjectManager;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.QueryBuilder;
using CellValueChangedEventArgs = DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs;

namespace Quest.Toad.ImportExport {
    /// <summary>
    /// Import wizard
    /// </summary>
    public partial class ImportWizard : BaseDialogForm {
        #region form events

        /// <summary>
        /// Hooks the SQL editor so that hovering shows date-range links and a left click on a link
        /// shows its date-range info, then sets the Next button's state if the wizard opens on the
        /// file page.
        /// </summary>
        private void ImportWizard_Load( object sender1, EventArgs ea ) {
            editorControl1.Editor.MouseMove += ( sender, e ) => SqlBuilder.ShowLinkIfOverDateRange( editorControl1 );
            editorControl1.Editor.MouseLeave += ( sender, e ) => SqlBuilder.RemoveDateRangeLink( editorControl1 );
            // The press location is kept so that MouseUp can tell a click from a drag: only a
            // release at the exact same point counts.
            editorControl1.Editor.MouseDown += ( sender, e ) => { m_mouseDownLocation = e.Location; };
            editorControl1.Editor.MouseUp += ( sender, e ) => {
                if ( ( e.Button == MouseButtons.Left ) && ( e.Location == m_mouseDownLocation ) ) {
                    SqlBuilder.ShowDateRangeInfoIfOverLink( editorControl1 );
                }
            };

            // The page is matched by its title text, so Next is checked here only while the
            // "Import File" page is showing.
            if ( wizardImport.Page.PageTitle == "Import File" ) {
                wizardImport.NextEnabled = CheckForValidImport();
            }
        }

        private void gridViewMapping_CellValueChanged( object sender, CellValueChangedEventArgs e ) {
        }

        private void repositoryItemComboBoxFileField_QueryCloseUp( object sender, CancelEventArgs e ) {
        }

        private void checkEditBlankAsNull_CheckedChanged( object sender, EventArgs e ) {
            // Clearing both grids discards previews built with the old setting;
            // InternalRefreshMultiSourceGrid reloads the multi-source preview only when its data
            // source is null.
            gridFileDataPreview.DataSource = null;
            gridPreviewMulti.DataSource = null;
        }

        private void teDelimiter_EditValueChanged( object sender, EventArgs e ) {
            gridFileDataPreview.DataSource = null;
            gridPreviewMulti.DataSource = null;
        }


        private void teQuoteChar_EditValueChanged( object sender, EventArgs e ) {
            gridFileDataPreview.DataSource = null;
            gridPreviewMulti.DataSource = null;
        }

        private void cbeEncoding_SelectedIndexChanged( object sender, EventArgs e ) {
            gridFileDataPreview.DataSource = null;
            gridPreviewMulti.DataSource = null;
        }
        #endregion

        /// <summary>
        /// Returns an empty string for null, empty or the placeholder defaultStr, and otherwise the
        /// text unchanged. For example, "SALES" stays "SALES", while text equal to defaultStr
        /// becomes "".
        /// </summary>
        private string TrimDefault( string text ) {
            return ( ( String.IsNullOrEmpty( text ) ) || ( text.Equals( defaultStr, StringComparison.InvariantCulture ) ) ) ? string.Empty : text;
        }

        private void ceTargetNewTable_CheckedChanged( object sender, EventArgs e ) {
            // CheckedChanged also fires on unchecking, so the target controls are rebuilt only for
            // the option that became checked.
            if ( ceTargetNewTable.Checked ) {
                AddedTargetTableControlBySelection();
            }
        }

        private void ceTargetExistingTable_CheckedChanged( object sender, EventArgs e ) {
            if ( ceTargetExistingTable.Checked ) {
                AddedTargetTableControlBySelection();
            }
        }

        private void ceTargetMultiple_CheckedChanged( object sender, EventArgs e ) {
        }

        /// <summary>
        /// Rebinds the list box to a fresh pair list from the current import, so adds and removes
        /// show up at once.
        /// </summary>
        private void RefreshInfoPairList() {
            ilbSourceTargetPair.DataSource = _currentImport.GetInfoPairs();
        }

        private void wizardPageMultipleTables_ShowFromNext( object sender, EventArgs e ) {
            RefreshInfoPairList();
        }

        private void sbtnAddSourceTargetPair_Click( object sender, EventArgs e ) {
            _currentImport.AddInfoPair();
            RefreshInfoPairList();
        }

        private void sbtnDeleteSourceTargetPair_Click( object sender, EventArgs e ) {
            // Removes whichever pair was last selected in the list, which
            // ilbSourceTargetPair_SelectedIndexChanged stores in currentInfo.
            _currentImport.RemoveInfoPair( currentInfo );
            RefreshInfoPairList();
        }

        private void sbtnInfoColumnMapping_Click( object sender, EventArgs e ) {
        }

        private void ilbSourceTargetPair_SelectedIndexChanged( object sender, EventArgs e ) {
            // The selection can be empty, for example right after the list is rebound, so the file
            // label and first-row spin are updated only when an item is selected.
            if ( ilbSourceTargetPair.SelectedItem != null ) {
                currentInfo = ilbSourceTargetPair.SelectedItem as SourceTargetInfo;
                lblFileNameValue.Text = currentInfo.FileInfo.FullName;
                tseInfoFirstRow.Value = currentInfo.FirstDataRow;
            }
        }

        private void clbSourceNames_SelectedIndexChanged( object sender, EventArgs e ) {
            if ( Global.InDesignMode ) {
                return;
            }
            // The reader comes from the selected pair if there is one, and otherwise from the
            // import itself. The "as" cast yields null for non-Excel readers, and then nothing
            // below runs.
            ReaderExcel reader = null;
            if ( currentInfo != null ) {
                reader = currentInfo.Reader as ReaderExcel;
            } else if ( _currentImport != null ) {
                reader = _currentImport.Reader as ReaderExcel;
            }
            if ( ( reader != null ) && ( clbSourceNames.SelectedItem != null ) ) {
                // Acts as a single selection: every sheet is unchecked and only the clicked one is
                // checked.
                clbSourceNames.UnCheckAll();
                clbSourceNames.SetItemChecked( clbSourceNames.SelectedIndex, true );
                reader.SourceName = clbSourceNames.SelectedItem.ToString();
                // Handlers are detached while the controls load the sheet's saved options.
                // Otherwise each assignment would call multiSpinEdit_ValueChanged, which writes
                // the half-loaded values back through UpdateExcelSelection and rebuilds the
                // preview once per field.
                spinRow.EditValueChanged -= multiSpinEdit_ValueChanged;
                spinColumn.EditValueChanged -= multiSpinEdit_ValueChanged;
                spinColumnCount.EditValueChanged -= multiSpinEdit_ValueChanged;
                spinRowCount.EditValueChanged -= multiSpinEdit_ValueChanged;
                rowHeadersCheckEdit.CheckedChanged -= rowHeadersCheckEdit_CheckedChanged;
                transposeCheckEdit.CheckedChanged -= transposeCheckEdit_CheckedChanged;
                ExcelSelectionOptions options = reader.GetSourceOffset( reader.SourceName );
                spinRow.Value = options.StartRow;
                spinColumn.Value = options.StartCol;
                spinRowCount.Value = options.EndRow;
                spinColumnCount.Value = options.EndCol;
                // With a header row, data starts on row 2, and otherwise on row 1.
                reader.ColumnNamesAreFirstRow = rowHeadersCheckEdit.Checked = options.FirstRowContainsHeaders;
                reader.FirstDataRow = options.FirstRowContainsHeaders ? 2 : 1;
                rowHeadersCheckEdit.Checked = options.FirstRowContainsHeaders;
                transposeCheckEdit.Checked = options.Transpose;
                spinRow.EditValueChanged += multiSpinEdit_ValueChanged;
                spinColumn.EditValueChanged += multiSpinEdit_ValueChanged;
                spinColumnCount.EditValueChanged += multiSpinEdit_ValueChanged;
                spinRowCount.EditValueChanged += multiSpinEdit_ValueChanged;
                rowHeadersCheckEdit.CheckedChanged += rowHeadersCheckEdit_CheckedChanged;
                transposeCheckEdit.CheckedChanged += transposeCheckEdit_CheckedChanged;
                // Clearing the data source makes InternalRefreshMultiSourceGrid rebuild the
                // preview for the newly selected sheet.
                gridPreviewMulti.DataSource = null;
                InternalRefreshMultiSourceGrid();
                // Applies the sheet's saved row filter. An empty string clears any filter left
                // over from the previous sheet.
                gridViewMulti.ActiveFilterString = (!String.IsNullOrEmpty( options.RowFilter ) ? options.RowFilter : string.Empty);

                // The check state just changed, so Next is re-evaluated against the checked
                // sheets.
                enableNext();
            }
        }

        /// <summary>
        /// Runs on entering the preview page. It sets the spin ranges and unbinds the sheet list,
        /// so the refresh below repopulates the names from the reader.
        /// </summary>
        private void wizardPageFilePreviewMulti_ShowFromNext( object sender, EventArgs e ) {
            if ( Global.InDesignMode ) {
                return;
            }
            spinColumn.Properties.MinValue = 0;
            spinColumn.Properties.MaxValue = 255;

            spinColumnCount.Properties.MinValue = 0;
            spinColumnCount.Properties.MaxValue = 255;

            spinRow.Properties.MinValue = 0;
            spinRow.Properties.MaxValue = 65537;

            spinRowCount.Properties.MinValue = 0;
            spinRowCount.Properties.MaxValue = 65536;

            clbSourceNames.DataSource = null;

            gridPreviewMulti.DataSource = null;

            // The range-selection button is enabled only when the Excel version read from the
            // registry has a major number other than 0.
            Version excelVersion = ExcelExportUserControl.ExcelVersionFromRegistry();
            simpleButtonExcelSelectRange.Enabled = excelVersion.Major != 0;

            InternalRefreshMultiSourceGrid();
        }

        /// <summary>
        /// Builds the multi-source preview in two steps. When the sheet list is unbound, it binds
        /// the reader's source names, re-checks the enabled sources and loads the selected sheet's
        /// options. When the preview grid is unbound, it loads up to 250 preview rows. Errors
        /// disable Next in interactive mode, or go to the console in batch mode.
        /// </summary>
        private void InternalRefreshMultiSourceGrid() {
            try {
                ReaderExcel reader = null;
                if ( currentInfo != null ) {
                    reader = currentInfo.Reader as ReaderExcel;
                } else if ( _currentImport != null ) {
                    reader = _currentImport.Reader as ReaderExcel;
                }
                if ( reader != null ) {
                    // Setting SelectedIndex below would re-enter
                    // clbSourceNames_SelectedIndexChanged, so that handler is detached here and
                    // reattached in the finally block.
                    clbSourceNames.SelectedIndexChanged -= clbSourceNames_SelectedIndexChanged;
                    // Holds a saved row filter that cannot be applied yet because the grid has no
                    // data; it is applied once the preview is bound.
                    String filter = string.Empty;

                    if ( clbSourceNames.DataSource == null ) {
                        // A reader with no sources configured yet takes its header-row setting
                        // from the format settings, with the checkbox handler detached so the
                        // default is not treated as a user edit.
                        if ( reader.SourceCount == 0 ) {
                            rowHeadersCheckEdit.CheckedChanged -= rowHeadersCheckEdit_CheckedChanged;
                            rowHeadersCheckEdit.Checked = _formatSettings.HeaderRow;
                            reader.ColumnNamesAreFirstRow = _formatSettings.HeaderRow;
                            rowHeadersCheckEdit.CheckedChanged += rowHeadersCheckEdit_CheckedChanged;
                        }
                        clbSourceNames.DataSource = reader.GetSourceNames();
                        List<string> dataSource = (List<string>)clbSourceNames.DataSource;
                        bool found = false;
                        // Enabled sources come back as one tab-separated string. For names
                        // [Sheet1, Sheet2, Sheet3] and "Sheet1\tSheet3", indexes 0 and 2 are
                        // checked and SelectedIndex ends at 2, the last match.
                        string enabled = reader.GetEnabledSources();
                        foreach ( string name in enabled.Split( '\t' ) ) {
                            int index = dataSource.IndexOf( name );
                            if ( index != -1 ) {
                                found = true;
                                clbSourceNames.SelectedIndex = index;
                                clbSourceNames.SetItemChecked( index, true );
                            }
                        }
                        // If no enabled name matched, the first sheet is checked so at least one
                        // source is in use. SelectedIndex is left as it is.
                        if ( ! found ) {
                            clbSourceNames.SetItemChecked( 0, true );
                        }
                        {
                            // The reader is pointed at the selected sheet before its options are
                            // read. A null or empty name skips the option restore.
                            String name = reader.SourceName = (String)clbSourceNames.SelectedValue;
                            if ( !string.IsNullOrEmpty( name ) ) {
                                spinRow.EditValueChanged -= multiSpinEdit_ValueChanged;
                                spinColumn.EditValueChanged -= multiSpinEdit_ValueChanged;
                                spinColumnCount.EditValueChanged -= multiSpinEdit_ValueChanged;
                                spinRowCount.EditValueChanged -= multiSpinEdit_ValueChanged;
                                rowHeadersCheckEdit.CheckedChanged -= rowHeadersCheckEdit_CheckedChanged;
                                transposeCheckEdit.CheckedChanged -= transposeCheckEdit_CheckedChanged;
                                ceAdvancedTranspose.CheckedChanged -= ceAdvancedTranspose_CheckedChanged;
                                ExcelSelectionOptions options = reader.GetSourceOffset( name );
                                spinRow.Value = options.StartRow;
                                spinColumn.Value = options.StartCol;
                                spinRowCount.Value = options.EndRow;
                                spinColumnCount.Value = options.EndCol;
                                reader.ColumnNamesAreFirstRow = rowHeadersCheckEdit.Checked = options.FirstRowContainsHeaders;
                                reader.FirstDataRow = options.FirstRowContainsHeaders ? 2 : 1;
                                rowHeadersCheckEdit.Checked = options.FirstRowContainsHeaders;
                                transposeCheckEdit.Checked = options.Transpose;
                                // A non-null NormalizedColumns means advanced transpose settings
                                // were saved, so the checkbox and its column button are turned on
                                // to match.
                                if ( reader.NormalizedColumns != null ) {
                                    ceAdvancedTranspose.Checked = true;
                                    btnTransposeColumns.Enabled = true;
                                }
                                // A filter can only be applied to a bound view. If nothing is
                                // bound yet, it is deferred through the filter variable.
                                if ( !string.IsNullOrEmpty( options.RowFilter ) ) {
                                    if ( gridViewMulti.DataSource != null ) {
                                        gridViewMulti.ActiveFilterString = options.RowFilter;
                                    } else {
                                        filter = options.RowFilter;
                                    }
                                }
                                spinRow.EditValueChanged += multiSpinEdit_ValueChanged;
                                spinColumn.EditValueChanged += multiSpinEdit_ValueChanged;
                                spinColumnCount.EditValueChanged += multiSpinEdit_ValueChanged;
                                spinRowCount.EditValueChanged += multiSpinEdit_ValueChanged;
                                rowHeadersCheckEdit.CheckedChanged += rowHeadersCheckEdit_CheckedChanged;
                                transposeCheckEdit.CheckedChanged += transposeCheckEdit_CheckedChanged;
                                ceAdvancedTranspose.CheckedChanged += ceAdvancedTranspose_CheckedChanged;
                                // SourceName is set again after the options are restored, so the
                                // reader ends on the selected sheet.
                                reader.SourceName = name;
                            }
                        }
                    }
                    if ( clbSourceNames.SelectedItem != null ) {
                        // The preview is reloaded only when callers have cleared the data source,
                        // which is how option changes ask for a rebuild. The old columns are
                        // cleared first so columns from a previous sheet do not linger.
                        if ( gridPreviewMulti.DataSource == null ) {
                            gridViewMulti.Columns.Clear();
                                gridPreviewMulti.DataSource = _currentImport.GetPreviewTable(250);
                                gridViewMulti.BestFitColumns();
                            // The deferred filter is applied only now, after the columns it refers
                            // to exist.
                            if (!String.IsNullOrEmpty(filter)) {
                                gridViewMulti.ActiveFilterString = filter;
                            }
                            int firstIndex = clbSourceNames.SelectedIndex;
                            // When the selected sheet is checked, it is re-enabled with hasData
                            // taken from the rows the preview view now shows.
                            if ( clbSourceNames.GetItemCheckState( firstIndex ).Equals( CheckState.Checked ) ) {
                                bool hasData = gridPreviewMulti.DefaultView.RowCount > 0;
                                reader.EnableSource( (string)clbSourceNames.SelectedValue, true, hasData );
                            }
                        }
                    } else {
                        gridViewMulti.Columns.Clear();
                        gridPreviewMulti.DataSource = null;
                    }
                    // Reaching this point means the reader produced a preview without throwing, so
                    // Next is allowed.
                    wizardImport.NextEnabled = true;
                }
            } catch ( Exception x ) {
                // Interactive runs show a warning with the exception text and block Next. Batch
                // runs have no UI, so the message is written to the console.
                if ( !Global.BatchMode ) {
                    ConfirmationForm.Show( Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString( typeof( ImportWizard ), "Error reading data from file, check the file format and file encoding" ), null, x.Message );
                    wizardImport.NextEnabled = false;
                } else {
                    Console.WriteLine( x.Message );
                }
            } finally {
                clbSourceNames.SelectedIndexChanged += clbSourceNames_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// A change to the row, column or count spins stores the new selection via
        /// UpdateExcelSelection, then forces a full preview rebuild by clearing the data source.
        /// </summary>
        private void multiSpinEdit_ValueChanged( object sender, EventArgs e ) {
            if ( Global.InDesignMode ) {
                return;
            }
            UpdateExcelSelection();
            gridPreviewMulti.DataSource = null;
            InternalRefreshMultiSourceGrid();
        }

        /// <summary>
        /// Keeps the reader's enabled-source set in step with the checkboxes. The preview's current
        /// row count is passed as the hasData flag.
        /// </summary>
        private void clbSourceNames_ItemCheck( object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e ) {
            if ( Global.InDesignMode ) {
                return;
            }
            ReaderExcel reader = null;
            if ( currentInfo != null ) {
                reader = currentInfo.Reader as ReaderExcel;
            } else if ( _currentImport != null ) {
                reader = _currentImport.Reader as ReaderExcel;
            }
            if ( (reader != null) && (e.Index != -1) ) {
                bool hasData = gridPreviewMulti.DefaultView.RowCount > 0;
                string name = clbSourceNames.GetItem( e.Index ).ToString();
                reader.EnableSource( name, e.State == CheckState.Checked, hasData );
            }
            enableNext();
        }
        /// <summary>
        /// Next is enabled only if at least one sheet is checked. The loop stops at the first
        /// checked item, and with no checked item retVal stays false.
        /// </summary>
        private void enableNext() {
            bool retVal = false;
            var dataSource = clbSourceNames.DataSource as List<string>;
            for ( int nCount = 0 ; nCount < dataSource.Count ; nCount++ ) {
                retVal = clbSourceNames.GetItemChecked( nCount );
                if ( retVal ) {
                    break;
                }
            }
            wizardImport.NextEnabled = retVal;
        }

        /// <summary>
        /// Opens the wizard in template mode: saving is forced on and immediate execution is
        /// hidden. On OK, the saved template is added to the project manager and its path is
        /// returned. Cancel, or a connection of type "Cloud Database", returns null.
        /// </summary>
        public static string ImportForAutomation( String filename, Connection conn ) {
            if (Global.CurrentConnection != null && Global.CurrentConnection.Type.Equals("Cloud Database"))
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, Global.GetString(typeof(ImportWizard), "Unsupported Database Type"), Global.GetString(typeof(ImportWizard), "Cloud database types currently do not support Import Templates."));
                return null;
            }

            ImportWizard wizard;
            // An empty file name opens a fresh wizard; otherwise the wizard is built from the
            // given file and connection.
            if ( filename.Length > 0 ) {
                wizard = new ImportWizard( filename, conn );
            } else {
                wizard = new ImportWizard();
            }

            try {
                wizard.saveTemplateControl1.SaveCheck = true;
                wizard.saveTemplateControl1.ceSave.Enabled = true;
                wizard.saveTemplateControl1.ceExecute.Visible = false;
                wizard.saveTemplateControl1.TemplateFileName = filename;

                if ( wizard.ShowDialog() == DialogResult.OK ) {
                    wizard.AddTemplateToProjectManager( wizard.savedTemplateName );
                    return ( wizard.savedTemplateName );
                }
            } finally {
                wizard.Dispose();
            }

            return null;
        }
        string _automationOutputFile;
        /// <summary>
        /// Reading this property shows a save dialog each time. If the user cancels, the previous
        /// value is returned, which is null until a file has been saved.
        /// </summary>
        public String AutomationOutputFile
        {
            get
            {
                SaveTemplateFile();
                return _automationOutputFile;
            }
        }

        private void SaveTemplateFile()
        {
            using (SaveFileDialog sfg = new SaveFileDialog())
            {
                sfg.Filter = Global.GetString(typeof (ImportWizard), "Import files (*.tim)|*.tim");
                sfg.FilterIndex = 0;
                sfg.OverwritePrompt = true;
                sfg.Title = Global.GetString(typeof (ImportWizard), "Save Import Wizard Control File");

                if (sfg.ShowDialog() == DialogResult.OK)
                {
                    var itemDoc = GenerateXml(StatusObjects); ;
                    // Close in the finally block releases the file even if WriteTo throws. The
                    // template is registered only after a successful write.
                    var writerDoc = XmlWriter.Create(sfg.FileName);
                    try
                    {
                        itemDoc.WriteTo(writerDoc);
                    }
                    finally
                    {
                        writerDoc.Close();
                    }
                    _automationOutputFile = sfg.FileName;
                    AddTemplateToProjectManager(_automationOutputFile);
                }
            }
        }

        /// <summary>
        /// Adds the template under "Import Templates" only if no project file with the same path
        /// exists; the comparison ignores case, so "A.TIM" and "a.tim" count as the same file.
        /// </summary>
        public void AddTemplateToProjectManager(string filename) {
            bool found = false;
            string[] fileList = ProjectManagerControl.GetProjectFileList( new[] { ".tim" } );
            foreach ( string file in fileList ) {
                if ( file.Equals( filename, StringComparison.CurrentCultureIgnoreCase ) ) {
                    found = true;
                    break;
                }
            }
            if ( !found ) {
                ProjectManagerControl.Add( filename, "Import Templates" );
            }
        }
        #region TARGET COLUMN LIST
		// 
		//  Target Column List
        //

		/// <summary>
        /// Save as template wizard page - Showing from next
        /// </summary>
        /// <param name="sender">Send from this event</param>
        /// <param name="e">Event arguments</param>
		private void wizardPageSaveAsTemplate_ShowFromNext( object sender, EventArgs e ) {
            // Drops invalid import objects in place. After a removal the index steps back so the
            // element shifted into that slot is not skipped. For [valid, invalid, invalid, valid],
            // both invalid entries are removed, leaving two.
            for ( int nCount = 0; nCount < _importObjects.Count; nCount++ ) {
                if ( !_importObjects[nCount].Valid ) {
                    _importObjects.Remove( _importObjects[nCount] );
                    nCount--;
                }
            }
            if ( _importObjects != null ) {
                // The discard settings shown come from the first import object. The edit box is
                // enabled only when discarding error rows is on.
                ceSaveDiscard.Checked = beSaveDiscard.Enabled = _importObjects[0].DiscardErrorRows;
                // With several imports the box holds a folder, and with one import it holds a
                // single file path; beSaveDiscard_EditValueChanged reads it back the same way.
                if ( _importObjects.Count > 1 ) {
                    beSaveDiscard.Text = Path.GetDirectoryName( _importObjects[0].DiscardFile );
                    beSaveDiscard.ToolTip = Global.GetString( typeof( ImportWizard ), "The folder discard files will be saved to." );
                } else {
                    beSaveDiscard.Text = _importObjects[0].DiscardFile;
                    beSaveDiscard.ToolTip = Global.GetString( typeof( ImportWizard ), "The discard file name." );
                }
            }

            checkFinishEnable();
        }

        /// <summary>
        /// When saving a template, Finish needs a non-empty template name that differs from the
        /// control's initial file information. Otherwise Next stays enabled.
        /// </summary>
        private void checkFinishEnable() {
            wizardImport.NextEnabled = true;

            bool nextOk = true;
            if ( saveTemplateControl1.SaveCheck ) {
                nextOk = !string.IsNullOrEmpty( saveTemplateControl1.TemplateFileName ) && !saveTemplateControl1.InitFileInformation.Equals( saveTemplateControl1.TemplateFileName );
            }
            wizardImport.NextEnabled = wizardImport.NextEnabled && nextOk;
        }

		/// <summary>
        /// Save as template wizard page - Close from next
        /// </summary>
        /// <param name="sender">Send from this event</param>
        /// <param name="e">Event arguments</param>
		private void wizardPageSaveAsTemplate_CloseFromNext( object sender, PageEventArgs e ) {
            // Any extension other than .txp is replaced with .tim, so "daily.xml" becomes
            // "daily.tim" while "daily.txp" is kept. The name is then combined with the last
            // template folder; Path.Combine returns an already rooted path unchanged.
            if ( saveTemplateControl1.SaveCheck ) {
                try {
                    string Filepath = saveTemplateControl1.TemplateFileName;
                    string FileExt = Path.GetExtension( Filepath );
                    if ( !FileExt.Equals( ".txp", StringComparison.InvariantCultureIgnoreCase ) )
                    {
                        Filepath = Path.ChangeExtension( Filepath, ".tim" );
                    }
                    if ( !string.IsNullOrEmpty( saveTemplateControl1.LastTemplateDir ) ) {
                        _settings.LastTemplateDir = saveTemplateControl1.LastTemplateDir;
                    }
                    Filepath = Path.Combine( _settings.LastTemplateDir, Filepath );
                    var itemDoc = GenerateXml( StatusObjects );
                    var writerDoc = XmlWriter.Create( Filepath );
                    try {
                        // Escaped null characters are removed before writing, since they are not
                        // legal XML 1.0 characters.
                        itemDoc.InnerXml = itemDoc.InnerXml.Replace("&#x0;", "");
                        itemDoc.WriteTo( writerDoc );
                    }
                    finally {
                        writerDoc.Close();
                    }
                    savedTemplateName = Filepath;
                }
                catch ( Exception x ) {
                    ConfirmationForm.Show( ConfirmationButtons.OK, SystemIcons.Error, Text, Global.GetString( typeof( ImportWizard ), "Error saving file: {0}.", x.Message ) );
                    // On failure the wizard is sent back to the template page instead of moving
                    // on.
                    e.Page = wizardPageSaveAsTemplate;
                }
            }
		}
		#endregion

        #region TABLE/TABLESPACE CONTROLS
		// 
		//  Table/Tablespace Controls
		// 

		private void trlComboBoxEditDatabase_TextChanged( object sender, EventArgs e ) {

			// The tablespace list is created on first use for the chosen database. After that, its
			// query parameter is replaced and its cache invalidated so the list reloads, but only
			// when a real database name is entered.
			if ( trlComboBoxEditTablespace.Trl == null ) {
				trlComboBoxEditTablespace.Trl = _connection.GetTablespaceListTrl( TrimDefault( trlComboBoxEditDatabase.Text ) );
			} else if ( !string.IsNullOrEmpty( TrimDefault( trlComboBoxEditDatabase.Text ) ) ) {
				( (SqlTrl)trlComboBoxEditTablespace.Trl ).Parameters = new object[] { TrimDefault( trlComboBoxEditDatabase.Text ) };
				( (SqlTrl)trlComboBoxEditTablespace.Trl ).InvalidateCache();
			}

            // The tablespace choice is reset to the placeholder, since the old one may not exist
            // in the new database.
            trlComboBoxEditTablespace.Text = defaultStr;
		}

 		#endregion
        
        #region SAVE ERROR ROWS
		// 
		//  Save Error Rows
		// 

		private void beSaveDiscard_EditValueChanged( object sender, EventArgs e ) {
            // With several imports the text is a folder: each discard file keeps its own name but
            // moves into it. For example, "C:\old\a.csv" with folder "D:\errs" becomes
            // "D:\errs\a.csv". A single import takes the text as its full path.
            if ( _importObjects.Count > 1 ) {
                foreach ( ImportData data in _importObjects ) {
                    FileInfo info = new FileInfo( data.DiscardFile );
                    data.DiscardFile = Path.Combine( beSaveDiscard.Text, info.Name );
                }
            } else {
                _importObjects[0].DiscardFile = beSaveDiscard.Text;
            }
			//If there is more than one file being imported, this should be the source folder containing the files.
		}

		/// <summary>
		/// Several imports get a folder picker, and each discard file is moved into the chosen
		/// folder. A single import gets a CSV save dialog, and only the box text is set here.
		/// </summary>
		private void beSaveDiscard_ButtonPressed( object sender, ButtonPressedEventArgs e ) {
            if ( _importObjects.Count > 1 ) {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.SelectedPath = _importObjects[0].DiscardFile;
                dlg.Description = Global.GetString( typeof( ImportWizard ), "Select Directory to Save Discard Files to" );
                dlg.ShowNewFolderButton = true;
                if ( dlg.ShowDialog() == DialogResult.OK ) {
                    beSaveDiscard.Text = dlg.SelectedPath;
                    foreach ( ImportData data in _importObjects ) {
                        data.DiscardFile = Path.Combine( dlg.SelectedPath, Path.GetFileName( data.DiscardFile ) );
                    }
                }
                dlg.Dispose();
            } else {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = Global.GetString( typeof( ImportWizard ), "Select File Name to Save Discard File" );
                dlg.Filter = "(*.csv)|*.csv";
                dlg.AddExtension = true;
                dlg.DefaultExt = "csv";

                if ( dlg.ShowDialog() == DialogResult.OK ) {
                    beSaveDiscard.Text = dlg.FileName;
                }

                dlg.Dispose();
            }
		}

		/// <summary>
		/// Turning error-row discarding on or off applies to every import object and enables the
		/// path box to match.
		/// </summary>
		private void ceSaveDiscard_CheckedChanged( object sender, EventArgs e ) {
			beSaveDiscard.Enabled = ceSaveDiscard.Checked;
            foreach ( ImportData data in _importObjects ) {
                data.DiscardErrorRows = ceSaveDiscard.Checked;
            }
		}
		#endregion

        #region UI BUTTON EVENTS
		// 
		//  UI Button Events
		// 

		private void simpleButtonAddFolder_Click( object sender, EventArgs e ) {
            // users can always change their minds later on
			wizardPageAddFolder.Enabled = true;

			// A folder import entry is added to the shared list. The list box is bound to that
			// same list only once, on the first add.
			ImportData data = new ImportData();
			data.ImportFolder = true;
            _importObjects.Add( data );
			if ( imageListBoxSelectedFiles.DataSource == null ) {
				imageListBoxSelectedFiles.DataSource = _importObjects;
			}
			UpdateButtons();
			GotoPageAfterAddImport( data );
		}

		private void simpleButtonAddQuery_Click( object sender, EventArgs e ) {
            // users can always change their minds later on
			wizardPageQuery.Enabled = true;
            // Query imports start on the current global connection, both in the connection box and
            // in the SQL editor.
            cbeConnection.Text = Global.CurrentConnection.Name;
            editorControl1.Connection = Global.CurrentConnection;

			ImportData data = new ImportData();
			data.ImportQuery = true;

            // A target table list that is already loaded is shared with the new query import, so
            // it is not looked up again.
            if ( _targetTrl != null ) {
                data.TableTrl = _targetTrl;
            }
			_importObjects.Add( data );
			if ( imageListBoxSelectedFiles.DataSource == null ) {
				imageListBoxSelectedFiles.DataSource = _importObjects;
			}
			UpdateButtons();
			GotoPageAfterAddImport( data );
		}
		#endregion
    }
}
