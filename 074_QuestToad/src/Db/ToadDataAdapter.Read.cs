/*
 * Implements the synchronous fills, schema reads and the update path. Every fill follows the same
 * order. It calls SetActive and resets state, checks for cancel, then ensures a valid connection
 * and takes the connection lock. Next it marks the select command as executing and runs the
 * internal read. If the connection layer reports a restartable failure and the fill was not
 * cancelled, it retries once. The finally blocks end command tracking, raise AfterExecutionSetup
 * and release the lock. They then return a borrowed connection, clear alive and dispose an adapter
 * that was replaced. Update posts inserts, then modifications, then deletions, and checks row
 * counts for concurrency errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Quest.FastData;
using Quest.Toad.Exceptions;
using Quest.Toad.Processing;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter
	{
		#region Data reading

        /// <summary>
        /// Reads only result-set schemas, with no rows. Unlike the other overloads, it leaves
        /// result untouched and does not raise Done.
        /// </summary>
        public List<FastTable> FillSchema()
		{
			SetActive();
			activeTable = null;
			cancel = false;

			object synchobj = LockObject;
			// Dispose sets adapter to null without disposing it while a fill is alive. The
			// reference captured here is what the finally block disposes when the two no longer
			// match.
			DbDataAdapter oldadapter = adapter;
			try
			{
				CheckCancel();

				CheckConnectionAvailable();

				Lock.Acquire(synchobj);

				List<FastTable> ret = new List<FastTable>();

				try
				{
					connection.StartExecutingCommand(oldadapter.SelectCommand);
					InternalFillSchema(ret);
				}
				catch(Exception ex)
				{
					// Only one retry is made; a failure during the retry propagates to the caller.
					if (!cancel && connection.CheckRestartConnectionException(true, ex, oldadapter.SelectCommand.Connection))
					{
						if (activeTable != null)
							activeTable.Rows.Clear();
                        connection.EnsureTransaction(oldadapter.SelectCommand);
                        InternalFillSchema(ret);
					}
					else
						throw;
				}
				finally
				{
					// This runs whether the read succeeded, was retried or threw, so the lock is
					// always released before the outer cleanup.
					connection.DoneExecutingCommand(oldadapter.SelectCommand);

					if(afterExecuteSetup != null)
						afterExecuteSetup(this, EventArgs.Empty);

					Lock.Release(synchobj);
				}

				return ret;
			}
			finally
			{
                // release is true when the constructor asked for it or CheckConnectionAvailable
                // swapped in a new query connection. That connection is handed back here once.
                if (oldadapter.SelectCommand.Connection != null && release)
                {
                    connection.Release(oldadapter.SelectCommand.Connection);
                    release = false;
                }
                lock (this)
				{
					ownsConnection = false;
					alive = false;
					if(oldadapter != adapter)
						oldadapter.Dispose();
				}
			}
		}

		/// <summary>
		/// Same steps as the parameterless overload, but the failure is recorded in commandResult
		/// and Done is raised at the end.
		/// </summary>
		public List<FastTable> FillSchema(CommandResult commandResult)
		{
			SetActive();
			activeTable = null;
			result = commandResult;
			cancel = false;

			DbDataAdapter oldadapter = adapter;
			try
			{
				CheckCancel();

				CheckConnectionAvailable();

				object synchobj = LockObject;
				Lock.Acquire(synchobj);

				List<FastTable> ret = new List<FastTable>();

				try
				{
					connection.StartExecutingCommand(oldadapter.SelectCommand);
					InternalFillSchema(ret);
				}
				catch(Exception ex)
				{
					try
					{
						if (!cancel && connection.CheckRestartConnectionException(true, ex, oldadapter.SelectCommand.Connection))
						{
							if (activeTable != null)
								activeTable.Rows.Clear();
							InternalFillSchema(ret);
						}
						else
							throw;
					}
					catch(Exception retryEx)
					{
						// retryEx is either the original exception, rethrown by the inner throw,
						// or the failure of the retry. Either one is preprocessed into result
						// before it propagates.
						if(result != null)
							result.Exception = connection.PreProcessException(NotificationManager.PreProcessException(retryEx));
						throw;
					}
				}
				finally
				{
					connection.DoneExecutingCommand(oldadapter.SelectCommand);

					if(afterExecuteSetup != null)
						afterExecuteSetup(this, EventArgs.Empty);

					Lock.Release(synchobj);
				}

				return ret;
			}
			finally
			{
                if (oldadapter.SelectCommand.Connection != null && release)
                {
                    connection.Release(oldadapter.SelectCommand.Connection);
                    release = false;
                }
                lock (this)
				{
					alive = false;
					ownsConnection = false;
				}

				// Done is raised after alive is cleared, so a handler can start a new fill without
				// SetActive throwing.
				RaiseDone(this, new EventArgs());

				lock (this)
				{
					if(oldadapter != adapter)
						oldadapter.Dispose();
				}
			}
		}

		public List<FastTable> Fill()
		{
			return Fill((CommandResult) null);
		}

		/// <summary>
		/// The interface version copies the concrete tables into a list of the interface type.
		/// </summary>
		List<IFastTable> IFastDataAdapter.Fill()
		{
			List<IFastTable> ret = new List<IFastTable>();
			foreach(FastTable tbl in Fill())
				ret.Add(tbl);
			return ret;
		}

		/// <summary>
		/// Returns one table per result set that has columns, up to the configured maximum. Result
		/// sets without columns are skipped.
		/// </summary>
		public List<FastTable> Fill(CommandResult commandResult)
		{
			SetActive();

			activeTable = null;
			result = commandResult;
			cancel = false;

			DbDataAdapter oldadapter = adapter;
			try
			{
				CheckCancel();
				CheckConnectionAvailable();

				object synchobj = LockObject;
				Lock.Acquire(synchobj);

				List<FastTable> ret = new List<FastTable>();

				try
				{
					connection.StartExecutingCommand(oldadapter.SelectCommand);
					InternalFill(ret);
				}
				catch(Exception ex)
				{
					try
					{
						if (!cancel && connection.CheckRestartConnectionException(true, ex, oldadapter.SelectCommand.Connection))
						{
							if (activeTable != null)
								activeTable.Rows.Clear();
							InternalFill(ret);
						}
						else
							throw;
					}
					catch(Exception retryEx)
					{
						if(result != null)
							result.Exception = connection.PreProcessException(NotificationManager.PreProcessException(retryEx));
						throw;
					}
				}
				finally
				{
					connection.DoneExecutingCommand(oldadapter.SelectCommand);

					if(afterExecuteSetup != null)
						afterExecuteSetup(this, EventArgs.Empty);

					Lock.Release(synchobj);
				}
				return ret;
			}
			finally
			{
                if (oldadapter.SelectCommand.Connection != null && release)
                {
                    connection.Release(oldadapter.SelectCommand.Connection);
                    release = false;
                }
                lock (this)
				{
					alive = false;
					ownsConnection = false;
				}

				RaiseDone(this, new EventArgs());

				lock (this)
				{
					if(oldadapter != adapter)
						oldadapter.Dispose();
				}
			}
		}

		/// <summary>
		/// Fills a single existing table from the result set whose index matches its TableIndex.
		/// The finally block also clears backgroundThread.
		/// </summary>
		public void Fill(IFastTable table)
		{
			SetActive();
			activeTable = null;
			result = null;
			cancel = false;

			DbDataAdapter oldadapter = adapter;
			try
			{
				CheckCancel();

				CheckConnectionAvailable();

				object synchobj = LockObject;
				Lock.Acquire(synchobj);

				try
				{
					connection.StartExecutingCommand(oldadapter.SelectCommand);
					InternalFill((FastTable) table);
				}
				catch(Exception ex)
				{
					if (!cancel && connection.CheckRestartConnectionException(true, ex, oldadapter.SelectCommand.Connection))
					{
						// Rows read before the failure are cleared so the retry does not duplicate
						// them.
						if (table != null)
							table.Rows.Clear();
                        connection.EnsureTransaction(oldadapter.SelectCommand);

						InternalFill((FastTable) table);
					}
					else
						throw;
				}
				finally
				{
					connection.DoneExecutingCommand(oldadapter.SelectCommand);

					if(afterExecuteSetup != null)
						afterExecuteSetup(this, EventArgs.Empty);

					Lock.Release(synchobj);
				}
			}
			finally
			{
                if (oldadapter.SelectCommand.Connection != null && release)
                {
                    connection.Release(oldadapter.SelectCommand.Connection);
                    release = false;
                }
                lock (this)
				{
					alive = false;
					ownsConnection = false;
				}

				RaiseDone(this, new EventArgs());

				lock (this)
				{
					if (oldadapter != adapter)
						oldadapter.Dispose();

					backgroundThread = null;
				}
			}
		}
		#endregion

		#region Updating
		/// <summary>
		/// Returns 0 without touching the database when there are no changes. It also returns 0
		/// when there is no command builder and the wrapped adapter has no insert, update or delete
		/// command.
		/// </summary>
		public int Update(IFastTable table)
		{
			bool commandBuilderEmpty = true;
			if(CommandBuilder == null)
			{
				commandBuilderEmpty = DbDataAdapter.InsertCommand == null 
					&& DbDataAdapter.UpdateCommand == null 
					&& DbDataAdapter.DeleteCommand == null;
			}
			
			DataTable changes = table.GetChanges(this.connection);

			if(changes == null || changes.Rows.Count == 0 || (CommandBuilder == null && commandBuilderEmpty))
				return 0;

			// Columns carrying a "GeneratedValue" extended property get their values read back
			// from the database after each insert.
			Dictionary<FastColumn, IGeneratedValue> generatedColumns = new Dictionary<FastColumn, IGeneratedValue>();
			foreach(FastColumn col in table.Columns)
				if(col.ExtendedProperties.ContainsKey("GeneratedValue"))
					generatedColumns.Add(col, (IGeneratedValue) col.ExtendedProperties["GeneratedValue"]);

			// The pending insert rows are fetched only when generated columns exist; PerformUpdate
			// consumes them in order, one per executed insert.
			List<FastRow> insertRows = generatedColumns.Count > 0 ? ((FastTable) table).GetRowsForInsert() : null;

			CheckConnectionAvailable();

			IDbConnection connection = DbDataAdapter.SelectCommand.Connection;
			IDbCommand command = null;
            bool releaseInsert = false;
            if (!GrabConnection())
				throw new InformationException(Global.GetString(typeof(ToadDataAdapter), "Update cancelled"));

			// Auto-commit is turned off for the whole update so all statements share one
			// transaction. The finally block restores the connection's configured setting.
			this.connection.SetConnectionAutoCommit(connection, false);

			try
			{
				command = EnsureFill(connection);
				int ret = PerformUpdate(changes, generatedColumns, insertRows, table);
				// With auto-commit configured, a successful update is committed in the finally
				// block.
				releaseInsert = Connection.AutoCommit;
				return ret;
			}
			catch(Exception ex)
			{
				if (!cancel && this.connection.CheckRestartConnectionException(true, ex, DbDataAdapter.SelectCommand.Connection))
				{
					if(command != null)
					{
						this.connection.DoneExecutingCommand(command);
						command.Dispose();
					}
					command = EnsureFill(connection);
					int ret;
					try
					{
						ret = PerformUpdate(changes, generatedColumns, insertRows, table);
					}
					catch(Exception concurrencyEx)
					{
						// A concurrency failure under auto-commit still commits in the finally
						// block. At that point PerformUpdate has already let the user roll back or
						// keep the changes.
						if(concurrencyEx is DBConcurrencyException && this.connection.AutoCommit)
							releaseInsert = true;
						throw;
					}

					releaseInsert = Connection.AutoCommit;
					return ret;
				}

                if (ex is DBConcurrencyException && this.connection.AutoCommit)
					releaseInsert = true;
				throw;
			}
			finally
			{
                if (command != null)
                {
					this.connection.DoneExecutingCommand(command);
					command.Dispose();
				}

				if (releaseInsert)
					this.connection.CommitConnection(connection);
				this.connection.SetConnectionAutoCommit(connection, this.connection.AutoCommit);

				// The connection lock taken by GrabConnection is released after the commit and
				// auto-commit reset. A borrowed connection is then handed back.
				if (connection != null)
                {
					Lock.Release(LockObject);
                    if (release)
                    {
                        this.connection.Release(connection);
                        release = false;
                    }
                }
			}
		}

		/// <summary>
		/// Applies the changes in three passes over the changes table: Added rows, then
		/// ModifiedCurrent rows, then Deleted rows. Each row is removed from changes after its
		/// statement runs. Statement counts are then compared with reported row counts.
		/// </summary>
		private int PerformUpdate(DataTable changes, Dictionary<FastColumn, IGeneratedValue> generatedColumns, List<FastRow> insertRows, IFastTable table)
		{
			int updatedRows = 0;
			int affectedRows = 0;

			foreach(DataRow row in changes.Select(null, null, DataViewRowState.Added))
			{
				// Only columns with a non-null value go into the insert. If every value is null,
				// the last column is used so the statement names at least one column. For example,
				// a three-column row of DBNull values yields just the third column's name.
				List<string> valueColumns = new List<string>();
				for(int i = 0; i < changes.Columns.Count; i++)
				{
					object obj = row[i];
					INullable nullable = obj as INullable;

					if(obj != null && !(obj is DBNull))
						if(nullable == null || !nullable.IsNull)
							valueColumns.Add(changes.Columns[i].ColumnName);
				}
				if(valueColumns.Count == 0 && changes.Columns.Count > 0)
					valueColumns.Add(changes.Columns[changes.Columns.Count - 1].ColumnName);

				IDbCommand insertCommand = this.connection.GetInsertCommand(this, commandBuilder, row, valueColumns.ToArray());

				if(insertCommand != null)
				{
					// The running statement is stored in the field so Cancel() can cancel it
					// instead of the select command.
					lock(this)
						// set updateCommand here for order consistency reasons
						updateCommand = insertCommand;

                    using (insertCommand)
                    {
						connection.EnsureTransaction(insertCommand);

						int count = insertCommand.ExecuteNonQuery();
						// The connection may correct the provider's count; the corrected value is
						// what the concurrency check adds up.
						count = this.Connection.GetRowCount(insertCommand, count);
						affectedRows += count;
						
						foreach(KeyValuePair<FastColumn, IGeneratedValue> generatedValue in generatedColumns)
						{
							// Generated values are written into the first pending insert row,
							// which corresponds to this Added row. When there are no generated
							// columns the loop body never runs and insertRows stays null.
							insertRows[0][generatedValue.Key] = generatedValue.Value.ActualValue(connection, insertCommand.Connection, insertRows[0]);
						}

						updatedRows++;

						lock(this)
							// set updateCommand here for order consistency reasons
							updateCommand = null;
					}
					changes.Rows.Remove(row);
					if(insertRows != null)
						insertRows.RemoveAt(0);
                }
			}

			{
				// This local shadows the updateCommand field, so the field is reached through
				// this. inside the block.
				IDbCommand updateCommand;
				if(DbDataAdapter.UpdateCommand != null)
					updateCommand = DbDataAdapter.UpdateCommand;
				else
					updateCommand = this.connection.GetUpdateCommand(this, changes, commandBuilder);

				IDbCommand retValue = null;
				try
				{
					foreach(DataRow row in changes.Select(null, null, DataViewRowState.ModifiedCurrent))
					{
						// The connection may return a new command for each row. The previous one
						// is disposed unless it is the base update command or the same object
						// being reused.
						IDbCommand modified = this.connection.ModifyUpdateCommand(this, updateCommand, retValue, CreateReadOptions(), table, row);
						if(modified != retValue && modified != updateCommand && retValue != null)
							retValue.Dispose();
						retValue = modified;

						if(retValue != null)
						{
							for(int i = 0; i<retValue.Parameters.Count; i++)
							{
								IDataParameter parm = (IDataParameter) retValue.Parameters[i];
								// Each parameter reads the row version it names, so key columns
								// can bind Original values while set columns bind Current ones.
								object value = row[parm.SourceColumn, parm.SourceVersion];
								connection.AssignParameterValue(parm, value);
							}

							lock(this)
								// set updateCommand here for order consistency reasons
								this.updateCommand = retValue;

							int count = retValue.ExecuteNonQuery();
							count = this.Connection.GetRowCount(retValue, count);
							affectedRows += count;
							updatedRows++;

							lock(this)
								// set updateCommand here for order consistency reasons
								this.updateCommand = null;

							changes.Rows.Remove(row);
						}
					}
				}
				finally
				{
					// The last per-row command is disposed here, but not the base update command,
					// which may belong to the wrapped adapter.
					if(retValue != null && retValue != updateCommand)
						retValue.Dispose();
				}
			}
			{
				IDbCommand deleteCommand;
				if(DbDataAdapter.DeleteCommand != null)
					deleteCommand = DbDataAdapter.DeleteCommand;
				else
					deleteCommand = this.connection.GetDeleteCommand(changes, commandBuilder);

				// Deleted rows expose only their Original values, which the delete parameters bind
				// through SourceVersion.
				foreach(DataRow row in changes.Select(null, null, DataViewRowState.Deleted))
				{
					for(int i = 0; i<deleteCommand.Parameters.Count; i++)
					{
						IDataParameter parm = (IDataParameter) deleteCommand.Parameters[i];
						object value = row[parm.SourceColumn, parm.SourceVersion];
						connection.AssignParameterValue(parm, value);
					}

					lock(this)
						// set updateCommand here for order consistency reasons
						this.updateCommand = deleteCommand;

					int count = deleteCommand.ExecuteNonQuery();
					count = this.Connection.GetRowCount(deleteCommand, count);
					affectedRows += count;
					updatedRows++;

					lock(this)
						// set updateCommand here for order consistency reasons
						this.updateCommand = null;

					changes.Rows.Remove(row);
				}
			}

			// Each executed statement is expected to touch one row. For example, three statements
			// that reported 1, 0 and 1 rows give 3 against 2, which triggers the dialog.
			if(affectedRows != updatedRows)
			{
				ConfirmationTimeoutControl control = ConfirmationTimeoutControl.CreateInMainThread(Global.GetString(typeof(ToadDataAdapter),
					"Will rollback in {0} seconds."));
				DialogResult dialogResult = ConfirmationForm.Show(Global.GetString(typeof(ToadDataAdapter),
					"Concurrency violation. Expected to update {0} row(s), but actually updated {1} row(s).\n\nDo you want to rollback the changes in the database to make sure no data was unintentionally changed?" +
					"\n\nRegardless of your response here it is probably a good idea to refresh your grid before you continue editing.", updatedRows, affectedRows), 
					new ConfButtons(new[] {Global.GetString(typeof(ToadDataAdapter), "Rollback"), Global.GetString(typeof(ToadDataAdapter), "Commit")}, new bool[] {true, true},
                        new[] { DialogResult.Yes, DialogResult.No }), new ConfIcon(SystemIcons.Error), new ConfExtra(control));

				// Rollback (Yes) or Ignore rolls back and reports 0 affected rows. Either way a
				// DBConcurrencyException is thrown afterwards.
				if(dialogResult == DialogResult.Yes || dialogResult == DialogResult.Ignore)
				{
					connection.RollbackConnection(DbDataAdapter.SelectCommand.Connection);
					affectedRows = 0;
				}

				throw new DBConcurrencyException(Global.GetString(typeof(ToadDataAdapter), "Concurrency violation. Expected to update {0} row(s), but actually updated {1} row(s)", updatedRows, affectedRows));
			}

			return affectedRows;
		}

		private FastRow FindRow(FastTable table, DataRow row)
		{
			return null;
		}
		#endregion
	}
}
