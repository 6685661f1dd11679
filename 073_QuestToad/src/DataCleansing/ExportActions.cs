using System.Collections.Generic;
using Quest.Toad.LocalStorage.Dialogs;

namespace Quest.Toad.DataCleansing
{
	/// <summary>
	/// Where the cleansing engine sends its result: the kinds of export asked for, the local storage
	/// table (database and name) and what happens to it, the CSV and update script files, and the
	/// name of the menu item that asked for a quick export.
	/// </summary>
	public class ExportActions
	{
		public ExportActions(List<ExportType> exportRequests, LocalStorageAction localStorageAction, string databaseName, string tableName,
			bool truncate, string exportCsvFile, string exportUpdateFile)
			: this(exportRequests, localStorageAction, databaseName, tableName, truncate, exportCsvFile, exportUpdateFile, null)
		{
		}

		public ExportActions(List<ExportType> exportRequests, LocalStorageAction localStorageAction, string databaseName, string tableName,
			bool truncate, string exportCsvFile, string exportUpdateFile, string sendToArgs)
		{
			ExportRequests = exportRequests;
			LocalStorageAction = localStorageAction;
			DatabaseName = databaseName;
			TableName = tableName;
			Truncate = truncate;
			ExportCsvFile = exportCsvFile;
			ExportUpdateFile = exportUpdateFile;
			SendToArgs = sendToArgs;
		}

		public List<ExportType> ExportRequests { get; private set; }
		public LocalStorageAction LocalStorageAction { get; private set; }
		public string DatabaseName { get; set; }
		public string TableName { get; set; }
		public bool Truncate { get; private set; }
		public string ExportCsvFile { get; private set; }
		public string ExportUpdateFile { get; private set; }
		public string SendToArgs { get; private set; }
	}
}
