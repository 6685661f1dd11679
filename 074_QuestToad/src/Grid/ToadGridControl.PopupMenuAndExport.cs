/*
 * Customizes the grid's right-click menus and turns its data into export tables, export queries
 * and print jobs. The footer summary menu has its first five items rebuilt and four more
 * statistics added, and the column header menu gains pinning, selection and fit-to-header items.
 * Export goes two ways by data source: a DataTable becomes a DataView, while a FastTable goes
 * through GetTableForExport, which either copies the selected rows or makes sure every row has
 * been read and applies the active filter. A QueryTrl that re-runs the grid's SQL is then attached
 * for the export wizard. ReadAllRowsCheck is the shared gate that reads the remaining rows behind
 * a progress dialog, using the fields checkReadAll, forceReadAll and externalException. Printing a
 * multi-cell selection builds a hidden grid holding only the selected rows and columns, and the
 * edit button toggles a per-adapter read-only setting kept in GridSettings.
 */
namespace Quest.Toad.Grid
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using DevExpress.Utils.Menu;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Menu;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;
	using Quest.FastData;
	using Quest.Toad.Db;
	using Quest.Toad.Dov;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.Gui.Dialogs;
	using Quest.Toad.ImportExport;
	using Quest.Toad.Notification;
	using Quest.Toad.Printing;
	using Quest.Toad.Trl;
	using Quest.Toad.Util;
	using AlertButton = Quest.Toad.Gui.Confirmations.ConfirmationButtons;
	using AlertReply = System.Windows.Forms.DialogResult;
	using Confirmations = Quest.Toad.Gui.Confirmations.Confirmations;
	using DevExpress.XtraBars;
	using System.Drawing;

	public partial class ToadGridControl : Quest.Toad.Controls.BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, Quest.Toad.Gui.IEditable
	{
		#region Events

		#region PopupMenu functionality

		private void gridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			// The footer menu's first five items are taken to be sum, min, max, count and average,
			// in that order. Their images are saved before removal so that the replacement items
			// keep the same icons.
			if (e.MenuType == GridMenuType.Summary)
			{
				GridViewFooterMenu gridMenu = (GridViewFooterMenu)e.Menu;

				Image sumImage = gridMenu.Items[0].Image;
				Image minImage = gridMenu.Items[1].Image;
				Image maxImage = gridMenu.Items[2].Image;
				Image countImage = gridMenu.Items[3].Image;
				Image averageImage = gridMenu.Items[4].Image;
				
				// Each RemoveAt(0) shifts the remaining items down, so five calls remove exactly
				// the first five.
				gridMenu.Items.RemoveAt(0);
				gridMenu.Items.RemoveAt(0);
				gridMenu.Items.RemoveAt(0);
				gridMenu.Items.RemoveAt(0);
				gridMenu.Items.RemoveAt(0);

				gridMenu.Items.Insert(0, new SumMenuItem(gridMenu, sumImage));
				gridMenu.Items.Insert(1, new MinMenuItem(gridMenu, minImage));
				gridMenu.Items.Insert(2, new MaxMenuItem(gridMenu, maxImage));
				gridMenu.Items.Insert(3, new CountMenuItem(gridMenu, countImage));
				gridMenu.Items.Insert(4, new AverageMenuItem(gridMenu, averageImage));
				// Each insert goes just before the last two items, and Count grows after every
				// insert, so the four extra items stay in call order. For example, with 7 items
				// the first goes at index 5; Count then becomes 8 and the next goes at index 6.
				gridMenu.Items.Insert(gridMenu.Items.Count-2, new NumbericalCountMenuItem(gridMenu));
				gridMenu.Items.Insert(gridMenu.Items.Count-2, new VarianceMenuItem(gridMenu));
				gridMenu.Items.Insert(gridMenu.Items.Count-2, new StandardDeviationMenuItem(gridMenu));
				gridMenu.Items.Insert(gridMenu.Items.Count-2, new GeometricMeanMenuItem(gridMenu));

				// Every item is enabled, including any the grid had disabled for this column.
				foreach (DXMenuItem item in gridMenu.Items)
					item.Enabled = true;
			}
			else if (e.MenuType == GridMenuType.Column)
			{
				// check to see if we are dealing with a column - hopefully always
				GridViewColumnMenu gridMenu = e.Menu as GridViewColumnMenu;
				// The as-cast yields null for any other menu class, and then nothing is added.
				if (gridMenu != null)
				{
					GridColumn menuCol = gridMenu.Column;
					if (menuCol != null)
					{
						// The "Fix Column" submenu holds three pin items, each bound to the
						// clicked column and to one FixedStyle value.
						DXSubMenuItem menuItem = new DXSubMenuItem();
						menuItem.BeginGroup = true;
						menuItem.Caption = Global.GetString(typeof(ToadGridControl), "Fix Column");
						menuItem.Items.Add(new PinMenuItem(Global.GetString(typeof(ToadGridControl), "Left"), FixedStyle.Left, menuCol));
						menuItem.Items.Add(new PinMenuItem(Global.GetString(typeof(ToadGridControl), "Right"), FixedStyle.Right, menuCol));
						menuItem.Items.Add(new PinMenuItem(Global.GetString(typeof(ToadGridControl), "None"), FixedStyle.None, menuCol));

						e.Menu.Items.Add(menuItem);

						// The select and fit-to-header items are added only when the column
						// belongs to a GridView.
						GridView gridView = menuCol.View as GridView;
						if (gridView != null)
						{
							// The select item goes first, and the item that was first, now at
							// index 1, starts a new group to separate the two.
							e.Menu.Items.Insert(0, new SelectMenuItem(menuCol));
							e.Menu.Items[1].BeginGroup = true;
							// i ends at the 1-based position of the first caption starting with
							// "Best Fit (all columns)", so inserting at i places FitToHeader right
							// after that item. When no caption matches, i equals Count, and the
							// insert appends at the end.
							int i = 0;
							foreach (DXMenuItem item in e.Menu.Items)
							{
								i++;
								if (item.Caption.StartsWith("Best Fit (all columns)"))
									break;
							}
							if (i > 0 && e.Menu.Items.Count >= i)
								e.Menu.Items.Insert(i, new FitToHeaderMenuItem(gridView));
							else
								e.Menu.Items.Add(new FitToHeaderMenuItem(gridView));
						}
					}
				}
			}
		}

		#endregion // PopupMenu functionality

		/// <summary>
		/// A null view gives null. Otherwise the view wraps the whole table, and only the active
		/// filter expression, when enabled and non-empty, is applied as RowFilter. The grid's sort
		/// order is not carried over.
		/// </summary>
		private static DataView GetDataView(ColumnView view, DataTable table)
		{
			if (view == null)
				return null;

			DataView dataView = new DataView(table);
			if (view.ActiveFilter != null && view.ActiveFilterEnabled && !string.IsNullOrEmpty(view.ActiveFilter.Expression))
				dataView.RowFilter = view.ActiveFilter.Expression;
			
			return dataView;
		}

		/// <summary>
		/// A null view gives null, and with no usable filter the same table instance is returned.
		/// Otherwise a schema clone receives copies of the visible rows, so here the grid's sort
		/// order is kept.
		/// </summary>
		private static FastTable GetDataView(ColumnView view, FastTable table)
		{
			if (view == null)
				return null;

			if (view.ActiveFilter == null || !view.ActiveFilterEnabled || string.IsNullOrEmpty(view.ActiveFilter.Expression))
				return table;
			
			FastTable fastView = table.Clone();
			// Walks the visible rows in their displayed order. Group rows, for which GetRow
			// returns no FastRow, are skipped, so only data rows are copied.
			for (int i = 0; i < view.RowCount; i++)
			{
				int rowHandle = view.GetVisibleRowHandle(i);
				FastRow row = view.GetRow(rowHandle) as FastRow;
				if (view.IsValidRowHandle(rowHandle) && row != null)
					fastView.AddRowAccepted(row.ItemArray);
			}
			return fastView;
		}

		/// <summary>
		/// This handler only forwards to the virtual ExportWizardOptions, so derived grids can
		/// replace the export behaviour.
		/// </summary>
		private void bbiExportWizard_ItemClick(object sender, ItemClickEventArgs e)
		{
			ExportWizardOptions(sender, e);
		}

		protected virtual void ExportWizardOptions(object sender, ItemClickEventArgs e)
		{
			DataView view = null;
			DataTable dataTable = gridControl.DataSource as DataTable;
			if (dataTable != null)
			{
				// Selection export applies only to the main gridView with more than one selected
				// row. The sorted row handles are resolved to their DataRows through the view.
				if (CurrentView == gridView && gridView.SelectedRowsCount > 1)
				{
					// Clone copies only the schema; each selected DataRow is then added from its
					// item array.
					DataTable selectedRowsTable = dataTable.Clone();
					int[] selectedRows = gridView.GetSelectedRows();
					foreach (int rowIndex in new Util.Iterators.IterSort(selectedRows))
					{
						DataRow dataRow = gridView.GetDataRow(rowIndex);
						if (dataRow != null)
							selectedRowsTable.Rows.Add(dataRow.ItemArray);
					}
					view = new DataView( selectedRowsTable );
				}
				// Without a multi-row selection, the remaining rows must be read first. A
				// cancelled progress dialog ends the export without showing the wizard.
				if (view == null)
				{
					if (!ReadAllRowsCheck())
						return;

					dataTable = gridControl.DataSource as DataTable;
					if (dataTable != null)
						view = GetDataView(CurrentView, dataTable);
				}

				// Passing VisibleColumns lets the wizard leave hidden columns out.
				if (view != null)
					ExportWizard.Export(view, CurrentView.VisibleColumns );
			}
			else
			{
				FastTable fastTable = gridControl.DataSource as FastTable;
				if (fastTable != null)
				{
					QueryTrl query = null;
					// GetTableForExport may replace fastTable with a selection copy or a filtered
					// copy, and it returns false when the user cancels reading rows.
					if (GetTableForExport(ref fastTable, out query))
					{
						// Whenever no query came back, including for selection exports,
						// GetExportQuery tries to build one without prompting. The table is tagged
						// only when some query exists.
						if (query == null)
							query = GetExportQuery();

						if (query != null)
						{
							fastTable.ExtendedProperties["UnderlyingQuery"] = query.Name;
							fastTable.ExtendedProperties["IsXQuery"] = query.IsXQuery;
						}

						ExportWizard.Export(fastTable, CurrentView.VisibleColumns);
					}
				}
			}
		}

		/// <summary>
		/// Returns the data row handles of the selection. Non-negative handles are data rows and
		/// are kept in selection order, while negative handles are group rows that are expanded
		/// into the data rows beneath them.
		/// </summary>
		internal List<int> GetSelectedRowsAndGroupChildren()
		{
			List<int> arrayList = new List<int>();
			if (gridView.SelectedRowsCount > 0)
			{
				foreach (int row in gridView.GetSelectedRows())
				{
					if (row >= 0)
						arrayList.Add(row);
					else
						GetSelectedGroupChildrenRows(row, arrayList);
				}
			}
			return arrayList;
		}

		/// <summary>
		/// A child handle that IsValidRowHandle accepts is added; any other child is treated as a
		/// nested group and expanded recursively.
		/// </summary>
		private void GetSelectedGroupChildrenRows(int i, List<int> list)
		{
			int count = gridView.GetChildRowCount(i);
			for (int j = 0; j < count; j++)
			{
				int rowHandle = gridView.GetChildRowHandle(i, j);
				if (gridView.IsValidRowHandle(rowHandle))
					list.Add(rowHandle);
				else
					GetSelectedGroupChildrenRows(rowHandle, list);
			}
		}

		/// <summary>
		/// Gets the table from which data is exported
		/// </summary>
		/// <param name="fastTable">The FastTable source for the grid</param>
		/// <param name="query">The output query if it should be executed in the exported format</param>
		/// <returns>The table that contains the exported data</returns>
		public bool GetTableForExport(ref FastTable fastTable, out QueryTrl query)
		{
			query = null;
			int[] selectedRowsAndGroupChildren = null;
			// The selection path needs more than one handle after group expansion, on the main
			// gridView only. For example, one selected group row with three children expands to
			// three handles, so its rows are exported as a selection.
			if (fastTable != null && CurrentView == gridView && (selectedRowsAndGroupChildren = GetSelectedRowsAndGroupChildren().ToArray()).Length > 1 )
			{
				FastTable myTable = fastTable.Clone();
				
				// Columns hidden in the grid (VisibleIndex -1) are kept in the copy but flagged
				// with an "Exclude" extended property.
				foreach (GridColumn column in gridView.Columns)
				{
					if (column.VisibleIndex == -1 && myTable.Columns.Contains(column.FieldName))
						myTable.Columns[column.FieldName].ExtendedProperties["Exclude"] = true;
				}

				int[] allRows = selectedRowsAndGroupChildren;
				int selectedRow;
				foreach (int selected in allRows)
				{
					selectedRow = selected;
					// The cast assumes that every collected handle resolves to a FastRow.
					myTable.AddRowAccepted(((FastRow)gridView.GetRow(selectedRow)).ItemArray);
				}

				// The caller's reference is replaced by the copy through the ref parameter.
				fastTable = myTable;
				NameTableForExport(fastTable);
				return true;
			}

			// A re-execute query is only built when no filter is active. noPrompt is true here, so
			// when checkReadAll is unset and SQL is available the query is built without asking.
			if (CurrentView.ActiveFilter == null || !CurrentView.ActiveFilterEnabled || string.IsNullOrEmpty(CurrentView.ActiveFilter.Expression))
				query = ReadAllRowsCheckForExportQuery(true);

			// Reading all rows still happens even if a query was built; on cancel the method
			// returns false, and query may already be set.
			if (!ReadAllRowsCheck())
				return false;

			// The data source is read again and then filtered through GetDataView.
			fastTable = gridControl.DataSource as FastTable;
			if (fastTable != null)
				fastTable = GetDataView(CurrentView, fastTable);

			NameTableForExport(fastTable);
			return true;
		}

		/// <summary>
		/// Stores the parent Trl's location under "ExportNameLocation", with a trailing "/DATA" (5
		/// characters) removed. For example, "A/B/DATA" becomes "A/B". Nothing happens without a
		/// TableDataViewControl parent that has a Trl.
		/// </summary>
		private void NameTableForExport(FastTable fastTable)
		{
			if (fastTable == null)
				return;

			TableDataViewControl parent = this.Parent as TableDataViewControl;
			if (parent != null && parent.GetTrl != null)
			{
				string name = parent.GetTrl.Location;
				fastTable.ExtendedProperties["ExportNameLocation"] = name.EndsWith("/DATA") ? name.Remove(name.Length - 5) : name;
			}
		}

		/// <summary>
		/// Without a Trl or connection, the description falls back to the localized "QueryResult".
		/// Otherwise it takes the parser's DatabaseObject, and OriginatingTrl is created from the
		/// location with "/DATA" trimmed in the same way as in NameTableForExport.
		/// </summary>
		private void NameQueryForExport(QueryTrl query, ITrl nameTrl)
		{
			if (query == null)
				return;

			if (nameTrl != null && nameTrl.Connection != null)
			{
				query.Description = nameTrl.Parser.DatabaseObject;
				query.OriginatingTrl = TrlScheme.CreateTrl(nameTrl.Location.EndsWith("/DATA") ? nameTrl.Location.Remove(nameTrl.Location.Length - 5) : nameTrl.Location);
			}
			else
				query.Description = Global.GetString(typeof(ToadGridControl), "QueryResult");
		}

		/// <summary>
		/// Mirrors the selection and filter logic of the overload that takes a query, but never
		/// builds a query, so the two need to be changed together.
		/// </summary>
		public bool GetTableForExport(ref FastTable fastTable)
		{
			int[] selectedRowsAndGroupChildren = null;
			if (fastTable != null && CurrentView == gridView && (selectedRowsAndGroupChildren = GetSelectedRowsAndGroupChildren().ToArray()).Length > 1)
			{
				FastTable myTable = fastTable.Clone();

				foreach (GridColumn column in gridView.Columns)
				{
					if (column.VisibleIndex == -1 && myTable.Columns.Contains(column.FieldName))
						myTable.Columns[column.FieldName].ExtendedProperties["Exclude"] = true;
				}

				int[] allRows = selectedRowsAndGroupChildren;
				int selectedRow;
				foreach (int selected in allRows)
				{
					selectedRow = selected;
					myTable.AddRowAccepted(((FastRow)gridView.GetRow(selectedRow)).ItemArray);
				}

				fastTable = myTable;
				NameTableForExport(fastTable);
				return true;
			}

			if (!ReadAllRowsCheck())
				return false;

			fastTable = gridControl.DataSource as FastTable;
			if (fastTable != null)
				fastTable = GetDataView(CurrentView, fastTable);
			NameTableForExport(fastTable);

			return true;
		}

		/// <summary>
		/// Returns null unless an adapter with SQL exists and checkReadAll is unset. The query also
		/// needs either noPrompt or a Yes to the confirmation. OriginalSql is preferred over the
		/// command text when present. The schema comes from the parent Trl's parser if there is
		/// one, and otherwise from the connection's LastSchema.
		/// </summary>
		internal QueryTrl ReadAllRowsCheckForExportQuery(bool noPrompt)
		{
			QueryTrl query = null;

			TableDataViewControl parent = this.Parent as TableDataViewControl;
			string schema = this.connection != null ? this.connection.LastSchema : null;
			DataTabShowTrl myTrl = null;
			if (parent != null && parent.GetTrl != null)
			{
				myTrl = parent.GetTrl as DataTabShowTrl;
				schema = parent.GetTrl.Parser.Schema;
			}

			if (toadAdapter != null && toadAdapter.DbDataAdapter != null)
			{
				string querySql = !string.IsNullOrEmpty(toadAdapter.OriginalSql) ? toadAdapter.OriginalSql : toadAdapter.DbDataAdapter.SelectCommand.CommandText;
				// we are going to assume that if the dataadapter is used that the datasource is filled in and not check it
				if (!string.IsNullOrEmpty(querySql))
				{
					// check to see if a reexecute query is appropriate
					if (toadAdapter != null || myTrl != null)
					{
						if (checkReadAll == null && (noPrompt || ConfirmationForm.Show(Confirmations.ExportReexcuteQuery, AlertButton.YesNoCancel, Global.GetString(typeof(ToadGridControl), "Use Query for Export"),
							Global.GetString(typeof(ToadGridControl), "Do you want to re-execute and Export using the query's sql to avoid bringing the complete dataset into memory?\r\nFiltering and sorting done in the grid will not be applied to the exported data.")) == AlertReply.Yes))
						{
							// With a DataTabShowTrl whose ReadRows is already -1, its own adapter
							// (or toadAdapter) supplies the SQL. Otherwise ReadRows is set to -1
							// while CreateAdapter builds a fresh adapter, and the SQL and
							// parameters are taken from that adapter.
							if (myTrl != null)
							{
								// read all rows
								int readRows = myTrl.ReadRows;
								try
								{
									List<IDataParameter> parms = null;
									ToadDataAdapter exportAdapter = null;
									if (myTrl.ReadRows == -1)
										exportAdapter = myTrl.Adapter != null ? myTrl.Adapter : toadAdapter;
									else
									{
										myTrl.ReadRows = -1;
										exportAdapter = myTrl.CreateAdapter(myTrl.Connection.Db(ConnectionType.Base));
									}
									querySql = exportAdapter.DbDataAdapter.SelectCommand.CommandText;
									if (exportAdapter.DbDataAdapter.SelectCommand.Parameters != null && exportAdapter.DbDataAdapter.SelectCommand.Parameters.Count > 0)
									{
										parms = new List<IDataParameter>();
										foreach (IDataParameter parameter in exportAdapter.DbDataAdapter.SelectCommand.Parameters)
											parms.Add(connection.CloneParameter(parameter));
									}
									query = new QueryTrl(schema, querySql, parms, this.connection);
									NameQueryForExport(query, myTrl);
								}
								finally
								{
									// revert back
									if (readRows != -1)
										myTrl.ReadRows = readRows;
								}
							}
							else
							{
								// Without a Trl, the command result's default schema, when
								// present, overrides the schema chosen above.
								if (toadAdapter.CommandResult != null && !string.IsNullOrEmpty(toadAdapter.CommandResult.DefaultSchema))
									schema = toadAdapter.CommandResult.DefaultSchema;

								List<IDataParameter> parms = null;
								if (toadAdapter.DbDataAdapter.SelectCommand.Parameters != null && toadAdapter.DbDataAdapter.SelectCommand.Parameters.Count > 0)
								{
									parms = new List<IDataParameter>();
									foreach (IDataParameter parameter in toadAdapter.DbDataAdapter.SelectCommand.Parameters)
										parms.Add(connection.CloneParameter(parameter));
								}
								query = new QueryTrl(schema, querySql, parms, this.connection);
								NameQueryForExport(query, null);
							}
						}
					}
				}
			}

			return query;
		}

		/// <summary>
		/// A variant of ReadAllRowsCheckForExportQuery that never prompts, ignores checkReadAll,
		/// always uses the adapter's command text rather than OriginalSql, and does not name the
		/// query.
		/// </summary>
		internal QueryTrl GetExportQuery()
		{
			QueryTrl query = null;

			TableDataViewControl parent = this.Parent as TableDataViewControl;
			string schema = this.connection != null ? this.connection.LastSchema : null;
			DataTabShowTrl myTrl = null;
			if (parent != null && parent.GetTrl != null )
			{
				myTrl = parent.GetTrl as DataTabShowTrl;
				schema = parent.GetTrl.Parser.Schema;
			}

			if (toadAdapter != null && toadAdapter.DbDataAdapter != null)
			{
				string querySql = toadAdapter.DbDataAdapter.SelectCommand.CommandText;
				if (!string.IsNullOrEmpty(querySql))
				{
					// This branch runs only when ReadRows is not -1, which is why the finally
					// block below can restore it unconditionally.
					if (myTrl != null && myTrl.ReadRows != -1)
					{
						// read all rows
						int readRows = myTrl.ReadRows;
						try
						{
							myTrl.ReadRows = -1;
							ToadDataAdapter exportAdapter = myTrl.CreateAdapter(myTrl.Connection.Db(ConnectionType.Base));
							querySql = exportAdapter.DbDataAdapter.SelectCommand.CommandText;
							List<IDataParameter> parms = null;
							if (exportAdapter.DbDataAdapter.SelectCommand.Parameters != null && exportAdapter.DbDataAdapter.SelectCommand.Parameters.Count > 0)
							{
								parms = new List<IDataParameter>();
								foreach (IDataParameter parameter in exportAdapter.DbDataAdapter.SelectCommand.Parameters)
									parms.Add(connection.CloneParameter(parameter));
							}
							query = new QueryTrl(schema, querySql, parms, this.connection);
						}
						finally
						{
							// revert back
							myTrl.ReadRows = readRows;
						}
					}
					else
					{
						List<IDataParameter> parms = null;
						if (toadAdapter.DbDataAdapter.SelectCommand.Parameters != null && toadAdapter.DbDataAdapter.SelectCommand.Parameters.Count > 0)
						{
							parms = new List<IDataParameter>();
							foreach (IDataParameter parameter in toadAdapter.DbDataAdapter.SelectCommand.Parameters)
								parms.Add(connection.CloneParameter(parameter));
						}
						query  = new QueryTrl(schema, querySql, parms, this.connection);
					}
				}
			}
			return query;
		}

		/// <summary>
		/// Uses the default read-all prompt and waits for every row.
		/// </summary>
		internal bool ReadAllRowsCheck()
		{
			return ReadAllRowsCheck(Global.GetString(typeof(ToadGridControl), "Do you want to read all rows so that you have the complete result set?"));
		}

		/// <summary>
		/// Returns false only when the user cancels a progress dialog; declining the prompt still
		/// returns true. Work is done only when forceReadAll is set or the adapter is alive, and
		/// checkReadAll is unset. An alive, unpaused adapter reads without asking; otherwise a Yes
		/// is needed. waitForRows chooses between waiting for all rows (WaitForFinished) and
		/// waiting only for table information (WaitForInfo).
		/// </summary>
		protected virtual bool ReadAllRowsCheck( string message, bool waitForRows )
		{
			// is the query still active
			if (this.forceReadAll || this.toadAdapter != null && this.toadAdapter.IsAlive)
			{
				if (checkReadAll == null)
				{
					if (this.toadAdapter != null && this.toadAdapter.IsAlive && !this.toadAdapter.IsPaused	|| ConfirmationForm.Show(
						 AlertButton.YesNoCancel,
						 Global.GetString(typeof(ToadGridControl), "Read all rows"), message)
						== AlertReply.Yes)
					{
						this.readAllRows();
						if (waitForRows)
						{
							using (ProgressForm progress = new ProgressForm(this.WaitForFinished))
							{
								progress.Label = Global.GetString(typeof(ToadGridControl), "Waiting for all rows to be read");
								progress.Maximum = -1;

								if (progress.ShowDialog() == DialogResult.Cancel)
								{
									return false;
								}
							}
						}
						else
						{
							using (ProgressForm progress = new ProgressForm(this.WaitForInfo))
							{
								progress.Label = Global.GetString(typeof(ToadGridControl), "Waiting for table information to be available");
								progress.Maximum = -1;

								if (progress.ShowDialog() == DialogResult.Cancel)
								{
									return false;
								}
							}
						}
						if (this.externalException != null)
						{
							try
							{
								// The finally clears the stored exception before it propagates, so
								// the same exception is not thrown again on a later call.
								throw this.externalException;
							}
							finally
							{
								this.externalException = null;
							}
						}
					}
					// Once a forced read has finished, checkReadAll is set so later checks and the
					// export-query prompt are skipped.
					if ((this.toadAdapter == null || !this.toadAdapter.IsAlive) && this.forceReadAll && this.checkReadAll == null)
					{
						this.checkReadAll = true;
					}
					// The record count is refreshed even when the user declined to read all rows.
					this.updateRecordCount();
				}
			}
			return true;
		}

		internal bool ReadAllRowsCheck(string message)
		{
			return this.ReadAllRowsCheck(message, true);
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the QueryShowPopupMenu event of the barManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.QueryShowPopupMenuEventArgs"/> instance containing the event data.</param>
		private void barManager_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
		{
			GridControl gc = e.Control as GridControl;
			if (gc != null)
			{
				GridView gv = gc.FocusedView as GridView;
				if (gv != null)
				{
					// The menu is cancelled when the hit lands on a grid element other than a row
					// or row cell. It is still shown over rows, over cells and where nothing is
					// hit.
					DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gv.CalcHitInfo(gc.PointToClient(e.Position));
					e.Cancel = hitInfo.HitTest != DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.None && (!hitInfo.InRow && !hitInfo.InRowCell);
					if (!e.Cancel)
						ForceReadAll = this.ForceReadAll;
				}
			}
		}

		/// <summary>
		/// Starts printing
		/// </summary>
		/// <param name="sender">Control acting as sender of the event</param>
		/// <param name="e">Event arguments</param>
		private void bbiPrint_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The whole control is printed when the default view is not a GridView, when at most
			// one cell is selected, or when the source is not a FastTable.
			if (gridControl.DefaultView is GridView)
			{
				GridCell[] cells = this.gridView.GetSelectedCells();
				if (cells.Length <= 1 || !(gridControl.DataSource is FastTable))
					PrintServices.PrintDevExPrintable(this.gridControl);
				else
				{
					// The hidden print grid copies the main view's settings through Assign and is
					// added to this control's Controls before printing.
					DevExpress.XtraGrid.GridControl printCtl = new DevExpress.XtraGrid.GridControl();
					printCtl.MainView = new GridView(printCtl);
					printCtl.MainView.Assign(this.gridControl.MainView, false);
					
					printCtl.Visible = false;
					this.Controls.Add(printCtl);
					
					FastTable data = gridControl.DataSource as FastTable;
					FastTable newData = data.Clone();
					GridView printView = printCtl.MainView as GridView;
					// includeColumns is indexed by AbsoluteIndex. A column is printed if any
					// selected row has a selected cell in it; every other column is hidden in the
					// print view.
					bool[] includeColumns = new bool[printView.Columns.Count];
					int[] selectedRows = gridView.GetSelectedRows();
					foreach (int selectedRow in selectedRows)
					{
						// Each selected handle is resolved to its FastRow through the view, so
						// sorting, filtering and grouping do not change which rows are printed.
						FastRow row = gridView.GetRow(selectedRow) as FastRow;
						if (row != null)
							newData.Rows.Add(row.ItemArray);
						foreach (GridColumn column in gridView.GetSelectedCells(selectedRow))
							if (!includeColumns[column.AbsoluteIndex])
								includeColumns[column.AbsoluteIndex] = true;
					}
					foreach (GridColumn column in printView.Columns)
						column.Visible = includeColumns[column.AbsoluteIndex];
					// Accepting changes marks the copied rows as unchanged before they are bound
					// to the print grid.
					newData.AcceptChanges();
					printCtl.DataSource = newData;
					PrintServices.PrintDevExPrintable(printCtl);
				}
			}
			else
				PrintServices.PrintDevExPrintable(this.gridControl);
		}

		private void dropDownEditButton_Click(object sender, EventArgs e)
		{
			// The toggle applies only to a FastTable grid with an adapter, SQL and no ReadOnlyGrid
			// restriction.
			if (this.toadAdapter != null && this.DataSource is FastTable && !ReadOnlyGrid() &&
				!String.IsNullOrEmpty(toadAdapter.DbDataAdapter.SelectCommand.CommandText))
			{
				// Read-only state is kept per connection and data adapter in GridSettings. An
				// existing entry is flipped, while a new entry starts at the current Editable
				// value, so an editable grid becomes read-only.
				CustomAdapter customAdapter = GridSettings.Instance.AdapterContext[connection, this.toadAdapter.DbDataAdapter];
				if (customAdapter != null)
					customAdapter.ReadOnly = !customAdapter.ReadOnly;
				else
				{
					customAdapter = new CustomAdapter();
					customAdapter.ReadOnly = this.Editable;

					GridSettings.Instance.AdapterContext[connection, this.toadAdapter.DbDataAdapter] = customAdapter;
				}

				if (customAdapter.ReadOnly)
				{
					// The handler is detached while Checked is set, so bciReadOnly_CheckedChanged
					// does not run in response to this change.
					bciReadOnly.CheckedChanged -= bciReadOnly_CheckedChanged;
					bciReadOnly.Checked = true;
					bciReadOnly.CheckedChanged += bciReadOnly_CheckedChanged;
					EditableMessage = Global.GetString(typeof(ToadGridControl), "Editing disabled (Click to enable)");
				}
				else
				{
					// The first time editing is enabled, forceEditing is set and
					// DetermineUpdateStatement is called, because the command builder has not yet
					// been tested.
					if (!this.testedCommandBuilder)
					{
						this.forceEditing = true;
						DetermineUpdateStatement();
					}
					else
					{
						// Editing is turned on only when a command builder exists. The entry is
						// stored again only when its read-only value differs from the default, and
						// otherwise bbiDefineFilter_ItemClick is invoked.
						if (this.toadAdapter == null || this.toadAdapter.CommandBuilder != null)
						{
							bciReadOnly.CheckedChanged -= bciReadOnly_CheckedChanged;
							bciReadOnly.Checked = false;
							bciReadOnly.CheckedChanged += bciReadOnly_CheckedChanged;
							this.Editable = true;
							if (customAdapter.ReadOnly != GridSettings.Instance.DefaultReadOnly)
								GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter] = customAdapter;
						}
						else
							bbiDefineFilter_ItemClick(null, null);
					}
				}
			}
		}
		#endregion

	}
}
