using System;
using Quest.FastData;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// A list of database objects read by a SQL statement: each row of the result gives one
    /// child locator (by default this location plus the row's first column).
    /// </summary>
    public class SqlTrl : BaseSqlTrl, ITrlList
    {
        public SqlTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
        }

        public SqlTrl(ITrlParser parser, IConnection conn)
            : base(parser, conn)
        {
        }

        /// <summary>The object a row of the result stands for; null to leave the row out.</summary>
        protected virtual ITrl CreateTrl(FastRow row)
        {
            return TrlScheme.CreateTrl(Location + "/" + TrlParser.Encode(row[0]), Connection);
        }

        /// <summary>
        /// The objects listed; empty while the statement still runs in the background.
        /// </summary>
        public virtual TrlCollection GetTrls()
        {
            FastTable table = FastTable;
            if (table == null || Processing)
                return new TrlCollection();
            LiveCache cache = GetLiveCache() as LiveCache;
            TrlCollection trls = cache == null ? null : cache.GetTrlList(table);
            if (trls == null)
            {
                trls = ToTrls(table, null);
                if (cache != null)
                    cache.SetTrlList(table, trls);
            }
            return trls;
        }

        /// <summary>The objects of the rows that the filter lets through.</summary>
        public TrlCollection FilterToTrls(FilterInfo info, FastTable table)
        {
            return ToTrls(table, info);
        }

        protected TrlCollection ToTrls(FastTable table, FilterInfo info)
        {
            TrlCollection trls = new TrlCollection();
            foreach (FastRow row in table.Rows)
            {
                ITrl trl = CreateTrl(row);
                if (trl != null && (info == null || info.Unfiltered || info.IncludeTrl(trl)))
                    trls.Add(trl);
            }
            return trls;
        }
    }
}
