// Stand-in for Actipro SyntaxEditor: the document model. The text is held as one string; lines,
// tokens (from the loaded language's lexer), outlining and span indicators are worked out from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace ActiproSoftware.SyntaxEditor
{
    public class Document
    {
        private string text = "";
        private SyntaxLanguage language;
        private List<IToken> tokens;
        private DocumentLineCollection lines;
        internal readonly Stack<string> UndoStack = new Stack<string>();
        internal readonly Stack<string> RedoStack = new Stack<string>();

        public Document()
        {
            Outlining = new OutliningManager(this);
            SpanIndicatorLayers = new SpanIndicatorLayerCollection(this);
            Tokens = new TokenCollection(this);
            LineIndicators = new LineIndicatorCollection();
            LexicalParsingEnabled = true;
            SemanticParsingEnabled = true;
        }

        public string Text
        {
            get { return text; }
            set { ReplaceText(DocumentModificationType.Normal, 0, text.Length, value); LineData.Clear(); lines = null; }
        }

        public int Length { get { return text.Length; } }
        public bool ReadOnly { get; set; }
        public bool Modified { get; set; }
        public bool LexicalParsingEnabled { get; set; }
        public bool SemanticParsingEnabled { get; set; }
        public bool LineModificationMarkingEnabled { get; set; }
        public string Filename { get; set; }
        public OutliningManager Outlining { get; private set; }
        public SpanIndicatorLayerCollection SpanIndicatorLayers { get; private set; }
        public TokenCollection Tokens { get; private set; }
        public LineIndicatorCollection LineIndicators { get; private set; }

        public SyntaxLanguage Language
        {
            get { return language ?? SyntaxLanguage.PlainText; }
            set { language = value; tokens = null; OnChanged(DocumentModificationType.Normal, 0, 0, 0); }
        }

        public DocumentLineCollection Lines
        {
            get { return lines ?? (lines = new DocumentLineCollection(this)); }
        }

        public event DocumentModificationEventHandler TextChanged;
        public event DocumentModificationEventHandler TextChanging;
        internal event DocumentModificationEventHandler Modification;

        internal readonly List<DocumentLineData> LineData = new List<DocumentLineData>();

        internal IList<IToken> TokenList
        {
            get { return tokens ?? (tokens = Language.Lex(this, text)); }
        }

        public void InsertText(DocumentModificationType type, int offset, string value)
        {
            ReplaceText(type, offset, 0, value);
        }

        public void DeleteText(DocumentModificationType type, int offset, int length)
        {
            ReplaceText(type, offset, length, "");
        }

        public void ReplaceText(DocumentModificationType type, int offset, int length, string value)
        {
            value = value ?? "";
            offset = Math.Max(0, Math.Min(offset, text.Length));
            length = Math.Max(0, Math.Min(length, text.Length - offset));
            var args = new DocumentModificationEventArgs(this, type, offset, length, value.Length);
            TextChanging?.Invoke(this, args);
            if (args.Cancel) return;
            if (type != DocumentModificationType.Ignore)
            {
                UndoStack.Push(text);
                RedoStack.Clear();
            }
            text = text.Substring(0, offset) + value + text.Substring(offset + length);
            Modified = true;
            OnChanged(type, offset, length, value.Length);
        }

        private void OnChanged(DocumentModificationType type, int offset, int removed, int inserted)
        {
            tokens = null;
            lines = null;
            SpanIndicatorLayers.Shift(offset, removed, inserted);
            var args = new DocumentModificationEventArgs(this, type, offset, removed, inserted);
            Modification?.Invoke(this, args);
            TextChanged?.Invoke(this, args);
        }

        internal bool Undo()
        {
            if (UndoStack.Count == 0) return false;
            RedoStack.Push(text);
            text = UndoStack.Pop();
            OnChanged(DocumentModificationType.Normal, 0, 0, 0);
            return true;
        }

        internal bool Redo()
        {
            if (RedoStack.Count == 0) return false;
            UndoStack.Push(text);
            text = RedoStack.Pop();
            OnChanged(DocumentModificationType.Normal, 0, 0, 0);
            return true;
        }

        public UndoRedo UndoRedo { get { return new UndoRedo(this); } }
        public int TabSize { get; set; } = 4;
        public bool AutoConvertTabsToSpaces { get; set; }

        public void AppendText(string value)
        {
            InsertText(DocumentModificationType.Normal, text.Length, value);
        }

        public string GetTokenText(IToken token)
        {
            return GetSubstring(token.StartOffset, token.Length);
        }

        /// <summary>The range of the word (identifier or number token) at the offset.</summary>
        public TextRange GetWordTextRange(int offset)
        {
            IToken t = Tokens.GetTokenAtOffset(Math.Max(0, offset));
            return t.TextRange;
        }

        public void Dispose()
        {
        }

        public string GetSubstring(int offset, int length)
        {
            offset = Math.Max(0, Math.Min(offset, text.Length));
            return text.Substring(offset, Math.Max(0, Math.Min(length, text.Length - offset)));
        }

        public string GetSubstring(int offset, int length, LineTerminator terminator)
        {
            string s = GetSubstring(offset, length).Replace("\r\n", "\n").Replace("\r", "\n");
            return terminator == LineTerminator.Newline ? s : s.Replace("\n", terminator == LineTerminator.CarriageReturn ? "\r" : "\r\n");
        }

        public string GetSubstring(TextRange range)
        {
            return GetSubstring(range.FirstOffset, range.AbsoluteLength);
        }

        /// <summary>The text as held, so its offsets are the document's.</summary>
        public string GetText()
        {
            return text;
        }

        public string GetText(LineTerminator terminator)
        {
            return GetSubstring(0, text.Length, terminator);
        }

        public DocumentPosition OffsetToPosition(int offset)
        {
            int line = Lines.IndexOf(offset);
            return new DocumentPosition(line, offset - Lines[line].StartOffset);
        }

        public int PositionToOffset(DocumentPosition position)
        {
            int line = Math.Max(0, Math.Min(position.Line, Lines.Count - 1));
            DocumentLine l = Lines[line];
            return l.StartOffset + Math.Max(0, Math.Min(position.Character, l.Length));
        }

        public TextStream GetTextStream(int offset)
        {
            return new TextStream(this, offset);
        }

        public TokenStream GetTokenStream(int tokenIndex)
        {
            return new TokenStream(this, tokenIndex);
        }


        private DocumentFindReplace findReplace;

        public DocumentFindReplace FindReplace { get { return findReplace ?? (findReplace = new DocumentFindReplace(this)); } }

        public void LoadFile(string path, System.Text.Encoding encoding)
        {
            Filename = path;
            Text = NewlineOnly(System.IO.File.ReadAllText(path, encoding));
            Modified = false;
            UndoStack.Clear();
            RedoStack.Clear();
        }

        public void SaveFile(string path, System.Text.Encoding encoding, LineTerminator terminator)
        {
            System.IO.File.WriteAllText(path, GetText(terminator), encoding);
            Filename = path;
        }

        public void SaveFile(System.IO.Stream stream, System.Text.Encoding encoding, LineTerminator terminator)
        {
            byte[] bytes = encoding.GetBytes(GetText(terminator));
            stream.Write(bytes, 0, bytes.Length);
        }

        public void LoadFile(string path)
        {
            Filename = path;
            Text = NewlineOnly(System.IO.File.ReadAllText(path));
            Modified = false;
            UndoStack.Clear();
            RedoStack.Clear();
        }

        /// <summary>A loaded file's line ends are held as newlines, so its offsets agree with GetText(LineTerminator.Newline).</summary>
        private static string NewlineOnly(string s)
        {
            return s.Replace("\r\n", "\n").Replace("\r", "\n");
        }

        public void SaveFile(string path, LineTerminator terminator)
        {
            System.IO.File.WriteAllText(path, GetText(terminator));
            Filename = path;
        }
    }

    public class UndoRedo
    {
        private readonly Document document;

        internal UndoRedo(Document document)
        {
            this.document = document;
        }

        public bool CanUndo { get { return document.UndoStack.Count > 0; } }
        public bool CanRedo { get { return document.RedoStack.Count > 0; } }

        public void Undo()
        {
            document.Undo();
        }

        public void Redo()
        {
            document.Redo();
        }
    }

    public struct DocumentPosition
    {
        public DocumentPosition(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; private set; }
        public int Character { get; private set; }
    }

    public struct TextRange
    {
        public TextRange(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public TextRange(int offset) : this(offset, offset)
        {
        }

        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public int FirstOffset { get { return Math.Min(StartOffset, EndOffset); } }
        public int LastOffset { get { return Math.Max(StartOffset, EndOffset); } }
        public int Length { get { return EndOffset - StartOffset; } }
        public int AbsoluteLength { get { return Math.Abs(Length); } }
        public bool IsZeroLength { get { return StartOffset == EndOffset; } }
        public TextRange NormalizedTextRange { get { return new TextRange(FirstOffset, LastOffset); } }

        public bool IntersectsWith(int offset)
        {
            return offset >= FirstOffset && offset <= LastOffset;
        }

        public bool Contains(int offset)
        {
            return offset >= FirstOffset && offset < LastOffset;
        }

        public static bool operator ==(TextRange a, TextRange b)
        {
            return a.StartOffset == b.StartOffset && a.EndOffset == b.EndOffset;
        }

        public static bool operator !=(TextRange a, TextRange b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is TextRange && this == (TextRange)obj;
        }

        public override int GetHashCode()
        {
            return StartOffset * 31 + EndOffset;
        }

        public bool OverlapsWith(TextRange range)
        {
            return FirstOffset < range.LastOffset && range.FirstOffset < LastOffset;
        }
    }

    public class DocumentLine
    {
        private readonly Document document;

        internal DocumentLine(Document document, int index, int startOffset, int endOffset)
        {
            this.document = document;
            Index = index;
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int Index { get; private set; }
        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public int Length { get { return EndOffset - StartOffset; } }
        public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
        public string Text { get { return document.GetSubstring(StartOffset, Length); } }
        private DocumentLineData Data { get { return document.LineData[Index]; } }
        public object Tag { get { return Data.Tag; } set { Data.Tag = value; } }
        public Color BackColor { get { return Data.BackColor; } set { Data.BackColor = value; } }
        public Color BorderTopColor { get { return Data.BorderTopColor; } set { Data.BorderTopColor = value; } }
        public Color BorderBottomColor { get { return Data.BorderBottomColor; } set { Data.BorderBottomColor = value; } }
        public LineIndicatorCollection LineIndicators { get { return new LineIndicatorCollection(document.LineIndicators, Index); } }

        public SpanIndicator[] SpanIndicators
        {
            get { return document.SpanIndicatorLayers.GetIndicatorsForTextRange(TextRange, true); }
        }
    }

    /// <summary>The lines of a document; line attributes (tags, colours) are kept while the line count stays, and cleared when the whole text is set.</summary>
    public class DocumentLineCollection : IEnumerable
    {
        private readonly List<DocumentLine> lines = new List<DocumentLine>();
        private readonly Document document;

        internal DocumentLineCollection(Document document)
        {
            this.document = document;
            string t = document.Text;
            int start = 0;
            for (int i = 0; i <= t.Length; i++)
            {
                if (i == t.Length || t[i] == '\n' || t[i] == '\r')
                {
                    lines.Add(new DocumentLine(document, lines.Count, start, i));
                    if (i < t.Length && t[i] == '\r' && i + 1 < t.Length && t[i + 1] == '\n') i++;
                    start = i + 1;
                }
            }
            // Line attributes stay with their lines while the number of lines stays the same.
            if (document.LineData.Count != lines.Count)
            {
                document.LineData.Clear();
                for (int i = 0; i < lines.Count; i++) document.LineData.Add(new DocumentLineData());
            }
        }

        public int Count { get { return lines.Count; } }
        public DocumentLine this[int index] { get { return lines[index]; } }

        /// <summary>Deletes the line with its line end.</summary>
        public void RemoveAt(int index)
        {
            DocumentLine line = lines[index];
            int end = index + 1 < lines.Count ? lines[index + 1].StartOffset : line.EndOffset;
            int start = index + 1 < lines.Count || index == 0 ? line.StartOffset : lines[index - 1].EndOffset;
            document.DeleteText(DocumentModificationType.Normal, start, end - start);
        }

        /// <summary>The index of the line holding the offset.</summary>
        public int IndexOf(int offset)
        {
            int lo = 0, hi = lines.Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (lines[mid].StartOffset <= offset) lo = mid; else hi = mid - 1;
            }
            return lo;
        }

        public IEnumerator GetEnumerator()
        {
            return lines.GetEnumerator();
        }
    }

    internal class DocumentLineData
    {
        public object Tag;
        public Color BackColor, BorderTopColor, BorderBottomColor;
    }

}
