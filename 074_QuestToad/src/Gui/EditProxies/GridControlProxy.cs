/*
 * Connects DevExpress grid controls to the editor's shared commands: copy, paste, select all,
 * print and find/replace. When a cell editor is open, copy, select all and status go to the
 * text-edit base class; otherwise they act on grid cells. DoCopy puts the selected cells on the
 * clipboard in up to three forms: HTML, tab-separated or SQL-style text, and a list of
 * field-to-value dictionaries under the "x-application/toad-grid2" format. DoPaste reads that list
 * back into the focused grid. The nested GridControlSearch runs the find/replace form over the
 * grid's visible cells and keeps the view, start cell and wrap state between calls, so each
 * FindNext carries on from the last match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.Printing;
using Quest.Toad.Notification;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.Text.RegularExpressions;
using Quest.Toad.Util;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Editor;
using Quest.Toad.Gui.Confirmations;
using System.Collections;
using Quest.Toad.Grid;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using Quest.Toad.Db;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Card;
using Quest.FastData;
using System.Data.SqlTypes;
using System.Web;

namespace Quest.Toad.Gui.EditProxies
{
    /// <summary>
    /// Handles GridControl, as ProxyType says. The static DoCopy and DoPaste take the grid as an
    /// argument; the instance overrides pass ActiveGridControl to them.
    /// </summary>
    public sealed class GridControlProxy : TextEditProxy
    {
        /// <summary>
        /// Find/replace source for one grid at a time. SetGridControl chooses the grid, and Show
        /// opens a FindReplaceForm with this object as its source. Search state is kept in the
        /// fields below between calls.
        /// </summary>
        internal sealed class GridControlSearch : IFindReplaceSource
        {
            #region IFindReplaceSource Members

            /// <summary>
            /// True because MarkAll is supported; it selects every match through Find in "all"
            /// mode.
            /// </summary>
            bool IFindReplaceSource.CanMark
            {
                get { return true; }
            }

            /// <summary>
            /// The label is localised through Global.GetString. MarkAll treats a null markType as
            /// whole-row marking and any other value as cell marking.
            /// </summary>
            string IFindReplaceSource.MarkType
            {
                get { return Global.GetString(typeof(GridControlProxy), "Mark individual cells instead of whole row"); }
            }

            /// <summary>
            /// Replace is offered only for an editable grid. A ToadGridControl parent's Editable
            /// setting takes precedence over the view's own.
            /// </summary>
            bool IFindReplaceSource.CanReplace
            {
                get
                {
                    if (control != null)
                    {
                        // The wrapper's Editable is returned even when the inner view has its own
                        // setting.
                        ToadGridControl owner = control.Parent as ToadGridControl;
                        if (owner != null)
                            return owner.Editable;
                        // With no wrapper, only a GridView can be edited; card and other views
                        // report false.
                        return control.DefaultView is GridView && ((GridView)control.DefaultView).Editable;
                    }
                    return false;
                }
            }

            /// <summary>
            /// CreateRegex builds a real regular expression when SearchType is RegularExpression.
            /// </summary>
            bool IFindReplaceSource.CanRegex
            {
                get { return true; }
            }

            #endregion

            /// <summary>
            /// Grid being searched. control_Disposed sets it back to null.
            /// </summary>
            private GridControl control;
            /// <summary>
            /// Created on the first Show. It is disposed when the grid changes or is disposed.
            /// </summary>
            private FindReplaceForm replaceForm;
            /// <summary>
            /// View of the last search. When the grid's DefaultView differs from it, Find starts a
            /// new session from the focused cell.
            /// </summary>
            private ColumnView lastSearchView;
            /// <summary>
            /// Row handle focused when the current session began. Find uses it to detect that a lap
            /// has come back to its start.
            /// </summary>
            private int lastSearchRow;
            /// <summary>
            /// Column focused when the current session began. It pairs with lastSearchRow to mark
            /// the start cell.
            /// </summary>
            private GridColumn lastColumn;
            /// <summary>
            /// Set when a lap has ended at the start cell. The next arrival there clears it and
            /// keeps searching, so one call covers at most two laps.
            /// </summary>
            private bool lastAtEnd;

            /// <summary>
            /// Passing the same grid again changes nothing and keeps an open form. A different grid
            /// disposes the form, turns off the old wrapper's focus highlight and moves the
            /// Disposed hook to the new control.
            /// </summary>
            public void SetGridControl(GridControl newControl)
            {
                if (control != newControl)
                {
                    // The form is tied to the old grid's session, so it is thrown away before
                    // switching.
                    if (replaceForm != null)
                    {
                        replaceForm.Dispose();
                        replaceForm = null;
                    }

                    if (control != null)
                    {
                        ToadGridControl owner = control.Parent as ToadGridControl;
                        if (owner != null)
                            owner.HighlightFocus = false;

                        // The hook is removed so a later disposal of the old grid cannot clear the
                        // new control.
                        control.Disposed -= new EventHandler(control_Disposed);
                    }

                    control = newControl;

                    if (control != null)
                    {
                        control.Disposed += new EventHandler(control_Disposed);
                    }
                }
            }

            /// <summary>
            /// Runs on each lazy idle tick while the form is shown. It closes the form once the
            /// grid is no longer visible. When the grid or the form is gone, it also unsubscribes
            /// itself.
            /// </summary>
            private void HideWhenHidden(object sender, EventArgs e)
            {
                // The subscription ends here, so no later tick calls this handler again.
                if (control == null || replaceForm == null)
                {
                    NotificationManager.LazyIdleEvent -= HideWhenHidden;
                    if (replaceForm != null)
                        replaceForm.Close();
                }
                else
                {
                    // Global.IsVisible decides; a hidden or detached grid closes the dialog.
                    if (!Global.IsVisible(control))
                        replaceForm.Close();
                }
            }

            /// <summary>
            /// Turns on the wrapper's focus highlight and shows the form, reusing an existing form
            /// after refreshing its replace state. It then hooks the close and idle handlers.
            /// </summary>
            public void Show()
            {
                if (control == null)
                    return;

                // A highlighted focused cell shows where each match lands while the dialog has
                // focus.
                ToadGridControl owner = control.Parent as ToadGridControl;
                if (owner != null)
                    owner.HighlightFocus = true;

                // An existing form is kept so its options and history survive reopening;
                // UpdateReplace refreshes it.
                if (replaceForm == null)
                    replaceForm = new FindReplaceForm(this, new FindReplaceOptions());
                else
                    replaceForm.UpdateReplace();
                replaceForm.Show();
                // Removing the handler before adding it keeps a single subscription however often
                // Show is called.
                replaceForm.VisibleChanged -= replaceForm_Closed;
                replaceForm.VisibleChanged += replaceForm_Closed;

                // Same remove-then-add pattern, so HideWhenHidden is registered once.
                NotificationManager.LazyIdleEvent -= HideWhenHidden;
                NotificationManager.LazyIdleEvent += HideWhenHidden;
            }

            /// <summary>
            /// Handles the form's next visibility change, and is also called directly from
            /// control_Disposed. It undoes what Show set up: the idle poll, its own hook and the
            /// focus highlight.
            /// </summary>
            void replaceForm_Closed(object sender, EventArgs e)
            {
                // Stops the polling first, so HideWhenHidden cannot act on a form that is being
                // shut.
                NotificationManager.LazyIdleEvent -= HideWhenHidden;

                if (replaceForm != null)
                    replaceForm.VisibleChanged -= replaceForm_Closed;

                if (control != null)
                {
                    ToadGridControl owner = control.Parent as ToadGridControl;
                    if (owner != null)
                        owner.HighlightFocus = false;
                }
            }

            /// <summary>
            /// Does nothing until Show has created the form. FindNext runs on the form with its
            /// current options.
            /// </summary>
            public void Next()
            {
                if (control == null)
                    return;

                if (replaceForm != null)
                    replaceForm.FindNext();
            }

            /// <summary>
            /// Runs when the grid is disposed. It unhooks through replaceForm_Closed before
            /// disposing the form, then forgets the grid.
            /// </summary>
            private void control_Disposed(object sender, EventArgs e)
            {
                if (replaceForm != null)
                {
                    // Called with null arguments; the handler does not use them.
                    replaceForm_Closed(null, null);
                    replaceForm.Dispose();
                    replaceForm = null;
                }
                // With control null, Show and Next return at once and CanReplace reports false.
                control = null;
            }

            #region IFindReplaceSource Members

            /// <summary>
            /// Single-step search: it stops at the next match and moves focus there.
            /// </summary>
            FindReplaceResultList IFindReplaceSource.Find(FindReplaceOptions options)
            {
                return Find(options, false, false);
            }

            /// <summary>
            /// Builds the pattern for all three search types. Without MatchCase it adds IgnoreCase.
            /// An invalid regular expression makes the Regex constructor throw ArgumentException.
            /// </summary>
            private static Regex CreateRegex(FindReplaceOptions options)
            {
                Regex re;
                RegexOptions reOptions = options.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
                switch (options.SearchType)
                {
                    // FindText is used unchanged as the pattern.
                    case FindReplaceSearchType.RegularExpression:
                        re = new Regex(options.FindText, reOptions);
                        break;

                    case FindReplaceSearchType.Wildcard:
                        // PatternConversion.GlobToRegex turns the wildcard text into a pattern.
                        // Whole word adds a whitespace-or-boundary guard on each side: "cat"
                        // matches "the cat sat" but not "category". The match then includes the
                        // neighbouring whitespace character, and Replace substitutes that too.
                        if (options.MatchWholeWord)
                            re = new Regex("(?:^|\\s)" + PatternConversion.GlobToRegex(options.FindText) + "(?:\\s|$)", reOptions);
                        else
                            re = new Regex(PatternConversion.GlobToRegex(options.FindText), reOptions);
                        break;

                    default:
                        // Literal text is escaped by PatternConversion.LiteralToRegex and gets the
                        // same whole-word guard as wildcards.
                        if (options.MatchWholeWord)
                            re = new Regex("(?:^|\\s)" + PatternConversion.LiteralToRegex(options.FindText) + "(?:\\s|$)", reOptions);
                        else
                            re = new Regex(PatternConversion.LiteralToRegex(options.FindText), reOptions);
                        break;
                }
                return re;
            }

            /// <summary>
            /// Walks the visible cells one by one, moving across columns and then to the next or
            /// previous row. It wraps at the ends and stops when it comes back to the start cell.
            /// With all false, it returns at the first match. With all true, it collects every
            /// match and selects them: as cells, or as rows when wholeRow is set or the view is not
            /// a GridView.
            /// </summary>
            private FindReplaceResultList Find(FindReplaceOptions options, bool all, bool wholeRow)
            {
                Regex re = CreateRegex(options);

                // False means the focused cell itself is tested first. True means the walk moves
                // one cell before testing, so a repeated FindNext does not find the same cell
                // again.
                bool skipFirst;
                // A new view starts a new session and records the focused cell as its start.
                if (control.DefaultView != lastSearchView)
                {
                    lastSearchView = control.DefaultView as ColumnView;
                    // Views that are not ColumnViews cannot be walked. An empty result marked as
                    // past the end is returned.
                    if (lastSearchView == null)
                        return new FindReplaceResultList(true);

                    lastSearchRow = lastSearchView.FocusedRowHandle;
                    lastColumn = lastSearchView.FocusedColumn;
                    skipFirst = false;
                }
                else
                    skipFirst = true;

                // The walk starts from the current focus, not from the session start, so each step
                // carries on from the last match.
                int curRow = lastSearchView.FocusedRowHandle;
                GridColumn curCol = lastSearchView.FocusedColumn;

                GridColumnReadOnlyCollection cols = lastSearchView.VisibleColumns;
                // With no visible columns or no data rows there is nothing to walk. This also
                // keeps cols[colNum] in range below.
                if (cols.Count == 0 || lastSearchView.DataRowCount == 0)
                    return new FindReplaceResultList(true);

                GridColumn intCol;
                int intRow;
                if (all)
                {
                    // Mark/replace-all starts at the first visible cell and makes that the stop
                    // cell, so exactly one lap covers the grid.
                    intRow = curRow = lastSearchView.GetVisibleRowHandle(0);
                    intCol = curCol = lastSearchView.VisibleColumns[0];
                    skipFirst = false;
                }
                else
                {
                    // Single-step searches stop at the cell where the session began, not where
                    // this call began.
                    intCol = lastColumn;
                    intRow = lastSearchRow;
                }

                // Position of the current column among the visible ones. The walk moves this index
                // instead of the column object.
                int colNum = cols.IndexOf(curCol);
                // With more than one row selected, the search is limited to the selected cells. A
                // single selected row, usually just the focused row, does not limit it.
                int[] rowIndicies = lastSearchView.GetSelectedRows();
                if (rowIndicies != null && rowIndicies.Length <= 1)
                    rowIndicies = null;

                // Sorted so Array.BinarySearch below can test membership.
                if (rowIndicies != null)
                    Array.Sort(rowIndicies);

                // Stays true until the first move, so the start-cell check cannot end the search
                // before it has moved.
                bool first = true;
                FindReplaceResultList res = new FindReplaceResultList();
                // Cells matched in this call. They are selected when the lap ends in "all" mode.
                List<GridCell> found = new List<GridCell>();

                // Exits only through the break after a single match or the return at the start
                // cell. The lastAtEnd flag limits a call to two laps.
                while (true)
                {
                    // Move to next cell (or previous if search up is enabled)
                    if (skipFirst)
                    {
                        // Backward step: the column index goes down, and below zero it moves to
                        // the last column of the previous visible row.
                        if (options.SearchUp)
                        {
                            colNum--;
                            if (colNum < 0)
                            {
                                colNum = cols.Count - 1;
                                // Example: with 3 visible columns at row handle 5, column 0, the
                                // index becomes 2 and the row becomes the one before 5.
                                curRow = lastSearchView.GetPrevVisibleRow(curRow);
                                // An invalid handle means the top was passed. The result is
                                // flagged past the end and the walk wraps to the last data row.
                                if (!lastSearchView.IsValidRowHandle(curRow))
                                {
                                    // Reached end of columns
                                    lastSearchView.FocusedColumn = cols[colNum];
                                    res.SetPastDocumentEnd(true);
                                    curRow = lastSearchView.GetVisibleRowHandle(lastSearchView.DataRowCount - 1);
                                }
                            }
                        }
                        else
                        {
                            // Forward step: the column index goes up, and past the last column it
                            // moves to column 0 of the next visible row. Example with 3 columns:
                            // row 5, column 2 becomes row 6, column 0.
                            colNum++;
                            if (colNum >= cols.Count)
                            {
                                colNum = 0;
                                // Handles from GetNextVisibleRow become invalid after the bottom
                                // row, which is how the end is detected.
                                curRow = lastSearchView.GetNextVisibleRow(curRow);
                                if (!lastSearchView.IsValidRowHandle(curRow))
                                {
                                    // Reached end of rows
                                    curRow = lastSearchView.GetVisibleRowHandle(0);
                                    // The wrap puts the walk back at the first row and first
                                    // column, and the result is flagged past the end.
                                    lastSearchView.FocusedColumn = cols[0];
                                    res.SetPastDocumentEnd(true);
                                }
                            }
                        }
                        // From here on the start-cell check applies.
                        first = false;
                    }

                    // Check if search is back where it began
                    if (!first && curRow == intRow && intCol == cols[colNum])
                    {
                        // On the first arrival at the start, the lap is reported as complete. In
                        // "all" mode the matches are selected and focused, then the call returns.
                        if (!lastAtEnd)
                        {
                            res.SetPastSearchStartOffset(true);
                            if (found.Count > 0)
                            {
                                // Earlier selection is replaced by exactly the matched cells or
                                // rows.
                                lastSearchView.ClearSelection();
                                GridView gridView = lastSearchView as GridView;
                                foreach (GridCell cell in found)
                                {
                                    if (gridView != null && !wholeRow)
                                        gridView.SelectCell(cell);
                                    else
                                        lastSearchView.SelectRow(cell.RowHandle);
                                }
                                // Focus goes to the first match in walk order: index 0 when
                                // searching down, the last entry when searching up.
                                GridCell last = found[options.SearchUp ? found.Count - 1 : 0];
                                if (gridView != null && !wholeRow)
                                {
                                    gridView.FocusedColumn = last.Column;
                                    gridView.FocusedRowHandle = last.RowHandle;
                                }
                                else
                                    lastSearchView.FocusedRowHandle = last.RowHandle;
                            }
                            // Recorded so the next call that arrives here does not stop at once
                            // but searches one more lap.
                            lastAtEnd = true;
                            return res;
                        }
                        // Second arrival: the flag is cleared and the walk goes on from the start
                        // cell.
                        lastAtEnd = false;
                    }

                    // Move on to the next cell from the next pass onwards
                    skipFirst = true;

                    // Exclude all unselected cells from the search
                    if (rowIndicies != null)
                    {
                        // Rows outside the selection are skipped. Within a selected row, only
                        // selected cells of a GridView are tested.
                        if (Array.BinarySearch(rowIndicies, curRow) < 0)
                            continue;
                        GridView gridView = lastSearchView as GridView;
                        // Non-GridView views cannot report cell selection, so every cell is
                        // skipped while a multi-row selection is active.
                        if (gridView == null)
                            continue;
                        if (!gridView.IsCellSelected(curRow, cols[colNum]))
                            continue;
                    }

                    // The display text is matched, so formatting such as dates or lookups affects
                    // what is found. Null and DB null cells are never matched.
                    string inputString = GetViewTextValue(lastSearchView, curRow, cols[colNum]);
                    if (inputString != null)
                    {
                        Match m = re.Match(inputString);
                        if (m.Success)
                        {
                            // A real match resets the wrap state, so the next arrival at the start
                            // counts as a fresh first arrival.
                            lastAtEnd = false;

                            // Single-step mode moves focus to the match. Selection is cleared only
                            // when it is not limiting the search, so a limited search keeps its
                            // selection for the next FindNext.
                            if (!all)
                            {
                                lastSearchView.FocusedRowHandle = curRow;
                                lastSearchView.FocusedColumn = cols[colNum];
                                if (rowIndicies == null)
                                    lastSearchView.ClearSelection();
                            }

                            found.Add(new GridCell(curRow, cols[colNum]));
                            // The result carries the row handle in the start-offset slot and the
                            // visible column index in the length slot. Replace reads them back the
                            // same way.
                            res.Add(new FindReplaceResult(curRow, colNum, new FindReplaceGroupCollection()));
                            // Single-step search stops at the first hit; "all" mode goes on until
                            // the lap ends.
                            if (!all)
                                break;
                        }
                    }
                }

                return res;
            }

            /// <summary>
            /// Returns null for missing values: null, DBNull, and INullable values such as SqlTypes
            /// whose IsNull is true. Otherwise it returns the text the view would display for the
            /// value.
            /// </summary>
            private static string GetViewTextValue(ColumnView view, int row, GridColumn column)
            {
                object value = view.GetRowCellValue(row, column);
                if (value == null || value is DBNull)
                    return null;
                INullable nullable = value as INullable;
                if (nullable != null && nullable.IsNull)
                    return null;
                return view.GetDisplayTextByColumnValue(column, value);
            }

            /// <summary>
            /// Marks every match in one lap. A null markType selects whole rows; any other value
            /// selects cells.
            /// </summary>
            FindReplaceResultList IFindReplaceSource.MarkAll(FindReplaceOptions options, string markType)
            {
                return Find(options, true, markType == null);
            }

            /// <summary>
            /// Applies the replacement to each cell in result and refreshes the view. It does
            /// nothing unless the grid has an editable GridView and result is not empty.
            /// </summary>
            private FindReplaceResultList Replace(FindReplaceOptions options, FindReplaceResultList result)
            {
                if (control != null)
                {
                    GridView view = control.DefaultView as GridView;
                    if (result.Count > 0 && view != null && view.Editable)
                    {
                        Regex re = CreateRegex(options);
                        GridColumnReadOnlyCollection cols = view.VisibleColumns;
                        foreach (FindReplaceResult result2 in result)
                        {
                            // Decodes the row handle and visible column index that Find stored in
                            // StartOffset and Length.
                            int curRow = result2.StartOffset;
                            GridColumn curCol = cols[result2.Length];
                            // A throwaway editor of the column's own kind turns the cell value
                            // into text and back. This lets the column's parsing rebuild a typed
                            // value from the replaced text. Columns whose editor is not a TextEdit
                            // are left alone.
                            using (BaseEdit item = curCol.ColumnEdit.CreateEditor())
                            {
                                TextEdit textEdit = item as TextEdit;
                                if (textEdit != null)
                                {
                                    // Writing to a row other than the focused one sets ForceBatch
                                    // on the wrapping ToadGridControl.
                                    if (curRow != view.FocusedRowHandle && view.GridControl != null)
                                    {
                                        ToadGridControl toadGrid = view.GridControl.Parent as ToadGridControl;
                                        if(toadGrid != null)
                                            toadGrid.ForceBatch = true;
                                    }
                                    textEdit.EditValue = view.GetRowCellValue(curRow, curCol);
                                    // Regex.Replace replaces every match in the cell text, not
                                    // only the first.
                                    textEdit.Text = PerformReplace(re, options, textEdit.Text);
                                    result.SetReplaceOccurred(true);
                                
                                    // FastRow-backed rows are written through the row indexer by
                                    // field name. Other data sources go through SetRowCellValue.
                                    FastRow row = view.GetRow(curRow) as FastRow;
                                    if (row != null)
                                        row[curCol.FieldName] = textEdit.EditValue;
                                    else
                                        view.SetRowCellValue(curRow, curCol, textEdit.EditValue);
                                }
                            }
                        }
                        // The view is refreshed once, after all the writes.
                        view.RefreshData();
                    }
                }
                return result;
            }

            /// <summary>
            /// ReplaceText is a Regex replacement pattern, so $1 and similar group references are
            /// expanded for every search type.
            /// </summary>
            private static string PerformReplace(Regex re, FindReplaceOptions options, string text)
            {
                return re.Replace(text, options.ReplaceText);
            }

            /// <summary>
            /// Replaces in the focused cell only when that cell matches, then moves to the next
            /// match. The return value describes the following match, not the replacement.
            /// </summary>
            FindReplaceResultList IFindReplaceSource.Replace(FindReplaceOptions options)
            {
                GridView view = control.DefaultView as GridView;
                if (view != null)
                {
                    Regex re = CreateRegex(options);

                    // The focused cell is checked first so a Replace clicked after a Find changes
                    // the cell the Find landed on.
                    string value = GetViewTextValue(view, view.FocusedRowHandle, view.FocusedColumn);
                    if (value != null)
                    {
                        Match m = re.Match(value);
                        if (m.Success)
                        {
                            FindReplaceResultList r = new FindReplaceResultList();
                            // Builds a one-entry result in the same row/column encoding that Find
                            // uses.
                            r.Add(new FindReplaceResult(view.FocusedRowHandle, view.VisibleColumns.IndexOf(view.FocusedColumn), new FindReplaceGroupCollection()));
                            Replace(options, r);
                        }
                    }
                }
                return Find(options, false, false);
            }

            /// <summary>
            /// Collects one full lap of matches in "all" mode and then replaces in each matched
            /// cell.
            /// </summary>
            FindReplaceResultList IFindReplaceSource.ReplaceAll(FindReplaceOptions options)
            {
                return Replace(options,
                    Find(options, true, false));
            }

            #endregion
        }

        /// <summary>
        /// Created on the first DoFind and kept for later grids. DoFindNext does nothing until it
        /// exists.
        /// </summary>
        private GridControlSearch findSearch;

        /// <summary>
        /// Turns on the print and find commands for any grid this proxy handles.
        /// </summary>
        public GridControlProxy()
        {
            CanPrint = true;
            CanFind = true;
        }

        #region ControlProxy Members

        public override Type ProxyType
        {
            get { return typeof(GridControl); }
        }

        /// <summary>
        /// The base class's ActiveControl, narrowed to a grid. It is null when the focused control
        /// is not a GridControl.
        /// </summary>
        private static GridControl ActiveGridControl
        {
            get { return ActiveControl as GridControl; }
        }

        /// <summary>
        /// The in-place editor of the cell being edited, if that editor is a TextEdit. When it is
        /// non-null, copy, select all and status use the text-edit behaviour.
        /// </summary>
        protected override TextEdit ActiveTextEdit
        {
            get
            {
                GridControl grid = ActiveGridControl;
                if (grid == null || grid.DefaultView == null)
                    return null;

                return grid.DefaultView.ActiveEditor as TextEdit;
            }
        }

        /// <summary>
        /// Prints the active grid through PrintServices.PrintDevExPrintable; the prompt argument is
        /// not passed on.
        /// </summary>
        public override void DoPrint(bool prompt)
        {
            PrintServices.PrintDevExPrintable(ActiveGridControl);
        }

        /// <summary>
        /// Points the search at the grid that is active now, then shows the dialog.
        /// </summary>
        public override void DoFind()
        {
            if (findSearch == null) findSearch = new GridControlSearch();
            findSearch.SetGridControl(ActiveGridControl);
            findSearch.Show();
        }

        /// <summary>
        /// Retargets the search before FindNext. If the grid differs, the form is disposed by
        /// SetGridControl, and Next then does nothing.
        /// </summary>
        public override void DoFindNext()
        {
            if (findSearch != null)
            {
                findSearch.SetGridControl(ActiveGridControl);
                findSearch.Next();
            }
        }

        public override void DoPrintPreview()
        {
            this.DoPrint(true);
        }

        /// <summary>
        /// Pastes data only from the custom clipboard format, into an editable GridView with a
        /// valid focused row. The first dictionary goes to the focused row, and each later one to
        /// the next data row, adding rows as needed.
        /// </summary>
        public static void DoPaste(GridControl control)
        {
            GridView view = control.DefaultView as GridView;
            if (view != null && view.Editable)
            {
                int row = view.FocusedRowHandle;
                if (view.IsValidRowHandle(row))
                {
                    // DoCopy puts a list of dictionaries here, one per copied row, mapping field
                    // name to raw cell value.
                    List<Dictionary<string, object>> data = Clipboard.GetData("x-application/toad-grid2") as List<Dictionary<string, object>>;
                    if (data != null)
                    {
                        // Becomes the shared field name when every dictionary has at most one key
                        // and all keys are the same. Such a paste is redirected to the focused
                        // column.
                        string singleColumn = null;
                        foreach (Dictionary<string, object> dt in data)
                        {
                            // Any row with several fields makes it a multi-column paste, matched
                            // to columns by field name.
                            if (dt.Count > 1)
                            {
                                singleColumn = null;
                                break;
                            }
                            else if (dt.Count == 1)
                            {
                                // Example: rows {ID:1}, {ID:2} give "ID"; rows {ID:1}, {NAME:"x"}
                                // give null. Empty dictionaries do not change the outcome.
                                foreach (string col in dt.Keys)
                                {
                                    if (singleColumn == null)
                                        singleColumn = col;
                                    else if (col != singleColumn)
                                        singleColumn = null;
                                }
                                if (singleColumn == null)
                                    break;
                            }
                        }
                        // Single-column paste: every value is converted to the focused column's
                        // type in place. The target then becomes that column.
                        if (singleColumn != null)
                        {
                            try
                            {
                                // The focused column's field name and data type are the target.
                                string column = view.FocusedColumn.FieldName;
                                Type colType = view.Columns[column].ColumnType;
                                // Values are converted to the focused column's type in place. A
                                // value that cannot be parsed raises FormatException, and a type
                                // that cannot be cast raises InvalidCastException. Both become the
                                // message below.
                                foreach (Dictionary<string, object> dt in data)
                                {
                                    object val = dt[singleColumn];
                                    if (val != null && !(val is DBNull))
                                        dt[singleColumn] = System.Convert.ChangeType(val, colType);
                                }
                                // From here on, values go to the focused field, whatever name they
                                // were copied under.
                                singleColumn = column;
                                // A read-only target ends the paste after conversion, and nothing
                                // is written.
                                if (view.Columns[singleColumn].ReadOnly)
                                    return;
                            }
                            catch (FormatException)
                            {
                                // Turned into an InformationException with a readable message.
                                throw new Exceptions.InformationException(Global.GetString(typeof(GridControlProxy), "Can not paste the data into this column because the data types do not match."));
                            }
                            catch (InvalidCastException)
                            {
                                throw new Exceptions.InformationException(Global.GetString(typeof(GridControlProxy), "Can not paste the data into this column because the data types do not match."));
                            }
                        }

                        // A ToadGridControl parent gets ForceBatch for multi-row pastes. A plain
                        // grid accepts only a single-row paste.
                        ToadGridControl toadGrid = control.Parent as ToadGridControl;
                        if (toadGrid != null)
                        {
                            if (data.Count > 1)
                            {
                                toadGrid.ForceBatch = true;
                            }
                        }
                        else
                        {
                            if (data.Count != 1)
                                return;
                        }

                        // Flags the first dictionary, which stays on the focused row.
                        bool first = true;
                        List<GridCell> selectedCells = new List<GridCell>();
                        // Once a new row has been added, every later dictionary also adds a row
                        // instead of looking for the next one.
                        bool addRow = false;
                        foreach (Dictionary<string, object> values in data)
                        {
                            if(first)
                                first = false;
                            else
                            {
                                // If the row just written is itself a newly added row, the
                                // following data go into further new rows rather than the existing
                                // rows below.
                                FastRow cur = view.GetRow(row) as FastRow;
                                if(addRow || (cur != null && cur.RowState == FastData.FastRowState.Added))
                                    addRow = true;
                                else
                                {
                                    // Steps past group and other non-data rows to the next data
                                    // row.
                                    do
                                    {
                                        row = view.GetNextVisibleRow(row);
                                    } while (view.IsValidRowHandle(row) && !view.IsDataRow(row));
                                }
                                // Running off the bottom starts adding rows. Example: pasting 3
                                // rows with the focus on the last data row fills it, then adds two
                                // new rows.
                                if(addRow || !view.IsValidRowHandle(row))
                                {
                                    addRow = true;
                                    view.AddNewRow();
                                    row = view.FocusedRowHandle;
                                }
                            }
                            // In single-column mode each dictionary holds one value and it goes to
                            // the focused field. Otherwise each key is written to its own column.
                            foreach (KeyValuePair<string, object> value in values)
                            {
                                if (singleColumn != null)
                                {
                                    view.SetRowCellValue(row, singleColumn, value.Value);
                                    // Only non-negative handles, meaning real data rows, are
                                    // recorded for the selection afterwards.
                                    if (row >= 0)
                                    {
                                        selectedCells.Add(new GridCell(row, view.Columns[singleColumn]));
                                    }
                                }
                                else
                                {
                                    // Read-only columns are skipped one at a time; the other
                                    // fields of the row are still pasted.
                                    GridColumn col = view.Columns[value.Key];
                                    if (!col.ReadOnly)
                                    {
                                        view.SetRowCellValue(row, value.Key, value.Value);
                                        if (view.IsValidRowHandle(row))
                                        {
                                            // The multi-column branch records the data source
                                            // index, not the row handle.
                                            selectedCells.Add(new GridCell(view.GetDataSourceRowIndex(row), view.Columns[value.Key]));
                                        }
                                    }
                                }
                            }
                        }
                        // Each stored index is passed through GetRowHandle before the cell is
                        // selected, so the pasted cells are left selected.
                        foreach (GridCell cell in selectedCells)
                        {
                            view.SelectCell(view.GetRowHandle(cell.RowHandle), cell.Column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pastes into whichever grid has focus.
        /// </summary>
        public override void DoPaste()
        {
            DoPaste(ActiveGridControl);
        }

        /// <summary>
        /// With a cell editor open, the base class decides. Otherwise the grid-level states are
        /// set: copy on, cut/delete/undo off, select all for GridViews, paste only for editable
        /// GridViews when the custom clipboard format is present.
        /// </summary>
        public override void UpdateStatus()
        {
            TextEdit tedit = ActiveTextEdit;
            if (tedit == null)
            {
                // Copying is offered even with no selection; DoCopy itself returns early when
                // there is nothing to copy.
                CanCopy = true;
                CanUndo = CanDelete = CanCut = false;
                GridView view = null;
                GridControl grid = ActiveGridControl;
                if (grid != null)
                {
                    CanSelectAll = grid.DefaultView is GridView;
                    view = grid.DefaultView as GridView;
                }
                else
                {
                    CanSelectAll = false;
                }
                // Plain text on the clipboard does not enable grid paste; only data in the custom
                // format DoCopy writes does.
                if (view != null && view.Editable)
                {
                    CanPaste = Global.ClipboardContainsData("x-application/toad-grid2");
                }
                else
                    CanPaste = false;
            }
            else
                base.UpdateStatus();
        }

        /// <summary>
        /// Copies the selected cells, or whole selected rows when fullRow is set, from a GridView.
        /// A single cell becomes plain text. Larger selections ask, or recall, a format and then
        /// build HTML, text and the raw-value list together. Card views use their own
        /// CopyToClipboard.
        /// </summary>
        public static void DoCopy(GridControl control, bool fullRow)
        {
            if (control != null)
            {
                GridView gridView = control.DefaultView as GridView;
                if (gridView != null)
                {
                    // Get selected rows
                    int[] rows = gridView.GetSelectedRows();
                    // No selection information means nothing is copied.
                    if (rows == null)
                        return;

                    // Get selected columns (cells)
                    bool[] selectedCols = new bool[gridView.Columns.Count];
                    int selectedColCount = 0;
                    // In whole-row mode every visible column is copied except the special
                    // image-index column. Here selectedColCount stays at zero.
                    if (fullRow)
                    {
                        foreach (GridColumn col in gridView.VisibleColumns)
                        {
                            if(!col.Name.Contains("SpecialImageIndexColumn"))
                                selectedCols[col.VisibleIndex] = true;
                        }
                    }
                    else
                    {
                        // Cell mode: a column is included if any selected row has a selected cell
                        // in it, and selectedColCount counts those columns.
                        foreach (int row in rows)
                        {
                            foreach (GridColumn col in gridView.GetSelectedCells(row))
                            {
                                if (!selectedCols[col.VisibleIndex])
                                {
                                    selectedCols[col.VisibleIndex] = true;
                                    selectedColCount++;
                                }
                            }
                        }
                    }

                    bool exportForm;
                    bool includeHeader;
                    // Exactly one row and one column: the display text goes to the clipboard with
                    // no prompt, and the custom format is not written.
                    if (rows.Length == 1 && selectedColCount == 1)
                    {
                        foreach (GridColumn col in gridView.GetSelectedCells(rows[0]))
                        {
                            if (selectedCols[col.VisibleIndex])
                            {
                                // Null and empty texts leave the clipboard unchanged.
                                object val = gridView.GetRowCellValue(rows[0], col);
                                if (val != null)
                                {
                                    string valStr = GetViewDisplayText(gridView, col, val, false);
                                    if (!String.IsNullOrEmpty(valStr))
                                        Global.CopyToClipboard(valStr);
                                }
                                break;
                            }
                        }
                        return;
                    }
                    else
                    {
                        // Choice list for the format prompt. Its four item values are the
                        // DialogResult codes used below: OK for tab text without headers, Yes for
                        // tab text with headers, No for an insert/IN list without headers, Retry
                        // for an insert statement with headers.
                        RadioGroup radio = new RadioGroup();
                        radio.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(DialogResult.OK, Global.GetString(typeof(GridControlProxy), "No headers, tab separated text")));
                        radio.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(DialogResult.Yes, Global.GetString(typeof(GridControlProxy), "Include headers, tab separated text")));
                        radio.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(DialogResult.No, Global.GetString(typeof(GridControlProxy), "No headers, insert statement or in clause formatted text")));
                        radio.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(DialogResult.Retry, Global.GetString(typeof(GridControlProxy), "Include headers, insert statement formatted text")));
                        // True unless a remembered answer lets the prompt be skipped.
                        bool showConfirm = true;
                        // The stored setting holds one of eight codes. OK, Yes, No and Retry are
                        // remembered answers that skip the prompt. None, Abort, Ignore and Cancel
                        // hold the same four choices as the last pick, used only to preselect the
                        // list.
                        DialogResult result = ConfirmationForm.CheckSupressed(Confirmations.Confirmations.CopyWithHeader);
                        switch (result)
                        {
                            case DialogResult.OK:
                            case DialogResult.Retry:
                            case DialogResult.Yes:
                            case DialogResult.No:
                                showConfirm = false;
                                break;
                        }
                        // Maps either code of a choice to its list index. Example: Retry and
                        // Cancel both select index 3, insert with headers. Unknown codes fall back
                        // to index 0.
                        switch (result)
                        {
                            default:
                                radio.SelectedIndex = 0;
                                break;

                            case DialogResult.Abort:
                            case DialogResult.Yes:
                                radio.SelectedIndex = 1;
                                break;

                            case DialogResult.Ignore:
                            case DialogResult.No:
                                radio.SelectedIndex = 2;
                                break;

                            case DialogResult.Cancel:
                            case DialogResult.Retry:
                                radio.SelectedIndex = 3;
                                break;
                        }
                        // Cancel in the dialog aborts the copy. With a remembered answer, a status
                        // message instead shows the answer and a link that re-enables the prompt
                        // through EnableConfirmation.
                        if (showConfirm)
                        {
                            if (ConfirmationForm.Show(Confirmations.Confirmations.CopyWithHeader, ConfirmationButtons.OKCancel, SystemIcons.Question, Global.ApplicationTitle, Global.GetString(typeof(GridControlProxy), "How do you want to format copied grid data?"), null, radio) == DialogResult.Cancel)
                                return;
                        }
                        else
                        {
                            Global.DisplayStatusMessage(SystemIcons.Question.ToBitmap(), Global.GetString(typeof(GridControlProxy), "{0} (Remembered answer: \"{1}\". <link>)", Global.GetString(typeof(GridControlProxy), "How do you want to format copied grid data?"), radio.Text), Global.GetString(typeof(GridControlProxy), "Enable"), EnableConfirmation, Confirmations.Confirmations.CopyWithHeader);
                            radio.Dispose();
                        }
                        // The chosen item's value, one of OK, Yes, No or Retry, decides the
                        // format.
                        result = (DialogResult)radio.EditValue;

                        // Remember is on only when the setting now reads OK. The chosen code is
                        // then stored as is; otherwise its preselect partner is stored so the next
                        // prompt opens on the same choice.
                        bool remember = ConfirmationForm.CheckSupressed(Confirmations.Confirmations.CopyWithHeader) == DialogResult.OK;

                        // Retry: insert form with a column list. Yes: tab text with headers. No:
                        // insert/IN form without headers. Anything else: tab text without headers.
                        if (result == DialogResult.Retry)
                        {
                            exportForm = true;
                            includeHeader = true;
                            if (!remember)
                                result = DialogResult.Cancel;
                        }
                        else if (result == DialogResult.Yes)
                        {
                            exportForm = false;
                            includeHeader = true;
                            if (!remember)
                                result = DialogResult.Abort;
                        }
                        else if (result == DialogResult.No)
                        {
                            exportForm = true;
                            includeHeader = false;
                            if (!remember)
                                result = DialogResult.Ignore;
                        }
                        else
                        {
                            exportForm = false;
                            includeHeader = false;
                            if (!remember)
                                result = DialogResult.None;
                        }
                        // Persists either the remembered answer or the preselect code under the
                        // confirmation's settings name.
                        if (remember)
                        {
                            Global.Settings.Confirmations[ConfirmationForm.ConfirmationName(Confirmations.Confirmations.CopyWithHeader)] = result;
                        }
                    }
                    {
                        // Maps each copied column to its position in the output. Positions follow
                        // VisibleIndex order, not the order of GetSelectedCells.
                        Dictionary<GridColumn, int> colMap = new Dictionary<GridColumn, int>();
                        int numCols = 0;

                        // HTML table used only for the tab-separated forms. The insert forms set
                        // text and the raw-value list only.
                        StringBuilder htmlBuilder = new StringBuilder("<table>");
                        StringBuilder textBuilder = new StringBuilder();
                        // Insert form with headers opens the column list "(a, b)". The tab form
                        // with headers opens an HTML header row.
                        if (includeHeader)
                        {
                            if (exportForm)
                            {
                                textBuilder.Append("(");
                            }
                            else
                                htmlBuilder.Append("<tr>");
                        }

                        // Per output column: whether the value gets an N prefix in insert text,
                        // and whether it is quoted. Both lists line up with colMap positions.
                        List<bool> unicodeList = new List<bool>();
                        List<bool> needQuotesList = new List<bool>();

                        // Column metadata comes from the FastTable behind the view when there is
                        // one. Without it, every column is treated as non-Unicode and quoted.
                        FastTable origTable = gridView.DataSource as FastTable;
                        IConnection conn = null;
                        ToadGridControl toadGrid = control.Parent as ToadGridControl;
                        if (toadGrid != null)
                            conn = toadGrid.Connection;

                        // The loop index is a visible index: each true slot in selectedCols is
                        // matched to the column with that VisibleIndex.
                        for (int row = 0; row < selectedCols.Length; row++)
                        {
                            if (selectedCols[row])
                            {
                                foreach (GridColumn col in gridView.Columns)
                                {
                                    if (col.VisibleIndex == row)
                                    {
                                        colMap[col] = numCols++;
                                        if(origTable != null)
                                        {
                                            FastColumn column = origTable.Columns[col.FieldName];
                                            // An "UNICODE" extended property on the FastColumn
                                            // gives values an N'...' prefix in insert text.
                                            if (column != null && column.ExtendedProperties.ContainsKey("UNICODE"))
                                                unicodeList.Add(true);
                                            else
                                                unicodeList.Add(false);
                                            // Connection.IsNumericColumn, given the grid's
                                            // connection when known, decides whether values are
                                            // left unquoted.
                                            if (column != null)
                                                needQuotesList.Add(!Connection.IsNumericColumn(column, conn));
                                            else
                                                needQuotesList.Add(true);
                                        }
                                        else
                                        {
                                            unicodeList.Add(false);
                                            needQuotesList.Add(true);
                                        }

                                        // Without headers, only the mapping and the two flags are
                                        // recorded for the column.
                                        if (!includeHeader)
                                            break;

                                        if (!exportForm)
                                        {
                                            htmlBuilder.Append("<th>");
                                            // Don't show extra data in cell caption
                                            if (col.Caption.StartsWith(col.FieldName) || col.Caption.EndsWith(col.FieldName) || String.IsNullOrEmpty(col.Caption))
                                            {
                                                // Captions that only decorate the field name, for
                                                // example "NAME (VARCHAR2)" for field NAME, or empty
                                                // captions, give the plain field name. Field names
                                                // starting with "." use col.ToString() instead.
                                                if (col.FieldName.StartsWith("."))
                                                    htmlBuilder.Append(System.Web.HttpUtility.HtmlEncode(col.ToString()));
                                                else
                                                    htmlBuilder.Append(System.Web.HttpUtility.HtmlEncode(col.FieldName));
                                            }
                                            else
                                                htmlBuilder.Append(System.Web.HttpUtility.HtmlEncode(col.Caption));
                                            htmlBuilder.Append("</th>");
                                        }

                                        // Separators go between header names: ", " in the insert
                                        // column list, a tab in the text form.
                                        if (numCols > 1)
                                        {
                                            if (exportForm)
                                                textBuilder.Append(", ");
                                            else
                                                textBuilder.Append("\t");
                                        }
                                        // Don't show extra data in cell caption
                                        if (col.Caption.StartsWith(col.FieldName) || col.Caption.EndsWith(col.FieldName) || String.IsNullOrEmpty(col.Caption))
                                        {
                                            // Same name choice as the HTML header, applied to the
                                            // text header. A caption that is not just a decorated
                                            // field name is appended as is.
                                            if (col.FieldName.StartsWith("."))
                                                textBuilder.Append(System.Web.HttpUtility.HtmlEncode(col.ToString()));
                                            else
                                                textBuilder.Append(System.Web.HttpUtility.HtmlEncode(col.FieldName));
                                        }
                                        else
                                            textBuilder.Append(col.Caption);
                                        break;
                                    }
                                }
                            }
                        }
                        // Closes the column list or the header row opened above.
                        if (includeHeader)
                        {
                            if (exportForm)
                            {
                                textBuilder.Append(")");
                            }
                            else
                                htmlBuilder.Append("</tr>");
                        }

                        bool[] isUnicode = unicodeList.ToArray();
                        bool[] needQuotes = needQuotesList.ToArray();

                        // One dictionary per copied row, holding every copied cell's raw value by
                        // field name. It goes to the clipboard under the custom format that
                        // DoPaste reads.
                        List<Dictionary<string, object>> intData = new List<Dictionary<string, object>>();
                        bool isFirst = true;
                        foreach (int i in rows)
                        {
                            Dictionary<string, object> vals = new Dictionary<string, object>();
                            string[] row = new string[numCols];
                            // Cell mode takes each row's own selected cells; whole-row mode takes
                            // every visible column. Cells with no colMap entry, such as the image
                            // column, are kept in vals but left out of the text.
                            foreach (GridColumn col in !fullRow ? gridView.GetSelectedCells(i) : (IEnumerable)gridView.VisibleColumns)
                            {
                                object currentValue = gridView.GetRowCellValue(i, col);
                                vals[col.FieldName] = currentValue;
                                // Just grab the chars from the grid view
                                int colIndex;
                                if (colMap.TryGetValue(col, out colIndex))
                                {
                                    // Numeric columns in insert form get plain invariant-culture
                                    // numbers so they can be inserted unquoted. Every other cell
                                    // gets the grid's display text.
                                    row[colIndex] = GetViewDisplayText(gridView, col, currentValue, exportForm && !needQuotesList[colIndex]);
                                }
                            }
                            if (!exportForm)
                                htmlBuilder.Append("<tr>");
                            // Row separators in insert form: " VALUES" after a header column list,
                            // ", " between value groups. Nothing is added before the first row
                            // when there is no header.
                            if (textBuilder.Length != 0)
                            {
                                if (exportForm)
                                {
                                    if (isFirst && includeHeader)
                                        textBuilder.Append(" VALUES");
                                    else
                                        textBuilder.Append(", ");
                                }
                            }
                            // Line breaks go between rows, except in the single-column insert form
                            // without headers, which builds one IN list. Example: values a and b
                            // give "('a', 'b')".
                            if (textBuilder.Length != 0 && (!exportForm || selectedColCount != 1 || includeHeader))
                                textBuilder.Append("\r\n");
                            // Each row opens its own "(" except in the IN-list form, where only
                            // the first row does. Example with headers: "(ID, NAME) VALUES\r\n(1,
                            // 'x'), \r\n(2, 'y')".
                            if (exportForm && (isFirst || selectedColCount != 1 || includeHeader))
                                textBuilder.Append("(");
                            for (int rowOffset = 0; rowOffset < row.Length; rowOffset++)
                            {
                                string rowStr = row[rowOffset];
                                // Trims at most one trailing line terminator so cell text does not
                                // break the row layout.
                                rowStr = RemoveLineTerminators(rowStr);
                                if (!exportForm)
                                {
                                    htmlBuilder.Append("<td>");
                                    if (rowStr != null)
                                        htmlBuilder.Append(System.Web.HttpUtility.HtmlEncode(rowStr));
                                    htmlBuilder.Append("</td>");
                                }
                                if(exportForm)
                                {
                                    if(rowOffset > 0)
                                        textBuilder.Append(", ");
                                    if(rowStr != null)
                                    {
                                        // N goes directly before the opening quote, giving N'text'
                                        // for Unicode columns.
                                        if (isUnicode[rowOffset])
                                            textBuilder.Append("N");
                                        if (needQuotes[rowOffset])
                                        {
                                            textBuilder.Append("'");
                                            // Single quotes are doubled in the usual SQL way:
                                            // O'Brien becomes 'O''Brien'. Null cells become the
                                            // bare word NULL.
                                            textBuilder.Append(rowStr.Replace("'", "''"));
                                            textBuilder.Append("'");
                                        }
                                        else
                                            textBuilder.Append(rowStr);
                                    }
                                    else
                                        textBuilder.Append("NULL");
                                }
                                else
                                {
                                    if (rowOffset > 0)
                                        textBuilder.Append("\t");
                                    // Tab form writes null cells as empty fields, so column
                                    // positions stay aligned.
                                    textBuilder.Append(rowStr ?? String.Empty);
                                }
                            }
                            // Closes each row's group, except in the IN-list form, which is closed
                            // once after the loop.
                            if (exportForm && (selectedColCount != 1 || includeHeader))
                                textBuilder.Append(")");
                            isFirst = false;
                            if (!exportForm)
                                htmlBuilder.Append("</tr>");
                            intData.Add(vals);
                        }
                        if (textBuilder.Length > 0)
                        {
                            // Final ")" of the single IN list, added only when some text was
                            // produced.
                            if (exportForm && selectedColCount == 1 && !includeHeader)
                            {
                                textBuilder.Append(")");
                            }
                        }
                        DataObject dt;
                        // Tab forms wrap the table in the Windows CF_HTML clipboard layout: a
                        // header of offsets, then the page with fragment markers.
                        if (!exportForm)
                        {
                            // CF_HTML clipboard header. Each "<<<<<<<<<n" placeholder is exactly
                            // 10 characters, the same width as the 10-digit number that replaces
                            // it below, so offsets measured before the replacement stay correct.
                            // StartSelection reuses placeholder 3 and EndSelection reuses
                            // placeholder 4.
                            const string tfh = "Format:HTML Format\r\n" +
                                               "Version:1.0\r\n" +
                                               "StartHTML:<<<<<<<<<1\r\n" +
                                               "EndHTML:<<<<<<<<<2\r\n" +
                                               "StartFragment:<<<<<<<<<3\r\n" +
                                               "EndFragment:<<<<<<<<<4\r\n" +
                                               "StartSelection:<<<<<<<<<3\r\n" +
                                               "EndSelection:<<<<<<<<<4\r\n";
                            const string tewh = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">\r\n" + 
                                                "<HTML><HEAD><TITLE></TITLE></HEAD><BODY><!--StartFragment-->";
                            const string ewh = "<!--EndFragment-->" +
                                               "</BODY>" +
                                               "</HTML>";
                            StringBuilder builder = new StringBuilder();
                            builder.Append(tfh);
                            // Offset where the HTML page begins, used for StartHTML.
                            int sw = builder.Length;
                            builder.Append(tewh);
                            // Offset just after the StartFragment comment, where the table begins,
                            // used for StartFragment and StartSelection.
                            int eh = builder.Length;
                            htmlBuilder.Append("</table>");
                            builder.Append(htmlBuilder);
                            // Offset where the table ends, before the EndFragment comment, used
                            // for EndFragment and EndSelection.
                            int se = builder.Length;
                            builder.Append(ewh);
                            // Total length, used for EndHTML.
                            int ee = builder.Length;
                            // Offsets are written as zero-padded 10-digit numbers, for example 105
                            // becomes 0000000105.
                            builder.Replace("<<<<<<<<<1", sw.ToString("0000000000"));
                            builder.Replace("<<<<<<<<<2", ee.ToString("0000000000"));
                            builder.Replace("<<<<<<<<<3", eh.ToString("0000000000"));
                            builder.Replace("<<<<<<<<<4", se.ToString("0000000000"));

                            // HTML is the first format. Text and the raw-value list are added to
                            // the same data object below.
                            dt = new DataObject(DataFormats.Html, builder.ToString());
                        }
                        else
                            dt = new DataObject();
                        if (textBuilder.Length > 0)
                            dt.SetText(textBuilder.ToString());
                        // Raw values travel under the custom format without conversion. This is
                        // what lets DoPaste keep types and field names.
                        dt.SetData("x-application/toad-grid2", false, intData);
                        // The false argument means the data are not kept on the clipboard after
                        // the application exits.
                        Clipboard.SetDataObject(dt, false);
                        return;
                    }
                }
                // Reached only when the view is not a GridView. Card views copy with the
                // DevExpress built-in routine; other views copy nothing.
                if (control.DefaultView is CardView)
                {
                    ((CardView)control.DefaultView).CopyToClipboard();
                }
            }
        }

        /// <summary>
        /// Text for one cell in copy output. Null, DBNull and INullable nulls give null; SqlBoolean
        /// gives "1" or "0". Other values use the grid's display text, unless insertNumber asks for
        /// a plain number.
        /// </summary>
        private static string GetViewDisplayText(GridView gridView, GridColumn column, object celldata, bool insertNumber)
        {
            if (celldata == null || celldata is DBNull)
                return null;
            // Compared by type name, so the text is 1 or 0 whatever the grid shows.
            if (column.ColumnType.FullName == "System.Data.SqlTypes.SqlBoolean")
            {
                if (celldata.ToString() == "True")
                    return "1";
                return "0";
            }
            INullable nullable = celldata as INullable;
            if (nullable != null && nullable.IsNull)
                return null;
            string result = gridView.GetDisplayTextByColumnValue(column, celldata);
            // Strips display formatting from numbers so the output can be pasted into SQL.
            // Example: a decimal shown as "1,234.5" becomes 1234.5.
            if (insertNumber)
            {
                // Remove formatting applied to number types - so we
                // can insert the correct number format when pasting
                try
                {
                    // SystemDatatypeConversion.ConvertItem turns provider values into system types
                    // first. Values from the IBM.Data.DB2Types namespace are kept as they were.
                    object converted = SystemDatatypeConversion.ConvertItem(celldata);

                    if (converted.GetType().Namespace == "IBM.Data.DB2Types")
                    {
                        converted = celldata;
                    }

                    if (converted is DBNull || converted == null)
                        return null;
                    try
                    {
                        // Decimal is tried first so exact values keep their digits. Double is the
                        // fallback for values decimal cannot hold.
                        decimal decVal = (decimal)Convert.ChangeType(converted, typeof(decimal));

                        result = decVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        // If neither conversion works, the outer catch leaves the display text in
                        // result.
                        double doubleVal = (double)Convert.ChangeType(converted, typeof(double));

                        result = doubleVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                }
            }
            return result;
        }
        
        /// <summary>
        /// Removes one trailing terminator only: "a\r\n" and "a\n" become "a", while "a\n\n"
        /// becomes "a\n". A null value is returned as null.
        /// </summary>
        private static string RemoveLineTerminators(string value)
        {
            if(value != null)
            {
                // Getting rid of trailing new lines - not sure if this is a fix for anything,
                // basically trims \r\n if it is on the end
                if (value.Length >= 2 && value.Substring(value.Length - 2, 2) == "\r\n")
                    return value.Substring(0, value.Length - 2);
                else if (value.Length >= 1 && (value.Substring(value.Length - 1, 1) == "\r" || value.Substring(value.Length - 1, 1) == "\n"))
                        return value.Substring(0, value.Length - 1);
            }
            return value;
        }

        /// <summary>
        /// Link handler from the status message. It turns a remembered answer into its preselect
        /// code so the prompt is shown again with the same choice selected. Example: Retry (insert
        /// with headers) becomes Cancel, which still preselects index 3.
        /// </summary>
        private static void EnableConfirmation(object sender, OutputLinkArgs args)
        {
            // Settings that already hold a preselect code fall through the switch unchanged.
            DialogResult val = (DialogResult)Global.Settings.Confirmations[ConfirmationForm.ConfirmationName(Confirmations.Confirmations.CopyWithHeader)];
            switch (val)
            {
                case DialogResult.OK:
                    val = DialogResult.None;
                    break;
                case DialogResult.Yes:
                    val = DialogResult.Abort;
                    break;
                case DialogResult.No:
                    val = DialogResult.Ignore;
                    break;
                case DialogResult.Retry:
                    val = DialogResult.Cancel;
                    break;
            }
            Global.Settings.Confirmations[ConfirmationForm.ConfirmationName(Confirmations.Confirmations.CopyWithHeader)] = val;
            ConfirmationForm.Show(Global.GetString(typeof(GridControlProxy), "Prompt enabled."));
        }

        /// <summary>
        /// Copies selected text when a cell editor is open; otherwise copies selected cells from
        /// the grid, never as whole rows.
        /// </summary>
        public override void DoCopy()
        {
            TextEdit te = ActiveTextEdit;
            if (te != null)
            {
                base.DoCopy();
            }
            else
                DoCopy(ActiveGridControl, false);
        }

        /// <summary>
        /// Selects all text in an open cell editor, otherwise every row of a GridView. Other view
        /// types are left unchanged.
        /// </summary>
        public override void DoSelectAll()
        {
            TextEdit te = ActiveTextEdit;
            if (te != null)
            {
                base.DoSelectAll();
            }
            else
            {
                // ActiveGridControl is not checked for null here; UpdateStatus enables select all
                // only when a GridView is active.
                if (ActiveGridControl.DefaultView is GridView)
                {
                    ((GridView)ActiveGridControl.DefaultView).SelectAll();
                }
            }
        }

        #endregion
    }
}
