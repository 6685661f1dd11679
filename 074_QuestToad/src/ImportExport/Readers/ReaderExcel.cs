/*
 * Loads worksheets of an Excel workbook through XlsIO into a DataTable or FastTable, either as a
 * preview or as a full import. OpenExcelFile puts the workbook in xFile. LoadPreview builds typed
 * columns from the header row and a sample of rows, then calls LoadTable, which the full-read
 * paths call directly. LoadTable walks the sheets and activates the enabled ones through
 * ActivateSource, which sets rowOffset, columnOffset and realColCount from that sheet's
 * ExcelSelectionOptions. It can transpose a sheet in place, and processRange then reads each row
 * into the shared itemArray through ReadCell. LoadTable closes the workbook and clears xFile, so
 * callers set up sources with SetSourceOffset, EnableSource and SourceName before reading, and
 * every later read opens the file again.
 */
namespace Quest.Toad.ImportExport.Readers
{
    using Quest.Toad.ImportExport;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading;

    public sealed class ReaderExcel : ReaderBase
    {
        /// <summary>
        /// Buffer for the row being built: processRange clears it for each row, ReadCell appends
        /// cell values to it, and the static and normalize columns are appended after those.
        /// </summary>
        private ArrayList itemArray = new ArrayList();
        internal const int ColMax2003 = 255;
        internal const int ColMax2007 = 0x4000;
        /// <summary>
        /// Password entered at the prompt in OpenExcelFile; it is used only for the retried open.
        /// </summary>
        private string filePassword;
        /// <summary>
        /// Set by the password event during an open attempt; OpenExcelFile checks it to decide
        /// whether to prompt, then resets it.
        /// </summary>
        private bool requiresPassword;
        /// <summary>
        /// Selection options (start and end row and column, header flag, transpose, row filter)
        /// keyed by sheet name; GetSourceOffset adds an empty entry for any name it is asked about.
        /// </summary>
        private Dictionary<string, ExcelSelectionOptions> sources = new Dictionary<string, ExcelSelectionOptions>();
        private Syncfusion.XlsIO.ExcelEngine _excelEngine;
        private Syncfusion.XlsIO.IWorkbook xFile;
        private Syncfusion.XlsIO.IApplication application;
        private string sourceName;
        private int rowOffset;
        private int columnOffset;
        private bool isPreview;
        /// <summary>
        /// One-based index of the last column to read on the active sheet, already including
        /// columnOffset, so loops run from columnOffset + 1 up to and including this value.
        /// </summary>
        private int realColCount;
        /// <summary>
        /// Sheet names to import, each mapped to the hasData flag given to EnableSource; outside
        /// preview, only sheets in this map are read.
        /// </summary>
        private readonly Dictionary<string, bool> _enabledSource = new Dictionary<string, bool>();
        /// <summary>
        /// Unpivot columns: the key is the one-based sheet column, the value is the text written
        /// into the pair header column for rows taken from that column.
        /// </summary>
        private SortedDictionary<int, string> _normalizedColumns;
        private List<string> sourceNames;

        public ReaderExcel(Hashtable columnMaps, FileInfo fInfo, Db.Connection connection)
          : base(columnMaps, fInfo, connection)
        {
            this._excelEngine = new Syncfusion.XlsIO.ExcelEngine();
            this.application = this._excelEngine.Excel;
            this.filePassword = null;
            // An encrypted workbook raises this event; the handler records it and stops parsing,
            // so the open yields no workbook and OpenExcelFile can prompt for a password and try
            // again.
            this.application.OnPasswordRequired += new Syncfusion.XlsIO.PasswordRequiredEventHandler(this.application_OnPasswordRequired);
        }

        private void application_OnPasswordRequired(object sender, Syncfusion.XlsIO.PasswordRequiredEventArgs e)
        {
            this.requiresPassword = true;
            // Stopping the parse keeps the open from going on without a password; OpenExcelFile
            // then sees a null xFile with requiresPassword set.
            e.StopParsing = true;
        }

        public SortedDictionary<int, string> NormalizedColumns
        {
            get
            {
                return this._normalizedColumns;
            }
            set
            {
                this._normalizedColumns = value;
            }
        }

        [System.ComponentModel.DefaultValue("")]
        public string NormalizePairHeaderColumn { get; set; }

        /// <summary>
        /// True only when at least one column is mapped for unpivoting; a null or empty map turns
        /// the feature off.
        /// </summary>
        public bool Normalize
        {
            get
            {
                if (this.NormalizedColumns != null)
                    return this.NormalizedColumns.Count > 0;
                else
                    return false;
            }
        }

        [System.ComponentModel.DefaultValue("")]
        public string NormalizePairValueColumn { get; set; }

        /// <summary>
        /// Swaps rows and columns of the sheet named by sourceName inside the loaded workbook: the
        /// selected block is copied into an array, the sheet is cleared, and each cell is written
        /// back at (column, row) from A1.
        /// </summary>
        private void Transpose()
        {
            ExcelSelectionOptions sourceOptions = this.sources[this.sourceName];
            int numRows = this.xFile.Worksheets[this.sourceName].UsedRange.LastRow;
            int numCols = this.xFile.Worksheets[this.sourceName].UsedRange.LastColumn;
            // After the swap, source rows become columns, so a 97-2003 workbook with more than 256
            // used rows would lose columns; the user is told, except in batch mode.
            if (this.xFile.Worksheets[this.sourceName].UsedRange.LastRow > 256 && this.xFile.Version.Equals((object)Syncfusion.XlsIO.ExcelVersion.Excel97to2003) && !Util.Global.BatchMode)
            {
                string message = Util.Global.GetString(typeof(ReaderExcel), "This version of Excel can only handle 256 columns, some columns have been truncated.", new object[0]);
                Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Error, message);
            }
            // A positive EndRow or EndCol replaces the used-range count as the number of rows or
            // columns copied from the start offset.
            if (sourceOptions.EndRow > 0)
                numRows = sourceOptions.EndRow;
            if (sourceOptions.EndCol > 0)
                numCols = sourceOptions.EndCol;
            object[,] data = new object[numRows, numCols];
            // The block starts one past the zero-based start offsets. For example, StartRow 2,
            // StartCol 1, 3 rows and 2 columns read sheet rows 3 to 5 and columns 2 to 3 into
            // data[0..2, 0..1].
            Syncfusion.XlsIO.IRange range = this.xFile.Worksheets[this.sourceName][sourceOptions.StartRow + 1, sourceOptions.StartCol + 1, sourceOptions.StartRow + numRows + 1, sourceOptions.StartCol + numCols];
            // Row and column indexes here are sheet coordinates, so StartRow + 1 and StartCol + 1
            // are subtracted when storing into the zero-based array.
            for (int i = range.Row; i <= (range.LastRow - 1); i++)
            {
                for (int ic = range.Column; ic <= range.LastColumn; ic++)
                {
                    object xValue;
                    Syncfusion.XlsIO.IRange xCell = range[i, ic];
                    // Values keep their type (date, number, boolean, otherwise text) so that the
                    // typed setters below can restore them after the sheet is cleared.
                    if (xCell.HasDateTime)
                    {
                        xValue = xCell.DateTime;
                    }
                    else if (xCell.HasNumber)
                    {
                        xValue = xCell.Number;
                    }
                    else if (xCell.HasBoolean)
                    {
                        xValue = xCell.Boolean;
                    }
                    else
                    {
                        xValue = xCell.Text;
                    }
                    data[i - sourceOptions.StartRow - 1, ic - sourceOptions.StartCol - 1] = xValue;
                }
            }
            // The whole sheet is cleared, so anything outside the selected block is lost from the
            // in-memory workbook.
            this.xFile.Worksheets[this.sourceName].Clear();
            // Source rows turn into columns, and a 97-2003 sheet holds at most 256 columns, so
            // rows beyond that are dropped.
            if (this.xFile.Version.Equals(Syncfusion.XlsIO.ExcelVersion.Excel97to2003) && numRows > 256)
                numRows = 256;
            Syncfusion.XlsIO.IRange target = this.xFile.Worksheets[this.sourceName][1, 1, numCols, numRows];
            for (int i = 1; i <= numRows; i++)
            {
                for (int ic = 1; ic <= numCols; ic++)
                {
                    object xSource = data[i - 1, ic - 1];
                    // Swapping the indexes writes data row i - 1 into sheet column i, which turns
                    // source rows into columns.
                    Syncfusion.XlsIO.IRange xTarget = target[ic, i];
                    // Cells that were empty are skipped and stay blank after the clear.
                    if (xSource == null)
                        continue;
                    if (xSource is DateTime)
                    {
                        xTarget.DateTime = (DateTime)xSource;
                    }
                    else if (xSource is double)
                    {
                        xTarget.Number = (double)xSource;
                    }
                    else if (xSource is bool)
                    {
                        xTarget.Boolean = (bool)xSource;
                    }
                    else
                    {
                        xTarget.Text = (string)xSource;
                    }
                }
            }
        }

        /// <summary>
        /// A full read always opens the file again, because LoadTable closes the workbook, and
        /// passes -1 so that every row is read.
        /// </summary>
        protected override void ReadFileImplementation(DataTable targetTable)
        {
            this.OpenExcelFile(false);
            this.LoadTable((Quest.FastData.FastTable)null, targetTable, -1);
        }

        protected override void ReadFileImplementation(Quest.FastData.FastTable targetTable)
        {
            this.OpenExcelFile(false);
            this.LoadTable(targetTable, (DataTable)null, -1);
        }

        /// <summary>
        /// Opens the workbook only for a DataTable or FastTable target, reusing one that is already
        /// open, then builds the preview columns and rows.
        /// </summary>
        protected override void LoadPreviewTable(int minRows, object previewObjectTable)
        {
            Quest.FastData.FastTable previewFastTable = previewObjectTable as Quest.FastData.FastTable;
            DataTable previewObjectTable1 = previewObjectTable as DataTable;
            if (previewObjectTable1 != null)
                this.OpenExcelFile(true);
            else if (previewFastTable != null)
                this.OpenExcelFile(true);
            this.LoadPreview(previewFastTable, previewObjectTable1, minRows);
        }

        /// <summary>
        /// Runs inside the progress dialog: it polls the open thread every 100 ms and pumps window
        /// messages so the dialog stays responsive.
        /// </summary>
        private void WaitForOpen(object sender, EventArgs e)
        {
            Gui.Dialogs.ProgressForm dialog = (Gui.Dialogs.ProgressForm)sender;
            Thread nativeWorker = (Thread)dialog.Tag;
            while ((!nativeWorker.Join(100)) && !dialog.Cancel)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            // On cancel it still waits for the open thread to finish, so the workbook field is not
            // written after the dialog closes.
            if (dialog.Cancel && nativeWorker.IsAlive)
                nativeWorker.Join();
        }

        /// <summary>
        /// Thread body for opening in the background; any failure, including the stop caused by a
        /// password, leaves xFile null for OpenExcelFile to handle.
        /// </summary>
        private void BackgroundOpenFile()
        {
            try
            {
                this.xFile = this.application.Workbooks.Open(this.fileInfo.FullName, Syncfusion.XlsIO.ExcelOpenType.Automatic);
                foreach (Syncfusion.XlsIO.IWorksheet xSheet in this.xFile.Worksheets)
                    xSheet.UsedRangeIncludesFormatting = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Preview mode keeps an already-open workbook and handles the progress UI and the password
        /// prompt. Full mode opens the file each time and lets open errors propagate. Both modes
        /// reset the progress counters.
        /// </summary>
        private void OpenExcelFile(bool preview)
        {
            if (preview)
            {
                if (this.xFile == null)
                {
                    // Batch runs and calls from a thread that needs marshalling open synchronously
                    // with no dialog.
                    if (Util.Global.BatchMode || Util.Global.InvokeRequired)
                    {
                        this.xFile = this.application.Workbooks.Open(this.fileInfo.FullName, Syncfusion.XlsIO.ExcelOpenType.Automatic);
                    }
                    else
                    {
                        Thread nativeWorker = Plugin.Plugin.CreateThread(new ThreadStart(this.BackgroundOpenFile));
                        nativeWorker.Start();
                        // The progress dialog appears only when the open takes longer than one
                        // second.
                        if (!nativeWorker.Join(1000))
                        {
                            using (Gui.Dialogs.ProgressForm progressForm = new Gui.Dialogs.ProgressForm(new EventHandler(this.WaitForOpen)))
                            {
                                progressForm.Label = Util.Global.GetString(typeof(ReaderExcel), "Reading Excel file.", new object[0]);
                                // A maximum of -1 is set because the length of the open is not
                                // known.
                                progressForm.Maximum = -1;
                                progressForm.Tag = nativeWorker;
                                try
                                {
                                    if (progressForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                                        throw new Exceptions.IgnoredException(Util.Global.GetString(typeof(ReaderExcel), "User cancelled operation", new object[0]));
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    // A null workbook with requiresPassword set means parsing stopped at the
                    // password event. The user is asked once, the open is retried with that
                    // password, and the flag is reset whatever the result.
                    if (this.xFile == null && this.requiresPassword)
                    {
                        if (!Util.Global.BatchMode)
                        {
                            this.filePassword = Gui.Dialogs.LineInputForm.ShowPassword(Util.Global.GetString(typeof(ReaderExcel), "'{0}' is password protected.", new object[] { this.fileInfo.Name }), Util.Global.GetString(typeof(ReaderExcel), "Please enter password", new object[0]), "");
                            this.xFile = this.application.Workbooks.Open(this.fileInfo.FullName, Syncfusion.XlsIO.ExcelParseOptions.Default, false, this.filePassword, Syncfusion.XlsIO.ExcelOpenType.Automatic);
                        }
                        this.requiresPassword = false;
                    }
                    // Still no workbook (failed open, wrong password, or batch mode with a
                    // password) ends the preview with an informational error.
                    if (this.xFile == null)
                        throw new Exceptions.InformationException(Util.Global.GetString(typeof(ReaderExcel), "Unable to load file.", new object[0]));
                }
            }
            else
            {
                this.xFile = this.application.Workbooks.Open(this.fileInfo.FullName, Syncfusion.XlsIO.ExcelOpenType.Automatic);
                foreach (Syncfusion.XlsIO.IWorksheet xSheet in this.xFile.Worksheets)
                    xSheet.UsedRangeIncludesFormatting = false;
            }
            this.totalSteps = 100;
            this.finishedSteps = 0;
        }

        /// <summary>
        /// Appends one cell value to itemArray and reports whether it was non-null, which
        /// processRange uses to decide whether a row is empty.
        /// </summary>
        private bool ReadCell(Syncfusion.XlsIO.IRange cell)
        {
            object cellValue;
            if (cell.HasDateTime)
            {
                cellValue = cell.DateTime;
            }
            else if (cell.HasNumber)
            {
                cellValue = cell.Number;
            }
            else if (cell.HasBoolean)
            {
                cellValue = cell.Boolean;
            }
            else if (cell.HasFormula)
            {
                if (double.IsNaN(cell.FormulaNumberValue))
                {
                    cellValue = cell.FormulaStringValue;
                }
                else
                {
                    cellValue = cell.FormulaNumberValue;
                }
            }
            else if (cell.HasFormulaBoolValue)
            {
                cellValue = cell.FormulaBoolValue;
            }
            else if (cell.HasFormulaDateTime)
            {
                cellValue = cell.FormulaDateTime;
            }
            else
            {
                cellValue = cell.Text;
            }

            if (cellValue != null)
            {
                this.itemArray.Add(cellValue);
                return true;
            }
            else
            {
                this.itemArray.Add(null);
                return false;
            }
        }

        /// <summary>
        /// Counts every worksheet in the workbook; which sheets are actually read is decided per
        /// sheet by ActivateSheetIndex.
        /// </summary>
        private int GetValidSheetCount()
        {
            return this.xFile.Worksheets.Count;
        }

        /// <summary>
        /// Fills the target table from every sheet that ActivateSheetIndex accepts. minRows -1
        /// means a full read; any other value limits the rows for preview. The workbook is closed
        /// at the end.
        /// </summary>
        private void LoadTable(Quest.FastData.FastTable fastTable, DataTable dataTable, int minRows)
        {
            int sheetCount = this.GetValidSheetCount();
            if (!this.ActivateInitialSourceSheet())
                return;
            // Rows per progress step. A full read with 5000 rows on the active sheet and 2 sheets
            // gives 10000 / 100 = 100, so a step every 100 rows. A preview gives 1. The result is
            // never below 1.
            int modulus = Math.Max((minRows == -1 ? (int)((long)this.xFile.ActiveSheet.UsedRange.LastRow * (int)sheetCount) : 100) / 100, 1);
            bool filterMode = false;
            Quest.Toad.Grid.ToadGridControl xFilterGrid = null;
            DataTable filterDataTable = null;
            Quest.FastData.FastTable filterFastTable = null;
            for (int sheetIndex = 0; sheetIndex < sheetCount; ++sheetIndex)
            {
                if (this.ActivateSheetIndex(sheetIndex))
                {
                    string sheetName = this.xFile.Worksheets[sheetIndex].Name;
                    int rowCount = this.xFile.Worksheets[sheetIndex].UsedRange.LastRow;
                    int colCount = this.realColCount;
                    ExcelSelectionOptions xSource = this.GetSourceOffset(sheetName);
                    // In preview, LoadPreview has already transposed the sheet, so only a full
                    // read transposes here; sourceName is swapped so that Transpose acts on this
                    // sheet, and it is restored even if an error occurs.
                    if (xSource.Transpose)
                    {
                        if (!this.isPreview)
                        {
                            string activeName = this.sourceName;
                            this.sourceName = sheetName;
                            try
                            {
                                this.Transpose();
                            }
                            finally
                            {
                                this.sourceName = activeName;
                            }
                        }
                        // After transposing, the data starts at A1, so the offsets and end limits
                        // are zeroed and the column count is taken from the new used range.
                        xSource.StartCol = 0;
                        xSource.EndCol = 0;
                        xSource.StartRow = 0;
                        xSource.EndRow = 0;
                        this.rowOffset = 0;
                        this.columnOffset = 0;
                        colCount = this.xFile.Worksheets[sheetName].UsedRange.LastColumn;
                    }
                    filterMode = false;
                    filterDataTable = null;
                    filterFastTable = null;
                    // With a row filter, rows are first collected in an empty clone of the target.
                    // They are copied into the target after the grid filter runs, so only matching
                    // rows are imported.
                    if (!this.isPreview && !string.IsNullOrEmpty(xSource.RowFilter))
                    {
                        xFilterGrid = new Quest.Toad.Grid.ToadGridControl();
                        xFilterGrid.GridView.ActiveFilterString = xSource.RowFilter;
                        filterMode = true;
                        if (dataTable != null)
                            filterDataTable = dataTable.Clone();
                        if (fastTable != null)
                            filterFastTable = fastTable.Clone();
                    }
                    if (xSource.EndRow > 0)
                    {
                        rowCount = xSource.EndRow;
                    }
                    // A sheet with no columns stops the loop, so no later sheet is read either.
                    if (colCount == 0)
                        break;
                    // realColCount already includes columnOffset, so colCount is the last sheet
                    // column, not a width.
                    Syncfusion.XlsIO.IRange range = xFile.Worksheets[sheetName][firstDataRow + this.rowOffset, 1 + this.columnOffset, rowCount + this.rowOffset + 1, colCount];
                    // When unpivoting, the range is read once per mapped column. Each source row
                    // then gives one output row per mapped column, carrying that column's header
                    // text and its cell value.
                    if(Normalize)
                    {
                        foreach (int excelIndex in NormalizedColumns.Keys)
                            processRange(range, rowCount, colCount, minRows,
                                filterMode, dataTable, fastTable, filterDataTable, filterFastTable, modulus, sheetCount, sheetIndex,
                                NormalizedColumns[excelIndex], excelIndex);
                    }
                    else
                    {
                        processRange(range, rowCount, colCount, minRows,
                            filterMode, dataTable, fastTable, filterDataTable, filterFastTable, modulus, sheetCount, sheetIndex,
                            string.Empty, 0);
                    }
                    // Only rows that the grid view still shows under the filter are copied from
                    // the clone into the real target.
                    if (filterMode)
                    {
                        if (filterDataTable != null)
                        {
                            xFilterGrid.DataSource = filterDataTable;
                            xFilterGrid.GridView.ActiveFilterString = xSource.RowFilter;
                            xFilterGrid.GridView.RefreshData();
                            for (int i = 0; i < xFilterGrid.GridView.RowCount; i++)
                            {
                                if (xFilterGrid.GridView.IsValidRowHandle(i))
                                {
                                    this.AddRow(dataTable, new ArrayList(xFilterGrid.GridView.GetDataRow(i).ItemArray));
                                }
                            }
                        }
                        if (filterFastTable != null)
                        {
                            xFilterGrid.DataSource = filterFastTable;
                            xFilterGrid.GridView.ActiveFilterString = xSource.RowFilter;
                            xFilterGrid.GridView.RefreshData();
                            for (int i = 0; i < xFilterGrid.GridView.RowCount; i++)
                            {
                                if (xFilterGrid.GridView.IsValidRowHandle(i))
                                {
                                    this.AddRow(fastTable, new ArrayList(((Quest.FastData.FastRow)xFilterGrid.GridView.GetRow(i)).ItemArray));
                                }
                            }
                        }
                    }
                    // Brings progress up to this sheet's share when fewer steps were taken; with
                    // 100 steps and 2 sheets, a count of 30 gets 20 more calls.
                    if (this.finishedSteps < (this.totalSteps / sheetCount))
                    {
                        for (int i = (totalSteps / sheetCount) - this.finishedSteps, j = 0; j < i; j++)
                            this.StepPercentageDescription();
                    }
                }
            }
            // Closing and clearing xFile means the next preview open or full read loads the file
            // again.
            this.xFile.Close();
            this.xFile = null;
        }

        /// <summary>
        /// Reads the rows of one sheet range into the target. The final two arguments give the
        /// unpivot header text and the sheet column whose value goes with it; they are not used
        /// when Normalize is false.
        /// </summary>
        private void processRange(Syncfusion.XlsIO.IRange dataRange, int rowCount, int colCount, int minRows,
            bool filterMode, DataTable dataTable, Quest.FastData.FastTable fastTable, DataTable filterDataTable, Quest.FastData.FastTable filterFastTable, 
            int modulus, int sheetCount, int sheetIndex, string transposeHeader, int transposeValue_excelIndex)
        {
            short blankRows = 0;
            bool isEmptyRow = true;
            // Rows run from the first data row past rowOffset to rowCount + rowOffset. In a
            // preview the limit is minRows + rowOffset: with no header, offset 0 and minRows 50,
            // rows 1 to 50 are read.
            for (int i = firstDataRow + this.rowOffset; i < rowCount + this.rowOffset + 1 && (minRows == -1 || i < minRows + this.rowOffset + 1); ++i)
            {
                this.itemArray.Clear();
                isEmptyRow = true;
                for (int j = 1 + this.columnOffset; j < colCount + 1; j++)
                {
                    // ExcludedColumns uses zero-based indexes relative to the start column;
                    // preview shows every column.
                    if (this.isPreview || !this.ExcludedColumns.ContainsKey(j - this.columnOffset - 1))
                    {
                        // Columns mapped for unpivoting are left out of the normal row and
                        // appended as a header and value pair instead.
                        if (NormalizedColumns == null || (!NormalizedColumns.ContainsKey(j)))
                        {
                            Syncfusion.XlsIO.IRange cell = dataRange[i, j];
                            if (this.ReadCell(cell))
                            {
                                isEmptyRow = false;
                            }
                        }
                    }
                }
                if(Normalize)
                {
                    itemArray.Add(transposeHeader);
                    this.ReadCell(dataRange[i, transposeValue_excelIndex]);
                }
                // Static columns come after the sheet values, so they line up with the columns
                // that follow the sheet columns in the target.
                if (!this.isPreview)
                {
                    foreach (KeyValuePair<string, string> item in this.StaticColumns)
                    {
                        if (item.Value.Equals("<Import Timestamp>"))
                        {
                            itemArray.Add(DateTime.Now);
                        }
                        else if (item.Value.Equals("<Import Filename>"))
                        {
                            itemArray.Add(this.fileInfo.FullName);
                        }
                        else if (item.Value.StartsWith("ExcelCell",StringComparison.InvariantCultureIgnoreCase))
                        {
                            string[] cellData = item.Value.Split('!');
                            if (cellData.Length == 3)
                            {
                                // When no sheet column was read, rowCount is set to 1, which ends
                                // the loop after this row, so a single row of static values is
                                // produced.
                                if (this.itemArray.Count == 0)
                                    rowCount = 1;
                                int row;
                                int col;
                                Syncfusion.XlsIO.Implementation.RangeImpl.CellNameToRowColumn(cellData[2], out row, out col);
                                Syncfusion.XlsIO.IRange cell = this.xFile.Worksheets[cellData[1]][row, col];
                                this.itemArray.Add(cell.Value);
                            }
                            else
                            {
                                this.itemArray.Add("");
                            }
                        }
                        else
                        {
                            this.itemArray.Add(item.Value);
                        }
                        // Any static column marks the row as non-empty.
                        isEmptyRow = false;
                    }
                }
                if (isEmptyRow)
                {
                    if ((blankRows = (short)(blankRows + 1)) == 2 && minRows == -1)
                    {
                        blankRows = 0;
                        this.itemArray.Clear();
                        break;
                    }
                }
                blankRows = 0;
                // In preview (minRows is not -1), empty rows are kept as well, so the preview
                // matches the sheet row by row.
                if ((!isEmptyRow || minRows != -1) && i >= firstDataRow)
                {
                    if (filterMode)
                    {
                        if (filterDataTable != null)
                            filterDataTable.Rows.Add(this.itemArray.ToArray());
                        if (filterFastTable != null)
                            filterFastTable.Rows.Add(this.itemArray.ToArray());
                    }
                    else if (fastTable != null)
                        this.AddRow(fastTable, this.itemArray);
                    else if (dataTable != null)
                        this.AddRow(dataTable, this.itemArray);
                }
                // A progress step is taken every modulus rows. When input spans several sources,
                // steps stop at this sheet's cumulative share of the total.
                if (i % modulus == 0)
                {
                    if (!this.spanInputSource || this.finishedSteps < ((this.totalSteps / sheetCount) * (sheetIndex + 1)))
                        this.StepPercentageDescription();
                }
            }
        }

        /// <summary>
        /// Activates the sheet at this index if it should be read. In preview only the selected
        /// sheet counts; outside preview the sheet must be enabled. Offsets are reset first, so a
        /// sheet with no stored options starts at A1.
        /// </summary>
        private bool ActivateSheetIndex(int sheetIndex)
        {
            this.rowOffset = 0;
            this.columnOffset = 0;
            string currSheetName = sourceName;
            // sourceName can hold several tab-separated names; only the first one is used here.
            if (currSheetName != null && currSheetName.Contains("\t"))
            {
                currSheetName = currSheetName.Split('\t')[0];
            }

            if (this.isPreview)
            {
                this.ActivateSource(currSheetName);
                return this.xFile.Worksheets[sheetIndex].Name == currSheetName;
            }
            else if (_enabledSource.ContainsKey(xFile.Worksheets[sheetIndex].Name))
            {
                this.ActivateSource(this.xFile.Worksheets[sheetIndex].Name);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Activates the preview source, or else the first enabled sheet in workbook order. It
        /// throws when no enabled sheet exists and never returns false.
        /// </summary>
        private bool ActivateInitialSourceSheet()
        {
            this.rowOffset = 0;
            this.columnOffset = 0;
            if (isPreview)
            {
                this.ActivateSource(this.sourceName);
                return true;
            }
            else
            {
                // GetSourceNames reuses the open workbook, because a preview open keeps xFile when
                // it is already set.
                foreach (string sheetName in GetSourceNames())
                {
                    if (_enabledSource.ContainsKey(sheetName))
                    {
                        this.ActivateSource(sheetName);
                        return true;
                    }
                }
                throw new Exception(Util.Global.GetString(typeof(ReaderExcel), "This file does not contain the worksheet named {0}. Can not import rows from file {1}",new object[]{ this.sourceName, this.fileInfo.Name }));
            }
        }
        
        /// <summary>
        /// Sets the offsets and realColCount from the stored options and makes the sheet active. A
        /// positive EndCol sets realColCount directly: StartCol 2 and EndCol 3 give 5, so columns 3
        /// to 5 are read.
        /// </summary>
        private void ActivateSource(string source)
        {
            bool thisColCountCurrent = true;
            if (source != null && this.sources.ContainsKey(source))
            {
                this.rowOffset = this.sources[source].StartRow;
                this.columnOffset = this.sources[source].StartCol;
                if (this.sources[source].EndCol > 0)
                {
                    this.realColCount = this.sources[source].EndCol + this.columnOffset;
                    thisColCountCurrent = false;
                }
            }

            if(source != null)
            {
                // The options lookup above uses the full string, and only the sheet lookup is cut
                // down to the first tab-separated name.
                if (source.Contains("\t"))
                {
                    source = source.Split('\t')[0];
                }

                if (xFile.Worksheets[source] != null)
                {
                    xFile.ActiveSheetIndex = xFile.Worksheets[source].Index;
                }
                else
                {
                    throw new ArgumentException(Util.Global.GetString(typeof(ReaderExcel), "The sheet named '{0}' does not exist in the current document", new object[] { source }));
                }
            }
            else
            {
                // A null source activates the first sheet and leaves the offsets and realColCount
                // unchanged.
                xFile.ActiveSheetIndex = 0;
            }

            if (thisColCountCurrent && !string.IsNullOrEmpty(source))
            {
                try
                {
                    // Without an end column, the width comes from the sheet's used range, shifted
                    // by the column offset.
                    this.realColCount = this.xFile.Worksheets[source].UsedRange.LastColumn + this.columnOffset;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    // A sheet with no used range is reported as having nothing to preview.
                    throw new Exception(Util.Global.GetString(typeof(ReaderExcel), "The worksheet named '{0}' does not have any data for preview.", new object[] { source }), ex);
                }
            }
        }

        /// <summary>
        /// Builds preview columns from the header row, or numbered Field names when there is no
        /// header, with types guessed from the first minRows rows, then fills rows through
        /// LoadTable. isPreview is true only during this call.
        /// </summary>
        private void LoadPreview(Quest.FastData.FastTable fastTable, DataTable dataTable, int minRows)
        {
            this.isPreview = true;
            // With a header row, data starts on sheet row 2 past the offset; otherwise on row 1.
            this.firstDataRow = this.columnNamesAreFirstRow ? 2 : 1;
            try
            {
                if (this.xFile.Worksheets.Count == 0)
                    return;
                if (!this.ActivateInitialSourceSheet())
                    return;
                string fieldNameFormatter = Util.Global.GetString(typeof(ReaderExcel), "Field{0}", new object[0]);
                string nullColumnNameFormatter = Util.Global.GetString(typeof(ReaderExcel), "<NullColumn {0}>", new object[0]);
                ExcelSelectionOptions sourceOptions = this.GetSourceOffset(this.sourceName);
                // The transposed preview is held in the in-memory workbook, which LoadTable
                // closes, so the file itself is never changed.
                if (sourceOptions.Transpose)
                {
                    this.Transpose();
                    sourceOptions.StartCol = 0;
                    sourceOptions.EndCol = 0;
                    sourceOptions.StartRow = 0;
                    sourceOptions.EndRow = 0;
                    this.rowOffset = 0;
                    this.columnOffset = 0;
                    this.realColCount = this.xFile.Worksheets[this.sourceName].UsedRange.LastColumn + this.columnOffset;
                }
                for (int i = this.columnOffset + 1; i < this.realColCount + 1; i++)
                {
                    // Header text comes from the first row of the selection, one row past
                    // rowOffset.
                    object headerValue = this.xFile.Worksheets[this.sourceName].GetText(this.rowOffset + 1, i);
                    if (this.NormalizedColumns == null || (!NormalizedColumns.ContainsKey(i)))
                    {
                        string normalizedName;
                        if (this.columnNamesAreFirstRow)
                        {
                            normalizedName = (headerValue != null) ? headerValue.ToString() : string.Format(nullColumnNameFormatter, i);
                        }
                        else
                        {
                            normalizedName = string.Format(fieldNameFormatter, i - this.columnOffset);
                        }
                        // Repeated names get a numeric suffix: two columns named Name become Name
                        // and Name_1.
                        int duplicateCounter = 1;
                        string uniqueName = normalizedName;
                        if (fastTable != null)
                        {
                            while (fastTable.Columns.Contains(uniqueName))
                                uniqueName = normalizedName + "_" + (duplicateCounter++);
                            Quest.FastData.FastColumn column = fastTable.Columns.Add(uniqueName);
                            column.DataType = ScanData(i, minRows);
                        }
                        else if (dataTable != null)
                        {
                            while (dataTable.Columns.Contains(uniqueName))
                                uniqueName = normalizedName + "_" + (duplicateCounter++);
                            DataColumn column = dataTable.Columns.Add(uniqueName);
                            column.DataType = ScanData(i, minRows);
                        }
                    }
                }
                // The header and value pair columns come last, after the ordinary columns,
                // matching the order in which processRange appends values.
                if(Normalize)
                {
                    if(dataTable != null)
                    {
                        dataTable.Columns.Add(NormalizePairHeaderColumn);
                        dataTable.Columns.Add(NormalizePairValueColumn);
                    }
                    else
                    {
                        fastTable.Columns.Add(NormalizePairHeaderColumn);
                        fastTable.Columns.Add(NormalizePairValueColumn);
                    }
                }
                this.LoadTable(fastTable, dataTable, minRows);
            }
            finally
            {
                this.isPreview = false;
            }
        }

        /// <summary>
        /// Flags record every kind of value seen in a column, so mixed columns can be detected.
        /// </summary>
        [Flags]
        private enum ExcelTypes
        {
            None = 0,
            DateTimeType = 1,
            NumberType = 2,
            BooleanType = 4,
            StringType = 8,
        }

        /// <summary>
        /// Guesses a column type from the cells below the header. Any text makes the column string;
        /// one kind alone (dates, booleans or numbers) gives that type; mixes such as dates with
        /// numbers, or a column with no values, fall back to string.
        /// </summary>
        private Type ScanData(int column, int rowCount)
        {
            ExcelTypes dataType = ExcelTypes.None;
            int rowIndex = this.rowOffset;
            if (this.columnNamesAreFirstRow)
                rowIndex += 2;
            else
                rowIndex += 1;

            // rowCount is the preview row limit, not a row count of the sheet; the slice ends
            // that many rows past the row offset.
            Syncfusion.XlsIO.IRange slice = xFile.Worksheets[sourceName][rowIndex, column, rowCount + this.rowOffset, column];
            for (int row = rowIndex; row <= rowCount + this.rowOffset; ++row)
            {
                Syncfusion.XlsIO.IRange cell = slice[row, column];
                if (!cell.IsBlank)
                {
                    if (cell.HasDateTime)
                    {
                        dataType |= ExcelTypes.DateTimeType;
                    }
                    else if (cell.HasNumber)
                    {
                        dataType |= ExcelTypes.NumberType;
                    }
                    else if (cell.HasBoolean)
                    {
                        dataType |= ExcelTypes.BooleanType;
                    }
                    else if (cell.HasFormula)
                    {
                        if (double.IsNaN(cell.FormulaNumberValue))
                        {
                            dataType |= ExcelTypes.StringType;
                        }
                        else
                        {
                            dataType |= ExcelTypes.NumberType;
                        }
                    }
                    else if (cell.HasFormulaBoolValue)
                    {
                        dataType |= ExcelTypes.BooleanType;
                    }
                    else if (cell.HasFormulaDateTime)
                    {
                        dataType |= ExcelTypes.DateTimeType;
                    }
                    else
                    {
                        dataType |= ExcelTypes.StringType;
                    }
                }
            }
            if ((dataType & ExcelTypes.StringType) == ExcelTypes.StringType)
                return typeof(string);
            if (((dataType & ExcelTypes.DateTimeType) == ExcelTypes.DateTimeType)
              && ((dataType & ExcelTypes.BooleanType) != ExcelTypes.BooleanType)
              && ((dataType & ExcelTypes.NumberType) != ExcelTypes.NumberType))
                return typeof(DateTime);
            if (((dataType & ExcelTypes.DateTimeType) != ExcelTypes.DateTimeType)
              && ((dataType & ExcelTypes.BooleanType) == ExcelTypes.BooleanType)
              && ((dataType & ExcelTypes.NumberType) != ExcelTypes.NumberType))
                return typeof(bool);
            if (((dataType & ExcelTypes.DateTimeType) != ExcelTypes.DateTimeType)
              && ((dataType & ExcelTypes.BooleanType) != ExcelTypes.BooleanType)
              && ((dataType & ExcelTypes.NumberType) == ExcelTypes.NumberType))
                return typeof(double);
            return typeof(string);
        }

        public int SourceCount
        {
            get
            {
                return this.sources.Count;
            }
        }

        public string SourceName
        {
            get
            {
                return this.sourceName;
            }
            set
            {
                sourceName = value;
                // Choosing a sheet with no stored options creates zeroed defaults that use the
                // current header setting, then loads that sheet's offsets.
                if (!sources.ContainsKey(sourceName))
                    sources[sourceName] = new ExcelSelectionOptions(0, 0, 0, 0, columnNamesAreFirstRow, false,string.Empty);
                this.rowOffset = this.sources[sourceName].StartRow;
                this.columnOffset = this.sources[sourceName].StartCol;
            }
        }

        /// <summary>
        /// Opens the workbook through the preview path if needed and lists every sheet name in
        /// workbook order; the list is empty when the file does not exist.
        /// </summary>
        public List<string> GetSourceNames()
        {
            this.sourceNames = new List<string>();
            if (fileInfo.Exists)
            {
                this.OpenExcelFile(true);
                for (int i = 0; i < xFile.Worksheets.Count; ++i)
                {
                    Syncfusion.XlsIO.IWorksheet sce = xFile.Worksheets[i];
                    this.sourceNames.Add(xFile.Worksheets[i].Name);
                }
            }
            return sourceNames;
        }

        public void GetSourcePreview(string sourceName, int minRows, object tableObject)
        {
            // Sets the field directly, so no options entry is created here; GetSourceOffset adds
            // one later if needed.
            this.sourceName = sourceName;
            this.LoadPreviewTable(minRows, tableObject);
        }

        /// <summary>
        /// Reads all rows into a FastTable or DataTable using the current sources and enabled
        /// sheets; any other object is ignored.
        /// </summary>
        public void GetSource(string sourceName, object tableObject)
        {
            Quest.FastData.FastTable fastTable = tableObject as Quest.FastData.FastTable;
            if (fastTable != null)
            {
                this.OpenExcelFile(true);
                this.LoadTable(fastTable, (DataTable)null, -1);
            }
            else
            {
                DataTable dataTable = tableObject as DataTable;
                if (dataTable != null)
                {
                    this.OpenExcelFile(true);
                    this.LoadTable((Quest.FastData.FastTable)null, dataTable, -1);
                }
            }
        }

        /// <summary>
        /// Enabling adds the sheet or, when it is already present, updates its hasData flag.
        /// Disabling removes it. Disabling a sheet that is not present does nothing.
        /// </summary>
        public void EnableSource(string sourceName, bool enable,bool hasData)
        {
            if (enable && (!_enabledSource.ContainsKey(sourceName)))
            {
                _enabledSource.Add(sourceName,hasData);
            }
            else if (!enable && _enabledSource.ContainsKey(sourceName))
            {
                _enabledSource.Remove(sourceName);
            }
            else if (_enabledSource.ContainsKey(sourceName))
            {
                _enabledSource[sourceName] = hasData;
            }
        }

        /// <summary>
        /// A null name gets fresh options that are not stored; any other name gets its stored
        /// entry, which is created if missing.
        /// </summary>
        public ExcelSelectionOptions GetSourceOffset(string sourceName)
        {
            if (sourceName == null)
                return new ExcelSelectionOptions();
            if (!this.sources.ContainsKey(sourceName))
                this.sources.Add(sourceName, new ExcelSelectionOptions());
            return this.sources[sourceName];
        }

        public void SetSourceOffset(string sourceName, int rowOffset, int columnOffset,int rowEnd, int colEnd, bool firstRowContainsHeaders,bool transpose,string rowFilter)
        {
            if (!this.sources.ContainsKey(sourceName))
                this.sources.Add(sourceName, new ExcelSelectionOptions(rowOffset, columnOffset, rowEnd, colEnd, firstRowContainsHeaders,transpose,rowFilter));
            else
                this.sources[sourceName] = new ExcelSelectionOptions(rowOffset, columnOffset, rowEnd, colEnd, firstRowContainsHeaders,transpose,rowFilter);
        }

        /// <summary>
        /// Joins the enabled names with tabs, the separator that ActivateSource and
        /// ActivateSheetIndex split on.
        /// </summary>
        public string GetEnabledSources()
        {
            return string.Join("\t",_enabledSource.Keys.ToArray());
        }

        public bool AllSheetsHaveData
        {
            get
            {
                // True only when every enabled sheet was flagged as having data; with no enabled
                // sheets it is also true.
                return _enabledSource.Values.Aggregate(true,(current,b) => current && b);
            }
        }
    }
}
