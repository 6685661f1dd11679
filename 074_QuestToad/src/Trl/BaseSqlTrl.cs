using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Threading;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Filter;
using Quest.Toad.Cache;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.ActionManagement;
using Quest.FastData;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using System.Text.RegularExpressions;
using Quest.Toad.Gui;
using Quest.Toad.Processing;
using System.ComponentModel;
using Quest.Toad.Loading;
using Timer = System.Threading.Timer;

namespace Quest.Toad.Trl
{
    /// <summary> Base class for sql TRL objects
    ///
    /// <p>Features:<br>
    ///     Handles Toad's main priority processing of queries.<br>
    ///     Tied to <see cref="DataCache"/> to cache the results of the query.<br>
    ///     Tied to <see cref="IFilter"/> to cache the filtered results of the query.<br>
    ///     Allows saved sql to be run in any schema and on any server.<br>
    ///     Handles translations of column data.
    /// </p>
    /// </summary>
    public class BaseSqlTrl : CachedTrl, ITrlUpdateExtended
    {				

        /// <summary>
        /// Constructor for BaseSqlTrl
        /// </summary>
        /// <param name="trl">A trl element</param> 
        public BaseSqlTrl(string trl)
            : base(trl)
        {
            AssemblyInit.WaitForSql();
        }

        /// <summary>
        /// Constructor for BaseSqlTrl
        /// </summary>
        /// <param name="trl">A trl element</param>
        /// <param name="conn">A database connection</param> 
        public BaseSqlTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
            AssemblyInit.WaitForSql();
        }

        /// <summary>
        /// Constructor for BaseSqlTrl
        /// </summary>
        /// <param name="parser">A trl element</param> 
        public BaseSqlTrl(ITrlParser parser)
            : base(parser)
        {
            AssemblyInit.WaitForSql();
        }

        /// <summary>
        /// Constructor for BaseSqlTrl
        /// </summary>
        /// <param name="parser">A trl element</param>
        /// <param name="conn">A database connection</param> 
        public BaseSqlTrl(ITrlParser parser, IConnection conn)
            : base(parser, conn)
        {
            AssemblyInit.WaitForSql();
        }

        /// <summary>
        /// Constructor for BaseSqlTrl
        /// </summary>
        /// <param name="trl">A trl element</param> 
        /// <param name="conn">A database connection</param>
        /// <param name="idbConnection">A database connection</param>
        [Obsolete("DON'T USE this member because TRL should be self-contained")]
        protected BaseSqlTrl(string trl, IConnection conn, IDbConnection idbConnection)
            : base(trl, conn)
        {
            AssemblyInit.WaitForSql();
            if (!((Connection)conn).ValidConnection(idbConnection))
            {
                throw new ArgumentException(string.Format("IDbConnection parameter 'idbConnection': '{0}' is not valid for parameter 'conn': '{1}'", idbConnection, conn));
            }
            dbconnectionExt = idbConnection;
        }

		/// <summary>
		/// Cancels adapter and releases db connection
		/// </summary>
		protected override void Dispose(bool disp)
		{
            // The deferred-GetData timer is taken into a local and the field is cleared before
            // disposing it, so a racing callback cannot dispose it twice.
            Timer oTimerGetDataDeferred = timerGetDataDeferred;
            if (oTimerGetDataDeferred != null)
            {
                timerGetDataDeferred = null;
                oTimerGetDataDeferred.Dispose();
            }

			ReleaseConnection();
			// A fetch still marked as in progress is released here, so other objects sharing the
			// cache entry are not left waiting for it forever.
			if(activeEntry != null)
			{
				DoneProcessing(false);
			}
			base.Dispose(disp);
		}

        object CreateData(ILiveCache entry, IFilterLiveCache filter, FilterInfo filterInfo)
        {
            activeEntry = entry;
            ProcessingEnum processingEnum;
            bool bSetSuppressInvoke;
            // InvokeRequired being true means this is not the UI thread, so both flags come from
            // the same test. A non-UI caller forces background processing.
            bool requiresBackgroundProcessing = Global.InvokeRequired, 
                 bNotMainThread = ! Global.InvokeRequired;
            // While CreateData runs on the UI thread, UI action invocation is suppressed, and the
            // flag is restored in the finally block. Only the call that set the flag clears it, so
            // a flag someone else already set is left alone.
            if (bNotMainThread && !UIActionEntry.SuppressInvoke)
            {
                bSetSuppressInvoke = true;
                UIActionEntry.SuppressInvoke = true;
            }
            else
            {
                bSetSuppressInvoke = false;
            }

            if (requiresBackgroundProcessing || BackgroundProcessing)
                processingEnum = ProcessingEnum.Background;
            else
                processingEnum = ProcessingEnum.Foreground;
            try
            {
                // The entry is marked as processing before Execute, so other readers wait or defer
                // instead of starting a duplicate query. The filter info is cloned so later
                // changes by the caller do not alter what this fetch was keyed on.
                if (filter != null)
                {
                    SetEntryProcessing(filter, processingEnum, true);
                    info = filterInfo == null ? null : (FilterInfo)filterInfo.Clone();
                }
                else
                {
                    SetEntryProcessing(entry, processingEnum, true);
                    info = null;
                }
                table = new FastTable();
                filterEntry = filter;
                // Execute may finish synchronously in foreground mode, in which case the table is
                // already full on return.
                Execute(); // will result in SchemaReady event being raised
            }
            finally
            {
                if (bSetSuppressInvoke) UIActionEntry.SuppressInvoke = false;
            }

            return table;
        }

        protected override object GenerateData
        {
            get
            {
                // GetData must run on the main thread whenever a background query might start, so
                // calls from other threads are marshalled there.
                if (Global.InvokeRequired && BackgroundProcessing)
                {
                    var gdDelg = new Func<bool, FilterInfo, bool, bool, FastTable>(GetData);
                    return (FastTable) Global.Invoke(gdDelg, new object[] { false, null, false, false });
                }
                else
                    return GetData(false, null, false, false);
            }
        }

        delegate FastTable GetDataDelegate(bool filtered, FilterInfo filterInfo);
        
        /// <summary>
        /// Gets the data for the trl
        /// </summary>
        /// <param name="filtered">True to retrieve only filtered data</param>
        /// <param name="filterInfo">Only data which matches this filter is returned</param>
        /// <returns>A datatable containing the data</returns>
        /// <remarks>This function may return an empty datatable while the data is
        /// processing in the background. Once processing is complete, and subscribers to events raised
        /// by this class have processed (finished building their controls, etc.), then repeat calls
        /// to this method should return the full data set.</remarks>
		public FastTable GetData(bool filtered, FilterInfo filterInfo) // filtered and parameter both added for v7.2 Security
		{
			// we need to run this function in the main thread, any time the query may be executed; that means, when
			// BackgroundProcessing is in effect
            if (Global.InvokeRequired && BackgroundProcessing)
            {
                return (FastTable)Global.Invoke(
                    new Func<bool, FilterInfo, bool, bool, FastTable>(GetData), 
                    new object[] { filtered, filterInfo, true, false });
            }
            else
                return GetData(filtered, filterInfo, true, false);
        }

        /// <summary>
        /// Gets the data for the trl
        /// </summary>
        /// <param name="filtered">True to retrieve only filtered data</param>
        /// <param name="filterInfo">Only data which matches this filter is returned</param>
        /// <param name="bCacheDasta">Allow the retrieved tables to be cached</param>
        /// <returns>A datatable containing the data</returns>
        /// <remarks>This function may return an empty datatable while the data is
        /// processing in the background. Once processing is complete, and subscribers to events raised
        /// by this class have processed (finished building their controls, etc.), then repeat calls
        /// to this method should return the full data set.</remarks>
        [UsableFromMainThreadOnly("Used from the main thread only if BackgroundProcessing == true")]
        FastTable GetData(bool filtered, FilterInfo filterInfo, bool bCacheDasta, bool bIsDeferredCall)
		{
            // Any pending deferred retry is cancelled, because this call does the work itself.
            Timer oTimerGetDataDeferred = timerGetDataDeferred;
            if (oTimerGetDataDeferred != null)
            {
                timerGetDataDeferred = null;
                oTimerGetDataDeferred.Dispose();
            }

			if (Disposed) // v7.2
				return new FastTable();

			// clear the cached data if it doesn't match the filter
			if ((!filtered && filterEntry != null) || (filtered && ((info == null && filterInfo != null) || (info != null && !info.Equals(filterInfo)))))
			{
				if (!Processing)
				{
					if (table != null)
					{
                        table.ListChanged -= new ListChangedEventHandler(table_ListChanged);
                        table = null;
					}
				}
			}

			if (table != null)
			{
				// Reuse the table while a fetch is running, or for 5 seconds after the last one
				// finished (50,000,000 ticks of 100 ns each), so repeated calls do not requery.
				if (Processing || DateTime.Now.Subtract(doneFetched).Ticks < 50000000) // v7.2
					return table;
			}

            // toad blows up when running activity history
            if (commandResult != null)
            {
                Exception ex = commandResult.Exception;
                commandResult = null;
                if (ex != null)
                {
                    throw ex;
                }
            }

            ILiveCache entry = GetLiveCache();
            IFilterLiveCache filteredEntry = null;
            object entryLockForThisRead;
            if (filtered)
            {
                filteredEntry = entry as IFilterLiveCache;
                if (filteredEntry != null)
                    entryLockForThisRead = filteredEntry.SyncRoot;
                else
                    entryLockForThisRead = entry;

            }
            else
                entryLockForThisRead = entry;

            bool bBackgroundProcessing = BackgroundProcessing;
            bool bSyncSucceedsLockedAndUnlocked;
            if (bBackgroundProcessing)
            {
                bSyncSucceedsLockedAndUnlocked = false;
                // In background mode the lock is only tried, never waited on. If another thread
                // holds it, a deferred GetData is scheduled on a timer and an empty table is
                // returned.
                TryLockAndDefer_GetDataAsync_IfCanNot(entryLockForThisRead, true, ref bSyncSucceedsLockedAndUnlocked);
                if (!bSyncSucceedsLockedAndUnlocked)
                    return new FastTable();
            }
            else
                Lock.Acquire(entryLockForThisRead);

            try
            {
                // avoid looping forever when something goes wrong
                if (! BackgroundProcessing)
				{
					int ixAttempt = 0;
					while ((filteredEntry != null ? filteredEntry.FilteredProcessing : entry.Processing) != ProcessingEnum.None)	// v7.0
					{
						Lock.Release(entryLockForThisRead);
						try
						{
							Thread.Sleep(Global.ApplicationEventsCycleWaitInterval);
							Application.DoEvents();
						}
						finally
						{
							Lock.Acquire(entryLockForThisRead);
						}
						// at worst, we end up with no grid displaying 50 times with a real long query, not a big deal
						if (++ ixAttempt == 50)
						{
							// After 50 waits an empty table is returned instead of looping
							// forever. The caller sees no data rather than a hung UI.
							return new FastTable();
						}
					}
				}

                object data;
                if (filteredEntry != null)
                {
                    // Filtered cached data is used only when the requested filter is the same
                    // object as the current context filter. Any other filter forces a new query.
                    if (filterInfo == Global.Settings.FilterContext[this] && !CacheSettings.Instance.DisableCaching)
                        data = filteredEntry.FilteredData;
                    else
                        data = null;
                }
                else if (CacheSettings.Instance.DisableCaching)
                    data = null;
                else
                    data = entry.Data;

                if (data is FastTable)
                {
                    filterEntry = filteredEntry;
                    return (FastTable)data;
                }
                else
                {
                    // A new query is started only when nobody else is processing this entry. In
                    // background mode a busy entry defers the call instead of blocking.
                    if ((filteredEntry != null ? filteredEntry.FilteredProcessing : entry.Processing) == ProcessingEnum.None)
                    {
                        data = CreateData(entry, filteredEntry, filterInfo);
                    }
                    else if (BackgroundProcessing)
                    {
                        RaiseGetDataAsync();
                        return new FastTable();
                    }
                    if (data != null)
                    {
                        if (bCacheDasta)
                        {
                            if (filteredEntry != null)
                                CacheFilteredData(data, filterInfo);
                            else
                                CacheData(data);
                        }
                    }
                    else
                    {
                        // No new data came back, so fall back to whatever the cache entry holds.
                        // For filtered data this applies only under the current context filter.
                        if (filteredEntry != null)
                        {
                            if (filterInfo == Global.Settings.FilterContext[this])
                                data = filteredEntry.FilteredData;
                            else
                                data = null;
                        }
                        else
                            data = entry.Data;
                    }
                    if (data != null)
                    {
                        return (FastTable)data;
                    }
                    return new FastTable(); // at least we get *some* data back...   
                }
            }
            finally
            {
                // The two branches release differently because they acquired differently:
                // Monitor.TryEnter in background mode and Lock.Acquire otherwise.
                if (bBackgroundProcessing)
                    Monitor.Exit(entryLockForThisRead);
                else
                    Lock.Release(entryLockForThisRead);
            }
		}

        /// <summary>
        /// Querys and caches data, but does not return it
        /// </summary>
        public void ReadData()
		{
			GetFastTable(false, null);
		}

        /// <summary>
        /// The data for the trl 
        /// </summary>
		public override object Data
		{
			get
			{				
				return GetFastTable(false, null);
			}
		}

        /// <summary>
        /// Invalidates the currently cached values for caching types with <see cref="Quest.Toad.Cache.CachingType"/>.Cached
        /// </summary>
        public override void InvalidateCache()
		{
			ILiveCache entry = GetLiveCache();
			IFilterLiveCache filter = entry as IFilterLiveCache;

			bool locked = false;
			try
			{
				Monitor.Enter(entry, ref locked);
				if (filter != null)
					Monitor.Enter(filter);
				if (entry.Processing == ProcessingEnum.None && (filter == null || filter.FilteredProcessing == ProcessingEnum.None))
				{
					entry.InvalidateCache(true);
					if (table != null)
						table.ListChanged -= new ListChangedEventHandler(table_ListChanged);
					table = null;

				}
				if (filter != null)
					Monitor.Exit(filter);
			}
			finally
			{
				if (locked)
					Monitor.Exit(entry);
			}
		}
        
        /// <summary>
        /// Number of rows to return.  -1 = all rows are returned
        /// </summary>
        public virtual int ReadRows
        {
            get { return readRows; }
            set
            {
                readRows = value;
                if (adapter != null)
                {
                    adapter.ReadRows = value;
                }
            }
        }

        /// <summary>
        /// Gets the currently active data adapter.
        /// </summary>
        public ToadDataAdapter Adapter
        {
            get { return adapter; }
        }

        /// <summary>
        /// Gets the FastTable if it is filled and is not loading.
        /// </summary>
        /// <param name="fastTable">The table data if it is immediately available.</param>
        /// <returns>True if the table is filled, false otherwise.</returns>
        public bool TryGetFastTableFilled(out FastTable fastTable)
        {
            return TryGetFastTableFilled(false, null, out fastTable);
        }

        /// <summary>
        /// Gets the FastTable.
        /// </summary>
        /// <param name="filtering">True if retrieving already filtered data</param>
        /// <param name="filterInfo">The filter to apply to the returned FastTable -- matters only if not already filtered data</param>
        /// <param name="fastTable">The table data if it is immediately available.</param>
        /// <returns>True if the table is filled, false otherwise.</returns>
        public bool TryGetFastTableFilled(bool filtering, FilterInfo filterInfo, out FastTable fastTable)
        {
            bool bOk = false;
            fastTable = null;
            if (Processing == false)
            {
                fastTable = GetFastTable(filtering, filterInfo);
                // Processing is checked again because GetFastTable may have started a fetch.
                // Having no columns means the schema has not arrived yet.
                bOk = fastTable.Columns.Count > 0 && Processing == false;
            }

            return bOk;
        }

        /// <summary>
        /// The FastTable which has been built - ReadRows property does not apply (but the MaxRecords limitation does).
        /// Synonomous with GetFastTable(false, null).
        /// </summary>
        /// <param name="filtering">True if retrieving already filtered data</param>
        /// <param name="filterInfo">The filter to apply to the returned FastTable -- matters only if not already filtered data</param>
        public FastTable GetFastTable(bool filtering, FilterInfo filterInfo) // filtered and filterInfo both introduced for v7.2 Security
        {
            return GetData(filtering, filterInfo);
        }

        /// <summary>
        /// *Object* version of FastTable. ReadRows property does not apply (but the MaxRecords limitation does).
        /// Synonomous with GetFastTable(false, null).
        /// </summary>
        public FastTable FastTable
        {
            get
            {
                return GetFastTable(false, null);
            }
        }

        public virtual FastTable GetFastTableFilteredOnClient(Func<FastRow, bool> predicate)
        {
            FastTable fastTable = FastTable;
            // Filtering copies into a new table. An empty table or a null predicate returns the
            // shared table itself.
            if (predicate != null && fastTable.Rows.Count > 0)
            {
                fastTable = fastTable.AsEnumerable().CopyToFastTable(predicate);
            }
            return fastTable;
        }

		/// <summary>
		/// The exception which may be thrown by the last query execution (read only query's).
		/// This is a local representation of the CommandResult obtained when operating in background mode
		/// </summary>
		protected Exception Exception
		{
			get
            {
                CommandResult commandResult = this.commandResult;
                if (commandResult != null)
                    return commandResult.Exception;
                else
                    return exception;
			}
			set
			{
                CommandResult commandResult = this.commandResult;
                if (commandResult != null)
                    commandResult.Exception = value;
                else
				    exception = value;
			}
        }

		/// <summary>
		/// The database connection
		/// </summary>
        [Obsolete("DON'T USE this member because TRL should be self-contained")]
		protected IDbConnection DbConnection
		{
			get
			{
                return dbconnectionExt ?? dbconnection;
			}
			set
			{
                // The connection may be set only once and only before execution starts, and only
                // with a connection belonging to this object's IConnection.
                if (! ((Connection)Connection).ValidConnection(value))
				{
                    throw new ArgumentException(string.Format("IDbConnection value: '{0}' is not valid for the current IConnection: '{1}'", value, Connection));
                }
                if (dbconnectionExt != null)
                {
                    throw new InvalidOperationException("Property 'DbConnection' is already assigned");
                }
                if (dbconnection != null)
				{
                    throw new InvalidOperationException("Property 'DbConnection' can't be assigned after start of execution");
				}
				dbconnectionExt = value;
			}
		}

        public object Tag
        {
            get
            {
                return tag;
            }

            set
            {
                tag = value;
            }
        }

		/// <summary>
		/// Execs the query or stored procedure
		/// </summary>
			protected virtual void Execute()
		{
			ExecuteQuery();
		}

		/// <summary>
		/// Override to preprocess the current sql string before the query is executed on the server.
		/// The base class utilizes this method to process the count tokens.
		/// </summary>
		protected virtual string ReplaceCount(string currentSql)
		{
			// Only the first {{Count(Start)}}…{{Count(End)}} pair becomes COUNT(1); later pairs
			// are dropped. A Surround pair wraps the enclosed text. For example "SELECT
			// {{Count(SurroundStart)}}x{{Count(SurroundEnd)}} FROM t" becomes "SELECT COUNT(x)
			// FROM t".
			bool countStar = true;
			StringBuilder buf = new StringBuilder(currentSql.Length);
			Match m = findCount.Match(currentSql);
			int lastMatch = 0;
			while (m.Success)
			{
				if (m.Index > lastMatch)
				{
					buf.Append(currentSql, lastMatch, m.Index - lastMatch);
				}
				string tag = m.Groups[1].Value;
				// For a Start tag, lastMatch is not advanced, so the text up to the End tag is
				// never copied; the text between Start and End is replaced.
				if (tag == "Start") // {{Count}}
				{
					if (countStar)
						buf.Append("COUNT(1)");
				}
				else if (tag == "SurroundStart") // {{Count(...)}}  ... {{Count(/.../)}}
				{
					buf.Append("COUNT(");
					lastMatch = m.Index + m.Length;
				}
				else
				{
					throw new BaseException("Malformed Count tag");
				}
				m = m.NextMatch();
				if (!m.Success)
				{
					throw new BaseException("Missing ending Count tag");
				}
				tag = m.Groups[1].Value;
				if (tag == "SurroundEnd")
				{
					buf.Append(currentSql, lastMatch, m.Index - lastMatch);
					buf.Append(")");
				}
				else if (tag != "End")
				{
					throw new BaseException("Malformed Count tag");
				}
				lastMatch = m.Index + m.Length;

				m = m.NextMatch();
				countStar = false;
			}
			// No tags were found, so the statement is returned unchanged.
			if (lastMatch == 0)
				return currentSql;
			buf.Append(currentSql, lastMatch, currentSql.Length - lastMatch);
			return buf.ToString();
		}

		/// <summary>
		/// Returns true is the current trl supports row counting - used to toggle countbutton availability
		/// </summary>
		protected virtual bool HasCount
		{
			get
			{
				Match m = findCount.Match(Statement);
				return m.Success;
			}
		}

		/// <summary>
		/// Override to totally replace the generation of an adapter for the current query.
		/// To influence only the query text, override ReplaceCount and/or PreprocessExtraColumns
		/// </summary>
		protected virtual ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool countOnly)
		{
			string sql = PrepareCountAndExtraColumns(Statement, countOnly);
			ToadDataAdapter ret = (ToadDataAdapter)Connection.Adapter(connection, sql, Parameters);
			ret.OriginalSql = null;
			return ret;
		}

        /// <summary>
        /// Override to assign extra column values back to the trl that created the FastRow, if it utilized
        /// extra columns
        /// </summary>
        protected virtual void AssignExtraColumn(FastRow row, ITrl trl)
        {
            ITrlExtraColumnsAssignable assignable = trl as ITrlExtraColumnsAssignable;
            List<TrlExtraColumn> extras = row.Table.ExtendedProperties["ExtraColumns"] as List<TrlExtraColumn>;
            if (assignable != null && extras != null)
            {
                List<TrlExtraColumnValue> values = new List<TrlExtraColumnValue>();
                // Extra columns sit at the end of the row in list order. For example, with 10
                // values and extras of 2 and 1 columns, reading starts at index 7.
                int current = row.ItemArray.Length;
                foreach (TrlExtraColumn column in extras)
                    current -= column.NumberOfColumns;
                foreach (TrlExtraColumn column in extras)
                {
                    values.Add(new TrlExtraColumnValue(column, column.GetColumnValue(trl, row, current)));
                    current += column.NumberOfColumns;
                }
                assignable.SetExtraColumns(values);
            }
        }

        protected virtual string PrepareCountAndExtraColumns(string sqlStatement, bool countOnly)
		{
			if (countOnly)
			{
				return ReplaceCount(sqlStatement);
			}
            else
            {
                string extraColumns = GetExtraColumns();
                if (extraColumns != null)
                {
                    // Extra columns go at the {{ExtraColumns}} placeholder if there is one.
                    // Otherwise they go just before the Count end tag, so they join the select
                    // list. With neither, they are not added.
                    int pos = sqlStatement.IndexOf("{{ExtraColumns}}");
                    if (pos >= 0)
                        return sqlStatement.Replace("{{ExtraColumns}}", extraColumns);
                    else
                    {
                        pos = sqlStatement.IndexOf("{{Count(End)}}");
                        if (pos < 0)
                            pos = sqlStatement.IndexOf("{{Count(SurroundEnd)}}");
                        if (pos >= 0)
                            return sqlStatement.Insert(pos, extraColumns + " ");
                    }
                    return sqlStatement;
                }
                return sqlStatement;
            }
            
		}

        /// <summary>
        /// Builds the text of the extra columns to be added to the select list, or null if there are none
        /// </summary>
        protected virtual string GetExtraColumns()
        {
            ITrlExtraColumnsAvailable available = this as ITrlExtraColumnsAvailable;
            if (available != null)
            {
                // The field is also kept so SchemaReady can attach it to the table for
                // AssignExtraColumn.
                extraColumns = BrowserSettings.Instance.GetExtraColumns(available, false);
                if (extraColumns == null || extraColumns.Count == 0)
                {
                    extraColumns = null;
                    return null;
                }
                StringBuilder result = new StringBuilder();
                String column;
                foreach (TrlExtraColumn extra in extraColumns)
                {
                    column = extra.GetSqlColumn();
                    if (column != null)
                    {
                        // Each column gets a leading ", " so the text can follow an existing
                        // select item directly.
                        result.Append(", ");
                        result.Append(column);
                    }
                }
                if (result.Length > 0)
                    return result.ToString();
            }
            return null;
        }


		/// <summary>
		/// If the background member is set to true, the query is run in the background on the
		/// users behalf. Exceptions are stored in the exception member and the <see cref="QueryDone"/> event is raised.
		/// </summary>
		protected virtual void ExecuteQuery()
		{
			bool bFillBackgroundStarted = false;
			try
			{
				IConnection conn = Connection;
				IDbConnection dbconn = null;
				object lockObject = null;
				bool lockObjectIsLocked = false;
				if (DbConnection == null)
				{
					if (backgroundProcessing)
					{
						Connection atypicalConnection = conn as Connection;
						if (atypicalConnection != null)
						{
                            dbconn = atypicalConnection.Db(ConnectionType, true, true);
							lockObject = TryLockConnectionAndDefer_GetDataAsync_IfCanNot(atypicalConnection, dbconn, ref lockObjectIsLocked);
							// The connection is busy with another query. This run is abandoned and
							// the entry is released so the deferred GetData can claim it later.
							if (!lockObjectIsLocked)
							{
								if (dbconn != null)
									conn.Release(dbconn);
								table = null;
								info = null;
								DoneProcessing(true);
								filterEntry = null;
								return;
							}
						}
					}
				}
				try
				{
					if (DbConnection == null)
					{
						if (dbconn == null)
						{
                            dbconn = conn.Db(ConnectionType);
						}
						dbconnection = dbconn;
					}

					if (Disposed) // v7.2
					{
						return;
					}

					// apply a call to InfoFilter
					if (filterEntry != null && info == null)
						info = Global.Settings.FilterContext[this];

					PreExecuteCommand(DbConnection);
					adapter = CreateAdapter(DbConnection, info, false); // this is the query 
				}
				finally
				{
					// The connection sync object is held only while the adapter is created, not
					// during the fill.
					if (lockObjectIsLocked)
						Monitor.Exit(lockObject);
				}

				// The SQL sent and the original SQL are stored on the table for later consumers.
				// OriginalSql is null with the base CreateAdapter.
				table.ExtendedProperties["AdapterSQL"] = adapter.DbDataAdapter.SelectCommand.CommandText;
				table.ExtendedProperties["SQL"] = adapter.OriginalSql;
				
				adapter.SchemaReady += new FastTableHandler(SchemaReady);
				adapter.ReadRows = ReadRows;

				lastRowsFetched = 0;

				EventHandler handler;
				lock (this)
				{
                    handler = (EventHandler)Events[queryExecutedEvent];
				}
                if (handler != null)
				{
                    Invoke(handler, EventArgs.Empty);
				}

				// The stale error is cleared before filling. In background mode errors go to
				// commandResult, which the Exception property prefers.
				exception = null;

				// createdata will receive a SchemaReady event -> trl_SchemaReady method (or it may be full of data right away)
				if (backgroundProcessing)
				{
					adapter.Done += new EventHandler(InternalDone);
                    adapter.FillBackground(table, commandResult = new CommandResult());
                    bFillBackgroundStarted = true;
				}
				else
				{
					// any exceptions will be thrown out of here and that's about it
					try
					{
						adapter.Fill(table);
					}
					catch (Exception e)
					{
						exception = e;
					}
					finally
					{
						InternalDone(adapter, null);
					}
				}
			}
			catch
			{
				// Foreground failures never reach InternalDone's Done path when thrown earlier, so
				// the entry is released here. Once a background fill has started, cleanup happens
				// through the adapter's Done.
				if (activeEntry != null && (!backgroundProcessing || !bFillBackgroundStarted))
				{
					// since Done won't get called because of the exception,
					// we have to clean up after ourselves
					CompletelyDone(false);
				}
				throw;
			}

			// Foreground fill errors are caught so InternalDone still runs, and are then rethrown
			// here to the caller.
			if (Exception != null)
				throw Exception;
        }

        /// <summary>
        /// Tries to lock the sync object of the connection without waiting; defers GetData if it can not
        /// </summary>
        /// <returns>The object to free, if bSyncSuccesLockedAndNotUnlocked is returned true</returns>
        [UsableFromMainThreadOnly("Resets main thread usable fields")]
        object TryLockConnectionAndDefer_GetDataAsync_IfCanNot(
            Quest.Toad.Db.IConnection iconn, IDbConnection dbconn, 
            ref bool bSyncSuccesLockedAndNotUnlocked)
        {
            object oSyncObject = null;
            Connection conn = iconn as Connection;
            // A connection that is not a Connection has no sync object, so it counts as locked and
            // null is returned. The caller then has nothing to exit.
            if (conn == null)
                bSyncSuccesLockedAndNotUnlocked = true;
            else
            {
                oSyncObject = conn.SyncObject(dbconn);
                TryLockAndDefer_GetDataAsync_IfCanNot(oSyncObject, true, ref bSyncSuccesLockedAndNotUnlocked);
            }
            
            return oSyncObject;
        }

        /// <summary>
        /// Try to lock but don't wait
        /// </summary>
        /// <param name="oSyncObject"></param>
        /// <param name="bNotUnlockIfLocked"></param>
        /// <param name="bSyncObjectLocked"></param>
        [UsableFromMainThreadOnly("Resets main thread usable fields")]
        void TryLockAndDefer_GetDataAsync_IfCanNot(
            object oSyncObject, bool bNotUnlockIfLocked,
            ref bool bSyncObjectLocked)
        {
            // A non-blocking attempt. On success the caller owns the monitor when
            // bNotUnlockIfLocked is true and must Monitor.Exit it.
            bSyncObjectLocked = Monitor.TryEnter(oSyncObject);
            if (bSyncObjectLocked)
            {
                if (!bNotUnlockIfLocked)
                    Monitor.Exit(oSyncObject);
            }
            else
                RaiseGetDataAsync();
        }

        private void RaiseGetDataAsync()
        {
            var oInfo = info;
            if (timerGetDataDeferred == null)
            {
                // The filter is cloned so the deferred call uses the filter as it was when
                // deferred.
                FilterInfo oFilterInfoLocal = (oInfo == null ? null : (FilterInfo) oInfo.Clone());
                // The timer fires once after 50 ms and is never periodic. Only one deferral is
                // pending at a time, and a second request while one is pending is ignored.
                timerGetDataDeferred = new Timer(GetDataAsync, oFilterInfoLocal, 50, Timeout.Infinite);
            }
        }

        [UsableFromNonMainThread("Called from pool thread")]
        void GetDataAsync(object oFilterInfo)
        {
            Timer oTimerGetDataDeferred = timerGetDataDeferred;
            if (oTimerGetDataDeferred != null)
            {
                timerGetDataDeferred = null;
                oTimerGetDataDeferred.Dispose();
            }

            if (Disposed) return;
            try
            {
                var oFilterInfoLocal = oFilterInfo as FilterInfo;
                // The deferred call goes back to the UI thread with the deferred-call flag set. A
                // null or unfiltered FilterInfo requests unfiltered data.
                Global.BeginInvoke(new Func<bool, FilterInfo, bool, bool, object>(GetData), new object[] { oFilterInfoLocal != null && !oFilterInfoLocal.Unfiltered, oFilterInfoLocal, true, true });
            }
            catch (Exception e)
            {
                NotificationManager.Exception(this, e);
            }
        }

		protected virtual void PreExecuteCommand(IDbConnection connection)
		{
			// Stub for future custom adapters
		}

		/// <summary>
		/// Called to cancel and release the current data adapter
		/// </summary>
		private void ReleaseConnection()
		{
			if (dbconnection != null)
			{
				// Non-application connections are cancelled, and then the sync object is taken and
				// released, to wait until the adapter's command actually stops before the
				// connection is released.
				if (ConnectionType != ConnectionType.AppMain && ConnectionType != ConnectionType.AppBackground
                    &&
					adapter != null && adapter.IsAlive)
				{
					object oSync = ((Connection)Connection).SyncObject(adapter.DbDataAdapter.SelectCommand);
					adapter.Cancel();
					Lock.Acquire(oSync);
					Lock.Release(oSync);
				}
				// PreExecuteCommand could have set dbconnection != null
				if (dbconnection != null)
				{
					// For servers where reading opens a transaction, it is rolled back before the
					// connection returns to the pool.
					if (Connection.Capabilities.ReadStartsTransaction)
						Connection.RollbackConnection(dbconnection);

					if (ConnectionType != ConnectionType.AppMain && ConnectionType != ConnectionType.AppBackground)
					{
						if (dbconnection.State == ConnectionState.Executing || dbconnection.State == ConnectionState.Fetching)
							Connection.Cancel(dbconnection);
					}

					Connection.Release(dbconnection);
					dbconnection = null;
				}
			}
		}

		/// <summary>
		/// Holds the parameters that will be passed to the query to be executed when the trl is run
		/// </summary>
		public virtual object[] Parameters
		{
			get
			{
				return parameters;
			}
			set
			{
				parameters = value;
			}
		}

		/// <summary>
		/// Returns the sql statement used for the query
		/// </summary>
        /// <remarks>For *setting* the source of the query when the sql has been parsed and is available as per design time, use the Sql property; this method may
        /// *return* a statement that has been serialized on the Sql property or locally on the statement member if the Sql property has not yet been serialized.</remarks>
        public string Statement
		{
			get
			{
				if(sql != null)
				{
                    // Locking on sql makes the lazy conversion to text happen once. A cast failure
                    // leaves the statement null.
                    lock (sql)
					{
						if(statement == null)
						{
							try
							{
								statement = sql.String(Connection);
							}
							catch(InvalidCastException)
							{
								statement = null;
							}
						}
					}
				}

				return statement;
			}
			set
			{
                statement = value;
                // Setting the text detaches the parsed Sql. Setting Sql clears the text so it is
                // rebuilt for the current connection.
                sql = null;
			}
        }

        /// <remarks>The SQL that has been parsed, as available at design time.</remarks>
        public Sql Sql
        {
            get
            {
                return sql;
            }
            set
            {
                if (sql != value)
                {
                    sql = value;
                    statement = null;
                }
            }
        }

        public bool SupportRangeAvailable
        {
            get { return supportRangeAvailable; }
            set { supportRangeAvailable = value; }
        }

		/// <summary>
		/// Optionally overriden to return the type of connection this trl requires for processing (i.e. main application thread, background thread, etc.)
		/// </summary>
		public virtual ConnectionType ConnectionType
		{
			get
			{
                return connectionType;
			}
			set
			{
				connectionType = value;
			}
		}

		/// <summary>
		/// This function is called once the data has been fetched from the server and the internal caches have been updated.
		/// Optionally overridden to take of any type of post fetch processing
		/// </summary>
		protected virtual void Done(object sender, EventArgs args)
		{
			CompletelyDone();
		}

		/// <summary>
        /// Calls DoUpdate on base after completely done - CompletelyDone()
		/// </summary>
		protected void CompletelyDone()
		{
			CompletelyDone(false);
		}


		/// <summary>
		/// Raises the <see cref="RangeAvailable"/> event
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnRangeAvailable(RangeAvailableArgs args)
		{
			RangeAvailableHandler handler;
			lock (this)
			{
				if (Disposed) // v7.2
				{
					return;
				}
                handler = (RangeAvailableHandler)Events[rangeAvailableEvent];
			}
			if (handler != null)
			{
				Invoke(handler, args);
			}
		}

		private void table_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (table != null && supportRangeAvailable)
			{
				int count = table.Rows.Count;
				// adapter being null means the fetch is finished, so a final notification is sent
				// even when no new rows arrived.
				if (count != lastRowsFetched || adapter == null)
				{
					OnRangeAvailable(new RangeAvailableArgs(adapter == null, lastRowsFetched, count - lastRowsFetched));
					lastRowsFetched = count;
				}
			}
		}

		private void DoneProcessing(bool hasLock)
		{
			ILiveCache entry = activeEntry;
			activeEntry = null;
			doneFetched = DateTime.Now;
			// The processing flag is cleared on the object that was marked: the filter entry if
			// one was used, otherwise the live entry. Waiting readers are pulsed.
			if (filterEntry != null)
				SetEntryProcessing(filterEntry, ProcessingEnum.None, hasLock); // release entry to be processed by any other trl
			else if (entry != null) // may have been already called internally in a coding error (!!!)
				SetEntryProcessing(entry, ProcessingEnum.None, hasLock); // release entry to be processed by any other trl
		}

        private static void SetEntryProcessing(IFilterLiveCache filterLiveEntry, ProcessingEnum processing, bool hasLock)
		{
			if (!hasLock)
                Monitor.Enter(filterLiveEntry.SyncRoot);
			try
			{
                filterLiveEntry.FilteredProcessing = processing;
                // notifies waiting pool threads that this thread is "done" processing
                // (the main thread waits on pool threads at certain times, leading to modal type behavior in the main UI, where
                // certain delegates it queues up are not satisfied until this happens)
                Monitor.PulseAll(filterLiveEntry.SyncRoot);
			}
			finally
			{
				if (!hasLock)
					Monitor.Exit(filterLiveEntry.SyncRoot);
			}
		}

		/// <summary>
		/// Sets the cache entry processing state
		/// </summary>
		private static void SetEntryProcessing(ILiveCache entry, ProcessingEnum processing, bool hasLock)
		{
			if (!hasLock)
				Monitor.Enter(entry);
			try
			{
				entry.Processing = processing;
                Monitor.PulseAll(entry);
			}
			finally
			{
				if (!hasLock)
					Monitor.Exit(entry);
			}
		}

		private void CompletelyDone(bool hasLock)
		{
			if (!Disposed)
			{
				Action doneProcessingAsAction = null;

				bool updated = true;
				bool globalCacheLock = true;
				try
				{
					if (table != null)
					{
						if (Sql != null)
							Global.TranslateTable(Sql, Connection, this, table);
						EventHandler handler;
						lock (this)
						{
							if (Disposed)
							{
								return;
							}

                            handler = (EventHandler)Events[queryDoneEvent];
						}
						if (handler != null)
							handler(this, EventArgs.Empty);
						if (filterEntry != null)
							globalCacheLock = CacheFilteredData(table, info); // call base class caching
						else
							CacheData(table);
					}
				}
				catch (Exception)
				{
					// The exception is still rethrown, but the finally block releases the entry
					// without raising the update.
					updated = false;
					throw;
				}
				finally
				{
					// v7.2 Security TRL filter / table caching
					if (globalCacheLock && !CacheSettings.Instance.DisableCaching)
						table = null;

					// The release and update notification must run on the UI thread. In background
					// mode this is posted there.
					if (BackgroundProcessing)
					{
						if (doneProcessingAsAction == null)
							doneProcessingAsAction = () => MainThreadDone(updated, hasLock);
						Global.BeginInvoke(doneProcessingAsAction);
					}
					else
					{
						MainThreadDone(updated, hasLock);
					}
				}
			}
		}

		private void MainThreadDone(bool updated, bool hasLock)
		{
			DoneProcessing(hasLock);
			if (updated)
				DoUpdated(true);
		}

        static object queryExecutedEvent = new Object();
        /// <summary>
        /// Fires when the query has been executed on the server and the first set of data is ready to be returned
        /// </summary>
		public event EventHandler QueryExecuted
		{
            add
            {
                // Handlers added or removed after disposal are ignored.
                lock (this)
                {
                    if (! Disposed) Events.AddHandler(queryExecutedEvent, value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (! Disposed) Events.RemoveHandler(queryExecutedEvent, value);
                }
            }
		}

        static object querySchemaReadyEvent = new Object();
        /// <summary>
        /// Fires when the FastTable has been cloned and returned as the base query data, and
        /// in the event that the query is extended to include a filter, is the event that DataBrowser tied
        /// to re-query the data
        /// </summary>
        public event EventHandler QuerySchemaReady
		{
            add
            {
                lock (this)
                {
                    if (! Disposed) Events.AddHandler(querySchemaReadyEvent, value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (! Disposed) Events.RemoveHandler(querySchemaReadyEvent, value);
                }
            }
		}

        static object queryDoneEvent = new Object();
        /// <summary>
        /// This event is raised after the Done method has been called
        /// </summary>
        public event EventHandler QueryDone
		{
            add
            {
                lock (this)
                {
                    if (! Disposed) Events.AddHandler(queryDoneEvent, value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (! Disposed) Events.RemoveHandler(queryDoneEvent, value);
                }
            }
		}

        /// <summary>
        /// Returns true if the cache or filter is currently processing
        /// </summary>
        public virtual bool Processing
        {
            get
            {
                if (filterEntry != null)
                    return filterEntry.FilteredProcessing != ProcessingEnum.None;
                return GetLiveCache().Processing!= ProcessingEnum.None;
            }
        }

		/// <summary>
		/// True if the adapter should run in the background. If running in the background the <see cref="QueryDone"/> event
		/// is raised on completion.
		/// </summary>
		public bool BackgroundProcessing
		{
			get
			{
				return backgroundProcessing;
			}
			set
			{
				backgroundProcessing = value;
			}
		}

        static object rangeAvailableEvent = new Object();
        /// <summary>
        /// Raised when new data is available
        /// </summary>
        public event RangeAvailableHandler RangeAvailable
		{
            add
            {
                RangeAvailableHandler handler;
                lock (this)
                {
                    if (Disposed) // v7.2
                    {
                        return;
                    }

                    // The handler is combined explicitly because Events holds a single delegate
                    // per key.
                    handler = (RangeAvailableHandler)Events[rangeAvailableEvent];
                    handler += value;
                    Events[rangeAvailableEvent] = handler;
                }
            }
            remove
            {
                RangeAvailableHandler handler;
                lock (this)
                {
                    if (Disposed) // v7.2
                    {
                        return;
                    }

                    handler = (RangeAvailableHandler)Events[rangeAvailableEvent];
                    handler -= value;
                    Events[rangeAvailableEvent] = handler;
                }
            }
		}

        static readonly Regex findCount = new Regex(@"\{\{Count\(([^\)]*)\)\}\}");

		private object[] parameters;
		private string statement;

        private Sql sql;

        private IDbConnection dbconnection;
        private IDbConnection dbconnectionExt;
        private CommandResult commandResult;

        protected List<TrlExtraColumn> extraColumns;
        private ConnectionType connectionType;
        
        bool supportRangeAvailable = true;

        // a member for holding caught exceptions from the stored background execution thread
        private Exception exception;

		private bool backgroundProcessing;

        private ILiveCache activeEntry;

		private IFilterLiveCache filterEntry;
		private FilterInfo info;
        private FastTable table;
		private DateTime doneFetched;

        int readRows = -1;

        int lastRowsFetched;

		[UsableFromMainThreadOnly("Instantiated only from the main UI thread")]
		private Timer timerGetDataDeferred;

		private ToadDataAdapter adapter;
		private object tag;

		/// <summary>
		/// Invoke wrapper around del delegate
		/// </summary>
		private void Invoke(Delegate del, object args)
		{
			if(del != null)
			{
                MainForm mainForm = Global.MainForm;
				// Off the UI thread, handlers are posted asynchronously in background mode so the
				// fetch thread does not block. Otherwise they are invoked synchronously.
				if(mainForm != null && mainForm.Created && mainForm.InvokeRequired)
				{
                    if (backgroundProcessing)
                        mainForm.BeginInvoke(del, new object[] { this, args });
                    else
					    mainForm.Invoke(del, new object[] { this, args });
					return;
				}
				del.DynamicInvoke(new object[] { this, args });
			}
		}

		/// <summary>
		/// Adapter Schema Ready event
		/// </summary>
        protected void SchemaReady(object sender, FastTableArgs args)
		{
			if (!Disposed)
			{
				table = (FastTable)args.Table;
				table.ListChanged += new ListChangedEventHandler(table_ListChanged);
                // The extra-column list travels with the table so AssignExtraColumn can locate the
                // values in each row.
                table.ExtendedProperties["ExtraColumns"] = extraColumns;

				// gets the trl event
				EventHandler handler;
				lock (this)
				{
					if (Disposed) // v7.2
					{
						return;
					}

                    handler = (EventHandler)Events[querySchemaReadyEvent];
				}
				if (handler != null)
				{
					// throws event to browser trl_SchemaReady
					Invoke(handler, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Final query adapter event
		/// </summary>
		private void InternalDone(object sender, EventArgs e)
		{
			// The connection is released before Done, so listeners that requery can get a
			// connection.
			ReleaseConnection();
			table.ListChanged -= new ListChangedEventHandler(table_ListChanged);
			if (adapter != null)
			{
				adapter.Dispose();
				adapter = null;
			}
			// adapter is null at this point, which forces a final range notification.
			table_ListChanged(null, null);

			// we are not in the main thread, in the background case
			// (background processing handled by invoking the Done method on a different thread)
			if (BackgroundProcessing)
				ThreadPool.QueueUserWorkItem(AsyncDone, sender);
			else
				Done(sender, e);
		}

		/// <summary>
		/// Follow-up processing done on separate background thread
		/// </summary>
		/// <param name="sender"></param>
        [UsableFromNonMainThread("Called from pool thread")]
        private void AsyncDone(object sender)
		{
            try
            {
                Done(sender, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // Errors from Done on the pool thread have no caller, so they are stored and
                // reported through notifications.
                Exception = ex;
            }
            if (Exception != null)
                NotificationManager.Exception(this, Exception);
		}
	}
}
