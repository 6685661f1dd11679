using System;
using Quest.Toad.Db;
using Quest.Toad.Db.ScriptDebugger;
using Quest.Toad.Editor;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Joins the debugger to the editors: where execution stopped last, the editor that shows a
	/// code location, halting the session, and what the current session allows.
	/// </summary>
	public static class DebugMediator
	{
		private static CodeLocation lastLocation;

		static DebugMediator()
		{
			NotificationManager.DebugStopEvent += delegate(object sender, DebugExecutionArgs args)
			{
				if (args.State != ExecutionState.Done)
				{
					lastLocation = args.Location;
				}
			};
			NotificationManager.DebugEndedEvent += delegate(object sender, ConnectionEventArgs args)
			{
				lastLocation = null;
			};
		}

		/// <summary>Where execution stopped last, or null when no session is stopped.</summary>
		public static CodeLocation LastLocation
		{
			get { return lastLocation; }
		}

		/// <summary>The code being debugged is a script (not stored code).</summary>
		public static bool IsScript
		{
			get { return lastLocation != null && lastLocation.CodeTrl is ScriptTrl; }
		}

		/// <summary>Whether the debugger of the stopped code can step backwards.</summary>
		public static bool CanStepBackwards
		{
			get
			{
				if (lastLocation == null)
				{
					return false;
				}
				IDebugProvider provider = DebugClient.Provider(lastLocation.CodeTrl);
				return provider != null && provider.CanStepBack;
			}
		}

		/// <summary>Whether the licence includes the debugger for the connection's platform.</summary>
		public static bool DebuggerLicensed(IConnection connection)
		{
			if (connection == null)
			{
				return false;
			}
			switch (connection.Type)
			{
				case "MySQL":
					return MapValidation.CurrToadOptions.MySQLDebugger;
				case "SqlServer":
					return MapValidation.CurrToadOptions.SqlServerDebugger;
				case "Oracle":
					return MapValidation.CurrToadOptions.OracleDebugger;
				case "Sybase":
					return MapValidation.CurrToadOptions.SybaseDebugger;
				default:
					return false;
			}
		}

		/// <summary>
		/// Shows the location in the editor that holds its code (an open one, else a new one) and
		/// remembers it as the last location; returns that editor.
		/// </summary>
		public static EditorForm FocusCodeLocation(CodeLocation location)
		{
			lastLocation = location;
			if (location == null)
			{
				return null;
			}
			EditorForm editor = null;
			foreach (object document in Global.MainForm.Documents)
			{
				EditorForm form = document as EditorForm;
				if (form != null && Array.IndexOf(form.GetCodeTrls(), location.CodeTrl) >= 0)
				{
					editor = form;
					Global.MainForm.ActiveDocument = form;
					break;
				}
			}
			if (editor == null)
			{
				editor = EditorForm.NewEditorForm(location.CodeTrl);
			}
			editor.GoToCodeLocation(location);
			return editor;
		}

		/// <summary>Ends the debug session of the stopped code.</summary>
		public static void HaltDebugging()
		{
			if (lastLocation != null)
			{
				DebugClient.CloseDebugging((Connection)lastLocation.CodeTrl.Connection);
			}
			lastLocation = null;
		}
	}
}
