/*
 * Writes an exported table into an Excel workbook using Syncfusion XlsIO, either appending to an
 * existing file at FinalFileName or building a new one. WriteHeader must run first: it opens or
 * creates the workbook, picks the active sheet and the starting cell, then writes the header row.
 * Each WriteRow call writes one row as typed cells with number or date formats, and starts a new
 * sheet when the format's row limit is reached. WriteFooter adds an optional SQL sheet, saves,
 * closes and runs any after-export macros. The row and column cursors (yRow, xCol), their offsets,
 * xlsFile and options form state shared by every step, and options also carries the stored
 * limit-dialog answer and the cancel flag. WriteMasterDetail follows the same cycle from a
 * template workbook and nests grouped child rows under each master row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Syncfusion.XlsIO;

namespace Quest.Toad.ImportExport.Writers
{
    /// <summary>
    /// Cells are written through one IMigrantRange cursor per sheet, repositioned with
    /// ResetRowColumn before each write; every absolute position is cursor plus offset, both
    /// 1-based after adding.
    /// </summary>
    public sealed class WriterExcel : WriterBase
    {
        /// <summary>
        /// Column and row ceilings used by CheckReduceXColumnCount and WriteRow; the checks compare
        /// the next position against the limit plus one, so the cursor stops only once it has moved
        /// past the last allowed cell.
        /// </summary>
        internal const int ColMax2003 = 255;
        internal const int ColMax2007 = 16384;
        internal const int RowMax2003 = 65536;
        internal const int RowMax2007 = 1048576;
        /// <summary>
        /// Row ceiling used instead of the real one when qaTest is set, so a sheet rollover can be
        /// triggered after 500 rows rather than hundreds of thousands.
        /// </summary>
        internal const int RowMaxQA = 500;
        /// <summary>
        /// Major version numbers compared with excelVersion.Major; anything at or below 11 uses the
        /// 2003 limits and anything at or above 12 uses the 2007 limits.
        /// </summary>
        private const int excel2003MajorVersion = 11;
        private const int excel2007MajorVersion = 12;

        /// <summary>
        /// Maximum characters per cell read by CheckTruncateCellText; longer text is cut to this
        /// length.
        /// </summary>
        internal int cellTextMax = 32767;
        internal const int CellTextMax2003 = 32767;
        internal const int CellTextMax2007 = 32767;

        /// <summary>
        /// Starts at version 11.0 and is replaced in the constructor by the registry value;
        /// WriteRow sets it back to 11 whenever the open workbook is in 97-2003 format, so that
        /// file's smaller limits apply.
        /// </summary>
        Version excelVersion = new Version(excel2003MajorVersion, 0);

        /// <summary>
        /// Engine, application and workbook are created in InitializeFileLocation or
        /// WriteHeaderForMasterDetail; xlsFile is set to null once CloseExcelFile has saved it,
        /// which makes a later close call do nothing.
        /// </summary>
        private ExcelEngine excelEngine;
        private IApplication application;
        private IWorkbook xlsFile;

        /// <summary>
        /// yRow is the next row to write and xCol the next column; xCol goes back to 1 at the start
        /// of each header and each data row, while yRow grows by one per header or row written.
        /// </summary>
        private int yRow;
        private int xCol;

        /// <summary>
        /// Zero-based shifts added to the cursors to get the absolute cell. For example, with
        /// xColOffset 2 and yRowOffset 4, the cell at xCol 1 and yRow 1 lands in C5.
        /// </summary>
        private int yRowOffset;
        private int xColOffset;

        /// <summary>
        /// Set only when the command-line argument qatestexcel equals "1"; it switches WriteRow to
        /// the 500-row limit.
        /// </summary>
        private bool qaTest;

        // This is used to replace instead of using string.Split('.') since 
        // some locales don't have periods as the separator.  CultureInfo returns the 
        // separator as a string.  Getting the character is much simpler to use.
        private char[] decimalSeparator = CultureInfo.CurrentCulture.
            NumberFormat.NumberDecimalSeparator.ToCharArray();

        /// <summary>
        /// The base constructor receives the table and options; this one only detects the installed
        /// Excel version and the QA switch, and opens no workbook until WriteHeader runs.
        /// </summary>
        public WriterExcel(ITrl tableTrl, object tableObject, ExportOptions options)
            : base(tableTrl, tableObject, options)
        {
            excelVersion = ExcelExportUserControl.ExcelVersionFromRegistry();

            if (Global.CommandLineArguments["qatestexcel"] == "1")
                qaTest = true;
        }

        /// <summary>
        /// Delegate type used so InvokeDialogForm can be marshalled onto the UI thread through
        /// Global.Invoke.
        /// </summary>
        delegate ExcelLimitDialogResult DialogInvoker(string caption);
        /// <summary>
        /// In batch mode no form is shown and the answer is AddAsNeededAll, so exports keep going
        /// onto new sheets. Off the UI thread the method calls itself again through Global.Invoke
        /// and unboxes the result. On the UI thread it shows the limit form modally.
        /// </summary>
        private ExcelLimitDialogResult InvokeDialogForm(string caption)
        {
            if (Global.BatchMode)
            {
                return ExcelLimitDialogResult.AddAsNeededAll;
            }

            if (Global.InvokeRequired)
            {
                // Have to do this in another thread hosted by the currently running application's UI thread
                return (ExcelLimitDialogResult) Global.Invoke(new DialogInvoker(InvokeDialogForm),
                    new object[] { caption });
            }
            else
            {
                // The using block disposes the form once its ExcelLimitDialogResult has been read.
                using (ExcelLimitDialogForm form = new ExcelLimitDialogForm(options.ExcelCaption))
                {
                    form.ShowDialog();
                    return form.ExcelLimitDialogResult;
                }
            }
        }

        /// <summary>
        /// Turns the limit answer into Yes (add a worksheet) or No (stop). The form is shown at
        /// most once per options object because its answer is stored back into options and reused
        /// the next time a limit is hit.
        /// </summary>
        private DialogResult ShowCustomForm()
        {
            // Check if "the answer has already been gathered for this export instance "
            // the this called in a batch mode
            if (options.AddExcelWorksheetsAsNeeded)
            {
                // If the first option ("add additional worksheets as needed" has been set)
                // we return "Yes".
                return DialogResult.Yes;
            }

            // If the user has not given enough information, then the dialog will be shown
            if (options.ExcelLimitDialogResult == ExcelLimitDialogResult.UserDid_Not_Specify)
            {
                // We store the result in the options file so that we can use it later
                options.ExcelLimitDialogResult = this.InvokeDialogForm(options.ExcelCaption);
            }

            // Now a answer has been gathered
            switch (options.ExcelLimitDialogResult)
            {
                case ExcelLimitDialogResult.AddAsNeededAll:
                case ExcelLimitDialogResult.AddAsNeeded:
                    return DialogResult.Yes;
                // Any answer other than the two add-as-needed values, including
                // UserDid_Not_Specify if the form returned it, becomes No, and WriteRow treats No
                // as a cancel.
                default:
                    return DialogResult.No;
            }
        }


        /// <summary>
        /// tableObject must be a DataTable or a FastTable; both are read through FastColumn so
        /// excluded columns are handled the same way here and in WriteRow. Nothing is written when
        /// options.HeaderRow is false, and yRow then stays where it was.
        /// </summary>
        private void WriteHeaderInternal(object tableObject)
        {
            if (options.HeaderRow)
            {
                this.xCol = 1;

                DataTable table = tableObject as DataTable;
                FastTable fastTable = tableObject as FastTable;

                // The count includes excluded columns; it is also passed to the column-limit
                // check, which uses it to work out how many columns are left over.
                int columnCount = (table != null) ? table.Columns.Count : fastTable.Columns.Count;

                IStyle headerStyle;
                // The style is looked up by name so that later calls, such as a new sheet after a
                // row-limit rollover or a detail header in master-detail export, reuse it instead
                // of adding a duplicate.
                if (!xlsFile.Styles.Contains("headerStyle"))
                {
                    headerStyle = xlsFile.Styles.Add("headerStyle");
                    headerStyle.BeginUpdate();
                    headerStyle.Color = Color.FromName(options.HeaderBackColor);
                    headerStyle.Font.Bold = true;
                    headerStyle.FillPattern = ExcelPattern.Solid;
                    headerStyle.EndUpdate();
                }

                // One migrant range serves the whole header; each ResetRowColumn moves it, and the
                // style and text then apply to that single cell.
                IMigrantRange migrantRange = xlsFile.ActiveSheet.MigrantRange;
                for (int i = 0; i < columnCount; i++)
                {
                    FastColumn column = (table != null) ? new FastColumn(table.Columns[i]) : fastTable.Columns[i];
                    // Excluded columns are skipped before xCol is incremented, so they take no
                    // cell and the remaining headers stay contiguous, matching the data cells
                    // WriteRow produces.
                    if (column.ExtendedProperties.ContainsKey("Exclude"))
                    {
                        continue;
                    }

                    // Check if we have reached the maximum column count.
                    if (this.CheckReduceXColumnCount(columnCount, true))
                    {
                        break;
                    }

                    // The post-increment leaves xCol on the next free column after each header
                    // cell.
                    migrantRange.ResetRowColumn(yRowOffset + yRow, xColOffset + xCol++);
                    migrantRange.CellStyleName = "headerStyle";
                    migrantRange.Text = column.ColumnName;
                }

                // Moves data rows below the header; this runs only when a header was actually
                // written.
                ++yRow;
            }
        }

        /// <summary>
        /// Returns the text unchanged when it is null or within cellTextMax, and otherwise returns
        /// the first cellTextMax characters, so text of 40,000 characters comes back as 32,767. The
        /// warning is logged every time. Outside batch mode an OK/Cancel confirmation is shown too,
        /// and Cancel calls this.Cancel(). The truncated text is still returned, and callers test
        /// options.Cancel right after this call.
        /// </summary>
        string CheckTruncateCellText(string text, int columnCount)
        {
            if (text != null && text.Length > this.cellTextMax)
            {
                // The position in the message is built from the sheet name, yRowOffset + yRow, and
                // xColOffset plus the columnCount argument.
                this.Log(Global.GetString(typeof(WriterExcel), "Worksheet {0}, row {1}, column {2} cell text length exceeds the Excel limit of {3}.  Text will be truncated.", xlsFile.ActiveSheet.Name, yRowOffset + yRow, xColOffset + columnCount, cellTextMax), LogEventType.Warning);

                if (!Global.BatchMode)
                {
                    if (ConfirmationForm.Show(Confirmations.ExportExcelTextLimitReached, ConfirmationButtons.OKCancel,
                            Global.GetString(typeof (WriterExcel), "Excel Cell Text Limit"),
                            Global.GetString(typeof (WriterExcel),
                                "Worksheet {0}, row {1}, column {2} cell text length exceeds the Excel limit of {3}.  Text will be truncated.",
                                xlsFile.ActiveSheet.Name, yRowOffset + yRow, xColOffset + columnCount, cellTextMax))
                        == DialogResult.Cancel)
                    {
                        this.Cancel();
                    }
                }

                return text.Substring(0, cellTextMax);
            }

            return text;
        }

        /// <summary>
        /// Returns true once the column cursor plus offset has moved past the limit for the
        /// detected version. Versions up to 11 use 255 and versions from 12 use 16384, each
        /// compared with the limit plus one. When logWarning is false, as in WriteRow, the cut is
        /// silent, so with no header row the limit is still applied but never reported.
        /// </summary>
        private bool CheckReduceXColumnCount(int columnCount, bool logWarning)
        {
            if (this.excelVersion.Major <= excel2003MajorVersion && (xCol + xColOffset) > ColMax2003 + 1)
            {
                if (logWarning)
                {
                    // The reported remainder is columnCount - limit + xColOffset; for example, 300
                    // columns with no offset on the 2003 limit reports 45 columns left out.
                    this.Log(Global.GetString(typeof(WriterExcel), "Column limit of {0} reached.  Remaining {1} columns will not be exported", ColMax2003, columnCount - ColMax2003 + xColOffset), LogEventType.Warning);

                    if (!Global.BatchMode)
                    {
                        ConfirmationForm.Show(Confirmations.ExportExcelColumnLimitReached,
                            Global.GetString(typeof(WriterExcel), "Excel Column Limit"),
                            Global.GetString(typeof(WriterExcel), "Column limit of {0} reached.  Remaining {1} columns will not be exported", ColMax2003, columnCount - ColMax2003 + xColOffset));
                    }
                }
                return true;
            }
            
            if (this.excelVersion.Major >= excel2007MajorVersion && (xCol + xColOffset) > ColMax2007 + 1)
            {
                if (logWarning)
                {
                    this.Log(Global.GetString(typeof(WriterExcel), "Column limit of {0} reached.  Remaining {1} columns will not be exported", ColMax2007, columnCount - ColMax2007 + xColOffset), LogEventType.Warning);
                    
                    if (!Global.BatchMode)
                    {
                        ConfirmationForm.Show(Confirmations.ExportExcelColumnLimitReached,
                            Global.GetString(typeof(WriterExcel), "Excel Column Limit"),
                            Global.GetString(typeof(WriterExcel), "Column limit of {0} reached.  Remaining {1} columns will not be exported", ColMax2007, columnCount - ColMax2007 + xColOffset));
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prepares the workbook and the write position for WriteHeader. In order, it copies the
        /// base file to the final name, runs the before-export macros, sets the starting row and
        /// column, creates the engine, then opens or creates the workbook and activates the target
        /// sheet. Later steps rely on the earlier ones: whether the file exists decides between
        /// opening and creating, so the copy must come first.
        /// </summary>
        private void InitializeFileLocation()
        {
            // Before the Excel file handling is initialized, we copy the original file to the final file name
            if (!string.IsNullOrEmpty(options.FileFolder) && !string.IsNullOrEmpty(options.FileName) && !string.IsNullOrEmpty(options.FileExtension) && !string.IsNullOrEmpty(options.FileSuffix) && !options.FileOverwrite)
            {
                // When no overwrite is asked for and all name parts are set, the export goes into
                // a copy: FileFolder\FileName.FileExtension is copied over FinalFileName,
                // replacing any earlier copy, before anything is opened.
                string baseFileName = String.Format("{0}.{1}", options.FileName, options.FileExtension);
                string originalFileName = Path.Combine(options.FileFolder, baseFileName);
                if (!originalFileName.Equals(FinalFileName) && File.Exists(originalFileName))
                {
                    File.Copy(originalFileName, FinalFileName, true);
                }
            }


            try
            {
                // Before-export macros run only on a file that already exists. Any failure is
                // swallowed so that the export itself continues.
                if (File.Exists(FinalFileName) && !string.IsNullOrEmpty(options.ExcelBeforeExportMacros))
                {
                    if (File.Exists(FinalFileName))
                    {
                        WriterExcelInstance.ExecuteMacro(options.ExcelBeforeExportMacros, FinalFileName);
                    }
                }
            }
            catch { }

            // The starting row goes straight into the cursor while the starting column becomes an
            // offset. For example, AtRow 0 and AtColumn 3 give yRow 1 and xColOffset 2, so the
            // first cell written is C1.
            yRow = options.AtRow;
            xColOffset = options.AtColumn - 1;

            if (yRow < 1)
                yRow = 1;

            if (xColOffset < 0)
                xColOffset = 0;

            excelEngine = new ExcelEngine();
            application = excelEngine.Excel;

            // With no worksheet name given, the table name is used unless it is "Query"; an empty
            // name later means a new, default-named sheet in an existing file.
            if (string.IsNullOrEmpty(options.Worksheet) && !string.IsNullOrEmpty(options.TableName) && options.TableName != "Query")
            {
                options.Worksheet = options.TableName;
            }

            // Tweak the worksheet name until we know if the file exists or not.
            string wsName = options.Worksheet;

            // An existing file is opened so the export is added to it; otherwise a one-sheet
            // workbook is created in memory and only saved in CloseExcelFile.
            if (File.Exists(FinalFileName))
            {
                xlsFile = application.Workbooks.Open(FinalFileName, ExcelOpenType.LoadPtgArraysAsValues);
            }
            else
            {
                xlsFile = application.Workbooks.Create(new[] { "Sheet1" });
                xlsFile.ActiveSheetIndex = 0;   // This is need for an error on the next few lines
                // Only the new workbook's version is set from the extension here; CloseExcelFile
                // sets it again from the final extension before saving.
                if (Path.GetExtension(FinalFileName).EndsWith("xlsx", StringComparison.InvariantCultureIgnoreCase))
                {
                    xlsFile.Version = ExcelVersion.Excel2007;
                }


                // Once the workbook has been created, we rename the worksheet
                if (!(string.IsNullOrEmpty(options.Worksheet)))
                {
                    if (options.AppendTimeStampToNamedWorksheet)
                    {
                        // The stamp uses underscores in the time because Excel sheet names cannot
                        // contain colons.
                        options.Worksheet = wsName + "_" + DateTime.Now.ToString("yyyy-MM-dd hh_mm_ss");
                    }
                    xlsFile.ActiveSheet.Name = options.Worksheet;
                }
            }


            // A newly created workbook has not been saved yet, so this branch runs only for files
            // that were already on disk.
            if (File.Exists(FinalFileName) == true)
            {
                // Open named sheet either if we cannot create new sheet we will open the first found one
                if (string.IsNullOrEmpty(options.Worksheet))
                {
                    // Without a sheet name, an existing file always gets a new sheet appended and
                    // activated, so earlier sheets are not written over.
                    xlsFile.Worksheets.Create();
                    xlsFile.ActiveSheetIndex = xlsFile.Worksheets.Count - 1;
                }
                else
                {
                    try
                    {
                        if (options.AppendTimeStampToNamedWorksheet)
                        {
                            options.Worksheet = wsName + "_" + DateTime.Now.ToString("yyyy-MM-dd hh_mm_ss");
                        }
                        // An existing sheet with the name is activated and written into. With the
                        // timestamp option the name is new, so the lookup normally fails and the
                        // catch block below creates the sheet.
                        xlsFile.ActiveSheetIndex = xlsFile.Worksheets[options.Worksheet].Index;
                    }
                    catch
                    {
                        try
                        {
                            // Any failure in the lookup lands here: a new sheet is appended,
                            // activated and given the requested name. If the rename itself throws,
                            // the new sheet stays active under its default name.
                            xlsFile.Worksheets.Create();
                            xlsFile.ActiveSheetIndex = xlsFile.Worksheets.Count - 1;
                            xlsFile.ActiveSheet.Name = options.Worksheet;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Clearing applies only to the sheet just selected in an existing file, and runs
                // before any cell is written.
                if (options.ClearWorkSheet)
                {
                    xlsFile.ActiveSheet.Clear();
                }
            }
        }

        /// <summary>
        /// Handles an ExcelAtLocation of the form "sheet!range", for example "Data!B3". The part
        /// before '!' chooses the sheet, and the part after it is passed to DecodeRangeName to set
        /// the offsets. Without a '!' nothing changes.
        /// </summary>
        private void DecodeSheetAndRange()
        {
            if (!string.IsNullOrEmpty(options.ExcelAtLocation))
            {
                int separatorIdx = options.ExcelAtLocation.IndexOf('!');
                string sheetName = null;
                if (separatorIdx != -1)
                {
                    sheetName = options.ExcelAtLocation.Substring(0, separatorIdx);
                    options.ExcelAtLocation.Substring(separatorIdx + 1);

                    // If the name does not resolve to a sheet index, the name is parsed as a
                    // number instead. TryParse leaves idx at 0 for text that is not a number.
                    int idx = xlsFile.Worksheets[sheetName].Index;
                    if (idx < 0)
                    {
                        // We did not find a sheet with that name, so let's see if it is a sheet index
                        int.TryParse(sheetName, out idx);
                    }

                    // Now chose the selecte sheet
                    try
                    {
                        // Setting ActiveSheetIndex to an index that does not exist throws, and the
                        // catch then falls back to a new sheet.
                        xlsFile.ActiveSheetIndex = idx;
                        this.Log(Global.GetString(typeof(WriterExcel), "Activated sheet \"{0}\"", sheetName), LogEventType.Message);
                    }
                    catch
                    {
                        // The sheet was not found, now create one
                        xlsFile.Worksheets.Create();
                        xlsFile.ActiveSheetIndex = xlsFile.Worksheets.Count - 1;
                        // The new sheet gets sheetName only when idx is 0; when the text was a
                        // number, the sheet keeps its default name.
                        if (idx == 0)
                        {
                            xlsFile.ActiveSheet.Name = sheetName;
                        }
                        this.Log(Global.GetString(typeof(WriterExcel), "Unable to activate sheet \"{0}\", exporting to new worksheet location.", sheetName), LogEventType.Warning);
                    }

                    // Now we can check on the range
                    if (separatorIdx < options.ExcelAtLocation.Length)
                    {
                        this.DecodeRangeName(options.ExcelAtLocation.Substring(separatorIdx + 1));
                    }
                }
            }
        }

        /// <summary>
        /// Sets yRowOffset and xColOffset from a workbook name or a cell reference. A defined name
        /// is tried first, and its first cell minus one gives the offsets. Otherwise the text is
        /// parsed as letters and digits ("C5") or as two numbers ("3,5" or "3 5", column first).
        /// Offsets change only when decoding succeeds, and failure leaves the previous offsets with
        /// a warning.
        /// </summary>
        private void DecodeRangeName(string rangeName)
        {
            if (!string.IsNullOrEmpty(rangeName))
            {
                // We have a range
                if (this.xlsFile.Names.Contains(rangeName))
                {
                    // We have the range with that name
                    IName theNamedRange = this.xlsFile.Names[rangeName];
                    // For a name that refers to D7, Row is 7 and Column is 4, so the offsets
                    // become 6 and 3 and the export starts at D7.
                    this.yRowOffset = theNamedRange.RefersToRange.Row - 1;
                    this.xColOffset = theNamedRange.RefersToRange.Column - 1;
                }
                else
                {
                    // Now decode the range value to row and column offset
                    Match m = Regex.Match(rangeName, @"^(?:([^\d]+)(\d+))|(?:(\d+)[, ]?(\d+))");
                    bool ok = false;

                    if (m.Success)
                    {
                        if (m.Groups[1].Success && m.Groups[2].Success)
                        {
                            // Encode in letters
                            int iColum = 0;  // Start a 0

                            string colLetters = m.Groups[1].Value.ToUpperInvariant();
                            for (int colIdx = 0; colIdx < colLetters.Length; colIdx++)
                            {
                                char ch = colLetters[colIdx];
                                // Letters are read as base 26 with A = 1, each character weighted
                                // by its offset from 'A'. For example, "AB" gives 1 × 26 + 2 = 28,
                                // so "AB10" sets xColOffset 27 and yRowOffset 9. Only A–Z give
                                // meaningful values.
                                int iNum = System.Convert.ToInt32(ch) - System.Convert.ToInt32('A') + 1;
                                iColum += iNum * (int)Math.Pow(26, colLetters.Length - colIdx - 1);
                            }
                            // Accepts columns up to 256, whatever the Excel version. For example,
                            // "IV" gives 9 × 26 + 22 = 256 and passes, while "IW" gives 257 and is
                            // rejected.
                            ok = iColum - 1 <= ColMax2003;

                            int iRow = 0;
                            if (ok && int.TryParse(m.Groups[2].Value, out iRow))
                            {
                                ok = true;
                            }

                            if (ok)
                            {
                                this.yRowOffset = iRow - 1;
                                this.xColOffset = iColum - 1;
                            }
                        }
                        else if (m.Groups[3].Success && m.Groups[4].Success)
                        {
                            // Indicies 
                            int iRow = 0;
                            int iColum = 0;

                            // In the numeric form the first number is the column and the second
                            // the row, so "3,5" sets xColOffset 2 and yRowOffset 4, which is cell
                            // C5.
                            if (int.TryParse(m.Groups[3].Value, out iColum) && int.TryParse(m.Groups[4].Value, out iRow))
                            {
                                ok = true;
                            }

                            if (ok)
                            {
                                this.yRowOffset = iRow - 1;
                                this.xColOffset = iColum - 1;
                            }
                        }
                    }

                    // Now give the user a message
                    if (!ok)
                    {
                        string msg = Global.GetString(typeof(WriterExcel), "Unable to decode range expression {0}, using default start location for export.", rangeName);
                        this.Log(msg, LogEventType.Warning);

                        if (!Global.BatchMode)
                        {
                            // The decode warning is also shown in a dialog outside batch mode; in
                            // batch mode it only goes to the log.
                            ConfirmationForm.Show(Global.GetString(typeof(WriterExcel), "Export to Excel File (2003)"), msg);
                        }
                    }
                    else
                    {
                        string msg = Global.GetString(typeof(WriterExcel), "Decoded range expression {0} to column and row offsets ({1},{2})", rangeName, this.xColOffset, this.yRowOffset);
                        this.Log(msg, LogEventType.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point of a normal export: it creates or opens the workbook first, so it must come
        /// before any WriteRow call.
        /// </summary>
        public override void WriteHeader(object tableObject)
        {
            InitializeFileLocation();

            WriteHeaderInternal(tableObject);
        }

        /// <summary>
        /// Master-detail counterpart of WriteHeader. It resets both cursors to 1 and opens a
        /// temporary copy of the template, or makes a one-sheet workbook when no copy is available,
        /// then writes the header. The offsets are left as they are.
        /// </summary>
        private void WriteHeaderForMasterDetail(object tableObject)
        {
            yRow = 1;
            xCol = 1;

            string connectionMasterDetail = getMasterDetailTemplate();
            IConnection workConnection = connection;
            // With no connection set, the current global connection is read; the engine and
            // application are created only if still missing, so a second call reuses them.
            if (connection == null)
            {
                workConnection = Global.CurrentConnection;
                if (workConnection != null && workConnection.Provider.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The engine is created lazily here when it does not exist yet.
                    if (excelEngine == null)
                        excelEngine = new ExcelEngine();

                    if (application == null)
                        application = excelEngine.Excel;
                }
            }


            if (excelEngine == null)
                excelEngine = new ExcelEngine();

            if (application == null)
                application = excelEngine.Excel;

            xlsFile = (!string.IsNullOrEmpty(connectionMasterDetail)) ? application.Workbooks.Open(connectionMasterDetail, ExcelOpenType.LoadPtgArraysAsValues) : application.Workbooks.Create(1);

            WriteHeaderInternal(tableObject);
        }

        /// <summary>
        /// Copies Templates\MasterDetailTemplate.xls from the application folder to a fixed temp
        /// file and clears its read-only flag so it can be opened and saved. Returns that path, or
        /// an empty string when the template is missing or any file step fails, which makes the
        /// caller create a blank workbook.
        /// </summary>
        private static String getMasterDetailTemplate()
        {
            string templateFileName = string.Empty;
            string template = Path.Combine(Global.ApplicationDirectory, @"Templates\MasterDetailTemplate.xls");

            try
            {
                if (File.Exists(template))
                {
                    templateFileName = Path.Combine(Path.GetTempPath(), @"ExportMasterDetailTemplate.xls");
                    File.Copy(template, templateFileName, true);
                    FileAttributes attributes = File.GetAttributes(templateFileName);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(templateFileName, FileAttributes.Normal);
                    }

                    return templateFileName;
                }

                return templateFileName;
            }
            catch (Exception e)
            {
                string str = e.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Reports false; this writer produces its output through xlsFile.SaveAs in CloseExcelFile.
        /// </summary>
        protected override bool CreateStream
        {
            get { return false; }
        }

        /// <summary>
        /// Writes one DataRow or FastRow at yRow and returns true to stop the export (cancelled, or
        /// a row limit the user chose not to go past) and false to continue. It first checks the
        /// row limit and may start a new sheet. Then, for each column that is not excluded, it
        /// picks how to write the value from its runtime type, with the earlier branches taking
        /// priority.
        /// </summary>
        protected override bool WriteRow(object row)
        {
            var typedRow = row as DataRow;
            var fastRow = row as FastRow;

            const int limitRows = RowMax2003;
            const int limitRowsQA = RowMaxQA;

            // We reached the limit of rows for Excel before the 2007 version
            bool limitReached = excelVersion.Major < excel2007MajorVersion
                && (yRow + yRowOffset == (limitRows + 1) || (qaTest && yRow + yRowOffset == (limitRowsQA + 1)));

            // A workbook in the 2003 format keeps the row limit of that format
            if (xlsFile != null && xlsFile.Version == ExcelVersion.Excel97to2003)
            {
                excelVersion = new Version(excel2003MajorVersion, 0);
                limitReached = excelVersion.Major < excel2007MajorVersion
                    && (yRow + yRowOffset == limitRows || (qaTest && yRow + yRowOffset == (limitRowsQA + 1)));
            }

            // We reach the limit of rows for Excel after 2007 version or before it
            if ((excelVersion.Major >= excel2007MajorVersion
                && (yRow + yRowOffset == (RowMax2007 + 1) || (qaTest && yRow + yRowOffset == (limitRowsQA + 1))))
                || limitReached)
            {
                // Now if additional worksheets are allowed we go on, otherwise stop
                var dialogResult = this.ShowCustomForm();

                // On Yes a new sheet is appended and activated, and the header is written again
                // when enabled. yRowOffset is kept, so the new sheet starts at the same row as the
                // first one did.
                if (dialogResult == DialogResult.Yes)
                {
                    // Start a new data sheet within Excel
                    xlsFile.Worksheets.Create();
                    xlsFile.ActiveSheetIndex = xlsFile.Worksheets.Count - 1;
                    
                    yRow = 1;

                    if (typedRow != null)
                    {
                        WriteHeaderInternal(typedRow.Table);
                    }
                    else if (fastRow != null)
                    {
                        WriteHeaderInternal(fastRow.Table);
                    }
                }
                else
                {
                    // On No the current row is not written; the cancel flag and the true return
                    // end the export.
                    options.Cancel = true;

                    return true;
                }
            }

            // The row's own table gives the column count, excluded columns included, so the
            // indexes line up with the row's values.
            int columnCount = (typedRow == null) ? fastRow.Table.Columns.Count : typedRow.Table.Columns.Count;

            xCol = 1;
            var migrantRange = xlsFile.ActiveSheet.MigrantRange;

            // 2013/02/14 Activation of data type awareness replaced the cellText code and had to be reworked
            // cellText since we were CHECKING for data types, empties, nulls, etc.; the issue was that we are always 
            // passing objects from one sheet to another.  What we should be
            // checking are whether the the columns should be excluded and the workbook version.  Once having done this,
            // simply use the object and if the object is null, going with a string, we should use DBNULL and not "NULL"
            for (int i = 0; i < columnCount; i++)
            {
                var column = typedRow == null ? fastRow.Table.Columns[i] : new FastColumn(typedRow.Table.Columns[i]);
                // Excluded columns are skipped before the cursor moves, mirroring
                // WriteHeaderInternal so each value sits under its header.
                if (column.ExtendedProperties.ContainsKey("Exclude")) 
                {
                    continue;
                }

                // Check if we have reached the maximum column count.
                if (this.CheckReduceXColumnCount(columnCount, false))
                {
                    break;
                }

                // Same for string value
                var itemObj = typedRow == null ? fastRow[i] : typedRow[i];

                // Strings come first. Values for which IsValueNull is true match no branch, which
                // leaves the cell empty while xCol still advances at the end of the loop.
                if (itemObj is string)
                {
                    string itemString = itemObj.ToString();
                    if (itemString != null && itemString.Length > 0)
                    {
                        // Carriage returns are removed before the length check, so "a\r\nb"
                        // becomes "a\nb" and the limit counts only the remaining characters.
                        itemString = itemString.Replace("\r", "");
                    }

                    itemString = CheckTruncateCellText(itemString, columnCount);
                    if (options.Cancel)
                    {
                        return true;
                    }

                    migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                    // Assigning Text stores the string as typed, so values such as "007" or "1-2"
                    // are not turned into numbers or dates.
                    migrantRange.Text = itemString;
                }
                else if (!IsValueNull(itemObj))
                {
                    // This code intentionally exploits the ordering of the if-else statements
                    if (itemObj is Byte[] || itemObj is SqlBinary)
                    {
                        string outVal; 
                        bool isNullValue;
                        // Binary values are written as the text of their SQL literal; when that
                        // text is empty the cell stays blank.
                        WriterConnection.ValueToSQLLiteral(itemObj, out isNullValue, out outVal, false);

                        if (!string.IsNullOrEmpty(outVal))
                        {
                            migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                            migrantRange.Text = outVal;
                        }
                    }
                    else if (itemObj is DateTimeOffset)
                    {
                        // SQL Server's 2008's datetimeoffset will not be recognized as 
                        // date/time field set both as a number and a text field.  Set it only as text.
                        migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                        migrantRange.Text = itemObj.ToString();
                    }
                    else if (itemObj is TimeSpan)
                    {
                        migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                        // A direct TimeSpan is written through the range's TimeSpan property and
                        // is not formatted as a date.
                        migrantRange.TimeSpan = (TimeSpan)itemObj;
                    }
                    // 64 bit Oracle Provider OracleNumber columns converted to float
                    else if (itemObj.GetType().Name.Equals("OracleNumber", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // This value type is recognised by its type name, and its Value property
                        // is read by reflection when present. The column format decides how it is
                        // written: "@" stores the digits as text, and any other format assigns the
                        // string to Value so it is taken as a number.
                        object nativeValue = itemObj;
                        PropertyInfo valueProperty = nativeValue.GetType().GetProperty("Value");
                        if (valueProperty != null)
                        {
                            nativeValue = valueProperty.GetValue(nativeValue, null);
                        }
                        
                        migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                        this.SetNumberFormat(migrantRange, column);
                        if (migrantRange.NumberFormat == "@")
                        {
                            migrantRange.Text = nativeValue.ToString();
                        }
                        else
                        {
                            migrantRange.Value = nativeValue.ToString();
                        }
                    }
                    // int  
                    else if (itemObj is int ||
                                        itemObj is short ||
                                        itemObj is long ||
                                        itemObj is ushort ||
                                        itemObj is SqlInt32 ||
                                        itemObj is SqlInt16 ||
                                        itemObj is SqlInt64)
                    {
                        // All integer kinds are converted to double before writing; a long beyond
                        // 2^53 keeps only about 15 to 16 significant digits.
                        double d;
                        if (itemObj is SqlInt16)
                        {
                            var sqlItemObj = (SqlInt16)itemObj;
                            if (sqlItemObj.IsNull) continue;
                            d = System.Convert.ToDouble(sqlItemObj.Value);
                        }
                        else if (itemObj is SqlInt32)
                        {
                            var sqlItemObj = (SqlInt32)itemObj;
                            if (sqlItemObj.IsNull) continue;
                            d = System.Convert.ToDouble(sqlItemObj.Value);
                        }
                        else if (itemObj is SqlInt64)
                        {
                            var sqlItemObj = (SqlInt64) itemObj;
                            if (sqlItemObj.IsNull) continue;
                            d = Convert.ToDouble(sqlItemObj.Value);
                        }
                        else
                        {
                            d = Convert.ToDouble(itemObj);
                        }

                        migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                        migrantRange.Number = d;
                        try
                        {
                            // Maps the grid's IntegerFormat to an Excel format string, with "0"
                            // for anything not listed. An error while reading the settings is
                            // ignored, and the number keeps its default format.
                            GridSettings gridSettings = GridSettings.Instance;
                            if (gridSettings.IntegerFormat.Equals("G0"))
                            {
                                migrantRange.NumberFormat = "0";
                            }
                            else if (gridSettings.IntegerFormat.Equals("N0"))
                            {
                                migrantRange.NumberFormat = "#,##0";
                            }
                            else if (gridSettings.IntegerFormat.Equals("D"))
                            {
                                migrantRange.NumberFormat = "0.0";
                            }
                            else if (gridSettings.IntegerFormat.Equals("F0"))
                            {
                                migrantRange.NumberFormat = "0.0";
                            }
                            else
                            {
                                migrantRange.NumberFormat = @"0";
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (itemObj is float ||
                             itemObj is SqlSingle)
                    {
                        // Single-precision values always get scientific format "0.00E+00",
                        // whatever the grid's number setting.
                        float f;
                        if (itemObj is SqlSingle)
                        {
                            var sqlItemObj = (SqlSingle)itemObj;
                            f = sqlItemObj.Value;
                        }
                        else
                        {
                            f = (float)itemObj;
                        }
                        {
                            migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                            migrantRange.Number = f;
                            try
                            {
                                migrantRange.NumberFormat = "0.00E+00";
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else if (itemObj is double ||
                             itemObj is SqlDouble)
                    
                    {
                        double d2;
                        if (itemObj is SqlDouble)
                        {
                            var sqlItemObj = (SqlDouble)itemObj;
                            if (sqlItemObj.IsNull) continue;
                            d2 = sqlItemObj.Value;
                        }
                        else
                        {
                            d2 = (double)itemObj;
                        }
                        {
                            migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                            migrantRange.Number = d2;

                            // The scale is the count of digits after the current culture's decimal
                            // separator in the value's text. For example, 3.25 gives "25", so
                            // scale 2 and, with no grid format, "[=0]0;0.00"; a whole number such
                            // as 4 has no separator and gets scale 0.
                            SetNumberFormat(migrantRange,
                                d2.ToString().IndexOfAny(decimalSeparator) == -1
                                    ? 0
                                    : d2.ToString().Split(decimalSeparator)[1].Length);
                        }
                    }
                    else if (itemObj is decimal ||
                             itemObj is SqlDecimal || 
                             (column.ExtendedProperties.Contains("DatabaseType") && 
                              (column.ExtendedProperties["DatabaseType"].ToString().Equals("DECIMAL", StringComparison.InvariantCultureIgnoreCase) ||
                               column.ExtendedProperties["DatabaseType"].ToString().Equals("DECFLOAT", StringComparison.InvariantCultureIgnoreCase)))
                    )
                    {
                        // This branch also catches values in columns whose DatabaseType is DECIMAL
                        // or DECFLOAT, but only when no earlier branch matched. A double in such a
                        // column is therefore handled by the double branch.
                        double d3;
                        int scale = 0;
                        if (itemObj is SqlDecimal)
                        {
                            var sqlItemObj = (SqlDecimal)itemObj;
                            if (sqlItemObj.IsNull) continue;
                            d3 = System.Convert.ToDouble(sqlItemObj.Value);
                            // SqlDecimal supplies its declared scale. Other values get their scale
                            // from the double's text, so 12.500m becomes 12.5 and scale 1, and
                            // trailing zeros are not shown.
                            scale = sqlItemObj.Scale;
                        }
                        else
                        {
                            d3 = System.Convert.ToDouble(itemObj);
                            
                            scale = d3.ToString().IndexOfAny(decimalSeparator) == -1
                                        ? 0
                                        : d3.ToString().Split(decimalSeparator)[1].Length;
                        }
                        
                        {
                            migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                            migrantRange.Number = d3;
                            this.SetNumberFormat(migrantRange, scale);
                        }
                    }
                    else if (itemObj is SqlMoney)
                    {
                        // At the type's extremes the fraction is dropped, toward zero. For
                        // example, SqlMoney.MaxValue, 922337203685477.5807, is written as
                        // 922337203685477.
                        var sqlItemObj = (SqlMoney)itemObj;
                        var moneyValue = sqlItemObj.ToDecimal();
                        if ((SqlMoney) itemObj >= SqlMoney.MaxValue)
                        {
                            moneyValue = Math.Floor(moneyValue);
                        } 
                        else if ((SqlMoney) itemObj <= SqlMoney.MinValue)
                        {
                            moneyValue = Math.Ceiling(moneyValue);
                        }

                        migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);

                        // Fixing the range decimal MaxValue by doing two things to the value:
                        // 1. ToString by default formats to 'G29' which obtains a high precision of 29 digits.
                        // 2. Set the range NumnberFormat to be '$0.00'.
                        migrantRange.Text = moneyValue.ToString();
                        migrantRange.NumberFormat = "$0.00";
                        
                    }

                        // datetime
                    else
                    {
                        // Remaining types: timestamps with a zone, dates and times, either direct
                        // or wrapped in an object with a Value property, and anything else written
                        // as text. A column with no DatabaseType gives an empty string here, so
                        // the name checks below are never run against null.
                        string databaseType = (!column.ExtendedProperties.Contains("DatabaseType") ?
                            String.Empty : column.ExtendedProperties["DatabaseType"].ToString());

                        // Zoned or timestamp-flagged columns are written as the text of their SQL
                        // literal so that the zone part survives. If the conversion throws, the
                        // value's ToString text is used.
                        if (column.ExtendedProperties.ContainsKey("IsTimestamp") || databaseType.ToUpper().Contains("TIME ZONE") || databaseType.Equals("TIMESTAMPTZ", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // keeping timestamp format
                            string code = itemObj.ToString();
                            try
                            {
                                bool temp;
                                WriterConnection.ValueToSQLLiteral(itemObj, out temp, out code, false);
                            }
                            catch { }

                            migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                            migrantRange.Text = code;
                        }
                        else
                        {
                            // A direct DateTime is used as it is; otherwise a public Value
                            // property is read, and when it holds a DateTime or TimeSpan that
                            // inner value replaces itemObj.
                            bool isDateTime = false;
                            bool isTs = false;
                            if (itemObj is DateTime)
                            {
                                isDateTime = true;
                            }
                            else if (itemObj is TimeSpan)
                            {
                                isTs = true;
                            }

                            if (!isDateTime)
                            {
                                PropertyInfo valueProperty = itemObj == null ? null : itemObj.GetType().GetProperty("Value");
                                if (valueProperty != null)
                                {
                                    object valueObject = valueProperty.GetValue(itemObj, null);
                                    isDateTime = valueObject is DateTime;
                                    isTs = valueObject is TimeSpan;
                                    if (isDateTime)
                                        itemObj = valueObject;
                                    if (isTs)
                                        itemObj = valueObject;
                                }
                            }

                            if (isDateTime)
                            {
                                migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                                // The date is stored as an Excel date number, so the NumberFormat
                                // set below controls only how it is shown.
                                migrantRange.DateTime = (DateTime)itemObj;
                                try
                                {
                                    GridSettings gridSettings = GridSettings.Instance;
                                    // Patterns come from the invariant culture when the grid
                                    // setting asks for it, and from the current culture otherwise.
                                    DateTimeFormatInfo info = (!gridSettings.DateTimeInvariantCulture) ? DateTimeFormatInfo.CurrentInfo : DateTimeFormatInfo.InvariantInfo;
                                    if (info != null)
                                    {
                                        // Date-only columns, whether flagged IsDate or with
                                        // DatabaseType "date", get the short date pattern whatever
                                        // the grid setting is.
                                        if (gridSettings.DateTimeFormat.Equals("d") || column.ExtendedProperties.ContainsKey("IsDate") || databaseType.Equals("date", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // short date
                                            migrantRange.NumberFormat = info.ShortDatePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("D"))
                                        {
                                            // long date
                                            migrantRange.NumberFormat = info.LongDatePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("f"))
                                        {
                                            // full date/time (short time)
                                            migrantRange.NumberFormat = info.LongDatePattern + " " + info.ShortTimePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("F"))
                                        {
                                            // full date/time (long time)
                                            migrantRange.NumberFormat = info.FullDateTimePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("g"))
                                        {
                                            // general date/time (short time)
                                            migrantRange.NumberFormat = info.ShortDatePattern + " " + info.ShortTimePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("G"))
                                        {
                                            // general date/time (long time)
                                            migrantRange.NumberFormat = info.ShortDatePattern + " " + info.LongTimePattern.Replace("tt", "AM/PM");
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("m", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // month day
                                            migrantRange.NumberFormat = info.MonthDayPattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("r", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Long day, Long month, Short day, Long year, time, 'GMT'
                                            migrantRange.NumberFormat = info.RFC1123Pattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("s"))
                                        {
                                            // YYYY-MM-DDTHH:MM:SS (sortable)
                                            migrantRange.NumberFormat = info.SortableDateTimePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("t"))
                                        {
                                            // short time
                                            migrantRange.NumberFormat = info.ShortTimePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("T"))
                                        {
                                            // long time
                                            migrantRange.NumberFormat = info.LongTimePattern.Replace("tt", "AM/PM");
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("u"))
                                        {
                                            // Long day, Long month, Short day, Long year, 24hr, 'Z'
                                            migrantRange.NumberFormat = info.UniversalSortableDateTimePattern;
                                        }
                                        else if (gridSettings.DateTimeFormat.Equals("y", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // Long year, Long month
                                            migrantRange.NumberFormat = info.YearMonthPattern;
                                        }
                                        else
                                        {
                                            // A custom grid format that is not one of the
                                            // single-letter names is passed to Excel unchanged.
                                            migrantRange.NumberFormat = gridSettings.DateTimeFormat;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else if (isTs)
                            {
                                // Only wrapped TimeSpan values reach this point, because a direct
                                // TimeSpan is handled earlier.
                                migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                                migrantRange.TimeSpan = (TimeSpan)itemObj;
                            }

                            else
                            {
                                // Here the length limit is checked before carriage returns are
                                // removed, so it counts them, the reverse of the string branch.
                                string fieldText = CheckTruncateCellText(itemObj.ToString(), columnCount);
                                if (options.Cancel)
                                {
                                    return true;
                                }

                                if (!string.IsNullOrEmpty(fieldText))
                                {
                                    fieldText = fieldText.Replace("\r", "");
                                }

                                migrantRange.ResetRowColumn(yRow + yRowOffset, xCol + xColOffset);
                                migrantRange.Text = fieldText;
                            }
                        }
                    }
                }

                // Stops in the middle of the row as soon as a cancel has been requested, for
                // instance from a truncation dialog.
                if (options.Cancel)
                {
                    return true;
                }

                ++xCol;
            }

            // The row counter advances once per call, even when every cell was null or skipped.
            ++yRow;
            return false;
        }

        /// <summary>
        /// Picks a format from a decimal scale when the grid has no NumberFormat. The form
        /// "[=0]0;0.000" shows zero as "0" and other values with scale decimals; for example, scale
        /// 3 gives "[=0]0;0.000" and scale 0 gives "0". Set grid formats map to fixed patterns, any
        /// unknown one to "0", and errors are ignored.
        /// </summary>
        private void SetNumberFormat(IMigrantRange range, int scale)
        {
            try
            {
                GridSettings gridSettings = GridSettings.Instance;
                if (string.IsNullOrEmpty(gridSettings.NumberFormat))
                {
                    if (scale > 0)
                    {
                        string zeros = string.Empty;
                        for (int i = 0; i < scale; ++i)
                        {
                            zeros += "0";
                        }
                        
                        range.NumberFormat = @"[=0]0;0." + zeros;
                    }
                    else
                    {
                        range.NumberFormat = @"0";
                    }
                }
                else if (gridSettings.NumberFormat.Equals("G"))
                {
                    range.NumberFormat = @"0";
                }
                else if (gridSettings.NumberFormat.Equals("N") || gridSettings.NumberFormat.Equals("F"))
                {
                    // Global.CurrentCultureFactionFormatForExcel supplies the fraction part after
                    // the thousands-grouped integer part.
                    range.NumberFormat = @"#,##0." + Global.CurrentCultureFactionFormatForExcel;
                }
                else if (gridSettings.NumberFormat.Equals("E"))
                {
                    range.NumberFormat = @"0.00E+00";
                }
                else if (gridSettings.NumberFormat.Equals("e"))
                {
                    range.NumberFormat = @"0.00e+00";
                }

                else
                {
                    range.NumberFormat = @"0";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks a format from the column's CLR type name and its DatabaseType, NativeDataType,
        /// NumericScale and NumericPrecision properties. The first two fall back to the type name
        /// when missing. String and xml columns become text "@", and numeric-like columns follow
        /// the grid or the schema. Other types leave the cell format unchanged.
        /// </summary>
        private void SetNumberFormat(IMigrantRange range, FastColumn column)
        {
            try
            {
                string type = column.DataType.Name.ToLower();
                string databaseType = column.ExtendedProperties.ContainsKey("DatabaseType")
                                          ? column.ExtendedProperties["DatabaseType"].ToString()
                                          : type;
                string nativeDatabaseType = column.ExtendedProperties.Contains("NativeDataType")
                                                ? column.ExtendedProperties["NativeDataType"].ToString()
                                                : databaseType;

                if (type.Contains("string") || type.Contains("xml"))
                {
                    // text
                    range.NumberFormat = @"@";
                }
                else if (type.Contains("decimal") || type.Contains("double") || type.Contains("oraclenumber"))
                {
                    // number
                    GridSettings gridSettings = GridSettings.Instance;
                    if (string.IsNullOrEmpty(gridSettings.NumberFormat))
                    {
                        // These native type names are compared case-sensitively, and any of them
                        // gets a fixed five-decimal format.
                        if (nativeDatabaseType.Equals("REAL") || nativeDatabaseType.Equals("FLOAT") || nativeDatabaseType.Equals("DECIMAL"))
                        {
                            range.NumberFormat = @"[=0]0;0.00000";
                        }
                        else if (column.ExtendedProperties.Contains("NumericScale"))
                        {
                            int scale = 0;
                            int.TryParse(column.ExtendedProperties["NumericScale"].ToString(), out scale);
                            if (scale > 0)
                            {
                                string zeros = string.Empty;
                                for (int i = 0; i < scale; ++i)
                                {
                                    zeros += "0";
                                }
                                range.NumberFormat = @"[=0]0;0." + zeros;
                            }
                            else
                            {
                                range.NumberFormat = @"0";
                            }
                        }
                        else
                        {
                            range.NumberFormat = @"0";
                        }
                        // A precision above 15 overrides the choice above with text "@", since
                        // Excel keeps only 15 significant digits; the value branch then writes the
                        // digits as text. For example, a NUMBER(38) column keeps all of its
                        // digits.
                        if (column.ExtendedProperties.Contains("NumericPrecision"))
                        {
                            int precision = 0;
                            int.TryParse(column.ExtendedProperties["NumericPrecision"].ToString(), out precision);
                            if (precision > 15)
                            {
                                range.NumberFormat = @"@";
                            }
                        }
                    }
                    else if (gridSettings.NumberFormat.Equals("G"))
                    {
                        range.NumberFormat = @"0";
                    }
                    else if (gridSettings.NumberFormat.Equals("N") || gridSettings.NumberFormat.Equals("F"))
                    {
                        range.NumberFormat = @"#,##0." + Global.CurrentCultureFactionFormatForExcel;
                    }
                    else if (gridSettings.NumberFormat.Equals("E"))
                    {
                        range.NumberFormat = @"0.00E+00";
                    }
                    else if (gridSettings.NumberFormat.Equals("e"))
                    {
                        range.NumberFormat = @"0.00e+00";
                    }
                    else
                    {
                        range.NumberFormat = @"0";
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When IncludeSQL is set, adds a sheet whose cell A1 holds the text from GetSelectSQL.
        /// Queries are named from their description plus " SQL", other objects "Select &lt;name&gt;
        /// SQL", and otherwise "SQL Statement". A name already present gets a time suffix, which is
        /// tried once.
        /// </summary>
        private void AddedSQLSheet(object tableObject)
        {
            if (options.IncludeSQL)
            {
                string tn = "Select {0} SQL";
                string sheetName = string.Empty;

                if (tableTrl != null)
                {
                    //Query, TableField.
                    if (tableTrl is QueryTrl)
                    {
                        sheetName = tableTrl.Description + " SQL";
                    }
                    else
                    {
                        sheetName = string.Format(tn, tableTrl.Name);
                    }
                }

                if (string.IsNullOrEmpty(sheetName))
                {
                    sheetName = "SQL Statement";
                }

                for (int i = 0; i < xlsFile.Worksheets.Count; i++)
                {
                    if (xlsFile.Worksheets[i].Name.Equals(sheetName))
                    {
                        sheetName += DateTime.Now.ToString("_HH_MM_ss");
                        break;
                    }
                }

                xlsFile.Worksheets.Create(sheetName);

                xlsFile.Worksheets[sheetName].SetText(1, 1, GetSelectSQL(tableObject));
                // The row is autofitted so the multi-line SQL text in A1 is fully visible.
                xlsFile.Worksheets[sheetName].AutofitRow(1);
            }
        }

        /// <summary>
        /// Finishes the export. The SQL sheet is added before the save, and the after-export macros
        /// run on the saved file. Macro failures are swallowed, so the saved export stays in place.
        /// </summary>
        public override void WriteFooter(object tableObject)
        {
            AddedSQLSheet(tableObject);

            CloseExcelFile();

            try
            {
                if (!string.IsNullOrEmpty(options.ExcelAfterExportMacros))
                {
                    WriterExcelInstance.ExecuteMacro(options.ExcelAfterExportMacros, FinalFileName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Does nothing if WriteFooter has already closed the workbook, since CloseExcelFile
        /// returns early once xlsFile is null.
        /// </summary>
        public override void Close()
        {
            CloseExcelFile();
        }

        /// <summary>
        /// Autofits columns when asked, turns off date detection, sets the save format or file name
        /// from the extension, saves to FinalFileName, then closes and clears xlsFile.
        /// </summary>
        private void CloseExcelFile()
        {
            if (xlsFile == null)
            {
                return;
            }

            // This code moved from GR1.2, Syncfusion's desktop/web Excel drivers used by Toad for Excel export
            // to the Toad-custom Syncfusion driver.  Depending on the setting of xlsFile.DetectDateTimeInValue,
            // the export code below will behave differently.  For text fields with content such as 07-08-1985, 
            // the Utility will misinterpret the value as a datetime field based on the detection engine
            // of the Excel utiliy.  This in turn will show a deceptive number 31,696 in the Excel cell.  To ensure this
            // does not happen, we do autofit AND we set DetectDateTimeInValue to false.  This accomplishes 
            // two things: 1) it allows autofit to occur on the worksheet columns which was not happening
            // before on the web driver, and 2) it prevents detection to occur on the erroneous fields.  Previously
            // on the web driver, however, due to autofit not occurring because of a null reference exception(File found to be corrupt)
            // these deceptive dates were not showing up because the number content also was too wide to show up.
            // For other setting as well.  That is, text field under date-time columns with content such as texta, textb, did
            // cause a null reference exception as well.
            // The major underlying cause is that we set DetectDateTimeInValue to true when building the datatable for this
            // whole export, which should have been false from the start.  The fix involved setting it to false in both
            // WriterExcel and WriterExcelInstance separately, which is required since we are exporting on two fronts(Instance vs File).

            // Now auto fit the columns to the size of the dataslots and automatically formats the cells correctly.
            try
            {
                if (options.ExcelAutoFit)
                {
                    foreach (IWorksheet worksheet in xlsFile.Worksheets)
                    {
                        var userUsedRangeIncludesFormatting = worksheet.UsedRangeIncludesFormatting;
                        try
                        {
                            // With formatting excluded, the used range covers only cells that hold
                            // content, so formatted empty cells are not included in the autofit.
                            worksheet.UsedRangeIncludesFormatting = false;
        
                            var usedRange = worksheet.UsedRange;
                            if (!usedRange.IsBlank)
                            {
                                usedRange.AutofitColumns();
                            }
                        }
                        catch (Exception)
                        {
                            worksheet.UsedRangeIncludesFormatting = userUsedRangeIncludesFormatting;
                        }
                    }
                }
            }
            catch { }
            // Autofit done

            xlsFile.DetectDateTimeInValue = false;

            // Check on possible changed to file extension
            {
                string extension;
                if (!string.IsNullOrEmpty(FinalFileName) && !string.IsNullOrEmpty(Path.GetExtension(FinalFileName)))
                {
                    extension = Path.GetExtension(FinalFileName);

                    // An .xls target is saved in 97-2003 format whatever format the workbook was
                    // opened or created in.
                    if (extension.Equals(".xls", StringComparison.InvariantCultureIgnoreCase))
                    {
                        xlsFile.Version = ExcelVersion.Excel97to2003;
                    }
                    else if (extension.Equals(".xlsx", StringComparison.InvariantCultureIgnoreCase) || extension.Equals(".xlsm", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A new file aimed at .xlsm is saved as .xlsx, and an .xltm target is
                        // saved as .xlsm. For example, a new "out.xlsm" becomes "out.xlsx", and
                        // FinalFileName is updated to match.
                        if (!File.Exists(FinalFileName) && Path.GetExtension(FinalFileName).Equals(".xlsm"))
                        {
                            FinalFileName = Path.ChangeExtension(FinalFileName, ".xlsx");
                        }
                    }
                    else if (extension.Equals(".xltm", StringComparison.InvariantCultureIgnoreCase))
                    {
                        FinalFileName = Path.ChangeExtension(FinalFileName, ".xlsm");
                    }
                }

                // SaveAs writes the file; Close and the null that follows stop later
                // CloseExcelFile calls from saving again.
                xlsFile.SaveAs(FinalFileName);

                xlsFile.Close();
                xlsFile = null;
            }
        }

        /// <summary>
        /// Runs the full master-detail cycle on one FastTable: template workbook and header, master
        /// rows with nested detail rows, then the same footer and save as a normal export.
        /// </summary>
        public void WriteMasterDetail(FastTable table, FastSet set)
        {
            WriteHeaderForMasterDetail(table);
            WriteMasterDetailRows(table);

            WriteFooter(table);
        }

        /// <summary>
        /// Writes each master row, then, for each child relation, the child rows that match it.
        /// Only relations that give at least one row start a detail block, and every row passed to
        /// WriteRow is counted as attempted and as successful.
        /// </summary>
        private void WriteMasterDetailRows(FastTable table)
        {
            for (int i = 0; i < table.Rows.Count; ++i)
            {
                this.attemptedRows += 1;
                var r = table.Rows[i];
                WriteRow(r);
                this.successCount += 1;

                foreach (FastRelation c in table.ChildRelations)
                {
                    FastView v = c.GetView(r);
                    if (v.Rows.Count > 0)
                    {
                        this.writeDetailRows(v, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a header for this group of child rows, then each row with its own children,
        /// recursing one level per relation. Because the header is written per call, each master
        /// row that has children gets its own detail header. Rows are outline-grouped with
        /// ExcelGroupBy.ByRows so they can be collapsed under their master.
        /// </summary>
        private void writeDetailRows(FastView view, int level)
        {
            WriteHeaderInternal(view.Table);
            IConnection detailConnection = this.connection ?? Global.CurrentConnection;

            // For the provider type named in this test, the last entry of ActiveSheet.Rows is
            // grouped; for any other, the row is chosen from the cursor, after WriteHeaderInternal
            // has advanced yRow.
            if (detailConnection != null && detailConnection.Provider.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
            {
                // group last inserted row
                xlsFile.ActiveSheet.Rows[xlsFile.ActiveSheet.Rows.Length - 1].Group(ExcelGroupBy.ByRows, false);
            }
            else
            {
                // Note: yRow is incremented in WriteHeaderInternal
                xlsFile.ActiveSheet.Rows[yRow - 1 + yRowOffset].Group(ExcelGroupBy.ByRows, false);
            }

            for (int i = 0; i < view.Rows.Count; ++i)
            {
                this.attemptedRows += 1;
                var r = view.Rows[i];
                WriteRow(r);
                this.successCount += 1;

                if (detailConnection != null && detailConnection.Provider.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                {
                    // group last inserted row
                    xlsFile.ActiveSheet.Rows[xlsFile.ActiveSheet.Rows.Length - 1].Group(ExcelGroupBy.ByRows, false);
                }
                else
                {
                    xlsFile.ActiveSheet.Rows[yRow - 1 + yRowOffset].Group(ExcelGroupBy.ByRows, false);
                }

                // Deeper relations are followed for each child row, so the nesting of the output
                // matches the relation tree.
                foreach (FastRelation subRelation in view.Table.ChildRelations)
                {
                    FastView v = subRelation.GetView(r);
                    if(v.Rows.Count > 0)
                        writeDetailRows(v, level + 1);
                }
            }
        }

        /// <summary>
        /// Exposes the stored limit-dialog answer so code holding this writer can read the choice
        /// made during the export.
        /// </summary>
        public ExcelLimitDialogResult ExcelLimitDialogResult
        {
            get { return options.ExcelLimitDialogResult; }
        }

        // Hidden upgrade writer wizard
        /// <summary>
        /// If the current running Excel instance is 2007 or higher, suggest to use WriterExcelInstance
        /// </summary>
        internal override WriterBase SuggestUpgradeWriter(string uiName, object context)
        {
            // Interactive only: when the registry reports major version 12 or later, the user is
            // asked. Yes returns an instance writer from WriterExcelInstance.GetNonBusyWriter,
            // while No, Cancel, batch mode or an older version keep this writer.
            if (!Global.BatchMode)
            {
                Version version = ExcelExportUserControl.ExcelVersionFromRegistry();
                if (version.Major >= 12)
                {
                    // Excel instance is 2007 or higher, suggest to export to instance 
                    DialogResult result = ConfirmationForm.Show(Confirmations.ExportUseExcelInstanceUpgrade
                                                              , ConfirmationButtons.YesNoCancel
                                                              , Global.GetString(typeof(WriterExcel), "Excel File is 2003 Format")
                                                              , Global.GetString(typeof(WriterExcel), "Exporting data \"{0}\".\r\nToad currently writes the Excel files using the Excel 2003 file format.  Toad has detected that Excel 2007 or higher is installed.  Excel 2007 has larger column and row limits for worksheets.  It is suggested that you export to an Excel Instance to take advantage of these features and then save the result to a file.\r\nDo you want to export to an Excel Instance instead of an Excel File?", uiName));

                    if (result == DialogResult.Yes)
                    {
                        return WriterExcelInstance.GetNonBusyWriter(tableTrl, TableObject, options, context);
                    } 
                }                
            }
            return this;
        }

        /// <summary>
        /// Shows the location picker for the file and returns its result, for example the text
        /// later read as ExcelAtLocation.
        /// </summary>
        internal static string FindLocation(ImportExportSettings settings, FormatSettings formatSettings, string filename)
        {
            return ExcelLocationPickerForm.ShowForm(settings, formatSettings, filename);
        }

        /// <summary>
        /// Opens the file read-only in practice and returns its names that resolve to a range, each
        /// stored as "=" plus the global address, together with the sheet names in workbook order.
        /// The finally block closes the workbook and disposes the engine even when opening throws;
        /// the exception still reaches the caller.
        /// </summary>
        internal static ExcelFileWorksheets getWorksheetsInfo(string fileName)
        {
            ExcelFileWorksheets ret = new ExcelFileWorksheets();

            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            IWorkbook xlsFile = null;

            try
            {
                xlsFile = application.Workbooks.Open(fileName, ExcelOpenType.LoadPtgArraysAsValues);

                for (int i = 0; i < xlsFile.Names.Count; ++i)
                {
                    IName range = xlsFile.Names[i];
                    // Names that do not refer to a cell range, such as constants or formulas, are
                    // left out of the list.
                    if (range.RefersToRange != null)
                    {
                        NamedRangeForFile r = new NamedRangeForFile(range.Name, String.Format("={0}", range.RefersToRange.AddressGlobal));
                        ret.NameRandes.Add(r);
                    }
                }

                for (int i = 0; i < xlsFile.Worksheets.Count; ++i)
                {
                    ret.Worksheets.Add(xlsFile.Worksheets[i].Name);
                }
            }
            finally
            {
                if (xlsFile != null)
                {
                    xlsFile.Close();
                }
                excelEngine.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// Returns false for an empty file name without opening anything. Otherwise it reports the
        /// workbook's HasMacros flag, and the engine is disposed in every case, including when
        /// opening throws.
        /// </summary>
        internal static bool HasMacros(string fileName)
        {
            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;

            IWorkbook xlsFile = null;
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    xlsFile = application.Workbooks.Open(fileName, ExcelOpenType.LoadPtgArraysAsValues);
                    return xlsFile.HasMacros;
                }

                return false;
            }
            finally
            {
                if (xlsFile != null)
                {
                    xlsFile.Close();
                }
                excelEngine.Dispose();
            }
        }

    }
}
