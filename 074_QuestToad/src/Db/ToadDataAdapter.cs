/*
 * Wraps an ADO.NET data adapter and a Connection to read query results into FastTables, either on
 * the caller's thread or on a background thread. The background read can pause at a row limit and
 * be cancelled. Shared state such as alive, cancel, readRows, rowsRead, activeReader and
 * updateCommand is guarded by lock(this). The adapter's own monitor is also the condition the
 * background reader waits on, which the ReadRows setter and Cancel pulse. Each internal read
 * executes the select command and walks every result set. It builds a table per set through the
 * connection and closes the reader in a finally block. The class also saves itself to XML and
 * rebuilds from it, and cancels itself when notified that its connection or command went away.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;
using Quest.Toad.LocalStorage;
using Quest.Toad.ImportExport;
using System.Xml.Linq;
using Quest.Toad.ConnectionManager;
using Quest.Toad.VirtualViews;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter : IFastDataAdapter, IDisposable, IBackgroundTask, IADOConnectionEventSink, IConnectionEventSink, IActiveStorageSource, IHasConnection
	{
        private DbDataAdapter adapter;
		private Connection connection;
		private object lockobj;
		private string originalSql;
		private IUpdatableColumnsSql iUpdatableColumnsSql;
		private bool alwaysAllowPause;
		private object commandBuilder;
		private object tag;
		private int rowsRead;
		/// <summary>
		/// -1 means unlimited; a value of 0 or more caps the rows read per result set before the
		/// read stops or pauses.
		/// </summary>
		private int readRows = -1;
		private Thread backgroundThread;
		private bool cancel;
		/// <summary>
		/// Stays -1 while a reader is open and is set from the reader just before it is closed.
		/// </summary>
		private int recordsAffected = -1;
		private IDataReader activeReader;
		private bool readLobs = true;
		/// <summary>
		/// When true, the select command's connection is returned through Connection.Release after
		/// use, then the flag is cleared.
		/// </summary>
		private bool release;
		private EventHandler notificationClickHandler;

		/// <summary>
		/// Static, so one value is shared by every adapter instance.
		/// </summary>
		private static bool waitIdle = true;

		private void InternalFillSchema(List<FastTable> ret)
		{
			// Only result sets with an index greater than the entry table's are returned. For
			// example, an entry table with index 1 makes sets 0 and 1 skipped and set 2 onward
			// added.
			FastTable entryTable = activeTable;
			lock (this)
			{
				// While ownsConnection is set, Cancel() cancels the running select command.
				ownsConnection = true;
			}

			if(beforeExecuteSetup != null)
				beforeExecuteSetup(this, EventArgs.Empty);

			IDataReader reader = adapter.SelectCommand.ExecuteReader();
			lock (this)
			{
				activeReader = reader;
				recordsAffected = -1;
			}

			try
			{
				do
				{
					if(activeReader.FieldCount > 0)
					{
						// The limit is checked before a new table is built, so the maximum count
						// of tables can be returned and one more throws.
						if(ret.Count >= Global.Settings.MaxResultSetsPerQuery)
							MaximumResultSetError(connection);

						activeTable = connection.CreateTable(activeReader, CreateReadOptions());
						activeTable.TableIndex = ret.Count;

						if(entryTable == null || activeTable.TableIndex > entryTable.TableIndex)
							ret.Add(activeTable);
					}
				}
				while(!cancel && activeReader.NextResult());
				// A cancelled read ends in an IgnoredException, not a partial result.
				CheckCancel();
			}
			finally
			{
				// While closing is set, Description reports "Closing".
				closing = true;
				if(activeReader != null)
				{
					try
					{
						// RecordsAffected is read before Close. Close failures are only
						// preprocessed, so they do not replace an exception already propagating.
						recordsAffected = activeReader.RecordsAffected;
						activeReader.Close();
						activeReader.Dispose();
					}
					catch(Exception ex)
					{
						NotificationManager.PreProcessException(ex);
					}
					finally
					{
						lock(this)
							activeReader = null;
					}
				}
				closing = false;
			}
		}

		private FastReadOptions CreateReadOptions()
		{
			return new FastReadOptions(spoolResults, readLobs);
		}

		List<IFastTable> IFastDataAdapter.FillSchema()
		{
			List<IFastTable> ret = new List<IFastTable>();
			foreach(FastTable tbl in FillSchema())
				ret.Add(tbl);
			return ret;
		}

		/// <summary>
		/// Returns each read result set, applying the entry table rules and the readRows limit to
		/// every set.
		/// </summary>
		private void InternalFill(List<FastTable> ret)
		{
			lock (this)
			{
				ownsConnection = true;
			}

			FastTable entryTable = activeTable;

			if(beforeExecuteSetup != null)
				beforeExecuteSetup(this, EventArgs.Empty);
			
			IDataReader reader = adapter.SelectCommand.ExecuteReader();
			lock(this)
			{
				activeReader = reader;
				recordsAffected = -1;
			}

			try
			{
				do
				{
					// rowsRead is reset for each result set, so readRows limits every set
					// separately.
					rowsRead = 0;
					if(activeReader != null && activeReader.FieldCount > 0)
					{
						if(ret.Count >= Global.Settings.MaxResultSetsPerQuery)
							MaximumResultSetError(connection);

						FastReadOptions readOptions = CreateReadOptions();
						activeTable = connection.CreateTable(activeReader, readOptions);
						activeTable.TableIndex = ret.Count;

						// With an entry table, only the set at its index is kept. It reuses the
						// entry table when column count and types match; otherwise the new table
						// is announced and filled. For example, with entry index 1, set 0 is
						// dropped and set 1 matches. Once entryTable is cleared, set 2 is
						// announced and added.
						if(entryTable != null)
						{
							if(activeTable.TableIndex == entryTable.TableIndex)
							{
								bool sameStructure = false;
								if(activeTable.Columns.Count == entryTable.Columns.Count)
								{
									sameStructure = true;
									for(int i = 0; i < activeTable.Columns.Count; i++)
									{
										if(activeTable.Columns[i].DataType != entryTable.Columns[i].DataType)
										{
											sameStructure = false;
											break;
										}
									}
								}

								if(sameStructure)
									activeTable = entryTable;
								else
								{
									// Optimistic concurrency violation -- return the newly created table as a new
									// schema event, but use the existing table for the data.
									RaiseSchemaReady(this, new FastTableArgs(activeTable), false);
								}
								entryTable = null;
							}
							else
								activeTable = null;
						}
						else
							RaiseSchemaReady(this, new FastTableArgs(activeTable), false);

						if(activeTable != null)
						{
							while(true)
							{
								lock(this)
								{
									// The check is made under the lock because Cancel and the
									// ReadRows setter change these fields from other threads. With
									// readRows at 100, reading stops after 100 rows and the rest
									// of that set is left unread.
									if(cancel || readRows >= 0 && rowsRead >= readRows)
										break;
								}
								if(!activeReader.Read())
									break;

								rowsRead++;

								connection.ReadRow(activeReader, activeTable, readOptions, prePostProcess);
							}

							// Called once per filled set, after the last row, including when the
							// loop stopped on the limit or on cancel.
							connection.RowsReadingFinished(activeReader, activeTable, readOptions, prePostProcess);

							ret.Add(activeTable);
						}
					}
				} while(activeReader != null && !cancel && activeReader.NextResult());
				CheckCancel();
			}
			finally
			{
				closing = true;
				if(activeReader != null)
				{
					try
					{
						recordsAffected = activeReader.RecordsAffected;
						activeReader.Close();
						activeReader.Dispose();
					}
					catch(Exception ex)
					{
						NotificationManager.PreProcessException(ex);
					}
					finally
					{
						lock(this)
							activeReader = null;
					}
				}
				closing = false;
			}
		}

		private void InternalFill(FastTable table)
		{
			lock (this)
			{
				ownsConnection = true;
			}

			if(beforeExecuteSetup != null)
				beforeExecuteSetup(this, EventArgs.Empty);

			IDataReader reader = adapter.SelectCommand.ExecuteReader();

			lock(this)
			{
				activeReader = reader;
				recordsAffected = -1;
			}

			try
			{
				// currIndex counts only result sets that have columns, so TableIndex refers to
				// those sets, not to raw result positions.
				int currIndex = 0;
				do
				{
					rowsRead = 0;
					if(activeReader.FieldCount > 0)
					{
						if(table.TableIndex == currIndex++)
						{
							FastReadOptions readOptions = CreateReadOptions();
							// A table without columns first receives the reader's schema and is
							// announced through SchemaReady before rows are read.
							if(table.Columns.Count == 0)
							{
								FastTable newTable = connection.CreateTable(reader, readOptions);
								newTable.CloneTo(table);
								RaiseSchemaReady(this, new FastTableArgs(table), false);
							}

							while(true)
							{
								lock(this)
								{
									if(cancel || readRows >= 0 && rowsRead >= readRows)
										break;
								}
								if(!activeReader.Read())
									break;

								rowsRead++;

								connection.ReadRow(activeReader, table, readOptions, prePostProcess);
							}
							connection.RowsReadingFinished(activeReader, table, readOptions, prePostProcess);

							// Only the matching set is read; later result sets are left unread.
							break;
						}
					}
				} while(!cancel && activeReader.NextResult());
				CheckCancel();
			}
			finally
			{
				closing = true;
				if(activeReader != null)
				{
					try
					{
						recordsAffected = activeReader.RecordsAffected;
						activeReader.Close();
						activeReader.Dispose();
					}
					catch(Exception ex)
					{
						NotificationManager.PreProcessException(ex);
					}
					finally
					{
						lock(this)
							activeReader = null;
					}
				}
				closing = false;
			}
		}

		/// <summary>
		/// Runs on the background thread to read all result sets, pausing at the row limit until
		/// ReadRows or Cancel pulses the monitor. Exceptions are caught here and recorded in
		/// result, or reported through NotificationManager, and are not propagated. The reader and
		/// the BackgroundProcess are always released in the finally block.
		/// </summary>
		private void InternalReadBackground()
		{
            LogEvent("InternalReadBackground - start", LogEventType.Message);
            FastTable entryTable = activeTable;
			BackgroundProcess process = null;
			try
			{
				NotificationManager.AddSubscriber(this);
				process = new BackgroundProcess(this);
				lock (this)
				{
					ownsConnection = true;
					
				}

				IDataReader reader = null;
				try
				{
					if(beforeExecuteSetup != null)
						beforeExecuteSetup(this, EventArgs.Empty);

                    reader = adapter.SelectCommand.ExecuteReader();
                    if (adapter != null)
                    {
                        string logString = !String.IsNullOrEmpty(OriginalSql) ? OriginalSql : adapter.SelectCommand.CommandText;
                        LogEvent($"InternalReadBackground - after ExecuteReader - command {logString} ", LogEventType.Message);
                    }
				}
				catch(Exception ex)
				{
					// After a restartable failure, the command is executed once more. Errors from
					// that attempt are swallowed, and the original exception is rethrown if no
					// reader was obtained.
					if(connection != null && !cancel && connection.CheckRestartConnectionException(true, ex, adapter.SelectCommand.Connection))
					{
						LogEvent($"InternalReadBackground - try restart {adapter.SelectCommand.CommandText} ", LogEventType.Warning);
						try
						{
							if(beforeExecuteSetup != null)
								beforeExecuteSetup(this, EventArgs.Empty);

							// For Sybase, a fresh command is built on the same connection with the
							// same text and parameters, set to the same database. It replaces the
							// adapter's select command before the retry.
							if (this.connection.Type.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
							{
								var newcmd = this.adapter.SelectCommand.Connection.CreateCommand();
								newcmd.CommandText = this.adapter.SelectCommand.CommandText;

								foreach (DbParameter param in this.adapter.SelectCommand.Parameters)
								{
									newcmd.Parameters.Add(param);
								}
								newcmd.Connection.ChangeDatabase(this.adapter.SelectCommand.Connection.Database);
								this.adapter.SelectCommand = newcmd;
							}
							
							reader = adapter.SelectCommand.ExecuteReader();
						}
						catch {}
					}
					
					if(reader == null)
						throw;
				}

				lock (this)
				{
					activeReader = reader;
					recordsAffected = -1;
				}

				if(notificationClickHandler != null)
					process.NotificationClickHandler = notificationClickHandler;

				int ntables = 0;
				do
				{
					rowsRead = 0;
					if(activeReader != null && !activeReader.IsClosed && activeReader.FieldCount > 0)
					{
						if(ntables >= Global.Settings.MaxResultSetsPerQuery)
							MaximumResultSetError(connection);

						FastReadOptions readOptions = CreateReadOptions();
						activeTable = connection.CreateTable(activeReader, readOptions);
						activeTable.TableIndex = ntables++;

						if(entryTable != null)
						{
							if(activeTable.TableIndex == entryTable.TableIndex)
							{
								// sameStructure starts true here and is cleared when the column
								// counts differ or any column type differs.
								bool sameStructure = true;
								if(activeTable.Columns.Count == entryTable.Columns.Count)
									for(int i = 0; i < activeTable.Columns.Count; i++)
									{
										if(activeTable.Columns[i].DataType != entryTable.Columns[i].DataType)
										{
											sameStructure = false;
											break;
										}
									}
								else
									sameStructure = false;

								if(sameStructure)
									activeTable = entryTable;
								else
								{
									// Optimistic concurrency violation -- return the newly created table as a new
									// schema event, but use the existing table for the data.

									if(entryTable.Columns.Count == 0)
									{
										activeTable.CloneTo(entryTable);
										activeTable = entryTable;
									}
									RaiseSchemaReady(this, new FastTableArgs(activeTable), true);
								}
								entryTable = null;
							}
							else
								activeTable = null;
						}
						else
							RaiseSchemaReady(this, new FastTableArgs(activeTable), true);

						if(activeTable != null)
						{
							while(true)
							{
								// The monitor is entered by hand because the loop must Wait on it
								// and must leave it around the UI calls below. Every path that
								// reaches the cancel check holds it.
								Monitor.Enter(this);
								if(readRows >= 0 && rowsRead >= readRows)
								{
									Monitor.Exit(this);
									activeTable.SignalChanged();
									RaisePausingRead(this, new FastTableArgs(activeTable));
									LogEvent("InternalReadBackground - after RaisePausingRead", LogEventType.Message);
									// The prompt appears only when a maximum pause is configured,
									// the connection reports exclusive read locks, and pausing has
									// not been approved. Any answer other than No cancels the
									// query.
									if(Global.Settings.MaxBackgroundPause >= 0 && connection.Capabilities.ExclusiveReadLock && !alwaysAllowPause)
									{
										if(ConfirmationForm.Show(Confirmations.BackgroundAdapterPause,
											ConfirmationButtons.NoYesRemember, SystemIcons.Exclamation,
											Global.ApplicationTitle, Global.GetString(typeof(ToadDataAdapter),
											"A background query has been paused.\nThis can cause an exclusive lock on the tables involved.\nDo you want to cancel the query?"),
											null, ConfirmationTimeoutControl.CreateInMainThread(string.Empty)) != DialogResult.No)
										{
											Cancel();
											Monitor.Enter(this);
										}
										else
										{
											// Answering No approves pausing for the rest of this
											// adapter's reads. Waits then run in slices of
											// MaxBackgroundPause seconds, and each timeout asks
											// again whether to cancel. For example, a setting of
											// 30 waits 30000 ms per slice.
											alwaysAllowPause = true;
											Monitor.Enter(this);

											while(rowsRead >= readRows && readRows >= 0 && !cancel)
											{
												if(!Monitor.Wait(this, Global.Settings.MaxBackgroundPause*1000))
												{
													Monitor.Exit(this);

													ConfirmationTimeoutControl confirmControl = ConfirmationTimeoutControl.CreateInMainThread(Global.GetString(typeof(ToadDataAdapter),
														"Will cancel query in {0} seconds"));
													if(ConfirmationForm.Show(Confirmations.BackgroundAdapterPauseCancel,
														ConfirmationButtons.NoYesRemember, SystemIcons.Exclamation,
														Global.ApplicationTitle, Global.GetString(typeof(ToadDataAdapter),
														"Maximum time exceeded for paused background query.\nCancel query?"),
														null, confirmControl) != DialogResult.No)
													{
														Cancel();
													}
													Monitor.Enter(this);
												}
											}
										}
									}
									else
									{
										// Without the prompt, the reader waits with no timeout
										// until the ReadRows setter or Cancel pulses the monitor.
										Monitor.Enter(this);
										if(rowsRead >= readRows && readRows >= 0 && !cancel)
                                        {
                                            LogEvent("InternalReadBackground - before Wait()", LogEventType.Message);
                                            Monitor.Wait(this);
                                        }
                                    }
                                }
                                // This point is reached after a pulse from Cancel or after the
                                // limit was raised. Cancel, or a reader closed underneath, ends
                                // the set.
                                if (cancel || activeReader.IsClosed)
                                {
                                    Monitor.Exit(this);
                                    break;
                                }
                                Monitor.Exit(this);
                                if (!activeReader.Read())
                                    break;

                                rowsRead++;

                                connection.ReadRow(activeReader, activeTable, readOptions, prePostProcess);
                            }
                            connection.RowsReadingFinished(activeReader, activeTable, readOptions, prePostProcess);
                        }
                    }
                } while (activeReader != null && (!cancel && !activeReader.IsClosed && activeReader.NextResult()));
                CheckCancel();
			}
			catch (Exception ex)
			{
				// On failure, activeTable points back at the caller's entry table instead of a
				// partly built one.
				if (entryTable != null)
					activeTable = entryTable;
				// Errors that follow a cancel are not reported, because cancelling the command
				// itself makes the read fail.
				if (!cancel)
				{
					if (result != null)
					{
						result.Exception = connection.PreProcessException(NotificationManager.PreProcessException(ex));
						if (result.Adapter != null)
							result.Exception = connection.ProcessHubException(result.Exception, result.Adapter.DbDataAdapter.SelectCommand.Connection, result);
					}
					else
					{
						ex = connection.ProcessHubException(ex, adapter.SelectCommand.Connection, null);
						NotificationManager.Exception(this, connection.PreProcessException(NotificationManager.PreProcessException(ex)));
					}
				}
                
                LogEvent($"InternalReadBackground - exception {ex.Message} ", LogEventType.Error);
                LogEvent($"InternalReadBackground - stack {ex.StackTrace} ", LogEventType.Error);
            }
            finally
            {
				NotificationManager.RemoveSubscriber(this);
				closing = true;
				if(activeReader != null)
				{
					try
					{
						try
						{
							recordsAffected = activeReader.RecordsAffected;
							activeReader.Close();
						}
						catch(Exception ex)
						{
							// A close error containing ORA-01013 is tolerated only after a cancel;
							// any other close error goes to the outer catch, which only
							// preprocesses it.
							if(!cancel || !ex.Message.Contains("ORA-01013"))
								throw;
						}
						activeReader.Dispose();
					}
					catch(Exception ex)
					{
						NotificationManager.PreProcessException(ex);
					}
					finally
					{
						lock(this)
							activeReader = null;
					}
				}

				if(process != null)
					process.Dispose();

				closing = false;
			}
		}

		/// <summary>
		/// If the select command's connection is no longer valid, a new query connection is
		/// attached and release is set. The new connection is then handed back after the operation.
		/// </summary>
		internal void CheckConnectionAvailable()
		{
			lock (this)
			{
				if (!connection.ValidConnection(adapter.SelectCommand.Connection))
				{
					adapter.SelectCommand.Connection = (DbConnection)connection.Db(ConnectionType.Query);
					release = true;
				}
			}
		}

		/// <summary>
		/// cancel is tested again under the lock before throwing. For DB2, the select command is
		/// disposed first.
		/// </summary>
		private void CheckCancel()
		{
			if (cancel)
			{
				lock (this)
				{
					if (cancel)
					{
                        // Release DB2 resources.
                        if (connection != null && connection.Type == "DB2" && adapter.SelectCommand != null)
                            adapter.SelectCommand.Dispose();
                        throw new IgnoredException("Command cancelled by user");
					}
				}
			}
		}

		/// <summary>
		/// Thread body for FillBackground. It follows the same acquire, read, retry and release
		/// order as Fill. Failures are reported through NotificationManager, Done is always raised,
		/// and backgroundThread is cleared at the end.
		/// </summary>
		private void InternalFillBackground()
		{
			DbDataAdapter oldadapter = null;

			try
			{
				CheckCancel();
				CheckConnectionAvailable();

				object synchobj = LockObject;
				Lock.Acquire(synchobj);
				oldadapter = adapter;

				IDbCommand mycommand = oldadapter.SelectCommand;
				IDbConnection oldconnection = mycommand.Connection;
				try
				{
					try
					{
						connection.StartExecutingCommand(mycommand);
						InternalReadBackground();
					}
					catch(Exception ex)
					{
						if(!cancel && connection.CheckRestartConnectionException(true, ex, oldconnection))
						{
							if(activeTable != null)
								activeTable.Rows.Clear();
	                        connection.EnsureTransaction(mycommand);
	                        InternalReadBackground();
						}
						else
							throw;
					}
					finally
					{
						connection.DoneExecutingCommand(mycommand);

						if(afterExecuteSetup != null)
							afterExecuteSetup(this, EventArgs.Empty);

						Lock.Release(synchobj);
					}
				}
				finally
				{
					if (mycommand.Connection != null && release)
					{
						connection.Release(oldconnection);
						release = false;
					}
					lock (this)
					{
						alive = false;
						ownsConnection = false;
					}
				}
			}
			catch(Exception ex)
			{
				NotificationManager.Exception(this, ex);
			}
			finally
			{
                // Exceptions from Done handlers are reported and kept from escaping the background
                // thread.
                try
                {
                    RaiseDone(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    NotificationManager.Exception(this, ex);
                }

                lock (this)
                {
                    // oldadapter stays null when the thread failed before the lock was taken, and
                    // then nothing is disposed.
                    if (adapter != oldadapter && oldadapter != null)
                        oldadapter.Dispose();

                    backgroundThread = null;
                }
			}
		}

		/// <summary>
		/// release says whether the select command's connection must be returned to the Connection
		/// when this adapter is finished with it.
		/// </summary>
		internal ToadDataAdapter(DbDataAdapter adapter, Connection connection, bool release)
		{
			this.adapter = adapter;
			this.connection = connection;
			this.release = release;
		}

		internal void SetRelease()
		{
			release = true;
		}

		/// <summary>
		/// A running fill is cancelled first. The wrapped adapter is disposed here only when no
		/// fill is alive; otherwise adapter is set to null and the fill's cleanup disposes the
		/// reference it captured. All event handlers are dropped.
		/// </summary>
		public void Dispose()
		{
			if (adapter != null)
			{
				if (IsAlive)
					Cancel();
				lock (this)
				{
					if (release && adapter != null)
					{
						connection.Release(adapter.SelectCommand.Connection);
						release = false;
					}
					if (!IsAlive)
						adapter.Dispose();
					adapter = null;
				}
				done = null;
				schemaReady = null;
				afterExecuteSetup = beforeExecuteSetup = null;
				pausingRead = null;
				notificationClickHandler = null;
				prePostProcess = null;
				logHandler = null;
			}
		}

		/// <summary>
		/// Built from OriginalSql, or the command text when that is empty. The status is Closing,
		/// Read n or Paused at n, followed by the connection identifier when both connections are
		/// known.
		/// </summary>
		public string Description
		{
			get
			{
				string sql;

				IDbConnection conn = null;
				if (adapter != null)
				{
					conn = adapter.SelectCommand.Connection;

					sql = OriginalSql;
					if (String.IsNullOrEmpty(sql))
						sql = adapter.SelectCommand.CommandText;
				}
				else
					sql = Global.GetString(typeof(ToadDataAdapter), "Unknown statement");
                bool isProcessing = ((IBackgroundTask)this).Processing;
                string message;
                

                if (closing)
                    message = Global.GetString(typeof(ToadDataAdapter), "Closing");
                else if (isProcessing)
                    message = Global.GetString(typeof(ToadDataAdapter), "Read {0}", rowsRead);
                else
                    message = Global.GetString(typeof(ToadDataAdapter), "Paused at {0}", rowsRead);

                string queryInfo;
				if (conn != null && connection != null)
					queryInfo = Global.GetString(typeof(ToadDataAdapter), ", {0} {1})", connection.Provider.ConnectionIDName, connection.ConnectionIdentifier(conn));
				else
					queryInfo = string.Empty;
				if (backgroundThread != null)
					return Global.GetString(typeof(ToadDataAdapter), "Background query: {0} ({1}{2})", sql, message, queryInfo);
				else
					return Global.GetString(typeof(ToadDataAdapter), "Query: {0} ({1}{2})", sql, message, queryInfo);

			}
		}

		bool IBackgroundTask.CanCancel
		{
			get { return true; }
		}

		int IBackgroundTask.TotalSteps
		{
			get { return -1; }
		}

		/// <summary>
		/// True while alive and readRows differs from rowsRead. For example, limit 100 with 100
		/// read gives false, which counts as paused. Limit -1 gives true, because rowsRead never
		/// goes below 0.
		/// </summary>
		bool IBackgroundTask.Processing
		{
			get
			{
				lock(this)
				{
					if(!alive)
						return false;
					return readRows != rowsRead;
				}
			}
		}

		int IBackgroundTask.FinishedSteps
		{
			get { return 0; }
		}
        /// <summary>
        /// Only the first call after a reset has any effect. While an update statement runs, that
        /// statement is cancelled and the method returns without pulsing. Otherwise the select
        /// command is cancelled if this adapter owns the connection. Then this monitor is pulsed to
        /// wake a paused reader, and the thread object is pulsed too.
        /// </summary>
        public void Cancel()
        {
            lock(this)
            {
                if(!cancel)
                {
                    cancel = true;
                    if(updateCommand != null)
                    {
                        connection.Cancel(updateCommand);
                        return;
                    }
                    else if(ownsConnection)
                    {
                        try
                        {
                            connection.Cancel(adapter.SelectCommand);
                        }
                        catch(Exception)
                        { }
                    }
                    Monitor.Pulse(this);
                    if (backgroundThread != null)
                        lock (backgroundThread)
                        {
                            Monitor.Pulse(backgroundThread);
                        }
                }
            }
        }

		/// <summary>
		/// Saves the connection options without the password, the executed SQL and OriginalSql. It
		/// also saves the default schema, taken from the CommandResult first and the restored value
		/// second.
		/// </summary>
		XElement IActiveStorageSource.Definition
		{
			get
			{
				ConnectMediator mediator = ConnectMediator.CreateInstance(Connection.ConnectOptions);
				mediator.SavePassword = false;
				XElement ret = new XElement("Adapter", XElement.Parse(mediator.Xml),
					new XElement("Sql", adapter.SelectCommand.CommandText),
					new XElement("OriginalSql", OriginalSql));

				if (this.CommandResult != null)
					ret.SetAttributeValue("DefaultSchema", this.CommandResult.DefaultSchema);
				else if(defaultSchema != null)
					ret.SetAttributeValue("DefaultSchema", defaultSchema);

				return ret;
			}
		}

		IConnection IActiveStorageSource.Connection
		{
			get { return connection; }
		}

		IConnection IHasConnection.Connection
		{
			get { return Connection; }
		}

		/// <summary>
		/// Rebuilds an adapter from the XML written by Definition. Heterogeneous and "Cloud
		/// Database" connections run OriginalSql; others run the saved command text. It throws
		/// IgnoredException when the chosen SQL is missing, and InformationException when the
		/// element is not Adapter or no connection results.
		/// </summary>
		public static IActiveStorageSource FromDefinition(XElement element)
		{
			if(element.Name.LocalName == "Adapter")
			{
				string textcommand = null;
				string originalSql = null;
				string sqlcommand = null;
				string schema = null;
				foreach(XElement node in element.Elements())
				{
					switch(node.Name.LocalName)
					{
						case "Connection":
							schema = node.ToString(SaveOptions.DisableFormatting);
							break;
						case "Sql":
							textcommand = node.Value;
							break;
						case "OriginalSql":
							originalSql = node.Value;
							break;
					}
				}

					
				if(schema != null)
				{
                    Connection connection = ConnectionFacade.GetConnection(ConnectMediator.CreateInstance(schema), true);
					if(connection != null)
					{
						if (connection.Capabilities.Heterogeneous  || connection.Type.Equals("Cloud Database"))
							sqlcommand = originalSql;
						else
							sqlcommand = textcommand;

						if(sqlcommand != null)
						{
							SpecialExecuteContext context = new SpecialExecuteContext(connection);
							GlobalVariablesContents.AssignPredefinedBinds(context);
							IDataParameter[] parms = Global.StatementParameters(connection, sqlcommand, context.Identifiers);
							ToadDataAdapter ret = connection.AdapterSpecialExecute(ConnectionType.Query, sqlcommand, parms);

							// Make sure the correct schema is set when the select doesn't specify it.
							XAttribute attr = element.Attribute("DefaultSchema");
							if(attr != null && !string.IsNullOrEmpty(attr.Value))
								ret.defaultSchema = attr.Value;

							return ret;
						}
						else
							throw new IgnoredException();
					}
				}
			}
			throw new InformationException(SystemIcons.Error, Global.GetString(typeof(ToadDataAdapter), "Invalid XML definition for Adapter"));
		}

		/// <summary>
		/// Starts a background fill and blocks until SchemaReady delivers the first table or Done
		/// arrives without one. Off the UI thread it waits on synchObj with no timeout. On the UI
		/// thread it polls with DoEvents so the marshalled events can run. Any failure, including
		/// the one thrown inside, is replaced by the same InformationException.
		/// </summary>
		FastTable IActiveStorageSource.GetInitialTable()
		{
			FastTable ret = null;
            try
            {
			    object synchObj = new object();
			    bool finished = false;
			    initialTableHandler = delegate(object sender, FastTableArgs args)
				    {
					    lock(synchObj)
					    {
						    ret = args.Table as FastTable;
						    Monitor.PulseAll(synchObj);
					    }
					    // The schema handler unsubscribes itself after the first table, so later
					    // result sets do not overwrite ret.
					    if(initialTableHandler != null)
						    SchemaReady -= initialTableHandler;
					    initialTableHandler = null;
				    };
			    doneHandler = delegate
				    {
					    if(ret == null)
						    lock(synchObj)
						    {
							    finished = true;
							    Monitor.PulseAll(synchObj);
						    }
				    };

			    SchemaReady += initialTableHandler;
			    Done += doneHandler;
                
                // synchObj is held from before FillBackground until Wait releases it, and both
                // handlers lock it before pulsing. A signal from the background thread therefore
                // cannot arrive between the fill starting and the wait.
                lock (synchObj)
			    {
					if (!String.IsNullOrEmpty(defaultSchema))
						connection.ChangeSchema(adapter.SelectCommand.Connection, defaultSchema);
					
					FillBackground(new CommandResult());

					if (Global.InvokeRequired)
					{
						Monitor.Wait(synchObj);
					}
					else
					{
						// The Wait will only wait until it gets the mutex. You could write loop here.
						// Write this in the form of a DoEvents loop until test, but don't want to tie up Windows Message pump for too long.
						while (ret == null && !finished)
						{
							Monitor.Wait(synchObj, Global.ApplicationEventsCycleWaitInterval);
							Application.DoEvents();
						}
					}

					SchemaReady -= initialTableHandler;
					Done -= doneHandler;

					if (ret == null && CommandResult.Exception != null)
					{
						throw new InformationException(Global.GetString(typeof(ToadDataAdapter),
							"There was an error during refresh; Make sure that the following query is still valid for {0}:{1}",
							Connection.Description, OriginalSql));
					}
			    }
            }
            catch
            {
                throw new InformationException(Global.GetString(typeof(ToadDataAdapter),
                    "There was an error during refresh; Make sure that the following query is still valid for {0}:{1}",
                    Connection.Description, OriginalSql));
            }

			return ret;
		}

		/// <summary>
		/// Cancels the read when the closed ADO connection is the one the select command uses.
		/// </summary>
		public void ADOConnectionClosedNotification(object sender, ADOConnectionEventArgs args)
		{
			if (adapter != null && adapter.SelectCommand != null && args.ADOConnection == adapter.SelectCommand.Connection)
			{
				Cancel();
			}
		}

		public void ADOConnectionCreatedNotification(object sender, ADOConnectionEventArgs args)
		{
		}

		public void ADOConnectionClosingNotification(object sender, ADOConnectionEventArgs args)
		{
		}

		/// <summary>
		/// Cancels when the cancelled ADO command is this adapter's select command.
		/// </summary>
		public void ADOCommandCancelledNotification(object sender, ADOConnectionEventArgs args)
		{
			if (DbDataAdapter != null && args.ADOCommand == DbDataAdapter.SelectCommand)
			{
				Cancel();
			}
		}

		void IConnectionEventSink.ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{
		}

		void IConnectionEventSink.ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
		}

		void IConnectionEventSink.ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
		}

		void IConnectionEventSink.ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
		}

		/// <summary>
		/// Cancels when the connection asking to release its locks is this adapter's Connection.
		/// </summary>
		void IConnectionEventSink.ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
		{
			if (adapter != null && e.Connection == connection)
			{
				Cancel();
			}
		}
	}
}
