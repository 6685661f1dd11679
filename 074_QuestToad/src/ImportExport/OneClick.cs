namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// The export template the one-click exports start from: an Excel instance export of the
	/// sources the action adds under Tables or Queries, written to the active workbook's
	/// current cell with a header row.
	/// </summary>
	internal static class OneClick
	{
		internal const string ExportOneClick =
			"<ExportList>" +
				"<Quest.Toad.ImportExport.ExportEngine>" +
					"<FileConfiguration ExcelFile=\"False\" Clipboard=\"False\" FileFormatType=\"ExcelInstance\" FileName=\"\" FileOverwrite=\"True\" FileSuffix=\"\" FileDirectory=\"\" FileExtension=\"xlsx\" Delimiter=\",\" QuoteChar=\"&quot;\" HeaderRow=\"True\" AlwaysQuoteString=\"True\" RowsIncrement=\"5000\" LineFeed=\"Windows\" Width=\"50\" TableScript=\"False\" IncludeSQL=\"False\" AppendDelimiterAtEnd=\"False\" UseCurrentLocale=\"False\" SchemaAppend=\"False\" Encoding=\"Unicode (UTF-8)\" BlockInsert=\"False\" BlockInsertValue=\"500\" IdentityInsert=\"False\" Overwrite=\"False\" OnlyQuoteWhenNeeded=\"False\" UpperKeywords=\"False\" ExcelUseOpen=\"True\" AddExcelWorksheetsAsNeeded=\"True\" HeaderBackColor=\"LightGray\" ExcelAutoFitColumns=\"True\" ExcelBeforeExportMacros=\"\" ExcelAfterExportMacros=\"\" ExcelAtType=\"ActiveCell\" ExcelAtLocation=\"\" ClearWorksheet=\"False\" AppendTimeStampToNamedWorksheet=\"False\" AppendExistingAccessTable=\"False\" SingleAccessTableName=\"\" AccessRecreate=\"False\" AccessTruncate=\"False\"/>" +
					"<Tables/>" +
					"<Queries/>" +
					"<Options/>" +
				"</Quest.Toad.ImportExport.ExportEngine>" +
			"</ExportList>";
	}
}
