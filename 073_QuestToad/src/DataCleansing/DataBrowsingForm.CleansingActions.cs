/*
 * Runs the data-cleansing commands of the browsing form: find and replace, filtering, calculated
 * and grouping columns, duplicate detection, and export to visualization. Each command first
 * refuses to run if the SQL editor text no longer matches the executed query. It then shows a
 * modal dialog whose Option property yields a CleansingAction. The action is handed to ApplyThread
 * on a new thread while the output grid is hidden and the action tree disabled, and handlers added
 * to ApplyThreadSucceedAdditional restore both and clear er, es and et. Duplicate detection
 * replaces an existing FindDuplicates action by removing it, reloading through reloadThread and
 * letting postReloadDups apply the new one.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Processing;
using Quest.Toad.Util;

using System.Collections.Generic;
using System.Threading;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Gui.Confirmations;

namespace Quest.Toad.DataCleansing
{
	public partial class DataBrowsingForm : ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
	{
		/// <summary>
		/// Opens an empty find-and-replace dialog on the current columns, preselecting the focused
		/// grid column, and applies the chosen action in the background without waiting for it to
		/// finish.
		/// </summary>
		public void FindAndReplace()
		{
			// Actions work on the last executed query's results, so any unexecuted edit in the SQL
			// editor blocks the command until the query is run again.
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (FindReplaceForm f = new FindReplaceForm())
			{
				f.Columns = columns;
				// FocusedColumn is null when no column has focus, and SelectedColumn is then left
				// unset.
				if (outputGrid.CurrentView.FocusedColumn != null)
					f.SelectedColumn = outputGrid.CurrentView.FocusedColumn.FieldName;
				f.DataGrid = outputGrid.GridControl;
				DialogResult d = f.ShowDialog();
				// The loop repeats only when the dialog is shown again after an empty action;
				// every other branch sets d to Ignore, which is not OK and ends it.
				while (d == DialogResult.OK)
				{
					if (f.Option != null)
					{
						// Grid and tree stay hidden and disabled while ApplyThread runs; the
						// success handler below is what puts them back.
						outputGrid.Visible = false;
						toadTreeList1.Enabled = false;
						ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
						{
							outputGrid.Visible = true;
							toadTreeList1.Enabled = true;
							er = null;
							es = null;
							et = null;
						};

						CleansingAction badAction = f.Option;
						ApplyThreadFailAdditional += delegate { badAction = f.Option; };
						// ApplyThread receives the action as its thread argument, so it keeps a
						// reference to the action object after the dialog is disposed at the end
						// of the using block.
						Thread t = new Thread(ApplyThread);
						t.Start(f.Option);
						// Ignore ends the loop without joining the thread, so this method returns
						// while the action may still be applied.
						d = DialogResult.Ignore;
					}
					else if (!Global.BatchMode)
					{
						// Outside batch mode an empty action reopens the dialog; in batch mode the
						// else branch ends the loop and nothing is applied.
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
					}
					else
						d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Same flow as the parameterless overload, but the dialog opens with action already set
		/// through Option, so a stored action can be edited and applied again.
		/// </summary>
		public void FindAndReplace(CleansingAction action)
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (FindReplaceForm f = new FindReplaceForm())
			{
				f.Columns = columns;
				if (outputGrid.CurrentView.FocusedColumn != null)
					f.SelectedColumn = outputGrid.CurrentView.FocusedColumn.FieldName;
				f.DataGrid = outputGrid.GridControl;
				f.Option = action;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					if (f.Option != null)
					{
						outputGrid.Visible = false;
						toadTreeList1.Enabled = false;
						ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
						{
							outputGrid.Visible = true;
							toadTreeList1.Enabled = true;
							er = null;
							es = null;
							et = null;
						};

						CleansingAction badAction = f.Option;
						ApplyThreadFailAdditional += delegate { badAction = f.Option; };
						Thread t = new Thread(ApplyThread);
						t.Start(f.Option);
						d = DialogResult.Ignore;
					}
					else if (!Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
					}
					else
						d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Opens the filter dialog bound to the grid and this form's connection, then applies the
		/// chosen filter action on a background thread in the same way as FindAndReplace.
		/// </summary>
		public void FilterData()
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (FilterForm f = new FilterForm())
			{
				f.Grid = outputGrid.GridControl;
				f.Connection = Connection;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					EventHandler failHandler = null;
					CleansingAction filterAction = f.Option;
					if (filterAction != null)
					{
						outputGrid.Visible = false;
						toadTreeList1.Enabled = false;
						ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
						{
							outputGrid.Visible = true;
							toadTreeList1.Enabled = true;
							er = null;
							es = null;
							et = null;
						};

						if (failHandler == null)
							failHandler = new EventHandler(delegate { filterAction = f.Option; });
						ApplyThreadFailAdditional += failHandler;
						Thread t = new Thread(ApplyThread);
						// The action read from f.Option at the top of this pass is the one passed
						// to ApplyThread.
						t.Start(filterAction);
						d = DialogResult.Ignore;
					}
					else if (!Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
					}
					else
						d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Same as FilterData but the dialog opens with action prefilled through Option.
		/// </summary>
		public void FilterData(CleansingAction action)
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (FilterForm f = new FilterForm())
			{
				f.Grid = outputGrid.GridControl;
				f.Connection = Connection;
				f.Option = action;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					EventHandler failHandler = null;
					CleansingAction filterAction = f.Option;
					if (filterAction != null)
					{
						outputGrid.Visible = false;
						toadTreeList1.Enabled = false;
						ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
						{
							outputGrid.Visible = true;
							toadTreeList1.Enabled = true;
							er = null;
							es = null;
							et = null;
						};

						if (failHandler == null)
							failHandler = new EventHandler(delegate { filterAction = f.Option; });
						ApplyThreadFailAdditional += failHandler;
						Thread t = new Thread(ApplyThread);
						t.Start(filterAction);
						d = DialogResult.Ignore;
					}
					else if (!Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
					}
					else
						d = DialogResult.Ignore;
				}
			}
		}
		
		/// <summary>
		/// Opens the calculated-column dialog with a proposed column name, the grid view and the
		/// input table's columns, and applies the resulting action in the background.
		/// </summary>
		public void AddColumn()
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (CalcColumnForm f = new CalcColumnForm())
			{
				// The suffix is the count of columns added beyond the original table plus one:
				// with 5 original and 7 input columns it is 7 - 5 + 1 = 3, giving
				// Calculated_Column_3.
				f.ColumnName = "Calculated_Column_" + (engine.GetInputTable().Columns.Count - engine.GetOriginalTable().Columns.Count + 1);
				f.DataView = outputGrid.GridView;
				f.Fields = engine.GetInputTable().Columns;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					CleansingAction act = f.Option;

					// The retry happens only outside batch mode; in batch mode act goes on to
					// ApplyThread as it is, even when null.
					if (act == null && !Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
						// continue re-tests d from the reshown dialog, so Cancel there leaves the
						// loop without applying anything.
						continue;
					}

					outputGrid.Visible = false;
					toadTreeList1.Enabled = false;
					ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
					{
						outputGrid.Visible = true;
						toadTreeList1.Enabled = true;
						er = null;
						es = null;
						et = null;
					};
					ApplyThreadFailAdditional += delegate { act = f.Option; };

					Thread t = new Thread(ApplyThread);
					t.Start(act);
					d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Same as AddColumn but the dialog opens with action prefilled through Option.
		/// </summary>
		public void AddColumn(CleansingAction action)
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (CalcColumnForm f = new CalcColumnForm())
			{
				f.ColumnName = "Calculated_Column_" + (engine.GetInputTable().Columns.Count - engine.GetOriginalTable().Columns.Count + 1);
				f.DataView = outputGrid.GridView;
				f.Fields = engine.GetInputTable().Columns;
				f.Option = action;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					CleansingAction act = f.Option;

					if (act == null && !Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
						continue;
					}

					outputGrid.Visible = false;
					toadTreeList1.Enabled = false;
					ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
					{
						outputGrid.Visible = true;
						toadTreeList1.Enabled = true;
						er = null;
						es = null;
						et = null;
					};
					ApplyThreadFailAdditional += delegate { act = f.Option; };

					Thread t = new Thread(ApplyThread);
					t.Start(act);
					d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Same pattern as AddColumn using the grouping dialog; the dialog gets no data view, only
		/// the input table's columns.
		/// </summary>
		public void AddGroup()
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (GroupingForm f = new GroupingForm())
			{
				// Uses the same count as calculated columns: with 4 original and 4 input columns
				// the proposed name is Grouping_Column_1.
				f.ColumnName = "Grouping_Column_" + (engine.GetInputTable().Columns.Count - engine.GetOriginalTable().Columns.Count + 1);
				f.Fields = engine.GetInputTable().Columns;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					CleansingAction act = f.Option;

					if (act == null && !Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
						continue;
					}

					outputGrid.Visible = false;
					toadTreeList1.Enabled = false;
					ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
					{
						outputGrid.Visible = true;
						toadTreeList1.Enabled = true;
						er = null;
						es = null;
						et = null;
					};
					ApplyThreadFailAdditional += delegate { act = f.Option; };

					Thread t = new Thread(ApplyThread);
					t.Start(act);
					d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Same as AddGroup but the dialog opens with action prefilled through Option.
		/// </summary>
		public void AddGroup(CleansingAction action)
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (GroupingForm f = new GroupingForm())
			{
				f.ColumnName = "Grouping_Column_" + (engine.GetInputTable().Columns.Count - engine.GetOriginalTable().Columns.Count + 1);
				f.Fields = engine.GetInputTable().Columns;
				f.Option = action;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					CleansingAction act = f.Option;

					if (act == null && !Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
						continue;
					}

					outputGrid.Visible = false;
					toadTreeList1.Enabled = false;
					ApplyThreadSucceedAdditional += delegate(object sender, EventArgs e)
					{
						outputGrid.Visible = true;
						toadTreeList1.Enabled = true;
						er = null;
						es = null;
						et = null;
					};
					ApplyThreadFailAdditional += delegate { act = f.Option; };

					Thread t = new Thread(ApplyThread);
					t.Start(act);
					d = DialogResult.Ignore;
				}
			}
		}

		/// <summary>
		/// Opens the duplicates dialog and applies its action, then shows the engine's
		/// DuplicatesTable in the duplicates grid.
		/// </summary>
		public void FindDuplicates()
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (DuplicateForm f = new DuplicateForm())
			{
				f.Columns = columns;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					EventHandler succeedHandler = null;

					CleansingAction actionDups = f.Option;

					if (actionDups == null && !Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
						continue;
					}

					CleansingAction actionFindDups = null;
					TreeListNode find_dup_node = null;
					// Only top-level nodes are scanned and each node's Tag is read as a
					// CleansingAction; the first FindDuplicates action found is the one replaced.
					foreach (TreeListNode node in toadTreeList1.Nodes)
					{
						CleansingAction action = node.Tag as CleansingAction;
						if (action.CleansingType == CleansingTypes.FindDuplicates)
						{
							find_dup_node = node;
							actionFindDups = action;
							break;
						}
					}

					// An existing duplicates action is taken out of both the engine's list and the
					// tree before a reload; postReloadDups is attached to postReload and receives
					// the new action through postReloadAction.
					if (actionFindDups != null)
					{
						engine.ActionsList.Remove(actionFindDups);
						toadTreeList1.Nodes.Remove(find_dup_node);
						postReload += postReloadDups;
						postReloadAction = actionDups;
						Thread t = new Thread(reloadThread);
						t.Start();
						d = DialogResult.Ignore;
						// d is Ignore, so continue exits the loop and the direct apply below is
						// skipped.
						continue;
					}

					outputGrid.Visible = false;
					toadTreeList1.Enabled = false;
					if (succeedHandler == null)
						succeedHandler = new EventHandler(delegate(object sender, EventArgs e)
						{
							outputGrid.Visible = true;
							toadTreeList1.Enabled = true;
							er = null;
							es = null;
							et = null;

							// Labels the tab from the row count: 12 rows give "12 Duplicates
							// Found", while a null or empty table gives "Duplicates".
							duplicatesGrid.DataSource = engine.DuplicatesTable;
							if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
							{
								toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
							}
							else
							{
								toadLabel1.Text = "Duplicates";
							}

							// The duplicates tab is shown even when no duplicates were found.
							DupeVisible = true;
						});
					ApplyThreadSucceedAdditional += succeedHandler;
					ApplyThreadFailAdditional += delegate { actionDups = f.Option; };

					Thread t1 = new Thread(ApplyThread);
					t1.Start(actionDups);
					// Ignore leaves DupeVisible unchanged after the loop; only Cancel or Abort
					// from the dialog hides the duplicates tab.
					d = DialogResult.Ignore;
				}

				//If they cancel the screen, there should be no duplicate tab
				if( d == DialogResult.Cancel || d == DialogResult.Abort)
					DupeVisible = false;
			}
		}

		/// <summary>
		/// Prefilled variant; postReloadDups also calls it when applying a replacement action
		/// fails, reopening the dialog with that action.
		/// </summary>
		public void FindDuplicates(CleansingAction actionDups)
		{
			if (editorChanged())
			{
				ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"));
				return;
			}

			using (DuplicateForm f = new DuplicateForm())
			{
				f.Columns = columns;
				f.Option = actionDups;
				DialogResult d = f.ShowDialog();
				while (d == DialogResult.OK)
				{
					EventHandler succeedHandler = null;

					// The parameter is overwritten with the dialog's result, so the reload path
					// stores the edited action in postReloadAction.
					actionDups = f.Option;

					if (actionDups == null && !Global.BatchMode)
					{
						ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
						d = f.ShowDialog();
						continue;
					}

					CleansingAction actionFindDups = null;
					TreeListNode find_dup_node = null;
					foreach (TreeListNode node in toadTreeList1.Nodes)
					{
						CleansingAction action = node.Tag as CleansingAction;
						if (action.CleansingType == CleansingTypes.FindDuplicates)
						{
							find_dup_node = node;
							actionFindDups = action;
							break;
						}
					}

					if (actionFindDups != null)
					{
						engine.ActionsList.Remove(actionFindDups);
						toadTreeList1.Nodes.Remove(find_dup_node);
						postReload += postReloadDups;
						postReloadAction = actionDups;
						Thread t = new Thread(reloadThread);
						t.Start();
						d = DialogResult.Ignore;
						continue;
					}

					outputGrid.Visible = false;
					toadTreeList1.Enabled = false;
					if (succeedHandler == null)
						succeedHandler = new EventHandler(delegate(object sender, EventArgs e)
						{
							outputGrid.Visible = true;
							toadTreeList1.Enabled = true;
							er = null;
							es = null;
							et = null;

							// Same binding and labelling as in the parameterless overload.
							duplicatesGrid.DataSource = engine.DuplicatesTable;
							if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
							{
								toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
							}
							else
							{
								toadLabel1.Text = "Duplicates";
							}

							DupeVisible = true;
						});
					ApplyThreadSucceedAdditional += succeedHandler;
					ApplyThreadFailAdditional += delegate { actionDups = f.Option; };

					Thread t1 = new Thread(ApplyThread);
					t1.Start(actionDups);
					d = DialogResult.Ignore;
				}

				//If they cancel the screen, there should be no duplicate tab
				if (d == DialogResult.Cancel || d == DialogResult.Abort)
					DupeVisible = false;
			}
		}

		/// <summary>
		/// Handles postReload after FindDuplicates removed the old duplicates action, and applies
		/// the pending action on a new ApplyThread.
		/// </summary>
		private void postReloadDups(Object sender, EventArgs e)
		{
			// Reading and clearing postReloadAction here keeps a later reload from picking up the
			// same action again.
			CleansingAction act = postReloadAction;
			postReloadAction = null;
			et = null;
			eu = null;
			outputGrid.Visible = false;
			toadTreeList1.Enabled = false;

			ApplyThreadSucceedAdditional += delegate(object sender2, EventArgs e2)
			{
				outputGrid.Visible = true;
				toadTreeList1.Enabled = true;
				er = null;
				es = null;
				et = null;
				// Same duplicates-grid binding and labelling as in FindDuplicates.
				duplicatesGrid.DataSource = engine.DuplicatesTable;
				if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
				{
					toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
				}
				else
				{
					toadLabel1.Text = "Duplicates";
				}

				DupeVisible = true;
			};
			// On failure the UI is restored and the data reloaded again; a postReload handler then
			// clears et and eu and calls FindDuplicates with act, which opens the dialog prefilled
			// with it.
			ApplyThreadFailAdditional += delegate(object sender2, EventArgs e2)
			{
				outputGrid.Visible = true;
				toadTreeList1.Enabled = true;
				er = null;
				es = null;
				postReload += delegate(object sender3, EventArgs e3)
				{
					et = null;
					eu = null;
					FindDuplicates(act);
				};
				Thread t2 = new Thread(reloadThread);
				t2.Start();
			};

			Thread t = new Thread(ApplyThread);
			t.Start(act);
		}

		/// <summary>
		/// Exports the current data for visualization through the engine, refusing while an export
		/// is running or before SourceData exists.
		/// </summary>
		public void SendToVisualization()
		{
			if (engine.isExporting)
			{
				ConfirmationForm.Show("Can't Perform Export Now", "Export is already in progress. Please wait until it finishes");
				return;
			}
			if (SourceData == null)
			{
				ConfirmationForm.Show("No data exists", "Please reexecute the query and/or wait until it finishes.");
				return;
			}

			try
			{
				// Any previous temp.temp table is removed before the new export is set up.
				DropTempTable();
				List<ExportType> exports = new List<ExportType>();

				exports.Add(ExportType.Visualize);

				// Only the Visualize export type is requested, with LocalStorageAction.New.
				engine.ExportActions = new ExportActions(exports, LocalStorage.Dialogs.LocalStorageAction.New, "temp", "temp", false, string.Empty, null);

				engine.Export();
			}
			catch (OutOfMemoryException)
			{
				// After this message the engine's tables are dumped and DoExecute runs the query
				// again.
				ConfirmationForm.Show("Cannot process rule: Not enough resources");
				engine.dumpTables();
				DoExecute();
			}
		}

		/// <summary>
		/// Drops temp.temp in local storage; any exception is swallowed, so SendToVisualization
		/// goes ahead whether or not the table existed.
		/// </summary>
		private void DropTempTable()
		{
			try
			{
				System.Data.IDbConnection connection = LocalStorage.LocalStorage.Provider.Connection.Db();
				using (IDbCommand command = connection.CreateCommand())
				{
					command.CommandText = "DROP TABLE temp.temp";
					command.ExecuteNonQuery();
				}
			}
			catch { }
		}

		/// <summary>
		/// String != compares by value, so the result is true on any difference between the editor
		/// text and currentQuery, including whitespace, and false when they are equal.
		/// </summary>
		private bool editorChanged()
		{
			if (currentQuery != editorControl.Editor.Text)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when an adapter's schema is ready: cancels the grid's previous adapter, installs
		/// the new one and records the SQL that produced its table.
		/// </summary>
		private void sqlAdapter_SchemaReady(object sender, Quest.FastData.FastTableArgs args)
		{
			ToadDataAdapter adapter = (ToadDataAdapter)sender;

			if (outputGrid.Adapter != null)
				outputGrid.Adapter.Cancel();

			// Tag must hold the FastTable before the cast below reads it to store the editor text
			// under the "SQL" extended property.
			adapter.Tag = args.Table;
			outputGrid.Adapter = adapter;

			outputGrid.ForceReadAll = true;

			outputGrid.PopupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(PopupMenu_BeforePopup_Hide);

			((Quest.FastData.FastTable)adapter.Tag).ExtendedProperties["SQL"] = editorControl.Editor.Text;

			// currentAdapter ends up referring to the same adapter as outputGrid.Adapter.
			currentAdapter = adapter;
		}
	}
}
