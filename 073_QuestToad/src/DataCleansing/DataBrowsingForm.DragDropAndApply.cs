/*
 * Highlights changed cells in the output grid, lets the user reorder or delete cleansing rules in
 * the tree list, and applies a rule on a background thread. Rules live in engine.ActionsList.
 * Drag-drop and Delete edit that list and then start reloadThread on a new thread, and the drop
 * handler queues its follow-up work through postReload. ApplyThread loads the grid's current table
 * into the engine, applies one action, then rebinds the grid on the UI thread, or restores the
 * original table when the action throws or is cancelled. UpdateActionMap rebuilds the tree and
 * records an undo snapshot in historyList at historyMarker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.DataCleansing.Utilities;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Processing;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Columns.DragDrop;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Helpers;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.DataCleansing;
//displays the data browser

namespace Quest.Toad.DataCleansing
{
	/// <summary>
	/// A window form to display data browsing.
	/// </summary>
	public partial class DataBrowsingForm : ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
	{
        #region cell formatting for non-trivial data transformation
       
        /// <summary>
        /// Highlights a cell when its value differs from the same row and column of the original
        /// table. Columns that do not exist in the original table are always highlighted. Nothing
        /// is styled while the input and original row counts differ, because a data-source row
        /// index would then point at an unrelated original row.
        /// </summary>
        private void gridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;
            // For example, if a filter leaves 80 of 100 rows, input row 5 may hold original row 9,
            // so any comparison by index would be wrong.
            if (engine.GetInputTable().Rows.Count != engine.GetOriginalTable().Rows.Count) return;
            if (engine.GetOriginalTable().Columns.Contains(e.Column.FieldName))
            {
                                // A negative index means the handle has no data row behind it, so
                                // there is no original value to compare against.
                                if (view.GetDataSourceRowIndex(e.RowHandle) < 0) return;
                                if (e.CellValue is DBNull || e.CellValue == null)
                        {
                    // When both the displayed value and the original value are null or DBNull, the
                    // cell counts as unchanged and keeps its default style.
                    if ((engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName]) is DBNull || engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] == null)
                      
                          return;
                }
                try
                {
                    // The cell is changed in three cases: the current value is null but the
                    // original is not; the current value is present but the original is null; or
                    // both are present and the original, converted to the current value's type,
                    // compares unequal. For example, a current int 5 against an original "5"
                    // converts to 5 and compares equal, so it is not highlighted. A current value
                    // that is not IComparable is highlighted only when its original is null.
                    if ((e.CellValue is DBNull || e.CellValue == null) && (!(engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] is DBNull) &&  engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName]!=null) ||
                        (!(e.CellValue is DBNull) && e.CellValue != null && ((engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] is DBNull || engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName] == null) || e.CellValue is IComparable && Comparer.Default.Compare(e.CellValue, Convert.ChangeType(engine.GetOriginalTable().Rows[view.GetDataSourceRowIndex(e.RowHandle)][e.Column.FieldName], e.CellValue.GetType())) != 0)))
                    {
                        e.Appearance.BackColor = SystemColors.Highlight;
                        e.Appearance.BackColor2 = SystemColors.Highlight;
                        e.Appearance.ForeColor = SystemColors.HighlightText;
                    }
                }
                catch (FormatException) //some data transformations can't be converted back for comparison
                {  //so just marking them as changed
                    // An original such as "abc" compared against an int column makes ChangeType
                    // throw FormatException, so that cell is treated as changed.
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.BackColor2 = SystemColors.Highlight;
                    e.Appearance.ForeColor = SystemColors.HighlightText;
                }
            }
            else //no data transformation
            {
                // Reached for columns that exist only in the transformed table, such as ones added
                // by a rule.
                e.Appearance.BackColor = SystemColors.Highlight;
                e.Appearance.BackColor2 = SystemColors.Highlight;
                e.Appearance.ForeColor = SystemColors.HighlightText;
            }
        }
		#endregion

		#region Drag and Drop

		/// <summary>
		/// Allows a move only while a TreeListNode is being dragged over a different node. The hit
		/// test uses the current cursor position rather than the event coordinates.
		/// </summary>
		private void toadTreeList1_DragOver(object sender, DragEventArgs e)
		{
            TreeListNode dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            Point pt = toadTreeList1.PointToClient(Control.MousePosition);
            TreeListHitInfo info = toadTreeList1.CalcHitInfo(pt);
            TreeListNode dropNode = info.Node;
            
            if (dragNode != null && dropNode != null && dragNode != dropNode)
            {                
                e.Effect = DragDropEffects.Move; // visual indicator
            }                        
            else
            {                
                e.Effect = DragDropEffects.None; // visual indicator
            }			
		}
        /// <summary>
        /// Marks every key as handled, not just Delete. Delete removes the action behind each
        /// selected node from ActionsList and then reloads on a new thread.
        /// </summary>
        private void toadTreeList1_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            if (e.KeyCode == Keys.Delete)
            {
                foreach (TreeListNode node in toadTreeList1.Selection)
                {
                    if (node != null)
                    {
                        CleansingAction ca;
                        ca = node.Tag as CleansingAction;
                        engine.ActionsList.Remove(ca);
                    }
                }
                // Drops any postReload handlers still queued from an earlier drag-drop, so they do
                // not reselect nodes after this deletion.
                et = null;
                Thread threadReload = new Thread(new ThreadStart(reloadThread));
                threadReload.Start();
            }
        }
		/// <summary>
		/// Moves the selected rules, plus the dragged node when it is not selected, as one block to
		/// the drop target's position. The reload then runs on a new thread.
		/// </summary>
		private void toadTreeList1_DragDrop(object sender, DragEventArgs e)
		{
            Point pt = toadTreeList1.PointToClient(new Point(e.X, e.Y));
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (TreeListNode f in toadTreeList1.Selection)
            {
                nodes.Add(f);
            }
            TreeListNode dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            // This lets a drag of an unselected node move that node as well as the current
            // selection.
            if (!nodes.Contains(dragNode))
                nodes.Add(dragNode);
            TreeListHitInfo info = toadTreeList1.CalcHitInfo(pt);
            TreeListNode dropNode = info.Node;            
            if (dropNode != null && nodes.Count > 0)
            {
                // Sorting by visible index keeps the moved rules in the same relative order they
                // had in the tree.
                var sortedNodes = new List<TreeListNode>(nodes.OrderBy(a => toadTreeList1.GetVisibleIndexByNode(a)));
                var actions = new List<CleansingAction>();
                // The drop index is looked up before removal and shifted down for each moved rule
                // above it, so the block lands at the drop target's position in the shortened
                // list, also when the drop target is one of the moved rules.
                int dropIndex = engine.ActionsList.IndexOf((dropNode.Tag as CleansingAction));
                // For example, moving B and D onto E in [A,B,C,D,E] starts with dropIndex 4. B
                // sits at 1 < 4, so the index becomes 3 and the list becomes [A,C,D,E]. D sits at
                // 2 < 3, so the index becomes 2 and the list becomes [A,C,E]. Inserting at 2 gives
                // [A,C,B,D,E].
                foreach (TreeListNode a in sortedNodes)
                {
                    if (engine.ActionsList.IndexOf(a.Tag as CleansingAction) < dropIndex)
                        dropIndex--;
                    engine.ActionsList.Remove(a.Tag as CleansingAction);
                    actions.Add(a.Tag as CleansingAction);
                }
                engine.ActionsList.InsertRange(dropIndex, actions);
            }
            e.Effect = DragDropEffects.None; // visual indicator
            // After the reload, the moved rules are selected again by matching each Tag action
            // reference against the top-level nodes, because UpdateActionList creates new node
            // objects. Clearing et and eu keeps this handler from running on later reloads.
            postReload += delegate(object sender2, EventArgs e2)
            {
                eu = null;
                et = null;
                toadTreeList1.Selection.Clear();
                foreach (TreeListNode node in nodes)
                {
                        foreach (TreeListNode nn in toadTreeList1.Nodes)
                        {
                            if ((node.Tag as CleansingAction) == (nn.Tag as CleansingAction))
                            {
                                toadTreeList1.Selection.Add(nn);
                                break;
                            }
                            
                        }
                }
            };

            // The reload also runs when no drop target was hit and the list did not change.
            Thread reloader = new Thread(new ThreadStart(reloadThread));
            reloader.Start();							
		}
		#endregion

		#region Event handlers

		private void outputGrid_Load(object sender, EventArgs e)
		{
		}
        private void PopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            outputGrid.BarManager.Items.FindById(63).Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }
        private void PopupMenu_BeforePopup_Hide(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }
		private void editorControl_Enter(object sender, System.EventArgs e)
		{
			// When focused, the editor follows the connection's last schema. Without a connection,
			// the selected database is left as it is.
			if (Connection != null) editorControl.SelectedDatabase = Connection.LastSchema;
		}
		/// <summary>
		/// Rebuilds the column-name list from the engine's input table. A null input table leaves
		/// the existing list untouched.
		/// </summary>
		private void SetColumns()
		{
			if (engine.GetInputTable() != null)
			{
				columns.Clear();
				foreach (FastColumn col in engine.GetInputTable().Columns)
				{
					columns.Add(col.ColumnName);
				}
			} 
		}
		/// <summary>
		/// Runs on a worker thread with a CleansingAction as its argument, and touches controls
		/// only through Global.Invoke or BeginInvoke. If no processing is already running, this
		/// call creates processingRule and is the only one that stops the progress bar and disposes
		/// it.
		/// </summary>
		private void ApplyThread(object arg)
		{
            // Records ownership, so a call made while another rule is processing leaves the other
            // call's BackgroundProcess alone.
            bool createdProcessingRule = false;
            // Captured before the apply so it can be restored on failure or cancellation and set
            // back on the engine after success.
            FastTable originalTable = engine.GetOriginalTable();
            if (processingRule == null) //if not already processing data
            {
                stopBackground = false;
                engine.StopCurrentAction = false;
                createdProcessingRule = true;
                Global.Invoke(new Action(() =>
                {
                    ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Processing rule(s). Please wait...");
                }));
                this.processingRule = new BackgroundProcess(this);
            }
			try
			{
				Global.Invoke(new Action(() =>
				{
					progressBarControl1.Properties.Stopped = false;
				}));
				CleansingAction action = arg as CleansingAction;
				// The focused row and the history position are saved so focus can be restored and
				// history entries added during a failed apply can be trimmed.
				int saved = outputGrid.CurrentView.FocusedRowHandle;
				int reset = historyMarker;
                
				try
				{
					// Limiter is switched off only for the InputTable assignment and back on right
					// after it; every other place that resets InputTable repeats this pattern.
					engine.Limiter = false;
					engine.InputTable = outputGrid.DataSource as FastTable;
					engine.Limiter = true;
                    // A stop requested while the input was loading skips the apply, and the
                    // finally block then runs the cancel clean-up.
                    if (stopBackground) return;
					engine.Apply(action);
                    
				}
				catch (Exception exe)
				{
                    // On failure the engine gets the original table back before any UI work, and
                    // the progress bar is stopped if this call owns it.
                    engine.Limiter = false;
                    engine.InputTable = originalTable;
                    engine.Limiter = true;
                    if (createdProcessingRule)
                    {
                        if (processingRule != null)
                        {
                            Global.Invoke(new Action(() =>
                            {
                                progressBarControl1.Properties.Stopped = true;
                            }));
                            processingRule.Dispose();
                            processingRule = null;
                        }
                    }
                    // For example, with reset 2 and historyMarker 4, RemoveRange(3, 2) drops
                    // entries 3 and 4 and the marker returns to 2.
                    if (reset < historyMarker)
                    {
                        historyList.RemoveRange(reset + 1, historyMarker - reset);
                        historyMarker = reset;
                    }
                    // Invoke blocks until the dialog closes. The troubleshooting text comes from
                    // the exception's Data entry "troubleshoot" when that entry is present.
                    Global.Invoke(new Action(() =>
                    {
                        SetSourceData();
                        TroubleshootForm f = new TroubleshootForm();
                        f.ErrorText = exe.Message;
                        if (exe.Data.Contains("troubleshoot")) f.TroubleshootText = exe.Data["troubleshoot"] as string;
                        f.ShowDialog();
                    }));
                    if (stopBackground) return;
                    // The fail handlers are queued asynchronously and skipped once a stop is
                    // requested.
                    Global.BeginInvoke(new Action(() =>
                    {
                        ApplyThreadFail(saved, reset, originalTable, exe);
                    }));  				
					return;
				}
                if (createdProcessingRule)
                {
                    if (processingRule != null)
                    {
                        Global.Invoke(new Action(() =>
                        {
                            progressBarControl1.Properties.Stopped = true;
                        }));
                        processingRule.Dispose();
                        processingRule = null;
                    }
                }
                // On success the grid is rebound to the engine's transformed input table, its
                // layout and data are refreshed, and the saved focus is restored. The original
                // table captured at the start is set back on the engine.
                Global.Invoke(new Action(() =>
                {
                    outputGrid.DataSource = engine.GetInputTable();
                    outputGrid.CurrentView.LayoutChanged();
                    outputGrid.CurrentView.RefreshData();
                    outputGrid.CurrentView.FocusedRowHandle = saved;
                    engine.SetOriginalTable(originalTable);
                    SetSourceData();
                }));
                if (stopBackground) return;
                Global.BeginInvoke(new Action(() =>
                {
                    ApplyThreadSucceed(saved, originalTable);
                }));
			}
            finally
            {
                // The cancel path runs only when both the form and the engine were told to stop.
                // It restores the original table with DoNotConvert raised during the assignment.
                if (stopBackground && engine.StopCurrentAction)
                {
                    Global.Invoke(new Action(() =>
                    {
                        ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Canceling processing and restoring original table; A refresh or reexecute is recommended.");
                    }));
                    engine.StopCurrentAction = false;
                    engine.DoNotConvert = true;
                    engine.Limiter = false;
                    engine.InputTable = originalTable;
                    engine.Limiter = true;
                    engine.DoNotConvert = false;
                }
                // Because processingRule is set to null after each disposal, this second check
                // does nothing when the try path has already disposed it.
                if (createdProcessingRule)
                {
                    if (processingRule != null)
                    {
                        Global.Invoke(new Action(() =>
                        {
                            progressBarControl1.Properties.Stopped = true;
                        }));
                        processingRule.Dispose();
                        processingRule = null;
                    }
                }
                // After a stop, the owning call re-enables the grid and tree list and resets both
                // stop flags. It also clears the handler fields behind the fail, succeed,
                // reload-failed and postReload events, so queued follow-ups are dropped, and then
                // rebuilds the tree and history.
                if (stopBackground)
                {
                    if (createdProcessingRule)
                    {
                        Global.Invoke(new Action(() =>
                        {
                            outputGrid.Visible = true;
                            toadTreeList1.Enabled = true;
                            er = null;
                            es = null;
                            eu = null;
                            et = null;
                            stopBackground = false;
                            engine.StopCurrentAction = false;
                            UpdateActionMap();
                            SetSourceData();
                        }));
                    }
                }
            }
		}
        /// <summary>
        /// Handlers added here are stored in er and raised by ApplyThreadFail.
        /// </summary>
        private event EventHandler ApplyThreadFailAdditional
        {
            add { er += value; }
            remove { er -= value; }
        }
        /// <summary>
        /// Raises the handlers collected through ApplyThreadFailAdditional. It runs on the UI
        /// thread through BeginInvoke.
        /// </summary>
        private void ApplyThreadFail(int saved, int reset, FastTable originalTable, Exception exe)
        {
            if (er != null) er(this, new EventArgs());
        }
        /// <summary>
        /// Handlers added here are stored in es and raised by ApplyThreadSucceed.
        /// </summary>
        private event EventHandler ApplyThreadSucceedAdditional
        {
            add { es += value; }
            remove { es -= value; }
        }
		private void ApplyThreadSucceed(int saved, FastTable originalTable)
		{
			if (es != null) es(this, new EventArgs());
		}
		private void AddGridColumn(CleansingAction action)
		{
			if (!columns.Contains(action.Column)) columns.Add(action.Column);
		}
		/// <summary>
		/// Clears the tree and appends one node per action in ActionsList order. Each node's Tag
		/// holds its action, which drag-drop, Delete and SetIcon rely on. While the form is
		/// opening, the document is not marked modified.
		/// </summary>
		private void UpdateActionList()
		{
            toadTreeList1.ClearNodes();
            
            TreeListNode node;
			foreach (var action in engine.ActionsList)
			{
                node = toadTreeList1.AppendNode(new object[] { action.Caption, action.Description }, null, action);
                SetIcon(node);
                toadTreeList1.BestFitColumns();
			}
			if (!isOpening) (this as DocumentForm).IsModified = true;
		}
		private void UpdateActionMap()
		{
            // Rebuilding the tree must happen on the UI thread, so a call from a worker thread is
            // marshalled there.
            if (Global.InvokeRequired)
                Global.Invoke(new Action(() =>
                {
                    UpdateActionList();
                }));
            else
                UpdateActionList();
            if (inUndoRedo == false)
            {
                // Outside undo/redo, any redo entries beyond the marker are discarded before the
                // new snapshot is added. For example, with 5 entries and marker 2, entries 3 and 4
                // are removed, the snapshot becomes entry 3, and the marker moves to 3.
                if (historyMarker + 1 != historyList.Count)
                {
                    historyList.RemoveRange(historyMarker + 1, historyList.Count - (historyMarker + 1));
                }
                // ToArray stores a copy of the list, so later edits to ActionsList do not change
                // earlier history entries.
                historyList.Add(engine.ActionsList.ToArray());
                historyMarker++;
            }
		}
        /// <summary>
        /// Picks one image index per cleansing type, used for both the normal and the selected
        /// state, with a shared fallback for any other type. The node's Tag must be a
        /// CleansingAction, or the cast yields null and the property access throws.
        /// </summary>
        private void SetIcon(TreeListNode node)
        {
            switch ((node.Tag as CleansingAction).CleansingType)
            {
                case CleansingTypes.FindAndReplace:
                    node.ImageIndex = node.SelectImageIndex = 10;
                    break;
                case CleansingTypes.Filter:
                    node.ImageIndex = node.SelectImageIndex = 575;
                    break;
                case CleansingTypes.AddColumn:
                    node.ImageIndex = node.SelectImageIndex = 134;
                    break;
                case CleansingTypes.AddGroup:
                    node.ImageIndex = node.SelectImageIndex = 275;
                    break;
                case CleansingTypes.FindDuplicates:
                    node.ImageIndex = node.SelectImageIndex = 140;
                    break;
                default:
                    node.ImageIndex = node.SelectImageIndex = 686;
                    break;
            }
        }
		
		private void DataBrowsingForm_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Paints the standard header and then one smart tag for each rule on this column. count
		/// numbers the tags within the column, while index tracks the position in the whole
		/// ActionsList, so actionHit is an ActionsList index. The list is locked so it cannot
		/// change while it is being enumerated.
		/// </summary>
		private void DataBrowsingForm_CustomDrawBandHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
		{
			int index = 0;
			int count = 0;
			if (e.Column != null)
			{
				e.Painter.DrawObject(e.Info);
				e.Handled = true;
				e.Column.ToolTip = "Click Images to edit Rules"; //to set the default tooltip to rule descriptions
				lock (engine.ActionsList)
				{
					foreach (var x in engine.ActionsList) //to check for rule descriptions for this column
					{
						if (x.Column == e.Column.FieldName)
						{
							count++;
							Rectangle rec = DrawSmartTag(sender, e, x, count);
							Point pos = outputGrid.PointToClient(Control.MousePosition);
							// A press inside a tag records the hit rule and turns sorting off, so
							// the click edits the rule instead of sorting the column.
							if (e.Info.State == ObjectState.Pressed && !headerIconClicked && rec != Rectangle.Empty)
							{
								headerIconClicked = rec.Contains(pos);
								if (headerIconClicked)
								{
	                                actionHit = index;
									outputGrid.AllowSort = SettingOverride.False;
								}
							}
							else if (rec.Contains(pos))
							{
								// Hovering over a tag shows that rule's description and apply
								// summary. A warning is added when the rule's RowNum differs from
								// the grid table's row count.
								e.Column.ToolTip = x.Description + "\n" + x.ApplySummary;
								if (x.RowNum != (outputGrid.DataSource as FastTable).Count) e.Column.ToolTip += "\nWARNING: Rules not applied to all currently displayed rows. Please reapply.";
							}
						}
						index++;
					}
				}
			}
		}
        /// <summary>
        /// Handlers added here are stored in et. The drop handler and the clean-up paths clear that
        /// field so queued work does not repeat.
        /// </summary>
        private event EventHandler postReload
        {
            add { et += value; }
            remove { et -= value; }
        }
        /// <summary>
        /// Handlers added here are stored in eu, which the drop handler and the stop clean-up also
        /// clear.
        /// </summary>
        private event EventHandler reloadFailed
        {
            add { eu += value; }
            remove { eu -= value; }
        }
		#endregion
	}
}
