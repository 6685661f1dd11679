/*
 * Handles how the grid draws and reacts to the user, and lets it compare its data with other
 * result sets. Double-clicks are hit-tested and passed to subscribers. The row indicator, cell
 * text and special image cells are drawn here, and card-view wheel scrolling is handled. The
 * compare submenu is rebuilt each time it opens. CloseUp disposes the items added last time,
 * PopulateCompareSubmenu adds one item per FastTable result from the surrounding script results
 * and from other open documents, and item_ItemClick resolves both tables and calls a diff action
 * by reflection. The current result can also be saved to a .tef file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.ImportExport;
using Quest.Toad.ScriptResults;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using DevExpress.LookAndFeel;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// Toad grid control.<BR/>
	/// </summary>
	public partial class ToadGridControl : BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, IEditable
	{
		/// <summary>
		/// Hit-tests the current mouse position against whichever view has focus. If the point is
		/// outside any row, or the view is neither a GridView nor a CardView, the handle stays -1
		/// and the column stays null; in the second case the args are built with a null grid view.
		/// </summary>
		private void InternalDoubleClick(object sender, EventArgs e)
		{
			bool bIsGridView = true;
			int handle = -1;
			GridColumn col = null;
			GridView gv = gridControl.FocusedView as GridView;
			CardView cd = gridControl.FocusedView as CardView;
			if (gv != null)
			{
				GridHitInfo info = gv.CalcHitInfo(gridControl.PointToClient(Control.MousePosition));
				col = info.Column;
				handle = info.RowHandle;
			}
			else if (cd != null)
			{
				bIsGridView = false;
				CardHitInfo info = cd.CalcHitInfo(gridControl.PointToClient(Control.MousePosition));
				col = info.Column;
				handle = info.RowHandle;
			}
			// The handler comes from the Events list under GridDoubleClickEvent; with no
			// subscribers the double-click is ignored.
			GridDoubleClickHandler evt = Events[GridDoubleClickEvent] as GridDoubleClickHandler;
			if (evt != null)
			{
				if (bIsGridView)
					evt(this, new GridDoubleClickArgs(handle, col, gv));
				else
					evt(this, new GridDoubleClickArgs(handle, col, cd));
			}
		}

		/// <summary>
		/// Resizes the indicator column to fit the widest line number, and only while the
		/// line-number button is down. A window handle is required because the text is measured
		/// with a Graphics obtained from it.
		/// </summary>
		private void gridView_RowCountChanged(object sender, EventArgs e)
		{
			if (!bbiLineNumbers.Down)
			{
				return;
			}
			GridView gv = ((GridView)sender);
			if (!gv.GridControl.IsHandleCreated)
			{
				return;
			}
			Graphics g = Graphics.FromHwnd(gv.GridControl.Handle);
			SizeF sz = g.MeasureString(gv.RowCount.ToString(), gv.PaintAppearance.Row.GetFont());
			// Example: a row count measuring 41.3 px becomes Convert.ToInt32(42.299) = 42, plus
			// the indicator image width, plus 15 px of padding.
			gv.IndicatorWidth = Convert.ToInt32(sz.Width + 0.999f) + GridPainter.Indicator.ImageSize.Width + 15;
		}

		/// <summary>
		/// Row numbers are 1-based and drawn only for non-negative handles. The row-state icon is
		/// drawn only when DevExpress has not already chosen an indicator image (ImageIndex -1).
		/// Image 0 marks added rows and image 1 marks modified rows.
		/// </summary>
		private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			if (e.Info.IsRowIndicator && gridView.IsValidRowHandle(e.RowHandle))
			{
				if (ShowLineNumbers && e.RowHandle >= 0)
				{
					e.Info.DisplayText = (e.RowHandle + 1).ToString();
				}
				if (ShowRowState && e.Info.ImageIndex == -1)
				{
					FastRow fastRow = gridView.GetRow(e.RowHandle) as FastRow;
					if (fastRow != null)
					{
						Image img = null;
						if (fastRow.RowState == FastRowState.Added)
						{
							img = imageListIndicators.Images[0];
						}
						else if (fastRow.RowState == FastRowState.Modified)
						{
							img = imageListIndicators.Images[1];
						}
						if (img != null)
						{
							// Paints the default indicator first, then draws a 7x9 icon centred in
							// the bounds shrunk by 1 px, and sets Handled so the default painting
							// is not repeated. Example: an 18 px-wide inner rectangle gives x =
							// r.X + 5.
							e.Painter.DrawObject(e.Info);
							Rectangle r = e.Bounds;
							r.Inflate(-1, -1);
							int x = r.X + (r.Width - 7) / 2;
							int y = r.Y + (r.Height - 9) / 2;
							e.Graphics.DrawImage(img, x, y, 7, 9);
							e.Handled = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Move the focus to the specified handle.
		/// </summary>
		/// <param name="columnView">The view to focus.</param>
		/// <param name="rowHandle">The row handle.</param>
		/// <remarks>
		/// This is NOT a <see cref="ToadGridControl"/> method; it's a static method that can be called from anywhere.
		/// </remarks>
		public static void SetFocusedHandle(ColumnView columnView, int rowHandle)
		{
			// An invalid handle does nothing.
			if (columnView.IsValidRowHandle(rowHandle))
			{
				CardView cv = columnView as CardView;
				if (cv != null)
				{
					if (cv.FocusedRowHandle != rowHandle)
					{
						// Captures the focused column before changing the card and restores it
						// afterwards, so the same field stays focused on the new card.
						GridColumn column = cv.FocusedColumn;
						cv.FocusedRowHandle = rowHandle;
						cv.FocusedColumn = column;
					}
					// Scrolls the card view so that the focused card is the first visible one.
					cv.TopLeftCardIndex = cv.GetVisibleIndex(rowHandle);
				}
				else
				{
					GridView gv = (GridView)columnView;
					// MakeRowVisible is called explicitly only when the row was already focused;
					// otherwise the assignment of the new focused row is relied on.
					bool update = gv.FocusedRowHandle == rowHandle;
					gv.FocusedRowHandle = rowHandle;
					if (update)
					{
						gv.MakeRowVisible(gv.FocusedRowHandle, true);
					}
				}
			}
		}

		/// <summary>
		/// Instance overload that always targets cardView; the mouse-wheel handler queues it
		/// through BeginInvoke.
		/// </summary>
		private void SetFocusedHandle(int newHandle)
		{
			SetFocusedHandle(cardView, newHandle);
		}

		/// <summary>
		/// Each 120-unit wheel notch moves focus by one visible field, wrapping onto the next or
		/// previous card. Example with 4 visible columns, focus on index 3 and one notch down
		/// (Delta -120): delta is 4, so it wraps to 0 on the next card. On the last card it clamps
		/// to 3 instead. Wheel-up on index 0 of the first card stays at 0.
		/// </summary>
		private void cardView_MouseWheel(object sender, MouseEventArgs e)
		{
			GridColumn focusColumn = cardView.FocusedColumn;
			if (focusColumn != null && cardView.VisibleColumns.Count > 0)
			{
				int delta = focusColumn.VisibleIndex - e.Delta / 120;
				int newRowHandle = cardView.FocusedRowHandle;
				while (cardView.VisibleColumns.Count <= delta)
				{
					delta -= cardView.VisibleColumns.Count;
					if (cardView.IsValidRowHandle(newRowHandle + 1))
					{
						++newRowHandle;
					}
					else
					{
						delta = cardView.VisibleColumns.Count - 1;
					}
				}
				while (delta < 0)
				{
					delta += cardView.VisibleColumns.Count;
					if (cardView.IsValidRowHandle(newRowHandle - 1))
					{
						--newRowHandle;
					}
					else
					{
						delta = 0;
					}
				}
				cardView.FocusedColumn = cardView.VisibleColumns[delta];
				// The column changes at once, but the row change is queued with BeginInvoke, so it
				// runs after the current wheel message has been handled.
				BeginInvoke(new SetFocusedHandleDelegate(SetFocusedHandle), newRowHandle);
			}
		}

		private void exportExcel_ItemClick(object sender, ItemClickEventArgs e)
		{
			QuickExportOptions(sender, e);
		}

		/// <summary>
		/// Menu Item click handler.<br/>
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		protected virtual void QuickExportOptions(object sender, ItemClickEventArgs e)
		{
			// Dispatches on the clicked item's Name; unknown names do nothing. The casts on null
			// arguments pick among overloads of OneClickActions.
			switch (e.Item.Name)
			{
				case "bbiExportExcelFile":
					OneClickActions.ExportToExcelFile((object)null, (ITrl[])null);
					break;

				case "bbiExportCsvFile":
					OneClickActions.ExportToCSVFile(null, null);
					break;

				case "bbiExportHtmlFile":
					OneClickActions.ExportToHTMLFile(null, null);
					break;

				case "bbiExportExcelInstance":
					OneClickActions.ExportToExcelInstance((object)null, (ITrl[])null);
					break;

				case "bbiExportExcelActiveCell":
					OneClickActions.ExportToExcelActive(null, null);
					break;

				case "bbiExportExcelPivot":
					OneClickActions.ExportToExcelPivot();
					break;

				case "bbiExportExcelPivotActiveCell":
					OneClickActions.ExportToExcelPivotActive();
					break;

				case "bbiExportExcelLink":
					OneClickActions.ExportToExcelQuery();
					break;

				case "bbiExportExcelLinkActiveCell":
					OneClickActions.ExportToExcelQueryActive();
					break;

				case "bbiExportExcelLinkPivot":
					OneClickActions.ExportToExcelQueryPivot();
					break;

				case "bbiExportExcelLinkActivePivotActiveCell":
					OneClickActions.ExportToExcelQueryPivotActive();
					break;

				case "bbiExportInstanceNew":
					OneClickActions.ExportToExcelActiveNewSheet(null, null);
					break;

				case "bbiExcelTranspose":
					OneClickActions.ExportToExcelFileTranspose();
					break;

				case "bbiExcelInstanceTranspose":
					OneClickActions.ExportToExcelInstanceTranspose();
					break;

				case "bbiExcelColumnChart":
					OneClickActions.ExportToExcelInstanceColumnChart();
					break;

				case "bbiExcelPieChart":
					OneClickActions.ExportToExcelInstancePieChart();
					break;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the grid shows multiline text on one line.
		/// </summary>
		/// <value>
		/// <c>true</c> if the grid shows multiline text on one line; otherwise, <c>false</c>.
		/// </value>
		[Category("Toad")]
		[DefaultValue(true)]
		public bool ShowMultilineTextAsOneLine
		{
			get { return showMultilineTextAsOneLine; }
			set 
			{ 
				showMultilineTextAsOneLine = value;
				// The value is always stored. The view refresh happens only on a created,
				// undisposed control.
				if ((IsHandleCreated && Created) && !IsDisposed)
				{
					gridView.RefreshData();
				}
			}
		}

		/// <summary>
		/// Only the first 1000 characters are flattened, and the rest is appended unchanged.
		/// Example: in 1500-character text, a line break at 10 becomes a space but one at 1200
		/// stays. "\r\n" is replaced before '\n' so a CRLF becomes a single space; a lone '\r' is
		/// left as it is.
		/// </summary>
		private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (showMultilineTextAsOneLine && !string.IsNullOrEmpty(e.DisplayText))
			{
				string newText = e.DisplayText.Length > 1000 ? e.DisplayText.Substring(0, 1000) : e.DisplayText;
				newText = newText.Replace("\r\n", " ").Replace('\n', ' ');
				e.DisplayText = (e.DisplayText.Length > 1000 ? newText + e.DisplayText.Substring(1000) : newText);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal bool HighlightFocus
		{
			get { return highlightFocus; }
			set { highlightFocus = value; }
		}

		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// The focused cell is shown bold italic only when focus highlighting is on and more
			// than one cell is selected. A new Font is created on each paint of that cell.
			if (e.Column == gridView.FocusedColumn && e.RowHandle == gridView.FocusedRowHandle && highlightFocus)
			{
				DevExpress.XtraGrid.Views.Base.GridCell[] cells = gridView.GetSelectedCells();
				if (cells != null && cells.Length > 1)
				{
					e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold | FontStyle.Italic);
				}
			}
			// Columns whose FieldName starts with SpecialImageColumnName hold an int index into
			// the global image list. The image is drawn 16x16 at the cell's top-left corner. Index
			// 0, out-of-range values and non-int values draw nothing. The text is blanked in every
			// case.
			if (e.Column.FieldName.StartsWith(SpecialImageColumnName))
			{
				if (e.CellValue != null && e.CellValue is int)
				{
					int index = (int)e.CellValue;
					if (index > 0 && index < GlobalImageListManager.ImageList.Images.Count)
					{
						Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, 16, 16);
						e.Graphics.DrawImage(GlobalImageListManager.ImageList.Images[index], rect);
						e.Appearance.BackColor = Color.Transparent;
					}
				}
				e.DisplayText = "";
			}
		}

		/// <summary>
		/// Sets whether to disable certain menu items.
		/// </summary>
		public bool ExportOptionsDisabled
		{
			// Setter only. Assigning false does nothing, so items disabled through this property
			// stay disabled.
			set
			{
				if (value)
				{
					disableSomeMenuItems();
				}
			}
		}

		/// <summary>
		/// Disables certain menu items.
		/// </summary>
		void disableSomeMenuItems()
		{
			bbiExportWizard.Enabled = false;
			bbiExportCsvFile.Enabled = false;
			bbiExportHtmlFile.Enabled = false;
			bsiExportPivot.Enabled = false;
			bsiExportLink.Enabled = false;
		}

		private void bbiReadLobs_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Refetches only when an adapter exists and is not already reading LOBs, passing
			// ReadLobs as the callback that turns the flag on.
			if (toadAdapter != null && !toadAdapter.ReadLobs)
			{
				RefetchAdapter.RefetchData(this, null, ReadLobs);
			}
		}

		static void ReadLobs(ToadGridControl control, ToadDataAdapter adapter, CommandResult result)
		{
			adapter.ReadLobs = true;
		}

		private void compareSubItem_GetItemData(object sender, System.EventArgs e)
		{
			// Disposes the items added last time before rebuilding, so entries do not accumulate
			// across openings.
			compareSubItem_CloseUp(null, null);
			PopulateCompareSubmenu(this, compareSubItem);
		}

		/// <summary>
		/// Populates the compare submenu.
		/// </summary>
		/// <param name="grid">The grid.</param>
		/// <param name="compareMenuItem">The compare menu item.</param>
		public static void PopulateCompareSubmenu(ToadGridControl grid, BarSubItem compareMenuItem)
		{
			// Refresh the compare submenu each time just in case contents change.
			ScriptResultsControl sc = null;
			// find the ScriptResults we're in (if any)
			Control c = grid.Parent;
			// The current document's results are searched only when the grid sits directly inside
			// a ScriptResultsGridControl. The walk then continues up the parents to find the
			// ScriptResultsControl and, above it, the DocumentForm.
			if (c is ScriptResultsGridControl)
			{
				do
				{
					c = c.Parent;
					sc = c as ScriptResultsControl;
				} while (sc == null && c != null);
				if (sc != null)
				{
					// find the document (if any)
					DocumentForm df;
					do
					{
						c = c.Parent;
						df = c as DocumentForm;
					} while (c != null && df == null);
					bool separator = true;
					string docname = df != null ? df.DocumentCaption().TrimEnd('*') : null;
					// find the result grid controls (associated with command results)
					List<ToadGridControl> grids = sc.GetResultGrids();
					// find the valid command results, which must be fast tables result
					foreach (CommandResult cr in sc.GetCommandResults())
					{
						// Skips this grid's own data and any result that is not a FastTable.
						if (cr.Result != grid.DataSource && cr.Result is FastTable)
						{
							// try to find the grid for the result
							object obj = cr.Result;
							// Prefers the ToadGridControl showing the result, so that its filter
							// and compare name can be used later; otherwise the raw table becomes
							// the item tag.
							foreach (ToadGridControl grd in grids)
							{
								if (grd.DataSource == cr.Result)
								{
									obj = (object)grd;
									break;
								}
							}
							BarItem sig = grid.CreateCompareItem(obj, cr.Command, (string)cr.Tag, docname != null ? Global.GetString(typeof(ToadGridControl), "{0}: {1}", docname, (string)cr.Tag) : (string)cr.Tag);
							BarItemLink bip = compareMenuItem.ItemLinks.Add(sig);
							// Only the first item from the current document starts a group, which
							// places a separator above it.
							if (separator)
							{
								separator = false;
								bip.BeginGroup = true;
							}
						}
					}
				}
			}
			// Second pass, over every open editor and query builder. The script results control
			// already listed is skipped; when none was found, sc is null and every document is
			// included. This pass does not exclude this grid's own data source.
			foreach (DocumentForm df in Global.MainForm.Documents)
			{
				ScriptResultsControl otherControl = null;
				EditorForm ef = df as EditorForm;
				if (ef != null)
				{
					otherControl = ef.ScriptResultControl;
				}
				else
				{
					QueryBuilder.QueryBuilder qf = df as QueryBuilder.QueryBuilder;
					if (qf != null)
					{
						otherControl = qf.ScriptResultsControl;
					}
				}
				if (otherControl != null)
				{
					BarStaticItem staticItem = null;
					if (otherControl != sc)
					{
						// find the result grid controls (associated with command results)
						List<ToadGridControl> grids = otherControl.GetResultGrids();
						// find the valid command results, which must be fast tables result
						foreach (CommandResult cr in otherControl.GetCommandResults())
						{
							if (cr.Result is FastTable)
							{
								// add the heading
								if (staticItem == null)
								{
									staticItem = new BarStaticItem();
									grid.barManager.Items.Add(staticItem);
									staticItem.Caption = df.DocumentCaption().TrimEnd('*');
									staticItem.Appearance.Font = new Font(staticItem.Font, FontStyle.Bold | FontStyle.Italic);
									staticItem.Appearance.Options.UseFont = true;
									BarItemLink bip = compareMenuItem.ItemLinks.Add(staticItem);
									bip.BeginGroup = true;
								}
								// try to find the grid for the result
								object obj = cr.Result;
								foreach (ToadGridControl grd in grids)
								{
									if (grd.DataSource == cr.Result)
									{
										obj = (object)grd;
										break;
									}
								}
								BarItem sig = grid.CreateCompareItem(obj, cr.Command, (string)cr.Tag, Global.GetString(typeof(ToadGridControl), "{0}: {1}", staticItem.Caption, (string)cr.Tag));
								compareMenuItem.ItemLinks.Add(sig);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates the compare item.
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <param name="sht">The sht.</param>
		/// <param name="dsc">The DSC.</param>
		BarItem CreateCompareItem(object tag, string sql, string sht, string dsc)
		{
			// The caption is the result tag, the hint shows the SQL, and Tag carries the grid or
			// table that item_ItemClick compares against.
			BarButtonItem biRes = new BarButtonItem(barManager, sht);
			biRes.Hint = sql;
			biRes.Tag = tag;
			biRes.Description = dsc;
			biRes.ItemClick += new ItemClickEventHandler(item_ItemClick);
			return biRes;
		}

		void item_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Resolves the other side first, which may ask about its filter, then checks that all
			// rows are read, then resolves this grid's side. Any null or a failed check cancels
			// silently.
			FastTable table = GetFilteredTable(e.Item.Tag);
			if (table == null)
			{
				return;
			}
			if (!ReadAllRowsCheck())
			{
				return;
			}
			FastTable current = GetFilteredTable(this);
			if (current == null)
			{
				return;
			}
			// When both sides are exactly one column by one row, a text diff of the two values is
			// used; anything else uses the grid diff.
			bool simple = current.Columns.Count == 1 && current.Count == 1 && table.Columns.Count == 1 && table.Count == 1;
			string action = simple ? "Diff.ShowDiffViewer" : "Diff.ShowGridDiffViewer";
			ActionEntry entry = ActionManager.GetActionByName(action);
			// A missing or unlicensed action does nothing. Otherwise the static CompareStrings or
			// CompareTables method is found on the action's type and invoked by reflection with
			// the left and right labels.
			if (entry != null && !entry.NotLicensed)
			{
				Type type = entry.Invoker.ActionType;
				string leftLabel = FindCompareName(Global.GetString(typeof(ToadGridControl), "Current"));
				// When the other side is a grid, its label comes from that grid's FindCompareName,
				// with the menu description as fallback.
				string rightLabel = e.Item.Tag is ToadGridControl ? ((ToadGridControl)e.Item.Tag).FindCompareName(e.Item.Description) : e.Item.Description;
				if (simple)
				{
					// compare strings simple
					System.Reflection.MethodInfo mi = type.GetMethod("CompareStrings", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) });
					string val1 = current.Rows[0][0].ToString();
					string val2 = table.Rows[0][0].ToString();
					mi.Invoke(null, new object[] { val1, leftLabel, val2, rightLabel });
				}
				else
				{
					// compare tables advanced
					System.Reflection.MethodInfo mi = type.GetMethod("CompareTables", new Type[] { typeof(FastTable), typeof(string), typeof(FastTable), typeof(string) });
					mi.Invoke(null, new object[] { current, leftLabel, table, rightLabel });
				}
			}
		}

		/// <summary>
		/// Walks up the parents to the enclosing ScriptResultsControl. If one of its command
		/// results is this grid's DataSource, the label is "document: command", or just the command
		/// when no DocumentForm is above. Otherwise it falls back to the default name plus the
		/// adapter's original SQL, or just the default name.
		/// </summary>
		public string FindCompareName(string defaultName)
		{
			ScriptResultsControl sc;
			Control c = this;
			do
			{
				c = c.Parent;
				sc = c as ScriptResultsControl;
			} while (sc == null && c != null);
			if (sc != null)
			{
				// find the valid command results, which must be fast tables result
				foreach (CommandResult cr in sc.GetCommandResults())
				{
					if (cr.Result == DataSource)
					{
						DocumentForm df;
						do
						{
							c = c.Parent;
							df = c as DocumentForm;
						} while (c != null && df == null);
						if (df != null)
						{
							return (string)Global.GetString(typeof(ToadGridControl), "{0}: {1}", df.DocumentCaption().TrimEnd('*'), cr.Command);
						}
						else
						{
							return cr.Command;
						}
					}
				}
			}
			if (toadAdapter != null)
			{
				return Global.GetString(typeof(ToadGridControl), "{0}: {1}", defaultName, toadAdapter.OriginalSql);
			}
			return Global.GetString(typeof(ToadGridControl), "{0}", defaultName);
		}

		/// <summary>
		/// A grid yields its default view's FastTable; a non-FastTable source yields null. With an
		/// active filter the user is asked; Yes returns a copy holding only the visible rows, and
		/// No returns the whole table. A bare FastTable is returned as it is; any other object
		/// gives null.
		/// </summary>
		static FastTable GetFilteredTable(object obj)
		{
			ToadGridControl gridControl = obj as ToadGridControl;
			if (gridControl != null)
			{
				ColumnView cView = gridControl.gridControl.DefaultView as ColumnView;
				if (cView != null)
				{
					FastTable table = cView.DataSource as FastTable;
					if (table != null && !cView.ActiveFilter.IsEmpty)
					{
						if (DialogResult.Yes == ConfirmationForm.Show(Global.GetString(typeof(ToadGridControl), "You have an active filter on this grid. Do you want to only include the current selection when comparing?"), new ConfButtons(ConfirmationButtons.YesNo), new ConfIdentifier(Confirmations.UseFilterOnDiff)))
						{
							// copy the rows in the correct order (because of the active filter)
							FastTable filtered = table.Clone();
							// RowCount and GetVisibleRowHandle follow the filtered, sorted order,
							// so the copy keeps the on-screen order. Entries that are not FastRow
							// are skipped.
							for (int i = 0; i < cView.RowCount; ++i)
							{
								int rowHandle = cView.GetVisibleRowHandle(i);
								FastRow row = cView.GetRow(rowHandle) as FastRow;
								if (row != null)
								{
									filtered.AddRowAccepted(row.ItemArray);
								}
							}
							return filtered;
						}
					}
					return table;
				}
			}
			else
			{
				FastTable table = obj as FastTable;
				if (table != null)
				{
					return table;
				}
			}
			return null;
		}

		private void compareSubItem_CloseUp(object sender, System.EventArgs e)
		{
			// Disposes every dynamic compare item and heading, keeping only the save-history and
			// recall items.
			foreach (BarItemLink bip in new IterIsolate(compareSubItem.ItemLinks))
			{
				if (bip.Item != saveHistoryItem && bip.Item != recallCompareItem)
				{
					bip.Item.Dispose();
				}
			}
		}

		private void saveHistoryItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Runs only when the source is a FastTable, all rows are read and a connection exists.
			// Cancelling the file dialog ends it with nothing saved.
			if (DataSource is FastTable && ReadAllRowsCheck() && Connection != null)
			{
				string fileName;
				using (SaveFileDialog saveFile = new SaveFileDialog())
				{
					saveFile.Filter = "Toad Editor File (*.tef)|*.tef";
					DialogResult res = saveFile.ShowDialog();
					if (res != DialogResult.OK)
					{
						return;
					}
					fileName = saveFile.FileName;
				}
				FastTable table = DataSource as FastTable;
				string sql;
				CommandResult saveResult = null;
				// The SQL comes from the adapter's command result when there is one; that result
				// is cloned, so the saved copy can carry this table. Otherwise it comes from the
				// adapter's select command text, or a localized placeholder when there is no
				// adapter.
				if (toadAdapter != null)
				{
					if (toadAdapter.CommandResult != null)
					{
						sql = toadAdapter.CommandResult.Command;
						saveResult = (CommandResult)toadAdapter.CommandResult.Clone();
					}
					else
					{
						sql = toadAdapter.DbDataAdapter.SelectCommand.CommandText;
					}
				}
				else
				{
					sql = Global.GetString(typeof(ToadGridControl), "Unknown Command");
				}
				if (saveResult == null)
				{
					saveResult = new CommandResult(connection, null, table);
				}
				else if (saveResult.Result == null)
				{
					saveResult.Result = (object)table;
				}
				List<CommandResult> lr = new List<CommandResult>();
				lr.Add(saveResult);
				// Writes a single command result with its SQL and connection to the chosen file.
				ToadEditorFormat.SaveFile(fileName, sql, Connection, lr, null);
			}
		}
	}
}
