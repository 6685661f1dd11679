/*
 * Holds the settings an execute-script tour passes on as ITourEventArgs: the connection mediator
 * and description, the input SQL, storage type, database, table and dataset names, and snapshot
 * and truncate flags.
 */
using System;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Automation.AutomationTours.ExecuteScriptTour
{
	public sealed class ExecuteScriptTourEventArgs : EventArgs, CommonEventArgs.ITourEventArgs
	{
		public ConnectMediator Mediator { get; set; }

		public Workflow.Activities.Database.ConnectionDescription ConnectionDescriptionTS { get; set; }
		/// <summary>
		/// Input sql statement
		/// </summary>
		public CommonEventArgs.InputSqlStatementEventArgs InputDatasetSql { get; set; }		

		public StorageType StorageType { get; set; }

		public string DatabaseName { get; set; }

		public string TableName { get; set; }

		public bool IsSnapshot { get; set; }

		public bool TruncateTable { get; set; }

		public string DatasetName { get; set; }

		public bool TruncateDataset { get; set; }
		
		/// <summary>
		/// Defaults: empty table and dataset names, IsSnapshot and TruncateTable true,
		/// TruncateDataset false, DatabaseName null.
		/// </summary>
		public ExecuteScriptTourEventArgs()
		{
			this.DatasetName = string.Empty;
			this.TableName = string.Empty;
			this.DatasetName = string.Empty;
			this.IsSnapshot = true;
			this.TruncateTable = true;
		}
	}
}
