/*
 * Handles the import wizard's query page, folder page, single-file preview options and
 * define-columns page, all working on the shared _currentImport. On the query page, SQL comes from
 * a file or the editor, and LoadTableFromQuery creates or updates a ReaderQuery and fills the
 * preview grid. Leaving the folder page picks a reader from the scan filter and redirects the
 * wizard to the matching preview page. The delimiter, quote, encoding and header controls rebuild
 * the reader and preview through LoadNewReader, which compares against _fileFormatIndex. On the
 * define-columns page, file columns not excluded are listed alongside user-added static columns,
 * and Excel range controls push their values into the reader through UpdateExcelSelection before
 * each grid refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Linq;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ImportExport.Readers;
using Quest.Toad.ImportExport.Writers;
using Quest.Toad.Util;

using Syncfusion.XlsIO.Implementation;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using ColumnView = DevExpress.XtraGrid.Views.Base.ColumnView;

namespace Quest.Toad.ImportExport {
	public partial class ImportWizard : BaseDialogForm {

		/// <summary>
		/// Clears the old preview and lets the user pick a query file, whose SQL (read by
		/// ExportWizard.GetSql) goes into the editor while the file is recorded on _currentImport.
		/// Preview, Next and the link-file option are enabled only when ValidQueryInEditor accepts
		/// the loaded text. A cancelled dialog leaves the grid empty and the other controls
		/// unchanged.
		/// </summary>
		private void simpleButtonOpenQueryFile_Click(object sender, EventArgs e) {
			// A null data source here makes wizardPageQuery_CloseFromNext reload the preview from
			// whatever query is in the editor when the page is left.
			toadGridControlQueryPreview.DataSource = null;
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "Supported files (*.sql; *.tsm; *.tef)|*.sql;*.tsm;*.tef|Query Builder files (*.tsm)|*.tsm|SQL files (*.sql;*.tef)|*.sql;*.tef";
			ofd.RestoreDirectory = true;
			if (ofd.ShowDialog() == DialogResult.OK) {
				editorControl1.Editor.Text = ExportWizard.GetSql(ofd.FileName);
				this._currentImport.FileInfo = new FileInfo(ofd.FileName);
				if (this.ValidQueryInEditor(editorControl1.Editor.Text)) {
					simpleButtonPreview.Enabled = true;
					wizardImport.NextEnabled = true;
					ceLinkFile.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Shows a warning instead of running anything when the editor text fails
		/// ValidQueryInEditor; otherwise builds or refreshes the preview.
		/// </summary>
		private void simpleButtonPreview_Click(object sender, EventArgs e) {
			if (!ValidQueryInEditor(editorControl1.Editor.Text)) {
				ConfirmationForm.Show(
					ConfirmationButtons.OK,
					SystemIcons.Warning,
					Global.GetString(typeof(ImportWizard), Global.ApplicationTitle),
					Global.GetString(typeof(ImportWizard), "Please enter a valid SQL statement.")
					);
			} else
				LoadTableFromQuery();
		}

		/// <summary>
		/// The first call creates a ReaderQuery on _currentImport from the current connection, the
		/// chosen query connection, the file and the editor text. Later calls reuse that reader and
		/// only update its connection, link-file flag and query body. Either way the query preview
		/// grid is then rebound.
		/// </summary>
		private void LoadTableFromQuery() {
			// Falls back to the current connection's location when nothing has been chosen in the
			// connection popup.
			if (this.queryConn == null)
				this.queryConn = Global.CurrentConnection.TypeTrl.Location;
			if (this._currentImport.Reader == null) {
				this._currentImport.ImportQuery = true;
				this._currentImport.Reader = new ReaderQuery(null, this._currentImport.FileInfo, Global.CurrentConnection, this.queryConn, editorControl1.Editor.Text, this.ceLinkFile.Checked);
				// The format index for query readers is set as it stands.
				this._currentImport.Reader.FormatTypeIndex = 50;
			} else {
				(this._currentImport.Reader as ReaderQuery).QueryConnTrl = this.queryConn;
				(this._currentImport.Reader as ReaderQuery).LoadQueryFromFile = this.ceLinkFile.Checked;
				// With the link-file box checked, the body is reread from the stored file, so
				// edits made in the editor are not used. Otherwise the editor text is taken;
				// TrimEnd with an empty array strips trailing white space.
				if (!ceLinkFile.Checked)
					(this._currentImport.Reader as ReaderQuery).QueryBody = editorControl1.Editor.Text.TrimEnd(new char[0]);
				else {
					(this._currentImport.Reader as ReaderQuery).SetFileInfo(this._currentImport.FileInfo);
					(this._currentImport.Reader as ReaderQuery).QueryBody = ExportWizard.GetSql(this._currentImport.FileInfo.FullName).TrimEnd(new char[0]);
				}
			}
			// The preview table is requested with 250 passed as its size argument.
			toadGridControlQueryPreview.DataSource = this._currentImport.GetPreviewFastTable(250);
		}

		/// <summary>
		/// display and init pane based on connection from previous page 
		/// </summary>
		private void wizardPageQuery_ShowFromNext(object sender, EventArgs e) {
			// The connection popup is created on first use only; ShowColumns then limits its tree
			// to the caption column.
			this.SetUpConnectionControl();
			this.connectionControlQuery.ShowColumns(ConnectionControl.ColumnNames.Caption);
			this._currentImport.ImportQuery = true;
			// On returning to this page with an existing query reader, its connection, link-file
			// flag and body are restored into the controls.
			if (this._currentImport != null && this._currentImport.Reader is ReaderQuery) {
				ReaderQuery query = this._currentImport.Reader as ReaderQuery;
				if (!string.IsNullOrEmpty(query.QueryConnTrl)) {
					queryConn = query.QueryConnTrl;
					this.cbeConnection.Text = query.QueryConnection.Name;
				}
				// The CheckedChanged handler is detached while the box is set from the reader, so
				// restoring state does not run that handler, and is then reattached.
				this.ceLinkFile.CheckedChanged -= this.ceLinkFile_CheckedChanged;
				this.ceLinkFile.Checked = query.LoadQueryFromFile;
				this.ceLinkFile.CheckedChanged += this.ceLinkFile_CheckedChanged;
				// Only a body that passes validation is copied back; an empty or invalid stored
				// body leaves the editor text untouched.
				if (ValidQueryInEditor(query.QueryBody))
					this.editorControl1.Editor.Text = query.QueryBody;
			}
		}

		/// <summary>
		/// Builds and configures the connection tree inside the popup container the first time it
		/// is needed; when the control already exists the method does nothing. The cursor shows a
		/// wait state during construction and is then set back to its earlier value. Because the
		/// selection, mouse-click and key-up handlers are wired only inside this branch, each is
		/// attached once.
		/// </summary>
		private void SetUpConnectionControl() {
			if (this.connectionControlQuery == null) {
				Cursor cur = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				this.connectionControlQuery = new ConnectionControl();
				this.popupContainerControl1.Controls.Add(this.connectionControlQuery);
				this.connectionControlQuery.Dock = DockStyle.Fill;
				this.connectionControlQuery.Connection = null;
				this.connectionControlQuery.DocumentsItemVisible = BarItemVisibility.Always;
				this.helpTopicProvider.SetHelpFile(this.connectionControlQuery, "");
				this.helpTopicProvider.SetHelpTopic(this.connectionControlQuery, "");
				this.connectionControlQuery.Name = "connectionControlQuery";
				this.connectionControlQuery.NewGroupConnectionVisible = BarItemVisibility.Always;
				this.connectionControlQuery.PropertiesVisible = BarItemVisibility.Never;
				this.connectionControlQuery.ReconnectVisible = BarItemVisibility.Always;
				this.connectionControlQuery.SecurityMigrationVisible = BarItemVisibility.Never;
				this.connectionControlQuery.SelectColumnsVisibility = BarItemVisibility.Always;
				this.connectionControlQuery.SetCurrentConnectionVisible = BarItemVisibility.Always;
				this.connectionControlQuery.ToolBarVisible = false;
				this.connectionControlQuery.SelectionChange += new EventHandler<ConnectionControlSelectionArgs>(connectionControlQuery_SelectionChange);
				this.connectionControlQuery.ConnectionTree.MouseClick += new MouseEventHandler(ConnectionTree_MouseClick);
				this.connectionControlQuery.ConnectionTree.KeyUp += new KeyEventHandler(ConnectionTree_KeyUp);
				this.Cursor = cur;
			}
		}

		/// <summary>
		/// validate pane and set import connection and query
		/// </summary>
		private void wizardPageQuery_CloseFromNext(object sender, PageEventArgs e) {
			// Makes sure a preview, and with it a ReaderQuery on _currentImport, exists before the
			// page is left, even when Preview was never pressed.
			if (this.toadGridControlQueryPreview.DataSource == null)
				LoadTableFromQuery();
			// Binds the selected-files list to _importObjects the first time this page is left.
			if (imageListBoxSelectedFiles.DataSource == null)
				imageListBoxSelectedFiles.DataSource = this._importObjects;
			if (_currentImport != null && _currentImport.Reader is ReaderQuery) {
				var reader = this._currentImport.Reader as ReaderQuery;
				reader.LoadQueryFromFile = ceLinkFile.Checked;
				// Writes the link-file flag back to the reader and copies its heterogeneous
				// setting onto the import, where later pages read it.
				_currentImport.Heterogeneous = reader.Heterogeneous;
			}
			this.UpdateButtons();
		}

		/// <summary>
		/// Returns the editor's display text as its result value; selecting a connection node sets
		/// that text.
		/// </summary>
		private void cbeConnection_QueryResultValue(object sender, QueryResultValueEventArgs e) {
			e.Value = cbeConnection.Text;
		}

		/// <summary>
		/// Group nodes are ignored. For a connection node, the display name, the connection string
		/// derived from its connect options and the editor's connection are updated together. Any
		/// exception is swallowed, keeping whichever of these were set before it was thrown.
		/// </summary>
		private void connectionControlQuery_SelectionChange(object sender, ConnectionControlSelectionArgs e) {
			try {
				if (!e.HierarchyNode.IsGroup) {
					this.cbeConnection.Text = e.HierarchyNode.Name;
					this.queryConn = Quest.Toad.Db.Provider.ConnectionTrl(e.HierarchyNode.ConnectOptions);
					this.editorControl1.Connection = e.Connection;
				}
			} catch {
			}
		}

		/// <summary>
		/// display and init pane based on file selection from previous page 
		/// </summary>
		private void wizardPageAddFolder_ShowFromNext(object sender, EventArgs e) {
			// Filter options saved on an earlier visit take priority; otherwise the last folder
			// stored in the format settings seeds the browser's options. With neither, the browser
			// keeps its own defaults.
			if (_currentImport.FolderFilterOptions != null) {
				this.importFileBrowserControl1.AssignFolderFilterOptions(_currentImport.FolderFilterOptions);
			} else if (!string.IsNullOrEmpty(_formatSettings.FolderImportDirectory)) {
				FolderFilterOptions scanOptions = this.importFileBrowserControl1.FolderFilterOptions;
				scanOptions.Folder = new DirectoryInfo(_formatSettings.FolderImportDirectory);
				this.importFileBrowserControl1.AssignFolderFilterOptions(scanOptions);
			}
		}

		/// <summary>
		/// validate pane and set import reader and next page
		/// </summary>
		private void wizardPageAddFolder_CloseFromNext(object sender, PageEventArgs e) {
			// The reader's connection comes from the target table when one is set, else from the
			// global current connection.
			Quest.Toad.Db.Connection conn = this._currentImport.TableTrl != null ? (Quest.Toad.Db.Connection)this._currentImport.TableTrl.Connection : Global.CurrentConnection;
			FolderFilterOptions scanOptions = this.importFileBrowserControl1.FolderFilterOptions;
			_currentImport.FolderFilterOptions = scanOptions;
			// The folder is stored so that wizardPageAddFolder_ShowFromNext can start from it on
			// the next visit.
			_formatSettings.FolderImportDirectory = scanOptions.Folder.FullName;
			// Only the first file found is attached to the import; when none are found, FileInfo
			// keeps its earlier value.
			FileInfo[] filesFound = scanOptions.GetFiles();
			if (filesFound.Length > 0)
				_currentImport.FileInfo = filesFound[0];
			// Picks the reader and next page from the filter. Excel and CSV go to the multi-sheet
			// preview, delimited text and XML to the single-file preview, and fixed width to the
			// column-width page, with each branch enabling only its own page. For a filter
			// matching none of these, the reader and the page are left unchanged.
			if (scanOptions.ImportFilter.Equals(FileFormatType.ExcelFile) || scanOptions.ImportFilter.Equals(FileFormatType.CommaSeperatedValues)) {
				this._currentImport.Reader = new ReaderExcel(null, this._currentImport.FileInfo, conn);
				// The chained assignment keeps _fileFormatIndex equal to the reader's
				// FormatTypeIndex; LoadNewReader compares against that field to decide whether to
				// replace the reader.
				this._fileFormatIndex = this._currentImport.Reader.FormatTypeIndex = 5;
				this.wizardPageFixedColumns.Enabled = false;
				this.wizardPageFilePreviewMulti.Enabled = true;
				this.wizardPageFilePreview.Enabled = false;
				e.Page = this.wizardPageFilePreviewMulti;
			} else if (scanOptions.ImportFilter.Equals(FileFormatType.DelimitedText)) {
				this._currentImport.Reader = new ReaderDelimited(null, this._currentImport.FileInfo, conn);
				this._fileFormatIndex = this._currentImport.Reader.FormatTypeIndex = 0;

				// If initialization fails, e.Page is not redirected and the page flags stay as
				// they were, though the delimited reader has already been stored.
				if (TryInitializeReader(this._currentImport)) {
					// The detected delimiter pre-checks its matching option; any other character
					// leaves the option boxes unchanged.
					switch ((this._currentImport.Reader as ReaderDelimited).Delimiter) {
						case ',':
							this.checkEditComma.Checked = true;
							break;
						case '\t':
							this.checkEditTab.Checked = true;
							break;
						case ';':
							this.checkEditSemicolon.Checked = true;
							break;
						default:
							break;
					}
					this.wizardImport.NextEnabled = true;
					this.wizardPageFixedColumns.Enabled = false;
					this.wizardPageFilePreviewMulti.Enabled = false;
					this.wizardPageFilePreview.Enabled = true;
					e.Page = this.wizardPageFilePreview;
				}
			} else if (scanOptions.ImportFilter.Equals(FileFormatType.XmlData)) {
				this._currentImport.Reader = new ReaderXmlData(null, this._currentImport.FileInfo, conn);
				this._fileFormatIndex = this._currentImport.Reader.FormatTypeIndex = 4;
				this.checkEditXml.Checked = true;
				this.wizardPageFixedColumns.Enabled = false;
				this.wizardPageFilePreviewMulti.Enabled = false;
				this.wizardPageFilePreview.Enabled = true;
				e.Page = this.wizardPageFilePreview;
			} else if (scanOptions.ImportFilter.Equals(FileFormatType.FixedColumnWidth)) {
				this._currentImport.Reader = new ReaderFixedWidth(null, this._currentImport.FileInfo, conn);
				this._fileFormatIndex = this._currentImport.Reader.FormatTypeIndex = 1;
				this.wizardPageFixedColumns.Enabled = true;
				this.wizardPageFilePreviewMulti.Enabled = false;
				this.wizardPageFilePreview.Enabled = false;
				e.Page = this.wizardPageFixedColumns;
			}

			this.UpdateButtons();
		}

		/// <summary>
		/// Clears the grid and its columns, then maps the checked option to a reader index and
		/// replaces the reader when that index differs from _fileFormatIndex. Quote, delimiter,
		/// regional, encoding, header-row and start-row settings are applied next, and then the
		/// preview is reloaded. A parse failure shows a warning carrying the exception message and
		/// disables Next.
		/// </summary>
		void LoadNewReader() {
			if (this._currentImport == null)
				return;

			this.gridFileDataPreview.DataSource = null;
			if (this.gridFileDataPreview.MainView is ColumnView) {
				(this.gridFileDataPreview.MainView as ColumnView).Columns.Clear();
			}

			// Options are tested in order and the first checked one wins; with comma and tab both
			// checked the index is 0, and with none checked it stays 0.
			int newListIndex = 0;
			if (checkEditComma.Checked) {
				newListIndex = 0;
			} else if (checkEditTab.Checked) {
				newListIndex = 2;
			} else if (checkEditSemicolon.Checked) {
				newListIndex = 3;
			} else if (checkEditOther.Checked) {
				newListIndex = 3;
			} else if (checkEditXml.Checked) {
				newListIndex = 4;
			}

			// The reader is set to null before AssignReaderToImportData so that a new reader is
			// assigned for the new index. When no reader exists, nothing is replaced.
			if (this._fileFormatIndex != newListIndex && this._currentImport.Reader != null) {
				this._fileFormatIndex = newListIndex;
				this._currentImport.Reader = null;
				this._currentImport.AssignReaderToImportData(newListIndex);
			}
			if (this._currentImport.Reader is ReaderDelimited) {
				ReaderDelimited reader = this._currentImport.Reader as ReaderDelimited;
				// An empty quote box sets the quote to '\0'; otherwise only the first character is
				// used, so a quote box holding "'x" gives '\''.
				reader.Quote = textEditQuote.Text.Length == 0 ? '\0' : this.textEditQuote.Text.ToCharArray()[0];
				if (checkEditSemicolon.Checked)
					reader.Delimiter = ';';
				// An empty custom-delimiter box falls back to a space, and only the first
				// character of a longer entry is used.
				if (checkEditOther.Checked)
					reader.Delimiter = textEditDelimiter.Text.Length == 0 ? ' ' : textEditDelimiter.Text.ToCharArray()[0];
				reader.UseRegionalSettings = this.ceRegionalSettings.Checked;
			}
			// The encoding is overridden only when an item is selected; SelectedIndex -1 keeps the
			// reader's current encoding.
			if (cbeEncodingFilePreview.SelectedIndex != -1)
				this._currentImport.Reader.Encoding = ((ComboBoxEncoding)(object)cbeEncodingFilePreview.SelectedItem).Encoding;
			this._currentImport.Reader.ColumnNamesAreFirstRow = this.checkEditHeaderRow.Checked;
			// Decimal.ToInt32 truncates the spin value toward zero.
			this._currentImport.Reader.StartRow = Decimal.ToInt32(toadSpinEditFirstRow.Value);

			try {
				// BestFitColumns runs after binding, so column widths fit the columns of the new
				// table.
				this.gridFileDataPreview.DataSource = this._currentImport.GetPreviewTable(250);
				this.gridViewPreview.BestFitColumns();
				this.gridFileDataPreview.RefreshDataSource();
				this.wizardImport.NextEnabled = true;
			} catch (Exception ex2) {
				ConfirmationForm.Show(
					Confirmations.Generic,
					ConfirmationButtons.OK,
					SystemIcons.Warning,
					Global.ApplicationTitle,
					Global.GetString(typeof(ImportWizard), "Parsing error! Please try other delimiter, quote, or file encoding."),
					null,
					ex2.Message);
				this.wizardImport.NextEnabled = false;
			}
		}

		private void checkEditHeaderRow_CheckedChanged(object sender, EventArgs e) {
			// initialLoadDelimitedPreview suppresses rebuilds while the page's controls are being
			// filled in.
			if (!this.initialLoadDelimitedPreview)
				LoadNewReader();
		}

		private void textEditQuote_TextChanged(object sender, EventArgs e) {
			if (!initialLoadDelimitedPreview)
				LoadNewReader();
		}

		private void comboBoxEditEncoding_SelectedIndexChanged(object sender, EventArgs e) {
			if (!initialLoadDelimitedPreview)
				LoadNewReader();
		}

		/// <summary>
		/// comma style checkbox change
		/// </summary>
		private void checkEditComma_Click(object sender, EventArgs e) {
			// The click handler flips the check state itself before rebuilding, so LoadNewReader
			// reads the new state.
			this.checkEditComma.Checked = !this.checkEditComma.Checked;
			LoadNewReader();
		}

		/// <summary>
		/// semicolon style checkbox change
		/// </summary>
		private void checkEditSemicolon_Click(object sender, EventArgs e) {
			this.checkEditSemicolon.Checked = !this.checkEditSemicolon.Checked;
			LoadNewReader();
		}

		/// <summary>
		/// Tab style checkbox change
		/// </summary>
		private void checkEditTab_Click(object sender, EventArgs e) {
			this.checkEditTab.Checked = !this.checkEditTab.Checked;
			LoadNewReader();
		}

		/// <summary>
		/// custom style checkbox change
		/// </summary>
		private void checkEditOther_Click(object sender, EventArgs e) {
			// The custom-delimiter box is enabled exactly when Other is checked, and the preview
			// is rebuilt only if a delimiter has already been typed.
			textEditDelimiter.Enabled = this.checkEditOther.Checked = !this.checkEditOther.Checked;
			if (!string.IsNullOrEmpty(textEditDelimiter.Text)) {
				LoadNewReader();
			}
		}


		/// <summary>
		/// Xml file type checkbox change
		/// </summary>
		private void checkEditXml_Click(object sender, EventArgs e) {
			this.checkEditXml.Checked = !this.checkEditXml.Checked;
			LoadNewReader();
		}

		private void textEditDelimiter_EditValueChanged(object sender, EventArgs e) {
			// Typing a delimiter triggers a rebuild only while Other is checked.
			if (this.checkEditOther.Checked)
				LoadNewReader();
		}

		// define columns

		private void wizardPageDefineColumns_ShowFromNext(object sender, EventArgs e) {
			// Reset starts enabled when the reader already carries static or excluded columns from
			// an earlier visit.
			this.RefreshDefineColumnsList();
			if (_currentImport.Reader.StaticColumns.Count > 0 || _currentImport.Reader.ExcludedColumns.Count > 0)
				this.resetButton.Enabled = true;
		}

		/// <summary>
		/// With no view, returns null. With no enabled, non-empty filter, returns the original
		/// table itself rather than a copy. Otherwise clones the schema and imports each valid row
		/// in view order, so the result holds only the rows the filter shows.
		/// </summary>
		private static DataTable GetDataView(ColumnView view, DataTable table) {
			if (view == null)
				return null;
			if (view.ActiveFilter == null || !view.ActiveFilterEnabled || string.IsNullOrEmpty(view.ActiveFilter.Expression))
				return table;
			// Clone copies the columns and constraints but no rows.
			DataTable rTable = table.Clone();
			for (int i = 0; i < view.RowCount; i++) {
				if (view.IsValidRowHandle(i))
					rTable.ImportRow(view.GetDataRow(i));
			}
			return rTable;
		}

		/// <summary>
		/// Chooses the preview table by reader type, then refills the tree. It adds one node per
		/// column not listed in ExcludedColumns (caption, first-row value, column index) and then
		/// one node per static column with index -1. When the table is missing or empty, the tree
		/// is left as it was.
		/// </summary>
		private void RefreshDefineColumnsList() {
			DataTable previewTable = null;
			if (_currentImport.Reader is ReaderExcel) {
				previewTable = (DataTable)this.gridPreviewMulti.DataSource;
				if (!string.IsNullOrEmpty(this.gridViewMulti.RowFilter))
					previewTable = GetDataView(this.gridViewMulti, previewTable);
			}
			if (_currentImport.Reader is ReaderFixedWidth)
				previewTable = (DataTable)this.gridControlFixedWidthPreview.DataSource;
			if (_currentImport.Reader is ReaderDelimited || _currentImport.Reader is ReaderXmlData)
				previewTable = (DataTable)this.gridFileDataPreview.DataSource;
			if (_currentImport.Reader is ReaderSharePointList)
				previewTable = (DataTable)this.gridControlSharePointList.DataSource;

			// The row-count check guards the Rows[0] lookup used for each column's sample value.
			if (previewTable != null && previewTable.Rows.Count > 0) {
				// The appends are batched between BeginUnboundLoad and EndUnboundLoad, and finally
				// ends the batch even if an append throws.
				this.defineColumnsTreeList.BeginUnboundLoad();
				try {
					this.defineColumnsTreeList.Nodes.Clear();
					foreach (DataColumn c in previewTable.Columns) {
						if (!_currentImport.Reader.ExcludedColumns.Values.Contains(c.Caption))
							this.defineColumnsTreeList.AppendNode(new object[] { c.Caption, previewTable.Rows[0][c], previewTable.Columns.IndexOf(c) }, null);
					}
					foreach (KeyValuePair<string, string> pair in _currentImport.Reader.StaticColumns)
						this.defineColumnsTreeList.AppendNode(new object[] { pair.Key, pair.Value, -1 }, null);
				} finally {
					this.defineColumnsTreeList.EndUnboundLoad();
				}
			}
			this.gridPreviewMulti.RefreshDataSource();
			this.gridFileDataPreview.RefreshDataSource();
		}

		private void rowHeadersCheckEdit_CheckedChanged(object sender, EventArgs e) {
			// The header setting goes to the reader and to the Excel selection before the
			// multi-source grid is cleared and refilled.
			_currentImport.Reader.ColumnNamesAreFirstRow = this.rowHeadersCheckEdit.Checked;
			UpdateExcelSelection();
			this.gridPreviewMulti.DataSource = null;
			InternalRefreshMultiSourceGrid();
		}

		private void defineColumnsTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
			this.removeColumnButton.Enabled = e.Node != null;
		}

		private void deleteBtn_ItemClick(object sender, ItemClickEventArgs e) {
			TreeListNode node = this.defineColumnsTreeList.FocusedNode;
			// Only static columns can be removed; a focused node for a file column is ignored.
			// After removal the multi-sheet preview is reloaded and the list rebuilt.
			if (node != null && _currentImport.Reader.StaticColumns.ContainsKey((string)node.GetValue(0))) {
				_currentImport.Reader.StaticColumns.Remove((string)node.GetValue(0));
				this.gridPreviewMulti.DataSource = this._currentImport.GetPreviewFastTable(250);
				RefreshDefineColumnsList();
			}
		}

		private void simpleButton1_Click(object sender, EventArgs e) {
			string selRange = (string)this.clbSourceNames.SelectedValue;

			string streamAddress;
			string sheetName;

			// SelectRange yields a range on the selected source. For "B3:D10",
			// RangeImpl.CellNameToRowColumn gives one-based row 3, column 2 and row 10, column 4,
			// which become start row 2, start column 1, row count 8 and column count 3. A result
			// without a colon, or an empty one, changes nothing.
			string cells = WriterExcelInstance.SelectRange(_currentImport.FileInfo.FullName, selRange, out sheetName, out streamAddress);
			if (!string.IsNullOrEmpty(cells) && cells.Contains(":")) {
				string[] exploded = cells.Split(new char[] { ':' });
				// The spin handlers are detached so that setting four values does not trigger four
				// refreshes; they are reattached afterwards even when parsing fails.
				this.spinRow.EditValueChanged -= multiSpinEdit_ValueChanged;
				this.spinColumn.EditValueChanged -= multiSpinEdit_ValueChanged;
				this.spinRowCount.EditValueChanged -= multiSpinEdit_ValueChanged;
				this.spinColumnCount.EditValueChanged -= multiSpinEdit_ValueChanged;
				try {
					int loRow, loCol, hiRow, hiCol;
					RangeImpl.CellNameToRowColumn(exploded[0], out loRow, out loCol);
					RangeImpl.CellNameToRowColumn(exploded[1], out hiRow, out hiCol);
					spinRow.Value = loRow - 1;
					spinColumn.Value = loCol - 1;
					spinRowCount.Value = hiRow - loRow + 1;
					spinColumnCount.Value = hiCol - loCol + 1;
				} catch {
					string message = Global.GetString(typeof(ImportWizard), "Range not valid, please try again.");
					ConfirmationForm.Show(SystemIcons.Error, message);
				}
				this.spinRow.EditValueChanged += multiSpinEdit_ValueChanged;
				this.spinColumn.EditValueChanged += multiSpinEdit_ValueChanged;
				this.spinRowCount.EditValueChanged += multiSpinEdit_ValueChanged;
				this.spinColumnCount.EditValueChanged += multiSpinEdit_ValueChanged;
				UpdateExcelSelection();
				this.gridPreviewMulti.DataSource = null;
				InternalRefreshMultiSourceGrid();
			}
		}

		/// <summary>
		/// The range spins follow the flag. The select-range button is enabled only when enabling
		/// and the registry reports an Excel major version other than 0.
		/// </summary>
		private void UpdateSelectExcelRangeControls(bool enable) {
			spinRow.Enabled = enable;
			spinRowCount.Enabled = enable;
			spinColumn.Enabled = enable;
			spinColumnCount.Enabled = enable;
			if (enable) {
				Version v = ExcelExportUserControl.ExcelVersionFromRegistry();
				simpleButtonExcelSelectRange.Enabled = v.Major != 0;
			} else
				simpleButtonExcelSelectRange.Enabled = enable;
		}

		/// <summary>
		/// Simple and advanced transpose are kept mutually exclusive, and the range controls are
		/// disabled while simple transpose is on.
		/// </summary>
		private void transposeCheckEdit_CheckedChanged(object sender, EventArgs e) {
			UpdateExcelSelection();
			UpdateSelectExcelRangeControls(!this.transposeCheckEdit.Checked);
			if (transposeCheckEdit.Checked) {
				this.ceAdvancedTranspose.Checked = false;
			}
			this.gridPreviewMulti.DataSource = null;
			InternalRefreshMultiSourceGrid();
		}

		private void ceAdvancedTranspose_CheckedChanged(object sender, EventArgs e) {
			UpdateExcelSelection();
			UpdateSelectExcelRangeControls(!this.ceAdvancedTranspose.Checked);
			var reader = this._currentImport.Reader as ReaderExcel;
			if (ceAdvancedTranspose.Checked) {
				transposeCheckEdit.Checked = false;
				this.btnTransposeColumns.Enabled = true;
				// With advanced transpose on, Next stays disabled until normalized columns exist.
				// Turning it off clears those columns, refreshes the grid and re-enables Next.
				wizardImport.NextEnabled = reader.NormalizedColumns != null && reader.NormalizedColumns.Count > 0;
			} else {
				if (reader.NormalizedColumns != null)
					reader.NormalizedColumns.Clear();
				this.btnTransposeColumns.Enabled = false;
				this.gridPreviewMulti.DataSource = null;
				InternalRefreshMultiSourceGrid();
				wizardImport.NextEnabled = true;
			}
		}

		/// <summary>
		///  update the _currentImport excel sheet layout
		/// </summary>
		private void UpdateExcelSelection() {
			// currentInfo takes precedence over _currentImport when it is set, and nothing happens
			// unless the chosen reader is a ReaderExcel.
			ReaderExcel reader = null;
			if (currentInfo != null)
				reader = currentInfo.Reader as ReaderExcel;
			else if (_currentImport != null)
				reader = _currentImport.Reader as ReaderExcel;
			if (reader != null) {
				reader.SetSourceOffset(reader.SourceName, Decimal.ToInt32(this.spinRow.Value), Decimal.ToInt32(this.spinColumn.Value), Decimal.ToInt32(this.spinRowCount.Value),
					Decimal.ToInt32(this.spinColumnCount.Value), rowHeadersCheckEdit.Checked, transposeCheckEdit.Checked, gridViewMulti.RowFilter);
			}
		}

		private void gridViewMulti_ColumnFilterChanged(object sender, EventArgs e) {
			// Filter changes reach the reader through the view's RowFilter passed to
			// SetSourceOffset.
			UpdateExcelSelection();
		}

		private void addColumnButton_Click(object sender, EventArgs e) {
			// Names already in the tree are passed to the dialog as used names. An accepted column
			// is added to StaticColumns and to the tree with index -1, matching the nodes
			// RefreshDefineColumnsList builds.
			List<string> usedNames = defineColumnsTreeList.Nodes.Cast<TreeListNode>().Select(node => (string)node.GetValue(0)).ToList();

			using (StaticColumnDialog dlg = new StaticColumnDialog(this._currentImport, usedNames)) {
				if (dlg.ShowDialog() == DialogResult.OK) {
					_currentImport.Reader.StaticColumns.Add(dlg.ColumnName, dlg.ColumnValue);
					defineColumnsTreeList.AppendNode(new object[] { dlg.ColumnName, dlg.ColumnValue, -1 }, null);
					this.resetButton.Enabled = true;
				}
			}
		}

		private void resetButton_Click(object sender, EventArgs e) {
			// Clears both the static and the excluded columns and rebuilds the preview in the way
			// the reader type needs. It then refreshes the column list and disables Reset.
			_currentImport.Reader.StaticColumns.Clear();
			_currentImport.Reader.ExcludedColumns.Clear();
			if (_currentImport.Reader is ReaderExcel) {
				this.gridPreviewMulti.DataSource = null;
				InternalRefreshMultiSourceGrid();
			} else if (_currentImport.Reader is ReaderDelimited) {
				LoadNewReader();
			}
			RefreshDefineColumnsList();
			this.resetButton.Enabled = false;
		}
	}
}
