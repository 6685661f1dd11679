/*
 * Analyzes SQL parsed into an XML document by the connection's parser. It expands `{{name}}`
 * virtual-view placeholders into parenthesized subqueries. It also resolves table references and
 * column references to database object descriptions. GetTablesAndColumns does the resolution in
 * two passes. First it resolves every table reference to an ITrl that has columns. Then it matches
 * each column reference against those tables, using the scope checks in TableInScopeForColumn,
 * FindCommonParent and ElementLevel. The connection given to the constructor is the state shared
 * by all methods: its scheme unquotes and quotes identifiers, and it is attached to every thrown
 * DatabaseException.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Quest.Toad.Parser;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;
using Quest.Toad.VirtualViews.ToadView;
using Quest.Toad.QueryBuilder;
using Quest.Toad.QueryBuilder.ReverseEngineerSql;
using QP5 = Quest.QP5;
using Quest.Toad.Grouping;
using TablesAndColumns = Quest.Toad.QueryBuilder.ReverseEngineerSql.ReverseEngineerSql.TablesAndColumns;

namespace Quest.Toad.LocalStorage
{
  public class QueryAnalyzer
  {
    /// <summary>
    /// Error number on the exceptions GetConnection throws when a named connection is missing or
    /// can't be opened. Parser-message failures elsewhere use -1 instead, so a catcher can tell
    /// them apart.
    /// </summary>
    public const int MissingConnectionErrorNumber = -999;
    /// <summary>
    /// Control connection for every analysis. Its Scheme does all identifier unquoting, and its
    /// capabilities decide how names are padded and matched.
    /// </summary>
    private Connection connection;

    public Connection SourceConnection { get { return connection; } }

    /// <summary>
    /// Returns the first owner that DefaultOwners yields for the schema, or an empty string if it
    /// yields none.
    /// </summary>
    private string DefaultOwner(IConnection conn, string schema)
    {
      foreach (string defaultSchema in CodeInsight.BaseDialect.DefaultOwners(conn, schema))
        return defaultSchema;
      return String.Empty;
    }

    /// <summary>
    /// Creates a QueryAnalyzer for the given connection.
    /// </summary>
    public QueryAnalyzer(Connection connection)
    {
      this.connection = connection;
    }

    #region Identifier manipulation...
    /// <summary>
    /// Returns the first IDENTIFIER part of the reference, unquoted, or null when the element has
    /// no IDENTIFIER children.
    /// </summary>
    public string ConnectionName(StatementTableReference reference)
    {
      TrlScheme scheme = SourceConnection.Scheme;
      foreach (XmlElement xmlElement in reference.Element.SelectNodes("IDENTIFIER"))
      {
        string identifier = xmlElement.GetAttribute("value");
        return scheme.Unquote((Connection)SourceConnection,
          identifier, true);
      }
      return null;
    }

    /// <summary>
    /// Unquotes each part, requotes only the parts the scheme says need quoting in SQL, and joins
    /// the parts with dots. A positive skip drops that many parts from the end and a negative skip
    /// drops them from the start. For a.b.c, skip 1 gives a.b, skip -1 gives b.c and skip 0 gives
    /// a.b.c. A skip larger than the part count yields an empty string.
    /// </summary>
    protected string NormalizedIdentifier(XmlElement element, int skip)
    {
      List<string> identifiers = new List<string>();
      TrlScheme scheme = SourceConnection.Scheme;
      XmlNodeList identifierNodeList = element.SelectNodes("IDENTIFIER");
      // create identifier collection
      foreach(XmlElement xmlElement in identifierNodeList)
      {
        string identifier = xmlElement.GetAttribute("value");
        identifier = scheme.Unquote((Connection)SourceConnection,
          identifier, true);
        if (scheme.NeedsQuoteInSql(SourceConnection, identifier))
          identifier = scheme.Quote((Connection)SourceConnection,
            identifier, true);
        identifiers.Add(identifier);
      }
      // strip last part
      if (skip > 0)
      {
        // Both i and skip count down, so the loop stops when either enough parts are removed or
        // the list is empty.
        for (int i = identifiers.Count - 1;
          i >= 0 && skip > 0;
          --i, --skip)
          identifiers.RemoveAt(i);
      }
      else
      {
        while (skip < 0 && identifiers.Count > 0)
        {
          identifiers.RemoveAt(0);
          ++skip;
        }
      }
      return String.Join(".", identifiers.ToArray());
    }

    /// <summary>
    /// Gets the connection and connects it to the database without prompting a dialog if needed.
    /// </summary>
    /// <param name="connectionName">The name of the connection.</param>
    private Connection GetConnection(string connectionName)
    {
      // A null or empty name fails at once, before the connection hierarchy is searched.
      if (String.IsNullOrEmpty(connectionName))
        throw new DatabaseException(
          Global.GetString(typeof(QueryAnalyzer), "Connection not specified"),
          connection);

      // Only the first node matched by FindConnection is used. If opening it returns null, the
      // exception carries MissingConnectionErrorNumber and the requested name in Source.
      foreach (Node node in ConnectionHierarchy.Instance.FindAll<string>(connectionName, FindConnection))
      {
        Connection conn = ConnectionFacade.GetConnection(node.ConnectOptions, true);
        if (conn == null)
        {
          DatabaseException exception =
            new DatabaseException(
              Global.GetString(typeof(QueryAnalyzer),
                "Could not open connection \"{0}\"",
                connectionName),
              MissingConnectionErrorNumber, connection);
          exception.Source = connectionName;
          throw exception;
        }
        return conn;
      }
      // Reached only when no visible connection has the name.
      DatabaseException exception2 =
        new DatabaseException(
          Global.GetString(typeof(QueryAnalyzer), "Connection not found \"{0}\"", connectionName),
          MissingConnectionErrorNumber, connection);
      exception2.Source = connectionName;
      throw exception2;
    }

    /// <summary>
    /// Predicate for the hierarchy search: a visible connection whose name equals the input,
    /// ignoring case.
    /// </summary>
    private bool FindConnection(ConnectMediator mediator, string input)
    {
      if (mediator.Visible && String.Compare(mediator.Name, input, true) == 0)
        return true;
      return false;
    }

    /// <summary>
    /// Unlike NormalizedIdentifier, the parts are only unquoted and never requoted or joined.
    /// Column matching compares these raw names case-insensitively.
    /// </summary>
    private List<string> UnquotedIdentifiers(XmlElement element)
    {
      List<string> identifiers = new List<string>();
      TrlScheme scheme = SourceConnection.Scheme;
      XmlNodeList identifierNodeList = element.SelectNodes("IDENTIFIER");
      // create identifier collection
      foreach (XmlElement xmlElement in identifierNodeList)
      {
        string identifier = xmlElement.GetAttribute("value");
        identifier = scheme.Unquote((Connection)SourceConnection,
          identifier, true);
        identifiers.Add(identifier);
      }
      return identifiers;
    }

    /// <summary>
    /// Returns the parts exactly as written, quotes included. Callers use the count to decide which
    /// part is schema, owner or connection.
    /// </summary>
    private List<string> Identifiers(XmlElement element)
    {
      List<string> ret = new List<string>();

      foreach (XmlElement item in element.SelectNodes("IDENTIFIER"))
        ret.Add(item.GetAttribute("value"));

      return ret;
    }

    /// <summary>
    /// Lists table references and select-list references from the parse tree without consulting the
    /// database. Any parser message, even an informational one, aborts with error -1.
    /// </summary>
    public TablesAndColumns GetUnresolvedTables(IParserChunk chunk)
    {
      XmlDocument doc = chunk.ParseInfo(QP5.ParseInfoFlag.CreateNavigateableDocument);
      if (chunk.MessageCount > 0)
      {
        StringBuilder message = new StringBuilder();
        foreach(IParserMessage msg in chunk.Messages)
          message.AppendLine(msg.TextOneLine);
        throw new
          DatabaseException(message.ToString(),
            -1, (IConnection)SourceConnection);
      }
      TablesAndColumns ret = new TablesAndColumns();
      // Selects each TABLE_REF element that has a QNAME child. Inline views, which have no QNAME,
      // are skipped.
      foreach (XmlElement tableRefElement in doc.SelectNodes("//TABLE_REF/QNAME/parent::*"))
      {
        string alias = null;
        // Only the first alias is used. It is lowercased, and backticks are turned into spaces and
        // then trimmed, so `T1` becomes t1.
        foreach (XmlElement aliasElement in tableRefElement.SelectNodes("ALIAS/QNAME"))
        {
          alias = aliasElement.GetAttribute("value").ToLower();
          alias = alias.Replace('`', ' ').Trim();
          break;
        }

        foreach (XmlElement tableRef in tableRefElement.SelectNodes("QNAME"))
        {
          List<string> names = Identifiers(tableRef);
          // With two or more parts, the first is the schema and the rest is the name. Trace:
          // sales.orders gives schema sales and name orders. A single part takes the connection's
          // default schema.
          string schema = names.Count>1? names[0]:SourceConnection.DefaultSchema;
          string tableName = NormalizedIdentifier(tableRef, names.Count>1? -1:0);

          schema = schema.Replace('`', ' ').Trim();
          tableName = tableName.Replace('`', ' ').Trim();

          TableName table = new TableName(schema, tableName, alias, tableRef);
          ret.Tables.Add(table);
          break;
        }
      }

      // Applies the same split to qualified names in the select list. The alias always stays null
      // here.
      foreach (XmlElement columnElement in doc.SelectNodes("//SELECT_ITEM/QNAME/parent::*"))
      {
        string alias = null;

        foreach (XmlElement columnNameElement in columnElement.SelectNodes("QNAME"))
        {
          List<string> names = Identifiers(columnNameElement);

          string schema = names.Count > 1 ? names[0] : SourceConnection.DefaultSchema;
          string tableName = NormalizedIdentifier(columnNameElement, names.Count > 1 ? -1 : 0);

          schema = schema.Replace('`', ' ').Trim();
          tableName = tableName.Replace('`', ' ').Trim();

          ColumnName column = new ColumnName(schema, tableName, alias, columnNameElement);
          ret.Columns.Add(column);
          break;
        }
      }

      return ret;
    }

    /// <summary>
    /// Finds and expands virtual views in SQL.
    /// </summary>
    /// <param name="sql">Unexpanded, non-normalized SQL</param>
    public string ExpandVirtualViews(string sql)
    {
      // The builder is created on the first match only, so SQL with no placeholders is returned
      // unchanged. Each match copies the text before it and then appends the replacement. A name
      // that finds no view appends nothing, so that placeholder is removed from the result.
      StringBuilder sb = null;
      int pos = 0;
      Match m = findViews.Match(sql);
      ParserChunk parserChunkViewRef = null;
      XmlDocument doc = null;
      while (m.Success)
      {
        if (sb == null) sb = new StringBuilder();
        sb.Append(sql.Substring(pos, m.Index - pos));

        // look for a view
        ToadViewTrl viewTrl = ToadViewScheme.FindView(m.Groups[1].Value, connection);
        if (viewTrl != null)
        {
          // Caches the parser chunk and its document. The chunks are searched again only once a
          // match lies past the end of the cached chunk, and doc is reset so the new chunk is
          // parsed.
          if (parserChunkViewRef == null || parserChunkViewRef.Offset + parserChunkViewRef.Size <= m.Groups[0].Index)
          {
            foreach (ParserChunk chunkTest in SourceConnection.Parser.Chunks(sql))
            {
              if (chunkTest.Offset + chunkTest.Size > m.Groups[0].Index)
              {
                parserChunkViewRef = chunkTest;
                doc = null;
                break;
              }
            }
          }
          if (parserChunkViewRef != null && doc == null)
          {
            doc = parserChunkViewRef.ParseInfo(QP5.ParseInfoFlag.CreateNavigateableDocument);
          }
          string alias = null;

          if (doc != null)
          {
            bool hasAlias = false;
            bool foundTableRef = false;
            // A TABLE_REF at the match's offset means the placeholder is itself the table
            // reference. It becomes the recursively expanded view statement in parentheses, with a
            // generated alias added only when the reference has none.
            foreach (XmlElement tableRef in doc.SelectNodes(String.Format("//TABLE_REF[@offset='{0}']", m.Groups[0].Index)))
            {
              foundTableRef = true;
              if (tableRef.SelectSingleNode("ALIAS") != null)
              {
                hasAlias = true;
                break;
              }
            }
            if (foundTableRef)
            {
              string aliasToAdd = "";
              if (!hasAlias)
              {
                aliasToAdd = " " + ToadViewAlias(sql, viewTrl); ;
              }
              alias = String.Format("({0}){1}", SqlCheck.MakeAliasUnique(connection, ExpandVirtualViews(viewTrl.Statement)), aliasToAdd);
            }
            else
            {
              // Otherwise the placeholder is used somewhere else, such as a qualifier. It is
              // replaced by the alias of the table reference whose QNAME equals the whole match
              // text, ignoring ASCII case.
              foreach (XmlElement tableRef in doc.SelectNodes(String.Format("//TABLE_REF/QNAME[translate(@value,'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ')='{0}']", m.Groups[0].Value.ToUpper())))
              {
                XmlElement aliasElement = tableRef.ParentNode.SelectSingleNode("ALIAS/QNAME") as XmlElement;
                if (aliasElement != null)
                {
                  alias = aliasElement.GetAttribute("value");
                  break;
                }
              }
            }

            // With no alias found, the generated alias is used. It depends only on the SQL and the
            // view name, so it equals the alias given to an unaliased table reference to the same
            // view in the same SQL.
            if (alias == null) alias = ToadViewAlias(sql, viewTrl);
          }

          // Reached when no parser chunk covers the match. The placeholder becomes the bare
          // parenthesized expansion.
          if (alias==null) alias = String.Format("({0})", SqlCheck.MakeAliasUnique(connection, ExpandVirtualViews(viewTrl.Statement)));
          sb.Append(alias);
        }

        // Moves the copy position past the placeholder, so the braces never reach the output.
        pos = m.Index + m.Length;
        m = m.NextMatch();
      }
      if (sb != null)
      {
        sb.Append(sql.Substring(pos));
        sql = sb.ToString();
      }

      return sql;
    }

    /// <summary>
    /// Builds a deterministic alias from a hash of the SQL and the view name. An "a" is prefixed if
    /// the hash starts with a non-letter, and the result is cut to 30 characters. The returned
    /// string begins with a space.
    /// </summary>
    private static string ToadViewAlias(string sql, ToadViewTrl viewTrl)
    {
      string alias = Global.EncodedHash(sql + viewTrl.Name);
      if (!char.IsLetter(alias, 0)) alias = "a" + alias;
      if (alias.Length > 30) alias = alias.Substring(0, 30);
      return " " + alias;
    }

    /// <summary>
    /// Resolves with no context. The context only reaches GetColumnTrls overrides.
    /// </summary>
    public TablesAndColumns GetTablesAndColumns(IParserChunk chunk, string defaultSchema)
    {
      return GetTablesAndColumns(chunk, defaultSchema, null);
    }

    /// <summary>
    /// Informational parser messages are ignored; any other message aborts with error -1. Each
    /// table reference must resolve to an object with at least one column, or a DatabaseException
    /// is thrown.
    /// </summary>
    protected TablesAndColumns GetTablesAndColumns(IParserChunk chunk,
      string defaultSchema, object context)
    {
      Connection conn = SourceConnection;
      XmlDocument doc = chunk.ParseInfo(QP5.ParseInfoFlag.CreateNavigateableDocument);
      if (chunk.MessageCount > 0)
      {
        StringBuilder message = new StringBuilder();
        foreach (IParserMessage msg in chunk.Messages)
          if (msg.Severity != QP5.Severity.Informational)
            message.AppendLine(msg.TextOneLine);
        string msgstr = message.ToString();
        if (!String.IsNullOrEmpty(msgstr))
          throw new
            DatabaseException(message.ToString(),
              -1, (IConnection)conn);
      }

      TablesAndColumns ret = new TablesAndColumns();
      // Only the first QNAME of each table reference is processed. Every path through the inner
      // loop breaks or throws after it.
      foreach (XmlElement e in doc.SelectNodes("//TABLE_REF/QNAME/parent::*"))
      {
        string alias = null;
        string objectName = null;
        string tableName = null;
        string ownerName = null;
        ITrl trl = null;
        TrlCollection columns = null;
        XmlElement element = null;
        TrlScheme scheme = conn.Scheme;

        foreach (XmlElement aliasElement in e.SelectNodes("ALIAS/QNAME"))
        {
          alias = scheme.Unquote(conn,
            aliasElement.GetAttribute("value"), true);
          break;
        }

        foreach (XmlElement qnameElement in e.SelectNodes("QNAME"))
        {
          element = qnameElement;
          Connection connection;
          List<string> identifiers = Identifiers(qnameElement);
          // In a heterogeneous connection the first part names the target connection and the parts
          // are kept as written. Otherwise missing parts are padded with defaults and the control
          // connection's name is put first, so index 0 is always a connection.
          if (conn.Capabilities.Heterogeneous)
          {
            // identifiers[0] should be the connection name
            connection = GetConnection(scheme.Unquote(conn,
              identifiers[0], true));
          }
          else
          {
            // Padding traces, with and without schema and owner support. With both, emp becomes
            // [conn, ds, owner, emp] and x.emp becomes [conn, ds, x, emp]. With schema only, emp
            // becomes [conn, ds, emp]. With owner only, emp becomes [conn, owner, emp]. With
            // neither, it becomes [conn, emp].
            if (conn.Capabilities.HasSchema)
            {
              if ((conn.Capabilities.HasOwner && identifiers.Count < 3) || identifiers.Count < 2)
                identifiers.Insert(0, defaultSchema);
              if (conn.Capabilities.HasOwner && identifiers.Count < 3)
                identifiers.Insert(1, DefaultOwner(conn, conn.Scheme.Unquote(conn, identifiers[0], true)));
            }
            else if (conn.Capabilities.HasOwner && identifiers.Count < 2)
              identifiers.Insert(0, DefaultOwner(conn, defaultSchema));

            // now insert the connection
            identifiers.Insert(0, conn.Name);
            connection = conn;
          }

          TrlScheme connectionScheme = connection.Scheme;
          List<string> unquotedIdentifiers = new List<string>();

          foreach (string ident in identifiers)
          {
            string normIdent = scheme.Unquote(conn, ident, true);
            // if the conneciton refers to a different server type, use the connection
            // scheme to unquote, as it is possible that the character is not allowed on the
            // control server type (e.g. brackets are allowed on MS SQL server but not Oracle).
            if (normIdent != ident)
              normIdent = connectionScheme.Quote(connection, normIdent, true);
            unquotedIdentifiers.Add(normIdent);
          }
          // Full name as written, normalized. It is used in error messages and as the name of the
          // resulting TableName.
          objectName = NormalizedIdentifier(qnameElement, 0);

          string schema = "";

          // Index 0 is the connection, so the count fixes the layout. Two parts mean just the
          // table. Three parts mean schema.table or owner.table, depending on the target's
          // capabilities. Four parts mean schema.owner.table. Any other count, or a layout the
          // target doesn't support, throws.
          switch (identifiers.Count)
          {
            case 2:
              tableName = unquotedIdentifiers[1];
              if (!connection.Capabilities.HasSchema)
              {
                schema = connection.DefaultSchema;
                if (connectionScheme.NeedsQuoteInSql(connection, schema)) //Object name should be quoted sometimes. For example for CrossDb
                  schema = connectionScheme.Quote(connection, schema, true);
              }
              break;
            case 3:
              if (connection.Capabilities.HasSchema && !connection.Capabilities.HasOwner)
              {
                tableName = unquotedIdentifiers[2];
                schema = unquotedIdentifiers[1];
              }
              else if (!connection.Capabilities.HasSchema && connection.Capabilities.HasOwner)
              {
                schema = connection.DefaultSchema;
                ownerName = unquotedIdentifiers[1];
                tableName = unquotedIdentifiers[2];
              }
              else
              {
                throw new DatabaseException(Global.GetString(typeof(CrossQueryMapping), "Invalid database object name {0}", objectName), (IConnection)conn);
              }
              break;
            case 4:
              if (!connection.Capabilities.HasSchema || !connection.Capabilities.HasOwner)
              {
                throw new DatabaseException(Global.GetString(typeof(CrossQueryMapping), "Invalid database object name {0}", objectName), (IConnection)conn);
              }
              tableName = unquotedIdentifiers[3];
              ownerName = unquotedIdentifiers[2];
              schema = unquotedIdentifiers[1];
              break;
            default:
              throw new DatabaseException(Global.GetString(typeof(CrossQueryMapping), "Invalid database object name {0}", objectName), (IConnection)conn);
          }

          // Asks the target connection for the object's type, leaving out the connection part. Any
          // failure is swallowed so the fixed fallback sequence below still runs.
          string dbObjTypeStr = null;
          try
          {
            List<string> names = new List<string>();
            bool first = true;
            foreach (string item in identifiers)
            {
              if (first)
                first = false;
              else
                names.Add(scheme.Unquote(conn, item, true));
            }
            dbObjTypeStr = connection.GetDbObjectType(names.ToArray());
          }
          catch
          {
          }
          if (!string.IsNullOrEmpty(dbObjTypeStr))
          {

            string typ = null;
            try
            {
              // The type string is parsed as a ToadObjectType and mapped to the scheme's trl name.
              // If parsing or mapping throws, the raw string is used as the type.
              typ = connectionScheme.ResolveTrlName(connection, (ToadObjectType)Enum.Parse(typeof(ToadObjectType), dbObjTypeStr));
            }
            catch
            {
              // resolve failed
              typ = dbObjTypeStr;
            }

            if (!string.IsNullOrEmpty(typ))
            {
              if (typ == "SYNONYM")
              {
                // if in database has an annonymous synonym to a table, the catalog returns an invalid
                // table type of "SYNONYM". This handles it
                try { trl = connectionScheme.ImplementTrl("SYNONYM", schema, tableName, "", ownerName, connection); }
                catch (BaseException) { } // ignore invalid synonym exceptions

                if (trl != null)
                  columns = GetColumnTrls(trl, context);
                // If the owner-level synonym gives no columns, the same name is tried as a public
                // synonym under PUBLIC.
                if (columns == null || columns.Count == 0)
                  // try public synonym if owner synonym fails
                  trl = connectionScheme.ImplementTrl("PUBLICSYNONYM", "PUBLIC", tableName, "", ownerName, connection);
              }
              else
                trl = connectionScheme.ImplementTrl(typ, schema, tableName, "", ownerName, connection);
              if (trl != null)
                columns = GetColumnTrls(trl, context);
            }
          }

          // Stops as soon as the type-based lookup yields columns. Otherwise it tries TABLE, VIEW
          // and SYNONYM, then QUERY only for OBIEE connections, keeping the first that yields
          // columns. Unlike the others, the VIEW attempt is not wrapped in a try, so its
          // exceptions reach the caller.
          if (columns != null && columns.Count > 0)
            break;

          try
          {
            trl = connectionScheme.ImplementTrl("TABLE", schema, tableName, "", ownerName, connection);
            columns = GetColumnTrls(trl, context);
          }
          catch (Exception)
          {
          }
          if (columns == null || columns.Count == 0)
          {
            trl = connectionScheme.ImplementTrl("VIEW", schema, tableName, "", ownerName, connection);
            columns = GetColumnTrls(trl, context);
          }
          if (columns == null || columns.Count == 0)
          {
            try
            {
              trl = connectionScheme.ImplementTrl("SYNONYM", schema, tableName, "", ownerName, connection);
              columns = GetColumnTrls(trl, context);
            }
            catch (Exception)
            {
            }
          }
          if (
            (columns == null || columns.Count == 0) &&
            (connection.ExtendedProperties.ContainsKey("DatabaseTypeName") &&
              (connection.ExtendedProperties["DatabaseTypeName"] == "OBIEE")))
          {
            try
            {
              trl = connectionScheme.ImplementTrl("QUERY", schema, tableName, "", ownerName, connection);
              columns = GetColumnTrls(trl, context);
            }
            catch (Exception)
            {
            }
          }
          break;
        }
        // objectName is set only when a QNAME was processed, so every such table reference ends in
        // either a resolved TableName or an exception.
        if (objectName != null)
        {
          if (columns == null || columns.Count == 0)
            throw new DatabaseException(Global.GetString(typeof(CrossQueryMapping), "Can't find database object {0}", objectName), (IConnection)conn);
          TableName table = new TableName(null, objectName, alias, element);
          table.Trl = trl;
          table.Owner = ownerName;
          ret.Tables.Add(table);
        }
      }

      // now work through the columns
      foreach (XmlElement columnNameElement in doc.SelectNodes("//QNAME"))
      {
        if (columnNameElement.ParentNode != null)
          switch (columnNameElement.ParentNode.Name)
          {
            case "EXPR":
            case "SELECT_ITEM":
            case "PARAM":
            case "ORDER_ITEM":
            case "GROUP_BY":
              List<string> unquotedIdentifiers = UnquotedIdentifiers(columnNameElement);
              if (unquotedIdentifiers.Count > 0)
              {
                string columnName = unquotedIdentifiers[unquotedIdentifiers.Count-1];
                string colNameDisplay = null;
                string[] colCategories = null;
                string[] catHead = null;
                string tableNameAlias = null;
                TableName table = null;
                // A lone * is recorded without a table. A qualified star such as t.* goes through
                // the table matching below.
                if (unquotedIdentifiers.Count == 1 && columnName == "*")
                {
                  colNameDisplay = "*";
                }
                else
                {
                  bool matchingTableFound = false;
                  // For each in-scope table, candidate columns are matched by name, ignoring case.
                  // columnIdent starts at the qualifier just before the column name and moves left
                  // as each qualifier is matched. A candidate is accepted only when every
                  // qualifier has been used, leaving columnIdent below zero.
                  foreach (TableName tableTest in ret.Tables)
                  {
                    if (TableInScopeForColumn(columnNameElement, (XmlElement)tableTest.Node))
                    {
                      foreach (ITrl columnTrl in GetColumnTrls(tableTest.Trl, context))
                      {
                        if ( String.Compare(columnTrl.Name, columnName, true)==0
                          || columnName=="*")
                        {
                          int columnIdent = unquotedIdentifiers.Count -2;
                          ITrlColumn trlColumn = columnTrl as ITrlColumn;
                          colCategories = null;
                          if (trlColumn != null)
                          {
                            colCategories = trlColumn.Categories;
                            // Category paths are compared right to left against the qualifiers,
                            // and a partial match skips the candidate. Trace: categories [Sales,
                            // Region] with Sales.Region.City start columnIdent at 1 and end at -1.
                            // SSAS connections skip this check.
                            if (colCategories != null && colCategories.Length > 0 &&  !(columnTrl.Connection.ServerDescription.Equals("SSAS")))
                            {
                              // if column has category elements, check if the category elements match.
                              int colCatIndex = colCategories.Length - 1;
                              for (; colCatIndex >= 0 && columnIdent >= 0 && String.Compare(colCategories[colCatIndex], unquotedIdentifiers[columnIdent], true) == 0; --colCatIndex, --columnIdent)
                              {
                                // match
                              }
                              if (colCatIndex >= 0) continue;
                            }
                          }
                          // The alias is tried only when exactly one qualifier remains. If the
                          // first part is the alias of some other table, the name, owner and
                          // schema checks are skipped, so a qualified reference stays unmatched
                          // for this table.
                          if (columnIdent == 0 && String.Compare(tableTest.Alias, unquotedIdentifiers[0], true) == 0)
                          {
                            // matches alias
                            --columnIdent;
                          }
                          else if (!IdentifierMatchesAlias(unquotedIdentifiers[0], ret))
                          {
                            if (columnIdent >= 0)
                            {
                              // The qualifier next to the column must equal the object's name.
                              // Trace with a schema-only connection: hr.emp.id moves columnIdent
                              // from 1 to 0 here, then to -1 at the schema check.
                              if (String.Compare(tableTest.Trl.Name, unquotedIdentifiers[columnIdent], true) != 0)
                                continue;
                              --columnIdent;
                            }

                            // Builds the same object with its schema cleared to see whether the
                            // type is schema-bound. Owner and schema qualifiers are compared only
                            // for such types or when the result is not an ITrlType.
                            ITrlType trlType = TrlScheme.CreateTrl(new TrlParser(tableTest.Trl) { Schema = null }.Trl,
                              tableTest.Trl.Connection) as ITrlType;
                            if (trlType == null || trlType.InSchema)
                            {
                              if (tableTest.Trl.Connection.Capabilities.HasOwner &&  columnIdent >= 0)
                              {
                                if (String.Compare(tableTest.Owner, unquotedIdentifiers[columnIdent], true) != 0)
                                  continue;
                                --columnIdent;
                              }

                              if (tableTest.Trl.Connection.Capabilities.HasSchema && columnIdent >= 0)
                              {
                                if (String.Compare(tableTest.Trl.Parser.Schema, unquotedIdentifiers[columnIdent],true) != 0)    
                                   continue;
                                --columnIdent;
                              }
                            }

                            // In heterogeneous queries the leftmost remaining qualifier must name
                            // the table's connection.
                            if (conn.Capabilities.Heterogeneous && columnIdent >= 0)
                            {
                              if (String.Compare(unquotedIdentifiers[columnIdent], tableTest.Trl.Connection.Name, true) != 0)
                                continue;
                              --columnIdent;
                            }
                          }

                          // A second accepted match for the same reference, from any table,
                          // throws. The break for * stops a qualified star from matching every
                          // column of one table and tripping this check on that table's own second
                          // column.
                          if (columnIdent < 0)
                          {
                            // test for ambiguity
                            if (matchingTableFound)
                              throw new
                                DatabaseException(
                                  Global.GetString(typeof(CrossQueryMapping),
                                    "Column {0} is ambiguosly specified. If an alias is used for the source table of this column, please use that, or otherwise create one for it.", NormalizedIdentifier(columnNameElement, 0)), (IConnection)conn);

                            if (string.IsNullOrEmpty(tableTest.Alias))
                              tableNameAlias = tableTest.Name;
                            else
                              tableNameAlias = tableTest.Alias;
                            colNameDisplay = unquotedIdentifiers[unquotedIdentifiers.Count - 1];
                            table = tableTest;
                            catHead = colCategories;
                            matchingTableFound = true;
                            if (columnName=="*") break;
                          }
                        }
                      }
                    }
                  }
                }

                // References that match no table in scope are left out of the result without an
                // error.
                if (colNameDisplay != null)
                  ret.Columns.Add(new ColumnName(tableNameAlias, colNameDisplay,
                     tableNameAlias, catHead, columnNameElement, table));
              }
              break;
            default:
              break;
          }
      }

      return ret;
    }

    /// <summary>
    /// Override this method to add additional behaviours for getting column trls.
    /// </summary>
    public virtual TrlCollection GetColumnTrls(ITrl trl, object context)
    {
      return trl.GetColumnTrls();
    }

    /// <summary>
    /// True when any collected table has this alias, compared case-insensitively.
    /// </summary>
    private bool IdentifierMatchesAlias(string ident, TablesAndColumns ret)
    {
      foreach (TableName tableName in ret.Tables)
        if (String.Compare(tableName.Alias, ident, true) == 0)
          return true;
      return false;
    }

    #endregion // Identifier manipulation

    public static bool TableInScopeForColumn(ColumnName column, TableName table)
    {
      return TableInScopeForColumn((XmlElement)column.Node, (XmlElement)table.Node);
    }

    /// <summary>
    /// Only certain ancestors can hide a table from a column, so columns in nested subqueries can
    /// still see the tables of enclosing queries. A query EXPR on the table's path up to the common
    /// ancestor hides the table. On the column's path, an EXPR directly under a TABLE_REF (a
    /// derived table) hides it. So does a query EXPR that is a branch of union, union_all,
    /// intersect or minus.
    /// </summary>
    private static bool TableInScopeForColumn(XmlElement columnElement, XmlElement tableElement)
    {
      // find common parent
      XmlElement commonParent = FindCommonParent(columnElement, tableElement);
      // walk up to commmon parent looking for a query marker
      while (tableElement != commonParent && commonParent!=null)
      {
        if(tableElement.Name=="EXPR" && tableElement.GetAttribute("cat")=="query")
          return false;
        tableElement = tableElement.ParentNode as XmlElement;
      }

      while (columnElement != commonParent && columnElement != null)
      {
        if (columnElement.ParentNode is XmlElement)
          if (columnElement.Name == "EXPR")
          {
            if (columnElement.ParentNode.Name == "TABLE_REF")
              return false;
            if (columnElement.GetAttribute("cat") == "query")
              if (columnElement.ParentNode.Name=="EXPR")
                switch(((XmlElement)columnElement.ParentNode).GetAttribute("cat"))
                {
                  case "union":
                  case "union_all":
                  case "intersect":
                  case "minus":
                    return false;
                }
          }

        columnElement = columnElement.ParentNode as XmlElement;
      }

      return true;
    }

    /// <summary>
    /// Raises the deeper element until both are at the same depth, then walks both up together
    /// until they meet. Trace: depths 5 and 3 raise the first element by two before the joint walk.
    /// It returns null when there is no shared ancestor element.
    /// </summary>
    public static XmlElement FindCommonParent(XmlElement e1, XmlElement e2)
    {
      int level1 = ElementLevel(e1);
      int level2 = ElementLevel(e2);
      for (; level1 > level2; --level1)
        e1 = e1.ParentNode as XmlElement;
      for (; level2 > level1; --level2)
        e2 = e2.ParentNode as XmlElement;
      for (; e1 != e2 && e1 != null && e2 != null; e1 = e1.ParentNode as XmlElement, e2 = e2.ParentNode as XmlElement)
      {
        // do nothing
      }
      return e1;
    }

    /// <summary>
    /// Counts the steps up to the first parent that is not an XmlElement. The document element has
    /// level 1 and its children have level 2.
    /// </summary>
    public static int ElementLevel(XmlElement xmlElement)
    {
      int level = 0;
      do
      {
        xmlElement = xmlElement.ParentNode as XmlElement;
        ++level;
      } while (xmlElement != null);
      return level;
    }

    /// <summary>
    /// Matches `{{`, then any run of characters without a closing brace, then `}}`. For {{MyView}},
    /// group 1 is MyView.
    /// </summary>
    static private Regex findViews = new Regex("{{([^\\}]*)}}");
  }
}
