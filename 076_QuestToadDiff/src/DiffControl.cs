/*
 * Shows two texts side by side, finds their line differences and keeps both panes scrolled to
 * matching places. Diff.DiffText fills the diffs array, and loadDiffs then tags every affected
 * DocumentLine with a DiffData holding the entry's array index and a bit mask. The same pass
 * colours those lines and adds highlighting spans, plus character-level spans for modified lines.
 * The tags drive the margin painting, the connector lines drawn in the centre panel and
 * SynchScroll, which uses the tag under the centre row to line up the other pane; the
 * synchScrolling flag stops the two panes from driving each other in a loop. The colours and
 * styles are static, so legend edits apply to every instance in the process, and navigation needs
 * RefreshDiffs to have run with both panes non-empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.WinUICore;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using ScrollBar=ActiproSoftware.WinUICore.ScrollBar;

namespace Quest.Toad.Diff
{
    using Diff = Quest.Toad.QueryBuilder.Diff;

    // ReSharper disable once ClassTooLarge
    public sealed partial class DiffControl : BaseUserControl
    {
        #region default colors

        /// <summary>
        /// Factory colours; the style dialogs offer them as the reset value, and the current
        /// colours below start from them.
        /// </summary>
        private static Color DefaultBorderColor = Color.Black;

        private static Color DefaultDelColor = Color.LightSalmon;

        private static Color DefaultInsColor = Color.PaleGreen;

        private static Color DefaultModColor = Color.PaleTurquoise;

        private static Color DefaultCharDiffColor = Color.Yellow;

        /// <summary>
        /// The current colours are static, so a colour picked in one control's legend dialog is
        /// used by every DiffControl, and by any control constructed later.
        /// </summary>
        private static Color BorderColor = DefaultBorderColor;

        private static Color DelColor = DefaultDelColor;

        private static Color InsColor = DefaultInsColor;

        private static Color ModColor = DefaultModColor;

        private static Color CharDiffColor = DefaultCharDiffColor;

        #endregion

        /// <summary>
        /// Static, yet every constructor builds new objects for them, so the legend dialogs always
        /// edit the styles made by the most recently constructed control.
        /// </summary>
        private static HighlightingStyle InsertStyle;
        private static HighlightingStyle DeleteStyle;
        private static HighlightingStyle ModifyStyle;
        private static HighlightingStyle CharDiffStyle;

        /// <summary>
        /// Null until RefreshDiffs first runs with both panes non-empty; DiffData.DiffIndex indexes
        /// this array, so it must stay in step with the line tags.
        /// </summary>
        private Diff.Item[] diffs;

        /// <summary>
        /// Fraction of the control width given to the left panel; the default of .44 is replaced on
        /// Load and whenever the splitter is released.
        /// </summary>
        private double leftPercent = .44;

        /// <summary>
        /// Passed to Diff.DiffText only; changing these has no effect until RefreshDiffs runs
        /// again.
        /// </summary>
        private bool trimSpaces;
        private bool ignoreSpaces;
        private bool ignoreCase;

        /// <summary>
        /// centerY is the pixel offset of the centre marker below the editor text area; centerLine
        /// is the row offset from the first visible row that navigation and syncing treat as the
        /// centre. Both are set by resetCenterY.
        /// </summary>
        private int centerY;
        private int centerLine = 0;
        /// <summary>
        /// Position of the splitter grip image in pnlCenter; rectSplitterImage is its 16x16 hit
        /// area for the mouse handlers.
        /// </summary>
        private static Point ptSplitterImage = new Point(16, 6);
        private Rectangle rectSplitterImage = new Rectangle(ptSplitterImage, new Size(16, 16));

        /// <summary>
        /// Set while one pane is being moved to follow the other; both the vertical and the
        /// horizontal scroll handlers skip their own syncing while it is true.
        /// </summary>
        private bool synchScrolling;

        /// <summary>
        /// First visible display row seen by the last vertical scroll event of each editor; the
        /// next event subtracts it to get the number of rows moved.
        /// </summary>
        private int fileAOldIndex;
        private int fileBOldIndex;

        /// <summary>
        /// Splitter drag state: xStartPos is the press x, xPos the latest mouse x, and each timer
        /// tick applies the difference between them to the left panel.
        /// </summary>
        private bool splitting;
        private int xStartPos;
        private int xPos;
        
        /// <summary>
        /// List of indexes of diffs visible in the view
        /// </summary>
        private List<int> visibleDiffs = new List<int>();

        // flags
        // 00000001 = insert
        // 00000010 = delete
        // 00000100 = modify
        // 00001000 = is part of block
        // 00010000 = block start
        // 00100000 = block end
        //
        private const int dmInsert = 0x01;
        private const int dmDelete = 0x02;
        private const int dmModify = 0x04;

        /// <summary>
        /// Block bits appear only on lines inside a side's changed range; the other side of a pure
        /// insertion or deletion gets a single tag carrying just the kind bit, marking the line
        /// where the gap sits.
        /// </summary>
        private const int dmIsBlock = 0x08;
        private const int dmBlockStart = 0x10;
        private const int dmBlockEnd = 0x20;


        /// <summary>
        /// Kept boxed in DocumentLine.Tag; a DiffMask of 0 means no diff, which is what
        /// GetDiffDataAtCenterLine returns for an untagged row.
        /// </summary>
        private struct DiffData
        {
            public int DiffIndex;
            public int DiffMask;

            public DiffData(int diffIndex, int diffMask)
            {
                DiffIndex = diffIndex;
                DiffMask = diffMask;
            }
        }

        /// <summary>
        /// Left is file A (edFileA, StartA, deletedA); Right is file B (edFileB, StartB,
        /// insertedB).
        /// </summary>
        private enum MasterSide
        {
            Left = 0,
            Right = 1
        }

        /// <summary>
        /// Same classification as GetDiffMask, used where only the kind matters, such as the
        /// connector heights.
        /// </summary>
        private enum DiffType
        {
            Deletion = 0,
            Insertion = 1,
            Modification = 2
        }

        // ReSharper disable once LongMethod
        public DiffControl()
        {
            // The layer keys added here must match the names that loadDiffs and PerformCharDiffs
            // look up.
            InitializeComponent();
            edFileA.Document.SpanIndicatorLayers.Add(new SpanIndicatorLayer("CharDiffLayer", 1));
            edFileA.Document.SpanIndicatorLayers.Add(new SpanIndicatorLayer("LineDiffLayer", 0));
            edFileB.Document.SpanIndicatorLayers.Add(new SpanIndicatorLayer("CharDiffLayer", 1));
            edFileB.Document.SpanIndicatorLayers.Add(new SpanIndicatorLayer("LineDiffLayer", 0));
            // Built from the current static colours, so colours survive into new instances, but
            // bold, italic, strikeout and underline start out unset on each new style.
            InsertStyle = new HighlightingStyle("InsertStyle", "InsertStyle", Color.Black, InsColor);
            DeleteStyle = new HighlightingStyle("DeleteStyle", "DeleteStyle", Color.Black, DelColor);
            ModifyStyle = new HighlightingStyle("ModifyStyle", "ModifyStyle", Color.Black, ModColor);
            CharDiffStyle = new HighlightingStyle("CharDiffStyle", "CharDiffStyle", Color.Black, CharDiffColor);

            // Both combo lists start from the shared recent-files list.
            RefreshFileComboBoxes();

            helpTopicProvider.SetHelpTopic(this, @"Diff_Viewer\Compare_Differences_in_Files.htm");
        }

        /// <summary>
        /// Each side is recorded in the recent list before loading, so a name whose load throws
        /// still shows in the combo. An InformationException from side A stops the method before
        /// side B is touched.
        /// </summary>
        public void CompareFiles(string fileNameA, string fileNameB)
        {
            selectFile(MasterSide.Left, fileNameA);
            loadFile(MasterSide.Left, fileNameA);

            selectFile(MasterSide.Right, fileNameB);
            loadFile(MasterSide.Right, fileNameB);

            RefreshDiffs();
        }

        /// <summary>
        /// The combo text is set to the empty description, which replaces any file name shown
        /// before.
        /// </summary>
        public void CompareStrings(string stringA, string stringB)
        {
            loadString(MasterSide.Left, stringA, string.Empty);
            loadString(MasterSide.Right, stringB, string.Empty);

            RefreshDiffs();
        }

        public void CompareStrings(string stringA, string descA, string stringB, string descB)
        {
            loadString(MasterSide.Left, stringA, descA);
            loadString(MasterSide.Right, stringB, descB);

            RefreshDiffs();
        }

        /// <summary>
        /// Both documents get the same language object, so the two panes highlight alike.
        /// </summary>
        public void SetSyntaxLanguage(string languageKey)
        {
            SyntaxLanguage language = EditorLanguages.LanguageForKey(languageKey);
            edFileA.Document.Language = language;
            edFileB.Document.Language = language;
        }

        /// <summary>
        /// Keeps the left text and replaces only the right, then compares again.
        /// </summary>
        public void AddRightSideString(string stringB)
        {
            loadString(MasterSide.Right, stringB, String.Empty);
            RefreshDiffs();
        }

        public void AddRightSideString(string stringB, string descB)
        {
            loadString(MasterSide.Right, stringB, descB);
            RefreshDiffs();
        }

        /// <summary>
        /// Gets or sets the TrimSpaces
        /// </summary>
        public bool TrimSpaces
        {
            set
            {
                trimSpaces = value;
            }

            get
            {
                return trimSpaces;
            }
        }

        /// <summary>
        /// Gets or sets the IgnoreSpaces
        /// </summary>
        public bool IgnoreSpaces
        {
            set
            {
                ignoreSpaces = value;
            }

            get
            {
                return ignoreSpaces;
            }
        }

        /// <summary>
        /// Gets or sets the IgnoreCase
        /// </summary>
        public bool IgnoreCase
        {
            set
            {
                ignoreCase = value;
            }

            get
            {
                return ignoreCase;
            }
        }

        /// <summary>
        /// Acts on the right pane only when it has focus, and on the left otherwise. Only the
        /// chosen pane is scrolled here; the other one follows through its vertical scroll handler.
        /// </summary>
        public void NextDiff()
        {
            if (diffs != null)
            {
                if (edFileB.Focused)
                {
                    int nextRightDiff = NextDiffStartLine(MasterSide.Right, edFileB);
                    // NextDiffStartLine returns -1 when nothing lies below the centre row; only a
                    // positive line is scrolled to.
                    if (nextRightDiff > 0)
                    {
                        ScrollToCenterLine(edFileB, nextRightDiff);
                    }
                }
                else
                {
                    int nextLeftDiff = NextDiffStartLine(MasterSide.Left, edFileA);
                    if (nextLeftDiff > 0)
                    {
                        ScrollToCenterLine(edFileA, nextLeftDiff);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of NextDiff, searching upward from the centre row.
        /// </summary>
        public void PrevDiff()
        {
            if (diffs != null)
            {
                if (edFileB.Focused)
                {
                    int prevRightDiff = PrevDiffStartLine(MasterSide.Right, edFileB);
                    if (prevRightDiff > 0)
                    {
                        ScrollToCenterLine(edFileB, prevRightDiff);
                    }
                }
                else
                {
                    int prevLeftDiff = PrevDiffStartLine(MasterSide.Left, edFileA);
                    if (prevLeftDiff > 0)
                    {
                        ScrollToCenterLine(edFileA, prevLeftDiff);
                    }
                }
            }
        }

        /// <summary>
        /// Both names and texts are read before either side is written, because each write
        /// overwrites a value the other side still needs.
        /// </summary>
        public void SwapSides()
        {
            if (CanSwapSides)
            {
                string nameFileA = cbFileA.Text;
                string docTextFileA = edFileA.Document.Text;

                string nameFileB = cbFileB.Text;
                string docTextFileB = edFileB.Document.Text;

                // selectFile adds any non-empty combo text to the recent list, including a
                // description set by CompareStrings.
                selectFile(MasterSide.Left, nameFileB);
                edFileA.Document.Text = docTextFileB;

                selectFile(MasterSide.Right, nameFileA);
                edFileB.Document.Text = docTextFileA;

                // CanSwapSides allows a swap when only one side has text; that swap just moves the
                // text across and compares nothing.
                if (FileALoaded && FileBLoaded)
                {
                    RefreshDiffs();
                }
            }
        }

        public bool CanSwapSides
        {
            get
            {
                return FileALoaded || FileBLoaded;
            }
        }

        /// <summary>
        /// Buttons[1] is the second button that the designer adds after the predefined one; other
        /// buttons do nothing here.
        /// </summary>
        private void cbFileA_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button == cbFileA.Properties.Buttons[1])
            {
                // openFileDialog is shared by both sides, so when the text names an existing file,
                // the directory and filter left over from the last use stay in place.
                if (File.Exists(cbFileA.Text))
                {
                    openFileDialog.FileName = cbFileA.Text;
                }
                else
                {
                    openFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                    openFileDialog.Filter = FileAssociations.DialogFilter;
                }

                // Any read error leaves this handler as an InformationException thrown by
                // loadFile.
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    selectFile(MasterSide.Left, openFileDialog.FileName);
                    loadFile(MasterSide.Left, openFileDialog.FileName);
                    
                    // With only one side filled, just the scrollbar ranges are updated for the new
                    // text.
                    if (FileALoaded && FileBLoaded)
                    {
                        RefreshDiffs();
                    }
                    else
                    {
                        resetScrollbars();
                    }
                }
            }
        }
        
        /// <summary>
        /// Same as the file A handler, applied to the right side.
        /// </summary>
        private void cbFileB_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button == cbFileB.Properties.Buttons[1])
            {
                if (File.Exists(cbFileB.Text))
                    openFileDialog.FileName = cbFileB.Text;
                else 
                {
                    openFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                    openFileDialog.Filter = FileAssociations.DialogFilter;
                }

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    selectFile(MasterSide.Right, openFileDialog.FileName);
                    loadFile(MasterSide.Right, openFileDialog.FileName);

                    if (FileALoaded && FileBLoaded)
                    {
                        RefreshDiffs();
                    }
                    else
                    {
                        resetScrollbars();
                    }
                }
            }
        }

        /// <summary>
        /// Based only on text length, so an empty file or an empty string counts as not loaded and
        /// blocks comparison.
        /// </summary>
        private bool FileALoaded
        {
            get
            {
                return edFileA.Document.Length > 0;
            }
        }

        private bool FileBLoaded
        {
            get
            {
                return edFileB.Document.Length > 0;
            }
        }

        /// <summary>
        /// Sets the combo text even for an empty name, but only a non-empty name goes into the
        /// recent list and rebuilds both combo lists.
        /// </summary>
        private void selectFile(MasterSide side, string fileName)
        {
            if (side == MasterSide.Left)
            {
                cbFileA.Text = fileName;
            }
            else
            {
                cbFileB.Text = fileName;
            }

            if (fileName.Length > 0)
            {
                DiffSettings.Instance.RecentFiles.Add(fileName);
                RefreshFileComboBoxes();
            }
        }

        /// <summary>
        /// Reads the whole file with StreamReader's default UTF-8 handling and byte-order-mark
        /// detection. Any failure is rethrown as an InformationException that carries only the
        /// original message, and the editor keeps its previous text.
        /// </summary>
        private void loadFile(MasterSide side, string fileName)
        {
            try
            {
                string text;
                using (StreamReader stream = new StreamReader(fileName))
                {
                    text = stream.ReadToEnd();
                }

                if (side == MasterSide.Left)
                {
                    edFileA.Document.Text = text;
                }
                else
                {
                    edFileB.Document.Text = text;
                }
            }
            catch (Exception ex)
            {
                throw new InformationException(ex.Message);
            }
        }

        /// <summary>
        /// Unlike selectFile, this records nothing in the recent list.
        /// </summary>
        private void loadString(MasterSide side, string value, string desc)
        {
            if (side == MasterSide.Left)
            {
                cbFileA.Text = desc;
                edFileA.Document.Text = value;
            }
            else
            {
                cbFileB.Text = desc;
                edFileB.Document.Text = value;
            }
        }

        /// <summary>
        /// Both combos list the same recent files, so a file picked on one side is offered on the
        /// other.
        /// </summary>
        private void RefreshFileComboBoxes()
        {
            cbFileA.Properties.Items.Clear();
            cbFileA.Properties.Items.AddRange(DiffSettings.Instance.RecentFiles.ToArray());
            
            cbFileB.Properties.Items.Clear();
            cbFileB.Properties.Items.AddRange(DiffSettings.Instance.RecentFiles.ToArray());
        }

        /// <summary>
        /// When either side is empty, diffs keeps the result of the last comparison; only the
        /// scrollbars are updated.
        /// </summary>
        public void RefreshDiffs()
        {
            if (FileALoaded && FileBLoaded)
            {
                diffs = Diff.DiffText(edFileA.Document.Text, edFileB.Document.Text, TrimSpaces, IgnoreSpaces, IgnoreCase);
                // This must run before loadDiffs, which indexes Lines[StartA] and Lines[StartB]
                // for the anchor tags.
                AdjustDiffLineOffsets();
                loadDiffs(edFileA.Document.Text, edFileB.Document.Text, diffs);
            }
            resetScrollbars();
        }

        /// <summary>
        /// Clamps each start to the last line of its document, so an entry that begins past the end
        /// of the text anchors on the final line. For example, with 10 lines in A, a StartA of 10
        /// becomes 9. Only the starts change; the counts stay as they are, and both documents have
        /// at least one line because RefreshDiffs checks that first.
        /// </summary>
        private void AdjustDiffLineOffsets()
        {
            for (int cnt = 0; cnt < diffs.Length; cnt++)
            {
                if (diffs[cnt].StartA >= edFileA.Document.Lines.Count)
                {
                    diffs[cnt].StartA = edFileA.Document.Lines.Count - 1;
                }

                if (diffs[cnt].StartB >= edFileB.Document.Lines.Count)
                {
                    diffs[cnt].StartB = edFileB.Document.Lines.Count - 1;
                }
            }
        }

        /// <summary>
        /// Painting stays suspended while tags and colours are applied, and the finally block
        /// always resumes it and refreshes the scrollbars, centre marker and connectors, even if a
        /// step throws.
        /// </summary>
        private void loadDiffs(string fileA, string fileB, Diff.Item[] diffs)
        {
            edFileA.SuspendPainting();
            edFileB.SuspendPainting();
            try
            {
                // Puts the compared texts back into the editors before any lines are tagged.
                edFileA.Document.Text = fileA;
                edFileB.Document.Text = fileB;

                int diffMask;
                int mask = 0;
                // index counts the entries in foreach order, so it equals each entry's position in
                // diffs and can be used as DiffData.DiffIndex.
                int index = 0;
                int leftStartOffset;
                int leftLength;

                foreach (Diff.Item diff in diffs)
                {
                    diffMask = GetDiffMask(diff);
                    // A pure insertion tags one anchor line on the left with only dmInsert and a
                    // top border, and marks the inserted range on the right as a block.
                    if (diffMask == dmInsert)
                    {
                        edFileA.Document.Lines[diff.StartA].Tag = new DiffData(index, GetDiffMask(diff));
                        edFileA.Document.Lines[diff.StartA].BorderTopColor = BorderColor;

                        for (int rightCnt = diff.StartB; rightCnt < diff.StartB + diff.insertedB; rightCnt++)
                        {
                            mask = diffMask | dmIsBlock;
                            if (rightCnt == diff.StartB)
                            {
                                mask |= dmBlockStart;
                            }
                            if (rightCnt == diff.StartB + diff.insertedB - 1)
                            {
                                mask |= dmBlockEnd;
                            }

                            edFileB.Document.Lines[rightCnt].Tag = new DiffData(index, mask);
                            edFileB.Document.Lines[rightCnt].BackColor = DiffMaskToColor(mask);
                            SetLineBorders(edFileB.Document.Lines[rightCnt], mask);
                        }

                        // highlight inserted diffs
                        if (SpanIndicatorRequired(InsertStyle))
                        {
                            // The span runs from the start of the block's first line to the end of
                            // its last line; a length of 0 (a block of empty lines) adds no span.
                            leftStartOffset = edFileB.Document.Lines[diff.StartB].StartOffset;
                            leftLength = edFileB.Document.Lines[diff.StartB + diff.insertedB - 1].EndOffset - leftStartOffset;
                            if (leftLength > 0)
                            {
                                edFileB.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(InsertStyle.Key, InsertStyle), leftStartOffset, leftLength);
                            }
                        }
                    }
                    else if (diffMask == dmDelete)
                    {
                        edFileB.Document.Lines[diff.StartB].Tag = new DiffData(index, diffMask);
                        edFileB.Document.Lines[diff.StartB].BorderTopColor = BorderColor;

                        for (int leftCnt = diff.StartA; leftCnt < diff.StartA + diff.deletedA; leftCnt++)
                        {
                            mask = diffMask | dmIsBlock;
                            if (leftCnt == diff.StartA)
                            {
                                mask |= dmBlockStart;
                            }
                            if (leftCnt == diff.StartA + diff.deletedA - 1)
                            {
                                mask |= dmBlockEnd;
                            }

                            edFileA.Document.Lines[leftCnt].Tag = new DiffData(index, mask);
                            edFileA.Document.Lines[leftCnt].BackColor = DiffMaskToColor(mask);
                            SetLineBorders(edFileA.Document.Lines[leftCnt], mask);
                        }

                        // highlight deleted diffs
                        if (SpanIndicatorRequired(DeleteStyle))
                        {
                            leftStartOffset = edFileA.Document.Lines[diff.StartA].StartOffset;
                            leftLength = edFileA.Document.Lines[diff.StartA + diff.deletedA - 1].EndOffset - leftStartOffset;
                            if (leftLength > 0)
                            {
                                edFileA.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(DeleteStyle.Key, DeleteStyle), leftStartOffset, leftLength);
                            }
                        }
                    }
                    else
                    {
                        for (int leftCnt = diff.StartA; leftCnt < diff.StartA + diff.deletedA; leftCnt++)
                        {
                            mask = diffMask | dmIsBlock;
                            if (leftCnt == diff.StartA)
                            {
                                mask |= dmBlockStart;
                            }
                            if (leftCnt == diff.StartA + diff.deletedA - 1)
                            {
                                mask |= dmBlockEnd;
                            }

                            edFileA.Document.Lines[leftCnt].Tag = new DiffData(index, mask);
                            edFileA.Document.Lines[leftCnt].BackColor = DiffMaskToColor(mask);
                            SetLineBorders(edFileA.Document.Lines[leftCnt], mask);
                        }

                        // highlight modified diffs
                        if (SpanIndicatorRequired(ModifyStyle))
                        {
                            leftStartOffset = edFileA.Document.Lines[diff.StartA].StartOffset;
                            leftLength = edFileA.Document.Lines[diff.StartA + diff.deletedA - 1].EndOffset - leftStartOffset;
                            if (leftLength > 0)
                            {
                                edFileA.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(ModifyStyle.Key, ModifyStyle), leftStartOffset, leftLength);
                            }
                        }

                        for (int rightCnt = diff.StartB; rightCnt < diff.StartB + diff.insertedB; rightCnt++)
                        {
                            mask = diffMask | dmIsBlock;
                            if (rightCnt == diff.StartB)
                            {
                                mask |= dmBlockStart;
                            }
                            if (rightCnt == diff.StartB + diff.insertedB - 1)
                            {
                                mask |= dmBlockEnd;
                            }

                            edFileB.Document.Lines[rightCnt].Tag = new DiffData(index, mask);
                            edFileB.Document.Lines[rightCnt].BackColor = DiffMaskToColor(mask);
                            SetLineBorders(edFileB.Document.Lines[rightCnt], mask);
                        }

                        // highlight modified diffs
                        if (SpanIndicatorRequired(ModifyStyle))
                        {
                            leftStartOffset = edFileB.Document.Lines[diff.StartB].StartOffset;
                            leftLength = edFileB.Document.Lines[diff.StartB + diff.insertedB - 1].EndOffset - leftStartOffset;
                            if (leftLength > 0)
                            {
                                edFileB.Document.SpanIndicatorLayers["LineDiffLayer"].Add(new HighlightingStyleSpanIndicator(ModifyStyle.Key, ModifyStyle), leftStartOffset, leftLength);
                            }
                        }

                        // This runs after both line blocks are tagged; the character spans go on
                        // the separate CharDiffLayer.
                        PerformCharDiffs(diff);
                    }
                    index++;
                }
            }
            finally
            {
                edFileA.ResumePainting();
                edFileB.ResumePainting();

                resetScrollbars();
                resetCenterY();
                pnlCenter.Invalidate();
            }
        }

        /// <summary>
        /// Pairs lines by position inside the block, up to the shorter side's count, so extra lines
        /// on the longer side get no character highlighting. Only IgnoreCase is passed; the trim
        /// and ignore-spaces options have no effect at this level.
        /// </summary>
        private void PerformCharDiffs(Diff.Item parentDiff)
        {
            int minLines = Math.Min(parentDiff.deletedA, parentDiff.insertedB);
            Diff.Item[] charDiffs;

            for (int cnt = 0; cnt < minLines; cnt++)
            {
                charDiffs = Diff.DiffChars(edFileA.Document.Lines[parentDiff.StartA + cnt].Text, edFileB.Document.Lines[parentDiff.StartB + cnt].Text, IgnoreCase);

                foreach (Diff.Item diff in charDiffs)
                {
                    if (diff.deletedA > 0)
                    {
                        // Character positions are relative to the line, so the line start offset
                        // is added. A line at offset 100 with StartA 1 and deletedA 1 is
                        // highlighted at offset 101 for 1 character.
                        edFileA.Document.SpanIndicatorLayers["CharDiffLayer"].Add(new HighlightingStyleSpanIndicator(CharDiffStyle.Key, CharDiffStyle), edFileA.Document.Lines[parentDiff.StartA + cnt].StartOffset + diff.StartA, diff.deletedA);
                    }
                    if (diff.insertedB > 0)
                    {
                        edFileB.Document.SpanIndicatorLayers["CharDiffLayer"].Add(new HighlightingStyleSpanIndicator(CharDiffStyle.Key, CharDiffStyle), edFileB.Document.Lines[parentDiff.StartB + cnt].StartOffset + diff.StartB, diff.insertedB);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for every style, so every line-level span is always added.
        /// </summary>
        private bool SpanIndicatorRequired(HighlightingStyle style)
        {
            return true;
        }

        /// <summary>
        /// insertedB is tested first, so an entry with both counts at zero counts as a deletion.
        /// </summary>
        private DiffType GetDiffType(Diff.Item diff)
        {
            if (diff.insertedB == 0)
            {
                return DiffType.Deletion;
            }
            if (diff.deletedA == 0)
            {
                return DiffType.Insertion;
            }
            return DiffType.Modification;
        }

        /// <summary>
        /// Returns exactly one kind bit, tested in the same order as GetDiffType.
        /// </summary>
        private int GetDiffMask(Diff.Item diff)
        {
            if (diff.insertedB == 0)
            {
                return dmDelete;
            }
            if (diff.deletedA == 0)
            {
                return dmInsert;
            }
            return dmModify;
        }

        /// <summary>
        /// Reads the current static colours, so the result follows any legend change made so far.
        /// </summary>
        private Color DiffMaskToColor(int mask)
        {
            if ((mask & dmInsert) == dmInsert)
            {
                return InsColor;
            }
            if ((mask & dmDelete) == dmDelete)
            {
                return DelColor;
            }
            return ModColor;
        }

        /// <summary>
        /// Only the first and last lines of a block get borders; inner lines get none, and a
        /// one-line block gets both.
        /// </summary>
        private void SetLineBorders(DocumentLine line, int mask)
        {
            if ((mask & dmBlockStart) == dmBlockStart)
            {
                line.BorderTopColor = BorderColor;
            }
            if ((mask & dmBlockEnd) == dmBlockEnd)
            {
                line.BorderBottomColor = BorderColor;
            }
        }

        /// <summary>
        /// Shared by both editors through the designer wiring, so it works on the sender's
        /// document. The margin shows one-based line numbers.
        /// </summary>
        private void edFileA_UserMarginPaint(object sender, UserMarginPaintEventArgs e)
        {
            e.Text = (e.DocumentLineIndex + 1).ToString();

            if (((SyntaxEditor) sender).Document.Lines[e.DocumentLineIndex].Tag != null)
            {
                // Every tag set in this control is a DiffData, so the unboxing cast holds.
                DiffData diff = (DiffData) ((SyntaxEditor) sender).Document.Lines[e.DocumentLineIndex].Tag;

                using (Pen borderPen = new Pen(BorderColor))
                {
                    //draw indicator rectangle
                    if ((diff.DiffMask & dmIsBlock) != dmIsBlock)
                    {
                        // An anchor line with no block bit only gets a rule at its top, showing
                        // where the other side's block sits.
                        e.Graphics.DrawLine(borderPen, e.DisplayLineBounds.Left, e.DisplayLineBounds.Top, e.DisplayLineBounds.Right, e.DisplayLineBounds.Top);
                    }
                    else
                    {
                        if ((diff.DiffMask & dmDelete) == dmDelete)
                        {
                            using (SolidBrush borderBrush = new SolidBrush(DelColor))
                            {
                                e.Graphics.FillRectangle(borderBrush, e.DisplayLineBounds);
                            }
                        }
                        else if ((diff.DiffMask & dmInsert) == dmInsert)
                        {
                            using (SolidBrush borderBrush = new SolidBrush(InsColor))
                            {
                                e.Graphics.FillRectangle(borderBrush, e.DisplayLineBounds);
                            }
                        }
                        else
                        {
                            using (SolidBrush borderBrush = new SolidBrush(ModColor))
                            {
                                e.Graphics.FillRectangle(borderBrush, e.DisplayLineBounds);
                            }
                        }

                        if ((diff.DiffMask & dmBlockStart) == dmBlockStart)
                        {
                            e.Graphics.DrawLine(borderPen, e.DisplayLineBounds.Left, e.DisplayLineBounds.Top, e.DisplayLineBounds.Right, e.DisplayLineBounds.Top);
                        }
                        if ((diff.DiffMask & dmBlockEnd) == dmBlockEnd)
                        {
                            // Drawn at Bottom - 1 so the rule stays inside this line's bounds.
                            e.Graphics.DrawLine(borderPen, e.DisplayLineBounds.Left, e.DisplayLineBounds.Bottom - 1, e.DisplayLineBounds.Right, e.DisplayLineBounds.Bottom - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maximum is display lines minus visible rows plus one: 100 lines with 30 visible give 71,
        /// and LargeChange is 30. A bar is enabled only when its document has more lines than
        /// visible rows.
        /// </summary>
        private void resetScrollbars()
        {
            vsbFileA.Minimum = 0;
            vsbFileA.Maximum = edFileA.SelectedView.DisplayLines.Count - edFileA.SelectedView.VisibleDisplayLineCount + 1;
            vsbFileA.LargeChange = edFileA.SelectedView.VisibleDisplayLineCount;
            vsbFileA.Enabled = (edFileA.Document.Lines.Count > edFileA.SelectedView.VisibleDisplayLineCount);

            vsbFileB.Minimum = 0;
            vsbFileB.Maximum = edFileB.SelectedView.DisplayLines.Count - edFileB.SelectedView.VisibleDisplayLineCount + 1;
            vsbFileB.LargeChange = edFileB.SelectedView.VisibleDisplayLineCount;
            vsbFileB.Enabled = (edFileB.Document.Lines.Count > edFileB.SelectedView.VisibleDisplayLineCount);
        }

        /// <summary>
        /// With 20 visible rows of height 15, centerLine becomes 10 and centerY 150, and centerLine
        /// is then decremented to 9. Only edFileA is measured, and the result is used for both
        /// panes.
        /// </summary>
        private void resetCenterY()
        {
            centerLine = edFileA.SelectedView.VisibleDisplayLineCount / 2;
            centerY = centerLine * edFileA.SelectedView.DisplayLineHeight;
            centerLine--;
        }

        /// <summary>
        /// Stores the current split as a ratio so that later resizes keep the proportion.
        /// </summary>
        private void resetPanelPercent()
        {
            leftPercent = (double) pnlLeft.Width / Width;
        }

        /// <summary>
        /// Only the left width is set; the layout from the resources places the other panels.
        /// </summary>
        private void resizePanelsPercent()
        {
            pnlLeft.Width = (int) (Width * leftPercent);
        }

        /// <summary>
        /// Centre values are computed once the sizes are known, then the panes are split evenly.
        /// </summary>
        private void DiffControl_Load(object sender, EventArgs e)
        {
            resetCenterY();
            resizePanelsSame();
        }

        /// <summary>
        /// Example: Width 900 and a 40-pixel centre panel give a 430-pixel left panel and a ratio
        /// of about 0.478.
        /// </summary>
        private void resizePanelsSame()
        {
            pnlLeft.Width = (Width - pnlCenter.Width) / 2;
            resetPanelPercent();
        }

        /// <summary>
        /// Mirrors the editor position into the external scrollbar, then drags the other pane
        /// along. While a sync is in progress it only stores the position, so a scroll caused by
        /// SynchScroll is not re-propagated.
        /// </summary>
        private void edFileA_ViewVerticalScroll(object sender, EditorViewEventArgs e)
        {
            if (!synchScrolling)
            {
                // The external bar takes the editor's own maximum, which can differ from the value
                // that resetScrollbars computed.
                if (vsbFileA.Maximum != edFileA.SelectedView.VerticalScrollBarMaximum)
                {
                    vsbFileA.Maximum = edFileA.SelectedView.VerticalScrollBarMaximum;
                }

                // Written only when it differs, because the bar's ValueChanged handler sets the
                // editor position again.
                if (vsbFileA.Value != edFileA.SelectedView.FirstVisibleDisplayLineIndex)
                {
                    vsbFileA.Value = edFileA.SelectedView.FirstVisibleDisplayLineIndex;
                }

                // The row delta is measured against the index stored on the previous event, so
                // fileAOldIndex must be updated after every scroll, also one made by a sync. A
                // stale value would make the other pane jump.
                SynchScroll(MasterSide.Left, edFileA, edFileB, edFileA.SelectedView.FirstVisibleDisplayLineIndex - fileAOldIndex);
                pnlCenter.Invalidate();
            }
            fileAOldIndex = edFileA.SelectedView.FirstVisibleDisplayLineIndex;
        }

        /// <summary>
        /// Mirror of the file A handler with the roles swapped. Example: a previous top row of 10
        /// and a new one of 13 pass rows = 3.
        /// </summary>
        private void edFileB_ViewVerticalScroll(object sender, EditorViewEventArgs e)
        {
            if (!synchScrolling)
            {
                if (vsbFileB.Maximum != edFileB.SelectedView.VerticalScrollBarMaximum)
                {
                    vsbFileB.Maximum = edFileB.SelectedView.VerticalScrollBarMaximum;
                }

                if (vsbFileB.Value != edFileB.SelectedView.FirstVisibleDisplayLineIndex)
                {
                    vsbFileB.Value = edFileB.SelectedView.FirstVisibleDisplayLineIndex;
                }

                SynchScroll(MasterSide.Right, edFileB, edFileA, edFileB.SelectedView.FirstVisibleDisplayLineIndex - fileBOldIndex);
                pnlCenter.Invalidate();
            }
            fileBOldIndex = edFileB.SelectedView.FirstVisibleDisplayLineIndex;
        }

        /// <summary>
        /// Moving the external bar moves the editor, whose scroll handler then syncs the other
        /// pane; the equality check there stops the loop.
        /// </summary>
        private void vsbFileA_ValueChanged(object sender, EventArgs e)
        {
            edFileA.SelectedView.FirstVisibleDisplayLineIndex = vsbFileA.Value;
        }

        private void vsbFileB_ValueChanged(object sender, EventArgs e)
        {
            edFileB.SelectedView.FirstVisibleDisplayLineIndex = vsbFileB.Value;
        }

        /// <summary>
        /// Chooses the slave position from the master's centre row. An untagged centre row moves
        /// the slave by the same number of rows. A block row aligns the slave to the same offset
        /// within its own block. An anchor row places the slave's block at the centre: its last
        /// line when scrolling down, its first line otherwise.
        /// </summary>
        private void SynchScroll(MasterSide masterSide, SyntaxEditor master, SyntaxEditor slave, int rows)
        {
            // Must be set before the slave is moved; its ViewVerticalScroll handler checks this
            // flag and does not drag the master back, which breaks the feedback loop.
            synchScrolling = true;

            try
            {
                DiffData mstrDiffData = GetDiffDataAtCenterLine(master);
                if (mstrDiffData.DiffMask != 0)
                {
                    Diff.Item mstrDiff = diffs[mstrDiffData.DiffIndex];
                    int mstrStart;
                    int mstrCount;
                    int slvStart;
                    int slvCount;

                    if (masterSide == MasterSide.Left)
                    {
                        mstrStart = mstrDiff.StartA;
                        mstrCount = mstrDiff.deletedA;
                        slvStart = mstrDiff.StartB;
                        slvCount = mstrDiff.insertedB;
                    }
                    else
                    {
                        mstrStart = mstrDiff.StartB;
                        mstrCount = mstrDiff.insertedB;
                        slvStart = mstrDiff.StartA;
                        slvCount = mstrDiff.deletedA;
                    }

                    if ((mstrDiffData.DiffMask & dmIsBlock) == dmIsBlock)
                    {
                        // Example: master block StartA 20 with 5 lines, slave StartB 30 with 2,
                        // top row 15 and centerLine 9. The centre is row 24, so mstrLine is 4 and
                        // slvLine is 34, which is past the slave block and is clamped to 31.
                        int mstrLine = master.SelectedView.FirstVisibleDisplayLineIndex + centerLine - mstrStart;
                        int slvLine = slvStart + mstrLine;
                        // Scrolling down on the last row of the master block also pins the slave
                        // to the end of its block.
                        if ((rows > 0 && mstrLine == (mstrCount - 1)) || (slvLine >= (slvStart + slvCount)))
                        {
                            slvLine = (slvStart + slvCount) - 1;
                        }
                        ScrollToCenterLine(slave, slvLine);
                    }
                    else
                    {
                        if (rows > 0)
                        {
                            ScrollToCenterLine(slave, (slvStart + slvCount) - 1);
                        }
                        else
                        {
                            ScrollToCenterLine(slave, slvStart);
                        }
                    }
                }
                else
                {
                    // A move above the top is clamped to row 0, but one that would go past the
                    // last line leaves the slave where it is.
                    if (slave.SelectedView.FirstVisibleDisplayLineIndex + rows < 0)
                    {
                        slave.SelectedView.FirstVisibleDisplayLineIndex = 0;
                    }
                    else if (slave.SelectedView.FirstVisibleDisplayLineIndex + rows < slave.Document.Lines.Count)
                    {
                        slave.SelectedView.FirstVisibleDisplayLineIndex = slave.SelectedView.FirstVisibleDisplayLineIndex + rows;
                    }
                }
            }
            finally
            {
                synchScrolling = false;
            }
        }

        /// <summary>
        /// Treats the display row index as a document line index, and returns a zero mask when the
        /// row is outside the document or carries no tag.
        /// </summary>
        private DiffData GetDiffDataAtCenterLine(SyntaxEditor ed)
        {
            int centerLineIndex = ed.SelectedView.FirstVisibleDisplayLineIndex + centerLine;
            if ((centerLineIndex >= 0) && (ed.Document.Lines.Count > centerLineIndex) && (ed.Document.Lines[centerLineIndex].Tag != null))
            {
                return (DiffData)ed.Document.Lines[centerLineIndex].Tag;
            }
            return new DiffData(0, 0);
        }

        /// <summary>
        /// Sets the top row to line minus centerLine so that the line lands on the centre row.
        /// Example: top 50, centerLine 9 and target 80 give a new top of 71. Results below 0 go to
        /// 0, and results above the line count go to the last line.
        /// </summary>
        private void ScrollToCenterLine(SyntaxEditor ed, int line)
        {
            int top = ed.SelectedView.FirstVisibleDisplayLineIndex;
            int centerIndex = top + centerLine;
            int diffPos = line - centerIndex;
            if (top + diffPos < 0)
            {
                ed.SelectedView.FirstVisibleDisplayLineIndex = 0;
            }
            else if (top + diffPos > ed.Document.Lines.Count)
            {
                ed.SelectedView.FirstVisibleDisplayLineIndex = ed.Document.Lines.Count - 1;
            }
            else
            {
                ed.SelectedView.FirstVisibleDisplayLineIndex = top + diffPos;
            }
        }

        /// <summary>
        /// Copies the horizontal position to the other pane; the flag stops the copy from raising a
        /// copy back.
        /// </summary>
        private void edFileA_ViewHorizontalScroll(object sender, EditorViewEventArgs e)
        {
            if (!synchScrolling)
            {
                synchScrolling = true;
                try
                {
                    edFileB.SelectedView.FirstVisibleX = edFileA.SelectedView.FirstVisibleX;
                }
                finally
                {
                    synchScrolling = false;
                }
            }
        }

        private void edFileB_ViewHorizontalScroll(object sender, EditorViewEventArgs e)
        {
            if (!synchScrolling)
            {
                synchScrolling = true;
                try
                {
                    edFileA.SelectedView.FirstVisibleX = edFileB.SelectedView.FirstVisibleX;
                }
                finally
                {
                    synchScrolling = false;
                }
            }
        }

        /// <summary>
        /// Recomputes ranges and the centre row for the new height, restores the stored split
        /// ratio, then redraws the connectors.
        /// </summary>
        private void DiffControl_Resize(object sender, EventArgs e)
        {
            resetScrollbars();
            resetCenterY();
            resizePanelsPercent();
            pnlCenter.Invalidate();
        }

        /// <summary>
        /// Returns the first entry, in array order, whose start lies below the centre row, or -1.
        /// That entry is the nearest one only when diffs is ordered by start.
        /// </summary>
        private int NextDiffStartLine(MasterSide side, SyntaxEditor ed)
        {
            for (int cnt = 0; cnt < diffs.Length; cnt++)
            {
                if ((side == MasterSide.Left) && (diffs[cnt].StartA > ed.SelectedView.FirstVisibleDisplayLineIndex + centerLine))
                {
                    return diffs[cnt].StartA;
                }
                if ((side == MasterSide.Right) && (diffs[cnt].StartB > ed.SelectedView.FirstVisibleDisplayLineIndex + centerLine))
                {
                    return diffs[cnt].StartB;
                }
            }

            return -1;
        }

        /// <summary>
        /// Scans from the end for the first start above the centre row, or returns -1.
        /// </summary>
        private int PrevDiffStartLine(MasterSide side, SyntaxEditor ed)
        {
            for (int cnt = diffs.Length - 1; cnt >= 0; cnt--)
            {
                if ((side == MasterSide.Left) && (diffs[cnt].StartA < ed.SelectedView.FirstVisibleDisplayLineIndex + centerLine))
                {
                    return diffs[cnt].StartA;
                }
                if ((side == MasterSide.Right) && (diffs[cnt].StartB < ed.SelectedView.FirstVisibleDisplayLineIndex + centerLine))
                {
                    return diffs[cnt].StartB;
                }
            }

            return -1;
        }

        /// <summary>
        /// Only a left press on the grip starts a drag; the timer then applies the movement at its
        /// default interval, since the designer sets none.
        /// </summary>
        private void pnlCenter_MouseDown(object sender, MouseEventArgs e)
        {
            if (rectSplitterImage.Contains(e.X, e.Y) && e.Button == MouseButtons.Left)
            {
                splitting = true;
                Cursor = Cursors.SizeWE;
                xPos = xStartPos = e.X;
                splitTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Runs for any button release. The final tick applies any movement since the last tick
        /// (zero when no drag was active), and the new split is stored as a ratio.
        /// </summary>
        private void pnlCenter_MouseUp(object sender, MouseEventArgs e)
        {
            splitting = false;
            Cursor = Cursors.Default;
            splitTimer.Enabled = false;
            splitTimer_Tick(null, null);
            resetPanelPercent();
        }

        /// <summary>
        /// The cursor changes over the grip at all times, but the position is tracked only during a
        /// drag.
        /// </summary>
        private void pnlCenter_MouseMove(object sender, MouseEventArgs e)
        {
            if (rectSplitterImage.Contains(e.X, e.Y))
            {
                pnlCenter.Cursor = Cursors.SizeWE;
            }
            else
            {
                pnlCenter.Cursor = Cursors.Default;
            }

            if (splitting)
            {
                xPos = e.X;
            }
        }

        private void splitTimer_Tick(object sender, EventArgs e)
        {
            // The cursor is read relative to the centre panel, which moves with the new width, so
            // once the distance is applied the cursor stands at the press point again.
            pnlLeft.Width = pnlLeft.Width + (xPos - xStartPos);
            // Resets the distance so that the same movement is not applied twice.
            xPos = xStartPos;
            pnlCenter.Invalidate();
        }

        private void pnlCenter_Paint(object sender, PaintEventArgs e)
        {
            // Image 0 is the grip registered under the key "VSplit" in the designer.
            e.Graphics.DrawImage(DiffImages.Images[0], ptSplitterImage);
            
            Rectangle clientRect = pnlCenter.ClientRectangle;
            // Editor rows start below the header, so connector y values are offset by the header
            // height, and the header band is clipped out.
            clientRect.Y = clientRect.Y + pnlLeftHeader.Height;

            e.Graphics.ExcludeClip(new Rectangle(0, 0, clientRect.Width, pnlLeftHeader.Height));
            // Image 1 is the "Dots" centre marker; its x is dmBlockStart, which is 16, the same x
            // as the grip, and it is drawn 8 pixels above centerY.
            e.Graphics.DrawImage(DiffImages.Images[1], dmBlockStart, clientRect.Y + centerY - 8);

            // Cleared on each paint so that every visible diff gets exactly one connector across
            // the two passes.
            visibleDiffs.Clear();
            using (Pen borderPen = new Pen(BorderColor))
            {
                ConnectDiffs(e.Graphics, borderPen, clientRect, edFileA);
                ConnectDiffs(e.Graphics, borderPen, clientRect, edFileB);
            }
        }

        /// <summary>
        /// Walks the visible rows of one editor and connects each diff once, starting from its
        /// anchor line or the first line of its block. A diff already connected from the edfileA
        /// pass is skipped in the edFileB pass.
        /// </summary>
        private void ConnectDiffs(Graphics g, Pen borderPen, Rectangle clientRect, SyntaxEditor ed)
        {
            for (int ndx = ed.SelectedView.FirstVisibleDisplayLineIndex; ndx < ed.SelectedView.FirstVisibleDisplayLineIndex + ed.SelectedView.VisibleDisplayLineCount; ndx++)
            {
                if (ndx < ed.Document.Lines.Count)
                {
                    if (ed.Document.Lines[ndx].Tag != null)
                    {
                        DiffData diff = (DiffData)ed.Document.Lines[ndx].Tag;
                    
                        // skip if block diff already connected                
                        if (visibleDiffs.IndexOf(diff.DiffIndex) == -1)
                        {
                            // only line diffs or the first line of a block diff
                            if (((diff.DiffMask & dmIsBlock) != dmIsBlock) || ((diff.DiffMask & dmBlockStart) == dmBlockStart))
                            {
                                Rectangle rectA = DiffRectA(diff.DiffIndex);
                                Rectangle rectB = DiffRectB(diff.DiffIndex);
                                
                                Point ptA;
                                Point ptB;

                                // Insertion: a stub marks the gap on the left and a bracket the
                                // block on the right; deletion is the reverse, and a modification
                                // has brackets on both sides.
                                if ((diff.DiffMask & dmInsert) == dmInsert)
                                {
                                    ptA = DrawLineExtLeft(g, borderPen, clientRect, rectA);
                                    ptB = DrawBlockEndRight(g, borderPen, clientRect, rectB);
                                }
                                else if ((diff.DiffMask & dmDelete) == dmDelete)
                                {
                                    ptA = DrawBlockEndLeft(g, borderPen, clientRect, rectA);
                                    ptB = DrawLineExtRight(g, borderPen, clientRect, rectB);
                                }
                                else
                                {
                                    ptA = DrawBlockEndLeft(g, borderPen, clientRect, rectA);
                                    ptB = DrawBlockEndRight(g, borderPen, clientRect, rectB);
                                }

                                g.DrawLine(borderPen, ptA, ptB);
                                visibleDiffs.Add(diff.DiffIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws 3-pixel stubs at the block's top and bottom with a vertical bar at Left + 3, and
        /// returns the bar's midpoint. Example: Top 30 and Height 45 give y = clientRect.Top + 52.
        /// </summary>
        private Point DrawBlockEndLeft(Graphics g, Pen borderPen, Rectangle clientRect, Rectangle diffRect)
        {
            g.DrawLine(borderPen, clientRect.Left, clientRect.Top + diffRect.Top, clientRect.Left + 2, clientRect.Top + diffRect.Top);
            g.DrawLine(borderPen, clientRect.Left, clientRect.Top + diffRect.Bottom - 1, clientRect.Left + 2, clientRect.Top + diffRect.Bottom - 1);
            g.DrawLine(borderPen, clientRect.Left + 3, clientRect.Top + diffRect.Top, clientRect.Left + 3, clientRect.Top + diffRect.Bottom - 1);
            return new Point(clientRect.Left + 3, clientRect.Top + diffRect.Top + (diffRect.Height / 2));
        }

        /// <summary>
        /// Mirror on the right edge, with the bar at Right - 4.
        /// </summary>
        private Point DrawBlockEndRight(Graphics g, Pen borderPen, Rectangle clientRect, Rectangle diffRect)
        {
            g.DrawLine(borderPen, clientRect.Right, clientRect.Top + diffRect.Top, clientRect.Right - 3, clientRect.Top + diffRect.Top);
            g.DrawLine(borderPen, clientRect.Right, clientRect.Top + diffRect.Bottom - 1, clientRect.Right - 3, clientRect.Top + diffRect.Bottom - 1);
            g.DrawLine(borderPen, clientRect.Right - 4, clientRect.Top + diffRect.Top, clientRect.Right - 4, clientRect.Top + diffRect.Bottom - 1);
            return new Point(clientRect.Right - 4, clientRect.Top + diffRect.Top + (diffRect.Height / 2));
        }

        /// <summary>
        /// Only a top stub; the returned point sits at the row's top edge, where the missing lines
        /// would go.
        /// </summary>
        private Point DrawLineExtLeft(Graphics g, Pen borderPen, Rectangle clientRect, Rectangle diffRect)
        {
            g.DrawLine(borderPen, clientRect.Left, clientRect.Top + diffRect.Top, clientRect.Left + 2, clientRect.Top + diffRect.Top);
            return new Point(clientRect.Left + 3, clientRect.Top + diffRect.Top);
        }

        /// <summary>
        /// Right-side stub, ending at the same x (Right - 4) as the bracket bar.
        /// </summary>
        private Point DrawLineExtRight(Graphics g, Pen borderPen, Rectangle clientRect, Rectangle diffRect)
        {
            g.DrawLine(borderPen, clientRect.Right, clientRect.Top + diffRect.Top, clientRect.Right - 4, clientRect.Top + diffRect.Top);
            return new Point(clientRect.Right - 4, clientRect.Top + diffRect.Top);
        }

        /// <summary>
        /// The y is the row offset from the top visible row times the line height. Example: StartA
        /// 25, top row 20 and height 15 give TextAreaBounds.Y + 75. Rows above the view give
        /// negative values.
        /// </summary>
        private Rectangle DiffRectA(int diffIndex)
        {
            return new Rectangle(edFileA.SelectedView.TextAreaBounds.X, edFileA.SelectedView.TextAreaBounds.Y + ((diffs[diffIndex].StartA - edFileA.SelectedView.FirstVisibleDisplayLineIndex) * edFileA.SelectedView.DisplayLineHeight), edFileA.SelectedView.TextAreaBounds.Width, DiffLineCountA(diffIndex) * edFileA.SelectedView.DisplayLineHeight);
        }

        private Rectangle DiffRectB(int diffIndex)
        {
            return new Rectangle(edFileB.SelectedView.TextAreaBounds.X, edFileB.SelectedView.TextAreaBounds.Y + ((diffs[diffIndex].StartB - edFileB.SelectedView.FirstVisibleDisplayLineIndex) * edFileB.SelectedView.DisplayLineHeight), edFileB.SelectedView.TextAreaBounds.Width, DiffLineCountB(diffIndex) * edFileB.SelectedView.DisplayLineHeight);
        }

        /// <summary>
        /// An insertion has no lines in A, so one row is used to keep the rectangle from being
        /// empty.
        /// </summary>
        private int DiffLineCountA(int diffIndex)
        {
            
            if (GetDiffType(diffs[diffIndex]) == DiffType.Insertion)
            {
                return 1;
            }
            return diffs[diffIndex].deletedA;
        }

        private int DiffLineCountB(int diffIndex)
        {
            if (GetDiffType(diffs[diffIndex]) == DiffType.Deletion)
            {
                return 1;
            }
            return diffs[diffIndex].insertedB;
        }

        /// <summary>
        /// The dialog is seeded with the current and default colours and the style flags. On OK the
        /// static colour and style are updated, the tagged block lines in both panes are
        /// recoloured, and the legend and editors are repainted.
        /// </summary>
        private void pnlInsLegend_Click(object sender, EventArgs e)
        {
            DiffStyleDialog dlg = new DiffStyleDialog("Inserted Line", InsColor,DefaultInsColor,
                                                      InsertStyle.Bold == DefaultableBoolean.True,
                                                      InsertStyle.Italic == DefaultableBoolean.True,
                                                      (InsertStyle.StrikeOutStyle == HighlightingStyleLineStyle.Solid),
                                                      InsertStyle.UnderlineStyle == HighlightingStyleLineStyle.Solid);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                InsColor = dlg.Color;
                resetHighlightingStyle(InsertStyle, InsColor, dlg.Bold, dlg.Italic, dlg.Strikeout, dlg.Underline);
                resetAllDocumentLineColors();
                pnlInsLegend.Invalidate();
                edFileA.Invalidate();
                edFileB.Invalidate();
            }
        }

        private void pnlDelLegend_Click(object sender, EventArgs e)
        {
            DiffStyleDialog dlg = new DiffStyleDialog("Deleted Line", DelColor,DefaultDelColor,
                                                      DeleteStyle.Bold == DefaultableBoolean.True,
                                                      DeleteStyle.Italic == DefaultableBoolean.True,
                                                      (DeleteStyle.StrikeOutStyle == HighlightingStyleLineStyle.Solid),
                                                      DeleteStyle.UnderlineStyle == HighlightingStyleLineStyle.Solid);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DelColor = dlg.Color;
                resetHighlightingStyle(DeleteStyle, DelColor, dlg.Bold, dlg.Italic, dlg.Strikeout, dlg.Underline);
                resetAllDocumentLineColors();
                pnlDelLegend.Invalidate();
                edFileA.Invalidate();
                edFileB.Invalidate();
            }
        }

        private void pnlModLegend_Click(object sender, EventArgs e)
        {
            DiffStyleDialog dlg = new DiffStyleDialog("Modified Line", ModColor,DefaultModColor,
                                                      ModifyStyle.Bold == DefaultableBoolean.True,
                                                      ModifyStyle.Italic == DefaultableBoolean.True,
                                                      (ModifyStyle.StrikeOutStyle == HighlightingStyleLineStyle.Solid),
                                                      ModifyStyle.UnderlineStyle == HighlightingStyleLineStyle.Solid);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ModColor = dlg.Color;
                resetHighlightingStyle(ModifyStyle, ModColor, dlg.Bold, dlg.Italic, dlg.Strikeout, dlg.Underline);
                resetAllDocumentLineColors();
                pnlModLegend.Invalidate();
                edFileA.Invalidate();
                edFileB.Invalidate();
            }
        }

        private void pnlCharLegend_Click(object sender, EventArgs e)
        {
            DiffStyleDialog dlg = new DiffStyleDialog("Modified Text", CharDiffColor,DefaultCharDiffColor,
                                                      CharDiffStyle.Bold == DefaultableBoolean.True,
                                                      CharDiffStyle.Italic == DefaultableBoolean.True,
                                                      (CharDiffStyle.StrikeOutStyle == HighlightingStyleLineStyle.Solid),
                                                      CharDiffStyle.UnderlineStyle == HighlightingStyleLineStyle.Solid);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The character colour reaches the text only through CharDiffStyle, since
                // resetAllDocumentLineColors recolours lines by kind alone.
                CharDiffColor = dlg.Color;
                resetHighlightingStyle(CharDiffStyle, CharDiffColor, dlg.Bold, dlg.Italic, dlg.Strikeout, dlg.Underline);
                resetAllDocumentLineColors();
                pnlCharLegend.Invalidate();
                edFileA.Invalidate();
                edFileB.Invalidate();
            }
        }

        /// <summary>
        /// Reads the static colour on every paint, so a change made in any instance shows here on
        /// the next repaint.
        /// </summary>
        private void pnlInsLegend_Paint(object sender, PaintEventArgs e)
        {
            pnlInsLegend.BackColor = InsColor;
            e.Graphics.DrawImage(DiffImages.Images["InsLegend"], 1, 1);
        }

        private void pnlDelLegend_Paint(object sender, PaintEventArgs e)
        {
            pnlDelLegend.BackColor = DelColor;
            e.Graphics.DrawImage(DiffImages.Images["DelLegend"], 1, 1);
        }

        private void pnlModLegend_Paint(object sender, PaintEventArgs e)
        {
            pnlModLegend.BackColor = ModColor;
            e.Graphics.DrawImage(DiffImages.Images["ModLegend"], 1, 1);
        }

        private void pnlCharLegend_Paint(object sender, PaintEventArgs e)
        {
            pnlCharLegend.BackColor = CharDiffColor;
            e.Graphics.DrawImage(DiffImages.Images["CharLegend"], 1, 1);
        }

        /// <summary>
        /// The inverse of how the dialogs are seeded: true maps to True or Solid, false to False or
        /// NotSet. Only the background colour is replaced; the black foreground set by the
        /// constructor stays.
        /// </summary>
        private void resetHighlightingStyle(HighlightingStyle style, Color backColor, bool bold, bool italic, bool strikeout, bool underline)
        {
            style.BackColor = backColor;
            if (bold)
            {
                style.Bold = DefaultableBoolean.True;
            }
            else
            {
                style.Bold = DefaultableBoolean.False;
            }
            if (italic)
            {
                style.Italic = DefaultableBoolean.True;
            }
            else
            {
                style.Italic = DefaultableBoolean.False;
            }
            if (strikeout)
            {
                style.StrikeOutStyle = HighlightingStyleLineStyle.Solid;
            }
            else
            {
                style.StrikeOutStyle = HighlightingStyleLineStyle.NotSet;
            }
            if (underline)
            {
                style.UnderlineStyle = HighlightingStyleLineStyle.Solid;
            }
            else
            {
                style.UnderlineStyle = HighlightingStyleLineStyle.NotSet;
            }
        }

        private void resetAllDocumentLineColors()
        {
            resetDocumentLineColors(edFileA.Document);
            resetDocumentLineColors(edFileB.Document);
        }

        /// <summary>
        /// Recolours only block lines; anchor lines have no background colour to update.
        /// </summary>
        private void resetDocumentLineColors(Document document)
        {
            foreach (DocumentLine line in document.Lines)
            {
                if (line.Tag != null)
                {
                    DiffData diff = (DiffData) line.Tag;
                    if ((diff.DiffMask & dmIsBlock) == dmIsBlock)
                    {
                        if ((diff.DiffMask & dmInsert) == dmInsert)
                        {
                            line.BackColor = InsColor;
                        }
                        else if ((diff.DiffMask & dmDelete) == dmDelete)
                        {
                            line.BackColor = DelColor;
                        }
                        else
                        {
                            line.BackColor = ModColor;
                        }
                    }
                }
            }
        }

        private void cbFileA_Closed(object sender, ClosedEventArgs e)
        {
            // Only a normal close means an item was picked; other close modes leave the current
            // file as it is.
            if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Normal)
            {
                string fileName = cbFileA.SelectedItem.ToString();
                selectFile(MasterSide.Left, fileName);
                loadFile(MasterSide.Left, fileName);
                RefreshDiffs();
            }
        }

        private void cbFileB_Closed(object sender, ClosedEventArgs e)
        {
            if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Normal)
            {
                string fileName = cbFileB.SelectedItem.ToString();
                selectFile(MasterSide.Right, fileName);
                loadFile(MasterSide.Right, fileName);
                RefreshDiffs();
            }
        }

        /// <summary>
        /// Compares again with the current option values, for example after text or options have
        /// changed.
        /// </summary>
        private void btnCompare_Click(object sender, EventArgs e)
        {
            RefreshDiffs();
        }

        /// <summary>
        /// Wired to both editors; Compare is enabled only while both panes hold text.
        /// </summary>
        private void edFileB_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            btnCompare.Enabled = (string.IsNullOrEmpty(edFileA.Text) == false) && (string.IsNullOrEmpty(edFileB.Text) == false);
        }
    }
}
