using System;
using System.ComponentModel;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Util;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// A trl whose data is kept in a live cache shared by every trl of the same location: the
	/// first user creates the cache entry (EncapsulateData over GenerateData), later ones reuse
	/// it, and the entry tells its subscribers when the data was refreshed. Views show its Data
	/// (ITrlData).
	/// </summary>
	public abstract class CachedTrl : BaseTrl, ITrlCache, ITrlData, IDisposable
	{
		private ILiveCache liveCache;
		private bool disposed;
		private readonly EventHandlerList events = new EventHandlerList();

		protected CachedTrl(string trl) : base(trl) { }
		protected CachedTrl(string trl, IConnection conn) : base(trl, conn) { }
		protected CachedTrl(ITrlParser parser) : base(parser) { }
		protected CachedTrl(ITrlParser parser, IConnection conn) : base(parser, conn) { }

		/// <summary>Reads the data from its source.</summary>
		protected virtual object GenerateData
		{
			get { return null; }
		}

		/// <summary>Wraps data in the live cache entry that keeps it.</summary>
		protected virtual object EncapsulateData(object data)
		{
			return new UncachedCache(this, data);
		}

		/// <summary>
		/// The live cache entry of this trl's location, created on first use.
		/// </summary>
		protected ILiveCache GetLiveCache()
		{
			if (liveCache == null)
			{
				ILiveCache entry = LiveCache.FindAndLockCache(this);
				if (entry != null)
				{
					entry.Release();
				}
				else
				{
					entry = (ILiveCache)EncapsulateData(null);
				}
				entry.AddReference();
				entry.Updated += CacheUpdated;
				liveCache = entry;
			}
			return liveCache;
		}

		public virtual object Data
		{
			get
			{
				ILiveCache entry = GetLiveCache();
				LiveCache cache = entry as LiveCache;
				if (cache != null && cache.Data == null && entry.Processing == ProcessingEnum.None)
					cache.Data = GenerateData;
				return entry.Data;
			}
		}

		public virtual void InvalidateCache()
		{
			GetLiveCache().InvalidateCache(true);
		}

		/// <summary>
		/// Keeps the cached data only in memory, never in the saved cache.
		/// </summary>
		public bool OnlyMemory { get; protected set; }

		/// <summary>The handlers of the trl's events, by key.</summary>
		protected EventHandlerList Events
		{
			get { return events; }
		}

		/// <summary>
		/// Puts new data in this location's cache entry and tells its subscribers.
		/// </summary>
		protected void CacheData(object data)
		{
			ILiveCache entry = GetLiveCache();
			LiveCache cache = entry as LiveCache;
			if (cache != null)
			{
				if (!ReferenceEquals(data, cache))
					cache.Data = data;
				cache.DontSaveUnpinned = cache.DontSaveUnpinned || OnlyMemory;
				cache.DoUpdated(true);
			}
		}

		/// <summary>
		/// Puts filtered data in the entry when it was read with the location's current filter;
		/// true when the entry keeps it.
		/// </summary>
		protected bool CacheFilteredData(object data, FilterInfo filterInfo)
		{
			FilterLiveCache cache = GetLiveCache() as FilterLiveCache;
			if (cache == null || CacheSettings.Instance.DisableCaching || filterInfo != Global.Settings.FilterContext[this])
				return false;
			cache.FilteredData = data;
			cache.DoUpdated(true);
			return true;
		}

		public event EventHandler Updated;

		/// <summary>Raises Updated with this trl as the sender, at once.</summary>
		protected void DoUpdated()
		{
			DoUpdated(false);
		}

		/// <summary>Raises Updated with this trl as the sender.</summary>
		protected virtual void DoUpdated(bool async)
		{
			EventHandler handler = Updated;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void CacheUpdated(object sender, EventArgs e)
		{
			DoUpdated(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;
			disposed = true;
			if (liveCache != null)
			{
				liveCache.Updated -= CacheUpdated;
				liveCache.RemoveReference();
				liveCache = null;
			}
		}
	}
}
