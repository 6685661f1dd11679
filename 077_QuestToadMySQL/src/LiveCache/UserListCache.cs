/*
 * Keeps a cached user list table in step with create and drop events. Each notification parses the
 * event's TRL, edits the FastTable held in Data, then calls DoUpdated. When no table is loaded
 * yet, the cache is invalidated instead of being edited.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Cache;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Notification;

namespace Quest.Toad.MySQL.LiveCache
{
    [Serializable]
    public sealed class UserListCache : DBObjectLiveCache
    {
        public UserListCache(ITrl trl, object data)
			:base(trl, data)
        {
        }


        public override void CreateNotification(DBObjectEventArgs args)
        {
            TrlParser p = new TrlParser((args.Trl));

            FastTable data = (FastTable)this.Data;
            if (data == null)
            {
                InvalidateCache(true);
                return;
            }
            // A row holds DatabaseObject in column 0 and Schema in column 1. DropNotification
            // matches on the same order.
            data.AddRowAccepted(new object[] { p.DatabaseObject, p.Schema });

            DoUpdated();
        }

        public override void DropNotification(DBObjectEventArgs args)
        {
            // remove the rows
            TrlParser p = new TrlParser((args.Trl));

            // Matching rows are collected first and removed afterwards, so Rows is not modified
            // while the foreach enumerates it.
            List<FastRow> removedRows = new List<FastRow>();
            FastTable data = (FastTable)this.Data;
            if (data == null)
            {
                InvalidateCache(true);
                return;
            }

            foreach (FastRow row in data.Rows)
            {
                // Every row matching both values is removed, so duplicate entries go together.
                if (row[0].Equals(p.DatabaseObject) && row[1].Equals(p.Schema))
                    removedRows.Add(row);
            }
            foreach (FastRow row in removedRows)
            {
                data.Rows.Remove(row);
            }
            DoUpdated();
        }
    }
}
