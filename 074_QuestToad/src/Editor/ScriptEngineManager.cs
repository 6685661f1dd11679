using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The script engines of one editor and the database connection they share: creates engines,
	/// asks before running ones are cancelled, switches the shared connection's schema. Across
	/// editors it tells which engines run on a database connection.
	/// </summary>
	public class ScriptEngineManager : IDisposable
	{
		private static readonly List<ScriptEngine> allEngines = new List<ScriptEngine>();

		private readonly ISqlDocument owner;
		private readonly List<ScriptEngine> engines = new List<ScriptEngine>();
		private IDbConnection dbConnection;

		public ScriptEngineManager(ISqlDocument owner)
		{
			this.owner = owner;
		}

		/// <summary>The editor's own database connection, once allocated.</summary>
		public IDbConnection DbConnection
		{
			get { return dbConnection; }
		}

		public void AllocateDbConnection()
		{
			if (dbConnection == null && owner.Connection != null)
			{
				dbConnection = ((Connection)owner.Connection).Db(ConnectionType.Default);
			}
		}

		/// <summary>A new engine on the editor's connection, or null without a connection.</summary>
		public ScriptEngine CreateScriptEngine()
		{
			if (owner.Connection == null)
			{
				return null;
			}
			AllocateDbConnection();
			ScriptEngine engine = new ScriptEngine(owner.Connection, this);
			AddCustomScriptEngine(engine);
			return engine;
		}

		/// <summary>Lets the manager track an engine made elsewhere.</summary>
		public void AddCustomScriptEngine(ScriptEngine engine)
		{
			lock (allEngines)
			{
				engines.RemoveAll(e => !e.IsAlive);
				engines.Add(engine);
				allEngines.RemoveAll(e => !e.IsAlive);
				allEngines.Add(engine);
			}
		}

		public IEnumerable<ScriptEngine> ActiveEngines
		{
			get
			{
				lock (allEngines)
				{
					return engines.FindAll(e => e.IsAlive);
				}
			}
		}

		public bool IsAlive
		{
			get
			{
				lock (allEngines)
				{
					return engines.Exists(e => e.IsAlive);
				}
			}
		}

		/// <summary>
		/// True when nothing runs, or when the user agrees to cancel what runs (before running
		/// another script, or before closing), which is then cancelled.
		/// </summary>
		public bool AskCancel(bool beforeExecute)
		{
			if (!IsAlive)
			{
				return true;
			}
			DialogResult answer = ConfirmationForm.Show(beforeExecute ? Confirmations.CancelRunningScript : Confirmations.CancelQueriesOnClose,
				ConfirmationButtons.YesNo, SystemIcons.Question, Global.ApplicationTitle,
				Global.GetString(typeof(ScriptEngineManager), "A script is running in this editor. Cancel it?"));
			if (answer != DialogResult.Yes)
			{
				return false;
			}
			Cancel();
			return true;
		}

		public void Cancel()
		{
			foreach (ScriptEngine engine in ActiveEngines)
			{
				engine.Cancel();
			}
		}

		/// <summary>Switches the shared connection to the schema for the engine; returns it.</summary>
		public IDbConnection ChangeSchema(ScriptEngine engine, string schema)
		{
			AllocateDbConnection();
			Connection connection = (Connection)owner.Connection;
			if (dbConnection != null && schema != connection.CurrentSchema(dbConnection))
			{
				connection.ChangeSchema(dbConnection, schema);
			}
			return dbConnection;
		}

		/// <summary>Takes the connection an engine moved to as the editor's connection.</summary>
		public IDbConnection ChangeControlsConnectionSilently(IDbConnection connection)
		{
			dbConnection = connection;
			return dbConnection;
		}

		/// <summary>
		/// Waits until no other engine runs on the engine's database connection (which can run one
		/// query at a time); false when the engine was cancelled meanwhile.
		/// </summary>
		public static bool WaitForConnection(ScriptEngine engine)
		{
			while (OtherActiveScriptEngines(engine) != null)
			{
				if (!engine.IsAlive)
				{
					return false;
				}
				Thread.Sleep(100);
			}
			return true;
		}

		/// <summary>The descriptions of the other engines running on the engine's connection, or null.</summary>
		public static string OtherActiveScriptEngines(ScriptEngine engine)
		{
			StringBuilder sb = new StringBuilder();
			lock (allEngines)
			{
				foreach (ScriptEngine other in allEngines)
				{
					if (other != engine && other.IsAlive && other.DbConnection != null && other.DbConnection == engine.DbConnection)
					{
						sb.Append(Environment.NewLine).Append(other.Description);
					}
				}
			}
			return sb.Length > 0 ? sb.ToString() : null;
		}

		/// <summary>False (after telling the user) when a script runs on the database connection.</summary>
		public static bool CheckRunningScripts(IDbConnection connection)
		{
			lock (allEngines)
			{
				if (!allEngines.Exists(e => e.IsAlive && e.DbConnection == connection))
				{
					return true;
				}
			}
			ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Information, Global.ApplicationTitle,
				Global.GetString(typeof(ScriptEngineManager), "A script is running on this connection. Wait for it to finish or cancel it."));
			return false;
		}

		public void Dispose()
		{
			Cancel();
			if (dbConnection != null && owner.Connection != null)
			{
				((Connection)owner.Connection).Release(dbConnection);
			}
			dbConnection = null;
		}
	}
}
