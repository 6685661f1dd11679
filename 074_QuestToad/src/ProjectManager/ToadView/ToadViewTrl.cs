/*
 * A trl for a database object that carries the SQL statement, default schema and connection it was
 * built with. Name and Description come from the parser's database object. When no connection was
 * given, one is resolved lazily from the trl schema. Statement and GetColumnTrls handle a
 * heterogeneous stored connection whose schema resolves to a non-heterogeneous one, and columns
 * are derived from the SQL through TableFromSqlTrl.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Controls;

namespace Quest.Toad.ProjectManager.ToadView
{
    public class ToadViewTrl : BaseTrl, ITrlImages, ITrlColumnList, ITrlHasColumnList
    {
        private IConnection connection;  // Initialized to null -- use property accessor
        private string statement;
        private string defaultSchema;

        public ToadViewTrl(string trl, string statement, string defaultSchema, IConnection conn)
            : base(trl, conn)
        {
            this.connection = conn;
            this.statement = statement;
            this.defaultSchema = defaultSchema;
        }

        public ToadViewTrl(ITrlParser parser, string statement, string defaultSchema, IConnection conn)
            : base(parser, conn)
        {
            this.connection = conn;
            this.statement = statement;
            this.defaultSchema = defaultSchema;
        }

        public override string Name
        {
            get { return Parser.DatabaseObject; }
        }

        public override string Description
        {
            get { return Name; }
        }

        /// <summary>
        /// With no stored connection and a non-empty schema, it takes the base Connection, or else
        /// resolves one from the schema, and caches the result in the field. If that still yields
        /// null, it returns Global.CurrentConnection without caching it, so resolution is tried
        /// again on the next call. With an empty schema it returns the null field.
        /// </summary>
        public IConnection ActualConnection
        {
            get
            {
                if (this.connection == null)
                {
                    if (!string.IsNullOrEmpty(Parser.Schema))
                    {
                        IConnection con = Connection;
                        if (con == null)
                        {
                            connection = TrlScheme.ResolveConnection(Parser.Schema, true);
                        }
                        else
                        {
                            connection = con;
                        }

                        if (connection == null)
                            return Global.CurrentConnection;
                    }
                }
                return connection;
            }
        }

        /// <summary>
        /// ImageIndex and SelectedImageIndex return the same composite index.
        /// </summary>
        public int ImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(115, 38); }
        }

        public int SelectedImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(115, 38); }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        public string Statement
        {
            get
            {
                // need to rewrite the statement if the connection does not match the trl schema
                if (connection != null && connection.Capabilities.Heterogeneous)
                {
                    // The rewrite happens only when the schema resolves to a non-heterogeneous
                    // connection. If the stored connection is null or not heterogeneous, or the
                    // schema resolves to nothing usable, the stored statement is returned
                    // unchanged.
                    IConnection con = TrlScheme.ResolveConnection(Parser.Schema, true);
                    if (con != null && !con.Capabilities.Heterogeneous)
                    {
                        return SqlCheck.RewriteToConnection(connection, con, defaultSchema, this.statement);
                    }
                }
                return this.statement;
            }
        }

        public string DefaultSchema
        {
            get { return this.defaultSchema; }
        }

        /// <summary>
        /// Heterogeneity is tested on the base Connection here, not on the cached field. That
        /// branch passes the raw statement, while the other branch goes through ActualConnection
        /// and the possibly rewritten Statement.
        /// </summary>
        public TrlCollection GetColumnTrls()
        {
            if (Connection != null && Connection.Capabilities.Heterogeneous)
            {
                IConnection resolvedConnection = TrlScheme.ResolveConnection(Parser.Schema, true);
                // the connection could have been deleted after the search, so can't resolve it... but can
                // at least get the columns from  what we originally queried.
                return TableFromSqlTrl.GetSqlColumnTrls(this, resolvedConnection, this.statement, null, null, null);
            }
            else
            {
                return TableFromSqlTrl.GetSqlColumnTrls(this, this.ActualConnection, this.Statement, null, null, null);
            }
        }

        public bool HasColumnList
        {
            get { return true; }
        }

        /// <summary>
        /// Doubled braces are escapes in string.Format, so a Name of "X" yields "{{X}}".
        /// </summary>
        public string QuotedName
        {
            get { return string.Format("{{{{{0}}}}}", Name); }
        }
    }
}
