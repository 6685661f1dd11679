/*
 * Compares the editor's SQL with an original text and marks inserted and modified lines and
 * changed characters. It uses line tags, background colours, borders and two span-indicator
 * layers, and rebuilds the layers on each comparison. The legend panels open a style dialog, save
 * the chosen style to the query builder settings, apply it to the highlighting style and recolour
 * the tagged lines. The criteria grid accepts dragged diagram columns and draws a close tag on its
 * headers. A press on that tag is stored in two fields by the header draw handler, and the
 * mouse-up handler reads and then clears them. Also holds the global having-clause lookup, tool
 * window focus cycling, a table refresh check and toolbar handlers.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.Xsl;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using Quest.Toad.Util;
using Quest.Toad.Controls;

using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Printing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Drawing;



using ModelerDC = Quest.Toad.ModelerDrawing.DrawingControls;


namespace Quest.Toad.QueryBuilder {
    public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, Quest.Toad.Notification.IPersistentCacheEventSink, Quest.Toad.Gui.IConnectionControl {

        /// <summary>
        /// Returns a special ModelerDC.SubQueryObject that is used as a holder to represent the global having clause for all entity tables
        /// </summary>
        /// <returns>A ModelerDC.SubQueryObject that represents the global having clause</returns>
        public ModelerDC.SubQueryObject GetGlobalHavingClause() {
            // Stays null when no diagram object matches, so callers must handle a missing holder.
            ModelerDC.SubQueryObject globalHavingClauseObject = null;
            ModelerDC.SubQueryObject subQueryObject;

            // Linear scan; the first SubQueryObject whose Name equals globalHavingClauseTitle
            // wins, and any later object with the same name is ignored.
            foreach (object od in DiagramControl.Objects) {
                if ((subQueryObject = (od as ModelerDC.SubQueryObject)) != null) {
                    if (subQueryObject.Name == globalHavingClauseTitle) {
                        globalHavingClauseObject = subQueryObject;
                        break;
                    }
                }
            }

            return globalHavingClauseObject;
        }


        /// <summary>
        /// Creates and returns a special ModelerDC.SubQueryObject that is used as a holder to represent the global having clause for all entity tables
        /// </summary>
        /// <returns>A ModelerDC.SubQueryObject that represents the global having clause</returns>
        public ModelerDC.SubQueryObject GlobalHavingClause() {
            // An existing holder is reused, so repeated calls return the same diagram object as
            // long as one is present.
            ModelerDC.SubQueryObject globalHavingClauseObject = GetGlobalHavingClause();
            if (globalHavingClauseObject == null) {
                globalHavingClauseObject = new ModelerDC.SubQueryObject(globalHavingClauseTitle);
                // The point is half the new object's width and height, e.g. a 200x100 object gives
                // (100, 50), and GetLocation uses it with the size to place the object.
                Point pt = new Point(globalHavingClauseObject.Size.Width / 2, globalHavingClauseObject.Size.Height / 2);
                globalHavingClauseObject.Location = diagramControl.GetLocation(globalHavingClauseObject.Size, pt);
            }

            return globalHavingClauseObject;
        }


        /// <summary>
        /// Cycles diagram, then generated query, then results, then back to diagram; with nothing
        /// focused the generated query window is activated, and any other focused tool window
        /// leaves focus unchanged.
        /// </summary>
        internal void ToggleFocus() {
            ActiproSoftware.UIStudio.Dock.ToolWindow focusedWindow = dockManager.FocusedToolWindow;
            if (focusedWindow == null) {
                toolWindowGeneratedQuery.Activate(true);
            } else {
                if (focusedWindow.Equals(toolWindowDiagram)) {
                    toolWindowGeneratedQuery.Activate(true);
                } else if (focusedWindow.Equals(toolWindowGeneratedQuery)) {
                    toolWindowResults.Activate(true);
                } else if (focusedWindow.Equals(toolWindowResults)) {
                    toolWindowDiagram.Activate(true);
                }
            }
        }


        /// <summary>
        /// Returns true only when the refresh check setting is on, the table's Tag is an ITrl and
        /// its listed columns differ from the table object's columns; in every other case,
        /// including an empty column list, it returns false.
        /// </summary>
        private static bool TableNeedsUpdate(ModelerDC.TableObject tableObject) {
            if (Diagramming.DefaultDiagramSettings.Instance.CheckNeedsRefresh) {
                Trl.ITrl trl = tableObject.Tag as Quest.Toad.Trl.ITrl;
                if (trl != null) {
                    Quest.Toad.Trl.TrlCollection trlColumns = null;
                    trlColumns = Quest.Toad.Trl.TrlScheme.ListColumns(trl);
                    if (trlColumns.Count > 0) {
                        // The first two entries of tableObject.Columns are skipped, so the counts
                        // must differ by exactly two: a table object with 7 columns matches a list
                        // of 5, and a list of 4 or 6 returns true at once.
                        if (tableObject.Columns.Count - 2 == trlColumns.Count) {
                            for (int i = 0; i < trlColumns.Count; i++) {
                                // Column i of the list is paired with entry i + 2 of the table
                                // object, so the comparison is by position and a reordering counts
                                // as a change.
                                Quest.Toad.Trl.ITrl tColumn = tableObject.Columns[i + 2].Tag as Quest.Toad.Trl.ITrl;
                                Quest.Toad.Trl.ITrl dbColumn = trlColumns[i];
                                // A tag present on one side only counts as a change; two null tags
                                // are treated as equal.
                                if (tColumn == null && dbColumn != null || tColumn != null && dbColumn == null) {
                                    return true;
                                } else if (tColumn != null && dbColumn != null) {
                                    if (tColumn.Name != dbColumn.Name) {
                                        return true;
                                    } else {
                                        Quest.Toad.Trl.ITrlDatatype tType = tColumn as Quest.Toad.Trl.ITrlDatatype;
                                        Quest.Toad.Trl.ITrlDatatype dbType = trlColumns[i] as Quest.Toad.Trl.ITrlDatatype;
                                        // Datatypes are compared only when both sides implement
                                        // ITrlDatatype; if either does not, an equal name is
                                        // enough.
                                        if (tType != null && dbType != null && tType.Datatype != dbType.Datatype) {
                                            return true;
                                        }
                                    }
                                }
                            }
                        } else {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Copies all state by round-tripping through the XML form, so the clone holds only what
        /// GetXml writes; it takes its initial visibility from this control.
        /// </summary>
        public QueryBuilderControl Clone() {
            QueryBuilderControl qb = new QueryBuilderControl(this.Visible);
            qb.SetXml(GetXml());
            return qb;
        }


        private void pnlInsLegend_Click(object sender, System.EventArgs e) {
            // Called before editorControl.Editor is used below, which would otherwise be
            // dereferenced without a null check.
            CreateEditorControl();
            string colorTitle = Global.GetString(typeof(QueryBuilderControl), "Inserted Line");
            // The dialog starts from the current insert colour, the default insert colour and the
            // current style flags; a DefaultableBoolean that is not True, including a default
            // value, is shown as unchecked.
            using (DiffStyleDialog ndlg = new DiffStyleDialog(colorTitle, insertColor, DefaultInsColor, ((insertStyle.Bold == ActiproSoftware.ComponentModel.DefaultableBoolean.True) ? true : false),
                    ((insertStyle.Italic == ActiproSoftware.ComponentModel.DefaultableBoolean.True) ? true : false), (insertStyle.StrikeOutStyle ==
                                                               ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single),
                                                           (insertStyle.UnderlineStyle == ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single))) {

                // On cancel nothing changes; on OK the field, the persisted settings, the style,
                // the tagged line colours and both visible surfaces are updated, in that order.
                if (ndlg.ShowDialog(this) == DialogResult.OK) {
                    insertColor = ndlg.Color;
                    QueryBuilderSettings.Instance.DifferenceHighlightInsertColor = insertColor;
                    QueryBuilderSettings.Instance.DifferenceInsertStyleBold = ndlg.Bold;
                    QueryBuilderSettings.Instance.DifferenceInsertStyleItalic = ndlg.Italic;
                    QueryBuilderSettings.Instance.DifferenceInsertStyleStrikeOut = ndlg.Strikeout;
                    QueryBuilderSettings.Instance.DifferenceInsertStyleUnderline = ndlg.Underline;
                    // The style has to be updated before the lines are recoloured and the editor
                    // is invalidated, so the repaint uses the new formatting.
                    ResetHighlightingStyle(insertStyle, insertColor, ndlg.Bold, ndlg.Italic, ndlg.Strikeout, ndlg.Underline);
                    ResetAllDocumentLineColors();
                    pnlInsLegend.Invalidate();
                    editorControl.Editor.Invalidate();
                }
            }
        }


        private void pnlModLegend_Click(object sender, System.EventArgs e) {
            CreateEditorControl();
            string colorTitle = Global.GetString(typeof(QueryBuilderControl), "Modified Line");
            // Same flow as the inserted-line legend, but for modified lines, using
            // modificationColor and modifyStyle.
            using (DiffStyleDialog ndlg = new DiffStyleDialog(colorTitle, modificationColor, DefaultModColor, ((modifyStyle.Bold == ActiproSoftware.ComponentModel.DefaultableBoolean.True) ? true : false),
                    ((modifyStyle.Italic == ActiproSoftware.ComponentModel.DefaultableBoolean.True) ? true : false), (modifyStyle.StrikeOutStyle ==
                                                               ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single),
                                                           (modifyStyle.UnderlineStyle == ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single))) {

                if (ndlg.ShowDialog() == DialogResult.OK) {
                    modificationColor = ndlg.Color;
                    QueryBuilderSettings.Instance.DifferenceHighlightModificationColor = modificationColor;
                    QueryBuilderSettings.Instance.DifferenceModifyStyleBold = ndlg.Bold;
                    QueryBuilderSettings.Instance.DifferenceModifyStyleItalic = ndlg.Italic;
                    QueryBuilderSettings.Instance.DifferenceModifyStyleStrikeOut = ndlg.Strikeout;
                    QueryBuilderSettings.Instance.DifferenceModifyStyleUnderline = ndlg.Underline;
                    ResetHighlightingStyle(modifyStyle, modificationColor, ndlg.Bold, ndlg.Italic, ndlg.Strikeout, ndlg.Underline);
                    ResetAllDocumentLineColors();
                    pnlModLegend.Invalidate();
                    editorControl.Editor.Invalidate();
                }
            }
        }


        private void pnlCharLegend_Click(object sender, System.EventArgs e) {
            CreateEditorControl();
            string colorTitle = Global.GetString(typeof(QueryBuilderControl), "Modified Text");
            // Same flow for character-level differences, using characterDifferenceColor and
            // charDiffStyle, which PerformCharDiffs applies to changed characters.
            using (DiffStyleDialog ndlg = new DiffStyleDialog(colorTitle, characterDifferenceColor, DefaultCharDiffColor, ((charDiffStyle.Bold == ActiproSoftware.ComponentModel.DefaultableBoolean.True) ? true : false),
                    ((charDiffStyle.Italic == ActiproSoftware.ComponentModel.DefaultableBoolean.True) ? true : false), (charDiffStyle.StrikeOutStyle ==
                                                               ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single),
                                                           (charDiffStyle.UnderlineStyle == ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single))) {

                if (ndlg.ShowDialog() == DialogResult.OK) {
                    characterDifferenceColor = ndlg.Color;
                    QueryBuilderSettings.Instance.DifferenceHighlightCharacterColor = characterDifferenceColor;
                    QueryBuilderSettings.Instance.DifferenceCharacterStyleBold = ndlg.Bold;
                    QueryBuilderSettings.Instance.DifferenceCharacterStyleItalic = ndlg.Italic;
                    QueryBuilderSettings.Instance.DifferenceCharacterStyleStrikeOut = ndlg.Strikeout;
                    QueryBuilderSettings.Instance.DifferenceCharacterStyleUnderline = ndlg.Underline;
                    ResetHighlightingStyle(charDiffStyle, characterDifferenceColor, ndlg.Bold, ndlg.Italic, ndlg.Strikeout, ndlg.Underline);
                    // The line recolour does not touch character spans; those pick up the new
                    // style through charDiffStyle and the Invalidate call that follows.
                    ResetAllDocumentLineColors();
                    pnlCharLegend.Invalidate();
                    editorControl.Editor.Invalidate();
                }
            }
        }


        private void pnlInsLegend_Paint(object sender, PaintEventArgs e) {
            // Setting BackColor here keeps the legend swatch in step with the field whenever the
            // panel repaints, for example after the Invalidate call in the click handler.
            pnlInsLegend.BackColor = insertColor;
        }


        private void pnlModLegend_Paint(object sender, PaintEventArgs e) {
            pnlModLegend.BackColor = modificationColor;
        }


        private void pnlCharLegend_Paint(object sender, PaintEventArgs e) {
            pnlCharLegend.BackColor = characterDifferenceColor;
        }


        /// <summary>
        /// Maps each bool to an explicit True/False or Single/None, so a style that was at its
        /// default value becomes an explicit setting.
        /// </summary>
        private static void ResetHighlightingStyle(HighlightingStyle style, Color backColor, bool bold, bool italic, bool strikeout, bool underline) {
            style.BackColor = backColor;
            if (bold) {
                style.Bold = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            } else {
                style.Bold = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            }

            if (italic) {
                style.Italic = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            } else {
                style.Italic = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            }

            if (strikeout) {
                style.StrikeOutStyle = ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single;
            } else {
                style.StrikeOutStyle = ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.None;
            }

            if (underline) {
                style.UnderlineStyle = ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.Single;
            } else {
                style.UnderlineStyle = ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.None;
            }
        }


        /// <summary>
        /// Does nothing until the editor control has been created.
        /// </summary>
        private void ResetAllDocumentLineColors() {
            if (editorControl != null) {
                ResetDocumentLineColors(editorControl.Editor.Document);
            }
        }


        /// <summary>
        /// Recolours only lines whose Tag holds DiffData with the block bit set; the insert bit
        /// takes precedence over the delete bit, and lines with neither get the modification
        /// colour.
        /// </summary>
        private void ResetDocumentLineColors(Document document) {
            if (document != null) {
                bool found = false;
                foreach (DocumentLine line in document.Lines) {
                    if (line.Tag != null) {
                        found = true;
                        // A non-null Tag is assumed to be DiffData; any other tag type would make
                        // this cast throw.
                        DiffData dat = (DiffData) line.Tag;
                        if ((dat.differenceMaskt & differenceMasktIsBlock) == differenceMasktIsBlock) {
                            if ((dat.differenceMaskt & differenceMasktInsert) == differenceMasktInsert) {
                                line.BackColor = insertColor;
                            } else if ((dat.differenceMaskt & differenceMasktDelete) == differenceMasktDelete) {
                                line.BackColor = deleteColor;
                            } else {
                                line.BackColor = modificationColor;

                            }
                        }
                    }
                }
                // When no line carries diff data, for example after ClearDifferences set every Tag
                // to null, the whole comparison is run again instead of recolouring.
                if (!found) {
                    HighlightDifferences();
                }
            }
        }


        public void HighlightDifferences(string originalSql, SyntaxEditor editor) {

            // Both layers are removed and added again, so spans from an earlier comparison never
            // mix with the new ones.
            SpanIndicatorLayer indicatorLayer = editor.Document.SpanIndicatorLayers["CharDiffLayer"];
            if (indicatorLayer != null) {
                editor.Document.SpanIndicatorLayers.Remove(indicatorLayer);
            }
            // The character layer gets 1 as its second argument and the line layer gets 0, which
            // keeps the two layers in a fixed order relative to each other.
            indicatorLayer = new SpanIndicatorLayer("CharDiffLayer", 1);
            editor.Document.SpanIndicatorLayers.Add(indicatorLayer);

            indicatorLayer = editor.Document.SpanIndicatorLayers["LineDiffLayer"];
            if (indicatorLayer != null) {
                editor.Document.SpanIndicatorLayers.Remove(indicatorLayer);
            }
            indicatorLayer = new SpanIndicatorLayer("LineDiffLayer", 0);
            editor.Document.SpanIndicatorLayers.Add(indicatorLayer);

            // The original is split only on CRLF, and PerformCharDiffs indexes this array with
            // StartA, so the line breaks in the original must be CRLF for the line indexes to
            // match.
            string[] lines = originalSql.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // The trimSpaces, ignoreSpaces and ignoreCase fields decide which differences count at
            // line level; only ignoreCase is passed on to the character pass.
            Diff.Item[] diffs = Diff.DiffText(originalSql, editor.Document.Text, trimSpaces, ignoreSpaces, ignoreCase);
            // Offsets are clamped before LoadDiffs uses them as editor line indexes.
            AdjustDiffLineOffsets(editor, diffs);
            LoadDiffs(lines, editor, diffs);

        }


        /// <summary>
        /// Clears both layers before removing them, and resets every line to white with no borders
        /// and no tag; with the tags gone, a later ResetDocumentLineColors runs a full comparison
        /// again.
        /// </summary>
        public void ClearDifferences() {
            if (editorControl != null) {
                SpanIndicatorLayer indicatorLayer = editorControl.Editor.Document.SpanIndicatorLayers["CharDiffLayer"];
                if (indicatorLayer != null) {
                    indicatorLayer.Clear();
                    editorControl.Editor.Document.SpanIndicatorLayers.Remove(indicatorLayer);
                }

                indicatorLayer = editorControl.Editor.Document.SpanIndicatorLayers["LineDiffLayer"];
                if (indicatorLayer != null) {
                    indicatorLayer.Clear();
                    editorControl.Editor.Document.SpanIndicatorLayers.Remove(indicatorLayer);
                }

                foreach (DocumentLine line in editorControl.Editor.Document.Lines) {
                    line.BackColor = Color.White;
                    line.BorderTopColor = Color.White;
                    line.BorderBottomColor = Color.White;
                    line.Tag = null;
                }
            }
        }


        /// <summary>
        /// This ensures that the last line counts when highlighting the edit differences
        /// </summary>
        private static void AdjustDiffLineOffsets(SyntaxEditor editor, Diff.Item[] diffs) {
            // A StartB at or past the end is pulled back to the last line: in a 3-line document,
            // StartB 3 becomes 2, so a change at the end still maps to a real line.
            for (int x = 0; x < diffs.Length; x++) {
                if (diffs[x].StartB >= editor.Document.Lines.Count) {
                    diffs[x].StartB = editor.Document.Lines.Count - 1;
                }
            }
        }


        /// <summary>
        /// Indexes the editor's line collection directly, so callers must keep index within 0 to
        /// Lines.Count - 1.
        /// </summary>
        private static DocumentLine GetLine(SyntaxEditor editor, int index) {
            return editor.Document.Lines[index];
        }


        private void LoadDiffs(string[] lines, SyntaxEditor editor, Diff.Item[] diffs) {
            // Painting is suspended for the whole pass and resumed in finally, so the editor
            // repaints once even if a step throws.
            editor.SuspendPainting();
            try {
                int lineDiffType;
                // diffCount numbers the diff items in order and is stored in each tagged line's
                // DiffData, so every line of a block shares its block's number.
                int diffBlockId = 0;
                int diffCount = 0;
                foreach (Diff.Item diff in diffs) {
                    lineDiffType = (int) GetdifferenceMaskt(diff);
                    if (lineDiffType == differenceMasktInsert) {
                        for (int i = diff.StartB; i < diff.StartB + diff.insertedB; i++) {
                            diffBlockId = lineDiffType | differenceMasktIsBlock;
                            if (i == diff.StartB) {
                                diffBlockId = diffBlockId | differenceMasktBlockStart;
                            }
                            if (i == diff.StartB + diff.insertedB - 1) {
                                diffBlockId = diffBlockId | differenceMasktBlockEnd;
                            }
                            DocumentLine line = GetLine(editor, i);
                            line.Tag = new DiffData(diffCount, diffBlockId);
                            line.BackColor = differenceMasktToColor(diffBlockId);
                            SetLineBorders(line, diffBlockId);
                        }
                        // One span covers the whole block, from the start of its first line to the
                        // end of its last, so it includes the line breaks in between.
                        int lineOffset = GetLine(editor, diff.StartB).StartOffset;
                        int lineLength = GetLine(editor, diff.StartB + diff.insertedB - 1).EndOffset - lineOffset;
                        if (lineLength > 0) {
                            editor.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(this.insertStyle.Key, this.insertStyle), lineOffset, lineLength);
                        }
                    } else if (lineDiffType == differenceMasktDelete) {
                        int lineOffset = GetLine(editor, diff.StartB).StartOffset;
                        // With insertedB 0 the end line is StartB - 1; the guard keeps index -1
                        // from being read when StartB is 0, and the length check skips spans that
                        // are empty or negative.
                        int lineLength = (diff.StartB + diff.insertedB > 0) ? GetLine(editor, diff.StartB + diff.insertedB - 1).EndOffset - lineOffset : 0;
                        if (lineLength > 0) {
                            editor.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(this.deleteStyle.Key, this.insertStyle), lineOffset, lineLength);
                        }
                    } else {
                        // Modified blocks are tagged and bordered in the same way as inserts;
                        // their colour comes from the mask through differenceMasktToColor.
                        for (int i = diff.StartB; i < diff.StartB + diff.insertedB; i++) {
                            diffBlockId = lineDiffType | differenceMasktIsBlock;
                            if (i == diff.StartB) {
                                diffBlockId = diffBlockId | differenceMasktBlockStart;
                            }
                            if (i == diff.StartB + diff.insertedB - 1) {
                                diffBlockId = diffBlockId | differenceMasktBlockEnd;
                            }
                            DocumentLine line = GetLine(editor, i);
                            line.Tag = new DiffData(diffCount, diffBlockId);
                            line.BackColor = differenceMasktToColor(diffBlockId);
                            SetLineBorders(line, diffBlockId);
                        }
                        int lineOffset = GetLine(editor, diff.StartB).StartOffset;
                        int lineLength = GetLine(editor, diff.StartB + diff.insertedB - 1).EndOffset - lineOffset;
                        if (lineLength > 0) {
                            editor.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(this.modifyStyle.Key, this.modifyStyle), lineOffset, lineLength);
                        }
                        // Only modified blocks get a character-level pass, since inserts and
                        // deletes have no counterpart line to compare against.
                        PerformCharDiffs(diff, lines, editor);
                    }
                    diffCount++;
                }
            } finally {
                editor.ResumePainting();
            }
        }


        /// <summary>
        /// Compares line StartA + i of the original with line StartB + i of the editor for each i
        /// below the smaller of the two line counts; with 3 deleted and 2 inserted lines only the
        /// first two pairs are compared.
        /// </summary>
        private void PerformCharDiffs(Diff.Item parentDiff, string[] lines, SyntaxEditor editor) {
            int chk = Math.Min(parentDiff.deletedA, parentDiff.insertedB);
            try {
                for (int i = 0; i < chk; i++) {
                    Diff.Item[] diffs = Diff.DiffChars(lines[parentDiff.StartA + i], GetLine(editor, parentDiff.StartB + i).Text, ignoreCase);

                    foreach (Diff.Item diff in diffs) {
                        // Only character runs present in the editor text are marked; each span
                        // starts at the line's start offset plus the run's StartB and spans
                        // insertedB characters.
                        if (diff.insertedB > 0) {
                            editor.Document.SpanIndicatorLayers["CharDiffLayer"].Add(new HighlightingStyleSpanIndicator(this.charDiffStyle.Key, this.charDiffStyle),
                                                           GetLine(editor, parentDiff.StartB + i).StartOffset + diff.StartB, diff.insertedB);
                        }
                    }
                }
            } catch { }
        }


        /// <summary>
        /// Checks insertedB first, so an item with both counts at zero is classed as a deletion;
        /// modification is the fallback when both counts are non-zero.
        /// </summary>
        private static DiffType GetDiffType(Diff.Item diff) {
            if (diff.insertedB == 0) {
                return DiffType.Deletion;
            } else if (diff.deletedA == 0) {
                return DiffType.Insertion;
            } else {
                return DiffType.Modification;
            }
        }


        /// <summary>
        /// Same classification as GetDiffType, returned as the mask bit that LoadDiffs combines
        /// with the block flags.
        /// </summary>
        private static int GetdifferenceMaskt(Diff.Item diff) {
            if (diff.insertedB == 0) {
                return differenceMasktDelete;
            } else if (diff.deletedA == 0) {
                return differenceMasktInsert;
            } else {
                return differenceMasktModify;
            }
        }


        /// <summary>
        /// Tests the insert bit before the delete bit, and any other mask, including the modify
        /// bit, falls through to the modification colour.
        /// </summary>
        private Color differenceMasktToColor(int mask) {
            if ((mask & differenceMasktInsert) == differenceMasktInsert) {
                return insertColor;
            } else if ((mask & differenceMasktDelete) == differenceMasktDelete) {
                return deleteColor;
            } else {
                return modificationColor;
            }
        }


        /// <summary>
        /// Only adds borders: a line that is neither a block start nor a block end keeps whatever
        /// border colours it already has.
        /// </summary>
        private void SetLineBorders(DocumentLine line, int mask) {
            if ((mask & differenceMasktBlockStart) == differenceMasktBlockStart) {
                line.BorderTopColor = borderColor;
            }
            if ((mask & differenceMasktBlockEnd) == differenceMasktBlockEnd) {
                line.BorderBottomColor = borderColor;
            }
        }


        private void gridControlCriteria_DragOver(object sender, System.Windows.Forms.DragEventArgs e) {
            // The effect is reset to None first, so any early exit below refuses the drop.
            e.Effect = System.Windows.Forms.DragDropEffects.None;
            ModelerDC.DragDropData ddd = e.Data.GetData(typeof(ModelerDC.DragDropData)) as ModelerDC.DragDropData;
            if (ddd != null && ddd.Column != null) {
                Point locationPt = new Point(e.X, e.Y);
                GridHitInfo info = gridViewCriteria.CalcHitInfo(gridControlCriteria.PointToClient(locationPt));
                if (info.InColumnPanel) {
                    // Copy is allowed over empty header panel space (no column) or over a column
                    // whose handle is above 0; the column with handle 0 is never a drop target.
                    if (info.Column == null || info.Column.ColumnHandle > 0) {
                        e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                    }
                }
            }
        }


        private void gridControlCriteria_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            ModelerDC.DragDropData ddd = e.Data.GetData(typeof(ModelerDC.DragDropData)) as ModelerDC.DragDropData;
            if (ddd != null && ddd.Column != null) {
                Point locationPt = new Point(e.X, e.Y);
                GridHitInfo info = gridViewCriteria.CalcHitInfo(gridControlCriteria.PointToClient(locationPt));
                // -1 is passed when the pointer is not over a column header; otherwise the target
                // is the visible position of the column under the pointer.
                int colIndex = -1;
                if (info.InColumn && info.Column != null) {
                    colIndex = info.Column.VisibleIndex;
                }
                AddColumnToCriteriaGrid(ddd.Column, colIndex);
            }
        }


        private void gridViewCriteria_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e) {
            // The column with handle 0 keeps the grid's default header drawing and gets no close
            // tag.
            if (e.Column != null && e.Column.ColumnHandle > 0) {
                // The default header is drawn first and the tag is drawn on top; setting Handled
                // afterwards stops the grid from drawing over both.
                e.Painter.DrawObject(e.Info);
                Rectangle ClearColumnButton = DrawSmartTag(sender, e);

                e.Handled = true;
                // While the header is pressed, a press inside the tag's rectangle is recorded
                // together with its hit info; gridViewCriteria_MouseUp acts on these fields and
                // then clears them.
                if (e.Info.State == ObjectState.Pressed) {
                    Point pt = gridControlCriteria.PointToClient(Control.MousePosition);
                    removeButtonClicked = ClearColumnButton.Contains(pt);
                    if (removeButtonClicked) {
                        removeButtonHitInfo = gridViewCriteria.CalcHitInfo(pt);
                    }
                }
            }
        }


        /// <summary>
        /// Loaded once into a static field and shared by every instance, with black turned
        /// transparent on first access.
        /// </summary>
        private static Image Image {
            get {
                if (image == null) {
                    image = Quest.Toad.Properties.Resources.CloseTag;
                    ((System.Drawing.Bitmap) (image)).MakeTransparent(Color.Black);
                }
                return image;
            }
        }


        public bool HasEditorControl {
            get {
                return editorControl != null;
            }
        }


        /// <summary>
        /// Returns the alpha factor for the tag: 0.4 at rest, 0.6 when the header is hot, and 0.9
        /// or 0.8 when it is pressed with the mouse inside or outside the tag.
        /// </summary>
        private static float GetTransparency(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e, Rectangle destRect) {
            Point pt = ((DevExpress.XtraGrid.Views.Grid.GridView) sender).GridControl.PointToClient(Control.MousePosition);

            float transparency = 0.4f;
            switch (e.Info.State) {
            case DevExpress.Utils.Drawing.ObjectState.Hot:
                transparency = 0.6f;
                break;
            case DevExpress.Utils.Drawing.ObjectState.Pressed:
                if (destRect.Contains(pt)) {
                    transparency = 0.9f;
                } else {
                    transparency = 0.8f;
                }
                break;
            }
            return transparency;
        }


        private static Rectangle DrawSmartTag(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e) {
            Color origForeColor = e.Appearance.ForeColor;
            Rectangle bounds = e.Bounds;
            // The tag sits 2 pixels in from the header's right edge and aligns with the top of the
            // header's info area; for a header spanning x 100 to 180 with a 16-pixel image, it
            // starts at x 162.
            Point location = new Point(bounds.X + bounds.Width - Image.Width - 2, e.Info.TopLeft.Y);
            Rectangle destRect = new Rectangle(location, Image.Size);


            float transparency = GetTransparency(sender, e, destRect);
            // The diagonal scales red, green and blue by the negated fore-colour components and
            // alpha by the transparency factor; for a black fore colour (0,0,0) all three colour
            // channels are scaled by zero.
            float[][] matrixItems ={ 
									new float[] {-origForeColor.R, 0, 0, 0, 0},
									new float[] {0, -origForeColor.G, 0, 0, 0},
									new float[] {0, 0, -origForeColor.B, 0, 0},
									new float[] {0, 0, 0, transparency, 0}, 
									new float[] {0, 0, 0, 0, 1}
									};

            ColorMatrix colorMatrix = new ColorMatrix(matrixItems);
            ImageAttributes attr = new ImageAttributes();
            using (attr) {
                attr.ClearColorKey();
                attr.SetColorMatrix(colorMatrix);
                e.Cache.Paint.DrawImage(e.Graphics, Image, destRect, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, attr);
            }
            // The rectangle returned is used for hit testing the press, so it must match where the
            // image was drawn.
            return destRect;
        }


        private void gridViewCriteria_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Acts only on a left-button release after a press was recorded inside a close tag,
            // then clears both fields so the next release does nothing.
            if (removeButtonClicked && e.Button == MouseButtons.Left) {
                // Only GridColumnWithTagClass columns can be removed this way; a press on any
                // other column is just cleared.
                GridColumnWithTagClass gcwt = removeButtonHitInfo.Column as GridColumnWithTagClass;
                if (gcwt != null) {
                    RemoveColumnFromCriteriaGrid(gcwt);
                }
                removeButtonClicked = false;
                removeButtonHitInfo = null;
            }
        }


        private void SetPanelModeVisibility() {
            // The mode panel is shown only while IsHeterogeneousQuery is true.
            panelMode.Visible = IsHeterogeneousQuery;
        }


        private void panelMode_Paint(object sender, PaintEventArgs e) {
            // Each paint of this panel also clears the diagram's background image.
            diagramControl.BackgroundImage = null;
            DevExpress.XtraEditors.PanelControl p = sender as DevExpress.XtraEditors.PanelControl;
            System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
            // After a 90-degree rotation, drawing at (5, -Width) places the title inside the panel
            // and reads it from top to bottom; the saved graphics state is restored so later
            // drawing is not rotated.
            e.Graphics.RotateTransform(90f);
            string titleItem = Global.GetString(typeof(Quest.Toad.Editor.EditorForm), "Cross-Connection Query Mode");
            e.Graphics.DrawString(titleItem, p.Appearance.Font, new SolidBrush(p.Appearance.ForeColor), new PointF(5, -p.Width));
            e.Graphics.Restore(state);
        }


        private void CancelQueryButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // The status caption for the current query is cleared before the cancel runs.
            bsiCurrentQuery.Caption = null;
            Cancel();
        }


        private void AutoSizeButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            AutoResizeTables();
        }


        private void ExplainButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            this.DoExecuteExplainPlan(true);
        }


        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Flips the parent document's ANSI join setting each time the item is clicked.
            ParentDocumentForm.AnsiJoins = !ParentDocumentForm.AnsiJoins;
        }


        private void menuItem1_Click(object sender, System.EventArgs e) {
            ViewActiveObject();
        }


        private void repositoryItemComboBoxSort_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e) {
        }


        private void repositoryItemComboBoxSort_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) {

        }


        private void repositoryItemComboBoxSort_ParseEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e) {

        }


        /// <summary>
        /// Exposes the status bar item whose caption CancelQueryButton_ItemClick clears.
        /// </summary>
        public DevExpress.XtraBars.BarStaticItem CurrentQueryElapseTime {
            get { return bsiCurrentQuery; }
        }

        public Gui.BarMessageItem MessageItem {
            get { return bsiMessage; }
        }


    }
}
