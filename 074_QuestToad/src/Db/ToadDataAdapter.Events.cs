/*
 * Defines the adapter's public events, the argument type handed to row pre/post-processing
 * handlers, and the properties that expose read progress, liveness and settings. Each event
 * forwards to a private delegate field, which the read and update code invokes directly. ReadRows
 * is the row limit that the background read loop pauses at. Setting it under the adapter's own
 * monitor wakes a reader that is waiting there. The Raise helpers move PausingRead, Done and, on
 * request, SchemaReady onto the UI thread through Global.Invoke when the caller is not already on
 * it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using Quest.FastData;
using Quest.Toad.ImportExport;
using Quest.Toad.Trl;
using Quest.Toad.Exceptions;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter
	{
		public class PrePostProcessArgs : EventArgs
		{
			/// <summary>
			/// Row values handed to a handler; the field is public and writable, so a handler may
			/// change entries or assign a whole new array.
			/// </summary>
			public object[] Data;
			public readonly FastTable Table;
			/// <summary>The step of the read the row is handed on at.</summary>
			public ProcessPhase Phase = ProcessPhase.Fetch;

			public enum ProcessPhase
			{
				Fetch
			}

			public PrePostProcessArgs(object[] data, FastTable table)
			{
				Data = data;
				Table = table;
			}
		}

		public delegate void PrePostProcessHandler(object sender, PrePostProcessArgs args);

        /******************** Events *******************/
        #region Public event members
        public event EventHandler Done
		{
			add { done += value; }
			remove { done -= value; }
		}

		public event FastTableHandler PausingRead
		{
			add { pausingRead += value; }
			remove { pausingRead -= value; }
		}

		public event FastTableHandler SchemaReady
		{
			add { schemaReady += value; }
			remove { schemaReady -= value; }
		}

		public event EventHandler BeforeExecutionSetup
		{
			add { beforeExecuteSetup += value; }
			remove { beforeExecuteSetup -= value; }
		}

		public event EventHandler AfterExecutionSetup
		{
			add { afterExecuteSetup += value; }
			remove { afterExecuteSetup -= value; }
		}

		public EventHandler NotificationClickHandler
		{
			get { return notificationClickHandler; }
			set { notificationClickHandler = value; }
		}

		public event PrePostProcessHandler PrePostProcess
		{
			add { prePostProcess += value; }
			remove { prePostProcess -= value; }
		}

		private PrePostProcessHandler prePostProcess;

		private ExportEngine.LogEventHandler logHandler;
		internal event ExportEngine.LogEventHandler LogEventHandler
		{
			add { logHandler += value; }
			remove { logHandler -= value; }
		}

        /// <summary>
        /// Does nothing when no log handler is attached; args is passed through unformatted.
        /// </summary>
        private void LogEvent(string message, LogEventType eventType, params object[] args)
        {
            if (logHandler != null)
            {
                logHandler(message, eventType, args);
            }
        }

		#endregion

		#region Public properties
		public Connection Connection
		{
			get { return connection; }
		}

		public CommandResult CommandResult
		{
			get { return result; }
		}

		public string OriginalSql
		{
			get { return originalSql; }
			set { originalSql = value; }
		}

		public IUpdatableColumnsSql UpdatableColumnsSql
		{
			get { return iUpdatableColumnsSql; }
			set { iUpdatableColumnsSql = value; }
		}

		public IDbDataAdapter DbDataAdapter
		{
			get { return adapter; }
		}

		public bool BackgroundProcessing
		{
			get { return (backgroundThread != null); }
		}

		public bool AlwaysAllowPause
		{
			get { return alwaysAllowPause; }
			set { alwaysAllowPause = value; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public int ReadRows
		{
			get { return readRows; }
			// A value of -1 (the initial value) means no row limit; any value of 0 or more makes
			// the read loops stop or pause once rowsRead reaches it.
			set
			{
				if(readRows != value)
				{
					// The pulse wakes a background reader blocked in Monitor.Wait(this) only when
					// the new limit lets it continue. For example, with 500 rows read, setting
					// 1000 or -1 pulses, while setting 400 does not and the reader stays paused.
					lock(this)
					{
						readRows = value;
						if(readRows < 0 || readRows > rowsRead)
							Monitor.Pulse(this);
					}
				}
			}
		}

		public bool IsPaused
		{
			// Paused means still running with Processing false, which happens when readRows equals
			// rowsRead.
			get { return IsAlive && !((IBackgroundTask) this).Processing; }
		}

		public bool Cancelled
		{
			get { return cancel; }
		}

		public bool IsAlive
		{
			get
			{
				lock(this)
					return alive;
			}
		}

		public bool SpoolResults
		{
			get { return spoolResults; }
			set { spoolResults = value; }
		}

		public int RowsRead
		{
			get { return rowsRead; }
		}

		public int RecordsAffected
		{
			get { return recordsAffected; }
		}

		public bool ReadLobs
		{
			get { return readLobs; }
			set { readLobs = value; }
		}
		#endregion

		#region Event handling
		/// <summary>
		/// When called off the UI thread, it re-invokes itself on that thread and returns; the
		/// handlers then run there with this adapter as sender.
		/// </summary>
		private void RaisePausingRead(object sender, FastTableArgs args)
		{
			if(pausingRead != null)
			{
				if(Global.InvokeRequired)
				{
					Global.Invoke(new FastTableHandler(RaisePausingRead), this, args);
					return;
				}
				pausingRead(this, args);
			}
		}

		private void RaiseDone(object sender, EventArgs args)
		{
			if(done != null)
			{
				if(Global.InvokeRequired)
				{
					Global.Invoke(new EventHandler(RaiseDone), sender, args);
					return;
					
				}
				// cancel is saved and put back after the handlers run, so a Cancel() call made
				// from a Done handler does not leave the flag changed afterwards.
				bool oldcancel = cancel;
				done(this, args);
                cancel = oldcancel;

            }

		}

        

        private void RaiseSchemaReadyInternal(object sender, FastTableArgs args)
		{
			if(schemaReady != null)
				schemaReady(this, args);
		}

		/// <summary>
		/// Synchronous fills pass false, so handlers run on the reading thread; the background
		/// reader passes true so they are marshalled to the UI thread.
		/// </summary>
		private void RaiseSchemaReady(object sender, FastTableArgs args, bool invokeRequired)
		{
			if(schemaReady != null)
			{
				if(invokeRequired && Global.InvokeRequired)
				{
					// The marshalled call targets the Internal variant, which raises directly and
					// does not test InvokeRequired again.
					Global.Invoke(new FastTableHandler(RaiseSchemaReadyInternal), sender, args);
					return;
				}
				schemaReady(this, args);
			}
		}
		#endregion
	}
}
