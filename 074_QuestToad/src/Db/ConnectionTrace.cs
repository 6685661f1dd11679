/*
 * Sends connection trace entries to the output window, appends them to a log file in the
 * application data directory, or both, depending on two global settings. One StreamWriter is
 * opened lazily on the first file write and then kept open. CloseTrace releases it, and the next
 * write reopens it in append mode. The file name constant doubles as the lock object that
 * serializes writes and closes. The toolbar check items created here keep the settings in step
 * with their pressed state, and ShowLog and DeleteLog close the writer before using the file.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using Quest.Toad.ActionManagement;
using Quest.Toad.Editor;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.ScriptResults;
using Quest.Toad.Util;
using DevExpress.XtraBars;

namespace Quest.Toad.Db
{
	/// <summary>
	/// This class is used on the database connection object when a connection is opened, so that performance can be
	/// analyzed, and that connections can be verified as they perform certain actions.
	/// </summary>
	public static class ConnectionTrace
	{
		/// <summary>
		/// This string instance is also the monitor taken by every lock in this class.
		/// </summary>
		const string traceFilename="ConnectionTrace.log";
		/// <summary>
		/// Null while closed, and only read or changed while the lock is held.
		/// </summary>
		static StreamWriter traceFile;

		#region Add Entry
		public static void AddEntry(Connection connection, IDbConnection dbConnection, string entry, string sql)
		{
			lock (traceFilename)
			{
				if (Global.Settings.EnabledExecutionTraceOutput)
				{
					OutputEventArgs.OutputCategory cat = new OutputEventArgs.OutputCategory(Global.GetString(typeof(ConnectionTrace), "Execution trace"), connection, dbConnection);
					if (!string.IsNullOrEmpty(sql))
					{
						// The sql comes before the entry text; for example, sql "SELECT 1" with
						// entry "Execute" gives "SELECT 1 Execute".
						NotificationManager.SendOutput(connection, cat, string.Format("{1} {0}", entry, sql));
					}
					else
					{
						NotificationManager.SendOutput(connection, cat, entry);
					}
				}

				if (Global.Settings.EnabledExecutionTraceFile)
				{
					try
					{
						if (traceFile == null)
						{
							traceFile = File.AppendText(Path.Combine(Global.ApplicationDataDirectory, traceFilename));
						}
						// Each newline in the entry gets a -- prefix, so a multi-line entry stays
						// a SQL comment above the statement line written next.
						traceFile.WriteLine("-- {0}: {1}: {2}: {3}", DateTime.Now, Global.GetString(typeof(ConnectionTrace), "Execution trace"), OutputStorageHandler.ConnectionString(connection, dbConnection), entry.Replace("\n", "\n--"));
						if (!string.IsNullOrEmpty(sql))
						{
							traceFile.WriteLine("{0}{1}", sql, connection.StatementTerminator);
						}
						traceFile.Flush();
					}
					catch (IOException)
					{
						//Somebody might have this open in an editor, so disable trace
						Global.Settings.EnabledExecutionTraceFile = false;
						// The setting is already off, so the lock is released while the dialog
						// shows and other threads are not held up. It is then retaken so the exit
						// made by the surrounding lock statement stays balanced.
						Monitor.Exit(traceFilename);
						if (!Global.BatchMode)
						{
							ConfirmationForm.Show(Global.ApplicationTitle, Global.GetString(typeof(ConnectionTrace), "Couldn't open file for connection trace. Disabling trace"));
						}
						Monitor.Enter(traceFilename);
						try
						{
							if (traceFile != null)
							{
								traceFile.Close();
							}
						}
						catch (IOException)
						{
						}
						// Cleared even if Close threw, so a later write, after the setting is
						// turned back on, opens a fresh writer.
						traceFile = null;
					}
				}
			}
		}

		public static bool TraceEnabled => Global.Settings.EnabledExecutionTraceFile || Global.Settings.EnabledExecutionTraceOutput;

		/// <summary>
		/// Closes the trace file
		/// </summary>
		public static void CloseTrace()
		{
			lock (traceFilename)
			{
				if (traceFile != null)
				{
					traceFile.Close();
					traceFile = null;
				}
			}
		}
		#endregion

		#region Menu items
		public static void FileTrace(object sender, DevExpress.XtraBars.ItemClickEventArgs args)
		{
			// Assigns the setting from the button state and tests the assigned value, so only
			// turning the setting off closes the file.
			if (!(Global.Settings.EnabledExecutionTraceFile = ((BarButtonItem)args.Item).Down))
			{
				//We only close the file, the next trace will open the file
				CloseTrace();
			}
		}

		public static void OutputTrace(object sender, DevExpress.XtraBars.ItemClickEventArgs args)
		{
			Global.Settings.EnabledExecutionTraceOutput = ((BarButtonItem)args.Item).Down;
		}

		public static BarItem CreateFileItem(UIActionEntry entry, BarManager manager)
		{
			BarButtonItem item = new ActionControlItem(entry, manager);
			item.ButtonStyle = BarButtonStyle.Check;
			item.Down = Global.Settings.EnabledExecutionTraceFile;
			item.DownChanged += FileTrace;
			return item;
		}

		public static BarItem CreateOutputItem(UIActionEntry entry, BarManager manager)
		{
			BarButtonItem item = new ActionControlItem(entry, manager);
			item.ButtonStyle = BarButtonStyle.Check;
			item.Down = Global.Settings.EnabledExecutionTraceOutput;
			item.DownChanged += OutputTrace;
			return item;
		}
		#endregion

		#region Utility methods
		/// <summary>
		/// Opens the log in the editor
		/// </summary>
		public static void ShowLog()
		{
			// Releases the open writer before the editor opens the same file.
			CloseTrace();

			EditorForm ef = new EditorForm();
			ef.DoFileOpen(Path.Combine(Global.ApplicationDataDirectory, traceFilename));
			Global.MainForm.AddDocument(ef);
		}
		
		/// <summary>
		/// Deletes the connection trace log
		/// </summary>
		public static void DeleteLog()
		{
			// The writer has to be closed before the file can be deleted; a later trace write
			// creates a new file.
			CloseTrace();

			//Delete the log
			string logName = Path.Combine(Global.ApplicationDataDirectory, traceFilename);
			if (File.Exists(logName))
			{
				File.Delete(logName);
			}
		}
		#endregion
	}
}
