/*
 * Represents a virtual view: a stored SQL statement, its default schema and the name of the
 * connection it came from, presented as a TRL with a column list. When the view's connection is
 * heterogeneous, the connection named by the parser's schema is resolved. If that is a concrete
 * connection, the statement is rewritten for it before use. Columns come from running that
 * statement through TableFromSqlTrl, and the view is queried by its double-braced name.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Controls;

namespace Quest.Toad.VirtualViews.ToadView
{
    public class ToadViewTrl : BaseTrl, ITrlImages,
        ITrlColumnList, ITrlHasColumnList
    {
        IConnection connection;
        string statement;
        string defaultSchema;
        string originalConnectionName;

        public ToadViewTrl(string trl, string statement, string defaultSchema, string originalConnectionName, IConnection conn)
        : base(trl, conn) { connection = conn; this.statement = statement; this.defaultSchema = defaultSchema; this.originalConnectionName = originalConnectionName; }

        public ToadViewTrl(ITrlParser parser, string statement, string defaultSchema, string originalConnectionName, IConnection conn)
        : base(parser, conn) { connection = conn; this.statement = statement; this.defaultSchema = defaultSchema; this.originalConnectionName = originalConnectionName; }

        public override string Name
        {
            get { return Parser.DatabaseObject; }
        }

        public string OriginalConnectionName
        {
            get { return originalConnectionName; }
        }

        public override string Description
        {
            get { return Name; }
        }

        public IConnection ActualConnection
        {
            get
            {
                // && binds tighter than ||, so the field is returned as is when it is connected or
                // when there is no schema to resolve, even if it is null.
                if (connection != null && connection.Connected || Parser.Schema == null || Parser.Schema.Length == 0)
                    return connection;
                // Otherwise the base Connection, or the one resolved from the schema name, is
                // cached in the field. If both are null, the current global connection is returned
                // without caching.
                IConnection conn = Connection;
                if (conn == null)
                    connection = TrlScheme.ResolveConnection(Parser.Schema, true);
                else
                    connection = conn;

                if (connection == null)
                    return Global.CurrentConnection;

                return connection;
            }
        }

        public int ImageIndex
        {
            get
            {
                return CompositeImageManager.CompositeImageIndex(new int[] { 115, 38 });
            }
        }

        public int SelectedImageIndex
        {
            get
            {
                return CompositeImageManager.CompositeImageIndex(new int[] { 115, 38 });
            }
        }

        public int StateImageIndex
        {
            get
            {
                return -1;
            }
        }

        public string Statement
        {
            get
            {
                string newStatement;
                // Checks the field, so the result follows whatever connection ActualConnection
                // last cached there.
                if (connection != null && connection.Capabilities.Heterogeneous)
                {
                    var newConnection = TrlScheme.ResolveConnection(Parser.Schema, true);
                    if (newConnection == null || newConnection.Capabilities.Heterogeneous)
                        return statement;
                    else
                    {
                        // The stored statement is never changed; each read rewrites it again for
                        // the resolved connection.
                        newStatement = SqlCheck.RewriteToConnection(connection, newConnection, defaultSchema, statement);
                        return newStatement;
                    }
                }
                else
                {
                    return statement;
                }
            }
        }

        public string DefaultSchema
        {
            get
            {
                return defaultSchema;
            }
        }

        public TrlCollection GetColumnTrls()
        {
            // The heterogeneous check uses the base Connection, while the other path goes through
            // ActualConnection and Statement, which may use a connection cached in the field.
            TrlCollection columnTrls;
            // The heterogeneous branch rewrites the stored statement for the resolved connection,
            // or keeps it on the heterogeneous connection when nothing concrete resolves.
            if ((Connection != null) && Connection.Capabilities.Heterogeneous)
            {
                var conn = TrlScheme.ResolveConnection(Parser.Schema, true);
                if (conn == null || conn.Capabilities.Heterogeneous)
                    columnTrls = TableFromSqlTrl.GetSqlColumnTrls(this, Connection, statement, null, null, null);
                else
                    columnTrls = TableFromSqlTrl.GetSqlColumnTrls(this, conn, SqlCheck.RewriteToConnection(Connection, conn, defaultSchema, statement), null, null, null);
            }
            else
                columnTrls = TableFromSqlTrl.GetSqlColumnTrls(this, ActualConnection, Statement, null, null, null);
            return columnTrls;
        }

        public bool HasColumnList
        {
            get { return true; }
        }

        public string QuotedName
        {
            get
            {
                // Doubled braces are escapes in string.Format, so four on each side give two: Name
                // Orders becomes {{Orders}}.
                return string.Format("{{{{{0}}}}}", Name);
            }
        }

        public string GetSelectStatement()
        {
            string selectAll = "SELECT * FROM ";
            // For Orders this yields SELECT * FROM {{Orders}} with a trailing space.
            return string.Format("{0}{1}", selectAll, QuotedName + " ");
        }

        public static readonly string DragDropFormatToadViewTrl = "ToadVirtualViewTrl";
    }
}
