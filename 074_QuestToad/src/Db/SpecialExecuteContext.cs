/*
 * Holds the state for executing one SQL chunk: the SQL text, the connections, parameters, the
 * result, and how the statement should be processed. Sql is computed lazily from the chunk until
 * Chunk is reassigned or SetSql replaces it. Pre-process handlers form a stack. The newest handler
 * runs first, and the first one that changes Processing away from PassThrough stops the rest.
 * Removal must follow the reverse order of adding.
 */
namespace Quest.Toad.Db
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using Quest.Toad.Exceptions;
	using Quest.Toad.Parser;
	using Quest.Toad.Util;
	using Quest.Toad.Util.Iterators;
	using Quest.Toad.VirtualViews;

	public sealed class SpecialExecuteContext
	{
		/// <summary>
		/// PassThrough is the default value of the processing field and the only value that lets
		/// CallPreProcessHandler continue to the next handler.
		/// </summary>
		public enum SpecialExecuteProcessing
		{
			PassThrough = 0,
			ReParse = 1,
			Replace = 2,
			SetSQL = 3,
			Ignore = 4,
		}

		public delegate void PreProcessEventHandler(object sender, PreProcessEventArgs args);

		public sealed class PreProcessEventArgs
		{
			public readonly SpecialExecuteContext Context;
			public readonly object Tag;

			internal PreProcessEventArgs(SpecialExecuteContext context, object tag)
			{
				Context = context;
				Tag = tag;
			}
		}

		private sealed class PreProcessHandler
		{
			public PreProcessEventHandler Handler;
			public object Tag;

			public PreProcessHandler(PreProcessEventHandler handler, object tag)
			{
				Handler = handler;
				Tag = tag;
			}
		}

		internal sealed class StackTraceEntry
		{
			public string FileName;
			public int Line;

			public StackTraceEntry(string fileName, int line)
			{
				Line = line;
				FileName = fileName;
			}
		}

		private SpecialExecuteProcessing processing;
		private object result;
		private object[] parameters;
		private DirectoryInfo workingDirectory;
		private IParserChunk chunk;
		private string sql;
		private Connection connection;
		private Connection nextConnection;
		private IDbConnection dbConnection;
		private Hashtable extraProperties;
		private PredefinedParameterCollection identifiers;
		private List<PreProcessHandler> preProcessHandlers;
		private List<StackTraceEntry> stackTrace;
		private int line;
		private string fileName;
		private bool executedFromEditor;
		private bool useCLP;
		private bool allowProcessing = true;

		/// <summary>
		/// Having any subscriber here is what makes Debugging true.
		/// </summary>
		internal EventHandler BeforeExecute;

		public SpecialExecuteContext(Connection connection)
		{
			this.connection = connection;
		}

		internal void DoBeforeExecute()
		{
			if (BeforeExecute != null)
			{
				// Subscribers receive null for both sender and event arguments.
				BeforeExecute(null, null);
			}
		}

		internal bool Debugging
		{
			get { return BeforeExecute != null; }
		}

		public SpecialExecuteProcessing Processing
		{
			get { return processing; }
			set { processing = value; }
		}

		internal List<StackTraceEntry> StackTrace
		{
			get
			{
				if (stackTrace == null)
				{
					stackTrace = new List<StackTraceEntry>();
				}
				return stackTrace;
			}
		}

		public bool AllowProcessing
		{
			get { return allowProcessing; }
			set { allowProcessing = value; }
		}

		public IParserChunk Chunk
		{
			get { return chunk; }
			set
			{
				// Clearing the cached text makes the next Sql read derive it from the new chunk.
				chunk = value;
				sql = null;
			}
		}

		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public int Line
		{
			get { return line; }
			set { line = value; }
		}

		public void SetSql(string sql)
		{
			this.sql = sql;
		}

		public string Sql
		{
			get
			{
				// Caches the trimmed chunk text on first read; a value set through SetSql is
				// returned as is.
				if (sql == null && chunk != null)
				{
					sql = chunk.Text.Trim();
				}
				return sql;
			}
		}

		public object[] Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		public Connection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		public Connection NextConnection
		{
			get { return nextConnection; }
			set { nextConnection = value; }
		}

		public IDbConnection DbConnection
		{
			get { return dbConnection; }
			set { dbConnection = value; }
		}

		public Hashtable ExtraProperties
		{
			get
			{
				if (extraProperties == null)
				{
					extraProperties = new Hashtable();
				}
				return extraProperties;
			}
		}

		public PredefinedParameterCollection Identifiers
		{
			get
			{
				// The field is assigned before AssignPredefinedBinds runs, so that call can read
				// Identifiers again without recursing and will receive the same collection.
				if ((object)identifiers == null)
				{
					identifiers = new PredefinedParameterCollection();
					GlobalVariablesContents.AssignPredefinedBinds(this);
				}
				return identifiers;
			}
		}

		public object Result
		{
			get { return result; }
			set { result = value; }
		}

		public bool ExecutedFromEditor
		{
			get { return executedFromEditor; }
			set { executedFromEditor = value; }
		}

		public bool UseCLP
		{
			get { return useCLP; }
			set { useCLP = value; }
		}

		public DirectoryInfo WorkingDirectory
		{
			get
			{
				if (workingDirectory == null)
				{
					// Defaults to the process's current directory at the time of the first read,
					// not at construction.
					workingDirectory = new DirectoryInfo(Directory.GetCurrentDirectory());
				}
				return workingDirectory;
			}
			set { workingDirectory = value; }
		}

		public void AddPreProcessHandler(PreProcessEventHandler handler, object tag)
		{
			if (preProcessHandlers == null)
			{
				preProcessHandlers = new List<PreProcessHandler>();
			}
			// Inserting at index 0 makes the list a stack, with the newest handler first.
			preProcessHandlers.Insert(0, new PreProcessHandler(handler, tag));
		}

		public void RemovePreProcessHandler(PreProcessEventHandler handler)
		{
			if (preProcessHandlers != null && preProcessHandlers.Count > 0)
			{
				// Only the most recently added handler may be removed; any other handler raises
				// the mismatch error. On a null or empty list the call does nothing.
				if (preProcessHandlers[0].Handler != handler)
				{
					throw new InformationException(Global.GetString(typeof(SpecialExecuteContext), "Mismatch block script functions"));
				}
				preProcessHandlers.RemoveAt(0);
			}
		}

		public void CallPreProcessHandler()
		{
			if (preProcessHandlers != null)
			{
				// Iterates through IterIsolate rather than the list directly, newest handler
				// first, giving each handler its own registered tag.
				foreach (PreProcessHandler handler in new IterIsolate(preProcessHandlers))
				{
					handler.Handler(this, new PreProcessEventArgs(this, handler.Tag));
					if (Processing != SpecialExecuteProcessing.PassThrough)
					{
						break;
					}
				}
			}
		}
	}
}
