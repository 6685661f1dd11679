// Stand-in for Actipro SyntaxEditor: the code editor control. Text is edited in a RichTextBox kept
// in step with the Document; tokens of the loaded language are coloured by its highlighting
// styles, span indicators and line colours are drawn as backgrounds, and line numbers, line
// indicator glyphs and a user margin are painted in a margin on the left.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class SyntaxEditor : Control, System.ComponentModel.ISupportInitialize
    {
        /// <summary>The designer brackets its settings with these; they take effect as they are made.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        internal readonly RichTextBox Box;
        private readonly Panel margin;
        private Document document;
        private int paintSuspended;
        private bool syncing;

        public SyntaxEditor()
        {
            Box = new RichTextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, WordWrap = false, AcceptsTab = true, HideSelection = false, DetectUrls = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
            margin = new Panel { Dock = DockStyle.Left, Width = 40 };
            Controls.Add(Box);
            Controls.Add(margin);
            Caret = new Caret(this);
            SelectedView = new EditorView(this);
            IntelliPrompt = new IntelliPrompt(this);
            MacroRecording = new MacroRecording();
            PrintSettings = new PrintSettings(this);
            CommandLinks = new ActiproSoftware.WinUICore.Commands.CommandLinkCollection();
            LineNumberMarginVisible = true;
            IndicatorMarginVisible = true;
            Document = new Document();
            Box.TextChanged += (s, e) => FromBox();
            Box.SelectionChanged += (s, e) => { if (!syncing) SelectionChanged?.Invoke(this, new SelectionEventArgs(SelectedView.Selection)); margin.Invalidate(); };
            Box.VScroll += (s, e) => { margin.Invalidate(); ViewVerticalScroll?.Invoke(this, new EditorViewEventArgs(SelectedView)); };
            Box.HScroll += (s, e) => ViewHorizontalScroll?.Invoke(this, new EditorViewEventArgs(SelectedView));
            // A click takes the keyboard: Mono's click only selects the box, which gets the focus only while its form holds
            // it, and after a modal dialog (no window manager re-activates the owner) no control does.
            Box.MouseDown += (s, e) => { if (!Box.Focused) Box.Focus(); OnViewMouse(ViewMouseDown, e, SyntaxEditorHitTestTarget.TextArea); OnMouseDown(e); };
            Box.MouseUp += (s, e) => OnMouseUp(e);
            Box.MouseMove += (s, e) => OnMouseMove(e);
            Box.MouseHover += (s, e) => OnViewMouse(ViewMouseHover, new MouseEventArgs(MouseButtons.None, 0, Box.PointToClient(Cursor.Position).X, Box.PointToClient(Cursor.Position).Y, 0), SyntaxEditorHitTestTarget.TextArea);
            Box.KeyDown += (s, e) => OnBoxKeyDown(e);
            Box.KeyPress += (s, e) => OnBoxKeyPress(e);
            Box.KeyUp += (s, e) => OnKeyUp(e);
            // The document's read-only switch (a step's linked SQL file) holds from the next entry.
            Box.GotFocus += (s, e) => { Box.ReadOnly = document.ReadOnly; OnGotFocus(e); };
            Box.LostFocus += (s, e) => OnLostFocus(e);
            margin.Paint += PaintMargin;
            margin.MouseDown += (s, e) => OnViewMouse(ViewMouseDown, e, e.X < IndicatorMarginWidth ? SyntaxEditorHitTestTarget.IndicatorMargin : SyntaxEditorHitTestTarget.LineNumberMargin);
        }

        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null)
                {
                    document.Modification -= OnDocumentModification;
                    document.SpanIndicatorLayers.Changed -= OnIndicatorsChanged;
                    document.LineIndicators.Changed -= OnIndicatorsChanged;
                }
                document = value ?? new Document();
                document.Modification += OnDocumentModification;
                document.SpanIndicatorLayers.Changed += OnIndicatorsChanged;
                document.LineIndicators.Changed += OnIndicatorsChanged;
                ToBox();
            }
        }

        public Caret Caret { get; private set; }
        public EditorView SelectedView { get; private set; }
        public IntelliPrompt IntelliPrompt { get; private set; }
        public MacroRecording MacroRecording { get; private set; }
        public PrintSettings PrintSettings { get; private set; }
        public ActiproSoftware.WinUICore.Commands.CommandLinkCollection CommandLinks { get; private set; }
        public object Renderer { get; set; }
        public VisualStudio2005SyntaxEditorRenderer RendererResolved { get { return Renderer as VisualStudio2005SyntaxEditorRenderer ?? (VisualStudio2005SyntaxEditorRenderer)(Renderer = new VisualStudio2005SyntaxEditorRenderer()); } }

        public override string Text
        {
            get { return document.Text; }
            set { document.Text = value; }
        }

        public override Font Font
        {
            get { return Box.Font; }
            set { Box.Font = value; margin.Invalidate(); }
        }

        public override Color BackColor
        {
            get { return Box.BackColor; }
            set { Box.BackColor = value; }
        }

        public override bool Focused { get { return Box.Focused || base.Focused; } }

        public new bool Focus()
        {
            return Box.Focus();
        }

        public bool AcceptsTab { get { return Box.AcceptsTab; } set { Box.AcceptsTab = value; } }
        /// <summary>
        /// These settings, from OverwriteMode to ScrollBarType apart from KeyPressTriggersEnabled,
        /// are only stored. Nothing in this stub reads them, so typing never overwrites and no
        /// bracket highlight, whitespace glyph or indentation guide is drawn. In Actipro each of
        /// these alters editing or drawing.
        /// </summary>
        public bool OverwriteMode { get; set; }
        public bool BracketHighlightingVisible { get; set; }
        public bool ContentDividersVisible { get; set; }
        public bool CurrentLineHighlightingVisible { get; set; }
        public bool DefaultContextMenuEnabled { get; set; }
        public bool IndentationGuidesVisible { get; set; }
        public IndentType IndentType { get; set; }
        public bool KeyPressTriggersEnabled { get; set; }
        public bool UnicodeEnabled { get; set; }
        public bool UseDisabledRenderingForReadOnlyMode { get; set; }
        public bool WhitespaceLineEndsVisible { get; set; }
        public bool WhitespaceSpacesVisible { get; set; }
        public bool WhitespaceTabsVisible { get; set; }
        public bool WordWrapGlyphVisible { get; set; }
        public int WordWrapColumnIndex { get; set; }
        public int MinimumDisplayLineHeight { get; set; }
        public int SelectionMarginWidth { get; set; }
        public SyntaxEditorSplitType SplitType { get; set; }
        public ScrollBarType ScrollBarType { get; set; }
        /// <summary>
        /// The margin font always follows the text font, and a value that is set is dropped. In
        /// Actipro the line number margin keeps a font of its own.
        /// </summary>
        public Font LineNumberMarginFont { get { return Box.Font; } set { } }

        public WordWrapType WordWrap
        {
            get { return Box.WordWrap ? WordWrapType.Word : WordWrapType.None; }
            set { Box.WordWrap = value != WordWrapType.None; }
        }

        private bool lineNumberMarginVisible, indicatorMarginVisible, userMarginVisible;
        private int lineNumberMarginWidth = 32, indicatorMarginWidth = 16, userMarginWidth;
        public bool LineNumberMarginVisible { get { return lineNumberMarginVisible; } set { lineNumberMarginVisible = value; LayoutMargin(); } }
        public bool IndicatorMarginVisible { get { return indicatorMarginVisible; } set { indicatorMarginVisible = value; LayoutMargin(); } }
        public bool UserMarginVisible { get { return userMarginVisible; } set { userMarginVisible = value; LayoutMargin(); } }
        public int LineNumberMarginWidth { get { return lineNumberMarginWidth; } set { lineNumberMarginWidth = value; LayoutMargin(); } }
        public int IndicatorMarginWidth { get { return indicatorMarginWidth; } set { indicatorMarginWidth = value; LayoutMargin(); } }
        public int UserMarginWidth { get { return userMarginWidth; } set { userMarginWidth = value; LayoutMargin(); } }

        private void LayoutMargin()
        {
            int w = (IndicatorMarginVisible ? IndicatorMarginWidth : 0) + (LineNumberMarginVisible ? LineNumberMarginWidth : 0) + (UserMarginVisible ? UserMarginWidth : 0);
            margin.Width = w;
            margin.Visible = w > 0;
            margin.Invalidate();
        }

        public event DocumentModificationEventHandler DocumentTextChanged;
        public event SelectionEventHandler SelectionChanged;
        public event PasteDragDropEventHandler PasteDragDrop;
        public event TriggerEventHandler TriggerActivated;
        public event UserMarginPaintEventHandler UserMarginPaint;
        public event EditorViewMouseEventHandler ViewMouseDown;
        public event EditorViewMouseEventHandler ViewMouseHover;
        public event EditorViewEventHandler ViewHorizontalScroll;
        public event EditorViewEventHandler ViewVerticalScroll;
        public event EditorViewBracketHighlightingEventHandler ViewBracketHighlightingUpdate;
        public event CodeSnippetEventHandler CodeSnippetActivating;
        public event CodeSnippetFieldEventHandler CodeSnippetFieldActivated;

        internal void RaiseCodeSnippetActivating(CodeSnippetEventArgs e)
        {
            CodeSnippetActivating?.Invoke(this, e);
        }

        internal void RaiseCodeSnippetFieldActivated(CodeSnippetFieldEventArgs e)
        {
            CodeSnippetFieldActivated?.Invoke(this, e);
        }

        public void SuspendPainting()
        {
            paintSuspended++;
        }

        public void ResumePainting()
        {
            if (paintSuspended > 0 && --paintSuspended == 0) Decorate();
        }

        public HitTestResult HitTest(Point location)
        {
            var target = location.X < margin.Width ? (location.X < IndicatorMarginWidth ? SyntaxEditorHitTestTarget.IndicatorMargin : SyntaxEditorHitTestTarget.LineNumberMargin) : SyntaxEditorHitTestTarget.TextArea;
            int offset = SelectedView.LocationToOffset(location, LocationToPositionAlgorithm.Nearest);
            return new HitTestResult(target, SelectedView, offset, document.Lines[document.Lines.IndexOf(offset)]);
        }

        public void Print(bool showDialog)
        {
            PrintDocument p = PrintSettings.PrintDocument;
            if (showDialog)
            {
                using (var d = new PrintDialog { Document = p }) if (d.ShowDialog(FindForm()) != DialogResult.OK) return;
            }
            p.Print();
        }

        public void PrintPreview()
        {
            using (var d = new PrintPreviewDialog { Document = PrintSettings.PrintDocument }) d.ShowDialog(FindForm());
        }

        // Keeping the text box and the document in step.

        private void ToBox()
        {
            syncing = true;
            try
            {
                Box.ReadOnly = document.ReadOnly;
                if (Box.Text != document.Text) Box.Text = document.Text;
            }
            finally
            {
                syncing = false;
            }
            Decorate();
        }

        private void FromBox()
        {
            if (syncing || Box.Text == document.Text) return;
            syncing = true;
            try
            {
                string old = document.Text, now = Box.Text;
                int start = 0;
                while (start < old.Length && start < now.Length && old[start] == now[start]) start++;
                int oldEnd = old.Length, nowEnd = now.Length;
                while (oldEnd > start && nowEnd > start && old[oldEnd - 1] == now[nowEnd - 1]) { oldEnd--; nowEnd--; }
                document.ReplaceText(DocumentModificationType.Typing, start, oldEnd - start, now.Substring(start, nowEnd - start));
            }
            finally
            {
                syncing = false;
            }
        }

        private void OnDocumentModification(object sender, DocumentModificationEventArgs e)
        {
            if (!syncing)
            {
                int caret = Box.SelectionStart;
                ToBox();
                Box.SelectionStart = Math.Min(caret, Box.TextLength);
            }
            else Decorate();
            OnDocumentTextChanged(e);
        }

        protected virtual void OnDocumentTextChanged(DocumentModificationEventArgs e)
        {
            DocumentTextChanged?.Invoke(this, e);
        }

        private void OnIndicatorsChanged(object sender, EventArgs e)
        {
            Decorate();
        }

        /// <summary>Colours tokens, line backgrounds and span indicators, and repaints the margin.</summary>
        private void Decorate()
        {
            margin.Invalidate();
            // Colouring is skipped for empty text and for text over 200,000 characters, so such a
            // document shows with no highlighting at all. Actipro highlights a document whatever
            // its length.
            if (paintSuspended > 0 || Box.TextLength == 0 || Box.TextLength > 200000) return;
            bool wasSyncing = syncing;
            syncing = true;
            int start = Box.SelectionStart, length = Box.SelectionLength;
            try
            {
                Box.SelectAll();
                Box.SelectionColor = Box.ForeColor;
                Box.SelectionBackColor = Box.BackColor;
                // A style is looked up by the token key with its "Token" suffix swapped for
                // "Style" (StringToken gives StringStyle), and then by the key itself. Only the
                // fore and back colours are applied: the Bold, Italic, underline and strike-out
                // settings of a style are never drawn, unlike in Actipro.
                var styles = document.Language.HighlightingStyles;
                if (styles.Count > 0)
                    foreach (IToken t in document.Tokens)
                    {
                        HighlightingStyle style;
                        if (t.Length > 0 && styles.TryGetValue(t.Key.EndsWith("Token") ? t.Key.Substring(0, t.Key.Length - 5) + "Style" : t.Key, out style) || styles.TryGetValue(t.Key, out style))
                        {
                            Box.Select(t.StartOffset, t.Length);
                            if (!style.ForeColor.IsEmpty) Box.SelectionColor = style.ForeColor;
                            if (!style.BackColor.IsEmpty) Box.SelectionBackColor = style.BackColor;
                        }
                    }
                foreach (DocumentLine line in document.Lines)
                    if (!line.BackColor.IsEmpty && line.Length > 0)
                    {
                        Box.Select(line.StartOffset, line.Length);
                        Box.SelectionBackColor = line.BackColor;
                    }
                foreach (SpanIndicatorLayer layer in document.SpanIndicatorLayers)
                    foreach (SpanIndicator i in layer)
                    {
                        Box.Select(i.TextRange.FirstOffset, i.TextRange.AbsoluteLength);
                        if (!i.BackColor.IsEmpty) Box.SelectionBackColor = i.BackColor;
                        if (!i.ForeColor.IsEmpty) Box.SelectionColor = i.ForeColor;
                    }
            }
            finally
            {
                Box.Select(start, length);
                syncing = wasSyncing;
            }
        }

        private void PaintMargin(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            if (document == null || document.Lines.Count == 0) return;
            int height = SelectedView.DisplayLineHeight;
            int first = SelectedView.FirstVisibleDisplayLineIndex, top = Box.GetPositionFromCharIndex(document.Lines[first].StartOffset).Y;
            int x = 0;
            for (int i = first; i < document.Lines.Count && top < margin.Height; i++, top += height)
            {
                x = 0;
                var bounds = new Rectangle(0, top, IndicatorMarginWidth, height);
                if (IndicatorMarginVisible)
                {
                    foreach (LineIndicator li in document.LineIndicators)
                        if (li.DocumentLineIndex == i && li.HasGlyph) li.DrawGlyph(e, bounds);
                    foreach (SpanIndicator si in document.Lines[i].SpanIndicators)
                        if (si.HasGlyph && document.Lines.IndexOf(si.TextRange.FirstOffset) == i) si.DrawGlyph(e, bounds);
                    x += IndicatorMarginWidth;
                }
                if (LineNumberMarginVisible)
                {
                    TextRenderer.DrawText(e.Graphics, (i + 1).ToString(), Box.Font, new Rectangle(x, top, LineNumberMarginWidth - 2, height), SystemColors.GrayText, TextFormatFlags.Right);
                    x += LineNumberMarginWidth;
                }
                if (UserMarginVisible && UserMarginPaint != null)
                {
                    var args = new UserMarginPaintEventArgs(e.Graphics, new Rectangle(x, top, UserMarginWidth, height), i, null);
                    UserMarginPaint(this, args);
                    if (args.Text != null) TextRenderer.DrawText(e.Graphics, args.Text, Box.Font, args.DisplayLineBounds, ForeColor, TextFormatFlags.Left);
                }
            }
        }

        private void OnViewMouse(EditorViewMouseEventHandler handler, MouseEventArgs e, SyntaxEditorHitTestTarget target)
        {
            if (handler == null) return;
            int offset = target == SyntaxEditorHitTestTarget.TextArea ? Box.GetCharIndexFromPosition(e.Location) : document.Lines[Math.Min(document.Lines.Count - 1, SelectedView.FirstVisibleDisplayLineIndex + e.Y / SelectedView.DisplayLineHeight)].StartOffset;
            Point p = PointToClient((target == SyntaxEditorHitTestTarget.TextArea ? (Control)Box : margin).PointToScreen(e.Location));
            var args = new EditorViewMouseEventArgs(SelectedView, new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta), new HitTestResult(target, SelectedView, offset, document.Lines[document.Lines.IndexOf(offset)]));
            handler(this, args);
        }

        private void OnBoxKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled) return;
            var search = SelectedView.FindReplace.IncrementalSearch;
            if (search.Active)
            {
                // Backspace shortens the searched text; any other non-character key ends the search.
                if (e.KeyCode == Keys.Back) { if (search.FindText.Length > 0) search.FindText = search.FindText.Substring(0, search.FindText.Length - 1); e.Handled = true; return; }
                if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Enter || e.Control || e.Alt || (e.KeyCode >= Keys.PageUp && e.KeyCode <= Keys.Down)) { search.Active = false; search.FindText = ""; e.Handled = e.KeyCode == Keys.Escape || e.KeyCode == Keys.Enter; return; }
            }
            if (e.Control && e.KeyCode == Keys.Z) { document.Undo(); e.Handled = true; }
            else if (e.Control && e.KeyCode == Keys.Y) { document.Redo(); e.Handled = true; }
            else if ((e.Control && e.KeyCode == Keys.V) || (e.Shift && e.KeyCode == Keys.Insert))
            {
                e.Handled = true;
                if (document.ReadOnly || !Clipboard.ContainsText()) return;
                var args = new PasteDragDropEventArgs(PasteDragDropSource.PasteComplete, Clipboard.GetDataObject(), null, Clipboard.GetText());
                PasteDragDrop?.Invoke(this, args);
                if (args.Text != null) SelectedView.ReplaceSelectedText(DocumentModificationType.Typing, args.Text);
            }
            if (MacroRecording.State == MacroRecordingState.Recording) MacroRecording.Keys.Add(e.KeyData);
        }

        private void OnBoxKeyPress(KeyPressEventArgs e)
        {
            OnKeyPress(e);
            if (e.Handled) return;
            var search = SelectedView.FindReplace.IncrementalSearch;
            if (search.Active && !char.IsControl(e.KeyChar)) { search.FindText += e.KeyChar; e.Handled = true; return; }
            // Triggers are fixed here: a '.' fires MemberListTrigger and a '(' fires
            // ParameterInfoTrigger, whatever the language. In Actipro, triggers and their
            // characters come from the language definition.
            if (KeyPressTriggersEnabled && TriggerActivated != null && (e.KeyChar == '.' || e.KeyChar == '('))
                BeginInvoke(new Action(() => TriggerActivated(this, new TriggerEventArgs(new Trigger(e.KeyChar == '.' ? "MemberListTrigger" : "ParameterInfoTrigger")))));
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (!e.Data.GetDataPresent(DataFormats.Text)) return;
            var args = new PasteDragDropEventArgs(PasteDragDropSource.DragDropOperation, e.Data, e, (string)e.Data.GetData(DataFormats.Text));
            PasteDragDrop?.Invoke(this, args);
            if (args.Text != null) SelectedView.ReplaceSelectedText(DocumentModificationType.DragDrop, args.Text);
        }
    }
}
