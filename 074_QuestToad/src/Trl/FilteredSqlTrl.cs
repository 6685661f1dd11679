/*
 * Reads a list of objects through a SQL statement and filters it either inside the statement or
 * after reading. When the statement contains the {{Filter}} marker, CreateAdapter puts a
 * SqlFilterInfo's SQL there and the server returns only matching rows. Any other filter is applied
 * to the rows already fetched. The paged and counting methods both run the full filtered read and
 * then work on the resulting collection.
 */
using System;
using System.Data;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// An object list that can be filtered. A statement with a {{Filter}} place lets the server
    /// apply a SqlFilterInfo there; other filters are applied to the objects read.
    /// </summary>
    public class FilteredSqlTrl : SqlTrl, ITrlFilter
    {
        private const string FilterPlace = "{{Filter}}";

        public FilteredSqlTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
        }

        public FilteredSqlTrl(ITrlParser parser, IConnection conn)
            : base(parser, conn)
        {
        }

        public virtual Type FilterInfoType
        {
            // Tells a filter editor which kind of filter this list accepts: SQL filters only when
            // the statement has the marker.
            get { return ServerFiltered ? typeof(SqlFilterInfo) : typeof(SimpleFilterInfo); }
        }

        private bool ServerFiltered
        {
            get { return Statement != null && Statement.Contains(FilterPlace); }
        }

        public TrlCollection GetFilteredTrls(FilterInfo info)
        {
            // A null or unfiltered info returns the plain, unfiltered list.
            if (info == null || info.Unfiltered)
                return GetTrls();
            // Both conditions must hold; a SqlFilterInfo on a statement without the marker falls
            // through to filtering the rows already read.
            if (info is SqlFilterInfo && ServerFiltered)
                return ToTrls(GetFastTable(true, info), null);
            return FilterToTrls(info, FastTable);
        }

        public TrlCollection GetFilteredTrls(FilterInfo info, int offset, int maxCount)
        {
            TrlCollection all = GetFilteredTrls(info);
            TrlCollection page = new TrlCollection();
            // Copies at most maxCount items starting at offset. For example, 10 items with offset
            // 8 and maxCount 5 give items 8 and 9. An offset past the end gives an empty page.
            for (int i = offset; i < all.Count && page.Count < maxCount; i++)
                page.Add(all[i]);
            return page;
        }

        public int GetFilteredTrlCount(FilterInfo info)
        {
            return GetFilteredTrls(info).Count;
        }

        /// <summary>
        /// Puts the conditions of a server filter in the statement's {{Filter}} place.
        /// </summary>
        protected override ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
        {
            string sql = PrepareCountAndExtraColumns(Statement, countOnly);
            SqlFilterInfo filter = filterInfo as SqlFilterInfo;
            if (filter != null && !filter.Unfiltered)
                sql = sql.Replace(FilterPlace, filter.GetSql());
            ToadDataAdapter ret = (ToadDataAdapter)Connection.Adapter(connection, sql, Parameters);
            ret.OriginalSql = null;
            return ret;
        }
    }
}
