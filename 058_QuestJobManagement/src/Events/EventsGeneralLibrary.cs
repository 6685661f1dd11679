using System;

namespace Quest.JobManagement.Events
{
	/// <summary>
	/// Method for handling application events
	/// </summary>
	public delegate void SomeActionHandler(object sender, ActionEventArgs e);

	/// <summary>
	/// Destination of a generated script.
	/// </summary>
	public enum ScriptAction
	{
		/// <summary>
		/// Script to a new querey window
		/// </summary>
		ToNewQueryWindow = 1,
		/// <summary>
		/// Script to a file
		/// </summary>
		ToFile = 2,
		/// <summary>
		/// Script to a clipboard
		/// </summary>
		ToClipboard = 3
	}

	/// <summary>
	/// Method for handling scripting events
	/// </summary>
	public delegate void ScriptHandler(object sender, ScriptEventArgs e);

	/// <summary>
	/// For Script "Object" Action
	/// </summary>
	public enum SQLServerObjectAction
	{
		/// <summary>
		/// No explicit values, so these run from Created = 0 to Deleted = 3; inserting a member
		/// renumbers the ones after it.
		/// </summary>
		Created,
		Altered,
		Rename,
		Deleted
	}

	/// <summary>
	/// MSSQL objects
	/// </summary>
	public enum SQLServerObjects
	{
		/// <summary>
		/// Starts at 1, so 0 is not a defined object kind; each member after it takes the previous
		/// value plus one.
		/// </summary>
		Operator = 1,
		Database,
		BackupDevice,
		Alert,
		User,
		Login,
		Server,
		ServerAgent,
		ServerRole,
		DatabaseRole,

		/// <summary>
		/// Numbering runs on without a break past the blank line, so JobStep is 11; adding a member
		/// above it shifts every value below.
		/// </summary>
		JobStep,
		StoredProcedure,
		ExtendedStoredProcedure,
		UserDefinedDataType,
		UserDefinedFunction,
		Job,
		JobSchedule,
		View,
		Default,
		Rule,
		Table,
		Index,
		FileGroup,
		Trigger,
		Constraint,
		ForeignKey,
		Column,
		LogFile,
		Synonym,
		Schema,
		Credential,
		Assembly,
		LinkedServer,
		Statistics
	}
}
