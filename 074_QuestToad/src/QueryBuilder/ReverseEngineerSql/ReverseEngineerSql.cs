/*
 * Converts the text of a SQL SELECT statement into the visual query builder model. The parsed
 * statement becomes diagram tables, join relations, criteria-grid columns (with visibility,
 * aggregates, grouping and sort order) and global WHERE and HAVING clause objects. The text
 * constructors parse the model's SQL into chunks and walk the XML tree of the first Select chunk.
 * Set operators and subqueries recurse by building new instances over child nodes; these share the
 * error list and usually the global clause list with their parent. Within one query, BuildModel
 * reads the select list into `columns`, resolves the FROM tables, and then runs SelectColumns to
 * match the names to diagram columns; only after that do WHERE, GROUP BY, HAVING and ORDER BY look
 * columns up. Problems are collected in tableErrorList and, unless the instance is hidden, shown
 * as span indicators in the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Linq;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.ModelerDrawing.Controls;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Editor;
using Quest.Toad.Editor.Indicators;
using Quest.Toad.Parser;
using Quest.Toad.Editor.Parsers;
using Quest.Toad.ConnectionManager;
using Quest.QP5;
using Quest.Toad.Grouping;
using Quest.PersistentCache;
using CalculatedColumn = Quest.Toad.QueryBuilder.ReverseEngineerSql.CalculatedColumn;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
    /// <summary>
    /// One instance handles one query level. Nested queries get their own instances, and their
    /// Columns and Tables results are appended to the parent's lists.
    /// </summary>
    public sealed class ReverseEngineerSql
    {
        /// <summary>
        /// Taken from the model. In the text constructors a null value means nothing is diagrammed;
        /// AddTable and BuildWhereClause also read it for quoting and for capability checks.
        /// </summary>
        IConnection connection;
        /// <summary>
        /// Relation lines produced while walking one JOIN ON condition. AddJoinReference creates
        /// this stack and sets it back to null when the condition is done.
        /// </summary>
        Stack<RelationLineObject> linesStack;
        /// <summary>
        /// Receives every relation returned by AddJoinExpression, including nulls, and keeps them
        /// for the life of the instance. HighlightRewritableSql drains this stack after a hidden
        /// pass.
        /// </summary>
        Stack<RelationObject> relationStack;
        /// <summary>
        /// Logical-operator categories (such as "and" or "or") pushed while descending a join
        /// condition. AddJoinCriteria pops them together with lines to mark OR connections.
        /// </summary>
        Stack<string> expressionsStack;
        /// <summary>
        /// Tables resolved from this query's FROM clause, including the parent tables of
        /// derived-table subqueries. RemoveUnusedTables deletes any diagram table that is not in
        /// this list, and HasJoins requires it to hold more than one table.
        /// </summary>
        List<TableObject> tablesList;
        /// <summary>
        /// SubQueryObjects created as global WHERE or HAVING clauses. This list is shared with
        /// nested set-operator and WHERE subquery instances, and RemoveUnusedGlobalClauses deletes
        /// diagram clause objects that are not in it.
        /// </summary>
        List<SubQueryObject> globalClauseList;
        /// <summary>
        /// Heterogeneous list filled from the select list, and also from WHERE operands in hidden
        /// mode. It holds ColumnName entries for plain columns and CalculatedColumn entries for
        /// expressions, functions and literals. SelectColumns turns these entries into grid
        /// columns.
        /// </summary>
        ArrayList columns;
        /// <summary>
        /// Counter behind the generated CALCULATED_COLUMNn aliases. SelectColumns resets it to zero
        /// and renumbers the aliases so they run in select-list order.
        /// </summary>
        int calculatedColumnCount;
        /// <summary>
        /// Notifications for every problem found. Nested instances receive the same list object, so
        /// one error anywhere in the statement tree makes HasErrors true at every level.
        /// </summary>
        List<object> tableErrorList;
        /// <summary>
        /// Set when the FROM clause contains a derived table. The text constructor then
        /// auto-arranges the diagram.
        /// </summary>
        bool subQueryAdded;
        /// <summary>
        /// Numbers the placeholder table names Subquery_n for scalar subqueries in the select list.
        /// The count is per instance.
        /// </summary>
        int subqueryCount;
        /// <summary>
        /// Numbers the placeholder table names Constant_n for literal select items. The count is
        /// per instance.
        /// </summary>
        int literalCount;
        /// <summary>
        /// Set by GroupByReference when it reads any GROUP BY item other than ROLLUP, GROUPING_SETS
        /// or CUBE. HavingReference warns when this flag is false.
        /// </summary>
        bool hasGroupBy;
        /// <summary>
        /// Count of JOIN nodes visited by TableReference. It is read through HasJoins.
        /// </summary>
        int hasJoins;
        /// <summary>
        /// Set when a WHERE comparison between two columns becomes a diagram relation.
        /// AddWhereCondition then turns ANSI join output off on the document form.
        /// </summary>
        bool whereJoinAdded;
        /// <summary>
        /// ColumnObjects already shown in the grid during SelectColumns. A second reference to the
        /// same column adds another grid column instead of changing the first one's alias.
        /// </summary>
        ArrayList columnObjects;
        /// <summary>
        /// Deduplicated column references returned by Columns. Nested instances' results are
        /// appended to this list.
        /// </summary>
        List<ColumnName> columnNames;
        /// <summary>
        /// Table references returned by Tables. An entry is added for each FROM table even when the
        /// table later fails to resolve.
        /// </summary>
        List<TableName> tableNames;
        /// <summary>
        /// When true, nothing is drawn in the editor, parser messages are thrown as
        /// DatabaseException, and the constructors rethrow failures instead of marking them.
        /// </summary>
        bool hidden;

        /// <summary>
        /// Join types pushed by TableReference for each JOIN node. GetRelationType pops one when
        /// that join's ON clause is processed; if no ON clause consumed it, TableReference pops it
        /// itself.
        /// </summary>
        Stack<string> joinsStack = new Stack<string>();
        /// <summary>
        /// Counts how often each ColumnObject has been looked up, so repeated references map to
        /// successive grid columns (occurrence 0, 1, 2...). It is cleared at the start of
        /// SelectColumns, GroupByReference and OrderByReference.
        /// </summary>
        Dictionary<ColumnObject, int> groupByOrder = new Dictionary<ColumnObject, int>();

        List<string> knownTokenTypes =
            new List<string> { "SELECT_LIST", "TABLE_REF_LIST", "WHERE", "GROUP_BY", "HAVING", "ORDER_LIST", "COMMENT", "LIMIT_ROWS" };

        List<string> invalidQueryTypes =
            new List<string> { "Insert", "Update", "Delete", "CreateTable" };

        /// <summary>
        /// Parser category tokens treated as comparisons. The array runs parallel to
        /// conditionsSymbols: the same index gives the SQL symbol, so "outer_join" maps to "=" and
        /// "list" maps to itself.
        /// </summary>
        string[] conditionsNames = new string[]{"eq", "ne", "gt", "lt", "le", "ge", "between", "not_between",
                                                        "in", "not_in", "list", "is_null", "is_not_null", "like", "not_like", "concat","exists", "outer_join"};
        string[] conditionsSymbols = new string[]{"=", "<>", ">", "<", "<=", ">=", "BETWEEN", "NOT BETWEEN",
                                                        "IN", "NOT IN", "list", "IS NULL", "IS NOT NULL", "LIKE", "NOT LIKE", "||","EXISTS", "="};
        /// <summary>
        /// Set-operator category tokens. This list runs parallel to catNames (display text) and
        /// setOperators (SetOperatorEnum member names). Index 0, "query", marks a plain query
        /// rather than a set operator.
        /// </summary>
        List<string> catTokens =
            new List<string> { "query", "union", "union_all", "union_distinct", "intersect", "intersect_all", "minus", "minus_all", "except", "except_all" };
        List<string> catNames =
            new List<string> { "QUERY", "UNION", "UNION ALL", "UNION DISTINCT", "INTERSECT", "INTERSECT ALL", "MINUS", "MINUS All", "EXCEPT", "EXCEPT ALL" };
        List<string> setOperators =
            new List<string> { "", "Union", "UnionAll", "UnionDistinct", "Intersect", "IntersectAll", "Minus", "MinusAll", "Except", "ExceptAll" };


        /// <summary>
        /// Diagrams the model's current SQL text and marks problems in the editor.
        /// </summary>
        public ReverseEngineerSql(QueryBuilderControl model)
        {
            InitializeReverseEngineerSql(model, false);
        }

        /// <summary>
        /// With hidden true, nothing is drawn and errors propagate to the caller. NeedsRewrite uses
        /// this form.
        /// </summary>
        public ReverseEngineerSql(QueryBuilderControl model, bool hidden)
        {
            InitializeReverseEngineerSql(model, hidden);
        }

        /// <summary>
        /// newDocument is read before PopulateDiagram adds any tables. An empty model, or one that
        /// just gained a derived table, is then auto-arranged.
        /// </summary>
        private void InitializeReverseEngineerSql(QueryBuilderControl model, bool hidden)
        {
            this.relationStack = new Stack<RelationObject>();
            this.hidden = hidden;
            bool newDocument = model.Count == 0;
            connection = model.Connection;
            tableErrorList = new List<object>();
            if (connection != null)
            {
                tablesList = new List<TableObject>();
                columns = new ArrayList();
                columnNames = new List<ColumnName>();
                tableNames = new List<TableName>();
                globalClauseList = new List<SubQueryObject>();
                try
                {
                    PopulateDiagram(model);
                }
                catch (Exception e)
                {
                    // Under unit tests or in hidden mode the exception escapes. Otherwise it
                    // becomes one notification whose indicator spans the whole SQL text.
                    if (Global.UnitTesting)
                        throw;
                    if (hidden)
                        throw;
                    MarkupEditor(e.Message, e.Message, 330, System.Drawing.Color.Red, 0, model.SendSql().Length - 1, model);
                }
                if (subQueryAdded || newDocument)
                    model.AutoArrange();
            }
            else
            {
                // Without a connection no diagramming is attempted. Only the message is recorded
                // and highlighted over the whole text.
                String s = Global.GetString(typeof(ReverseEngineerSql), "A connection is required to diagram the SQL statement.");
                MarkupEditor(s, s, 330, System.Drawing.Color.Red, 0, model.SendSql().Length - 1, model);
            }
        }

        /// <summary>
        /// Builds a nested query level from an XML node. Its global clauses go into a fresh list
        /// that is not shared with the caller.
        /// </summary>
        public ReverseEngineerSql(QueryBuilderControl model, XmlNode node, List<object> tableErrorList, bool hidden)
        {
            ReverseEngineerSqlInternal(model, node, tableErrorList, new List<SubQueryObject>(), hidden);
        }

        /// <summary>
        /// Same as the nested-node constructor, but global clauses are added to the caller's list,
        /// so the top-level cleanup keeps them.
        /// </summary>
        public ReverseEngineerSql(QueryBuilderControl model, XmlNode node, List<object> tableErrorList, List<SubQueryObject> globalClauseList, bool hidden)
        {
            ReverseEngineerSqlInternal(model, node, tableErrorList, globalClauseList, hidden);
        }

        /// <summary>
        /// Runs for nested query nodes: set-operator branches, subqueries and derived tables. There
        /// is no connection check here; the SQL for the level is regenerated only when the shared
        /// error list is empty, so an error at any level stops every later regeneration.
        /// </summary>
        private void ReverseEngineerSqlInternal(QueryBuilderControl model, XmlNode node, List<object> tableErrorList, List<SubQueryObject> globalClauseList, bool hidden)
        {
            this.relationStack = new Stack<RelationObject>();
            this.hidden = hidden;
            connection = model.Connection;
            this.tableErrorList = tableErrorList;
            tablesList = new List<TableObject>();
            columns = new ArrayList();
            columnNames = new List<ColumnName>();
            tableNames = new List<TableName>();
            this.globalClauseList = globalClauseList;
            if (this.globalClauseList == null)
                this.globalClauseList = new List<SubQueryObject>();

            try
            {
                PopulateDiagram(node, model);
            }
            catch (Exception e)
            {
                if (hidden)
                    throw;
                MarkupEditor(e.Message, e.Message, 330, System.Drawing.Color.Red, 0, model.SendSql().Length - 1, model);
            }

            if (this.tableErrorList.Count == 0)
                model.GenerateSqlStatement();
        }

        /// <summary>
        /// Wraps a full text diagramming pass in BeginLoad/EndLoad on both the model and its
        /// diagram. The pairs are closed in reverse order even when the constructor throws.
        /// </summary>
        public static ReverseEngineerSql ReverseEngineer(QueryBuilderControl model)
        {
            model.BeginLoad(); model.DiagramControl.BeginLoad();
            try
            {
                return new ReverseEngineerSql(model);
            }
            finally
            {
                model.DiagramControl.EndLoad();
                model.EndLoad();
            }
        }

        /// <summary>
        /// Forwards subquery-change events from the throwaway control created in NeedsRewrite.
        /// </summary>
        static void model_SubQueryChanged(object sender, SubQueryEventArgs e)
        {
            e.Model.DoSubQueryUpdated();
        }

        /// <summary>
        /// Builds a hidden, temporary query builder over the given SQL and reports whether any join
        /// section was highlighted as worth rewriting. The connection must be the concrete
        /// Connection type because the cast reads its Heterogeneous capability. Parse or resolution
        /// errors surface as exceptions, because the pass is hidden.
        /// </summary>
        public static bool NeedsRewrite(IConnection connection, Editor.EditorControl editorControl, string sql)
        {
            bool result = false;
            using (QueryBuilderControl qbc = new QueryBuilderControl(false))
            {
                qbc.Connection = connection;
                qbc.EditorText = sql;
                qbc.IsHeterogeneousQuery = ((Quest.Toad.Db.Connection)connection).Capabilities.Heterogeneous;
                qbc.SubQueryChanged += model_SubQueryChanged;
                qbc.BeginLoad();
                try
                {
                    result = HighlightRewritableSql(new ReverseEngineerSql(qbc, true), editorControl);
                }
                finally
                {
                    qbc.EndLoad();
                }
            }
            return result;
        }

        /// <summary>
        /// Groups the recorded join relations by the connection description of their tables and
        /// highlights each group's table and relation text in its own background colour. It returns
        /// true when at least one group was highlighted.
        /// </summary>
        private static bool HighlightRewritableSql(ReverseEngineerSql reverseEngineerSql, EditorControl editorControl)
        {
            bool result = false;
            // A single relation never triggers a highlight; at least two relations must have been
            // recorded.
            if (reverseEngineerSql.relationStack.Count > 1)
            {
                Dictionary<string, List<RelationObject>> connectionGroups = new Dictionary<string, List<RelationObject>>(reverseEngineerSql.relationStack.Count);
                while (reverseEngineerSql.relationStack.Count > 0)
                {
                    RelationObject relation = reverseEngineerSql.relationStack.Pop();
                    // Null entries come from join comparisons that GetRelation could not turn into
                    // a relation.
                    if (relation == null)
                        continue;
                    List<RelationObject> relations;
                    ITrl table1Trl = relation.Table1.Tag as ITrl;
                    ITrl table2Trl = relation.Table2.Tag as ITrl;
                    // Only relations whose two tables come from the same connection, compared
                    // case-insensitively, are kept. Cross-connection relations are dropped.
                    // Example: relations A-B and C-D on connection X plus B-E across connections
                    // give one group X with two relations.
                    if (table1Trl.Connection.Description.Equals(table2Trl.Connection.Description, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (connectionGroups.TryGetValue(table1Trl.Connection.Description, out relations))
                        {
                            relations.Add(relation);
                        }
                        else
                        {
                            relations = new List<RelationObject>();
                            relations.Add(relation);
                            connectionGroups.Add(table1Trl.Connection.Description, relations);
                        }
                    }
                }

                if (connectionGroups.Count >= 1)
                {
                    string markupText = Global.GetString(typeof(ReverseEngineerSql), "Performance Tip<br/><br/>You can gain a significant increase in cross-connection query performance by rewriting this section of code<br/>as a sub query. Sub queries that reference one database are passed directly to the database so filtering<br/>the data is performed on the server instead of the client. Please refer to [Help Topic] for more<br/>information.");

                    Dictionary<int, Color> colors = new Dictionary<int, Color>();
                    colors.Add(0, Color.Thistle);
                    colors.Add(1, Color.Lavender);
                    colors.Add(2, Color.Khaki);
                    colors.Add(3, Color.GreenYellow);
                    colors.Add(4, Color.Fuchsia);
                    colors.Add(5, Color.Gainsboro);
                    colors.Add(6, Color.DarkGoldenrod);
                    colors.Add(7, Color.Cornsilk);
                    colors.Add(8, Color.CadetBlue);
                    colors.Add(9, Color.Aquamarine);
                    colors.Add(10, Color.BlanchedAlmond);
                    colors.Add(11, Color.PaleGreen);
                    colors.Add(12, Color.PaleTurquoise);
                    colors.Add(13, Color.PapayaWhip);
                    colors.Add(14, Color.PowderBlue);
                    colors.Add(15, Color.RosyBrown);
                    colors.Add(16, Color.Salmon);
                    colors.Add(17, Color.SkyBlue);

                    int colorIndex = 0;
                    foreach (KeyValuePair<string, List<RelationObject>> kvp in connectionGroups)
                    {
                        if (kvp.Value.Count >= 1)
                        {
                            // Colours cycle through the 18 entries. After index 17 is used the
                            // counter reaches 18 and resets to 0, so the 19th group reuses the
                            // first colour.
                            Color color = colors[colorIndex++];
                            if (colorIndex > 17)
                                colorIndex = 0;

                            result = true;
                            // Keyed by source offset, so a table shared by several relations is
                            // highlighted once, and the span indicators are added in text order.
                            SortedDictionary<int, XmlNode> nodes = new SortedDictionary<int, XmlNode>();
                            foreach (RelationObject ro in kvp.Value)
                            {
                                XmlNode relationNode = ro.XmlNode;
                                XmlNode table1Node = ro.Table1.XmlNode;
                                XmlNode table2Node = ro.Table2.XmlNode;

                                int relationOffset = Convert.ToInt32(relationNode.Attributes["offset"].Value);
                                int table1Offset = Convert.ToInt32(table1Node.Attributes["offset"].Value);
                                int table2Offset = Convert.ToInt32(table2Node.Attributes["offset"].Value);
                                if (!nodes.ContainsKey(relationOffset))
                                    nodes.Add(relationOffset, relationNode);
                                if (!nodes.ContainsKey(table1Offset))
                                    nodes.Add(table1Offset, table1Node);
                                if (!nodes.ContainsKey(table2Offset))
                                    nodes.Add(table2Offset, table2Node);
                            }

                            foreach (KeyValuePair<int, XmlNode> kvpNode in nodes)
                            {
                                NodePosition nodePosition = new NodePosition(kvpNode.Value);
                                // Nodes without a position, or extending past the current editor
                                // text, are skipped rather than indicated out of range.
                                if (nodePosition.HasPosition() && editorControl.Editor.Text.Length >= nodePosition.Offset + nodePosition.Size)
                                {
                                    HighlightingStyle highlightingStyle = new HighlightingStyle("RewriteParamStyle", "RewriteParamStyle", editorControl.ForeColor, color,
                                                                                                ActiproSoftware.ComponentModel.DefaultableBoolean.True,
                                                                                                ActiproSoftware.ComponentModel.DefaultableBoolean.True,
                                                                                                HighlightingStyleLineStyle.Thick);
                                    editorControl.AddSpanIndicator(new HighlightingStyleIndicator(markupText, highlightingStyle), nodePosition.Offset, nodePosition.Size);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public List<TableName> Tables
        {
            get { return tableNames; }
        }

        public List<ColumnName> Columns
        {
            get { return columnNames; }
        }


        /// <summary>
        /// Records a column reference once. Two entries count as duplicates when their
        /// ColumnName.ToString() text matches.
        /// </summary>
        private void AddColumnName(string qualifier, string name, string alias, XmlNode node)
        {
            ColumnName cn = new ColumnName(qualifier, name, alias, node);
            if (columnNames.Find(c => { return c.ToString() == cn.ToString(); }) == null)
                columnNames.Add(cn);
        }

        /// <summary>
        /// True for any recorded notification, including warnings added through MarkupEditor, not
        /// only parser errors.
        /// </summary>
        public bool HasErrors
        {
            get { return tableErrorList.Count > 0; }
        }

        public List<object> Errors
        {
            get { return tableErrorList; }
        }

        /// <summary>
        /// Join syntax counts only when at least two tables were resolved; a single table with a
        /// JOIN node gives false.
        /// </summary>
        bool HasJoins
        {
            get
            {
                return hasJoins > 0 && tablesList.Count > 1;
            }
        }
        /// <summary>
        /// Text entry point. It clears editor indicators, relations and grid columns, then parses
        /// the SQL with carriage returns removed, so parser offsets refer to that text. Only the
        /// first Select chunk is diagrammed; later chunks are still parsed and marked but are not
        /// built.
        /// </summary>
        private void PopulateDiagram(QueryBuilderControl model)
        {
            bool first = true;
            if (model.HasEditorControl)
                model.EditorControl.ClearSpanIndicators();

            model.DiagramControl.Relations.Clear();
            model.ClearAllColumns();
            foreach (IParserChunk chunk in model.Parser.Chunks(model.SendSql().Replace("\r", "")))
            {
                try
                {
                    // The parser's terminating chunk carries no statement.
                    if (chunk.ChunkType == ChunkTypes.End_of_input)
                        continue;
                    XmlNode node = chunk.ParseInfo(ParseInfoFlag.PI_FLATTEN_QUERY);
                    // In hidden mode any parser message at all, including warnings, aborts the
                    // pass with all messages joined into one exception.
                    if (hidden && chunk.MessageCount > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (IParserMessage message in chunk.Messages)
                            sb.AppendLine(message.TextOneLine);
                        throw new DatabaseException(sb.ToString(), -1, model.Connection);
                    }
                    if (!hidden && chunk.MessageCount > 0)
                    {
                        foreach (IParserMessage message in chunk.Messages)
                        {
                            ParserMessage parserMessage = new ParserMessage(message);
                            // Message offsets are inclusive, hence the +1. When the start lies at
                            // or past the chunk end, the span is moved back by its length so it
                            // stays inside the text. Example: chunk size 20, offset 20, length 3
                            // gives offset 17.
                            int length = message.EndingOffset - message.Offset + 1;
                            int offset = message.Offset;
                            if (offset >= chunk.Size)
                                offset -= length;

                            Color color;
                            int icon;
                            switch (message.Severity)
                            {
                                // Only error-severity messages are added to tableErrorList; fatal,
                                // info and warning messages get indicators only.
                                case Severity.SEVERITY_ERROR:
                                    color = Color.Red;
                                    icon = 330;
                                    tableErrorList.Add(new OutputNotification(model, message.Text, parserMessage.DisplayText, icon, color));
                                    break;
                                case Severity.SEVERITY_FATAL:
                                    color = Color.Blue;
                                    icon = 331;
                                    break;
                                case Severity.SEVERITY_INFO:
                                case Severity.SEVERITY_WARN:
                                default:
                                    color = Color.YellowGreen;
                                    icon = 199;
                                    break;
                            }

                            if (offset >= 0 && length > 0)
                            {
                                try
                                {
                                    model.EditorControl.AddSpanIndicator(new ParserMessageIndicator(message.Text, color), offset, length);
                                }
                                catch
                                {
                                    model.EditorControl.AddSpanIndicator(new ParserMessageIndicator(message.Text, color), 0, model.SendSql().Length);
                                }
                            }
                        }
                    }
                    // A chunk reaches this point in hidden mode only if it had no messages. In
                    // visible mode, warnings alone do not block diagramming.
                    if (hidden || !chunk.HasErrorMessages)
                    {
                        // The statement node sits two levels under the chunk's parse-info root.
                        // Its type attribute decides whether the chunk can be diagrammed.
                        node = node.FirstChild.FirstChild;
                        XmlAttribute att = node.Attributes["type"];
                        if (att != null)
                        {
                            // Comment chunks are skipped. Any other non-Select statement stops the
                            // whole pass with a warning on its span.
                            if (att.Value.EndsWith("Comment"))
                                continue;
                            if (att.Value != "Select")
                            {
                                NodePosition nodePosition = new NodePosition(node);
                                String t = Global.GetString(typeof(ReverseEngineerSql), "Can not build query from type: {0}", att.Value);
                                MarkupEditor(t, t, 199, System.Drawing.Color.YellowGreen, nodePosition.Offset, nodePosition.Size, model);
                                return;
                            }
                        }
                        if (first)
                        {
                            // Old sub-models, union models and calculated columns are removed only
                            // once, just before the first Select chunk is walked.
                            first = false;
                            model.RemoveSubModels();
                            model.RemoveUnionModels();
                            RemoveCalculatedColumns(model);
                            PopulateDiagram(node, model);
                        }
                    }
                }
                finally
                {
                    ((IDisposable)chunk).Dispose();
                }
            }
            // Global clause objects left over from a previous diagram are removed only after an
            // error-free pass.
            if (!HasErrors)
                RemoveUnusedGlobalClauses(model);

            // Turns ANSI join output on when the statement used join syntax over two or more
            // tables. AddWhereCondition can turn it off again.
            if (HasJoins && model.ParentDocumentForm != null)
                model.ParentDocumentForm.AnsiJoins = true;
        }

        /// <summary>
        /// Descends the query tree. Set operators and nested query nodes recurse, and the first
        /// SELECT_LIST found triggers BuildModel on its parent query node. It returns the control
        /// that was populated last, which is the last branch for a set operation.
        /// </summary>
        private QueryBuilderControl PopulateDiagram(XmlNode parentNode, QueryBuilderControl model)
        {
            QueryBuilderControl queryBuilderControl = model;
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (IsNodeSetOperator(node))
                    queryBuilderControl = PopulateUnionDiagram(node, queryBuilderControl);
                else if (IsNodeQuery(node))
                    queryBuilderControl = PopulateDiagram(node, queryBuilderControl);
                else if (node.Name == "SELECT_LIST")
                {
                    // BuildModel selects every clause from the query node itself, so the remaining
                    // siblings of SELECT_LIST need no further walking.
                    BuildModel(node.ParentNode, queryBuilderControl);
                    break;
                }
                else if (node.Name == "ALIAS")
                {
                    // An ALIAS found at this level names a subquery. It renames the parent table
                    // that represents this model in the outer diagram.
                    if (model.ParentTable != null)
                    {
                        string alias = BuildAliasName(node, queryBuilderControl);
                        model.ParentTable.Name = alias;
                        model.ParentTable.Alias = alias;
                        model.DoSubQueryChanged();
                    }
                }
                else
                    queryBuilderControl = PopulateDiagram(node, queryBuilderControl);
            }
            return queryBuilderControl;
        }

        /// <summary>
        /// Each operand of a set operator gets its own nested instance. The first operand populates
        /// the given model; each later operand gets a union model created with the operator from
        /// the node's cat attribute (for example "union_all" gives UnionAll). Nested set operators
        /// are handled against the same model.
        /// </summary>
        private QueryBuilderControl PopulateUnionDiagram(XmlNode node, QueryBuilderControl model)
        {
            QueryBuilderControl queryBuilderControl = null;
            string unionCat = node.Attributes["cat"].Value;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (IsNodeSetOperator(child))
                    PopulateUnionDiagram(child, model);
                else
                {
                    if (child == node.FirstChild)
                        queryBuilderControl = model;
                    else
                        queryBuilderControl = model.AddUnionExternal(ConvertSetOperator(unionCat));
                    // Errors and global clauses are shared with this instance, and the operand's
                    // column and table names are appended to this instance's lists.
                    ReverseEngineerSql reverseEngineerSql = new ReverseEngineerSql(queryBuilderControl,child,tableErrorList,globalClauseList, hidden);
                    columnNames.AddRange(reverseEngineerSql.Columns);
                    tableNames.AddRange(reverseEngineerSql.Tables);
                    model.ToString();
                }
            }
            return queryBuilderControl;
        }

        /// <summary>
        /// The order of steps matters. The select list is read into `columns` before the tables
        /// exist, the tables are resolved next, and SelectColumns must run before WHERE, GROUP BY,
        /// HAVING and ORDER BY, because those look up grid columns it creates.
        /// </summary>
        private void BuildModel(XmlNode node, QueryBuilderControl model)
        {
            SelectListNode(node.SelectSingleNode("SELECT_LIST"), model);
            TableReference(node.SelectSingleNode("TABLE_REF_LIST"), model);
            // Tables left over from a previous diagram are removed only when no error was
            // recorded.
            if (!HasErrors)
                RemoveUnusedTables(model);
            // With no tables, the first recorded OutputNotification's text is thrown. Only if the
            // list holds none is the generic message used.
            if (model.DiagramControl.Tables.Count < 1)
            {
                foreach (object obj in tableErrorList)
                {
                    OutputNotification outputNotification = obj as OutputNotification;
                    if (outputNotification != null)
                        throw new DatabaseException(outputNotification.Text, model.Connection);
                }
                throw new DatabaseException("No tables were found when parsing the SQL", model.Connection);
            }
            SelectColumns(model);
            WhereReference(node.SelectSingleNode("WHERE"), model);
            GroupByReference(node.SelectSingleNode("GROUP_BY"), model);
            HavingReference(node.SelectSingleNode("HAVING"), model);
            OrderByReference(node.SelectSingleNode("ORDER_LIST"), model);
            LimitRowsReference(node.SelectSingleNode("LIMIT_ROWS"), model);
        }

        /// <summary>
        /// Reads the cat attribute directly, so any EXPR node passed here must carry one.
        /// </summary>
        private bool IsNodeQuery(XmlNode node)
        {
            return node.Name == "EXPR" && node.Attributes["cat"].Value == "query";
        }

        /// <summary>
        /// True for any category in catTokens except "query", so set operators are told apart from
        /// plain nested queries.
        /// </summary>
        private bool IsNodeSetOperator(XmlNode node)
        {
            bool result = false;
            if (node.Name == "EXPR")
            {
                XmlAttribute att = node.Attributes["cat"];
                if (att != null)
                {
                    string attValue = att.Value;
                    result = catTokens.Contains(attValue) && attValue != "query";
                }
            }
            return result;
        }

        private bool IsKnownTokenType(XmlNode node)
        {
            return knownTokenTypes.Contains(node.Name);
        }

        /// <summary>
        /// Records a notification and indicator only in visible mode; hidden passes record nothing
        /// here. A span the editor rejects falls back to covering the whole text.
        /// </summary>
        private void MarkupEditor(string text, string displayText, int icon, Color color, int offset, int length, QueryBuilderControl model)
        {
            if (!hidden)
            {
                tableErrorList.Add(new OutputNotification(model, text, displayText, icon, color));
                if (offset >= 0 && length > 0)
                {
                    try
                    {
                        model.EditorControl.AddSpanIndicator(new ParserMessageIndicator(text, color), offset, length);
                    }
                    catch
                    {
                        model.EditorControl.AddSpanIndicator(new ParserMessageIndicator(text, color), 0, model.SendSql().Length);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike MarkupEditor, this always adds a notification, even in hidden mode, so HasErrors
        /// sees the problem. The line/column message and indicator go to the top-level model's
        /// editor, because nested models are built from the same source text and positions.
        /// </summary>
        static void MarkupNode(XmlNode node, string name, string text, QueryBuilderControl model, ReverseEngineerSql engine)
        {
            engine.tableErrorList.Add(new OutputNotification(model, text, name, 330, System.Drawing.Color.Red));

            if (model != null && engine != null && !engine.hidden)
            {
                string adjustedText = text;

                NodePosition nodePosition = new NodePosition(node);
                QueryBuilderControl topModel = null;
                if (model.ParentDocumentForm != null)
                {
                    topModel = model.ParentDocumentForm.InitialModel;
                }

                if (topModel == null)
                {
                    topModel = model;
                }

                if (nodePosition.HasPosition() && topModel.EditorControl.Editor.Text.Length >= nodePosition.Offset + nodePosition.Size)
                {
                    adjustedText = string.Format(Global.GetString(typeof(ReverseEngineerSql), "line {0}, col {1}: Incorrect syntax near '{2}' - {3}"), nodePosition.Line, nodePosition.Column, string.IsNullOrEmpty(nodePosition.Value) ? name : nodePosition.Value, text);
                    topModel.EditorControl.AddSpanIndicator(new ParserMessageIndicator(adjustedText, System.Drawing.Color.Red), nodePosition.Offset, nodePosition.Size);
                }
            }
        }

        /// <summary>
        /// Resets DISTINCT, TOP rows and percent before reading, so values from an earlier diagram
        /// never survive. A LIMIT_ROWS child inside the select list is read as a row limit.
        /// </summary>
        private void SelectListNode(XmlNode parentNode, QueryBuilderControl model)
        {
            model.Distinct = false;
            model.TopRows = 0;
            model.Percent = false;
            XmlAttribute att = parentNode.Attributes["mode"];
            if (att != null)
                model.Distinct = att.Value == "distinct";
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "SELECT_ITEM")
                    AddColumn(node, model);
                else if (node.Name == "LIMIT_ROWS")
                    AddLimit(node, model);
            }
        }

        /// <summary>
        /// Sorts each select item into `columns`. ALIAS children are skipped here because
        /// GetAliasName reads them. Expressions and literals become CalculatedColumn entries;
        /// anything else goes to AddTableColumn.
        /// </summary>
        private void AddColumn(XmlNode parentNode, QueryBuilderControl model)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (!(node.Name == "ALIAS"))
                {
                    if (node.Name == "EXPR")
                    {
                        XmlAttribute att = node.Attributes["cat"];
                        List<string> tableNames;
                        // A scalar subquery has no source table, so it gets a numbered placeholder
                        // table name. Other expressions list the names they reference.
                        if (att != null && att.Value.Equals("query"))
                            tableNames = new List<string> { string.Format("Subquery_{0}", ++subqueryCount) };
                        else
                            tableNames = BuildTableName(node, model, this);
                        string calcColumnFunction = AddExpressionColumn(node, model);
                        string alias = GetAliasName(parentNode, model);
                        // Unaliased items get a generated alias such as CALCULATED_COLUMN1. The
                        // grid column name is the calculated-column prefix plus the alias.
                        if (string.IsNullOrEmpty(alias))
                            alias = CalculatedColumnAlias();
                        string columnName = CalculatedFieldDefinitionControl.CalculatedColumnName + alias;

                        CalculatedColumn calculatedColumn = new CalculatedColumn(columnName, alias, calcColumnFunction, string.Empty, string.Empty, null, node, 0, model, tableNames);
                        columns.Add(calculatedColumn);

                    }
                    else if (node.Name == "LITERAL")
                    {
                        // A literal select item gets a numbered Constant_n placeholder table and
                        // keeps its value as the calculated expression.
                        List<string> tableNames = new List<string> { string.Format("Constant_{0}", ++literalCount) };
                        string value = node.Attributes["value"].Value;
                        string alias = GetAliasName(parentNode, model);
                        if (string.IsNullOrEmpty(alias))
                            alias = CalculatedColumnAlias();
                        string columnName = CalculatedFieldDefinitionControl.CalculatedColumnName + alias;

                        CalculatedColumn calculatedColumn = new CalculatedColumn(columnName, alias, value, string.Empty, string.Empty, null, node, 0, model, tableNames);

                        columns.Add(calculatedColumn);
                    }
                    else
                        AddTableColumn(node, model);
                }
            }
        }

        /// <summary>
        /// Rebuilds SQL text from an expression node. CASE and scalar-subquery nodes are handled
        /// separately; for other categories the operator symbol is placed before every
        /// odd-positioned child. Example: between with children a, 1, 10 gives "a BETWEEN 1 AND
        /// 10".
        /// </summary>
        private string AddExpressionColumn(XmlNode node, QueryBuilderControl model)
        {
            StringBuilder result = new StringBuilder(); 
            string cat = node.Attributes["cat"].Value;
            if (cat.Equals("case"))
            {
                result.Append(AddCaseColumn(node, model));
                return result.ToString();
            }
            if (cat.Equals("query"))
            {
                // The subquery uses its own error list. Any errors are then re-reported on this
                // node, each as one Sub Query error, instead of merging the notifications
                // directly.
                List<object> tableErrorList = new List<object>();
                QueryBuilderControl queryBuilderControl = new QueryBuilderControl(ConvertOperator(cat));
                queryBuilderControl.ParentModel = model;
                ReverseEngineerSql reverseEngineerSql = new ReverseEngineerSql(queryBuilderControl, node.ParentNode, tableErrorList, hidden);
                columnNames.AddRange(reverseEngineerSql.Columns);
                tableNames.AddRange(reverseEngineerSql.Tables);
                if (tableErrorList.Count > 0)
                {
                    foreach (OutputNotification outputNotification in tableErrorList)
                    {
                        string info = string.Format(Global.GetString(typeof(ReverseEngineerSql), " near '{0}' - {1}"), outputNotification.DisplayText, outputNotification.Text);
                        MarkupNode(node, "Sub Query", Global.GetString(typeof(ReverseEngineerSql), "Incorrect syntax in sub query{0}.", info), model, this);
                    }
                }
                else
                    result.AppendFormat("({0})",queryBuilderControl.ToString());
                return result.ToString();
            }
            // "exists" starts the counter at 1, so its operator lands before the first child ("
            // EXISTS ( ... )"). For other operators the first child comes before the operator.
            int count = cat.Equals("exists") ? 1 : 0;
            bool inList = false;
            foreach (XmlNode child in node.ChildNodes)
            {
                // "list" never inserts an operator; its literals are comma-joined inside
                // parentheses, as in (1, 2, 3).
                if (count++ % 2 != 0 && !cat.Equals("list"))
                    result.AppendFormat(" {0} ", ConvertOperator(cat));
                if (child.Name.Equals("EXPR"))
                    result.AppendFormat("( {0} )", AddExpressionColumn(child, model));
                else if (child.Name.Equals("QNAME"))
                    result.Append(child.Attributes["value"].Value);
                else if (child.Name.Equals("LITERAL"))
                {
                    // For BETWEEN, every literal after the first is preceded by " AND ", which
                    // places both bounds around the single operator.
                    if (cat.Equals("between") || cat.Equals("not_between"))
                    {
                        if (inList)
                            result.Append(" AND ");
                        else
                            inList = true;
                    }
                    else
                    if (cat.Equals("list"))
                    {
                        if (inList)
                            result.Append(", ");
                        else
                        {
                            inList = true;
                            result.Append("(");
                        }
                    }
                    result.Append(child.Attributes["value"].Value);
                }
            }
            if (cat.Equals("list"))
                result.Append(")");
            // With at most one child the operator was never placed, so unary operators such as IS
            // NULL follow their operand: "a  IS NULL ".
            if (count <= 1)
                result.AppendFormat(" {0} ", ConvertOperator(cat));

            return result.ToString();
        }

        /// <summary>
        /// Builds CASE text. A leading QNAME child is the operand of a simple CASE. Inside each
        /// WHEN branch the first child follows WHEN and each later child is preceded by THEN.
        /// Example: CASE x WHEN 1 THEN 'a' ELSE 'b' END, with a line break after each child of the
        /// CASE node.
        /// </summary>
        private string AddCaseColumn(XmlNode node, QueryBuilderControl model)
        {
            StringBuilder caseExpression = new StringBuilder();
            caseExpression.Append("CASE ");
            if (node.FirstChild.Name == "QNAME")
                caseExpression.AppendFormat("{0} ", node.FirstChild.Attributes["value"].Value);
            foreach (XmlNode caseWhenElseNode in node.ChildNodes)
            {
                if (caseWhenElseNode.Name == "CASE_WHEN")
                {
                    caseExpression.Append("WHEN ");
                    bool then = false;
                    foreach (XmlNode childNode in caseWhenElseNode.ChildNodes)
                    {
                        if (then)
                            caseExpression.Append("THEN ");
                        then = true;
                        if (childNode.Name == "EXPR")
                            caseExpression.AppendFormat("{0} ", AddExpressionColumn(childNode, model));
                        else
                            caseExpression.AppendFormat("{0} ", childNode.Attributes["value"].Value);
                    }
                }
                else if (caseWhenElseNode.Name == "CASE_ELSE")
                {
                    caseExpression.Append("ELSE ");
                    foreach (XmlNode childNode in caseWhenElseNode.ChildNodes)
                    {
                        if (childNode.Name == "EXPR")
                            caseExpression.AppendFormat("{0} ", AddExpressionColumn(childNode, model));
                        else
                            caseExpression.AppendFormat("{0} ", childNode.Attributes["value"].Value);
                    }
                }
                caseExpression.AppendLine();
            }
            caseExpression.Append("END");

            return caseExpression.ToString();
        }

        /// <summary>
        /// Chooses by the number of name parts. Here `column` holds the qualifier and `alias` holds
        /// the column name, which are passed to ColumnName in that order. A PARAM_LIST child, or
        /// more than four parts, means a function call.
        /// </summary>
        private void AddTableColumn(XmlNode parentNode, QueryBuilderControl model)
        {
            if (parentNode.Name != "ALIAS")
            {
                String column = String.Empty;
                String alias = String.Empty;

                switch (parentNode.ChildNodes.Count)
                {
                    case 1:
                        // A single part is an unqualified column. The identifier child is stored
                        // as its node.
                        alias = parentNode.ChildNodes[0].Attributes["value"].Value;
                        columns.Add(new ColumnName(column, alias, GetAliasName(parentNode, model), parentNode.ChildNodes[0]));
                        AddColumnName(column, alias, GetAliasName(parentNode, model), parentNode);
                        break;
                    case 2:
                        if (parentNode.LastChild.Name == "PARAM_LIST")
                        {
                            AddFunctionColumn(parentNode, model);
                        }
                        else
                        {
                            column = parentNode.ChildNodes[0].Attributes["value"].Value;
                            alias = parentNode.ChildNodes[1].Attributes["value"].Value;
                            columns.Add(new ColumnName(column, alias, GetAliasName(parentNode, model), parentNode));
                            AddColumnName(column, alias, GetAliasName(parentNode, model), parentNode);
                        }
                        break;
                    // With three parts the middle part is the qualifier and the last is the
                    // column. Heterogeneous queries reject this, because there every column must
                    // be prefixed by a table alias.
                    case 3:
                        if (parentNode.LastChild.Name == "PARAM_LIST" ||
                                parentNode.ChildNodes[1].Name == "PARAM_LIST")
                        {
                            AddFunctionColumn(parentNode, model);
                        }
                        else
                        {
                            column = parentNode.ChildNodes[1].Attributes["value"].Value;
                            alias = parentNode.ChildNodes[2].Attributes["value"].Value;
                            if (model.Connection.Capabilities.Heterogeneous)
                                throw new DatabaseException(
                                    Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query", alias),
                                    model.Connection);

                            columns.Add(new ColumnName(column, alias, GetAliasName(parentNode, model), parentNode));
                            AddColumnName(column, alias, GetAliasName(parentNode, model), parentNode);
                        }
                        break;
                    // With four parts the third part is the qualifier and the fourth is the
                    // column. Heterogeneous queries reject it as well.
                    case 4:
                        if (parentNode.LastChild.Name == "PARAM_LIST" ||
                                parentNode.ChildNodes[1].Name == "PARAM_LIST")
                        {
                            AddFunctionColumn(parentNode, model);
                        }
                        else
                        {
                            column = parentNode.ChildNodes[2].Attributes["value"].Value;
                            alias = parentNode.ChildNodes[3].Attributes["value"].Value;
                            if (model.Connection.Capabilities.Heterogeneous)
                                throw new DatabaseException(
                                    Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query",alias), 
                                    model.Connection);
                            columns.Add(new ColumnName(column, alias, GetAliasName(parentNode, model), parentNode));
                            AddColumnName(column, alias, GetAliasName(parentNode, model), parentNode);
                        }
                        break;
                    default:
                        AddFunctionColumn(parentNode, model);
                        break;
                }
            }
        }

        private void AddFunctionColumn(XmlNode parentNode, QueryBuilderControl model)
        {
            columns.Add(GetFunctionColumn(parentNode, model));
        }

        /// <summary>
        /// Builds a CalculatedColumn for a function call. QNAME parameters are stored as ["QNAME",
        /// parts...] and literal parameters as ["LITERAL", type, value]. A MODE child sets the
        /// mode, and every child other than PARAM_LIST and IDENTIFIER adds one to the distinct
        /// count. The node must have an IDENTIFIER child, whose value is passed as the datatype
        /// argument.
        /// </summary>
        private CalculatedColumn GetFunctionColumn(XmlNode parentNode, QueryBuilderControl model)
        {            
            string calcColumnFunction = parentNode.Attributes["value"].Value;
            XmlNode indentifier = parentNode.SelectSingleNode("IDENTIFIER");
            string calcColumnDatetype = indentifier.Attributes["value"].Value;
            List<string> tableNames = BuildTableName(parentNode, model, this);
            string calcColumnMode = string.Empty;
            int calcColumnDistinct = 0;
            List<string> calcColumnList = null;
            List<List<string>> parameters = new List<List<string>>();
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "PARAM_LIST")
                {
                    foreach (XmlNode param_node in node.ChildNodes)
                    {
                        foreach (XmlNode xm in param_node.ChildNodes)
                        {
                            if (xm.Name == "QNAME")
                            {
                                calcColumnList = BuildTableName(xm, model, this);
                                // Each column parameter is also recorded in Columns before its
                                // list is tagged with the QNAME marker that FindColumnInModel
                                // recognises.
                                AddColumnName(SchemaName(calcColumnList, model.Connection, false), ObjectName(calcColumnList), GetAliasName(xm, model), xm);
                                calcColumnList.Insert(0, "QNAME");
                                parameters.Add(calcColumnList);
                            }
                            else if (xm.Name == "LITERAL")
                            {
                                calcColumnList = new List<string>();
                                calcColumnList.Add("LITERAL");
                                calcColumnList.Add(xm.Attributes["type"].Value);
                                calcColumnList.Add(xm.Attributes["value"].Value);
                                parameters.Add(calcColumnList);
                            }
                            else if (xm.Name == "MODE")
                            {
                                calcColumnMode = xm.Attributes["value"].Value;
                            }
                        }
                    }
                }
                else
                {
                    if (node.Name != "IDENTIFIER")
                    {
                        calcColumnDistinct += 1;
                    }
                }
            }
           
            string alias = GetAliasName(parentNode, model);
            if (string.IsNullOrEmpty(alias))
                alias = CalculatedColumnAlias();
            // The generated name uses the unquoted alias, while the CalculatedColumn keeps the
            // alias as written.
            string columnName = CalculatedFieldDefinitionControl.CalculatedColumnName + model.Connection.Scheme.Unquote(model.Connection, alias, true);
            return new CalculatedColumn(columnName, alias, calcColumnFunction, calcColumnDatetype, calcColumnMode, parameters, parentNode, calcColumnDistinct, model, tableNames);
        }

        /// <summary>
        /// A trailing row-limit clause is accepted only for the two connection types named in the
        /// test. For any other connection it is marked with a blue notification and ignored.
        /// </summary>
        private void LimitRowsReference(XmlNode xmlNode, QueryBuilderControl model)
        {
            if(xmlNode != null)
            {
                IConnection connection = model.Connection;
                if (connection.Type.Equals("MySQL") || connection.Type.Equals("DB2"))
                    AddLimit(xmlNode, model);
                else
                {
                    NodePosition nodePosition = new NodePosition(xmlNode);
                    string text = string.Format(Global.GetString(typeof(ReverseEngineerSql), "Row limit command is not valid for this connection type."));
                    MarkupEditor(text, text, 0, Color.Blue, nodePosition.Offset, nodePosition.Size, model);
                }
            }
        }

        /// <summary>
        /// Reads the row count from LIMIT_ROWS_COUNT/LITERAL. A missing or non-integer count leaves
        /// TopRows unchanged. A unit attribute decides percent mode; without one, Percent keeps its
        /// current value.
        /// </summary>
        private void AddLimit(XmlNode node, QueryBuilderControl model)
        {
            XmlNode countNode = node.SelectSingleNode("LIMIT_ROWS_COUNT/LITERAL");
            int value;
            if (countNode != null && Int32.TryParse(countNode.Attributes["value"].Value, out value))
                model.TopRows = value;
            XmlAttribute att = node.Attributes["unit"];
            if (att != null)
                model.Percent = att.Value == "percent";
        }

        /// <summary>
        /// Pre-increments, so with the counter at 2 the next alias is CALCULATED_COLUMN3.
        /// </summary>
        private string CalculatedColumnAlias()
        {
            return string.Format("CALCULATED_COLUMN{0}", ++calculatedColumnCount);
        }

        /// <summary>
        /// Case-insensitive linear search of `columns` by qualifier and name. It returns the first
        /// match or null.
        /// </summary>
        private ColumnName FindColumnNameByQualifier(string qualifier, string name)
        {
            foreach (ColumnName columnName in columns)
                if (String.Compare(columnName.Qualifier, qualifier, true) == 0 &&
                        String.Compare(columnName.Name, name, true) == 0)
                    return columnName;

            return null;
        }

        /// <summary>
        /// Matches only entries without a qualifier, case-insensitively.
        /// </summary>
        private ColumnName FindColumnNameByName(string name)
        {
            foreach (ColumnName columnName in columns)
                if (String.IsNullOrEmpty(columnName.Qualifier) &&
                        String.Compare(columnName.Name, name, true) == 0)
                    return columnName;

            return null;
        }

        /// <summary>
        /// Walks the FROM clause recursively. Plain table references go to AddTable, derived tables
        /// become sub-models, ON conditions become relations, and USING and FLASHBACK are rejected
        /// with markup.
        /// </summary>
        private void TableReference(XmlNode parentNode, QueryBuilderControl model)
        {
            if (parentNode != null)
                foreach (XmlNode node in parentNode.ChildNodes)
                    switch (node.Name)
                    {
                        case "JOIN":
                            // The join type stays on the stack while the JOIN subtree is walked,
                            // so its ON clause can pop it in GetRelationType. If nothing popped
                            // it, it is removed here, restoring the depth from before the JOIN.
                            int joinDepth = joinsStack.Count;
                            joinsStack.Push(node.Attributes["type"].Value);
                            TableReference(node, model);
                            if (joinsStack.Count > joinDepth)
                                joinsStack.Pop();

                            hasJoins++;
                            break;
                        case "JOIN_ON":
                            AddJoinReference(node.FirstChild, model);
                            break;
                        case "TABLE_REF":
                            // A TABLE_REF whose first child is not a QNAME holds a nested
                            // reference, such as a derived table or a parenthesised join, and is
                            // walked again.
                            if (node.FirstChild.Name == "QNAME")
                                AddTable(node, model);
                            else
                                TableReference(node, model);
                            break;
                        case "EXPR":
                            if (node.Attributes["cat"].Value == "query")
                            {
                                QueryBuilderControl subModel = model.AddSubQuery();
                                // The derived table shares the error list but gets its own global
                                // clause list. Its parent table is added to tablesList so
                                // RemoveUnusedTables keeps it.
                                ReverseEngineerSql reverseEngineerSql = new ReverseEngineerSql(subModel, node.ParentNode, tableErrorList, hidden);
                                columnNames.AddRange(reverseEngineerSql.Columns);
                                tableNames.AddRange(reverseEngineerSql.Tables);
                                if (node.NextSibling != null && node.NextSibling.Name == "ALIAS")
                                {
                                    string alias = BuildAliasName(node.NextSibling, model);
                                    subModel.Name = alias;
                                    subModel.ParentTable.Alias = alias;
                                }
                                subModel.DoSubQueryChanged();
                                tablesList.Add(subModel.ParentTable);
                                subQueryAdded = true;
                            }
                            break;
                        case "TABLE_REF_LIST":
                        case "ALIAS":
                            TableReference(node, model);
                            break;
                        case "JOIN_USING":
                            MarkupNode(node, "USING", Global.GetString(typeof(ReverseEngineerSql), "USING clause is not supported."), model, this);                            
                            break;
                        case "FLASHBACK":
                            MarkupNode(node, "FLASHBACK", Global.GetString(typeof(ReverseEngineerSql), "Flashback queries are not supported."), model, this);
                            break;
                    }
        }

        /// <summary>
        /// Depth-first search of the connection hierarchy. The first non-group node whose name
        /// matches case-insensitively supplies its connect options.
        /// </summary>
        private static ConnectMediator FindMediator(string name, Node parentNode)
        {
            for (int i = 0; i < parentNode.ChildCount; i++)
            {
                Node node = parentNode.Child(i);
                if (node.IsGroup)
                {
                    ConnectMediator mediator = FindMediator(name, node);
                    if (mediator != null)
                        return mediator;
                }
                else
                {
                    if (String.Compare(node.Name, name, true) == 0)
                        return node.ConnectOptions;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a named connection for a heterogeneous table. An empty name, a name not in the
        /// hierarchy, or a connection that cannot be opened each raise a DatabaseException.
        /// </summary>
        private Quest.Toad.Db.Connection GetConnection(String connectionName)
        {
            Quest.Toad.Db.Connection connection = null;
            if (String.IsNullOrEmpty(connectionName))
                throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Connection not specified"), this.connection);
            ConnectMediator mediator = FindMediator(connectionName, ConnectionHierarchy.Instance.Root);
            if (mediator == null)
                throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Connection not found \"{0}\"", connectionName), this.connection);
            connection = ConnectionFacade.GetConnection(mediator, true);
            if (connection == null)
                throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Could not open connection \"{0}\"", connectionName), this.connection);
            return connection;
        }

        /// <summary>
        /// Resolves one FROM table. It reads the name parts, alias and unsupported clauses from the
        /// node, finds or creates the diagram table, resolves the database object through a chain
        /// of object-kind attempts, and marks the node when that fails.
        /// </summary>
        private void AddTable(XmlNode node, QueryBuilderControl model)
        {
            string alias = string.Empty;
            string dbLink = string.Empty;
            List<string> tableNames = new List<string>();
            XmlNode qnameNode = null;

            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "QNAME":
                        tableNames = BuildTableName(childNode, model, this);
                        // In heterogeneous mode the first identifier of the name is the connection
                        // name; it is kept unquoted in dbLink.
                        if (connection.Capabilities.Heterogeneous)
                        {
                            foreach (XmlElement el in childNode.SelectNodes("IDENTIFIER"))
                            {
                                dbLink = el.GetAttribute("value");
                                dbLink = connection.Scheme.Unquote(connection, dbLink, true);
                                break;
                            }
                        }
                        qnameNode = childNode;
                        break;

                    case "ALIAS":
                        alias = BuildAliasName(childNode.FirstChild, model);
                        break;

                    case "PARTITION":
                    case "SUBPARTITION":
                        // Unsupported table clauses are marked, but the table is still resolved.
                        MarkupNode(childNode, ObjectName(tableNames), Global.GetString(typeof(ReverseEngineerSql), "Partition-extended table names are not supported."), model, this);
                        break;

                    case "FLASHBACK":
                        MarkupNode(childNode, ObjectName(tableNames), Global.GetString(typeof(ReverseEngineerSql), "Flashback queries are not supported."), model, this);
                        break;
                    case "SAMPLE":
                        MarkupNode(childNode, ObjectName(tableNames), Global.GetString(typeof(ReverseEngineerSql), "Sample queries are not supported."), model, this);
                        break;
                    case "HINT_LIST":
                        MarkupNode(childNode, ObjectName(tableNames), Global.GetString(typeof(ReverseEngineerSql), "Syntax is not supported."), model, this);
                        break;
                }
            }

            try
            {
                TableObject tableObject = null;
                // A table already in the diagram is reused, matched by its unquoted object name
                // and, when present, its alias.
                if (alias != "")
                    tableObject = FindTableInModel(tableNames, alias, model);
                else
                    tableObject = FindTableInModel(tableNames, model);

                IConnection conn = connection;
                if (!string.IsNullOrEmpty(dbLink))
                {
                    try
                    {
                        Quest.Toad.Db.Connection newConnection = GetConnection(dbLink);
                        if (newConnection != null)
                            conn = newConnection;
                    }
                    catch (Exception ex)
                    {
                        // Wrapping connection failures in QueryBuilderException sends them to the
                        // first catch below, which rethrows them to the caller instead of only
                        // marking the node.
                        throw new QueryBuilderException("This error must be raised to the caller", ex);
                    }
                }
                TrlScheme scheme = (TrlScheme)conn.Scheme;

                string ownerName = string.Empty;
                // Owner part by capability. Homogeneous with owners: three parts give the middle
                // part and two parts give the first. Without owners, more than two parts give the
                // middle part. Heterogeneous names are unquoted first; example: conn.db.own.tab
                // with owners and schemas gives own.
                if (!connection.Capabilities.Heterogeneous)
                {
                    if (ConnectionHasOwner(conn))
                    {
                        if (tableNames.Count == 3)
                            ownerName = tableNames[1];
                        else if (tableNames.Count == 2)
                            ownerName = tableNames[0];
                    }
                    else if (tableNames.Count > 2)
                        ownerName = tableNames[1];
                }
                else
                {
                    for (int i = 0; i < tableNames.Count; i++)
                    {
                        string unquotedName = connection.Scheme.Unquote(connection, tableNames[i], true);
                        if (!unquotedName.Equals(tableNames[i]))
                            tableNames[i] = unquotedName;
                    }

                    if (ConnectionHasOwner(conn))
                    {
                        if (conn.Capabilities.HasSchema)
                        {
                            if (tableNames.Count == 4)
                                ownerName = tableNames[2];
                        }
                        else if (tableNames.Count == 3)
                            ownerName = tableNames[1];
                    }
                }

                // The TableName is recorded before resolution, so Tables lists the reference even
                // if the object is unknown.
                TableName tn = new TableName(SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ownerName, ObjectName(tableNames), alias, qnameNode);
                this.tableNames.Add(tn);
                ITrl trlobject = null;
                TrlCollection cols = null;

                string objectType = null;
                try
                {
                    List<string> objName = tableNames;
                    //Remove the dblink information. (V8.8)
                    if (connection.Capabilities.Heterogeneous)
                    {
                        objName = new List<string>(tableNames);
                        objName.RemoveAt(0);
                    }
                    objectType = conn.GetDbObjectType(objName.ToArray());
                }
                catch { }


                if (!string.IsNullOrEmpty(objectType))
                {
                    string trlName = scheme.ResolveTrlName(conn, (ToadObjectType)Enum.Parse(typeof(ToadObjectType), objectType));
                    if (!string.IsNullOrEmpty(trlName))
                    {
                        if (trlName == "TABLE" || trlName == "VIEW")
                        {
                            trlobject = scheme.ImplementTrl(trlName, SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ObjectName(tableNames), "", ownerName, conn);

                        }
                        else if (trlName == "SYNONYM")
                        {
                            try
                            {
                                trlobject = scheme.ImplementTrl("SYNONYM", SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ObjectName(tableNames), "", ownerName, conn);
                            }
                            catch (BaseException)
                            {
                                trlobject = null;
                            }
                            if (trlobject != null)
                                cols = trlobject.GetColumnTrls();


                            // A synonym with no columns is retried as a public synonym under the
                            // PUBLIC schema.
                            if (cols == null || cols.Count == 0)
                            {
                                trlobject = scheme.ImplementTrl("PUBLICSYNONYM", "PUBLIC", ObjectName(tableNames), "", ownerName, conn);
                            }
                        }
                        else if (trlName == "ALIAS")
                        {
                            try
                            {
                                // Alias objects are implemented with "/T" appended to the object
                                // name.
                                trlobject = scheme.ImplementTrl("ALIAS", SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ObjectName(tableNames) + "/T", "", ownerName, conn);
                            }
                            catch (BaseException)
                            {
                                trlobject = null;
                            }
                            if (trlobject != null)
                                cols = trlobject.GetColumnTrls();
                        }

                        if (cols == null || cols.Count == 0)
                        {
                            cols = TrlScheme.ListColumns(trlobject);
                        }

                    }
                }


                // When the object kind was unknown or gave no columns, TABLE, VIEW and SYNONYM are
                // tried in turn. Each is tried only while no columns have been found.
                if (trlobject == null || cols == null)
                {
                    // Safety net is we cannot resolve it fall back to older way of resolving.
                    trlobject = scheme.ImplementTrl("TABLE", SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ObjectName(tableNames), "", ownerName, conn);
                    cols = TrlScheme.ListColumns(trlobject);
                    if (cols == null || cols.Count <= 0)
                    {
                        trlobject = scheme.ImplementTrl("VIEW", SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ObjectName(tableNames), "", ownerName, conn);
                        cols = TrlScheme.ListColumns(trlobject);
                    }
                    if (cols == null || cols.Count <= 0)
                    {
                        trlobject = scheme.ImplementTrl("SYNONYM", SchemaName(tableNames, conn, connection.Capabilities.Heterogeneous), ObjectName(tableNames), "", ownerName, conn);
                        cols = TrlScheme.ListColumns(trlobject);
                    }
                }

                if (trlobject != null && cols != null)
                {
                    string objectName = trlobject.Parser.DatabaseObject;
                    if (tableObject == null)
                    {
                        tableObject = model.CreateTableObject(trlobject, objectName, Point.Empty);
                        tableObject.XmlNode = qnameNode;
                    }
                    else
                    {
                        tableObject.Name = objectName;
                        QueryBuilderControl.RefreshTableObject(trlobject, tableObject);
                    }

                    // The alias is applied only when ALIAS is the node's last child; otherwise a
                    // reused table's old alias is cleared.
                    tableObject.Alias = string.Empty;
                    if (node.LastChild.Name == "ALIAS")
                        tableObject.Alias = alias;

                    tablesList.Add(tableObject);
                    tn.Trl = trlobject;

                    // A table whose column list has fewer than three entries is reported as having
                    // no columns, then removed from the diagram and disposed.
                    if (tableObject.Columns.Count < 3)
                    {
                        model.DiagramControl.Tables.Remove(tableObject);
                        tableObject.Dispose();
                        string objType = Global.GetString(typeof(ReverseEngineerSql), "Object");
                        if (!string.IsNullOrEmpty(objectType))
                            objType = objectType;

                        string label = Global.GetString(typeof(ReverseEngineerSql), "{0} {1} has no columns.", objType, objectName);
                        MarkupNode(qnameNode, objectName, label, model, this);
                    }
                }
                else
                {
                    string objectName = ObjectName(tableNames);
                    string msg = Global.GetString(typeof(ReverseEngineerSql), "Unknown database object {0}.", objectName);
                    MarkupNode(qnameNode, objectName, msg, model, this);
                }
            }
            catch (QueryBuilderException qbe)
            {
                DatabaseException databaseException = qbe.InnerException as DatabaseException;
                if (databaseException != null)
                {
                    NodePosition nodePosition = new NodePosition(node);
                    if (nodePosition.HasPosition())
                    {
                        databaseException.ErrorLine = nodePosition.Line;
                        databaseException.ErrorPosition = nodePosition.Offset;
                    }
                    throw databaseException;
                }
                throw qbe.InnerException;
            }
            catch (Exception e)
            {
                string objectName = ObjectName(tableNames);
                string msg = e.Message;
                MarkupNode(qnameNode, objectName, msg, model, this);
            }
        }

        private void InitializeColumnObjects(TableObject tableObject, QueryBuilderControl model)
        {
            foreach (ColumnObject columnObject in tableObject.Columns)
            {
                DataColumn dataColumn = GetDataColumnByName(columnObject, model);
                if (dataColumn != null)
                    model.CriteriaTable.Rows[model.RowIndexVisible][dataColumn] = bool.FalseString;
                if (String.IsNullOrEmpty(columnObject.Tag as string))
                    columnObject.Alias = "";
            }
        }

        /// <summary>
        /// Turns `columns` into grid columns in select order and marks each one visible. Plain
        /// names are matched to table columns; calculated entries either attach to an existing
        /// column (aggregates), become a calculated column on that column's table, or become a new
        /// column on the first diagram table.
        /// </summary>
        private void SelectColumns(QueryBuilderControl model)
        {
            groupByOrder.Clear();
            columnObjects = new ArrayList();

            #region SELECT *
            // A lone unqualified * adds the entry at index 1 of each diagram table's column list
            // to the grid and records it. No other select processing runs in that case.
            if (columns.Count == 1)
            {
                ColumnName column = columns[0] as ColumnName;
                if (column != null && column.Name == "*" && String.IsNullOrEmpty(column.Qualifier))
                {
                    foreach (TableObject tableObject in model.DiagramControl.Tables)
                    {
                        model.AddColumnToCriteriaGrid(tableObject.Columns[1]);
                        AddColumnName(tableObject.Name, tableObject.Columns[1].Name, string.Empty, null);
                    }
                    return;
                }
            }
            #endregion

            foreach (object columnObject in new IterIsolate(columns))
            {
                DataColumn dataColumn = null;
                ColumnObject tableColumnObject = columnObject as ColumnObject;
                if (tableColumnObject != null && (columnObjects.Contains(tableColumnObject)))
                {
                    model.AddColumnToCriteriaGrid(tableColumnObject);
                    tableColumnObject = null;
                }
                ColumnName columnName = columnObject as ColumnName;
                if (columnName != null)
                {
                    List<string> columnParts = new List<string>();
                    if (!String.IsNullOrEmpty(columnName.Qualifier))
                        columnParts.Add(columnName.Qualifier);
                    columnParts.Add(columnName.Name);
                    tableColumnObject = FindColumnInModel(columnParts, columnName.Node, model);
                    if (tableColumnObject != null)
                    {
                        tableColumnObject.XmlNode = columnName.Node;

                        // A column already placed by an earlier select item gets another grid
                        // column, and its alias is left as set the first time.
                        if (columnObjects.Contains(tableColumnObject))
                        {
                            model.AddColumnToCriteriaGrid(tableColumnObject);
                            tableColumnObject = null;
                        }
                        else if (!String.IsNullOrEmpty(columnName.Alias))
                            tableColumnObject.Alias = columnName.Alias;

                    }
                }

                CalculatedColumn calculatedColumn = columnObject as CalculatedColumn;
                if (calculatedColumn != null)
                {
                    tableColumnObject = null;
                    if (calculatedColumn.Parameters != null && calculatedColumn.Parameters.Count > 0)
                    {
                        // A calculated column whose first parameter names a single column, rather
                        // than *, is attached to that column if it exists. No markup is made when
                        // it does not.
                        bool allColumns = false;
                        List<string> pars = calculatedColumn.Parameters[0];
                        allColumns = pars.Contains("*");
                        if (!allColumns)
                            tableColumnObject = FindColumnInModel(calculatedColumn.Parameters[0], calculatedColumn.Node, model, false);
                    }

                    // No source column was found, so the expression becomes a new column on the
                    // first diagram table, with the function text kept as its Tag.
                    if (tableColumnObject == null)
                    {
                        tableColumnObject = new ColumnObject(calculatedColumn.Name);
                        tableColumnObject.Alias = calculatedColumn.Alias;
                        tableColumnObject.Tag = calculatedColumn.Function;
                        model.DiagramControl.Tables[0].Columns.Add(tableColumnObject);
                        dataColumn = GetDataColumnByName(tableColumnObject, model);
                    }
                    else if (tableColumnObject.Alias != calculatedColumn.Alias && calculatedColumn.Alias.StartsWith("CALCULATED_COLUMN"))
                        calculatedColumn.Alias = tableColumnObject.Alias;

                    // A Tag holding an ITrl marks a real database column. An aggregate over it is
                    // written into the aggregate row of that column's grid column; a non-aggregate
                    // adds a calculated column to the same table.
                    if (tableColumnObject != null && tableColumnObject.Tag is ITrl)
                    {
                        bool quote = true;
                        ITrlDatatype trldt = tableColumnObject.Tag as ITrlDatatype;
                        if (trldt != null)
                            quote = trldt.QuoteInSql;

                        if (calculatedColumn.Parameters != null && calculatedColumn.Parameters.Count > 0)
                        {
                            if (calculatedColumn.IsAggregate(quote))
                            {
                                if (dataColumn == null)
                                    dataColumn = GetDataColumnByName(tableColumnObject, model);
                                if (dataColumn != null)
                                    model.CriteriaTable.Rows[model.RowIndexAggregateFunction][dataColumn] = calculatedColumn.FunctionSql;
                            }
                            else
                            {
                                tableColumnObject = tableColumnObject.Table.Columns.Add(calculatedColumn.Name, calculatedColumn.Function);
                            }
                        }
                    }

                    tableColumnObject.Alias = calculatedColumn.Alias;
                    tableColumnObject.XmlNode = calculatedColumn.Node;
                    calculatedColumn.ColumnObject = tableColumnObject;
                    if (dataColumn != null)
                        model.CriteriaTable.Rows[model.RowIndexAlias][dataColumn] = tableColumnObject.Alias;
                }

                if (tableColumnObject != null)
                {
                    columnObjects.Add(tableColumnObject);
                    if (dataColumn == null)
                        dataColumn = GetDataColumnByName(tableColumnObject, model);
                    model.CriteriaTable.Rows[model.RowIndexVisible][dataColumn] = bool.TrueString;
                }

            }
            // Renumbers generated aliases in select order. Example: CALCULATED_COLUMN2 and
            // CALCULATED_COLUMN5 become CALCULATED_COLUMN1 and CALCULATED_COLUMN2. A user alias
            // such as total is kept, and the column is renamed to the prefix plus total.
            calculatedColumnCount = 0;
            foreach (ColumnObject column in columnObjects)
            {
                if (column.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                {
                    string alias = column.Alias;
                    if (string.IsNullOrEmpty(alias) || (!string.IsNullOrEmpty(alias) && alias.StartsWith("CALCULATED_COLUMN")))
                        alias = CalculatedColumnAlias();
                    column.Name = CalculatedFieldDefinitionControl.CalculatedColumnName + alias;
                    column.Alias = alias;
                }
            }
        }

        private object CreateCalculatedColumnFromColumnObject(ColumnObject columnObject, string alias, QueryBuilderControl model)
        {
            string columnName = CalculatedFieldDefinitionControl.CalculatedColumnName + CalculatedColumnAlias();
            string calcColumnFunction = SqlEngine.GetQualifiedColumnName(columnObject, model.Connection);
            return new CalculatedColumn(columnName, alias, calcColumnFunction, string.Empty, string.Empty, null, null, 0, model, null);
        }

        /// <summary>
        /// Removes diagram tables left from an earlier diagram that this pass did not resolve.
        /// </summary>
        private void RemoveUnusedTables(QueryBuilderControl model)
        {
            foreach (TableObject tableObject in new IterIsolate(model.DiagramControl.Tables))
                if (!tablesList.Contains(tableObject))
                    model.DiagramControl.Tables.Remove(tableObject);
        }

        /// <summary>
        /// Calculated columns are recognised by their name prefix and are rebuilt from the select
        /// list on each pass.
        /// </summary>
        private void RemoveCalculatedColumns(QueryBuilderControl model)
        {
            foreach (TableObject tableObject in model.DiagramControl.Tables)
            {
                foreach (ColumnObject columnObject in new IterIsolate(tableObject.Columns))
                {
                    if (columnObject.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                        tableObject.Columns.Remove(columnObject);
                }
            }
        }

        /// <summary>
        /// Removes clause objects from an earlier pass; only clauses recorded in globalClauseList
        /// survive.
        /// </summary>
        private void RemoveUnusedGlobalClauses(QueryBuilderControl model)
        {
            foreach (object obj in new IterIsolate(model.DiagramControl.Objects))
            {
                SubQueryObject subQueryObject = obj as SubQueryObject;
                if (subQueryObject != null && !globalClauseList.Contains(subQueryObject))
                    model.DiagramControl.Objects.Remove(subQueryObject);
            }
        }

        private TableObject FindTableInModel(string objectName, string objectAlias, QueryBuilderControl model)
        {
            return model.DiagramControl.Tables.Find(objectName, objectAlias);
        }

        /// <summary>
        /// Tables are matched by the unquoted last name part and the alias.
        /// </summary>
        private TableObject FindTableInModel(List<string> objectName, string objectAlias, QueryBuilderControl model)
        {
            return model.DiagramControl.Tables.Find(model.Connection.Scheme.Unquote(model.Connection, ObjectName(objectName), true), objectAlias);
        }

        private TableObject FindTableInModel(List<string> objectName, QueryBuilderControl model)
        {
            return model.DiagramControl.Tables.Find(model.Connection.Scheme.Unquote(model.Connection, ObjectName(objectName), true));
        }

        private ColumnObject FindColumnInModel(List<string> objectName, XmlNode node, QueryBuilderControl model)
        {
            return FindColumnInModel(objectName, node, model, true);
        }

        /// <summary>
        /// Resolves a name-part list to a diagram column. A single part, or a first part of *, is
        /// searched across all diagram tables. Otherwise the last two parts are the table and
        /// column, and the table is looked up by alias and name, both raw and unquoted, in this
        /// model and then its parent models, so correlated subqueries can reach outer tables.
        /// </summary>
        private ColumnObject FindColumnInModel(List<string> objectName, XmlNode node, QueryBuilderControl model, bool markupNode)
        {
            TableObject tableObject = null;
            ColumnObject columnObject = null;
            bool allColumns = false;
            string objectPrefix = string.Empty;
            string objectSuffix = string.Empty;

            if (objectName.Count > 0)
            {
                objectSuffix = objectName[0];
                // The first table in diagram order that has the column wins; the unquoted name is
                // tried before the raw one.
                if (objectSuffix == "*" || objectName.Count == 1)
                {
                    foreach (TableObject tobj in model.DiagramControl.Tables)
                    {
                        columnObject = tobj.Columns.Find(model.Connection.Scheme.Unquote(model.Connection, objectSuffix, true));
                        if (columnObject == null)
                            columnObject = tobj.Columns.Find(objectSuffix);

                        if (columnObject != null)
                            break;
                    }
                }
                else if (objectName.Count > 1)
                {
                    objectPrefix = objectName[objectName.Count - 2];
                    objectSuffix = objectName[objectName.Count - 1];

                    // Marker lists built elsewhere are handled first. Literals and bind variables
                    // never resolve to a column. A QNAME list from GetFunctionColumn holds either
                    // [marker, column] or [marker, table, column].
                    if (objectName[0] == "internal_LITERAL")
                    {
                        return null;
                    }
                    
                    if (objectName[0] == "QNAME")
                    {
                        if (objectName.Count == 2)
                        {
                            objectPrefix = string.Empty;
                            objectSuffix = objectName[1];
                        }
                        else
                        {
                            objectPrefix = objectName[1];
                            objectSuffix = objectName[2];
                        }
                    }
                    else
                    {
                        // A function expression resolves to the column of the calculated entry
                        // whose name list is identical.
                        if (objectName[0] == "function")
                        {
                            foreach (object obj in columns)
                            {
                                CalculatedColumn calculatedColumn = obj as CalculatedColumn;
                                if (calculatedColumn != null && ObjectNamesEqual(objectName, calculatedColumn.ObjectName))
                                {
                                    columnObject = calculatedColumn.ColumnObject;
                                    break;
                                }
                            }
                            return columnObject;
                        }
                        else if (objectName[0] == "BIND_VAR")
                        {
                            return null;
                        }                        
                    }

                    if (objectSuffix == "*")
                    {
                        foreach (TableObject tobj in model.DiagramControl.Tables)
                        {
                            columnObject = tobj.Columns.Find(model.Connection.Scheme.Unquote(model.Connection, objectSuffix, true));
                            if (columnObject != null)
                                break;
                        }
                    }

                    QueryBuilderControl queryBuilderControl = model;
                    // Climbs ParentModel links until a table matches or the top model is reached.
                    // Example: ["e","salary"] inside a subquery, where e is an alias in the outer
                    // query, resolves to the outer table.
                    while (true)
                    {
                        tableObject = queryBuilderControl.DiagramControl.Tables.FindByAlias(objectPrefix);
                        if (tableObject == null)
                        {
                            tableObject = queryBuilderControl.DiagramControl.Tables.FindByAlias(queryBuilderControl.Connection.Scheme.Unquote(model.Connection, objectPrefix, true));
                            if (tableObject == null)
                            {
                                tableObject = queryBuilderControl.DiagramControl.Tables.Find(objectPrefix);
                                if (tableObject == null)
                                    tableObject = queryBuilderControl.DiagramControl.Tables.Find(model.Connection.Scheme.Unquote(queryBuilderControl.Connection, objectPrefix, true));
                            }
                        }
                        if (tableObject != null || queryBuilderControl.ParentModel == null)
                            break;
                        queryBuilderControl = queryBuilderControl.ParentModel;
                    }
                    if (tableObject == null)
                    {
                        if (markupNode)
                            MarkupNode(node, string.Format("{0}", objectPrefix), Global.GetString(typeof(ReverseEngineerSql), "Unknown table name."), model, this);
                    }
                    else
                    {
                        columnObject = tableObject.Columns.Find(model.Connection.Scheme.Unquote(model.Connection, objectSuffix, true));
                        if (columnObject != null)
                        {
                            if (allColumns)
                            {
                                foreach (object obj in columns)
                                {
                                    CalculatedColumn calculatedColumn = obj as CalculatedColumn;
                                    if (calculatedColumn != null && calculatedColumn.ColumnObject.Table == columnObject.Table)
                                    {
                                        if (calculatedColumn.Parameters != null && calculatedColumn.Parameters.Count > 0)
                                        {
                                            ColumnObject testColumnObject = FindColumnInModel(calculatedColumn.Parameters[0], null, model, false);
                                            if (testColumnObject == columnObject)
                                            {
                                                columnObject = calculatedColumn.ColumnObject;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (node != null)
                    {
                        if (markupNode && columnObject == null && !allColumns)
                            MarkupNode(node, string.Format("{0}.{1}", objectPrefix, objectSuffix), Global.GetString(typeof(ReverseEngineerSql), "Unknown column name."), model, this);
                    }

                }
            }
            return columnObject;
        }

        /// <summary>
        /// Pops the join type pushed by TableReference. The stack must not be empty. Left, right
        /// and full variants map with or without the _outer suffix; any other type gives None.
        /// </summary>
        private RelationType GetRelationType()
        {
            RelationType relationType = RelationType.None;
            string joinType = joinsStack.Pop();
            switch (joinType)
            {
                case "inner":
                    relationType = RelationType.InnerJoin;
                    break;
                case "left_outer":
                case "left":
                    relationType = RelationType.LeftJoin;
                    break;
                case "full_outer":
                case "full":
                    relationType = RelationType.FullJoin;
                    break;
                case "right_outer":
                case "right":
                    relationType = RelationType.RightJoin;
                    break;
            }
            return relationType;
        }

        /// <summary>
        /// Receives the first child of a JOIN_ON node but walks all of that node's children. The
        /// line and operator stacks live only for this one ON clause. The join type is applied to
        /// the last relation returned.
        /// </summary>
        private void AddJoinReference(XmlNode node, QueryBuilderControl model)
        {
            linesStack = new Stack<RelationLineObject>();
            expressionsStack = new Stack<string>();
            try
            {
                int offset = 0;
                RelationObject relation = null;
                foreach (XmlNode child in node.ParentNode.ChildNodes)
                {
                    relation = AddJoinExpression(child, model);
                    offset++;
                }
                // offset ends as the child count, so at most one fewer line/operator pair is
                // combined, which matches the connectors between siblings.
                AddJoinCriteria(model, offset - 1);
                RelationType joinRelationType = GetRelationType();
                if (relation != null)
                    relation.RelationType = joinRelationType;
            }
            finally
            {
                linesStack.Clear();
                linesStack = null;
                expressionsStack.Clear();
                expressionsStack = null;
            }
        }

        /// <summary>
        /// A comparison node becomes a relation line. A logical node pushes its category, recurses,
        /// then lets AddJoinCriteria mark OR lines. Every result, null included, is pushed to
        /// relationStack.
        /// </summary>
        private RelationObject AddJoinExpression(XmlNode node, QueryBuilderControl model)
        {
            RelationObject relation = null;
            RelationLineObject line;
            string cat = node.Attributes["cat"].Value;
            if (IsOperator(cat)) // where salary = 10
            {
                relation = GetRelation(node, model, out line);
                linesStack.Push(line);
            }
            else // operator
            {
                expressionsStack.Push(cat);
                int offset = 0;
                foreach (XmlNode child in node.ChildNodes)
                {
                    relation = AddJoinExpression(child, model);
                    offset++;
                }
                AddJoinCriteria(model, offset - 1);
            }
            relationStack.Push(relation);
            return relation;
        }

        /// <summary>
        /// Pops up to stackLimit line/operator pairs and marks the line OR when its operator is
        /// "or". Example: ON a.x=b.x OR a.y=b.y pushes "or" and two lines; the limit of 1 marks the
        /// second line OR.
        /// </summary>
        private void AddJoinCriteria(QueryBuilderControl model, int stackLimit)
        {
            while (stackLimit > 0 && linesStack.Count > 0 && expressionsStack.Count > 0)
            {
                stackLimit--;
                RelationLineObject line = linesStack.Pop();
                string relationType = expressionsStack.Pop();
                if (relationType == "or")
                    line.LogicalOperator = LogicalOperator.Or;
            }
        }

        /// <summary>
        /// The comparison's first and last children are the two operands. An operand without
        /// children, such as a literal, is reported, and null is returned unless both operands are
        /// names.
        /// </summary>
        private RelationObject GetRelation(XmlNode parentNode, QueryBuilderControl model, out RelationLineObject line)
        {
            line = null;
            XmlNode leftFirst = parentNode.FirstChild.FirstChild; //QNAME or FUNCTION_CALL

            XmlNode leftLast = parentNode.FirstChild.LastChild; //QNAME or LITERAL
            XmlNode rightFirst = parentNode.LastChild.FirstChild; //QNAME or FUNCTION_CALL
            XmlNode rightLast = parentNode.LastChild.LastChild; //QNAME or LITERAL

            if (leftFirst == null)
            {
                string text = "";
                string errText = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax in join.");
                if (parentNode.FirstChild.Name == "LITERAL")
                {
                    text = parentNode.FirstChild.Attributes[0].Value;
                    errText = Global.GetString(typeof(ReverseEngineerSql), "Unsupported literal in join.");
                }
                MarkupNode(parentNode, text, errText, model, this);
            }

            if (rightFirst == null)
            {
                string text = "";
                string errText = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax in join.");
                if (parentNode.LastChild.Name == "LITERAL")
                {
                    text = parentNode.LastChild.Attributes[0].Value;
                    errText = Global.GetString(typeof(ReverseEngineerSql), "Unsupported literal in join.");
                }
                MarkupNode(parentNode, text, errText, model, this);
            }

            if (leftFirst == null || rightFirst == null)
                return null;

            List<string> leftName = BuildTableName(parentNode.FirstChild, model, this);
            List<string> rightName = BuildTableName(parentNode.LastChild, model, this);
            // Heterogeneous joins accept at most two name parts per side, alias and column. More
            // parts raise an exception naming the column.
            if (model.Connection.Capabilities.Heterogeneous)
            {
                if (leftName.Count <= 2)
                    AddColumnName(leftName[0], ObjectName(leftName), GetAliasName(parentNode.FirstChild, model), parentNode.FirstChild);
                else
                    throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query", ObjectName(leftName)), model.Connection);

                if (rightName.Count <= 2)
                    AddColumnName(rightName[0], ObjectName(rightName), GetAliasName(parentNode.LastChild, model), parentNode.LastChild);
                else
                    throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query", ObjectName(rightName)), model.Connection);
            }
            else
            {
                AddColumnName(SchemaName(leftName, model.Connection, false), ObjectName(leftName), GetAliasName(parentNode.FirstChild, model), parentNode.FirstChild);
                AddColumnName(SchemaName(rightName, model.Connection, false), ObjectName(rightName), GetAliasName(parentNode.LastChild, model), parentNode.LastChild);
            }

            ColumnObject columnObject1 = FindColumnInModel(leftName, parentNode.FirstChild, model);
            ColumnObject columnObject2 = FindColumnInModel(rightName, parentNode.LastChild, model);

            TableObject tableObject1 = null;
            TableObject tableObject2 = null;
            RelationObject relationObject = null;

            if (columnObject1 != null && columnObject2 != null)
            {
                tableObject1 = columnObject1.Table;
                tableObject2 = columnObject2.Table;

                if (tableObject1 != null && tableObject2 != null)
                {
                    List<RelationObject> tableObjectRelations1 = model.DiagramControl.Relations.GetTableRelations(tableObject1);
                    List<RelationObject> tableObjectRelations2 = model.DiagramControl.Relations.GetTableRelations(tableObject2);
                    // When both tables already have relations, a relation shared by both is
                    // reused, searched from each side. Otherwise a new relation is created with
                    // the condition taken from the comparison category.
                    if (tableObjectRelations1.Count > 0 && tableObjectRelations2.Count > 0)
                    {
                        //find relation of Primary-Foreign Key
                        foreach (RelationObject ro in tableObjectRelations1)
                        {
                            int index = tableObjectRelations2.IndexOf(ro);
                            if (index >= 0)
                            {
                                relationObject = tableObjectRelations2[index];
                                break;
                            }
                        }

                        //find relation of Foreign-Primary Key
                        if (relationObject == null)
                        {
                            foreach (RelationObject ro in tableObjectRelations2)
                            {
                                int index = tableObjectRelations1.IndexOf(ro);
                                if (index >= 0)
                                {
                                    relationObject = tableObjectRelations1[index];
                                    break;
                                }
                            }

                        }

                        //create new relation
                        if (relationObject == null)
                        {
                            relationObject = new RelationObject(tableObject1, tableObject2, new List<ColumnObject> { columnObject1 }, new List<ColumnObject> { columnObject2 });
                            model.DiagramControl.Relations.Add(relationObject);
                            relationObject.Lines[0].Condition = GetRelationCondition(parentNode.Attributes["cat"].Value);
                            relationObject.XmlNode = parentNode;
                            line = relationObject.Lines[0];
                        } 
                        // An existing column pair is removed and added again, so the returned line
                        // carries the current condition. A new relation also goes through this
                        // path.
                        if(relationObject.Columns1.Contains(columnObject1) && relationObject.Columns2.Contains(columnObject2))
                        {
                            relationObject.RemoveColumns(columnObject1, columnObject2);
                        }

                        line = relationObject.AddColumns(columnObject1, columnObject2, GetRelationCondition(parentNode.Attributes["cat"].Value));
                    }
                    else
                    {
                        relationObject = new RelationObject(tableObject1, tableObject2, new List<ColumnObject> { columnObject1 }, new List<ColumnObject> { columnObject2 });
                        model.DiagramControl.Relations.Add(relationObject);
                        relationObject.Lines[0].Condition = GetRelationCondition(parentNode.Attributes["cat"].Value);
                        relationObject.XmlNode = parentNode;
                        line = relationObject.Lines[0];
                    }
                }
            }

            // Unknown tables are marked on the operand's first node and unknown columns on its
            // last node.
            if (tableObject1 == null)
            {
                string s = NameListToString(leftName);
                MarkupNode(leftFirst, s, Global.GetString(typeof(ReverseEngineerSql), "Unknown table: {0}", s), model, this);
            }
            else if (columnObject1 == null)
            {
                string s = NameListToString(leftName);
                MarkupNode(leftLast, s, Global.GetString(typeof(ReverseEngineerSql), "Unknown column: {0}", s), model, this);
            }

            if (tableObject2 == null)
            {
                string s = NameListToString(rightName);
                MarkupNode(rightFirst, s, Global.GetString(typeof(ReverseEngineerSql), "Unknown table: {0}", s), model, this);
            }
            else if (columnObject2 == null)
            {
                string s = NameListToString(rightName);
                MarkupNode(rightLast, s, Global.GetString(typeof(ReverseEngineerSql), "Unknown column: {0}", s), model, this);
            }
            if (line != null && relationObject != null)
            {
                line.PointType2 = RelationLinePointType.ArrowSolid;
                relationObject.LineWidth = 1;
                relationObject.ShowCaption = true;
                // A relation that has notes in the persistent cache gets a notes image on its
                // line, except under unit tests.
                if (!Global.UnitTesting && Quest.PersistentCache.PersistentCache.Contains(model.GetRelationNotesId(relationObject), DimensionTypes.RangeCache))
                    line.SecondPointImage2 = Global.ImageList.Images[455];
            }
            return relationObject;
        }

        /// <summary>
        /// Categories listed in conditionsNames are comparisons. Everything else, such as "and" or
        /// "or", is treated as a logical operator.
        /// </summary>
        private bool IsOperator(string condition)
        {
            foreach (string s in conditionsNames)
                if (condition.Equals(s))
                    return true;
            return false;
        }

        /// <summary>
        /// Maps a category to its SQL symbol by parallel index, for example "ge" to "&gt;=". An
        /// unknown category is returned unchanged.
        /// </summary>
        private string ConvertOperator(string condition)
        {
            int index = 0;
            foreach (string s in conditionsNames)
            {
                if (s == condition)
                    return conditionsSymbols[index];
                index++;
            }
            return condition;
        }

        /// <summary>
        /// Reverse mapping. The first matching symbol wins, so "=" always gives "eq", never
        /// "outer_join".
        /// </summary>
        private string ConvertToOperator(string condition)
        {
            int index = 0;
            foreach (string s in conditionsSymbols)
            {
                if (s == condition)
                    return conditionsNames[index];
                index++;
            }
            return condition;
        }

        private string CategoryName(string categoryToken)
        {
            int index = 0;
            foreach (string s in catTokens)
            {
                if (s == categoryToken)
                    return catNames[index];
                index++;
            }
            return categoryToken;
        }

        /// <summary>
        /// Maps a set-operator token to the matching SetOperatorEnum name by index, for example
        /// "union_all" to UnionAll. An unknown token gives Union.
        /// </summary>
        private SetOperatorEnum ConvertSetOperator(string setOperator)
        {
            int index = catTokens.IndexOf(setOperator);
            if (index >= 0)
            {
                string op = setOperators[index];
                return (SetOperatorEnum)Enum.Parse(typeof(SetOperatorEnum), op);
            }
            return SetOperatorEnum.Union;
        }

        /// <summary>
        /// Only the six plain comparisons map to distinct conditions. Every other category,
        /// including "outer_join", gives Equal.
        /// </summary>
        private RelationCondition GetRelationCondition(string condition)
        {
            RelationCondition c = RelationCondition.Equal;
            switch (condition)
            {
                case "eq": c = RelationCondition.Equal;
                    break;
                case "ne": c = RelationCondition.NotEqual;
                    break;
                case "gt": c = RelationCondition.More;
                    break;
                case "lt": c = RelationCondition.Less;
                    break;
                case "le": c = RelationCondition.NotMore;
                    break;
                case "ge": c = RelationCondition.NotLess;
                    break;
            }

            return c;
        }

        /// <summary>
        /// An ALIAS sibling directly after the node takes precedence over an ALIAS among its own
        /// children. With neither, the result is empty.
        /// </summary>
        private string GetAliasName(XmlNode parentNode, QueryBuilderControl model)
        {
            string alias = string.Empty;
            if (parentNode.NextSibling != null && parentNode.NextSibling.Name == "ALIAS")
                alias = BuildAliasName(parentNode.NextSibling, model);
            else
            {
                foreach (XmlNode innerChild in parentNode.ChildNodes)
                {
                    if (innerChild.Name == "ALIAS")
                    {
                        alias = BuildAliasName(innerChild, model);
                        break;
                    }
                }
            }
            return alias;
        }

        /// <summary>
        /// When the alias node has several children, the value of the last one wins.
        /// </summary>
        private string BuildAliasName(XmlNode parentNode, QueryBuilderControl model)
        {
            string name = String.Empty;
            foreach (XmlNode childNode in parentNode.ChildNodes)
                name = childNode.Attributes["value"].Value;
            return name;
        }

        /// <summary>
        /// Flattens a name or expression node into a list of parts, recording each nested name in
        /// Columns on the way. Example: IDENTIFIER children e and salary give ["e","salary"]; a
        /// node with an identifier and a PARAM_LIST gets "function" inserted at the front and the
        /// parameters' parts appended.
        /// </summary>
        private List<string> BuildTableName(XmlNode parentNode, QueryBuilderControl model, ReverseEngineerSql engine)
        {
            List<string> name = new List<string>();
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name == "QNAME" || node.Name == "TYPE" || node.Name == "EXPR")
                {
                    List<string> tmp = BuildTableName(node, model, engine);
                    name.AddRange(tmp);
                    // Heterogeneous queries reject non-function names with more than two parts.
                    if (model.Connection.Capabilities.Heterogeneous)
                    {
                        if (tmp[0] == "function")
                            AddColumnName(SchemaName(tmp, model.Connection, false), ObjectName(tmp), GetAliasName(node, model), node);
                        else if(tmp.Count > 2)
                            throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query", ObjectName(tmp)), model.Connection);
                        else
                            AddColumnName(SchemaName(tmp, model.Connection, false), ObjectName(tmp), GetAliasName(node, model), node);
                    }
                    else
                        AddColumnName(SchemaName(tmp, model.Connection, false), ObjectName(tmp), GetAliasName(node, model), node);
                }
                else if (node.Name == "CASE_WHEN" || node.Name == "CASE_ELSE")
                {
                    // CASE branches are represented by their lowercased source text with all
                    // whitespace removed, so identical CASE expressions compare equal in
                    // ObjectNamesEqual.
                    if (name.Count == 0)
                        name.Add("function");
                    string t = GetEditorText(node, model).ToLower();
                    if (!string.IsNullOrEmpty(t))
                        t = System.Text.RegularExpressions.Regex.Replace(t, @"\s", "");
                    name.Add(t);
                }
                else if (node.Name == "PARAM_LIST")
                {
                    name.Insert(0, "function");
                    foreach (XmlNode paramNode in node.ChildNodes)
                    {
                        List<string> inner = BuildTableName(paramNode, model, engine);
                        foreach (string s in inner)
                            name.Add(s);
                    }
                }
                else if (node.Name == "BIND_VAR")
                {
                    // Bind variables contribute a marker plus the parent node's value, which
                    // FindColumnInModel recognises.
                    name.Add("BIND_VAR");
                    name.Add(parentNode.Attributes["value"].Value);
                }
                else if (node.Name == "KEEP")
                {
                    name.Add("KEEP");
                    name.Add(node.Attributes["mode"].Value);
                    List<string> tmp = BuildTableName(node.FirstChild, model, engine);
                    foreach (string s in tmp)
                        name.Add(s);
                }
                else if (node.Name == "OLAP_OVER" || node.Name == "ORDER_LIST" || node.Name == "ORDER_ITEM" || node.Name == "QUERY_PARTITION")
                {
                    name.Add(node.Name);
                    List<string> tmp = BuildTableName(node, model, engine);
                    foreach (string s in tmp)
                        name.Add(s);
                }
                else if (node.Name == "COMMENT")
                {
                }
                else if (node.Name == "#text")
                {
                }
                else
                {
                    // A node with no value attribute is marked unsupported, and scanning of its
                    // siblings stops.
                    XmlAttribute att = node.Attributes["value"];
                    if (att == null)
                    {
                        string text = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax.");
                        MarkupNode(parentNode, text, text, model, engine);
                        break;
                    }
                    name.Add(node.Attributes["value"].Value);
                }
            }
            return name;
        }

        /// <summary>
        /// Takes the node's source text from the editor document when one exists, else from the
        /// model's stored text.
        /// </summary>
        private static string GetEditorText(XmlNode node, QueryBuilderControl model)
        {
            if (model == null) return string.Empty;
            NodePosition nodePosition = new NodePosition(node);
            if (model.HasEditorControl)
                return model.EditorControl.Editor.Document.GetSubstring(nodePosition.Offset, nodePosition.Size);
            else
                return (model.EditorText.Substring(nodePosition.Offset, nodePosition.Size));
        }

        private static bool ConnectionHasOwner(IConnection connection)
        {
            return connection.Capabilities.HasOwner;
        }

        /// <summary>
        /// Returns the schema part, or the connection's last schema when the name is too short.
        /// Example with owners: ["s","o","t"] gives "s", while ["o","t"] gives LastSchema. The
        /// heterogeneous offset skips the leading connection part.
        /// </summary>
        private string SchemaName(List<string> objectName, IConnection connection, bool heterogeneous)
        {
            int storeOffset = heterogeneous ? 1 : 0;
            if (ConnectionHasOwner(connection))
            {
                if (objectName.Count < 3 + storeOffset)
                    return connection.LastSchema;
            }
            else if (objectName.Count < 2 + storeOffset)
                return connection.LastSchema;
            return objectName[0+storeOffset];
        }

        /// <summary>
        /// The last part is the object name; the list must not be empty.
        /// </summary>
        private string ObjectName(List<string> objectName)
        {
            return objectName[objectName.Count - 1];
        }

        /// <summary>
        /// Joins parts with dots, for example ["a","b"] gives "a.b".
        /// </summary>
        private static string NameListToString(List<string> nameList)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string name in nameList)
                sb.AppendFormat("{0}.", name);
            return sb.ToString().TrimEnd(new char[] { '.' });
        }

        /// <summary>
        /// Rebuilds call text from a flattened function list, skipping BIND_VAR markers. Example:
        /// ["function","substr","name","1","3"] gives "substr(name, 1, 3)", with one closing
        /// parenthesis per "function" marker.
        /// </summary>
        private string FunctionString(List<string> objectName)
        {
            if (objectName[0] == "function")
            {
                bool comma = false;
                StringBuilder sb = new StringBuilder();
                bool funcNotParam = false;
                int funcCount = 0;
                foreach (string s in objectName)
                {
                    if (s != "BIND_VAR")
                    {
                        if (s == "function")
                        {
                            funcCount++;
                            funcNotParam = true;
                        }
                        else
                        {
                            if (funcNotParam)
                            {
                                sb.Append(s);
                                sb.Append("(");
                            }
                            else
                            {
                                if (comma)
                                    sb.Append(", ");
                                comma = true;
                                sb.Append(s);
                            }
                            funcNotParam = false;
                        }
                    }
                }
                if (funcCount > 0)
                    sb.Append("".PadLeft(funcCount++, ')'));

                return sb.ToString();
            }
            return objectName[objectName.Count - 1];
        }

        private void WhereReference(XmlNode parentNode, QueryBuilderControl model)
        {
            if (parentNode != null)
                AddWhereCondition(parentNode, model, QueryBuilderControl.SubqueryType.WhereClause);
        }

        /// <summary>
        /// Replaces the model's WHERE or HAVING clause object. The condition tree is rebuilt from
        /// the node, and any text left over becomes a new global clause object recorded in
        /// globalClauseList.
        /// </summary>
        private void AddWhereCondition(XmlNode parentNode, QueryBuilderControl model, QueryBuilderControl.SubqueryType subQueryType)
        {
            SubQueryObject subQueryObject = null;
            if (subQueryType == QueryBuilderControl.SubqueryType.WhereClause)
                subQueryObject = model.GetGlobalWhereClause();
            else if (subQueryType == QueryBuilderControl.SubqueryType.HavingClause)
                subQueryObject = model.GetGlobalHavingClause();

            if (subQueryObject != null)
            {
                model.DiagramControl.Objects.Remove(subQueryObject);
                subQueryObject.Dispose();
            }
            WhereClauseNode whereClauseNode = new WhereClauseNode();
            if (model.IsHeterogeneousQuery)
                whereClauseNode.ConnectionHeterogeneous = model.Connection;
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                AddWhereExpression1(node, whereClauseNode, model, subQueryType);
            }
            string whereClauseText = whereClauseNode.ToString();
            if (!String.IsNullOrEmpty(whereClauseText))
            {
                subQueryObject = null;
                if (subQueryType == QueryBuilderControl.SubqueryType.WhereClause)
                    subQueryObject = model.GlobalWhereClause();
                else if (subQueryType == QueryBuilderControl.SubqueryType.HavingClause)
                    subQueryObject = model.GlobalHavingClause();

                subQueryObject.Text = whereClauseText;
                model.DiagramControl.Objects.Add(subQueryObject);
                globalClauseList.Add(subQueryObject);
            }

            if (whereJoinAdded && model.ParentDocumentForm != null)
                model.ParentDocumentForm.AnsiJoins = false;
        }

        /// <summary>
        /// A comparison becomes a grid criterion or a global clause, or, when it compares two
        /// columns outside join syntax, a diagram relation. Logical operators add a child node and
        /// recurse for each operand.
        /// </summary>
        private void AddWhereExpression1(XmlNode node, WhereClauseNode whereClauseNode, QueryBuilderControl model, QueryBuilderControl.SubqueryType subQueryType)
        {
            XmlAttribute att = node.Attributes["cat"];
            if (att != null)
            {
                string cat = att.Value;
                if (IsOperator(cat)) // where salary = 10
                {
                    object obj = BuildWhereClause(node, model, out DataColumn dataColumn, subQueryType);
                    if (obj == null)
                    {
                        var s = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax in WHERE clause.");
                        MarkupNode(node, s, s, model, this);
                        return;
                    }

                    if (obj is WhereClauseRelation wcr)
                    {
                        WhereClauseClass whereClauseClass = wcr.WhereClauseClass;
                        // A two-column comparison that is not a LIKE pattern or a BETWEEN becomes
                        // a relation when the query has no joins. The empty clause node is then
                        // removed from its parent.
                        if (!HasJoins && whereClauseClass.LikeType == WhereClauseClass.LikeEnum.None && whereClauseClass.Column1 != null
                                && whereClauseClass.Column2 == null)
                        {
                            whereJoinAdded = true;
                            RelationObject relationObject = model.DiagramControl.Relations.Find(
                                whereClauseClass.ColumnObj, whereClauseClass.Column1);
                            if (relationObject == null)
                                AddRelationObject(wcr, model);

                            if (whereClauseNode.Parent != null && whereClauseNode.ClauseList.Count == 0)
                                whereClauseNode.Parent.ClauseList.Remove(whereClauseNode);
                        }
                        else
                        {
                            whereClauseNode.ClauseList.Add(obj);
                        }
                    }
                    else if (obj is SubQueryObject)
                    {
                        whereClauseNode.ClauseList.Add(obj);
                    }
                }
                else // operator
                {
                    WhereClauseLogicEnum logicalOperator = WhereClauseLogicEnum.And;
                    if (cat == "or")
                        logicalOperator = WhereClauseLogicEnum.Or;
                    if (node.ChildNodes.Count > 0)
                    {
                        WhereClauseNode node1 = new WhereClauseNode(whereClauseNode, logicalOperator);
                        if (model.IsHeterogeneousQuery)
                            whereClauseNode.ConnectionHeterogeneous = model.Connection;
                        whereClauseNode.ClauseList.Add(node1);
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            // If the previous child's node was removed after becoming a relation,
                            // a fresh node is created. Example: WHERE a.id=b.id AND a.x=1 becomes
                            // a relation plus a node holding only a.x=1.
                            if (!whereClauseNode.ClauseList.Contains(node1))
                            {
                                node1 = new WhereClauseNode(whereClauseNode, logicalOperator);
                                whereClauseNode.ClauseList.Add(node1);
                            }
                            AddWhereExpression1(child, node1, model, subQueryType);
                        }
                    }
                }
            }
            else
            {
                var s = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax in WHERE clause.");
                MarkupNode(node, s, s, model, this);
            }
        }

        /// <summary>
        /// The condition was stored as a SQL symbol, so it is converted back to its category before
        /// the relation condition is looked up. The join type comes from the outer-join marker.
        /// </summary>
        private void AddRelationObject(WhereClauseRelation whereClauseRelation, QueryBuilderControl model)
        {
            WhereClauseClass whereClauseClass = whereClauseRelation.WhereClauseClass;
            ColumnObject columnObject = whereClauseClass.ColumnObj;
            ColumnObject columnObject1 = whereClauseClass.Column1;
            string condition = ConvertToOperator(whereClauseClass.Condition);
            RelationCondition rc = GetRelationCondition(condition);
            List<ColumnObject> columnList = new List<ColumnObject>();
            columnList.Add(columnObject);
            List<ColumnObject> columnList1 = new List<ColumnObject>();
            columnList1.Add(columnObject1);
            RelationObject relationObject = new RelationObject(columnObject.Table, columnObject1.Table, columnList, columnList1);
            model.DiagramControl.Relations.Add(relationObject);
            relationObject.LineWidth = 1;
            relationObject.ShowCaption = true;
            relationObject.RelationType = whereClauseRelation.RelationType;
            foreach (RelationLineObject lllines in relationObject.Lines)
            {
                lllines.Condition = rc;
                lllines.PointType2 = RelationLinePointType.ArrowSolid;
            }
        }

        /// <summary>
        /// Gathers a comparison's operands into name lists, literals and source values, then fills
        /// a WhereClauseClass for the grid. It falls back to a global clause when the first operand
        /// is not a resolvable column or the operand count is too small. Returns null when no grid
        /// column can be found.
        /// </summary>
        private object BuildWhereClause(XmlNode node, QueryBuilderControl model, out DataColumn dataColumn, QueryBuilderControl.SubqueryType subQueryType)
        {
            object result = null;
            dataColumn = null;
            string cat = node.Attributes["cat"].Value;
            List<string> name1 = new List<string>();
            List<XmlNode> nodeForParseInfo = new List<XmlNode>();
            List<string> constList = new List<string>();
            List<string> typeList = new List<string>();
            List<string> literal = new List<string>();
            List<List<string>> names = new List<List<string>>();
            QueryBuilderControl subModel = null;
            XmlNode subQueryNode = null;
            string constant = string.Empty;
            string comp = string.Empty;
            RelationType relationType = RelationType.InnerJoin;

            if (node.Name == "EXPR" && node.Attributes["cat"].Value == "outer_join")
            {
                if (node.Attributes["type"].Value == "left")
                {
                    relationType = RelationType.LeftJoin;
                }
                else if (node.Attributes["type"].Value == "right")
                {
                    relationType = RelationType.RightJoin;
                }
            }

            bool isSubQuery = false;

            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "QNAME")
                {
                    // In visible mode column operands become name lists. In hidden mode they are
                    // only recorded as column names, with the same part-count rules as
                    // AddTableColumn.
                    if (!this.hidden)
                    {
                        name1 = BuildTableName(subNode, model, this);
                        names.Add(name1);
                        nodeForParseInfo.Add(subNode);
                        constList.Add(subNode.Attributes["value"].Value);
                    }
                    else
                    {
                        string qualifier = string.Empty;
                        string column = string.Empty;

                        switch (subNode.ChildNodes.Count)
                        {
                            case 1:
                                XmlAttribute xmlAttribute = subNode.ChildNodes[0].Attributes["value"];
                                if(xmlAttribute != null)
                                {
                                    column = xmlAttribute.Value;
                                    columns.Add(new ColumnName(qualifier, column, GetAliasName(subNode, model), subNode.ChildNodes[0]));
                                }
                                break;
                            case 2:
                                if (subNode.LastChild.Name == "PARAM_LIST")
                                {
                                    GetFunctionColumn(subNode, model);
                                }
                                else
                                {
                                    qualifier = subNode.ChildNodes[0].Attributes["value"].Value;
                                    column = subNode.ChildNodes[1].Attributes["value"].Value;
                                    columns.Add(new ColumnName(qualifier, column, GetAliasName(subNode, model), subNode));
                                    AddColumnName(qualifier, column, GetAliasName(subNode, model), subNode);
                                }
                                break;
                            case 3:
                                if (subNode.LastChild.Name == "PARAM_LIST" ||
                                        subNode.ChildNodes[1].Name == "PARAM_LIST")
                                {
                                    GetFunctionColumn(subNode, model);
                                }
                                else
                                {
                                    qualifier = subNode.ChildNodes[1].Attributes["value"].Value;
                                    column = subNode.ChildNodes[2].Attributes["value"].Value;
                                    if (model.Connection.Capabilities.Heterogeneous)
                                        throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query", column), model.Connection);

                                    columns.Add(new ColumnName(qualifier, column, GetAliasName(subNode, model), subNode));
                                    AddColumnName(qualifier, column, GetAliasName(subNode, model), subNode);
                                }
                                break;
                            case 4:
                                if (subNode.LastChild.Name == "PARAM_LIST" ||
                                        subNode.ChildNodes[1].Name == "PARAM_LIST")
                                {
                                    GetFunctionColumn(subNode, model);
                                }
                                else
                                {
                                    qualifier = subNode.ChildNodes[2].Attributes["value"].Value;
                                    column = subNode.ChildNodes[3].Attributes["value"].Value;
                                    if (model.Connection.Capabilities.Heterogeneous)
                                        throw new DatabaseException(Global.GetString(typeof(ReverseEngineerSql), "Column {0} is not prefixed with an alias which is required for a heterogeneous query", column), model.Connection);
                                    columns.Add(new ColumnName(qualifier, column, GetAliasName(subNode, model), subNode));
                                    AddColumnName(qualifier, column, GetAliasName(subNode, model), subNode);
                                }
                                break;
                            default:
                                GetFunctionColumn(subNode, model);
                                break;
                        }
                    }
                }

                if (subNode.Name == "LITERAL")
                {
                    comp = "";
                    XmlAttribute xmlAttribute = subNode.Attributes["type"];
                    if (xmlAttribute != null)
                        comp = xmlAttribute.Value;
                    typeList.Add(comp);
                    constant = subNode.Attributes["value"].Value;
                    literal.Add(constant);
                    constList.Add(constant);
                    List<string> nameList = new List<string>();
                    // Literals are stored with an internal marker, so FindColumnInModel returns
                    // null for them and they are treated as constants.
                    nameList.Add("internal_LITERAL");
                    nameList.Add(constant);
                    names.Add(nameList);
                    nodeForParseInfo.Add(subNode);
                }

                if (subNode.Name == "EXPR" && subNode.Attributes["cat"].Value == "list")
                {
                    foreach (XmlNode expr in subNode.ChildNodes)
                    {
                        comp = "";
                        XmlAttribute xmlAttribute = expr.Attributes["type"];
                        if (xmlAttribute != null)
                            comp = xmlAttribute.Value;
                        typeList.Add(comp);

                        constant = expr.Attributes["value"].Value;
                        literal.Add(constant);
                    }
                }
                if (subNode.Name == "EXPR" && subNode.Attributes["cat"].Value == "query")
                {
                    // A subquery operand is diagrammed as a sub-model of the given clause type,
                    // sharing errors and global clauses. Scanning stops at it.
                    isSubQuery = true;

                    subModel = new QueryBuilderControl(ConvertOperator(cat));
                    subModel.ParentModel = model;
                    subModel.subQueryType = subQueryType;
                    subQueryNode = subNode.ParentNode;
                    ReverseEngineerSql reverseEngineerSql = new ReverseEngineerSql(subModel, subQueryNode, tableErrorList, globalClauseList, hidden);
                    columnNames.AddRange(reverseEngineerSql.Columns);
                    tableNames.AddRange(reverseEngineerSql.Tables);
                    break;
                }

                if (subNode.Name == "EXPR" && subNode.Attributes["cat"].Value == "outer_join")
                {
                    name1 = BuildTableName(subNode, model, this);
                    names.Add(name1);
                    nodeForParseInfo.Add(subNode);
                    constList.Add(subNode.FirstChild.Attributes["value"].Value);
                    // The outer-join marker decides direction by position: on the first operand it
                    // gives RightJoin, and after another operand it gives LeftJoin.
                    relationType = RelationType.RightJoin;
                    if (constList.Count > 1)
                        relationType = RelationType.LeftJoin;
                }
            }
            ColumnObject columnObject = null;
            if (names.Count > 0 && names[0][0] != "function")
            {
                columnObject = FindColumnInModel(names[0], node, model);
                // A column that already holds a subquery of this clause type cannot take another
                // criterion, so the comparison becomes a global clause instead.
                if (columnObject != null && !ColumnCanAcceptSubQuery(columnObject.SubQueries, subQueryType))
                    columnObject = null;
            }
            if (columnObject != null)
            {
                if (!isSubQuery)
                {
                    dataColumn = GetFirstDataColumnByName(columnObject, model);
                    if (dataColumn != null)
                    {
                        GridColumnWithTagClass gridColumnWithTag = model.GetGridColumnForDataColumn(dataColumn);
                        WhereClauseClass whereClauseClass = new WhereClauseClass();
                        whereClauseClass.GridColumn = gridColumnWithTag;
                        whereClauseClass.Condition = ConvertOperator(cat);
                        whereClauseClass.SqlEngine = model.SqlEngine(connection);
                        whereClauseClass.OperandType1 = WhereClauseClass.OperandType.Constant;
                        whereClauseClass.Constant1 = constant;
                        WhereClauseRelation wcr = new WhereClauseRelation(whereClauseClass, relationType);
                        List<string> nameList = names[0];
                        whereClauseClass.CaseInsensitive = (nameList[0] == "function" && String.Compare(nameList[1], "upper", true) == 0);
                        switch (cat)
                        {
                            case "eq":
                            case "ne":
                            case "gt":
                            case "lt":
                            case "le":
                            case "ge":
                            case "outer_join":
                                if (names.Count < 2)
                                    return AddGlobalClause(node, model, subQueryType);
                                whereClauseClass.OperandType1 = WhereClauseClass.OperandType.Column;
                                whereClauseClass.Column1 = FindColumnInModel(names[1], nodeForParseInfo[1], model);
                                // The second operand is a constant when it is not a column or has
                                // four or more parts. When both sides use UPPER, the wrapper is
                                // cut from the constant: UPPER('x') (length 10) becomes 'x'
                                // through Substring(6, 3).
                                if (whereClauseClass.Column1 == null || names[1].Count >= 4)
                                {
                                    whereClauseClass.OperandType1 = WhereClauseClass.OperandType.Constant;
                                    whereClauseClass.Constant1 = constList[1];
                                    nameList = names[1];
                                    if (names[1].Count > 1 && names[1][0] == "function" && whereClauseClass.CaseInsensitive &&
                                            String.Compare(names[1][1], "upper", true) == 0)
                                        whereClauseClass.Constant1 = constList[1].Substring(6, constList[1].Length - 7);
                                }
                                if(whereClauseClass.CaseInsensitive && nameList.Count > 1 && nameList[0] == "function" && !(String.Compare(nameList[1], "upper", true) == 0))
                                    whereClauseClass.CaseInsensitive = false;
                                
                                break;
                            case "between":
                            case "not_between":
                                // BETWEEN needs the column and both bounds. Each bound is a
                                // column, or else a constant taken from its function text or last
                                // name part.
                                if (names.Count < 3)
                                    return AddGlobalClause(node, model, subQueryType);
                                whereClauseClass.OperandType1 = WhereClauseClass.OperandType.Column;
                                whereClauseClass.OperandType2 = WhereClauseClass.OperandType.Column;
                                whereClauseClass.Column1 = FindColumnInModel(names[1], node, model);
                                if (whereClauseClass.Column1 == null)
                                {
                                    whereClauseClass.OperandType1 = WhereClauseClass.OperandType.Constant;
                                    if (names[1][0] == "function")
                                    {
                                        whereClauseClass.Constant1 = FunctionString(names[1]);
                                    }
                                    else
                                    {
                                        whereClauseClass.Constant1 = ObjectName(names[1]);
                                    }
                                }
                                whereClauseClass.Column2 = FindColumnInModel(names[2], node, model);
                                if (whereClauseClass.Column2 == null)
                                {
                                    whereClauseClass.OperandType2 = WhereClauseClass.OperandType.Constant;
                                    if (names[2][0] == "function")
                                    {
                                        whereClauseClass.Constant2 = FunctionString(names[2]);
                                    }
                                    else
                                    {
                                        whereClauseClass.Constant2 = ObjectName(names[2]);
                                    }
                                }
                                break;
                            case "in":
                            case "not_in":
                                // IN lists become comma-joined literals, for example 1,2,3.
                                whereClauseClass.Constant1 = CommaList(literal);
                                break;
                            case "like":
                            case "not_like":
                                // The % position selects the LIKE kind: %ab% gives AroundLike, %ab
                                // gives Right, ab% gives Left. The % signs are then trimmed from
                                // the constant.
                                if (!constant.Contains("%"))
                                    whereClauseClass.LikeType = WhereClauseClass.LikeEnum.None;
                                else if (constant.StartsWith("%") && constant.EndsWith("%"))
                                    whereClauseClass.LikeType = WhereClauseClass.LikeEnum.AroundLike;
                                else if (constant.StartsWith("%"))
                                    whereClauseClass.LikeType = WhereClauseClass.LikeEnum.Right;
                                else if (constant.EndsWith("%"))
                                    whereClauseClass.LikeType = WhereClauseClass.LikeEnum.Left;
                                whereClauseClass.Constant1 = whereClauseClass.Constant1.Trim(new char[] { '%' });
                                break;
                        }

                        result = wcr;
                    }
                }
                else
                {
                    result = AddGlobalClause(node, model, subQueryType);
                }
            }
            else
            {
                result = AddGlobalClause(node, model, subQueryType);
            }
            return result;
        }

        /// <summary>
        /// Copies the node's source text from the top model's editor. Everything from the first
        /// "--" onward is cut, so a trailing line comment is dropped. A node without offset and
        /// size yields an empty clause.
        /// </summary>
        private SubQueryObject AddGlobalClause(XmlNode parentNode, QueryBuilderControl model, QueryBuilderControl.SubqueryType subqueryType)
        {
            SubQueryObject subQueryObject = new SubQueryObject();
            XmlAttribute offset = parentNode.Attributes["offset"];
            XmlAttribute size = parentNode.Attributes["size"];
            if (offset != null && size != null)
            {
                subQueryObject.Text += GetEditorText(parentNode, GetTopModel(model));
                int commentIndex = subQueryObject.Text.IndexOf("--");
                if (commentIndex >= 0)
                    subQueryObject.Text = subQueryObject.Text.Remove(commentIndex);
            }
            return subQueryObject;
        }

        private void AddGlobalClause(WhereClauseClass whereClauseClass, string andor, QueryBuilderControl model, QueryBuilderControl.SubqueryType subqueryType)
        {
            SubQueryObject subQueryObject = null;
            if (subqueryType == QueryBuilderControl.SubqueryType.WhereClause)
                subQueryObject = model.GlobalWhereClause();
            else if (subqueryType == QueryBuilderControl.SubqueryType.HavingClause)
                subQueryObject = model.GlobalHavingClause();
            subQueryObject.Text += whereClauseClass.WhereClause;
            int commentIndex = subQueryObject.Text.IndexOf("--");
            if (commentIndex >= 0)
                subQueryObject.Text = subQueryObject.Text.Remove(commentIndex);
            model.DiagramControl.Objects.Add(subQueryObject);
            globalClauseList.Add(subQueryObject);
        }

        private ColumnObject GetFirstColumn(bool checkedColumns, QueryBuilderControl model, QueryBuilderControl.SubqueryType subQueryType)
        {
            ColumnObject columnObject = null;
            foreach (object obj in columns)
            {
                ColumnObject candidate = obj as ColumnObject;
                if (candidate != null && ColumnCanAcceptSubQuery(candidate.SubQueries, subQueryType))
                {
                    columnObject = candidate;
                    break;
                }
            }
            if (columnObject == null)
                foreach (TableObject tableObject in model.DiagramControl.Tables)
                {
                    foreach (ColumnObject columnObj in tableObject.Columns)
                        if (columnObj.Tag is ITrl && ColumnCanAcceptSubQuery(columnObj.SubQueries, subQueryType))
                        {
                            if (checkedColumns)
                            {
                                if (!columnObj.Checked)
                                    continue;
                                else
                                {
                                    columnObject = columnObj;
                                    break;
                                }
                            }
                            else
                            {
                                columnObject = columnObj;
                                break;
                            }
                        }
                    if (columnObject != null)
                        break;
                }
            return columnObject;
        }

        private static bool ColumnCanAcceptSubQuery(SubQueryObjectCollection subQuerys)
        {
            if (subQuerys.Count < 2)
                return true;
            int whereClause = 0;
            int whereOrClause = 0;
            int havingClause = 0;
            foreach (SubQueryObject subQueryObject in subQuerys)
            {
                QueryBuilderControl subModel = subQueryObject.Tag as QueryBuilderControl;
                if (subModel != null)
                {
                    switch (subModel.SubQueryType)
                    {
                        case QueryBuilderControl.SubqueryType.WhereClause:
                            whereClause++;
                            break;
                        case QueryBuilderControl.SubqueryType.OrWhereClause:
                            whereOrClause++;
                            break;
                        case QueryBuilderControl.SubqueryType.HavingClause:
                            havingClause++;
                            break;
                    }
                }
                if (whereClause > 1)
                    return false;
                if (whereOrClause > 1)
                    return false;
                if (havingClause > 1)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Columns with fewer than two subqueries always accept. Otherwise the answer is false as
        /// soon as a subquery of the requested type is counted. Example: a column holding WHERE and
        /// HAVING subqueries refuses a HAVING criterion.
        /// </summary>
        private static bool ColumnCanAcceptSubQuery(SubQueryObjectCollection subQuerys, QueryBuilderControl.SubqueryType subqueryType)
        {
            if (subQuerys.Count < 2)
                return true;
            int whereClause = 0;
            int whereOrClause = 0;
            int havingClause = 0;
            foreach (SubQueryObject subQueryObject in subQuerys)
            {
                QueryBuilderControl subModel = subQueryObject.Tag as QueryBuilderControl;
                if (subModel != null)
                {
                    switch (subModel.SubQueryType)
                    {
                        case QueryBuilderControl.SubqueryType.WhereClause:
                            whereClause++;
                            break;
                        case QueryBuilderControl.SubqueryType.OrWhereClause:
                            whereOrClause++;
                            break;
                        case QueryBuilderControl.SubqueryType.HavingClause:
                            havingClause++;
                            break;
                    }
                }
                switch (subqueryType)
                {
                    case QueryBuilderControl.SubqueryType.WhereClause:
                        if (whereClause > 0)
                            return false;
                        break;
                    case QueryBuilderControl.SubqueryType.OrWhereClause:
                        if (whereOrClause > 0)
                            return false;
                        break;
                    case QueryBuilderControl.SubqueryType.HavingClause:
                        if (havingClause > 0)
                            return false;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Example: ["1","2"] gives "1,2"; an empty list gives an empty string.
        /// </summary>
        private string CommaList(List<string> literals)
        {
            literals.ToString();
            StringBuilder sb = new StringBuilder();
            foreach (string s in literals)
                sb.AppendFormat("{0},", s);
            return sb.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Clears grouping on all grid columns after the first and on every diagram column. It then
        /// groups each GROUP BY item that resolves, either to a calculated column (for functions)
        /// or to a table column. ROLLUP, GROUPING_SETS and CUBE are rejected.
        /// </summary>
        private void GroupByReference(XmlNode groupByNode, QueryBuilderControl model)
        {
            hasGroupBy = false;
            groupByOrder.Clear();
            if (groupByNode != null)
            {
                foreach (DataColumn dataColumn in model.CriteriaTable.Columns)
                {
                    if (dataColumn.Ordinal > 0)
                    {
                        GridColumnWithTagClass gridColumnWithTag = model.GetGridColumnForDataColumn(dataColumn);
                        gridColumnWithTag.Grouped = false;
                        model.UpdateGrouping(gridColumnWithTag);
                    }
                }
                foreach (TableObject tableObject in model.DiagramControl.Tables)
                {
                    foreach (ColumnObject columnObject in tableObject.Columns)
                    {
                        if (columnObject.Grouped)
                        {
                            columnObject.Grouped = false;
                            DataColumn dataColumn = GetDataColumnByName(columnObject, model);
                            if (dataColumn != null)
                            {
                                GridColumnWithTagClass gridColumnWithTag = model.GetGridColumnForDataColumn(dataColumn);
                                gridColumnWithTag.Grouped = false;
                                model.UpdateGrouping(gridColumnWithTag);
                            }
                        }
                    }
                }
                foreach (XmlNode node in groupByNode.ChildNodes)
                {
                    string error = Global.GetString(typeof(ReverseEngineerSql), "GROUP BY expressions must refer to column names that appear in the select list.");
                    string title = "GROUP BY";
                    if (node.Name == "ROLLUP" || node.Name == "GROUPING_SETS" || node.Name == "CUBE")
                    {
                        error = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax: Analytic features in the GROUP BY clause can not be visualized.");
                        MarkupNode(node, title, error, model, this);
                    }
                    else
                    {
                        List<string> objectName = BuildTableName(node, model, this);
                        ColumnObject columnObject = null;
                        if (objectName.Count > 0)
                        {
                            if (objectName[0] == "function")
                            {
                                foreach (object obj in columns)
                                {
                                    CalculatedColumn calculatedColumn = obj as CalculatedColumn;
                                    if (calculatedColumn != null && ObjectNamesEqual(objectName, calculatedColumn.ObjectName))
                                    {
                                        columnObject = calculatedColumn.ColumnObject;
                                        break;
                                    }
                                }
                                if (columnObject == null)
                                    MarkupNode(node, title, error, model, this);
                            }
                            else
                                columnObject = FindColumnInModel(objectName, node, model);
                        }
                        if (columnObject != null)
                        {
                            AddColumnName(columnObject.Table.Name, columnObject.Name, columnObject.Alias, node);
                            columnObject.Grouped = true;
                            DataColumn dataColumn = GetDataColumnByName(columnObject, model);
                            if (dataColumn != null)
                            {

                                try
                                {
                                    GridColumnWithTagClass gridColumnWithTag = model.GetGridColumnForDataColumn(dataColumn);
                                    gridColumnWithTag.Grouped = true;
                                    // UpdateGrouping's result goes into the group-by row. An
                                    // ArgumentException there is reported as a duplicate GROUP BY
                                    // column.
                                    model.CriteriaTable.Rows[model.RowIndexGroupBy][dataColumn] = model.UpdateGrouping(gridColumnWithTag);
                                }
                                catch (ArgumentException)
                                {
                                    error = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax: The GROUP BY clause contains duplicate columns and can not be visualized.");
                                    MarkupNode(node, title, error, model, this);
                                }
                                catch
                                {
                                    error = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax: The GROUP BY clause can not be visualized.");
                                    MarkupNode(node, title, error, model, this);
                                }

                            }
                        }
                        // Set even when the item failed to resolve, so a following HAVING is not
                        // also reported as lacking GROUP BY.
                        hasGroupBy = true;
                    }
                }
            }
        }

        /// <summary>
        /// Equal only when both lists are non-null, the same length and identical at each position,
        /// compared ordinally and case-sensitively.
        /// </summary>
        private bool ObjectNamesEqual(List<string> objectName1, List<string> objectName2)
        {
            if (objectName1 != null && objectName2 != null && objectName1.Count == objectName2.Count)
            {
                for (int i = 0; i < objectName1.Count; i++)
                    if (objectName1[i] != objectName2[i])
                        return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks for the column with occurrence index -1. When none exists, the column is added to
        /// the grid hidden.
        /// </summary>
        private DataColumn GetFirstDataColumnByName(ColumnObject columnObject, QueryBuilderControl model)
        {
            DataColumn result = model.GetDataColumnByColumnObject(columnObject, -1);
            if (result == null)
            {
                model.AddColumnToCriteriaGrid(columnObject);
                result = model.GetDataColumnByColumnObject(columnObject);
                if (result != null)
                    model.CriteriaTable.Rows[model.RowIndexVisible][result] = bool.FalseString;
            }
            return result;
        }

        /// <summary>
        /// Each call for the same column asks for the next occurrence: the first call uses index 0
        /// and the second uses index 1. A column not yet in the grid is added hidden.
        /// </summary>
        private DataColumn GetDataColumnByName(ColumnObject columnObject, QueryBuilderControl model)
        {
            int index = 0;

            if (groupByOrder.TryGetValue(columnObject, out index))
                groupByOrder[columnObject] = ++index;
            else
                groupByOrder[columnObject] = 0;

            DataColumn result = model.GetDataColumnByColumnObject(columnObject, index);
            if (result == null)
            {
                model.AddColumnToCriteriaGrid(columnObject);
                result = model.GetDataColumnByColumnObject(columnObject, index);
                if (result != null)
                    model.CriteriaTable.Rows[model.RowIndexVisible][result] = bool.FalseString;
            }
            return result;
        }


        /// <summary>
        /// Returns the outermost ancestor model, or the model itself when it has no parent.
        /// </summary>
        private QueryBuilderControl GetTopModel(QueryBuilderControl model)
        {
            QueryBuilderControl parentModel = model.ParentModel;
            while (parentModel != null && parentModel.ParentModel != null)
            {
                parentModel = parentModel.ParentModel;
            }
            if (parentModel != null)
                return parentModel;
            return model;
        }

        /// <summary>
        /// Runs after GroupByReference, so hasGroupBy reflects the current statement.
        /// </summary>
        private void HavingReference(XmlNode havingNode, QueryBuilderControl model)
        {
            if (havingNode != null)
            {
                AddWhereCondition(havingNode, model, QueryBuilderControl.SubqueryType.HavingClause);
                if (!hasGroupBy)
                {
                    string s = Global.GetString(typeof(ReverseEngineerSql), "HAVING clause without matching GROUP BY clause.");
                    MarkupNode(havingNode, s, s, model, this);
                }
            }
        }

        /// <summary>
        /// Clears ordering on all grid columns after the first, then applies each ORDER BY item.
        /// Items are resolved by name, by integer position (ORDER BY 2 uses
        /// CriteriaTable.Columns[2]), or by an alias or name from columnNames matched to a grid
        /// caption.
        /// </summary>
        private void OrderByReference(XmlNode orderByNode, QueryBuilderControl model)
        {
            groupByOrder.Clear();
            if (orderByNode != null)
            {
                foreach (DataColumn dataColumn in model.CriteriaTable.Columns)
                {
                    if (dataColumn.Ordinal > 0)
                        model.RemoveOrderBy(model.GetGridColumnForDataColumn(dataColumn));
                }
                foreach (XmlNode node in orderByNode.ChildNodes)
                {
                    // Items without an order attribute sort ascending; any value other than "asc"
                    // sorts descending.
                    string order = "asc";
                    XmlAttribute value = node.Attributes["order"];
                    if (value != null)
                        order = value.Value;
                    ColumnObject columnObject = null;
                    DataColumn dataColumn = null;
                    if (node.ChildNodes[0].Name == "QNAME")
                    {
                        List<string> objectName = BuildTableName(node.ChildNodes[0], model, this);
                        columnObject = FindColumnInModel(objectName, node, model);
                    }
                    else if (node.ChildNodes[0].Name == "LITERAL")
                    {
                        value = node.ChildNodes[0].Attributes["value"];
                        if (value != null)
                        {
                            int i = 0;
                            if (Int32.TryParse(value.Value, out i))
                            {
                                dataColumn = model.CriteriaTable.Columns[i];
                                GridColumnWithTagClass gridColumnWithTag = model.GetGridColumnForDataColumn(dataColumn);
                                columnObject = gridColumnWithTag.ColumnObject;
                            }
                            else
                            {
                                string name = string.Empty;
                                foreach (ColumnName columnName in columnNames)
                                {
                                    if (columnName.Alias == value.Value)
                                    {
                                        name = columnName.Name;
                                        break;
                                    }
                                    if (columnName.Name == value.Value)
                                    {
                                        name = columnName.Name;
                                        break;
                                    }
                                }
                                if (!string.IsNullOrEmpty(name))
                                {
                                    foreach (DataColumn datCol in model.CriteriaTable.Columns)
                                    {
                                        if (string.Compare(datCol.Caption, name, true) == 0)
                                        {
                                            dataColumn = datCol;
                                            GridColumnWithTagClass gridColumnWithTag = model.GetGridColumnForDataColumn(dataColumn);
                                            columnObject = gridColumnWithTag.ColumnObject;
                                            break;
                                        }
                                    }
                                }
                            }                                                       
                        }
                    }

                    if (columnObject != null)
                    {
                        AddColumnName(columnObject.Table.Name, columnObject.Name, columnObject.Alias, node);
                        columnObject.Sort = System.Windows.Forms.SortOrder.Descending;
                        if (order == "asc")
                            columnObject.Sort = System.Windows.Forms.SortOrder.Ascending;
                        if (dataColumn == null)
                            dataColumn = GetDataColumnByName(columnObject, model);
                        if (dataColumn != null)
                        {
                            model.CriteriaTable.Rows[model.RowIndexOrderBy][dataColumn] = SqlBuilder.ConvertSortString((columnObject.Sort.ToString()));
                            model.UpdateOrderBy(model.GetGridColumnForDataColumn(dataColumn));
                        }
                    }
                    else
                    {
                        string s = Global.GetString(typeof(ReverseEngineerSql), "Unsupported syntax in ORDER BY clause.");
                        MarkupNode(node, s, s, model, this);
                    }
                }
            }
        }

        /// <summary>
        /// The tables and columns a statement reads.
        /// </summary>
        public sealed class TablesAndColumns
        {
            /// <summary>
            /// Read-only references to lists whose contents callers fill and read.
            /// </summary>
            private readonly List<TableName> tables = new List<TableName>();
            private readonly List<ColumnName> columns = new List<ColumnName>();

            public List<TableName> Tables
            {
                get { return tables; }
            }

            public List<ColumnName> Columns
            {
                get { return columns; }
            }
        }
    }
}
