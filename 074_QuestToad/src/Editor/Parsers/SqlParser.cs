/*
 * Turns SQL and procedural source text into NavigatorNode lists for a navigator view, using an
 * IParser taken from the connection or built from a QP5 shell. Parse asks the parser for chunks,
 * can run a syntax parse and gather its messages, and adds one node per chunk, or a batch node
 * plus one node per piece when batches are supported. For code units such as packages, procedures
 * and triggers, the parse-info XML is walked by recursive Parse* methods, each handed a subtree
 * reader, which append child nodes with Parent links to the same flat list. DeepParseChunkType
 * carries the current unit's type through that walk. ParseBindParams separately maps the first
 * chunk's WHERE-clause bind variables to table-qualified column names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Quest.QP5;
using Quest.Toad.Parser;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Map;

namespace Quest.Toad.Editor.Parsers
{
    /// <summary>
    /// Sits between the editor and the parser: it owns the message list filled during Parse and has
    /// empty handlers for the settings events it subscribes to.
    /// </summary>
    public sealed class SqlParser : ISettingsEventSink
    {
        /// <summary>
        /// Used only when there is no connection; Parser passes it to Enum.Parse, so it must
        /// exactly match a Quest.QP5.Language member name or an ArgumentException is thrown.
        /// </summary>
        private string defaultLanguage;
        private Encoding encoding;
        /// <summary>
        /// When set, Parser casts it to the concrete Quest.Toad.Db.Connection to get its parser,
        /// and Parse reads its BatchSupported flag.
        /// </summary>
        private Quest.Toad.Db.IConnection connection;

        /// <summary>
        /// Parse clears this list only when IncludeMessages is true, so with it off, messages from
        /// checkSyntax runs pile up across calls.
        /// </summary>
        private List<ParserMessage> messages = new List<ParserMessage>();
        /// <summary>
        /// Also gates the syntax parse: without checkSyntax, a chunk is parsed only when this is
        /// true and the chunk can be parsed.
        /// </summary>
        private bool includeMessages = true;

        /// <summary>
        /// Element names found in the parse-info XML; the routing methods below compare reader.Name
        /// against these exact, case-sensitive strings.
        /// </summary>
        private const string tagParseInfo = "PARSEINFO";
        private const string tagChunk = "CHUNK";
        private const string tagModule = "MODULE";
        private const string tagQName = "QNAME";
        private const string tagCommand = "COMMAND";
        private const string tagCreate = "CREATE";
        private const string tagInfo = "INFO";
        private const string tagDefault = "DEFAULT";
        private const string tagToken = "TOKEN";
        private const string tagID = "IDENTIFIER";
        private const string tagLiteral = "LITERAL";
        private const string tagVarDecl = "VAR_DECL";
        private const string tagParamList = "PARAM_SPEC_LIST";
        private const string tagParamDecl = "PARAM_SPEC";
        private const string tagType = "TYPE";
        private const string tagMember = "FIELD";
        private const string tagMemberMethod = "MEMBER_METHOD";
        private const string tagAlias = "ALIAS";
        private const string tagSize = "SIZE";
        private const string tagReturns = "RETURNS";
        private const string tagBlock = "BLOCK";
        private const string tagLoop = "LOOP";
        private const string tagLoopIndex = "LOOP_INDEX_DECL";
        private const string tagDML = "DML";
        private const string tagExpr = "EXPR";
        private const string tagSQLInfo = "SQL_INFO";
        private const string tagText = "TEXT";
        private const string tagTextDescribe = "TEXT_FOR_DESCRIBE";
        private const string tagIf = "IF";
        private const string tagElse = "ELSE";
        private const string tagElsif = "ELSIF";
        private const string tagExceptionBlk = "EXCEPTION_BLOCK";
        private const string tagException = "EXCEPTION";
        private const string tagConstDecl = "CONST_DECL";
        private const string tagPkgSpec = "PACKAGE_SPEC";
        private const string tagPkgBody = "PACKAGE_BODY";
        private const string tagProcSpec = "PROCEDURE_SPEC";
        private const string tagProcBody = "PROCEDURE_BODY";
        private const string tagFuncSpec = "FUNCTION_SPEC";
        private const string tagFuncBody = "FUNCTION_BODY";
        private const string tagTypeSpec = "TYPE_SPEC";
        private const string tagTypeBody = "TYPE_BODY";
        private const string tagTriggerBody = "TRIGGER_BODY";
        private const string tagTriggerOn = "TRIGGER_ON";
        private const string tagCursor = "CURSOR";
        private const string tagCursorSpec = "CURSOR_SPEC";
        private const string tagCursorBody = "CURSOR_BODY";
        private const string tagError = "ERROR";
        private const string tagExpTokens = "EXPECTED_TOKENS";
        private const string tagJava = "JAVA";
        private const string tagJavaSource = "JAVA_SOURCE";
        private const string tagSpecificName = "SPECIFIC_NAME";
        private const string tagUnknown = "_UNKNOWN_";
        /// <summary>
        /// Attribute names read from parse-info elements; offset and size give a token's span in
        /// the source text, value gives its text.
        /// </summary>
        private const string attIn = "in";
        private const string attOut = "out";
        private const string attValue = "value";
        private const string attLine = "line";
        private const string attCol = "col";
        private const string attOff = "offset";
        private const string attSize = "size";
        private const string attCat = "cat";
        private const string attName = "name";
        private const string attType = "type";
        private const string attMsg = "msg";
        private const string attParserState = "parser_state";
        /// <summary>
        /// Literal values that can appear in parse-info attributes.
        /// </summary>
        private const string valSysType = "systype";
        private const string valSubType = "subtype";
        private const string valVarray = "varray";
        private const string valRecord = "record";
        private const string valQuery = "query";
        private const string valForLoop = "FOR loop query";
        private const string valIndexBy = "index_by_table";
        private const string valRefCursor = "ref_cursor";
        private const string valCursorQuery = "cursor query";
        private const string valFor = "for";
        private const string valTrue = "true";
        private const string valFalse = "false";
        private const string valRowType = "%rowtype";
        private const string valNull = "null";

        /// <summary>
        /// Only stores its arguments; no parser is built until Parser is first read.
        /// </summary>
        public SqlParser(Quest.Toad.Db.IConnection connection, string defaultLanguage, Encoding encoding)
        {
            this.connection = connection;
            this.defaultLanguage = defaultLanguage;
            this.encoding = encoding;
        }

        public Quest.Toad.Db.IConnection Connection
        {
            get { return (connection); }
            set { connection = value; }
        }

        /// <summary>
        /// Without a connection, every get builds and configures a new shell, so callers take it
        /// once per loop (as Parse does) instead of reading it per chunk.
        /// </summary>
        public IParser Parser
        {
            get
            {
                // The cast throws InvalidCastException when the connection is some other
                // IConnection implementation.
                if (Connection != null)
                    return (((Quest.Toad.Db.Connection) Connection).Parser);
                else
                {
                    QP5.Shell qp5shell;

                    // Shell initialisation and the system-message setup run on every get, before
                    // the language shell is built.
                    Shell.Init(0);
                    Quest.Toad.Parser.ParserShell.SetQp5SystemMessage();
                    qp5shell = new Quest.QP5.Shell((Quest.QP5.Language)Enum.Parse(typeof(Quest.QP5.Language), defaultLanguage));
                    // The deep-parse and bind-parameter code read attributes such as value, offset
                    // and size from the parse-info XML, so this version and the diagnostics
                    // extension must be set before any chunk is requested.
                    qp5shell.SetParseInfoVersion(ParseInfoVersion.NESTED_ATTRIBUTES);
                    qp5shell.SetLanguageExtensions(LanguageExtensions.DIAGNOSTICS);
                    // Copied from the editor settings at the moment of the get; a shell already
                    // handed out keeps the old prefix, suffix and escape.
                    qp5shell.ParameterPrefix = EditorSettings.Instance.ParameterPrefix;
                    qp5shell.ParameterSuffix = EditorSettings.Instance.ParameterSuffix;
                    qp5shell.ParameterEscape = EditorSettings.Instance.ParameterEscape;

                    // Wraps the QP5 shell so callers see the same IParser interface as for a
                    // connection's parser.
                    return (new ParserShell(qp5shell));
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so Parse's Clear also empties any reference a caller
        /// holds.
        /// </summary>
        public List<ParserMessage> Messages
        {
            get { return (messages); }
        }

        /// <summary>
        /// Turning this off also stops Parse from clearing Messages.
        /// </summary>
        public bool IncludeMessages
        {
            get { return (includeMessages); }
            set { includeMessages = value; }
        }

        /// <summary>
        /// Splits text into chunks without parsing them; each node takes the chunk's offset and
        /// size, and the chunk is disposed right after its node is built.
        /// </summary>
        public List<NavigatorNode> Chunk(String text)
        {
            List<NavigatorNode> nodeList = new List<NavigatorNode>();
            NavigatorNode node;

            foreach (IParserChunk chunk in Parser.Chunks(text))
            {
                // The node is built from the chunk before Dispose, so it must not need the chunk
                // afterwards.
                node = new NavigatorNode(chunk, chunk.Offset, chunk.Size);
                node.IsCompleteStatement = true;
                nodeList.Add(node);
                chunk.Dispose();
            }

            return (nodeList);
        }

        /// <summary>
        /// Same as Parse(text, false): syntax parsing then depends only on IncludeMessages and each
        /// chunk's CanBeParsed.
        /// </summary>
        public List<NavigatorNode> Parse(String text)
        {
            return (Parse(text, false));
        }

        /// <summary>
        /// Builds a flat node list in which hierarchy is carried only by each node's Parent, then
        /// filters it. Batch nodes, chunk or piece nodes and deep-parse children all land in the
        /// same list, parents before their children.
        /// </summary>
        public List<NavigatorNode> Parse(String text, bool checkSyntax)
        {
            List<NavigatorNode> nodeList = new List<NavigatorNode>();
            bool supportsBatch;

            // With no connection, batch mode is chosen by whether the SQL Server platform is
            // installed rather than by a live server.
            if (Connection != null)
                supportsBatch = Connection.BatchSupported;
            else
                supportsBatch = MapValidation.InstalledPlatforms.SQLServerInstalled;

            // Cleared before the loop so Messages ends up holding only this call's diagnostics.
            if (IncludeMessages)
                messages.Clear();

            foreach (IParserChunk chunk in Parser.Chunks(text))
            {
                // checkSyntax forces a parse even for chunks where CanBeParsed is false; otherwise
                // the chunk is parsed only when messages are wanted.
                if (checkSyntax || (chunk.CanBeParsed && IncludeMessages))
                {
                    chunk.Parse();
                    processMessages(chunk);
                }

                NavigatorNode batchNode = null;

                // A batch node is added only when the chunk has at least one piece; with zero
                // pieces no node at all comes from this chunk in batch mode.
                if (supportsBatch && chunk.PieceCount > 0)
                {
                    // The batch node spans the whole chunk and takes a localized "Batch" label
                    // instead of the chunk's own name.
                    batchNode = new NavigatorNode(Global.GetString(typeof(SqlParser), "Batch"), chunk.Offset, chunk.Size);
                    batchNode.IsBatch = true;
                    batchNode.ImageIndex = 291;
                    nodeList.Add(batchNode);
                }

                // Here batchNode is always null, because it is only created when supportsBatch is
                // true, so the chunk node has no parent.
                if (!supportsBatch)
                {
                    NavigatorNode node = new NavigatorNode(chunk, chunk.Offset, chunk.Size);
                    node.IsCompleteStatement = true;
                    node.Parent = batchNode;

                    nodeList.Add(node);

                    // The chunk's own parse info is requested with the FLOW_CONTROL flag, while
                    // pieces below use NONE.
                    if (chunk.CanBeParsed && RequiresDeepParse(chunk.ChunkType))
                        DeepParseXml(nodeList, node, chunk.ChunkType, chunk.ParseInfoAsString(ParseInfoFlag.FLOW_CONTROL));
                }
                else
                {
                    // Each piece becomes its own top-level statement node under the batch node.
                    foreach (IParsable piece in chunk.Pieces)
                    {
                        NavigatorNode node = new NavigatorNode(piece, piece.Offset, piece.Size);
                        node.IsCompleteStatement = true;
                        node.Parent = batchNode;
                        // A piece with no name of its own shows the chunk's name.
                        node.Name = (String.IsNullOrEmpty(piece.Name) ? chunk.Name : piece.Name);

                        nodeList.Add(node);

                        // Parseability is taken from the chunk, but the deep-parse decision and
                        // the XML come from the piece.
                        if (chunk.CanBeParsed && RequiresDeepParse(piece.ChunkType))
                            DeepParseXml(nodeList, node, piece.ChunkType, piece.ParseInfoAsString(ParseInfoFlag.NONE));
                    }
                }

                // Disposed only after every piece has been read and deep-parsed, because
                // ParseInfoAsString and the piece data come from this chunk.
                chunk.Dispose();
            }

            // Walks backwards so a removal does not shift indexes still to be visited.
            for (int n = nodeList.Count - 1; n >= 0; n--)
            {
                // Drops statement nodes of UNKNOWN type and any node with a negative offset or a
                // length below 1. For example, a BLOCK whose TOKEN had no size attribute gets
                // length 0 and is removed. Children of a removed node are tested on their own and
                // keep their Parent reference.
                if (((nodeList[n].IsCompleteStatement && nodeList[n].ChunkType == ChunkTypes.UNKNOWN) || (nodeList[n].Offset < 0 || nodeList[n].Length < 1)))
                {
                    nodeList.Remove(nodeList[n]);
                }
            }

            return (nodeList);
        }

        /// <summary>
        /// Wraps each parser message in a ParserMessage and appends it, so messages keep chunk
        /// order across the whole text.
        /// </summary>
        private void processMessages(IParserChunk chunk)
        {
            if (chunk.MessageCount > 0)
                foreach (IParserMessage message in chunk.Messages)
                    Messages.Add(new ParserMessage(message));
        }

        /// <summary>
        /// Maps a chunk type to the tag that stands for it: procedures and functions map to their
        /// SPEC tags and TYPE_DEFINITION to TYPE. Any type outside the eight listed gives
        /// _UNKNOWN_.
        /// </summary>
        private static string ChunkTypeToTag(Quest.QP5.ChunkTypes chunkType)
        {
            switch (chunkType)
            {
                case ChunkTypes.PACKAGE_SPEC:
                    return (tagPkgSpec);
                case ChunkTypes.PACKAGE_BODY:
                    return (tagPkgBody);
                case ChunkTypes.PROCEDURE:
                    return (tagProcSpec);
                case ChunkTypes.FUNCTION:
                    return (tagFuncSpec);
                case ChunkTypes.TYPE_DEFINITION:
                    return (tagType);
                case ChunkTypes.TYPE_BODY:
                    return (tagTypeBody);
                case ChunkTypes.TRIGGER_BODY:
                    return (tagTriggerBody);
                case ChunkTypes.JAVA_SOURCE:
                    return (tagJava);
                default:
                    return (tagUnknown);
            }
        }

        /// <summary>
        /// Maps both the SPEC and BODY tags of a procedure or function to the same chunk type;
        /// ParseCodeTag compares the result with DeepParseChunkType to tell the unit's own element
        /// from nested ones.
        /// </summary>
        private static Quest.QP5.ChunkTypes TagToChunkType(string name)
        {
            switch (name)
            {
                case tagPkgSpec:
                    return (ChunkTypes.PACKAGE_SPEC);
                case tagPkgBody:
                    return (ChunkTypes.PACKAGE_BODY);
                case tagProcSpec:
                case tagProcBody:
                    return (ChunkTypes.PROCEDURE);
                case tagFuncSpec:
                case tagFuncBody:
                    return (ChunkTypes.FUNCTION);
                case tagType:
                    return (ChunkTypes.TYPE_DEFINITION);
                case tagTypeBody:
                    return (ChunkTypes.TYPE_BODY);
                case tagTriggerBody:
                    return (ChunkTypes.TRIGGER_BODY);
                case tagJava:
                    return (ChunkTypes.JAVA_SOURCE);
                default:
                    return (ChunkTypes.UNKNOWN);
            }
        }

        /// <summary>
        /// The same eight types that ChunkTypeToTag names; only these chunks or pieces get their
        /// XML walked.
        /// </summary>
        private static bool RequiresDeepParse(Quest.QP5.ChunkTypes chunkType)
        {
            return (chunkType == ChunkTypes.PACKAGE_SPEC || chunkType == ChunkTypes.PACKAGE_BODY || chunkType == ChunkTypes.PROCEDURE ||
                    chunkType == ChunkTypes.FUNCTION || chunkType == ChunkTypes.TYPE_DEFINITION || chunkType == ChunkTypes.TYPE_BODY ||
                    chunkType == ChunkTypes.TRIGGER_BODY || chunkType == ChunkTypes.JAVA_SOURCE);
        }
        /// <summary>
        /// TYPE is left out because it also names the datatype element that ParseType reads inside
        /// parameters and variables; TYPE_SPEC is routed separately by the callers.
        /// </summary>
        private static bool IsCodeTag(String name)
        {
            return (name == tagPkgSpec || name == tagPkgBody || name == tagProcSpec ||
                    name == tagProcBody || name == tagFuncSpec || name == tagFuncBody ||
                    name == tagTypeBody || name == tagTriggerBody || name == tagJava);
        }

        /// <summary>
        /// Matches the four specification tags.
        /// </summary>
        private static bool IsSpecTag(String name)
        {
            return (name == tagPkgSpec || name == tagProcSpec || name == tagFuncSpec || name == tagTypeSpec);
        }

        /// <summary>
        /// When a caller routes one of these to ParseFlowControl, no node is made for the element
        /// itself; only its children are looked at. BLOCK is listed here, but callers test for
        /// BLOCK first and send it to ParseBlock.
        /// </summary>
        private static bool IsFlowControlTag(String name)
        {
            return (name == tagBlock || name == tagIf || name == tagElse || name == tagElsif || name == tagLoop ||
                    name == tagExceptionBlk || name == tagException || name == tagMember || name == tagMemberMethod);
        }

        /// <summary>
        /// Set by DeepParseXml before each walk and read by ParseCodeTag; it is instance state, so
        /// it holds the type of the unit most recently deep-parsed.
        /// </summary>
        private Quest.QP5.ChunkTypes DeepParseChunkType;

        /// <summary>
        /// Walks one unit's parse-info XML and appends its inner structure as descendants of
        /// parentNode.
        /// </summary>
        private void DeepParseXml(List<NavigatorNode> nodes, NavigatorNode parentNode, Quest.QP5.ChunkTypes chunkType, string xml)
        {
            DeepParseChunkType = chunkType;

            XmlReaderSettings settings = new XmlReaderSettings();

            // Fragment conformance lets the string hold more than one top-level node; ignoring
            // whitespace keeps Read on elements and text that matter.
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;

            // The XmlReader API used here reads forward only, so each Parse* method below must
            // finish with its subtree before the caller moves on.
            XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

            reader.MoveToContent();

            // ReadToDescendant finds descendants only, so the CHUNK element must sit under the
            // root element; only the first CHUNK is walked.
            if (reader.ReadToDescendant(tagChunk))
                ParseChunk(nodes, parentNode, reader.ReadSubtree());

            reader.Close();
        }

        /// <summary>
        /// Top level of the walk: routes CREATE, code-unit and ERROR elements and skips everything
        /// else.
        /// </summary>
        private void ParseChunk(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            // A subtree reader starts in Initial state; this first Read puts it on the subtree's
            // root element, so the loop below sees only its descendants.
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            // Each handled child is given its own subtree reader; closing that reader leaves this
            // one on the child's end tag, so the next Read resumes after the child.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Unmatched elements are skipped by opening and closing a subtree, which stops
                    // this loop from matching tags nested inside them.
                    if (reader.Name == tagCreate)
                        ParseCreate(nodes, parentNode, reader.ReadSubtree());
                    else if (IsCodeTag(reader.Name))
                        ParseCodeTag(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagError)
                        ParseError(nodes, parentNode, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Routes what a CREATE statement contains, including an object TYPE_SPEC, which here goes
        /// to ParseObjectType instead of ParseTypeDecl.
        /// </summary>
        private void ParseCreate(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (IsCodeTag(reader.Name))
                        ParseCodeTag(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagTypeSpec)
                        ParseObjectType(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagBlock)
                        ParseBlock(nodes, parentNode, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagError)
                        ParseError(nodes, parentNode, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Handles a code-unit element. When the tag maps to the type being deep-parsed, for
        /// example PROCEDURE_BODY inside a PROCEDURE chunk, its contents attach straight to
        /// parentNode. Any other unit, such as a procedure inside a package body, gets its own
        /// node. Because the test is by type alone, a nested element of the same type as the chunk
        /// is merged too.
        /// </summary>
        private void ParseCodeTag(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node;

            // The reader is now on the code element itself, so reader.Name is its tag.
            if (TagToChunkType(reader.Name) != DeepParseChunkType)
            {
                // The new node takes the nested unit's chunk type and is added to the list only
                // when a QNAME descendant is found.
                node = new NavigatorNode(TagToChunkType(reader.Name));

                // ReadToDescendant searches at any depth and passes over any elements before the
                // first QNAME, so the loop below continues after that QNAME. If none is found, the
                // reader ends on this element's end tag and the loop reads nothing.
                if (reader.ReadToDescendant(tagQName))
                {
                    node.Parent = parentNode;
                    nodes.Add(node);

                    ParseQName(node, reader.ReadSubtree());
                }
            }
            else
                node = parentNode;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // A QNAME is read only while the node is still unnamed, so the name from the
                    // chunk or from the first QNAME is kept.
                    if (reader.Name == tagQName && node.Name.Length == 0)
                        ParseQName(node, reader.ReadSubtree());
                    else if (IsCodeTag(reader.Name))
                        ParseCodeTag(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagInfo)
                        ParseCodeInfo(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagReturns)
                        ParseReturns(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagParamList)
                        ParseParamList(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagConstDecl)
                        ParseConstant(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagVarDecl)
                        ParseVariable(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagTypeSpec)
                        ParseTypeDecl(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagCursorBody)
                        ParseCursor(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagTriggerOn)
                        ParseTriggerOn(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagBlock)
                        ParseBlock(nodes, node, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, node, reader.ReadSubtree());
                    else if (IsCodeTag(reader.Name))
                        ParseCodeTag(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagError)
                        ParseError(nodes, node, reader.ReadSubtree());
                    else if (reader.Name == tagSpecificName)
                        ParseSpecificName(nodes, node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Adds a BLOCK node whose span is the first TOKEN found anywhere inside the element, then
        /// routes nested blocks and flow-control elements beneath it.
        /// </summary>
        private void ParseBlock(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagBlock);

            node.Parent = parentNode;
            node.ImageIndex = 391;
            nodes.Add(node);

            // After this jump the loop resumes right after that TOKEN, so elements before it in
            // document order are not visited. Convert.ToInt32 turns a missing attribute into 0,
            // and a 0 length makes Parse drop the node.
            if (reader.ReadToDescendant(tagToken))
            {
                node.Offset = Convert.ToInt32(reader.GetAttribute(attOff));
                node.Length = Convert.ToInt32(reader.GetAttribute(attSize));
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagBlock)
                        ParseBlock(nodes, node, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Lets a container element pass through: declarations, IF/ELSIF/ELSE, loops and nested
        /// units are attached to parentNode, not to a node for this element.
        /// </summary>
        private void ParseFlowControl(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagConstDecl)
                        ParseConstant(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagVarDecl)
                        ParseVariable(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagCursorBody)
                        ParseCursor(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagIf)
                        ParseIf(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagElsif)
                        ParseElsif(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagElse)
                        ParseElse(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagLoop)
                        ParseLoop(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagTypeSpec)
                        ParseTypeDecl(nodes, parentNode, reader.ReadSubtree());
                    else if (IsCodeTag(reader.Name))
                        ParseCodeTag(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagBlock)
                        ParseBlock(nodes, parentNode, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, parentNode, reader.ReadSubtree());
                    else if (reader.Name == tagError)
                        ParseError(nodes, parentNode, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Names a node from a QNAME element. The first TOKEN gives the name and, when the node has
        /// no span yet, its offset and length. Further TOKENs found under IDENTIFIER siblings are
        /// added with dots.
        /// </summary>
        private void ParseQName(NavigatorNode node, XmlReader reader)
        {
            if (reader.ReadToDescendant(tagToken))
            {
                string oldName = node.Name;

                // A node that already has a non-negative offset, such as a chunk or piece node
                // reused from Parse, keeps its span; only the name is updated.
                bool ownSpan = node.Offset < 0;
                if (ownSpan)
                {
                    node.Offset = Convert.ToInt32(reader.GetAttribute(attOff));
                    node.Length = Convert.ToInt32(reader.GetAttribute(attSize));
                }

                node.Name = reader.GetAttribute(attValue);

                Boolean moreQName = false;

                // The loop stops as soon as another TOKEN sibling is found, or when no IDENTIFIER
                // holding a TOKEN follows.
                while (!reader.ReadToNextSibling(tagToken))
                    if (reader.ReadToNextSibling(tagID) && reader.ReadToDescendant(tagToken))
                    {
                        moreQName = true;
                        node.Name += ".";
                        node.Name += reader.GetAttribute(attValue);
                        // The span is stretched to the end of the latest token: with a first token
                        // at offset 10 and a later one at offset 16 with size 3, Length = 16 - 10
                        // + 3 = 9.
                        if (ownSpan)
                            node.Length = Convert.ToInt32(reader.GetAttribute(attOff)) - node.Offset + 
                            Convert.ToInt32(reader.GetAttribute(attSize));
                    }
                    else
                        break;

                // QNAME.ID.TOKEN
                if ((!moreQName && oldName != null && oldName.Length > 0) ||
                    (oldName != null && oldName.Length > 0 && (node.Name == null || node.Name.Length < oldName.Length)))
                    node.Name = oldName;
            }

            reader.Close();
        }

        /// <summary>
        /// Closing the subtree reader moves the caller past this element; no node is produced for
        /// it.
        /// </summary>
        private void ParseCodeInfo(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Closes the subtree without reading it, so return types add nothing to the tree.
        /// </summary>
        private void ParseReturns(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Adds a PARAM_SPEC node for each parameter in the list, labelled with a localized
        /// direction; other children of the list are skipped.
        /// </summary>
        private void ParseParamList(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagParamDecl)
                    {
                        bool TempInp;
                        bool isInput = bool.TryParse(reader.GetAttribute(attIn), out TempInp);
                        bool isOutput = bool.TryParse(reader.GetAttribute(attOut), out TempInp);
                        string direction = string.Empty;

                        // Both flags give the combined "In/Out" label built from the two localized
                        // strings, one flag gives its single label, and neither leaves an empty
                        // string.
                        if (isInput && isOutput != false)
                            direction = string.Format("{0}/{1}", Global.GetString(typeof(SqlParser), "In"), Global.GetString(typeof(SqlParser), "Out"));
                        else if (isInput)
                            direction = Global.GetString(typeof(SqlParser), "In");
                        else if (isOutput)
                            direction = Global.GetString(typeof(SqlParser), "Out");

                        // The direction string is worked out before the subtree reader is opened,
                        // because the in and out attributes belong to this PARAM_SPEC element.
                        ParseParameter(nodes, parentNode, reader.ReadSubtree(), direction);
                    }
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Adds a parameter node under parentNode and fills its name and span from QNAME and its
        /// type from TYPE; DEFAULT subtrees add nothing.
        /// </summary>
        private void ParseParameter(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader, string direction)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagParamDecl);

            node.Parent = parentNode;
            node.ImageIndex = 316;
            node.ParameterDirection = direction;
            nodes.Add(node);

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagQName)
                        ParseQName(node, reader.ReadSubtree());
                    else if (reader.Name == tagType)
                        ParseType(node, reader.ReadSubtree());
                    else if (reader.Name == tagDefault)
                        ParseDefault(node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Fills node.ParameterType from the value attribute of QNAME elements at any depth inside
        /// TYPE; when there are several, the last one wins. Used for both parameters and variables.
        /// </summary>
        private void ParseType(NavigatorNode node, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == tagQName)
                    node.ParameterType = reader.GetAttribute(attValue);
            }
            reader.Close();
        }

        /// <summary>
        /// Closes the subtree, so default values are not shown in the tree.
        /// </summary>
        private void ParseDefault(NavigatorNode node, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Closes the subtree, so constant declarations get no node.
        /// </summary>
        private void ParseConstant(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Adds a VAR_DECL node under parentNode, named by its QNAME and typed by its TYPE element
        /// in the same way as a parameter.
        /// </summary>
        private void ParseVariable(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagVarDecl);

            node.Parent = parentNode;
            node.ImageIndex = 317;
            nodes.Add(node);

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagQName)
                        ParseQName(node, reader.ReadSubtree());
                    else if (reader.Name == tagType)
                        ParseType(node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Closes the subtree, so a trigger's ON clause adds nothing.
        /// </summary>
        private void ParseTriggerOn(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Closes the subtree, so cursor declarations get no node.
        /// </summary>
        private void ParseCursor(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Adds an IF node spanning its first TOKEN and nests blocks and flow control inside it, in
        /// the same way as ParseBlock.
        /// </summary>
        private void ParseIf(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagIf);

            node.Parent = parentNode;
            node.ImageIndex = 389;
            nodes.Add(node);

            if (reader.ReadToDescendant(tagToken))
            {
                node.Offset = Convert.ToInt32(reader.GetAttribute(attOff));
                node.Length = Convert.ToInt32(reader.GetAttribute(attSize));
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagBlock)
                        ParseBlock(nodes, node, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Same as ParseIf, but makes an ELSIF node that uses the same image index.
        /// </summary>
        private void ParseElsif(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagElsif);

            node.Parent = parentNode;
            node.ImageIndex = 389;
            nodes.Add(node);

            if (reader.ReadToDescendant(tagToken))
            {
                node.Offset = Convert.ToInt32(reader.GetAttribute(attOff));
                node.Length = Convert.ToInt32(reader.GetAttribute(attSize));
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagBlock)
                        ParseBlock(nodes, node, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Same as ParseIf, but makes an ELSE node.
        /// </summary>
        private void ParseElse(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagElse);

            node.Parent = parentNode;
            node.ImageIndex = 389;
            nodes.Add(node);

            if (reader.ReadToDescendant(tagToken))
            {
                node.Offset = Convert.ToInt32(reader.GetAttribute(attOff));
                node.Length = Convert.ToInt32(reader.GetAttribute(attSize));
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagBlock)
                        ParseBlock(nodes, node, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Same as ParseBlock, but makes a LOOP node with its own image index.
        /// </summary>
        private void ParseLoop(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            NavigatorNode node = new NavigatorNode(tagLoop);

            node.Parent = parentNode;
            node.ImageIndex = 390;
            nodes.Add(node);

            if (reader.ReadToDescendant(tagToken))
            {
                node.Offset = Convert.ToInt32(reader.GetAttribute(attOff));
                node.Length = Convert.ToInt32(reader.GetAttribute(attSize));
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == tagBlock)
                        ParseBlock(nodes, node, reader.ReadSubtree());
                    else if (IsFlowControlTag(reader.Name))
                        ParseFlowControl(nodes, node, reader.ReadSubtree());
                    else
                        reader.ReadSubtree().Close();
                }
            }

            reader.Close();
        }

        /// <summary>
        /// Closes the subtree, so local type declarations get no node.
        /// </summary>
        private void ParseTypeDecl(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Closes the subtree, so a CREATE TYPE specification gets no children.
        /// </summary>
        private void ParseObjectType(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Closes the subtree; syntax errors reach the user through Messages, not through nodes.
        /// </summary>
        private void ParseError(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            reader.Close();
        }

        /// <summary>
        /// Takes the value of the first QNAME inside SPECIFIC_NAME as parentNode.SpecificName; the
        /// break leaves the rest for Close to skip.
        /// </summary>
        private void ParseSpecificName(List<NavigatorNode> nodes, NavigatorNode parentNode, XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
                reader.Read();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == tagQName)
                {
                    parentNode.SpecificName = reader.GetAttribute(attValue);
                    break;
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Returns bind-variable names, upper-cased, each mapped to the table-qualified column it
        /// is compared against in a WHERE clause. Only the first chunk is examined; all of its
        /// pieces add to one shared dictionary.
        /// </summary>
        public Dictionary<string, string> ParseBindParams(string sql)
        {
            Dictionary<string, string> bindvars = new Dictionary<string, string>();

            foreach (Quest.Toad.Parser.IParserChunk chunk in Parser.Chunks(sql))
            {
                foreach (Quest.QP5.Piece p in chunk.Pieces)
                {
                    // Table names are matched case-insensitively and rebuilt for each piece, so
                    // aliases from one statement never resolve columns in another.
                    Dictionary<string, string> tables = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    System.Xml.XmlDocument aXmlDoc = p.ParseInfo(QP5.ParseInfoFlag.NESTED_ATTRIBUTES);
                    // Collects every TABLE_REF at any depth under a TABLE_REF_LIST, subqueries
                    // included; a table with no ALIAS gets an empty alias.
                    foreach (System.Xml.XmlNode node in aXmlDoc.SelectNodes("//TABLE_REF_LIST//TABLE_REF"))
                    {
                        System.Xml.XmlNode t_Node = node.SelectSingleNode("./QNAME");
                        string t_tableName = (t_Node != null ? t_Node.Attributes[attValue].Value : "");

                        System.Xml.XmlNode a_Node = node.SelectSingleNode("./ALIAS/QNAME");
                        string t_tableAlias = (a_Node != null ? a_Node.Attributes[attValue].Value : "");

                        // When a table appears twice, the first alias seen is the one kept.
                        if (t_tableName.Length > 0 && ! tables.ContainsKey(t_tableName))
                        {
                            tables.Add(t_tableName, t_tableAlias);
                        }
                    }
                    // SELECT, scalar SELECT and UPDATE pieces are scanned for WHERE bind
                    // variables; INSERT and every other type add nothing.
                    switch (p.ChunkType)
                    {
                        case (QP5.ChunkTypes.SCALAR_SELECT_STATEMENT):
                            ParseBindParamsWhereClause(aXmlDoc, tables, bindvars);
                            break;
                        case (QP5.ChunkTypes.SELECT_STATEMENT):
                            ParseBindParamsWhereClause(aXmlDoc, tables, bindvars);
                            break;
                        case (QP5.ChunkTypes.UPDATE_STATEMENT):
                            ParseBindParamsWhereClause(aXmlDoc, tables, bindvars);
                            break;
                        case (QP5.ChunkTypes.INSERT_STATEMENT):
                            break;
                    }
                }
                break; // just parse first chuck
            }

            return bindvars;
        }

        /// <summary>
        /// Finds IDENTIFIER elements of bind variables that sit directly in an EXPR's QNAME
        /// anywhere under a WHERE, and records one column for each new name.
        /// </summary>
        private void ParseBindParamsWhereClause(System.Xml.XmlDocument doc, Dictionary<string,string> tables, Dictionary<string, string> bindvars)
        {
            foreach (System.Xml.XmlNode node in doc.SelectNodes("//WHERE//EXPR/QNAME/BIND_VAR/IDENTIFIER"))
            {
                string t_paramName = node.Attributes[attValue].Value;

                // Three steps up from the IDENTIFIER reach the EXPR (through BIND_VAR and QNAME);
                // the first QNAME child of that EXPR supplies the column name, or an empty string
                // if there is none.
                System.Xml.XmlNode t_Node = node.ParentNode.ParentNode.ParentNode.SelectSingleNode("./QNAME");
                string t_columnName = (t_Node != null ? t_Node.Attributes[attValue].Value : "");
                
                // Keys are upper-cased, so ":id" and ":ID" count as one variable, and the first
                // column found for a name is kept.
                if (!bindvars.ContainsKey(t_paramName.ToUpper()))
                {
                    bindvars.Add(t_paramName.ToUpper(), ResolveAlias(t_columnName, tables));
                }
            }
        }

        /// <summary>
        /// Rewrites a column reference with its table name. A prefix before the first dot that
        /// matches an alias (ignoring case) is replaced by the table: "e.sal" with {EMP: "e"}
        /// becomes "EMP.sal". If no alias matches, or there are no tables, the identifier comes
        /// back unchanged.
        /// </summary>
        private string ResolveAlias(string identifier, Dictionary<string, string> tables)
        {
            string resolved = identifier;

            int t_DotIdx = identifier.IndexOf(".");
            if (t_DotIdx > -1)
            {
                // qualified column
                string resolvedAlias = identifier.Substring(0, t_DotIdx);
                foreach (KeyValuePair<string, string> pair in tables)
                {
                    if (pair.Value.ToUpper() == resolvedAlias.ToUpper())
                    {
                        resolved = pair.Key + identifier.Substring(resolvedAlias.Length);
                        break;
                    }
                }
            }
            else
            {
                // unqualified column
                foreach (KeyValuePair<string, string> pair in tables)
                {
                    // An unqualified column takes the first table the dictionary enumeration
                    // yields; an empty identifier therefore becomes that table name followed by a
                    // dot.
                    resolved = pair.Key + "." + identifier;
                    break;
                }
            }
            return resolved;
        }

        /// <summary>
        /// Settings changes have no effect here, because Parser reads the editor settings anew each
        /// time it builds a shell.
        /// </summary>
        public void SettingsChanged(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Nothing to revert, since no settings are cached by this class.
        /// </summary>
        public void RevertSettings(object sender, EventArgs args)
        {
        }
    }
}
