using System;
using Quest.Toad.Cache;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// A trl whose data is kept in a live cache shared by every trl of the same location: the
	/// first user creates the cache entry (EncapsulateData over GenerateData), later ones reuse
	/// it, and the entry tells its subscribers when the data was refreshed.
	/// </summary>
	public abstract class CachedTrl : BaseTrl, IDisposable
	{
		private ILiveCache liveCache;
		private bool disposed;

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

		public event EventHandler Updated;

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
