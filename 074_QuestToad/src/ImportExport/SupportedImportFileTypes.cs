namespace Quest.Toad.ImportExport
{
	/// <summary>Reader format indexes (ImportData.AssignReaderToImportData) that are named in code.</summary>
	public enum SupportedImportFileTypes
	{
		SharePointLists = 30
	}
}
