/*
 * Implements the editor window's toolbar and menu commands, most of them paired with an Update or
 * Idle method that takes a BarItem and sets its Enabled, Visibility, hint or image from editor
 * state such as connection, text, selection, debugging and group-execute mode. The smart-execute
 * drop-down is built once from the bar items that belong to this document, and the entry the user
 * last ran is saved to EditorSettings through SetSmartItem so later builds restore it. Bookmark,
 * position-stack and macro commands forward to the SyntaxEditor or editorControl. Formatting
 * rewrites the selection or the whole document, then shows the formatter's messages as colored
 * span indicators and output lines before reparsing.
 */
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraBars;
using Newtonsoft.Json;
using Quest.Toad.Parser;
using Quest.Toad.ScriptResults;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

namespace Quest.Toad.Editor {
    public sealed partial class EditorForm {
        /// <summary>
        /// On the first call the button is still a plain button, so it is turned into a drop-down
        /// and the popup menu is built; later calls skip building and only refresh the button's
        /// hint, image and Enabled from the item that would run right now.
        /// </summary>
        public void ExecuteSmartIdle(BarItem barItem)
        {

            BarButtonItem bbi = barItem as BarButtonItem;
            if(bbi.ButtonStyle != BarButtonStyle.DropDown)
            {
                bbi.ButtonStyle = BarButtonStyle.DropDown;
                smartPopupMenu = new PopupMenu(bbi.Manager);
                // Only items whose invocation point belongs to this document come back, and any
                // requested ID that is not found is simply left out of the menu below.
                Dictionary<string, BarItem> items = FindBarItems("SmartSqlScript", "SmartSqlStatement", "SmartFromCursor", "SmartPassThrough",
                    "SmartScriptSqlPlus", "SmartCheckSyntax", "SmartVerifySql", "SmartStopExecution", "UseCLP", "ExplainPlan", "ActualExplainPlan");
                BarItem item;
                if (items.TryGetValue("SmartSqlScript", out item))
                    smartPopupMenu.ItemLinks.Add(item);
                if (items.TryGetValue("SmartSqlStatement", out item))
                    smartPopupMenu.ItemLinks.Add(item);
                if (items.TryGetValue("SmartFromCursor", out item))
                    smartPopupMenu.ItemLinks.Add(item);
                if (items.TryGetValue("UseCLP", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item);
                    (item as ActionManagement.ActionControlItem).ButtonStyle = BarButtonStyle.Check;
                }
                if (items.TryGetValue("SmartStopExecution", out item))
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = true;
                // The flag gives the first item found in each group the separator, so if
                // SmartPassThrough is absent, SmartScriptSqlPlus starts the group instead.
                bool beginGroup = true;
                if (items.TryGetValue("SmartPassThrough", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                if (items.TryGetValue("SmartScriptSqlPlus", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                // Reset so that check syntax and verify SQL form their own group, on the same rule
                // as above.
                beginGroup = true;
                if (items.TryGetValue("SmartCheckSyntax", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                if (items.TryGetValue("SmartVerifySql", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                // Reset again so that the two explain-plan entries open a third group.
                beginGroup = true;
                if (items.TryGetValue("ExplainPlan", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                if (items.TryGetValue("ActualExplainPlan", out item))
                {
                    smartPopupMenu.ItemLinks.Add(item).BeginGroup = beginGroup;
                    beginGroup = false;
                }
                bbi.DropDownControl = smartPopupMenu;
                // The action ID stored in settings is preferred; when it is not in the menu, the
                // first menu entry becomes the default.
                smartItem = FindSmartItem(EditorSettings.Instance.SmartExecuteItem) ?? smartPopupMenu.ItemLinks[0].Item;
            }
            else if (smartPopupMenu == null)
            {
                // The button already has a drop-down but this form holds no menu reference, so the
                // existing control is adopted instead of building a second one.
                smartPopupMenu = (PopupMenu) bbi.DropDownControl;
                smartItem = FindSmartItem(EditorSettings.Instance.SmartExecuteItem) ?? smartPopupMenu.ItemLinks[0].Item;
            }
            // While something is running, these values come from the stop item, so the same button
            // acts as a stop button.
            BarItem actualSmartItem = ActualSmartExecutionItem();
            bbi.Hint = actualSmartItem.Hint;
            bbi.ImageIndex = actualSmartItem.ImageIndex;
            bbi.Enabled = actualSmartItem.Enabled;
        }

        /// <summary>
        /// Running means the group is not idle in group-execute mode, or the script manager is
        /// alive otherwise; in that case the stop entry is returned, or smartItem when the menu has
        /// no stop entry.
        /// </summary>
        private BarItem ActualSmartExecutionItem()
        {
            BarItem actualSmartItem = smartItem;
            if(EditorInGroupExecuteMode ? !GroupExecuteIdle : scriptManager.IsAlive)
            {
                actualSmartItem = FindSmartItem("SmartStopExecution") ?? smartItem;
            }
            return actualSmartItem;
        }

        /// <summary>
        /// Linear search over the menu links by action ID; returns null when the menu has not been
        /// built yet or when no link matches.
        /// </summary>
        private BarItem FindSmartItem(string actionID)
        {
            if (smartPopupMenu != null)
            {
                foreach (BarItemLink bil in smartPopupMenu.ItemLinks)
                {
                    if (ActionManagement.UIActionEntry.GetUIActionEntry(bil.Item).InvocationPoint.Action.ActionID == actionID)
                        return bil.Item;
                }
            }
            return null;
        }

        /// <summary>
        /// An ID that is not in the menu leaves both the saved setting and smartItem unchanged, so
        /// the setting never points at an entry the menu lacks.
        /// </summary>
        private void SetSmartItem(string actionID)
        {
            BarItem bi = FindSmartItem(actionID);
            if(bi != null)
            {
                EditorSettings.Instance.SmartExecuteItem = actionID;
                smartItem = bi;
            }
        }

        /// <summary>
        /// Scans every item of the main form's bar manager and keeps those whose DocumentGuid
        /// contains this form's Guid and whose action ID was requested; the first match per ID wins
        /// and later duplicates are ignored.
        /// </summary>
        private Dictionary<string, BarItem> FindBarItems(params string[] items)
        {
            HashSet<string> itemIDs = new HashSet<string>(items);
            Dictionary<string, BarItem> res = new Dictionary<string, BarItem>();
            foreach (BarItem bi in Global.MainForm.BarManager.Items)
            {
                ActionManagement.UIActionEntry ui = ActionManagement.UIActionEntry.GetUIActionEntry(bi);
                if (ui != null && ui.InvocationPoint.DocumentGuid != null && ui.InvocationPoint.DocumentGuid.Contains(this.Guid))
                {
                    string actionID = ui.InvocationPoint.Action.ActionID;
                    if (itemIDs.Contains(actionID) && !res.ContainsKey(actionID))
                    {
                        res.Add(actionID, bi);
                    }
                }
            }
            return res;
        }

        public void ExecuteScriptExternalUpdate(BarItem item)
        {
            // External execution also requires the connection to have a non-empty external
            // execution command.
            item.Enabled = IsSqlFile && EditorHasConnection() && EditorHasText && Connection.ExternalExecutionCommand.Length > 0;
        }

        public void ExecuteScriptFromCursor()
        {
            // The flag is set before the run starts so that execution begins at the caret; the
            // entry then becomes the smart default, so the next plain click on the smart button
            // runs from the cursor again.
            RunFromCursor = true;
            DoExecuteSqlScript();
            SetSmartItem("SmartFromCursor");
        }

        public void ExecuteScriptFromCursorUpdate(BarItem item)
        {
            // Disabled while text is selected or a debug session is active.
            item.Enabled = EditorHasText && EditorHasConnection() && !EditorHasSelection() && !EditorIsDebugging();
        }

        public void ExecuteExplainPlan()
        {
            DoExecuteExplainPlan();
        }

        public void ExecuteExplainPlanUpdate(BarItem item) {
            bool isEnabled = IsSqlFile && EditorHasText && EditorHasConnection() && !EditorInGroupExecuteMode;
            // Beyond the editor checks, explain plan needs a connection whose type
            // ExplainPlanControl reports as supported.
            item.Enabled = isEnabled && Quest.Toad.ExplainPlan.ExplainPlanControl.IsExplainSupported(Connection);
            }

        public void ViewObjectAtCursor()
        {
            editorControl.DoViewObjectAtCursor();
        }

        public void ViewObjectAtCursorUpdate(BarItem item)
        {
			item.Enabled = editorControl.IsEnabledViewObjectAtCursor() && !EditorInGroupExecuteMode;
		}

        public void AddNamedSqlRecall()
        {
            // An empty current statement adds nothing to the named recall list.
            string actualSql = CurrentStatement;
            if (actualSql.Length > 0)
            {
                SQLRecall.SQLRecall.AddNamedSQLText(new Quest.Toad.Db.CommandResult {Command = actualSql});
            }
        }

        public void AddNamedSqlRecallUpdate(BarItem item)
        {
            item.Enabled = EditorHasSelection();
        }

        public void IncrementalSearch()
        {
            // The command is raised on the selected view so that it acts in whichever split view
            // has focus.
            Editor.SelectedView.RaiseEditCommand(new Commands.IncrementalSearchCommand());
        }

        public void ReverseIncrementalSearch()
        {
            Editor.SelectedView.RaiseEditCommand(new Commands.ReverseIncrementalSearchCommand());
        }

        public void GoToLine()
        {
            Editor.SelectedView.RaiseEditCommand(new Commands.GoToLineCommand());
        }

        public void ClearFindMarks()
        {
            // Only span indicators named "Find result" are removed; parser and position indicators
            // stay.
            editorControl.ClearSpanIndicators("Find result");
        }

        public void ToggleBookmark()
        {
            // If the selection's end line already has a bookmark it is removed; otherwise a new
            // bookmark indicator is added on the selection's first line.
            if (Editor.Document.Lines[Editor.SelectedView.Selection.EndDocumentPosition.Line].LineIndicators.Contains(BookmarkLineIndicator.DefaultName))
            {
                Editor.Document.Lines[Editor.SelectedView.Selection.EndDocumentPosition.Line].LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
            }
            else
            {
                Editor.Document.LineIndicators.Add(new BookmarkLineIndicator(), Editor.SelectedView.Selection.FirstDocumentPosition.Line);
            }
        }

        public void PreviousBookmark()
        {
            int currentLineIndex = Editor.Caret.DocumentPosition.Line;
            int previousLineIndex = -1;
            int lastLineIndex = -1;
            foreach (Indicator indicator in Editor.Document.LineIndicators)
            {
                LineIndicator lineIndicator = indicator as LineIndicator;
                if (lineIndicator != null)
                {
                    int lineIndex = lineIndicator.DocumentLineIndex;
                    if (lineIndex < currentLineIndex)
                    {
                        // before caret
                        if (previousLineIndex == -1 || lineIndex > previousLineIndex)
                        {
                            previousLineIndex = lineIndex;
                        }
                    }
                    if (lastLineIndex == -1 || lineIndex > lastLineIndex)
                    {
                        lastLineIndex = lineIndex;
                    }
                }
            }
            // With no line indicators at all, both stay -1 and the caret does not move.
            if (previousLineIndex != -1)
            {
                Editor.SelectedView.GoToLine(previousLineIndex);
            }
            else if (lastLineIndex != -1)
            {
                // wrap around
                Editor.SelectedView.GoToLine(lastLineIndex);
            }
        }

        public void NextBookmark()
        {
            // Mirror of PreviousBookmark: the nearest line strictly below the caret, else a wrap
            // to the top-most indicator. Example: indicators on 3, 10 and 20 with the caret on 10
            // go to 20; with the caret on 25 it wraps to 3.
            int currentLineIndex = Editor.Caret.DocumentPosition.Line;
            int nextLineIndex = -1;
            int firstLineIndex = -1;
            foreach (Indicator indicator in Editor.Document.LineIndicators)
            {
                LineIndicator lineIndicator = indicator as LineIndicator;
                if (lineIndicator != null)
                {
                    int lineIndex = lineIndicator.DocumentLineIndex;
                    if (lineIndex > currentLineIndex)
                    {
                        // after caret
                        if (nextLineIndex == -1 || lineIndex < nextLineIndex)
                        {
                            nextLineIndex = lineIndex;
                        }
                    }
                    if (firstLineIndex == -1 || lineIndex < firstLineIndex)
                    {
                        firstLineIndex = lineIndex;
                    }
                }
            }
            if (nextLineIndex != -1)
            {
                Editor.SelectedView.GoToLine(nextLineIndex);
            }
            else if (firstLineIndex != -1)
            {
                // wrap around
                Editor.SelectedView.GoToLine(firstLineIndex);
            }
        }

        public void ClearBookmarks()
        {
            // Removes the plain bookmarks and then all numbered bookmark slots.
            Editor.Document.LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
            clearAllNumberedBookmarks();
        }

        public void PushPositionIndicator()
        {
            PushPositionIndicator(Editor.Caret.Offset);
        }

        /// <summary>
        /// Marks the offset with a one-character position indicator and pushes it, so
        /// PopPositionIndicator can return to it in last-in, first-out order; if adding the
        /// indicator throws, nothing is pushed.
        /// </summary>
        public void PushPositionIndicator(int offset) {
            try {
                SpanIndicator si = editorControl.AddSpanIndicator(new Indicators.PositionIndicator(), offset, 1);
                positionIndicators.Push(si);
            }
            catch { } // Crap happens
        }

        public void PopPositionIndicator()
        {
            // The top entry is popped before it is used, so if anything below throws, that entry
            // is already gone from the stack.
            if (positionIndicators.Count > 0) {
                try {
                    Indicators.PositionIndicator pi = (Indicators.PositionIndicator) positionIndicators.Pop();
                    ActiproSoftware.SyntaxEditor.DocumentPosition documentPosition = Editor.Document.OffsetToPosition(pi.TextRange.StartOffset);
                    // The view scrolls to the line first, then the caret moves to the exact stored
                    // offset, and the indicator is removed so it is not visited twice.
                    Editor.SelectedView.GoToLine(documentPosition.Line);
                    Editor.Caret.Offset = pi.TextRange.StartOffset;
                    editorControl.RemoveSpanIndicator(pi);
                    editorControl.LocateCaret();
                }
                catch {} // More garbage
            }
            else
                editorControl.LocateCaret();
        }

        /// <summary>
        /// Sets Caret Position to Position Indicator (PositionIndicator.cs)
        /// </summary>
        public void LocateCaret()
        {
            editorControl.LocateCaret();
        }

        /// <summary>
        /// Resets caret position in Editor to the beginning after some actions (e.g. execute script, debug, ...)
        /// </summary>
        public void ResetCaretPosition() {
			// Nothing is touched once the form is disposed or before its window handle exists.
			if (IsDisposed || !IsHandleCreated) return;
            if (Editor != null && Editor.Caret != null)
                Editor.Caret.Offset = 0;
        }


        /// <summary>
        /// Gets EditorForm from SyntaxEditor. This method doesnot create the instance of EditorForm.
        /// </summary>
        public static EditorForm GetEditorForm(SyntaxEditor ed)
        {
            // Linear search over the main form's open documents; returns null when no EditorForm
            // hosts the given SyntaxEditor.
            EditorForm res = null;
            foreach (Gui.DocumentForm df in Global.MainForm.Documents)
            {
                EditorForm e = df as EditorForm;
                if (e != null && e.Editor == ed)
                {
                    res = e;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Adds Position Indicator (Used by CodeNavigation)
        /// </summary>
        public static void PushPositionIndicator(SyntaxEditor ed, int offset)
        {
            // Does nothing when the SyntaxEditor belongs to no open EditorForm.
            EditorForm e = GetEditorForm(ed);
            if (e != null)
                e.PushPositionIndicator(offset);
        }

        void clearAllNumberedBookmarks()
        {
            // Clears slots 0 through 9, the same ten slots the SetBookmark and GoToBookmark
            // methods below use.
            editorControl.ClearNumberedBookmark(0);
            editorControl.ClearNumberedBookmark(1);
            editorControl.ClearNumberedBookmark(2);
            editorControl.ClearNumberedBookmark(3);
            editorControl.ClearNumberedBookmark(4);
            editorControl.ClearNumberedBookmark(5);
            editorControl.ClearNumberedBookmark(6);
            editorControl.ClearNumberedBookmark(7);
            editorControl.ClearNumberedBookmark(8);
            editorControl.ClearNumberedBookmark(9);
        }

        /// <summary>
        /// Each numbered pair below sets or jumps to the slot of the same number, from 0 to 9.
        /// </summary>
        public void SetBookmark0()
        {
            editorControl.SetNumberedBookmark(0);
        }

        public void GoToBookmark0()
        {
            editorControl.GoToNumberedBookmark(0);
        }

        public void SetBookmark1()
        {
            editorControl.SetNumberedBookmark(1);
        }

        public void GoToBookmark1()
        {
            editorControl.GoToNumberedBookmark(1);
        }

        public void SetBookmark2()
        {
            editorControl.SetNumberedBookmark(2);
        }

        public void GoToBookmark2()
        {
            editorControl.GoToNumberedBookmark(2);
        }

        public void SetBookmark3()
        {
            editorControl.SetNumberedBookmark(3);
        }

        public void GoToBookmark3()
        {
            editorControl.GoToNumberedBookmark(3);
        }

        public void SetBookmark4()
        {
            editorControl.SetNumberedBookmark(4);
        }

        public void GoToBookmark4()
        {
            editorControl.GoToNumberedBookmark(4);
        }

        public void SetBookmark5()
        {
            editorControl.SetNumberedBookmark(5);
        }

        public void GoToBookmark5()
        {
            editorControl.GoToNumberedBookmark(5);
        }

        public void SetBookmark6()
        {
            editorControl.SetNumberedBookmark(6);
        }

        public void GoToBookmark6()
        {
            editorControl.GoToNumberedBookmark(6);
        }

        public void SetBookmark7()
        {
            editorControl.SetNumberedBookmark(7);
        }

        public void GoToBookmark7()
        {
            editorControl.GoToNumberedBookmark(7);
        }

        public void SetBookmark8()
        {
            editorControl.SetNumberedBookmark(8);
        }

        public void GoToBookmark8()
        {
            editorControl.GoToNumberedBookmark(8);
        }

        public void SetBookmark9()
        {
            editorControl.SetNumberedBookmark(9);
        }

        public void GoToBookmark9()
        {
            editorControl.GoToNumberedBookmark(9);
        }

        public void SendSelectionToCreateProcedure()
        {
			// Takes the first TRL of the connection's type whose parser type is "STOREDPROC",
			// wraps it in a TrlParser scoped to the selected database, creates the TRL for this
			// connection and opens its create dialog with the current statement as the parameters.
			var connection = Connection;

	        var trl = (ITrlShowDoe) TrlScheme.CreateTrl(
		        new Quest.Toad.Trl.TrlParser(
			        (ITrl) (TrlExtensions.GetTrls(connection.TypeTrl).Cast<ITrl>()
				        .FirstOrDefault(itrlPar => (itrlPar.Parser.Type == "STOREDPROC")) as ITrlShowDoe)) { Schema = SelectedDatabase }.Trl,
		        connection
		        );

			var args = new Quest.Toad.Doe.Base.DoeCustomParamsArgs<string> { Parameters = CurrentStatement };

			// When no TRL could be created the command does nothing.
			if (trl == null) return;

			trl.Show(this, new[] { (ITrl) trl }, Quest.Toad.Doe.Components.EnumActionType.Create, args);
		}

        public void SendSelectionToCreateProcedureIdle(BarItem item)
        {
            // Enabled only when the selection is not empty.
            item.Enabled = !EditorControl.Editor.SelectedView.Selection.IsZeroLength;
        }

        public Statement StatementAtCursor
        {
            // The statement is found by parsing the chunk around the caret, so it is recomputed on
            // every read.
            get { return EditorParser.StatementAtCursor(Editor, Chunk()); }
        }

        public void AutoTuneSqlStatement()
        {
            // The boolean passed to SQLTuning.Show is the only difference between the two tuning
            // commands: true for auto-tune, false for manual tuning.
            SQLTuning.SQLTuning.Show(CurrentStatement, true);
        }

        public void TuneSqlStatement()
        {
            SQLTuning.SQLTuning.Show(CurrentStatement, false);
        }

        public void TuneSqlStatementUpdate(BarItem item)
        {
            // The item is hidden outright unless this is a SQL file with a connection, tuning is
            // available for the connection type and group-execute mode is off.
            if (IsSqlFile && EditorHasConnection() && SQLTuning.SQLTuning.AvailableForConnectionType(Connection.Type) && !EditorInGroupExecuteMode)
            {
                item.Visibility = BarItemVisibility.Always;
                // For the "SqlAzure" connection type, sqlOptimizer7Installed is checked in place
                // of tuningLabInstalled; both branches also need tuningLabMapped and text in the
                // editor.
                if (Connection.Type == "SqlAzure")
                {
                	item.Enabled = sqlOptimizer7Installed && tuningLabMapped && EditorHasText;
                	return;
                }
                	
                
                item.Enabled = tuningLabInstalled && tuningLabMapped && EditorHasText;
            }
            else
            {
                item.Visibility = BarItemVisibility.Never;
            }
        }

        public void FormatCode()
        {
            // Offset of the formatted region in the document, used later to shift the formatter's
            // message offsets; it stays 0 when the whole document is formatted.
            int firstChangedPosition = 0;
			bool enabled = Editor.Enabled;
			try
			{
				// Input is blocked while formatting, and the previous Enabled state is put back in
				// the finally block even if formatting throws.
				Editor.Enabled = false;

				DateTime startTime = DateTime.Now;
				if (Editor.SelectedView.Selection.Length > 0)
				{
					firstChangedPosition = Editor.SelectedView.Selection.FirstOffset;
					// Only the selection is replaced, with trailing whitespace trimmed; the
					// formatter's message offsets are relative to the selected text.
					Editor.SelectedView.ReplaceSelectedText(DocumentModificationType.Formatting, Formatting.SqlFormatter.FormatText(Parser, Editor.SelectedView.SelectedText).TrimEnd());
				}
				else
				{
					// The whole document is replaced in one edit with painting suspended, then the
					// view and caret move to the end of the new text.
					Editor.SuspendPainting();
					try
					{
					Editor.Document.ReplaceText(DocumentModificationType.Ignore, 0, Editor.Document.Length, Formatting.SqlFormatter.FormatText(Parser, Editor.Document.Text).TrimEnd());
					Editor.SelectedView.ScrollToDocumentEnd();
					Editor.Caret.Offset = Editor.Document.Length;
					}
					finally
					{
					Editor.ResumePainting();
					}
				}
				DateTime stopTime = DateTime.Now;
				TimeSpan formatTime = stopTime.Subtract(startTime);
				// Reports the elapsed time in the output window using TimeSpan.Seconds.
				Notification.NotificationManager.SendOutput(this, notificationCategory, Global.GetString(
					typeof(Doe.Base.ScriptPageControl), "SQL script was formatted in {0} secs", formatTime.Seconds));
			}
			finally
			{
				Editor.Enabled = enabled;
				Editor.Focus();
			}

	        // Formatter messages are shown only after the editor is enabled again, shifted by
	        // firstChangedPosition, and the document is then reparsed.
	        RefreshParserMessages(Formatting.SqlFormatter.Messages, firstChangedPosition);

            Parse(false);
        }

        /// <summary>
        /// Clears the old parser indicators and the "Parser Messages" output category, then adds a
        /// colored span indicator and an output line for each message that maps to a positive range
        /// in the document.
        /// </summary>
        private void RefreshParserMessages(List<Editor.Parsers.ParserMessage> messages, int offset) {
            // The database connection is allocated first because the output category below is
            // built from scriptManager.DbConnection.
            scriptManager.AllocateDbConnection();
            ClearParserMessageIndicators();
            var messageCategory = new Notification.OutputEventArgs.OutputCategory(Global.GetString(typeof(EditorForm), "Parser Messages"), Connection, scriptManager.DbConnection);
            CreateScriptResultControl();
            scriptResultsControl.UpdateConnection(Connection);
            scriptResultsControl.RemoveOutputCategory(messageCategory.Caption);
            // Messages of type Continuing are skipped and get neither an indicator nor an output
            // line.
            foreach (Editor.Parsers.ParserMessage m in messages) {
                if (m.Type == Quest.QP5.MessageType.Continuing)
                    continue;
                int offsetPar = m.Offset + offset;
                // Offsets are inclusive at both ends: Offset 5 and EndingOffset 9 give length 5.
                int length = m.EndingOffset - m.Offset + 1;
                if (length <= 1) {
                    // We wouldn't be able to depend on the width of an error on the tooltip. In this case find the start of the token. (This may not really happen)
                    TextStream parserStream = Editor.Document.GetTextStream(offsetPar);
                    if (parserStream.Token.IsDocumentEnd)
                        parserStream.GoToPreviousToken();
                    if (parserStream.Token.Length > 0 ) {
                        offsetPar = parserStream.Token.StartOffset;
                        length = parserStream.Token.Length;
                    }
                }
                // A span running past the end is clipped: with document length 100, offsetPar 95
                // and length 10, length becomes 5. When offsetPar is beyond the end, length turns
                // negative and the message is dropped by the check below.
                if (length < 0 || offsetPar + length > Editor.Document.Length)
                    length = Editor.Document.Length - offsetPar;
                int code;
                if (length > 0  && offsetPar + length <= Editor.Document.Length) {
                    // Errors are red, information blue, and warnings as well as any other severity
                    // yellow-green; each severity passes its own code to SendOutput.
                    switch (m.Severity) {
                        case Quest.QP5.Severity.Error:
                            editorControl.AddSpanIndicator(new Indicators.ParserMessageIndicator(m.DisplayText, Color.Red), offsetPar, length);
                            code = 330;
                            break;
                        case Quest.QP5.Severity.Information:
                            editorControl.AddSpanIndicator(new Indicators.ParserMessageIndicator(m.DisplayText, Color.Blue), offsetPar, length);
                            code = 331;
                            break;
                        case Quest.QP5.Severity.Warning:
                        default:
                            editorControl.AddSpanIndicator(new Indicators.ParserMessageIndicator(m.DisplayText, Color.YellowGreen), offsetPar, length);
                            code = 199;
                            break;
                    }
                    Notification.NotificationManager.SendOutput(this, code,
                        messageCategory, m.DisplayText, m.Line, m.Column);
                }
            }
        }

        private void ClearParserMessageIndicators()
        {
            editorControl.ClearSpanIndicators(Indicators.ParserMessageIndicator.NameKey);
        }

		public void FormatCodeUpdate(BarItem item)
		{
			item.Enabled = IsSqlFile && EditorHasText;
		}

        public void FormatCodeUpdateContextMenu(BarItem item)
        {
            // The context-menu variant also requires no active debugging and either a connection
            // or an idle group-execute session.
            item.Enabled = IsSqlFile && EditorHasText && !EditorIsDebugging() && (EditorHasConnection() || GroupExecuteIdle);
        }

        private void SynchronizeActionBarDatabases()
        {
            // When the shared database combobox is bound to another connection, it is rebound to
            // this one and shows this form's database, and nothing else is done on that pass.
            if ((ActionBarDatabases.Connection != Connection))
            {
                ActionBarDatabases.Connection = Connection;
                if (!string.IsNullOrEmpty(selectedDatabase) && ActionBarDatabases.Text != selectedDatabase)
                {
                    ActionBarDatabases.Text = selectedDatabase;
                }
                return;
            }
            
            // An exactly empty selected database is filled from the active palette's current
            // schema when that palette uses the same connection, otherwise from the connection's
            // LastSchema; the combobox text is only updated on a later pass.
            if (selectedDatabase == string.Empty && Connection != null)
            {
                if (DatabaseBrowser.ObjectPaletteControl.ActivePalette != null && DatabaseBrowser.ObjectPaletteControl.ActivePalette.Connection == Connection &&
                        !string.IsNullOrEmpty(DatabaseBrowser.ObjectPaletteControl.ActivePalette.CurrentSchema))
                {
                    selectedDatabase = DatabaseBrowser.ObjectPaletteControl.ActivePalette.CurrentSchema;
                }
                else
                {
                    selectedDatabase = Connection.LastSchema;
                }
                return;
            }
            if (!string.IsNullOrEmpty(selectedDatabase) && ActionBarDatabases.Text != selectedDatabase)
            {
                ActionBarDatabases.Text = selectedDatabase;
            }
        }

        public void ActionBarDatabasesConnectionUpdate(BarItem item)
        {
            // The work is deferred with BeginInvoke; if syncing throws, the item is shown only
            // while customizing, and in every case it is enabled only when its visibility is
            // Always.
            Global.BeginInvoke(() =>
            {
                try
                {
                    SynchronizeActionBarDatabases();
                    ActionBarDatabases.Instance.UpdateConnectionVisibility();
                }
                catch 
                {
                    item.Visibility = BarItemVisibility.OnlyInCustomizing;
                }
                item.Enabled = item.Visibility == BarItemVisibility.Always;
            });
        }

        public void DatabaseChange()
        {
            // A null combobox text is treated as empty, so a null and an empty selection count as
            // the same and do not trigger a reparse.
            if (selectedDatabase != (ActionBarDatabases.Text ?? string.Empty))
            {
                // The new database is saved on the form and as the connection's LastSchema, and
                // the document is reparsed against it.
                selectedDatabase = ActionBarDatabases.Text;
                databaseChanged = true;
                if (Connection != null) {
                    Connection.LastSchema = selectedDatabase;
                }
                Parse();
            }
        }

        public void UserChange()
        {
            // When the combobox requires a SET USER, it is applied to the active connection; on
            // failure the combobox and selectedUser are reset before the error is rethrown as a
            // DatabaseException for this connection.
            if (ActionBarSetUser.RequiresSetUser)
            {
                try
                {
                    ActionBarSetUser.SetUser(GetActiveDbConnection(), true);
                    selectedUser = ActionBarSetUser.Text;
                }
                catch (Exception ex)
                {
                    ActionBarSetUser.ResetUser();
                    selectedUser = string.Empty;
                    throw new Exceptions.DatabaseException(ex.Message, Connection);
                }
            }
            else
            {
                // Without a required SET USER, no user override is kept.
                selectedUser = string.Empty;
            }
        }

        public void SqlToEmbeddedSql()
        {
            // The converted text goes to the clipboard and is confirmed only when the conversion
            // returns something non-empty.
            string converted = SqlConversion.SqlToEmbeddedSql(CurrentStatement);
            if (!string.IsNullOrEmpty(converted))
            {
                Global.CopyToClipboard(converted);
                Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.ConvertedSqlCopiedToClipboard,
                                                        Global.GetString(typeof (EditorForm), "Code Conversion"),
                                                        Global.GetString(typeof (EditorForm), "Converted code has been copied to the clipboard"));
            }
        }

        public void EmbeddedSqlToSql()
        {
            // Reverse of SqlToEmbeddedSql, with the same empty-result rule.
            string converted = SqlConversion.EmbeddedSqlToSql(CurrentStatement);
            if (!string.IsNullOrEmpty(converted))
            {
                Global.CopyToClipboard(converted);
                Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.ConvertedEmbeddedSqlCopiedToClipboard,
                                                        Global.GetString(typeof (EditorForm), "Code Conversion"),
                                                        Global.GetString(typeof (EditorForm), "Converted code has been copied to the clipboard"));
            }
        }

        public void MacroPlay()
        {
            // Replays only the most recently recorded macro; nothing happens when none has been
            // recorded.
            if (Editor.MacroRecording.LastMacroCommand != null)
            {
                Editor.SelectedView.RaiseEditCommand((ActiproSoftware.SyntaxEditor.Commands.EditCommand)Editor.MacroRecording.LastMacroCommand);
            }
        }

        public void MacroPlayUpdate(BarItem item)
        {
            // Playback is allowed only while no recording is in progress or paused.
            item.Enabled = Editor.MacroRecording.LastMacroCommand != null &&
                               Editor.MacroRecording.State == MacroRecordingState.Stopped;
        }

        public void MacroRecord()
        {
            // Acts as a toggle: stopped starts recording, while recording or paused stops it, and
            // EditorState is kept in step with the recorder.
            switch (Editor.MacroRecording.State)
            {
                case MacroRecordingState.Stopped:
                    Editor.MacroRecording.Record();
                    EditorState = EditorStateEnum.Recording;
                    break;

                case MacroRecordingState.Recording:
                case MacroRecordingState.Paused:
                    Editor.MacroRecording.Stop();
                    EditorState = EditorStateEnum.Normal;
                    break;
            }
        }

        public void MacroRecordUpdate(BarItem item)
        {
            MacroRecordingState state = Editor.MacroRecording.State;

            if (state == MacroRecordingState.Stopped)
            {
                // The image index marks which face the button currently shows, so the caption and
                // hint are only fetched again when the recording state changes.
                if (item.ImageIndex != 294)
                {
                    item.ImageIndex = 294;
                    item.Caption = Global.GetString(typeof(EditorForm), "&Record Macro");
                    item.Hint = Global.GetString(typeof(EditorForm), "Record Macro");
                }
            }
            else
            {
                if (item.ImageIndex != 295)
                {
                    item.ImageIndex = 295;
                    item.Caption = Global.GetString(typeof(EditorForm), "&Stop Recording");
                    item.Hint = Global.GetString(typeof(EditorForm), "Stop Recording");
                }
            }

            item.Enabled = true;
        }

        public void MacroPause()
        {
            // Toggles between pause and resume; when recording is stopped nothing happens.
            switch (Editor.MacroRecording.State)
            {
                case MacroRecordingState.Recording:
                    Editor.MacroRecording.Pause();
                    EditorState = EditorStateEnum.Paused;
                    break;

                case MacroRecordingState.Paused:
                    Editor.MacroRecording.Resume();
                    EditorState = EditorStateEnum.Recording;
                    break;
            }
        }
    }
}
