/*
 * Holds the browser module's saved settings and also keeps non-saved, lock-guarded reference
 * counts for each read-only TRL parser. AddAllColumnsTrl raises a parser's count and, when the
 * count rises from zero at least 10 s after the last invalidation, clears the live cache if any
 * extra column has a SQL column. RemoveAllColumnsTrl lowers the count and every 30 s or more
 * prunes idle entries. GetExtraColumns reads the count to decide whether every extra column is
 * shown. It also applies the caption lists that SetExtraColumns saves under a "connection
 * type:parser type" key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

using Quest.Toad.Cache;
using Quest.Toad.Filter;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.DatabaseBrowser
{
	[SettingsChange("DatabaseBrowser")]
	[Serializable]
	public sealed class BrowserSettings : ModuleSettings
	{
		public const string SettingId = "Browser";

		#region LeftPanel
		[Serializable]
		public enum LeftPaneType
		{
			Tabbed,
			TabbedMultiline,
			Dropdown,
			Treeview,
			FlatTree,
			ConnectionTreeview,
			Default
		}
		
		private LeftPaneType paneType = LeftPaneType.Default;
		bool showSubFolder = true;
		bool showSubBottom = true;
		
		[DefaultValue(LeftPaneType.Default)]
		public LeftPaneType PaneType
		{
			get
			{
				return paneType;
			}
			set
			{
				paneType = value;
			}
		}

		[DefaultValue(true)]
		public bool ShowSubFolder
		{ 
			get
			{
				return showSubFolder; 
			} 
			set	
			{ 
				showSubFolder = value;
			} 
		}
		
		[DefaultValue(false)]
		public bool SchemaPerType
		{
			get
			{
				return schemaPerType;
			}
			set
			{
				schemaPerType = value;
			}
		}
		
		private bool schemaPerType = false;
		
		[DefaultValue(true)]
		public bool ShowSubBottom
		{ 
			get
			{
				return showSubBottom; 
			} 
			set	
			{ 
				showSubBottom = value;
			} 
		}

		[DefaultValue(2500)]
		public int WarnCount
		{
			get
			{
				return warnCount;
			}
			set
			{
				warnCount = value;
			}
		}

		private int warnCount = 2500;
		
		public bool ShowToolbar
		{
			get
			{
				return showToolbar;
			}
			set
			{
				showToolbar = value;
			}
		}
		
		bool showToolbar = true;
		#endregion

        /// <summary>
        /// Keyed by the read-only parser. The values are structs, so each update writes a whole new
        /// entry. Every access locks the collection's SyncRoot.
        /// </summary>
        [NonSerialized]
        private readonly Dictionary<ITrlParser, TrlReferences> trlsRepository = new Dictionary<ITrlParser, TrlReferences>(16);

        [NonSerialized]
        private int lastClearingInMs = Environment.TickCount;

        [NonSerialized]
        public static readonly int CacheInvalidationIntervalMs = 10000;

        [NonSerialized]
        static readonly int DataClearingIntervalMs = Math.Max(CacheInvalidationIntervalMs, 30000);

		/// <summary>
		/// Maps "connection type:parser type" to an ArrayList of column captions in display order.
		/// Null until SetExtraColumns first runs.
		/// </summary>
		private Hashtable extraColumns = null;
		public Hashtable ExtraColumns
		{
			get { return extraColumns; }
			set { extraColumns = value; }
		}

        public void AddAllColumnsTrl(ITrl trl) {
            ITrlParser trlParser = trl.Parser.AsReadOnly();

            bool bnNeedInvalidateCache = false;
            TrlReferences trlReferences;
            int nTimeNow;
            Monitor.Enter(((ICollection)trlsRepository).SyncRoot);
            try {
                nTimeNow = Environment.TickCount;
                if (trlsRepository.TryGetValue(trlParser, out trlReferences) == false) {
                    // A new entry is backdated by one interval so that its first add passes
                    // IsNotTooCloseTo. For example, at now = 50000 InvalidatedInMs becomes 40000,
                    // and 50000 - 40000 = 10000 >= 10000.
                    trlReferences = new TrlReferences {
                        RefCount = 0,
                        InvalidatedInMs = nTimeNow - CacheInvalidationIntervalMs
                    };
                }

                // Invalidation happens only on a 0→1 transition outside the 10 s window. Adding at
                // 50000, removing, then adding again at 55000 gives 5000 < 10000, so the cache is
                // not invalidated again.
                bnNeedInvalidateCache = trlReferences.RefCount == 0
                                        && trlReferences.IsNotTooCloseTo(nTimeNow);

                trlsRepository[trlParser] = new TrlReferences {
                    RefCount = trlReferences.RefCount + 1,
                    InvalidatedInMs = bnNeedInvalidateCache ? nTimeNow : trlReferences.InvalidatedInMs
                };
            } finally {
                Monitor.Exit(((ICollection)trlsRepository).SyncRoot);
            }

            // The cache is invalidated after the lock is released, so the repository lock is not
            // held during that call.
            if (bnNeedInvalidateCache) {
                ITrlExtraColumnsAvailable extraColumnsTrl = trl as ITrlExtraColumnsAvailable;
                if (extraColumnsTrl != null && extraColumnsTrl.ExtraColumnsAvailable.Any(extraColumn => extraColumn.GetSqlColumn() != null))
                {
                    LiveCache.InvalidateCache(trl.Location, false);
                }
            }
        }

        /// <summary>
        /// A parser that was never added is ignored. The count may fall below zero if removes
        /// outnumber adds; pruning treats any count &lt;= 0 as idle.
        /// </summary>
        public void RemoveAllColumnsTrl(ITrl trl) {
            ITrlParser trlParser = trl.Parser.AsReadOnly();

            TrlReferences trlReferences;
            Monitor.Enter(((ICollection)trlsRepository).SyncRoot);
            try{
                if (trlsRepository.TryGetValue(trlParser, out trlReferences)) {
                    trlsRepository[trlParser] = new TrlReferences {
                                                                      RefCount = trlReferences.RefCount - 1,
                                                                      InvalidatedInMs = trlReferences.InvalidatedInMs
                                                                  };
                }

                ClearIfNeedByInterval();
            } finally {
                Monitor.Exit(((ICollection)trlsRepository).SyncRoot);
            }
        }

	    /// <summary>
	    /// Expects the caller to hold the repository lock. It runs at most once per
	    /// DataClearingIntervalMs and removes entries with no references whose last invalidation is
	    /// at least 10 s old. It returns true when a prune ran on this call.
	    /// </summary>
	    private bool ClearIfNeedByInterval() {
            int nTimeNow = Environment.TickCount;
            if (nTimeNow - lastClearingInMs >= DataClearingIntervalMs) {
                lastClearingInMs = nTimeNow;

                // Removal happens while looping, so the loop walks the IterIsolate wrapper instead
                // of the dictionary itself.
                foreach (KeyValuePair<ITrlParser, TrlReferences> pair in new IterIsolate(trlsRepository)) {
                    if (pair.Value.RefCount <= 0) {
                        if (pair.Value.IsNotTooCloseTo(nTimeNow)) {
                            trlsRepository.Remove(pair.Key);
                        }
                    }
                }
            }
            return lastClearingInMs == nTimeNow;
	    }

        /// <summary>
        /// The argument must also implement ITrl, because of the cast. All columns are shown when
        /// ignoreAllFlag is set or the parser currently has a positive reference count.
        /// </summary>
        public List<TrlExtraColumn> GetExtraColumns(ITrlExtraColumnsAvailable extraColumnsTrl, bool ignoreAllFlag)
		{
			ITrl trl = (ITrl) extraColumnsTrl;

		    bool bnShowAllColumns;
		    TrlReferences trlReferences;
            lock (((ICollection)trlsRepository).SyncRoot) {
		        bnShowAllColumns = ignoreAllFlag || (trlsRepository.TryGetValue(trl.Parser.AsReadOnly(), out trlReferences) && trlReferences.RefCount > 0);
		    }
		    string setting = trl.Connection.Type + ":" + trl.Parser.Type;
		    List<TrlExtraColumn> moreColumns = extraColumnsTrl.ExtraColumnsAvailable;
			// This path removes items from the list that ExtraColumnsAvailable returned. Saved
			// captions come first, in saved order, and the remaining columns are appended only
			// when showing all.
			if (extraColumns != null && extraColumns.ContainsKey(setting))
			{
				List<TrlExtraColumn> results = new List<TrlExtraColumn>();
				if (bnShowAllColumns)
				{
					foreach(TrlExtraColumn extraColumn in moreColumns)
					{
						// All columns are hidden first so that only the saved captions end up
						// marked as shown.
						extraColumn.ShowInBrowser = false;
					}
				}
				foreach(string name in (IEnumerable) extraColumns[setting])
				{
					foreach(TrlExtraColumn extraColumn in moreColumns)
					{
						if (extraColumn.Caption == name)
						{
							// The break right after Remove stops the inner loop, so the modified
							// list is not enumerated further.
							moreColumns.Remove(extraColumn);
							results.Add(extraColumn);
							extraColumn.ShowInBrowser = true;
							break;
						}
					}
				}
				if (bnShowAllColumns)
				{
					results.AddRange(moreColumns);
				}
				return results;
			} 
			else 
			{
				// With no saved list, columns not flagged ShowInBrowser are dropped unless all are
				// shown. The loop walks IterIsolate because moreColumns changes during it.
				foreach(TrlExtraColumn extraColumn in new IterIsolate(moreColumns))
				{
					if (!bnShowAllColumns && !extraColumn.ShowInBrowser)
						moreColumns.Remove(extraColumn);
				}
				return moreColumns;
			}
		}

		/// <summary>
		/// Stores only the captions, replacing any earlier list for the same key. It then clears
		/// the TRL's own cache when the TRL implements ITrlCache.
		/// </summary>
		public void SetExtraColumns(ITrlExtraColumnsAvailable extraColumnsTrl, List<TrlExtraColumn> extraColumns)
		{
			ITrl trl = (ITrl) extraColumnsTrl;
			string setting = trl.Connection.Type + ":" + trl.Parser.Type;
			ArrayList data = new ArrayList();
			foreach(TrlExtraColumn extraColumn in extraColumns)
			{
				data.Add(extraColumn.Caption);
			}
			if (this.extraColumns == null)
			{
				this.extraColumns = new Hashtable();
			}
			this.extraColumns[setting] = data;

			ITrlCache trlCache = extraColumnsTrl as ITrlCache;
			if (trlCache != null)
				trlCache.InvalidateCache();
		}

		private struct TrlReferences {
            public int RefCount;
            public int InvalidatedInMs;

		    public bool IsNotTooCloseTo(int nTimeCurrent) {
		        // True once at least CacheInvalidationIntervalMs (10000) ms have passed since the
		        // last invalidation.
		        return nTimeCurrent - InvalidatedInMs >= CacheInvalidationIntervalMs;
		    }
		}

		private bool editableSchemaList = true;

		[DefaultValue(true)]
		public bool EditableSchemaList
		{
			get
			{
				return editableSchemaList;
			}
			set
			{
				editableSchemaList = value;
			}
		}

		private bool followLinkIntoObjectDetails = false;
		[DefaultValue(false)]
		public bool FollowLinkIntoObjectDetails
		{
			get { return followLinkIntoObjectDetails; }
			set { followLinkIntoObjectDetails = value; }
		}	

		private FilterCriteriaType defaultFilterType = FilterCriteriaType.ContainsLike;
		[DefaultValue(FilterCriteriaType.ContainsLike)]
		public FilterCriteriaType DefaultFilterType
		{
			get
			{
				return defaultFilterType;
			}
			set  
			{
				// NotNull is ignored and the previous filter type stays in place.
				if(value != FilterCriteriaType.NotNull)
					defaultFilterType = value;
			}
		}

		bool columnListVisible = true;
		[DefaultValue(true)]
		public bool ColumnListVisible
		{
			get
			{
				return columnListVisible;
			}
			set
			{
				columnListVisible = value;
			}
		}
			
		bool showTabIcons = false;
		[DefaultValue(false)]
		public bool ShowTabIcons
		{
			get { return showTabIcons;  }
			set { showTabIcons = value; }
		}

		bool objectPaletteDetails = false;
		[DefaultValue(false)]
		public bool ObjectPaletteDetails
		{
			get { return objectPaletteDetails;  }
			set { objectPaletteDetails = value; }
		}

		private Hashtable typeSettings = new Hashtable();
		public Hashtable TypeSettings
		{
			get { return typeSettings; }
			set { typeSettings = value; }
		}

		private bool sortDropDown = true;
		[DefaultValue(true)]
		public bool SortDropDown
		{
			get { return sortDropDown; }
			set { sortDropDown = value; }
		}

		bool autoFormatGeneratedSQL = false;
		[DefaultValue(false)]
		public bool AutoFormatGeneratedSQL
		{
			get { return autoFormatGeneratedSQL; }
			set { autoFormatGeneratedSQL = value; }
		}

		bool doubleClickOpensDetails = true;
		[DefaultValue(true)]
		public bool DoubleClickOpensDetails
		{
			get { return doubleClickOpensDetails; }
			set { doubleClickOpensDetails = value; }
		}

		private Hashtable alternativeTypeTrls = new Hashtable();
		public Hashtable AlternativeTypeTrls
		{
			get { return alternativeTypeTrls; }
			set { alternativeTypeTrls = value; }
		}

		[Serializable]
		public sealed class TabSetting
		{
			private string caption;
			public string Caption
			{
				get { return caption; }
				set { caption = value; }
			}

			private string parentDescription;
			public string ParentDescription
			{
				get { return parentDescription; }
				set { parentDescription = value; }
			}

			private int order;
			public int Order
			{
				get { return order; }
				set { order = value; }
			}

			private bool visible;
			public bool Visible
			{
				get { return visible; }
				set { visible = value; }
			}

			public TabSetting(string caption, string parentDescription, int order, bool visible)
			{
				this.caption = caption;
				// An empty parent description is stored as null, so "" and null are treated alike.
				if (parentDescription != null && parentDescription.Length == 0) parentDescription = null;
				this.parentDescription = parentDescription;
				this.order = order;
				this.visible = visible;
			}
		}

		public BrowserSettings()
			: base()
		{
		}

		public BrowserSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{
		}

		public static BrowserSettings Instance
		{
			get
			{
				// Obtains the shared settings object through the base class registry and casts it.
				return (BrowserSettings) GetInstance(typeof(BrowserSettings));
			}
		}
	}
}
