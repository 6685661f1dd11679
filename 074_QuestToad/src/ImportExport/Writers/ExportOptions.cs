/*
 * Holds the settings for one export and the running state it shares with its writer. The writer
 * reads format, target and layout choices from it. It also updates or checks the live values while
 * rows are written: the Excel writer stops at the next row once Cancel is set. None of the values
 * are validated here, and numeric values of zero or less mean "not given" where a writer checks
 * them.
 */
using System;
using System.Text;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// The settings of one export (format, target file, worksheet or table, quoting, Excel,
	/// SharePoint and Access choices) and its state while it runs (rows written, cancel).
	/// </summary>
	public class ExportOptions
	{
		public bool AccessRecreate { get; set; }
		public bool AccessTruncate { get; set; }
		public bool AddExcelWorksheetsAsNeeded { get; set; }
		public bool AlwaysQuoteString { get; set; }
		public bool AppendDelimiterAtEnd { get; set; }
		public string AppendDirectory { get; set; }
		public bool AppendExistingAccessTable { get; set; }
		public bool AppendTimeStampToNamedWorksheet { get; set; }
		/// <summary>
		/// Used by the Excel writer only when greater than zero and the start is not the active
		/// cell. It then replaces the row of the chosen start cell.
		/// </summary>
		public int AtColumn { get; set; }
		public int AtRow { get; set; }
		public bool BlockInsert { get; set; }
		public decimal BlockInsertValue { get; set; }
		/// <summary>
		/// Checked by the Excel writer at the start of every row. Setting it from another thread
		/// ends the export after the row in progress.
		/// </summary>
		public bool Cancel { get; set; }
		public bool ClearWorkSheet { get; set; }
		public bool ClipBoard { get; set; }
		public bool CreateNewSPList { get; set; }
		public int CurrentInsertRow { get; set; }
		public bool DeleteSPList { get; set; }
		public string Delimiter { get; set; }
		public Encoding Encoding { get; set; }
		/// <summary>
		/// A comma-separated list of macro names, run one by one after the rows are written; empty
		/// entries are skipped.
		/// </summary>
		public string ExcelAfterExportMacros { get; set; }
		public string ExcelAtLocation { get; set; }
		public ExcelAtType ExcelAtType { get; set; }
		public bool ExcelAutoFit { get; set; }
		public string ExcelBeforeExportMacros { get; set; }
		public string ExcelCaption { get; set; }
		public bool ExcelFile { get; set; }
		public bool ExcelFileModifyExisting { get; set; }
		public ExcelLimitDialogResult ExcelLimitDialogResult { get; set; }
		/// <summary>
		/// True tries to attach to a running Excel first, falling back to starting a new one.
		/// </summary>
		public bool ExcelUseOpen { get; set; }
		public int ExportSPListBlockSize { get; set; }
		public bool FileAppend { get; set; }
		public string FileExtension { get; set; }
		public string FileFolder { get; set; }
		public FileFormatType FileFormat { get; set; }
		public string FileName { get; set; }
		public bool FileOverwrite { get; set; }
		public string FileSuffix { get; set; }
		public bool ForceOverwrite { get; set; }
		public int Freeware { get; set; }
		public string HeaderBackColor { get; set; }
		public bool HeaderRow { get; set; }
		public bool IdentityInsert { get; set; }
		public bool IncludeSQL { get; set; }
		public string InstanceName { get; set; }
		public bool IsRunFromExportWizard { get; set; }
		public bool OnlyQuoteWhenNeeded { get; set; }
		public string QuoteChar { get; set; }
		public int RowsIncrement { get; set; }
		public string SPListName { get; set; }
		public bool SchemaAppend { get; set; }
		/// <summary>
		/// When empty, the new table name stands alone. Otherwise it prefixes the table name with a
		/// dot.
		/// </summary>
		public string SchemaName { get; set; }
		public string SingleAccessTableName { get; set; }
		public string TableName { get; set; }
		public bool TableScript { get; set; }
		public string Tablespace { get; set; }
		public string UnderlyingQuery { get; set; }
		public bool UpperKeywords { get; set; }
		public bool UseCurrentLocale { get; set; }
		public bool UseFreewareLimit { get; set; }
		public string UserName { get; set; }
		public int Width { get; set; }
		public string Worksheet { get; set; }
		public string ZOSDB { get; set; }
	}
}
