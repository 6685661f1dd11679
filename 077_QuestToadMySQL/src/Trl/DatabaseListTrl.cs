/*
 * Tree node that lists the databases of a MySQL connection and creates child nodes for them. Its
 * query is the shared schema-listing Sql, and each result row becomes a DatabaseTrl, with known
 * system databases flagged as system objects. On IsClustrix connections a 'system' row is added
 * when loading finishes. Init registers SQL texts that this class and others rely on. The static
 * Create handlers prompt for a name, run CREATE DATABASE and send a create notification so that
 * open views pick up the new database.
 */
using System;
using System.Text;
using System.IO;

using Quest.Toad.Util;

using Quest.Toad.Trl;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Notification;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Gui;
using Quest.Toad.MySQL.LiveCache;
using Quest.Toad.Plugin;
using Quest.Toad.ActionManagement;
using DevExpress.XtraBars;
using Quest.FastData;
using System.Windows.Forms;


namespace Quest.Toad.MySQL.Trl
{
    public class DatabaseListTrl : SqlTrl, ITrlType, ITrlImages, ITrlHelpTopic
    {
        #region ITrlType Members

        public DatabaseListTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
            // The text for this query is registered by Init as SHOW DATABASES.
            this.Sql = CommonSql.ListSchemas;
        }

        protected override object EncapsulateData(object data)
        {
            // Loaded rows are held in a DatabaseListCache tied to this node.
            return new DatabaseListCache(this, data);
        }

        public override string Name
        {
            get
            {
                TrlParser temp = new TrlParser(this.Location);
                // A location with no schema part is the list itself and shows the localized title;
                // otherwise the base name is used.
                if (temp.Schema == null)
                {
                    return Global.GetString(typeof(DatabaseListTrl), "Databases");
                }
                return base.Name;
            }
        }

        protected override ITrl CreateTrl(FastRow row)
        {
            // The first column holds the database name, which is encoded before it is joined to
            // this node's location.
            DatabaseTrl temp = new DatabaseTrl(this.Location + "/" + TrlParser.Encode(row[0]), this.Connection);
            // Names are compared in upper case. INFORMATION_SCHEMA and MYSQL are always system
            // objects and SYSTEM only on IsClustrix connections, so a 'system' database on other
            // connections is shown as a user database.
            switch (temp.Name.ToUpper())
            {
                case "SYSTEM":
                    if (((MySQLConnection)this.Connection).IsClustrix)
                    {
                        temp.SystemObject = true;
                    }
                    break;
                case "INFORMATION_SCHEMA":
                case "MYSQL":
                    temp.SystemObject = true;
                    break;

            }

            return temp;
        }

        public bool InSchema
        {
            get
            {
                return false;
            }
        }

        public string ParentDescription
        {
            get { return null; }
        }

        public string SubFolder
        {
            get { return null; }
        }

        private static Sql CreateDatabase;

        public static void Init()
        {
            CommonSql.ListSchemas.Add("SHOW DATABASES", "MySQL", "3.12");
            // CreateDatabase is the statement that every Create handler executes, with the new
            // name passed as its parameter.
            CreateDatabase = new Sql(typeof(DatabaseListTrl), "CreateDatabase", "Create database",
                "CREATE DATABASE {{Quote(?)}}", "MySQL", "2.0");
            // CreateToadDatabaseSql is filled here so that lorlefen has a creation statement for
            // MySQL.
            CommonSql.CreateToadDatabaseSql.Add("CREATE DATABASE lorlefen", "MySQL", "2.0");
        }

        public int ImageIndex
        {
            // The same image is used for the normal and selected states; StateImageIndex -1 shows
            // no state image.
            get { return 80; }
        }

        public int SelectedImageIndex
        {
            // Implementation of ITrlImages
            get { return ImageIndex; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion

        #region Create

        public static void Create(object sender, ItemClickEventArgs e)
        {
            // The clicked item's action tells which control started the command: a connection
            // control or the main form.
            UIActionEntry action = UIActionEntry.GetUIActionEntry(e.Item);
            if (action != null)
            {
                object instance = action.Instance;
                IConnectionControl ctrl = instance as IConnectionControl;
                if (ctrl != null)
                {
                    string name = LineInputForm.Show(Global.GetString(typeof(DatabaseListTrl), "New database"),
                        Global.GetString(typeof(DatabaseListTrl), "Enter name of new database"), null, "Databases\\Defining_Database_Properties.htm", "TS10.chm", null);

                    // Names are trimmed, so '  sales ' becomes 'sales'; a null, empty or blank
                    // entry creates nothing.
                    name = (string.IsNullOrEmpty(name)) ? name : name.Trim();
                    if (!string.IsNullOrEmpty(name))
                    {
                        IConnection conn = ctrl.Connection;

                        // Check for valid database names for Local Storage
                        if (conn.Type.Equals("Local Storage"))
                        {
                            // Local Storage names containing * or ? are rejected with a message
                            // before anything is executed.
                            if (name.Contains("*")
                                || name.Contains("?"))
                            {
                                ConfirmationForm.Show(Global.GetString(typeof(DatabaseListTrl),
                                    "A Local Storage database name cannot contain any of the following characters: * ?"));
                                return;
                            }
                        }

                        conn.Execute(CreateDatabase.String(conn), name);

                        // The notification names the new schema node so that views of this
                        // connection refresh.
                        NotificationManager.DBObjectAlert(sender, TrlScheme.CreateTrl(conn.SchemaTrl.Location + "/" + TrlParser.Encode(name)),
                                ObjectActivity.Create, null);
                    }
                }
                else if (instance == Global.MainForm)
                {
                    string name = LineInputForm.Show(Global.GetString(typeof(DatabaseListTrl), "New database"),
                        Global.GetString(typeof(DatabaseListTrl), "Enter name of new database"), null);

                    name = (string.IsNullOrEmpty(name)) ? name : name.Trim();
                    if (!string.IsNullOrEmpty(name))
                    {
                        // The main-form path uses the current global connection and skips the
                        // Local Storage name check.
                        Connection conn = Global.CurrentConnection;

                        conn.Execute(CreateDatabase.String(conn), name);

                        NotificationManager.DBObjectAlert(sender, TrlScheme.CreateTrl(conn.SchemaTrl.Location + "/" + TrlParser.Encode(name)),
                                ObjectActivity.Create, null);
                    }
                }
            }
        }

        public static void Create(object sender, params ITrl[] trls)
        {
            IConnectionControl ctrl = sender as IConnectionControl;
            if (ctrl != null)
            {
                string name = LineInputForm.Show(Global.GetString(typeof(DatabaseListTrl), "New database"),
                    Global.GetString(typeof(DatabaseListTrl), "Enter name of new database"), null);

                name = (string.IsNullOrEmpty(name)) ? name : name.Trim();
                if (!string.IsNullOrEmpty(name))
                {
                    IConnection conn = ctrl.Connection;

                    conn.Execute(CreateDatabase.String(conn), name);

                    // A Form sender gets the new name stored in its Tag.
                    if (sender is Form)
                    {
                        ((Form)sender).Tag = name;
                    }

                    // The database already exists at this point, so an IgnoredException from
                    // building or sending the notification is swallowed.
                    try
                    {
                        ITrl trl = TrlScheme.CreateTrl(conn.SchemaTrl.Location + "/" + TrlParser.Encode(name));
                        NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Create, null);
                    }
                    catch (IgnoredException)
                    {
                    }
                }
            }
        }
        #endregion

        #region SqlTrl Members

        protected override void Done(object sender, EventArgs args)
        {
            // On IsClustrix connections a 'system' row is appended to the loaded rows before the
            // base class completes loading.
            if (((MySQLConnection)this.Connection).IsClustrix)
            {
                this.FastTable.AddRowAccepted(new string[] { "system" });
            }
            base.Done(sender, args);
        }

        private bool IsClustrix
        {
            get
            {
                return ((MySQLConnection)this.Connection).IsClustrix;
            }
        }

        #endregion

        #region ITrlHelpTopic Members

        public string HelpTopic
        {
            get { return "Databases\\Databases.htm"; }
        }

        public string HelpFile
        {
            get { return "TS10.chm"; }
        }

        #endregion
    }
}
