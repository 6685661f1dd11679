/*
 * Holds import/export options per file format and per column. FormatSettings starts from its field
 * initializers and then lets InitializeDefaults override filter, extension, delimiter and quoting
 * for the chosen FileFormatType. For Excel and Access, the machine decides the outcome: the Excel
 * version read from the registry, or whether an Access ODBC driver is installed. FieldOption wraps
 * one column, either a FastColumn with a Connection or an ITrl. It flags datatypes the connection
 * reports as unsupported for export, and DataType shows a formatted "unsupported" message unless
 * AlwaysSupport is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Quest.Toad.Db;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	[Serializable()]
	public sealed class FormatSettings : ISerializable
	{
		/// <summary>
		/// formatType stays Undefined, which no switch case matches, so every option keeps its
		/// field-initializer value.
		/// </summary>
		public FormatSettings()
		{
			InitializeDefaults();
		}

		public FormatSettings(FileFormatType format)
		{
			// This must come before InitializeDefaults, because the switch reads formatType.
			formatType = format;
			InitializeDefaults();
		}

		/// <summary>
		/// There is no default branch, so any unmatched format keeps the initializer values,
		/// including an empty fileFilter and fileExtension.
		/// </summary>
		private void InitializeDefaults()
		{
			switch (formatType)
			{
			// The delimiter stays "," from its initializer, and only the quote changes to a double
			// quote.
			case FileFormatType.CommaSeperatedValues:
				fileFilter = Global.GetString(typeof(FormatSettings), "Comma Separated Values Files|*.csv");

				fileExtension = "csv";
				headerRow = true;
				alwaysQuoteStrings = true;
				quoteChar = "\"";
				break;
			// quoteChar is not touched here, so tab-delimited output keeps the initializer's
			// single quote.
			case FileFormatType.TabDelimitedText:
				fileFilter = Global.GetString(typeof(FormatSettings), "Text files|*.txt");

				delimiter = "\t";
				fileExtension = "txt";
				headerRow = true;
				alwaysQuoteStrings = true;
				break;
			// Delimited text keeps the initializer's "," delimiter and "'" quote, with
			// alwaysQuoteStrings left false.
			case FileFormatType.DelimitedText:
				fileFilter = Global.GetString(typeof(FormatSettings), "Text files|*.txt");

				fileExtension = "txt";
				headerRow = true;
				break;
			// The delimiter and quote are cleared because columns are sized by width; columnWidth
			// keeps its initializer value of 60.
			case FileFormatType.FixedColumnWidth:
				fileFilter = Global.GetString(typeof(FormatSettings), "Flat Files|*.*");

				fileExtension = "fil";
				delimiter = "";
				quoteChar = "";
				headerRow = true;
				break;
			case FileFormatType.HtmlTable:
				fileFilter = Global.GetString(typeof(FormatSettings), "Html Files|*.html");

				fileExtension = "html";
				headerRow = true;
				delimiter = "";
				quoteChar = "";
				break;
			// These restate the initializer values, so insert statements get "," and "'"
			// regardless of initializer changes.
			case FileFormatType.InsertStatements:
				delimiter = ",";
				quoteChar = "'";
				fileFilter = Global.GetString(typeof(FormatSettings), "Sql Files|*.sql");

				fileExtension = "sql";
				tableScript = false;
				break;
			case FileFormatType.XmlData:
				fileFilter = Global.GetString(typeof(FormatSettings), "Xml Files|*.xml");

				fileExtension = "xml";
				break;
			// Both enum values share one branch, so the installed Excel version picks the format.
			// For example, major version 11 gives xls and major version 12 or later gives xlsx.
			case FileFormatType.ExcelFile:
			case FileFormatType.ExcelFile2007:
					Version version = ExcelExportUserControl.ExcelVersionFromRegistry();

					if (version.Major >= 12)
					{
						// Each filter string holds description|pattern pairs, and the first pair
						// belongs to the extension chosen beside it.
						fileFilter = Global.GetString(typeof(FormatSettings), "Excel (2007) Files (*.xlsx)|*.xlsx | Excel (*.xls)|*.xls");
						fileExtension = "xlsx";
					}
					else
					{
						fileFilter = Global.GetString(typeof(FormatSettings), "Excel Files (*.xls)|*.xls");
						fileExtension = "xls";
					}
				break;
			// Both Access values share one branch, so the presence of the named ODBC driver
			// decides between accdb and mdb.
			case FileFormatType.AccessDatabase:
			case FileFormatType.AccessDatabase2007:
					if (Connection.IsODBCDriverInstalled("Microsoft Access Driver (*.mdb, *.accdb)"))
					{
						fileFilter = Global.GetString(typeof(FormatSettings), "Access (2007) Files (*.accdb)|*.accdb |Access Files (*.mdb)|*.mdb");
						fileExtension = "accdb";
					}
					else
					{
						fileFilter = Global.GetString(typeof(FormatSettings), "Access Files (*.mdb)|*.mdb");
						fileExtension = "mdb";
					}
				break;
			}
		}

		/// <summary>
		/// These initializers run before every constructor body, including the deserialization
		/// constructor, so they are the baseline for every instance.
		/// </summary>
		FileFormatType formatType = FileFormatType.Undefined;
		string delimiter = ",";
		string quoteChar = "'";
		int columnWidth = 60;
		bool headerRow = true;
		bool alwaysQuoteStrings = false;
		bool onlyQuoteWhenNeeded = false;
		string fileFilter = "";
		string fileExtension = "";
		bool tableScript = false;
		bool schemaAppend = false;
		bool blockInsert = false;
		decimal blockInsertValue = 500.0m;
		bool identityInsert = false;
		string worksheetName = string.Empty;
		/// <summary>
		/// Row and column are kept as strings rather than numbers.
		/// </summary>
		string row = "1";
		string column = "0";
		bool excelAddSheet = true;
		bool excelAutoFitColumns = true;
		string excelBeforeExportMacros = "";
		string excelAfterExportMacros = "";
		bool excelUseOpen = false;
		ExcelAtType excelAtType = ExcelAtType.ActiveCell;
		/// <summary>
		/// The header color is stored by name, "LightGray", so it serializes as a plain string.
		/// </summary>
		string headerBackColor = Color.LightGray.Name;
		string excelAtLocation = "";
		bool excelFileModifyExisting = false;
		bool spanInputSource = false;
		bool upperKeywords = false;
		string folderImportDirectory = "";
		bool includeSQL = false;
		bool appendDelimiterAtEnd = false;
		bool useCurrentLocale = false;

		[DefaultValue(FileFormatType.Undefined)]
		public FileFormatType FormatType
		{
			get { return formatType; }
			set { formatType = value; }
		}

		[DefaultValue(",")]
		public string QuoteChar
		{
			get { return quoteChar; }
			set { quoteChar = value; }
		}

		[DefaultValue("'")]
		public string Delimiter
		{
			get { return delimiter; }
			set { delimiter = value; }
		}

		[DefaultValue(60)]
		public int ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; }
		}

		[DefaultValue(false)]
		public bool AlwaysQuoteStrings
		{
			get { return alwaysQuoteStrings; }
			set { alwaysQuoteStrings = value; }
		}

		[DefaultValue(false)]
		public bool OnlyQuoteWhenNeeded
		{
			get { return onlyQuoteWhenNeeded; }
			set { onlyQuoteWhenNeeded = value; }
		}

		[DefaultValue(true)]
		public bool HeaderRow
		{
			get { return headerRow; }
			set { headerRow = value; }
		}

		[DefaultValue("")]
		public string FileFilter
		{
			get { return fileFilter; }
			set { fileFilter = value; }
		}

		[DefaultValue("")]
		public string FileExtension
		{
			get { return fileExtension; }
			set { fileExtension = value; }
		}

		[DefaultValue(false)]
		public bool TableScript
		{
			get { return tableScript; }
			set { tableScript = value; }
		}

		[DefaultValue(false)]
		public bool SchemaAppend
		{
			get { return schemaAppend; }
			set { schemaAppend = value; }
		}

		[DefaultValue(false)]
		public bool BlockInsert
		{
			get { return blockInsert; }
			set { blockInsert = value; }
		}

		public decimal BlockInsertValue
		{
			get { return blockInsertValue; }
			set { blockInsertValue = value; }
		}

		[DefaultValue(false)]
		public bool IdentityInsert
		{
			get { return identityInsert; }
			set { identityInsert = value; }
		}

		[DefaultValue("")]
		public string WorksheetName
		{
			get { return worksheetName; }
			set { worksheetName = value; }
		}

		[DefaultValue("")]
		public string Row
		{
			get { return row; }
			set { row = value; }
		}

		[DefaultValue(null)]
		public string Column
		{
			get { return column; }
			set { column = value; }
		}

		[DefaultValue(true)]
		public bool ExcelAddSheet
		{
			get { return excelAddSheet; }
			set { excelAddSheet = value; }
		}

		[DefaultValue(true)]
		public bool ExcelAutoFitColumns
		{
			get { return excelAutoFitColumns; }
			set { excelAutoFitColumns = value; }
		}

		[DefaultValue("")]
		public string ExcelBeforeExportMacros
		{
			get { return excelBeforeExportMacros; }
			set { excelBeforeExportMacros = value; }
		}

		[DefaultValue("")]
		public string ExcelAfterExportMacros
		{
			get { return excelAfterExportMacros; }
			set { excelAfterExportMacros = value; }
		}

		[DefaultValue(false)]
		public bool ExcelUseOpen
		{
			get { return excelUseOpen; }
			set { excelUseOpen = value; }
		}

		[DefaultValue(ExcelAtType.ActiveCell)]
		public ExcelAtType ExcelAtType
		{
			get { return excelAtType; }
			set { excelAtType = value; }
		}

		public string HeaderBackColor
		{
			get { return headerBackColor; }
			set { headerBackColor = value; }
		}

		[DefaultValue("")]
		public string ExcelAtLocation
		{
			get { return excelAtLocation; }
			set { excelAtLocation = value; }
		}

		[DefaultValue(false)]
		public bool ExcelFileModifyExisting
		{
			get { return excelFileModifyExisting; }
			set { excelFileModifyExisting = value; }
		}

		[DefaultValue(false)]
		public bool SpanInputSource
		{
			get { return spanInputSource; }
			set { spanInputSource = value; }
		}

		[DefaultValue(false)]
		public bool UpperKeywords
		{
			get { return upperKeywords; }
			set { upperKeywords = value; }
		}

		[DefaultValue("")]
		public string FolderImportDirectory
		{
			get { return folderImportDirectory; }
			set { folderImportDirectory = value; }
		}

		[DefaultValue(false)]
		public bool IncludeSQL
		{
			get { return includeSQL; }
			set { includeSQL = value; }
		}

		[DefaultValue(false)]
		public bool AppendDelimiterAtEnd
		{
			get { return appendDelimiterAtEnd; }
			set { appendDelimiterAtEnd = value; }
		}

		[DefaultValue(false)]
		public bool UseCurrentLocale
		{
			get { return useCurrentLocale; }
			set { useCurrentLocale = value; }
		}

		#region ISerializable Members

		/// <summary>
		/// Writing is delegated to ModuleSettings, so this method and the deserialization
		/// constructor must stay paired.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomSerializer(this, info, context);
		}

		/// <summary>
		/// InitializeDefaults is not called here, so any value CustomDeserializer does not restore
		/// keeps its field-initializer value.
		/// </summary>
		public FormatSettings(SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomDeserializer(this, info, context);
		}
		#endregion
	}

	/// <summary>
	/// One column's export options, built from a FastColumn or an ITrl. The ITrl source takes
	/// precedence in ColumnName and DataType.
	/// </summary>
	[Serializable()]
	public sealed class FieldOption
	{
		string formatString;
		int fixedWidth;
		bool isIncluded = true;
		bool isBinary;
		bool isExcludedDatatype;
		Toad.Trl.ITrl columnTrl;
		string binaryOutputSettings;
		bool alwaysSupport;

		/// <summary>
		/// The {0} placeholder receives the datatype name in DataType.
		/// </summary>
		string DATATYPE_UNSUPPORTED_1 = Global.GetString(typeof(FieldOption), "Unsupported datatype for export, {0}");
		private Quest.FastData.FastColumn column;
		private string databaseType;
		public FieldOption()
		{
		}

		/// <summary>
		/// databaseType prefers the column's "DatabaseType" extended property. Without it, the CLR
		/// type name is used, for example "System.String".
		/// </summary>
		public FieldOption(Quest.FastData.FastColumn column, Connection con)
		{
			this.column = column;
			if (column.ExtendedProperties.ContainsKey("DatabaseType"))
			{
				databaseType = column.ExtendedProperties["DatabaseType"].ToString();
			}
			else
			{
				databaseType = column.DataType.ToString();
			}
			Update(con);
		}

		/// <summary>
		/// A null connection skips the check. The flag can only be set true here and is never
		/// cleared, while isBinary is always reset to false.
		/// </summary>
		void Update(Connection con)
		{
			if (con != null && con.IsUnsupportedExportType(databaseType))
			{
				isExcludedDatatype = true;
			}
			isBinary = false;
		}

		public FieldOption(Toad.Trl.ITrl column)
		{
			columnTrl = column;
			UpdateTrl();
		}

		/// <summary>
		/// Only ITrl objects that implement ITrlDatatype are checked. The cast requires
		/// columnTrl.Connection to be a Connection, or an InvalidCastException is thrown.
		/// </summary>
		void UpdateTrl()
		{
			Toad.Trl.ITrlDatatype datatypeColumn = columnTrl as Toad.Trl.ITrlDatatype;

			if (datatypeColumn != null)
			{
				if (((Connection)columnTrl.Connection).IsUnsupportedExportType(datatypeColumn.Datatype))
				{
					isExcludedDatatype = true;
				}
				isBinary = false;
			}
		}

		public string FormatString
		{
			get { return formatString; }
			set { formatString = value; }
		}

		public string BinarySettings
		{
			get { return binaryOutputSettings; }
			set { binaryOutputSettings = value; }
		}

		public bool IsBinary
		{
			get { return isBinary; }
		}

		public string Location
		{
			get
			{
				if (columnTrl == null)
					return string.Empty;
				else
					return columnTrl.Location;
			} 
			// Assigning a location replaces the wrapped ITrl and reruns the datatype check against
			// its connection.
			set
			{
				columnTrl = Toad.Trl.TrlScheme.CreateTrl(value);
				UpdateTrl();
			}
		}

		/// <summary>
		/// The ITrl name wins over the FastColumn name, and with neither source the result is
		/// empty.
		/// </summary>
		public string ColumnName
		{
			get 
			{
				if (columnTrl != null)
				{
					return columnTrl.Name;
				}
				if (column != null)
				{
					return column.ColumnName;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// For an ITrl column, the connection is asked again on every read rather than using
		/// isExcludedDatatype. For a FastColumn, the cached flag is used. A flagged type with
		/// AlwaysSupport false returns DATATYPE_UNSUPPORTED_1 with the type name in place of {0}.
		/// </summary>
		public string DataType
		{
			get
			{
				Toad.Trl.ITrlDatatype datatypeColumn = columnTrl as Toad.Trl.ITrlDatatype;

				if (datatypeColumn != null)
				{
					if (((Connection)columnTrl.Connection).IsUnsupportedExportType(datatypeColumn.Datatype) && !alwaysSupport)
						return string.Format(DATATYPE_UNSUPPORTED_1, datatypeColumn.Datatype);
					return datatypeColumn.Datatype;
				}
				if (column != null)
				{

					if (isExcludedDatatype && !alwaysSupport)
						return string.Format(DATATYPE_UNSUPPORTED_1, databaseType);
					return databaseType;
				}

				return string.Empty;
			}
		}

		public int FixedWidth
		{
			get { return fixedWidth; }
			set { fixedWidth = value; }
		}

		public bool IsIncluded
		{
			get { return isIncluded; }
			set { isIncluded = value; }
		}

		/// <summary>
		/// This reflects the connection check made at construction, or at the last Location
		/// assignment. AlwaysSupport does not change it.
		/// </summary>
		internal bool IsExcludedDatatype
		{
			get { return isExcludedDatatype; }
		}

		/// <summary>
		/// This affects only the text DataType returns, not IsExcludedDatatype.
		/// </summary>
		public bool AlwaysSupport
		{
			get { return alwaysSupport; }
			set { alwaysSupport = value; }
		}
	}
}
