/*
 * Drives SQL code completion from an XML rule set. The constructor loads blocks, chunk rules,
 * default includes and hot tokens from that XML. For each request, the parsed piece under the
 * cursor is turned into tokens and narrowed to the innermost block that has its own context.
 * AnalyzeInsight then walks those tokens to build an Insight: the partial identifier, its
 * qualifier, the database objects named in the statement and the include rules that apply.
 * GetInsight reorders the includes and passes the Insight to a worker thread, where
 * GenerateInsight asks the subclass's abstract readers for items, feeds them to the lookup request
 * and then signals completion. ObjectAtCursor reuses the same analysis to return the object under
 * the cursor instead of a list.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Parser;
using Quest.Toad.Trl;
using Quest.Toad.Util.Iterators;
using Quest.QP5;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using System.Threading;
using System.Xml;

namespace Quest.Toad.CodeInsight {
    /// <summary>
    /// Abstract base that subclasses complete by supplying parsing, object resolution, naming and
    /// catalog reads. After construction and MergeDialect, the rule tables are only read.
    /// ParentNodeType, ParentObjectName and IncludeInsightItems hold state for the current request.
    /// </summary>
    public abstract class BaseDialect {
        /// <summary>
        /// GetInsight collects declared variables from every piece up to the cursor only while the
        /// chunk has fewer pieces than this. With 200 or more pieces, no variables are gathered for
        /// that request.
        /// </summary>
        private const int MaxExtraContextPieces = 200;

        /// <summary>
        /// Enables schema-qualified lookups. GenerateInsight handles a two-part name as schema plus
        /// owner, and adds the objects of a typed schema name, only when this is true.
        /// </summary>
        private readonly bool hasSchema;
        /// <summary>
        /// Maps each chunk type to its rule. One ChunkInsight can sit under several keys. The
        /// constructor uses Add, which throws when two Chunk elements claim the same type;
        /// MergeDialect merges into the existing entry instead.
        /// </summary>
        private readonly Dictionary<ChunkTypes, ChunkInsight> chunks = new Dictionary<ChunkTypes, ChunkInsight>();
        /// <summary>
        /// Global block rules. They are consulted together with the current chunk's own blocks, and
        /// FindBlockEnd uses only these when it looks for nested blocks.
        /// </summary>
        private readonly List<BlockInsight> blocks = new List<BlockInsight>();
        /// <summary>
        /// Last-resort include list. CalculateInclude returns it when no keyword, chunk or block
        /// supplies a non-empty list.
        /// </summary>
        private readonly List<IncludeInsight> defaultInsight = new List<IncludeInsight>();
        private readonly List<HotTokenInsight> hotTokens = new List<HotTokenInsight>();
        /// <summary>
        /// Collects every item list produced for the current request. GetInsight clears it and the
        /// worker thread appends to it, both under the static lock.
        /// </summary>
        public List<IInsightItem> IncludeInsightItems = new List<IInsightItem>();
        /// <summary>
        /// One-shot value written through ParentNodeType. GetInsight moves it into
        /// _parentNodeTypeReal and resets it to Unknown, so a value set once affects only the next
        /// request.
        /// </summary>
        private ToadObjectType _parentNodeType;
        /// <summary>
        /// Parent node type in effect for the running request. GenerateInsight reads it to pick the
        /// schema (Database) or to skip owner and global lists (Schema).
        /// </summary>
        private ToadObjectType _parentNodeTypeReal;
        /// <summary>
        /// Used as the schema for unqualified object lookups when ParentNodeTypeReal is Database
        /// and this is not empty; otherwise the default schema is used.
        /// </summary>
        public string ParentObjectName = string.Empty;
        /// <summary>
        /// Reads the definition in a fixed order. Blocks are read first. Each chunk is then passed
        /// to ProcessChunk, and its default and keyword includes are expanded before the chunk is
        /// registered under its types. Top-level includes and hot tokens follow. The default and
        /// block include lists are expanded last, once all of them exist.
        /// </summary>
        public BaseDialect(bool hasSchema, XmlDocument doc) {
            this.hasSchema = hasSchema;
            foreach (XmlElement elNode in doc.SelectNodes("/Insight/Block")) {
                blocks.Add(new BlockInsight(elNode));
            }

            // Includes are expanded before registration, so every map entry for a chunk sees the
            // same expanded lists.
            foreach (XmlElement elNode in doc.SelectNodes("/Insight/Chunk")) {
                ChunkInsight chunk = new ChunkInsight(elNode);
                ProcessChunk(chunk);
                ProcessIncludes(chunk.DefaultInclude);
                foreach (KeywordInsight keyword in chunk.Keywords) {
                    ProcessIncludes(keyword.Include);
                }

                foreach (ChunkTypes type in chunk.ChunkTypes) {
                    chunks.Add(type, chunk);
                }
            }

            foreach (XmlElement elNode in doc.SelectNodes("/Insight/Include")) {
                defaultInsight.Add(new IncludeInsight(elNode));
            }

            foreach (XmlElement elNode in doc.SelectNodes("/Insight/HotToken")) {
                hotTokens.Add(new HotTokenInsight(elNode));
            }

            // Expanded only after all top-level Include elements are read, so ProcessInclude sees
            // the complete list in document order.
            ProcessIncludes(defaultInsight);
            foreach (BlockInsight block in blocks) {
                ProcessIncludes(block.Include);
            }
        }

        /// <summary>
        /// Write-only. The value is read once and cleared by the next GetInsight call; see
        /// _parentNodeType.
        /// </summary>
        public ToadObjectType ParentNodeType {
            set { _parentNodeType = value; }
        }

        public ToadObjectType ParentNodeTypeReal {
            get { return _parentNodeTypeReal; }
        }

        protected bool HasSchema {
            get { return hasSchema; }
        }

        public List<HotTokenInsight> HotTokens {
            get { return hotTokens; }
        }

        public Dictionary<ChunkTypes, ChunkInsight> Chunks {
            get { return chunks; }
        }

        public List<BlockInsight> Blocks {
            get { return blocks; }
        }

        /// <summary>
        /// One lexical token from the parser's TOKEN output. Category is the parser's "cat"
        /// attribute, compared against "keyword" and "identifier". Offset is absolute in the editor
        /// text, the same coordinate space as the cursor offset.
        /// </summary>
        protected class Token {
            public readonly string Text;
            public readonly string Category;
            public readonly int Offset;

            public Token(string text, string category, int offset) {
                Text = text;
                Category = category;
                Offset = offset;
            }
        }

        protected class CteObject {
            public string CteTableName = string.Empty;
            public List<string> Columns = new List<string>();
            public CteObject() { }
        }

        /// <summary>
        /// A database object found in the statement. StartOffset and EndOffset come from AddObject
        /// and are compared with the cursor in ObjectAtCursor. Alias is matched case-insensitively
        /// against a one-part qualifier. Tag is free for subclasses.
        /// </summary>
        protected class DatabaseObject {
            public readonly int StartOffset;
            public readonly int EndOffset;
            public readonly ITrl Trl;
            public readonly string Alias;
            public object Tag;

            public DatabaseObject(int startOffset, int endOffset, ITrl databaseObject, string alias) {
                StartOffset = startOffset;
                EndOffset = endOffset;
                Trl = databaseObject;
                Alias = alias;
            }
        }

        /// <summary>
        /// Result of analysing the statement at the cursor, and the input to GenerateInsight. It
        /// holds the partial identifier and its qualifier, the referenced objects, and the include
        /// rules that decide which kinds of items to offer.
        /// </summary>
        protected class Insight {
            public readonly List<DatabaseObject> Objects = new List<DatabaseObject>();
            /// <summary>
            /// Shared between the pieces of one request. ParseExtraContext stores a "Variables"
            /// list here, and GenerateInsight checks for a "ColumnObject" key. Copy clones the
            /// table itself but not its values.
            /// </summary>
            public Hashtable ExtraContext;

            /// <summary>
            /// Absolute start of the identifier chain being completed, as set by
            /// FindPartialIdentifiers. GetInsight reports it as startOffset, and the keyword and
            /// FROM scans treat it as the cursor position.
            /// </summary>
            public int Offset;
            /// <summary>
            /// Identifier parts with the part at the cursor first and earlier qualifiers after it.
            /// For "s.co|" the list is ["co","s"]. An empty entry stands for a bare dot, as in
            /// "s..|", which gives ["", "s"].
            /// </summary>
            public List<string> PartialList;
            /// <summary>
            /// Upper-cased owner names whose owner list has already been produced for this insight.
            /// It keeps one typed name from listing owners once per include.
            /// </summary>
            public List<string> IncludedOwners;
            /// <summary>
            /// The text from the start of the chain up to the part being typed, for example "s."
            /// for "s.co|". GetQualifier sets it, and it is passed to ReadExtraList as the prefix.
            /// </summary>
            public string Qualifier;
            /// <summary>
            /// True when the cursor follows a dot, so no fragment is being typed and every part in
            /// PartialList is a qualifier.
            /// </summary>
            public bool Exactly;
            /// <summary>
            /// Set from the enclosing block. Once a nested result is own-context, the outer objects
            /// are not added to it, so inner scopes do not see outer tables.
            /// </summary>
            public bool OwnContext;
            public ChunkInsight ChunkInsight;
            public IParsable Piece;
            public List<Token> Tokens;
            /// <summary>
            /// May be the very list held by a keyword, chunk, block or the default rule, since
            /// CalculateInclude returns that list rather than a copy.
            /// </summary>
            public readonly List<IncludeInsight> IncludeInsight;
            public int CallStackDeep;

            internal Insight(List<IncludeInsight> includeInsight, Hashtable extraContext, ChunkInsight chunkInsight) {
                IncludeInsight = includeInsight;
                ExtraContext = extraContext;
                ChunkInsight = chunkInsight;
            }

            private Insight(Hashtable extraContext, int offset, List<string> partialList, List<string> includedOwners, string qualifier, bool exactly, bool ownContext, ChunkInsight chunkInsight, IParsable piece, List<Token> tokens, List<IncludeInsight> includeInsight) {
                ExtraContext = extraContext;
                Offset = offset;
                PartialList = partialList;
                IncludedOwners = includedOwners;
                Qualifier = qualifier;
                Exactly = exactly;
                OwnContext = ownContext;
                ChunkInsight = chunkInsight;
                Piece = piece;
                Tokens = tokens;
                IncludeInsight = includeInsight;
            }

            /// <summary>
            /// Clones ExtraContext and the include list so that adding or removing includes in the
            /// copy leaves the source unchanged. PartialList, IncludedOwners, Tokens and the
            /// collected objects are shared with the source.
            /// </summary>
            public Insight Copy() {
                Insight ins = new Insight((Hashtable) ExtraContext.Clone(), Offset, PartialList, IncludedOwners, Qualifier, Exactly, OwnContext, ChunkInsight, Piece, Tokens, new List<IncludeInsight>(IncludeInsight));
                ins.Objects.AddRange(Objects);
                ins.CallStackDeep = CallStackDeep;
                return ins;
            }
        }

        /// <summary>
        /// Narrows the token range [position, lastToken) to the innermost own-context block that
        /// holds the cursor, recursing once per nesting level. It returns at the first block whose
        /// start is at or before the cursor and whose end is not yet passed. On return, position is
        /// adjusted so that the block's start token is part of the range in most cases.
        /// </summary>
        private void FindContainingBlock(ChunkInsight chunkInsight, int offset, List<Token> tokens, ref int position, ref int lastToken, int callLevel) {
            bool updateRoot = false;
            // Only the outermost call checks whether the statement begins with UPDATE. The SET
            // handling below relies on this.
            if (callLevel == 0 && tokens.Count > 0) {
                updateRoot = String.Compare(tokens[0].Text, "UPDATE", true) == 0;
            }

            // Fixed upper bound from the full token count. It clamps a nested block's lastToken
            // when the computed end falls outside the list.
            int startPosition = tokens.Count;
            int backupPosition = position;
            // Keyed case-insensitively by start text. Global blocks are added after the chunk's
            // blocks, so a global block replaces a chunk block with the same start token.
            Dictionary<string, BlockInsight> startBlock = new Dictionary<string, BlockInsight>(StringComparer.InvariantCultureIgnoreCase);
            if (chunkInsight != null) {
                foreach (BlockInsight block in chunkInsight.Blocks) {
                    if (block.OwnContext) {
                        foreach (TokenInsight token in block.Start)
                        {
                            startBlock[token.Text] = block;
                        }
                    }
                }
            }

            foreach (BlockInsight block in blocks) {
                if (block.OwnContext) {
                    foreach (TokenInsight token in block.Start) {
                        startBlock[token.Text] = block;
                    }
                }
            }

            for (int i = position; i < lastToken; i++) {
                BlockInsight block;
                // Only tokens that open an own-context block matter here; everything else is
                // scanned over.
                if (startBlock.TryGetValue(tokens[i].Text, out block)) {
                    // FindBlockEnd returns the index past the end token when the end is included,
                    // and the end token's own index otherwise. The decrement below makes both
                    // cases point at the last token inside the block.
                    int end = FindBlockEnd(chunkInsight, i, lastToken, block, tokens);
					if (!block.IncludeEnd) {
						end--;
					}
                    //If the starting token is already at the cursor
                    if (tokens[i].Offset <= offset) {
                        //If ending token of the block has also been passed
                        if (end < lastToken - 1 && tokens[end + 1].Offset <= offset) {
                            //Check for nesting blocks
                            continue;
                        }
                        // Restricts the recursive search to the block's inside, just past its
                        // start token. end + 1 is the exclusive bound.
                        position = i + 1;
                        lastToken = end < startPosition ? end + 1 : startPosition;
                        FindContainingBlock(chunkInsight, offset, tokens, ref position, ref lastToken, callLevel + 1);
                        if (!block.IncludeStart && i == position + 1) {
                            position = i;
                        }

                        if (callLevel == 0) {
                            // In an UPDATE whose narrowed block starts at SET, analysis restarts
                            // at token 0, so the updated table before SET is still seen as an
                            // object.
                            if (updateRoot && tokens.Count > position && String.Compare(tokens[position].Text, "SET", true) == 0) {
                                position = 0;
                            }
                        }

                        // Moves position back one token so that the start token of the block just
                        // entered is included. When that is just one past where this call started,
                        // the original position is restored instead.
                        if (position == backupPosition + 1) {
                            position = backupPosition;
                        } else if (position > backupPosition + 1) {
                            position--;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Scans tokens from position up to the end of endBlock, or to lastToken when endBlock is
        /// null. Along the way it tracks the active keyword, collects database objects as the
        /// chunk's object definitions start and end, and recurses into nested blocks. The Insight
        /// is built at the first token whose span reaches the cursor. It returns null when the
        /// cursor lies beyond this range. position is left where scanning stopped, which callers
        /// use to resume.
        /// </summary>
        private Insight AnalyzeInsight(IConnection connection, IParsable piece, string pieceText, ChunkInsight chunkInsight, int offset, List<Token> tokens, ref int position, int lastToken, BlockInsight endBlock, string defaultSchema, Hashtable extraContext, ObjectInsight objectInsight, bool aboveOrEqual) {
            int end;
            int backup = position;
            if (endBlock != null) {
                end = FindBlockEnd(chunkInsight, position, lastToken, endBlock, tokens);
                // When the block runs to lastToken without reaching its end token, includes
                // neither delimiter, and does not start with SELECT, end is set to position. The
                // loop then does not run and the block contributes nothing.
                if (lastToken == end && !endBlock.IncludeEnd && !endBlock.IncludeStart && position < end && String.Compare(tokens[position].Text, "select", true) != 0) {
                    end = position;
                }
                //no rechunk for parentheses at the start of a chunk because that will most likely not parse correctly
                if (endBlock.TryRechunk && (position != 0 || piece.ChunkType == ChunkTypes.CommentBlock || piece.ChunkType == ChunkTypes.Unknown/*unknown parses always to a single chunk*/) && position != end) {
                    IParser parser = GetParser(connection);
                    IEnumerable<IParserChunk> chunkTemp;
                    if (end != lastToken) {
                        // Absolute end of the block's last token. Both substrings convert absolute
                        // offsets to indexes in pieceText by subtracting piece.Offset.
                        int textEnd = tokens[end - 1].Offset + tokens[end - 1].Text.Length;
                        string text = Substring(pieceText, tokens[position].Offset - piece.Offset, textEnd - tokens[position].Offset);
                        chunkTemp = parser.Chunks(text);
                    } else {
                        string text = Substring(pieceText, tokens[position].Offset - piece.Offset);
                        chunkTemp = parser.Chunks(text);
                    }

                    // Only the first returned chunk is used; the unconditional break ends the loop
                    // after one pass. A chunk type without a rule leaves chunkInsight null,
                    // because TryGetValue assigns the default when the key is missing.
                    foreach (IParserChunk newChunk in chunkTemp) {
                        switch (newChunk.ChunkType) {
                            case ChunkTypes.Unknown:
                            case ChunkTypes.CommentBlock:
                                // If the re-parse gives no real statement kind, the block's
                                // DefaultChunkType rule is used. Failing that, a block with its
                                // own includes clears the chunk rule so that CalculateInclude
                                // reaches the block's list.
                                if (endBlock.DefaultChunkType != ChunkTypes.Unknown)
                                    chunks.TryGetValue(endBlock.DefaultChunkType, out chunkInsight);
                                else if (endBlock.Include.Count > 0)
                                    chunkInsight = null;
                                break;
                            default:
                                chunks.TryGetValue(newChunk.ChunkType, out chunkInsight);
                                break;
                        }

                        break;
                    }
                }
            } else {
                end = lastToken;
            }

            KeywordInsight activeKeyWord = null;
            Insight ret = null;
            var objects = new List<DatabaseObject>();
            // Token index where the pending object's text begins, or -1 when no object definition
            // is active.
            int startObject = objectInsight != null ? position : -1;
            while (position < end) {
                Token token = tokens[position];
                if (activeKeyWord != null) {
                    // An active keyword is dropped at its end token. The same token may
                    // immediately start another keyword in the next step.
                    TokenInsight keyword = FindTokenInsight(activeKeyWord.End, token);
                    if (keyword != null) {
                        activeKeyWord = null;
                    }
                }

                if (chunkInsight != null) {
                    // The first keyword whose start list holds this token becomes active,
                    // replacing any earlier one.
                    foreach (KeywordInsight keyword in chunkInsight.Keywords) {
                        TokenInsight tokenInsight = FindTokenInsight(keyword.Start, token);
                        if (tokenInsight != null) {
                            activeKeyWord = keyword;
                            break;
                        }
                    }
                }

                // The end of a token's span is the start of the next token, so trailing whitespace
                // counts as part of it. For example, with FROM at 10, t at 15 and the cursor at
                // 14, endOffset is 15 > 14, so the insight is built at FROM.
                int endOffset;
                if (position + 1 < tokens.Count) {
                    endOffset = tokens[position + 1].Offset;
                } else {
                    endOffset = piece.Offset + piece.Size;
                }

                // An exact touch (endOffset == cursor) counts only when aboveOrEqual is set, or
                // when this is the last token of a block whose end token is excluded. Any token
                // extending past the cursor counts.
                if (endOffset == offset && (aboveOrEqual || position + 1 == end && endBlock != null && !endBlock.IncludeEnd) || endOffset > offset) {
                    if (ret == null) {
                        // Built only once, at the first qualifying token. The includes depend on
                        // the keyword active at that token; later tokens only add objects.
                        ret = new Insight(CalculateInclude(endBlock, chunkInsight, activeKeyWord), extraContext, chunkInsight);
                        ret.PartialList = FindPartialIdentifiers(tokens, position, offset, out ret.Exactly, out ret.Offset);
                        GetQualifier(ret, offset, piece, pieceText);
                    }
                }

                if (objectInsight != null) {
                    // The definition's end token closes the pending object and stops collection. A
                    // break token closes it and starts a new object right after the break, so a
                    // list of objects becomes one DatabaseObject each.
                    TokenInsight tokenInsight = FindTokenInsight(objectInsight.End, token);
                    if (tokenInsight != null) {
                        DatabaseObject databaseObject = AddObject(connection, piece, objectInsight, tokens, startObject, position, defaultSchema, extraContext);
                        if (databaseObject != null) {
                            objects.Add(databaseObject);
                        }

                        startObject = -1;
                        objectInsight = null;
                    } else {
                        tokenInsight = FindTokenInsight(objectInsight.Break, token);
                        if (tokenInsight != null) {
                            DatabaseObject databaseObject = AddObject(connection, piece, objectInsight, tokens, startObject, position, defaultSchema, extraContext);
                            if (databaseObject != null) {
                                objects.Add(databaseObject);
                            }

                            startObject = position + 1;
                            if (objectInsight.ForceKeyword != null) {
                                activeKeyWord = objectInsight.ForceKeyword;
                            }
                        }
                    }
                }

                // Block starts are checked when there is no enclosing block, or once position has
                // moved past backup (by more than one token when the enclosing block excludes its
                // start). This keeps the token that opened the current block from being taken as a
                // new block start.
                if (endBlock == null || (endBlock.IncludeStart && backup < position || !endBlock.IncludeStart && backup + 1 < position)) {
                    IEnumerable blockList;
                    if (chunkInsight == null) {
                        blockList = Blocks;
                    } else {
                        blockList = new IterMergeList(chunkInsight.Blocks, Blocks);
                    }

                    bool isBreak = false;
                    foreach (BlockInsight bi in blockList) {
                        // A block can exclude chunk types; such blocks are ignored while that
                        // chunk rule is active.
                        if (CheckExcludeBlock(bi, chunkInsight)) {
                            continue;
                        }

                        TokenInsight tokenInsight = FindTokenInsight(bi.Start, token);
                        if (tokenInsight != null) {
                            // Entering a block with its own context ends the object being
                            // collected, so a subquery's text does not become part of the outer
                            // object's name.
                            if (bi.OwnContext && objectInsight != null) {
                                DatabaseObject databaseObject = AddObject(connection, piece, objectInsight, tokens, startObject, position, defaultSchema, extraContext);
                                if (databaseObject != null) {
                                    objects.Add(databaseObject);
                                }

                                startObject = -1;
                                objectInsight = null;
                            }

                            if (!bi.IncludeStart) {
                                position++;
                            }

                            if (position != end) {
                                // A block opened by "(" continues the current object definition
                                // inside the parentheses; any other block starts with none.
                                bool obj = bi.Start[0].Text == "(";
                                int startOffset = tokens[position].Offset;
                                // The recursion advances position to the block's end, and the
                                // continue below skips the final position++ so that token is
                                // examined next.
                                Insight test = AnalyzeInsight(connection, piece, pieceText, chunkInsight, offset, tokens, ref position, end, bi, defaultSchema, extraContext, obj ? objectInsight : null, aboveOrEqual);
                                // The nested result wins when the outer scan has none yet, or when
                                // the nested block begins at or before the cursor, because the
                                // innermost match describes the cursor more precisely.
                                if (ret == null || startOffset <= offset) {
                                    if (test != null) {
                                        ret = test;
                                    }
                                }

                                if (obj) {
                                    //If in Objectdefinition && we've at least once reached a block start, correct the offset
                                    if (objectInsight != null) {
                                        // If the object started just before this parenthesis, its
                                        // start moves to where the block ended.
                                        if (position == startObject + 1) {
                                            startObject = position;
                                        }
                                    }
                                }
                            }

                            isBreak = true;
                            break;
                        }
                    }

                    if (isBreak) {
                        continue;
                    }
                }

                if (chunkInsight != null) {
                    foreach (ObjectInsight startDefinition in chunkInsight.StartObjectDefinition) {
                        TokenInsight tokenInsight = FindTokenInsight(startDefinition.Start, token);
                        // A definition restricted by OnlyKeywords starts an object only while one
                        // of those keywords is active; otherwise the token is treated as no match.
                        if (tokenInsight != null && startDefinition.OnlyKeywords.Count > 0) {
                            bool ok = false;
                            foreach (KeywordInsight t in startDefinition.OnlyKeywords) {
                                if (t == activeKeyWord) {
                                    ok = true;
                                    break;
                                }
                            }

                            if (!ok) {
                                tokenInsight = null;
                            }
                        }

                        if (tokenInsight != null) {
                            if (objectInsight != null) {
                                // A new definition first ends any object that was still being
                                // collected.
                                DatabaseObject databaseObject = AddObject(connection, piece, objectInsight, tokens, startObject, position, defaultSchema, extraContext);
                                if (databaseObject != null) {
                                    objects.Add(databaseObject);
                                }
                            }

                            startObject = position + 1;
                            objectInsight = startDefinition;
                            if (startDefinition.ForceKeyword != null) {
                                activeKeyWord = startDefinition.ForceKeyword;
                                break;
                            }

                            break;
                        }
                    }
                }

                position++;
            }

            // Flushes an object still open when the range ends.
            if (objectInsight != null) {
                DatabaseObject databaseObject = AddObject(connection, piece, objectInsight, tokens, startObject, position, defaultSchema, extraContext);
                if (databaseObject != null) {
                    objects.Add(databaseObject);
                }
            }

            if (ret == null) {
                // Cursor beyond every scanned token: an insight is still built when the range
                // reaches the end of the token list or the next token lies after the cursor. It
                // uses the last token before position. If the cursor is past a later token, null
                // lets the caller's result stand.
                if (end == tokens.Count || tokens[end].Offset > offset) {
                    ret = new Insight(CalculateInclude(endBlock, chunkInsight, activeKeyWord), extraContext, chunkInsight);
                    ret.PartialList = FindPartialIdentifiers(tokens, Math.Max(position - 1, 0), offset, out ret.Exactly, out ret.Offset);
                    GetQualifier(ret, offset, piece, pieceText);
                }
            }

            if (ret != null) {
                // Objects collected here attach only to a result that is not own-context. A nested
                // own-context result keeps just its own objects.
                if (!ret.OwnContext) {
                    ret.Objects.AddRange(objects);
                }

                if (endBlock != null && !ret.OwnContext) {
                    ret.OwnContext = endBlock.OwnContext;
                }
            }
			
            return ret;
        }

        /// <summary>
        /// Picks the include list by priority: the active keyword's, then the chunk's default, then
        /// the block's, then the global default. Null or empty lists fall through. For example, a
        /// keyword with no includes inside a chunk with defaults yields the chunk's defaults.
        /// </summary>
        private List<IncludeInsight> CalculateInclude(BlockInsight endBlock, ChunkInsight chunkInsight, KeywordInsight currentKeyword) {
            if (currentKeyword != null) {
                List<IncludeInsight> include = currentKeyword.Include;
                if (include != null && include.Count > 0) {
                    return include;
                }
            }

            if (chunkInsight != null) {
                List<IncludeInsight> include = chunkInsight.DefaultInclude;
                if (include != null && include.Count > 0) {
                    return include;
                }
            }

            if (endBlock != null) {
                List<IncludeInsight> include = endBlock.Include;
                if (include != null && include.Count > 0) {
                    return include;
                }
            }

            return defaultInsight;
        }

        /// <summary>
        /// Derives the qualifier text before the part being typed. After "s.t.|" (Exactly, Offset
        /// at s) it is the full "s.t.". For "s.co|" it is the cursor minus Offset minus the length
        /// of "co", giving "s.". When that length is not positive, Qualifier stays null.
        /// </summary>
        private void GetQualifier(Insight ret, int offset, IParsable piece, string pieceText) {
            if (ret.PartialList.Count > 0) {
                if (ret.Exactly && offset > ret.Offset) {
                    // The test reduces to checking that the cursor lies within pieceText. If it
                    // does not, the rest of the text from the chain start is taken.
                    if (pieceText.Length >= ret.Offset - piece.Offset + offset - ret.Offset) {
                        ret.Qualifier = Substring(pieceText, ret.Offset - piece.Offset, offset - ret.Offset);
                    } else {
                        ret.Qualifier = pieceText.Substring(ret.Offset - piece.Offset);
                    }
                } else {
                    int qualifierLength = offset - ret.Offset - ret.PartialList[0].Length;
                    if (qualifierLength > 0) {
                        ret.Qualifier = Substring(pieceText, ret.Offset - piece.Offset, qualifierLength);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so one lock covers the item lists of every dialect instance.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Appends under the shared lock. Null lists and an empty addList are ignored. It is used
        /// both for local lists and for IncludeInsightItems, which the worker thread fills while
        /// GetInsight may clear it.
        /// </summary>
        private static void AddRange(List<IInsightItem> mainList, List<IInsightItem> addList) {
            lock (_lockObject) {
                if (addList == null || mainList == null || addList.Count < 1) {
                    return;
                }

                mainList.AddRange(addList);
            }
        }

        internal static void ClearList(List<IInsightItem> mainList) {
            lock (_lockObject) {
                mainList.Clear();
            }
        }

        /// <summary>
        /// Clamping Substring. Null or empty input is returned as is, a start past the end gives
        /// "", and a length running past the end returns the rest. For "abc" with (1, 10) the
        /// result is "bc".
        /// </summary>
        protected static string Substring(string str, int startIndex, int length) {
            if (string.IsNullOrEmpty(str)) {
                return str;
            }

            if (startIndex >= str.Length) {
                return string.Empty;
            } else if (startIndex + length >= str.Length) {
                return str.Substring(startIndex);
            } else {
                return str.Substring(startIndex, length);
            }
        }

        protected static string Substring(string str, int startIndex) {
            if (string.IsNullOrEmpty(str)) {
                return str;
            }

            if (startIndex >= str.Length) {
                return string.Empty;
            } else {
                return str.Substring(startIndex);
            }
        }

        /// <summary>
        /// True when any chunk type the block excludes is among the active chunk rule's types. With
        /// no chunk rule or no exclusions, nothing is excluded.
        /// </summary>
        private static bool CheckExcludeBlock(BlockInsight block, ChunkInsight chunkInsight) {
            if (block.ExcludeChunks != null && chunkInsight != null) {
                foreach (ChunkTypes type1 in block.ExcludeChunks) {
                    foreach (ChunkTypes type2 in chunkInsight.ChunkTypes) {
                        if (type1 == type2) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds where a block ends, skipping nested global non-own-context blocks. The result is
        /// the index past the end token when the end is included, the end token's index when not,
        /// and lastToken when no end is found. For a "(" … ")" block with both delimiters included,
        /// tokens ( a ( b ) c ) from index 0 give 7.
        /// </summary>
        private int FindBlockEnd(ChunkInsight chunkInsight, int position, int lastToken, BlockInsight endBlock, List<Token> tokens) {
            int ret = position;
            // With an included start, scanning begins after the start token so it is not mistaken
            // for a nested block.
            if (endBlock.IncludeStart) {
                ret++;
            }

            while (ret < lastToken) {
                foreach (BlockInsight block in blocks) {
                    if (CheckExcludeBlock(block, chunkInsight)) {
                        continue;
                    }

                    if (block.OwnContext) {
                        continue;
                    }

                    if (FindTokenInsight(block.Start, tokens[ret]) != null) {
                        if (!block.IncludeStart) {
                            ret++;
                        }

                        // Jumps over a nested block as a whole, so its end token cannot close the
                        // outer block. The token right after it is then tested as a possible end.
                        ret = FindBlockEnd(chunkInsight, ret, lastToken, block, tokens);
                        if (!block.IncludeEnd) {
                            ret++;
                        }

                        // A nested block that runs to the end of the range makes the outer block
                        // end there too.
                        if (ret >= lastToken) {
                            return lastToken;
                        }

                        break;
                    }
                }

                bool isBreak = FindTokenInsight(endBlock.End, tokens[ret]) != null;

                // With an excluded end, ret stays on the end token. With an included end, ret
                // moves past it before the break below.
                if (!endBlock.IncludeEnd && isBreak) {
                    break;
                }

                if (ret < lastToken) {
                    ret++;
                }

                if (isBreak) {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Gathers declared variable names from the piece's parse info into context["Variables"].
        /// The same list grows across all pieces of a request, with case-insensitive duplicates
        /// skipped. It is re-sorted after each piece unless sorting is off.
        /// </summary>
        protected virtual void ParseExtraContext(IConnection connection, IParsable piece, int offset, string defaultSchema, Hashtable context) {
            XmlDocument doc = piece.ParseInfo(ParseInfoFlag.LookupTokens);
            XmlNodeList nodes = doc.SelectNodes("//VAR_DECL/QNAME/@value");
            if (nodes.Count > 0) {
                List<string> variables;
                if (!context.ContainsKey("Variables")) {
                    context["Variables"] = variables = new List<string>();
                } else {
                    variables = (List<string>) context["Variables"];
                }

                foreach (XmlAttribute attr in nodes) {
                    AddUnlessCaseInsensitiveContains(variables, attr.Value);
                }

                if (InsightSettings.Instance.Sorting != InsightSettings.SortEnum.None) {
                    variables.Sort();
                }
            }
        }

        /// <summary>
        /// Linear scan comparing ToString values, ignoring case under the current culture. Returns
        /// true only when the item was added.
        /// </summary>
        protected static bool AddUnlessCaseInsensitiveContains<T>(List<T> list, T newItem) {
            foreach (T item in list) {
                if (item.ToString().Equals(newItem.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    return false;
            }
            list.Add(newItem);
            return true;
        }

        /// <summary>
        /// Returns the first rule token whose text equals the token's text ignoring case, or null
        /// when none does.
        /// </summary>
        private static TokenInsight FindTokenInsight(List<TokenInsight> tokenInsightList, Token token) {
            foreach (TokenInsight tokenInsight in tokenInsightList) {
                if (String.Compare(tokenInsight.Text, token.Text, true) == 0) {
                    return tokenInsight;
                }
            }

            return null;
        }

        /// <summary>
        /// Quoted names ("…", `…`, […]) and "*" count as identifiers; otherwise every character
        /// must be a letter, digit, '_', '@', '#' or ':'. Text with no characters passes the loop
        /// and also counts.
        /// </summary>
        protected virtual bool IsIdentifier(Token token) {
            if (token.Text.StartsWith("\"") && token.Text.EndsWith("\"")) {
                return true;
            } else if (token.Text.StartsWith("`") && token.Text.EndsWith("`")) {
                return true;
            } else if (token.Text.StartsWith("[") && token.Text.EndsWith("]")) {
                return true;
            } else if (token.Text == "*") {
                return true;
            } else {
                foreach (char chr in token.Text) {
                    if (!char.IsLetterOrDigit(chr) && chr != '_' && chr != '@' && chr != '#' && chr != ':') {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Collects the dotted identifier chain ending at the cursor, with the nearest part first,
        /// and reports where the chain starts. For "s.t.|" it returns ["t","s"] with exactly true
        /// and startOffset at s. For "s..|" it returns ["", "s"]. A keyword touching the cursor, or
        /// a cursor outside any identifier, yields an empty list with startOffset at the cursor.
        /// </summary>
        protected virtual List<string> FindPartialIdentifiers(List<Token> tokens, int position, int offset, out bool exactly, out int startOffset) {
            List<string> ret = new List<string>();
            if (position >= tokens.Count) {
                exactly = false;
                startOffset = 0;
                return ret;
            }

            if (tokens[position].Category == "keyword") {
                if (tokens[position].Offset == offset || tokens[position].Offset + tokens[position].Text.Length == offset) {
                    exactly = false;
                    startOffset = offset;
                    return ret;
                }
            }

            // The caller may pass the first token after the cursor; stepping back puts the token
            // ending at or spanning the cursor under inspection.
            if (tokens[position].Offset > offset && position > 0) {
                position--;
            }

            exactly = tokens[position].Text == ".";
            // After a dot the cursor is treated as sitting at the end of the name before the dot,
            // so that name becomes the first qualifier.
            if (exactly && position > 0) {
                position--;
                offset = tokens[position].Offset + tokens[position].Text.Length;
            }

            if (tokens[position].Offset < offset && tokens[position].Offset + tokens[position].Text.Length >= offset && IsIdentifier(tokens[position]) || tokens[position].Text == ".") {
                // Only the part of the token before the cursor is taken, so "colu|mn" gives
                // "colu".
                ret.Add(Substring(tokens[position].Text, 0, offset - tokens[position].Offset));
                startOffset = tokens[position].Offset;
                // A bare dot becomes an empty part. When it touches the previous token, position
                // moves ahead again so the loop below reads that token as the next qualifier, as
                // in "s..".
                if (ret[0] == ".") {
                    ret[0] = string.Empty;
                    if (position > 0 && tokens[position - 1].Offset + tokens[position - 1].Text.Length == tokens[position].Offset) {
                        position++;
                    }
                }
            } else {
                startOffset = offset;
                return ret;
            }

            // Prepends qualifiers while the tokens alternate "name ." going backward, moving
            // startOffset to the earliest name.
            while (position > 1) {
                if (tokens[--position].Text == ".") {
                    ret.Add(tokens[--position].Text);
                    startOffset = tokens[position].Offset;
                } else {
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds tokens from the TOKEN elements of the parse info. value, cat and offset become
        /// Text, Category and Offset; Int32.Parse throws if an offset is missing or not a number.
        /// </summary>
        protected static List<Token> ChunkParseInfoToTokenList(IParsable chunk) {
            XmlDocument doc = chunk.ParseInfo(ParseInfoFlag.SQLChunk | ParseInfoFlag.LookupTokens | ParseInfoFlag.ParseErrors);
            List<Token> ret = new List<Token>();
            XmlNodeList nodes = doc.SelectNodes("//TOKEN");
            foreach (XmlElement node in nodes) {
                ret.Add(new Token(node.GetAttribute("value"), node.GetAttribute("cat"), Int32.Parse(node.GetAttribute("offset"))));
            }

            return ret;
        }

        /// <summary>
        /// Resolves the database object under the cursor. It picks the last piece starting at or
        /// before the cursor, re-parsing the trailing text when the cursor lies past that piece. It
        /// then runs the normal analysis and returns the first collected object that spans the
        /// cursor, passing over TableFromSqlTrl. Failing that, it resolves the dotted name at or
        /// after the cursor through AddObject. Returns null when nothing resolves.
        /// </summary>
        public virtual ITrl ObjectAtCursor(IConnection connection, IParserChunk chunk, int offset, string defaultSchema, bool filtering) {
            IParsable piece = null;
            bool ok = true;
            foreach (IParsable temp in chunk.Pieces) {
                // ok turns false when a later piece starts after the cursor, meaning the cursor is
                // inside or between known pieces and no re-parse is needed.
                if (temp.Offset > offset) {
                    ok = false;
                    break;
                }

                piece = temp;
            }

            if (piece == null) {
                piece = chunk;
            } else if (ok) {
                if (piece.Offset + piece.Size < offset) {
                    if (chunk.Offset + chunk.Size >= piece.Offset + piece.Size) {
                        // Pads the remaining chunk text with spaces up to the piece's absolute
                        // end, so offsets from the new parse match the original text.
                        int pad = piece.Offset + piece.Size;
                        StringBuilder sb = new StringBuilder(chunk.Size);
                        sb.Append(' ', pad);
                        sb.Append(Substring(chunk.Text, piece.Offset + piece.Size - chunk.Offset));
                        IEnumerable<IParserChunk> enumerable = GetParser(connection).Chunks(sb.ToString());
                        foreach (IParserChunk temp in enumerable) {
                            piece = temp;
                            break;
                        }
                    }
                }
            }

            List<Token> tokens = ChunkParseInfoToTokenList(piece);

            ChunkInsight chunkInsight;
            chunks.TryGetValue(piece.ChunkType, out chunkInsight);

            Hashtable extraContext = new Hashtable();
            int position = 0;
            int lastToken = tokens.Count;
            FindContainingBlock(chunkInsight, offset, tokens, ref position, ref lastToken, 0);
            Insight insight = AnalyzeInsight(connection, piece, piece.Text, chunkInsight, offset, tokens, ref position, lastToken, null, defaultSchema, extraContext, null, false);

            foreach (DatabaseObject objectAtCursor in insight.Objects) {
                if (objectAtCursor.StartOffset <= offset && objectAtCursor.EndOffset >= offset) {
                    if (!(objectAtCursor.Trl is TableFromSqlTrl)) {
                        return objectAtCursor.Trl;
                    }
                }
            }

            // Fallback scan: the first token ending at or after the cursor anchors a dotted name.
            // The loop ends after one attempt, either returning or breaking.
            for (int i = 0; i < tokens.Count; i++) {
				Token token = tokens[i];
                if (token.Offset + token.Text.Length < offset) {
                    continue;
                }

                // On a dot, step back to the name before it.
                if ((token.Text == "." && i > 0)) {
                    i--;
                }

                // Walks back over preceding "name ." pairs while more than two tokens precede i. A
                // double dot moves back one token at a time.
                while (i > 2 && tokens[i - 1].Text == ".") {
                    if (tokens[i - 2].Text != ".") {
                        i--;
                    }

                    i--;
                }

                List<string> list = new List<string>();
                // Token index of the chain's first name. With i left one past the last name, this
                // is the token range passed to AddObject.
                int startOffset = i;
                while (i < tokens.Count) {
                    list.Add(tokens[i].Text != "." ? tokens[i].Text : string.Empty);
                    i++;
                    if (i < tokens.Count && tokens[i].Text == ".") {
                        if (i + 1 < tokens.Count && tokens[i + 1].Text != ".") {
                            i++;
                        }
                    } else {
                        break;
                    }
                }

                ObjectInsight objIns = new ObjectInsight();
                // A fresh definition that accepts the types the subclass allows at the cursor.
                objIns.Types.AddRange(GetObjectAtCursorTypes(connection));
                DatabaseObject dbObj = AddObject(connection, piece, objIns, tokens, startOffset, i, defaultSchema, extraContext);
                if (dbObj == null) {
                    break;
                }

                return dbObj.Trl;
            }

            return null;
        }

        /// <summary>
        /// Entry point for a completion request. It clears the previous items, resolves the
        /// one-shot parent type, and finds the piece at the cursor while collecting variables. It
        /// then tokenizes and analyses the piece, retrying in other modes when no objects or
        /// columns are found, and reorders includes. Generation starts on a worker thread.
        /// startOffset receives the start of the text to replace. request.Completed is called here
        /// on early exits, and otherwise by the worker.
        /// </summary>
        public virtual void GetInsight(IConnection connection, IParserChunk chunk, int offset, string defaultSchema, out int startOffset, bool filtering, bool secondary, bool refresh, HotTokenInsight hotToken, IInsightLookupRequest request) {
            ClearList(IncludeInsightItems);

            if (_parentNodeType != ToadObjectType.Unknown) {
                _parentNodeTypeReal = _parentNodeType;
                _parentNodeType = ToadObjectType.Unknown;
            } else {
                _parentNodeTypeReal = ToadObjectType.Unknown;
                _parentNodeType = ToadObjectType.Unknown;
            }

            Hashtable extraContext = new Hashtable();
            Insight insight = null;
            IParsable piece = null;
            bool ok = true;
            // Limits variable gathering to chunks with fewer pieces than MaxExtraContextPieces.
            bool eat = chunk.PieceCount < MaxExtraContextPieces;
            // When the connection supports batches and the cursor sits right after a '.' with
            // whitespace following, the piece scan is skipped. The whole chunk then becomes the
            // piece and no variables are gathered from pieces.
            if (!connection.Capabilities.SupportBatches || offset - chunk.Offset <= 0 || offset - chunk.Offset + 1 >= chunk.Text.Length || chunk.Text[offset - chunk.Offset - 1] != '.' || !Char.IsWhiteSpace(chunk.Text[offset - chunk.Offset])) {
                foreach (IParsable temp in chunk.Pieces) {
                    if (temp.Offset > offset) {
                        ok = false;
                        break;
                    }

                    piece = temp;
                    if (eat) {
                        ParseExtraContext(connection, temp, offset, defaultSchema, extraContext);
                    }
                }
            }

            if (piece == null) {
                piece = chunk;
                if (eat) {
                    ParseExtraContext(connection, piece, offset, defaultSchema, extraContext);
                }
            } else if (ok) {
                // Cursor after the end of the last piece but inside the chunk: the trailing text
                // is re-parsed with padding, as in ObjectAtCursor, and its first chunk becomes the
                // piece.
                if (piece.Offset + piece.Size < offset) {
                    if (chunk.Offset + chunk.Size >= piece.Offset + piece.Size) {
                        int pad = piece.Offset + piece.Size;
                        StringBuilder sb = new StringBuilder(chunk.Size);
                        sb.Append(' ', pad);
                        sb.Append(Substring(chunk.Text, piece.Offset + piece.Size - chunk.Offset));
                        IEnumerable<IParserChunk> enumerable = GetParser(connection).Chunks(sb.ToString());
                        foreach (IParserChunk temp in enumerable) {
                            piece = temp;
                            if (!eat) {
                                break;
                            }
                            ParseExtraContext(connection, piece, offset, defaultSchema, extraContext);
                            break;
                        }
                    }
                }
            }
			
            // Ends as -1 when the token starting at the cursor is a keyword or follows a comma;
            // otherwise 1 if a keyword ends exactly at the cursor, else 0. GenerateInsight copies
            // a nonzero value to each item's Padding.
            int itemPad = 0;

			if (piece != null) {
				List<Token> tokens = ChunkParseInfoToTokenList(piece);

				//check for "with" context
				//if something is in front of the with keyword, it is not possible, that the contents
				//is inside the with
				if (IsStartDefineCteTable(tokens)) {
					// The search runs backward from the last token and stops at the first SELECT
					// that starts at or before the cursor.
					bool found = false;
					//check, whether the cursor is already after the first select token
					for (int j = tokens.Count - 1; j >= 0; j--) {
						Token token = tokens[j];
						if (token.Offset <= offset) {
							if (String.Compare(token.Text, "SELECT", true) == 0) {
								found = true;
								break;
							}
						}
					}
					if (!found) {
						//There is no previous SELECT, therefore no insight available
						startOffset = offset;
						request.Completed(false);
						return;
					}
				}


				ChunkInsight chunkInsight;
				chunks.TryGetValue(piece.ChunkType, out chunkInsight);

				int position = 0;
				int lastToken = tokens.Count;
				FindContainingBlock(chunkInsight, offset, tokens, ref position, ref lastToken, 0);

                bool aboveOrEqual = false;
                insight = AnalyzeInsight(connection, piece, piece.Text, chunkInsight, offset, tokens, ref position, lastToken, null, defaultSchema, extraContext, null, aboveOrEqual);

				// If no objects were found and the scan used up the narrowed range, the analysis
				// is redone from token 0 over the same range. First a touching token does not
				// count; then it does. Each retry is kept only if it finds objects.
				if (insight.Objects.Count < 1 && position == lastToken) {
					int testPosition = 0;
					Insight testInsight = AnalyzeInsight(connection, piece, piece.Text, chunkInsight, offset, tokens, ref testPosition, lastToken, null, defaultSchema, extraContext, null, false);
					if (testInsight.Objects.Count > 0) {
						position = testPosition;
						insight = testInsight;
					} else {
						testPosition = 0;
						testInsight = AnalyzeInsight(connection, piece, piece.Text, chunkInsight, offset, tokens, ref testPosition, lastToken, null, defaultSchema, extraContext, null, true);
						if (testInsight.Objects.Count > 0) {
							insight = testInsight;
							position = testPosition;
						}
					}
				} else if (!ColumnsFound(insight)) {
					int testPosition = 0;
					Insight testInsight = AnalyzeInsight(connection, piece, piece.Text, chunkInsight, offset, tokens, ref testPosition, lastToken, null, defaultSchema, extraContext, null, true);
					if (testInsight.Objects.Count > 0 && ColumnsFound(testInsight)) {
						insight = testInsight;
						position = testPosition;
					}
				}

				IncludeInsight starColumns = null;
				IncludeInsight optimizeSelect = null;
				foreach (IncludeInsight incl in insight.IncludeInsight) {
					// Indexes are reset so earlier sorts do not carry over. The loop also finds
					// any SELECTFROM and KEYWORD includes already present.
					incl.Index = 0;
					if (incl.Name == "SELECTFROM") {
						starColumns = incl;
					}
					if (incl.Name == "KEYWORD") {
						optimizeSelect = incl;
					}
				}
				if (starColumns == null) {
					if (insight.Tokens == null) {
						insight.Tokens = tokens;
					}
					// A SELECTFROM include is put first when the nearest keyword before the
					// partial identifier is SELECT. Tokens is filled first because LastKeywordAny
					// reads it.
					if (LastKeywordAny(insight, true, "SELECT")) {
						starColumns = IncludeInsight.GetSelectFromIncludeIsight();
						insight.IncludeInsight.Insert(0, starColumns);
					}
				}
				if (optimizeSelect == null) {
					if (insight.Tokens == null) {
						insight.Tokens = tokens;
					}
					// Likewise, a KEYWORD include is put first when the nearest keyword is CREATE.
					if (LastKeywordAny(insight, true, "CREATE")) {
						optimizeSelect = IncludeInsight.GetCreateKeywordIncludeIsight();
						insight.IncludeInsight.Insert(0, optimizeSelect);
					}
				}

				if (insight.IncludeInsight != null && insight.IncludeInsight.Count > 1) {
					bool removedStar = false;
					//fix ordering
					if (tokens != null && tokens.Count > 0 && String.Compare(tokens[0].Text, "CREATE", true) == 0) {
						//Optimize Select has to have a higher priority then Select * From Table
						int index = -100;
						foreach (IncludeInsight insightTest in insight.IncludeInsight) {
							if (String.Compare(insightTest.Name, "KEYWORD", true) == 0) {
								insightTest.Index = ++index;
							}
						}

						SortIncludeInsight(insight.IncludeInsight);
					} else {
						if (insight.Objects.Count > 0) {
							//check whether the cursor is within "from ... where"
							//if there no "where" then nothing is suggested
							bool whereFound = false;
							bool skip = false;
							foreach (IncludeInsight tmpInsight in insight.IncludeInsight) {
								if (tmpInsight.Name == "STAR") {
									skip = true;
								}
								if (tmpInsight.Name == "COLUMNS") {
									whereFound = true;
								}
							}
							bool fromFound = false;
							// The SELECTFROM include is removed when the list also has STAR and
							// COLUMNS includes and either SELECT … FROM sits right before the
							// cursor or a FROM appears from the cursor's token on.
							bool isSelectFrom = IsSelectFrom(insight, out fromFound);
							if (starColumns != null) {
								if (skip) {
									// column list contains *
									if (whereFound) {
										// the where statement was found
										if (isSelectFrom || fromFound) {
											// remove it
											insight.IncludeInsight.Remove(starColumns);
											removedStar = true;
										}
									}
								}
							}
						}
					}

					if (starColumns != null && !removedStar) {
						// A SELECTFROM include that stays is sorted first.
						starColumns.Index = -1000;
						SortIncludeInsight(insight.IncludeInsight);
					}
				}

				insight.Tokens = tokens;
				bool skipChar = false;
				// Tokens are scanned in order until one starts after the cursor; skipChar
				// remembers whether the previous token was a comma.
				foreach (Token token in tokens) {
					if (token.Offset == offset) {
						//no spaces-only inputs
						if (token.Category != "keyword" && !skipChar) {
							break;
						}
						itemPad = -1;
						break;
					}

					if (token.Offset + token.Text.Length == offset && token.Category == "keyword") {
						itemPad = 1;
					}

					skipChar = token.Text == ",";

					if (token.Offset > offset) {
						break;
					}
				}
			}

			if (insight != null) {				
				// A request triggered by a hot token with ValidChunks proceeds only if the
				// insight's chunk rule lists one of those types. With no chunk rule, it is refused
				// and completed as false.
				if (hotToken != null && hotToken.ValidChunks != null) {
					bool valid = false;
					foreach (ChunkTypes tc in hotToken.ValidChunks) {
						if(insight.ChunkInsight != null) {
							foreach (ChunkTypes chunkType in insight.ChunkInsight.ChunkTypes) {
								if (chunkType == tc) {
									valid = true;
									break;
								}
							}
						}
						if (valid) {
							break;
						}
					}
					if (!valid) {
						startOffset = offset;
						request.Completed(false);
						return;
					}
				}

				// With no tokens and no chain start, the cursor itself becomes the replacement
				// start.
				if (insight.Tokens.Count < 1 && insight.Offset < 1) {
					insight.Offset = offset;
				}

				startOffset = insight.Offset;

				insight.Piece = piece;
				// GetInsight returns before any items exist. The worker adds them to the request
				// and then calls Completed.
				Thread th = Plugin.Plugin.CreateThread(GenerateInsightThread);
				th.Start(new GenerateInsightData(connection, defaultSchema, filtering, refresh, insight, secondary, itemPad, request));
			} else {
				startOffset = offset;
				request.Completed(false);
			}
		}

        /// <summary>
        /// Returns true when, among the last three tokens up to the chain start, a FROM is preceded
        /// by a SELECT. "SELECT * FROM |" qualifies; "SELECT * FROM t|" does not, since t takes one
        /// of the three slots. fromFound reports any FROM from just before the first token after
        /// insight.Offset onward.
        /// </summary>
        private static bool IsSelectFrom(Insight insight, out bool fromFound) {
            fromFound = false;
            if (insight == null || insight.Tokens == null || insight.Tokens.Count < 1) {
                return false;
            }

            //find the table context / where filter context
            int tokenStrartPos = insight.Tokens.Count - 1;
            // tokenStrartPos becomes the first token starting after insight.Offset, or the last
            // index when no token does.
            for (int t = insight.Tokens.Count - 1; t >= 0; t--) {
                Token token = insight.Tokens[t];
                if (token.Offset <= insight.Offset) {
                    break;
                }

                tokenStrartPos = t;
            }

            //look for From
            for (int x = Math.Max(tokenStrartPos - 1, 0); x < insight.Tokens.Count; x++) {
                Token tok = insight.Tokens[x];
                if (String.Compare(tok.Text, "FROM", true) == 0) {
                    fromFound = true;
                    break;
                }
            }


            int maxCount = 0;
            bool foundFrom = false;
            bool foundSelect = false;
            for (int x = tokenStrartPos; x >= 0; x--) {                
                maxCount++;
                if (maxCount > 3) {
                    break;
                }
                    
                Token tok = insight.Tokens[x];
                if (String.Compare(tok.Text, "FROM", true) == 0 && !foundSelect) {
                    foundFrom = true;
                }

                if (String.Compare(tok.Text, "SELECT", true) == 0) {
                    if (foundFrom) {
                        foundSelect = true;
                    }
                }
            }
            if (foundFrom) {
                return foundSelect;
            }

            return false;
        }

        /// <summary>
        /// Stable selection sort by Index, ascending, done in place. Each pass takes the first
        /// smallest Index, so equal entries keep their order. For Index values [0, -1000, 0] named
        /// A, B, C, the result is B, A, C. Lists of zero or one entry are left untouched.
        /// </summary>
        public static void SortIncludeInsight(List<IncludeInsight> listIncludeInsight) {
            if (listIncludeInsight == null || listIncludeInsight.Count <= 1) {
                return;
            }

            List<IncludeInsight> sorted = new List<IncludeInsight>();
            while (listIncludeInsight.Count > 0) {
                int minPosition = 0;
                int minIndex = listIncludeInsight[minPosition].Index;
                for (int i = 0; i < listIncludeInsight.Count; i++) {
                    if (listIncludeInsight[i].Index < minIndex) {
                        minPosition = i;
                        minIndex = listIncludeInsight[i].Index;
                    }
                }

                sorted.Add(listIncludeInsight[minPosition]);
                listIncludeInsight.RemoveAt(minPosition);
            }

            listIncludeInsight.AddRange(sorted);
        }

        /// <summary>
        /// True when any include is named COLUMNS.
        /// </summary>
        private bool ColumnsFound(Insight insight) {
            bool found = false;

            if (insight != null && insight.IncludeInsight != null) {
                foreach (IncludeInsight incl in insight.IncludeInsight) {
                    if (incl.Name == "COLUMNS") {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Worker body. Generation errors are passed to the notification manager, and Completed is
        /// still called afterward. It receives the secondary flag as far as generation set it.
        /// </summary>
        private void GenerateInsightThread(object obj) {
            IInsightLookupRequest request = null;
            bool secondary = false;
            
            try {
                GenerateInsightData data = (GenerateInsightData) obj;
                request = data.Request;
	            GenerateInsight(data.Connection, data.DefaultSchema, data.Filtering, data.Refresh, data.Insight, data.Secondary, out secondary, null, data.Pad, request);
            } catch (Exception exc) {
                NotificationManager.Exception(this, exc);
            }

	        try {
				if (request != null) {
					request.Completed(secondary);
				}
	        }
	        catch (Exception exc) {
		        NotificationManager.Exception(this,exc);
	        }
        }

        /// <summary>
        /// Synonyms are resolved to their target first, so a synonym for a table with column
        /// categories reports true.
        /// </summary>
        protected bool HasCategories(DatabaseObject obj) {
            ITrl trl = obj.Trl;
            ITrlSynonym synonym = trl as ITrlSynonym;
            if (synonym != null) {
                trl = synonym.GetRealTrl();
            }
            ITrlTypeExtended trlDat = trl as ITrlTypeExtended;
            return trlDat != null && trlDat.SupportsColumnCategories;
        }

        /// <summary>
        /// Produces the items for an analysed insight and adds them to the request. Datatype length
        /// suggestions, when present, replace everything else. Otherwise each include is read by
        /// type, and qualifiers typed before the cursor select the schema, owner or object they
        /// refer to. A primary pass may be followed by a secondary pass, and hasSecondary tells the
        /// caller whether secondary items were left out.
        /// </summary>
        protected virtual void GenerateInsight(IConnection connection, string defaultSchema, bool filtering, bool refresh, Insight insight, bool secondary, out bool hasSecondary, List<IInsightItem> ownerList, int pad, IInsightLookupRequest request) {
	        hasSecondary = false;
            bool dataTypeAborted = false;
            // Unless the cursor follows a dot, the first part is the fragment being typed and
            // becomes the filter first; the rest are qualifiers. For "s.co|", first is "co" and
            // partialList is ["s"].
            List<string> partialList = new List<string>(insight.PartialList);
            string first = null;
            if (!insight.Exactly && partialList.Count > 0) {
                first = partialList[0];
                partialList.RemoveAt(0);
            }

            if (insight.IncludedOwners == null) {
                insight.IncludedOwners = new List<string>();
            }

            List<IInsightItem> dataTypeList = new List<IInsightItem>();
            bool leftBracketFound = false;
            string keyword = string.Empty;
            bool isDatatype = LastKeywordIsDatatype(insight, out leftBracketFound, out keyword);
            if (isDatatype) {
                dataTypeList = GetInsigtItemsForDatatype(insight, leftBracketFound, keyword);
            }

            // Datatype items alone are offered, and the include loop is skipped.
            if (dataTypeList.Count > 0) {
                request.AddItems(dataTypeList);
            } else {


                bool overallFound = false;
                List<IInsightItem> ownerOnlyList = null;
                bool noSecondaryFound = false;
                // Each pass handles only includes whose Secondary flag matches the current pass,
                // unless MergeSecondary is set. Skipped ones set hasSecondary. A second pass for
                // secondary includes runs only if the first found nothing. When called with
                // secondary already true, the loop ends after one pass with hasSecondary false.
                do {
                    // Iterates a copy of the include list.
                    List<IncludeInsight> include = new List<IncludeInsight>(insight.IncludeInsight);
                    foreach (IncludeInsight includeInsight in include) {
                        // Stops producing once the request is no longer active, or after a
                        // datatype list has ended the search.
                        if (request.Active && !dataTypeAborted) {
                            if (!InsightSettings.Instance.MergeSecondary && secondary != includeInsight.Secondary) {
                                hasSecondary = !secondary && !noSecondaryFound;
                                continue;
                            }
                            List<IInsightItem> list = new List<IInsightItem>();
                            switch (includeInsight.Type) {
                                case IncludeTypeEnum.Virtual:
                                    AddRange(list, ReadVirtualList(connection, insight, includeInsight, filtering, defaultSchema, refresh));
                                    break;
                                case IncludeTypeEnum.Object:
                                case IncludeTypeEnum.ObjectParams:
                                    if (TypeHasSchema(connection, includeInsight)) { //objects with schema

                                        // Two qualifiers are read as schema then owner, for
                                        // example "db.own." or "db..". An empty owner uses the
                                        // schema's default owners.
                                        if (partialList.Count == 2 && hasSchema) {
                                            if (connection.Capabilities.HasOwner) {
                                                if (partialList[0] == string.Empty) {
                                                    List<string> owners = DefaultOwner(connection, partialList[1]);
                                                    AddRange(list, ReadObjectList(connection, includeInsight, partialList[1], owners, first, filtering, String.Empty, owners, refresh));
                                                } else {
                                                    AddRange(list, ReadObjectList(connection, includeInsight, partialList[1], new List<string> {partialList[0]}, first, filtering, String.Empty, null, refresh));
                                                }
                                            }
                                        } else if (partialList.Count == 1) {
                                            if (connection.Capabilities.HasOwner) {
                                                //make sure that this case is only handled once
                                                if (!insight.IncludedOwners.Contains(UnquotedName(connection, partialList[0]).ToUpper()) && hasSchema) {
                                                    ownerOnlyList = ReadOwnerList(connection, insight, filtering, String.Empty, refresh);
                                                    insight.IncludedOwners.Add(UnquotedName(connection, partialList[0]).ToUpper());
                                                }
                                                List<string> owners = DefaultOwner(connection, partialList[0]);
                                                AddRange(list, ReadObjectList(connection, includeInsight, defaultSchema, new List<string> {partialList[0]}, first, filtering, defaultSchema, (partialList[0].Length == 0) ? owners : null, refresh));
                                                if (hasSchema)
                                                    AddRange(list, ReadObjectList(connection, includeInsight, partialList[0], owners, first, filtering, String.Empty, owners, refresh));
                                            } else {
                                                AddRange(list, ReadObjectList(connection, includeInsight, partialList[0], null, first, filtering, String.Empty, null, refresh));
                                            }
                                        } else if (partialList.Count == 0) {
                                            if (connection.Capabilities.HasOwner) {
                                                string schema;
                                                // With nothing typed, a Database parent node
                                                // supplies the schema. Owners are not listed when
                                                // the parent is a Schema.
                                                if (ParentNodeTypeReal == ToadObjectType.Database && !string.IsNullOrEmpty(ParentObjectName)) {
                                                    schema = ParentObjectName;
                                                } else {
                                                    schema = defaultSchema;
                                                }
                                                if (!insight.IncludedOwners.Contains(schema.ToUpper()) && ParentNodeTypeReal != ToadObjectType.Schema) {
                                                    ownerOnlyList = ReadOwnerList(connection, insight, filtering, schema, refresh);
                                                    insight.IncludedOwners.Add(schema.ToUpper());
                                                }
                                                List<string> owners = DefaultOwner(connection, schema);
                                                AddRange(list, ReadObjectList(connection, includeInsight, schema, owners, first, filtering, schema, owners, refresh));
                                            } else {
                                                AddRange(list, ReadObjectList(connection, includeInsight, defaultSchema, null, first, filtering, defaultSchema, null, refresh));
                                            }
                                        }
                                    } else { //objects without schema
                                        if (partialList.Count == 1) {
                                            // Without schemas, a single qualifier yields only an
                                            // owner list, read unfiltered with the name
                                            // upper-cased.
                                            if (connection.Capabilities.HasOwner && !insight.IncludedOwners.Contains(UnquotedName(connection, partialList[0]).ToUpper())) {
                                                ownerOnlyList = ReadOwnerList(connection, insight, false, partialList[0].ToUpper(), refresh);
                                            }
                                        } else if (partialList.Count == 0) {
                                            bool leftBracket = false;
                                            string datatype = string.Empty;
                                            if (LastKeywordIsDatatype(insight, out leftBracket, out datatype)) {
                                                AddRange(list, GetInsigtItemsForDatatype(insight, leftBracket, datatype));
                                            } else {
                                                List<IInsightItem> glist = new List<IInsightItem>();
                                                if (ParentNodeTypeReal != ToadObjectType.Schema) {
                                                    glist = ReadGlobalObjectList(connection, includeInsight, first, filtering, refresh);
                                                }
                                                List<string> objects = new List<string>();
                                                foreach (IInsightItem item in glist) {
                                                    objects.Add(item.Caption);
                                                }

                                                // If the global object captions form a datatype list
                                                // by the subclass's test, they are replaced by the
                                                // improved list. dataTypeAborted then stops all
                                                // further includes and passes.
                                                if (IsDataTypeList(objects, connection, defaultSchema)) {
                                                    AddRange(list, CheckAndImproveDataTypeList(objects, insight, includeInsight, connection, defaultSchema));
                                                    dataTypeAborted = true;
                                                } else {
                                                    AddRange(list, glist);
                                                }
                                            }
                                        }
                                    }

                                    break;
                                case IncludeTypeEnum.Extra:
                                    List<string> categoryIndex = new List<string>();
                                    List<string> tempPartialList = new List<string>(partialList);
                                    bool isAnonymous;
                                    // Items of the objects referenced in the statement, such as
                                    // columns. For objects that support column categories, each
                                    // extra round moves one more typed part from tempPartialList
                                    // into categoryIndex, and the lookup is repeated until no
                                    // parts remain.
                                    do {
                                        isAnonymous = false;
                                        // The per-object matching runs for several objects or any
                                        // typed qualifier; a single object with no qualifier takes
                                        // the shorter branch below.
                                        if (insight.Objects.Count > 1 || tempPartialList.Count > 0) {
                                            foreach (DatabaseObject databaseObject in insight.Objects) {
                                                if (dataTypeAborted) {
                                                    break;
                                                }

                                                // After the first round, only objects with
                                                // categories are examined again.
                                                if (categoryIndex.Count <= 0 || HasCategories(databaseObject)) {
                                                    isAnonymous |= HasCategories(databaseObject);
                                                    // A qualifier equal to the object's alias selects
                                                    // that object and keeps the typed filter.
                                                    if (tempPartialList.Count == 1 && !String.IsNullOrEmpty(databaseObject.Alias) && String.Compare(tempPartialList[0], databaseObject.Alias, true) == 0) {
                                                        AddRange(list, ReadExtraList(databaseObject, includeInsight, first, true, defaultSchema, insight.Qualifier, refresh, categoryIndex, insight.ExtraContext));
                                                    } else if (tempPartialList.Count == 3) {
                                                        // Three parts are [name, owner, schema] in reverse
                                                        // order and must match all three.
                                                        if (connection.Capabilities.HasOwner && CompareObject(databaseObject, tempPartialList[2], tempPartialList[1], tempPartialList[0])) {
                                                            AddRange(list, ReadExtraList(databaseObject, includeInsight, first, true, defaultSchema, insight.Qualifier, refresh, categoryIndex, insight.ExtraContext));
                                                        }
                                                    } else if (tempPartialList.Count == 2) {
                                                        if (connection.Capabilities.HasOwner) {
                                                            string newQualifier = null;
                                                            // Two parts as schema.owner give the object's full
                                                            // name as prefix. As owner.name in the default
                                                            // schema they keep the qualifier as typed. The
                                                            // filter first is passed only when the qualifier is
                                                            // unchanged.
                                                            if (CompareObject(databaseObject, tempPartialList[1], tempPartialList[0], QuoteObjectName(connection, UnqualifiedObjectName(databaseObject)))) {
                                                                newQualifier = String.Concat(GetObjectName(databaseObject, null, ObjectNameEnum.Full), ".");
                                                            } else if (CompareObject(databaseObject, defaultSchema, tempPartialList[1], tempPartialList[0])) {
                                                                newQualifier = insight.Qualifier;
                                                            }

                                                            if (newQualifier != null) {
                                                                AddRange(list, ReadExtraList(databaseObject, includeInsight, newQualifier == insight.Qualifier ? first : null, true, defaultSchema, newQualifier, refresh, categoryIndex, insight.ExtraContext));
                                                            }
                                                        } else if (CompareObject(databaseObject, tempPartialList[1], null, tempPartialList[0])) {
                                                            AddRange(list, ReadExtraList(databaseObject, includeInsight, first, true, defaultSchema, insight.Qualifier, refresh, categoryIndex, insight.ExtraContext));
                                                        }
                                                    } else if (tempPartialList.Count == 1) {
                                                        if (connection.Capabilities.HasOwner) {
                                                            string newQualifier = null;
                                                            // One part is tried as the object's schema, then as
                                                            // its owner in the default schema, then as its name
                                                            // in the default schema; the first match sets the
                                                            // prefix.
                                                            if (String.Compare(GetObjectSchema(databaseObject), UnquotedName(connection, tempPartialList[0])) == 0) {
                                                                newQualifier = String.Concat(GetObjectName(databaseObject, null, ObjectNameEnum.Full), ".");
                                                            } else if (CompareObject(databaseObject, defaultSchema, tempPartialList[0], QuoteObjectName(connection, UnqualifiedObjectName(databaseObject)))) {
                                                                newQualifier = String.Concat(insight.Qualifier, GetObjectName(databaseObject, null, ObjectNameEnum.NoOwner), ".");
                                                            } else if (CompareObject(databaseObject, defaultSchema, null, tempPartialList[0])) {
                                                                newQualifier = insight.Qualifier;
                                                            }

                                                            if (newQualifier != null) {
                                                                AddRange(list, ReadExtraList(databaseObject, includeInsight, newQualifier == insight.Qualifier ? first : null, true, defaultSchema, newQualifier, refresh, categoryIndex, insight.ExtraContext));
                                                            }
                                                        } else {
                                                            string newQualifier = null;
                                                            if (CompareObject(databaseObject, defaultSchema, defaultSchema, tempPartialList[0])) {
                                                                newQualifier = insight.Qualifier;
                                                            } else if (CompareObject(databaseObject, tempPartialList[0], null, QuoteObjectName(connection, UnqualifiedObjectName(databaseObject)))) {
                                                                newQualifier = String.Concat(GetObjectName(databaseObject, null, ObjectNameEnum.Full), ".");
                                                            }

                                                            if (newQualifier != null) {
                                                                AddRange(list, ReadExtraList(databaseObject, includeInsight, newQualifier == insight.Qualifier ? first : null, true, defaultSchema, newQualifier, refresh, categoryIndex,
                                                                                             insight.ExtraContext));
                                                            }
                                                        }
                                                    } else {
                                                        // With no qualifier and several objects, each
                                                        // object's items get a name prefix. Non-SQL objects
                                                        // start from the Smart name; SQL objects start from
                                                        // "". When something is typed, the NoOwner, Full
                                                        // and, with owners, NoSchema names are tried until
                                                        // one starts with it. Objects with no such name are
                                                        // skipped.
                                                        string q = string.Empty;
                                                        if (databaseObject.Trl.Parser.Type != "SQL") {
                                                            q = GetObjectName(databaseObject, defaultSchema, ObjectNameEnum.Smart);
                                                        }

                                                        if (!String.IsNullOrEmpty(first) && !q.StartsWith(first)) {
                                                            q = GetObjectName(databaseObject, null, ObjectNameEnum.NoOwner);
                                                            if (!q.StartsWith(first)) {
                                                                q = GetObjectName(databaseObject, null, ObjectNameEnum.Full);
                                                                if (!q.StartsWith(first)) {
                                                                    if (connection.Capabilities.HasOwner) {
                                                                        q = GetObjectName(databaseObject, null, ObjectNameEnum.NoSchema);
                                                                        if (!q.StartsWith(first)) {
                                                                            q = null;
                                                                        }
                                                                    } else {
                                                                        q = null;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        if (!String.IsNullOrEmpty(q)) {
                                                            // A non-empty prefix gets the dot separator. An
                                                            // empty one stays empty, so items are offered
                                                            // unqualified.
                                                            q = String.Concat(q, ".");
                                                        }

                                                        if (q != null) {
                                                            AddRange(list, ReadExtraList(databaseObject, includeInsight, null, true, defaultSchema, q, refresh, categoryIndex, insight.ExtraContext));
                                                        }
                                                    }
                                                }
                                            }
                                        } else if (insight.Objects.Count == 1) {
                                            AddRange(list, ReadExtraList(insight.Objects[0], includeInsight, first, false, defaultSchema, insight.Qualifier, refresh, categoryIndex, insight.ExtraContext));
                                            isAnonymous = HasCategories(insight.Objects[0]);
                                        }

                                        // COLUMNS items are grouped by ColumnInsightItem.Priority,
                                        // ascending, and other items count as 0. The order within
                                        // each priority is kept.
                                        if (includeInsight.Name == "COLUMNS") {
                                            SortedDictionary<int, List<IInsightItem>> sorterSet = new SortedDictionary<int, List<IInsightItem>>();
                                            foreach (IInsightItem S in list) {
                                                int prio = S is ColumnInsightItem ? ((ColumnInsightItem)S).Priority : 0;
                                                List<IInsightItem> sorterList;
                                                if (!sorterSet.TryGetValue(prio, out sorterList)) {
                                                    sorterSet.Add(prio,sorterList = new List<IInsightItem>());
                                                }
                                                sorterList.Add(S);
                                            }
                                            list = new List<IInsightItem>();
                                            foreach (KeyValuePair<int,List<IInsightItem>> kvp in sorterSet) {
                                                AddRange(list, kvp.Value);
                                            }
                                        }

                                        // Categories are consumed outermost last: each round
                                        // inserts the nearest remaining part at the front, so
                                        // categoryIndex ends in text order.
                                        if (isAnonymous) {
                                            if (tempPartialList.Count == 0) {
                                                isAnonymous = false;
                                            } else {
                                                categoryIndex.Insert(0, tempPartialList[0]);
                                                tempPartialList.RemoveAt(0);
                                            }
                                        }
                                    } while (isAnonymous);

                                    break;
                                case IncludeTypeEnum.Fixed:
                                    foreach (string str in includeInsight.FixedValues) {
                                        // Fixed strings from the definition become items with
                                        // image index -1.
                                        list.Add(new InsightItem(-1, InsightItemTypeEnum.FixedValue, ToadObjectType.Unknown, str, includeInsight));
                                    }

                                    break;
                                case IncludeTypeEnum.Objects:
                                    break;
                                case IncludeTypeEnum.Snippet:
                                    AddRange(list, ReadSnippetList(connection, insight, includeInsight));
                                    break;
                            }

                            // Category sorting applies only to includes not marked as sorted,
                            // using the subclass comparison when one is given.
                            if (!includeInsight.Sorted && InsightSettings.Instance.Sorting == InsightSettings.SortEnum.Category) {
                                Comparison<IInsightItem> comparison = GetInsightComparison(includeInsight); 
                                if (comparison != null) {
                                    list.Sort(comparison);
                                } else {
                                    list.Sort();
                                }
                            }

                            if (list.Count > 0) {
                                overallFound = true;
								if (pad != 0) {
									foreach (IInsightItem ii in list) {
										ii.Padding = pad;
									}
								}
								// The "ColumnObject" key in the extra context makes every item
								// call ForceUncombine before it is handed over.
								if (insight.ExtraContext.ContainsKey("ColumnObject")) {
									foreach (IInsightItem ii in list) {
										ii.ForceUncombine();
									}
								}
                                request.AddItems(list);
                            }

                            // The owner list is added once, alongside the first include processed
                            // after it was read, and then cleared. ownerList is null when called
                            // from the worker thread.
                            if (ownerOnlyList != null) {
                                if (InsightSettings.Instance.Sorting == InsightSettings.SortEnum.Category) {
                                    ownerOnlyList.Sort();
                                }
                                if (ownerOnlyList.Count > 0) {
                                    overallFound = true;
									if (pad != 0) {
										foreach (IInsightItem ii in ownerOnlyList) {
											ii.Padding = pad;
										}
									}
									if (insight.ExtraContext.ContainsKey("ColumnObject")) {
										foreach (IInsightItem ii in ownerOnlyList) {
											ii.ForceUncombine();
										}
									}
                                    request.AddItems(ownerOnlyList);
                                }
                                if (ownerList != null) {
                                    AddRange(ownerList, ownerOnlyList);
                                }

                                ownerOnlyList = null;
                            }

                            if (list.Count != 0 && includeInsight.NoSecondary) {
                                noSecondaryFound = true;
                                //don't load other insights of less priority
                                hasSecondary = false;
                            }

                            if (list.Count > 0) {
                                AddRange(IncludeInsightItems, list);
                            }
                        }
                    }

                    // In a secondary pass nothing further remains, so the loop ends.
                    if (secondary) {
                        hasSecondary = false;
                    }

                    secondary = true;
                } while (!overallFound && hasSecondary && !dataTypeAborted);

            }
        }

        /// <summary>
        /// Base returns no owners; subclasses override.
        /// </summary>
        protected virtual List<string> GetDefaultOwner(IConnection connection, string schema) {
            return new List<string>();
        }

        /// <summary>
        /// Base never reports a datatype, which disables the datatype paths in GenerateInsight.
        /// </summary>
        protected virtual bool LastKeywordIsDatatype(Insight insight, out bool leftBracketFound, out string datatype) {
            leftBracketFound = false;
            datatype = string.Empty;
            return false;
        }

        protected virtual List<string> GetInsigtsForDatatype(string datatype) {
            return new List<string>();
        }

        protected virtual bool IsDataTypeList(List<string> inputLst, IConnection connection, string databaseName) {
            return false;
        }

        protected virtual bool IsHiddenOwner(string owner) {
            return false;
        }

        /// <summary>
        /// Each string becomes a fixed-value item using the string for every text field.
        /// </summary>
        protected virtual List<IInsightItem> CheckAndImproveDataTypeList(List<string> inputLst, Insight insight, IncludeInsight include, IConnection connection, string databaseName) {
            List<IInsightItem> ret = new List<IInsightItem>();
            if (inputLst != null) {
                foreach (string s in inputLst) {
                    ret.Add(new InsightItem(46, InsightItemTypeEnum.FixedValue, ToadObjectType.Unknown, s, s, s, include));
                }
            }
            return ret;
        }

        /// <summary>
        /// Turns the subclass's length options for a datatype into items. The first text gets an
        /// opening bracket only when none was found, so an option "10" gives "(10)" or "10)". The
        /// second text is "(10)" in both cases.
        /// </summary>
        private List<IInsightItem> GetInsigtItemsForDatatype(Insight insight, bool leftBracketFound, string datatype) {
            List<IInsightItem> ret = new List<IInsightItem>();
            List<string> result = GetInsigtsForDatatype(datatype);
            if (result != null && result.Count > 0) {
                string bracket = (leftBracketFound) ? string.Empty : "(";
                foreach (string s in result) {
                    InsightItem ins = new InsightItem(255, InsightItemTypeEnum.LengthForType, ToadObjectType.Unknown, bracket + s + ")", "(" + s + ")", null, IncludeCombine.None, false, datatype);
                    ret.Add(ins);
                }
            }
            return ret;
        }

        /// <summary>
        /// Static entry point. It casts the connection's scheme to TrlScheme (the cast throws
        /// otherwise) and asks that scheme's dialect for default owners.
        /// </summary>
        public static List<string> DefaultOwners(IConnection connection, string schema) {
            TrlScheme scheme = (TrlScheme)connection.Scheme;
            LanguageDialect language = scheme.CodeInsight(connection);
            return language.DefaultOwner(connection, schema);
        }

        /// <summary>
        /// Checks only the nearest keyword or identifier before the partial identifier, skipping
        /// "(" tokens.
        /// </summary>
        protected static bool LastKeywordAny(Insight insight, bool ignoreCase, params string[] keywords) {
            bool leftBracketFound = false;
            string keyword = string.Empty;
            return LastKeywordAny(insight, ignoreCase, false, "identifier", out leftBracketFound, out keyword, keywords);
        }

        protected static bool LastKeywordAny(Insight insight, bool ignoreCase, bool processCurrentToken, string tokenKeywordTypeAdditional, out bool leftBracketFound, params string[] keywords) {
            string keyword = string.Empty;
            return LastKeywordAny(insight, ignoreCase, false, "identifier", out leftBracketFound, out keyword, keywords);
        }

        /// <summary>
        /// Walks back from the first token after insight.Offset, skipping tokens that start at or
        /// after it unless processCurrentToken is set. "(" sets leftBracketFound and the walk
        /// continues. The first other token before Offset decides the result: it must have the
        /// keyword or extra category and match a keyword. For "VARCHAR(|", if VARCHAR is a keyword
        /// token and is listed, the result is true with leftBracketFound true.
        /// </summary>
        protected static bool LastKeywordAny(Insight insight, bool ignoreCase, bool processCurrentToken, string tokenKeywordTypeAdditional, out bool leftBracketFound, out string keyword, params string[] keywords) {
            leftBracketFound = false;
            keyword = string.Empty;
            if (keywords == null || keywords.Length < 1 || insight == null || insight.Tokens == null || insight.Tokens.Count < 1) {
                return false;
            }

            //find the table context / where filter context
            int tokenEndPos = insight.Tokens.Count - 1;
            for (int t = insight.Tokens.Count - 1; t >= 0; t--) {
                Token token = insight.Tokens[t];
                if (token.Offset <= insight.Offset) {
                    break;
                }

                tokenEndPos = t;
            }

            for (int i = tokenEndPos; i >= 0; i--) {
                Token token = insight.Tokens[i];
                if (token.Offset < insight.Offset || processCurrentToken) {
                    if (token.Text == "(") {
                        leftBracketFound = true;
                    } else {
                        if (String.Compare(token.Category, "keyword", true) == 0 || String.Compare(token.Category, tokenKeywordTypeAdditional, true) == 0) {
                            foreach (string t in keywords) {
                                if (String.Compare(token.Text, t, ignoreCase) == 0) {
                                    keyword = t;
                                    return true;
                                }
                            }
                        }

                        if (token.Offset < insight.Offset) {
                            break;
                        }
                    }
                }
            }

            return false;
        }

		/// <summary>
		/// Base treats no statement as a CTE definition, so the SELECT check in GetInsight is
		/// skipped.
		/// </summary>
		protected virtual bool IsStartDefineCteTable(List<Token> tokens) {
			return false;
		}

        /// <summary>
        /// Used to re-chunk block text and trailing text after the last piece; only the first chunk
        /// it yields is used.
        /// </summary>
        protected abstract IParser GetParser(IConnection connection);

        /// <summary>
        /// Resolves tokens [start, end) into an object for the given definition. A null return
        /// means nothing was recognized, and the caller then adds nothing.
        /// </summary>
        protected abstract DatabaseObject AddObject(IConnection connection, IParsable piece, ObjectInsight objectInsight, List<Token> tokens, int start, int end, string defaultSchema, Hashtable extraContext);

		protected abstract List<string> GetObjectAtCursorTypes(IConnection connection);

        protected abstract int GetObjectImageIndex(DatabaseObject obj);

        protected abstract string GetObjectSchema(DatabaseObject obj);

        protected abstract bool TypeHasSchema(IConnection connection, IncludeInsight include);

        protected abstract string UnqualifiedObjectName(DatabaseObject obj);

        protected abstract List<IInsightItem> ReadSnippetList(IConnection connection, Insight insight, IncludeInsight include);

        protected abstract string UnquotedName(IConnection connection, string s);

        protected abstract string Quote(IConnection conn, string name);

        protected abstract string QuoteObjectName(IConnection conn, string name);

        /// <summary>
        /// Naming variants that GenerateInsight tries in turn to find a prefix matching what the
        /// user typed.
        /// </summary>
        public enum ObjectNameEnum {
            Smart,
            Full,
            NoSchema,
            NoOwner
        }

        protected abstract string GetObjectName(DatabaseObject obj, string defaultSchema, ObjectNameEnum nameType);

        protected abstract string GetSortObjectName(DatabaseObject obj, string defaultSchema, ObjectNameEnum nameType);

        /// <summary>
        /// GenerateInsight passes null as owner for dialects without owners, and null schema is not
        /// used by the shown callers.
        /// </summary>
        protected abstract bool CompareObject(DatabaseObject obj, string schema, string owner, string name);

        protected abstract List<IInsightItem> ReadExtraList(DatabaseObject obj, IncludeInsight include, string partialList, bool specifyObject, string defaultSchema, string qualifier, bool refresh, List<string> categoryIndex, Hashtable extraContext);

        protected abstract List<IInsightItem> ReadGlobalObjectList(IConnection connection, IncludeInsight include, string partialMatch, bool filtering, bool refresh);

        protected abstract List<IInsightItem> ReadObjectList(IConnection connection, IncludeInsight include, string schema, List<string> owners, string partialMatch, bool filtering, string defaultSchema, List<string> defaultOwners, bool refresh);

        protected abstract List<IInsightItem> ReadOwnerList(IConnection connection, Insight insight, bool filtering, string defaultSchema, bool refresh);

        protected abstract List<IInsightItem> ReadVirtualList(IConnection connection, Insight insight, IncludeInsight include, bool filtering, string defaultSchema, bool refresh);

        protected abstract List<string> DefaultOwner(IConnection connection, string schema);

        /// <summary>
        /// Called once for each parsed Chunk element, before its includes are expanded and before
        /// it is registered.
        /// </summary>
        protected virtual void ProcessChunk(ChunkInsight chunkInsight) {
        }

        /// <summary>
        /// Immutable bundle carrying GetInsight's arguments to the worker thread.
        /// </summary>
        private class GenerateInsightData {
            public readonly IConnection Connection;
            public readonly string DefaultSchema;
            public readonly bool Filtering;
            public readonly bool Refresh;
            public readonly Insight Insight;
            public readonly bool Secondary;
            public readonly int Pad;
            public readonly IInsightLookupRequest Request;

            public GenerateInsightData(IConnection connection, string defaultSchema, bool filtering, bool refresh, Insight insight, bool secondary, int pad, IInsightLookupRequest request) {
                Connection = connection;
                DefaultSchema = defaultSchema;
                Filtering = filtering;
                Refresh = refresh;
                Insight = insight;
                Secondary = secondary;
                Pad = pad;
                Request = request;
            }
        }

        /// <summary>
        /// Expands an include list in place using ProcessInclude. Null keeps the entry, an empty
        /// list removes it, and a list replaces it with its entries in order. For [A, B] with A
        /// giving [A1, A2], the result is [A1, A2, B]. Replacement entries are not processed again.
        /// </summary>
        protected virtual void ProcessIncludes(List<IncludeInsight> includes) {
            if (includes == null) {
                return;
            }

            for (int i = 0; i < includes.Count;) {
                List<IncludeInsight> supplantInlcudes = ProcessInclude(includes[i]);
                if (supplantInlcudes == null) {
                    i++;
                    continue;
                }
                // After a removal i stays put, so the next entry moves into slot i and is
                // processed next.
                if (supplantInlcudes.Count == 0) {
                    includes.RemoveAt(i);
                }

                if (supplantInlcudes.Count >= 1) {
                    includes[i] = supplantInlcudes[0];
                    i++;
                    if (supplantInlcudes.Count > 1) {
                        for (int j = 1; j < supplantInlcudes.Count; j++) {
                            includes.Insert(i, supplantInlcudes[j]);
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Base keeps every include unchanged.
        /// </summary>
        protected virtual List<IncludeInsight> ProcessInclude(IncludeInsight include) {
            return null;
        }

        /// <summary>
        /// Null makes GenerateInsight fall back to the items' default ordering.
        /// </summary>
        protected virtual Comparison<IInsightItem> GetInsightComparison(IncludeInsight include) {
            return null;
        }


        /// <summary>
        /// Adds a further definition to a built dialect. Blocks are expanded before being appended.
        /// Chunks for types already present are merged into the existing rule rather than added.
        /// Each top-level include is expanded on its own and appended to the default list, and hot
        /// tokens are appended.
        /// </summary>
        protected void MergeDialect(XmlDocument doc) {
            foreach (XmlElement elNode in doc.SelectNodes("/Insight/Block")) {
                BlockInsight newBlock = new BlockInsight(elNode);
                ProcessIncludes(newBlock.Include);
                blocks.Add(newBlock);
            }

            foreach (XmlElement elNode in doc.SelectNodes("/Insight/Chunk")) {
                ChunkInsight chunk = new ChunkInsight(elNode);
                ProcessChunk(chunk);
                ProcessIncludes(chunk.DefaultInclude);
                foreach (KeywordInsight keyword in chunk.Keywords) {
                    ProcessIncludes(keyword.Include);
                }

                foreach (ChunkTypes type in chunk.ChunkTypes) {
                    if (chunks.ContainsKey(type)) {
                        chunks[type].Merge(chunk);
                    } else {
                        chunks.Add(type, chunk);
                    }
                }
            }

            foreach (XmlElement elNode in doc.SelectNodes("/Insight/Include")) {
                IncludeInsight insguy = new IncludeInsight(elNode);
                List<IncludeInsight> processedIncludes = ProcessInclude(insguy);
                if (processedIncludes != null) {
                    defaultInsight.AddRange(processedIncludes);
                } else {
                    defaultInsight.Add(insguy);
                }
            }

            foreach (XmlElement elNode in doc.SelectNodes("/Insight/HotToken")) {
                hotTokens.Add(new HotTokenInsight(elNode));
            }
        }
    }
}
