/*
 * Models MySQL server sessions at two levels. A root list node, which has no parent, runs SHOW
 * PROCESSLIST and turns each row into a child of the same class whose location appends the encoded
 * session id. Rows whose id equals the identifier of one of the connection's own open connections
 * get a localized marker in an added column, and children built from those rows show a different
 * image. Children share the root's cache and refresh when it updates, while the root also
 * refreshes when ActionBarSession's value changes. Init must run before any node is built, because
 * it creates the static SQL used by construction and KillSession.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Devart.Data.MySql;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Cache;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
    public sealed class SessionListTrl : SqlTrl, ITrlType, ITrlImages, ITrlShowExtended, ITrlShow, ITrlHelpTopic
    {
        /// <summary>
        /// Column 1 of the process-list row, which is the user, shown next to the session id.
        /// </summary>
        private string description;
        /// <summary>
        /// Created by Init. It stays null before that, so a root built earlier gets no query.
        /// </summary>
        private static Sql ListSessionSql;
        private static Sql KillSessionSql;

        /// <summary>
        /// Whether this session belongs to the connection's own open connections. It picks the
        /// image.
        /// </summary>
        private bool current;
        /// <summary>
        /// Localized "Current" text, used both as the added column's name and as its marker value.
        /// It is shared by all instances and filled by the first constructor.
        /// </summary>
        private static string currentName;

        /// <summary>
        /// The list that created this child; null on the root.
        /// </summary>
        private SessionListTrl parent;

        /// <summary>
        /// Skips the refresh once this node has been disposed.
        /// </summary>
        private void parent_Updated(object sender, EventArgs e)
        {
            if (!Disposed)
            {
                DoUpdated(true);
            }
        }

        public SessionListTrl(string trl, string desc, IConnection conn, bool current, SessionListTrl parent)
            : base(trl, conn)
        {
            if (currentName == null)
            {
                currentName = Global.GetString(typeof(SessionListTrl), "Current");
            }
            TrlParser parser = new TrlParser(this);

            // Only the list location, which has no object part and a connection, gets the query
            // and the action-bar subscription.
            if (parser.DatabaseObject == null && conn != null)
            {
                Sql = ListSessionSql;
                ActionBarSession.ValueChanged += DoValueChanged;
            }
            description = desc;
            this.current = current;
            this.parent = parent;

            if (this.parent != null)
            {
                this.parent.Updated += parent_Updated;
            }
        }

        void DoValueChanged(object sender, EventArgs e)
        {
            DoUpdated(true);
        }

        /// <summary>
        /// Removes both handlers. Removing a handler that was never added does nothing, so this
        /// also works for children.
        /// </summary>
        protected override void Dispose(bool disp)
        {
            ActionBarSession.ValueChanged -= DoValueChanged;
            if (parent != null)
            {
                parent.Updated -= parent_Updated;
            }
            base.Dispose(disp);
        }

        /// <summary>
        /// Only the root wraps fetched rows in a live cache. Children pass their data through
        /// unchanged.
        /// </summary>
        protected override object EncapsulateData(object data)
        {
            if (parent == null)
            {
                return new DBObjectLiveCache(this, data);
            }
            return data;
        }

        protected override void Done(object sender, EventArgs args)
        {
            FastData.FastTable table = FastTable;
            // Adds the marker column once, so later lookups by its name succeed.
            if (!table.Columns.Contains(currentName))
            {
                table.Columns.Add(currentName);
            }
            IDbConnection[] openedConnections = ((Db.Connection) Connection).GetOpenConnections();

            foreach (FastData.FastRow row in table.Rows)
            {
                if (row[0] == null)
                {
                    FixRow(row);
                }
            }

            base.Done(sender, args);
        }

        /// <summary>
        /// Children forward invalidation to the root, because the root holds the cached process
        /// list.
        /// </summary>
        public override void InvalidateCache()
        {
            if (parent != null)
            {
                parent.InvalidateCache();
            }
            else
            {
                // invalidate this one
                base.InvalidateCache();
            }
        }

        /// <summary>
        /// The root reads "Sessions". A child with user root and id 42 reads "root (42)", because
        /// the inherited Name is the session id.
        /// </summary>
        public override string Name
        {
            get
            {
                TrlParser parser = new TrlParser(Location);

                if (parser.Schema == null)
                {
                    return Global.GetString(typeof(SessionListTrl), "Sessions");
                }
                else if (description != null)
                {
                    return description + " (" + base.Name + ")";
                }
                else
                {
                    return base.Name;
                }
            }
        }

        protected override ITrl CreateTrl(FastData.FastRow row)
        {
            // After the column is added, the row is looked up again by its position, and the rest
            // of the method uses that row.
            if (!row.Table.Columns.Contains(currentName))
            {
                int index = row.Table.Rows.IndexOf(row);
                row.Table.Columns.Add(currentName);
                row = row.Table.Rows[index];
            }

            // A null marker means the row has not been checked against the open connections yet.
            if (row[currentName] == null)
            {
                FixRow(row);
            }

            // Column 4 is the process-list Command value.
            string command = MySQLConnection.DecodeRaw(Connection, row, 4);

            if (command == "Killed")
            {
                //Do not show killed sessions.
                return null;
            }
            else if (command == "Sleep" && ActionBarSession.Active)
            {
                // Idle sessions are hidden while the action bar's session filter is active.
                return null;
            }

            // A child is current when its marker text is non-empty, meaning FixRow found the id
            // among the open connections.
            int colIndex = row.Table.Columns.IndexOf(currentName);

            return new SessionListTrl(
                Location + "/" + TrlParser.Encode(row[0]),
                MySQLConnection.DecodeRaw(Connection, row, 1),
                Connection,
                MySQLConnection.DecodeRaw(Connection, row, colIndex).Length > 0,
                this);
        }

        /// <summary>
        /// Clears the marker, then sets it when column 0 matches any open connection's identifier;
        /// id 42 with an open connection identified as "42" is marked.
        /// </summary>
        private void FixRow(FastData.FastRow row)
        {
            IDbConnection[] openedConnections = ((Db.Connection) Connection).GetOpenConnections();
            row[currentName] = "";
            foreach (IDbConnection conn in openedConnections)
            {
                if (row[0].ToString() ==  Connection.ConnectionIdentifier(conn))
                {
                    row[currentName] = currentName;
                }
            }
        }

        /// <summary>
        /// Children return an empty list, so the tree stops one level below the root.
        /// </summary>
        public override TrlCollection GetTrls()
        {
            // don't allow further detail
            return parent == null ? base.GetTrls() : new TrlCollection();
        }

        public override string Description
        {
            get
            {
                TrlParser parser = new TrlParser(Location);

                if (parser.Schema == null)
                {
                    return Global.GetString(typeof(SessionListTrl), "Sessions");
                }
                else if (description != null)
                {
                    // Formats as the localized "Session {0}({1})" with the user and the session
                    // id.
                    return Global.GetString(typeof(SessionListTrl), "Session {0}({1})", description, base.Name);
                }
                else
                {
                    return base.Name;
                }
            }
        }

        #region ITrl Members

        public bool InSchema
        {
            get
            {
                return false;
            }
        }

        public string ParentDescription
        {
            get
            {
                return null;
            }
        }

        public string SubFolder
        {
            get
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// For a child, the inherited Name is the session id taken from its location.
        /// </summary>
        private string SessionId
        {
            get
            {
                return base.Name;
            }
        }

        /// <summary>
        /// The session id is passed as the query parameter. Non-session nodes and empty ids are
        /// skipped. A Drop notification follows each kill so open views refresh. If an Execute
        /// throws, the loop stops, and the kills already sent stay done.
        /// </summary>
        public static void KillSession(object sender, ITrl[] trls)
        {
            foreach (ITrl trl in trls)
            {
                if (trl is SessionListTrl && !String.IsNullOrEmpty(((SessionListTrl) trl).SessionId))
                {
                    trl.Connection.Execute(KillSessionSql.String(trl.Connection), ((SessionListTrl) trl).SessionId);

                    NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Drop, null);
                }
            }
        }

        /// <summary>
        /// The kill statement passes its parameter through Unquote inside the KILL text.
        /// </summary>
        public static void Init()
        {
            ListSessionSql = new Sql(typeof(SessionListTrl), "ListSessions",
                                     "List sessions on a server instance",
                                     @"SHOW PROCESSLIST",
                                     "MySQL", "3.0");

            KillSessionSql = new Sql(typeof(SessionListTrl), "KillSessions",
                                     "Kill a session",
                                     @"KILL {{Unquote(?)}}",
                                     "MySQL", "3.0");
        }

        #region ITrlImages Members

        public int ImageIndex
        {
            get
            {
                // 220 marks the connection's own session and 151 marks all others.
                return current ? 220 : 151;
            }
        }

        public int SelectedImageIndex
        {
            get
            {
                return ImageIndex;
            }
        }

        public int StateImageIndex
        {
            get
            {
                return -1;
            }
        }

        #endregion

        #region ITrlShow Members

        public System.Windows.Forms.Control Show()
        {
            // Children open the root's view, so selecting one session shows the whole list.
            return MySQL.Dov.SessionViewControl.CreateControl((parent == null) ? this : parent, null);
        }

        #endregion

        #region ITrlShowExtended Members

        public System.Windows.Forms.Control Show(System.Windows.Forms.Control oldControl)
        {
            return MySQL.Dov.SessionViewControl.CreateControl((parent == null) ? this : parent, oldControl);
        }

        #endregion

        #region ITrlHelpTopic Members

        public string HelpTopic
        {
            get { return @"Sessions\Sessions.htm"; }
        }

        public string HelpFile
        {
            get { return "TS10.chm"; }
        }

        #endregion
    }
}
