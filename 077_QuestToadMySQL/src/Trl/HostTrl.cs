/*
 * Represents one row of MySQL's host privilege table as a tree node, keyed by a host and an
 * optional database parsed from its location string. It hands its child list and its cache to a
 * parent host-list node, which is either passed in or created from the base location plus "/HOST".
 * It listens to that parent's Updated event and raises its own update from it. Dropping the node
 * builds a DELETE against `mysql`.`host` that matches the host, and also the database when one is
 * set.
 */
using System;
using System.Text;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl
{
    /// <summary>
    /// Represents a particular database on a host.
    /// I.E. localhost/mysql
    /// </summary>
    public sealed class HostTrl : ObjectTrl, ITrlList, ITrlDrop
    {
        /// <summary>
        /// Schema part of the location, used as the host when asking the parent list for children.
        /// </summary>
        private string host;
        private string db;
        /// <summary>
        /// True when the location has no database part, so the entry is not tied to one database.
        /// </summary>
        private bool anyDb;

        private HostListTrl parentTrl;

        /// <summary>
        /// Refreshes this node whenever the shared host list reloads.
        /// </summary>
        private void parentTrl_Updated(object sender, EventArgs e)
        {
            DoUpdated();
        }

        /// <summary>
        /// When a database is present, it is appended after a slash to the inherited Name, and
        /// Description uses the localized "Host {0}" text.
        /// </summary>
        public HostTrl(string trl, HostListTrl parent)
            : base(trl, parent.Connection)
        {
            ImageIndex = 196;
            TrlParser parser = new TrlParser(trl);

            parentTrl = parent;
            host = parser.Schema;
            db = parser.DatabaseObject;
            anyDb = db == null;

            if (!anyDb)
            {
                Name = Name + "/" + db;
            }
            Description = Global.GetString(typeof(HostTrl), "Host {0}", Name);
            parentTrl.Updated += parentTrl_Updated;
        }

        /// <summary>
        /// Builds its own parent list from the base location. Unlike the other constructor,
        /// Description is the plain Name with no localized "Host" prefix.
        /// </summary>
        public HostTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
            ImageIndex = 196;
            TrlParser parser = new TrlParser(trl);

            parentTrl = (HostListTrl)TrlScheme.CreateTrl(parser.BaseTrl + "/HOST", conn);
            host = parser.Schema;
            db = parser.DatabaseObject;
            anyDb = db == null;

            if (!anyDb)
            {
                Name = Name + "/" + db;
                Description = Name;
            }
            else
            {
                Description = Name;
            }
            parentTrl.Updated += parentTrl_Updated;
        }

        public override TrlCollection GetTrls()
        {
            // Children come from the parent list filtered by this host, not from this node's own
            // data.
            return parentTrl.GetHostDatabaseLocations(host);
        }

        public override void InvalidateCache()
        {
            // Clears the shared parent too, so the next child lookup reads the host table again.
            if (parentTrl != null)
            {
                parentTrl.InvalidateCache();
            }
            base.InvalidateCache();
        }

        /// <summary>
        /// Doubles backslashes and single quotes so the value fits inside a single-quoted SQL
        /// literal, e.g. O'Neil\x becomes O''Neil\\x.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        #region ITrlDrop Members

        public string GetDropSql(object options)
        {
            TrlParser parser = new TrlParser(this);

            string whereClause = null;

            // With no database, every row for the host matches; host "%" with db "test" gives
            // DELETE FROM `mysql`.`host` WHERE host = '%' and db = 'test';
            if (parser.DatabaseObject == null)
            {
                whereClause = string.Format("host = '{0}'", EscapeLiteral(parser.Schema));
            }
            else
            {
                whereClause = string.Format("host = '{0}' and db = '{1}'", EscapeLiteral(parser.Schema), EscapeLiteral(parser.DatabaseObject));
            }

            StringBuilder builder = new StringBuilder("DELETE FROM `mysql`.`host` WHERE ");
            builder.Append(whereClause);
            builder.Append(";\n");

            return builder.ToString();
        }

        /// <summary>
        /// Nothing else is dropped along with this entry.
        /// </summary>
        public ITrl[] GetDropExtraTrls(object options)
        {
            return null;
        }

        #endregion
    }
}
