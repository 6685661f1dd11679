using System;
using Quest.FastData;

namespace Quest.Toad.Db
{
	/// <summary>
	/// Result of executing one statement: what ran, where, when, how long, and either its result
	/// (a table, a list of tables or a message) or the exception it raised.
	/// </summary>
	public class CommandResult : ICloneable
	{
		public IConnection Connection;
		public IFastDataAdapter Adapter;
		/// <summary>The statement text as shown to the user.</summary>
		public string Command;
		public object Result;
		public Exception Exception;
		public string DefaultSchema;
		public string FileName;
		public int Line;
		public Guid ScriptGuid;
		/// <summary>When execution started; set when the result is created.</summary>
		public DateTime ExecutionTime = DateTime.Now;
		public TimeSpan ExecutionDuration;
		/// <summary>The output parameters of a procedure call, else null.</summary>
		public System.Data.IDataParameter[] OutputParameters;
		/// <summary>The caption of the result (what the grid's menus show for it); copied by Clone.</summary>
		public object Tag;

		public CommandResult()
		{
		}

		public CommandResult(IConnection connection, IFastDataAdapter adapter, object result)
		{
			Connection = connection;
			Adapter = adapter;
			Result = result;
		}

		public CommandResult(IConnection connection)
		{
			Connection = connection;
		}

		public CommandResult(IConnection connection, IFastDataAdapter adapter, object result, DateTime executionTime, TimeSpan executionDuration, Exception exception, string fileName, int line, string defaultSchema)
			: this(connection, adapter, result)
		{
			ExecutionTime = executionTime;
			ExecutionDuration = executionDuration;
			Exception = exception;
			FileName = fileName;
			Line = line;
			DefaultSchema = defaultSchema;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
