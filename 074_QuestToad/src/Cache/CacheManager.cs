using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Quest.FastData;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// Keeps the live caches nobody references any more, newest last, so that an object list
	/// opened again is shown at once; the oldest are dropped when the memory limit is passed.
	/// At exit the kept data can be written to the disk cache folder.
	/// </summary>
	public sealed class CacheManager
	{
		private static readonly CacheManager instance = new CacheManager();
		private readonly List<KeyValuePair<TrlReadOnlyParser, LiveCache>> memory = new List<KeyValuePair<TrlReadOnlyParser, LiveCache>>();

		private CacheManager()
		{
		}

		public static CacheManager Instance
		{
			get { return instance; }
		}

		private static string DiskCacheDirectory
		{
			get { return Path.Combine(Global.ApplicationDataDirectory, "Cache"); }
		}

		/// <summary>Estimated bytes held by the kept caches.</summary>
		public double MemoryCacheSize
		{
			get
			{
				double size = 0;
				lock (memory)
				{
					foreach (KeyValuePair<TrlReadOnlyParser, LiveCache> kv in memory)
						size += EstimateSize(kv.Value.Data);
				}
				return size;
			}
		}

		private static double EstimateSize(object data)
		{
			FastTable table = data as FastTable;
			if (table != null)
				return 64.0 * table.Rows.Count * Math.Max(1, table.Columns.Count);
			return data == null ? 0 : 256;
		}

		/// <summary>
		/// Keeps a cache that was just released; the oldest are disposed while over the limit.
		/// </summary>
		public void CacheObject(ITrl trl, LiveCache cache)
		{
			TrlReadOnlyParser key = new TrlReadOnlyParser(trl.Location);
			List<LiveCache> drop = new List<LiveCache>();
			lock (memory)
			{
				memory.RemoveAll(kv => kv.Key.Equals(key));
				memory.Add(new KeyValuePair<TrlReadOnlyParser, LiveCache>(key, cache));
				while (memory.Count > 1 && MemoryCacheSize > CacheSettings.Instance.MaxMemoryCacheSize)
				{
					drop.Add(memory[0].Value);
					memory.RemoveAt(0);
				}
			}
			foreach (LiveCache old in drop)
				old.Dispose();
		}

		/// <summary>Forgets a cache that is being disposed.</summary>
		public void RemoveMemoryEntry(TrlReadOnlyParser parser)
		{
			lock (memory)
				memory.RemoveAll(kv => kv.Key.Equals(parser));
		}

		/// <summary>Disposes the kept cache of the trl, if any.</summary>
		public void InvalidateCacheEntry(ITrl trl)
		{
			TrlReadOnlyParser key = new TrlReadOnlyParser(trl.Location);
			LiveCache found = null;
			lock (memory)
			{
				int i = memory.FindIndex(kv => kv.Key.Equals(key));
				if (i >= 0)
				{
					found = memory[i].Value;
					memory.RemoveAt(i);
				}
			}
			if (found != null)
				found.Dispose();
		}

		/// <summary>
		/// Drops every kept cache and the disk cache, and invalidates the live ones.
		/// </summary>
		public void ClearCache(bool update)
		{
			List<LiveCache> drop;
			lock (memory)
			{
				drop = memory.ConvertAll(kv => kv.Value);
				memory.Clear();
			}
			foreach (LiveCache cache in drop)
				cache.Dispose();
			LiveCache.ClearCache(update);
			if (Directory.Exists(DiskCacheDirectory))
			{
				foreach (string file in Directory.GetFiles(DiskCacheDirectory, "*.cache"))
					File.Delete(file);
			}
		}

		/// <summary>Deletes the disk cache files older than a day.</summary>
		public void ExpireCache()
		{
			if (!Directory.Exists(DiskCacheDirectory))
				return;
			foreach (string file in Directory.GetFiles(DiskCacheDirectory, "*.cache"))
			{
				if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-1))
					File.Delete(file);
			}
		}

		/// <summary>
		/// Writes the data of the kept caches (those that can be serialized) to the disk cache
		/// folder, one file per trl location.
		/// </summary>
		public void PersistMemoryCache()
		{
			List<KeyValuePair<TrlReadOnlyParser, LiveCache>> items;
			lock (memory)
				items = new List<KeyValuePair<TrlReadOnlyParser, LiveCache>>(memory);
			if (items.Count == 0)
				return;
			Directory.CreateDirectory(DiskCacheDirectory);
			foreach (KeyValuePair<TrlReadOnlyParser, LiveCache> kv in items)
			{
				object data = kv.Value.Data;
				if (data == null || !data.GetType().IsSerializable)
					continue;
				string name = ((uint)kv.Key.ToString().GetHashCode()).ToString("x8") + ".cache";
				using (FileStream fs = new FileStream(Path.Combine(DiskCacheDirectory, name), FileMode.Create))
				{
					new BinaryFormatter().Serialize(fs, new object[] { kv.Key.ToString(), data });
				}
			}
		}
	}
}
