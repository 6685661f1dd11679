/*
 * Keeps a cached list of database objects in step with drop and create notifications by editing
 * the list in place rather than reloading it. Drops handle a FastTable or an ArrayList, and
 * creates handle a DataTable or an ArrayList. After an edit, DoUpdated is raised. Any other data
 * shape falls back to InvalidateCache(true).
 */
using System;
using System.Collections;
using System.Data;
using ActiproSoftware.Products.SyntaxEditor;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Cache
{
    public sealed class SimpleListCache : DBObjectLiveCache
    {
        public SimpleListCache(ITrl trl, object data)
            : base(trl, data)
        {
        }

        public override void DropNotification(DBObjectEventArgs args)
        {
            object data = this.Data;

            FastTable ftable = data as FastTable;
            if (ftable != null)
            {
                // Matches are gathered in a separate list and removed after the loop, so the
                // collection is not changed while it is being enumerated.
                ArrayList remove = new ArrayList();
                foreach (FastRow row in ftable.Rows)
                {
                    // Only the first column is compared with the dropped object. Every matching
                    // row is removed, so duplicates all go.
                    if (row[0].Equals(args.Trl.Parser.DatabaseObject))
                        remove.Add(row);
                }

                foreach (FastRow row in remove)
                {
                    ftable.Rows.Remove(row);
                }

                this.DoUpdated();
            }
            else
            {
                ArrayList list = data as ArrayList;
                if (list != null)
                {
                    ArrayList remove = new ArrayList();
                    foreach (object item in list)
                    {
                        if (item.Equals(args.Trl.Parser.DatabaseObject))
                            remove.Add(item);
                    }

                    foreach (object item in remove)
                    {
                        list.Remove(item);
                    }

                    this.DoUpdated();
                }
                else
                {
                    // Data of any other shape cannot be edited in place, so the whole cache is
                    // invalidated with update set.
                    this.InvalidateCache(true);
                }
            }
        }

        public override void CreateNotification(DBObjectEventArgs args)
        {
            object data = this.Data;

            DataTable dtable = data as DataTable;
            if (dtable != null)
            {
                // The new object fills the first column. There is no check for an existing equal
                // row, so a repeated create notification adds a duplicate.
                dtable.Rows.Add(new object[] { args.Trl.Parser.DatabaseObject });
                this.DoUpdated();
            }
            else
            {
                ArrayList list = data as ArrayList;
                if (list != null)
                {
                    // As with the table, a repeated create adds the same object twice.
                    list.Add(args.Trl.Parser.DatabaseObject);
                    this.DoUpdated();
                }
                else
                {
                    this.InvalidateCache(true);
                }
            }
        }


    }
}
