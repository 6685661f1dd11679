/*
 * Extends a SyntaxEditor document with static helpers for non-whitespace token queries, line
 * background highlighting and span indicator layers. Most helpers come in pairs: a static form
 * that takes any Document and an instance form that passes this. Token indexes count only
 * non-whitespace tokens, and the document-end token counts as one more after them. The
 * ITextDocument part adds a nestable update lock. BeginUpdate copies the text into a StringBuilder
 * cache, and while the lock is held GetText, GetTextLength, SetText and AddText work on that
 * cache. The outermost EndUpdate writes the cache back to the document, either replacing the text
 * or appending the new tail.
 */
using System;
using System.Text;
using System.Drawing;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.UI
{
    public class SEDocumentAdv : BaseSEDocument, ITextDocument
    {
        /// <summary>
        /// Default layer key, used by the instance span indicator helpers and by ClearSpanIdicators
        /// when it is given a null or empty key.
        /// </summary>
        public const string SpanIndicatorDefaultLayerKey = "SEDocumentAdv SpanIndicators";

        private ICNSComparedDocs m_icnscompareddocs;

        public ICNSComparedDocs ComparedDocs
        {
            get { return m_icnscompareddocs; }
            set { m_icnscompareddocs = value; }
        }

        /// <summary>
        /// Holds the pending text while the update lock is held. It is set to null again when the
        /// outermost EndUpdate finishes.
        /// </summary>
        private StringBuilder m_sbuilderCashe;
        /// <summary>
        /// Lower bound for the cache capacity. The shorter constructors pass 1024.
        /// </summary>
        private int m_nInitCashLength;
        /// <summary>
        /// Set when SetText runs under the lock, so that EndUpdate replaces the whole text instead
        /// of appending.
        /// </summary>
        private bool m_bSetText;
        /// <summary>
        /// Nesting depth of BeginUpdate calls that have not yet been matched by EndUpdate.
        /// </summary>
        private int m_nUpdateLockCount;

        public SEDocumentAdv() : this(null) 
        {
        }
        /// <summary>
        /// Constructors
        /// </summary>
        /// <param name="doc"></param>
        public SEDocumentAdv(ActiproSoftware.SyntaxEditor.Document doc) : this(doc, 1024) 
        {
        }
        /// <summary>
        /// Constructors
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nInitLength"></param>
        public SEDocumentAdv(ActiproSoftware.SyntaxEditor.Document doc, int nInitLength)
        {
            m_nInitCashLength = nInitLength;
        }

        /// <summary>
        /// Measures text the way SyntaxEditor holds it by subtracting every carriage return. For
        /// example, "a", CR, LF, "b" has 4 characters and counts as 3. The ref parameter is only
        /// read.
        /// </summary>
        public static int GetStringLengthInSE(ref string sText)
        {
            int nWasteLenIE = 0;
            int nLen = sText.Length;
            for (int i = 0; i < nLen; ++i)
                if (sText[i] == '\r') ++nWasteLenIE;
            return nLen - nWasteLenIE;
        }

        public static int GetStringLengthInSE(string sText)
        {
            return GetStringLengthInSE(ref sText);
        }

        public static int ShiftOffsetInLine(ActiproSoftware.SyntaxEditor.Document doc,
            int nOffset, int nShift)
        {
            // Keeps nOffset + nShift inside the line that contains nOffset: a result past the line
            // end gives EndOffset - 1, and one before the line start gives StartOffset. For a line
            // spanning 10..20 with offset 15, a shift of 8 gives 19 and a shift of -9 gives 10.
            ActiproSoftware.SyntaxEditor.DocumentLine line = doc.Lines[doc.OffsetToPosition(nOffset).Line];
            if (line.EndOffset <= nOffset + nShift) return line.EndOffset - 1;
            if (line.StartOffset > nOffset + nShift) return line.StartOffset;
            return nOffset + nShift;
        }

        /// <summary>
        /// Returns -1 if all tokens are trimmed
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="token">Token</param>
        /// <param name="nLineIndex">Line index</param>
        /// <param name="nStart">Token start in line</param>
        /// <param name="nEnd">Token end in line</param>
        /// <returns></returns>
        public static int GetTokenOffsetInLine(ActiproSoftware.SyntaxEditor.Document doc, ActiproSoftware.SyntaxEditor.IToken token, int nLineIndex, out int nStart, out int nEnd)
        {
            nStart = nEnd = -1;
            // The start is the token's start if the token begins on this line, otherwise the
            // line's start. The end is the token's last character if it ends on this line,
            // otherwise the line's last character; for the document-end token it is the token's
            // own start.
            nStart = (nLineIndex == doc.OffsetToPosition(token.StartOffset).Line) ? token.StartOffset :
                doc.Lines[nLineIndex].StartOffset;
            nEnd = (token.IsDocumentEnd) ? token.StartOffset :
                (nLineIndex == doc.OffsetToPosition(token.EndOffset - 1).Line) ? (token.EndOffset - 1) :
                doc.Lines[nLineIndex].EndOffset - 1;
            // When the start is not before the end, the end offset is returned instead of the
            // start.
            if (nStart >= nEnd) return nEnd; //Line trimmed
            return nStart;
        }

        /// <summary>
        /// Return non-whitesapce token index (0-based).
        /// </summary>
        /// <param name="doc">Token position</param>
        /// <param name="nOffset">Token offset</param>
        /// <returns></returns>
        public static int GetNonWhitespaceTokenIndex(ActiproSoftware.SyntaxEditor.Document doc, int nOffset)
        {
            // The offset is first resolved to a non-whitespace token, so an offset inside
            // whitespace maps to the index of the next non-whitespace token.
            return GetNonWhitespaceTokenIndex(doc, GetNonWhitespaceTokenAtOffset(doc, nOffset));
        }
        /// <summary>
        /// Return non-whitesapce token index (0-based).
        /// </summary>
        /// <param name="nOffset">Token offset</param>
        /// <returns></returns>
        public int GetNonWhitespaceTokenIndex(int nOffset)
        {
            return GetNonWhitespaceTokenIndex(this, nOffset);
        }
        /// <summary>
        /// Return non-whitesapce token. Returns token, which holds offset.
        /// </summary>
        /// <param name="doc">Token position</param>
        /// <param name="nOffset">Token offset</param>
        /// <returns></returns>
        public static int GetNonWhitespaceTokenIndex(ActiproSoftware.SyntaxEditor.Document doc, int nOffset,
            out ActiproSoftware.SyntaxEditor.IToken token)
        {
            token = GetNonWhitespaceTokenAtOffset(doc, nOffset);
            return GetNonWhitespaceTokenIndex(doc, token);
        }
        /// <summary>
        /// Return non-whitesapce token. Returns token, which holds offset.
        /// </summary>
        /// <param name="nOffset">Token offset</param>
        /// <returns></returns>
        public int GetNonWhitespaceTokenIndex( int nOffset,
            out ActiproSoftware.SyntaxEditor.IToken token)
        {
            return GetNonWhitespaceTokenIndex(this, nOffset, out token);
        }

        /// <summary>
        /// Return non-whitesapce token index (0-based).
        /// </summary>
        /// <param name="doc">Token position</param>
        /// <param name="token">Token</param>
        /// <returns></returns>
        public static int GetNonWhitespaceTokenIndex(ActiproSoftware.SyntaxEditor.Document doc, ActiproSoftware.SyntaxEditor.IToken token)
        {
            // Scans the whole token stream from offset 0, so the cost grows with the size of the
            // document. A whitespace token gets -1.
            if (token.IsWhitespace) return -1; //return invalid token index in whitespace
            ActiproSoftware.SyntaxEditor.TokenStream ts = doc.GetTokenStream(0);
            ActiproSoftware.SyntaxEditor.IToken t;
            int nTokenIndex = -1; //rerutn 0-based non-whitespace token index
            while (!((t = ts.Read()).IsDocumentEnd))
            {
                if (!t.IsWhitespace)
                {
                    ++nTokenIndex;
                    // A token matches only when both its start and end offsets are equal to the
                    // target's. Once a counted token starts or ends at or past the target without
                    // matching, the target cannot be a counted token, and int.MinValue is
                    // returned.
                    if (t.StartOffset == token.StartOffset && t.EndOffset == token.EndOffset) return nTokenIndex;
                    if (t.StartOffset >= token.StartOffset || t.EndOffset >= token.EndOffset) return int.MinValue;
                }
            }
            //SE strange behavihor, don't know what is DocumentEndEnd token
            if (token.IsDocumentEnd) return ++nTokenIndex;
            // The loop never reaches the document-end token. That token gets the index just after
            // the last non-whitespace token, for example 3 when tokens 0..2 exist.
            return int.MinValue;
        }

        /// <summary>
        /// Return non-whitesapce token index (0-based).
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns></returns>
        public int GetNonWhitespaceTokenIndex(ActiproSoftware.SyntaxEditor.IToken token)
        {
            return GetNonWhitespaceTokenIndex(this, token);
        }

        /// <summary>
        /// Return non-whitesapce token index (0-based).
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="nTokenIndex">>Token 0-based index</param>
        /// <returns></returns>
        public static ActiproSoftware.SyntaxEditor.IToken GetNonWhitespaceToken(ActiproSoftware.SyntaxEditor.Document doc, int nTokenIndex)
        {
            // Reverses GetNonWhitespaceTokenIndex. An index equal to the number of non-whitespace
            // tokens returns the document-end token, and any higher index returns null.
            ActiproSoftware.SyntaxEditor.TokenStream ts = doc.GetTokenStream(0);
            ActiproSoftware.SyntaxEditor.IToken t;
            int nIndex = -1; //rerutn 0-based non-whitespace token index
            while (!((t = ts.Read()).IsDocumentEnd))
            {
                if (!t.IsWhitespace)
                {
                    if (++nIndex == nTokenIndex) return t; 
                }
            }
            //SE strange behavihor, don't know what is DocumentEndEnd token
            if (++nIndex == nTokenIndex) return t;
            return null;
        }

        /// <summary>
        /// Return non-whitesapce token index (0-based).
        /// </summary>
        /// <param name="nTokenIndex">>Token 0-based index</param>
        /// <returns></returns>
        public ActiproSoftware.SyntaxEditor.IToken GetNonWhitespaceToken(int nTokenIndex)
        {
            return GetNonWhitespaceToken(this, nTokenIndex);
        }

        /// <summary>
        /// Return non-whitesapce token. Returns, if offset is withing whitespace
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="nOffset">Offset</param>
        /// <returns></returns>
        public static ActiproSoftware.SyntaxEditor.IToken GetNonWhitespaceTokenAtOffset(ActiproSoftware.SyntaxEditor.Document doc, int nOffset)
        {
            // Starts at the token that holds nOffset and steps forward past whitespace. If only
            // whitespace follows, the document-end token is returned.
            int nTokenIndex = doc.Tokens.IndexOf(nOffset);
            ActiproSoftware.SyntaxEditor.IToken t;
            while (!((t = doc.Tokens[nTokenIndex++]).IsDocumentEnd))
                if (!t.IsWhitespace)
                    break;

            return t;
        }

        /// <summary>
        /// Return non-whitesapce token. Returns, if offset is withing whitespace
        /// </summary>
        /// <param name="nOffset">Offset</param>
        /// <returns></returns>
        public ActiproSoftware.SyntaxEditor.IToken GetNonWhitespaceTokenAtOffset(int nOffset)
        {
            return GetNonWhitespaceTokenAtOffset(this, nOffset);
        }

        /// <summary>
        /// Return previous non-whitesapce token. Returns, if offset is withing whitespace
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="nOffset">Offset</param>
        /// <returns></returns>
        public static ActiproSoftware.SyntaxEditor.IToken GetNonWhitespaceTokenAtOffsetPrev(ActiproSoftware.SyntaxEditor.Document doc, int nOffset)
        {
            // Starts with the token just before the one holding nOffset, so the token at nOffset
            // itself is never returned. The result is null when no earlier non-whitespace token
            // exists.
            int nTokenIndex = doc.Tokens.IndexOf(nOffset);
            ActiproSoftware.SyntaxEditor.IToken t = null;
            while (--nTokenIndex >= 0)
            {
                t = doc.Tokens[nTokenIndex];
                if (!t.IsWhitespace)
                    break;
            }
            if (nTokenIndex < 0) return null; //must not be
            return t;
        }

        /// <summary>
        /// Return previous non-whitesapce token. Returns, if offset is withing whitespace
        /// </summary>
        /// <param name="nOffset">Offset</param>
        /// <returns></returns>
        public ActiproSoftware.SyntaxEditor.IToken GetNonWhitespaceTokenAtOffsetPrev(int nOffset)
        {
            return GetNonWhitespaceTokenAtOffsetPrev(this, nOffset);
        }

        /// <summary>
        /// Return count of non-whitesapce tokens in the document
        /// </summary>
        /// <param name="doc">Document</param>
        /// <returns></returns>
        public static int GetNonWhitespaceTokensCount(ActiproSoftware.SyntaxEditor.Document doc)
        {
            // Counts every non-whitespace token plus one for the document-end token, so an empty
            // or whitespace-only document gives 1. This matches the indexes that
            // GetNonWhitespaceToken accepts.
            ActiproSoftware.SyntaxEditor.TokenStream ts = doc.GetTokenStream(0);
            ActiproSoftware.SyntaxEditor.IToken t;
            int nTokenIndex = 0;
            while (!((t = ts.Read()).IsDocumentEnd))
            {
                if (!t.IsWhitespace)
                {
                    ++nTokenIndex; //only for non-whitespace tokens
                }
            }
            //SE strange behavihor, don't know what is DocumentEndEnd token??? Must be counted
            return ++nTokenIndex;
        }

        /// <summary>
        /// Return count of non-whitesapce tokens in the document
        /// </summary>
        /// <returns></returns>
        public int GetNonWhitespaceTokensCount()
        {
            return GetNonWhitespaceTokensCount(this);
        }

        /// <summary>
        /// Trims whitespace from block ends
        /// Return lenth of trimmed block in tokens.
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="nStart">Block start offset</param>
        /// <param name="nEnd">Block end offset</param>
        /// <param name="nTrimmedStart">Trimmed block start</param>
        /// <param name="nTrimmedEnd">Trimmed block end</param>
        /// <returns>0-length or will be negative only in errors</returns>
        public static int GetTrimBlock(ActiproSoftware.SyntaxEditor.Document doc,
            int nStart, int nEnd, out int nTrimmedStart, out int nTrimmedEnd)
        {
            // The first pass walks backward from the token at nEnd, over whitespace, looking for
            // the last non-whitespace token that ends after nStart. If there is none, the block is
            // empty and both outputs are nStart.
            int nTokenIndex = doc.Tokens.IndexOf(nEnd);
            ActiproSoftware.SyntaxEditor.IToken t = null;
            while (nTokenIndex >= 0)
            {
                ActiproSoftware.SyntaxEditor.IToken ts = doc.Tokens[nTokenIndex--];
                t = ts;
                if (ts.EndOffset <= nStart) break;
                if (!t.IsWhitespace)
                    break;
            }
            if (t == null || t.IsWhitespace || t.EndOffset <= nStart)
            { //all is whitespace
                nTrimmedStart = nTrimmedEnd = nStart;
                return 0;
            }
            // The inclusive end is that token's last character, capped at nEnd.
            nTrimmedEnd = t.EndOffset <= nEnd ? t.EndOffset - 1 : nEnd;

            // The second pass walks forward from the token at nStart to the first non-whitespace
            // token that starts at or before nTrimmedEnd. The start is then raised to at least
            // nStart.
            nTokenIndex = doc.Tokens.IndexOf(nStart);
            while ((t = doc.Tokens[nTokenIndex++]).StartOffset <= nTrimmedEnd)
                if (!t.IsWhitespace)
                    break;
            if (t.StartOffset > nTrimmedEnd) 
            {//we run till the document end
                nTrimmedStart = nTrimmedEnd;
                return 0;
            }
            nTrimmedStart = t.StartOffset > nStart ? t.StartOffset : nStart;

            // The length is inclusive, so a block trimmed to offsets 5..9 gives 5.
            return nTrimmedEnd - nTrimmedStart + 1;
        }

        public static void HighlightLines(ActiproSoftware.SyntaxEditor.Document doc,
            int nLineStart, int nLineStop, Color colorBack)
        {
            ActiproSoftware.SyntaxEditor.DocumentLineCollection lines = doc.Lines;
            // A negative start becomes 0, and a negative or too-large stop means "through the last
            // line". So HighlightLines(doc, 0, -1, c) colours every line.
            if (nLineStart < 0) nLineStart = 0;
            if (nLineStop < 0 || nLineStop >= lines.Count) nLineStop = lines.Count - 1;
            for (int i = nLineStart; i <= nLineStop; ++i)
            {
                // HighlightLine skips lines that SEDocumentLine.IsEmpty reports as empty, so those
                // lines keep their colour.
                HighlightLine(lines[i], doc, colorBack);
            }
        }
        /// <summary>
        /// Лines include by start/stop positions
        /// </summary>
        /// <param name="nLineStart"></param>
        /// <param name="nLineStop"></param>
        /// <param name="colorBack"></param>
        public void HighlightLines(int nLineStart, int nLineStop, Color colorBack)
        {
            HighlightLines(this, nLineStart, nLineStop, colorBack);
        }

        /// <summary>
        /// Both offsets are turned into the lines that contain them, and every line from the first
        /// to the last is coloured as a whole line.
        /// </summary>
        public static void HighlightLines(ActiproSoftware.SyntaxEditor.Document doc,
            int nOffsetStart, int nOffsetStop, Color colorBack, bool bFullLinesOnly)
        {
            //so far only full lines
            HighlightLines(doc, doc.OffsetToPosition(nOffsetStart).Line, 
                doc.OffsetToPosition(nOffsetStop).Line, colorBack);
        }
        public void HighlightLines(int nOffsetStart, int nOffsetStop, Color colorBack, bool bFullLinesOnly)
        {
            HighlightLines(this, nOffsetStart, nOffsetStop, colorBack, bFullLinesOnly);
        }

        public static void HighlightAllLines(ActiproSoftware.SyntaxEditor.Document doc, Color colorBack)
        {
            // Empty lines are skipped here as well, through HighlightLine.
            foreach (ActiproSoftware.SyntaxEditor.DocumentLine line in doc.Lines)
                HighlightLine(line, doc, colorBack);
        }
        public void HighlightAllLines(Color colorBack)
        {
            HighlightAllLines(this, colorBack);
        }
        public static void ClearAllHighlightLines(ActiproSoftware.SyntaxEditor.Document doc)
        {
            // Unlike highlighting, clearing resets every line, empty or not, to the system window
            // colour.
            foreach (ActiproSoftware.SyntaxEditor.DocumentLine line in doc.Lines)
                line.BackColor = SystemColors.Window;
        }
        public void ClearAllHighlightLines()
        {
            ClearAllHighlightLines(this);
        }
        private static void HighlightLine(ActiproSoftware.SyntaxEditor.DocumentLine docline,
            ActiproSoftware.SyntaxEditor.Document doc, Color colorBack)
        {
            if (!SEDocumentLine.IsEmpty(docline, doc))
                docline.BackColor = colorBack;
        }

        #region SpanIndicators
        public static void AddSpanIndicator(ActiproSoftware.SyntaxEditor.Document document,
            string layerKey, int layerDisplayPriority,
            ActiproSoftware.SyntaxEditor.SpanIndicator indicator, 
            ActiproSoftware.SyntaxEditor.TextRange textRange)
        {
            // Empty ranges are ignored. The layer is created the first time its key is used, with
            // the given display priority.
            if (textRange.AbsoluteLength == 0) return;
            ActiproSoftware.SyntaxEditor.SpanIndicatorLayer layer = document.SpanIndicatorLayers[layerKey];
            if (layer == null)
            {
                layer = new ActiproSoftware.SyntaxEditor.SpanIndicatorLayer(layerKey, layerDisplayPriority);
                document.SpanIndicatorLayers.Add(layer);
            }
            // A range that overlaps an indicator already in the layer is dropped without adding
            // anything.
            if (layer.OverlapsWith(textRange)) return;
            // Ranges that reach past the document are clipped: a start at or beyond Length moves
            // to Length - 1, and an end beyond Length becomes Length.
            if (textRange.StartOffset >= document.Length)
                textRange = new ActiproSoftware.SyntaxEditor.TextRange(document.Length - 1, textRange.EndOffset);
            if (textRange.EndOffset > document.Length)
                textRange = new ActiproSoftware.SyntaxEditor.TextRange(textRange.StartOffset, document.Length);

            layer.Add(indicator, textRange);
        }

        public void AddSpanIndicator(ActiproSoftware.SyntaxEditor.SpanIndicator indicator, 
            ActiproSoftware.SyntaxEditor.TextRange textRange)
        {
            // Uses the default layer with display priority 1900.
            AddSpanIndicator(this, SpanIndicatorDefaultLayerKey, 1900, indicator, textRange);
        }

        public static void ClearAllSpanIdicators(ActiproSoftware.SyntaxEditor.Document document)
        {
            // Removes every layer, including layers other than the default one.
            document.SpanIndicatorLayers.Clear();
        }

        public static void ClearSpanIdicators(ActiproSoftware.SyntaxEditor.Document document, string layerKey, string sName)
        {
            if (string.IsNullOrEmpty(layerKey)) layerKey = SpanIndicatorDefaultLayerKey;
            ActiproSoftware.SyntaxEditor.SpanIndicatorLayer layer = document.SpanIndicatorLayers[layerKey];
            // A key with no layer is ignored. Otherwise sName is passed to that layer's Clear, and
            // other layers are left as they are.
            if (layer != null) layer.Clear(sName);
        }

        public void ClearAllSpanIdicators()
        {
            ClearAllSpanIdicators(this);
        }

        public void ClearSpanIdicators(string sName)
        {
            ClearSpanIdicators(this, SpanIndicatorDefaultLayerKey, sName);
        }
        #endregion

        #region ITextDocument implementation
        public virtual ITextDocument Document
        {
            get
            {
                return this;
            }
        }

        public virtual int UpdateLockCount
        {
            get
            {
                return m_nUpdateLockCount;
            }
        }

        public virtual int GetTextLength()
        {
            // Outside an update this is the document's Length. Inside an update it is the cache
            // length without carriage returns, so both cases use the same measure.
            if (UpdateLockCount <= 0)
                return Length;
            else
            {
                string sText = m_sbuilderCashe.ToString();
                return GetStringLengthInSE(ref sText);
            }
        }

        public virtual string GetText()
        {
            // While the lock is held, this returns the cached text, including any edits that have
            // not been written back yet.
            if (UpdateLockCount <= 0)
                return Text;
            else
                return m_sbuilderCashe.ToString();
        }

        public virtual bool SetText(string sText)
        {
            return SetText(ref sText);
        }

        public virtual bool SetText(ref string sText)
        {
            if (UpdateLockCount <= 0)
                Text = sText;
            else
            {
                // The flag makes the outermost EndUpdate write the whole cache back instead of
                // appending only its tail.
                m_bSetText = true;
                int nCurrentLength = this.Length;
                // The new cache takes the largest of its old capacity, the current document length
                // and m_nInitCashLength. For example, capacity 2048, length 500 and minimum 1024
                // give 2048.
                int nCap = m_sbuilderCashe.Capacity > nCurrentLength ? 
                    (m_sbuilderCashe.Capacity > m_nInitCashLength ? m_sbuilderCashe.Capacity : m_nInitCashLength) :
                    (nCurrentLength > m_nInitCashLength ? nCurrentLength : m_nInitCashLength);
                m_sbuilderCashe = new StringBuilder(sText, nCap);
            }
            return true;
        }

        public virtual bool AddText(string sText)
        {
            return AddText(ref sText);
        }

        public virtual bool AddText(ref string sText)
        {
            // Outside an update, adding text rewrites the whole document as the old text plus
            // sText.
            if (UpdateLockCount <= 0)
                SetText(GetText() + sText);
            else
                m_sbuilderCashe.Append(sText);
            return true;
        }

        public virtual void ClearText()
        {
        }

        public virtual int BeginUpdate()
        {
            // Only the outermost call takes a snapshot of the text. The count is still 0 here, so
            // GetTextLength and GetText read the document itself.
            if (m_nUpdateLockCount == 0)
            {
                m_bSetText = false;
                int nLength = GetTextLength();
                // The capacity is the largest of the text length, m_nInitCashLength and the
                // previous cache capacity, if a cache still exists.
                int nLen = nLength > m_nInitCashLength ? nLength : m_nInitCashLength;
                if (m_sbuilderCashe != null && m_sbuilderCashe.Capacity > nLen)
                    nLen = m_sbuilderCashe.Capacity;
                m_sbuilderCashe = new StringBuilder(GetText(), nLen);
            }
            return ++m_nUpdateLockCount;
        }

        public virtual int EndUpdate()
        {
            // The count is decremented first, so at zero SetText and AddText act on the document
            // directly while the cache is flushed.
            --m_nUpdateLockCount;
            if (UpdateLockCount <= 0)
            {
                if (m_bSetText)
                    SetText(m_sbuilderCashe.ToString());
                else
                    AddText(m_sbuilderCashe.ToString(Text.Length, m_sbuilderCashe.Length - Text.Length));
                // Clearing the cache means the next BeginUpdate takes a fresh snapshot.
                m_sbuilderCashe = null;
            }
            return UpdateLockCount;
        }
        #endregion
    }
}
