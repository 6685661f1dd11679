// Stand-in for Actipro SyntaxEditor: languages and their tokens. A language splits text into
// whitespace, line ends, comments, strings, numbers, words (reserved words where the loaded
// definition lists them), statement delimiters and operators; highlighting styles colour them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    public interface IToken
    {
        int StartOffset { get; }
        int EndOffset { get; }
        int Length { get; }
        string Key { get; }
        bool IsWhitespace { get; }
        bool IsDocumentEnd { get; }
        bool IsComment { get; }
        TextRange TextRange { get; }
    }

    internal class LexedToken : IToken
    {
        public LexedToken(int start, int end, string key)
        {
            StartOffset = start;
            EndOffset = end;
            Key = key;
        }

        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public int Length { get { return EndOffset - StartOffset; } }
        public string Key { get; private set; }
        public bool IsWhitespace { get { return Key == "WhitespaceToken" || Key == "LineTerminatorToken"; } }
        public bool IsDocumentEnd { get { return Key == "DocumentEndToken"; } }
        public bool IsComment { get { return Key == "CommentToken" || Key == "MultiLineCommentToken"; } }
        public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
    }

    public class TokenCollection : IEnumerable
    {
        private readonly Document document;

        internal TokenCollection(Document document)
        {
            this.document = document;
        }

        public int Count { get { return document.TokenList.Count; } }
        public IToken this[int index] { get { return document.TokenList[index]; } }

        /// <summary>The index of the token holding the offset.</summary>
        public int IndexOf(int offset)
        {
            IList<IToken> list = document.TokenList;
            int lo = 0, hi = list.Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (list[mid].StartOffset <= offset) lo = mid; else hi = mid - 1;
            }
            return lo;
        }

        public IToken GetTokenAtOffset(int offset)
        {
            return this[IndexOf(offset)];
        }

        public IEnumerator GetEnumerator()
        {
            return document.TokenList.GetEnumerator();
        }
    }

    public class HighlightingStyle
    {
        public HighlightingStyle(string key, string name, Color foreColor, Color backColor, ActiproSoftware.ComponentModel.DefaultableBoolean bold, ActiproSoftware.ComponentModel.DefaultableBoolean italic, HighlightingStyleLineStyle underlineStyle)
            : this(key, name, foreColor, backColor)
        {
            Bold = bold;
            Italic = italic;
            UnderlineStyle = underlineStyle;
        }

        public HighlightingStyle(string key, string name, Color foreColor, Color backColor)
        {
            Key = key;
            Name = name;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public string Key { get; set; }
        public string Name { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean Bold { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean Italic { get; set; }
        public HighlightingStyleLineStyle UnderlineStyle { get; set; }
        public HighlightingStyleLineStyle StrikeOutStyle { get; set; }
    }

    public class SyntaxLanguage : ActiproSoftware.ComponentModel.ILogicalTreeNode
    {
        public static readonly SyntaxLanguage PlainText = new SyntaxLanguage("PlainText");
        private readonly Dictionary<string, string> words = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public SyntaxLanguage(string key)
        {
            Key = key;
            HighlightingStyles = new HighlightingStyleCollection();
            LineCommentDelimiter = "--";
        }

        public string Key { get; set; }
        public object Tag { get; set; }
        public string LineCommentDelimiter { get; set; }
        public HighlightingStyleCollection HighlightingStyles { get; private set; }

        /// <summary>Gives the words of the language the token key they take.</summary>
        /// <summary>Gives a collapsed outlining node its text (nodes are not collapsed here).</summary>
        public virtual void SetOutliningNodeCollapsedText(OutliningNode node)
        {
        }

        protected void AddWords(string tokenKey, IEnumerable<string> list)
        {
            foreach (string w in list) words[w] = tokenKey;
        }

        internal List<IToken> Lex(Document document, string t)
        {
            var list = new List<IToken>();
            int i = 0, n = t.Length;
            while (i < n)
            {
                int start = i;
                char c = t[i];
                string key;
                if (c == '\r' || c == '\n') { i += (c == '\r' && i + 1 < n && t[i + 1] == '\n') ? 2 : 1; key = "LineTerminatorToken"; }
                else if (char.IsWhiteSpace(c)) { while (i < n && t[i] != '\r' && t[i] != '\n' && char.IsWhiteSpace(t[i])) i++; key = "WhitespaceToken"; }
                else if (c == '-' && i + 1 < n && t[i + 1] == '-' || c == '#') { while (i < n && t[i] != '\r' && t[i] != '\n') i++; key = "CommentToken"; }
                else if (c == '/' && i + 1 < n && t[i + 1] == '*') { int e = t.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; key = "MultiLineCommentToken"; }
                else if (c == '\'' || c == '"' || c == '`')
                {
                    i++;
                    while (i < n && t[i] != c) i += t[i] == '\\' && c != '`' ? 2 : 1;
                    i = Math.Min(n, i + 1);
                    key = c == '`' ? "IdentifierToken" : "StringToken";
                }
                else if (char.IsDigit(c)) { while (i < n && (char.IsLetterOrDigit(t[i]) || t[i] == '.')) i++; key = "NumberToken"; }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '$')
                {
                    while (i < n && (char.IsLetterOrDigit(t[i]) || t[i] == '_' || t[i] == '$' || t[i] == '@')) i++;
                    string word = t.Substring(start, i - start);
                    if (word.StartsWith("@@")) key = "SystemVariableToken";
                    else if (word.StartsWith("@")) key = "VariableToken";
                    else if (!words.TryGetValue(word, out key)) key = "IdentifierToken";
                }
                else if (c == ';') { i++; key = "StatementDelimiterToken"; }
                else { i++; key = "OperatorToken"; }
                list.Add(new LexedToken(start, i, key));
            }
            list.Add(new LexedToken(n, n, "DocumentEndToken"));
            return list;
        }
    }

    /// <summary>The highlighting styles of a language, by key.</summary>
    public class HighlightingStyleCollection : Dictionary<string, HighlightingStyle>
    {
        public void Add(HighlightingStyle style) { this[style.Key] = style; }
    }

    public class SyntaxLanguageCollection : List<SyntaxLanguage>
    {
        public SyntaxLanguage this[string key] { get { return Find(l => l.Key == key); } }

        public bool Contains(string key)
        {
            return this[key] != null;
        }

        protected int AddCore(ActiproSoftware.ComponentModel.ILogicalTreeNode node)
        {
            Add((SyntaxLanguage)node);
            return Count - 1;
        }
    }
}

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
    /// <summary>
    /// A language read from an XML definition: the root's Key attribute names it; each element
    /// with a TokenKey attribute lists words (its text and any Patterns attributes below it, split
    /// at white space) that lex as that token; Style elements (Key, ForeColor, BackColor, Bold,
    /// Italic) give highlighting styles.
    /// </summary>
    public class DynamicSyntaxLanguage : ActiproSoftware.SyntaxEditor.SyntaxLanguage
    {
        public DynamicSyntaxLanguage(string key) : base(key)
        {
        }

        public static DynamicSyntaxLanguage LoadFromXml(string path, int encryptionKey)
        {
            using (Stream s = File.OpenRead(path)) return LoadFromXml(s, encryptionKey);
        }

        /// <summary>
        /// The encryption key is ignored, and the stream is always read as plain XML. Actipro uses
        /// the key to decrypt an encrypted language definition.
        /// </summary>
        public static DynamicSyntaxLanguage LoadFromXml(Stream stream, int encryptionKey)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            var language = new DynamicSyntaxLanguage(doc.DocumentElement.GetAttribute("Key"));
            foreach (XmlElement e in doc.GetElementsByTagName("*"))
            {
                string tokenKey = e.GetAttribute("TokenKey");
                if (tokenKey.Length > 0)
                {
                    var list = new List<string>(e.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                    foreach (XmlElement p in e.GetElementsByTagName("*"))
                        list.AddRange(p.GetAttribute("Patterns").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                    language.AddWords(tokenKey, list);
                }
                if (e.Name == "Style" && e.GetAttribute("Key").Length > 0)
                {
                    var style = new ActiproSoftware.SyntaxEditor.HighlightingStyle(e.GetAttribute("Key"), e.GetAttribute("Name"), Color(e, "ForeColor"), Color(e, "BackColor"));
                    style.Bold = e.GetAttribute("Bold") == "True" ? ActiproSoftware.ComponentModel.DefaultableBoolean.True : ActiproSoftware.ComponentModel.DefaultableBoolean.NotSet;
                    style.Italic = e.GetAttribute("Italic") == "True" ? ActiproSoftware.ComponentModel.DefaultableBoolean.True : ActiproSoftware.ComponentModel.DefaultableBoolean.NotSet;
                    language.HighlightingStyles[style.Key] = style;
                }
            }
            return language;
        }

        private static System.Drawing.Color Color(XmlElement e, string attribute)
        {
            string v = e.GetAttribute(attribute);
            return v.Length == 0 ? System.Drawing.Color.Empty : System.Drawing.ColorTranslator.FromHtml(v);
        }
    }

    public class DynamicOutliningSyntaxLanguage : DynamicSyntaxLanguage
    {
        public DynamicOutliningSyntaxLanguage() : this(null)
        {
        }

        public DynamicOutliningSyntaxLanguage(string key) : base(key)
        {
        }

        /// <summary>Whether a token starts or ends an outlining node; the editor doesn't outline.</summary>
        public virtual void GetTokenOutliningAction(ActiproSoftware.SyntaxEditor.TokenStream tokenStream, ref string outliningKey, ref ActiproSoftware.SyntaxEditor.OutliningNodeAction tokenAction)
        {
        }
    }
}
