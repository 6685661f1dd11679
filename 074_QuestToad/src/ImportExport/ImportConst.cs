/*
 * String keys that name the settings of an import: the source file and format, column mappings,
 * excluded, static and normalized columns, multi-range items, new-table definitions, folder and
 * query sources, and SharePoint list options. Because these are const, each value is copied into
 * every caller at compile time, so a changed value only reaches code that is rebuilt against it.
 * If these keys are written out and read back, changing a value also stops text written earlier
 * from matching.
 */
namespace Quest.Toad.ImportExport
{
    /// <summary>
    /// Holds only constants, which are read through the type name. An instance of this struct would
    /// carry no data.
    /// </summary>
    public struct ImportConst
    {
        public const string tagFormatIndex = "FormatIndex";
        public const string tagFileName = "FileName";
        public const string tagTrl = "Trl";
        public const string tagMappingList = "MappingList";
        public const string tagMappingItem = "MappingItem";
        /// <summary>
        /// Has the same text, "Value", as tagValue, so the two constants are interchangeable and a
        /// lookup by either one finds the same key.
        /// </summary>
        public const string tagFixedItemValue = "Value";
        public const string tagFixedList = "FixedList";
        public const string tagFixedItem = "FixedItem";
        public const string tagExcludedColumnList = "ExcludedColumns";
        public const string tagExcludedColumn = "ExcludedColumn";
        public const string tagExcludedColumnIndex = "ExcludedColumnIndex";
        public const string tagExcludedColumnName = "ExcludedColumnName";
        /// <summary>
        /// Follows the same list, entry and field pattern as the excluded and normalized groups.
        /// StaticColumns is the collection name, StaticColumn is one entry, and StaticColumnName
        /// and StaticColumnValue are that entry's parts.
        /// </summary>
        public const string tagStaticColumnList = "StaticColumns";
        public const string tagStaticColumn = "StaticColumn";
        public const string tagStaticColumnName = "StaticColumnName";
        public const string tagStaticColumnValue = "StaticColumnValue";
        public const string tagNormalizedColumnList = "NormalizedColumns";
        public const string tagNormalizedColumn = "NormalizedColumn";
        public const string tagNormalizedColumnIndex = "NormalizedColumnIndex";
        public const string tagNormalizedColumnName = "NormalizedColumnName";
        public const string tagNormalizeHeaderColumn = "NormalizeHeaderColumn";
        /// <summary>
        /// The value text must stay letter for letter as declared. Editing its spelling changes the
        /// key itself, not only the constant's name.
        /// </summary>
        public const string tagNormalizeValueColoum = "NormalizeValueColoum";
        public const string tagMultiList = "MultiList";
        public const string tagMultiListName = "MultiListName";
        public const string tagMultiItem = "MultiItem";
        public const string tagMultiItemName = "MultiItemName";
        public const string tagMultiItemRow = "MultiItemRow";
        public const string tagMultiItemColumn = "MultiItemColumn";
        public const string tagMultiItemEndRow = "MultiItemEndRow";
        public const string tagMultiItemEndColumn = "MultiItemEndColumn";
        public const string tagMultiItemColumnHeaders = "MultiItemColumnHeaders";
        public const string tagMultiItemTranspose = "MultiItemTranspose";
        public const string tagMultiItemFilter = "MultiItemFilter";
        public const string tagQuote = "Quote";
        public const string tagDelimiter = "Delimiter";
        public const string tagColumnNames = "ColumnNames";
        /// <summary>
        /// Has the same text as tagBlankAsNull further down. Likewise, tagDataRow and
        /// tagFirstDataRow both hold "FirstDataRow", so each pair gives one key two constant names.
        /// </summary>
        public const string tagBlank = "BlankAsNull";
        public const string tagEncoding = "Encoding";
        public const string tagDataRow = "FirstDataRow";
        public const string tagStartRow = "StartRow";
        public const string tagTruncate = "Truncate";
        public const string tagNewTableName = "NewTableName";
        public const string tagNewTableColType = "NewTableColType";
        public const string tagNewTableColSize = "NewTableColSize";
        public const string tagRecreateTable = "RecreateTable";
        public const string tagNewTableDefinition = "NewTableDefinition";
        public const string tagNewTableColumn = "NewTableColumn";
        public const string tagNewTableColumnName = "ColumnName";
        public const string tagNewTableColumnIsPK = "IsPK";
        public const string tagNewTableColumnType = "ColumnType";
        public const string tagNewTableColumnNotNull = "NotNull";
        public const string tagNewTableColumnDefaultOnError = "DefaultOnError";
        public const string tagNewTableZOSDB = "NewTableZOSDB";
        public const string tagNewTableTableSpace = "NewTableTableSpace";
        public const string tagIdentity = "Identity";
        public const string tagSpanInputSource = "SpanInputSource";
        public const string tagBlockInsertValue = "BlockInsertValue";
        public const string tagKey = "Key";
        public const string tagValue = "Value";
        public const string tagBlankAsNull = "BlankAsNull";
        public const string tagFirstDataRow = "FirstDataRow";
        public const string tagDiscardFile = "DiscardFile";
        public const string tagImportQuery = "ImportQuery";
        public const string tagLoadQueryFromFile = "LoadQueryFromFile";
        /// <summary>
        /// The constant's name and its value differ ("HeterogenousImport"). A search for the stored
        /// text must use the value, not the constant name.
        /// </summary>
        public const string tagHeterogeneous = "HeterogenousImport";
        public const string tagQueryConnection = "QueryConnection";
        public const string tagQueryBody = "QueryBody";
        public const string tagFolderUseDate = "UseDate";
        public const string tagFolderToDate = "ToDate";
        public const string tagFolderFromDate = "FromDate";
        public const string tagFolderFileFilter = "FileFilter";
        public const string tagFolder = "Folder";
        public const string tagFolderImportType = "FolderImportType";
        public const string tagImportFolder = "ImportFolder";
        public const string tagSPListName = "SPListName";
        public const string tagExcludeSPCreateModifyInfo = "ExcludeSPCreateModifyInfo";
        public const string tagExcludeSPListHiddenColumns = "ExcludeSPListHiddenColumns";
        public const string tagExcludeSPListReadOnlyColumns = "ExcludeSPListReadOnlyColumns";
        public const string tagExcludeSPListTitleColumnsETC = "ExcludeSPListTitleColumnsETC";
        public const string useRegionalSettings = "UseRegionalSettings";
        public const string createSnapshot = "CreateSnapshot";
    }
}
