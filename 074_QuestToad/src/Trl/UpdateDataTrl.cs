/*
 * A SQL-backed TRL for data that is meant to be updated, exposing its data only through the
 * ITrlData and ITrlUpdate members. Data produced by the base is wrapped in an EmptyStubLiveCache,
 * and disposal invalidates the live cache entry at this object's Location.
 */
using System;
using System.Data;

using Quest.Toad.Cache;
using Quest.Toad.Db;

using Quest.Toad.Filter;

namespace Quest.Toad.Trl
{
    public class UpdateDataTrl : BaseSqlTrl, ITrlData, ITrlUpdate
    {
        public UpdateDataTrl(string trl, IConnection connection) : base(trl, connection)
        {
        }

        public UpdateDataTrl(string trl) : base(trl)
        {
        }

        public UpdateDataTrl(TrlParser parser, IConnection connection): base(parser, connection)
        {
        }

        public UpdateDataTrl(TrlParser parser) : base(parser)
        {
        }

        [Obsolete("DON'T USE this member because TRL should be self-contained")]
        protected UpdateDataTrl(string trl, IConnection conn, IDbConnection idbConnection) : base(trl, conn, idbConnection)
        {
        }

        /// <summary>
        /// Delegates to the three-argument overload with false and null and returns that overload's
        /// result.
        /// </summary>
        public bool TryGetFastTableFilled(out FastData.FastTable fastTable)
        {

            return TryGetFastTableFilled(false, null, out fastTable);
        }

        /// <summary>
        /// Calling these hiding members through this type is a compile error, and they throw if
        /// reached any other way. Because new hides rather than overrides, a call through a
        /// BaseSqlTrl reference still runs the base version.
        /// </summary>
        [Obsolete("Do not use implementation of BaseSqlTrl in this class only of ITrlData and ITrlUpdate", true)]
        public new FastData.FastTable FastTable
        {
            get
            {
                throw new InvalidOperationException("Do not use implementation of BaseSqlTrl in this class only of ITrlData and ITrlUpdate");
            }
        }

        [Obsolete("Do not use implementation of BaseSqlTrl in this class only of ITrlData and ITrlUpdate", true)]
        public new FastData.FastTable GetFastTable(bool filtering, FilterInfo filterInfo)
        {
            throw new InvalidOperationException("Do not use implementation of BaseSqlTrl in this class only of ITrlData and ITrlUpdate");
        }

        [Obsolete("Do not use implementation of BaseSqlTrl in this class only of ITrlData and ITrlUpdate", true)]
        public new FastData.FastTable GetData(bool filtered, FilterInfo filterInfo)
        {
            throw new InvalidOperationException("Do not use implementation of BaseSqlTrl in this class only of ITrlData and ITrlUpdate");
        }

        protected override object EncapsulateData(object data)
        {
            return new EmptyStubLiveCache(this, data);
        }

        /// <summary>
        /// Invalidation runs only on explicit disposal, not from a finalizer, and it happens before
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LiveCache.InvalidateCache(Location, false);
            }
            base.Dispose(disposing);
        }
    }
}
