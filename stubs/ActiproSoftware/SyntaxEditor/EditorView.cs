// Stand-in for Actipro SyntaxEditor: the view of a document in an editor (caret, selection,
// scrolling, display lines, find/replace, edit commands). All of it works on the editor's text box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor.Commands;

namespace ActiproSoftware.SyntaxEditor
{
    public class EditorView
    {
        internal EditorView(SyntaxEditor editor)
        {
            SyntaxEditor = editor;
            Selection = new Selection(this);
            FindReplace = new FindReplace(this);
        }

        public SyntaxEditor SyntaxEditor { get; private set; }
        internal TextBoxBase Box { get { return SyntaxEditor.Box; } }
        public Selection Selection { get; private set; }
        public FindReplace FindReplace { get; private set; }
        public DocumentLine CurrentDocumentLine { get { return SyntaxEditor.Document.Lines[SyntaxEditor.Caret.DocumentPosition.Line]; } }
        public DisplayLineCollection DisplayLines { get { return new DisplayLineCollection(SyntaxEditor.Document); } }
        public int DisplayLineHeight { get { return Math.Max(1, SyntaxEditor.Font.Height); } }
        public int VisibleDisplayLineCount { get { return Math.Max(1, Box.ClientSize.Height / DisplayLineHeight); } }
        public int VerticalScrollBarMaximum { get { return DisplayLines.Count; } }
        public int FirstVisibleX { get; set; }
        public Rectangle TextAreaBounds { get { return Box.Bounds; } }

        public int FirstVisibleDisplayLineIndex
        {
            get { return Box.GetLineFromCharIndex(Box.GetCharIndexFromPosition(new Point(1, 1))); }
            set
            {
                int line = Math.Max(0, Math.Min(value, SyntaxEditor.Document.Lines.Count - 1));
                int keep = Box.SelectionStart, length = Box.SelectionLength;
                Box.SelectionStart = SyntaxEditor.Document.Lines[Math.Min(SyntaxEditor.Document.Lines.Count - 1, line + VisibleDisplayLineCount - 1)].StartOffset;
                Box.ScrollToCaret();
                Box.SelectionStart = SyntaxEditor.Document.Lines[line].StartOffset;
                Box.ScrollToCaret();
                Box.Select(keep, length);
            }
        }

        public string SelectedText
        {
            get { return SyntaxEditor.Document.GetSubstring(Selection.FirstOffset, Selection.Length); }
            set { ReplaceSelectedText(DocumentModificationType.Typing, value); }
        }

        public void ReplaceSelectedText(DocumentModificationType type, string text)
        {
            int first = Selection.FirstOffset;
            SyntaxEditor.Document.ReplaceText(type, first, Selection.Length, text);
            Selection.SelectRange(first + (text ?? "").Length, 0);
        }

        public void InsertText(string text)
        {
            ReplaceSelectedText(DocumentModificationType.Typing, text);
        }

        /// <summary>
        /// The displayLinesAbove argument is ignored here: the caret goes to the start of the line
        /// and the text box scrolls only as far as it needs to. SyntaxEditor instead scrolls so
        /// that the given number of display lines sit above the target line.
        /// </summary>
        public void GoToLine(int line, int displayLinesAbove)
        {
            GoToLine(line);
        }

        public void GoToLine(int line)
        {
            Selection.SelectRange(SyntaxEditor.Document.PositionToOffset(new DocumentPosition(line, 0)), 0);
            ScrollToCaret();
        }

        /// <summary>
        /// The centerVertically argument is ignored in this stub; the offset is only scrolled into
        /// view as far as the text box needs, and it is never centered.
        /// </summary>
        public void EnsureVisible(int offset, bool centerVertically)
        {
            EnsureVisible(offset);
        }

        public void EnsureVisible(int offset)
        {
            int keep = Box.SelectionStart, length = Box.SelectionLength;
            Box.Select(offset, 0);
            Box.ScrollToCaret();
            Box.Select(keep, length);
        }

        public void ScrollToCaret()
        {
            Box.ScrollToCaret();
        }

        public void ScrollLineToVisibleMiddle()
        {
            FirstVisibleDisplayLineIndex = Math.Max(0, SyntaxEditor.Caret.DocumentPosition.Line - VisibleDisplayLineCount / 2);
        }

        public void ScrollToDocumentEnd()
        {
            Selection.SelectRange(SyntaxEditor.Document.Length, 0);
            ScrollToCaret();
        }

        /// <summary>
        /// The algorithm argument is ignored. The point is always mapped to the nearest character
        /// the text box reports.
        /// </summary>
        public int LocationToOffset(Point location, LocationToPositionAlgorithm algorithm)
        {
            Point p = Box.PointToClient(SyntaxEditor.PointToScreen(location));
            return Box.GetCharIndexFromPosition(p);
        }

        /// <summary>True when the position lies past the end of its line (or past the last line).</summary>
        public bool IsEditPositionVirtual(EditPosition position, bool includeLineEnd)
        {
            Document d = SyntaxEditor.Document;
            return position.Line >= d.Lines.Count || position.Character > d.Lines[position.Line].Length;
        }

        public DocumentPosition LocationToPosition(Point location, LocationToPositionAlgorithm algorithm)
        {
            return SyntaxEditor.Document.OffsetToPosition(LocationToOffset(location, algorithm));
        }

        public DocumentPosition OffsetToPosition(int offset)
        {
            return SyntaxEditor.Document.OffsetToPosition(offset);
        }

        public Rectangle GetCharacterBounds(int offset)
        {
            Point p = SyntaxEditor.PointToClient(Box.PointToScreen(Box.GetPositionFromCharIndex(Math.Min(offset, Math.Max(0, Box.TextLength - 1)))));
            return new Rectangle(p, new Size(Math.Max(1, SyntaxEditor.Font.Height / 2), DisplayLineHeight));
        }

        public void CopyToClipboard()
        {
            if (Selection.Length > 0) Clipboard.SetText(SelectedText);
        }

        public void CutToClipboard()
        {
            CopyToClipboard();
            ReplaceSelectedText(DocumentModificationType.Typing, "");
        }

        public void PasteFromClipboard()
        {
            if (Clipboard.ContainsText()) ReplaceSelectedText(DocumentModificationType.Typing, Clipboard.GetText());
        }

        public void ChangeCharacterCasing(CharacterCasing casing)
        {
            int first = Selection.FirstOffset, length = Selection.Length;
            string t = SelectedText;
            ReplaceSelectedText(DocumentModificationType.Typing, casing == CharacterCasing.Upper ? t.ToUpperInvariant() : casing == CharacterCasing.Lower ? t.ToLowerInvariant() : t);
            Selection.SelectRange(first, length);
        }

        public void CommentLines()
        {
            CommentLines(SyntaxEditor.Document.Language.LineCommentDelimiter);
        }

        public void CommentLines(string commentText)
        {
            EachSelectedLine(line => SyntaxEditor.Document.InsertText(DocumentModificationType.Typing, line.StartOffset, commentText));
        }

        public void UncommentLines()
        {
            UncommentLines(SyntaxEditor.Document.Language.LineCommentDelimiter);
        }

        public void UncommentLines(string c)
        {
            EachSelectedLine(line =>
            {
                string t = line.Text;
                int at = t.Length - t.TrimStart().Length;
                if (t.Substring(at).StartsWith(c)) SyntaxEditor.Document.DeleteText(DocumentModificationType.Typing, line.StartOffset + at, c.Length);
            });
        }

        private void EachSelectedLine(Action<DocumentLine> action)
        {
            Document d = SyntaxEditor.Document;
            int firstLine = d.Lines.IndexOf(Selection.FirstOffset), lastLine = d.Lines.IndexOf(Math.Max(Selection.FirstOffset, Selection.LastOffset - (Selection.Length > 0 ? 1 : 0)));
            for (int i = lastLine; i >= firstLine; i--) action(d.Lines[i]);
        }

        public IToken GetCurrentToken()
        {
            return SyntaxEditor.Document.Tokens.GetTokenAtOffset(SyntaxEditor.Caret.Offset);
        }

        public IToken GetPreviousToken()
        {
            int i = SyntaxEditor.Document.Tokens.IndexOf(SyntaxEditor.Caret.Offset);
            return i > 0 ? SyntaxEditor.Document.Tokens[i - 1] : null;
        }

        public void RaiseEditCommand(EditCommand command)
        {
            command.Execute(new EditCommandContext(this));
        }
    }

    public class Selection
    {
        private readonly EditorView view;

        internal Selection(EditorView view)
        {
            this.view = view;
        }

        private TextBoxBase Box { get { return view.Box; } }
        public EditorView View { get { return view; } }
        // A start past the end leaves the caret there, so that the end set next selects from it.
        public int StartOffset { get { return Box.SelectionStart; } set { SelectRange(value, Math.Max(0, EndOffset - value)); } }
        public int EndOffset { get { return Box.SelectionStart + Box.SelectionLength; } set { SelectRange(StartOffset, value - StartOffset); } }
        /// <summary>
        /// The text box selection has no direction, so StartOffset is always the first offset and
        /// EndOffset the last here. In SyntaxEditor a selection can run backwards, and then
        /// FirstOffset and LastOffset differ from StartOffset and EndOffset.
        /// </summary>
        public int FirstOffset { get { return StartOffset; } }
        public int LastOffset { get { return EndOffset; } }
        public int Length { get { return Box.SelectionLength; } }
        public bool IsZeroLength { get { return Length == 0; } }
        public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } set { SelectRange(value.StartOffset, value.EndOffset - value.StartOffset); } }
        public DocumentPosition StartDocumentPosition { get { return view.SyntaxEditor.Document.OffsetToPosition(StartOffset); } }
        public DocumentPosition EndDocumentPosition { get { return view.SyntaxEditor.Document.OffsetToPosition(EndOffset); } }
        public DocumentPosition FirstDocumentPosition { get { return StartDocumentPosition; } }
        public DocumentPosition LastDocumentPosition { get { return EndDocumentPosition; } }

        public void SelectRange(int offset, int length)
        {
            int n = view.SyntaxEditor.Document.Length;
            int a = Math.Max(0, Math.Min(offset, n)), b = Math.Max(0, Math.Min(offset + length, n));
            Box.Select(Math.Min(a, b), Math.Abs(b - a));
        }

        public void SelectRange(TextRange range)
        {
            SelectRange(range.FirstOffset, range.AbsoluteLength);
        }

        public void SelectAll()
        {
            SelectRange(0, view.SyntaxEditor.Document.Length);
        }

        public void SelectWord()
        {
            IToken t = view.GetCurrentToken();
            SelectRange(t.StartOffset, t.Length);
        }

        public bool Contains(int offset)
        {
            return TextRange.Contains(offset);
        }
    }

    public class Caret
    {
        private readonly SyntaxEditor editor;

        internal Caret(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public int Offset
        {
            // The caret is always taken as the end of the text box selection, even after the user
            // has selected backwards.
            get { return editor.Box.SelectionStart + editor.Box.SelectionLength; }
            set { editor.SelectedView.Selection.SelectRange(value, 0); }
        }

        public DocumentPosition DocumentPosition
        {
            get { return editor.Document.OffsetToPosition(Offset); }
            set { Offset = editor.Document.PositionToOffset(value); }
        }

        public DocumentPosition DisplayDocumentPosition { get { return DocumentPosition; } }
        public EditPosition EditPosition { get { var p = DocumentPosition; return new EditPosition(p.Line, p.Character); } }
    }

    public struct EditPosition
    {
        public EditPosition(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; private set; }
        public int Character { get; private set; }
        public bool IsEmpty { get { return Line < 0; } }

        public static implicit operator EditPosition(DocumentPosition position)
        {
            return new EditPosition(position.Line, position.Character);
        }
    }

    /// <summary>Display lines are the document's lines (no word-wrapped or collapsed lines here).</summary>
    public class DisplayLine
    {
        internal DisplayLine(DocumentLine line)
        {
            DocumentLineIndex = line.Index;
            StartOffset = line.StartOffset;
            EndOffset = line.EndOffset;
        }

        public int DocumentLineIndex { get; private set; }
        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public int Length { get { return EndOffset - StartOffset; } }
    }

    public class DisplayLineCollection : IEnumerable
    {
        private readonly Document document;

        internal DisplayLineCollection(Document document)
        {
            this.document = document;
        }

        public int Count { get { return document.Lines.Count; } }
        public DisplayLine this[int index] { get { return new DisplayLine(document.Lines[index]); } }

        public int IndexOf(int offset)
        {
            return document.Lines.IndexOf(offset);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }
    }

    /// <summary>Find and replace in a view, with a small find dialog.</summary>
    public class FindReplace
    {
        private readonly EditorView view;

        internal FindReplace(EditorView view)
        {
            this.view = view;
            Options = new FindReplaceOptions();
            IncrementalSearch = new IncrementalSearch(view);
        }

        public FindReplaceOptions Options { get; private set; }
        public IncrementalSearch IncrementalSearch { get; private set; }
        public string FindText { get { return Options.FindText; } set { Options.FindText = value; } }
        public bool SearchInSelection { get { return Options.SearchInSelection; } set { Options.SearchInSelection = value; } }
        public bool Visible { get; private set; }

        public FindReplaceResultSet Find(FindReplaceOptions options)
        {
            Options = options;
            var set = new FindReplaceResultSet();
            Document d = view.SyntaxEditor.Document;
            FindReplaceResultSet all = FindReplaceOptions.FindAll(d, options, 0, d.Length);
            if (all.Count == 0) return set;
            int caret = options.SearchUp ? view.Selection.FirstOffset : view.Selection.LastOffset;
            FindReplaceResult hit = options.SearchUp ? all.FindLast(r => r.EndOffset <= caret) : all.Find(r => r.StartOffset >= caret);
            if (hit == null)
            {
                hit = options.SearchUp ? all[all.Count - 1] : all[0];
                set.PastDocumentEnd = true;
            }
            set.Add(hit);
            view.Selection.SelectRange(hit.StartOffset, hit.Length);
            view.ScrollToCaret();
            return set;
        }

        public FindReplaceResultSet FindNext()
        {
            Options.SearchUp = false;
            return Find(Options);
        }

        public FindReplaceResultSet FindPrev()
        {
            Options.SearchUp = true;
            return Find(Options);
        }

        public FindReplaceResultSet Replace()
        {
            return Replace(Options);
        }

        public FindReplaceResultSet Replace(FindReplaceOptions options)
        {
            Options = options;
            var set = FindReplaceOptions.FindAll(view.SyntaxEditor.Document, options, view.Selection.FirstOffset, view.Selection.LastOffset);
            if (set.Count == 1 && set[0].StartOffset == view.Selection.FirstOffset && set[0].Length == view.Selection.Length)
                view.ReplaceSelectedText(DocumentModificationType.Typing, options.ReplaceText);
            return Find(options);
        }

        public FindReplaceResultSet ReplaceAll(FindReplaceOptions options)
        {
            Options = options;
            Document d = view.SyntaxEditor.Document;
            int start = options.SearchInSelection ? view.Selection.FirstOffset : 0, end = options.SearchInSelection ? view.Selection.LastOffset : d.Length;
            FindReplaceResultSet set = FindReplaceOptions.FindAll(d, options, start, end);
            for (int i = set.Count - 1; i >= 0; i--) d.ReplaceText(DocumentModificationType.Typing, set[i].StartOffset, set[i].Length, options.ReplaceText ?? "");
            return set;
        }

        /// <summary>Marks every match with a span indicator of the given type, in a layer of its own.</summary>
        public FindReplaceResultSet MarkAll(FindReplaceOptions options, Type indicatorType)
        {
            Document d = view.SyntaxEditor.Document;
            FindReplaceResultSet set = FindReplaceOptions.FindAll(d, options, 0, d.Length);
            SpanIndicatorLayer layer = d.SpanIndicatorLayers["FindMarkAll"];
            if (layer == null) d.SpanIndicatorLayers.Add(layer = new SpanIndicatorLayer("FindMarkAll", 500));
            layer.Clear();
            foreach (FindReplaceResult r in set) layer.Add((SpanIndicator)Activator.CreateInstance(indicatorType), r.TextRange);
            return set;
        }

        public void Show()
        {
            using (var form = new Form { Text = "Find", Width = 360, Height = 110, FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterParent })
            {
                var text = new TextBox { Text = FindText ?? view.SelectedText, Left = 8, Top = 8, Width = 240 };
                var next = new Button { Text = "Find Next", Left = 256, Top = 6, Width = 88 };
                next.Click += (s, e) => { FindText = text.Text; FindNext(); };
                form.AcceptButton = next;
                form.Controls.Add(text);
                form.Controls.Add(next);
                Visible = true;
                form.ShowDialog(view.SyntaxEditor.FindForm());
                Visible = false;
            }
        }

        public void Focus()
        {
            view.SyntaxEditor.Focus();
        }
    }

    /// <summary>Searches as the user types; each key adds to the text and selects the next match.</summary>
    public class IncrementalSearch
    {
        private readonly EditorView view;
        private string findText = "";

        internal IncrementalSearch(EditorView view)
        {
            this.view = view;
        }

        public bool Active { get; set; }
        public bool SearchUp { get; set; }

        public string FindText
        {
            get { return findText; }
            set
            {
                findText = value ?? "";
                if (findText.Length == 0) return;
                var options = new FindReplaceOptions { FindText = findText, SearchUp = SearchUp };
                view.Selection.SelectRange(view.Selection.FirstOffset, 0);
                view.FindReplace.Find(options);
            }
        }
    }
}
