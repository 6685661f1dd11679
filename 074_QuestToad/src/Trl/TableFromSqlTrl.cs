/*
 * Represents a query typed as SQL text so it can be browsed like a table, with the schema and
 * statement carried in its URI. Create builds that URI, and the constructor reads the name and
 * statement back out of it. Columns come from running the statement in evaluate mode and reading
 * only the result schema. When the statement names exactly one table after FROM, the real table's
 * column entries are reused where names match. Any other column becomes a generated column entry
 * named by alias or caption.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
#endregion
namespace Quest.Toad.Trl
{
    public sealed class TableFromSqlTrl : BaseSqlTrl, ITrlColumnList, ITrlHasColumnList
    {
        /// <summary>
        /// Optional names for generated columns, taken by output position; columns matched to a
        /// real table column keep that column's entry instead.
        /// </summary>
        private List<String> columnAliases;

        /// <summary>
        /// Lazily skips leading text, treating [..], `..` and "..." as whole units so a "from"
        /// inside them is ignored, then captures the first run of non-space text after "from",
        /// quoted parts allowed, as the possibly qualified table name.
        /// </summary>
        static readonly Regex findTableWithOwner = new Regex("^(?:(?:[^\"\\[`])|(?:\\[[^\\]]*\\])|(?:`[^`]*`)|(?:\"[^\"]*\"))*?" +
            "from\\s+((?:(?:[^\"\\[`\\s])|(?:\\[[^\\]]*\\])|(?:`[^`]*`)|(?:\"[^\"]*\"))+)",
            RegexOptions.Singleline | RegexOptions.IgnoreCase);
        /// <summary>
        /// Takes the trailing word characters, so "scott.emp" yields "emp".
        /// </summary>
        static readonly Regex findTable = new Regex(@"\b\w*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        /// <summary>
        /// Greedy up to the last dot, so "db.scott.emp" yields "db.scott." and "emp" alone does not
        /// match.
        /// </summary>
        static readonly Regex findOwner = new Regex(@"^(.*\.)", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        protected override ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
        {
            // The adapter's connection is switched to the schema parsed from the URI so
            // unqualified names resolve there.
            ToadDataAdapter result = base.CreateAdapter(connection, filterInfo, countOnly);
            if (result != null)
            {
                Connection.ChangeSchema(result.DbDataAdapter.SelectCommand.Connection, Parser.Schema);
            }
            return result;
        }
        /// <summary>
        /// A null parms leaves Parameters null, so GetParms works them out from the statement on
        /// first use.
        /// </summary>
        public TableFromSqlTrl(string uri, IConnection conn, object[] parms)
            : base(uri, conn)
        {
            TrlParser p = new TrlParser(uri);
            Name = p.DatabaseObject;
            Statement = p.Extra[0];
            Parameters = parms;
        }
        /// <summary>
        /// Computes the parameters once from the statement and predefined set, then returns the
        /// stored array.
        /// </summary>
        public object[] GetParms(PredefinedParameterCollection predefined)
        {
            if (Parameters == null)
            {
                Parameters = Global.StatementParameters(Connection, Statement, predefined);
            }
            return Parameters;
        }
        public static TableFromSqlTrl Create(string sql, IConnection conn, params object[] parms)
        {
            // A null array becomes empty, which keeps GetParms from recomputing but still lets
            // column evaluation build its own placeholders.
            if(parms == null)
            {
                parms = new object[0];
            }
            // The URI is the connection type's location plus "SQL/", the current schema, a "SQL
            // (time)" segment and the encoded statement.
            return new TableFromSqlTrl(conn.TypeTrl.Location + "SQL/" + conn.LastSchema + "/SQL (" + DateTime.Now.ToLongTimeString() + ")/" + TrlParser.Encode(sql), conn, parms);
        }
        public List<String> ColumnAliases 
        {
            get
            {
                return columnAliases;
            }
            set
            {
                columnAliases = value;
            }
        }
        /// <summary>
        /// An empty statement yields an empty collection.
        /// </summary>
        public static TrlCollection GetSqlColumnTrls(ITrl trl, IConnection connection, string statement, string schema, List<String> columnAliases, object[] parameters)
        {
            bool hetro = connection.Capabilities.Heterogeneous;            
            TrlCollection c = new TrlCollection();
            if(!string.IsNullOrEmpty(statement))
            {
                // Without supplied values, each placeholder gets "0" on dimensional or
                // heterogeneous connections and DBNull elsewhere, only so the statement can run
                // for its schema.
                if(parameters == null || parameters.Length == 0)
                {
                    IDataParameter[] p = SqlFunction.EvaluateParameters(connection, statement);
                    foreach(IDataParameter arg in p)
                    {
                        if(connection.Capabilities.Dimensional || hetro)
                        {
                            arg.Value = "0";
                        }
                        else
                        {
                            arg.Value = DBNull.Value;
                        }

                    }
                    parameters = p;
                }
                
                ToadDataAdapter a = ((Connection)connection).AdapterSpecialExecute(ConnectionType.Evaluate, statement, parameters);
                
                List<FastData.FastTable> fts;
                
                IDbConnection _lockConn;
                // Locking the adapter's connection keeps the schema switch and the schema fill
                // together against other code locking the same connection.
                lock((_lockConn = a.DbDataAdapter.SelectCommand.Connection))
                {
                    if(!hetro && !string.IsNullOrEmpty(schema))
                    {
                        connection.ChangeSchema(a.DbDataAdapter.SelectCommand.Connection, schema);
                    }
                    try
                    {
                        fts = a.FillSchema();
                    }
                    catch(Exception exc)
                    {
                        // Database errors leave fts null, giving an empty column list; anything
                        // else is rethrown unchanged.
                        exc = NotificationManager.PreProcessException(exc);
                        if(exc is Exceptions.DatabaseException)
                        {
                            fts = null;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                if(fts != null && fts.Count > 0)
                {
                    TrlCollection cs = new TrlCollection();
                    // The table lookup runs only for non-heterogeneous connections with a known
                    // schema.
                    if(!hetro && !string.IsNullOrEmpty(schema))
                    {
                        MatchCollection ms = findTableWithOwner.Matches(statement);
                        if(ms.Count == 1)
                        {
                            try
                            {
                                Match m = ms[0];
                                if(m.Success)
                                {
                                    string tableName = m.Groups[1].Value;
                                    // extract owner from table name
                                    string tableOwner = tableName;
                                    string[] parts = null;
                                    m = findOwner.Match(tableOwner);
                                    if(m.Success)
                                    {
                                        // "db.scott.emp" gives owner "db.scott" and parts ["db",
                                        // "scott"] for the five-argument form; "scott.emp" gives
                                        // "scott" and the four-argument form; with no dot the
                                        // owner is the passed schema.
                                        tableOwner = m.Groups[0].Value.TrimEnd(new char[] { '.' });
                                        parts = tableOwner.Split('.');
                                    }
                                    else
                                    {
                                        tableOwner = schema;
                                    }
                                    m = findTable.Match(tableName);
                                    if(m.Success)
                                    {
                                        tableName = m.Groups[0].Value;
                                        ITrlColumnList tl;
                                        if(parts != null && parts.Length > 1)
                                        {
                                            tl = TrlScheme.CreateTrl("TABLE", parts[0], tableName, null, parts[1], connection) as ITrlColumnList;
                                        }
                                        else
                                        {
                                            tl = TrlScheme.CreateTrl("TABLE", tableOwner, tableName, connection) as ITrlColumnList;
                                        }
                                        if(tl != null)
                                        {
                                            cs = tl.GetColumnTrls();
                                        }
                                    }
                                }
                            }
                            catch(Exception)
                            {
                            }
                        }
                    }
                    // Only the first result table's columns are used.
                    foreach(FastColumn fc in fts[0].Columns)
                    {
                        ITrl s = null;
                        foreach(ITrl t in cs)
                        {
                            // Names match case-insensitively, and a match reuses the real table's
                            // column entry as is.
                            if(string.Compare(t.Name, fc.ColumnName, true) == 0)
                            {
                                s = t;
                                break;
                            }
                        }
                        if(s == null)
                        {
                            string name;
                            // c.Count is the number of columns already added, so aliases apply by
                            // position; with aliases ["A", "B"], the third unmatched column falls
                            // back to its caption.
                            if(columnAliases != null && columnAliases.Count > c.Count)
                            {
                                name = columnAliases[c.Count];
                            }
                            else
                            {
                                name = fc.Caption;
                                // On heterogeneous connections a dotted caption such as "db.t.col"
                                // is cut to "col", while captions containing ")" stay whole.
                                if(hetro && !name.Contains(")"))
                                {
                                    string[] parts = name.Split('.');
                                    name = parts[parts.Length - 1];
                                }
                            }
                            // short name based off conn not trl.Connection because one often passed in is null and the short name
                            // generator can't deal with it
                            s = new TableColumnFromSqlTrl(trl.Location + "/COLUMNS/" + TrlParser.Encode(name), trl.Connection != null ? trl.Connection : connection, fc, name);
                        }
                        c.Add(s);
                    }
                }
            }
            return c;
        }
        public TrlCollection GetColumnTrls()
        {
            // Lists this statement's columns with its own connection, parsed schema, aliases and
            // stored parameters.
            return GetSqlColumnTrls(this, Connection, Statement, Parser.Schema, columnAliases, Parameters);
        }
        public bool HasColumnList
        {
            get
            {
                return true;
            }
        }
    }
}
