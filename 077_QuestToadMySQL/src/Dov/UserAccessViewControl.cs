/*
 * Shows and edits one MySQL account's privileges as a tree of labels and check boxes. Global
 * privileges and database nodes sit at the top, tables sit under databases, and columns sit under
 * tables. Assigning Trl reads the account's rows from mysql.user, mysql.db, mysql.tables_priv and
 * mysql.columns_priv into four FastTables, using the queries the static Init builds. Database and
 * table nodes fill in from those tables the first time they expand. Toggling a box produces a
 * GRANT or REVOKE, which runs at once or, with AutoCommit off, waits in a pending set that Sql and
 * GetScript read back.
 */
using System;
using System.Collections;
using System.Data;
using System.Resources;
using System.Windows.Forms;

using Quest.Toad.Trl;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;

namespace Quest.Toad.MySQL.Dov
{
    /// <summary>
    /// Tree column 0 holds a label. Column 1 holds a bool for privilege leaves, or null for
    /// database, table and column nodes, which carry their ITrl in Tag. The handlers below tell the
    /// two kinds apart by these facts.
    /// </summary>
    public sealed class UserAccessViewControl : Quest.Toad.Controls.BaseUserControl
    {
        #region SQL

        /// <summary>
        /// Built once by Init and shared by every instance; they stay null until Init runs, so Init
        /// must precede any Trl assignment or GetUserAccess call.
        /// </summary>
        private static Db.Sql UserAccessSql;
        private static Db.Sql DatabaseAccessSql;
        private static Db.Sql TableAccessSql;
        private static Db.Sql ColumnAccessSql;
        /// <summary>
        /// Filled by the Trl setter and only read afterwards; tableAccessData and columnAccessData
        /// stay empty when host or user is null.
        /// </summary>
        private FastData.FastTable userAccessData = new Quest.FastData.FastTable();
        private FastData.FastTable databaseAccessData = new Quest.FastData.FastTable();
        private FastData.FastTable tableAccessData = new Quest.FastData.FastTable();
        private FastData.FastTable columnAccessData = new Quest.FastData.FastTable();

        /// <summary>
        /// Each query takes the user name and the host name as its two parameters, in that order.
        /// </summary>
        public static void Init()
        {
            UserAccessSql = new Db.Sql(typeof(UserAccessViewControl), "UserAccess", "List user privileges",
                                       "SELECT * FROM mysql.user WHERE user = ? AND host = ?", "MySQL", "3.23");
            DatabaseAccessSql = new Db.Sql(typeof(UserAccessViewControl), "DatabaseAccess", "List database privileges",
                                       "SELECT * FROM mysql.db WHERE user = ? AND host = ?", "MySQL", "3.23");
            TableAccessSql = new Db.Sql(typeof(UserAccessViewControl), "TableAccess", "List user table privileges",
                                       "SELECT * FROM mysql.tables_priv WHERE user = ? AND host = ?", "MySQL", "3.23");
            ColumnAccessSql = new Db.Sql(typeof(UserAccessViewControl), "ColumnAccess", "List user column privileges",
                                       "SELECT * FROM mysql.columns_priv WHERE user = ? AND host = ?", "MySQL", "3.23");
        }

        private void selectAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CheckAll(true);
        }

        private void selectNone_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CheckAll(false);
        }

        /// <summary>
        /// Sets every privilege leaf among a group of nodes to val, sending each change through the
        /// same path a click would take.
        /// </summary>
        private void CheckAll(bool val)
        {
            // Detached while values are written so the editor cannot fire the handler a second
            // time; reattached at the end.
            enabledEdit.CheckedChanged -= enabledEdit_CheckedChanged;

            TreeListNode startNode = accessTree.FocusedNode;

            TreeListNodes items;
            // A focused container yields its children, a top-level leaf yields all root nodes, and
            // any other leaf yields its siblings.
            if (startNode.HasChildren)
            {
                items = startNode.Nodes;
            }
            else if (startNode.ParentNode == null)
            {
                items = accessTree.Nodes;
            }
            else
            {
                items = startNode.ParentNode.Nodes;
            }

            CheckEdit ce = new CheckEdit();

            foreach (TreeListNode node in items)
            {
                // Container nodes carry an ITrl in Tag and are skipped, so the handler only ever
                // receives leaves whose column 1 holds a bool.
                if (!(node.Tag is ITrl))
                {
                    // The handler acts on the focused node, so each leaf is focused in turn and
                    // handed a throwaway CheckEdit holding the new state. Its cell is then set to
                    // match.
                    accessTree.FocusedNode = node;
                    ce.Checked = val;
                    enabledEdit_CheckedChanged(ce, null);
                    node[1] = val;
                }
            }

            // Restores the user's focus once the loop has moved it.
            accessTree.FocusedNode = startNode;
            enabledEdit.CheckedChanged += enabledEdit_CheckedChanged;
        }

        #endregion

        #region  Initialization

/// <summary>
/// Returns a new table of the mysql.user rows for the user and host parsed from trl, independent of
/// any control instance.
/// </summary>
internal static FastData.FastTable GetUserAccess(ITrl trl)
{
    TrlParser parser = new TrlParser(trl);
    string user = parser.DatabaseObject;
    string host = parser.Schema;

    // The query is given empty strings in place of nulls.
    if (user == null) user = ""; // Handle null in SQL case
    if (host == null) host = ""; // Handle null in SQL case

    FastData.IFastDataAdapter adapter = trl.Connection.Adapter(UserAccessSql.String(trl.Connection), user, host);
    FastData.FastTable table = new Quest.FastData.FastTable();
    adapter.Fill(table);
    return table;
}
        #endregion

        #region Event handling

        /// <summary>
        /// Loads a database or table node's children the first time it expands. The data comes from
        /// the FastTables filled by the Trl setter, plus the schema listings.
        /// </summary>
        private void accessTree_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            ITrl trl = (e.Node.Tag as ITrl);
            // A node that already has children is left alone, so loading happens at most once per
            // node.
            if (trl != null && e.Node.Nodes.Count == 0)
            {
                // This is an exact type match, so only DatabaseTrl itself takes this branch; the
                // table branch below accepts any BaseTableTrl.
                if (trl.GetType() == typeof(DatabaseTrl))
                {
                    // Add combined privileges
                    FastData.FastRow row = null;
                    // Column 1 of each mysql.db row is compared with the database name. With no
                    // matching row, every privilege shows as unchecked.
                    foreach (FastData.FastRow r in databaseAccessData.Rows)
                    {
                        if ((string) r[1] == trl.Name)
                        {
                            row = r;
                            break;
                        }
                    }

                    foreach (FastData.FastColumn column in databaseAccessData.Columns)
                    {
                        string val = "N";

                        if (row != null)
                        {
                            val = (string) row[column];
                        }

                        // Only columns ending in "_priv" become leaves, with the suffix cut off:
                        // "Insert_priv" becomes "Insert", and ConvertPrivilege then renames it.
                        if (column.ColumnName.ToLower().EndsWith("_priv"))
                        {
                            accessTree.AppendNode(
                                new object[] {ConvertPrivilege(column.ColumnName.Substring(0, column.ColumnName.Length - 5)), (string.Compare(val, "Y", true) == 0)}, e.Node);
                        }
                    }

                    // Add tables
                    foreach (ITrl t2 in TrlScheme.ListTypes(false, connection, "TABLE", trl.Name))
                    {
                        // HasChildren gives table nodes an expander, so their contents load
                        // through this handler on demand.
                        TreeListNode node = accessTree.AppendNode(new object[] {t2.Description}, e.Node);
                        node.Tag = t2;
                        node.HasChildren = true;
                    }
                }
                else if (trl is BaseTableTrl)
                {
                    // Add combined privileges
                    TrlParser parser = new TrlParser(trl);
                    // Tables always get these ten privilege leaves, in this order, whatever
                    // columns mysql.tables_priv has.
                    CreateTableAccess(e.Node, parser, "Select");
                    CreateTableAccess(e.Node, parser, "Insert");
                    CreateTableAccess(e.Node, parser, "Update");
                    CreateTableAccess(e.Node, parser, "Delete");
                    CreateTableAccess(e.Node, parser, "Create");
                    CreateTableAccess(e.Node, parser, "Drop");
                    CreateTableAccess(e.Node, parser, "Grant");
                    CreateTableAccess(e.Node, parser, "References");
                    CreateTableAccess(e.Node, parser, "Index");
                    CreateTableAccess(e.Node, parser, "Alter");

                    // Add columns
                    foreach (ITrl column in TrlScheme.ListColumns(trl))
                    {
                        parser = new TrlParser(trl);
                        // Column nodes get their four privilege leaves immediately rather than
                        // lazily.
                        TreeListNode node = accessTree.AppendNode(new object[] {column.Description}, e.Node);
                        node.Tag = column;
                        CreateColumnAccess(node, column, parser, "Select");
                        CreateColumnAccess(node, column, parser, "Insert");
                        CreateColumnAccess(node, column, parser, "Update");
                        CreateColumnAccess(node, column, parser, "References");
                    }
                }
            }

            // Nodes that ended up with no children cannot expand.
            e.CanExpand = e.Node.Nodes.Count > 0;
        }

        /// <summary>
        /// Marks the privilege as held when a tables_priv row matches host, schema, user and table
        /// and lists the type as a whole entry. For example, "Select,Insert" matches "insert" but
        /// not "Ins".
        /// </summary>
        private void CreateTableAccess(TreeListNode node, TrlParser trl, string type)
        {
            bool val = false;
            foreach (FastData.FastRow r in tableAccessData.Rows)
            {
                // Indexes follow the mysql.tables_priv layout: 0 host, 1 db, 2 user, 3 table, 6
                // the privilege set. The privilege is found by a case-insensitive match against
                // the comma-separated entries of that set.
                if (host == (string) r[0] && trl.Schema == (string) r[1] && user == (string) r[2] && trl.DatabaseObject == (string) r[3] && Array.IndexOf(r[6].ToString().ToUpper().Split(','), type.ToUpper()) >= 0)
                {
                    val = true;
                    break;
                }
            }

            accessTree.AppendNode(new object[] {type, val}, node);
        }

        /// <summary>
        /// Same matching as CreateTableAccess, with column 4 compared to the column's name. The
        /// type is searched as a substring of the privilege set, so "Select,Update" matches
        /// "update".
        /// </summary>
        private void CreateColumnAccess(TreeListNode node, ITrl trl, TrlParser parser, string type)
        {
            bool val = false;
            foreach (FastData.FastRow r in columnAccessData.Rows)
            {
                if (host == (string) r[0] && parser.Schema == (string) r[1] && user == (string) r[2] && parser.DatabaseObject == (string) r[3] && trl.Name == r[4].ToString() && r[6].ToString().ToUpper().IndexOf(type.ToUpper()) >= 0)
                {
                    val = true;
                    break;
                }
            }

            accessTree.AppendNode(new object[] {type, val}, node);
        }

        private void enabledEdit_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reacts to a check box change on the focused node. Containers toggle all their leaves,
        /// and leaves produce a GRANT or REVOKE.
        /// </summary>
        private void enabledEdit_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit edit = (CheckEdit) sender;
            
            if (edit != null)
            {
                TreeListNode node = accessTree.FocusedNode;
                // A null cell means a container: it is expanded first so that lazy children exist,
                // then all its leaves are set together.
                if (node[1] == null)
                {
                    if (node.HasChildren)
                    {
                        node.Expanded = true;
                    }

                    TreeListNode tn = node.Nodes.FirstNode;
                    if (tn != null)
                    {
                        // The new state is the opposite of the first child's, or true if that
                        // child is itself a container. For example, a checked first leaf makes all
                        // the leaves unchecked.
                        bool check = true;
                        if (tn[1] != null)
                        {
                            check = !((bool)tn[1]);
                        }
                        Console.WriteLine(check);
                        CheckAll(check);
                    }

                    // Clears the container's cell back to null without re-entering this handler.
                    enabledEdit.CheckedChanged -= enabledEdit_CheckedChanged;
                    edit.EditValue = null;
                    enabledEdit.CheckedChanged += enabledEdit_CheckedChanged;

                    return;
                }

                // Nothing happens when the box already agrees with the stored value.
                if ((bool) node[1] != edit.Checked)
                {
                    string rvk;
                    string grt;

                    // Because of the out parameter order, rvk receives the GRANT text and grt the
                    // REVOKE text. Checking therefore uses the GRANT and unchecking uses the
                    // REVOKE.
                    GenerateCommands(node, user, host, out rvk, out grt);

                    if (autoCommit)
                    {
                        if (edit.Checked)
                        {
                            connection.Execute(rvk);
                        }
                        else
                        {
                            connection.Execute(grt);
                        }
                    }
                    else
                    {
                        if (edit.Checked)
                        {
                            // A pending opposite statement is cancelled rather than queued.
                            // Checking a box whose REVOKE is pending just drops that REVOKE, so a
                            // toggle and untoggle leave no change.
                            if (changes.Contains(grt))
                            {
                                changes.Remove(grt);
                            }
                            else
                            {
                                changes[rvk] = null;
                            }
                        }
                        else
                        {
                            if (changes.Contains(rvk))
                            {
                                changes.Remove(rvk);
                            }
                            else
                            {
                                changes[grt] = null;
                            }
                        }
                    }

                    // Commits the editor value so the cell keeps the new state.
                    accessTree.CloseEditor();
                }
            }
        }

        #endregion

        #region  Properties

        /// <summary>
        /// Binds the control to an account: the schema part of the Trl is the host and the object
        /// part is the user. It loads the privilege tables and builds the top level of the tree.
        /// </summary>
        internal ITrl Trl
        {
            set
            {
                TrlParser parser = new TrlParser(value);
                host = parser.Schema;
                user = parser.DatabaseObject;

                connection = value.Connection;

                // Nulls become empty strings for the user and database queries only; the table and
                // column queries below are skipped entirely when either value is null.
                string realHost = host;
                if (realHost == null) realHost = "";
                string realUser = user;
                if (realUser == null) realUser = "";

                // Get user level privs
                FastData.IFastDataAdapter adapter = connection.Adapter(UserAccessSql.String(connection), realUser, realHost);
                adapter.Fill(userAccessData);

                // Get database level privs
                adapter = connection.Adapter(DatabaseAccessSql.String(connection), realUser, realHost);
                adapter.Fill(databaseAccessData);

                if (host != null && user != null)
                {
                    // Get table level privs
                    adapter = connection.Adapter(TableAccessSql.String(connection), user, host);
                    adapter.Fill(tableAccessData);
                    // Get column level privs
                    adapter = connection.Adapter(ColumnAccessSql.String(connection), user, host);
                    adapter.Fill(columnAccessData);
                }

                // Add combined user privileges
                FastData.FastRow row = null;
                // Only the first mysql.user row is read. With no row, every global privilege shows
                // as unchecked.
                if (userAccessData.Rows.Count > 0)
                {
                    row = userAccessData.Rows[0];
                }

                foreach (FastData.FastColumn column in userAccessData.Columns)
                {
                    if (column.ColumnName.ToLower().EndsWith("_priv"))
                    {
                        string val;
                        if (row != null)
                        {
                            val = (string) row[column];
                        }
                        else
                        {
                            val = "N";
                        }
                        
                        // For example, "Repl_slave_priv" with value "y" becomes a leaf labelled
                        // "Replication slave" and checked, since the comparison ignores case.
                        accessTree.AppendNode(new object[] {
                                                               ConvertPrivilege(column.ColumnName.Substring(0, column.ColumnName.Length - 5)), String.Compare(val, "Y", true) == 0
                                                           }, null);
                    }
                }

                // Every schema on the connection gets a database node, whether or not the account
                // has rows for it.
                ITrlList trlList = (ITrlList)connection.SchemaTrl;

                // Add databases
                foreach (ITrl t2 in trlList.GetTrls())
                {
                    TreeListNode node = accessTree.AppendNode(new object[] { t2.Description }, null);
                    node.Tag = t2;
                    node.HasChildren = true;
                }

                // Handlers are attached only after the tree is built, so populating it fires none
                // of them.
                accessTree.BeforeExpand += accessTree_BeforeExpand;
                enabledEdit.Enter += enabledEdit_Enter;
                enabledEdit.CheckedChanged += enabledEdit_CheckedChanged;
            }
        }

        /// <summary>
        /// Turns a mysql column stem into the privilege name used in statements and labels.
        /// Unlisted stems pass through unchanged, e.g. "Select".
        /// </summary>
        private static string ConvertPrivilege(string privName)
        {
            switch (privName)
            {
                case "Create_view":
                    return "Create View";
                case "Show_view":
                    return "Show view";
                case "Create_routine":
                    return "Create routine";
                case "Alter_routine":
                    return "Alter routine";
                case "Show_db":
                    return "Show databases";
                case "Create_tmp_table":
                    return "Create temporary tables";
                case "Lock_tables":
                    return "Lock tables";
                case "Repl_slave":
                    return "Replication slave";
                case "Repl_client":
                    return "Replication client";
                case "Create_user":
                    return "Create user";
                default:
                    return privName;
            }
        }

        /// <summary>
        /// When true, each toggle runs its statement on the connection at once; when false, it is
        /// queued in changes.
        /// </summary>
        private bool autoCommit = true;
        public bool AutoCommit
        {
            get
            {
                return autoCommit;
            }
            set
            {
                autoCommit = value;
            }
        }

        /// <summary>
        /// Pending statements are stored as keys; the values are always null, so the table acts as
        /// a set.
        /// </summary>
        private Hashtable changes = new Hashtable();
        /// <summary>
        /// For a different user or host, returns GRANTs for every checked leaf, retargeted to that
        /// account. For the same account, returns only the pending changes.
        /// </summary>
        public string GetScript(string username, string hostname, Quest.Toad.Doe.Base.DoePageControl page)
        {
            if (username != user || hostname != host)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                BuildAccess(
                    builder, accessTree.Nodes, username, hostname);
                return builder.ToString();
            }

            return Sql;
        }

        /// <summary>
        /// Joins the pending statements with ";\n". The order follows Hashtable enumeration, not
        /// the order of the clicks.
        /// </summary>
        public string Sql
        {
            get
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                foreach (string sql in changes.Keys)
                {
                    builder.Append(sql);
                    builder.Append(";\n");
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Doubles backticks so the name fits inside backtick quotes: "a`b" becomes "a``b".
        /// </summary>
        private static string EscapeName(string name)
        {
            return name == null ? null : name.Replace("`", "``");
        }

        /// <summary>
        /// Builds a matching GRANT and REVOKE for one privilege leaf. The target object is derived
        /// from the leaf's ancestors.
        /// </summary>
        private static void GenerateCommands(TreeListNode node, string userName, string hostName, out string grantCommand, out string revokeCommand)
        {
            string privilege = (string) node[0];
            string objectname;
            string withclause = "";
            string columnname = "";

            userName = EscapeName(userName);
            hostName = EscapeName(hostName);

            // A column parent adds a column list and defers to the table above it. A table gives
            // `schema`.`table` and a database gives `db`.*. Top-level leaves use *.*.
            if (node.ParentNode != null)
            {
                TreeListNode parent = node.ParentNode;
                if (parent.Tag is ColumnTrl)
                {
                    columnname = "(`" + EscapeName(((ColumnTrl) parent.Tag).Name) + "`)";
                    parent = parent.ParentNode;
                }

                if (parent.Tag is BaseTableTrl)
                {
                    TrlParser parser = new TrlParser((ITrl) parent.Tag);
                    objectname = "`" + EscapeName(parser.Schema) + "`.`" + EscapeName(parser.DatabaseObject) + "`";
                }
                else if (parent.Tag is DatabaseTrl)
                {
                    objectname = "`" + EscapeName(((ITrl) parent.Tag).Name) + "`.*";
                }
                else
                {
                    objectname = "";
                }
            }
            else
            {
                objectname = "*.*";
            }

            bool grant = false;
            // The Grant leaf maps to USAGE WITH GRANT OPTION; its revoke removes only the grant
            // option.
            if (string.Compare(privilege, "GRANT", true) == 0)
            {
                grant = true;
                privilege = "USAGE";
                withclause = " WITH GRANT OPTION";
            }

            // For example, Select under column id of table t in database d gives "GRANT Select
            // (`id`) ON `d`.`t` TO `u`@`h`".
            grantCommand = String.Format("GRANT {0} {1} ON {2} TO `{3}`@`{4}`{5}", new object[] {privilege, columnname, objectname, userName, hostName, withclause});

            if (grant)
            {
                revokeCommand = String.Format("REVOKE GRANT OPTION ON {2} FROM `{0}`@`{1}`", new object[] {userName, hostName, objectname});
            }
            else
            {
                revokeCommand = String.Format("REVOKE {0} {1} ON {2} FROM `{3}`@`{4}`", new object[] {privilege, columnname, objectname, userName, hostName});
            }
        }

        /// <summary>
        /// Walks the whole tree depth first and appends a GRANT for each checked leaf.
        /// </summary>
        private void BuildAccess(System.Text.StringBuilder builder, TreeListNodes nodes, string username, string hostname)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node[1] != null && node[1].Equals(true))
                {
                    string mysql;
                    string revoke;

                    GenerateCommands(node, username, hostname, out mysql, out revoke);

                    builder.Append(mysql);
                    builder.Append(";\n");
                }

                // Unloaded nodes are opened and closed again to fire BeforeExpand, so the walk
                // also covers databases and tables nobody expanded.
                if (node.HasChildren && node.Nodes.Count == 0)
                {
                    // Children are built lazily on expand, so build them before walking.
                    node.Expanded = true;
                    node.Expanded = false;
                }

                if (node.Nodes.Count > 0)
                {
                    BuildAccess(builder, node.Nodes, username, hostname);
                }
            }
        }

        /// <summary>
        /// Set by the Trl setter; either can be null, in which case no table or column privileges
        /// are loaded.
        /// </summary>
        private string host;
        private string user;
        private Db.IConnection connection;

        #endregion

        #region  Plug-in exports

        /// <summary>
        /// Schema-tree entry that opens this control for the account described by its location.
        /// </summary>
        internal sealed class UserAccessTrl : BaseTrl, ITrlShow, ITrlHelpTopic
        {
            public UserAccessTrl(string location, Db.IConnection connection) : base(location, connection)
            {
                Name = Global.GetString(typeof(UserAccessViewControl), "Access");
            }

            /// <summary>
            /// Assigning Trl here loads all the privilege data before the control is returned.
            /// </summary>
            public Control Show()
            {
                UserAccessViewControl page = new UserAccessViewControl();
                page.Trl = this;

                return page;
            }

            public string HelpTopic
            {
                get
                {
                    return "Users\\Users.htm";
                }
            }

            public string HelpFile
            {
                get
                {
                    return "TS10.chm";
                }
            }
        }
        #endregion

        /// <summary>
        /// The tree stays empty until Trl is assigned.
        /// </summary>
        public UserAccessViewControl()
        {

            //This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region  Dispose and finalize

        //UserControl overrides dispose to clean up the component list.
protected override void Dispose(bool disposing)
{
    // Designer components are released only on an explicit dispose.
    if (disposing)
    {
        if (components != null)
        {
            components.Dispose();
        }
    }
    base.Dispose(disposing);
}
        #endregion

        #region  Windows Form Designer generated code
        /// <summary>
        /// accessTree has a read-only label column and a check box column that uses enabledEdit as
        /// its editor.
        /// </summary>
        private ToadTreeList accessTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn accessColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn enabledColumn;
        private RepositoryItemCheckEdit enabledEdit;

        //Required by the Windows.Forms Designer
        private System.ComponentModel.Container components;

        /// <summary>
        /// Hosts the tree's context menu, whose Select All and Select None items call CheckAll.
        /// </summary>
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem selectAll;
        private BarButtonItem selectNone;

        //NOTE: The following procedure is required by the Windows.Forms Designer
        //It can be modified using the Windows.Forms Designer.  
        //Do not modify it using the code editor.

        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAccessViewControl));
          this.accessTree = new Quest.Toad.TreeList.ToadTreeList();
          this.accessColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
          this.enabledColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
          this.enabledEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
          this.barManager = new DevExpress.XtraBars.BarManager();
          this.popupMenu = new DevExpress.XtraBars.PopupMenu();
          this.selectAll = new DevExpress.XtraBars.BarButtonItem();
          this.selectNone = new DevExpress.XtraBars.BarButtonItem();
          this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
          this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
          this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
          this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
          ((System.ComponentModel.ISupportInitialize)(this.accessTree)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.enabledEdit)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
          this.SuspendLayout();
          // 
          // accessTree
          // 
          this.accessTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.accessColumn,
            this.enabledColumn});
          resources.ApplyResources(this.accessTree, "accessTree");
          this.helpTopicProvider.SetHelpFile(this.accessTree, "");
          this.helpTopicProvider.SetHelpTopic(this.accessTree, "");
          this.accessTree.MenuManager = this.barManager;
          this.accessTree.Name = "accessTree";
          this.accessTree.OptionsBehavior.AutoChangeParent = false;
          this.accessTree.OptionsMenu.EnableColumnMenu = false;
          this.accessTree.OptionsMenu.EnableFooterMenu = false;
          this.accessTree.OptionsView.ShowIndicator = false;
          this.barManager.SetPopupContextMenu(this.accessTree, this.popupMenu);
          this.accessTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.enabledEdit});
          // 
          // accessColumn
          // 
          resources.ApplyResources(this.accessColumn, "accessColumn");
          this.accessColumn.Name = "accessColumn";
          this.accessColumn.OptionsColumn.ReadOnly = true;
          // 
          // enabledColumn
          // 
          resources.ApplyResources(this.enabledColumn, "enabledColumn");
          this.enabledColumn.ColumnEdit = this.enabledEdit;
          this.enabledColumn.Name = "enabledColumn";
          this.enabledColumn.OptionsColumn.FixedWidth = true;
          // 
          // enabledEdit
          // 
          resources.ApplyResources(this.enabledEdit, "enabledEdit");
          this.enabledEdit.Name = "enabledEdit";
          // 
          // barManager
          // 
          this.barManager.AllowCustomization = false;
          this.barManager.AllowMoveBarOnToolbar = false;
          this.barManager.AllowQuickCustomization = false;
          this.barManager.DockControls.Add(this.barDockControlTop);
          this.barManager.DockControls.Add(this.barDockControlBottom);
          this.barManager.DockControls.Add(this.barDockControlLeft);
          this.barManager.DockControls.Add(this.barDockControlRight);
          this.barManager.Form = this;
          this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.selectAll,
            this.selectNone});
          this.barManager.MaxItemId = 2;
          // 
          // popupMenu
          // 
          this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.selectAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectNone)});
          this.popupMenu.Manager = this.barManager;
          this.popupMenu.Name = "popupMenu";
          // 
          // selectAll
          // 
          resources.ApplyResources(this.selectAll, "selectAll");
          this.selectAll.Id = 0;
          this.selectAll.Name = "selectAll";
          this.selectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.selectAll_ItemClick);
          // 
          // selectNone
          // 
          resources.ApplyResources(this.selectNone, "selectNone");
          this.selectNone.Id = 1;
          this.selectNone.Name = "selectNone";
          this.selectNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.selectNone_ItemClick);
          // 
          // barDockControlTop
          // 
          this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
          this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
          // 
          // barDockControlBottom
          // 
          this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
          this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
          // 
          // barDockControlLeft
          // 
          this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
          this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
          // 
          // barDockControlRight
          // 
          this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
          this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
          // 
          // UserAccessViewControl
          // 
          this.Controls.Add(this.accessTree);
          this.Controls.Add(this.barDockControlLeft);
          this.Controls.Add(this.barDockControlRight);
          this.Controls.Add(this.barDockControlBottom);
          this.Controls.Add(this.barDockControlTop);
          this.helpTopicProvider.SetHelpFile(this, "");
          this.helpTopicProvider.SetHelpTopic(this, "");
          this.Name = "UserAccessViewControl";
          resources.ApplyResources(this, "$this");
          ((System.ComponentModel.ISupportInitialize)(this.accessTree)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.enabledEdit)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
          this.ResumeLayout(false);
        }

        #endregion
    }
}
