/*
 * Builds the data adapters that read a table's rows or row count, honouring an active data filter,
 * and fetches an object's data or schema through them. The protected CreateAdapter either runs the
 * filter's SQL, wrapped into a count query when needed, or picks a standard table query with the
 * parser's schema and object names. The public CreateAdapter and CreateCountAdapter look up the
 * current filter for FilterTrl() and delegate to it. FetchObjectdata resolves a synonym, finds the
 * object's DATA child and either runs its adapter on a borrowed connection or returns the data
 * already held by that child.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Filter;
using Quest.Toad.Util;

namespace Quest.Toad.Trl
{
    public class DataTabShowTrl : ShowTrl, ITrlFilter
    {
        protected virtual ToadDataAdapter CreateAdapter(IDbConnection connection, string sql, object[] parameters)
        {
            return (ToadDataAdapter)Connection.Adapter(connection, sql, parameters);
        }

        protected override ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
        {
            DataFilterInfo dfi = filterInfo as DataFilterInfo;

            // An active data filter replaces the standard queries entirely.
            if (dfi != null && !dfi.Unfiltered)
            {
                string sql = dfi.Sql;

                if (countOnly)
                {
                    // Custom SQL is wrapped whole into the row-count query template; a built
                    // filter's SQL is rewritten by PrepareCountAndExtraColumns instead.
                    if (dfi.CustomSql)
                    {
                        sql = String.Format(CommonSql.QueryRowCount.String(Connection), dfi.Sql);
                    }
                    else
                    {
                        sql = PrepareCountAndExtraColumns(sql, true);
                    }
                }

                ToadDataAdapter result = CreateAdapter(connection, sql, null);

                result.OriginalSql = null;
                result.SpoolResults = true;

                return result;
            }

            Sql commonSql;
            object[] parameters;

            if (countOnly)
            {
                commonSql = CommonSql.TableRowCount;
                parameters = new object[] { Parser.Schema, Parser.DatabaseObject };
            }
            else
            {
                // The limited select is used only when the connection reports ExclusiveReadLock
                // and a positive ReadRows; ReadRows 0 falls through to the full select.
                if (Connection.Capabilities.ExclusiveReadLock && this.ReadRows > 0)
                {
                    commonSql = CommonSql.SelectTableDataLimited;
                    parameters = new object[] { Parser.Schema, Parser.DatabaseObject, this.ReadRows.ToString() };
                }
                else
                {
                    commonSql = CommonSql.SelectTableData;
                    parameters = new object[] { Parser.Schema, Parser.DatabaseObject };
                }
            }

            ToadDataAdapter tda = CreateAdapter(connection, commonSql.String(Connection), parameters);

            tda.SpoolResults = true;

            return tda;
        }

        public ToadDataAdapter CreateAdapter(IDbConnection connection)
        {
            return CreateAdapter(connection, Global.Settings.FilterContext[FilterTrl()], false);
        }

        /// <summary>
        /// Whose filter applies; subclasses can point this at another trl.
        /// </summary>
        protected virtual ITrl FilterTrl()
        {
            return this;
        }

        public ToadDataAdapter CreateCountAdapter(IDbConnection connection)
        {
            return CreateAdapter(connection, Global.Settings.FilterContext[FilterTrl()], true);
        }

        public DataTabShowTrl(ITrlParser parser, IConnection connection, string helpFile, string helpTopic)
            : base(parser, connection, TableDataViewControl.CreateControl)
        {
            HelpFile = helpFile;
            HelpTopic = helpTopic;
            ConnectionType = ConnectionType.Both;
            Description = Name = Global.GetString(typeof(DataTabShowTrl), "Data");
            // Row limit starts from the global initial fetch setting; the other constructor sets
            // the same defaults.
            ReadRows = Global.Settings.InitialQueryFetch;
            OnlyMemory = true;
        }

        public DataTabShowTrl(string location, IConnection connection, string helpFile, string helpTopic)
            : base(location, connection, TableDataViewControl.CreateControl)
        {
            HelpFile = helpFile;
            HelpTopic = helpTopic;
            ConnectionType = ConnectionType.Both;
            Description = Name = Global.GetString(typeof(DataTabShowTrl), "Data");
            ReadRows = Global.Settings.InitialQueryFetch;
            OnlyMemory = true;
        }

        protected override object EncapsulateData(object data)
        {
            return new UncachedCache(this, data);
        }

        public virtual Type FilterInfoType
        {
            get { return typeof(DataFilterInfo); }
        }

        /// <summary>
        /// The filter interface here returns empty collections and a zero count; it serves to
        /// supply FilterInfoType for this data view.
        /// </summary>
        public TrlCollection GetFilteredTrls(FilterInfo info)
        {
            return new TrlCollection();
        }

        public TrlCollection GetFilteredTrls(FilterInfo info, int offset, int maxCount)
        {
            return new TrlCollection();
        }

        public int GetFilteredTrlCount(FilterInfo info)
        {
            return 0;
        }

        public static FastTable FetchObjectdata(ITrl objectTrl, int fetchRows)
        {
            ITrlSynonym ts = objectTrl as ITrlSynonym;

            if (ts != null)
            {
                // A synonym is replaced by the object it refers to before its children are
                // searched.
                objectTrl = ts.GetRealTrl();
            }

            foreach (ITrl tr in TrlExtensions.GetTrls(objectTrl))
            {
                // The data child is recognised by a Location ending in "/DATA".
                if (tr.Location.EndsWith("/DATA"))
                {
                    ITrlData itd = tr as ITrlData;

                    if (itd != null)
                    {
                        DataTabShowTrl dsr = tr as DataTabShowTrl;

                        if (dsr != null)
                        {
                            // The connection is released in finally, so it goes back even when a
                            // table is returned from inside the loop.
                            System.Data.IDbConnection conn = tr.Connection.Db();
    
                            try
                            {
                                using (ToadDataAdapter tda = dsr.CreateAdapter(conn))
                                {
                                    // fetchRows 0 asks for column layout only; any other value is
                                    // stored in the child's ReadRows, where it stays after the
                                    // call, and the first data table is returned.
                                    if (fetchRows == 0)
                                    {
                                        foreach (FastTable schema in tda.FillSchema())
                                        {
                                            return schema;
                                        }
                                    }
                                    else
                                    {
                                        dsr.ReadRows = fetchRows;
                                        foreach (FastTable data in tda.Fill())
                                        {
                                            return data;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                tr.Connection.Release(conn);
                            }
                        }
                        else
                        {
                            // A data child of another type returns its held data, or null when
                            // that is not a FastTable.
                            return itd.Data as FastTable;
                        }
                    }
                }
            }

            // Reached when no DATA child exists or when an adapter yields no table, in which case
            // later children are still tried.
            return null;
        }
    }
}
