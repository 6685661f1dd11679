/*
 * Holds the grid control's shortcut registration, teardown, settings callbacks, editor handling,
 * saving of edits, batch submit and reject, drag-out and footer summary menus. Edits reach
 * persistChanges either right away through ChangeAvailableForUpdate or later through the batch
 * Submit button. persistChanges first offers the save to a custom handler, then runs PostUpdate on
 * a worker thread while the UI keeps pumping messages, and shows a cancellable progress dialog
 * driven by WaitForPosted if the save is slow. A failure either keeps the edits for correction or
 * rejects them, and rolls back the connection when it auto-commits. Dragging uses the hitPoint and
 * hitInfo fields, which MouseDown stores and MouseMove reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Data.SqlTypes;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Data;

using ActiproSoftware.UIStudio.Dock;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.ScriptResults;
using Quest.Toad.Shortcuts;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using Quest.Toad.Trl;

namespace Quest.Toad.Grid
{
	public partial class ToadGridControl : BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, Quest.Toad.Gui.IEditable
	{
		#region Shortcuts
		/// <summary>
		/// Static, so the ten shortcut objects it registers with CustomShortcutProvider are shared
		/// by the type rather than tied to one grid instance.
		/// </summary>
		public static void Init()
		{
			CustomShortcutProvider.AddShortcut(firstShortcut);
			CustomShortcutProvider.AddShortcut(lastShortcut);
			CustomShortcutProvider.AddShortcut(prevShortcut);
			CustomShortcutProvider.AddShortcut(nextShortcut);
			CustomShortcutProvider.AddShortcut(prevPageShortcut);
			CustomShortcutProvider.AddShortcut(nextPageShortcut);
			CustomShortcutProvider.AddShortcut(appendShortcut);
			CustomShortcutProvider.AddShortcut(endEditShortcut);
			CustomShortcutProvider.AddShortcut(cancelEditShortcut);
			CustomShortcutProvider.AddShortcut(removeShortcut);
		}
		#endregion

        #region Disposer
        protected override void Dispose(bool disposing)
		{
			// Set before anything else so that handlers which check it, such as
			// internalValidateRow and gridView_InvalidRowException, already treat the control as
			// going away while the teardown below runs.
			disposed = true;
			if (disposing)
			{
				// The handlers are unhooked before the data source is cleared, so clearing it does
				// not call back into this half torn-down control.
				gridControl.DataSourceChanged -= new EventHandler(gridControl_DataSourceChanged);
				this.gridView.FocusedRowChanged -= 
					new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(
					this.gridView_FocusedRowChanged);
				this.DisconnectSource(this.DataSource);
				this.DataSource = null;
				this.dataNavigator.DataSource = new object();
				this.oldDataSource = null;
				if (toadAdapter != null)
				{
					// Unsubscribing Done stops the adapter from calling updateRecordCount on this
					// control once the adapter is dropped.
					toadAdapter.Done -= new EventHandler(updateRecordCount);
					toadAdapter = null;
				}

                connection = null;

				// The repository items are disposed before the generator is disposed.
				ClearRepositories();
				if (repositoryGenerator != null)
				{
					repositoryGenerator.Dispose();
				}
				if (components != null) 
				{
					components.Dispose();
				}
				// Removing the subscription stops NotificationManager from delivering settings or
				// connection events to a disposed control.
				NotificationManager.RemoveSubscriber(this);

                if (dockManager != null)
                {
                    dockManager.Dispose();
                }
			}
			base.Dispose(disposing);
			// Runs on both the disposing and the non-disposing path, after the base class has
			// finished.
			Quest.Toad.Grid.ToadGridControl.SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1,-1);
		}
		#endregion

		#region Notifications

		/// <summary>
		/// Handlers are kept in the component's shared Events list under the SettingsChangingEvent
		/// key rather than in a delegate field.
		/// </summary>
		public event EventHandler SettingsChanging
		{
			add{base.Events.AddHandler(SettingsChangingEvent, value);}
			remove{base.Events.RemoveHandler(SettingsChangingEvent, value);}
		}

		public void SettingsChanged(object sender, EventArgs args)
		{
            // Notifications can still arrive after disposal, so updateSettings runs only while the
            // control is alive.
            if (!IsDisposed)
            {
                this.updateSettings();
            }
		}

		public void RevertSettings(object sender, EventArgs args)
		{
			return;	// no local changes, so revert has nothing to say ...
		}
		#endregion

	
		#region Grid editor management
		
		/// <summary>
		/// When the source is a FastTable, every column is checked. If any column has
		/// ExcludeAdapter set to true, the editor is closed for whatever cell was opened, not just
		/// that column. A LOB refetch is started first when the adapter has not read LOBs.
		/// </summary>
		private void gridView_ShownEditor(object sender, System.EventArgs e)
		{
			ColumnView cv = sender as ColumnView;

            FastTable ft = this.DataSource as FastTable;
            if (ft != null)
            {
                foreach (FastColumn col in ft.Columns)
                {
                    if (
                        col != null && 
                        col.ExtendedProperties.ContainsKey("ExcludeAdapter") && 
                        (bool)(col.ExtendedProperties["ExcludeAdapter"])
                        )
                    {
                        if (toadAdapter != null && !toadAdapter.ReadLobs)
                        {
                            // Refetches the data, passing this control's ReadLobs value, so that
                            // the excluded data can be loaded.
                            RefetchAdapter.RefetchData(this, null, ReadLobs);
                        }

                        cv.HideEditor();
                        return;
                    }
                }
            }

			// A memo editor is dropped open at once, so the full text is visible as soon as
			// editing starts.
			if (cv.ActiveEditor is DevExpress.XtraEditors.MemoExEdit)
			{
				((DevExpress.XtraEditors.MemoExEdit)cv.ActiveEditor).ShowPopup();
			}

			// Removing before adding keeps exactly one DoubleClick subscription even when the same
			// editor instance is shown again; removing a handler that was never added does
			// nothing.
			cv.ActiveEditor.DoubleClick -= new EventHandler(ActiveEditor_DoubleClick);
			cv.ActiveEditor.DoubleClick += new EventHandler(ActiveEditor_DoubleClick);
		}

		/// <summary>
		/// Clear the persistent repository.
		/// </summary>
		private void ClearRepositories()
		{
			// Every item is disposed before the collection is emptied, so no disposed item stays
			// in the repository.
			foreach (RepositoryItem item in new Util.Iterators.IterIsolate(persistentRepository.Items))
			{
				item.Dispose();
			}
			persistentRepository.Items.Clear();
		}
		#endregion

		#region Update management
        /// <summary>
        /// Indicates that something is pending an update
        /// </summary>
        public void ChangeAvailableForUpdate()
        {
            // While the batch panel is shown, an edit only marks changes as pending and enables
            // Submit and Reject. Without the panel, it is saved at once, with the keep-changes
            // prompt allowed.
            if (pnlBatch.Visible)
            {
                changesAvailable = true;
                btnSubmit.Enabled = changesAvailable;
                btnReject.Enabled = changesAvailable;
                return;
            }
            persistChanges(true);
        }
		/// <summary>
		/// Public interface for persisting changes in the grid.
		/// </summary>
		/// <returns>true if successful</returns>
		public bool PersistChanges()
		{
			// The open editor and the current row are committed first, so an edit still in
			// progress is part of the table's changes when it is saved.
			postCurrentRowChanges();
			return persistChanges(true);
		}

		/// <summary>
		/// Persist changes, returning Yes on those batch items where the grid will be refreshed by TOAD, and false otherwise
		/// </summary>
		private bool persistChanges(bool allowBack)
		{
			// Saves whatever is bound to the inner gridControl, and returns false only when the
			// user chose to keep failed edits outside batch mode.
			return persistChanges(this.gridControl.DataSource, allowBack);
		}

		/// <summary>
		/// Private method for persisting changes in the grid.
		/// </summary>
		/// <param name="dataSource">The DataSource we want to save</param>
		/// <param name="allowBack">Whether we allow edit back</param>
		/// <returns>true if successful</returns>
		private bool persistChanges(object dataSource, bool allowBack)
		{
			// refreshGrid starts true. It turns false only on the path where the user keeps failed
			// edits and batch mode is off, which tells the caller not to reload the grid.
			FastTable ft = dataSource as FastTable;
			bool refreshGrid = true;

			try
			{
				// A subscriber to CustomPostChangesEvent gets the first chance to save. If it sets
				// Handled, the built-in save is skipped and the call counts as a success.
				CustomPostChangesHandler cpch = (CustomPostChangesHandler) Events[CustomPostChangesEvent];
				if (cpch != null) 
				{
					CustomPostChangesEventArgs cpc = new CustomPostChangesEventArgs(dataSource);
					cpch(this, cpc);

					if (cpc.Handled)
					{
						return true;
					}
				}

				// The built-in save only runs for a FastTable that has changes, and only when an
				// adapter exists. Any other source relies on the custom handler alone.
				if (ft != null && ft.HasChanges && toadAdapter != null)
				{
					SaveChanges save = new SaveChanges(ft);
					// The update runs off the UI thread, so the UI can process messages while it
					// waits. The loop waits at most 100 join timeouts of
					// ApplicationEventsCycleWaitInterval, calling DoEvents between them; for
					// example, a 50 ms interval gives about five seconds before the progress
					// dialog appears.
					Thread t = Plugin.Plugin.CreateThread(new ParameterizedThreadStart(PostUpdate));
					t.Start(save);
					
					for (int i = 0; !t.Join(Global.ApplicationEventsCycleWaitInterval) && i < 100; i++)
					{
						Application.DoEvents();
					}
					if (t.IsAlive)
					{
						ConfirmationForm.WaitForNoConfirmation();
						using (ProgressForm progress = new ProgressForm(new System.EventHandler(this.WaitForPosted)))
						{
							progress.Label = Global.GetString(typeof(ToadGridControl), "Waiting for posting updates to finish. Is someone holding a lock on this table?");
							progress.Maximum = -1;
                            // The thread travels in Tag, because WaitForPosted only receives the
                            // form as sender and reads the thread back from it.
                            progress.Tag = t;

                            if (progress.ShowDialog() == DialogResult.Cancel)
							{
								// A cancel becomes an exception, so it goes through the same catch
								// block as a failed save.
								throw new IgnoredException(Global.GetString(typeof(ToadGridControl), "Cancelled pending update"));
							}
						}
					}
					// The worker cannot throw to this thread, so PostUpdate stores its exception
					// in save.exc and it is rethrown here to reach the single catch below.
					if (save.exc != null)
					{
						throw save.exc;
					}
					// Row states are accepted only after the worker finished without an exception,
					// and the forced batch mode ends with the successful save.
					ft.AcceptChanges();
					this.ForceBatch = false;
				}
			}
			catch (Exception saveExc)
			{
				// There are three outcomes. With no FastTable the error is only reported. When the
				// keep-changes prompt is allowed and the error is not a concurrency conflict, the
				// user decides. In every other case the changes are rejected and the error is
				// reported according to its kind.
				bool wasConcurrencyException = false;
				if (ft == null)
				{
					NotificationManager.Exception(this, saveExc);
				}
				else
				{
					if (allowBack && !(saveExc is DBConcurrencyException))
					{
                        Exception exc = NotificationManager.PreProcessException(saveExc);
                        DialogResult result = ConfirmationForm.Show(
                            Confirmations.GridPostError,
                            ConfirmationButtons.YesNoCancel, SystemIcons.Warning,
                            Global.GetString(typeof(ToadGridControl), "Error posting changes"),
                            Global.GetString(typeof(ToadGridControl), "{0}\n\nDo you want to keep your changes so you can edit them?", exc.Message),
                            null, exc != null && exc.InnerException != null ? exc.InnerException.Message : null);
						// Yes keeps the pending edits; No or Cancel rejects them. Outside batch
						// mode, keeping them also moves focus to the first changed row and stops
						// the grid refresh.
						if (result == DialogResult.Yes)
						{
							if (!GridSettings.Instance.BatchGridUpdates && !forceBatch)
							{
								ColumnView cv = this.gridControl.DefaultView as ColumnView;
								if (cv != null)
								{
                                    List<FastRow> changes = ft.GetChanges();
                                    if (changes.Count > 0)
                                    {
                                        // The table index is converted to a grid row handle,
                                        // because sorting or filtering can put the row at a
                                        // different handle than its position in ft.Rows.
                                        int modelIndex = ft.Rows.IndexOf(changes[0]);
                                        int gridIndex = cv.GetRowHandle(modelIndex);
                                        if (cv.IsValidRowHandle(gridIndex))
                                        {
                                            if (gridIndex != cv.FocusedRowHandle)
                                            {
                                                // The focus handler is unhooked for this
                                                // programmatic move so that
                                                // gridView_FocusedRowChanged does not react to it.
                                                // The record count is refreshed directly instead,
                                                // and the handler is hooked again afterwards.
                                                gridView.FocusedRowChanged -= new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
                                                if (cardView != null)
                                                {
                                                    cardView.FocusedRowChanged -= new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
                                                }

                                                cv.FocusedRowHandle = gridIndex;
                                                updateRecordCount();

                                                gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
                                                if (cardView != null)
                                                {
                                                    cardView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
                                                }
                                            }
                                        }
                                    }
								}
								refreshGrid = false;
							}
						}
						else
						{
							ft.RejectChanges();
						}
					}
					else
					{
						// A concurrency conflict is rejected silently at this point and only
						// recorded in wasConcurrencyException. Database errors go to
						// NotificationManager, and any other error gets an OK-only dialog.
						ft.RejectChanges();
						if (saveExc is DBConcurrencyException)
						{
							wasConcurrencyException = true;
						}
						else if (saveExc is System.Data.Common.DbException)
						{
							NotificationManager.Exception(this, saveExc);
						}
						else
						{
                            Exception exc = NotificationManager.PreProcessException(saveExc);
							ConfirmationForm.Show(Confirmations.GridPostError, 
								ConfirmationButtons.OK, SystemIcons.Warning,
								Global.GetString(typeof(ToadGridControl), "Error posting changes"), 
								Global.GetString(typeof(ToadGridControl), exc.Message),
								null, exc.InnerException == null ? null : exc.InnerException.Message);
						}
					}
					try
					{
						// With auto-commit on, whatever the failed update left on the select
						// command's connection is rolled back.
						if (toadAdapter != null && toadAdapter.Connection.AutoCommit)
                        {
							toadAdapter.Connection.RollbackConnection(toadAdapter.DbDataAdapter.SelectCommand.Connection);
						}
					}
					catch (Exception rollbackExc)
					{
						// If the rollback itself fails, the rollback error is pre-processed. For a
						// concurrency conflict the original save error is pre-processed too,
						// because it was not reported earlier.
						if (wasConcurrencyException)
						{
							NotificationManager.PreProcessException(saveExc);
						}
						NotificationManager.PreProcessException(rollbackExc);
					}
				}
			}
			return refreshGrid;
		}

		/// <summary>
		/// Wait for the posting to complete.
		/// </summary>
		/// <param name="sender">The ProgressForm</param>
		/// <param name="e">Not used.</param>
		private void WaitForPosted(object sender, EventArgs e)
		{
			// Acts as the progress dialog's work handler. It pumps messages until the save thread
			// ends or the user cancels.
			ProgressForm pf = (ProgressForm) sender;
			Thread t = (Thread) pf.Tag;
			while (!t.Join(Global.ApplicationEventsCycleWaitInterval) && !pf.Cancel)
			{
				Application.DoEvents();
			}
			// On cancel, the button is disabled and the adapter is asked to stop. The wait then
			// continues with no limit until the thread really ends, so persistChanges never goes
			// on while PostUpdate is still running.
			if (pf.Cancel && t.IsAlive)
			{
				pf.Label = Global.GetString(typeof(ToadGridControl), "Canceling pending update.");
                ((DevExpress.XtraEditors.SimpleButton)pf.CancelButton).Enabled = false;

				toadAdapter.Cancel();
				while (!t.Join(Global.ApplicationEventsCycleWaitInterval))
				{
					Application.DoEvents();
				}
			}
		}


		/// <summary>
		/// A method for a background thread to run that persists changes
		/// </summary>
		private void PostUpdate(object obj)
		{
			// Before updating, metadata from columnDescriptors is copied onto the matching table
			// columns, matched by name without regard to case: GeneratedValue for a column whose
			// default is an IGeneratedValue, and NoUpdate for a read-only column. The flags are
			// present on the columns while Update runs.
			SaveChanges save = (SaveChanges) obj;
			try
			{
                if (columnDescriptors != null)
                {
                    foreach (ITrl trl in columnDescriptors)
                    {
                        ITrlColumn col = trl as ITrlColumn;
                        if (col != null)
                        {
                            IGeneratedValue gv = col.DefaultValue as IGeneratedValue;
                            if (gv != null || col.ReadOnly)
                            {
                                foreach (FastColumn fc in save.table.Columns)
                                {
                                    if (string.Compare(trl.Name, fc.ColumnName, true) == 0)
                                    {
                                        if (gv != null)
                                        {
                                            fc.ExtendedProperties["GeneratedValue"] = gv;
                                        }

                                        if (col.ReadOnly)
                                        {
                                            fc.ExtendedProperties["NoUpdate"] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                toadAdapter.Update(save.table);
            }
			catch (Exception exc)
			{
				// Stored rather than thrown, because this runs on the worker thread;
				// persistChanges rethrows it.
				save.exc = exc;
			}
			finally
			{
                // Both keys are removed whether or not the update succeeded, so a later save
                // starts from unflagged columns.
                foreach (FastColumn fc in save.table.Columns)
                {
                    if (fc.ExtendedProperties.ContainsKey("GeneratedValue"))
                    {
                        fc.ExtendedProperties.Remove("GeneratedValue");
                    }
                    if (fc.ExtendedProperties.ContainsKey("NoUpdate"))
                    {
                        fc.ExtendedProperties.Remove("NoUpdate");
                    }
                }
            }
		}


		/// <summary>
		/// Closing the editor pushes the typed value into the row before it is committed. Only the
		/// card view is validated explicitly here, and its result is not used to stop the commit.
		/// </summary>
		private void postCurrentRowChanges()
		{
			if (this.CurrentView.IsEditing)
			{
				this.CurrentView.CloseEditor();
			}
			if (this.CurrentView == this.cardView && this.cardView != null)
			{
				this.internalValidateRow(this.cardView.FocusedRowHandle);
			}
			this.CurrentView.UpdateCurrentRow();
		}

		/// <summary>
		/// Hiding the editor drops the typed value. A FastRow that is deleted or modified is then
		/// reverted to its original values, while rows in other states are left as they are.
		/// </summary>
		private void cancelCurrentRowChanges()
		{
			if (this.CurrentView.IsEditing)
			{
				this.CurrentView.HideEditor();
			}
			this.CurrentView.CancelUpdateCurrentRow();

            FastRow fr = this.CurrentView.GetRow(CurrentView.FocusedRowHandle) as FastRow;
            if (fr != null)
            {
                if (fr.RowState == FastRowState.Deleted || fr.RowState == FastRowState.Modified)
                {
                    fr.RejectChanges();
                }
            }
        }
		
		/// <summary>
		/// Returns true whenever there is nothing to check, and false when a column that does not
		/// allow nulls holds a null. While the data source is being set, it always passes.
		/// </summary>
		bool internalValidateRow(int focusedRowHandle)
		{
			if (GridState == GridState.SettingDataSource)
			{
				return true;
			}

			DataTable dt = DataSource as DataTable;
			FastTable ft = DataSource as FastTable;
			if (dt != null || ft != null)
			{
				bool valid = true;

                if (dt != null)
				{
					DataRow row = CurrentView.GetDataRow(focusedRowHandle);
					if (row == null) return true;
                    // DataTable rows that are unchanged or newly added skip the null checks; only
                    // other row states go on to the column loop.
                    if (row.RowState == DataRowState.Unchanged) return true;
                    if (row.RowState == DataRowState.Added) return true;
				}
				else
				{
					FastRow row = CurrentView.GetRow(focusedRowHandle) as FastRow;
                    if (disposed && row == null) return true;
                    if (row == null) return true;
                    if (row.RowState == FastRowState.Current) return true;
                    // A deleted FastRow passes if any value is non-null. If every value is null,
                    // DBNull, an INullable null, or an empty string on a connection that treats
                    // empty strings as null, it is removed from the view. For example, ("",
                    // DBNull) on such a connection is removed.
                    if (row.RowState == FastRowState.Deleted)
                    {
                        foreach (Object obj in (Object[])row.ItemArray)
                        {
                            if (Connection != null && Connection.Capabilities.EmptyStringIsNull &&
                                obj is String && String.Empty.Equals((String)obj))
                            {
                                continue;
                            }

                            INullable nul = obj as INullable;
                            if (nul != null && !nul.IsNull) return true;
                            if (obj != null && !(obj is DBNull)) return true;
                        }
                        CurrentView.DeleteRow(focusedRowHandle);
                        return true;
                    }
				}

                foreach (DevExpress.XtraGrid.Columns.GridColumn gc in CurrentView.Columns)
                {
                    // The old error is cleared first, so a column fixed since the last check loses
                    // its message.
                    CurrentView.SetColumnError(gc, "");

                    FastColumn fc;
                    if (dt != null)
                    {
                        // A DataTable column is wrapped in a FastColumn so the same AllowDBNull
                        // check serves both source kinds.
                        fc = new FastColumn(dt.Columns[gc.FieldName]);
                    }
                    else
                    {
                        fc = ft.Columns[gc.FieldName];
                    }

                    // Grid columns with no matching source column come back null and are skipped.
                    if (fc != null && !fc.AllowDBNull)
                    {
                        object val = CurrentView.GetRowCellValue(focusedRowHandle, gc);
                        if (val == null || val == DBNull.Value)
                        {
                            valid = false;
                            CurrentView.SetColumnError(gc, Global.GetString(typeof(ToadGridControl), "{0} does not allow nulls", gc.FieldName));
                        }
                    }
                }
				// Errors stay attached to their columns, so columnErrors can collect them when the
				// grid raises InvalidRowException.
				return valid;
			}
			return true;
		}

		/// <summary>
		/// Joins the non-empty column errors, each followed by a line break. Two failures give "A
		/// does not allow nulls\r\nB does not allow nulls\r\n".
		/// </summary>
		private string columnErrors()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (DevExpress.XtraGrid.Columns.GridColumn gc in CurrentView.Columns)
			{
				string s = CurrentView.GetColumnError(gc);
				if (s != null && s.Length > 0)
				{
					sb.Append(s + "\r\n");
				}
			}		
			return sb.ToString();
		}

		private void gridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
		{
			e.Valid = internalValidateRow(e.RowHandle);
		}

		/// <summary>
		/// The dialog lists the collected column errors unless the control is disposed. NoAction
		/// stops the view from applying its own default handling of the invalid row.
		/// </summary>
		private void gridView_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
		{
			string msg = columnErrors();
			if (msg.Length > 0 && !disposed)
			{
				ConfirmationForm.Show(Confirmations.GridClientSideValidationFailure, 
									  ConfirmationButtons.OK, SystemIcons.Exclamation,
									  Global.GetString(typeof(ToadGridControl), "Failed Validation"), 
									  Global.GetString(typeof(ToadGridControl), "The following columns failed validation:"), 
					                  "", msg);
			}

			e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
		}
		#endregion
	
		#region Batch
		/// <summary>
		/// Only table sources are submitted. The buttons then follow whatever changes remain, so a
		/// DataTable source always ends with both buttons disabled, because only a FastTable can
		/// report pending changes here.
		/// </summary>
		private void batchSubmitChanges()
		{
			if (gridControl.DataSource is DataTable || 
                 gridControl.DataSource is FastTable)
			{
				postCurrentRowChanges();
				persistChanges(true);
				FastTable ft = gridControl.DataSource as FastTable;
				changesAvailable = ft != null && ft.HasChanges;
				btnSubmit.Enabled = changesAvailable;
				btnReject.Enabled = changesAvailable;
			}
		}

		private void batchRejectChanges()
		{
			// The current row is cancelled before anything else, so an open edit is discarded
			// along with the pending changes.
			cancelCurrentRowChanges();

			CustomPostChangesHandler cpch = (CustomPostChangesHandler) Events[CustomRejectChangesEvent];
			if (cpch != null) 
			{
				CustomPostChangesEventArgs cpc = new CustomPostChangesEventArgs(gridControl.DataSource);
				cpch(this, cpc);
				// When a CustomRejectChangesEvent subscriber handles the reject, the table,
				// buttons and ForceBatch are left untouched.
				if(cpc.Handled)
				{
					return;
				}
			}

			FastTable ft = this.DataSource as FastTable;
			if (ft != null)
			{
				ft.RejectChanges();
				changesAvailable = false;
				btnSubmit.Enabled = changesAvailable;
				btnReject.Enabled = changesAvailable;
				this.ForceBatch = false;
			}
		}

		private void btnSubmit_Click(object sender, EventArgs e)
		{
			batchSubmitChanges();
		}

		private void btnReject_Click(object sender, EventArgs e)
		{
			batchRejectChanges();
		}
		#endregion

		#region Drag from grid

		public event GridDragStartEventHandler GridDragStart
		{
			add{base.Events.AddHandler(GridDragStartEvent, value);}
			remove{base.Events.RemoveHandler(GridDragStartEvent, value);}
		}

		/// <summary>
		/// Stores where the press happened and what was under it, for MouseMove to use. Views other
		/// than grid and card view get a null hitInfo, which disables dragging.
		/// </summary>
		private void gridControl_MouseDown(object sender, MouseEventArgs e)
		{
			hitPoint = new Point(e.X, e.Y);
			if (gridControl.DefaultView is GridView)
			{
				hitInfo = ((GridView) gridControl.DefaultView).CalcHitInfo(hitPoint);
			}
			else if (gridControl.DefaultView is CardView)
			{
				hitInfo = ((CardView) gridControl.DefaultView).CalcHitInfo(hitPoint);
			}
			else
			{
				hitInfo = null;
			}
			// A right-click moves focus into the grid when it does not already have it.
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right && !gridControl.ContainsFocus)
			{
				gridControl.Focus();
			}
		}

		/// <summary>
		/// A drag needs a recorded hit, the left button, a GridDragStart subscriber, and a move of
		/// more than 5 pixels on either axis. For example, a press at (10,10) and a move to (16,12)
		/// differ by 6 on X, so the drag starts.
		/// </summary>
		private void gridControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (hitInfo == null)
			{
				return;
			}
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			GridDragStartEventHandler gdseh = (GridDragStartEventHandler) Events[GridDragStartEvent];
			if (gdseh == null)
			{
				return;
			}
			Point movePoint = new Point(e.X, e.Y);
			if (System.Math.Abs(movePoint.X - hitPoint.X) > 5 ||
                System.Math.Abs(movePoint.Y - hitPoint.Y) > 5)
			{
				GridHitInfo ghi = hitInfo as GridHitInfo;
				GridDragStartEventArgs gdsea = null;
				if (ghi != null)
				{
					GridView gv = (GridView) gridControl.DefaultView;
					// When rows are selected they are all dragged instead of the row under the
					// pointer. They are added in reverse order of GetSelectedRows, so handles
					// [2,5,7] give rows 7, 5, 2.
					int[] selectedRows = gv.GetSelectedRows();
					object[] rows = null;
					if (ghi.InRow)
					{
                        if (selectedRows == null || selectedRows.Length == 0)
                        {
                            rows = new object[1];
                            rows[0] = gv.GetRow(ghi.RowHandle);
                        }
                        else
                        {
                            rows = new object[selectedRows.Length];
                            for (int i = 0; i < selectedRows.Length; i++)
                            {
                                rows[i] = gv.GetRow(selectedRows[selectedRows.Length - i - 1]);
                            }
                        }
					}
					if (rows != null)
					{
						// In a cell, the column's absolute index is passed, and the whole-row flag
						// is true only for several rows. The row indicator always drags whole rows
						// with column 0. Any other spot in a row starts no drag.
						if (ghi.InRowCell)
						{
							if (rows.Length == 1)
							{
								gdsea = new GridDragStartEventArgs(rows, ghi.Column.AbsoluteIndex, false);
							}
							else
							{
								gdsea = new GridDragStartEventArgs(rows, ghi.Column.AbsoluteIndex, true);
							}
						}
						else if (ghi.HitTest == GridHitTest.RowIndicator)
						{
							gdsea = new GridDragStartEventArgs(rows, 0, true);
						}
					}
				}
				else
				{
					CardHitInfo chi = hitInfo as CardHitInfo;
					// A card drag always carries one row and one column, never whole rows.
					if (chi != null && chi.InCard && chi.Column != null)
					{
						gdsea = new GridDragStartEventArgs(new object[] {gridControl.DefaultView.GetRow(chi.RowHandle)}, chi.Column.AbsoluteIndex, false);
					}
				}
				if (gdsea != null)
				{
					if (gdseh != null)
					{
						gdseh(this, gdsea);
					}
					// Without a DragObject from the handler, plain text is built. A whole DataRow
					// joins its values with ColumnSeparator and ends with RowSeparator. For a
					// single column, or for any other row object, RowSeparator only goes between
					// entries. Two rows with tab and newline separators and no quoting give
					// "a\tb\nc\td\n".
					if (gdsea.DragObject == null)
					{
						DataObject data = new DataObject();
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						bool first = true;
						foreach (object o in gdsea.Rows)
						{
							DataRow dr = o as DataRow;
							if (dr != null)
							{
								if (gdsea.EntireRow)
								{
									bool firstCol = true;
									foreach (object subobj in dr.ItemArray)
									{
										if (firstCol)
										{
											firstCol = false;
										}
										else
										{
											sb.Append(gdsea.ColumnSeparator);
										}
										AppendValue(gdsea, sb, subobj.ToString());
									}
									sb.Append(gdsea.RowSeparator);
								}
								else
								{
									// The column's absolute index from the grid is used directly
									// as the position in the row's values.
									object subobj = dr.ItemArray[gdsea.Column];
									if (first)
									{
										first = false;
									}
									else
									{
										sb.Append(gdsea.RowSeparator);
									}
									AppendValue(gdsea, sb, subobj.ToString());
								}
							}
							else
							{
								if (first)
								{
									first = false;
								}
								else
								{
									sb.Append(gdsea.RowSeparator);
								}
								AppendValue(gdsea, sb, o.ToString());
							}
						}
						data.SetData(typeof(string), sb.ToString());
						gdsea.DragObject = data;
					}
					// Only a copy is offered, so the drop target cannot move data out of the grid.
					this.gridControl.DoDragDrop(gdsea.DragObject, DragDropEffects.Copy);
				}
			}
		}

		/// <summary>
		/// Each value is wrapped in QuotingString when one is set. Escaping happens only when both
		/// strings are set, and it doubles the escape first, then prefixes quotes. With quote " and
		/// escape \, a"b\c becomes "a\"b\\c". When the escape equals the quote, a"b becomes "a""b".
		/// </summary>
		private static void AppendValue(GridDragStartEventArgs args, System.Text.StringBuilder builder, string s)
		{
			if (args.QuotingString != null)
			{
				builder.Append(args.QuotingString);
			}
			if (args.EscapeString != null && args.QuotingString != null)
			{
				s = s.Replace(args.EscapeString, args.EscapeString + args.EscapeString);
				if (args.EscapeString != args.QuotingString)
				{
					s = s.Replace(args.QuotingString, args.EscapeString + args.QuotingString);
				}
			}
			builder.Append(s);
			if (args.QuotingString != null)
			{
				builder.Append(args.QuotingString);
			}
		}
		#endregion

		#region Grid scripting support
		/// <summary>
		/// For a group summary, the first existing item on the same field is replaced by a new
		/// Custom item tagged with itemTag, inside one summary update. For a footer summary, the
		/// column's own item is re-tagged and reset to None before being set to Custom.
		/// </summary>
		internal static void GridGroupSummaryItemClick(GridViewFooterMenu menu, string itemTag, string displayFormat)
		{
			if (menu.IsGroupSummary)
			{
				GridGroupSummaryItem ggsi = null;
				foreach (GridGroupSummaryItem it in menu.View.GroupSummary)
				{
					if (it.FieldName == menu.Column.FieldName)
					{
						ggsi = it;
						break;
					}
				}
				menu.View.BeginSummaryUpdate();
				if (ggsi != null)
				{
					menu.View.GroupSummary.Remove(ggsi);
				}
				GridGroupSummaryItem newggsi = (GridGroupSummaryItem) 
					menu.View.GroupSummary.Add(
					SummaryItemType.Custom, menu.Column.FieldName, menu.Column, displayFormat);
				newggsi.Tag = itemTag;
				menu.View.EndSummaryUpdate();
			}
			else
			{
				menu.Column.SummaryItem.Tag = itemTag;
				menu.Column.SummaryItem.SetSummary(SummaryItemType.None, displayFormat);
				menu.Column.SummaryItem.SetSummary(SummaryItemType.Custom, displayFormat);
			}
		}
		#endregion
	}
}
