// Stand-in for Actipro SyntaxEditor: walking a document's tokens (by offset or by token index),
// its outlining, and find/replace.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ActiproSoftware.SyntaxEditor
{
    public class TextStream
    {
        private readonly Document document;
        private int index;

        internal TextStream(Document document, int offset)
        {
            this.document = document;
            Offset = offset;
        }

        /// <summary>The offset; the current token is the one that holds it.</summary>
        public int Offset
        {
            get { return offsetInToken; }
            set { offsetInToken = Math.Max(0, Math.Min(value, document.Length)); index = document.Tokens.IndexOf(offsetInToken); }
        }

        private int offsetInToken;
        public IToken Token { get { return document.Tokens[index]; } }
        public string TokenText { get { return document.GetSubstring(Token.StartOffset, Token.Length); } }
        public bool IsAtDocumentStart { get { return index == 0 && offsetInToken == 0; } }
        public bool IsAtDocumentEnd { get { return Token.IsDocumentEnd; } }

        public bool GoToNextToken()
        {
            if (index >= document.Tokens.Count - 1) return false;
            index++;
            offsetInToken = Token.StartOffset;
            return true;
        }

        public bool GoToPreviousToken()
        {
            if (index == 0) { offsetInToken = 0; return false; }
            index--;
            offsetInToken = Token.StartOffset;
            return true;
        }

        public bool GoToNextTokenWithKey(string key)
        {
            while (GoToNextToken()) if (Token.Key == key) return true;
            return false;
        }

        public bool GoToPreviousTokenWithKey(string key)
        {
            while (GoToPreviousToken()) if (Token.Key == key) return true;
            return false;
        }
    }

    public class TokenStream
    {
        internal TokenStream(Document document, int position)
        {
            Document = document;
            Position = position;
        }

        public Document Document { get; private set; }
        public int Position { get; set; }

        /// <summary>The token at the position, moving past it (the document end token stays).</summary>
        public IToken Read()
        {
            IToken t = Document.Tokens[Math.Min(Position, Document.Tokens.Count - 1)];
            if (!t.IsDocumentEnd) Position++;
            return t;
        }

        public IToken Peek()
        {
            return Document.Tokens[Math.Min(Position, Document.Tokens.Count - 1)];
        }
    }

    public class OutliningManager
    {
        private readonly Document document;

        internal OutliningManager(Document document)
        {
            this.document = document;
            RootNode = new OutliningNode(document);
        }

        public OutliningMode Mode { get; set; }
        public OutliningNode RootNode { get; private set; }
    }

    /// <summary>A collapsible region; the editor shows all text, so collapsing only records the state.</summary>
    public class OutliningNode : System.Collections.IEnumerable
    {
        private readonly Document document;

        internal OutliningNode(Document document)
        {
            this.document = document;
            Expanded = true;
        }

        /// <summary>
        /// Every node in this stub spans the whole document and has no children. Actipro's
        /// outlining nodes cover the range of their own region and nest inside one another.
        /// </summary>
        public int StartOffset { get { return 0; } }
        public int EndOffset { get { return document.Length; } }
        public bool Expanded { get; set; }
        public string CollapsedText { get; set; }
        public OutliningNodeParseData ParseData { get; set; }

        /// <summary>Child regions (none: the stand-in keeps the whole document as one region).</summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new List<OutliningNode>().GetEnumerator();
        }

        /// <summary>
        /// Only this node's flag changes, because the stub has no descendants. In Actipro this
        /// expands every nested node below it.
        /// </summary>
        public void ExpandDescendants()
        {
            Expanded = true;
        }

        public void CollapseDescendants()
        {
            Expanded = false;
        }
    }

    public class FindReplaceOptions
    {
        public string FindText { get; set; }
        public string ReplaceText { get; set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool SearchUp { get; set; }
        public bool SearchInSelection { get; set; }
        public bool SearchHiddenText { get; set; }
        public FindReplaceSearchType SearchType { get; set; }

        internal Regex ToRegex()
        {
            string pattern = SearchType == FindReplaceSearchType.RegularExpressions ? FindText : Regex.Escape(FindText ?? "");
            if (SearchType == FindReplaceSearchType.Wildcards) pattern = pattern.Replace("\\*", ".*").Replace("\\?", ".");
            if (MatchWholeWord) pattern = "\\b" + pattern + "\\b";
            return new Regex(pattern, MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        internal static FindReplaceResultSet FindAll(Document document, FindReplaceOptions options, int start, int end)
        {
            var set = new FindReplaceResultSet();
            if (string.IsNullOrEmpty(options.FindText)) return set;
            foreach (Match m in options.ToRegex().Matches(document.GetSubstring(start, end - start)))
                set.Add(new FindReplaceResult(start + m.Index, m.Length));
            return set;
        }
    }

    public class FindReplaceResult
    {
        public FindReplaceResult(int startOffset, int length, FindReplaceGroupCollection groups) : this(startOffset, length)
        {
            Groups = groups;
        }

        internal FindReplaceResult(int startOffset, int length)
        {
            StartOffset = startOffset;
            Length = length;
        }

        public int StartOffset { get; private set; }
        public int Length { get; private set; }
        public int EndOffset { get { return StartOffset + Length; } }
        public FindReplaceGroupCollection Groups { get; private set; }
        public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
    }

    public class FindReplaceResultSet : List<FindReplaceResult>
    {
        public bool PastDocumentEnd { get; internal set; }
        public bool PastSearchStartOffset { get; internal set; }
    }

    public enum FindReplaceSearchType
    {
        Simple,
        RegularExpressions,
        Wildcards,
        Normal = Simple,
        RegularExpression = RegularExpressions,
        Wildcard = Wildcards
    }

    public class FindReplaceGroupCollection : List<string>
    {
    }

    /// <summary>What an outlining node stands for (its key, e.g. "Region").</summary>
    public class OutliningNodeParseData
    {
        public OutliningNodeParseData(string key) { Key = key; }
        public string Key { get; private set; }
    }

    /// <summary>Find/replace over a whole document.</summary>
    public class DocumentFindReplace
    {
        private readonly Document document;

        internal DocumentFindReplace(Document document) { this.document = document; }

        public FindReplaceResultSet ReplaceAll(FindReplaceOptions options)
        {
            // Replacement always covers the whole document and ignores SearchInSelection and
            // SearchUp. Actipro limits a replace-all to the selection when SearchInSelection is
            // set.
            FindReplaceResultSet set = FindReplaceOptions.FindAll(document, options, 0, document.Length);
            for (int i = set.Count - 1; i >= 0; i--) document.ReplaceText(DocumentModificationType.Typing, set[i].StartOffset, set[i].Length, options.ReplaceText ?? "");
            return set;
        }

        /// <summary>Marks every match with a span indicator of the given type, in a layer of its own.</summary>
        public FindReplaceResultSet MarkAll(FindReplaceOptions options, System.Type indicatorType)
        {
            FindReplaceResultSet set = FindReplaceOptions.FindAll(document, options, 0, document.Length);
            SpanIndicatorLayer layer = document.SpanIndicatorLayers["FindMarkAll"];
            if (layer == null) document.SpanIndicatorLayers.Add(layer = new SpanIndicatorLayer("FindMarkAll", 500));
            layer.Clear();
            foreach (FindReplaceResult r in set) layer.Add((SpanIndicator)System.Activator.CreateInstance(indicatorType), r.TextRange);
            return set;
        }
    }
}
