/*
 * Links the SQL editor's navigator nodes to debugger code references (Trls) and keeps editor
 * lines, breakpoint markers, watches and toolbar states in step with the debug client.
 * RefreshCodeTrls walks navigatorList and gives each node a Trl (a batch, a child entry of a
 * callable, or a resolved database object), then redraws breakpoints; GetCodeTrls,
 * GetCodeTrlAtCaret and CodeTrlAtLine read those assignments back. Breakpoint locations store
 * lines relative to their code object, so offsetLine converts them to editor lines and must see
 * the same navigator nodes the Trls were built from. Debug events move EditorState between Normal
 * and Debugging, which drives the bar item update handlers and the hover watch tooltips. A small
 * SQL recall cycle over a cached DataView ends the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraBars;
using Quest.QP5;
using Quest.Toad.Db;
using Quest.Toad.Db.ScriptDebugger;
using Quest.Toad.Debugger;
using Quest.Toad.Debugger.Trace;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Parser;
using Quest.Toad.ScriptResults;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Editor {
    public sealed partial class EditorForm : ActionDocument, ISqlDocument, IBarPublisher, IDocumentRecovery, ISettingsEventSink, IFocusEventSink, IConnectionHintExtender, IEditControlEx, IEditControlExecute, IDocumentAutoCommit {

        #region delayed debugger update support
        /// <summary>
        /// Collects, in navigator order, the Trls the debug client accepts. Batch nodes get a fresh
        /// BatchSQLTrl with their current 1-based start line and text, so a batch whose text moved
        /// since the last refresh reports the right position; this also replaces the Trl stored on
        /// the node.
        /// </summary>
        public ITrl[] GetCodeTrls() {
            List<ITrl> trls = new List<ITrl>();
            foreach (NavigatorNode navNode in navigatorList) {
                if (navNode.Trl is BatchSQLTrl) {
                    // Some connection types (Sybase) need positioning information, so
                    // make a BatchSQLTrl again with that information.
                    // OffsetLine counts from zero, Line counts from 1, since positioning is based
                    // on Line, we need +1
                    navNode.Trl = new BatchSQLTrl(selectedDatabase, Connection, Editor.Document.OffsetToPosition(navNode.Offset).Line + 1, Editor.Document.GetSubstring(navNode.Offset, navNode.Length, LineTerminator.Newline), this);
                }

                // Nodes with no Trl, or whose Trl the debug client can't debug, are left out, so
                // the returned array can be empty but holds no null entries.
                if (navNode.Trl != null && DebugClient.CanDebug(navNode.Trl)) {
                    trls.Add(navNode.Trl);
                }
            }
            return trls.ToArray();
        }

        /// <summary>
        /// Scans the nodes from last to first and returns the first debuggable Trl whose indicator
        /// range contains the caret, so a node later in the list wins over an earlier one that also
        /// covers the caret. Returns null when none matches.
        /// </summary>
        public ITrl GetCodeTrlAtCaret() {
            foreach (NavigatorNode navNode in new IterReverse(navigatorList)) {
                if (navNode.Trl != null && DebugClient.CanDebug(navNode.Trl) && navNode.Indicator != null) {
                    if (navNode.Indicator.TextRange.IntersectsWith(Editor.Caret.Offset)) {
                        return navNode.Trl;
                    }
                }
            }
            return null;
        }

        public string GetCodeTrlText(ITrl trl) {
            // For a database script the whole document is the code, so the node search is skipped.
            if (databaseScript) {
                return Editor.Document.GetText(LineTerminator.Newline);
            }

            // Finds the node whose Trl equals the given one. The parent's indicator range is
            // preferred so a child entry returns its whole enclosing unit; a StartOffset of -1
            // means the range isn't placed in the document and the next choice is tried.
            foreach (NavigatorNode navNode in navigatorList) {
                if (navNode.Trl != null && navNode.Trl.Equals(trl) && navNode.Indicator != null) {
                    if (navNode.Parent != null && navNode.Parent.Indicator != null) {
                        TextRange ptr = navNode.Parent.Indicator.TextRange;
                        if (ptr.StartOffset > -1) {
                            return Editor.Document.GetSubstring(navNode.Parent.Indicator.TextRange.StartOffset,
                                navNode.Parent.Indicator.TextRange.Length, LineTerminator.Newline);
                        }
                    }
                    // Navigator nodes that are not complete statements can have text
                    TextRange tr = navNode.Indicator.TextRange;
                    if (tr.StartOffset > -1) {
                        return Editor.Document.GetSubstring(navNode.Indicator.TextRange.StartOffset,
                            navNode.Indicator.TextRange.Length, LineTerminator.Newline);
                    }
                }

            }

            // Reached when no node matches or no matching range has a valid start offset.
            return String.Empty;
        }

        /// <summary>
        /// Rebuilds the Trl on every navigator node from the current connection. callables and
        /// calloffset carry state between iterations: a complete statement whose Trl yields code
        /// entry points sets callables, and the incomplete function or procedure nodes after it
        /// take those entries one by one, in order.
        /// </summary>
        private void RefreshCodeTrls() {
            TrlCollection callables = null;
            int calloffset = 0;

            foreach (NavigatorNode navNode in navigatorList) {
                // Without a connection no node can be resolved, so every Trl is cleared.
                if (Connection == null)
                    navNode.Trl = null;

                // It is important to check for batch first, because
                // if it is a batch Name will be empty and the attempt
                // to find a TRL will not be successful later.
                else if (navNode.IsBatch) {
                    if (((Connection)Connection).BatchDebugSupported) {
                        // A batch node needs a placed range with text; a node with Offset -1 or
                        // Length 0 keeps whatever Trl it already had.
                        if ((navNode != null) && (navNode.Offset > -1) && (navNode.Length > 0))
                            // Some connection types (Sybase) need positioning information, so
                            // make a BatchSQLTrl again with that information.
                            // OffsetLine counts from zero, Line counts from 1, since positioning is based
                            // on Line, we need +1
                            navNode.Trl = new BatchSQLTrl(selectedDatabase, Connection,
                                Editor.Document.OffsetToPosition(navNode.Offset).Line + 1,
                                Editor.Document.GetSubstring(navNode.Offset, navNode.Length, LineTerminator.Newline), this);
                    }
                    else
                        navNode.Trl = null;
                }

                else if (!navNode.IsCompleteStatement) {
                    // Incomplete nodes only get a Trl as children of the last resolved callable.
                    // Example: entries [A, B] followed by three procedure nodes give the first two
                    // A and B and set the third to null; other chunk types here keep their Trl and
                    // don't advance calloffset.
                    if (callables != null) {
                        if (navNode.ChunkType == ChunkTypes.Function ||
                            navNode.ChunkType == ChunkTypes.Procedure) {
                            if (calloffset < callables.Count)
                                navNode.Trl = callables[calloffset++];    // consumes call Ref
                            else
                                navNode.Trl = null;
                        }
                    }
                    else
                        navNode.Trl = null;
                }

                else {
                    // database starts as the quoted selected database and may be replaced by a
                    // parsed qualifier below; searchPath keeps the unquoted selected database for
                    // the owner lookup.
                    string trlname = String.Empty;
                    string name = navNode.Name;
                    string owner = String.Empty;
                    string database = SelectedDatabase;
                    string searchPath = SelectedDatabase;
                    database = Connection.Scheme.Quote(Connection, SelectedDatabase, true);
                    string extra = String.Empty;

                    if (name.Length == 0)
                        continue; // no name means the user hasn't finished the statement

                    TrlScheme scheme = (TrlScheme)Connection.Scheme;
                    // Only these four chunk types map to an object type; any other complete
                    // statement keeps its previous Trl and leaves callables unchanged.
                    switch (navNode.ChunkType) {
                        case ChunkTypes.Procedure:
                            trlname = scheme.ResolveTrlName(Connection, ToadObjectType.Procedure);
                            break;
                        case ChunkTypes.Function:
                            trlname = scheme.ResolveTrlName(Connection, ToadObjectType.Function);
                            break;
                        case ChunkTypes.Trigger:
                            trlname = scheme.ResolveTrlName(Connection, ToadObjectType.Trigger);
                            break;
                        case ChunkTypes.PackageName:
                            trlname = scheme.ResolveTrlName(Connection, ToadObjectType.Package);
                            break;
                        default:
                            continue;
                    }

                    if (String.IsNullOrEmpty(trlname))
                        continue; // no TRL name, probably not connected to the database, so skip it

                    // SpecificName replaces the last name part but keeps the existing qualifier
                    // when it has none itself. Example: name "S.P" with SpecificName "P1" gives
                    // "S.P1"; SpecificName "X.P1" replaces the whole name.
                    if (navNode.SpecificName != null) {
                        int dot = name.LastIndexOf(".");
                        if (dot > -1 && navNode.SpecificName.IndexOf(".") < 0)
                            name = name.Substring(0, dot + 1) + navNode.SpecificName;
                        else
                            name = navNode.SpecificName;
                    }

                    // One part leaves database and owner as set above; two parts fill owner or
                    // database depending on whether the connection has owners; three or more take
                    // the first three as database, owner and name.
                    ArrayList names = EditorParser.ParseObjectName(name, scheme);

                    if (names.Count >= 3) {
                        database = (string)names[0];
                        owner = (string)names[1];
                        name = (string)names[2];
                    }
                    else if (names.Count == 2) {
                        if (Connection.Capabilities.HasOwner) {
                            owner = (string)names[0];
                        }
                        else {
                            database = (string)names[0];
                        }
                        name = (string)names[1];
                    }

                    if (extra == null || extra.Length == 0) {
                        // Looks up the database object with the matching name and takes the first
                        // non-empty extra field of its Trl. With fewer than three name parts
                        // database still holds the quoted value, so it is unquoted before
                        // comparing; the first match with a value ends the search.
                        string dbtrlname = scheme.ResolveTrlName(Connection, ToadObjectType.Database);
                        if (dbtrlname != null && dbtrlname.Length > 0) {
                            TrlCollection dbcallables = TrlScheme.ListTypes(EditorSettings.Instance.ApplyBrowserFilters, Connection, dbtrlname, null);
                            foreach (ITrl dbCall in dbcallables) {
                                if (String.Compare(dbCall.Name, names.Count < 3 ? Connection.Scheme.Unquote(Connection, database, true) : database) == 0) {
                                    TrlParser dbParser = new TrlParser(dbCall);
                                    if (dbParser.Extra != null && dbParser.Extra.Length > 0 && dbParser.Extra[0] != null && dbParser.Extra[0].Length > 0) {
                                        extra = dbParser.Extra[0];
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // While an object is being debugged, functions on the connection type named
                    // here are addressed through the stored procedure Trl name instead.
                    if (this.DebugObjectTrl != null) {
                        if (navNode.ChunkType == ChunkTypes.Function || navNode.ChunkType == ChunkTypes.Function2) {
                            if (Connection.Type == "Sybase") {
                                trlname = "STOREDPROC";
                            }
                        }
                    }

                    // With no owner from the name, the procedure list under the search path is
                    // searched for the object name, and the first non-empty extra field of a match
                    // becomes the owner.
                    if (String.IsNullOrEmpty(owner)) {
                        string Ownertrlname = scheme.ResolveTrlName(Connection, ToadObjectType.Procedure);
                        if (!String.IsNullOrEmpty(Ownertrlname)) {
                            TrlCollection Ownercallables = TrlScheme.ListTypes(EditorSettings.Instance.ApplyBrowserFilters, Connection, Ownertrlname, searchPath);
                            if (Ownercallables != null) {
                                foreach (ITrl ownerCall in Ownercallables) {
                                    if (String.Compare(ownerCall.Name, names.Count < 3 ? Connection.Scheme.Unquote(Connection, name, true) : name) == 0) {
                                        TrlParser ownerParser = new TrlParser(ownerCall);
                                        if (ownerParser.Extra != null && ownerParser.Extra.Length > 0 && ownerParser.Extra[0] != null && ownerParser.Extra[0].Length > 0) {
                                            owner = ownerParser.Extra[0];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Add owner parameters to DB2 calls
                    if (TrlParser.GetScheme(Connection.TypeTrl).Equals("db2", StringComparison.InvariantCultureIgnoreCase)) {
                        // For this scheme the owner field becomes one space per typed parameter
                        // child, overwriting any owner found above. Nodes after navNode are
                        // counted until one with no parent; if navNode isn't in the list IndexOf
                        // gives -1, f starts at 0 and the loop doesn't run. Example: two typed
                        // parameters give an owner of two spaces.
                        int pcount = 0;
                        for (int f = navigatorList.IndexOf(navNode) + 1; f > 0 && f < navigatorList.Count; f++) {
                            NavigatorNode parm = navigatorList[f];
                            if (parm.Parent == navNode && !String.IsNullOrEmpty(parm.ParameterType))
                                pcount++;
                            if (parm.Parent == null)
                                break;
                        }
                        owner = string.Empty.PadLeft(pcount);
                    }

                    if (trlname.Length > 0) {
                        navNode.Trl = TrlScheme.CreateTrl(trlname, database, name, extra, owner, Connection);
                    }
                    else
                        navNode.Trl = null;

                    // A Trl that exposes code entry points becomes the source for the following
                    // incomplete nodes; calloffset resets even when it doesn't, so an earlier
                    // callables list starts again from its first entry.
                    ITrlCodeEntryPoints cep = navNode.Trl as ITrlCodeEntryPoints;
                    if (cep != null) {
                        callables = cep.GetChildEntries();
                    }
                    calloffset = 0;
                }

            }
            // Breakpoints are redrawn only when the connection is licensed for debugging, and only
            // after all Trls are set, because redrawing matches breakpoints against them.
            debuggingEnabled = DebugMediator.DebuggerLicensed(Connection);
            if (debuggingEnabled)
                refreshBreakpoints();
        }

        /// <summary>
        /// Names of complete statements in navigator order; incomplete nodes are skipped.
        /// </summary>
        private string[] GetCodeNames() {
            ArrayList names = new ArrayList();
            foreach (NavigatorNode navNode in navigatorList) {
                if (navNode.IsCompleteStatement)
                    names.Add(navNode.Name);
            }
            return (string[])names.ToArray(typeof(string));
        }

        public void DebuggerAllEnabledUpdate(BarItem item) {
            if (EditorInGroupExecuteMode) {
                item.Enabled = false;
            }
            else {
                item.Enabled = true;
            }
        }

        /// <summary>
        /// Without step-back support the item is disabled and shown only while customizing; each
        /// property is written only when it changes.
        /// </summary>
        public void DebuggerStepBackEnabledUpdate(BarItem item) {
            bool enable = DebugMediator.CanStepBackwards;
            BarItemVisibility visibility = enable ? BarItemVisibility.Always : BarItemVisibility.OnlyInCustomizing;

            if (item.Enabled != enable) {
                item.Enabled = enable;
            }
            if (item.Visibility != visibility) {
                item.Visibility = visibility;
            }
        }

        public void DebuggerEnabledUpdate(BarItem item) {
            item.Enabled = !EditorInGroupExecuteMode;
        }
        public void NotDebuggingUpdate(BarItem item) {
            // Normal state means no debug session is running in this editor.
            item.Enabled = EditorState == EditorStateEnum.Normal && !EditorInGroupExecuteMode;
        }
        public void NotDebuggingScriptUpdate(BarItem item) {
            // Also off while a script is being debugged.
            item.Enabled = (EditorState == EditorStateEnum.Normal) && (DebugMediator.IsScript == false) && (EditorInGroupExecuteMode == false);
        }
        public void DebuggerStepFromCursorUpdate(BarItem item) {
            // Step from cursor applies only to script debugging, needs text, and is off during an
            // active session.
            item.Enabled = EditorHasText && EditorState != EditorStateEnum.Debugging && DebugMediator.IsScript;
        }

        /// <summary>
        /// Add/remove a breakpoint at the cursor.
        /// </summary>
        public void ToggleBreakpointAtCursor() {
            // A breakpoint can only sit on a line that belongs to some code object; an existing
            // breakpoint there is removed, otherwise a new one is added.
            int line = Editor.Caret.DocumentPosition.Line;
            ITrl trl = CodeTrlAtLine(line);

            if (trl != null) {
                Breakpoint bp = breakpointAtLine(line);
                if (bp == null) {
                    int adjline = line - offsetLine(trl);
                    DebugClient.AddBreakpoint(new Breakpoint(new CodeLocation(trl, adjline)));
                }
                else {
                    DebugClient.RemoveBreakpoint(bp);
                }
            }
        }

        /// <summary>
        /// On OK the old breakpoint is removed and the edited one added; any other result leaves it
        /// unchanged. The form is disposed after either result.
        /// </summary>
        private void ShowBreakpointProperties(Breakpoint bp) {
            BreakpointPropertiesForm bpf = new BreakpointPropertiesForm();
            bpf.Breakpoint = bp;
            DialogResult r = bpf.ShowDialog(Global.MainForm);
            if (r == DialogResult.OK) {
                DebugClient.RemoveBreakpoint(bp);
                DebugClient.AddBreakpoint(bpf.Breakpoint);
            }
            bpf.Dispose();
        }

        /// <summary>
        /// Add a temporary breakpoint at the cursor.
        /// </summary>
        public void AddTemporaryBreakpointAtCursor() {
            int line = Editor.Caret.DocumentPosition.Line;
            ITrl trl = CodeTrlAtLine(line);
            if (trl != null) {
                // Only one temporary breakpoint is kept: the previous one goes first, and the
                // field is cleared when the client refuses the new one.
                removeTemporaryBreakpoint();
                int adjline = line - offsetLine(trl);
                tempBreakpoint = new Breakpoint(new CodeLocation(trl, adjline));
                tempBreakpoint.Temporary = true;
                if (!DebugClient.AddBreakpoint(tempBreakpoint)) {
                    tempBreakpoint = null;
                }
            }
        }

        private void removeTemporaryBreakpoint() {
            if (tempBreakpoint != null) {
                DebugClient.RemoveBreakpoint(tempBreakpoint);
                tempBreakpoint = null;
            }
        }

        /// <summary>
        /// Returns the breakpoint that is located on the given source line.
        /// </summary>
        /// <param name="editorLine">Editors display line</param>
        /// <returns>Breakpoint or null if there is none</returns>
        private Breakpoint breakpointAtLine(int editorLine) {
            ITrl trl = CodeTrlAtLine(editorLine);
            if (trl != null) {
                // Breakpoints store object-relative lines, so a match needs the same Trl and a
                // stored line that, plus the object's offset, equals the editor line.
                int offsetLine = this.offsetLine(trl);

                foreach (Breakpoint bp in DebugClient.GetBreakpoints()) {
                    if (bp.Location.CodeTrl.Equals(trl) && bp.Location.Line + offsetLine == editorLine) {
                        return bp;
                    }
                }
            }
            return null;
        }

        public ScriptTrl CreateScriptTrl() {
            // Script Trls are keyed by file name, or by the document Id while unsaved, so
            // breakpoints stay tied to this document; non-SQL files get null.
            if (IsSqlFile) {
                if (string.IsNullOrEmpty(FileName)) {
                    return new ScriptTrl("script", Id.ToString(), Connection);
                }
                else {
                    return new ScriptTrl("script", FileName, Connection);
                }
            }
            else
                return null;
        }

        private ITrl CodeTrlAtLine(int line) {
            // Script debugging maps every line to the script Trl and an active trace maps every
            // line to TraceTrl. Otherwise the last node in list order whose indicator starts on or
            // before the line wins, which relies on nodes being ordered by start offset; a line
            // before every node gives null.
            if (DebugMediator.IsScript) {
                return CreateScriptTrl();
            }
            else {
                if (TraceTrl != null) {
                    return TraceTrl;
                }
                else {
                    foreach (NavigatorNode navNode in new IterReverse(navigatorList)) {
                        if (navNode.Trl != null && navNode.Indicator != null) {
                            if (Editor.Document.OffsetToPosition(navNode.Indicator.TextRange.StartOffset).Line <= line) {
                                return navNode.Trl;
                            }

                        }
                    }
                }
            }
            return null;
        }

        private ITrl CodeTrlAtOffset(int offset) {
            return CodeTrlAtLine(Editor.Document.OffsetToPosition(offset).Line);
        }

        private void focusCodeLocation(CodeLocation location) {
            // Sets the suspended-line marker, focuses the editor and scrolls to the location's
            // editor line.
            int line = AdjustedLine(location);

            editorControl.SuspendedLine = AdjustedLine(location);
            editorControl.Focus();
            Editor.SelectedView.GoToLine(line);
        }


        /// <summary>
        /// Return by how many lines the given code pool trl needs to be adjusted to be correctly shown in the SQL Editor
        /// </summary>
        /// <param name="trl">CodeTrl</param>
        /// <returns>Offset for the given code pool trl</returns>
        internal int offsetLine(ITrl trl) {
            // These connection types get a fixed -1 shift for every Trl, matching the +1 added
            // when their batch Trls are built.
            if (trl.Connection.Type.Equals("Sybase") || trl.Connection.Type.Equals("IQ") || trl.Connection.Type.Equals("SQLAnywhere"))
                return -1;

            // Script Trls cover the whole document, so their shift is 0. Other Trls (trace Trls
            // mapped back to their original) use the 0-based start line of the matching node; an
            // unmatched Trl also gives 0.
            ScriptTrl st = trl as ScriptTrl;
            if (st == null) {
                DebugTraceTrl dt = trl as DebugTraceTrl;
                if (dt != null) {
                    // Only BatchTrl's appear inside the script to debug
                    trl = dt.OriginalTrl;
                }

                foreach (NavigatorNode node in navigatorList) {
                    if (trl.Equals(node.Trl) && node.Indicator != null) {
                        return Editor.Document.OffsetToPosition(node.Indicator.TextRange.StartOffset).Line;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Converts a code location's stored line to the equivalent line in this editor
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public int AdjustedLine(CodeLocation location) {
            return location.Line + offsetLine(location.CodeTrl);
        }

        /// <summary>
        /// Returns as X the start line of the node holding trl and as Y the line before the next
        /// node with an indicator. A match on the last such node runs to the document's line count,
        /// and no match gives (-1, -1).
        /// </summary>
        private System.Drawing.Point offsetLineRange(ITrl trl) {
            int nStart = -1;
            int nStop = -1;

            foreach (NavigatorNode node in navigatorList) {
                if (node.Indicator != null) {
                    if (trl.Equals(node.Trl)) {
                        nStart = Editor.Document.OffsetToPosition(node.Indicator.TextRange.StartOffset).Line;
                    }
                    else if (nStart > -1) {
                        nStop = Editor.Document.OffsetToPosition(node.Indicator.TextRange.StartOffset).Line - 1;
                        break;
                    }
                }
            }
            if (nStart > -1 && nStop == -1)
                nStop = Editor.Document.Lines.Count;

            return new System.Drawing.Point(nStart, nStop);
        }

        public void HaltDebugging() {
            endDebugSession();
        }

        /// <summary>
        /// Adds a watch for the parsed expression at the cursor in the editor, if one can be found.
        /// </summary>
        public void AddWatchAtCursor() {
            // An empty expression means nothing watchable was parsed at the caret, so no watch is
            // added.
            string expr = EditorParser.ParseWatchExpression(Editor, Editor.Caret.Offset);
            if (expr.Length > 0) {
                DebugClient.AddWatch(new Watch(ContextType.Automatic, expr));
            }
        }
    
        public void AddWatchAtCursorUpdate(BarItem item) {
            item.Enabled = EditorHasText && !EditorInGroupExecuteMode;
        }
        public void SendToQueryBuilder() {
            QueryBuilder.QueryBuilder qb = new QueryBuilder.QueryBuilder();
            qb.Connection = Connection;
            Global.MainForm.AddDocument(qb);
            // The selection wins; otherwise the trimmed text of the first chunk that isn't a
            // comment or trigger is sent, and if every chunk is skipped the whole editor text
            // goes.
            string qBText = EditorText;
            if (EditorSelectedText.Length > 0) {
                qBText = EditorSelectedText;
            }
            else {
                // Get the first query. Remove unwanted text like comments, title comments, trigger keyword
                bool firstFound = false;
                // firstFound stops later chunks from overwriting the first kept one.
                foreach (IParserChunk chunk in ((Connection)Connection).Parser.Chunks(qBText)) {
                    switch (chunk.ChunkType) {
                        default:
                            if (!firstFound) {
                                qBText = chunk.Text.Trim();
                                firstFound = true;
                            }
                            break;

                        case ChunkTypes.Comment:
                            break;

                        case ChunkTypes.MultilineComment:
                            break;

                        case ChunkTypes.MultilineTitleComment:
                            break;

                        case ChunkTypes.Trigger:
                            break;
                    }
                }
            }
            qb.ReceiveSql(qBText);
            // The result control is created on demand so its command results can be copied into
            // the builder.
            if (ScriptResultControl == null) {
                CreateScriptResultControl();
            }
            List<CommandResult> lsCr = ScriptResultControl.GetCommandResults();
            if (lsCr.Count > 0)
                qb.ScriptResultsControl.AddCommandResult(lsCr);
            qb.Show();
        }

        public void SendToQueryBuilderUpdate(BarItem item) {
            item.Enabled = executeEnabled() && !EditorInGroupExecuteMode;
        }

        public static void CompileWithDebugToggle() {
        }

        public void HaltDebuggingUpdate(BarItem item) {
            item.Enabled = EditorState == EditorStateEnum.Debugging;
        }

        public void SetBlueDots(int[] lines, ITrl trl) {
            // Blue dot lines are object-relative, so the object's line shift and line range are
            // passed with them.
            editorControl.SetBlueDots(lines, offsetLine(trl), offsetLineRange(trl));
        }

        private void startDebugSession() {
            EditorState = EditorStateEnum.Debugging;
        }

        /// <summary>
        /// Returns to Normal, clears any trace Trl, and for a database script either closes the
        /// editor or turns file support on, depending on the debugger setting.
        /// </summary>
        private void endDebugSession() {
            EditorState = EditorStateEnum.Normal;
            if (TraceTrl != null) {
                TraceTrl=null;
            }

            if (this.DatabaseScript)
            {
                if (DebuggerSettings.Instance.CloseEditors)
                {
                    this.Close();
                }
                else
                {
                    base.SupportsFiles = true;
                }
            }
        }

        private void Editor_ViewMouseHover(object sender, EditorViewMouseEventArgs e) {
            // Hover tooltips appear only while debugging and only over a parsable expression
            // inside a code object.
            if (EditorState == EditorStateEnum.Debugging) {
                int offset = Editor.SelectedView.LocationToOffset(Editor.PointToClient(Cursor.Position), LocationToPositionAlgorithm.KeepVirtualSpace);
                string expr = EditorParser.ParseWatchExpression(Editor, offset);
                if (expr.Length > 0) {
                    ITrl trl = CodeTrlAtOffset(offset);
                    if (trl != null) {
                        string hint = null;
                        object val = null;
                        // Any exception while fetching the call stack or the watch shows the
                        // invalid marker instead of a value.
                        try {
                            CallStack stack = DebugClient.GetCurrentCallStack(new CodeLocation(trl, 0));
                            // Walks the stack locations from the last back, lowering frame on each
                            // miss until the hovered object's location matches. Example: three
                            // locations with the match at index 1 give frame 1; no match gives -1.
                            int frame = stack.GetLocations().Length - 1;
                            foreach (CodeLocation loc in new IterReverse(stack.GetLocations())) {
                                if (loc.CodeTrl.Location == trl.Location) {
                                    break;
                                }
                                else {
                                    --frame;
                                }
                            }

                            Watch watch = new Watch(Quest.Toad.Debugger.ContextType.Automatic, frame, expr);
                            watch.EvaluateIdentifiers = DebuggerSettings.Instance.HoverResolveIdentifiers;
                            val = DebugClient.GetWatch(trl, watch);
                            // A null result is shown with the unknown marker.
                            if (val != null) {
                                if (val.ToString() == null) {
                                    hint = expr + " = " + Global.GetString(typeof(EditorForm), "<null>");
                                }
                                else {
                                    hint = expr + " = " + val.ToString();
                                }
                            }
                            else {
                                hint = expr + " = " + Global.GetString(typeof(EditorForm), "<unknown>");
                            }
                        }
                        catch (Exception) {
                            hint = expr + " = " + Global.GetString(typeof(EditorForm), "<invalid>");
                        }

                        try {
                            e.ToolTipText = htmlEscapedString(hint);
                        }
                        catch (Exception) {
                            // htmlEscapedString() throws an exception if the results from the debug host
                            // cause an invalid XML, so show the value's data type instead.
                            string type = Global.GetString(typeof(EditorForm), "unknown");
                            // The fallback label is the value's datatype description when it is an
                            // IWatchValue with one, else the unknown text.
                            IWatchValue watchValue = val as IWatchValue;
                            if (watchValue != null) {
                                type = watchValue.DatatypeDescription;
                                if (string.IsNullOrEmpty(type)) {
                                    type = Global.GetString(typeof(EditorForm), "unknown");
                                }
                            }

                            hint = expr + " = " + Global.GetString(typeof(EditorForm), "<{0}>", type);
                            e.ToolTipText = htmlEscapedString(hint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One XmlDocument is reused across calls: setting InnerText and reading InnerXml escapes
        /// markup characters such as &lt;, &gt; and &amp; for the tooltip. The root element is
        /// created only on first use.
        /// </summary>
        private string htmlEscapedString(string val) {
            // Quick and dirty conversion to html encoding for characters that can't be showen in the tool tip.
            if (escapeDoc == null) {
                escapeDoc = new XmlDocument();
                escapeDoc.AppendChild(escapeDoc.CreateElement("escaped"));
            }
            escapeDoc.DocumentElement.InnerText = val;
            return escapeDoc.DocumentElement.InnerXml;
        }

        private void Editor_ViewMouseDown(object sender, EditorViewMouseEventArgs e) {
            // Only clicks in the line indicator margin count, and only with debugging licensed or
            // a script being debugged. A left click moves to the clicked line then toggles its
            // breakpoint; a right click, or another button's double click, opens properties for an
            // existing breakpoint.
            if (e.HitTestResult.Target == SyntaxEditorHitTestTarget.LineIndicatorArea) {
                if (debuggingEnabled || DebugMediator.IsScript) {
                    if (e.Button == MouseButtons.Left) {
                        Editor.SelectedView.GoToLine(e.HitTestResult.DisplayLineIndex);
                        ToggleBreakpointAtCursor();
                    }
                    else if (e.Button == MouseButtons.Right || e.Clicks > 1) {
                        int line = e.HitTestResult.DisplayLineIndex;
                        Breakpoint bp = breakpointAtLine(line);
                        if (bp != null) {
                            ShowBreakpointProperties(bp);
                        }
                    }
                }
            }
        }

        private void refreshBreakpoints() {


            // Redraws markers for every breakpoint that belongs to this editor: in script mode
            // lines are compared against the script Trl and drawn unshifted; otherwise each
            // breakpoint is matched against the current code Trls and shifted by its object's
            // offset.
            if (DebugMediator.IsScript) {
                ScriptTrl trl = CreateScriptTrl();
                foreach (Breakpoint bp in DebugClient.GetBreakpoints()) {
                    if (bp.Location.CodeTrl.Equals(trl.Location)) {
                        editorControl.ShowBreakpoint(bp.Location.Line);
                    }
                }
            }
            else {
                ITrl[] codetrls = GetCodeTrls();

                foreach (Breakpoint bp in DebugClient.GetBreakpoints()) {
                    foreach (ITrl trl in codetrls) {
                        if (bp.Location.CodeTrl.Equals(trl)) {
                            editorControl.ShowBreakpoint(bp.Location.Line + offsetLine(trl));
                        }
                    }
                }
            }
        }

        public void BreakpointAdded(object sender, Breakpoint args) {
            // Temporary breakpoints get no marker.
            if (!args.Temporary) {
                int line = args.Location.Line + offsetLine(args.Location.CodeTrl);
                editorControl.ShowBreakpoint(line);
            }
        }

        public void BreakpointRemoved(object sender, Breakpoint args) {
            int line = args.Location.Line + offsetLine(args.Location.CodeTrl);
            editorControl.HideBreakpoint(line);
        }

        public void BreakpointChanged(object sender, BreakpointChangedArgs args) {
            // Only a real move redraws: the marker is hidden at the old editor line and shown at
            // the new one.
            if (args.OldLocation != null && args.Breakpoint != null && !args.OldLocation.Equals(args.Breakpoint.Location)) {
                int line = args.OldLocation.Line + offsetLine(args.OldLocation.CodeTrl);
                editorControl.HideBreakpoint(line);

                line = args.Breakpoint.Location.Line + offsetLine(args.Breakpoint.Location.CodeTrl);
                editorControl.ShowBreakpoint(line);
            }
        }

        public void DebugStarted(object sender, DebugStart args) {
            startDebugSession();
        }

        public void DebugStop(object sender, DebugExecutionArgs args) {
            // The temporary breakpoint is one-shot and removed on any stop; the editor jumps to
            // the stop location unless execution is done.
            removeTemporaryBreakpoint();
            if (args.State != ExecutionState.Done) {
                focusCodeLocation(args.Location);
            }
        }

        public void DebugContinue(object sender, DebugExecutionArgs args) {
        }

        public void DebugEnded(object sender, ConnectionEventArgs args) {
            // A session end reported by the connection resets the editor the same way halting
            // does.
            endDebugSession();
        }

        public void GoToCodeLocation(CodeLocation location) {
            // Unlike focusCodeLocation this only moves to the line, without setting the
            // suspended-line marker or focus.
            int nLine = offsetLine(location.CodeTrl) + location.Line;
            Editor.SelectedView.GoToLine(nLine);
        }

        private DataView SqlRecallDataView {
            get {
                // Built once on first use: unnamed recall entries, newest first, over the current
                // rows of the recall table.
                if (srDataView == null) {
                    srDataView = new DataView(SQLRecall.SQLRecall.Instance.SQLRecallDataSet.SQLRecallTable, "NOT NamedSQL", "ExecutionDate DESC", DataViewRowState.CurrentRows);
                }
                return srDataView;
            }
        }

        private int NextSqlRecallIndex {
            get {
                // Advances with wrap-around, so a higher index is an older execution. Example:
                // with 3 entries, index 2 goes to 0; an empty view sets -1.
                if (SqlRecallDataView.Count > 0) {
                    srIndex++;
                    if (srIndex >= SqlRecallDataView.Count) {
                        srIndex = 0;
                    }
                }
                else {
                    srIndex = -1;
                }
                return srIndex;
            }
        }

        private int PrevSqlRecallIndex {
            get {
                // Steps back with wrap-around: index 0, or any out-of-range value such as -1, goes
                // to the last entry. Example: with 3 entries, 0 goes to 2; an empty view sets -1.
                if (SqlRecallDataView.Count > 0) {
                    srIndex--;
                    if (srIndex < 0 || srIndex >= SqlRecallDataView.Count) {
                        srIndex = SqlRecallDataView.Count - 1;
                    }
                }
                else {
                    srIndex = -1;
                }
                return srIndex;
            }
        }

        private void cycleSqlRecallDown() {
            cycleSqlRecallItem(NextSqlRecallIndex);
        }

        private void cycleSqlRecallUp() {
            cycleSqlRecallItem(PrevSqlRecallIndex);
        }
 
        #endregion
    }
}
